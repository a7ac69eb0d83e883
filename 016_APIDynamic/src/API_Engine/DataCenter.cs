/*
 * Holds the engine plugin's shared state in the static DataCenter and exposes it to the host
 * through PluginClass, which implements IPlugin_SDK. The host must hand over platform data with
 * Transfer_StructData before MainEntry, because MainEntry starts logging from
 * PlatformInfo.Path_Log. MainEntry then reads and writes registry flags, builds the engines in a
 * fixed order, maps the saved RealMode to SyncMode and starts worker threads. On resume, power
 * events set reread flags and arm a one-shot 2 s timer; the next session unlock uses those flags
 * to rebuild the VGA engine or relaunch the CC engine.
 */
using System;
using CS_CommonAPI;
using System.Threading;
using System.Globalization;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Timers;

namespace API_Engine
{
    /// <summary>
    /// Process-wide state read and written by PluginClass, the host callbacks, timer callbacks and
    /// worker threads; the only lock object declared here is LockVGAObject.
    /// </summary>
    static class DataCenter
    {
        internal static int ComponentID = 0;
        /// <summary>
        /// Replaced whole on every Transfer_StructData call; MainEntry, Release and the power and
        /// resume handlers all read platform type, CPU, VGA and module lists from it.
        /// </summary>
        internal static Struct_PlatformInfo PlatformInfo;
        internal static string ComponentName = "Engine";
        internal static string[] DisplayName = { "Engine" };
        /// <summary>
        /// Stays null until the host calls PluginClass.Transfer_ToAPI.
        /// </summary>
        internal static CommandHandler Transfer_ToAPI = null;
        /// <summary>
        /// Release clears this before it interrupts Thread_Timer.
        /// </summary>
        internal static bool IsRunning = true;
        internal static bool IsPELRAVEL_MB = false;
        internal static bool SupportMB = false;
        internal static bool SupportVGA = false;
        internal static bool SupportNPU = false;
        /// <summary>
        /// Filled by MainEntry from the RealMode registry value; any value that matches no case,
        /// including a missing one, gives 5.
        /// </summary>
        internal static int SyncMode = 0; // 1: performance 2: balance 3: silent 4: customize 5: creator
        internal static C_Common_Engine _Common_Engine = null;
        internal static C_CC_Engine CC_Engine = null;
        internal static C_VGA_Engine VGA_Engine = null;
        internal static C_SmartFAN SmartFAN = null;
        internal static EX_NPU_Engine NPU_Engine = null;
        internal static EX_Disk_Engine Disk_Engine = null;
        internal static C_GPUinfo GPUInfo = null;

        internal static Thread Thread_Timer = null;
        internal static Thread Thread_Timer_GPU = null;
        internal static bool IsVGA_SupportCreatorMode = false;
        internal static Mutex Mutex_CC_Engine = null;

        internal static EX_Support _Support = null;
        internal static Thread Thread_TuningTimeout = null;
        internal static bool IsExistFANModule = false;
        internal static bool IsUIMonitorVGA = false;
        internal static bool DelayCheck = false;
        internal static bool DelaySetZeroFrozr = false;
        /// <summary>
        /// Set on PBT_APMRESUMESUSPEND and cleared by the next WTS_SESSION_UNLOCK, which then
        /// relaunches the CC engine.
        /// </summary>
        internal static bool RereadDRAM = false;
        /// <summary>
        /// Set on PBT_APMRESUMESUSPEND when SupportVGA is true; cleared by the next unlock, which
        /// rebuilds the VGA engine.
        /// </summary>
        internal static bool RereadVGA = false; //VGA Resume
        internal static string PwrPlanDefaultGUID = "";
        internal static string PwrPlanBeforeGUID = "";
        internal static bool IsCreatorON = false;
        internal static bool IsGamingON = false;
        internal static bool IsSpeedUpInstaqll = false;
        internal static bool IsAICoolingEnabled = false;
        internal static bool IsDeviceEnabled = false;
        internal static bool IsMonitorEnabled = false;
        internal static bool IsClearRegValue = false;

        internal static bool bCoolingWizard = false;
        /// <summary>
        /// MainEntry skips the startup fan sync only when bCoolingWizard is true and this is still
        /// ModeSystemDefault.
        /// </summary>
        internal static int iCoolingWizard_CurrentMode = (int)Excel_Model.ModeSystemDefault;
        /// <summary>
        /// Empty until ExecuteResumeLogic copies CurUserSID; while it is empty, Transfer_StructData
        /// may run the cooling wizard update.
        /// </summary>
        internal static string currentusersid = string.Empty;
        /// <summary>
        /// Index into PlatformInfo.VGAInfo found by MainEntry; -1 means not set or no matching
        /// hardware ID.
        /// </summary>
        internal static int For_SPB_85_Power = -1;
        internal static bool bNV_Setting = false;
        internal static bool IsSetSmartFan = false;
        internal static CultureInfo TheCulture = CultureInfo.InvariantCulture;
        internal static bool IsExistPELRAVELRobot = false;
        internal static bool IsPELRAVELRobot_CoolorBoost = false;
        internal static Thread Thread_ReLunch_CC_Engine = null;
        /// <summary>
        /// Makes the VGA engine Destroy/Init in SESSIONCHANGE wait for any other holder of this
        /// lock.
        /// </summary>
        internal static Object LockVGAObject = new Object();
    }

    public class PluginClass : IPlugin_SDK
    {
        /// <summary>
        /// Makes the lazy creation and the Stop/Start restart of _resumeTimer one step when power
        /// events overlap.
        /// </summary>
        private readonly object _timerLock = new object();
        /// <summary>
        /// Reset on each resume and set when an unlock rebuilds the VGA or CC engine;
        /// ExecuteResumeLogic then skips SetCoolingWizard. This works only if the unlock is handled
        /// before the 2 s timer fires.
        /// </summary>
        private bool bSessionUnLockEvent = false;
        private System.Timers.Timer _resumeTimer;
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }
        public string[] DisplayName()
        {
            return DataCenter.DisplayName;
        }
        /// <summary>
        /// Runs the startup sequence and returns 1.
        /// </summary>
        public int MainEntry()
        {
            C_Log.Init(DataCenter.PlatformInfo.Path_Log, "PELRAVEL Center", "PELRAVEL Center");
            // Speed Up counts as installed only when its key exists and RunState does not contain
            // "close".
            if (C_Registry.IsKeyExist("Component\\Speed Up"))
            {
                if (C_Registry.GetKeyValue("Component\\Speed Up", "RunState").Contains("close"))
                    DataCenter.IsSpeedUpInstaqll = false;
                else
                    DataCenter.IsSpeedUpInstaqll = true;
            }
            else
            {
                DataCenter.IsSpeedUpInstaqll = false;
            }

            DataCenter._Support = new EX_Support(DataCenter.PlatformInfo);

            C_Registry.DeleteKey("Component\\Engine", "ZeroFrozrStatus");


            // LaunchStatus 2 only drops ClearMode. Otherwise a FirstLaunch marker is consumed
            // together with ClearMode; with no marker, ClearMode=1 is written and IsClearRegValue
            // becomes true.
            int KeyValue = C_Registry.GetKeyIntValue("Component\\Engine", "LaunchStatus");
            DataCenter.IsClearRegValue = false;
            if (KeyValue == 2)
            {
                C_Registry.DeleteKey("Component\\Engine", "ClearMode");
            }
            else
            {
                if (C_Registry.IsKeyNameExist("Component\\Engine", "FirstLaunch"))
                {
                    C_Registry.DeleteKey("Component\\Engine", "FirstLaunch");
                    C_Registry.DeleteKey("Component\\Engine", "ClearMode");
                }
                else
                {
                    DataCenter.IsClearRegValue = true;
                    C_Registry.SetKeyValue("Component\\Engine", "ClearMode", 1, RegistryValueKind.DWord);
                }
            }
            C_Log.Print("  ClearRegValue : " + KeyValue + " >> " + DataCenter.IsClearRegValue);
            // LaunchStatus is always left at 1. A later start finds 1, not 2, so it takes the
            // FirstLaunch/ClearMode branch unless something else rewrites the value.
            C_Registry.SetKeyValue("Component\\Engine", "LaunchStatus", 1, RegistryValueKind.DWord);

            DataCenter.VGA_Engine = new C_VGA_Engine();
            DataCenter.VGA_Engine.Process_Main();

            //--- show or hide NPU
            if (!DataCenter.PlatformInfo.CPUInfo.IsIntel)
            {
                DataCenter.GPUInfo = new C_GPUinfo();
                DataCenter.GPUInfo.CheckNPU();
            }

            DataCenter.CC_Engine = new C_CC_Engine();
            DataCenter.CC_Engine.Process_Main();
            bool support = DataCenter._Support.ParseIsSupport("AI Cooling");
            // Stored as 1 for supported and 2 for unsupported, not as 0/1.
            C_Registry.SetKeyValue("Component\\Engine", "IsSupportAICooling", support ? 1 : 2, RegistryValueKind.DWord);

            DataCenter._Common_Engine = new C_Common_Engine();
            //--- PELRAVEL notebook AIO initial force set ---
            if (DataCenter.SupportMB && DataCenter.SupportVGA)
            {
                // Exact string match on the MKT name. A default RealMode of "Balanced" is written
                // only when RealMode and EngineerMode are both blank.
                if (DataCenter.PlatformInfo.MKT.Equals("MPG H610 Trident 3 (MS-B941)") || DataCenter.PlatformInfo.MKT.Equals("Creator H610 P50 (MS-B937)"))
                {
                    if (C_Registry.IsKeyExist("Component\\User Scenario"))
                    {
                        if ((string.IsNullOrWhiteSpace(C_Registry.GetKeyValue("Component\\User Scenario\\User Scenario", "RealMode"))) &&
                            string.IsNullOrWhiteSpace(C_Registry.GetKeyValue("Component\\User Scenario\\User Scenario", "EngineerMode")))
                        {
                            C_Registry.SetKeyValue("Component\\User Scenario\\User Scenario", "RealMode", "Balanced", RegistryValueKind.String);
                        }
                    }

                    // Gives the first VGAInfo entry whose HardwareID contains any of the three
                    // IDs; FindIndex returns -1 when none match.
                    DataCenter.For_SPB_85_Power = DataCenter.PlatformInfo.VGAInfo.FindIndex(x => x.HardwareID.Contains("VEN_10DE&DEV_2503&SUBSYS_8E901462") ||
                                                                                                 x.HardwareID.Contains("VEN_10DE&DEV_2504&SUBSYS_8E901462") ||
                                                                                                 x.HardwareID.Contains("VEN_10DE&DEV_2487&SUBSYS_8E901462"));
                }
            }
            // Both "Balance" and "Balanced" map to 2. A null or unknown value, such as an unset
            // key, falls to default and yields 5.
            switch (C_Registry.GetKeyValue("Component\\User Scenario\\User Scenario", "RealMode"))
            {
                case "Performance":
                    DataCenter.SyncMode = 1;
                    break;
                case "Balance":
                case "Balanced":
                    DataCenter.SyncMode = 2;
                    break;
                case "Silent":
                    DataCenter.SyncMode = 3;
                    break;
                case "Customize":
                    DataCenter.SyncMode = 4;
                    break;
                default:
                    DataCenter.SyncMode = 5;
                    break;
            }

            if (DataCenter.SupportMB)
            {
                if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.MS_1851)
                {
                    DataCenter.SmartFAN = new C_SmartFAN();
                    DataCenter.SmartFAN.Parse_SmartFANData();
                    // Same as "!bCoolingWizard || mode != ModeSystemDefault": the sync is skipped
                    // only while the wizard is on and the mode is still the default.
                    if (!DataCenter.bCoolingWizard || (DataCenter.bCoolingWizard && DataCenter.iCoolingWizard_CurrentMode != (int)Excel_Model.ModeSystemDefault))
                        DataCenter.SmartFAN.Sync_SmartFANData(); // if Cooling Wizard, need to refer sync after profile setting... 
                }
            }

            DataCenter.NPU_Engine = new EX_NPU_Engine();
            DataCenter.NPU_Engine.Init();

            DataCenter.Disk_Engine = new EX_Disk_Engine();
            DataCenter.Disk_Engine.Init();


            // SmartFAN exists only when SupportMB is true on MS_1851, so without VGA support the
            // update thread starts only on that platform when a disk was detected.
            if (DataCenter.SupportVGA || ((DataCenter.SmartFAN != null) && DataCenter.SmartFAN.bDetectDisk))
            {
                DataCenter.Thread_Timer = new Thread(DataCenter._Common_Engine.ThreadUpdate);
                DataCenter.Thread_Timer.Start();
            }

            // Needs GPUInfo, which exists only on this same non-Intel path.
            if (!DataCenter.PlatformInfo.CPUInfo.IsIntel)
            {
                if (DataCenter.GPUInfo.isSupportNPU == true)
                {
                    DataCenter.Thread_Timer_GPU = new Thread(DataCenter._Common_Engine.ThreadUpdate_GPU);
                    DataCenter.Thread_Timer_GPU.Start();
                }
            }

            return 1;
        }
        /// <summary>
        /// Clears IsRunning, then stops the update thread, releases the CC engine and resets the
        /// VGA mode to "None" when a User Scenario module with ID &gt; 0 exists. It unloads the NPU
        /// only if it was initialised. Any exception is written to the registry, and the steps
        /// after the failing one are skipped.
        /// </summary>
        public void Release()
        {
            DataCenter.IsRunning = false;

            try
            {
                if (DataCenter.Thread_Timer != null)
                {
                    DataCenter.Thread_Timer.Interrupt();
                    DataCenter.Thread_Timer = null;
                }

                DataCenter.CC_Engine.Release_CC_Engine();

                // FindIndex returns -1 when no module named "User Scenario" exists, so the mode
                // reset is skipped.
                int iMainModuleInx = DataCenter.PlatformInfo.ModuleInfo.FindIndex(x => x.Component.Equals("User Scenario"));
                if (iMainModuleInx > -1)
                {
                    if (DataCenter.PlatformInfo.ModuleInfo[iMainModuleInx].ID > 0)//User existed
                    {
                        DataCenter.VGA_Engine.SetMode("None");
                    }
                }

                if (DataCenter.NPU_Engine.bInit == true)
                    EX_NPU_Engine.NPU_Unload();

            }
            catch (Exception e)
            { C_Registry.SetKeyValue("Component\\SDK", "Release Engine Exception", e.ToString(), RegistryValueKind.String); }
        }
        /// <summary>
        /// Stores the new platform data. It runs the cooling wizard update and profile only while
        /// no SID has been recorded yet and the incoming data carries one.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;

            if (string.IsNullOrEmpty(DataCenter.currentusersid) && !string.IsNullOrEmpty(DataCenter.PlatformInfo.CurUserSID))
            {
                if (DataCenter.bCoolingWizard)
                {
                    DataCenter.CC_Engine.CoolingWizard_Update();
                    DataCenter.CC_Engine.SetCoolingWizard();
                    C_Log.Print("  CoolingWizard Update & Set Profile...");
                }
            }
        }
        /// <summary>
        /// The reply comes wholly from C_Feedback.DataResponse.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            byte[] DestinationData = C_Feedback.DataResponse(SourceData);
            return DestinationData;
        }
        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }
        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {
        }
        /// <summary>
        /// A 2000 ms one-shot timer whose Elapsed handler runs ExecuteResumeLogic on a thread-pool
        /// thread, not on the caller's thread.
        /// </summary>
        private void InitResumeTimer()
        {
            _resumeTimer = new System.Timers.Timer(2000);
            _resumeTimer.AutoReset = false; // 僅執行一次
            _resumeTimer.Elapsed += (s, e) => ExecuteResumeLogic();
        }
        /// <summary>
        /// Sends the resume command, resyncs SmartFAN on MS_1851 and records the current user SID.
        /// It reapplies the cooling wizard only when a SID exists and no unlock rebuild has
        /// happened since the resume.
        /// </summary>
        private void ExecuteResumeLogic()
        {
            Define_Dll.SendCommand("ResumeFromSuspend");
            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.MS_1851)
            {
                if (!DataCenter.IsSetSmartFan && DataCenter.SmartFAN != null)
                {
                    // IsSetSmartFan is true only for the duration of the sync, which keeps
                    // overlapping timer runs from syncing at the same time.
                    DataCenter.IsSetSmartFan = true;
                    DataCenter.SmartFAN.Sync_SmartFANData();
                    DataCenter.IsSetSmartFan = false;
                }
            }

            DataCenter.currentusersid = DataCenter.PlatformInfo.CurUserSID;

            if (!string.IsNullOrEmpty(DataCenter.currentusersid) && !bSessionUnLockEvent)
                DataCenter.CC_Engine.SetCoolingWizard();
        }
        /// <summary>
        /// Both resume kinds arm the timer, but only PBT_APMRESUMESUSPEND sets the reread flags.
        /// Stop then Start restarts the countdown: a resume at 0 s and another at 0.5 s lead to one
        /// run at 2.5 s.
        /// </summary>
        public void Power_Event_Arrived(PowerEventType EventType)
        {
            if (EventType == PowerEventType.PBT_APMRESUMEAUTOMATIC ||
                EventType == PowerEventType.PBT_APMRESUMESUSPEND)
            {
                bSessionUnLockEvent = false;
                // The DRAM reread is requested only on MS_1920.
                if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.MS_1920 &&
                    EventType == PowerEventType.PBT_APMRESUMESUSPEND)
                {
                    DataCenter.RereadDRAM = true;
                }

                if (DataCenter.SupportVGA && EventType == PowerEventType.PBT_APMRESUMESUSPEND)
                {
                    DataCenter.RereadVGA = true;
                }
                lock (_timerLock)
                {
                    if (_resumeTimer == null)
                        InitResumeTimer();

                    _resumeTimer.Stop();
                    _resumeTimer.Start();
                }
            }
            else if (EventType == PowerEventType.PBT_APMSUSPEND)
            {
                // Suspend is passed straight to Define_Dll without touching the timer.
                Define_Dll.SendCommand("PBT_APMSUSPEND");
            }
        }
        public void ProcessChange(String Type, String Process_Name, int Process_ID)
        {
        }

        /// <summary>
        /// Acts only on unlock, and only for the reread flags that a resume set. Each flag is
        /// cleared before its work, so one unlock handles it once.
        /// </summary>
        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
            switch (WTSSESSION)
            {
                case WTSSESSION_CHANGE.WTS_SESSION_UNLOCK:
                    if (DataCenter.RereadVGA)
                    {
                        bSessionUnLockEvent = true;
                        DataCenter.RereadVGA = false;
                        C_Log.Print("VGA relaunch: waiting for lock...");
                        // Destroy runs before Init under the lock; SupportVGA then takes Init's
                        // result, so a failed reinit turns VGA support off.
                        lock (DataCenter.LockVGAObject)
                        {
                            C_Log.Print("  VGA ReLaunch...");
                            DataCenter.VGA_Engine.Destroy();
                            DataCenter.SupportVGA = DataCenter.VGA_Engine.Init();
                            C_Log.Print("  VGA engine init : " + DataCenter.SupportVGA);
                        }
                    }
                    if (DataCenter.RereadDRAM)
                    {
                        bSessionUnLockEvent = true;
                        DataCenter.RereadDRAM = false;
                        // The CC relaunch runs on its own thread, so the session handler returns
                        // without waiting for it.
                        DataCenter.Thread_ReLunch_CC_Engine = new Thread(DataCenter.CC_Engine.ReLaunchAndSetCC_Engine);
                        DataCenter.Thread_ReLunch_CC_Engine.Start();
                        C_Log.Print("  CC_Engine ReLaunch...");
                    }
                    break;
                case WTSSESSION_CHANGE.WTS_SESSION_LOCK:
                    break;
            }
        }

        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {
        }
    }
}
