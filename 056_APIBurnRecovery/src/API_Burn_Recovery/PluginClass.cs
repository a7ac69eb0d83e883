using CS_CommonAPI;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using System.Threading.Tasks;
using NamedPipeClientLib;
using System.ComponentModel;
using System.Diagnostics;

namespace API_Burn_Recovery
{
    public class PluginClass : IPlugin_SDK
    {
        /// <summary>
        /// Shared process-wide log writer. Every step below reports its progress and its caught
        /// exceptions here rather than throwing to the host.
        /// </summary>
        LogWriter LogToFile = LogWriter.GlobalInstance;
        /// <summary>
        /// Thread that runs Process_Timer. MainEntry starts it only when recovery is supported, and
        /// Release aborts it. It stays null when MainEntry takes any other path.
        /// </summary>
        private Thread Thread_Timer   = null;
        private const string Kernel32dll = "Kernel32.Dll";
        /// <summary>
        /// Created by Watch_Pro_UI_Created on userNamePackagePath. Each call disposes the previous
        /// watcher first, so at most one is held.
        /// </summary>
        private FileSystemWatcher _FileSystemWatcher;
        /// <summary>
        /// Set only in MainEntry's SPB/MB/MIA branch, before Thread_Timer starts. While it is
        /// false, Process_Timer skips every upgrade and copy step and only runs RunReAgentCmd.
        /// </summary>
        bool supportSPB = false;
        /// <summary>
        /// Holds the cookie filled in by DisableWow64FSRedirection, which ExecutePELRAVELRecovery
        /// must hand back to Wow64RevertWow64FsRedirection to restore redirection.
        /// </summary>
        IntPtr wow64Value = IntPtr.Zero;

        string userNamePackagePath = ""; // Record User Name Package Path, if it is "", means no User Name Package, and then don't do anything.
        /// <summary>
        /// Folder name looked for directly under userNamePackagePath, and matched as a substring
        /// against paths that the watcher reports as created.
        /// </summary>
        string packageName = "9426SYVANOINTERNATION.BusinessCenter_kzh8wxbdkxb8p"; // User Name Package

        #region return flag(bool) from os32.dll
        #region 64 bit os instance
        /// <summary>
        /// DisableWow64FSRedirection
        /// </summary>
        /// <param name="ptr"></param>
        /// <returns></returns>
        [DllImport(Kernel32dll, EntryPoint = "Wow64DisableWow64FsRedirection")]
        private static extern bool DisableWow64FSRedirection(ref IntPtr ptr);

        /// <summary>
        /// Wow64RevertWow64FsRedirection
        /// </summary>
        /// <param name="ptr"></param>
        /// <returns></returns>
        [DllImport(Kernel32dll, EntryPoint = "Wow64RevertWow64FsRedirection")]
        private static extern bool Wow64RevertWow64FsRedirection(IntPtr ptr);
        #endregion
        #endregion

        #region merge plugin class
        /// <summary>
        /// Transfer ComponentID.
        /// </summary>
        /// <param name="ID"></param>
        public void ComponentID(int ID)
        {
            // Stored in the shared DataCenter so that the rest of the component reads the
            // host-assigned id from one place.
            DataCenter.ComponentID = ID;
        }
        /// <summary>帶出 Component 名稱</summary>
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }
        /// <summary>帶出其他顯示名稱 (顯示在視窗中)</summary>
        public string[] DisplayName()
        {
            return DataCenter.DisplayName;
        }
        /// <summary>
        /// Host entry point. Transfer_StructData must have filled DataCenter.PlatformInfo before
        /// this call, because every branch reads PlatformType. Returns 1 for SPB/MB/MIA and 4005
        /// for NB when recovery is offered, and 0 otherwise, including for any other platform type.
        /// </summary>
        public int MainEntry()
        {
            LogToFile.WriteLine("=====================================================================");
            LogToFile.WriteLine("Enter MainEntry of BurnRecovery.");
            #region Set reg
            try
            {
                // Upgrade_Done is raised to 1 on entry and cleared to 0 later: by Process_Timer
                // after its upgrade step on SPB/MB/MIA, or straight away in the NB branch. A
                // failure such as missing rights to HKLM is only logged.
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Burn Recovery", "Upgrade_Done", 1, RegistryValueKind.DWord);
            }
            catch(Exception ex)
            {
                LogToFile.WriteLine(ex.Message);
            }
            #endregion
            // Creates and runs the shared BurnRecovery instance. Transfer_Command's GetTimeTicks
            // and UpdateAll read fields of this instance, so they depend on this line having run.
            DataCenter._burnRecovery = new BurnRecovery();
            DataCenter._burnRecovery.Process_Main();

            string RecoverfilePath_NB = "";
            int returnCode = 0;
            // SPB, MB and MIA share one path and NB has its own. Any other platform type skips
            // both, so it returns 0 with Upgrade_Done left at 1.
            if ((DataCenter.PlatformInfo.PlatformType ==  Enum_Platform.SPB) || (DataCenter.PlatformInfo.PlatformType == Enum_Platform.MB) || (DataCenter.PlatformInfo.PlatformType == Enum_Platform.MIA))
            {
                LogToFile.WriteLine("PlatformInfo: SPB || MB || MIA");
                // The existence of this folder, e.g. C:\Windows\RE_DRIVE\RECOVERYCD_ISO, is the
                // only hardware-independent test of whether recovery is supported.
                RecoverfilePath_NB = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERYCD_ISO";
                string RecoverExecpath_NB = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERYCD_ISO\\pelravelRecovery.exe";
                try
                {
                    // Check if RECOVERYCD_ISO folder exist or not, if folder not exist, it means the customer's PC doesn't support PELRAVEL Recovery, return 0, if folder exist, return non-zero, pop up PELRAVEL Recovery
                    if (System.IO.Directory.Exists(RecoverfilePath_NB))
                    {
                        // Provisional yes. The deny list check below can still set it back to 0.
                        returnCode = 1;
#region SPB Deny list confirmation
                        DataCenter._BaseData = new EX_BaseData();
                        // The deny list is consulted only when package data syncs. If
                        // SyncPackageData returns false, the provisional 1 stands.
                        if (DataCenter._BaseData.SyncPackageData())
                        {
                            #region SPB Deny list check
                            if (DataCenter.PlatformInfo.PackageData != null && DataCenter.PlatformInfo.PackageData.DefinePackage != null)
                            {
                                // Picks the first package entry whose Component equals this
                                // component's name. When there is no such entry, nothing is
                                // denied.
                                PackageDetailV1 mc_pDetail = DataCenter.PlatformInfo.PackageData.DefinePackage.FirstOrDefault(x => x.Component.Equals(DataCenter.ComponentName));
                                if (mc_pDetail != null && mc_pDetail.Support != null && mc_pDetail.Support.Deny != null)
                                {
                                    // Case-insensitive match of the machine's MKT value against
                                    // each deny entry, so MKT "abc" is denied by an entry "ABC".
                                    if (mc_pDetail.Support.Deny.Any(x => x.Equals(DataCenter.PlatformInfo.MKT, StringComparison.OrdinalIgnoreCase)))
                                    {
                                        LogToFile.WriteLine("Platform " + DataCenter.PlatformInfo.MKT + " is denied for Burn Recovery.");
                                        returnCode = 0;
                                    }
                                }
                            }
#endregion
                        }
#endregion
                    }
                    else
                    {
                        returnCode = 0;
                    }
                }
                catch
                {
                    // Any exception thrown while checking the folder or the package data is
                    // treated as "not supported".
                    returnCode = 0;
                }

                // support PELRAVEL Recovery, hidden Burn Recovery
                // 1.WinRE1.0 || WinRE2.0 enviroment;2.online P187 platform
                if (returnCode != 0)
                {
                    // Must be set before Thread_Timer starts, so that Process_Timer sees it and
                    // runs the full upgrade and copy path.
                    supportSPB = true;
                    LogToFile.WriteLine("Check RECOVERYCD_ISO exists, return non-Zero, support PELRAVEL Recovery.");
                    // Clears the script files that an earlier ExecutePELRAVELRecovery left behind.
                    // That method writes them again whenever it needs them.
                    DeleteAllRecoveryFiles();
                    Thread_Timer = new Thread(this.Process_Timer);
                    Thread_Timer.Start();

                    // Check if userNamePackagePath is different or not, different will return "Failed", same will return not "Failed" string, "Failed" will return number 0, not "Failed" will return number non-zero
                    Thread Thread_StartupEnable = new Thread(this.Process_StartupEnable);
                    // Runs on its own thread so that waiting on the registry and the watcher
                    // set-up never delays MainEntry's return.
                    Thread_StartupEnable.Start();
                }
                else // It means User system doesn't support PELRAVEL Recovery
                {
                    LogToFile.WriteLine("RECOVERYCD_ISO doesn't exist, return Zero, doesn't support PELRAVEL Recovery, hidden PELRAVEL Recovery.");
                }
            }
            else if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.NB)
            {
                LogToFile.WriteLine("PlatformInfo: NB");
                #region Set reg
                try
                {
                    // NB never runs Process_Timer's upgrade steps, so the flag raised on entry is
                    // cleared here instead.
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Burn Recovery", "Upgrade_Done", 0, RegistryValueKind.DWord);
                }
                catch (Exception ex)
                {
                    LogToFile.WriteLine(ex.Message);
                }
                #endregion
                RecoverfilePath_NB = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERYCD_ISO";
                string RecoverExecpath_NB = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERYCD_ISO\\pelravelRecovery.exe";
                try
                {
                    // Check if RECOVERYCD_ISO folder exist or not, if folder not exist, it means the customer's PC doesn't support PELRAVEL Recovery, return 0, if folder exist, return non-zero, pop up PELRAVEL Recovery
                    if (System.IO.Directory.Exists(RecoverfilePath_NB))
                    {
                        // NB reports support with 4005 rather than 1, so the host can tell the
                        // platform family from the return value.
                        returnCode = 4005;
                    }
                    else
                    {
                        returnCode = 0;
                    }
                }
                catch
                {
                    // Unlike the other branch, an exception here returns at once, so neither the
                    // file clean-up nor the timer thread runs.
                    return 0;
                }

                // support PELRAVEL Recovery, hidden Burn Recovery
                // 1.WinRE1.0 || WinRE2.0 enviroment;2.online P187 platform
                if (returnCode != 0)
                {
                    LogToFile.WriteLine("RECOVERYCD_ISO exists, return non-Zero, support PELRAVEL Recovery.");
                    DeleteAllRecoveryFiles();
                    // supportSPB is still false on this path, so on NB Process_Timer only runs
                    // RunReAgentCmd.
                    Thread_Timer = new Thread(this.Process_Timer);
                    Thread_Timer.Start();
                }
                else // It means User system doesn't support PELRAVEL Recovery
                {
                    LogToFile.WriteLine("RECOVERYCD_ISO doesn't exist, return Zero, doesn't support PELRAVEL Recovery, hidden PELRAVEL Recovery.");
                }
            }            
            return returnCode;
        }

        /// <summary>
        /// Reads UserNamePkgPath from HKLM. When the key is missing, Registry.GetValue returns
        /// null, and when only the value is missing it returns the "Failed" default. Null, empty
        /// and "Failed" all lead to doing nothing.
        /// </summary>
        private void Process_StartupEnable()
        {
            try
            {
                userNamePackagePath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\PELRAVEL Recovery", "UserNamePkgPath", "Failed");
                if (!string.IsNullOrEmpty(userNamePackagePath) && userNamePackagePath != "Failed")
                {
                    // The package folder is userNamePackagePath joined with packageName. If the
                    // folder is absent, the work is deferred to a watcher; if present, the call is
                    // made at once.
                    if (Directory.Exists(Path.Combine(userNamePackagePath, packageName)) == false)
                    {
                        LogToFile.WriteLine("Package doesn't exist, run thread to add the file system watcher.");
                        // Add file system watcher to watch the folder, in order to wait for the folder created, and then call MCP startup_restore_enable again
                        Thread Thread_UIProc = new Thread(this.Watch_Pro_UI_Created);
                        // Watch_Pro_UI_Created reads the userNamePackagePath field assigned above,
                        // so the field must be set before this thread starts.
                        Thread_UIProc.Start();
                    }
                    else
                    {
                        LogToFile.WriteLine("Package folder exist, do call MCP protocol and delete registry, avoid the PELRAVEL Recovery failed.");
                        // Call PELRAVEL Center MCP pelravel-mc:startup_restore_enable
                        EX_Task.ExecuteTask(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\PELRAVEL.NotifyServer.exe", "ShowUI pelravel-mc:startup_restore_enable", false);
                        // Delete the registry due to this point that we need is just let the Startup button of PELRAVEL Recovery be enable or not
                        RWRegistry(" SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\PELRAVEL Recovery", "UserNamePkgPath", "", "Delete");
                    }
                }
                else
                {
                    LogToFile.WriteLine("No userNamePackagePath flag, do nothing.");
                }
            }
            catch (Exception ex)
            {
                // Any failure ends this thread after logging it, including a registry value of a
                // non-string type that makes the cast throw.
                LogToFile.WriteLine("PELRAVEL Recovery Process_StartupEnable exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Background worker started by MainEntry. The order matters: the WinRE2 upgrader runs
        /// before Upgrade_Done is cleared, BurnRecovery.exe is staged before CopyFiles runs, and
        /// RunReAgentCmd runs last on every platform, after the files it may run have been copied.
        /// </summary>
        private void Process_Timer()
        {
            // Path_Upgrade is the marker checked before running the WinRE2 upgrader. The presence
            // of the dvdRecovery1.exe file at Path_FThree is the other condition for that step.
            string Path_Upgrade  = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERY\\WinRE2_Upgrade.txt";
            string SourceReAgent = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERYCD_ISO\\pelravelRecovery.exe";
            string Path_FThree   = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERYCD_ISO\\dvdRecovery1.exe";
            if (supportSPB == true)
            {
                #region run winre upgrader
                // The upgrader runs only when dvdRecovery1.exe is present and WinRE2_Upgrade.txt
                // is absent. Once that marker exists, this step is skipped on later runs.
                if (File.Exists(Path_FThree) && (!(File.Exists(Path_Upgrade))))
                {
                    LogToFile.WriteLine("Upgrade W2.0 start...");
                    RunWinRE2();
                }
                #endregion

                #region set reg
                try
                {
                    LogToFile.WriteLine("Upgrade W2.0 done...");
                    // Cleared even when the upgrader was skipped or timed out. Readers of
                    // Upgrade_Done learn only that this step has been passed.
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Burn Recovery", "Upgrade_Done", 0, RegistryValueKind.DWord);
                }
                catch (Exception ex)
                {
                    LogToFile.WriteLine(ex.Message);
                }
                #endregion

                #region 24H2 to 25H2 upgrade path
                // Becomes true when a 25H2.txt or a 24H2.txt marker exists under either form of
                // the system folder. It chooses which BurnRecovery.exe source is staged below.
                bool is25H2Upgrade = false;
                // check if 25H2.txt exists
                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\oobe\\oem\\log\\25H2.txt"))
                {
                    is25H2Upgrade = true;
                }
                else if (File.Exists(Environment.SystemDirectory + "\\oobe\\oem\\log\\25H2.txt"))
                {
                    is25H2Upgrade = true;
                }
                else if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\oobe\\oem\\log\\24H2.txt"))
                {
                    is25H2Upgrade = true;
                }
                else if (File.Exists(Environment.SystemDirectory + "\\oobe\\oem\\log\\24H2.txt"))
                {
                    is25H2Upgrade = true;
                }
                #endregion

                #region copy RE_DRIVE-RECOVERY/BurnRecovery.exe
                // RE_DRIVE and RECOVERY are created when absent so that the copy below has a
                // destination. Path_Root is joined to "Burn Recovery\..." with no separator, so it
                // has to end with one.
                string Path_REDRIVE = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE";
                string Path_RECOVERY = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERY";
                try
                {
                    if (!Directory.Exists(Path_REDRIVE))
                    {
                        Directory.CreateDirectory(Path_REDRIVE);
                    }

                    if (!Directory.Exists(Path_RECOVERY))
                    {
                        Directory.CreateDirectory(Path_RECOVERY);
                    }

                    if (File.Exists(Path_RECOVERY + "\\BurnRecovery.exe"))
                    {
                        // Both file versions go through System.Version. A missing file, or a
                        // FileVersion that does not parse, throws into the catch below and leaves
                        // the target untouched.
                        FileVersionInfo source = FileVersionInfo.GetVersionInfo(DataCenter.PlatformInfo.Path_Root + @"Burn Recovery\BurnRecovery.exe");
                        FileVersionInfo target = FileVersionInfo.GetVersionInfo(Path_RECOVERY + "\\BurnRecovery.exe");
                        Version SourceVersion = new Version(source.FileVersion);
                        Version TargetVersion = new Version(target.FileVersion);
                        if (is25H2Upgrade == true)
                        {
                            if (SourceVersion.CompareTo(TargetVersion) > 0)
                            {
                                File.Copy(DataCenter.PlatformInfo.Path_Root + @"Burn Recovery\BurnRecovery.exe", Path_RECOVERY + "\\BurnRecovery.exe", true);
                            }
                        }
                        else
                        {
                            // Without a marker, the RE_DRIVE2 build is the candidate, compared
                            // against the same installed target.
                            FileVersionInfo source_RE_DRIVE2_Hotfix = FileVersionInfo.GetVersionInfo(DataCenter.PlatformInfo.Path_Root + @"Burn Recovery\RE_DRIVE2\BurnRecovery.exe");
                            Version SourceVersion_RE_DRIVE2_Hotfix = new Version(source_RE_DRIVE2_Hotfix.FileVersion);
                            if (SourceVersion_RE_DRIVE2_Hotfix.CompareTo(TargetVersion) > 0)
                            {
                                File.Copy(DataCenter.PlatformInfo.Path_Root + @"Burn Recovery\RE_DRIVE2\BurnRecovery.exe", Path_RECOVERY + "\\BurnRecovery.exe", true);
                            }
                        }
                    }
                    else
                    {
                        // No target exists yet, so the chosen source is copied without any version
                        // check.
                        if (is25H2Upgrade == true)
                        {
                            File.Copy(DataCenter.PlatformInfo.Path_Root + @"Burn Recovery\BurnRecovery.exe", Path_RECOVERY + "\\BurnRecovery.exe", true);
                        }
                        else
                        {
                            File.Copy(DataCenter.PlatformInfo.Path_Root + @"Burn Recovery\RE_DRIVE2\BurnRecovery.exe", Path_RECOVERY + "\\BurnRecovery.exe", true);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    LogToFile.WriteLine(ex.Message);
                }

                #endregion

                #region copy pelravelRecovery and ReAgentcCmd
                CopyFiles();
                #endregion

                #region notebook Windows 11 CMD F3
                LogToFile.WriteLine(@"Try to get OS current build number from registry: HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\CurrentBuildNumber");
                // If the build number value is missing, the Windows 11 step is skipped. When it is
                // present it is read a second time on the next line.
                if (Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentBuildNumber", null) != null)
                {
                    string OSCurrentBuildNumber = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentBuildNumber", null).ToString();
                    LogToFile.WriteLine("OS current build number: " + OSCurrentBuildNumber);
                    // Build numbers of 22000 and above are taken as Windows 11, as the log says.
                    // "22631" runs RunFThreeRecovery and "19045" does not; int.Parse needs a
                    // purely numeric string.
                    if (int.Parse(OSCurrentBuildNumber) >= 22000)
                    {
                        LogToFile.WriteLine("Current build number >= 22000, OS is Win11, call RunFThreeRecovery().");
                        RunFThreeRecovery();
                    }
                }
                #endregion
            }

            // Outside the supportSPB block, so it runs on NB as well.
            RunReAgentCmd();
        }

        /// <summary>
        /// Acts only in the WinRE2 layout, detected by RE_DRIVE2\pelravelRecovery.exe under Program
        /// Files (x86). It compares the installed pelravelRecovery.exe in RECOVERYCD_ISO (tmp_a)
        /// with the plain Program Files copy (tmp_b). The installed file is replaced only when a
        /// 24H2/25H2 marker exists and tmp_b is newer.
        /// </summary>
        private void CopyFiles()
        {
            try
            {
                string SourceBootRepair = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERYCD_ISO\\BootRepair.txt";
                string SourceReAgent = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERYCD_ISO\\pelravelRecovery.exe";
                string Source_WinRE2_x86path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Burn Recovery\RE_DRIVE2\pelravelRecovery.exe";
                string Source_x86path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Burn Recovery\pelravelRecovery.exe";
                string TargetReAgent = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\RECOVERY\ReAgentcCmd.exe";
                string Source_WinRE2_x86path_ReAgent = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Burn Recovery\RE_DRIVE2\ReAgentcCmd.exe";
                if (File.Exists(Source_WinRE2_x86path))
                {
                    LogToFile.WriteLine("WinRE2.0 enviroment.");
                    // GetVersionInfo throws for a missing file. A missing RECOVERYCD_ISO copy or
                    // Program Files copy therefore ends the method in the outer catch, which logs
                    // the failure.
                    FileVersionInfo versionInfo_source = FileVersionInfo.GetVersionInfo(SourceReAgent);
                    FileVersionInfo versionInfo_x86 = FileVersionInfo.GetVersionInfo(Source_x86path);
                    var tmp_a = new Version(versionInfo_source.FileVersion);
                    var tmp_b = new Version(versionInfo_x86.FileVersion);
                    bool is25H2Upgrade = false;
                    // check if 25H2.txt exists
                    if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\oobe\\oem\\log\\25H2.txt"))
                    {
                        is25H2Upgrade = true;
                    }
                    else if (File.Exists(Environment.SystemDirectory + "\\oobe\\oem\\log\\25H2.txt"))
                    {
                        is25H2Upgrade = true;
                    }
                    else if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\oobe\\oem\\log\\24H2.txt"))
                    {
                        is25H2Upgrade = true;
                    }
                    else if (File.Exists(Environment.SystemDirectory + "\\oobe\\oem\\log\\24H2.txt"))
                    {
                        is25H2Upgrade = true;
                    }
                    if (is25H2Upgrade && tmp_b.CompareTo(tmp_a) > 0)
                    {
                        LogToFile.WriteLine("pelravelRecovery and ReAgentcCmd in x86 folder are latest than the files in WinRE folder.");
                        LogToFile.WriteLine("Copy pelravelRecovery in x86 folder to WinRE folder.");
                        File.Copy(Source_x86path, SourceReAgent, true);
                        LogToFile.WriteLine("Finish to copy pelravelRecovery in x86 folder to WinRE folder.");
                        // ReAgentcCmd.exe is refreshed only together with pelravelRecovery.exe.
                        // Its installed copy must already exist so that its version can be read;
                        // otherwise the outer catch logs the failure.
                        if (File.Exists(Source_WinRE2_x86path_ReAgent))
                        {
                            LogToFile.WriteLine("Copy ReAgentcCmd in x86 folder to WinRE folder.");
                            FileVersionInfo versionInfo_Target_ReAgent = FileVersionInfo.GetVersionInfo(TargetReAgent);
                            FileVersionInfo versionInfo_x86_ReAgent = FileVersionInfo.GetVersionInfo(Source_WinRE2_x86path_ReAgent);
                            var tmp_target = new Version(versionInfo_Target_ReAgent.FileVersion);
                            var tmp_x86 = new Version(versionInfo_x86_ReAgent.FileVersion);
                            // As with pelravelRecovery.exe, only a strictly newer RE_DRIVE2 build
                            // overwrites the installed ReAgentcCmd.exe.
                            if (tmp_x86.CompareTo(tmp_target) > 0)
                            {
                                File.Copy(Source_WinRE2_x86path_ReAgent, TargetReAgent, true);
                                LogToFile.WriteLine("Finish to copy ReAgentcCmd in x86 folder to WinRE folder.");
                            }
                        }
                    }

                    // Fixed version bound, used here only for a log line. 1.1000.2109.202 logs the
                    // message, while 1.1000.2109.201 itself does not.
                    var supportBoundValue = new Version(1, 1000, 2109, 201);
                    if (tmp_b.CompareTo(supportBoundValue) > 0)
                    {
                        LogToFile.WriteLine("WinPE PELRAVEL Recovery support USB 32GB Rescue disk.");
                    }
                }
                else
                {
                    LogToFile.WriteLine("WinRE1.0 enviroment.");
                }
            }
            catch (Exception ex)
            {
                LogToFile.WriteLine("Fail to copy pelravelRecovery and ReAgentcCmd: " + ex.Message);
            }
        }

        /// <summary>
        /// Blocks the calling thread for up to 150 s. An upgrader still running after that is left
        /// running, because Close only releases this Process handle; Release later kills it by
        /// name.
        /// </summary>
        private void RunWinRE2()
        {
            string Source_WinRE2_upgrader_path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Burn Recovery\WinRE2_Upgrade.exe";
            try
            {
                if (File.Exists(Source_WinRE2_upgrader_path))
                {
                    LogToFile.WriteLine("Run WinRE2_Upgrade.exe...");
                    Process p = new Process();
                    p.StartInfo.FileName = Source_WinRE2_upgrader_path;
                    p.StartInfo.UseShellExecute = false;
                    p.Start();
                    p.WaitForExit(150000);

                    if (!(p.HasExited))
                    {
                        LogToFile.WriteLine("WinRE2_Upgrade.exe still running after 150s.");
                    }
                    else if (p.HasExited)
                    {
                        LogToFile.WriteLine("WinRE2_Upgrade.exe finish during 150s.");
                    }
                    p.Close();
                }
                else
                {
                    LogToFile.WriteLine("WinRE2_Upgrade.exe doesn't exist.");
                }
            }
            catch (System.Exception ex)
            {
                LogToFile.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The F3_Upgrade.txt marker decides what happens. When it is absent, F3_Upgrade.exe runs.
        /// When it is present, its content is read and the loader runs again only for "6".
        /// </summary>
        private void RunFThreeRecovery()
        {
            string Path_FThree   = Environment.GetFolderPath(Environment.SpecialFolder.Windows)     + @"\RE_DRIVE\RECOVERY\F3_Upgrade.txt";
            string FThree_loader = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Burn Recovery\F3_Upgrade.exe";
            if (!File.Exists(Path_FThree))
            {
                LogToFile.WriteLine("F3_Upgrade.txt doesn't exist, run F3_Upgrade.exe.");
                try
                {
                    if (File.Exists(FThree_loader))
                    {
                        LogToFile.WriteLine("Run F3_Upgrade.exe...");
                        Process p = new Process();
                        p.StartInfo.FileName        = FThree_loader;
                        p.StartInfo.UseShellExecute = false;
                        p.Start();
                        // Waits at most 120 s. The exit code is never read, so a failed run looks
                        // the same as a successful one here.
                        p.WaitForExit(120000);
                        if (!(p.HasExited))
                        {
                            LogToFile.WriteLine("F3_Upgrade.exe still running after 120s.");
                        }
                        else if (p.HasExited)
                        {
                            LogToFile.WriteLine("F3_Upgrade.exe finish during 120s.");
                        }
                        p.Close();
                    }
                    else
                    {
                        LogToFile.WriteLine("F3_Upgrade.exe doesn't exist.");
                    }
                }
                catch(Exception ex)
                {
                    LogToFile.WriteLine(ex.Message);
                }
            }
            else
            {
                LogToFile.WriteLine("F3_Upgrade.txt already exist, check txt content then decide run F3_Upgrade.exe or not.");
                // if F3_Upgrade.txt already exist, it means
                // 1. content = 7 OEM run upgrade F3_Upgrade.exe in 24H2 image preinstall time
                // 2. content = 6 OEM run upgrade F3_Upgrade.exe in 22H2 image preinstall time, but OS won't upgrade to 24H2, the customer may restart for several times, runtime will run F3_Upgrade.exe previously due to the reason
                // 3. content = 6 F3_Upgrade.exe run for Windows 11, but OS won't update to 24H2, the customer may restart for several times, runtime will run F3_upgrade.exe previously due to the reason
                // 4. content = 2 OEM run upgrade F3_Upgrade.exe in other image preinstall time
                string Content;
                try
                {
                using (StreamReader sr = new StreamReader(Path_FThree, Encoding.UTF8))
                {
                    Content = sr.ReadToEnd();
                }
                // Exact string comparison. Content "6" followed by a newline or spaces does not
                // match, and values such as "7" or "2" leave the marker in place and skip the
                // rerun.
                if (Content == "6")
                {
                    LogToFile.WriteLine("F3_Upgrade.txt exist and content = 6, generate by hotfix, need to execute the F3_Upgrade.exe again.");
                    // The marker is removed before the rerun. A later call then finds no marker,
                    // unless one has been written again, and takes the first branch.
                    File.Delete(Path_FThree);
                    LogToFile.WriteLine("Delete F3_Upgrade.txt generate by hotfix first.");

                    LogToFile.WriteLine("Run F3_Upgrade.exe for Windows 11.");
                    Process p = new Process();
                    p.StartInfo.FileName = FThree_loader;
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.UseShellExecute = false;
                    p.Start();
                    p.WaitForExit(120000);
                    p.Close();
                    LogToFile.WriteLine("Finish to run F3_Upgrade.exe for Windows 11.");
                }
                }
                catch (Exception ex)
                {
                    LogToFile.WriteLine(ex.Message);
                }
            }
        }

#pragma warning restore IDE0028 // Simplify collection initialization
#pragma warning restore IDE0028 // Simplify collection initialization

        #region Uninstall must to do someting.
        /// <summary>
        /// Uninstall hook. It stops helper processes by name and then the timer thread. Each step
        /// has its own try block, so one failure does not skip the others.
        /// </summary>
        public void Release()
        {
            LogToFile.WriteLine("Enter Release(), uninstall the PELRAVEL Recovery.");
            try
            {
                Process[] processes_1 = Process.GetProcessesByName("WinRE2_Upgrade");
                if (processes_1.Length > 0)
                {
                    // Only the first process with each name is killed; any further instances keep
                    // running.
                    processes_1[0].Kill();
                }
            }
            catch
            {

            }
            try
            {
                Process[] processes_3 = Process.GetProcessesByName("F3_Upgrade");
                if (processes_3.Length > 0)
                {
                    processes_3[0].Kill();
                }
            }
            catch
            {

            }
            try
            {
                Process[] processes_4 = Process.GetProcessesByName("Recovery1");
                if (processes_4.Length > 0)
                {
                    processes_4[0].Kill();
                }
            }
            catch
            {

            }
            #region abort thread
            try
            {
                // Thread_Timer is null when MainEntry never started it. The exception that follows
                // is caught and logged like any other.
                if (Thread_Timer.IsAlive)
                {
                    // Thread.Abort raises ThreadAbortException inside Process_Timer at whatever
                    // step it has reached, which can be between one file copy and the next.
                    Thread_Timer.Abort();
                    LogToFile.WriteLine("End the timer thread.");
                }
            }
            catch (Exception ex)
            {
                LogToFile.WriteLine(ex.Message);
            }
            #endregion
        }
        #endregion
        #region Transfer Struct Data.
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
#pragma warning disable IDE0017 // Simplify object initialization
            #region Transfer Struct Data
            // Must run before MainEntry. Every platform branch, and every path built from
            // Path_Root, reads this struct.
            DataCenter.PlatformInfo = PlatformInfo;
            #endregion
#pragma warning restore IDE0017 // Simplify object initialization
        }
        #endregion

        /// <summary>
        /// Transfer_Command.
        /// </summary>
        /// <param name="SourceData"></param>
        /// <returns></returns>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Null or empty input skips every check and gets the single zero-byte reply at the
            // end.
            if (SourceData != null && SourceData.Length != 0)
            {
                #region CMD sent from other components  
                // Binary command whose first 8 bytes match CMD_SendUWP_Version; the rest is read
                // as a UTF-8 version string. A parse error goes to the console, and processing
                // then continues into the string commands below.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                    try
                    {
                        // If SourceData is exactly 8 bytes long, the payload is empty and
                        // Version.Parse throws into the catch.
                        byte[] newData = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, newData, 0, newData.Length);
                        Version uwp_Ver = Version.Parse(Encoding.UTF8.GetString(newData));
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message.ToString());
                    }
                }
                #endregion
                #region CMD handled by component self
                string backToStr = Encoding.UTF8.GetString(SourceData);
                string[] Value = null;
                // Semicolon form "BurnRecoveryRwRegistry;name;value;mode". For example,
                // "BurnRecoveryRwRegistry;ISOPath;D:\Img;W" writes "D:\Img\" under
                // HKLM\SOFTWARE\WOW6432Node\BurnRecovery. Any part count other than four replies
                // "False"; four parts with another head fall through to the switch.
                if (backToStr.Contains(";"))
                {
                    string result = "";
                    Value = backToStr.Split(';');
                    if (Value.Length == 4)
                    {
                        string head = Value[0];
                        if (head == "BurnRecoveryRwRegistry")
                        {
                            result = RWRegistry(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\BurnRecovery", Value[1], Value[2], Value[3]);
                            return System.Text.Encoding.UTF8.GetBytes(result);
                        }
                    }
                    else
                    {
                        return System.Text.Encoding.UTF8.GetBytes("False");
                    }
                }
                // Plain command names. Any text that matches none of them ends at the zero-byte
                // reply.
                switch (Encoding.UTF8.GetString(SourceData))
                {
                    case "GetTimeTicks":
                        #region GetTimeTicks
                        // Reads the counter of the BurnRecovery instance that MainEntry created
                        // and returns it as decimal text.
                        string curCount = DataCenter._burnRecovery.CurCounts.ToString();
                        return System.Text.Encoding.UTF8.GetBytes(curCount);
                    #endregion
                    case "UpdateAll":
                        #region UpdateAll
                        string preUpdate = DataCenter._burnRecovery._perfMonData;
                        Console.WriteLine("Assign monitor data to return value");
                        return System.Text.Encoding.UTF8.GetBytes(preUpdate);
                    #endregion
                    case "RunPELRAVELRecovery":
                        #region RunPELRAVELRecovery
                        if (ExecutePELRAVELRecovery() == true)
                        {
                            return System.Text.Encoding.UTF8.GetBytes("True");
                        }
                        else
                        {
                            return System.Text.Encoding.UTF8.GetBytes("False");
                        }
                    #endregion
                    case "RunPELRAVELRecoveryInitial":
                        #region RunPELRAVELRecoveryInitial
                        // Removes the scripts that ExecutePELRAVELRecovery writes. It always
                        // replies "True", because DeleteAllRecoveryFiles only logs its failures.
                        DeleteAllRecoveryFiles();
                        return System.Text.Encoding.UTF8.GetBytes("True");
                    #endregion
                    case "RunBurnRecovery":
                        #region RunBurnRecovery
                        // "True" means only that the process was started; ExecuteBurnRecovery does
                        // not wait for the result.
                        if (ExecuteBurnRecovery() != false)
                        {
                            return System.Text.Encoding.UTF8.GetBytes("True");
                        }
                        else
                        {
                            return System.Text.Encoding.UTF8.GetBytes("False");
                        }
                    #endregion
                    case "F3RecoveryFAQLink":
                        #region F3RecoveryFAQLink
                        try
                        {
                            // Opens a help page through the microsoft-edge: protocol handler. If
                            // that launch throws, the reply is "False".
                            Process.Start(@"microsoft-edge:https://www.pelravel.com/faq/notebook-1774");
                            return System.Text.Encoding.UTF8.GetBytes("True");
                        }
                        catch (Exception)
                        {
                            return System.Text.Encoding.UTF8.GetBytes("False");
                        }
                    #endregion
                }
                #endregion
            }
            // One zero byte, the reply for empty input and for commands that no branch handled.
            return new byte[1];
        }
        /// <summary>
        /// Runs ReAgentcCmd.exe once if either OEM log marker, CustomizeRecovery.txt or
        /// BCDRepair.txt, exists. Each marker is looked for both in the System folder and through
        /// %windir%\Sysnative, so that a 32-bit process also sees the native System32 copy.
        /// </summary>
        private void RunReAgentCmd()
        {
            string TargetReAgent = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\RECOVERY\ReAgentcCmd.exe";
            bool check1 = false;
            bool check2 = false;
            if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\oobe\OEM\Log\CustomizeRecovery.txt"))
            {
                check1 = true;
            }
            else if (File.Exists(Environment.GetEnvironmentVariable("windir") + @"\Sysnative\oobe\OEM\Log\CustomizeRecovery.txt"))
            {
                check1 = true;
            }
            if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\oobe\OEM\Log\BCDRepair.txt"))
            {
                check2 = true;
            }
            else if (File.Exists(Environment.GetEnvironmentVariable("windir") + @"\Sysnative\oobe\OEM\Log\BCDRepair.txt"))
            {
                check2 = true;
            }
            // The non-short-circuit | on two bools gives the same result as ||.
            if (check1 | check2)
            {
                LogToFile.WriteLine("oobe\\OEM\\Log\\CustomizeRecovery.txt || BCDRepair.txt exist, run ReAgentcCmd.exe");
                try
                {
                    if (File.Exists(TargetReAgent))
                    {
                        LogToFile.WriteLine("Run ReAgentcCmd.exe...");
                        Process p = new Process();
                        p.StartInfo.FileName = TargetReAgent;
                        p.StartInfo.UseShellExecute = false;
                        p.Start();
                        // Waits at most 120 s. A longer run is only logged and left running.
                        p.WaitForExit(120000);
                        if (!(p.HasExited))
                        {
                            LogToFile.WriteLine("ReAgentcCmd.exe still running after 120s.");
                        }
                        else if (p.HasExited)
                        {
                            LogToFile.WriteLine("ReAgentcCmd.exe finish during 120s.");
                        }
                        p.Close();
                    }
                    else
                    {
                        LogToFile.WriteLine("ReAgentcCmd.exe doesn't exist.");
                    }
                }
                catch (Exception ex)
                {
                    LogToFile.WriteLine(ex.Message);
                }
            }
            else
            {
                LogToFile.WriteLine("oobe\\OEM\\Log\\CustomizeRecovery.txt || BCDRepair.txt doesn't exist, doesn't run ReAgentcCmd.exe");
            }
        }

        /// <summary>
        /// Writes fresh script files and then runs boot-to-pelravel-winpe.cmd. On SPB/MB/MIA it
        /// returns true once the script was launched and waited on; on NB it returns the result
        /// reported by the service. It returns false when writing fails, the script is missing, an
        /// exception occurs, or the platform is of another type.
        /// </summary>
        private bool ExecutePELRAVELRecovery()
        {
            bool IsSuccess = false;            
            string CmdLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE", "boot-to-pelravel-winpe.cmd");            

            // Writing the scripts just before they are used replaces any copies in RE_DRIVE that
            // were changed since the last run.
            if (!CpoyRecoveryFileToRelativeFolder())
            {
                LogToFile.WriteLine("Fail to copy resource files, ExecutePELRAVELRecovery() failed.");
                return false;
            }            
            try
            {
                // Builds the same path as the Path.Combine above; this block adds only the log
                // line.
                CmdLocation = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\boot-to-pelravel-winpe.cmd";
                LogToFile.WriteLine("Cmd location: " + CmdLocation);
            }
            catch(Exception ex)
            {
                LogToFile.WriteLine(ex.Message);
            }
            if (File.Exists(CmdLocation))
            {
                try
                {
                    // The non-NB platforms run boot-to-pelravel-winpe.cmd directly with WOW64 redirection disabled; the NB platform passes it to the desktop service.
                    if ((DataCenter.PlatformInfo.PlatformType == Enum_Platform.SPB) || (DataCenter.PlatformInfo.PlatformType == Enum_Platform.MB) || (DataCenter.PlatformInfo.PlatformType == Enum_Platform.MIA))
                    {
                        // Disable WOW64 (Windows 32-bit on Windows 64-bit)
                        // Redirection from SysWOW64 to System32. Else CMD will fail trying
                        // to open native tools like bcdedit.exe in C:\Windows\Sysnative.
                        wow64Value = IntPtr.Zero;
                        // The return value is not checked. wow64Value keeps the cookie that the
                        // finally block needs to restore redirection.
                        DisableWow64FSRedirection(ref wow64Value);
                        LogToFile.WriteLine("Run DisableWow64FSRedirection");

                        LogToFile.WriteLine("ExecutePELRAVELRecovery(), platform: non NB");
                        System.Diagnostics.Process p = new System.Diagnostics.Process();
                        p.StartInfo.FileName = CmdLocation;
                        p.StartInfo.UseShellExecute = false;
                        // Set current directory is important because RecoveryTool get %windir% with WOW9416 redirection the on 32-bit system
                        // It will chage to Sysword, if set correct working directory
                        p.StartInfo.WorkingDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.System);
                        LogToFile.WriteLine("Process WorkingDirectory: " + p.StartInfo.WorkingDirectory);
                        p.Start();
                        // After this wait IsSuccess becomes true, whatever the exit code and even
                        // if the script is still running after 120 s.
                        p.WaitForExit(120000);
                        if (!(p.HasExited))
                        {
                            LogToFile.WriteLine("boot-to-pelravel-winpe.cmd still running after 120s.");
                        }
                        else if (p.HasExited)
                        {
                            LogToFile.WriteLine("boot-to-pelravel-winpe.cmd finish during 120s.");
                        }
                        p.Close();
                        LogToFile.WriteLine("Call process to run boot-to-pelravel-winpe.cmd, process close");
                        IsSuccess = true;
                    }
                    else if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.NB)
                    {
                        LogToFile.WriteLine("ExecutePELRAVELRecovery(), platform: NB");
                        // NB platform fool proof
                        int pid = -1;
                        bool result = false;
                        ProcessStartInfo info = new ProcessStartInfo();
                        info.FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE", "boot-to-pelravel-winpe.cmd");
                        info.Arguments = "";
                        info.CreateNoWindow = true;
                        LogToFile.WriteLine("Process WorkingDirectory: " + info.WorkingDirectory);
                        // Hands the launch to a service over a named pipe; pid and result come
                        // back by reference, and result becomes the return value. WorkingDirectory
                        // is never set on info, so the log line above records an empty string.
                        NativeNamedPipeClient.RunExecutableByService(info, ref pid, ref result);
                        IsSuccess = result;
                        LogToFile.WriteLine("Call process to run boot-to-pelravel-winpe.cmd, result: " + IsSuccess.ToString());
                    }
                }
                catch (Exception ex)
                {
                    LogToFile.WriteLine(ex.Message);
                    IsSuccess = false;
                }
                finally
                {
                    // Restores redirection only on the platforms where it was disabled, since NB
                    // never touched it. Because it sits in finally, it also runs after an
                    // exception.
                    if ((DataCenter.PlatformInfo.PlatformType == Enum_Platform.SPB) || (DataCenter.PlatformInfo.PlatformType == Enum_Platform.MB) || (DataCenter.PlatformInfo.PlatformType == Enum_Platform.MIA))
                    {
                        // Restore WOW64 redirection
                        Wow64RevertWow64FsRedirection(wow64Value);
                        LogToFile.WriteLine("Run Wow64RevertWow64FsRedirection");
                    }
                }
            }
            return IsSuccess;
        }

        // This function prepares the resource files, and it is only realized in the function.
        // Prepared resource files cammot be put in global or static area, due to prevening the unexpected resource file change.
        private bool CpoyRecoveryFileToRelativeFolder()
        {
            bool IsSuccess = false;
            // Write boot-to-pelravel-winpe.cmd and ReadGUID.vbs to %windir%\RE_DRIVE, which users cannot write to (unlike the root of the system drive), delete-boot-entry.cmd beside the recovery image
            try
            {                    
                // WriteAllText replaces existing content. If any of the three writes fails, e.g.
                // because RE_DRIVE or RECOVERYCD_ISO is missing, the method returns false, and
                // files written before the failure stay in place.
                File.WriteAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE", "boot-to-pelravel-winpe.cmd"), Properties.Resources.boot_to_pelravel_winpe);
                File.WriteAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE", "ReadGUID.vbs"), Properties.Resources.ReadGUID);
                File.WriteAllText(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\RECOVERYCD_ISO\delete-boot-entry.cmd", Properties.Resources.delete_boot_entry);
                LogToFile.WriteLine("CpoyRecoveryFileToRelativeFolder done, fun() return true");
                IsSuccess = true;
            }
            catch (Exception ex)
            {
                LogToFile.WriteLine("Failed to CpoyRecoveryFileToRelativeFolder, fun() return false: " + ex.Message);
                IsSuccess = false;
            }                    
            return IsSuccess;
        }

        // Remove all recovery files in the BurnRecovery call
        private void DeleteAllRecoveryFiles()
        {
            // Deletes exactly the three files that CpoyRecoveryFileToRelativeFolder writes. An
            // exception stops the remaining deletes and is only logged.
            string FileFullPath = "";
            try
            {
                // Step 1: Check if boot-to-pelravel-winpe.cmd and ReadGUID.vbs exist
                {

                    FileFullPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE", "boot-to-pelravel-winpe.cmd");
                    if (File.Exists(FileFullPath))
                    {
                        LogToFile.WriteLine("boot-to-pelravel-winpe.cmd exist, delete it.");
                        File.Delete(FileFullPath);
                    }

                    FileFullPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE", "ReadGUID.vbs");
                    if (File.Exists(FileFullPath))
                    {
                        LogToFile.WriteLine("ReadGUID.vbs exist, delete it.");
                        File.Delete(FileFullPath);
                    }
                }
                // Step 2: Check if delete-boot-entry.cmd exist
                {
                    FileFullPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\RECOVERYCD_ISO\delete-boot-entry.cmd";
                    if (File.Exists(FileFullPath))
                    {
                        LogToFile.WriteLine("RECOVERYCD_ISO\\delete-boot-entry.cmd exist, delete it.");
                        File.Delete(FileFullPath);
                    }
                }
            }
            catch (Exception ex)
            {
                LogToFile.WriteLine(ex.Message);
            }
        }

        private void Watch_Pro_UI_Created()
        {
            try
            {

                // Any earlier watcher is disposed first, so repeated calls keep a single live
                // watcher.
                if (_FileSystemWatcher != null)
                {
                    _FileSystemWatcher.Dispose();
                    _FileSystemWatcher = null;
                    LogToFile.WriteLine("Watch UI release.");
                }
            }
            catch (Exception ex)
            {
                LogToFile.WriteLine("Watch_Pro_UI_Created exception: " + ex.Message);
            }
            try
            {
                if (_FileSystemWatcher == null)
                {
                    // FileSystemWatcher throws for a folder that does not exist, and the catch
                    // below logs it. Only direct children of userNamePackagePath are watched.
                    _FileSystemWatcher = new FileSystemWatcher(userNamePackagePath);
                    LogToFile.WriteLine("Add file system watcher to " + userNamePackagePath + " folder.");
                    // The Created handler is attached on a task that is waited on, so it is in
                    // place before EnableRaisingEvents turns the watcher on.
                    Task.Factory.StartNew(() => _FileSystemWatcher.Created += new FileSystemEventHandler(Watcher_Created)).Wait();
                    _FileSystemWatcher.EnableRaisingEvents = true;
                    _FileSystemWatcher.IncludeSubdirectories = false;
                }
            }
            catch (Exception ex)
            {
                LogToFile.WriteLine("Watch UI exception error: " + ex.Message + ".");
            }
        }

        private void Watcher_Created(object sender, FileSystemEventArgs e)
        {
            // Since when infinity watching, occur "Access Denied". for avoid, comfire result again.
            Task.Factory.StartNew(() =>
            {
                // Substring test on the full path, so any created entry whose path contains
                // packageName triggers the call, not only the folder itself.
                if (e.FullPath.Contains(packageName))
                {
                    LogToFile.WriteLine("Watcher_Created contains 9426 package folder");
                    // Call PELRAVEL Center MCP pelravel-mc:startup_restore_enable
                    EX_Task.ExecuteTask(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\PELRAVEL.NotifyServer.exe", "ShowUI pelravel-mc:startup_restore_enable", false);
                    LogToFile.WriteLine("Call PELRAVEL Center pelravel-mc:startup_restore_enable and remove watcher.");
                    // To prevent to do recursive problem of watch folder, remove watcher.
                    _FileSystemWatcher.Created -= new FileSystemEventHandler(Watcher_Created);
                    // Delete the registry due to this point that we need is just let the Startup button of PELRAVEL Recovery be enable or not
                    RWRegistry(" SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\PELRAVEL Recovery", "UserNamePkgPath", "", "Delete");
                    LogToFile.WriteLine("Delete the UserNamePkgPath of registry.");
                }
            }).Wait();
        }

        /// <summary>
        /// Mode "W" writes a string value, "R" reads one, and any other mode deletes. Write and
        /// delete reply "True" or "False"; read replies with the value, or "False" on an exception.
        /// </summary>
        private string RWRegistry(string sRegistryPath, string sRegistryName, string sRegistryValue, string RWriteDelete)
        {
            if (RWriteDelete == "W")
            {
                try
                {
                    if (sRegistryName.Contains("ISOPath"))
                    {
                        // Names containing "ISOPath" get a trailing backslash, so the value
                        // "D:\Img" is stored as "D:\Img\".
                        Registry.SetValue(sRegistryPath, sRegistryName, sRegistryValue + "\\", RegistryValueKind.String);
                    }
                    else
                    {
                        Registry.SetValue(sRegistryPath, sRegistryName, sRegistryValue, RegistryValueKind.String);
                    }
                    return "True";
                }
                catch
                {
                    return "False";
                }
            }
            else if (RWriteDelete == "R")
            {
                string retStr = "";
                try
                {
                    // A missing value comes back as the text "Failed". A missing key makes
                    // GetValue return null, so ToString throws and the reply is "False".
                    retStr = Registry.GetValue(sRegistryPath, sRegistryName, "Failed").ToString();
                    if (retStr.Contains("\0"))
                    {
                        // Cuts the text at the first NUL character, so "abc\0def" becomes "abc".
                        retStr = retStr.Substring(0, retStr.IndexOf("\0"));
                    }
                    return retStr;
                }
                catch
                {
                    return "False";
                }
            }
            else // Delete
            {
                string Path = "SOFTWARE\\WOW6432Node\\BurnRecovery";  

                // A missing BurnRecovery key counts as success. Otherwise the whole subtree is
                // removed through its parent key, and a failure to delete replies "False".
                using (RegistryKey regParent = Registry.LocalMachine.OpenSubKey(Path, true))
                {
                    // 狀況一 - 判斷 Component 是否存在，不存在就不理他
                    if (regParent == null) { return "True"; }
                    regParent.Close();
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\", true))
                    {
                        // 狀況 Debug - 嘗試偵測 ，判斷路徑是否存在
                        if (key.OpenSubKey("BurnRecovery") != null)
                        {
                            try
                            {
                                // 狀況二 - 刪除具有相同名稱的子機碼
                                key.DeleteSubKeyTree("BurnRecovery");
                                return "True";
                            }
                            catch
                            {
                                return "False";
                            }
                        }
                    }
                }
                // Reached only when the parent key no longer lists BurnRecovery by the time of the
                // second check.
                return "False";
            }
        }

        /// <summary>
        /// Launches BurnRecovery.exe from RE_DRIVE\RECOVERY, where Process_Timer staged it, without
        /// waiting, since WaitForExit(0) returns at once. True means the process started; a missing
        /// file or a failed start gives false.
        /// </summary>
        public bool ExecuteBurnRecovery()
        {
            string burnRecoveryExePath_rdrive = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERY\\BurnRecovery.exe";
            if (!File.Exists(burnRecoveryExePath_rdrive))
            {
                burnRecoveryExePath_rdrive = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\RE_DRIVE\\RECOVERY\\BurnRecovery.exe";
            }
            bool temp = false;
            if (File.Exists(burnRecoveryExePath_rdrive))
            {
                try
                {
                    Process t_run = new Process();
                    t_run.StartInfo.FileName = burnRecoveryExePath_rdrive;
                    t_run.StartInfo.UseShellExecute = false;
                    t_run.Start();
                    t_run.WaitForExit(0);
                    temp = true;
                }
                catch
                {
                    return temp;
                }
            }
            return temp;
        }

        #region Transfer_ToAPI
        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            // Stores the host's callback in DataCenter, so other parts of the component can send
            // feedback through it.
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }
        #endregion
#pragma warning restore IDE0028 // Simplify collection initialization
#pragma warning restore IDE0028 // Simplify collection initialization
        #region USB_Event_Arrived
        /// <summary>
        /// Left empty: this component takes no action on USB events.
        /// </summary>
        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {

        }
        #endregion
        #region Power_Event_Arrived
        /// <summary>
        /// Left empty: power events do not affect this component.
        /// </summary>
        public void Power_Event_Arrived(PowerEventType EventType)
        {

        }
        #endregion
        #region ProcessChange
        /// <summary>
        /// Left empty: process changes are not tracked here.
        /// </summary>
        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {

        }
        #endregion
        #region SESSIONCHANGE
        /// <summary>
        /// Left empty: session changes are not tracked here.
        /// </summary>
        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
        }
        #endregion
        #region DisplaySettingsChanged
        /// <summary>
        /// Left empty: display changes are not tracked here.
        /// </summary>
        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {

        }
        #endregion
        #endregion
    }
}
