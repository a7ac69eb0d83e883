/*
 * Prepares the live update control each time it loads, then either resumes an update already in
 * progress or starts a fresh scan. The Loaded handler resets the shared view-state fields, derives
 * a layout scale from the main window, and sets the recommendation buttons to open or download. It
 * then looks for a recent update progress file and asks for the current progress through
 * SendData("GetProgress"). A value from 0 to 99 shows the download panel and starts a background
 * thread running InstallingProgress. Any other outcome runs the scan handler.
 * UpdateLastScanTimeToUI picks the stored update list file, shows its last write date, and creates
 * the file when it is missing.
 */
extern alias UC_NB_OLED_Care;
using static CS_CommonAPI.EX_JSON;
using NB_Support;
using System;
using AnimationControlClass = UC_NB_OLED_Care::UC_Dynamic.AnimationControlClass;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net.WebSockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Live_Update
{
    public partial class UC_NB_Update : UserControl, INotifyPropertyChanged
    {
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Trims the log before anything else is written in this handler, with a limit of 20 *
            // 1000 that Helpers.CleanLog interprets.
            Helpers.CleanLog(20 * 1000);
                         
            #region === Init ===
            // Model names are stored as literal strings, and several of them appear more than
            // once. IndexOf returns only the first match, so the repeats have no effect on a
            // lookup.
            UpgradeableModelList = new List<string>() {
                            "GE66 Raider 10SFS", "GE66 Raider 10SE", "GE66 Raider 10SF", "GE66 Raider 10SFS", "GE66 Raider 10SGS", "GE66 Raider 10UG", "GE66 Raider 10UE", "GE66 Raider 10UH", "GE66 Raider 10UG", 
                "GP66 Leopard 10UG", "GP66 Leopard 10UG", "GP66 Leopard 10UE", "GP66 Leopard 10UH", "GP66 Leopard 10UE", 
                "Modern 15 A10RAS", "Modern 15 A10M", 
                "Prestige 14 A10SC", "Prestige 14 A10RBS", "Prestige 14 A10RAS", 
                "WF65 10TH", "WF65 10TH", 
                "GF63 Thin 10SCSR", "GF63 Thin 10SCXR", "GF63 Thin 10SCSR", "GF63 Thin 10SCXR", "GF63 Thin 10SCXR", "GF63 Thin 10SCSR", "GF63 Thin 10SCS", "GF63 Thin 10SCSR", "GF63 Thin 10SCSR", 
                "WF65 10TI",  "GF63 Thin 10SCXR", "GF63 Thin 10SCSR", "GF63 Thin 10SCXR", "GF63 Thin 10SC", "GF63 Thin 10SC", 
                "Prestige 15 A10SC"   , 
                 "GL65 Leopard 10SFK", "GL65 Leopard 10SFK", "GL65 Leopard 10SDR", "GL65 Leopard 10SFKV", "GL65 Leopard 10SER", "GL65 Leopard 10SEK", "GL65 Leopard 10SFSK", "GL65 Leopard 10SER", "GL65 Leopard 10SEK", "GL65 Leopard 10SDK", "GL65 Leopard 10SDR", "GL65 Leopard 10SFR", "GL65 Leopard 10SCXK", "GL65 Leopard 10SCSR", "GL65 Leopard 10SCXR", "GL65 Leopard 10SCXK", "GL65 Leopard 10SCSR", "GL65 Leopard 10SCXK", "GL65 Leopard 10SCSK", "GL65 Leopard 10SCXK", "GL65 Leopard 10SCSK", 
                "GS66 Stealth 10SF", "GS66 Stealth 10SE", "GS66 Stealth 10SFS", "GS66 Stealth 10SD", "GS66 Stealth 10SGS", "GS66 Stealth 10SE", "GS66 Stealth 10SF", "GS66 Stealth 10SFS", "GS66 Stealth 10SGS", 
                "Creator 15 A10SDT", "Creator 15 A10SFS", "Creator 15 A10SET", "Creator 15 A10SFT", "Creator 15 A10SD", "WS66 10TKT", "Creator 15 A10SFS", "Creator 15 A10SE", "Creator 15 A10SE", "WS66 10TMT", "WS66 10TKT", 
                "GS66 Stealth 10UE", "GS66 Stealth 10UH", "GS66 Stealth 10UG", "GS66 Stealth 10UE", "GS66 Stealth 10UH", 

                "GF65 Thin 10SDR", "GF65 Thin 10SER", "GF65 Thin 10SDR", "GF65 Thin 10SER", "GF65 Thin 10SCSXR", "Creator 15M A10SE", "Creator 15M A10SD", "GF65 Thin 10UE", "GF65 Thin 10UE", 

                "GL75 Leopard 10SFK", "GL75 Leopard 10SDK", "GL75 Leopard 10SDR", "GL75 Leopard 10SER", "GP75 Leopard 10SEK", "GL75 Leopard 10SFR", "GL75 LEOPARD 10SFSK", "GP75 Leopard 10SFSK", "GL75 Leopard 10SFK", "GL75 Leopard 10SFR", "GL75 Leopard 10SCSR", "GL75 Leopard 10SCXR", "GL75 Leopard 10SCSK", "GL75 Leopard 10SCXK", 

                "GE75 Raider 10SE", "GE75 Raider 10SF", "GE75 Raider 10SFS", "GE75 Raider 10SGS", "GE75 Raider 10SF", "GE75 Raider 10SFS", "GE75 Raider 10SGS", 
                                   "GF75 Thin 10SDR", "GF75 Thin 10SCSXR", "GF75 Thin 10SER", "GF75 Thin 10SDR", "GF75 Thin 10SER", "GF75 Thin 10SCSXK", "GF75 Thin 10SEK", "WF75 10TK", "GF75 Thin 10SER", "GF75 Thin 10SDR", 

                "Creator 17M A10SE", "Creator 17M A10SD", "GF75 Thin 10SCX", "GF75 Thin 10SCSR", "GF75 Thin 10SCXK", "GF75 Thin 10SCSR", "GF75 Thin 10SCXR", "GF75 Thin 10SCSR", "WF75 10TJ", 

                "GF75 Thin 10SCXR", "WF75 10TI", "GF75 Thin 10SCSK", "GF75 Thin 10SCSK","GF75 Thin 10UEK", "GF75 Thin 10UEK", "GF75 Thin 10UE", "GF75 Thin 10SC", "GF75 Thin 10SC", 

                "GS75 Stealth 10SF", "GS75 Stealth 10SFS", "GS75 Stealth 10SGS", "GS75 Stealth 10SE", "GS75 Stealth 10SE", "GS75 Stealth 10SF", "GS75 Stealth 10SFS", "WS75 10TK", "GS75 Stealth 10SE", "GS75 Stealth 10SF", "GS75 Stealth 10SGS", "GS75 Stealth 10SFS", "WS75 10TK", "WS75 10TM",

                "Creator 17 A10SFS", "Creator 17 A10SF", "Creator 17 A10SGS", "Creator 17 A10SE", 
                "GT76 Titan 10SF", "GT76 Titan DT 10SFS", "GT76 Titan DT 10SGS", 

                "GE76 Raider 10UG", "GE76 Raider 10UG", "GE76 Raider 10UH", "GE76 Raider 10UE"};

            Helpers.Log("UserControl_Loaded() start");

            // Marks the shared DataCenter as running before any of the status, scan or progress
            // work below uses it.
            DataCenter.Running = true;

            #region --- Init Scale ---
            // The scale factors are the window size divided by a fixed reference size. For
            // example, a window 1632 wide and 918 high gives Scale_X = 0.5 and Scale_Y = 0.5. The
            // window must already be measured, which holds once Loaded fires.
            Scale_X = Application.Current.MainWindow.ActualWidth / 3264;
            Scale_Y = Application.Current.MainWindow.ActualHeight / 1836;

            ScaleTransform = new ScaleTransform(Scale_X, Scale_Y);
            #endregion

            animationControlClass = new AnimationControlClass();

            // Every load resets these flags to the idle, nothing-installing state, so leftovers
            // from a previous visit to the control do not carry over. The progress check below may
            // change them again.
            IsNoUpdate = false;
            IsShowingUpdate = true;
            IsEnable_InstallButton = false;
            IsInstalling = false;
            IsScaning = false;
            IsAnimationVisible = false;

            InstallListCounter = 0;
            // The field is cleared while holding syncLockObj, so the reset cannot land in the
            // middle of other code that holds the same lock.
            lock (syncLockObj)
            {
                isNewVersionAppeared = null;
            }
            if (DataCenter.PlatformInfo.OS_BuildNumber >= 22000) 
            {
                UpgradeableModelList.IndexOf(DataCenter.PlatformInfo.MKT);
            }

            // These calls decide which recommendation entries are shown. They run before the
            // recommend list and the button captions below are set up.
            IsRTX50SeriesShowAIRobot();
            IsRightSNShowGPG();
            IsShowAiPPT();

            IsShowGoogleChrome();



            CreateCustomToolTipInstance();

            IsShowingRecommend = UpdateRecommendList();
            IsShowingRecommend = true;

            string fullFilename = string.Empty;
            // The button caption depends on an install check: an installed program gets the
            // localized "open" text and a missing one gets "download". The out path is not used in
            // this handler.
            if (IsInstalled_GPG(out fullFilename))
            {
                btn_recommend_GPG.Content = TryFindResource("Str_Open") as string;
            }
            else
            {
                btn_recommend_GPG.Content = TryFindResource("Str_Download") as string;
            }

            if (IsInstalled_PelravelAiRobot())
            {
                btn_recommend_PelravelAiRobot.Content = TryFindResource("Str_Open") as string;
            }
            else
            {
                btn_recommend_PelravelAiRobot.Content = TryFindResource("Str_Download") as string;
            }

            #region=== Before GetProgress ===

            try
            {
                // Only the directory part of the local application data progress path is used.
                // When that folder is missing it is created together with its parent. A failure is
                // logged and loading carries on.
                string folderPath = Path.GetDirectoryName(System.IO.Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_LocalApplicationData__, Constants.__FN_DAT_UPDATE_PROGRESS__));
                if (!Directory.Exists(folderPath))
                {
                    Helpers.CreateAppDataFolders(true, Directory.GetParent(folderPath).FullName, folderPath);
                }
            }
            catch (Exception ex)
            {
                Helpers.Log("Error:" + ex.Message);
            }

            // Runs before the progress check, so the last scan date is shown whether or not an
            // update turns out to be in progress.
            UpdateLastScanTimeToUI();
            bool isDownloadingOrInstalling = false;
            // The common application data copy is preferred. If it is missing or holds 10
            // characters or fewer, the Program Files (x86) path is used instead, and that path is
            // kept even if it does not exist either.
            FullFilename_UpdateProgressFile = Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_CommonApplicationData__, Constants.__FN_DAT_UPDATE_PROGRESS__);
            if (!File.Exists(FullFilename_UpdateProgressFile) || File.ReadAllText(FullFilename_UpdateProgressFile).Length <= 10)
            {
                FullFilename_UpdateProgressFile = Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_ProgramFilesX86__, Constants.__FN_DAT_UPDATE_PROGRESS__);
            }

            bool progressFileExists = false;
            // A file of 10 characters or fewer counts as empty. An empty JSON list "[]" falls
            // below this limit, so a cleared file never looks like an update in progress.
            if (File.Exists(FullFilename_UpdateProgressFile) && File.ReadAllText(FullFilename_UpdateProgressFile).Length > 10)
            {
                // A progress file not modified for more than 2 hours is treated as stale and cleared.
                DateTime progressFileLastWrite = File.GetLastWriteTime(FullFilename_UpdateProgressFile);
                // Example: a file last written 3 hours ago gives TotalHours 3, which is more than
                // 2. The file is overwritten with "[]", progressFileExists stays false, and the
                // download panel is hidden below. A failed write is ignored and still counts as
                // not in progress.
                if ((DateTime.Now - progressFileLastWrite).TotalHours > 2)
                {
                    Helpers.Log(string.Format("Update progress log file is too old (> 2 hrs). File LastWriteTime: {0}. Clearing it to prevent stuck UI.", progressFileLastWrite));
                    try
                    {
                        File.WriteAllText(FullFilename_UpdateProgressFile, "[]");
                    }
                    catch { }
                }
                else
                {
                    progressFileExists = true;
                }
            }

            if (progressFileExists)
            {
                // Progress is only queried when a recent, non-empty progress file exists. A null
                // or empty reply is logged and leaves isDownloadingOrInstalling false, which leads
                // to the scan branch.
                byte[] getProgressResultBytes = SendData("GetProgress");
                if (getProgressResultBytes != null && getProgressResultBytes.Length > 0)
                {
                    string progressResultString = System.Text.Encoding.UTF8.GetString(getProgressResultBytes);
                    Helpers.Log("progress query result=" + progressResultString);

                    // The reply is split on ';' with empty fields dropped. A single field is taken
                    // as the value, and with two or more fields the second one is used. For
                    // example, "x;42" gives 42, and "57" gives 57.
                    string[] progressResultStringArray = progressResultString.SplitRemoveEmptyEntries(new char[] { ';' });
                    if (progressResultStringArray != null)
                    {
                        string progressValueString = "";
                        if (progressResultStringArray.Length == 1)
                        {
                            progressValueString = progressResultStringArray[0];
                        }
                        else if (progressResultStringArray.Length > 1)
                        {
                            progressValueString = progressResultStringArray[1];
                        }
                        int progressValueInteger = -1;
                        if (int.TryParse(progressValueString, out progressValueInteger))
                        {
                            Helpers.Log(string.Format("progress value = {0}", progressValueInteger));

                            // Only 0 to 99 means work is still running. A reply of 100, a negative
                            // number or text that does not parse leaves the panel as it is and
                            // goes on to the scan branch.
                            if (progressValueInteger >= 0 && progressValueInteger < 100)
                            {
                                isDownloadingOrInstalling = true;
                                Helpers.Log("isDownloadingOrInstalling");
                                // The main UI is told to show its pop-up mask, and the download
                                // panel is made visible at the same point. The else branch below
                                // reverses both when no progress file exists.
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                uc_download.Visibility = Visibility.Visible;
                                Helpers.Log(string.Format("Visibility after Visible set = {0}", uc_download.Visibility));
                                ProgressPercentage = progressValueInteger;
                            }
                        }
                        else
                        {
                            Helpers.Log(string.Format("progress value = {0}", progressValueInteger));
                        }
                    }
                    else
                    {
                        Helpers.Log(string.Format("progressResultStringArray={0} ; Length={1}", progressResultStringArray, progressResultStringArray == null ? -1 : progressResultStringArray.Length));
                    }
                }
                else
                {
                    Helpers.Log("progress query result = null or empty");
                }
            }
            else
            {
                Helpers.Log("Update progress log file does not exist.");
                uc_download.Visibility = Visibility.Collapsed;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                Helpers.Log(string.Format("Visibility after collapse set = {0}", uc_download.Visibility));
                ProgressPercentage = -1;
            }
            Helpers.Log("It " + ((isDownloadingOrInstalling) ? "IS" : "IS NOT") + " Downloading or Installing");

            if (isDownloadingOrInstalling)
            {
                string progressFileContent = File.ReadAllText(FullFilename_UpdateProgressFile);
                // The progress file holds the drivers being handled, stored as a JSON list of
                // Driver. It is read again here because the earlier reads only checked its length.
                List<Driver> downloadingOrInstallingDriverList = JSONDeSerializer<List<Driver>>(progressFileContent);                
                // With nothing left in DrvLst_NeedToBeUpdated the UI goes to the wait-for-update
                // state. The per-list layout refresh below only runs when there are drivers to
                // update and the progress file lists at least one driver.
                if (this.DrvLst_NeedToBeUpdated.Count == 0)
                {
                    UpdateUiBy(UiStatus.WaitForUpdate);
                }
                else if (downloadingOrInstallingDriverList != null && downloadingOrInstallingDriverList.Count > 0)
                {
                    try
                    {                                                
                        // Each category list logs its selected drivers and then refreshes its
                        // layout. The five lists are handled in the same way, one after another,
                        // and any exception is logged and skipped.
                        foreach (Driver selectedItem in lv_DrvLst_1_Chip.SelectedItems)
                        {
                            Helpers.Log(string.Format("selectedItem={0}", selectedItem));
                        }
                        lv_DrvLst_1_Chip.UpdateLayout();
                        foreach (Driver selectedItem in lv_DrvLst_1_Lan.SelectedItems)
                        {
                            Helpers.Log(string.Format("selectedItem={0}", selectedItem));
                        }
                        lv_DrvLst_1_Lan.UpdateLayout();
                        foreach (Driver selectedItem in lv_DrvLst_1_Display.SelectedItems)
                        {
                            Helpers.Log(string.Format("selectedItem={0}", selectedItem));
                        }
                        lv_DrvLst_1_Display.UpdateLayout();
                        foreach (Driver selectedItem in lv_DrvLst_1_Sound.SelectedItems)
                        {
                            Helpers.Log(string.Format("selectedItem={0}", selectedItem));
                        }
                        lv_DrvLst_1_Sound.UpdateLayout();
                        foreach (Driver selectedItem in lv_DrvLst_1_Others.SelectedItems)
                        {
                            Helpers.Log(string.Format("selectedItem={0}", selectedItem));
                        }
                        lv_DrvLst_1_Others.UpdateLayout();
                    }
                    catch (Exception ex)
                    {
                        Helpers.Log("Error:" + ex.Message);
                    }
                }

                // The install is marked as started, as if the install button had been pressed,
                // because the resumed work was started earlier.
                IsBtnInstallClicked = true;

                // The localized status texts must be in place before the thread starts, because
                // InstallingProgress builds its messages from these fields. A first segment of "."
                // is replaced with an empty string, which leaves the dot out of the assembled
                // text.
                sInstalling = TryFindResource("Tab_LiveUpdate_Installing") as string;
                sDownloading = TryFindResource("Tab_LiveUpdate_Downloading") as string;
                sDownloading_1 = TryFindResource("Tab_LiveUpdate_Downloading_Segment_1") as string;
                if (sDownloading_1.Equals(".")) { sDownloading_1 = ""; }
                sDownloading_2 = TryFindResource("Tab_LiveUpdate_Downloading_Segment_2") as string;
                sInstalling_1 = TryFindResource("Tab_LiveUpdate_Installing_Segment_1") as string;
                if (sInstalling_1.Equals(".")) { sInstalling_1 = ""; }
                sInstalling_2 = TryFindResource("Tab_LiveUpdate_Installing_Segment_2") as string;
                sPleaseWait = "...";
                // Progress is followed on a separate thread so the Loaded handler can return and
                // the UI thread stays responsive.
                Thread installingThread = new Thread(InstallingProgress);
                installingThread.Start();
            }
            else
            {
                // With no update running, the scan handler is called directly with null sender and
                // arguments. The result of that scan in DrvLst_NeedToBeUpdated then decides
                // between the wait-for-update state and filling the driver lists.
                this.Btn_Scan_Click(null, null);
                if (DrvLst_NeedToBeUpdated.Count == 0)
                {
                    UpdateUiBy(UiStatus.WaitForUpdate);
                }
                else
                {
                    UpdateList();
                }
            }


            #endregion

            #endregion

            #region === Finished ===

            Helpers.Log("UserControl_Loaded() finished");

            #endregion
        }

        /// <summary>
        /// Show the last scan time taken from the stored update list file, creating the file when it is missing.
        /// </summary>
        private void UpdateLastScanTimeToUI()
        {
            // The search order is the reverse of the progress file: the Program Files (x86) copy
            // comes first and common application data is the fallback. After this step,
            // FullFilename_StoredUpdateList holds the path used by the rest of the class.
            FullFilename_StoredUpdateList = Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_ProgramFilesX86__, Constants.__FN_DAT_STORED_UPDATE_LIST__);
            if (!File.Exists(FullFilename_StoredUpdateList))
            {
                FullFilename_StoredUpdateList = Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_CommonApplicationData__, Constants.__FN_DAT_STORED_UPDATE_LIST__);
            }
            if (File.Exists(FullFilename_StoredUpdateList))
            {
                try
                {
                    // The date is the file's last write time, formatted as a short date in the
                    // current culture, so the shown scan date follows changes to this file. Any
                    // error reading it is logged and LastUpdateTime keeps its earlier value.
                    LastUpdateTime = File.GetLastWriteTime(FullFilename_StoredUpdateList).ToShortDateString();
                }
                catch (Exception ex)
                {
                    Helpers.Log("Exception : " + ex.Message);
                }
            }
            else
            {
                // When neither file exists, the date is shown as empty. The new file is written to
                // the common application data path chosen above, so a later call finds it and
                // shows the date it was created.
                LastUpdateTime = "";

                // This is used to prevent this file really never exists.
                try
                {
                    File.WriteAllText(FullFilename_StoredUpdateList, "[]");
                }
                catch (Exception ex)
                {
                    Helpers.Log("Exception : " + ex.Message);
                }
            }
        }
    }
}
