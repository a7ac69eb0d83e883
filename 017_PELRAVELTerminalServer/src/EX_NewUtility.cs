/*
 * Downloads and verifies component installers, runs their installers and uninstallers, and shuts
 * down an SDK process and then restarts a Windows service. T_DownloadAPI and T_RunSetup each work
 * on a PackageDetailV1 held in DownloadContent or RunSetupContent, which has to be set before they
 * run. They report progress only by writing ProgressStatus and ProgressRate on that object.
 * Downloads go into Path_InstallTemp, files there are reused when their SHA-256 matches, and
 * T_RunSetup starts installers from the same folder. ReleaseServer sends a release command, waits
 * for the process whose PID is in the registry to end, and records the outcome in SDKReleasStatus.
 * It then starts T_MonitorUI, which restarts the service through FinishProcessAPI and exits once
 * the watched UI process is gone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.Remoting.Channels;
using System.Runtime.Serialization.Json;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using CS_CommonAPI;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
namespace PELRAVEL.TerminalServer
{
    /// <summary>
    /// Worker threads write the fields below and no lock guards them, so a reader sees each value
    /// as it was last written.
    /// </summary>
    class EX_NewUtility
    {
        /// <summary>
        /// Substring(0, 2) keeps only the drive of the Windows folder, for example "C:" from
        /// "C:\Windows", so the cache sits under that drive's root. The trailing backslash lets
        /// callers append a file name directly.
        /// </summary>
        internal string Path_InstallTemp = Environment.GetFolderPath(Environment.SpecialFolder.Windows).Substring(0, 2) + @"\MSI\PELRAVEL Center\Setup\";
        /// <summary>
        /// Built with the same drive rule as Path_InstallTemp, and it is the parent folder of that
        /// cache path.
        /// </summary>
        internal string Path_PackageDataV1 = Environment.GetFolderPath(Environment.SpecialFolder.Windows).Substring(0, 2) + @"\MSI\PELRAVEL Center\";

        /// <summary>
        /// ReleaseServer starts a new T_MonitorUI only when this is null or completed, so it never
        /// starts a second monitor while one is still running.
        /// </summary>
        internal Task Task_MonitorUI = null;
        internal Thread Thread_DownloadAPI = null;
        /// <summary>
        /// The package that T_DownloadAPI and CallBack_Percentage read and update. It must be
        /// non-null before either runs, and T_DownloadAPI sets it to null if an exception escapes
        /// its work.
        /// </summary>
        internal PackageDetailV1 DownloadContent = null;
        /// <summary>
        /// True from the start of T_DownloadAPI until it returns, whether the method succeeds or
        /// fails.
        /// </summary>
        internal bool IsDownloading = false;

        internal Thread Thread_RunSetup = null;
        /// <summary>
        /// The package T_RunSetup acts on. Its ProgressStatus on entry decides whether an install,
        /// an uninstall or nothing happens.
        /// </summary>
        internal PackageDetailV1 RunSetupContent = null;

        /// <summary>
        /// 0 while waiting or after a reset by FinishProcessAPI, 1 once the watched process is
        /// gone, and -1 after 60 checks found it still running.
        /// </summary>
        internal int SDKReleasStatus = 0;
        /// <summary>
        /// Deletes the whole download cache recursively. T_DownloadAPI reuses cached files whose
        /// hash matches, so clearing the cache forces fresh downloads. A failure, such as a file in
        /// use, is only logged, so some files may stay.
        /// </summary>
        internal void ClearCache()
        {
            if (Directory.Exists(Path_InstallTemp))
            {
                try { Directory.Delete(Path_InstallTemp, true); } catch (Exception ex) { DataCenter._Log.Print("Clear Feature Sets cache files error : " + ex.Message); }
            }
        }
        /// <summary>
        /// Returns at once and does its work on a new thread. The caller learns the result only by
        /// reading SDKReleasStatus, which moves from 0 to 1 or to -1.
        /// </summary>
        internal void ReleaseServer()
        {
            // Start() is called without an argument, so the delegate's object parameter receives
            // null.
            new Thread(delegate (object Action)
            {
                DataCenter._Log.Print(@"SDK - release start.");
                C_Client.SendData(DataCenter.SourceID, 9999, DataResponse.CMD_Release);
                DataCenter._Log.Print(@"SDK - release end.");

                // The PID is read once before the loop, so every check below watches that same
                // process id.
                int PID = C_Registry.GetKeyIntValue(@"Component\SDK", "PID");
                DataCenter._Log.Print(string.Format(@"SDK - check PID: {0}.", PID));
                int RetryCount = 0;
                // Up to 60 checks, one second apart, which gives a timeout of about a minute.
                while (RetryCount < 60)
                {
                    bool Tag_Exist = false;
                    // GetProcessById throws when no process has the id, so the empty catch turns
                    // "not found" into Tag_Exist staying false.
                    try { Process.GetProcessById(PID); Tag_Exist = true; } catch { }
                    if (Tag_Exist)
                    {
                        RetryCount++; SDKReleasStatus = 0;
                        DataCenter._Log.Print(string.Format(@"SDK - wait exit [{0}].", RetryCount));
                    }
                    else
                    {
                        SDKReleasStatus = 1;
                        DataCenter._Log.Print(@"SDK - exit completed.");
                        // The UI monitor starts only after the release succeeds. A timeout leaves
                        // no monitor running from this method.
                        if (Task_MonitorUI == null || Task_MonitorUI.IsCompleted)
                            Task_MonitorUI = Task.Run(() => { T_MonitorUI(); });
                        break;
                    }
                    // The sleep runs only after a check that still found the process, because the
                    // success branch leaves the loop through break first.
                    Thread.Sleep(1000);
                }
                // The status is still 0 here only when all 60 checks found the process alive,
                // because the success path set it to 1 before breaking.
                if (SDKReleasStatus == 0)
                {
                    SDKReleasStatus = -1;
                    DataCenter._Log.Print(@"SDK - exit timeout failure.");
                }
            }).Start();
        }
        /// <summary>
        /// Unlike ReleaseServer, this blocks its caller through Wait() until the process ends or 60
        /// checks pass. Once the process is gone, it silently runs the uninstaller of one fixed
        /// module folder under Path_Root instead of starting the UI monitor.
        /// </summary>
        internal void ReleaseServerForUninstallML()
        {
            Task ReleaseWatch = new Task(delegate
                {
                    C_Client.SendData(DataCenter.SourceID, 9999, DataResponse.CMD_Release);
                    int RetryCount = 0;
                    while (RetryCount < 60)
                    {
                        // The PID is read again on every check, so a new PID written to the
                        // registry during the wait is picked up.
                        int PID = C_Registry.GetKeyIntValue(@"Component\SDK", "PID");
                        bool Tag_Exist = false;
                        try { Process.GetProcessById(PID); Tag_Exist = true; } catch { }
                        if (Tag_Exist)
                        {
                            RetryCount++;
                            SDKReleasStatus = 0;
                        }
                        else
                        {
                            SDKReleasStatus = 1;
                            // Tries unins000.exe and then unins001.exe. If neither exists,
                            // file_path keeps no extension, the File.Exists test below fails, and
                            // the missing module is only logged.
                            string file_path = DataCenter.PlatformInfo.Path_Root + @"Mystic Light\unins00";
                            if (System.IO.File.Exists(file_path + "0.exe"))
                            {
                                file_path += "0.exe";
                            }
                            else if (System.IO.File.Exists(file_path + "1.exe"))
                            {
                                file_path += "1.exe";
                            }
                            if (System.IO.File.Exists(file_path))
                            {
                                // Runs the uninstaller with silent and no-restart switches, passes
                                // the current user name from PlatformInfo, and logs only the
                                // returned code.
                                int Result = EX_Task.ExecuteTask(file_path, "/VERYSILENT /norestart", "", DataCenter.PlatformInfo.CurUserFullName, true, 0);
                                DataCenter._Log.Print(string.Format(@"Automatically remove Mystic Light module execution results: {0}.", Result));
                            }
                            else
                            {
                                DataCenter._Log.Print(@"mystic light module does not exist.");
                            }
                            // Leaves the task with the status at 1, so the -1 assignment after the
                            // loop is skipped.
                            return;

                        }
                        Thread.Sleep(1000);
                    }
                    // Reached only after 60 checks that all found the process still running.
                    SDKReleasStatus = -1;
                 });
            ReleaseWatch.Start();
            // Wait() blocks until the task ends. An exception thrown inside the task is rethrown
            // here wrapped in an AggregateException.
            ReleaseWatch.Wait();
        }
        /// <summary>
        /// Sets the registry flags, then runs the blocking ServiceRestart, which can take up to
        /// about two minutes, and only after that resets SDKReleasStatus to 0.
        /// </summary>
        internal void FinishProcessAPI()
        {
            DataCenter._Log.Print("Shutting down all processes and restarting the service.");
            // LaunchStatus is written only when the Engine key already exists.
            if (C_Registry.IsKeyExist(@"Component\Engine"))
                C_Registry.SetKeyValue(@"Component\Engine", "LaunchStatus", 2, RegistryValueKind.DWord);

            C_Registry.SetKeyValue(@"Component\SDK", "UpdateStatus", 0, RegistryValueKind.DWord);
            // Goes through the shared instance in DataCenter._NewUtility rather than this one, so
            // that field must be assigned before this runs.
            DataCenter._NewUtility.ServiceRestart();
            SDKReleasStatus = 0;
        }
        /// <summary>
        /// Polls every 2 seconds. If the user config reports a UI PID above 0, the method checks
        /// that process once. When the process is gone, it restarts the service and ends the
        /// program, and when the process is alive it stops monitoring through the break. With no
        /// PID, it keeps polling until no process with the name in the call exists.
        /// </summary>
        internal void T_MonitorUI()
        {
            EX_UserConfig _UserConfig = new EX_UserConfig();
            while (true)
            {
                Thread.Sleep(2000);
                if (_UserConfig.UI_RunningPID > 0)
                {
                    try
                    {
                        Process.GetProcessById(_UserConfig.UI_RunningPID);
                    }
                    catch
                    {
                        FinishProcessAPI();
                        // Environment.Exit ends the whole process at once, so nothing after this
                        // in the loop runs.
                        Environment.Exit(0);
                    }
                    break;
                }
                else
                {
                    // GetProcessesByName takes the process name without its ".exe" extension.
                    if (Process.GetProcessesByName("DCv2").Length == 0)
                    {
                        FinishProcessAPI();
                        Environment.Exit(0);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Passed to C_Web.DownloadSignleEx as the progress callback. Values are clamped to 0..100.
        /// Single-file packages use the value directly. For dependent packages the rate starts from
        /// the share of modules already marked downloaded: with 4 modules and 1 done, dblRate is
        /// 25, and an lValue of 40 gives 25, because lValue / 100 is integer division on a long and
        /// yields 0.
        /// </summary>
        internal void CallBack_Percentage(long lValue)
        {
            if (lValue < 0)
                lValue = 0;
            else if (lValue > 100)
                lValue = 100;
            // DownloadContent must be non-null here. This callback runs only while T_DownloadAPI
            // is downloading.
            switch (DownloadContent.AppType)
            {
                default:
                    DownloadContent.ProgressRate = (int)lValue;
                    break;
                case Enum_AppType.EnableWithDependent:
                    if (DownloadContent.ArrDependentModule != null && DownloadContent.ArrDependentModule.Count > 0)
                    {
                        int Ex = 0;
                        double dblRate = 100.00d / DownloadContent.ArrDependentModule.Count;
                        for (int i = 0; i < DownloadContent.ArrDependentModule.Count; i++)
                        {
                            if (DownloadContent.ArrDependentModule[i].IsDownloaded)
                                Ex++;
                        }
                        DownloadContent.ProgressRate = Convert.ToInt32((dblRate * Ex) + (Ex * (lValue / 100)));
                    }
                    else
                        DownloadContent.ProgressRate = (int)lValue;
                    break;
            }
        }
        /// <summary>
        /// Every outcome is written to DownloadContent: DownloadComplete, DownloadCRCFail,
        /// DownloadURLFail or DownloadDataFail, with ProgressRate beside it. Any exception is
        /// swallowed, after which DownloadContent is null.
        /// </summary>
        internal void T_DownloadAPI()
        {
            try
            {
                IsDownloading = true;
                DownloadContent.ProgressStatus = Enum_ProgressStatus.Downloading;
                DownloadContent.ProgressRate = 0;
                string DownloadName = "";
                string DownloadPath = "";
                switch (DownloadContent.AppType)
                {
                    default:
                        // Non-dependent packages download the single file named by
                        // Dependent[DependentIndex], so that index must be in range.
                        DownloadName = DownloadContent.Dependent[DownloadContent.DependentIndex].File;
                        DownloadPath = Path_InstallTemp + DownloadName;
                        // A cached file is accepted without downloading when its SHA-256 equals
                        // the CRC field, compared without regard to case, so the field has to hold
                        // a SHA-256 hex string.
                        if (File.Exists(DownloadPath) && C_File.GetSHA256(DownloadPath).Equals(DownloadContent.Dependent[DownloadContent.DependentIndex].CRC, StringComparison.OrdinalIgnoreCase))
                        {
                            DataCenter._Log.Print("Verify local file: " + DownloadName + " (OK).");
                            DownloadContent.ProgressStatus = Enum_ProgressStatus.DownloadComplete;
                            DownloadContent.ProgressRate = 100;
                        }
                        else
                        {
                            DataCenter._Log.Print(string.Format(@"Start download {0} file [AppType : {1}].", DownloadName, DownloadContent.AppType));
                            // Downloads ProcessURL into Path_InstallTemp under DownloadName and
                            // reports progress through CallBack_Percentage. A false return means
                            // the transfer failed.
                            if (C_Web.DownloadSignleEx(DownloadContent.ProcessURL, Path_InstallTemp, DownloadName, CallBack_Percentage))
                            {
                                // The file is accepted only when its SHA-256 matches after the
                                // download. A transfer that succeeds but gives a different hash is
                                // reported as DownloadCRCFail, not DownloadURLFail.
                                if (File.Exists(DownloadPath) && C_File.GetSHA256(DownloadPath).Equals(DownloadContent.Dependent[DownloadContent.DependentIndex].CRC, StringComparison.OrdinalIgnoreCase))
                                {
                                    DownloadContent.ProgressStatus = Enum_ProgressStatus.DownloadComplete;
                                    DownloadContent.ProgressRate = 100;
                                    DataCenter._Log.Print("Web download " + DownloadName + " file: CRC ok.");
                                }
                                else
                                {
                                    DownloadContent.ProgressStatus = Enum_ProgressStatus.DownloadCRCFail;
                                    DownloadContent.ProgressRate = 0;
                                    DataCenter._Log.Print("Web download " + DownloadName + " file: CRC fail.");
                                }
                            }
                            else
                            {
                                // The URL failure also covers a download call that returned false,
                                // and the rate goes back to 0.
                                DownloadContent.ProgressStatus = Enum_ProgressStatus.DownloadURLFail;
                                DownloadContent.ProgressRate = 0;
                                DataCenter._Log.Print("Web download " + DownloadName + " file : URL fail.");
                            }
                        }
                        break;
                    case Enum_AppType.EnableWithDependent:
                        // A dependent package with no module list fails at once, and ProgressRate
                        // stays at the 0 set at the start.
                        if (DownloadContent.ArrDependentModule == null || DownloadContent.ArrDependentModule.Count == 0)
                        {
                            DownloadContent.ProgressStatus = Enum_ProgressStatus.DownloadDataFail;
                            DataCenter._Log.Print("Verify dependent install files: Data fail.");
                        }
                        else
                        {
                            // Up to 3 passes. Modules marked IsDownloaded stay done, so a later
                            // pass retries only the ones that failed, with a 5-second pause after
                            // each pass that has a failure.
                            for (int i = 0; i < 3; i++)
                            {
                                bool Ex = false;
                                // count starts at 0 on every pass and counts only modules finished
                                // in this pass, not the ones finished earlier.
                                int count = 0;
                                for (int j = 0; j < DownloadContent.ArrDependentModule.Count; j++)
                                {
                                    if (!DownloadContent.ArrDependentModule[j].IsDownloaded)
                                    {
                                        // A module with no URL or file name is marked done so
                                        // later passes skip it, but it fails this pass. The break
                                        // also leaves the following modules untried until the next
                                        // pass.
                                        if (string.IsNullOrWhiteSpace(DownloadContent.ArrDependentModule[j].TargetURL) || string.IsNullOrWhiteSpace(DownloadContent.ArrDependentModule[j].TargetFile))
                                        {
                                            DownloadContent.ArrDependentModule[j].IsDownloaded = true;
                                            count++;
                                            Ex = true;
                                            DataCenter._Log.Print("Can't download " + DownloadContent.ArrDependentModule[j].TargetFile + " file: Data fail.");
                                            break;
                                        }
                                        DownloadName = DownloadContent.ArrDependentModule[j].TargetFile;
                                        DownloadPath = Path_InstallTemp + DownloadName;
                                        // The same cache reuse as for single files, checked
                                        // against the module's own TargetCRC.
                                        if (File.Exists(DownloadPath) && C_File.GetSHA256(DownloadPath).Equals(DownloadContent.ArrDependentModule[j].TargetCRC, StringComparison.OrdinalIgnoreCase))
                                        {
                                            DownloadContent.ArrDependentModule[j].IsDownloaded = true;
                                            count++;
                                            DataCenter._Log.Print("Verify local file : " + DownloadName + " (OK).");
                                        }
                                        else
                                        {
                                            DataCenter._Log.Print(string.Format(@"Start download {0} file [AppType : {1}].", DownloadName, DownloadContent.AppType));
                                            if (C_Web.DownloadSignleEx(DownloadContent.ArrDependentModule[j].TargetURL, Path_InstallTemp, DownloadName, CallBack_Percentage))
                                            {
                                                if (File.Exists(DownloadPath) && C_File.GetSHA256(DownloadPath).Equals(DownloadContent.ArrDependentModule[j].TargetCRC, StringComparison.OrdinalIgnoreCase))
                                                {
                                                    DownloadContent.ArrDependentModule[j].IsDownloaded = true;
                                                    count++;
                                                    DataCenter._Log.Print("Web download " + DownloadName + " file: CRC ok.");
                                                }
                                                else
                                                {
                                                    // Leaving IsDownloaded false keeps the module for
                                                    // the next pass.
                                                    DownloadContent.ArrDependentModule[j].IsDownloaded = false;
                                                    Ex = true;
                                                    DataCenter._Log.Print("Web download " + DownloadName + " file: CRC fail.");
                                                }
                                            }
                                            else
                                            {
                                                DownloadContent.ArrDependentModule[j].IsDownloaded = false;
                                                Ex = true;
                                                DataCenter._Log.Print("Web download " + DownloadName + " file: URL fail.");
                                            }
                                        }
                                    }
                                    // Updated after every module in the list: with 3 modules and 2
                                    // counted in this pass, round(2 / 3 * 100) gives 67.
                                    DownloadContent.ProgressRate = (int)Math.Round(((double)count / DownloadContent.ArrDependentModule.Count) * 100);
                                }
                                // Ex is set by the no-data case and by a download or CRC failure,
                                // so a pass reports DownloadComplete only when every module it
                                // tried was fetched with a matching hash.
                                if (!Ex)
                                {
                                    DownloadContent.ProgressStatus = Enum_ProgressStatus.DownloadComplete;
                                    DownloadContent.ProgressRate = 100;
                                    break;
                                }
                                // The condition never becomes true, so this only waits the full 5
                                // seconds. It also waits after the third failing pass.
                                SpinWait.SpinUntil(() => false, 5 * 1000);
                            }
                            // After three failing passes, the rate is below 100 here and the
                            // status becomes DownloadURLFail even when the cause was a hash
                            // mismatch or missing data.
                            if (DownloadContent.ProgressRate != 100)
                                DownloadContent.ProgressStatus = Enum_ProgressStatus.DownloadURLFail;
                        }
                        break;
                }
            }
            catch
            {
                // Any exception clears the shared package, so code that reads DownloadContent
                // afterwards has to allow for null.
                DownloadContent = null;
                IsDownloading = false;
            }
            // Also reached after the catch, so IsDownloading ends false on both paths.
            IsDownloading = false;
        }
        internal void T_RunSetup()
        {
            // Stays -1 unless an installer or uninstaller actually runs.
            int Result = -1;
            RunSetupContent.ProgressRate = 0;
            // Only WaitInstall and WaitUninstall are acted on. Any other status leaves the
            // content unchanged except ProgressRate, which is reset to 0.
            switch (RunSetupContent.ProgressStatus)
            {
                case Enum_ProgressStatus.WaitInstall:
                    // Marks the work as started, then pauses 500 ms before doing it.
                    RunSetupContent.ProgressStatus = Enum_ProgressStatus.Installing;
                    RunSetupContent.ProgressRate = 0;
                    SpinWait.SpinUntil(() => false, 500);
                    string strPath = "";
                    // Installer logs go to a Setup folder under Path_Log. If that folder cannot be
                    // created, the installer runs without a /Log argument.
                    string strTxtFile = DataCenter.PlatformInfo.Path_Log + @"Setup\";
                    switch (RunSetupContent.AppType)
                    {
                        case Enum_AppType.EnableWithDependent:
                            // No module list means InstallFail with ProgressRate left at 0.
                            if (RunSetupContent.ArrDependentModule == null || RunSetupContent.ArrDependentModule.Count == 0)
                            {
                                RunSetupContent.ProgressStatus = Enum_ProgressStatus.InstallFail;
                            }
                            else
                            {
                                bool InstallOK = true;
                                for (int i = 0; i < RunSetupContent.ArrDependentModule.Count; i++)
                                {
                                    // A module with a blank TargetFile is skipped and does not
                                    // change InstallOK.
                                    if (!String.IsNullOrWhiteSpace(RunSetupContent.ArrDependentModule[i].TargetFile))
                                    {
                                        strPath = Path_InstallTemp + RunSetupContent.ArrDependentModule[i].TargetFile;
                                        if (File.Exists(strPath))
                                        {
                                            try
                                            {
                                                if (!Directory.Exists(strTxtFile))
                                                    Directory.CreateDirectory(strTxtFile);
                                            }
                                            catch { }
                                            DataCenter._Log.Print("Start install " + strPath + " for " + RunSetupContent.Component + ".");
                                            if (Directory.Exists(strTxtFile))
                                            {
                                                Result = EX_Task.ExecuteTask(strPath, RunSetupContent.Parameter + " /By" + RunSetupContent.Component.Replace(" ", "") + " /Log=\"" + strTxtFile + RunSetupContent.ArrDependentModule[i].TargetFile.Replace(".exe", "") + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt\"", "", DataCenter.PlatformInfo.CurUserFullName, true, 0);
                                            }
                                            else
                                            {
                                                Result = EX_Task.ExecuteTask(strPath, RunSetupContent.Parameter + " /By" + RunSetupContent.Component.Replace(" ", ""), "", DataCenter.PlatformInfo.CurUserFullName, true, 0);
                                            }
                                            DataCenter._Log.Print(string.Format("End install {0} : {1}", RunSetupContent.ArrDependentModule[i].TargetFile, Result));
                                            // One failing module sets the final status to
                                            // InstallFail, but the loop still installs the
                                            // remaining modules.
                                            if (Result != 0)
                                                InstallOK = false;
                                        }
                                        else
                                        {
                                            InstallOK = false;
                                        }
                                    }
                                    // Progress is per module, whether or not it installed. With 3
                                    // modules the rate goes 33, 66, 100. A module whose installer
                                    // returns non-zero or whose file is missing makes the status
                                    // below InstallFail.
                                    RunSetupContent.ProgressRate = ((i + 1) * 100) / RunSetupContent.ArrDependentModule.Count;
                                }
                                // The component version is taken from the selected Dependent
                                // entry, not from any dependent module, and is written only when
                                // every module installed.
                                if (InstallOK)
                                    C_Registry.SetKeyValue(@"Component\" + RunSetupContent.Component, "Version", RunSetupContent.Dependent[RunSetupContent.DependentIndex].OnlineVer, RegistryValueKind.String);
                                // ProgressRate is set to 100 after the status, even on failure, so
                                // a rate of 100 alone does not mean success.
                                RunSetupContent.ProgressStatus = (InstallOK ? Enum_ProgressStatus.InstallComplete : Enum_ProgressStatus.InstallFail);
                                RunSetupContent.ProgressRate = 100;
                            }
                            break;
                        default:
                            // Non-dependent packages run the single installer named by
                            // Dependent[DependentIndex] from the cache folder.
                            strPath = Path_InstallTemp + RunSetupContent.Dependent[RunSetupContent.DependentIndex].File;
                            try
                            {
                                if (!Directory.Exists(strTxtFile))
                                    Directory.CreateDirectory(strTxtFile);
                            }
                            catch { }
                            DataCenter._Log.Print("Start install " + strPath + ".");
                            if (Directory.Exists(strTxtFile))
                            {
                                // strTxtFile becomes the quoted full log path here, so the quotes
                                // are part of the value passed after /Log=.
                                strTxtFile = "\"" + strTxtFile + RunSetupContent.Dependent[RunSetupContent.DependentIndex].File.Replace(".exe", "") + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt\"";
                                Result = EX_Task.ExecuteTask(Path_InstallTemp + RunSetupContent.Dependent[RunSetupContent.DependentIndex].File, RunSetupContent.Parameter + " /Log=" + strTxtFile, "", DataCenter.PlatformInfo.CurUserFullName, true, 0);
                            }
                            else
                            {
                                Result = EX_Task.ExecuteTask(Path_InstallTemp + RunSetupContent.Dependent[RunSetupContent.DependentIndex].File, RunSetupContent.Parameter, "", DataCenter.PlatformInfo.CurUserFullName, true, 0);
                            }
                            // Only exit code 0 counts as success.
                            RunSetupContent.ProgressStatus = (Result == 0 ? Enum_ProgressStatus.InstallComplete : Enum_ProgressStatus.InstallFail);
                            RunSetupContent.ProgressRate = 100;
                            DataCenter._Log.Print(string.Format("End install {0} : {1}", RunSetupContent.Dependent[RunSetupContent.DependentIndex].File, Result));
                            break;
                        // For a Disable package, each dependent module is first uninstalled
                        // silently and its registry subtree is deleted, and then the selected
                        // installer runs. With no dependent modules, nothing runs and the result
                        // is InstallFail.
                        case Enum_AppType.Disable:
                            if (RunSetupContent.ArrDependentModule != null && RunSetupContent.ArrDependentModule.Count > 0)
                            {
                                for (int i = 0; i < RunSetupContent.ArrDependentModule.Count; i++)
                                {
                                    DataCenter._Log.Print("  Dependent remove " + RunSetupContent.ArrDependentModule[i].Component + " module.");
                                    strPath = DataCenter.PlatformInfo.Path_Root + RunSetupContent.ArrDependentModule[i].Component + @"\unins00";
                                    if (System.IO.File.Exists(strPath + "0.exe"))
                                    {
                                        strPath = strPath + "0.exe";
                                    }
                                    else if (System.IO.File.Exists(strPath + "1.exe"))
                                    {
                                        strPath = strPath + "1.exe";
                                    }
                                    if (System.IO.File.Exists(strPath))
                                        Result = EX_Task.ExecuteTask(strPath, "/VERYSILENT /norestart", "", DataCenter.PlatformInfo.CurUserFullName, true, 0);


                                    // The subtree is deleted whether or not an uninstaller was
                                    // found or succeeded, and the uninstaller's result does not
                                    // affect the final status.
                                    C_Registry.DeleteSubKeyTree(@"Component", RunSetupContent.ArrDependentModule[i].Component);
                                }

                                strPath = Path_InstallTemp + RunSetupContent.Dependent[RunSetupContent.DependentIndex].File;
                                try
                                {
                                    if (!Directory.Exists(strTxtFile))
                                        Directory.CreateDirectory(strTxtFile);
                                }
                                catch { }
                                DataCenter._Log.Print("Start install " + strPath + ".");
                                if (Directory.Exists(strTxtFile))
                                {
                                    strTxtFile = "\"" + strTxtFile + RunSetupContent.Dependent[RunSetupContent.DependentIndex].File.Replace(".exe", "") + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt\"";
                                    Result = EX_Task.ExecuteTask(Path_InstallTemp + RunSetupContent.Dependent[RunSetupContent.DependentIndex].File, RunSetupContent.Parameter + " /Log=" + strTxtFile, "", DataCenter.PlatformInfo.CurUserFullName, true, 0);
                                }
                                else
                                {
                                    Result = EX_Task.ExecuteTask(Path_InstallTemp + RunSetupContent.Dependent[RunSetupContent.DependentIndex].File, RunSetupContent.Parameter, "", DataCenter.PlatformInfo.CurUserFullName, true, 0);
                                }

                                RunSetupContent.ProgressStatus = (Result == 0 ? Enum_ProgressStatus.InstallComplete : Enum_ProgressStatus.InstallFail);
                                RunSetupContent.ProgressRate = 100;
                                DataCenter._Log.Print(string.Format("End install {0} : {1}", RunSetupContent.Dependent[RunSetupContent.DependentIndex].File, Result));
                            }
                            else
                            {
                                RunSetupContent.ProgressStatus = Enum_ProgressStatus.InstallFail;
                            }
                            break;
                    }
                    break;
                // Marks the work as started, then pauses 500 ms, as the install path does.
                case Enum_ProgressStatus.WaitUninstall:
                    RunSetupContent.ProgressStatus = Enum_ProgressStatus.Uninstalling;
                    RunSetupContent.ProgressRate = 0;
                    SpinWait.SpinUntil(() => false, 500);

                    DataCenter._Log.Print(string.Format("Start uninstall {0} [Type : {1}].", RunSetupContent.Component, RunSetupContent.AppType));
                    strPath = "";
                    switch (RunSetupContent.AppType)
                    {
                        // If any main module listed in ArrMainModule has a "By<module>" value of 1
                        // under this component, the ByModule value is deleted and the uninstaller
                        // is skipped. If no flag is found or the list is null, the uninstaller
                        // below runs and its exit code overrides the status set here.
                        default:
                            bool TagRunOld = true;
                            if (RunSetupContent.ArrMainModule != null)
                            {
                                DataCenter._Log.Print(string.Format("  Verify main module install status [Counts : {0}].", RunSetupContent.ArrMainModule.Count));
                                for (int i = 0; i < RunSetupContent.ArrMainModule.Count; i++)
                                {
                                    if (C_Registry.GetKeyIntValue(@"Component\" + RunSetupContent.Component, "By" + RunSetupContent.ArrMainModule[i]) == 1)
                                    {
                                        C_Registry.DeleteKey(@"Component\" + RunSetupContent.Component, "ByModule");
                                        TagRunOld = false;
                                        DataCenter._Log.Print("End uninstall " + RunSetupContent.Component + ".");
                                    }
                                }
                                RunSetupContent.ProgressStatus = Enum_ProgressStatus.UninstallComplete;
                                RunSetupContent.ProgressRate = 100;
                            }
                            if (TagRunOld)
                            {
                                strPath = DataCenter.PlatformInfo.Path_Root + RunSetupContent.Component + @"\unins00";
                                if (System.IO.File.Exists(strPath + "0.exe"))
                                {
                                    strPath = strPath + "0.exe";
                                }
                                else if (System.IO.File.Exists(strPath + "1.exe"))
                                {
                                    strPath = strPath + "1.exe";
                                }
                                // Unlike the dependent branches, the path is passed without a
                                // File.Exists check, so the exit code that comes back decides the
                                // status.
                                Result = EX_Task.ExecuteTask(strPath, "/VERYSILENT /norestart", "", DataCenter.PlatformInfo.CurUserFullName, true, 0);
                                RunSetupContent.ProgressStatus = (Result == 0 ? Enum_ProgressStatus.UninstallComplete : Enum_ProgressStatus.UninstallFail);
                                RunSetupContent.ProgressRate = 100;
                                DataCenter._Log.Print(string.Format("End uninstall {0} : {1}", RunSetupContent.Component, Result));
                            }
                            break;
                        case Enum_AppType.Store:
                            // Store apps are removed by StoreAppName, and the component's registry
                            // subtree is deleted even when removal fails.
                            bool TagRemove = DataCenter._Func.RemoveStoreApp(RunSetupContent.StoreAppName);
                            RunSetupContent.ProgressStatus = (TagRemove ? Enum_ProgressStatus.UninstallComplete : Enum_ProgressStatus.UninstallFail);
                            RunSetupContent.ProgressRate = 100;
                            C_Registry.DeleteSubKeyTree(@"Component", RunSetupContent.Component);
                            DataCenter._Log.Print(string.Format("End uninstall {0} : {1}", RunSetupContent.StoreAppName, TagRemove));
                            break;
                        // For each dependent module, this component's "By<Component>" reference is
                        // cleared first. A module that still has ByModule set to 1 stays
                        // installed, and every other module is uninstalled silently. Afterwards
                        // the component's subtree is deleted and UninstallComplete is reported
                        // regardless of the uninstaller results.
                        case Enum_AppType.EnableWithDependent:
                            if (RunSetupContent.ArrDependentModule != null)
                            {
                                DataCenter._Log.Print(string.Format("  Verify all dependent module [Counts : {0}].", RunSetupContent.ArrDependentModule.Count));
                                for (int i = 0; i < RunSetupContent.ArrDependentModule.Count; i++)
                                {
                                    if (C_Registry.GetKeyIntValue(@"Component\" + RunSetupContent.ArrDependentModule[i].Component, "By" + RunSetupContent.Component) == 1)
                                        C_Registry.DeleteKey(@"Component\" + RunSetupContent.ArrDependentModule[i].Component, "By" + RunSetupContent.Component);

                                    if (C_Registry.GetKeyIntValue(@"Component\" + RunSetupContent.ArrDependentModule[i].Component, "ByModule") == 1)
                                        continue;

                                    DataCenter._Log.Print("  Remove " + RunSetupContent.ArrDependentModule[i].Component + " module.");
                                    strPath = DataCenter.PlatformInfo.Path_Root + RunSetupContent.ArrDependentModule[i].Component + @"\unins00";
                                    if (System.IO.File.Exists(strPath + "0.exe"))
                                    {
                                        strPath = strPath + "0.exe";
                                    }
                                    else if (System.IO.File.Exists(strPath + "1.exe"))
                                    {
                                        strPath = strPath + "1.exe";
                                    }
                                    if (System.IO.File.Exists(strPath))
                                        Result = EX_Task.ExecuteTask(strPath, "/VERYSILENT /norestart", "", DataCenter.PlatformInfo.CurUserFullName, true, 0);
                                    // The progress for module i is (i + 1) * 100 / Count in
                                    // integer division, so 3 modules give 33, 66 and 100.
                                    RunSetupContent.ProgressRate = (((i + 1) * 100)) / RunSetupContent.ArrDependentModule.Count;
                                }
                                C_Registry.DeleteSubKeyTree(@"Component", RunSetupContent.Component);
                                RunSetupContent.ProgressStatus = Enum_ProgressStatus.UninstallComplete;
                            }
                            else
                            {
                                RunSetupContent.ProgressStatus = Enum_ProgressStatus.UninstallFail;
                                RunSetupContent.ProgressRate = 100;
                                DataCenter._Log.Print(string.Format("End uninstall status : {0}.", RunSetupContent.ProgressStatus));
                            }
                            break;
                        case Enum_AppType.Disable:
                            // Tries unins000.exe and then unins001.exe in the component's folder
                            // under Path_Root. The path is used as built even when neither exists.
                            strPath = DataCenter.PlatformInfo.Path_Root + RunSetupContent.Component + @"\unins00";
                            if (System.IO.File.Exists(strPath + "0.exe"))
                            {
                                strPath = strPath + "0.exe";
                            }
                            else if (System.IO.File.Exists(strPath + "1.exe"))
                            {
                                strPath = strPath + "1.exe";
                            }
                            Result = EX_Task.ExecuteTask(strPath, "/VERYSILENT /norestart", "", DataCenter.PlatformInfo.CurUserFullName, true, 0);
                            RunSetupContent.ProgressStatus = (Result == 0 ? Enum_ProgressStatus.UninstallComplete : Enum_ProgressStatus.UninstallFail);
                            RunSetupContent.ProgressRate = 100;
                            DataCenter._Log.Print(string.Format("End uninstall {0} : {1}", RunSetupContent.Component, Result));
                            break;
                    }
                    break;
            }
        }
        /// <summary>
        /// Starts the program through the shell with the "runas" verb, which asks Windows to run it
        /// elevated. A blank FileName or any exception gives -9999, and the exception message is
        /// logged.
        /// </summary>
        internal int ExecuteApp(string WorkingDirectory, string FileName, string Arguments, bool CreateNoWindow, bool IsWait)
        {
            if (!string.IsNullOrWhiteSpace(FileName))
            {
                try
                {
                    using (Process Task_1 = new Process())
                    {
                        try
                        {
                            if (!string.IsNullOrWhiteSpace(WorkingDirectory))
                                Task_1.StartInfo.WorkingDirectory = WorkingDirectory;

                            Task_1.StartInfo.FileName = FileName;
                            Task_1.StartInfo.Arguments = Arguments;
                            Task_1.StartInfo.CreateNoWindow = CreateNoWindow;
                            Task_1.StartInfo.UseShellExecute = true;
                            // "runas" needs UseShellExecute set to true, which the line above
                            // does.
                            Task_1.StartInfo.Verb = "runas";

                            Task_1.Start();

                            if (IsWait)
                                Task_1.WaitForExit();

                            // Read after WaitForExit when IsWait is true. The using block disposes
                            // the Process on every path.
                            return Task_1.ExitCode;
                        }
                        catch (Exception ex)
                        {
                            DataCenter._Log.Print(ex.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    DataCenter._Log.Print(ex.Message);
                }
            }
            return -9999;
        }
        /// <summary>
        /// Finds the service by an exact, case-sensitive name match and stops it. It then polls
        /// once per second up to 60 times, and starts the service only after it reaches Stopped,
        /// polling again for Running. The caller can be blocked for about two minutes, and any
        /// exception is logged rather than thrown.
        /// </summary>
        internal void ServiceRestart()
        {
            try
            {
                List<ServiceController> services = ServiceController.GetServices().ToList();
                ServiceController svc = services.Find(x => x.ServiceName.Equals("PELRAVEL_Center_Service"));
                if (svc == null)
                {
                    DataCenter._Log.Print("Service not found.");
                    return;
                }
                else
                {
                    // The flag is written before the stop, so it stays set even if the restart
                    // later times out or throws.
                    C_Registry.SetKeyValue(@"Component\SDK", "Quick Start", 1, RegistryValueKind.DWord);

                    int iRetryCount = 0;
                    bool tag_Exit = false;
                    // Stop throws when the service cannot be stopped. The outer catch logs that
                    // and the method returns without starting anything.
                    svc.Stop();
                    while (iRetryCount < 60)
                    {
                        // ServiceController caches Status, so Refresh is needed before each check
                        // or the loop would never see the change.
                        svc.Refresh();
                        // The count goes up before the sleep, so a logged value of 3 means the new
                        // status was seen after about 3 seconds.
                        iRetryCount++;
                        Thread.Sleep(1000);
                        if (svc.Status == ServiceControllerStatus.Stopped)
                        {
                            tag_Exit = true;
                            break;
                        }
                    }
                    if (tag_Exit)
                    {
                        DataCenter._Log.Print(string.Format("Service stoped successfully [{0}].", iRetryCount));

                        iRetryCount = 0;
                        tag_Exit = false;
                        // Start runs only after a confirmed stop. A stop timeout leaves the
                        // service stopped and only logs the timeout.
                        svc.Start();
                        while (iRetryCount < 60)
                        {
                            svc.Refresh();
                            iRetryCount++;
                            Thread.Sleep(1000);
                            if (svc.Status == ServiceControllerStatus.Running)
                            {
                                tag_Exit = true;
                                break;
                            }
                        }
                        if (tag_Exit)
                            DataCenter._Log.Print(string.Format("Service started successfully [{0}].", iRetryCount));
                        else
                            DataCenter._Log.Print("Service start timeout.");
                    }
                    else
                        DataCenter._Log.Print("Service stop timeout.");
                }
            }
            catch (Exception ex)
            {
                DataCenter._Log.Print("Service restart error: " + ex.Message + ".");
            }
        }
    }
}
