/*
 * Implements the host SDK's plugin contract: the host hands in an ID, platform info and a feedback
 * callback, which are kept in static DataCenter fields, and MainEntry builds the C_Update worker
 * and runs its main process. Afterwards the host drives the plugin through Transfer_Command. That
 * method accepts either an 8-byte binary prefix or a UTF-8 text command split on ';', starts or
 * polls scan, install, rollback and download work on the shared worker, and replies with UTF-8
 * text. Scan and install results come back through DataCenter flags and result codes, which the
 * polling commands read and, on timeout, reset themselves. Release frees the native library and
 * the worker's registry watcher.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Management.Automation.Runspaces;
using System.IO;
using System.IO.Pipes;
using Path = System.IO.Path;
using System.IO.Compression;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Principal;
using System.ComponentModel;
using System.Linq;

using CS_CommonAPI;
using System.Diagnostics.Eventing.Reader;
using NamedPipeClientLib;
using SevenZip;
using System.Net.Http;
using System.Security.Cryptography;

namespace API_Live_Update
{
    /// <summary>
    /// DCAPP plugin public class
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        /// <summary>
        /// Give the component ID to the DLL
        /// The ID will be assiged in SDK integrating API
        /// ！！Must implement！！
        /// </summary>
        /// <param name="ID"></param>
        public void ComponentID(int ID)
        {
            // Stored in shared static state so the worker and helpers can read it without a
            // reference to this instance.
            DataCenter.ComponentID = ID;
        }

        /// <summary>
        /// Assign the component name in UI (English)
        /// ！！Must implement！！
        /// </summary>
        /// <returns></returns>
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        public string[] DisplayName()
        {
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// The main entry after the component is executed (including DLL), must return the action code for the main unit to take the next step
        /// ！！Must implement！！
        /// </summary>
        public int MainEntry()
        {
            // The command cases in Transfer_Command dereference DataCenter._update, so MainEntry
            // must have run before Scan, Install, GetProgress, Rollback or the download commands
            // arrive. A second call replaces the worker with a new one.
            DataCenter._update = new C_Update();
            DataCenter._update.Process_Main();

            // Returned unconditionally once Process_Main returns; an exception from Process_Main
            // propagates to the host instead of producing another code.
            return 3001;//if SUCCESS

        }
        /// <summary>
        /// Release the resource used in DLL before unload
        /// ！！Must implement！！
        /// </summary>
        public void Release()
        {
            // The native library is released first; the registry watcher is only released when
            // MainEntry has created a worker, so a Release before MainEntry does not touch a null
            // worker.
            Define_Dll.LU_ReleaseDLL();
            if (DataCenter._update != null)
            {
                DataCenter._update.ReleaseRegWatcher();
            }
        }



        /// <summary>
        /// Transfer the parameters for services
        /// The SDK will keep the SDK platform information and properties of environments, and pass to the DLL after call it for the first time.
        /// ！！Must implement！！
        /// </summary>
        /// <param name="PlatformInfo">C_API.Struct_PlatformInfo</param>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // Kept in DataCenter for later use by the worker; nothing in this class reads it back.
            DataCenter.PlatformInfo = PlatformInfo;
        }
        /// <summary>
        /// Transfer the parameters as input as well as the output
        /// ！！Must implement！！
        /// </summary>
        /// <param name="SourceData">Byte Array</param>
        /// <returns>Byte Array</returns>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // A null or empty payload answers with a single zero byte. That is the same reply used
            // for every command that has nothing to return.
            if ((SourceData == null) || (SourceData.Length == 0)) return new byte[1];


            if (SourceData.Length == 0)
            {
                return new byte[1];
            }

            // Binary command: the first 8 bytes are matched against the stored prefix and the
            // remaining bytes are UTF-8 version text. For example, the prefix followed by "10.2.3"
            // stores Version 10.2.3. Parse errors are only logged, and the reply is a zero byte
            // either way.
            if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
            {
                try
                {
                    byte[] returnarray = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, returnarray, 0, returnarray.Length);

                    DataCenter.UWP_Version = Version.Parse(Encoding.UTF8.GetString(returnarray));

                }
                catch (Exception ex)
                {
                    Helpers.Log("Exception:" + ex.Message);

                }
                return new byte[1];
            }

            if (C_API.CompareBytes(SourceData, DataCenter.CMD_USB_DeviceChange) == 0)
            {
            }

            // Text commands: the payload is decoded as UTF-8 and split on ';', so "Scan;abc" gives
            // the command "Scan" with the argument "abc". The first token selects the case, and
            // later tokens are the case's arguments.
            string[] SourceString = Encoding.UTF8.GetString(SourceData).SplitRemoveEmptyEntries(';');
            if (SourceString.Length == 0 || string.IsNullOrEmpty(SourceString[0])) return new byte[1];

            switch (SourceString[0])
            {
                case "IsRTX50Series":
                    try
                    {

                        // Both chipset values are read from the same fixed machine-wide key and
                        // upper-cased, so the substring test ignores case. A match in either slot
                        // gives "True". Any exception is returned as message text, so callers must
                        // treat any reply other than "True" or "False" as an error.
                        const string rootPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\HWInfo\VGA";

                        var chipset0 = Microsoft.Win32.Registry.GetValue(rootPath, "Chipset_0", "").ToString().ToUpper();
                        var chipset1 = Microsoft.Win32.Registry.GetValue(rootPath, "Chipset_1", "").ToString().ToUpper();

                        bool isRtx50 = chipset0.Contains("NVIDIA RTX 50") || chipset1.Contains("NVIDIA RTX 50");

                        return isRtx50
                            ? Encoding.UTF8.GetBytes("True")
                            : Encoding.UTF8.GetBytes("False");
                    }
                    catch (Exception ex)
                    {
                        return Encoding.UTF8.GetBytes($"Exception occurs when processing \"IsRTX50Series\" : {ex.Message}");
                    }
                case "Scan":
                    // A missing or empty argument scans with null. The reply "Scanning" only
                    // acknowledges the start; results are fetched later with GetScanResult.
                    if (SourceString.Length > 1 && !string.IsNullOrEmpty(SourceString[1]))
                        DataCenter._update.Process_Scan(SourceString[1]);
                    else
                        DataCenter._update.Process_Scan(null);
                    return Encoding.UTF8.GetBytes("Scanning");
                case "GetScanResult":

                    //Wait for Timeout
                    if (DataCenter.IsScanThreadBusy)
                    {
                        // While the scan thread is busy, each poll blocks the caller 0.5 s (the
                        // predicate never becomes true) and then compares the current tick time
                        // with the deadline in Timeout_End. Once the deadline has passed, the busy
                        // and checking flags are cleared, the result code is emptied, and "Scan
                        // Timeout" is both stored and returned. Otherwise the reply is "Scanning".
                        SpinWait.SpinUntil(() => { return false; }, 500);//Wait 0.5 Sec.
                        if (DataCenter.Timeout_End <= new TimeSpan(DateTime.Now.Ticks))//check whether timeout
                        {
                            DataCenter.IsScanThreadBusy = false;
                            DataCenter.IsCheckingUpdate = false;
                            DataCenter.ResultCode = "";
                            DataCenter.ResultCode_Reason = "Scan Timeout";
                            return Encoding.UTF8.GetBytes(DataCenter.ResultCode_Reason);
                        }
                        else
                        {
                            return Encoding.UTF8.GetBytes("Scanning");
                        }
                    }

                    // After the scan, "Succeed" returns the driver list JSON only when it is
                    // longer than 100 characters. A shorter or null list breaks out of the switch
                    // and the reply is the plain word "Succeed"; for example, an empty list "[]"
                    // gives "Succeed". "Failed" is echoed, and any other code returns the stored
                    // reason text.
                    switch (DataCenter.ResultCode)
                    {
                        case "Succeed":
                            string strDrvListInJsonString = DataCenter._update.MyDataSet.DrvListInJsonString;
                            if (strDrvListInJsonString != null && strDrvListInJsonString.Length > 100)
                            {
                                return Encoding.UTF8.GetBytes(strDrvListInJsonString);
                            }

                            break;
                        case "Failed":
                            return Encoding.UTF8.GetBytes("Failed");
                        default:
                            return Encoding.UTF8.GetBytes(DataCenter.ResultCode_Reason);
                    }

                    return Encoding.UTF8.GetBytes("Succeed");
                case "Install":
                    try
                    {
                        Helpers.Log("Start to Install");
                        // Progress is zeroed before the worker starts. This call then blocks the
                        // caller, polling every 0.5 s, until the pre-install thread clears its
                        // busy flag, so the reply reflects the pre-install outcome.
                        DataCenter.TotalProgress = 0;
                        DataCenter._update.Process_Install();

                        while (DataCenter.IsPreInstallThreadBusy)
                        {
                            SpinWait.SpinUntil(() => { return false; }, 500);//Wait 0.5 Sec.
                        }
                        Helpers.Log("while (DataCenter.IsPreInstallThreadBusy) end.");
                        // A pre-install result of "Succeed" is reported as "Installing", not as
                        // success. Completion is read later through GetProgress, which answers
                        // "100".
                        if (DataCenter.InstallResultCode.Equals("Succeed"))
                        {
                            return Encoding.UTF8.GetBytes("Installing");
                        }
                        else if (DataCenter.InstallResultCode.Equals("Failed"))
                        {
                            return Encoding.UTF8.GetBytes("Failed");
                        }
                        else if (DataCenter.IsInstallThreadBusy)
                        {
                            // A blank or unrecognized result code with the install thread still
                            // running is treated as in progress.
                            Helpers.Log($"Install case: InstallResultCode is \"{DataCenter.InstallResultCode}\", IsInstallThreadBusy=true → return Installing");
                            return Encoding.UTF8.GetBytes("Installing");
                        }
                        else
                        {
                            // Reached when the code is neither value and the install thread is
                            // idle; the stored reason is the reply when one is set.
                            string reason = DataCenter.InstallResultCode_Reason;
                            Helpers.Log($"Install case: unexpected state. InstallResultCode=\"{DataCenter.InstallResultCode}\", Reason=\"{reason}\"");
                            // Fall back to a non-empty status when no reason is set.
                            if (string.IsNullOrWhiteSpace(reason))
                            {
                                return Encoding.UTF8.GetBytes("Installing");
                            }
                            return Encoding.UTF8.GetBytes(reason);
                        }
                    }
                    catch (Exception ex)
                    {
                        return Encoding.UTF8.GetBytes($"Exception occurs when processing \"Install\" : {ex.Message}");
                    }
                case "GetProgress":

                    try
                    {
                        if (DataCenter.IsInstallThreadBusy)
                        {
                            // While installing, the reply is "status;progress" or, when a driver
                            // is selected, "status;progress;name". An example is
                            // "Downloading;57;Audio".
                            string status = "Installing";
                            if (DataCenter.IsDownloading)
                            {
                                status = "Downloading";
                                // Stall detection: each poll that sees the same progress as the
                                // last one measures the time since Timeout_Start. Stuck at 42 from
                                // t=0 and polled at t=31 s, it exceeds 30 s: every install flag is
                                // cleared, the result becomes Failed with "Download Timeout", and
                                // the web download is cancelled. A changed value records the new
                                // progress and restarts the clock. Stalls are only detected while
                                // GetProgress is being polled, and Timeout_End, also read by
                                // GetScanResult, is overwritten here.
                                if (DataCenter.DownloadProgress == DataCenter.DownloadProgress_pre)
                                {
                                    DataCenter.Timeout_End = new TimeSpan(DateTime.Now.Ticks);
                                    TimeSpan int_Timeout_span = DataCenter.Timeout_End.Subtract(DataCenter.Timeout_Start).Duration();
                                    if (int_Timeout_span.TotalMilliseconds > 30000) //Timeout 30 Secs
                                    {
                                        DataCenter.IsDownloading = false;
                                        DataCenter.IsTimeOut = true;
                                        DataCenter.InstallResultCode = "Failed";
                                        DataCenter.InstallResultCode_Reason = "Download Timeout";
                                        DataCenter.IsInstalling = false;
                                        DataCenter.IsPreInstallThreadBusy = false;
                                        DataCenter.IsInstallThreadBusy = false;
                                        DataCenter._update.m_downloadWebClient.CancelAsync();
                                        return Encoding.UTF8.GetBytes(DataCenter.InstallResultCode_Reason);
                                    }

                                }
                                else
                                {
                                    DataCenter.DownloadProgress_pre = DataCenter.DownloadProgress;
                                    DataCenter.Timeout_Start = new TimeSpan(DateTime.Now.Ticks);
                                }
                            }

                            if (DataCenter._update.SelectedDrv == null)
                                return Encoding.UTF8.GetBytes(status + ";" + DataCenter.TotalProgress.ToString());
                            else
                                return Encoding.UTF8.GetBytes(status + ";" + DataCenter.TotalProgress.ToString() + ";" + DataCenter._update.SelectedDrv.Name);
                        }
                        else //Not Install Thread
                        {
                            // With no install thread running, progress is reset to 0 and the final
                            // state is reported: "100" on success, "Failed" on failure, or
                            // otherwise the stored reason.
                            DataCenter.TotalProgress = 0;
                            if (DataCenter.InstallResultCode.Equals("Succeed"))
                            {
                                return Encoding.UTF8.GetBytes("100");
                            }
                            else if (DataCenter.InstallResultCode.Equals("Failed"))
                            {
                                return Encoding.UTF8.GetBytes("Failed");
                            }
                            else
                            {
                                return Encoding.UTF8.GetBytes(DataCenter.InstallResultCode_Reason);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        return Encoding.UTF8.GetBytes($"Exception occurs when processing \"GetProgress\" : {ex.Message}");
                    }


                case "SetPathToLocalAppData":
                    if (SourceString.Length > 1 && !string.IsNullOrEmpty(SourceString[1]))
                    {
                        // Overrides the shared app-data folder path for later use. An empty
                        // argument leaves it unchanged, and the case replies with a zero byte
                        // either way.
                        Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_LocalApplicationData__ = SourceString[1];
                        Helpers.Log($"SetPathToLocalAppData : Set app data path to {SourceString[1]}");
                    }
                    break;
                case "SetPathToTempFolder":
                    if (SourceString.Length > 1 && !string.IsNullOrEmpty(SourceString[1]))
                    {
                        // Same rule as the app-data path: only a non-empty argument replaces the
                        // temp folder, and the reply is a zero byte.
                        Constants.__FOLDER_PATH_TEMP_FOLDER__ = SourceString[1];
                        Helpers.Log($"SetPathToTempFolder : Set temp folder path to {SourceString[1]}");
                    }
                    break;
                case "Rollback":

                    try
                    {
                        Helpers.Log("Enter Rollback method");
                        // A driver name argument is required. The rollback program is started
                        // first. Then a local named pipe is opened with a 30 s connect timeout,
                        // one line "Rollback Driver:<name>" is sent, and the first reply line
                        // becomes the answer. A connect timeout, a pipe error or a missing name is
                        // only logged and ends in the zero-byte reply.
                        if (SourceString.Length > 1 && !string.IsNullOrEmpty(SourceString[1]))
                        {
                            Helpers.Log($"Enter Execute Rollback Program");

                            DataCenter._update.MyDataSet.ExecuteRollbackProgram();

                            using (var clientKernal = new NamedPipeClientStream(
                                ".", "RollbackPipe1", PipeDirection.InOut))
                            {
                                Helpers.Log("Attempting to connect to server...");
                                clientKernal.Connect(30000);
                                Helpers.Log("Connected to server.");

                                var writer = new StreamWriter(clientKernal, Encoding.UTF8);
                                writer.AutoFlush = true;
                                writer.WriteLine($"Rollback Driver:{SourceString[1]}");

                                var reader = new StreamReader(clientKernal, Encoding.UTF8);
                                var ret = reader.ReadLine();

                                Helpers.Log($"Rollback response is {ret}");

                                return Encoding.UTF8.GetBytes(ret);
                            }
                        }
                        else
                            Helpers.Log("Rollback command received but no driver name provided.");
                    }
                    catch (Exception ex)
                    {
                        Helpers.Log($"Exception occurs when processing \"Rollback\" : {ex.Message}");
                    }
                    break;
                case "DownloadAndRunAIPPT":
                    string downloadUrl = SourceString.Length > 1 ? SourceString[1] : "";

                    if (!string.IsNullOrEmpty(downloadUrl))
                    {
                        // Runs detached, so "OK" only means the task was queued, not that the
                        // download or the launch worked. Its failures appear only in the log.
                        _ = Task.Run(async () => {
                            try
                            {
                                Helpers.Log($"[AiPPT Task] --- Started --- URL: {downloadUrl}");
                                await DataCenter._update.Process_DownloadAndRun(downloadUrl);
                                Helpers.Log($"[AiPPT Task] --- Completed Successfully ---");
                            }
                            catch (Exception ex)
                            {
                                Helpers.Log($"[AiPPT Task Error] Failed: {ex.Message}");
                            }
                        });

                        return Encoding.UTF8.GetBytes("OK");
                    }
                    return Encoding.UTF8.GetBytes("EMPTY_URL");

                case "DownloadAndRunGoogleChrome":
                    string downloadUrlChrome = SourceString.Length > 1 ? SourceString[1] : "";
                    if (!string.IsNullOrEmpty(downloadUrlChrome))
                    {
                        try
                        {
                            Helpers.Log($"[GoogleChrome] --- Started --- URL: {downloadUrlChrome}");
                            // Unlike the previous case, this blocks the caller until the async
                            // download-and-run finishes, so "OK" or "ERROR" reflects the actual
                            // outcome.
                            DataCenter._update.Process_DownloadAndRunChrome(downloadUrlChrome).GetAwaiter().GetResult();
                            Helpers.Log($"[GoogleChrome] --- Completed Successfully ---");
                            return Encoding.UTF8.GetBytes("OK");
                        }
                        catch (Exception ex)
                        {
                            Helpers.Log($"[GoogleChrome] Failed: {ex.Message}");
                            return Encoding.UTF8.GetBytes("ERROR");
                        }
                    }
                    return Encoding.UTF8.GetBytes("EMPTY_URL");
                case "LogChromeRecord":
                    // The second token must name an ActionType member (Enum.TryParse also accepts
                    // its numeric value); otherwise the reply is "INVALID_ACTION". isDownload is
                    // true for both RecommendApp actions and false for both Toast actions, so it
                    // marks the source rather than download versus install. The region is the
                    // third token or the current region code, upper-cased. A parsed action that is
                    // none of the four logs nothing yet still replies "OK".
                    if (Enum.TryParse(SourceString.Length > 1 ? SourceString[1] : "", out GoogleChromeRecommendRecord.ActionType action))
                    {
                        try
                        {
                            var tracker = new GoogleChromeRecommendRecord.GoogleRecomendRecordger();
                            bool isDownload = action == GoogleChromeRecommendRecord.ActionType.RecommendAppDownload || action == GoogleChromeRecommendRecord.ActionType.RecommendAppInstall;
                            string region = SourceString.Length > 2 ? SourceString[2].ToUpper() : System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName.ToUpper();
                            Helpers.Log($"[GoogleChrome] Current Region: {region}");

                            if (action == GoogleChromeRecommendRecord.ActionType.RecommendAppDownload || action == GoogleChromeRecommendRecord.ActionType.ToastDownload)
                            {
                                tracker.LogDownload(region, isDownload);
                            }
                            else if (action == GoogleChromeRecommendRecord.ActionType.RecommendAppInstall || action == GoogleChromeRecommendRecord.ActionType.ToastInstall)
                            {
                                tracker.LogInstall(region, isDownload);
                            }

                            Helpers.Log($"[GoogleChrome] LogChromeRecord: {action}");
                            return Encoding.UTF8.GetBytes("OK");
                        }
                        catch (Exception ex)
                        {
                            Helpers.Log($"[GoogleChrome] LogChromeRecord error: {ex.Message}");
                            return Encoding.UTF8.GetBytes("ERROR");
                        }
                    }
                    return Encoding.UTF8.GetBytes("INVALID_ACTION");
                case "CheckChromeInstalled":
                    try
                    {
                        // Only when the browser is missing is a pop-up record written, and only if
                        // the recorder finds one due, for the region from the second token or from
                        // the current region. Any error answers "false".
                        bool isInstalled = ChromeGcapi.CheckIfChromeInstalled();
                        Helpers.Log($"[GoogleChrome] CheckChromeInstalled result: {isInstalled}");
                        if (!isInstalled)
                        {
                            var recommendRecorder = new GoogleChromeRecommendRecord.GoogleRecomendRecordger();
                            string regionForCheck = SourceString.Length > 1 ? SourceString[1].ToUpper() : System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName.ToUpper();
                            Helpers.Log($"[GoogleChrome] CheckChromeInstalled region: {regionForCheck}");
                            Helpers.Log($"[GoogleChrome] RecommendAppPopUp record written after CheckChromeInstalled: {recommendRecorder.LogRecommendAppPopUpIfDue(regionForCheck)}");
                        }
                        return Encoding.UTF8.GetBytes(isInstalled ? "true" : "false");
                    }
                    catch (Exception ex)
                    {
                        Helpers.Log($"[GoogleChrome] CheckChromeInstalled error: {ex.Message}");
                        return Encoding.UTF8.GetBytes("false");
                    }
            }

            // Reached by both SetPath commands, by Rollback without a reply, and by unknown
            // command names.
            return new byte[1];
        }

        /// <summary>
        /// Provide the callback for DLL to call API CommandHandler
        /// </summary>
        /// <param name="FeedBackHandler">C_API.CommandHandler</param>
        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            // Stored for the worker to report back to the host; this class never calls it.
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }


        /// <summary>
        ///See Also C_API.USBEventType
        ///If you need some Device to trigger your API while you enable API to receive event, please enable it on the SDK platform
        /// </summary>
        /// <param name="EventType"></param>
        /// <param name="DeviceID"></param>
        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {
        }

        /// <summary>
        ///See Also C_API.PowerEventType
        ///If you need to get the Event of PowerStatus while you enable API to receive event, please enable it on the SDK platform
        /// </summary>
        /// <param name="EventType"></param>
        public void Power_Event_Arrived(PowerEventType EventType)
        {
        }

        /// <summary>
        ///If you need to get the Event while you enable API to receive event, please enable it on the SDK platform
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="Process_Name"></param>
        /// <param name="Process_ID"></param>
        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
        }

        /// <summary>
        ///See Also C_API.WTSSESSION_CHANGE
        ///If you need to get the Event while you enable API to receive event, please enable it on the SDK platform
        ///Event:WTSSESSION_CHANGE
        /// </summary>
        /// <param name="WTSSESSION"></param>
        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {

            // Every session event is accepted and ignored.
            switch (WTSSESSION)
            {
                case WTSSESSION_CHANGE.WTS_CONSOLE_CONNECT: //When the session is connected to the remote session.
                    break;
                case WTSSESSION_CHANGE.WTS_CONSOLE_DISCONNECT: //When the session is disconnected from the remote session.
                    break;
                case WTSSESSION_CHANGE.WTS_SESSION_LOCK: //When the session is locked.
                    break;
                case WTSSESSION_CHANGE.WTS_SESSION_UNLOCK: //When the session is unlocked.
                    break;
                case WTSSESSION_CHANGE.WTS_SESSION_LOGON: //When a user has logged on to the session.
                    break;


            }
        }

        /// <summary>
        /// See also :C_API.Struct_MonitorInfo
        /// If you need to get the Event while you enable API to receive event, please enable it on the SDK platform
        /// Event: WM_DISPLAYCHANGE, WM_POWERBROADCAST:DBT_POWERSETTINGCHANGE
        /// </summary>
        /// <param name="List_MonitorInfo"></param>
        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {
        }

    }
}
