/*
 * A dismissible overlay shown after a successful content transfer. It recolors and localizes
 * itself when constructed, and the host calls ChangeUI and ChangeLang again before making it
 * visible. A left-button release anywhere on it hides it and sends a fixed 8-byte message to the
 * main UI.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Management;
using CS_CommonAPI;
using Localization = NB_Support.Localization;

namespace UC_System_Info
{
    /// <summary>
    /// Interaction logic for UC_Transfer_Success.xaml
    /// </summary>
    public partial class UC_Transfer_Success : UserControl
    {
        public UC_Transfer_Success()
        {
            InitializeComponent();
            // Applied once here so the overlay is styled even if the host never calls these
            // methods.
            ChangeUI();
            ChangeLang();
            // Subscribed in the constructor, so clicking anywhere on the overlay dismisses it.
            this.MouseLeftButtonUp += UC_Transfer_Success_MouseLeftButtonUp;
        }

        private void UC_Transfer_Success_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //colose window.
            this.Visibility = Visibility.Hidden;
            //To update the window state.
            byte[] sendByteBuffer = { 7, 1, 1, 1, 1, 0, 0, 2 };
            // Same bytes as the message sent when the transfer panel opens, except that the last
            // byte is 2 instead of 1.
            DataCenter.Transfer_ToUI("MainUI", sendByteBuffer);

        }

        //UC style
        private string GetCurrentUILanguageResourceName()
        {
            // Same mapping as in _UC_System_Info: "fr-FR" gives Resource_fr, "zh-TW" or
            // "zh-Hant-*" give Resource_zh-TW, other "zh-*" give Resource_zh-CN, and bare "zh" or
            // unlisted languages give Resource_en-US.
            int LCID = System.Globalization.CultureInfo.CurrentUICulture.LCID;
            int SystemDefaultLCID = Define_Dll.GetSystemDefaultLangID();
            string[] parts = System.Globalization.CultureInfo.CurrentUICulture.Name.Split('-');
            string LanguageResourceName = "Resource_en-US";
            if (parts == null || parts.Length < 1)
            {
                return LanguageResourceName;
            }
            switch (parts[0])
            {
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
                    LanguageResourceName = "Resource_" + parts[0];
                    break;
                case "zh":
                    if (parts.Length > 1)
                    {
                        if (parts[1] != "TW" && parts[1] != "Hant" && parts[1] != "HK" && parts[1] != "MO" && parts[1] != "CHT")
                        {
                            LanguageResourceName = "Resource_zh-CN";
                        }
                        else
                        {
                            LanguageResourceName = "Resource_zh-TW";
                        }
                    }
                    break;
            }
            return LanguageResourceName;
        }

        /// <summary>
        /// Replaces "Resource_en-US" in the first matching merged dictionary URI; on error it tries
        /// to restore the old source, and outer errors are only logged to the console.
        /// </summary>
        private void ChangeToSelectedLanguage(string LanguageResourceName)
        {
            string pattern = "Resource_en-US";
            try
            {
                foreach (ResourceDictionary dictionary in this.Resources.MergedDictionaries)
                {
                    if (dictionary.Source.AbsoluteUri.Contains(pattern))
                    {
                        string fallbacktring = dictionary.Source.AbsoluteUri;
                        try
                        {
                            //Change to the new language resource file.
                            dictionary.Source = new System.Uri(dictionary.Source.AbsoluteUri.Replace(pattern, LanguageResourceName));
                            break;
                        }
                        catch (Exception)
                        {
                            //Fallback to default en-US language resource file.
                            dictionary.Source = new System.Uri(fallbacktring, UriKind.Relative);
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

        public void ChangeUI()
        {
            // Recolors the overlay's elements through the shared color routine, the same one
            // _UC_System_Info uses on load.
            Cfunction.ChangeUI_Color_New(this);
        }

        //Change to the selected UI language if the customer has ever changed the language setting.

        public void ChangeLang()
        {
            //switch Lang
            //用戶有改過語系，若用戶沒改過語系，就顯示當前OS語系

            if (DataCenter.PlatformInfo.DisplayLCID > 0)
            {
                // DisplayLCID above zero is the in-app language choice; zero or below falls back
                // to the OS UI language.
                Localization.ChangeToSelectedLanguage(this, DataCenter.PlatformInfo.DisplayLCID);
            }
            else
            {
                Localization.ChangeToCurrentUILanguage(this);
            }
        }
    }
}
