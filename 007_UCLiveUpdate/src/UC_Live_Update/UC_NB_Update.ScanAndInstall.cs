/*
 * Runs the live-update control's two long-running jobs over the component's request/reply channel:
 * scanning for driver updates and installing the ones the user queued. Every request goes through
 * SendData as a UTF-8 command string, and every reply comes back as bytes that are decoded as
 * UTF-8 text. ScanUpdate asks for a scan, polls while the reply is "Scanning", then reloads the
 * stored update list and picks which UI panels to show. Btn_Install_Click gathers the waiting
 * drivers, writes them as JSON progress files, and goes through ExecuteFinalInstallation (or the
 * reboot warning) to StartInstallThread. That runs InstallUpdate on a worker thread, which hands
 * off to InstallingProgress to poll "GetProgress" until the job ends.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using CS_CommonAPI;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Text;
using System.Net.Http;
using Windows.Storage;
using System.Threading.Tasks;
using System.Windows.Media.Animation;
using System.Runtime.Serialization.Json;

namespace UC_Live_Update
{
    /// <summary>
    /// Logic for UC_NB_Update.xaml
    /// </summary>
    public partial class UC_NB_Update : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Sends a scan request and turns the reply into a refreshed driver list and UI state. It
        /// runs off the UI thread: it blocks while polling, and every UI change goes through
        /// Dispatcher.BeginInvoke. The _isBusy flag keeps a second call from starting a scan while
        /// one is running.
        /// </summary>
        private void ScanUpdate()
        {
            // An early return here skips the animation reset at the end, so the running scan stays
            // in charge of clearing IsScaning.
            if (_isBusy)
            {
                Helpers.Log("ScanUpdate isBusy return");
                return;
            }

            if (DataCenter.Running)
            {
                try
                {
                    _isBusy = true;
                    // The current culture name travels with the command, for example "Scan;en-US".
                    // An empty reply gets one more try with the plain "Scan" command.
                    ByteBuffer_Scan = this.SendData("Scan;" + System.Globalization.CultureInfo.CurrentCulture.Name);
                    if (ByteBuffer_Scan.Length == 0)
                    {
                        ByteBuffer_Scan = this.SendData("Scan");
                    }

                    if (ByteBuffer_Scan.Length != 0)
                    {
                        string scanResult = "";

                        try
                        {
                            scanResult = System.Text.Encoding.UTF8.GetString(ByteBuffer_Scan);
                        }
                        catch (Exception ex)
                        {
                            Helpers.Log("Exception : " + ex.Message);
                        }

                        // check first if data is a scan result JSON string
                        if (scanResult.Length > 100)
                        {
                            try
                            {
                                // If deserialization throws, the exception is only logged and
                                // DrvLst_NeedToBeUpdated keeps its old contents.
                                DrvLst_NeedToBeUpdated = EX_JSON.JSONDeSerializer<List<Driver>>(scanResult);
                                Helpers.Log(string.Format("[ScanUpdate] Scan result deserialized directly, {0} items", DrvLst_NeedToBeUpdated.Count));
                                UpdateList();
                            }
                            catch (Exception ex)
                            {
                                Helpers.Log("Exception : " + ex.Message);
                            }
                        }
                        else
                        {
                            // "Scanning" means the server is still working, so the result is
                            // polled with "GetScanResult" until the reply changes or the deadline
                            // passes.
                            if (scanResult.Equals("Scanning"))
                            {
                                TimeSpan begin = new TimeSpan(DateTime.Now.Ticks);
                                // The deadline is the start tick plus 100 seconds. Both times are
                                // built from DateTime.Now.Ticks, so the comparison below is plain
                                // wall-clock time.
                                TimeSpan latestTime = begin.Add(new TimeSpan(0, 0, 100));    // max waiting time for scanning: 100 secs
                                while (scanResult.Equals("Scanning"))
                                {
                                    if (latestTime > new TimeSpan(DateTime.Now.Ticks))
                                    {
                                        byte[] scanBuffer = this.SendData("GetScanResult");
                                        try
                                        {
                                            scanResult = System.Text.Encoding.UTF8.GetString(scanBuffer);
                                        }
                                        catch (Exception ex)
                                        {
                                            Helpers.Log("Exception : " + ex.Message);

                                            // A decoding failure replaces the reply with "Scan
                                            // Failed", which leaves the loop and falls to the
                                            // default case below.
                                            scanResult = "Scan Failed";
                                        }
                                    }
                                    else
                                    {
                                        // On timeout the result becomes "Scan Timeout", which the
                                        // default case handles like any other error text.
                                        scanResult = "Scan Timeout";
                                        break;
                                    }
                                }
                            }

                            // Only replies of 100 characters or fewer reach this switch directly,
                            // but a reply polled through "GetScanResult" can be longer. Such a
                            // reply goes to the default case.
                            switch (scanResult)
                            {
                                case "Succeed":
                                    Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        // load latest update list from local file.
                                        DrvLst_NeedToBeUpdated = LoadDrvLstFromFile(Constants.__FN_DAT_STORED_UPDATE_LIST__);
                                        Helpers.Log(string.Format("[ScanUpdate] Scan result = Succeed, loaded {0} items from {1}", DrvLst_NeedToBeUpdated.Count, Constants.__FN_DAT_STORED_UPDATE_LIST__));

                                        // If any driver has an empty OS field, the list is treated
                                        // as not Windows 11 specific. IsUpgradedWin11 is cleared
                                        // and both tabs get the base title, with " (Win10)" added
                                        // to the second.
                                        if (DrvLst_NeedToBeUpdated.Any(d => string.IsNullOrEmpty(d.OS)))
                                        {
                                            this.IsUpgradedWin11 = false;
                                            tabItem_LiveUpdate.Header = (string)TryFindResource("Str_LiveUpdate_TabTitle");
                                            tabItem_LiveUpdate_Win10.Header = (string)TryFindResource("Str_LiveUpdate_TabTitle") + " (Win10)";
                                        }

                                        UpdateList();
                                    }));
                                    break;

                                case "Failed":
                                    Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        // HasInternet runs inside this UI-thread callback, so the
                                        // dispatcher waits up to the ping's 1000 ms timeout.
                                        bool isOnline = HasInternet();
                                        Helpers.Log(string.Format("[ScanUpdate] Scan result = Failed, current list count = {0}, IsOnRecommendTab = {1}, HasInternet = {2}", DrvLst_NeedToBeUpdated.Count, IsOnRecommendTab, isOnline));
                                        // The no-connection panel is shown only when there is
                                        // nothing to display or the network is down, and never
                                        // while the recommend tab is active. In every other case
                                        // the message grids are hidden.
                                        if (DrvLst_NeedToBeUpdated.Count == 0 || !isOnline)
                                        {
                                            if (!IsOnRecommendTab)
                                            {
                                                ShowNoConnectionPanel(isOnline);
                                                UpdateUiBy(UiStatus.NoConnection);
                                                return;
                                            }
                                        }

                                        Grid_Messages.Visibility = Visibility.Collapsed;
                                        Grid_noConnection.Visibility = Visibility.Collapsed;
                                    }));
                                    break;

                                default:
                                    Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        // load latest update list from local file.
                                        DrvLst_NeedToBeUpdated = LoadDrvLstFromFile(Constants.__FN_DAT_STORED_UPDATE_LIST__);
                                        // The log keeps at most the first 100 characters of the
                                        // result, so a long polled reply does not flood the log.
                                        Helpers.Log(string.Format("[ScanUpdate] Scan result = \"{0}\", loaded {1} items from {2}", scanResult.Length <= 100 ? scanResult : scanResult.Substring(0, 100), DrvLst_NeedToBeUpdated.Count, Constants.__FN_DAT_STORED_UPDATE_LIST__));

                                        if (DrvLst_NeedToBeUpdated.Any(d => string.IsNullOrEmpty(d.OS)))
                                        {
                                            this.IsUpgradedWin11 = false;
                                            tabItem_LiveUpdate.Header = (string)TryFindResource("Str_LiveUpdate_TabTitle");
                                            tabItem_LiveUpdate_Win10.Header = (string)TryFindResource("Str_LiveUpdate_TabTitle") + " (Win10)";
                                        }

                                        UpdateList();

                                        // Error handling runs only for results shorter than 100
                                        // characters. A longer reply still reloads the list above
                                        // but leaves the message grids as they are.
                                        if (scanResult.Length < 100)
                                        {
                                            // A result containing one of these HTTP status codes
                                            // is a server-side error. The panel is forced to its
                                            // online form, and only when the reloaded list is
                                            // empty.
                                            if (scanResult.Contains("(401)") || scanResult.Contains("403")
                                            || scanResult.Contains("404") || scanResult.Contains("500")
                                            || scanResult.Contains("502") || scanResult.Contains("503") || scanResult.Contains("504")
                                            )
                                            {
                                                if (DrvLst_NeedToBeUpdated.Count == 0)
                                                {
                                                    Grid_Messages.Visibility = IsOnRecommendTab ? Visibility.Collapsed : Visibility.Visible;
                                                    Grid_noConnection.Visibility = IsOnRecommendTab ? Visibility.Collapsed : Visibility.Visible;
                                                    ShowNoConnectionPanel(true);
                                                    UpdateUiBy(UiStatus.NoConnection);
                                                }
                                            }
                                            else
                                            {
                                                // Any other short text, such as "Scan Timeout" or
                                                // "Scan Failed", is shown verbatim in
                                                // tblk_netErrorMsg when the list is empty or the
                                                // ping fails. The panel is told whether the network
                                                // answered.
                                                bool isOnline = HasInternet();
                                                if (DrvLst_NeedToBeUpdated.Count == 0 || !isOnline)
                                                {
                                                    if (!IsOnRecommendTab)
                                                    {
                                                        tblk_netErrorMsg.Text = scanResult;
                                                        Grid_Messages.Visibility = Visibility.Visible;
                                                        Grid_noConnection.Visibility = Visibility.Visible;

                                                        if (isOnline)
                                                        {
                                                            ShowNoConnectionPanel(true);
                                                        }
                                                        else
                                                        {
                                                            ShowNoConnectionPanel(false);
                                                        }
                                                        UpdateUiBy(UiStatus.NoConnection);
                                                        return;
                                                    }
                                                }

                                                Grid_Messages.Visibility = Visibility.Collapsed;
                                                Grid_noConnection.Visibility = Visibility.Collapsed;
                                            }
                                        }
                                    }));

                                    break;
                            }
                        }
                    }
                }
                finally
                {
                    // Cleared in finally, so an exception in the send or decode steps cannot leave
                    // later scans locked out.
                    _isBusy = false;
                }
            }

            // Runs even when DataCenter is not running, so the scanning animation is always
            // stopped once the busy check has passed.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                IsScaning = false;
                AnimationControl(IsScaning, false);
            }));
        }
        /// <summary>
        /// Reports connectivity from a single ICMP echo to a fixed public address with a 1000 ms
        /// timeout. It is true only for an IPStatus.Success reply. A timeout or an unreachable
        /// result gives false, and any exception from Ping (for example when ICMP is blocked) also
        /// gives false.
        /// </summary>
        public bool HasInternet()
        {
            try
            {
                using (var ping = new System.Net.NetworkInformation.Ping())
                {
                    return ping.Send("8.8.8.8", 1000).Status == System.Net.NetworkInformation.IPStatus.Success;
                }
            }
            catch { return false; }
        }

        #region button events
        /// <summary>
        /// Guards the install flow against re-entry. It is set when an install starts and cleared
        /// on every exit path: no items, a gear device, a declined reboot, or the finally block in
        /// StartInstallThread. The setter raises PropertyChanged so bound controls follow the
        /// state.
        /// </summary>
        public bool IsBtnInstallClicked
        {
            get { return isBtnInstallClicked; }
            set
            {
                isBtnInstallClicked = value;
                OnPropertyChanged("IsBtnInstallClicked");
            }
        }

        private void Btn_PreInstall_Click(object sender, RoutedEventArgs e)
        {
        }


        /// <summary>
        /// Handles the install button. It first makes sure a folder path file exists, then collects
        /// every driver in the InWaitingList state and writes the list as JSON progress files.
        /// Last, it either shows the gear warning or continues to ExecuteFinalInstallation. The
        /// folder-path step runs before the IsBtnInstallClicked check, so it also runs on clicks
        /// that are then ignored.
        /// </summary>
        private void Btn_Install_Click(object sender, RoutedEventArgs e)
        {
            Helpers.Log(string.Format("[Install_Click] Start - IsBtnInstallClicked: {0}", IsBtnInstallClicked));

            try
            {
                string targetPath = System.IO.Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_CommonApplicationData__, Constants.__FN_DAT_TEMP_FOLDER_PATH__);
                Helpers.Log("[Install_Click] Target file path: " + targetPath);

                Helpers.Log("[Install_Click] Checking file existence and content length...");
                bool fileExists = File.Exists(targetPath);
                // The whole file is read only to measure its length. A missing file counts as
                // length 0.
                long contentLength = fileExists ? File.ReadAllText(targetPath).Length : 0;
                Helpers.Log(string.Format("[Install_Click] FileExists: {0}, ContentLength: {1}", fileExists, contentLength));

                // A file with more than 10 characters is taken to already hold a path. For
                // example, a 20-character folder path skips this block, while an empty or
                // 10-character file is rewritten.
                if (!(fileExists && contentLength > 10))
                {
                    Helpers.Log("[Install_Click] Condition met: Writing download list to file \"" + targetPath + "\"");

                    Helpers.Log("[Install_Click] Accessing Registry for Download Folder...");
                    // Registry.GetValue returns null when the key is missing and the empty-string
                    // default when the value name is missing. Both end up as an empty sTempFolder.
                    object regValue = Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "{374DE290-123F-4565-9164-39C4925E467B}", string.Empty);
                    sTempFolder = regValue != null ? regValue.ToString() : string.Empty;
                    Helpers.Log("[Install_Click] Registry sTempFolder: " + sTempFolder);

                    if (!string.IsNullOrEmpty(sTempFolder))
                    {
                        bool writeToLocalAppData = false;
                        try
                        {
                            Helpers.Log("[Install_Click] Attempting File.WriteAllText to CommonAppData: " + targetPath);
                            // The first choice is the shared CommonAppData location. Any write
                            // failure, such as missing permission, switches to the per-user
                            // LocalAppData copy below.
                            File.WriteAllText(targetPath, sTempFolder);
                            Helpers.Log("[Install_Click] Write success (CommonAppData)");
                        }
                        catch (Exception sub_ex1)
                        {
                            Helpers.Log("[Install_Click] Exception (CommonAppData): " + sub_ex1.Message);
                            writeToLocalAppData = true;
                        }

                        if (writeToLocalAppData)
                        {
                            targetPath = System.IO.Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_LocalApplicationData__, Constants.__FN_DAT_TEMP_FOLDER_PATH__);
                            Helpers.Log("[Install_Click] Retrying with LocalAppData path: " + targetPath);
                            // The LocalAppData file goes through the same length rule and is
                            // written only when it is missing or has 10 characters or fewer.
                            if (!(File.Exists(targetPath) && File.ReadAllText(targetPath).Length > 10))
                            {
                                try
                                {
                                    Helpers.Log("[Install_Click] Sending Data: SetPathToTempFolder");
                                    // The server is told the folder path before the local file is
                                    // written. If the send throws, the LocalAppData file is not
                                    // written.
                                    SendData("SetPathToTempFolder;" + sTempFolder);
                                    Helpers.Log("[Install_Click] Writing to LocalAppData file: " + targetPath);
                                    File.WriteAllText(targetPath, sTempFolder);
                                }
                                catch (Exception sub_ex2)
                                {
                                    Helpers.Log("[Install_Click] Exception (LocalAppData): " + sub_ex2.Message);
                                }
                            }
                        }
                    }
                    else
                    {
                        Helpers.Log("[Install_Click] sTempFolder is null or empty from Registry.");
                    }
                }
            }
            catch (Exception ex)
            {
                // On any unexpected failure the folder path is cleared, but the install flow still
                // goes on below.
                sTempFolder = string.Empty;
                Helpers.Log("[Install_Click] Top-level Block Exception: " + ex.Message + " @ " + ex.StackTrace);
            }

            if (IsBtnInstallClicked)
            {
                Helpers.Log("[Install_Click] IsBtnInstallClicked is already true, returning.");
                return;
            }

            // isUpdatingBIOS is reset for this run before the list is scanned for BIOS entries.
            // InstallingProgress reads it later to choose the progress text.
            isUpdatingBIOS = false;
            IsBtnInstallClicked = true;

            Helpers.Log("[Install_Click] Loading Resources...");
            sInstalling = TryFindResource("Tab_LiveUpdate_Installing") as string;
            sDownloading = TryFindResource("Tab_LiveUpdate_Downloading") as string;
            Helpers.Log("[Install_Click] Resources loaded.");
            // Seeds the dot suffix that InstallingProgress appends to the progress text.
            sPleaseWait = "...";

            Helpers.Log("[Install_Click] Preparing installList...");
            List<Driver> installList = new List<Driver>();
            // The list is filled in a fixed category order: chipset, LAN, display, sound, others,
            // and then recommended items. The serialized JSON keeps this order.
            installList.AddRange(this.DrvLst_1st_Chip.FindAll(d => d.InstallStatus == Driver.ProcessStatus.InWaitingList.ToString()));
            installList.AddRange(this.DrvLst_1st_Lan.FindAll(d => d.InstallStatus == Driver.ProcessStatus.InWaitingList.ToString()));
            installList.AddRange(this.DrvLst_1st_Display.FindAll(d => d.InstallStatus == Driver.ProcessStatus.InWaitingList.ToString()));
            installList.AddRange(this.DrvLst_1st_Sound.FindAll(d => d.InstallStatus == Driver.ProcessStatus.InWaitingList.ToString()));
            installList.AddRange(this.DrvLst_1st_Others.FindAll(d => d.InstallStatus == Driver.ProcessStatus.InWaitingList.ToString()));

            List<Driver> recommendDrvLst = this.DrvLst_Recommend.FindAll(d => d.InstallStatus == Driver.ProcessStatus.InWaitingList.ToString());
            if (recommendDrvLst != null && recommendDrvLst.Count > 0)
            {
                installList.AddRange(recommendDrvLst);
            }

            Helpers.Log(string.Format("[Install_Click] Total items to install: {0}", installList.Count));
            // Saved for InstallUpdate, which uses the item count to choose how long to probe when
            // the "Install" reply is blank.
            _lastInstallCount = installList.Count;
            // With nothing queued the guard flag is reset at once, so the button works again and
            // no files are written.
            if (installList.Count <= 0)
            {
                Helpers.Log("[Install_Click] No items found, reset IsBtnInstallClicked and exit.");
                IsBtnInstallClicked = false;
                return;
            }

            // One BIOS entry is enough to switch the progress text to the BIOS warning form for
            // the whole run.
            if (installList.Any(drv => drv.Category.Equals(Driver.DriverCategory.BIOS.ToString())))
            {
                isUpdatingBIOS = true;
                Helpers.Log("[Install_Click] BIOS update detected.");
            }

            try
            {
                Helpers.Log("[Install_Click] Starting JSON Serialization...");
                InstallListInJson = EX_JSON.JSONSerializer(installList);
                Helpers.Log(string.Format("[Install_Click] Serialization finished. Length: {0}", InstallListInJson.Length));
            }
            catch (Exception jsonEx)
            {
                // A serialization failure still goes on with an empty string, so empty progress
                // files are written below.
                InstallListInJson = "";
                Helpers.Log("[Install_Click] JSON Exception: " + jsonEx.Message);
            }

            try
            {
                Helpers.Log("[Install_Click] Writing PROGRESS files...");
                // The progress file is written to CommonAppData and, after the server is sent the
                // LocalAppData path, to LocalAppData. StartInstallThread later checks that at
                // least one progress file exists before it installs.
                File.WriteAllText(System.IO.Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_CommonApplicationData__, Constants.__FN_DAT_UPDATE_PROGRESS__), InstallListInJson);
                Helpers.Log("[Install_Click] Sending LocalAppData path and writing file...");
                SendData("SetPathToLocalAppData;" + Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_LocalApplicationData__);
                File.WriteAllText(System.IO.Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_LocalApplicationData__, Constants.__FN_DAT_UPDATE_PROGRESS__), InstallListInJson);
                Helpers.Log("[Install_Click] Progress files written.");
            }
            catch (Exception writeEx)
            {
                Helpers.Log("[Install_Click] Progress Write Exception: " + writeEx.Message);
            }

            // On a gear device the install stops here after the progress files are written. The
            // mask and Grid_GearWarning are shown and the guard flag is reset.
            if (IsGearDevice)
            {
                Helpers.Log("[Install_Click] IsGearDevice is true, showing Mask and exiting.");
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                Grid_GearWarning.Visibility = Visibility.Visible;
                IsBtnInstallClicked = false;
                return;
            }

            Helpers.Log("[Install_Click] Calling ExecuteFinalInstallation()...");
            ExecuteFinalInstallation();
            Helpers.Log("[Install_Click] Button event finished successfully.");
        }

        /// <summary>
        /// Starts the install either right away or after the reboot warning is dismissed. As an
        /// async void on the UI thread, the code after the await resumes on the UI thread, so
        /// setting visibility there is allowed.
        /// </summary>
        private async void ExecuteFinalInstallation()
        {
            if (needReboot)
            {
                // When a reboot is needed, the warning is shown and the handler waits for it to
                // collapse. StartInstallThread is then called from
                // Uc_warningMessage_IsVisibleChanged, not from here.
                uc_warningMessage.showTextForBIOS(needReboot_Bios);
                uc_warningMessage.Visibility = Visibility.Visible;
                uc_warningMessage.IsVisibleChanged += Uc_warningMessage_IsVisibleChanged;
            }
            else
            {
                // The mask command is sent from a thread-pool task, and the download panel only
                // appears after that call returns.
                await Task.Run(() => DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask));
                uc_download.Visibility = Visibility.Visible;

                ProgressPercentage = 0;
                StartInstallThread();
            }
        }

        /// <summary>
        /// IsVisibleChanged also fires when the warning becomes visible, so only the change to
        /// Collapsed is acted on. The handler unsubscribes itself, so each later
        /// ExecuteFinalInstallation adds exactly one subscription.
        /// </summary>
        private void Uc_warningMessage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (uc_warningMessage.Visibility == Visibility.Collapsed)
            {
                uc_warningMessage.IsVisibleChanged -= Uc_warningMessage_IsVisibleChanged;

                if (uc_warningMessage.AgreeToReboot == true)
                {
                    // AgreeToReboot is reset so the next warning starts out with no answer.
                    uc_warningMessage.AgreeToReboot = false;
                    uc_download.Visibility = Visibility.Visible;
                    ProgressPercentage = 0;
                    StartInstallThread();
                }
                else
                {
                    // A declined warning cancels the run: the guard flag is cleared, the download
                    // panel and mask are hidden, and ProgressPercentage is set to -1.
                    IsBtnInstallClicked = false;
                    uc_download.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    ProgressPercentage = -1;
                }
            }
        }

        /// <summary>
        /// Checks that a progress file exists in one of three locations, then runs InstallUpdate on
        /// a worker thread and waits for it. InstallingProgress runs synchronously inside
        /// InstallUpdate, so the await finishes only when polling ends. Only then does the finally
        /// block clear IsBtnInstallClicked.
        /// </summary>
        private async void StartInstallThread()
        {
            try
            {
                if (new[] {
                    System.IO.Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_ProgramFilesX86__, Constants.__FN_DAT_UPDATE_PROGRESS__),
                    System.IO.Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_LocalApplicationData__, Constants.__FN_DAT_UPDATE_PROGRESS__),
                    System.IO.Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_CommonApplicationData__, Constants.__FN_DAT_UPDATE_PROGRESS__)
                }.Any(p => File.Exists(p)))
                {
                    Helpers.Log("StartInstallThread: Progress file found. Starting InstallUpdate task.");
                    // Task.Run keeps the blocking IPC calls and polling loops off the UI thread,
                    // while the await keeps this method pending until the whole install has ended.
                    await Task.Run(() => InstallUpdate());
                }
                else
                {
                    Helpers.Log("StartInstallThread: Progress file not found. Hiding download screen to prevent stuck UI.");
                    UpdateUI_StopInstalling("StartInstallThread: Progress file not found.");
                }
            }
            catch (Exception ex)
            {
                Helpers.Log("StartInstallThread Exception: " + ex.Message + "\n" + ex.StackTrace);
                UpdateUI_StopInstalling("StartInstallThread Exception: " + ex.Message);
            }
            finally
            {
                IsBtnInstallClicked = false;
            }
        }

        /// <summary>
        /// Sends "Install" and decides what the reply means. "Installing" goes on to progress
        /// polling. A blank, "Failed" or any other reply stops the installing UI, and an exception
        /// triggers a rescan first. It runs on a thread-pool thread.
        /// </summary>
        private async Task InstallUpdate()
        {
            if (!DataCenter.Running)
            {
                Helpers.Log("InstallUpdate: DataCenter is not ready. Stopping UI layout.");
                UpdateUI_StopInstalling("DataCenter is not running.");
                return;
            }

            try
            {
                Helpers.Log("InstallUpdate() : Calling SendData(\"Install\")...");
                ByteBuffer_Install = SendData("Install");
                Helpers.Log("InstallUpdate() : SendData(\"Install\") returned.");
                // A null buffer becomes an empty string, and the reply is trimmed so whitespace
                // around "Installing" still matches below.
                string installResult = (ByteBuffer_Install == null) ? "" : Encoding.UTF8.GetString(ByteBuffer_Install).Trim();
                Helpers.Log("InstallUpdate() : installResult = " + installResult + ".");

                // A blank result on a multi-driver batch may be a flaky IPC call.
                // Before giving up, probe GetProgress a few times to see if the server actually
                // reached the install loop. Only report failure if every probe also comes back blank.
                if (string.IsNullOrWhiteSpace(installResult))
                {
                    // The probe budget depends on batch size. More than one queued driver allows
                    // 60 probes at 500 ms, about 30 seconds, and a single driver allows 6, about 3
                    // seconds.
                    int maxProbes = _lastInstallCount > 1 ? 60 : 6;
                    Helpers.Log(string.Format("InstallUpdate() : blank Install response. Probing GetProgress (maxProbes={0}, installCount={1})...", maxProbes, _lastInstallCount));
                    int attempts = 0;
                    for (int i = 0; i < maxProbes && string.IsNullOrWhiteSpace(installResult); i++)
                    {
                        await Task.Delay(500);
                        byte[] probeBuf = SendData("GetProgress");
                        string probe = (probeBuf == null) ? "" : Encoding.UTF8.GetString(probeBuf).Trim();
                        attempts = i + 1;
                        Helpers.Log(string.Format("InstallUpdate() : GetProgress probe {0}/{1} = '{2}'", attempts, maxProbes, probe));
                        int progressValue;
                        // A probe counts as active if it is a bare integer from 0 to 99, or a
                        // ';'-separated reply starting with "Installing" or "Downloading" in any
                        // letter case. For example, "Downloading;35;name" counts, while "100" and
                        // "Done" do not.
                        if ((int.TryParse(probe, out progressValue) && progressValue >= 0 && progressValue < 100) ||
                            (probe.Contains(";") && (probe.StartsWith("Installing", StringComparison.OrdinalIgnoreCase) || probe.StartsWith("Downloading", StringComparison.OrdinalIgnoreCase))))
                        {
                            // Faking the "Installing" result sends this run into
                            // InstallingProgress below, just as a normal reply would, and ends the
                            // probe loop.
                            installResult = "Installing";
                            Helpers.Log(string.Format("InstallUpdate() : active progress detected at probe {0} — entering InstallingProgress.", attempts));
                        }
                    }
                    if (string.IsNullOrWhiteSpace(installResult))
                    {
                        Helpers.Log(string.Format("InstallUpdate() : probe ended after {0} attempt(s) — no active install detected. Will stop installing.", attempts));
                    }
                }

                // Compared without regard to case, so "installing" also starts progress polling.
                if (string.Equals(installResult, "Installing", StringComparison.OrdinalIgnoreCase))
                {
                    InstallingProgress();
                    return;
                }

                if (string.IsNullOrWhiteSpace(installResult))
                {
                    Helpers.Log("InstallUpdate() : no active install detected after probing. Stop installing.");
                    UpdateUI_StopInstalling("Blank install response and no active progress.");
                    return;
                }

                Helpers.Log("Install process finished or abnormal. Starting ScanUpdate...");
                if (string.Equals(installResult, "Failed", StringComparison.OrdinalIgnoreCase))
                {
                    UpdateUI_StopInstalling("Install result: Failed.");
                    return;
                }

                Helpers.Log("InstallUpdate() : Finished with result = " + installResult);
                UpdateUI_StopInstalling("Finished: " + installResult);
                return;
            }
            catch (Exception ex)
            {
                Helpers.Log("InstallUpdate() Exception: " + ex.Message);
                // The rescan runs on another pool thread and is awaited before the UI is reset, so
                // the list reflects whatever the failed install left behind.
                await Task.Run(() => { ScanUpdate(); });
                UpdateUI_StopInstalling("Exception occurred: " + ex.Message);
                return;
            }
        }

        /// <summary>
        /// Polls "GetProgress" on the calling worker thread and turns each reply into the progress
        /// percentage and text, or ends the install. Replies come in three forms: a bare integer,
        /// "action;progress;name", or any other text, which is treated as completion.
        /// </summary>
        private void InstallingProgress()
        {
            // The flags are set through the dispatcher, so this thread cannot see them until the
            // UI thread has run the action. The loop below waits for that.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                IsInstalling = true;
                IsScaning = true;
                IsEnable_InstallButton = false;
            }));
               
            DateTime flagTime = DateTime.Now;
            while (!IsInstalling)
            {
                // The condition never becomes true, so each call simply blocks for 200 ms. Up to
                // 10 seconds are allowed for the UI thread to set IsInstalling.
                SpinWait.SpinUntil(() => false, 200);
                if ((DateTime.Now - flagTime).TotalSeconds > 10)
                {
                    Helpers.Log("Timeout waiting for IsInstalling to become true (10 sec). Force Stop.");
                    UpdateUI_StopInstalling("Timeout waiting for IsInstalling flag.");
                    return;
                }
            }

            int notifiedProgressValue = 0;
            int repeatCount = 0;
            // lastChangeTime moves only when the percentage changes. Repeated identical readings
            // for 30 minutes therefore count as a stall and end the loop.
            DateTime lastChangeTime = DateTime.Now;
            int lastProgress = -1;
            // The loop ends only when IsInstalling reads false or the stall check breaks out. The
            // other stop paths below call UpdateUI_StopInstalling and then keep polling.
            while (IsInstalling)
            {
                if ((DateTime.Now - lastChangeTime).TotalMinutes > 30)
                {
                    Helpers.Log("Installation progress timeout (no progress changes in 30 mins). Force stop.");
                    UpdateUI_StopInstalling("Installation progress timeout");
                    break;
                }
                // Poll the background installer for the latest progress string.
                byte[] byteBuffer_progress = SendData("GetProgress");

                if (byteBuffer_progress != null && byteBuffer_progress.Length != 0)
                {
                    int progressValue;
                    string progressResultString = Encoding.UTF8.GetString(byteBuffer_progress);

                    if (int.TryParse(progressResultString, out progressValue))
                    {
                        // Server returns a bare integer percentage.
                        if (progressValue >= 0 && progressValue < 100)
                        {
                            // Only a new value resets the stall timer. For example, 40, 40, 41
                            // resets it on the first and third readings.
                            if (progressValue != lastProgress)
                            {
                                lastProgress = progressValue;
                                lastChangeTime = DateTime.Now;
                            }
                            
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressPercentage = progressValue;
                                Helpers.Log("Installation progress: " + progressValue.ToString() + "%");
                            }));
                        }
                        else if (progressValue < 0 || progressValue >= 100)
                        {
                            Helpers.Log("Installation progress: " + progressValue.ToString() + "%");
                            UpdateUI_StopInstalling(string.Format("Installation progress: {0}%", progressValue));
                        }
                    }
                    else if (progressResultString.Contains(";"))
                    {
                        string[] progressResultStringArray = progressResultString.Split(';');
                        // Example: "Installing;42;Audio" splits into three parts, so the progress
                        // is 42 and the name "Audio" goes into the text. "Installing;abc" fails
                        // the parse and is ignored for this round.
                        if (progressResultStringArray.Length > 1 && int.TryParse(progressResultStringArray[1], out progressValue))
                        {
                            if (progressValue >= 0 && progressValue < 100)
                            {
                                if (progressValue != lastProgress)
                                {
                                    lastProgress = progressValue;
                                    lastChangeTime = DateTime.Now;
                                }
                                if (progressResultStringArray.Length > 2)
                                {
                                    // Server returns 'action;progress;current_driver_name'.
                                    Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        ProgressPercentage = progressValue;
                                        // The action is compared case-sensitively here, unlike the
                                        // probe check in InstallUpdate. Other actions are only
                                        // logged and change nothing but the percentage.
                                        if (progressResultStringArray[0].Equals("Installing"))
                                        {
                                            if (isUpdatingBIOS)
                                            {
                                                // In a BIOS run the plain dot animation is replaced
                                                // by the BIOS warning resource after the driver
                                                // name.
                                                ProgressText = sInstalling_1 + progressResultStringArray[2] + " ; " + (string)TryFindResource("Tab_LiveUpdate_WarnMsg_BIOS");
                                                Helpers.Log("Installation progress: " + progressValue.ToString() + "%");
                                            }
                                            else
                                            {
                                                if (sPleaseWait.Length == 1)
                                                {
                                                    sPleaseWait = ".. ";
                                                }
                                                else if (sPleaseWait.Length == 2)
                                                {
                                                    sPleaseWait = "...";
                                                }
                                                else if (sPleaseWait.Length == 3)
                                                {
                                                    sPleaseWait = ".  ";
                                                }
                                                // PadRight(3) keeps the dot suffix three characters
                                                // wide, so the text length does not jitter between
                                                // updates.
                                                ProgressText = sInstalling_1 + progressResultStringArray[2] + sInstalling_2 + sPleaseWait.PadRight(3);
                                                Helpers.Log("Installation progress: " + progressValue.ToString() + "%");
                                            }
                                        }
                                        else if (progressResultStringArray[0].Equals("Downloading"))
                                        {
                                            if (isUpdatingBIOS)
                                            {
                                                ProgressText = sDownloading_1 + progressResultStringArray[2] + " ; " + (string)TryFindResource("Tab_LiveUpdate_WarnMsg_BIOS");
                                                Helpers.Log("Download progress: " + progressValue.ToString() + "%");
                                            }
                                            else
                                            {
                                                if (sPleaseWait.Length == 1)
                                                {
                                                    sPleaseWait = ".. ";
                                                }
                                                else if (sPleaseWait.Length == 2)
                                                {
                                                    sPleaseWait = "...";
                                                }
                                                else if (sPleaseWait.Length == 3)
                                                {
                                                    sPleaseWait = ".  ";
                                                }
                                                ProgressText = sDownloading_1 + progressResultStringArray[2] + sDownloading_2 + sPleaseWait.PadRight(3);
                                                Helpers.Log("Download progress: " + progressValue.ToString() + "%");
                                            }
                                        }
                                        else
                                        {
                                            Helpers.Log("Installation progress result = " + progressResultStringArray[0]);
                                        }
                                    }));
                                }
                                else
                                {
                                    // A two-part reply such as "Installing;42" updates only the
                                    // percentage and clears the text.
                                    Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        ProgressPercentage = progressValue;
                                        ProgressText = "";
                                        Helpers.Log("Installation progress: " + progressValue.ToString() + "%");
                                    }));
                                }
                            }
                            else if (progressValue < 0 || progressValue >= 100)
                            {
                                Helpers.Log("Installation progress: " + progressValue.ToString() + "%");
                                UpdateUI_StopInstalling(string.Format("Installation progress: {0}%", progressValue));
                            }
                        }
                    }
                    else
                    {
                        // Non-numeric result means the server has finished.
                        Helpers.Log("Installation finished: " + progressResultString);
                        UpdateUI_StopInstalling("Installation finished: " + progressResultString);
                    }
                }
                else
                {
                    // An empty or null reply is tolerated three times. repeatCount is never reset,
                    // so after three such replies every later empty reply calls
                    // UpdateUI_StopInstalling.
                    if (repeatCount < 3)
                    {
                        repeatCount++;
                    }
                    else
                    {
                        Helpers.Log("retry 3 times. but byteBuffer_progress = null && byteBuffer_progress.Length > 0");
                        UpdateUI_StopInstalling(string.Format("GetProgress result error. {0} ", byteBuffer_progress));
                    }
                }

                try
                {
                    // Waits 500 ms between polls. The condition never becomes true, so the call
                    // always waits out the full time.
                    SpinWait.SpinUntil(() => false, 500);
                    Console.WriteLine("Thread '{0}' sleep for 500 ms.", Thread.CurrentThread.Name);
                }
                catch (ThreadInterruptedException)
                {
                    Console.WriteLine("Thread '{0}' awoken.", Thread.CurrentThread.Name);
                }
                catch (ThreadAbortException)
                {
                    Console.WriteLine("Thread '{0}' aborted.", Thread.CurrentThread.Name);
                }
                finally
                {
                    Console.WriteLine("Thread '{0}' executing finally block.", Thread.CurrentThread.Name);
                }
            }
        }
        #endregion

        /// <summary>
        /// Encodes the command text as UTF-8 and sends it, tagged with DataCenter.ComponentID,
        /// through C_Client.SendData, returning the raw reply bytes. The command strings used here
        /// are Scan, GetScanResult, Install, GetProgress, SetPathToTempFolder and
        /// SetPathToLocalAppData, the last two followed by ';' and a path.
        /// </summary>
        private byte[] SendData(string command)
        {
            return C_Client.SendData(DataCenter.ComponentID, System.Text.Encoding.UTF8.GetBytes(command));
        }
    }
}
