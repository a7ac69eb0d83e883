/*
 * Drives a confirmation popup with two layouts. One sends a recovery command through
 * CS_CommonAPI.C_Client; the other opens the Windows System Protection dialog. The caller sets
 * MyParameter and then makes the control visible, and the visibility handler uses that value to
 * pick the grid. Language and style are applied at construction and again on Loaded by rewriting
 * the Source of merged resource dictionaries; ChangeToSystemLanguage also publishes the localized
 * title to DataCenter.DisplayName. Every way out hides the popup and sends the hide byte command
 * to "MainUI". The recovery request runs on a worker thread that reports back through the
 * dispatcher.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Threading;
using System.IO;
using System.Timers;


namespace UC_Burn_Recovery
{
    /// <summary>
    /// PELRAVELRecovery_Warn.xaml 的互動邏輯
    /// </summary>
    public partial class PELRAVELRecovery_Warn : UserControl
    {
        /// <summary>
        /// Language code applied by the constructor and on Loaded; it stays 1033 until one of those
        /// sources supplies another.
        /// </summary>
        private int OS_LCID = 1033;
        /// <summary>
        /// Known language codes; the first one, in array order, found among a dictionary path's
        /// digits is the one replaced.
        /// </summary>
        private string[] arrLanguages = { "1028", "1031", "1033", "1036", "1040", "1041", "1042", "1043", "1028", "1045", "1049", "1055", "2052", "2070", "3082" };
        /// <summary>
        /// Selects the layout the popup shows: "DefaultRecovery" or "WindowRecovery". It must be
        /// set before the control becomes visible, because only the hidden-to-visible change reads
        /// it.
        /// </summary>
        public string MyParameter
        {
            get => (string)this.GetValue(MyParameterProperty);
            set => this.SetValue(MyParameterProperty, value);
        }
        /// <summary>
        /// Registered as a dependency property so it can be bound or set like any other property.
        /// It defaults to null, which leaves both grids as the XAML declares them.
        /// </summary>
        public static readonly DependencyProperty MyParameterProperty =
        DependencyProperty.Register("MyParameter", typeof(string), typeof(PELRAVELRecovery_Warn), new PropertyMetadata(null));

        /// <summary>
        /// Shared writer, so these messages land in the same file as the rest of the component's
        /// log.
        /// </summary>
        private readonly LogWriter LogToFile = LogWriter.GlobalInstance;

        /// <summary>
        /// Style keywords searched for in merged dictionary paths by ChangeUIStyle.
        /// </summary>
        private string[] aryUIStyle = { "nordevex", "dark", "light", "contrast", "mlg", "hunter", "stalker2", "m2lt", "m2dk", "m26dk", "m26lt" };
        private byte[] CMD_Show_PopWindow_Mask = { 7, 1, 1, 1, 1, 0, 0, 1 };
        /// <summary>
        /// Byte command sent to "MainUI" whenever the popup is dismissed, whichever button was
        /// used.
        /// </summary>
        private byte[] CMD_Hide_PopWindow_Mask = { 7, 1, 1, 1, 1, 0, 0, 2 };

        /// <summary>
        /// Applies language before style, then wires the buttons and the visibility handler. The
        /// same language and style steps run again on Loaded.
        /// </summary>
        public PELRAVELRecovery_Warn()
        {
            InitializeComponent();
            int NBUIStyle = DataCenter.iUIStyle;

            int lCIDRegValue = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\SDK", "Run_LCID");
            // This replaces the registry value read above, so in the constructor the platform's
            // display LCID decides the language.
            lCIDRegValue = (int)DataCenter.PlatformInfo.DisplayLCID;
            // A negative value means no usable code, and the current thread's UI culture is used
            // instead.
            if (lCIDRegValue > -1)
            {
                OS_LCID = lCIDRegValue;
            }
            else
            {
                OS_LCID = System.Globalization.CultureInfo.CurrentUICulture.LCID;   //Check System Language
            }
            ChangeToSystemLanguage(OS_LCID);

            // Style 0 keeps the dictionaries loaded by the XAML. Numbers without a branch, such as
            // 7 to 12, also leave them unchanged, unlike ChangeToSelectedLayout, which maps them
            // to "dark".
            if (NBUIStyle == 0)
            {
                //Default
                LogToFile.WriteLine("Dark UI.");
            }
            else if (NBUIStyle == 1)
            {
                //Bright
                ChangeUIStyle("light");
            }
            else if (NBUIStyle == 2)
            {
                //NORDEVEX
                ChangeUIStyle("nordevex");
            }
            else if (NBUIStyle == 3)
            {
                //Contrast
                ChangeUIStyle("contrast");
            }
            else if (NBUIStyle == 4)
            {
                //MysticLight
                ChangeUIStyle("mlg");
            }
            else if (NBUIStyle == 5)
            {
                //PriestessOfHunt
                ChangeUIStyle("hunter");
            }
            else if (NBUIStyle == 6)
            {
                //Stalker2
                ChangeUIStyle("stalker2");
            }
            else if (NBUIStyle == 13)
            {
                //M2LT
                ChangeUIStyle("m2lt");
            }
            else if (NBUIStyle == 14)
            {
                //M2DK
                ChangeUIStyle("m2dk");
            }
            else if (NBUIStyle == 15)
            {
                //M2_6LT
                ChangeUIStyle("m26lt");
            }
            else if (NBUIStyle == 16)
            {
                //M2_6DK
                ChangeUIStyle("m26dk");
            }

            fenraVikRecovery_Warn_recovery_no.Click += FenraVikRecovery_Warn_recovery_no_Click;
            fenraVikRecovery_Warn_recovery_yes.Click += FenraVikRecovery_Warn_recovery_yes_Click;
            // This handler switches between the two layouts each time the popup is shown.
            this.IsVisibleChanged += PELRAVELRecovery_Warn_IsVisibleChanged;
            fenraVikRecovery_Warn_recovery_no_windows.Click += FenraVikRecovery_Warn_recovery_no_windows_Click;
            fenraVikRecovery_Warn_recovery_yes_windows.Click += FenraVikRecovery_Warn_recovery_yes_windows_Click;
        }

        /// <summary>
        /// Opens the System Protection settings with an elevation request, then hides the popup
        /// whether or not the launch worked.
        /// </summary>
        private void FenraVikRecovery_Warn_recovery_yes_windows_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string mFullPath = "";

                // Both checks normally point at the same system folder; when both files exist, the
                // second assignment wins.
                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\SystemPropertiesProtection.exe"))
                {
                    mFullPath = Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\SystemPropertiesProtection.exe";
                }
                if (File.Exists(Environment.SystemDirectory + @"\SystemPropertiesProtection.exe"))
                {
                    mFullPath = Environment.SystemDirectory + @"\SystemPropertiesProtection.exe";
                }

                // With the runas verb, Windows asks for administrator rights before starting the
                // program. Declining the prompt throws, and the catch below handles it.
                Process myprocess = new Process();
                myprocess.StartInfo.WorkingDirectory = Path.GetDirectoryName(mFullPath);
                myprocess.StartInfo.FileName = mFullPath;
                myprocess.StartInfo.Verb = "runas";
                myprocess.Start();
                // WaitForExit(0) returns at once, and Close only releases this Process object, so
                // the dialog keeps running on its own while the popup closes.
                myprocess.WaitForExit(0);
                myprocess.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to launch System Protection settings: " + ex.Message);
            }

            // Runs after the try/catch, so "MainUI" is told to hide the popup even when the launch
            // failed.
            DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);
            Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Cancel path of the System Protection layout: hides the popup, notifies "MainUI" and logs
        /// the click.
        /// </summary>
        private void FenraVikRecovery_Warn_recovery_no_windows_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);
            LogToFile.WriteLine("PELRAVEL Recovery no button  click to hidden.");
        }

        /// <summary>
        /// Reacts only to the hidden-to-visible transition. Each time the popup is shown, the grid
        /// matching MyParameter is made visible and the other hidden; any other MyParameter value
        /// leaves both grids as they were.
        /// </summary>
        private void PELRAVELRecovery_Warn_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.OldValue == false && (bool)e.NewValue == true)
            {
                if (MyParameter == "DefaultRecovery")
                {
                    grid_pelravelRecoverywarning.Visibility = Visibility.Visible;
                    grid_pelravelRecoverywarning_windows.Visibility = Visibility.Hidden;
                }
                else if (MyParameter == "WindowRecovery")
                {
                    grid_pelravelRecoverywarning.Visibility = Visibility.Hidden;
                    grid_pelravelRecoverywarning_windows.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Repeats the constructor's language and style setup. Here, though, the registry value
        /// Run_LCID is used directly rather than the platform display LCID, so after loading the
        /// language can differ from the one set in the constructor.
        /// </summary>
        private void PELRAVELRecovery_Warn_Loaded(object sender, RoutedEventArgs e)
        {
            int NBUIStyle = DataCenter.iUIStyle;

            int lCIDRegValue = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\SDK", "Run_LCID");
            if (lCIDRegValue > -1)
            {
                OS_LCID = lCIDRegValue;
            }
            else
            {
                OS_LCID = System.Globalization.CultureInfo.CurrentUICulture.LCID;   //Check System Language
            }
            // ChangeToSystemLanguage works from whatever code the dictionary path currently holds,
            // so this second call still finds and replaces the code the constructor put there.
            ChangeToSystemLanguage(OS_LCID);

            if (NBUIStyle == 0)
            {
                //Default
                LogToFile.WriteLine("Dark UI.");
            }
            else if (NBUIStyle == 1)
            {
                //Bright
                ChangeUIStyle("light");
            }
            else if (NBUIStyle == 2)
            {
                //NORDEVEX
                ChangeUIStyle("nordevex");
            }
            else if (NBUIStyle == 3)
            {
                //Contrast
                ChangeUIStyle("contrast");
            }
            else if (NBUIStyle == 4)
            {
                //MysticLight
                ChangeUIStyle("mlg");
            }
            else if (NBUIStyle == 5)
            {
                //PriestessOfHunt
                ChangeUIStyle("hunter");
            }
            else if (NBUIStyle == 6)
            {
                //Stalker2
                ChangeUIStyle("stalker2");
            }
            else if (NBUIStyle == 13)
            {
                //M2LT
                ChangeUIStyle("m2lt");
            }
            else if (NBUIStyle == 14)
            {
                //M2DK
                ChangeUIStyle("m2dk");
            }
            else if (NBUIStyle == 15)
            {
                //M2_6LT
                ChangeUIStyle("m26lt");
            }
            else if (NBUIStyle == 16)
            {
                //M2_6DK
                ChangeUIStyle("m26dk");
            }
        }
        /// <summary>
        /// Maps a style number to a keyword and applies it. 0 and every unlisted number, such as 7
        /// to 12, give "dark"; for example, 13 gives "m2lt". Errors are logged, not raised.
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
                LogToFile.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// For each merged dictionary, replaces the first style keyword found in its Source with
        /// strTemp and assigns the new URI, which reloads that dictionary; for example
        /// ".../m2dk.xaml" with "light" becomes ".../light.xaml". Relative URIs are rebuilt from
        /// OriginalString with UriKind.Relative so they stay relative.
        /// </summary>
        private void ChangeUIStyle(string strTemp)
        {
            try
            {
                // The try wraps the whole loop, so one failing dictionary logs its message and
                // stops the rest from being restyled.
                foreach (ResourceDictionary MergedDic in this.Resources.MergedDictionaries)
                {
                    if (MergedDic.Source.IsAbsoluteUri)
                    {
                        for (int i = 0; i < aryUIStyle.Length; i++)
                        {
                            if (MergedDic.Source.AbsoluteUri.Contains(aryUIStyle[i]))
                            {
                                MergedDic.Source = new Uri(MergedDic.Source.AbsoluteUri.Replace(aryUIStyle[i], strTemp));
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < aryUIStyle.Length; i++)
                        {
                            if (MergedDic.Source.OriginalString.Contains(aryUIStyle[i]))
                            {
                                MergedDic.Source = new Uri(MergedDic.Source.OriginalString.Replace(aryUIStyle[i], strTemp), UriKind.Relative);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogToFile.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Swaps the language code in the first language dictionary path for oS_LCID, then reads
        /// the localized title into DataCenter.DisplayName. The code is found by joining every
        /// digit in the path and taking the first entry of arrLanguages contained in that string;
        /// for example "Languages\2052.xaml" with 1033 becomes "Languages\1033.xaml".
        /// </summary>
        public void ChangeToSystemLanguage(int oS_LCID)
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
                            strSource = string.Join("", MergedDic.Source.AbsoluteUri.ToCharArray().Where(Char.IsDigit));
                            foreach (string strTemp in arrLanguages)
                            {
                                if (strSource.Contains(strTemp))
                                {
                                    strSource = strTemp;
                                    break;
                                }
                            }
                            if (MergedDic.Source.AbsoluteUri.Contains(strSource))
                            {
                                MergedDic.Source = new Uri(MergedDic.Source.AbsoluteUri.Replace(strSource, oS_LCID.ToString()));
                                // Only the first language dictionary is switched; the loop ends as
                                // soon as one replacement is made.
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (MergedDic.Source.OriginalString.Contains("Languages"))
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
                            if (MergedDic.Source.OriginalString.Contains(strSource))
                            {
                                MergedDic.Source = new Uri(MergedDic.Source.OriginalString.Replace(strSource, oS_LCID.ToString()), UriKind.Relative);
                                break;
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // On failure this entry falls back to the 1033 dictionary, and the loop goes
                    // on to the next dictionary.
                    MergedDic.Source = new Uri(@"Languages\1033.xaml", UriKind.Relative);
                    LogToFile.WriteLine(ex.Message);
                }
            }
            // The title is read after the dictionaries are switched, so it comes from the newly
            // loaded language. If the key is missing, FindResource throws and a fixed title is
            // published instead.
            try
            {
                string mString = (string)this.FindResource("ucBurnRecovery_TitleString");
                DataCenter.DisplayName = new string[] { mString };
            }
            catch (System.Exception ex)
            {
                DataCenter.DisplayName = new string[] { "PELRAVEL Recovery" };
                LogToFile.WriteLine("ChangeToSystemLanguage catch exception: " + ex.Message);
            }
        }
        /// <summary>
        /// Same effect as the no button: hide, notify "MainUI", log.
        /// </summary>
        private void FenraVikRecovery_Warn_recovery_close_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);
            LogToFile.WriteLine("PELRAVEL Recovery close button  click to hidden.");
        }

        /// <summary>
        /// Both buttons stay disabled for the whole request so it cannot be started twice; the
        /// worker thread turns them back on when it finishes. The catch here only covers creating
        /// and starting the thread, not the request itself.
        /// </summary>
        private void FenraVikRecovery_Warn_recovery_yes_Click(object sender, RoutedEventArgs e)
        {
            LogToFile.WriteLine("PELRAVEL Recovery button yes click to enter WinPE.");
            fenraVikRecovery_Warn_recovery_no.IsEnabled = false;
            fenraVikRecovery_Warn_recovery_yes.IsEnabled = false;
            try
            {
                LogToFile.WriteLine("Start to the new thread to enter WinRE.");
                Thread EnterRecovery = new Thread(new ThreadStart(Process_RecoveryWarningTimeout));
                EnterRecovery.Start();
                LogToFile.WriteLine("After new thread, return and wait the result from API.");
            }
            catch (System.Exception ex)
            {
                LogToFile.WriteLine(ex.Message + ": PELRAVEL Recovery failed to enter WinRE. Please check if there is an update file of PELRAVEL Center. If yes, please update and try it again.");
                MessageBox.Show("Failed to enter the PELRAVEL Recovery of WinPE. Please update the PELRAVEL Center and try again.");
                fenraVikRecovery_Warn_recovery_no.IsEnabled = true;
                fenraVikRecovery_Warn_recovery_yes.IsEnabled = true;
                DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);
                Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Reply to the recovery command, written and later read by the worker thread in
        /// Process_RecoveryWarningTimeout.
        /// </summary>
        private byte[] ByteBuffer_process;
        /// <summary>
        /// Runs on the worker thread. It sends the recovery command, polls once a second and
        /// finally returns to the UI thread to report and close the popup. The reply is stored
        /// before polling starts and never changes, so the outcome is settled on the sixth pass
        /// (count 5). A non-empty reply ends the loop there, with "True" meaning success and
        /// anything else failure. A null or empty reply keeps looping until count reaches 20, about
        /// 21 seconds, which counts as failure.
        /// </summary>
        private void Process_RecoveryWarningTimeout()
        {
            double count = 0;
            bool bException = false;
            try
            {
                try
                {
                    // The command is sent as UTF-8 bytes. If sending throws, bException skips the
                    // polling loop and goes straight to the failure message.
                    ByteBuffer_process = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes(@"RunPELRAVELRecovery"));
                }
                catch (System.Exception ex)
                {
                    LogToFile.WriteLine(ex.Message);
                    bException = true;
                }
                while (!bException)
                {
                    try
                    {
                        Thread.Sleep(1000);
                        // A reply is only checked while count is between 5 and 8, which is roughly
                        // 5 to 9 seconds in. A reply other than "True" counts as a failure.
                        if (4 < count && count <= 8)
                        {
                            if (ByteBuffer_process != null && ByteBuffer_process.Length != 0)
                            {
                                // The comparison is exact and case-sensitive, so "true" also
                                // fails.
                                bool boolReturn = Encoding.UTF8.GetString(ByteBuffer_process) == "True" ? true : false;
                                bException = !boolReturn;
                                break;
                            }
                        }
                        // Reached when no usable reply appeared. count stays at 20, which the UI
                        // step below treats as failure.
                        if (count >= 20)
                        {
                            break;
                        }
                        count++;
                    }
                    catch (System.Exception)
                    {
                        bException = true;
                        break;
                    }
                }
                // Button states, visibility and the message box belong to the UI thread, so the
                // final step is marshalled there with Dispatcher.Invoke, which blocks this thread
                // until it is done.
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    if (count >= 20 || bException)
                    {
                        MessageBox.Show("Failed to enter the PELRAVEL Recovery of WinPE. Please update the PELRAVEL Center and try again.");
                    }
                    // The buttons are re-enabled on both success and failure, so they work again
                    // the next time the popup is shown.
                    fenraVikRecovery_Warn_recovery_no.IsEnabled = true;
                    fenraVikRecovery_Warn_recovery_yes.IsEnabled = true;
                    DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);
                    Visibility = Visibility.Hidden;
                }));

            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Counts result files in the recovery history folder by words in their lower-cased paths
        /// and sends the six totals as one semicolon-separated message. For each file, "backup" is
        /// tested before "restore" and "bootrepair", and "pass" before "fail"; a file matching none
        /// of them is skipped. Nothing is sent when the folder does not exist or DataCenter.Running
        /// is false.
        /// </summary>
        private void ParseLogSyncDataToSDK()
        {
            try
            {
                int iTtotalBackupPass = 0, iTtotalBackupFail = 0, iTtotalRestorePass = 0,
                    iTtotalRestoreFail = 0, iTtotalDriverHelperPass = 0, iTtotalDriverHelperFail = 0;
                string strLowerCase = "";
                string stringLogPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\History\Recovery";

                if (Directory.Exists(stringLogPath))
                {
                    foreach (string strCurrent in Directory.GetFiles(stringLogPath, "*.txt", SearchOption.TopDirectoryOnly))
                    {
                        // Lower-casing makes the match case-insensitive; for example
                        // "Backup_PASS.txt" counts as a backup pass. The test runs on the full
                        // path, so folder names count too.
                        strLowerCase = strCurrent.ToLower();
                        if (strLowerCase.Contains("backup"))
                        {
                            if (strLowerCase.Contains("pass"))
                            {
                                iTtotalBackupPass++;
                            }
                            else if (strLowerCase.Contains("fail"))
                            {
                                iTtotalBackupFail++;
                            }
                        }
                        else if (strLowerCase.Contains("restore"))
                        {
                            if (strLowerCase.Contains("pass"))
                            {
                                iTtotalRestorePass++;
                            }
                            else if (strLowerCase.Contains("fail"))
                            {
                                iTtotalRestoreFail++;
                            }
                        }
                        else if (strLowerCase.Contains("bootrepair"))
                        {
                            if (strLowerCase.Contains("pass"))
                            {
                                iTtotalDriverHelperPass++;
                            }
                            else if (strLowerCase.Contains("fail"))
                            {
                                iTtotalDriverHelperFail++;
                            }
                        }
                    }

                    // Example: 2 backup passes and 1 restore failure give
                    // "PELRAVELRecovery;2;0;0;1;0;0".
                    string strFinalOutPut = "PELRAVELRecovery;" +
                        Convert.ToString(iTtotalBackupPass) + ";" +
                        Convert.ToString(iTtotalBackupFail) + ";" +
                        Convert.ToString(iTtotalRestorePass) + ";" +
                        Convert.ToString(iTtotalRestoreFail) + ";" +
                        Convert.ToString(iTtotalDriverHelperPass) + ";" +
                        Convert.ToString(iTtotalDriverHelperFail);
                    if (DataCenter.Running)
                    {
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes(strFinalOutPut));
                    }
                }
            }
            catch (Exception ex)
            {
                LogToFile.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Cancel path of the recovery layout: hides the popup, notifies "MainUI" and logs the
        /// click.
        /// </summary>
        private void FenraVikRecovery_Warn_recovery_no_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);
            LogToFile.WriteLine("PELRAVEL Recovery no button  click to hidden.");
        }
    }

}
