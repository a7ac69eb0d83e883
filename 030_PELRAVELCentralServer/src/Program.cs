/*
 * Runs the central server's startup as a single instance, or, when started with an argument, sends
 * one command to the running instance and exits. Without arguments, Main takes a named mutex,
 * resets status values in the registry, and waits until the Windows image state reads complete and
 * a process named explorer exists. It then starts the event and sync servers, gathers platform,
 * BIOS and device data into the shared DataCenter.PlatformInfo, and syncs base data. Only if that
 * sync succeeds does it classify the hardware, uninstall components marked for removal, load
 * modules, start process watchers and mark the server ready. Progress is published through
 * CurSDKStatus and NewEventStatus, and timed checkpoints from Record_Flow_Ticks are logged as one
 * summary line at the end.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using static PELRAVEL.CentralServer.DataCenter;

namespace PELRAVEL.CentralServer
{
    /// <summary>
    /// Holds only static state; Main drives the whole startup, and the checkpoint list is filled by
    /// Record_Flow_Ticks, which only Main calls, never the background tasks.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// One timing checkpoint: Item is the label passed to Record_Flow_Ticks, Ticks is the local
        /// clock reading in 100-nanosecond units, and Milliseconds is the gap since the previous
        /// checkpoint, which is 0 for the first.
        /// </summary>
        public class Struct_RecordPoint
        {
            public string Item { get; set; }
            public long Ticks { get; set; }
            public int Milliseconds { get; set; }
        }
        /// <summary>
        /// Name of the system-wide mutex that stops a second server instance; any process using the
        /// same string shares the lock.
        /// </summary>
        private static string AppGuid = "{1B10EE62-1367-4453-8D6B-67D0FC57C119}";
        /// <summary>
        /// Kept in a static field so the owned mutex stays referenced for as long as the process
        /// runs.
        /// </summary>
        private static Mutex _Mutex = null;
        /// <summary>
        /// Checkpoints in call order; read once, at the end of a successful start, to build the
        /// summary log line.
        /// </summary>
        private static List<Struct_RecordPoint> List_RecordPoint = new List<Struct_RecordPoint>();

        /// <summary>
        /// Appends a checkpoint stamped with the current local time and stores its gap from the
        /// last checkpoint, so the summary shows the time spent in each stage rather than the time
        /// since start.
        /// </summary>
        private static void Record_Flow_Ticks(string FlowID)
        {
            Struct_RecordPoint Data = new Struct_RecordPoint();
            Data.Item = FlowID;
            Data.Ticks = DateTime.Now.Ticks;
            if (List_RecordPoint.Count > 0)
            {
                // Duration makes the difference positive and the int cast drops the fraction.
                // Example: a gap of 12,345,678 ticks is 1234.5678 ms and is stored as 1234. A
                // clock set backwards still yields a positive gap.
                Data.Milliseconds = (int)new TimeSpan(Data.Ticks).Subtract(new TimeSpan(List_RecordPoint[List_RecordPoint.Count - 1].Ticks)).Duration().TotalMilliseconds;
            }
            else
            {
                // The first checkpoint has nothing to compare against, so it carries 0 and adds
                // nothing to the total.
                Data.Milliseconds = 0;
            }
            List_RecordPoint.Add(Data);
        }

        public static void Main(string[] args)
        {
            // Any argument turns this run into a one-shot command sender that never touches the
            // mutex, so it can run alongside the server instance it talks to.
            if (args.Length > 0)
            {
                // Only the first argument is read, and it is matched case-sensitively; an unknown
                // value sends nothing, and the process still exits with code 0.
                switch (args[0])
                {
                    case "Release":
                        // Each case sends one C_Features command with the same source ID and the
                        // same number 9999; only the command differs.
                        C_Client.SendData(DataCenter.SourceID, 9999, C_Features.CMD_Release);
                        break;
                    case "ToolRelease":
                        C_Client.SendData(DataCenter.SourceID, 9999, C_Features.CMD_ToolRelease);
                        break;
                    case "InnoRelease":
                        C_Client.SendData(DataCenter.SourceID, 9999, C_Features.CMD_InnoRelease);
                        break;
                    case "Uninstall":
                        C_Client.SendData(DataCenter.SourceID, 9999, C_Features.CMD_Uninstall);
                        break;                  
                }
                // Exit ends the process here, so none of the startup below runs in command mode.
                Environment.Exit(0);
                return;
            }
            else
            {
                // Asks for initial ownership of the named mutex. If another process already holds
                // it, ownership is not granted, and the zero-timeout WaitOne below returns false
                // instead of blocking. In the first instance, WaitOne succeeds because a thread
                // may re-acquire a mutex it already owns.
                _Mutex = new Mutex(true, AppGuid);
                if (_Mutex.WaitOne(0, false) == false)
                {
                    // A second instance releases its handle and exits with code 0, leaving the
                    // running server untouched.
                    _Mutex.Close();
                    _Mutex.Dispose();
                    Environment.Exit(0);
                    return;
                }

                //--- Clear All Old Status ---
                C_Registry.DeleteKey("Component\\SDK", "PID");
                // PID and ErrorCode_AMD from a previous run are cleared before anything else. PID
                // is written again with this process's ID a few lines below, so a reader finds
                // either no PID or the current one.
                C_Registry.DeleteKey("Component\\SDK", "ErrorCode_AMD");

                //---- Record first time to start SDK ----
                if (!C_Registry.IsKeyNameExist("Component\\SDK", "FirstTime"))
                {
                    // FirstTime is written only when it is missing, so it keeps the time of the
                    // very first start. It is stored in the current culture's default format, and
                    // the reboot check below reads it back with TryParse.
                    C_Registry.SetKeyValue("Component\\SDK", "FirstTime", DateTime.Now.ToString(), Microsoft.Win32.RegistryValueKind.String);
                }

                // The process ID is stored as a DWORD under the same key that was just cleared.
                C_Registry.SetKeyValue("Component\\SDK", "PID", System.Diagnostics.Process.GetCurrentProcess().Id, Microsoft.Win32.RegistryValueKind.DWord);
            }

            // Checkpoint 000 marks the end of the single-instance check and the registry reset;
            // its gap is 0.
            Record_Flow_Ticks("000");

            // The folders below are built by plain concatenation onto BaseDirectory, so Data,
            // Download and Log sit directly under the executable's folder.
            DataCenter.PlatformInfo.Path_SystemLetter = Path.GetPathRoot(Environment.SystemDirectory);
            DataCenter.PlatformInfo.Path_Root = AppDomain.CurrentDomain.BaseDirectory;
            DataCenter.PlatformInfo.Path_Data = DataCenter.PlatformInfo.Path_Root + "Data\\";
            DataCenter.PlatformInfo.Path_Download = DataCenter.PlatformInfo.Path_Root + "Download\\";
            DataCenter.PlatformInfo.Path_Log = DataCenter.PlatformInfo.Path_Root + "Log\\";
            // Machine-wide data folder; it is passed to EX_SyncServer.Start further down.
            DataCenter.PlatformInfo.Path_ProgramData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\";
            // OS 64bit/32bit.
            DataCenter.PlatformInfo.Is64Bit = Environment.Is64BitOperatingSystem;
            if (DataCenter.PlatformInfo.Is64Bit)
            {
                // On a 64-bit OS the root points into the Wow6432Node view, where the Software
                // keys of 32-bit programs are redirected; on a 32-bit OS it is the plain Software
                // path.
                DataCenter.PlatformInfo.Path_Reg_Root = "Software\\Wow6432Node\\PELRAVEL\\PELRAVEL Center";
            }
            else
            {
                DataCenter.PlatformInfo.Path_Reg_Root = "Software\\PELRAVEL\\PELRAVEL Center";
            }

            // Logging is initialised only here, so the registry work above happens before any log
            // output exists.
            C_Log.Init(DataCenter.PlatformInfo.Path_Log, "PELRAVEL Center", "PELRAVEL Center");
            C_Log.Print("=============================================================");
            C_Log.Print(string.Format("Running PID: {0}", System.Diagnostics.Process.GetCurrentProcess().Id));
            string SDK_Version = "";
            // Kept for the whole start and passed later to crash data parsing.
            SDK_Version = C_Registry.GetKeyValue("Component\\SDK", "Version");
            C_Log.Print("SDK Version : " + SDK_Version);
            C_Registry.DeleteKey("Component\\SDK", "SDK Status");
            if (!C_Registry.IsKeyNameExist("Event", "PowerChange"))
            {
                // PowerChange and SessionChange are created with 0 only when missing, so values
                // left by earlier runs are kept.
                C_Registry.SetKeyValue("Event", "PowerChange", 0, Microsoft.Win32.RegistryValueKind.DWord);
            }
            if (!C_Registry.IsKeyNameExist("Event", "SessionChange"))
            {
                C_Registry.SetKeyValue("Event", "SessionChange", 0, Microsoft.Win32.RegistryValueKind.DWord);
            }

            TimeZone localZone = TimeZone.CurrentTimeZone;
            TimeSpan currentOffset = localZone.GetUtcOffset(DateTime.Now);
            C_Log.Print("UTC : " + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            // Only the whole-hour part of the offset is logged, with a plus sign added when
            // positive. For +5:30 the log shows +5, for -3:00 it shows -3 from the number's own
            // sign, and a zero offset shows 0.
            C_Log.Print("UTC offset : " + (currentOffset.Hours > 0 ? "+" : "") + currentOffset.Hours.ToString());

            //========================================================
            // Detect Current Image State.
            // It is used to determine that user has completed
            // the system process or not.
            //--------------------------------------------------------
            C_Log.Print("Detect current image state.");
            // Set the first time the reseal-to-audit state is seen, so the audit message is logged
            // only once while polling continues.
            bool IsAuditMode = false;
            // Count is never changed inside the loop, so polling every two seconds goes on until
            // the state reads complete; any other state keeps startup waiting here.
            int Count = 100;
            while (Count > 0)
            {
                // The sleep comes before the first read, so even a finished image waits two
                // seconds.
                System.Threading.Thread.Sleep(2000);
                string ImageState = C_Registry.GetExternKeyValue("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Setup\\State", "ImageState");
                // The trimmed copy is used for matching; the log notes when the raw registry value
                // had surrounding whitespace.
                string ImageStateRet = ImageState.Trim();
                if (ImageStateRet.Equals(ImageState)) C_Log.Print("Image State : " + ImageState);
                else C_Log.Print("Image State : " + ImageState + " change to " + ImageStateRet);
                // Both state comparisons ignore case.
                if (ImageStateRet.Equals("IMAGE_STATE_GENERALIZE_RESEAL_TO_AUDIT", StringComparison.OrdinalIgnoreCase))
                {
                    if (IsAuditMode == false)
                    {
                        IsAuditMode = true;
                        C_Log.Print("Image State : Audit Mode.");
                        //Always , waiting [Audit Mode] to unlock.
                    }
                }
                else if (ImageStateRet.Equals("IMAGE_STATE_COMPLETE", StringComparison.OrdinalIgnoreCase))
                {
                    C_Log.Print("Image State : OOBE.");
                    // IsPassReboot is 1 once a restart has been seen; it is written below, and on
                    // later starts it skips the event log scan.
                    DataCenter.IsPassReboot = (C_Registry.GetKeyIntValue("Component\\SDK", "IsPassReboot") == 1) ? true : false;
                    if (DataCenter.IsPassReboot == false)
                    {
                        //[Windows Restart] add count condition that to avoid user leave the system and okay without reboot.
                        String Temp_RecordTime = C_Registry.GetKeyValue("Component\\SDK", "FirstTime");
                        DateTime ParseRecordTime;
                        // If FirstTime cannot be parsed, the restart check is skipped and
                        // IsPassReboot stays false for this run.
                        if (DateTime.TryParse(Temp_RecordTime, out ParseRecordTime))
                        {
                            // Walks the whole System event log in stored order until the first
                            // qualifying entry.
                            System.Diagnostics.EventLog Temp_EventLog = new System.Diagnostics.EventLog("System");
                            foreach (System.Diagnostics.EventLogEntry Entry in Temp_EventLog.Entries)
                            {
                                // InstanceId can carry qualifier bits above the low 16 bits, so
                                // masking with 0xFFFF compares only the event number; entries
                                // numbered 6006 are what this check counts as a restart.
                                if ((Entry.InstanceId & 0xFFFF) == 6006)
                                {
                                    // Only an entry written after the first start and before now
                                    // counts. The first such entry sets the flag, stores it in the
                                    // registry and stops the scan.
                                    if (Entry.TimeGenerated > ParseRecordTime && DateTime.Now > Entry.TimeGenerated)
                                    {
                                        DataCenter.IsPassReboot = true;
                                        C_Log.Print("Windows system has been restarted [IsPassReboot].");
                                        C_Registry.SetKeyValue("Component\\SDK", "IsPassReboot", 1, Microsoft.Win32.RegistryValueKind.DWord);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // This break is the only way out of the polling loop, and it runs after the
                    // complete state has been handled.
                    break;
                }
                else
                {
                    C_Log.Print("Image State : Unknown.");
                }
            }

            // Collection is off when IsCollectData is 2 or IsTestMode is 1, and on otherwise.
            // Example: IsCollectData 0 with IsTestMode 1 gives false; IsCollectData 1 with
            // IsTestMode 0 gives true.
            DataCenter.SwitchCollectData = (C_Registry.GetKeyIntValue("Component\\SDK", "IsCollectData") == 2) ? false : true;
            if (DataCenter.SwitchCollectData)
            {
                DataCenter.SwitchCollectData = (C_Registry.GetKeyIntValue("Component\\SDK", "IsTestMode") == 1) ? false : true; ;
            }
            //---Clean all stop status---
            C_Registry.DeleteKey("", "IsNormalShutdown");
            // A stop time left by the previous run marks a normal stop: it is logged, deleted so
            // it is used only once, and IsNormalStop is set to 1. A result of -1 is treated as no
            // stop time and gives IsNormalStop 0.
            long Temp_ServiceStopTime = C_Registry.GetKeyLongValue("", "Service Stop Time");
            if (Temp_ServiceStopTime > -1)
            {
                C_Log.Print(string.Format("Service Stop Time : {0}.", Temp_ServiceStopTime));
                C_Registry.DeleteKey("", "Service Stop Time");
                C_Registry.SetKeyValue("", "IsNormalStop", 1, Microsoft.Win32.RegistryValueKind.DWord); 
            }
            else
            {
                C_Log.Print("Service Stop Time : Not found.");
                C_Registry.SetKeyValue("", "IsNormalStop", 0, Microsoft.Win32.RegistryValueKind.DWord);
            }
            //Wait system exploer ready.
            while (System.Diagnostics.Process.GetProcessesByName("explorer").Length == 0)
            {
                // Polls once a second with no limit; the servers below start only after a process
                // named explorer exists.
                System.Threading.Thread.Sleep(1000);
            }
            //Start Event Server
            C_Server.Start(C_Features.DataResponse);
            // The event server gets C_Features.DataResponse before any platform data has been
            // gathered; the sync server gets the machine-wide data folder.
            EX_SyncServer.Start(DataCenter.PlatformInfo.Path_ProgramData);
           
            //Patch for Debug log disk domain.
            try
            {
                // Log cleanup uses DataCenter.Path_SDK_Root, not PlatformInfo.Path_Log. A missing
                // folder makes GetFiles throw, which the outer catch reports before startup
                // continues.
                DirectoryInfo pDirInfo = new DirectoryInfo(string.Format(@"{0}Log\PELRAVEL Center\", DataCenter.Path_SDK_Root));
                if (pDirInfo != null)
                {
                
                    System.IO.FileInfo[] ObjAr = pDirInfo.GetFiles();
                    foreach (FileInfo fInfo in ObjAr)
                    {
                        // Each file has its own try, so a file that cannot be deleted is skipped
                        // and the rest are still checked.
                        try
                        {
                            // AddMonths(-1) steps back one calendar month, not a fixed 30 days;
                            // files last written before that point are deleted.
                            if (fInfo.LastWriteTime < DateTime.Now.AddMonths(-1))
                            {
                                fInfo.Delete();
                            }
                        }
                        catch (Exception ex) { Console.WriteLine(ex.Message); }
                    }
                }
            }
            catch (Exception ex){ Console.WriteLine(ex.Message); }
           
            // Checkpoint 001 covers the image state wait, the explorer wait, the server start and
            // the log cleanup.
            Record_Flow_Ticks("001");

            // Status strings have the form code,text. ID_1 and ID_2 give the same stage as
            // numbers, and Content holds the text as a one-row jagged array.
            DataCenter.CurSDKStatus = "1001,Parse platform information.";
            DataCenter.NewEventStatus.ID_1 = 101;
            DataCenter.NewEventStatus.ID_2 = 1;
            DataCenter.NewEventStatus.Content = new System.String[1][] { new System.String[1] { "Parse platform information." } };
            C_Log.Print("Parse BIOS RAWData.");
            // The DLL API is initialised before any of its SMBIOS or kernel calls. SMBIOS data is
            // loaded only when the raw BIOS query through WMI succeeds; otherwise the later
            // queries run without it.
            DLL.InitAPI();
            CS_CommonAPI.Struct_RAWBIOSData RAWBiosData = new CS_CommonAPI.Struct_RAWBIOSData();
            if (CS_CommonAPI.EX_WMI.QueryRAWBIOSData(ref RAWBiosData))
            {
                DLL.Init_SMBIOSData(RAWBiosData.MajorVer, RAWBiosData.MinorVer, RAWBiosData.RAWData, RAWBiosData.DataLen);
            }

            C_Log.Print("Parse Platform Information.");
            //------ Detect current os information -------------
            DLL.GetKernelInfo(ref DataCenter._KernelInfo);
            EX_HWInfo.QueryDevice(DataCenter._KernelInfo, EX_HWInfo.QueryType.ALL);
            EX_HWInfo.QueryCPUInfo();
            
            DataCenter.PlatformInfo.OS_MajorVersion = DataCenter._KernelInfo.dwMajorVersion;
            DataCenter.PlatformInfo.OS_MinorVersion = DataCenter._KernelInfo.dwMinorVersion;
            DataCenter.PlatformInfo.OS_BuildNumber = DataCenter._KernelInfo.dwBuildNumber;
            C_Log.Print(String.Format("OS Version : {0}.{1}.{2}", DataCenter.PlatformInfo.OS_MajorVersion, DataCenter.PlatformInfo.OS_MinorVersion, DataCenter.PlatformInfo.OS_BuildNumber));
            DataCenter.PlatformInfo.PlatformType = (Enum_Platform)DataCenter._KernelInfo.PlatformType;
            DataCenter.PlatformInfo.Manufacturer = DataCenter._KernelInfo.Manufacturer;
            // A manufacturer starting with neither of the two listed prefixes, compared
            // case-insensitively, forces the OEM type whatever the kernel reported, so the
            // notebook branch below is then not taken.
            if (!DataCenter.PlatformInfo.Manufacturer.StartsWith("syvano", StringComparison.OrdinalIgnoreCase) &&
                !DataCenter.PlatformInfo.Manufacturer.StartsWith("pelravel", StringComparison.OrdinalIgnoreCase))
            {
                DataCenter.PlatformInfo.PlatformType = Enum_Platform.OEM;
            }
            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Notebook)
            {
                //--- NB Special. ---
                //Manufacturer : We must take it from system registry. It fail on other brand.
                DataCenter.PlatformInfo.Manufacturer = C_Registry.GetExternKeyValue("SYSTEM\\HardwareConfig\\Current", "BaseBoardManufacturer");
                DataCenter.PlatformInfo.Model = NB_Support.Features.GetModelName();
                DataCenter.PlatformInfo.MKT = NB_Support.Features.GetMarketingName();
                // In this branch the serial and BIOS fields start empty; only the serial is filled
                // again, from WMI, and PCB_Ver is not set.
                DataCenter.PlatformInfo.SN = "";
                DataCenter.PlatformInfo.BIOS_Ver = "";
                DataCenter.PlatformInfo.BIOS_BuildDate = "";
                DataCenter.PlatformInfo.BIOS_Brand = "";
                if (NB_Support.Features.IsSupportPelravelCenter("", "", "", "") == false)
                {
                    // A notebook that fails the support check becomes Unknow, which is the value
                    // written to the registry below.
                    DataCenter.PlatformInfo.PlatformType = Enum_Platform.Unknow;
                }
                object Val;
                // Only the first row of Win32_ComputerSystemProduct is read; with no rows, or no
                // IdentifyingNumber in it, SN stays empty.
                List<CS_CommonAPI.Struct_WMIData> WMIData = CS_CommonAPI.EX_WMI.QueryCIMV2("SELECT IdentifyingNumber FROM Win32_ComputerSystemProduct");
                if( WMIData.Count > 0 ){
                    if (((Dictionary<string, object>)WMIData[0].DictData).TryGetValue("IdentifyingNumber", out Val))
                    {
                        DataCenter.PlatformInfo.SN = Convert.ToString(Val);
                    }
                }

                //Checkk AI function support
                DataCenter.PlatformInfo.IsNB_SupportAIEngine = NB_Support.Features.IsSupportAiEngine("", "", "", "");
            }
            else
            {
                // Non-notebook platforms copy every identity field straight from the kernel info.
                DataCenter.PlatformInfo.Model = DataCenter._KernelInfo.Model;
                DataCenter.PlatformInfo.MKT = DataCenter._KernelInfo.MKT;
                DataCenter.PlatformInfo.PCB_Ver = DataCenter._KernelInfo.PCB_Ver;
                DataCenter.PlatformInfo.SN = DataCenter._KernelInfo.SN;
                DataCenter.PlatformInfo.BIOS_Ver = DataCenter._KernelInfo.BIOS_Ver;
                DataCenter.PlatformInfo.BIOS_BuildDate = DataCenter._KernelInfo.BIOS_BuildDate;
                DataCenter.PlatformInfo.BIOS_Brand = DataCenter._KernelInfo.BIOS_Brand;

                //-- Try to set back processor PwrIdle and sys power plan ---
                String GUID_PwrPlanBeforeGUID = C_Registry.GetKeyValue("Component\\Engine", "PwrPlanBeforeGUID");
                // A saved power plan GUID is restored once: SetProcessorIdleState(false) is
                // called, the saved plan is applied, and the key is deleted so later starts skip
                // this step.
                if (string.IsNullOrWhiteSpace(GUID_PwrPlanBeforeGUID) == false)
                {
                    DLL.SetProcessorIdleState(false);
                    DLL.SetPowerPlan_GUID_V2(GUID_PwrPlanBeforeGUID, true);
                    C_Registry.DeleteKey("Component\\Engine", "PwrPlanBeforeGUID");
                }                
            }
            // PlatformType is stored as a DWORD here. The later change to Graphics_Card comes
            // after this write, so the registry keeps the value set at this point.
            C_Registry.SetKeyValue("Component\\SDK", "PlatformType", DataCenter.PlatformInfo.PlatformType, Microsoft.Win32.RegistryValueKind.DWord);
            C_Log.Print("Manufacturer : " + DataCenter.PlatformInfo.Manufacturer);
            C_Log.Print("Platform Type : " + DataCenter.PlatformInfo.PlatformType.ToString());
            C_Log.Print("MKT : " + DataCenter.PlatformInfo.MKT);
            C_Log.Print("Model : " + DataCenter.PlatformInfo.Model);
            C_Log.Print("PCB Ver : " + DataCenter.PlatformInfo.PCB_Ver);
            C_Log.Print("Platform Serial Number : " + DataCenter.PlatformInfo.SN);
            C_Log.Print("BIOS Ver : " + DataCenter.PlatformInfo.BIOS_Ver);
            C_Log.Print("BIOS BuildDate : " + DataCenter.PlatformInfo.BIOS_BuildDate);
            C_Log.Print("BIOS Brand : " + DataCenter.PlatformInfo.BIOS_Brand);
            C_Log.Print("UIPlatform : " + DataCenter.PlatformInfo.UI_Platform.ToString());

            //--- Prese device information and verify support platform ---
            try
            {
                C_Log.Print("Search current hardware device :");
                // This block only writes to the log. An exception from any item ends the listing
                // and is logged, and startup continues.
                C_Log.Print(string.Format("  ### VGA Info , Counts : {0} ###", DataCenter.PlatformInfo.VGAInfo.Count));
                foreach (CS_CommonAPI.Struct_VGAInfo Item in DataCenter.PlatformInfo.VGAInfo)
                {
                    C_Log.Print(string.Format("   Display      : {0}.", Item.Chipset));
                    C_Log.Print(string.Format("   DriverVer    : {0}.", Item.DriverVer));
                    C_Log.Print(string.Format("   HardwareID   : {0}.", Item.HardwareID));
                    //SerialNumber is temp keep. It mean is old mb.
                    if (Item.Manufacturer.StartsWith("*"))
                    {
                        // A leading asterisk marks the field as holding a serial number; it is
                        // logged under that label with the asterisk removed.
                        C_Log.Print(string.Format("   SerialNumber : {0}.", Item.Manufacturer.Remove(0, 1)));
                    }
                    else
                    {
                        C_Log.Print(string.Format("   Manufacturer : {0}.", Item.Manufacturer));
                    }
                    C_Log.Print(string.Format("   Provider     : {0}.", Item.Provider));
                    C_Log.Print("   --------------------------------------------------");
                }
                C_Log.Print(string.Format("  ### Audio Info , Counts : {0} ###", DataCenter.PlatformInfo.AudioInfo.Count));
                foreach (CS_CommonAPI.Struct_DriverInfo Item in DataCenter.PlatformInfo.AudioInfo)
                {
                    C_Log.Print(string.Format("   HardwareID   : {0}.", Item.Chipset));
                    C_Log.Print(string.Format("   DriverVer    : {0}.", Item.DriverVer));
                    C_Log.Print(string.Format("   HardwareID   : {0}.", Item.HardwareID));
                    C_Log.Print(string.Format("   Manufacturer : {0}.", Item.Manufacturer));
                    C_Log.Print(string.Format("   Provider     : {0}.", Item.Provider));
                    C_Log.Print("   --------------------------------------------------");
                }
                C_Log.Print(string.Format("  ### LAN Info , Counts : {0} ###", DataCenter.PlatformInfo.LANInfo.Count));
                foreach (CS_CommonAPI.Struct_DriverInfo Item in DataCenter.PlatformInfo.LANInfo)
                {
                    C_Log.Print(string.Format("   HardwareID   : {0}.", Item.Chipset));
                    C_Log.Print(string.Format("   DriverVer    : {0}.", Item.DriverVer));
                    C_Log.Print(string.Format("   HardwareID   : {0}.", Item.HardwareID));
                    C_Log.Print(string.Format("   Manufacturer : {0}.", Item.Manufacturer));
                    C_Log.Print(string.Format("   Provider     : {0}.", Item.Provider));
                    C_Log.Print("   --------------------------------------------------");
                }
                C_Log.Print(string.Format("  ### HID Info , Counts : {0} ###", DataCenter.PlatformInfo.HIDInfo.Count));
                foreach (CS_CommonAPI.Struct_DriverInfo Item in DataCenter.PlatformInfo.HIDInfo)
                {
                    C_Log.Print(string.Format("   HardwareID   : {0}.", Item.Chipset));
                    C_Log.Print(string.Format("   DriverVer    : {0}.", Item.DriverVer));
                    C_Log.Print(string.Format("   HardwareID   : {0}.", Item.HardwareID));
                    C_Log.Print(string.Format("   Manufacturer : {0}.", Item.Manufacturer));
                    C_Log.Print(string.Format("   Provider     : {0}.", Item.Provider));
                    C_Log.Print("   --------------------------------------------------");
                }
            }
            catch (Exception ex)
            {
                C_Log.Print(ex.Message);
            }

            // Checkpoint 002 covers the BIOS, kernel and device queries and the device listing.
            Record_Flow_Ticks("002");

            //Combine Util function 
            DataCenter._Common = new C_Common();
            //--- Parse PELRAVELVer and current image path ---
            DataCenter._Common.DetectCurName();
            //--- Open terminal server & launch terminal client ---
            C_ExFeatures.Launch_TerminalServer();
            //--- Detect display LCID ---
            CS_CommonAPI.RequestData_Terminal RequestData = new CS_CommonAPI.RequestData_Terminal();
            String Command_R = "";
            // PlatformInfo here is the same object as DataCenter.PlatformInfo, reached through the
            // using static import.
            PlatformInfo.OS_LCID = DataCenter._Common.Parse_OS_LCID();
            RequestData = new CS_CommonAPI.RequestData_Terminal();
            // The request is built once and sent again on each try.
            RequestData.Type = "Detect_DisplayID";
            RequestData.Content = "";
            int RetryCount = 0;
            // Up to 30 tries one second apart. DisplayLCID is reset to 0x0409 on every try, so it
            // keeps that value unless a reply parses.
            while (RetryCount < 30)
            {
                DataCenter.PlatformInfo.DisplayLCID = 0x0409;
                Command_R = CS_CommonAPI.EX_TerminalClient.SendContent(RequestData);
                // Only a reply that starts with OK; is accepted. The text after the
                // three-character prefix must parse as an unsigned integer; if it does not, the
                // default stays, but the loop still stops.
                if (Command_R.IndexOf("OK;") == 0)
                {
                    uint TmpValue;
                    if (uint.TryParse(Command_R.Remove(0, 3), out TmpValue)) DataCenter.PlatformInfo.DisplayLCID = TmpValue;
                    break;
                }
                else
                {
                    RetryCount++;
                    Thread.Sleep(1000);
                }
            }
            // The bracketed number is the count of failed tries; 30 means no reply was accepted.
            C_Log.Print(string.Format("Detect Display LCID [{0}]: {1}", RetryCount, DataCenter.PlatformInfo.DisplayLCID));
            // This URL is only logged. PlatformInfo.WebSiteBaseUrl is taken from
            // CS_CommonAPI.DataCenter further down, which is a different class from the local
            // DataCenter.
            string WebBaseUrl = EX_ModeTool.WebBaseUrl;
            C_Log.Print("WebSite Base Url: " + WebBaseUrl);
            //A patch for sending gamebar link status. 12/26
            System.Threading.Tasks.Task.Run(() =>
            {
                C_Log.Print("Send gamebar link cc_engine status (Start).");
                // Runs in the background without being awaited, so startup does not wait for this
                // send and Main never observes its outcome.
                C_Client.SendOutData(0x0000565E, new byte[] { 0x01, 0x00, 0x00, 0x01 });
                C_Log.Print("Send gamebar link cc_engine status (End).");
            });
            // Checkpoint 003 covers the terminal server launch and the display LCID detection.
            Record_Flow_Ticks("003");
            DataCenter.PlatformInfo.WebSiteBaseUrl = CS_CommonAPI.DataCenter.WebSiteTargetUrl;
            
            //--- Detect platform package ---
            DataCenter.CurSDKStatus = "1002,Parse online information.";
            DataCenter.NewEventStatus.ID_1 = 201;
            DataCenter.NewEventStatus.ID_2 = 1;
            DataCenter.NewEventStatus.Content = new System.String[1][] { new System.String[1] { "Parse online information." } };
            // Everything from here to the end depends on SyncBaseData. If it fails, only an error
            // is logged and Main returns without loading components or setting ProcessReady.
            DataCenter._BaseData = new EX_BaseData();
            if (DataCenter._BaseData.SyncBaseData() == false)
            {
                C_Log.Print("Sync base data error.");
            }
            else
            {
                // These steps run in order before the matching below reads
                // PlatformInfo.PackageData and _BaseData._DefineData.
                DataCenter._BaseData.SyncPackageData();
                DataCenter._BaseData.DownloadUpdateDat();
                DataCenter._BaseData.DownloadDependZip();
                EX_HWInfo.DefineData();
                EX_HWInfo.QueryHIDInfo_Ext();
                // Creating, starting and then waiting on the task makes this step synchronous;
                // CheckStatus runs only when push data is defined.
                Task Task_HID_Control = new Task(delegate
                {
                    if (DataCenter._BaseData._DefineData.List_PushData != null)
                    {
                        DataCenter._PushCast.CheckStatus();
                    }
                });
                Task_HID_Control.Start();
                Task_HID_Control.Wait();
                // Checkpoint 004 covers the data sync, the downloads and the HID step.
                Record_Flow_Ticks("004");
                //Background process for prepare disk model.
                if (DataCenter._BaseData._DefineData != null && DataCenter._BaseData._DefineData.DoctorLib == 1)
                {
                    // Disk model parsing runs in the background only when DoctorLib is 1. It
                    // clears DISKModels and then fills it with the result, and the wait loop
                    // further down polls that field.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        try
                        {
                            C_Log.Print("Begin parse disk model.");
                            DataCenter.PlatformInfo.DISKModels = "";
                            DiskDoctor.InitDLL();
                            String Buf;
                            DiskDoctor.GetSupport(out Buf);
                            DataCenter.PlatformInfo.DISKModels = Buf;
                            C_Log.Print("Parse Disk Model : " + Buf);
                        }
                        catch (Exception ex)
                        {
                            // On failure DISKModels stays empty, so the later wait runs to its
                            // limit.
                            C_Log.Print("Parse Disk Model : " + ex.Message);
                        }

                    });
                }
                Record_Flow_Ticks("005");
                C_ExFeatures.Watch_UI_Uninstall();
                Record_Flow_Ticks("006");
                // Checkpoints 006 and 007 are recorded back to back, so 007 shows a gap near zero.
                Record_Flow_Ticks("007");
                DataCenter.PlatformInfo.CoolingWizard_Define = DataCenter._BaseData._DefineData.Define_CoolingWizard;
                // IsSupport gets one false entry per module, so its indexes match Module. It is
                // left unset when the define or its module list is null.
                if (DataCenter.PlatformInfo.CoolingWizard_Define != null && DataCenter.PlatformInfo.CoolingWizard_Define.Module != null) DataCenter.PlatformInfo.CoolingWizard_Define.IsSupport = new List<bool>(new bool[DataCenter.PlatformInfo.CoolingWizard_Define.Module.Count]);

                //Parse condition item.
                C_Log.Print("Begin parse support graphics card.");
                // The result drives the graphics card classification and the VGA category below.
                DataCenter.PlatformInfo.IsSupportGraphics = CS_CommonAPI.EX_GraphicsEngine.ParseSupportData(DataCenter.PlatformInfo);
                C_Log.Print("End parse support graphics card.");

                // Parse_Flag lets each nested search stop at its first match by breaking out of
                // every loop level in turn.
                bool Parse_Flag = false;
                C_Log.Print("Begin parse support monitor.");
                // Component names are compared exactly and case-sensitively; if the monitor
                // package is absent, IsSupportMonitor is left as it was.
                CS_CommonAPI.PackageDetailV1 Temp_PackageData = DataCenter.PlatformInfo.PackageData.DefinePackage.FirstOrDefault(x => x.Component.Equals("True Color"));
                if ((Temp_PackageData != null) && (Temp_PackageData.Support != null))
                {
                    foreach (CS_CommonAPI.Struct_MonitorInfo Item in DataCenter.PlatformInfo.MonitorInfo)
                    {
                        // DeviceType and DeviceID are parallel arrays: entry i lists the device
                        // IDs for the type at DeviceType[i], and only the two monitor types are
                        // searched.
                        for (int i = 0; i < Temp_PackageData.Support.DeviceID.Length; i++)
                        {
                            if (Temp_PackageData.Support.DeviceType[i].Equals("USBMonitor") || Temp_PackageData.Support.DeviceType[i].Equals("Monitor"))
                            {
                                foreach (string DevID in Temp_PackageData.Support.DeviceID[i])
                                {
                                    // Here the package entry must contain the monitor's ID as a
                                    // substring. The gear and later searches work the other way
                                    // round: the device's hardware ID must contain the package
                                    // entry.
                                    if (DevID.Contains(Item.DeviceID))
                                    {
                                        C_Log.Print(string.Format("  Support monitor : {0} [{1}].", DevID, Item.DeviceID));
                                        DataCenter.PlatformInfo.IsSupportMonitor = true;
                                        Parse_Flag = true;
                                        break;
                                    }
                                }
                                if (Parse_Flag)
                                {
                                    break;
                                }
                            }
                        }
                        if (Parse_Flag)
                        {
                            break;
                        }
                    }
                }
                C_Log.Print("  Is Support Monitor : " + Parse_Flag.ToString());
                C_Log.Print("Begin parse support gear.");
                // Parse_Flag is reused across the gear, Coreliquid and power supply checks; it is
                // cleared before the gear and Coreliquid searches.
                Parse_Flag = false;
                CS_CommonAPI.PackageDetailV1 Temp_PackageData_Gear = DataCenter.PlatformInfo.PackageData.DefinePackage.FirstOrDefault(x => x.Component.Equals("Gaming Gear"));
                if ((Temp_PackageData_Gear != null) && (Temp_PackageData_Gear.Support != null))
                {
                    foreach (CS_CommonAPI.Struct_DriverInfo Item in DataCenter.PlatformInfo.HIDInfo)
                    {
                        foreach (String[] DevArr in Temp_PackageData_Gear.Support.DeviceID)
                        {
                            foreach (String Dev in DevArr)
                            {
                                // Any listed ID that is a substring of a HID hardware ID counts,
                                // whatever device type it is listed under.
                                if (Item.HardwareID.Contains(Dev))
                                {
                                    C_Log.Print(string.Format("  Support gear : {0} [{1}].", Dev, Item.HardwareID));
                                    DataCenter.PlatformInfo.IsSupportGear = true;
                                    Parse_Flag = true;
                                    break;
                                }
                            }
                            if (Parse_Flag)
                            {
                                break;
                            }
                        }
                        if (Parse_Flag)
                        {
                            break;
                        }
                    }
                }
                C_Log.Print("  Is Support Gear : " + Parse_Flag.ToString());
                
                C_Log.Print("Begin parse support recovery.");
                String WinDir = System.Environment.GetEnvironmentVariable("windir");
                // Recovery support depends only on this folder under the Windows directory; the
                // registry value is set to 1 or deleted, never set to 0.
                if (System.IO.Directory.Exists(WinDir + "\\RE_DRIVE\\RECOVERYCD_ISO"))
                {
                    CS_CommonAPI.C_Registry.SetKeyValue("Component\\SDK", "IsSupportRecovery", 1, Microsoft.Win32.RegistryValueKind.DWord);
                    C_Log.Print("  Is Support Recovery : True");
                }
                else
                {
                    CS_CommonAPI.C_Registry.DeleteKey("Component\\SDK", "IsSupportRecovery");
                    C_Log.Print("  Is Support Recovery : Flase");
                }
                // Checkpoint 008 covers the graphics, monitor, gear and recovery checks.
                Record_Flow_Ticks("008");
                
                C_Log.Print("Begin parse type for Norton & category.");
                // Both keys and fields are cleared first; they are written back at the end of this
                // step, possibly as empty strings.
                C_Registry.DeleteKey("Component\\SDK", "NortonUseType");
                C_Registry.DeleteKey("Component\\SDK", "CategoryType");
                DataCenter.PlatformInfo.NortonUseType = "";               
                DataCenter.PlatformInfo.CategoryType = "";
                // Notebook types use the enum name, so a notebook gets NortonUseType Notebook and
                // category Notebook, while AIO and Workstations get DT. Every other type falls
                // through to the device-based rules below.
                switch (DataCenter.PlatformInfo.PlatformType)
                {
                    case Enum_Platform.Notebook:
                    case Enum_Platform.PpcNotebook:
                        DataCenter.PlatformInfo.NortonUseType = DataCenter.PlatformInfo.PlatformType.ToString();                    
                        DataCenter.PlatformInfo.CategoryType = DataCenter.PlatformInfo.PlatformType.ToString()+",";
                        break;
                    case Enum_Platform.AIO:
                    case Enum_Platform.Workstations:                        
                        DataCenter.PlatformInfo.NortonUseType = "DT";
                        DataCenter.PlatformInfo.CategoryType = "DT,";
                        break;
                }
                // For the remaining types the first rule that applies wins: supported graphics
                // gives VGA, a supported monitor gives DT, a HID device in the first package
                // searched below gives MB, supported gear gives VGA, and a HID device in the
                // second package searched gives MB.
                if (string.IsNullOrWhiteSpace(DataCenter.PlatformInfo.NortonUseType))
                {                    
                    if (DataCenter.PlatformInfo.IsSupportGraphics)
                    {
                        //if user plug VGA , platform type is changed from DesktopPC to Graphic card.
                        DataCenter.PlatformInfo.PlatformType = Enum_Platform.Graphics_Card;
                        DataCenter.PlatformInfo.NortonUseType = "VGA";
                    }
                    else if (DataCenter.PlatformInfo.IsSupportMonitor)
                    {
                        DataCenter.PlatformInfo.NortonUseType = "DT";
                    }
                    else
                    {
                        // Reset because the gear search above may have left it true, which would
                        // end this search after its first device.
                        Parse_Flag = false;
                        Temp_PackageData = DataCenter.PlatformInfo.PackageData.DefinePackage.FirstOrDefault(x => x.Component.Equals("Coreliquid"));
                        if ((Temp_PackageData != null) && (Temp_PackageData.Support != null))
                        {
                            foreach (CS_CommonAPI.Struct_DriverInfo Item in DataCenter.PlatformInfo.HIDInfo)
                            {
                                foreach (String[] DevArr in Temp_PackageData.Support.DeviceID)
                                {
                                    foreach (String Dev in DevArr)
                                    {
                                        if (Item.HardwareID.Contains(Dev))
                                        {
                                            DataCenter.PlatformInfo.NortonUseType = "MB";
                                            Parse_Flag = true;
                                            break;
                                        }
                                    }
                                    if (Parse_Flag)
                                    {
                                        break;
                                    }
                                }
                                if (Parse_Flag)
                                {
                                    break;
                                }
                            }
                        }
                        if (string.IsNullOrWhiteSpace(DataCenter.PlatformInfo.NortonUseType))
                        {
                            if (DataCenter.PlatformInfo.IsSupportGear)
                            {
                                DataCenter.PlatformInfo.NortonUseType = "VGA";
                            }
                            else
                            {
                                // No reset is needed here: this branch is reached only when the
                                // previous search found nothing, so Parse_Flag is still false.
                                Temp_PackageData = DataCenter.PlatformInfo.PackageData.DefinePackage.FirstOrDefault(x => x.Component.Equals("Power Supply Unit"));
                                if ((Temp_PackageData != null) && (Temp_PackageData.Support != null))
                                {
                                    foreach (CS_CommonAPI.Struct_DriverInfo Item in DataCenter.PlatformInfo.HIDInfo)
                                    {
                                        foreach (String[] DevArr in Temp_PackageData.Support.DeviceID)
                                        {
                                            foreach (String Dev in DevArr)
                                            {
                                                if (Item.HardwareID.Contains(Dev))
                                                {
                                                    DataCenter.PlatformInfo.NortonUseType = "MB";
                                                    Parse_Flag = true;
                                                    break;
                                                }
                                            }
                                            if (Parse_Flag)
                                            {
                                                break;
                                            }
                                        }
                                        if (Parse_Flag)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Categories are added as comma-terminated tokens. Example: a desktop with
                // supported graphics and gear ends with VGA,Gear, and a notebook with a supported
                // monitor ends with Notebook,Monitor,.
                if (DataCenter.PlatformInfo.IsSupportGraphics)
                {
                    DataCenter.PlatformInfo.CategoryType += "VGA,";
                }
                if (DataCenter.PlatformInfo.IsSupportMonitor)
                {
                    if (DataCenter.PlatformInfo.CategoryType.Contains("Monitor,") == false)
                    {
                        DataCenter.PlatformInfo.CategoryType += "Monitor,";
                    }
                }
                if (DataCenter.PlatformInfo.IsSupportGear)
                {
                    if (DataCenter.PlatformInfo.CategoryType.Contains("Gear,") == false)
                    {
                        DataCenter.PlatformInfo.CategoryType += "Gear,";
                    }
                }

                //Norton patch for Russian OS.
                if ((DataCenter.PlatformInfo.OS_LCID == 0x0419) || (DataCenter.PlatformInfo.OS_LCID == 0x0819 && DataCenter.PlatformInfo.DisplayLCID == 0x0419) ||
                    (DataCenter.PlatformInfo.DisplayLCID == 0x0819))
                {
                    // Only NortonUseType is cleared in the three LCID cases tested; CategoryType
                    // is written unchanged.
                    DataCenter.PlatformInfo.NortonUseType = "";
                }
                C_Registry.SetKeyValue("Component\\SDK", "NortonUseType", DataCenter.PlatformInfo.NortonUseType, Microsoft.Win32.RegistryValueKind.String);
                C_Registry.SetKeyValue("Component\\SDK", "CategoryType", DataCenter.PlatformInfo.CategoryType, Microsoft.Win32.RegistryValueKind.String);
                C_Log.Print("End parse type for Norton & category.");
                // Checkpoint 009 covers the type and category decision.
                Record_Flow_Ticks("009");
                // Crash data parsing starts only when IsPassGDPR is stored as 1 and the define
                // data sets ParseCrashData to 1; it runs in the background and is not awaited.
                DataCenter.IsPassGDPR = (C_Registry.GetKeyIntValue("Component\\SDK", "IsPassGDPR") == 1);
                if (DataCenter.IsPassGDPR && DataCenter._BaseData._DefineData.ParseCrashData == 1)
                {
                    //No need to wait crash data analysis.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        if (EX_DataEngine.ParseCloudURL())
                        {
                            // ParseCrashData runs only after the cloud URL has been parsed
                            // successfully.
                            EX_DataEngine.ParseCrashData(SDK_Version);
                        }                        
                    });
                }
                Record_Flow_Ticks("010");
                //Wait for disk models. Time out at 30 second.
                int DetectModels = 30;
                while (DataCenter.PlatformInfo.DISKModels == "")
                {
                    C_Log.Print(string.Format("Detect DISKModels Retry[{0}].", 30 - DetectModels));
                    System.Threading.Thread.Sleep(1000);
                    DetectModels--;
                    if (DetectModels < 0)
                    {
                        break;
                    }
                }
                // Checkpoint 011 shows how long the disk model wait took.
                Record_Flow_Ticks("011");

                // Auto remove 
                string[] Temp_AutoRemove = C_Registry.GetKeyMultiValue("Component\\SDK", "AutoRemoveModules");
                // AutoRemoveModules is a list of component folder names under Path_Root. Each one
                // is uninstalled silently with the first uninstaller found, unins000.exe before
                // unins001.exe, and folders that have neither are skipped without a log line.
                if (Temp_AutoRemove != null)
                {
                    for (int i = 0; i < Temp_AutoRemove.Length; i++)
                    {
                        string UninsLocation = string.Format("{0}{1}\\unins000.exe", DataCenter.PlatformInfo.Path_Root, Temp_AutoRemove[i]);
                        if (File.Exists(UninsLocation))
                        {
                            // Runs under the current user's full name; the exit code is only
                            // logged and does not affect later steps.
                            int exitCode = CS_CommonAPI.EX_Task.ExecuteTask(UninsLocation, "/VERYSILENT /norestart", "", DataCenter.PlatformInfo.CurUserFullName, true, 0);
                            C_Log.Print(string.Format("Auto remove component [000] : {0} [{1}]", Temp_AutoRemove[i], exitCode));
                        }
                        else
                        {
                            UninsLocation = string.Format("{0}{1}\\unins001.exe", DataCenter.PlatformInfo.Path_Root, Temp_AutoRemove[i]);
                            if (File.Exists(UninsLocation))
                            {
                                int exitCode = CS_CommonAPI.EX_Task.ExecuteTask(UninsLocation, "/VERYSILENT /norestart", "", DataCenter.PlatformInfo.CurUserFullName, true, 0);
                                C_Log.Print(string.Format("Auto remove component [001] : {0} [{1}]", Temp_AutoRemove[i], exitCode));
                            }
                        }
                    }
                    // The list is deleted after one pass whatever the exit codes were, so each
                    // name is tried only once.
                    CS_CommonAPI.C_Registry.DeleteKey("Component\\SDK", "AutoRemoveModules");
                }

                C_Log.Print("Begin parse auto remove component flow.");
                if (DataCenter.PlatformInfo.PackageData != null && DataCenter.PlatformInfo.PackageData.DefinePackage != null)
                {
                    // Same uninstall pattern as above, but chosen by each package's EndOSVersion,
                    // with the package's Component name used as the folder.
                    for (int i = 0; i < DataCenter.PlatformInfo.PackageData.DefinePackage.Count; i++)
                    {
                        if (DataCenter.PlatformInfo.PackageData.DefinePackage[i].Support != null)
                        {
                            if(!string.IsNullOrWhiteSpace( DataCenter.PlatformInfo.PackageData.DefinePackage[i].Support.EndOSVersion))
                            {
                                int[] TmpIntArr = DataCenter.PlatformInfo.PackageData.DefinePackage[i].Support.EndOSVersion.ToIntVer();
                                // A package is removed when the OS reaches its end version; major,
                                // minor and build are compared in order, so 10.0.22000 against an
                                // end of 6.3.9600 passes, and a leading 0 in the end
                                // version turns the check off.
                                if ((TmpIntArr[0] > 0) &&
                                    ((DataCenter.PlatformInfo.OS_MajorVersion > TmpIntArr[0]) ||
                                    (DataCenter.PlatformInfo.OS_MajorVersion == TmpIntArr[0] && DataCenter.PlatformInfo.OS_MinorVersion > TmpIntArr[1]) ||
                                    (DataCenter.PlatformInfo.OS_MajorVersion == TmpIntArr[0] && DataCenter.PlatformInfo.OS_MinorVersion == TmpIntArr[1] && DataCenter.PlatformInfo.OS_BuildNumber >= TmpIntArr[2])))
                                                                    
                                {
                                    string UninsLocation = string.Format("{0}{1}\\unins000.exe", DataCenter.PlatformInfo.Path_Root, DataCenter.PlatformInfo.PackageData.DefinePackage[i].Component);
                                    if (File.Exists(UninsLocation))
                                    {
                                        int exitCode = CS_CommonAPI.EX_Task.ExecuteTask(UninsLocation, "/VERYSILENT /norestart", "", DataCenter.PlatformInfo.CurUserFullName, true, 0);
                                        C_Log.Print(string.Format("Auto remove component [000] : {0} [{1}]", DataCenter.PlatformInfo.PackageData.DefinePackage[i].Component, exitCode));
                                    }
                                    else
                                    {
                                        UninsLocation = string.Format("{0}{1}\\unins001.exe", DataCenter.PlatformInfo.Path_Root, DataCenter.PlatformInfo.PackageData.DefinePackage[i].Component);
                                        if (File.Exists(UninsLocation))
                                        {
                                            int exitCode = CS_CommonAPI.EX_Task.ExecuteTask(UninsLocation, "/VERYSILENT /norestart", "", DataCenter.PlatformInfo.CurUserFullName, true, 0);
                                            C_Log.Print(string.Format("Auto remove component [001] : {0} [{1}]", DataCenter.PlatformInfo.PackageData.DefinePackage[i].Component, exitCode));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                C_Log.Print("End parse auto remove component flow.");
                // Checkpoint 012 covers the crash data start, the disk model wait and both
                // auto-remove passes.
                Record_Flow_Ticks("012");
                //--- Dynamic load main modules and platform modules ---
                DataCenter.DynamicLoading.Init(DataCenter.PlatformInfo, C_Features.DataResponse);
                DataCenter.CurSDKStatus = "1007,Load components.";
                DataCenter.NewEventStatus.ID_1 = 1001;
                DataCenter.NewEventStatus.ID_2 = 1;
                DataCenter.DynamicLoading.ParseComponent();
                Record_Flow_Ticks("013");
                //A patch for skin engine.
                System.Threading.Tasks.Task.Run(() =>
                {
                    // Skin engine setup runs in the background and is not awaited; Init runs
                    // before Parse inside the task.
                    EX_SkinEngine.Init();
                    EX_SkinEngine.Parse();
                });
                
                DataCenter.CurSDKStatus = "1008,Prepare monitoring process.";
                DataCenter.NewEventStatus.ID_1 = 1101;
                DataCenter.NewEventStatus.ID_2 = 1;
                DataCenter.NewEventStatus.Content = new System.String[1][] { new System.String[1] { "Prepare monitoring process." } };
                //--- Start process watcher ---
                C_Log.Print("Permission : " + DataCenter.DynamicLoading.Permission.ToString());
                // IsReceiveEvent is set before the watchers start.
                DataCenter.IsReceiveEvent = true;
                // The bit with value 4 in Permission turns on process tracing. Permission 5 gives
                // 5 & 4 = 4, so both watchers start; Permission 3 gives 0, so neither does.
                if ((DataCenter.DynamicLoading.Permission & 4) > 0)
                {
                    C_Log.Print("Monitor Process Trace");
                    CS_CommonAPI.C_Watcher.StartWatcher(C_WatcherHandler.ProcessStartTrace_EventArrived);
                    CS_CommonAPI.C_Watcher.StartWatcher(C_WatcherHandler.ProcessStopTrace_EventArrived);
                }
                DataCenter.NewEventStatus.ID_1 = 1101;
                DataCenter.NewEventStatus.ID_2 = 4;
                Record_Flow_Ticks("014");
                System.Threading.Thread.Sleep(100);
                // ProcessReady and the ready status are set only on this successful path, after
                // the components and watchers.
                DataCenter.ProcessReady = true;
                DataCenter.CurSDKStatus = "8001,PELRAVEL.CentralServer is ready.";
                DataCenter.NewEventStatus.ID_1 = 8888;
                DataCenter.NewEventStatus.ID_2 = 8888;
                // Content gets four rows, and only the first holds text.
                DataCenter.NewEventStatus.Content = new System.String[4][] { new System.String[1] { "PELRAVEL.CentralServer is ready." }, null, null, null };
                Record_Flow_Ticks("015");
                // An update status of 2 makes this run show the main UI again. Status 3 is stored
                // while waiting, with 500 ms polls and no limit, for the process named in the loop
                // to exit; 0 is stored once the UI has been shown.
                if (CS_CommonAPI.C_Registry.GetKeyIntValue("NB", "SDK_UpdateStatus") == 2)
                {
                    //SDK Updated. Re-Launch UI
                    CS_CommonAPI.C_Registry.SetKeyValue("NB", "SDK_UpdateStatus", 3, Microsoft.Win32.RegistryValueKind.DWord);
                    while (System.Diagnostics.Process.GetProcessesByName("DCv2").Length != 0)
                    {
                        System.Threading.Thread.Sleep(500);
                    }
                    System.Threading.Thread.Sleep(100);
                    DataCenter._Common.Show_MainUI();
                    CS_CommonAPI.C_Registry.SetKeyValue("NB", "SDK_UpdateStatus", 0, Microsoft.Win32.RegistryValueKind.DWord);
                }
                CS_CommonAPI.C_Client.DetectTransferSpeed();
                C_Log.Print("PELRAVEL.CentralServer is ready.");
                Record_Flow_Ticks("016");
                //Prepare cacls for shutdown to clean permission.
                EX_Cacls Temp = new EX_Cacls();
                // Checkpoint 017 closes the list before the summary is built.
                Record_Flow_Ticks("017");
                // Builds one line of label:milliseconds pairs plus the total. Example: 000 at
                // start, 001 after 1200 ms and 002 after 300 more gives Check point :
                // 000:0,001:1200,002:300,All:1500.
                if (List_RecordPoint.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    int All = 0;
                    foreach (Struct_RecordPoint Item in List_RecordPoint)
                    {
                        sb.Append(Item.Item + ":" + Item.Milliseconds.ToString() + ",");
                        // All is the sum of the per-stage gaps, roughly the span from checkpoint
                        // 000 to 017. Each gap was truncated, so the sum can be a few milliseconds
                        // under the real span.
                        All += Item.Milliseconds;
                    }
                    if (sb.Length > 0)
                    {
                        C_Log.Print("Check point : " + sb.ToString() + "All:" + All.ToString());
                    }
                }
            }
        }
    }
}
