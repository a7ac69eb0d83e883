/*
 * Shows a failure popup whose OK button hides the control and sends the hide byte command to
 * "MainUI" through DataCenter.Transfer_ToUI. Its look and language change at run time by rewriting
 * the Source URIs of the control's merged resource dictionaries. ChangeToSelectedLayout turns a
 * style number into a keyword for ChangeUIStyle, and ChangeToSystemLanguage swaps the numeric
 * language code inside a language dictionary path. Both need dictionary paths that contain one of
 * the known keywords or codes; entries that match nothing are left as they are.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace UC_Burn_Recovery
{
    /// <summary>
    /// Failed.xaml 的互動邏輯
    /// </summary>
    public partial class Failed : UserControl
    {
        private int OS_LCID = 1033;
        /// <summary>
        /// Known language codes. ChangeToSystemLanguage takes the first of these, in array order,
        /// that occurs among the digits of a dictionary path.
        /// </summary>
        private string[] arrLanguages = { "1028", "1031", "1033", "1036", "1040", "1041", "1042", "1043", "1028", "1045", "1049", "1055", "2052", "2070", "3082" };
        /// <summary>
        /// Style keywords searched for in dictionary paths; a dictionary whose path contains none
        /// of them is never restyled.
        /// </summary>
        private string[] aryUIStyle = { "nordevex", "dark", "light", "contrast", "mlg", "hunter", "stalker2", "m2lt", "m2dk", "m26dk", "m26lt" };
        private byte[] CMD_Show_PopWindow_Mask = { 7, 1, 1, 1, 1, 0, 0, 1 };
        /// <summary>
        /// Byte command sent to "MainUI" when the popup is dismissed.
        /// </summary>
        private byte[] CMD_Hide_PopWindow_Mask = { 7, 1, 1, 1, 1, 0, 0, 2 };
        public Failed()
        {
            this.InitializeComponent();
            btn_failed_ok.Click += Btn_failed_ok_Click;


        }
        /// <summary>
        /// Hiding the control does not by itself tell "MainUI" anything, so the hide command is
        /// sent as well.
        /// </summary>
        private void Btn_failed_ok_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Rewrites each merged dictionary's Source by replacing the first style keyword found with
        /// strUI; for example ".../dark.xaml" with "light" becomes ".../light.xaml". Assigning
        /// Source reloads that dictionary, so the new resources take effect. Absolute URIs are
        /// rebuilt from AbsoluteUri and relative ones from OriginalString, so they stay relative.
        /// </summary>
        private void ChangeUIStyle(string strUI)
        {
            try
            {
                // The try encloses the whole loop, so an exception from one dictionary, such as
                // one with no Source or a target that cannot be loaded, silently skips every
                // dictionary after it.
                foreach (ResourceDictionary MergedDic in this.Resources.MergedDictionaries)
                {
                    if (MergedDic.Source.IsAbsoluteUri)
                    {
                        for (int i = 0; i < aryUIStyle.Length; i++)
                        {
                            if (MergedDic.Source.AbsoluteUri.Contains(aryUIStyle[i]))
                            {
                                MergedDic.Source = new Uri(MergedDic.Source.AbsoluteUri.Replace(aryUIStyle[i], strUI));
                                break;
                            }
                        }
                    }
                    else
                    {
                        // This loop keeps checking the remaining keywords against the already
                        // rewritten path. Because strUI is itself one of the keywords, a later
                        // match on strUI only replaces it with itself.
                        for (int i = 0; i < aryUIStyle.Length; i++)
                        {
                            if (MergedDic.Source.OriginalString.Contains(aryUIStyle[i]))
                            {
                                MergedDic.Source = new Uri(MergedDic.Source.OriginalString.Replace(aryUIStyle[i], strUI), UriKind.Relative);
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Maps a style number to a keyword and applies it. 0, the numbers 7 to 12 and any other
        /// unlisted value all end up as "dark"; for example, 15 gives "m26lt".
        /// </summary>
        public void ChangeToSelectedLayout(int iUI)
        {
            try
            {
                string strType = "dark";
                switch (iUI)
                {
                    //if 0 == Dark
                    case 0:
                        {
                            break;
                        }
                    //if 1 == Bright
                    case 1:
                        {
                            strType = "light";
                            break;
                        }
                    //if 2 == NORDEVEX
                    case 2:
                        {
                            strType = "nordevex";
                            break;
                        }
                    //if 3 == Contrast
                    case 3:
                        {
                            strType = "contrast";
                            break;
                        }
                    //if 4 == MysticLightMode
                    case 4:
                        {
                            strType = "mlg";
                            break;
                        }
                    //if 5 == PriestessOfHunt
                    case 5:
                        {
                            strType = "hunter";
                            break;
                        }
                    //if 6 == Stalker2
                    case 6:
                        {
                            strType = "stalker2";
                            break;
                        }
                    //if 13 == M2LT
                    case 13:
                        {
                            strType = "m2lt";
                            break;
                        }
                    //if 14 == M2DK
                    case 14:
                        {
                            strType = "m2dk";
                            break;
                        }
                    //if 15 == M2_6LT
                    case 15:
                        {
                            strType = "m26lt";
                            break;
                        }
                    //if 16 == M2_6DK
                    case 16:
                        {
                            strType = "m26dk";
                            break;
                        }
                    default:
                        {
                            strType = "dark";
                            break;
                        }
                }
                ChangeUIStyle(strType);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Replaces the language code in each language dictionary path with lCID; for example
        /// "Languages\1033.xaml" with 1041 becomes "Languages\1041.xaml". The code is found by
        /// joining all digits of the path and then taking the first known code contained in them.
        /// If that does not leave a four-digit code, the entry is pointed back at
        /// "Languages\1033.xaml" and no further dictionaries are examined.
        /// </summary>
        public void ChangeToSystemLanguage(int lCID)
        {
            string strSource = "";
            foreach (ResourceDictionary MergedDic in this.Resources.MergedDictionaries)
            {
                try
                {
                    if (MergedDic.Source.IsAbsoluteUri)
                    {
                        if (MergedDic.Source.AbsoluteUri.Contains("Languages"))
                        {
                            // Digits come from the whole URI, not just the file name, so digits
                            // elsewhere in the path join the searched string.
                            strSource = string.Join("", MergedDic.Source.AbsoluteUri.ToCharArray().Where(Char.IsDigit));
                            foreach (string strTemp in arrLanguages)
                            {
                                if (strSource.Contains(strTemp))
                                {
                                    strSource = strTemp;
                                    break;
                                }
                            }
                            // When no known code matched, strSource still holds all the digits. A
                            // four-digit value that is not in the list is still accepted and
                            // replaced below.
                            if (strSource.Length != 4)
                            {
                                MergedDic.Source = new Uri(@"Languages\1033.xaml", UriKind.Relative);
                                break;
                            }
                            if (MergedDic.Source.AbsoluteUri.Contains(strSource))
                            {
                                // lCID is not checked against arrLanguages, so a code with no
                                // matching dictionary can make this assignment throw, and the
                                // catch below then falls back to 1033.
                                MergedDic.Source = new Uri(MergedDic.Source.AbsoluteUri.Replace(strSource, lCID.ToString()));
                            }
                        }
                    }
                    else if (MergedDic.Source.OriginalString.Contains("Languages"))
                    {
                        strSource = string.Join("", MergedDic.Source.OriginalString.ToCharArray().Where(Char.IsDigit));
                        foreach (string strTemp in arrLanguages)
                        {
                            if (strSource.Contains(strTemp))
                            {
                                strSource = strTemp;
                                break;
                            }
                        }
                        if (strSource.Length != 4)
                        {
                            MergedDic.Source = new Uri(@"Languages\1033.xaml", UriKind.Relative);
                            break;
                        }
                        if (MergedDic.Source.OriginalString.Contains(strSource))
                        {
                            MergedDic.Source = new Uri(MergedDic.Source.OriginalString.Replace(strSource, lCID.ToString()), UriKind.Relative);
                        }
                    }
                }
                catch
                {
                    // Any failure while reading or rewriting an entry leaves that entry on the
                    // 1033 dictionary, and the loop moves on to the next one.
                    MergedDic.Source = new Uri(@"Languages\1033.xaml", UriKind.Relative);
                }
            }
        }
    }
}
