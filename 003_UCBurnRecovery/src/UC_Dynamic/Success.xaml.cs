/*
 * Runs a panel that localizes and themes itself like the recovery warning panel and hides when
 * clicked. The constructor reads the language code from the registry or the UI culture and
 * retargets the language dictionaries. It then swaps dark theme dictionaries to light unless the
 * dark UI is active. Unlike the warning panel, failures here are swallowed without logging and no
 * display name is set.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Globalization;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for Success.xaml
    /// </summary>
    public partial class Success : UserControl
    {
        /// <summary>
        /// Default 1033 until the constructor picks the code.
        /// </summary>
        int OS_LCID = 0x0409;
        /// <summary>
        /// Codes searched for, in this order, among the digits of a language dictionary path.
        /// </summary>
        string[] arrLanguages = new string[] { "1028", "1031", "1033", "1036", "1040", "1041", "1042", "1043", "1028", "1045", "1049", "1055", "2052", "2070", "3082" };

        /// <summary>
        /// Sets dark theme sources when bUI is true and light ones otherwise, by text replacement
        /// in each source URI. A failing dictionary stops the loop, leaving the rest unchanged, and
        /// the error is discarded.
        /// </summary>
        public void ChangeToSelectedLayout(bool bUI)
        {
            try
            {
                if (bUI)
                {
                    try
                    {
                        foreach (ResourceDictionary rdItem in this.Resources.MergedDictionaries)
                        {
                            // Relative URIs have no AbsoluteUri, hence the OriginalString branch.
                            if (rdItem.Source.IsAbsoluteUri)
                            {
                                if (rdItem.Source.AbsoluteUri.Contains("light"))
                                {
                                    rdItem.Source = new Uri(rdItem.Source.AbsoluteUri.Replace("light", "dark"));
                                }


                            }
                            else
                            {
                                if (rdItem.Source.OriginalString.Contains("light"))
                                {
                                    rdItem.Source = new Uri(rdItem.Source.OriginalString.Replace("light", "dark"), UriKind.Relative);
                                }

                            }
                        }
                    }
                    catch
                    {

                    }
                }
                else
                {
                    try
                    {
                        foreach (ResourceDictionary rdItem in this.Resources.MergedDictionaries)
                        {
                            if (rdItem.Source.IsAbsoluteUri)
                            {
                                if (rdItem.Source.AbsoluteUri.Contains("dark"))
                                {
                                    rdItem.Source = new Uri(rdItem.Source.AbsoluteUri.Replace("dark", "light"));
                                }


                            }
                            else
                            {
                                if (rdItem.Source.OriginalString.Contains("dark"))
                                {
                                    rdItem.Source = new Uri(rdItem.Source.OriginalString.Replace("dark", "light"), UriKind.Relative);
                                }

                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch (Exception XAMLException)
            {
                Console.WriteLine(XAMLException.Message);
            }
        }
        /// <summary>
        /// Replaces the code found in each language source with lCID. Example:
        /// "Languages\1031.xaml" with lCID 1041 gives digits "1031", match "1031" and source
        /// "Languages\1041.xaml".
        /// </summary>
        public void ChangeToSystemLanguage(int lCID)
        {
            string strLanguages = "";
            // All digits of the whole source are used, so any other digits in the path join the
            // string that is searched.
            foreach (ResourceDictionary rdItem in this.Resources.MergedDictionaries)
            {
                try
                {
                    if (rdItem.Source.IsAbsoluteUri)
                    {
                        if (rdItem.Source.AbsoluteUri.Contains("Languages"))
                        {
                            strLanguages = new string(rdItem.Source.AbsoluteUri.Where(c => char.IsDigit(c)).ToArray());

                            foreach (string LCID in arrLanguages)
                            {
                                if (strLanguages.Contains(LCID))
                                {
                                    strLanguages = LCID;
                                    break;
                                }
                            }
                            // With no known code, a digit run other than four long sends this
                            // dictionary to 1033 and returns, skipping the rest; four unknown
                            // digits are still replaced.
                            if (strLanguages.Length != 4)
                            {
                                rdItem.Source = new Uri("Languages\\1033.xaml", UriKind.Relative);
                                return;
                            }

                            if (rdItem.Source.AbsoluteUri.Contains(strLanguages))
                            {
                                // If no dictionary exists for lCID and loading it throws, the
                                // catch below falls back to 1033.
                                rdItem.Source = new Uri(rdItem.Source.AbsoluteUri.Replace(strLanguages, lCID.ToString()));
                            }
                        }
                    }
                    else if (rdItem.Source.OriginalString.Contains("Languages"))
                    {
                        strLanguages = new string(rdItem.Source.OriginalString.Where(c => char.IsDigit(c)).ToArray());

                        foreach (string LCID in arrLanguages)
                        {
                            if (strLanguages.Contains(LCID))
                            {
                                strLanguages = LCID;
                                break;
                            }
                        }
                        if (strLanguages.Length != 4)
                        {
                            rdItem.Source = new Uri("Languages\\1033.xaml", UriKind.Relative);
                            return;
                        }

                        if (rdItem.Source.OriginalString.Contains(strLanguages))
                        {
                            rdItem.Source = new Uri(rdItem.Source.OriginalString.Replace(strLanguages, lCID.ToString()), UriKind.Relative);
                        }
                    }
                }
                catch
                {
                    // Fallback for this dictionary only; the loop continues and nothing is logged.
                    rdItem.Source = new Uri("Languages\\1033.xaml", UriKind.Relative);
                }
            }
        }
        public Success()
        {
            InitializeComponent();
            // Theme flag read once, at construction.
            bool UI = DataCenter._isUIDark;
            // A value of 0 or more overrides the UI culture.
            int Run_LCID = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\SDK", "Run_LCID");
            if (Run_LCID > -1)
            {
                OS_LCID = Run_LCID;
            }
            else
            {
                OS_LCID = CultureInfo.CurrentUICulture.LCID;
            }

            // Language is set before the theme swap.
            ChangeToSystemLanguage(OS_LCID);

            // No swap is done for the dark UI, so the sources stay as loaded.
            if (!UI) 
            {
                try
                {
                    // The loop stops at the first exception, which is ignored.
                    foreach (ResourceDictionary rdItem in this.Resources.MergedDictionaries)
                    {
                        if (rdItem.Source.IsAbsoluteUri)
                        {
                            if (rdItem.Source.AbsoluteUri.Contains("dark"))
                            {
                                rdItem.Source = new Uri(rdItem.Source.AbsoluteUri.Replace("dark", "light"));
                            }


                        }
                        else
                        {
                            if (rdItem.Source.OriginalString.Contains("dark"))
                            {
                                rdItem.Source = new Uri(rdItem.Source.OriginalString.Replace("dark", "light"), UriKind.Relative);
                            }

                        }
                    }
                }
                catch
                {

                }
            }

            // Any mouse button press on the panel hides it.
            MouseDown += Success_MouseDown;
        }


        private void Success_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Visibility = Visibility.Hidden;
        }
        private void Window_LocationChanged(object sender, EventArgs e)
        {
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
