/*
 * Confirmation panel for deleting the restore point selected in the main list. Construction
 * applies language and theme the same way as the sibling panels, then wires the two buttons.
 * Delete reads the selected index from DataCenter._systemRestore.ucSystemRestore_listview, uses it
 * to index ListCRestorePoint, sends a delete request carrying that point's SequenceNumber, and
 * rescans after the reply. Cancel only scrolls the selection into view and hides the panel. Delete
 * relies on the list view rows and ListCRestorePoint being in the same order.
 */
using CS_CommonAPI;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace UC_System_Restore
{
    /// <summary>
    /// UC_SRP_Delete.xaml 的互動邏輯
    /// </summary>
    public partial class UC_SRP_Delete : UserControl
    {
        #region UC_System_Restore_Public_variations
        /// <summary>
        /// Reply bytes of the last delete request, cleared before each send.
        /// </summary>
        byte[] ByteBuffer_SystemRestore;
        int OS_LCID = 1033;
        /// <summary>
        /// Codes looked for among the digits of a language path; the first entry contained in them
        /// is the one replaced.
        /// </summary>
        string[] arrLanguages = new string[15] { "1028", "1031", "1033", "1036", "1040", "1041", "1042", "1043", "1028", "1045", "1049", "1055", "2052", "2070", "3082" };
        /// <summary>
        /// The first of these names found in a theme path is the one swapped, so the order matters.
        /// </summary>
        string[] aryUIStyle = new string[4] { "nordevex", "dark", "light", "contrast" };
        #endregion

        /// <summary>
        /// A Run_LCID registry value of -1 or below falls back to the current UI culture. Style
        /// code 0 keeps the theme declared in XAML.
        /// </summary>
        public UC_SRP_Delete()
        {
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

            // Handlers are attached here in code, once per construction.
            ucSystemRestore_grid_delete_cancel.Click += UcSystemRestore_grid_delete_cancel_Click;
            ucSystemRestore_grid_delete_delete.Click += UcSystemRestore_grid_delete_delete_Click;
        }

        //切換主題樣式
        public void ChangeToSelectedLayout(int iUI)
        {
            // Codes 0 to 3 pick dark, light, nordevex and contrast; any other code passes an empty
            // name, which strips the matched style from each path.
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
            // Dictionaries without "Languages" in their path are skipped. For example, a relative
            // source Languages\2052.xaml with oS_LCID 1041 yields the digits "2052", which match,
            // so the source becomes Languages\1041.xaml.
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
                            // A result that is not four characters resets this dictionary to the
                            // fallback file, and the break ends the loop over the remaining
                            // dictionaries.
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
                    // An error on one dictionary resets only that dictionary; the loop continues
                    // with the next.
                    dict.Source = new Uri("Languages\\1033.xaml", UriKind.Relative);
                }
            }
        }

        //切換主題樣式
        private void ChangeUIStyle(string strStyle)
        {
            // One try covers the whole loop, so the first dictionary that throws silently ends the
            // swap for every dictionary after it.
            try
            {
                foreach (ResourceDictionary dict in this.Resources.MergedDictionaries)
                {
                    // Relative sources keep UriKind.Relative when rebuilt, because a relative
                    // string without it cannot form a Uri.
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
        /// A SelectedIndex of -1 means no row is selected; a message asks for one, and nothing is
        /// sent.
        /// </summary>
        private void UcSystemRestore_grid_delete_delete_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._systemRestore.ucSystemRestore_listview.SelectedIndex == -1)
            {
                try
                {
                    MessageBox.Show((string)FindResource("ucSystemRestore_rs_selected_delete"));
                }
                catch
                {
                    MessageBox.Show("Please choose one system restore point that you want to delete!");
                }
                return;
            }
            // The list view index is used directly as the position in ListCRestorePoint.
            int iClickedListIndex = DataCenter._systemRestore.ucSystemRestore_listview.SelectedIndex;
            if (DataCenter._systemRestore.ListCRestorePoint.Count < 0)
            { return; }
            string seqNumber = "";
            ByteBuffer_SystemRestore = null;

            try
            {
                // An index outside ListCRestorePoint, a failed send or a null reply throws into
                // the empty catch below, which skips both the failure message and the rescan.
                seqNumber = DataCenter._systemRestore.ListCRestorePoint[iClickedListIndex].SequenceNumber.ToString();
                // The request is "SystemRestore;delete;" followed by the sequence number and a
                // trailing "; "; for example, point 42 sends "SystemRestore;delete;42; ".
                ByteBuffer_SystemRestore = C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes("SystemRestore;delete;" + seqNumber + "; "));

                // Only an exact "true" closes the panel; any other reply keeps it open and shows a
                // failure message.
                if (System.Text.Encoding.UTF8.GetString(ByteBuffer_SystemRestore) == "true")
                {
                    this.Visibility = Visibility.Collapsed;
                }
                else
                {
                    try
                    {
                        MessageBox.Show((string)FindResource("ucSystemRestore_rs_selected_delete_failed"));
                    }
                    catch
                    {
                        MessageBox.Show("Failed to delete the selected System Restore point.");
                    }
                }
                // Rescans whatever the reply was, so the list is rebuilt after every completed
                // attempt.
                DataCenter._systemRestore.Btn_scan_Click(null, null);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Scrolls the still-selected row back into view before hiding; a failure while scrolling
        /// is ignored, so the panel always closes.
        /// </summary>
        private void UcSystemRestore_grid_delete_cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter._systemRestore.ucSystemRestore_listview.ScrollIntoView(DataCenter._systemRestore.ucSystemRestore_listview.SelectedItem);
            }
            catch
            { }
            this.Visibility = Visibility.Collapsed;
        }
    }
}
