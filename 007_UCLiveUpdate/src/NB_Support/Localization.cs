/*
 * Picks a language dictionary name, Resx_Lang_ plus a culture code, from either the current UI
 * culture or a Windows LCID. It passes that name to NB_Support.ReplaceResourcesFile, which swaps
 * out the element's English dictionary. Languages that are not handled fall back to en-US, and
 * swap errors are written to the console instead of being thrown.
 */
using System;
using System.Linq;
using System.Windows;
using System.Globalization;

namespace NB_Support
{
    internal static class Localization
    {
        private const string ResxFileBaseName = "Resx_Lang_";
        private const string DefaultLanguageResource = ResxFileBaseName + "en-US";
        internal static string GetCurrentUILanguageResourceName()
        {
            // For example, zh-Hant-TW splits into zh, Hant and TW, and only the first two parts
            // are examined.
            var Culture = CultureInfo.CurrentUICulture.Name.Split('-');
            string ResourceName = DefaultLanguageResource;
            // For the invariant culture the name is empty, which gives a single empty part. That
            // part matches no case, so en-US is kept.
            if (Culture != null && Culture.Length >= 1)
            {
                switch (Culture[0])
                {
                    case "de":
                    case "es":
                    case "fr":
                    case "it":
                    case "ja":
                    case "ko":
                    case "pl":
                    case "pt":
                    case "tr":
                    case "ru":
                        ResourceName = ResxFileBaseName + Culture[0]; break;
                    // A bare zh with no second part keeps en-US. zh-TW, zh-HK, zh-MO, zh-CHT and
                    // zh-Hant map to the traditional resource, and any other second part, such as
                    // CN or Hans, maps to the simplified one.
                    case "zh":
                        {
                            if (Culture.Length > 1)
                            {
                                // The comparison ignores case through the ordinal
                                // IgnoreCaseEquals, so zh-hant also maps to zh-TW.
                                if (new[] { "TW", "HK", "MO", "CHT", "Hant" }.Any(s => s.IgnoreCaseEquals(Culture[1])))
                                {
                                    ResourceName = ResxFileBaseName + "zh-TW";
                                }
                                else
                                {
                                    ResourceName = ResxFileBaseName + "zh-CN";
                                }
                            }
                        }
                        break;
                }
            }
            return ResourceName;
        }
        internal static void ChangeToCurrentUILanguage(FrameworkElement frameworkElement)
        {
            var strLang = GetCurrentUILanguageResourceName();
            
            try
            {
                // The original name is always the en-US one. Switching from another language, such
                // as fr to de, therefore works through the keyword branch of ReplaceResourcesFile,
                // which rewrites any dictionary whose URI contains Resx_Lang_.
                NB_Support.ReplaceResourcesFile(DefaultLanguageResource, strLang, ResxFileBaseName, frameworkElement);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Change language failed. " + ex.Message);
            }
        }
        /// <summary>
        /// Only these Windows locale IDs are recognised. 1033 and every unlisted ID, including
        /// other regional variants of the listed languages, fall back to en-US.
        /// </summary>
        internal static void ChangeToSelectedLanguage(FrameworkElement frameworkElement, uint LCID)
        {
            string strLang;
            switch (LCID)
            {
                case 1028: strLang = ResxFileBaseName + "zh-TW"; break;
                case 1031: strLang = ResxFileBaseName + "de"; break;
                case 1036: strLang = ResxFileBaseName + "fr"; break;
                case 1040: strLang = ResxFileBaseName + "it"; break;
                case 1041: strLang = ResxFileBaseName + "ja"; break;
                case 1042: strLang = ResxFileBaseName + "ko"; break;
                case 1045: strLang = ResxFileBaseName + "pl"; break;
                case 2070: strLang = ResxFileBaseName + "pt"; break;
                case 1049: strLang = ResxFileBaseName + "ru"; break;
                case 1055: strLang = ResxFileBaseName + "tr"; break;
                case 2052: strLang = ResxFileBaseName + "zh-CN"; break;
                case 3082: strLang = ResxFileBaseName + "es"; break;
                case 1033:
                default: strLang = DefaultLanguageResource; break;
            }

            try
            {
                NB_Support.ReplaceResourcesFile(DefaultLanguageResource, strLang, ResxFileBaseName, frameworkElement);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Change language failed. " + ex.Message);
            }
        }
    }
}
