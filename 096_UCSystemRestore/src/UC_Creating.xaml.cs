/*
 * Shows a timed progress bar while a System Restore point is created or restored, then polls for
 * the outcome and hands control back to the main restore view. When the control becomes visible,
 * it picks a localized title and starts Process_ProgressBar on a new thread. That method advances
 * the bar once per second up to 100 percent, then queries DataCenter.ComponentID until it reads
 * "true" or "false" or runs out of retries. Every UI change made from that thread goes through
 * Application.Current.Dispatcher.Invoke. On success it sets showText on
 * DataCenter._systemRestore.uc_Success before making that panel visible, since the panel reads the
 * field when it appears; on every outcome it then hides itself and the create panel and triggers a
 * rescan.
 */
using CS_CommonAPI;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace UC_System_Restore
{
    /// <summary>
    /// UC_Creating_SRP.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Creating_SRP : UserControl
    {
        #region UC_System_Restore_Public_variations
        /// <summary>
        /// Progress from 0 to 100, written only by the worker thread; reaching 100 switches the
        /// loop from animating the bar to polling for a result.
        /// </summary>
        double double_Percent = 0;
        /// <summary>
        /// Raw reply to the last result query, decoded as UTF-8 text before it is compared.
        /// </summary>
        byte[] ByteBuffer_SystemRestore;
        /// <summary>
        /// Always replaced in the constructor by the registry value or the UI culture's LCID before
        /// any language file is chosen.
        /// </summary>
        int OS_LCID = 1033;
        /// <summary>
        /// Codes searched for among the digits of a language dictionary's path; the first entry
        /// found inside those digits wins, so the order of this array decides which code is
        /// replaced.
        /// </summary>
        string[] arrLanguages = new string[15] { "1028", "1031", "1033", "1036", "1040", "1041", "1042", "1043", "1028", "1045", "1049", "1055", "2052", "2070", "3082" };
        /// <summary>
        /// Set by the caller before this control is shown: "create" selects the creating title and
        /// the creation success text, and any other value selects the restoring ones.
        /// </summary>
        public string strCreateOrRestoretTitle = "create";
        readonly LogWriter LogToFile = LogWriter.GlobalInstance;
        /// <summary>
        /// Style names searched for in theme dictionary paths, in this order; only the first one
        /// found in a path is replaced.
        /// </summary>
        string[] aryUIStyle = new string[4] { "nordevex", "dark", "light", "contrast" };
        #endregion

        /// <summary>
        /// Loads the XAML, applies the language, then the theme, then hooks visibility. A Run_LCID
        /// registry value of -1 or less falls back to the current UI culture's LCID. Style code 0
        /// changes nothing here and leaves the theme the XAML declares, whereas
        /// ChangeToSelectedLayout maps 0 to "dark".
        /// </summary>
        public UC_Creating_SRP()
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
            // The handler starts a worker each time the control goes from hidden to visible, so
            // this one instance can be shown repeatedly.
            this.IsVisibleChanged += UC_Creating_SRP_IsVisibleChanged;
        }
        //切換主題樣式
        private void ChangeUIStyle(string strStyle)
        {
            // Rewrites each merged dictionary's Source by swapping the first style name it
            // contains for strStyle; for example, a path ending in dark.xaml becomes light.xaml
            // when strStyle is "light". Assigning Source reloads the dictionary. A single try
            // wraps the whole loop, so an exception on one dictionary silently skips every
            // dictionary after it.
            try
            {
                foreach (ResourceDictionary dict in this.Resources.MergedDictionaries)
                {
                    // Absolute sources are rebuilt from AbsoluteUri, while relative ones need
                    // UriKind.Relative, because constructing a Uri from a relative string without
                    // it throws.
                    if (dict.Source.IsAbsoluteUri)
                    {
                        for (int i1 = 0; i1 < aryUIStyle.Length; i1++)
                        {
                            // "nordevex" is tested before "dark", and the break ensures only one
                            // style name per path is replaced.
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
        /// Reacts only to the hidden-to-visible transition, so each showing starts exactly one
        /// worker thread; hiding the control neither triggers anything nor stops a worker that is
        /// already running.
        /// </summary>
        private void UC_Creating_SRP_IsVisibleChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.OldValue == false && (bool)e.NewValue == true)
            {
                if (strCreateOrRestoretTitle == "create")
                {
                    // FindResource throws if this key is missing, and nothing in this handler
                    // catches it.
                    string strTitle = (string)FindResource("ucSystemRestore_rs_creating");
                    txt_csr_progressBar_title.Text = strTitle;
                }
                else
                {
                    string strTitle = (string)FindResource("ucSystemRestore_rs_restoring");
                    txt_csr_progressBar_title.Text = strTitle;
                }
                // A default foreground thread, so it can keep the process running until its loop
                // ends.
                Thread loadData = new Thread(Process_ProgressBar);
                loadData.Start();
            }
        }

        /// <summary>
        /// Runs two phases in one loop. In the animation phase each pass adds one percent and then
        /// sleeps a second, so the bar fills in about 100 seconds regardless of real progress. In
        /// the polling phase, once double_Percent is 100, each pass sends a result query: "true" or
        /// "false" ends the loop, and anything else counts toward a limit of 600 passes, about ten
        /// further minutes at one second per pass.
        /// </summary>
        private void Process_ProgressBar()
        {
            double s = 0.0;
            // Counts pending replies, empty replies and exceptions together; any mix of them
            // reaching 600 ends the loop.
            int i1 = 0;
            // Stays "false" unless a reply replaces it, so exhausting the retries leads to the
            // failure path after the loop.
            string strResult = "false";
            double_Percent = 0;

            while (true)
            {
                try
                {
                    s++;
                    if (double_Percent <= 99)
                    {
                        double_Percent++;
                        // Maps the percentage onto a bar 958 units wide: at 50 percent, 50 / 100 *
                        // 958 = 479.
                        double p1 = Math.Round(double_Percent / 100 * 958, 2);
                        // Width must be set on the UI thread, so the worker blocks on Invoke at
                        // each step.
                        Application.Current.Dispatcher.Invoke(new Action(() => { pb_csr_progressBar.Width = p1; }));
                    }
                    System.Threading.Thread.Sleep(1000);
                    // Checked after the sleep, so the pass that makes the 100th increment also
                    // sends the first query.
                    if (double_Percent >= 100)
                    {
                        ByteBuffer_SystemRestore = null;
                        // The query names SystemRestoreResult with blank fields, and the reply
                        // bytes are compared as exact UTF-8 text.
                        ByteBuffer_SystemRestore = C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes("SystemRestoreResult; ; ; "));

                        // An empty reply counts toward the 600 retry limit like a pending one.
                        if (ByteBuffer_SystemRestore.Length != 0)
                        {
                            strResult = System.Text.Encoding.UTF8.GetString(ByteBuffer_SystemRestore);
                            if (strResult == "true")
                            {
                                break;
                            }
                            else if (strResult == "false")
                            {
                                break;
                            }
                            else
                            {
                                i1++;
                                if (i1 == 600)
                                {
                                    try
                                    {
                                        // If the resource lookup throws, a fixed English message
                                        // is shown instead.
                                        MessageBox.Show((string)FindResource("ucSystemRestore_rs_create_failed"));
                                    }
                                    catch
                                    {
                                        MessageBox.Show("Failed to create the System Restore point.");
                                    }
                                    break;
                                }
                            }
                        }
                        else
                        {
                            i1++;
                            if (i1 >= 600)
                            {
                                break;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // An exception from sending, decoding or the dispatcher is written to the
                    // console and counted as one retry, and the loop continues after the next
                    // one-second pass.
                    System.Console.WriteLine("NB System Restore : CSR: Failed to create the System Restore point.");
                    i1++;
                    if (i1 >= 600)
                    {
                        break;
                    }
                }
            }

            // Only an exact "true" reply reaches the success view; "false", a pending reply at the
            // limit, or exhausted retries all fall to the failure message below.
            if (strResult == "true")
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        if (strCreateOrRestoretTitle == "create")
                        {
                            // showText must be set before Visibility, because UC_Success reads it
                            // in its handler for turning visible.
                            DataCenter._systemRestore.uc_Success.showText = "create";
                        }
                        else
                        {
                            DataCenter._systemRestore.uc_Success.showText = "restore";
                        }
                        DataCenter._systemRestore.uc_Success.Visibility = Visibility.Visible;
                    }
                    catch
                    {
                        // If the success panel cannot be shown, a message box is used instead,
                        // with a fixed text when the resource is missing.
                        try
                        {
                            MessageBox.Show((string)FindResource("ucSystemRestore_txt_result_head_create_error"));
                        }
                        catch
                        {
                            MessageBox.Show("Create System Restore Point Successfully.");
                        }
                    }
                }));
            }
            else
            {
                // Called on the worker thread; MessageBox.Show blocks this thread until the box is
                // dismissed, which delays the cleanup below.
                try
                {
                    MessageBox.Show((string)FindResource("ucSystemRestore_rs_create_failed"));
                }
                catch
                {
                    MessageBox.Show("Failed to create the System Restore point.");
                }
            }
            // Runs on every outcome. It hides this panel, re-enables the create panel's close and
            // clear buttons, clears that panel through its click handler with a null sender and
            // args, hides it, and then rescans so the list reflects the new state.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                this.Visibility = Visibility.Collapsed;
                DataCenter._systemRestore.uc_CreateSRP.btn_csr_close.IsEnabled = true;
                DataCenter._systemRestore.uc_CreateSRP.btn_txt_csr_clear.IsEnabled = true;
                DataCenter._systemRestore.uc_CreateSRP.Btn_txt_csr_clear_Click(null, null);
                DataCenter._systemRestore.uc_CreateSRP.Visibility = Visibility.Collapsed;
                DataCenter._systemRestore.Btn_scan_Click(null, null);
            }));
        }

        //切換主題樣式
        public void ChangeToSelectedLayout(int iUI)
        {
            try
            {
                // Codes 0 to 3 select dark, light, nordevex and contrast. Any other value leaves
                // strStyle empty, and ChangeUIStyle then deletes the matched style name from each
                // path.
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
            // Handles each dictionary whose path contains "Languages": it collects every digit of
            // the path, narrows that to the first arrLanguages entry contained in it, and replaces
            // that code in the path with oS_LCID. For example, Languages\1041.xaml with oS_LCID
            // 1033 gives the digits "1041", which match, so the path becomes Languages\1033.xaml.
            // oS_LCID itself is not checked against arrLanguages.
            string lcidText = "";
            foreach (ResourceDictionary dict in this.Resources.MergedDictionaries)
            {
                try
                {
                    if (dict.Source.IsAbsoluteUri)
                    {
                        if (dict.Source.AbsoluteUri.Contains("Languages"))
                        {
                            // Takes digits from the whole path, so other numbers in it are
                            // included; the search below picks the code out of them.
                            lcidText = string.Join("", dict.Source.AbsoluteUri.ToCharArray().Where(char.IsDigit));//取純數字
                            for (int i1 = 0; i1 < arrLanguages.Length; i1++)
                            {
                                if (lcidText.Contains(arrLanguages[i1]))
                                {
                                    lcidText = arrLanguages[i1];//搜罷=>存在
                                    break;
                                }
                            }
                            // Any result other than four characters resets this dictionary to
                            // Languages\1033.xaml and breaks out of the foreach, so later
                            // dictionaries are left as they are.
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
                    // Any exception on this dictionary, such as a null Source or a path that fails
                    // to load, resets it to the fallback file, and the loop moves on to the next
                    // dictionary.
                    dict.Source = new Uri("Languages\\1033.xaml", UriKind.Relative);
                }
            }
        }
    }
}
