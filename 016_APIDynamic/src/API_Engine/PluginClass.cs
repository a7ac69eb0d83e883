/*
 * Implements the host's plugin interface for the engine component. The host hands in the ID, the
 * feedback handler and platform info, which are stored in DataCenter; MainEntry reads that
 * platform info, so it has to be supplied first. MainEntry records launch state in the registry,
 * then creates the engines in order and starts update threads that depend on the support flags.
 * Resume events restart a single-shot timer, so bursts of events collapse into one resume pass. A
 * session unlock after an S3 resume relaunches the CC engine instead, and Release stops the
 * threads and engines.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Threading;

using Microsoft.Win32;
using CS_CommonAPI.ExtensionMethod;
using System.Timers;
using CS_CommonAPI.AppException_Log;

namespace API_Engine
{
    public class PluginClass : IPlugin_SDK
    {
        /// <summary>
        /// Created on first use and reused. _timerLock serialises creation and restarts across
        /// power-event threads.
        /// </summary>
        private System.Timers.Timer _resumeTimer;
        private readonly object _timerLock = new object();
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

        public int MainEntry()
        {
            #region Speed Up Instaqll
            // Logging is set up first because later steps call C_Log.Print.
            C_Log.Init(DataCenter.PlatformInfo.Path_Log, "PELRAVEL Center", "PELRAVEL Center");
            if (C_Registry.IsKeyExist(@"Component\Speed Up"))
            {
                // Becomes true unless RunState contains "close". A missing key gives false.
                DataCenter.IsSpeedUpInstaqll = !C_Registry.GetKeyValue(@"Component\Speed Up", "RunState").Contains("close");
            }
            else
            {
                DataCenter.IsSpeedUpInstaqll = false;
            }
            
            DataCenter._Support = new EX_Support(DataCenter.PlatformInfo);
            C_Registry.DeleteKey(@"Component\Engine", "ZeroFrozrStatus");

            
            // Example: a first run with FirstLaunch present deletes FirstLaunch and ClearMode and
            // leaves IsClearRegValue false. The next run reads LaunchStatus 1, finds no
            // FirstLaunch, and so sets IsClearRegValue and ClearMode=1. A stored 2 skips both and
            // just removes ClearMode.
            var iClearTag = C_Registry.GetKeyIntValue(@"Component\Engine", "LaunchStatus");
            DataCenter.IsClearRegValue = false;

            if (iClearTag != 2)
            {
                if(C_Registry.IsKeyNameExist(@"Component\Engine", "FirstLaunch"))
                {
                    //第一次登內, 清除
                    C_Registry.DeleteKey(@"Component\Engine", "FirstLaunch");
                    C_Registry.DeleteKey(@"Component\Engine", "ClearMode");
                }
                else
                {
                    DataCenter.IsClearRegValue = true;
                    C_Registry.SetKeyValue(@"Component\Engine", "ClearMode", 1, RegistryValueKind.DWord);
                }
            }
            else
            {
                C_Registry.DeleteKey(@"Component\Engine", "ClearMode");
            }

            C_Log.Print("  ClearRegValue : " + iClearTag.ToString() + " >> " + DataCenter.IsClearRegValue.ToString());

            // Written after the check above, so the next launch sees 1 unless LaunchStatus is
            // later set to 2.
            C_Registry.SetKeyValue(@"Component\Engine", "LaunchStatus", 1, RegistryValueKind.DWord);
            #endregion
            DataCenter.VGA_Engine = new C_VGA_Engine();
            DataCenter.VGA_Engine.Process_Main();

            if (!DataCenter.PlatformInfo.CPUInfo.IsIntel)
            {
                DataCenter.GPUInfo = new C_GPUinfo();
                DataCenter.GPUInfo.CheckNPU();
            }
            

            DataCenter.CC_Engine = new C_CC_Engine();
            DataCenter.CC_Engine.Process_Main();

            bool isAICoolingSupported = DataCenter._Support.ParseIsSupport("AI Cooling");
            // 1 means supported and 2 means not supported.
            C_Registry.SetKeyValue(@"Component\Engine", "IsSupportAICooling", isAICoolingSupported ? 1 : 2, RegistryValueKind.DWord);

            DataCenter._Common_Engine = new C_Common_Engine();

            if (DataCenter.SupportMB && DataCenter.SupportVGA)
            {
                // On these two boards, a blank RealMode and a blank EngineerMode are seeded with
                // "Balanced", so the switch below gives SyncMode 2.
                if (DataCenter.PlatformInfo.MKT.Equals("MPG H610 Trident 3 (MS-B941)") || DataCenter.PlatformInfo.MKT.Equals("Creator H610 P50 (MS-B937)"))
                {
                    //FAN頻率問題
                    if (C_Registry.IsKeyExist(@"Component\User Scenario"))
                    {
                        if (string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\User Scenario\User Scenario", "RealMode"))
                            && string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\User Scenario\User Scenario", "EngineerMode")))
                        {
                            C_Registry.SetKeyValue(@"Component\User Scenario\User Scenario", "RealMode", "Balanced", RegistryValueKind.String);
                        }
                    }


                    // Finds the first graphics entry whose hardware ID contains one of these IDs,
                    // or -1 if none does.
                    DataCenter.For_SPB_85_Power = DataCenter.PlatformInfo.VGAInfo.FindIndex(x => x.HardwareID.Contains("VEN_10DE&DEV_2503&SUBSYS_8E901462") || x.HardwareID.Contains("VEN_10DE&DEV_2504&SUBSYS_8E901462") || x.HardwareID.Contains("VEN_10DE&DEV_2487&SUBSYS_8E901462"));
                }
            }
            // Here the match is on "Balance", and the default written above, "Balanced", maps to the
            // same SyncMode 2.
            switch (C_Registry.GetKeyValue(@"Component\User Scenario\User Scenario", "RealMode"))
            {
                // Any RealMode value not listed, including a missing one, falls to SyncMode 5.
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
            if (DataCenter.SupportMB && DataCenter.PlatformInfo.PlatformType == Enum_Platform.NV)
            {
                // SmartFAN exists only for motherboard support on the NV platform. It stays null
                // elsewhere, which is why later uses check it for null.
                DataCenter.SmartFAN = new C_SmartFAN();
                DataCenter.SmartFAN.Parse_SmartFANData();
                // The startup sync is skipped when the cooling wizard is on and its mode is 2.
                if (DataCenter.bCoolingWizard && DataCenter.bCoolingWizard && DataCenter.iCoolingWizard_CurrentMode == 2){}
                else
                    DataCenter.SmartFAN.Sync_SmartFANData();
            }

            DataCenter.NPU_Engine = new EX_NPU_Engine();
            DataCenter.NPU_Engine.Init();

            DataCenter.Disk_Engine = new EX_Disk_Engine();
            DataCenter.Disk_Engine.Init();

            // The common update thread runs when graphics support is present or when SmartFAN
            // detected a disk.
            if (DataCenter.SupportVGA || (DataCenter.SmartFAN != null && DataCenter.SmartFAN.bDetectDisk))
            {
                DataCenter.Thread_Timer = new Thread(new ThreadStart(DataCenter._Common_Engine.ThreadUpdate));
                DataCenter.Thread_Timer.Start();
            }
            if (!DataCenter.PlatformInfo.CPUInfo.IsIntel)
            {
                // GPUInfo is non-null here because the same non-Intel check created it above. The
                // GPU thread starts only when an NPU is supported.
                if (DataCenter.GPUInfo.isSupportNPU)
                {
                    DataCenter.Thread_Timer_GPU = new Thread(new ThreadStart(DataCenter._Common_Engine.ThreadUpdate_GPU));
                    DataCenter.Thread_Timer_GPU.Start();
                }
            }

            // The result is 1 whenever the method returns normally.
            return 1;
        }
        /// <summary>
        /// IsRunning is cleared first, then Interrupt wakes the timer thread if it is blocked in a
        /// sleep or wait. Any exception is written to the SDK registry key instead of being thrown,
        /// so the steps after the failing one are skipped.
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

                //根據User Scenario的容量>0來判斷User Scenario已經有完成Power Lock 的Mode Infomation
                int index = DataCenter.PlatformInfo.ModuleInfo.FindIndex(x => x.Component.Equals("User Scenario"));
                // The mode is reset only when a "User Scenario" module exists and its ID is above
                // 0.
                if (index > -1 && DataCenter.PlatformInfo.ModuleInfo[index].ID > 0)
                {
                    DataCenter.VGA_Engine.SetMode("None");
                }

                //NPU Unload
                if (DataCenter.NPU_Engine.bInit) EX_NPU_Engine.NPU_Unload();
            }
            catch (Exception ex)
            {
                C_Registry.SetKeyValue(@"Component\SDK", "Release Engine Exception", ex.ToString(), RegistryValueKind.String);
            }
        }

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;
            // currentusersid is assigned only by the resume logic. Until then, every call that
            // carries a non-empty SID re-applies the cooling-wizard profile.
            if (string.IsNullOrEmpty(DataCenter.currentusersid) && !string.IsNullOrEmpty(DataCenter.PlatformInfo.CurUserSID))
            {
                //First Setting...
                if (DataCenter.bCoolingWizard)
                {
                    DataCenter.CC_Engine.CoolingWizard_Update();
                    DataCenter.CC_Engine.SetCoolingWizard();
                    C_Log.Print("  CoolingWizard Update & Set Profile...");
                }
            }
        }

        public byte[] Transfer_Command(byte[] SourceData)
        {
            return C_Feedback.DataResponse(SourceData);
        }

        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        public void USB_Event_Arrived(USBEventType EventType, String DeviceID)
        {
        }

        private bool bSessionUnLockEvent = false;


        //計時器啟動/重設
        private void InitResumeTimer()
        {
            // Fires once, 2000 ms after each Start, because AutoReset is false.
            _resumeTimer = new System.Timers.Timer(2000);
            _resumeTimer.AutoReset = false;
            _resumeTimer.Elapsed += (s, e) => ExecuteResumeLogic();
        }

        /// <summary>
        /// Runs on a timer thread-pool thread after the resume debounce.
        /// </summary>
        private void ExecuteResumeLogic()
        {
            Define_Dll.SendCommand("ResumeFromSuspend");
            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.NV)
            {
                if (!DataCenter.IsSetSmartFan && DataCenter.SmartFAN != null)
                {
                    DataCenter.IsSetSmartFan = true;
                    //add for NVIDIA GPU Road Map
                    DataCenter.SmartFAN.Sync_SmartFANData();
                    DataCenter.IsSetSmartFan = false;
                }
            }
            DataCenter.currentusersid = DataCenter.PlatformInfo.CurUserSID;

            // The profile is skipped when an unlock has already started the CC engine relaunch for
            // this resume.
            if (!string.IsNullOrEmpty(DataCenter.currentusersid) && !bSessionUnLockEvent) DataCenter.CC_Engine.SetCoolingWizard();
        }
        public void Power_Event_Arrived(PowerEventType EventType)
        {
            // Windows 喚醒或 Windows 以外其他形式的喚醒（如 USB/Modem）
            // 註:唯有 QMI/MODEM 肯定會進來
            // Resume恢復 = 7
            if (EventType == PowerEventType.RESUMESUSPEND || EventType == PowerEventType.SUSPEND_RESUME)
            {
                // Cleared on each resume, so only an unlock after this resume can suppress the
                // profile step.
                bSessionUnLockEvent = false;
                // For S3 on ADL_Sku_H, the DRAM re-read is deferred to the next unlock instead of
                // being done in the resume path.
                if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.ADL_Sku_H && EventType == PowerEventType.SUSPEND_RESUME)
                {//Lowering the resume latency for S3 state
                    DataCenter.RereadDRAM = true;
                }
                lock (_timerLock)
                {
                    if (_resumeTimer == null) InitResumeTimer();
                    // 快速重置計時器
                    _resumeTimer.Stop();
                    _resumeTimer.Start();
                }
            }
            else if(EventType == PowerEventType.SUSPEND)
            {
                // Suspend is forwarded at once, without the timer.
                Define_Dll.SendCommand("PBT_APMSUSPEND");
            }
        }

        public void ProcessChange(String Type, String Process_Name, int Process_ID)
        {
        }

        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
            switch (WTSSESSION)
            {
                case WTSSESSION_CHANGE.UNLOCK:
                    // Consumes RereadDRAM so each S3 resume causes at most one relaunch. Setting
                    // bSessionUnLockEvent makes a still-pending resume pass skip SetCoolingWizard.
                    if (DataCenter.RereadDRAM)
                    {
                        bSessionUnLockEvent = true;
                        DataCenter.RereadDRAM = false;
                        DataCenter.Thread_ReLunch_CC_Engine = new Thread(new ThreadStart(DataCenter.CC_Engine.ReLaunchAndSetCC_Engine));
                        DataCenter.Thread_ReLunch_CC_Engine.Start();
                        C_Log.Print("  CC_Engine ReLaunch...");
                    }
                    break;
                case WTSSESSION_CHANGE.LOGON:
                    break;
            }
        }

        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {
        }
    }
}
