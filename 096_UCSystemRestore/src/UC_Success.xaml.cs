/*
 * Result panel shown after a restore point is created or a restore finishes, dismissed by clicking
 * anywhere on it. UC_Creating_SRP sets showText and then makes this panel visible. On each
 * hidden-to-visible change, the visibility handler reads showText to pick the title and decide
 * whether the description shows. Clicking collapses this panel along with the create, creating,
 * restore and delete panels of DataCenter._systemRestore, then rescans the list. Language and
 * theme are applied in the constructor the same way as in the sibling panels.
 */
using CS_CommonAPI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_System_Restore
{
    /// <summary>
    /// UC_Success.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Success : UserControl
    {
        /// <summary>
        /// Always overwritten in the constructor before it is used.
        /// </summary>
        int OS_LCID = 1033;
        /// <summary>
        /// Public so the creating panel can set it. "create" shows the creation title without the
        /// description; any other value, including the empty default, shows the restore title and
        /// the description.
        /// </summary>
        public string showText = "";
        /// <summary>
        /// The first code found among a language path's digits is the one that gets replaced.
        /// </summary>
        string[] arrLanguages = new string[15] { "1028", "1031", "1033", "1036", "1040", "1041", "1042", "1043", "1028", "1045", "1049", "1055", "2052", "2070", "3082" };
        /// <summary>
        /// Searched in this order, and only the first style name found in a path is swapped.
        /// </summary>
        string[] aryUIStyle = new string[4] { "nordevex", "dark", "light", "contrast" };

        //Init 
        public UC_Success()
        {
            // A Run_LCID registry value of -1 or below falls back to the UI culture's LCID. Style
            // code 0 keeps the XAML theme, unlike ChangeToSelectedLayout, which maps 0 to "dark".
            InitializeComponent();
            int iUI = DataCenter.isUIStyle;

            //LCID setting
            int iOS_LCID = C_Registry.GetKeyIntValue(@"Component\SDK", "Run_LCID");
            if (iOS_LCID > -1)
            { OS_LCID = iOS_LCID; }
            else { OS_LCID = System.Globalization.CultureInfo.CurrentUICulture.LCID; }
            ChangeToSystemLanguage(OS_LCID);
            //user control switch of UI Style
            if (iUI == 0) { }
            else if (iUI == 1)
            {
                ChangeUIStyle("light");
            }
            else if (iUI == 2)
            {
                ChangeUIStyle("nordevex");
            }
            else if (iUI == 3)
            {
                ChangeUIStyle("contrast");
            }
            // Both events share one handler, so a single click or a double click dismisses the
            // panel.
            this.MouseDown += Success_MouseDown;
            this.MouseDoubleClick += Success_MouseDown;
            this.IsVisibleChanged += UC_Success_IsVisibleChanged;
        }
        //切換主題樣式
        private void ChangeUIStyle(string strStyle)
        {
            // For example, with strStyle "contrast", a source containing "light" has that text
            // replaced by "contrast"; paths containing no style name are left unchanged. An
            // exception ends the loop for all remaining dictionaries.
            try
            {
                foreach (ResourceDictionary dict in this.Resources.MergedDictionaries)
                {
                    if (dict.Source.IsAbsoluteUri)
                    {
                        for (int i1 = 0; i1 < aryUIStyle.Length; i1++)
                        {
                            if (dict.Source.AbsoluteUri.Contains(aryUIStyle[i1]))
                            {
                                dict.Source = new Uri(dict.Source.AbsoluteUri.Replace(aryUIStyle[i1], strStyle));
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i1 = 0; i1 < aryUIStyle.Length; i1++)
                        {
                            if (dict.Source.OriginalString.Contains(aryUIStyle[i1]))
                            {
                                dict.Source = new Uri(dict.Source.OriginalString.Replace(aryUIStyle[i1], strStyle), UriKind.Relative);
                                break;
                            }
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Acts only on becoming visible, and the text is set fresh each time, so a changed
        /// showText takes effect on the next showing.
        /// </summary>
        private void UC_Success_IsVisibleChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.OldValue == false && (bool)e.NewValue == true)
            {
                if (showText == "create")
                {
                    // FindResource throws if this key is missing, and nothing in this handler
                    // catches it.
                    string strTitle = (string)FindResource("ucSystemRestore_txt_result_head_create");

                    ucSystemRestore_Success_txt.Text = strTitle;
                    ucSystemRestore_Success_txt_description.Visibility = Visibility.Collapsed;
                }
                else
                {
                    string strTitle = (string)FindResource("ucSystemRestore_txt_result_head");
                    ucSystemRestore_Success_txt.Text = strTitle;
                    ucSystemRestore_Success_txt_description.Visibility = Visibility.Visible;
                }
            }
        }
        //切換主題樣式
        public void ChangeToSelectedLayout(int iUI)
        {
            // Codes outside 0 to 3 leave strStyle empty, which removes the matched style name from
            // each path.
            try
            {
                string strStyle = "";
                if (iUI == 0)
                {
                    strStyle = "dark";
                }
                else if (iUI == 1)
                {
                    strStyle = "light";
                }
                else if (iUI == 2)
                {
                    strStyle = "nordevex";
                }
                else if (iUI == 3)
                {
                    strStyle = "contrast";
                }
                ChangeUIStyle(strStyle);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        //切換語系
        public void ChangeToSystemLanguage(int oS_LCID)
        {
            // Each "Languages" path has its detected code replaced by oS_LCID; for example, digits
            // "1031" in Languages\1031.xaml with oS_LCID 3082 give Languages\3082.xaml.
            string lcidText = "";
            foreach (ResourceDictionary dict in this.Resources.MergedDictionaries)
            {
                try
                {
                    if (dict.Source.IsAbsoluteUri)
                    {
                        if (dict.Source.AbsoluteUri.Contains("Languages"))
                        {
                            lcidText = string.Join("", dict.Source.AbsoluteUri.ToCharArray().Where(char.IsDigit));//取純數字
                            for (int i1 = 0; i1 < arrLanguages.Length; i1++)
                            {
                                if (lcidText.Contains(arrLanguages[i1]))
                                {
                                    lcidText = arrLanguages[i1];//搜罷=>存在
                                    break;
                                }
                            }
                            // A result that is not four characters falls back to
                            // Languages\1033.xaml and stops processing any later dictionaries.
                            if (lcidText.Length != 4)//無搜罷=>不存在
                            {
                                dict.Source = new Uri("Languages\\1033.xaml", UriKind.Relative);
                                break;
                            }

                            if (dict.Source.AbsoluteUri.Contains(lcidText))
                            {
                                dict.Source = new Uri(dict.Source.AbsoluteUri.Replace(lcidText, oS_LCID.ToString()));
                            }
                        }
                    }
                    else
                    {
                        if (dict.Source.OriginalString.Contains("Languages"))
                        {
                            lcidText = string.Join("", dict.Source.OriginalString.ToCharArray().Where(char.IsDigit));//取純數字
                            for (int i1 = 0; i1 < arrLanguages.Length; i1++)
                            {
                                if (lcidText.Contains(arrLanguages[i1]))
                                {
                                    lcidText = arrLanguages[i1];//搜罷=>存在
                                    break;
                                }
                            }
                            if (lcidText.Length != 4)//無搜罷=>不存在
                            {
                                dict.Source = new Uri("Languages\\1033.xaml", UriKind.Relative);
                                break;
                            }

                            if (dict.Source.OriginalString.Contains(lcidText))
                            {
                                dict.Source = new Uri(dict.Source.OriginalString.Replace(lcidText, oS_LCID.ToString()), UriKind.Relative);
                            }
                        }
                    }
                }
                catch
                {
                    // An exception resets only the current dictionary to the fallback file; the
                    // remaining dictionaries are still processed.
                    dict.Source = new Uri("Languages\\1033.xaml", UriKind.Relative);
                }
            }
        }

        /// <summary>
        /// Hides every sibling panel, not only the one that showed this result, then rescans, and
        /// hides itself last.
        /// </summary>
        private void Success_MouseDown(object sender, MouseButtonEventArgs e)
        {
            DataCenter._systemRestore.uc_CreateSRP.Visibility = Visibility.Collapsed;
            DataCenter._systemRestore.uc_Creating.Visibility = Visibility.Collapsed;
            DataCenter._systemRestore.uc_SRP_Restore.Visibility = Visibility.Collapsed;
            DataCenter._systemRestore.uc_SRP_Delete.Visibility = Visibility.Collapsed;
            DataCenter._systemRestore.Btn_scan_Click(null, null);
            this.Visibility = Visibility.Collapsed;
        }
    }
}
