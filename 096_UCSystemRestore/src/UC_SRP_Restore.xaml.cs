/*
 * A WPF user control that confirms a system restore and starts it for the restore point selected
 * in a shared list view. When it is built, it picks a language code and a UI style. It applies
 * both by editing the Source URIs of its merged resource dictionaries through text replacement.
 * The Restore button reads the selected index and sends a reset command followed by a restore
 * command carrying the point's sequence number through C_Client.SendData. It then shows the shared
 * progress control and hides itself. Cancel scrolls the list back to the selection and hides this
 * control.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Text;
using CS_CommonAPI;

namespace UC_System_Restore
{
    /// <summary>
    /// UC_SRP_Restore.xaml 的交互逻辑
    /// </summary>
    public partial class UC_SRP_Restore : UserControl
    {
        //接收返回数据使用的byte数组
        private byte[] ByteBuffer_SystemRestore;

        /// <summary>
        /// UI Style can be light, dark, contrast, nordevex.
        /// </summary>
        private string[] aryUIStyle = new string[] { "nordevex", "dark", "light", "contrast" };
        /// <summary>
        /// The constructor always overwrites this, either with the registry value or with the
        /// current UI culture's LCID.
        /// </summary>
        private int OS_LCID = 1033;
        /// <summary>
        /// ChangeToSystemLanguage checks these codes in array order, and the first one found inside
        /// a dictionary URI's digits wins.
        /// </summary>
        private string[] arrLanguages = new string[] { "1028", "1031", "1033", "1036", "1040", "1041", "1042", "1043", "1028",
            "1045", "1049", "1055", "2052", "2070", "3082" };
        public UC_SRP_Restore()
        {
            // This must run first so the merged dictionaries and the named buttons exist before
            // the language swap, the style swap and the Click hookups.
            InitializeComponent();
            int selectedLayout = DataCenter.isUIStyle;
            int intOSLCID = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\SDK", "Run_LCID");
            
            // Any registry value above -1 is used as the LCID. Otherwise the current UI culture
            // decides, for example 2052 on a Simplified Chinese UI.
            if (intOSLCID > -1)
            {
                OS_LCID = intOSLCID;
            }
            else
            {
                OS_LCID = System.Globalization.CultureInfo.CurrentUICulture.LCID;
            }
            ChangeToSystemLanguage(OS_LCID);
            // Style 0 keeps the dictionaries as loaded, and 1 to 3 select light, nordevex and
            // contrast. Any other value changes nothing. ChangeToSelectedLayout maps 0 to dark
            // instead.
            if (selectedLayout == 0)
            {
                
            }
            else if (selectedLayout == 1)
            {
                ChangeUIStyle("light");
            }
            else if (selectedLayout == 2)
            {
                ChangeUIStyle("nordevex");
            }
            else if (selectedLayout == 3)
            {
                ChangeUIStyle("contrast");
            }
            ucSystemRestore_grid_restore_cancel.Click += UcSystemRestore_grid_restore_cancel_Click;
            ucSystemRestore_grid_restore_restore.Click += UcSystemRestore_grid_restore_restore_Click;
        }
        /// <summary>
        /// Maps 0, 1, 2 and 3 to dark, light, nordevex and contrast, then passes the name to
        /// ChangeUIStyle. Exceptions are only written to the console.
        /// </summary>
        public void ChangeToSelectedLayout(int iUI)
        {
            try
            {
                string uiStyle = "";
                if (iUI == 0)
                {
                    uiStyle = "dark";
                }
                else if (iUI == 1)
                {
                    uiStyle = "light";
                }
                else if (iUI == 2)
                {
                    uiStyle = "nordevex";
                }
                else if (iUI == 3)
                {
                    uiStyle = "contrast";
                }
                ChangeUIStyle(uiStyle);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Rewrites the language code in every merged dictionary whose Source contains "Languages".
        /// For example, with oS_LCID 2052, "Languages\1031.xaml" becomes "Languages\2052.xaml". Any
        /// exception while reading or setting a Source sets that dictionary to Languages\1033.xaml,
        /// and the loop goes on to the next one.
        /// </summary>
        public void ChangeToSystemLanguage(int oS_LCID)
        {
            string strLCID = "";
            foreach (ResourceDictionary dictionary in this.Resources.MergedDictionaries)
            {
                try
                {
                    if (dictionary.Source.IsAbsoluteUri)
                    {
                        if (dictionary.Source.AbsoluteUri.Contains("Languages"))
                        {
                            // Every digit in the whole URI is collected, so the result is narrowed
                            // to the first known code it contains. For example, the digits "1031"
                            // match "1031".
                            strLCID = string.Join("", dictionary.Source.AbsoluteUri.ToCharArray().Where(e => Char.IsDigit(e)));
                            foreach (string strName in arrLanguages)
                            {
                                if (strLCID.Contains(strName))
                                {
                                    strLCID = strName;
                                    break;
                                }
                            }
                            // If no known code matched and the digit string is not four characters
                            // long, this dictionary falls back to 1033. The method then returns
                            // without visiting the remaining dictionaries.
                            if (strLCID.Length != 4)
                            {
                                dictionary.Source = new System.Uri("Languages\\1033.xaml", System.UriKind.Relative);
                                return;
                            }
                            if (dictionary.Source.AbsoluteUri.Contains(strLCID))
                            {
                                // Replace swaps every occurrence of the old code in the URI, not
                                // only the one in the file name.
                                dictionary.Source = new Uri(dictionary.Source.AbsoluteUri.Replace(strLCID, oS_LCID.ToString()));
                            }
                        }
                    }
                    else
                    {
                        if (dictionary.Source.OriginalString.Contains("Languages"))
                        {
                            strLCID = string.Join("", dictionary.Source.OriginalString.ToCharArray().Where(e => Char.IsDigit(e)));
                            foreach (string strName in arrLanguages)
                            {
                                if (strLCID.Contains(strName))
                                {
                                    strLCID = strName;
                                    break;
                                }
                            }
                            if (strLCID.Length != 4)
                            {
                                dictionary.Source = new System.Uri("Languages\\1033.xaml", System.UriKind.Relative);
                                return;
                            }
                            if (dictionary.Source.OriginalString.Contains(strLCID))
                            {
                                // The rebuilt string is kept as a relative Uri so it resolves the
                                // same way as the original relative Source.
                                dictionary.Source = new Uri(dictionary.Source.OriginalString.Replace(strLCID, oS_LCID.ToString()), UriKind.Relative);
                            }
                        }
                    }
                }
                catch
                {
                    dictionary.Source = new System.Uri("Languages\\1033.xaml", System.UriKind.Relative);
                }
            }
        }
        /// <summary>
        /// In each merged dictionary, the first style name from aryUIStyle found in the Source is
        /// replaced by strStyle. For example, ".../dark.xaml" with "light" becomes
        /// ".../light.xaml". Dictionaries that contain no style name stay as they are. An exception
        /// ends the loop silently, and dictionaries already changed keep the new style.
        /// </summary>
        private void ChangeUIStyle(string strStyle)
        {
            try
            {
                foreach (ResourceDictionary dictionary in this.Resources.MergedDictionaries)
                {
                    // Absolute URIs are rebuilt as absolute ones, and relative URIs keep
                    // UriKind.Relative so the new Uri parses.
                    if (dictionary.Source.IsAbsoluteUri)
                    {
                        for (int iPos = 0; iPos < aryUIStyle.Length; iPos++)
                        {
                            if (dictionary.Source.AbsoluteUri.Contains(aryUIStyle[iPos]))
                            {
                                dictionary.Source = new Uri(dictionary.Source.AbsoluteUri.Replace(aryUIStyle[iPos], strStyle));
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int iPos = 0; iPos < aryUIStyle.Length; iPos++)
                        {
                            if (dictionary.Source.OriginalString.Contains(aryUIStyle[iPos]))
                            {
                                dictionary.Source = new Uri(dictionary.Source.OriginalString.Replace(aryUIStyle[iPos], strStyle), UriKind.Relative);
                                break;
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
        /// Hides this control without sending any command to C_Client.
        /// </summary>
        private void UcSystemRestore_grid_restore_cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any failure while scrolling is ignored so the control still hides.
                DataCenter._systemRestore.ucSystemRestore_listview.ScrollIntoView(DataCenter._systemRestore.ucSystemRestore_listview.SelectedItem);
            }
            catch { }
            this.Visibility = Visibility.Collapsed;
        }
        private void UcSystemRestore_grid_restore_restore_Click(object sender, RoutedEventArgs e)
        {
            // With no selection, a localized message is shown, or the English text if the resource
            // lookup fails. The control then hides and returns before any command is sent.
            if (DataCenter._systemRestore.ucSystemRestore_listview.SelectedIndex == -1)
            {
                try
                {
                    System.Windows.MessageBox.Show((string)this.FindResource("ucSystemRestore_rs_selected_restore"));
                }
                catch
                {
                    System.Windows.MessageBox.Show("Please choose one system restore point that you want to restore!");
                }
                this.Visibility = Visibility.Collapsed;
                return;
            }
            int iSelectedIndex = -1;
            // Dispatcher.Invoke reads the index on the application's UI thread and blocks until it
            // has been read.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                iSelectedIndex = DataCenter._systemRestore.ucSystemRestore_listview.SelectedIndex;
            }));
            string strSN = "";
            ByteBuffer_SystemRestore = null;
            // The list view index is used directly as the index into ListCRestorePoint, so the two
            // must stay in the same order.
            strSN = DataCenter._systemRestore.ListCRestorePoint[iSelectedIndex].SequenceNumber.ToString();
            //获取一个旧的控制字符串,清零旧结果.
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes("SystemRestoreResult;reset; ; "));
            //还原到选定的系统还原点
            ByteBuffer_SystemRestore = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes("SystemRestore;restore;"+ strSN+"; "));
            // Marks the shared progress control as running a restore, then swaps it in for this
            // control.
            DataCenter._systemRestore.uc_Creating.strCreateOrRestoretTitle = "restore";
            DataCenter._systemRestore.uc_Creating.Visibility = Visibility.Visible;
            this.Visibility = Visibility.Collapsed;
        }
    }
}
