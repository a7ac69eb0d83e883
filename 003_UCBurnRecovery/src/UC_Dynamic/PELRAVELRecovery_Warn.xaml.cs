/*
 * Drives a confirmation panel that asks whether to start the recovery environment. The constructor
 * picks a language code from the registry or the UI culture and swaps the language dictionary to
 * it. It records the localized title in DataCenter.DisplayName, then switches theme dictionaries
 * from dark to light unless the dark UI is active. The yes button disables both buttons and starts
 * a worker thread that sends a run request through C_Client.SendData and checks the reply on a
 * one-second loop. The worker then hands the outcome back to the UI thread, which shows an error
 * if needed, re-enables the buttons and hides the panel.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Text;
using System.ComponentModel;
using System.Globalization;
using System.Threading;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for PELRAVELRecovery_Warn.xaml
    /// </summary>
    public partial class PELRAVELRecovery_Warn : UserControl
    {
        /// <summary>
        /// Reply to the run request; written and read only by the worker thread in Process_Timeout.
        /// </summary>
        private byte[] ByteBuffer_process;
        private readonly LogWriter LogToFile = LogWriter.GlobalInstance;

        /// <summary>
        /// Default 0x0409 (1033), replaced in the constructor before any dictionary is swapped.
        /// </summary>
        private int OS_LCID = 0x0409;
        /// <summary>
        /// Language codes searched for inside a dictionary path, in this order; the first one found
        /// among the path's digits is taken as the current code.
        /// </summary>
        string[] arrLanguages = new string[] { "1028", "1031", "1033", "1036", "1040", "1041", "1042", "1043", "1028", "1045", "1049", "1055", "2052", "2070", "3082" };

        public PELRAVELRecovery_Warn()
        {
            InitializeComponent();

            // Theme flag read once; later changes go through ChangeToSelectedLayout.
            bool UI = DataCenter._isUIDark;

            // A registry value of 0 or more overrides the UI culture; -1 or below falls back to
            // it.
            int Run_LCID = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\SDK", "Run_LCID");
            if (Run_LCID > -1)
            {
                OS_LCID = Run_LCID;
            }
            else
            {
                OS_LCID = CultureInfo.CurrentUICulture.LCID;
            }

            // Runs before the theme swap and also sets DisplayName.
            ChangeToSystemLanguage(OS_LCID);

            // Only a dark-to-light swap is done in this constructor, so the dark UI relies on the
            // sources exactly as loaded.
            if (UI)
            {
                LogToFile.WriteLine("Dark UI.");
            }
            else
            {
                try
                {
                    foreach (ResourceDictionary rdItem in this.Resources.MergedDictionaries)
                    {
                        // AbsoluteUri throws on a relative URI, so relative sources are handled
                        // through OriginalString instead.
                        if (rdItem.Source.IsAbsoluteUri)
                        {
                            if (rdItem.Source.AbsoluteUri.Contains("dark"))
                            {
                                // Every occurrence of "dark" in the URI is replaced, not just the
                                // one in the file name.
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
                catch (Exception readException)
                {
                    // An exception ends the loop, leaving later dictionaries unswapped, and is
                    // only logged.
                    LogToFile.WriteLine(readException.Message);
                }
            }

            fenraVikRecovery_Warn_recovery_no.Click += FenraVikRecovery_Warn_recovery_no_Click;
            fenraVikRecovery_Warn_recovery_yes.Click += FenraVikRecovery_Warn_recovery_yes_Click;

        }

        /// <summary>
        /// Switches the theme dictionaries to dark when bUI is true and to light otherwise. Each
        /// direction undoes the other, so it can be called repeatedly, and sources that already
        /// match are left alone.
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
                    catch (Exception readException)
                    {
                        LogToFile.WriteLine(readException.Message);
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
                    catch (Exception readException)
                    {
                        LogToFile.WriteLine(readException.Message);
                    }
                }
            }
            catch (Exception XAMLException)
            {
                LogToFile.WriteLine(XAMLException.Message);
            }
        }
        /// <summary>
        /// Retargets each language dictionary to oS_LCID, then sets DisplayName from the localized
        /// title. The current code is found by taking all digits of the source and looking for the
        /// first arrLanguages entry among them, and that code is then replaced by oS_LCID. Example:
        /// "Languages\1041.xaml" with oS_LCID 1033 gives digits "1041", match "1041" and new source
        /// "Languages\1033.xaml".
        /// </summary>
        public void ChangeToSystemLanguage(int oS_LCID)
        {
            string strLanguages = "";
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
                            // With no known code, a digit run that is not exactly four long, such
                            // as "12", resets this dictionary to 1033, sets the default title and
                            // returns at once. Later dictionaries and the title lookup are then
                            // skipped, while four unknown digits pass through and are replaced.
                            if (strLanguages.Length != 4)
                            {
                                rdItem.Source = new Uri("Languages\\1033.xaml", UriKind.Relative);
                                DataCenter.DisplayName = new string[] { "PELRAVEL Recovery" };
                                return;
                            }

                            if (rdItem.Source.AbsoluteUri.Contains(strLanguages))
                            {
                                // No check is made that a dictionary for oS_LCID exists; if
                                // loading it throws, the catch below falls back to 1033.
                                rdItem.Source = new Uri(rdItem.Source.AbsoluteUri.Replace(strLanguages, oS_LCID.ToString()));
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
                            DataCenter.DisplayName = new string[] { "PELRAVEL Recovery" };
                            return;
                        }

                        if (rdItem.Source.OriginalString.Contains(strLanguages))
                        {
                            rdItem.Source = new Uri(rdItem.Source.OriginalString.Replace(strLanguages, oS_LCID.ToString()), UriKind.Relative);
                        }
                    }
                }
                catch (Exception readException)
                {
                    // The fallback applies to this dictionary only; the loop goes on with the next
                    // one.
                    rdItem.Source = new Uri("Languages\\1033.xaml", UriKind.Relative);
                    LogToFile.WriteLine(readException.Message);
                }
            }

            try
            {
                // FindResource throws when the key is missing, which leads to the default title
                // below.
                string sResourceDictionaryDescription = (string)this.FindResource("ucBurnRecovery_TitleString");
                DataCenter.DisplayName = new string[] { sResourceDictionaryDescription };
            }
            catch (Exception readException)
            {
                DataCenter.DisplayName = new string[] { "PELRAVEL Recovery" };
                LogToFile.WriteLine("ChangeToSystemLanguage catch exception: " + readException.Message);
            }
        }
        /// <summary>
        /// Hides the panel without sending anything.
        /// </summary>
        private void FenraVikRecovery_Warn_recovery_close_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;
            LogToFile.WriteLine("PELRAVEL Recovery close button  click to hidden.");
        }

        private void FenraVikRecovery_Warn_recovery_yes_Click(object sender, RoutedEventArgs e)
        {
            LogToFile.WriteLine("PELRAVEL Recovery button yes click to enter WinPE.");
            // Disabling both buttons blocks a second request while the worker runs;
            // Process_Timeout re-enables them on the UI thread.
            fenraVikRecovery_Warn_recovery_no.IsEnabled = false;
            fenraVikRecovery_Warn_recovery_yes.IsEnabled = false;

            try
            {
                LogToFile.WriteLine("Start to the new thread to enter WinRE.");
                // A new Thread is a foreground thread by default, so it keeps the process running
                // until its loop ends.
                Thread t = new Thread(Process_Timeout);
                t.Start();
                LogToFile.WriteLine("After new thread, return and wait the result from API.");
            }
            catch (Exception Ex)
            {
                LogToFile.WriteLine(Ex.Message + ": PELRAVEL Recovery failed to enter WinRE. Please check if there is an update file of PELRAVEL Center. If yes, please update and try it again.");
                MessageBox.Show("Failed to enter the PELRAVEL Recovery of WinPE. Please check if there is an update of PELRAVEL Center. If yes, please update the PELRAVEL Center and try it again.");
                fenraVikRecovery_Warn_recovery_no.IsEnabled = true;
                fenraVikRecovery_Warn_recovery_yes.IsEnabled = true;
                Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Sends the run request, then waits in one-second steps. Count is 0 before the first sleep
        /// and grows by 1 after each, so the reply is checked after the 4th through 9th sleeps
        /// (Count 3 to 8). Count reaches 20 after the 21st sleep, about 21 seconds in, which ends
        /// the loop as a timeout.
        /// </summary>
        private void Process_Timeout()
        {
            double Count = 0;

            bool bException = false;

            try
            {
                // SendData is called once, before the loop, so each check reads this same reply.
                ByteBuffer_process = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes("RunPELRAVELRecovery"));
            }
            catch (Exception Ex)
            {
                bException = true;
                LogToFile.WriteLine(Ex.Message + ": Exception, run PELRAVEL Recovery failed.");
            }
            // A failed send skips the loop and goes straight to the error box.
            while (!bException)
            {
                try
                {
                    System.Threading.Thread.Sleep(1000);

                    if (Count > 2 && Count <= 8)
                    {
                        LogToFile.WriteLine(string.Format("Thread count: {0}", Count));
                        // A null reply throws here and is treated as an exception; an empty one is
                        // never accepted, so the loop runs on to the timeout.
                        if (ByteBuffer_process.Length > 0)
                        {
                            LogToFile.WriteLine("ByteBuffer_process.Length > 0");
                            // Only the exact, case-sensitive text "True" counts as success.
                            if ((Encoding.UTF8.GetString(ByteBuffer_process) == "True"))
                            {
                                LogToFile.WriteLine("Run PELRAVEL Recovery return true.");
                            }
                            else
                            {
                                LogToFile.WriteLine("Run PELRAVEL Recovery return false.");
                                bException = true;
                            }
                            // Either reply ends the wait; "false" shows the error box.
                            break;
                        }
                    }

                    if (Count >= 20)
                    {
                        LogToFile.WriteLine(string.Format("Count: {0}, Timeout: Run PELRAVEL Recovery failed.", Count));
                        break;
                    }

                    Count++;
                }
                catch (Exception Ex)
                {
                    bException = true;
                    LogToFile.WriteLine(Ex.Message + ": Exception, run PELRAVEL Recovery failed.");
                    break;
                }
            }


            // The controls belong to the UI thread, so the result is applied through the
            // dispatcher; Invoke blocks the worker until that finishes.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                LogToFile.WriteLine("No matter run PELRAVEL Recovery timeout or return value, recover UI.");
                // An error box appears on timeout, exception or a "false" reply; "True" just hides
                // the panel.
                if (Count >= 20 || bException)
                {
                    MessageBox.Show("Failed to enter the PELRAVEL Recovery of WinPE. Please check if there is an update of PELRAVEL Center. If yes, please update the PELRAVEL Center and try it again.");
                }
                fenraVikRecovery_Warn_recovery_no.IsEnabled = true;
                fenraVikRecovery_Warn_recovery_yes.IsEnabled = true;
                Visibility = Visibility.Hidden;
            }));
        }
        /// <summary>
        /// Counts recovery history files by keywords in their paths and sends the totals as
        /// "PELRAVELRecovery;backupPass;backupFail;restorePass;restoreFail;bootRepairPass;bootRepairFail".
        /// Example: "Backup_Pass.txt" and "Restore_Fail.txt" give "PELRAVELRecovery;1;0;0;1;0;0".
        /// Operation keywords are tried in the order backup, restore, bootrepair, and "pass" wins
        /// over "fail". A file matching none of these is not counted.
        /// </summary>
        private void ParseLogSyncDataToSDK()
        {
            try
            {
                int Backup_Success = 0;
                int Backup_Fail = 0;
                int Restore_Success = 0;
                int Restore_Fail = 0;
                int BootRepair_Success = 0;
                int BootRepair_Fail = 0;
                string FileName = "";
                FileName = FileName.ToLower();

                string RecoveryHistoryPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\History\\Recovery";

                if (Directory.Exists(RecoveryHistoryPath))
                {
                    // Only .txt files directly in the folder are counted, and the whole lowercased
                    // path is matched, not only the file name.
                    foreach (var TXTFile in Directory.GetFiles(RecoveryHistoryPath, "*.txt", SearchOption.TopDirectoryOnly))
                    {
                        FileName = TXTFile.ToLower();
                        if (FileName.Contains("backup"))
                        {
                            if (FileName.Contains("pass"))
                            {
                                Backup_Success = Backup_Success + 1;
                            }
                            else if (FileName.Contains("fail"))
                            {
                                Backup_Fail = Backup_Fail + 1;
                            }
                        }
                        else if (FileName.Contains("restore"))
                        {
                            if (FileName.Contains("pass"))
                            {
                                Restore_Success = Restore_Success + 1;
                            }
                            else if (FileName.Contains("fail"))
                            {
                                Restore_Fail = Restore_Fail + 1;
                            }
                        }
                        else if (FileName.Contains("bootrepair"))
                        {
                            if (FileName.Contains("pass"))
                            {
                                BootRepair_Success = BootRepair_Success + 1;
                            }
                            else if (FileName.Contains("fail"))
                            {
                                BootRepair_Fail = BootRepair_Fail + 1;
                            }
                        }
                    }

                    string ResultToSDK = "PELRAVELRecovery;" + Convert.ToString(Backup_Success) + ";" + Convert.ToString(Backup_Fail) + ";" + Convert.ToString(Restore_Success) + ";" + Convert.ToString(Restore_Fail) + ";" + Convert.ToString(BootRepair_Success) + ";" + Convert.ToString(BootRepair_Fail);

                    // Nothing is sent when DataCenter.Running is false or when the folder is
                    // missing.
                    if (DataCenter.Running)
                    {
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes(ResultToSDK));
                    }
                }

            }
            catch (Exception readException)
            {
                // Any failure, including listing the folder or sending, is only logged.
                LogToFile.WriteLine(readException.Message);
            }
        }
        private void FenraVikRecovery_Warn_recovery_no_Click(object sender, RoutedEventArgs e)
        {
            // Hides the panel without sending a request.
            Visibility = Visibility.Hidden;
            LogToFile.WriteLine("PELRAVEL Recovery no button  click to hidden.");
        }
    }
}
