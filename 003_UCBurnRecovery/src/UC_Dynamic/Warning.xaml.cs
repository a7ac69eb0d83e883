/*
 * Code-behind for a warning control. On construction it chooses a language from a registry
 * override or from the UI culture, and it switches its merged dictionaries to light variants when
 * the shared dark flag is off. Its public methods change theme and language later by rewriting
 * each merged dictionary's Source through string replacement. The two buttons send a Yes or No
 * answer through C_Client.SendData, tagged with the component ID, and then hide the control.
 */
using CS_CommonAPI;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    public partial class Warning : UserControl
    {
        /// <summary>
        /// Passing true swaps every case-sensitive "light" in the dictionary URIs to "dark", and
        /// false does the reverse; assigning Source reloads that dictionary. An exception, for
        /// example from a null Source, ends the loop, and later dictionaries keep their old theme.
        /// </summary>
        public void ChangeToSelectedLayout(bool bUI)
        {
            try
            {
                if (bUI)
                {
                    // UI_Dark
                    try
                    {
                        foreach (ResourceDictionary resourceDictionary in this.Resources.MergedDictionaries)
                        {
                            // A relative Uri has no AbsoluteUri, so its OriginalString is edited
                            // instead and the result is kept relative.
                            if (resourceDictionary.Source.IsAbsoluteUri)
                            {
                                if (resourceDictionary.Source.AbsoluteUri.Contains("light"))
                                {
                                    resourceDictionary.Source = new Uri(resourceDictionary.Source.AbsoluteUri.Replace("light", "dark"));
                                }
                            }
                            else
                            {
                                if (resourceDictionary.Source.OriginalString.Contains("light"))
                                {
                                    resourceDictionary.Source = new Uri(resourceDictionary.Source.OriginalString.Replace("light", "dark"), UriKind.Relative);
                                }
                            }
                        }
                    }
                    catch { }
                }
                else
                {
                    // UI_Light
                    try
                    {
                        foreach (ResourceDictionary resourceDictionary in this.Resources.MergedDictionaries)
                        {
                            if (resourceDictionary.Source.IsAbsoluteUri)
                            {
                                if (resourceDictionary.Source.AbsoluteUri.Contains("dark"))
                                {
                                    resourceDictionary.Source = new Uri(resourceDictionary.Source.AbsoluteUri.Replace("dark", "light"));
                                }
                            }
                            else
                            {
                                if (resourceDictionary.Source.OriginalString.Contains("dark"))
                                {
                                    resourceDictionary.Source = new Uri(resourceDictionary.Source.OriginalString.Replace("dark", "light"), UriKind.Relative);
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            catch (Exception e) { Console.WriteLine(e.Message); }
        }

        /// <summary>
        /// Defaults to English and is replaced in the constructor.
        /// </summary>
        private int OS_LCID = 1033;
        /// <summary>
        /// The list is scanned in order and the first code contained in the URI's digits wins.
        /// </summary>
        private string[] arrLanguages = new string[] { "1028", "1031", "1033", "1036", "1040", "1041", "1042", "1043", "1028", "1045", "1049", "1055", "2052", "2070", "3082" };

        /// <summary>
        /// Finds the current LCID in each language dictionary's URI and replaces it with the new
        /// one. For example, Languages/1031.xaml has the digits 1031, which match the list, and
        /// passing 1042 gives Languages/1042.xaml. A four-digit code not in the list, such as 9999,
        /// is also replaced, because only the length is checked.
        /// </summary>
        public void ChangeToSystemLanguage(int oS_LCID)
        {
            string strResource = "";
            foreach (ResourceDictionary resourceDictionary in this.Resources.MergedDictionaries)
            {
                try
                {
                    if (resourceDictionary.Source.IsAbsoluteUri)
                    {
                        if (resourceDictionary.Source.AbsoluteUri.Contains("Languages"))
                        {
                            // Keeps only the digits of the URI, in order, so any other digits in
                            // the URI are joined into the same string.
                            strResource = string.Join("", resourceDictionary.Source.AbsoluteUri.ToCharArray().Where(char.IsDigit));
                            foreach (string CheckStr in arrLanguages)
                            {
                                if (strResource.Contains(CheckStr))
                                {
                                    strResource = CheckStr;
                                    break;
                                }
                            }
                            // When no listed code matched and the digit string is not four
                            // characters long, this dictionary falls back to English and the
                            // method returns without visiting the rest.
                            if (strResource.Length != 4)
                            {
                                resourceDictionary.Source = new Uri(@"Languages\1033.xaml", UriKind.Relative);
                                return;
                            }
                            if (resourceDictionary.Source.AbsoluteUri.Contains(strResource))
                            {
                                resourceDictionary.Source = new Uri(resourceDictionary.Source.AbsoluteUri.Replace(strResource, oS_LCID.ToString()));
                            }
                        }
                    }
                    else
                    {
                        if (resourceDictionary.Source.OriginalString.Contains("Languages"))
                        {
                            strResource = string.Join("", resourceDictionary.Source.OriginalString.ToCharArray().Where(char.IsDigit));
                            foreach (string CheckStr in arrLanguages)
                            {
                                if (strResource.Contains(CheckStr))
                                {
                                    strResource = CheckStr;
                                    break;
                                }
                            }
                            if (strResource.Length != 4)
                            {
                                resourceDictionary.Source = new Uri(@"Languages\1033.xaml", UriKind.Relative);
                                return;
                            }
                            if (resourceDictionary.Source.OriginalString.Contains(strResource))
                            {
                                resourceDictionary.Source = new Uri(resourceDictionary.Source.OriginalString.Replace(strResource, oS_LCID.ToString()), UriKind.Relative);
                            }
                        }
                    }
                }
                catch
                {
                    // The new LCID is not validated, so if the resulting Source fails to load,
                    // this dictionary falls back to the English file.
                    resourceDictionary.Source = new Uri(@"Languages\1033.xaml", UriKind.Relative);
                }
            }
        }

        /// <summary>
        /// Holds the reply to the most recent SendData call made by either button.
        /// </summary>
        byte[] ByteBuffer_RunBurnRecovery;
        
        /// <summary>
        /// InitializeComponent must run first, because the merged dictionaries edited below come
        /// from the XAML.
        /// </summary>
        public Warning()
        {
            InitializeComponent();
            bool isUIDark = DataCenter._isUIDark;
            // A registry value of 0 or more overrides the language; any other value falls back to
            // the current UI culture's LCID.
            int ilanguage_overwite = C_Registry.GetKeyIntValue(@"Component\SDK", "Run_LCID");
            if (ilanguage_overwite > -1)
            {
                OS_LCID = ilanguage_overwite;
            }
            else
            {
                OS_LCID = System.Globalization.CultureInfo.CurrentUICulture.LCID;
            }
            ChangeToSystemLanguage(OS_LCID);
            // Only the switch to light is applied here, so in dark mode the dictionaries stay as
            // the XAML loaded them.
            if (!isUIDark)
            {
                try
                {
                    foreach (ResourceDictionary resourceDictionary in this.Resources.MergedDictionaries)
                    {
                        if (resourceDictionary.Source.IsAbsoluteUri)
                        {
                            if (resourceDictionary.Source.AbsoluteUri.Contains("dark"))
                            {
                                resourceDictionary.Source = new Uri(resourceDictionary.Source.AbsoluteUri.Replace("dark", "light"));
                            }
                        }
                        else
                        {
                            if (resourceDictionary.Source.OriginalString.Contains("dark"))
                            {
                                resourceDictionary.Source = new Uri(resourceDictionary.Source.OriginalString.Replace("dark", "light"), UriKind.Relative);
                            }
                        }
                    }
                }
                catch { }
            }

            btn_warning_ok.Click += Btn_warning_ok_Click;
            btn_warning_no.Click += Btn_warning_no_Click;
        }

        public void UC_WarningChangeToSystemLanguage(int oS_LCID)
        {

        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {

        }

        private void Btn_warning_no_Click(object sender, RoutedEventArgs e)
        {
            // Sends the No answer as a UTF-8 string and then hides the control, which stays in the
            // visual tree.
            ByteBuffer_RunBurnRecovery = C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;MakeUFD;No;W"));
            Visibility = Visibility.Hidden;
        }

        private void Btn_warning_ok_Click(object sender, RoutedEventArgs e)
        {
            // Same as the No button but with Yes in the command string.
            ByteBuffer_RunBurnRecovery = C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry;MakeUFD;Yes;W"));
            Visibility = Visibility.Hidden;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {

        }
    }
}
