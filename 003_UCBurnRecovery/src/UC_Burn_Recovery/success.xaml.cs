/*
 * A success popup that localizes and restyles itself by rewriting the Source of its merged
 * resource dictionaries, then closes on its OK button. The constructor takes the language from
 * PlatformInfo.DisplayLCID, or from the current UI culture when that value is negative, and
 * applies it through ChangeToSystemLanguage. It then maps the shared iUIStyle number to a style
 * name for ChangeUIStyle. ChangeToSelectedLayout lets outside code switch the style later with the
 * same number scheme. Closing hides the control and sends the hide mask to "MainUI" through
 * DataCenter.Transfer_ToUI.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CS_CommonAPI;
using NamedPipeClientLib;
using Microsoft.Win32;

namespace UC_Burn_Recovery
{
    /// <summary>
    /// Success.xaml 的互動邏輯
    /// </summary>
    public partial class Success : UserControl
    {
        private int OS_LCID = 1033;
        /// <summary>
        /// LCID strings searched in order inside the digits of a language dictionary's source; the
        /// first one contained there is taken as the current language.
        /// </summary>
        private string[] arrLanguages = new string[15] { "1028", "1031", "1033", "1036", "1040", "1041", "1042", "1043", "1028", "1045", "1049", "1055", "2052" ,"2070","3082"};
        /// <summary>
        /// Style names searched in order inside each dictionary source; the first one contained is
        /// replaced by the requested name. No name here is a substring of another, so a match never
        /// lands inside a longer name.
        /// </summary>
        private string[] aryUIStyle = new string[11] { "nordevex", "dark", "light", "contrast", "mlg", "hunter", "stalker2", "m2lt", "m2dk", "m26dk", "m26lt" };

        private byte[] CMD_Show_PopWindow_Mask = new byte[8] { 7, 1, 1, 1, 1, 0, 0, 1 };
        /// <summary>
        /// Sent to "MainUI" when the OK button hides this control.
        /// </summary>
        private byte[] CMD_Hide_PopWindow_Mask = new byte[8] { 7, 1, 1, 1, 1, 0, 0, 2 };

        public Success()
        {
            InitializeComponent();
            int UIStyle = 0;
            UIStyle = DataCenter.iUIStyle;
            int iRegLCID = C_Registry.GetKeyIntValue(@"Component\SDK", "Run_LCID");

            // The language actually used comes from DisplayLCID. A value below zero after the int
            // cast falls back to the current UI culture, e.g. -1 gives the thread's UI culture
            // LCID, such as 1033.
            iRegLCID = (int)DataCenter.PlatformInfo.DisplayLCID;
            if (iRegLCID > -1)
            {
                OS_LCID = iRegLCID;
            }
            else
            {
                OS_LCID = CultureInfo.CurrentUICulture.LCID;
            }

            ChangeToSystemLanguage(OS_LCID);


            // Style 0 leaves the dictionaries as the XAML declares them. Numbers 7 to 12 and above
            // 16 match no case and change nothing, while 14, for example, rewrites every style
            // dictionary to "m2dk".
            if (UIStyle != 0)
            {
                switch (UIStyle)
                {
                    case 1:
                        ChangeUIStyle("light");
                        break;
                    case 2:
                        ChangeUIStyle("nordevex");
                        break;
                    case 3:
                        ChangeUIStyle("contrast");
                        break;
                    case 4:
                        ChangeUIStyle("mlg");
                        break;
                    case 5:
                        ChangeUIStyle("hunter");
                        break;
                    case 6:
                        ChangeUIStyle("stalker2");
                        break;
                    case 13:
                        ChangeUIStyle("m2lt");
                        break;
                    case 14:
                        ChangeUIStyle("m2dk");
                        break;
                    case 15:
                        ChangeUIStyle("m26lt");
                        break;
                    case 16:
                        ChangeUIStyle("m26dk");
                        break;
                }

            }
            this.MouseDown += Success_MouseDown;

            btn_success_ok.Click += Btn_success_ok_Click;

        }

        private void Btn_success_ok_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);

        }

        private void ChangeUIStyle(string strUI)
        {
            // Any exception, for example a merged dictionary with no Source, ends the whole pass
            // silently, so dictionaries after it keep their old style.
            try
            {
                foreach (ResourceDictionary dict in Resources.MergedDictionaries)
                {
                    // find the old source
                    if (dict.Source.IsAbsoluteUri)
                    {
                        for (int i = 0; i < aryUIStyle.Length; i++)
                        {
                            if (dict.Source.AbsoluteUri.Contains(aryUIStyle[i]))
                            {
                                dict.Source = new Uri(dict.Source.AbsoluteUri.Replace(aryUIStyle[i], strUI));
                                break;
                            }
                        }

                    }
                    else
                    {
                        // This loop has no break, so every style name found in the source is
                        // replaced, and each check sees the already rewritten string. For example,
                        // "dark" becomes "m2dk", then the "m2dk" check replaces it with itself.
                        for (int i = 0; i < aryUIStyle.Length; i++)
                        {
                            if (dict.Source.OriginalString.Contains(aryUIStyle[i]))
                            {
                                dict.Source = new Uri(dict.Source.OriginalString.Replace(aryUIStyle[i], strUI), UriKind.Relative);
                            }
                        }
                    }

                }
            }
            catch
            {
            }
        }

        public void ChangeToSelectedLayout(int iUI)
        {
            try
            {
                // Numbers without a case, such as 7, fall back to "dark". Unlike the constructor,
                // 0 here also applies "dark" explicitly.
                string strTemp = "dark";
                switch (iUI)
                {
                    case 0:
                        strTemp = "dark";
                        break;
                    case 1:
                        strTemp = "light";
                        break;
                    case 2:
                        strTemp = "nordevex";
                        break;
                    case 3:
                        strTemp = "contrast";
                        break;
                    case 4:
                        strTemp = "mlg";
                        break;
                    case 5:
                        strTemp = "hunter";
                        break;
                    case 6:
                        strTemp = "stalker2";
                        break;
                    case 13:
                        strTemp = "m2lt";
                        break;
                    case 14:
                        strTemp = "m2dk";
                        break;
                    case 15:
                        strTemp = "m26lt";
                        break;
                    case 16:
                        strTemp = "m26dk";
                        break;
                }
                ChangeUIStyle(strTemp);
            }
            catch (Exception error)
            {
                Console.WriteLine(error.Message);
            }
        }

        /// <summary>
        /// Subscribed in the constructor but has no body, so mouse presses on the control trigger
        /// no action.
        /// </summary>
        private void Success_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        public void ChangeToSystemLanguage(int lcid)
        {
            string strCurLCID = "";
            // Each dictionary is tried in its own try block, so a failure on one resets only that
            // dictionary and the loop goes on to the next.
            foreach (ResourceDictionary dict in this.Resources.MergedDictionaries)
            {
                try
                {
                    if (dict.Source.IsAbsoluteUri)
                    {
                        if (dict.Source.AbsoluteUri.Contains("Languages"))
                        {
                            // Collects every digit in the source, e.g. "Languages\1041.xaml" gives
                            // "1041", then narrows it to the first known LCID contained there. If
                            // none matches, the full digit string is used as is.
                            strCurLCID = string.Join("", dict.Source.AbsoluteUri.ToCharArray().Where(c => Char.IsDigit(c)).ToArray());
                            foreach (string s in arrLanguages)
                            {
                                if (strCurLCID.Contains(s))
                                {
                                    strCurLCID = s;
                                    break;
                                }
                            }
                            // Replaces the old LCID with the new one. The break leaves the outer
                            // loop, so only the first language dictionary found is rewritten.
                            if (dict.Source.AbsoluteUri.Contains(strCurLCID))
                            {
                                dict.Source = new Uri(dict.Source.AbsoluteUri.Replace(strCurLCID, lcid.ToString()));
                                break;
                            }

                        }
                    }
                    else
                    {
                        if (dict.Source.OriginalString.Contains("Languages"))
                        {
                            strCurLCID = string.Join("", dict.Source.OriginalString.ToCharArray().Where(c => Char.IsDigit(c)).ToArray());
                            foreach (string s in arrLanguages)
                            {
                                if (strCurLCID.Contains(s))
                                {
                                    strCurLCID = s;
                                    break;
                                }
                            }
                            if (dict.Source.OriginalString.Contains(strCurLCID))
                            {
                                // The new number is not checked against arrLanguages, so lcid
                                // 2057, for example, yields "Languages\2057.xaml".
                                dict.Source = new Uri(dict.Source.OriginalString.Replace(strCurLCID, lcid.ToString()), UriKind.Relative);
                                break;
                            }

                        }

                    }

                }
                catch
                {
                    // Fallback when reading or replacing the source throws, for example when the
                    // new language file cannot be loaded: that dictionary is pointed at the 1033
                    // file.
                    dict.Source = new Uri(@"Languages\1033.xaml", UriKind.Relative);
                }

            }

        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
