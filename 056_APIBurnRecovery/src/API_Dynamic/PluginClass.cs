/*
 * Implements the IPlugin_SDK plugin for a host that supplies platform info and IDs and then calls
 * MainEntry. MainEntry starts BurnRecovery processing, copies the BurnRecovery tool into
 * %windir%\RE_DRIVE\RECOVERY on desktop-class platforms, and reports whether the RECOVERYCD_ISO
 * folder exists. When that folder exists, old boot scripts are deleted and a worker thread runs
 * the upgrade helpers one after another. After that, the host drives the plugin through
 * Transfer_Command, whose UTF-8 byte commands read or write the BurnRecovery registry key, return
 * counters or monitor data, or launch recovery tools. Release kills the helper processes and stops
 * the worker thread. Most shared state lives in the static DataCenter, so Transfer_StructData must
 * run before MainEntry, and MainEntry must run before any command that reads
 * DataCenter._burnRecovery.
 */
using System;
using System.Threading;
using CS_CommonAPI;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Text;
using NamedPipeClientLib;
using System.Runtime.CompilerServices;

namespace API_Dynamic
{
    /// <summary>
    /// Many failure paths below are caught and logged rather than thrown, so the host usually sees
    /// a return value such as 0, "False" or a one-byte array instead of an exception.
    /// </summary>
    public class PluginClass : CS_CommonAPI.IPlugin_SDK
    {
        /// <summary>
        /// Shared log writer that every step here reports to; it is the main record of why a tool
        /// did or did not run.
        /// </summary>
        private readonly LogWriter LogToFile = LogWriter.GlobalInstance;
        /// <summary>
        /// Set and started by MainEntry only when RECOVERYCD_ISO exists; Release checks it and
        /// aborts the thread if it is still alive.
        /// </summary>
        private Thread Thread_Timer;

        /* Plugin SDK part start */
        #region Component information setting

        #region ComponentID
        /* The start address of Component ID */
        /* This address is set by PELRAVEL Plugin in SDK runtime, Plugin Programmer should orzume the variate as ReadOnly */
        public void ComponentID(int ID)
        {
            // Kept in DataCenter, so other code reading the component ID sees the value the host
            // assigned.
            DataCenter.ComponentID = ID;
        }
        /* The end address of Component ID */
        #endregion

        #region ComponentName
        /* The start of Component information setting */
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }
        #endregion

        #region DisplayName
        public string[] DisplayName()
        {
            return DataCenter.DisplayName;
        }
        #endregion

        #endregion

        #region MainEntry

        /// <summary>
        /// The return value tells the host whether the recovery feature is supported. Desktop, MB
        /// and the third desktop-class type return 1 when %windir%\RE_DRIVE\RECOVERYCD_ISO exists,
        /// and NB returns 4005 in that case. A missing folder, or any other platform, returns 0.
        /// For example, an NB machine with the folder gets 4005 and a worker thread, while a
        /// desktop without it gets 0 and no thread.
        /// </summary>
        public int MainEntry()
        {

            LogToFile.WriteLine("=====================================================================");
            LogToFile.WriteLine("Enter MainEntry of BurnRecovery.");

            // Created before any platform check, so GetTimeTicks and UpdateAll in Transfer_Command
            // have an instance to read whatever this method returns.
            DataCenter._burnRecovery = new BurnRecovery();
            DataCenter._burnRecovery.Process_Main();

            string isoPath_F3 = "";
            int bBFSExist;

            /*
                Desktop, Gaming Case: 
                1. RECOVERYCD_ISO exists => support PELRAVEL Recovery, return non-Zero.
                2. RECOVERYCD_ISO doesn't exist => doesn't support PELRAVEL Recovery, return Zero, hidden PELRAVEL Recovery.
            */
            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.DESKTOP || DataCenter.PlatformInfo.PlatformType == Enum_Platform.MB ||
                DataCenter.PlatformInfo.PlatformType == Enum_Platform.MOTHERBOARD_INTEL_CORP_SC)
            {
                LogToFile.WriteLine("PlatformInfo: SPB || MB || MIA");

                //2022/11/24, copy Burn Recovery tool to RE_DRIVE\RECOVERY.
                string newFolder = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\RECOVERY";
                try
                {
                    if (!Directory.Exists(newFolder))
                    {
                        Directory.CreateDirectory(newFolder);
                    }

                    if (File.Exists(DataCenter.PlatformInfo.Path_Root + @"Burn Recovery\BurnRecovery.exe") && File.Exists(newFolder + @"\BurnRecovery.exe"))
                    {
                        FileVersionInfo srcFileVersion = FileVersionInfo.GetVersionInfo(DataCenter.PlatformInfo.Path_Root + @"Burn Recovery\BurnRecovery.exe");
                        FileVersionInfo dstFileVersion = FileVersionInfo.GetVersionInfo(newFolder + @"\BurnRecovery.exe");

                        // new Version throws on a null or non-numeric FileVersion; the catch below
                        // then logs the message and no copy is made.
                        Version ver1 = new Version(srcFileVersion.FileVersion);
                        Version ver2 = new Version(dstFileVersion.FileVersion);

                        if (ver1 > ver2)
                        {
                            File.Copy(DataCenter.PlatformInfo.Path_Root + @"Burn Recovery\BurnRecovery.exe", newFolder + @"\BurnRecovery.exe", true);
                        }
                    }
                    else
                    {
                        File.Copy(DataCenter.PlatformInfo.Path_Root + @"Burn Recovery\BurnRecovery.exe", newFolder + @"\BurnRecovery.exe", true);
                    }
                }
                catch (Exception e)
                {
                    LogToFile.WriteLine(e.Message);
                }

                isoPath_F3 = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\RECOVERYCD_ISO";
                string encoderExistPath = Environment.GetFolderPath(System.Environment.SpecialFolder.Windows) + @"\RE_DRIVE\RECOVERYCD_ISO\pelravelRecovery.exe";

                // Only whether the folder exists decides support; any exception while probing it
                // is treated as the folder being absent.
                try
                {
                    if (System.IO.Directory.Exists(isoPath_F3))
                        bBFSExist = 1;
                    else
                        bBFSExist = 0;
                }
                catch
                {
                    bBFSExist = 0;
                }

                if (bBFSExist != 0)
                {
                    LogToFile.WriteLine("Check RECOVERYCD_ISO exists, return non-Zero, support PELRAVEL Recovery.");

                    //2022/10/02 fix hardly BIOS stuck in power cord re-plug, windows update crash, unnecessary files pre-removing.
                    DeleteAllRecoveryFiles();

                    // Old boot scripts are deleted first, so a later recovery command must write
                    // them fresh from resources. The worker thread then runs the upgrade tools
                    // without delaying this method's return.
                    this.Thread_Timer = new Thread(this.Process_Timer);
                    this.Thread_Timer.Start();
                }
                else
                {
                    LogToFile.WriteLine("RECOVERYCD_ISO doesn't exist, return Zero, doesn't support PELRAVEL Recovery, hidden PELRAVEL Recovery.");
                }
                return bBFSExist;

            }
            /*
                NB:
                1. RECOVERYCD_ISO exists => support PELRAVEL Recovery, return non-Zero, 
                2. RECOVERYCD_ISO doesn't exist => doesn't support PELRAVEL Recovery, return Zero, hidden PELRAVEL Recovery.
            */
            else if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.NB)
            {
                // Unlike the desktop branch, no tool copy into RE_DRIVE\RECOVERY is made here.
                LogToFile.WriteLine("PlatformInfo: NB");
                isoPath_F3 = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\RECOVERYCD_ISO";
                string encoderExistPath = Environment.GetFolderPath(System.Environment.SpecialFolder.Windows) + @"\RE_DRIVE\RECOVERYCD_ISO\pelravelRecovery.exe";
                // An exception while probing returns 0 at once, skipping both the script cleanup
                // and the worker thread.
                try
                {
                    if (System.IO.Directory.Exists(isoPath_F3))
                        bBFSExist = 4005;
                    else
                        bBFSExist = 0;
                }
                catch
                {
                    return 0;
                }

                if (bBFSExist != 0)
                {
                    LogToFile.WriteLine("RECOVERYCD_ISO exists, return non-Zero, support PELRAVEL Recovery.");

                    //2022/10/02 fix hardly BIOS stuck in power cord re-plug, windows update crash, unnecessary files pre-removing.
                    DeleteAllRecoveryFiles();

                    this.Thread_Timer = new Thread(this.Process_Timer);
                    this.Thread_Timer.Start();
                }
                else
                {
                    LogToFile.WriteLine("RECOVERYCD_ISO doesn't exist, return Zero, doesn't support PELRAVEL Recovery, hidden PELRAVEL Recovery.");
                }
                return bBFSExist;
            }
            // Platforms that are neither desktop-class nor NB never start the worker thread and
            // report 0.
            return 0;
        }

        #endregion

        #region Process_Timer
        /// <summary>
        /// Runs on Thread_Timer and does its steps strictly in order. First the ReAgentcCmd check,
        /// then F3_Upgrade only on builds of 22000 or higher, then WinRE2_Upgrade only when the
        /// recovery executable under RECOVERYCD_ISO is absent. Each tool wait is bounded at 120 s,
        /// 120 s and 150 s, so the thread can stay busy for roughly 390 s before finishing.
        /// </summary>
        private void Process_Timer()
        {
            string recoveryExePath = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\RECOVERYCD_ISO\pelravelRecovery.exe";

            //Avoid disable to access Windows Recovery menu after retry Windows Update. Resolved windows update download wrong OS language ISO.
            //MSIcenter TNZO-1853
            RunReAgentCmd();

            //PELRAVELCenter TNZO-3260, if OS build number >= 22000, run F3_Upgrade.exe
            LogToFile.WriteLine("Try to get OS current build number from registry: HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\CurrentBuildNumber");
            // Registry.GetValue returns null when the key or value is missing, which skips the
            // build check. For example, "22621" parses to 22621, which is at least 22000, so
            // F3_Upgrade runs; "19045" skips it.
            if (Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentBuildNumber", null) != null)
            {
                string buildNum = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentBuildNumber", null).ToString();
                LogToFile.WriteLine("OS current build number: " + buildNum);

                if (int.Parse(buildNum) >= 22000)
                {
                    LogToFile.WriteLine("Current build number >= 22000, OS is Win11, call RunFThreeRecovery().");
                    RunFThreeRecovery();
                }
            }

            //20211104: WinRE2_Upgrade.exe runs while the recovery image doesn't exist.
            if (!File.Exists(recoveryExePath))
            {
                RunWinRE2();
            }
        }

        /// <summary>
        /// WinRE2_Upgrade.txt under RE_DRIVE\RECOVERY acts as a done-marker: while it exists, the
        /// tool is not started. This code only checks the marker and never writes it. The
        /// executable is looked up under the 32-bit Program Files folder.
        /// </summary>
        private void RunWinRE2()
        {
            //WinRE2_Upgrade.exe replace the WinRE images to WinRE 2.0
            string winRE2txtPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\RECOVERY\WinRE2_Upgrade.txt";
            string winRE2ExePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Burn Recovery\WinRE2_Upgrade.exe";

            try
            {
                //WinRE2_Upgrade.exe, if WinRE2_Upgrade.txt exist,  doesn't run WinRE2_Upgrade.exe, else run WinRE2_Upgrade.exe.
                if (!File.Exists(winRE2txtPath))
                {
                    LogToFile.WriteLine("WinRE2_Upgrade.txt doesn't exist, run WinRE2_Upgrade.exe.");

                    //check WinRE2_Upgrade.exe exist.
                    if (File.Exists(winRE2ExePath))
                    {
                        LogToFile.WriteLine("Run WinRE2_Upgrade.exe...");
                        Process p_winRE2 = new Process();
                        p_winRE2.StartInfo.FileName = winRE2ExePath;
                        p_winRE2.StartInfo.UseShellExecute = false;
                        p_winRE2.Start();
                        // Waits at most 150 s. A tool still running after that is only logged, and
                        // Close releases the handle without ending the process.
                        p_winRE2.WaitForExit(150 * 1000);
                        if (!p_winRE2.HasExited)
                        {
                            LogToFile.WriteLine("WinRE2_Upgrade.exe still running after 150s.");
                        }
                        else if (p_winRE2.HasExited)
                        {
                            LogToFile.WriteLine("WinRE2_Upgrade.exe finish during 150s.");
                        }
                        p_winRE2.Close();
                    }
                    else
                    {
                        LogToFile.WriteLine("WinRE2_Upgrade.exe doesn't exist.");
                    }
                }
                else // if WinRE2_Upgrade.txt exist,  doesn't run WinRE2_Upgrade.exe.
                {
                    LogToFile.WriteLine("WinRE2_Upgrade.txt already exist, doesn't run WinRE2_Upgrade.exe.");
                }
            }

            catch (Exception e)
            {
                LogToFile.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Same marker pattern as RunWinRE2, using F3_Upgrade.txt and a 120 s limit. Here the
        /// marker check sits outside the try, so only the launch is guarded.
        /// </summary>
        private void RunFThreeRecovery()
        {
            string F3txtPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\RECOVERY\F3_Upgrade.txt";
            string F3ExePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Burn Recovery\F3_Upgrade.exe";

            if (!File.Exists(F3txtPath))
            {
                LogToFile.WriteLine("F3_Upgrade.txt doesn't exist, run F3_Upgrade.exe.");
                try
                {
                    if (File.Exists(F3ExePath))
                    {
                        LogToFile.WriteLine("Run F3_Upgrade.exe...");
                        Process p_F3Rec = new Process();
                        p_F3Rec.StartInfo.FileName = F3ExePath;
                        p_F3Rec.StartInfo.UseShellExecute = false;
                        p_F3Rec.Start();
                        p_F3Rec.WaitForExit(120 * 1000);

                        if (!p_F3Rec.HasExited)
                        {
                            LogToFile.WriteLine("F3_Upgrade.exe still running after 120s.");
                        }
                        else if (p_F3Rec.HasExited)
                        {
                            LogToFile.WriteLine("F3_Upgrade.exe finish during 120s.");
                        }
                        p_F3Rec.Close();
                    }
                    else
                    {
                        LogToFile.WriteLine("F3_Upgrade.exe doesn't exist.");
                    }
                }
                catch (Exception e)
                {
                    LogToFile.WriteLine(e.Message);
                }
            }
            else
            {
                LogToFile.WriteLine("F3_Upgrade.txt already exist, doesn't run F3_Upgrade.exe.");
            }
        }
        #endregion

        #region Release

        /// <summary>
        /// Each kill has its own try, so a failing lookup or kill does not stop the others. Only
        /// the first process found for each name is killed; any further instance with the same name
        /// keeps running.
        /// </summary>
        public void Release()
        {
            LogToFile.WriteLine("Enter Release(), uninstall the PELRAVEL Recovery.");

            try
            {
                //20210701
                Process[] processList_WinRE2 = Process.GetProcessesByName("WinRE2_Upgrade");

                //20211014, fix error: object reference not set to an instance of an object.
                if (processList_WinRE2.Length > 0)
                {
                    processList_WinRE2[0].Kill();
                }
            }
            catch
            {
            }

            try
            {
                //PELRAVELCenter TNZO-3260, if F3_Upgrade did not finish, kill
                Process[] processList_F3Rec = Process.GetProcessesByName("F3_Upgrade");

                //20211014, fix error: object reference not set to an instance of an object.
                if (processList_F3Rec.Length > 0)
                {
                    processList_F3Rec[0].Kill();
                }
            }
            catch
            {
            }

            try
            {
                //20211014
                Process[] processList_Rec1 = Process.GetProcessesByName("Recovery1");

                //20211014, fix error: object reference not set to an instance of an object.
                if (processList_Rec1.Length > 0)
                {
                    processList_Rec1[0].Kill();
                }
            }
            catch
            {
            }

            // Thread_Timer is set only when MainEntry found RECOVERYCD_ISO. If it was never set,
            // the exception from reading it is caught and its message logged.
            try
            {
                //2021/04/27 end timer thread.
                if (this.Thread_Timer.IsAlive)
                {
                    this.Thread_Timer.Abort();
                    LogToFile.WriteLine("End the timer thread.");
                }
            }
            catch (Exception e)
            {
                LogToFile.WriteLine(e.Message);
            }
            return;
        }

        #endregion

        #region Transfer API
        /// <summary>
        /// Must run before MainEntry, because MainEntry and the boot-script launcher pick their
        /// branches from the PlatformType stored here.
        /// </summary>
        public void Transfer_StructData(CS_CommonAPI.Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
        }

        /// <summary>
        /// Commands arrive as UTF-8 bytes and answers go back the same way. Null or empty input,
        /// and any text that matches no rule below, yields a one-byte array holding 0. Checks run
        /// in order: the 8-byte version prefix, then the semicolon registry command, then the
        /// exact-match menu commands.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null && SourceData.Length != 0)
            {
                //20211227 send UWP's version, 5;3;1;8;7;0;0;6(major, minor, revision, build1, build2)
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                    // The bytes after the 8-byte prefix are parsed as a version string. A parse
                    // failure goes to the console, not the log, and processing continues to the
                    // checks below.
                    try
                    {
                        byte[] UWP_version_bytes = new byte[SourceData.Length - 8];
                        Array.Copy(SourceData, 8, UWP_version_bytes, 0, UWP_version_bytes.Length);

                        Version UWP_version = Version.Parse(Encoding.UTF8.GetString(UWP_version_bytes));
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message.ToString());
                    }
                }

                //20220419 registry operation
                string recvStr = Encoding.UTF8.GetString(SourceData);
                if (recvStr.Contains(";"))
                {
                    string retStr = "";

                    string[] cmdParam = recvStr.Split(';');
                    // A command containing a semicolon must split into exactly four parts:
                    // tag;name;value;mode. For example, "BurnRecoveryRwRegistry;ISOPath;D:\Img;W"
                    // writes "D:\Img\" and returns "True", while "a;b" returns "False". Four parts
                    // with a different tag fall through to the switch, which matches nothing and
                    // returns the one-byte array.
                    if (cmdParam.Length == 4)
                    {
                        string CMDTag = cmdParam[0];
                        if (CMDTag == "BurnRecoveryRwRegistry")
                        {
                            // The key path is fixed here; only the value name, value and mode come
                            // from the command.
                            retStr = RWRegistry("HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\BurnRecovery", cmdParam[1], cmdParam[2], cmdParam[3]);
                            return Encoding.UTF8.GetBytes(retStr);
                        }
                    }
                    else
                    {
                        return Encoding.UTF8.GetBytes("False");
                    }
                }

                /* From System Menu */
                string rcvStrTemp = Encoding.UTF8.GetString(SourceData);
                switch (rcvStrTemp)
                {
                    // GetTimeTicks and UpdateAll read the instance created in MainEntry, so they
                    // need MainEntry to have run first.
                    case "GetTimeTicks":
                        return Encoding.UTF8.GetBytes(DataCenter._burnRecovery.CurCounts.ToString());
                    case "UpdateAll":
                        {
                            /* Get Performance Data */
                            string performanceData = DataCenter._burnRecovery._perfMonData;

                            /* Debug Message */
                            Console.WriteLine("Assign monitor data to return value");
                            return Encoding.UTF8.GetBytes(performanceData);
                        }
                    case "RunPELRAVELRecovery":
                        {
                            // True only if the boot script was written and launched as described
                            // at the launcher below.
                            if (ExecutePELRAVELRecovery() == true)
                            {
                                return Encoding.UTF8.GetBytes("True");
                            }
                            return Encoding.UTF8.GetBytes("False");
                        }
                    case "RunPELRAVELRecoveryInitial":
                        {
                            // Removes the generated scripts. It always answers True, because
                            // DeleteAllRecoveryFiles logs its own failures instead of reporting
                            // them.
                            DeleteAllRecoveryFiles();
                            return Encoding.UTF8.GetBytes("True");
                        }
                    case "RunBurnRecovery":
                        {
                            if (ExecuteBurnRecovery() == true)
                            {
                                return Encoding.UTF8.GetBytes("True");
                            }
                            return Encoding.UTF8.GetBytes("False");
                        }
                    case "F3RecoveryFAQLink":
                        {
                            try
                            {
                                // Opens a fixed support page through the browser's protocol
                                // handler; if the handler cannot be started, the answer is False.
                                System.Diagnostics.Process.Start("microsoft-edge:https://support.vendor.example/faq/notebook-1774");
                                return Encoding.UTF8.GetBytes("True");
                            }
                            catch (Exception)
                            {
                                return Encoding.UTF8.GetBytes("False");
                            }
                        }
                    default:
                        break;
                }
            }
            return new byte[1];
        }

        //2021/12/03 fix fail to execute ReAgentcCmd.exe
        private void RunReAgentCmd()
        {
            // Runs ReAgentcCmd.exe only when an OOBE log, CustomizeRecovery.txt or BCDRepair.txt,
            // is present. Each log is checked both in the System folder and in %windir%\Sysnative,
            // because a 32-bit process on 64-bit Windows is redirected away from the real System32
            // and reaches it through Sysnative.
            string ReAgentcCmdPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\RECOVERY\ReAgentcCmd.exe";

            //check oobe customized flow Log exist
            bool foundOOBELogCustomizeRec = false;
            bool foundOOBELogBCDRepair = false;

            if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\oobe\OEM\Log\CustomizeRecovery.txt"))
            {
                foundOOBELogCustomizeRec = true;
            }
            else if (File.Exists(Environment.GetEnvironmentVariable("windir") + @"\Sysnative\oobe\OEM\Log\CustomizeRecovery.txt"))
            {
                foundOOBELogCustomizeRec = true;
            }

            if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\oobe\OEM\Log\BCDRepair.txt"))
            {
                foundOOBELogBCDRepair = true;
            }
            else if (File.Exists(Environment.GetEnvironmentVariable("windir") + @"\Sysnative\oobe\OEM\Log\BCDRepair.txt"))
            {
                foundOOBELogBCDRepair = true;
            }

            if (foundOOBELogCustomizeRec || foundOOBELogBCDRepair)
            {
                LogToFile.WriteLine(@"oobe\OEM\Log\CustomizeRecovery.txt || BCDRepair.txt exist, run ReAgentcCmd.exe");
                try
                {
                    if (File.Exists(ReAgentcCmdPath))
                    {
                        LogToFile.WriteLine("Run ReAgentcCmd.exe...");
                        Process p_ReAgentcCmd = new Process();
                        p_ReAgentcCmd.StartInfo.FileName = ReAgentcCmdPath;
                        p_ReAgentcCmd.StartInfo.UseShellExecute = false;
                        p_ReAgentcCmd.Start();
                        // Waits at most 120 s. The log records whether the tool finished in time,
                        // and the exit code is not examined.
                        p_ReAgentcCmd.WaitForExit(120 * 1000);

                        if (!p_ReAgentcCmd.HasExited)
                        {
                            LogToFile.WriteLine("ReAgentcCmd.exe still running after 120s.");
                        }
                        else if (p_ReAgentcCmd.HasExited)
                        {
                            LogToFile.WriteLine("ReAgentcCmd.exe finish during 120s.");
                        }
                        p_ReAgentcCmd.Close();
                    }
                    else
                    {
                        LogToFile.WriteLine("ReAgentcCmd.exe doesn't exist.");
                    }
                }

                catch (Exception e)
                {
                    LogToFile.WriteLine(e.Message);
                }
            }
            else
            {
                LogToFile.WriteLine(@"oobe\OEM\Log\CustomizeRecovery.txt || BCDRepair.txt doesn't exist, doesn't run ReAgentcCmd.exe");
            }
        }

        /// <summary>
        /// The two imports turn WOW64 file-system redirection off and back on for the calling
        /// thread. The revert call needs the value stored by the disable call and must run on the
        /// same thread.
        /// </summary>
        const string Kernel32dll = "Kernel32.Dll";

        [DllImport(Kernel32dll, EntryPoint = "Wow64DisableWow64FsRedirection", PreserveSig = true)]
        static extern bool DisableWow64FSRedirection(ref IntPtr ptr);

        [DllImport("Kernel32.Dll", EntryPoint = "Wow64RevertWow64FsRedirection", PreserveSig = true)]
        static extern bool Wow64RevertWow64FsRedirection(IntPtr ptr);

        /// <summary>
        /// Holds the redirection state between the disable call and the revert call in the launcher
        /// below.
        /// </summary>
        IntPtr wow64Value = IntPtr.Zero;

        /// <summary>
        /// Writes fresh boot scripts from resources, then runs the boot script from
        /// %windir%\RE_DRIVE. Desktop-class platforms run it directly with redirection off and the
        /// System folder as working directory, and report success once it started, whatever its
        /// exit code and even after the 120 s timeout. NB passes it to
        /// NativeNamedPipeClient.RunExecutableByService and takes success from bkRET. Other
        /// platforms return false.
        /// </summary>
        private bool ExecutePELRAVELRecovery()
        {
            bool isExecuted = false;
            string cmdpath_win10 = @"c:\Windows\RE_DRIVE\boot-to-pelravel-winpe.cmd";

            //Copy ReadGUID.vbs, boot-to-pelravel-winpe.cmd to %windir%\RE_DRIVE
            if (CpoyRecoveryFileToRelativeFolder() == false)
            {
                LogToFile.WriteLine("Fail to copy resource files, ExecutePELRAVELRecovery() failed.");
                return false;
            }

            string OSPath = "";
            try
            {
                // Replaces the literal c:\Windows path set above with the real Windows folder; if
                // the lookup throws, the literal path stays.
                OSPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\";
                cmdpath_win10 = OSPath + @"boot-to-pelravel-winpe.cmd";
                LogToFile.WriteLine("Cmd location: " + cmdpath_win10);

            }
            catch (Exception e)
            {
                LogToFile.WriteLine(e.Message);
            }

            if (File.Exists(cmdpath_win10))
            {
                try
                {
                    if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.DESKTOP || DataCenter.PlatformInfo.PlatformType == Enum_Platform.MB ||
                        DataCenter.PlatformInfo.PlatformType == Enum_Platform.MOTHERBOARD_INTEL_CORP_SC)
                    {
                        //2021/10/13: fix call winre win10.wim fail, it's because of 64-bit && WOW64 issue
                        wow64Value = IntPtr.Zero;
                        // Redirection is turned off before the start, so file-system calls made by
                        // this thread while starting the script resolve System32 to the native
                        // folder rather than SysWOW64.
                        DisableWow64FSRedirection(ref wow64Value);
                        LogToFile.WriteLine("Run DisableWow64FSRedirection");

                        LogToFile.WriteLine("ExecutePELRAVELRecovery(), platform: non NB");
                        Process p = new Process();
                        p.StartInfo.FileName = cmdpath_win10;
                        p.StartInfo.UseShellExecute = false;

                        string sysRoot = Environment.GetFolderPath(Environment.SpecialFolder.System);
                        p.StartInfo.WorkingDirectory = sysRoot;

                        LogToFile.WriteLine("Process WorkingDirectory: " + p.StartInfo.WorkingDirectory);
                        p.Start();
                        p.WaitForExit(120 * 1000);

                        LogToFile.WriteLine("Call process to run boot-to-pelravel-winpe.cmd, process close");

                        if (!p.HasExited)
                        {
                            LogToFile.WriteLine("boot-to-pelravel-winpe.cmd still running after 120s.");
                        }
                        else if (p.HasExited)
                        {
                            LogToFile.WriteLine("boot-to-pelravel-winpe.cmd finish during 120s.");
                        }
                        p.Close();

                        isExecuted = true;
                    }
                    else if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.NB)
                    {
                        LogToFile.WriteLine("ExecutePELRAVELRecovery(), platform: NB");
                        int ExitCode = -1;
                        bool bkRET = false;

                        ProcessStartInfo ps = new ProcessStartInfo();
                        ps.FileName = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\boot-to-pelravel-winpe.cmd"; //SWTE/24619/ 移除"\"字串
                        ps.Arguments = "";
                        ps.CreateNoWindow = true;

                        LogToFile.WriteLine("Process WorkingDirectory: " + ps.WorkingDirectory);
                        // ExitCode is not used; success comes only from bkRET, and no timeout is
                        // applied on this side.
                        NativeNamedPipeClient.RunExecutableByService(ps, out ExitCode, out bkRET);
                        isExecuted = bkRET;
                        LogToFile.WriteLine("Call process to run boot-to-pelravel-winpe.cmd, result: " + isExecuted.ToString());
                    }
                }
                catch (Exception e)
                {
                    LogToFile.WriteLine(e.Message);
                    isExecuted = false;
                }
                finally
                {
                    // Repeats the platform test so the revert runs only on the branch that
                    // disabled redirection, including when the launch threw.
                    if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.DESKTOP || DataCenter.PlatformInfo.PlatformType == Enum_Platform.MB ||
                        DataCenter.PlatformInfo.PlatformType == Enum_Platform.MOTHERBOARD_INTEL_CORP_SC)
                    {
                        Wow64RevertWow64FsRedirection(wow64Value);
                        LogToFile.WriteLine("Run Wow64RevertWow64FsRedirection");
                    }
                }
            }

            return isExecuted;
        }

        //Copy ReadGUID.vbs, boot-to-pelravel-winpe.cmd to %windir%\RE_DRIVE
        private bool CpoyRecoveryFileToRelativeFolder()
        {
            // Overwrites both files from embedded resources on every call. If %windir%\RE_DRIVE
            // does not exist, WriteAllText throws and this returns false, so the launcher stops
            // before running anything.
            bool isCoped = false;

            //OS >= win10 -> Copy all win10 images
            //20211003: reagentc /boottore would find a "recovery" word as position of TEMP,
            //Files copy to c:\Windows\Temp\recovery shall have problem due to the reagentc /boottore command,
            //Files copy toC:\ can fix the above issue, but there they inherit rights that let users change them;
            //%windir%\RE_DRIVE has no such word either, and only administrators can write to it

            try
            {
                File.WriteAllText(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\boot-to-pelravel-winpe.cmd", Properties.Resources.boot_to_pelravel_winpe);

                File.WriteAllText(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\ReadGUID.vbs", Properties.Resources.ReadGUID);

                LogToFile.WriteLine("CpoyRecoveryFileToRelativeFolder done, fun() return true");
                isCoped = true;
            }
            catch (Exception e)
            {
                LogToFile.WriteLine("Failed to CpoyRecoveryFileToRelativeFolder, fun() return false: " + e.Message);
                isCoped = false;
            }
            return isCoped;
        }

        private void DeleteAllRecoveryFiles()
        {
            // All three deletions share one try, so an error on an earlier file leaves the later
            // ones in place. Missing files are skipped, so calling this again with nothing to
            // delete does nothing.
            string recoveryPath = "";
            try
            {
                recoveryPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\boot-to-pelravel-winpe.cmd";
                if (File.Exists(recoveryPath))
                {
                    LogToFile.WriteLine("boot-to-pelravel-winpe.cmd exist, delete it.");
                    File.Delete(recoveryPath);
                }

                recoveryPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\ReadGUID.vbs";
                if (File.Exists(recoveryPath))
                {
                    LogToFile.WriteLine("ReadGUID.vbs exist, delete it.");
                    File.Delete(recoveryPath);
                }

                recoveryPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\RECOVERYCD_ISO\delete-boot-entry.cmd";
                if (File.Exists(recoveryPath))
                {
                    LogToFile.WriteLine(@"RECOVERYCD_ISO\delete-boot-entry.cmd exist, delete it.");
                    File.Delete(recoveryPath);
                }
            }
            catch (Exception e)
            {
                LogToFile.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Mode W writes a string value, R reads one, and any other mode deletes the whole
        /// BurnRecovery key under HKLM\SOFTWARE\WOW6432Node. The delete branch uses that fixed key
        /// rather than sRegistryPath.
        /// </summary>
        private string RWRegistry(string sRegistryPath, string sRegistryName, string sRegistryValue, string RWriteDelete)
        {
            //Set registry
            if (RWriteDelete == "W")
            {
                try
                {
                    //fix PELRAVEL Recovery wont connect, it happens because the ERROR code: System.ArgumentException: Registry value names should not be greater than 16,383 characters...
                    if (sRegistryName.Contains("ISOPath"))
                    {
                        // Names containing ISOPath get a trailing backslash, so D:\Img is stored
                        // as D:\Img\. A value that already ends in a backslash gets a second one.
                        Registry.SetValue(sRegistryPath, sRegistryName, sRegistryValue + @"\", Microsoft.Win32.RegistryValueKind.String);
                    }
                    else
                    {
                        Registry.SetValue(sRegistryPath, sRegistryName, sRegistryValue, Microsoft.Win32.RegistryValueKind.String);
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
                string sRet = "";

                //Read registry
                try
                {
                    // Registry.GetValue returns the default "Failed" when the value is missing
                    // under an existing key, but null when the key itself is missing. Calling
                    // ToString on that null lands in the catch and returns "False".
                    sRet = Registry.GetValue(sRegistryPath, sRegistryName, "Failed").ToString();
                    //20211103 fix return invalid characters.
                    if (sRet.Contains("\x00"))
                    {
                        // Cuts the text at the first NUL character, so "abc\0xyz" becomes "abc".
                        sRet = sRet.Substring(0, sRet.IndexOf("\x00"));
                    }

                    return sRet;
                }
                catch
                {
                    return "False";
                }
            }
            else
            {
                //Delete all registry item under sRegistryPath
                string st_Name = @"SOFTWARE\WOW6432Node\BurnRecovery";

                // If the key is absent there is nothing to delete, and that counts as success.
                using (RegistryKey root = Registry.LocalMachine.OpenSubKey(st_Name, true))
                {
                    if (root == null)
                    {
                        return "True";
                    }
                    else
                    {
                        root.Close();

                        using (RegistryKey sysRoot = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\", true))
                        {
                            if (sysRoot.OpenSubKey("BurnRecovery") != null)
                            {
                                try
                                {
                                    // DeleteSubKeyTree removes the key with all its subkeys and
                                    // values; a permission or other failure answers False.
                                    sysRoot.DeleteSubKeyTree("BurnRecovery");
                                    return "True";
                                }
                                catch
                                {
                                    return "False";
                                }
                            }
                        }
                    }
                }
                // Reached when the key existed at the first check but is gone at the second.
                return "False";
            }
        }


        /// <summary>
        /// Launches the copy that MainEntry placed in RE_DRIVE\RECOVERY. WaitForExit(0) does not
        /// block, so this returns true as soon as the process starts, whatever the tool does
        /// afterwards. It returns false when the file is missing or Start throws.
        /// </summary>
        public bool ExecuteBurnRecovery()
        {
            string burnRecoveryExePath = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\RECOVERY\BurnRecovery.exe";
            if (!File.Exists(burnRecoveryExePath))
            {
                burnRecoveryExePath = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\RE_DRIVE\RECOVERY\BurnRecovery.exe";
            }

            bool IsExecuted = false;
            if (File.Exists(burnRecoveryExePath))
            {
                /* Exe Launching */
                try
                {
                    Process process = new Process()
                    {
                        StartInfo =
                        {
                            FileName = burnRecoveryExePath,
                            UseShellExecute = false
                        }
                    };
                    process.Start();
                    process.WaitForExit(0);

                    IsExecuted = true;
                }
                catch
                {
                    return IsExecuted;
                }
            }
            return IsExecuted;
        }

        #endregion

        #region Plugin SDK interface

        /* 返回API与应用程序交互API实例 */
        public void Transfer_ToAPI(CS_CommonAPI.CommandHandler FeedBackHandler)
        {
            // Keeps the host's handler in DataCenter, where other code can reach it.
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }
        /* 返回API与应用程序交互API实例 */

        /* USB device change event */
        public void USB_Event_Arrived(CS_CommonAPI.USBEventType EventType, string DeviceID)
        {
            // Device and power events are only written to the console; they change no state.
            Console.WriteLine("USB_Event_Arrived : " + EventType.ToString() + ", " + DeviceID);
        }

        /* Power event */
        public void Power_Event_Arrived(CS_CommonAPI.PowerEventType EventType)
        {
            Console.WriteLine("Power_Event_Arrived : " + EventType.ToString());
        }

        /* Process event */
        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {

        }

        /* The user's session has changed */
        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
            // The switch has only a default case, so every session change is ignored.
            switch (WTSSESSION)
            {
                default:
                    break;
            }
        }

        /* Display Settings Are Changed */
        public void DisplaySettingsChanged(List<CS_CommonAPI.Struct_MonitorInfo> List_MonitorInfo)
        {
        }

        #endregion
    }

}
