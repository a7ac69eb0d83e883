/*
 * An overlay that reports a successful content transfer and hides itself when the left mouse
 * button is released on it. The constructor applies the theme and language once. ChnageUI and
 * ChangeLang are public so that the owning control can apply them again just before showing the
 * overlay. The language rule uses DataCenter.PlatformInfo.DisplayLCID when it is positive and the
 * current UI language otherwise.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Windows.UI.Input.Inking;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Transfer_Success.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Transfer_Success : System.Windows.Controls.UserControl
    {
        public UC_Transfer_Success()
        {
            InitializeComponent();
            ChnageUI();
            ChangeLang();
            // Releasing the left button anywhere on the overlay dismisses it.
            this.MouseLeftButtonUp += UC_Transfer_Success_MouseLeftButtonUp;
        }

        private void UC_Transfer_Success_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Hidden, unlike Collapsed, keeps the layout space, and the owner sets the overlay
            // back to Visible to show it again.
            this.Visibility=Visibility.Hidden;
        }
        #region Change Language

        /// <summary>
        /// Get the resource name for the current UI language.
        /// </summary>
        /// <returns>The resource name. Supported UI languages are [en, zh-CN, zh-TW, de, es, fr, it, ja, ko, nl, pl, pt, tr, ru]. The default value is [en-US]</returns>
        private string GetCurrentUILanguageResourceName()
        {
            int uiLangID = System.Globalization.CultureInfo.CurrentUICulture.LCID;
            int systemDefaultLangID = CS_CommonAPI.Define_Dll.GetSystemDefaultLangID();
            // Splits the culture name on '-'. For example, "zh-HK" gives "HK" as the second part,
            // which selects Traditional Chinese, while "zh-SG" selects Simplified Chinese.
            string[] seperatedLanguageName = System.Globalization.CultureInfo.CurrentUICulture.Name.Split('-');
            string languageResourceName = "Resource_en-US";

            if (seperatedLanguageName != null && seperatedLanguageName.Length >= 1)
            {
                switch (seperatedLanguageName[0])
                {
                    // A bare "zh" keeps the en-US default.
                    case "zh":
                        // Chinese (Traditional or Simplified)
                        if (seperatedLanguageName.Length > 1)
                        {
                            if (seperatedLanguageName[1] == "TW" ||
                                seperatedLanguageName[1] == "Hant" ||
                                seperatedLanguageName[1] == "HK" ||
                                seperatedLanguageName[1] == "MO" ||
                                seperatedLanguageName[1] == "CHT")
                            {
                                // Traditional Chinese UI
                                languageResourceName = "Resource_zh-TW";
                            }
                            else
                            {
                                // Simplified Chinese UI
                                languageResourceName = "Resource_zh-CN";
                            }
                        }

                        break;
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
                        // Only the language part is used. For example, "de-AT" gives
                        // "Resource_de". Any other language keeps "Resource_en-US".
                        languageResourceName = "Resource_" + seperatedLanguageName[0];
                        break;
                    default:
                        break;
                }
            }

            return languageResourceName;
        }

        /// <summary>
        /// Change to the selected language.
        /// </summary>
        /// <param name="LanguageResourceName">The preferred language. Supported UI languages are [en, zh-CN, zh-TW, de, es, fr, it, ja, ko, nl, pl, pt, tr, ru]. The default value is [en-US]</param>
        private void ChangeToSelectedLanguage(string LanguageResourceName)
        {
            string defaultLanguageResourceName = "Resource_en-US";
            try
            {
                foreach (ResourceDictionary resDict in this.Resources.MergedDictionaries)
                {
                    // Only a merged dictionary whose URI still contains "Resource_en-US" is
                    // switched, and only the first match.
                    if (resDict.Source.AbsoluteUri.Contains(defaultLanguageResourceName))
                    {
                        string backupLanguage = resDict.Source.AbsoluteUri;
                        try
                        {
                            resDict.Source = new Uri(resDict.Source.AbsoluteUri.Replace(defaultLanguageResourceName, LanguageResourceName));
                        }
                        catch (Exception)
                        {
                            // If the new URI fails, the previous URI is restored.
                            resDict.Source = new Uri(backupLanguage, UriKind.Relative);
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Change language failed. " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Applies the dark or light colors from DataCenter.IsDark to this control.
        /// </summary>
        public void ChnageUI()
        {
            Cfunction.ChangeUI_Color(DataCenter.IsDark, this);
        }
        /// <summary>
        /// A positive DisplayLCID selects that language. Zero or a negative value falls back to the
        /// current UI language.
        /// </summary>
        public void ChangeLang()
        {
            if (DataCenter.PlatformInfo.DisplayLCID > 0)
            {
                Localization.ChangeToSelectedLanguage(this, DataCenter.PlatformInfo.DisplayLCID);
            }
            else
            {
                Localization.ChangeToCurrentUILanguage(this);
            }
        }
    }
}
