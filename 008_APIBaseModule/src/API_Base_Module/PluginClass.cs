/*
 * Drives notebook performance scenarios, fan, display and keyboard features from UI byte commands,
 * firmware WMI events, registry value changes, and power and session notifications. MainEntry has
 * to run first: it connects the service pipe, seeds registry defaults, builds the shared
 * DataCenter and UserScenario state, creates the timers and starts the watchers that later
 * handlers rely on. Scenario requests mostly pass through a registry request value.
 * Watcher_EventArrived stores a target in DataCenter.scenarioIndex and restarts shiftTimer, and
 * T1_Elapsed applies it two seconds later. Power and app-state handlers pick scenarios from
 * battery thresholds and launch helper executables through the pipe service.
 */
using CS_CommonAPI;
using IXTERIO;
using NamedPipeClientLib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Windows.Devices.Power;
using System.Timers;
using API_Base_Module._Feature;

namespace API_Base_Module
{
    /// <summary>
    /// Handlers here run on different threads: host calls, WMI watcher callbacks, System.Timers
    /// pool threads and two threads started by MainEntry. They share the static fields below and
    /// the static DataCenter and UserScenario state, so a change in one flow can change what
    /// another flow reads.
    /// </summary>
    public class PluginClass : IPlugin_SDK
    {
        #region ===== API interface related processing =====
        #region Transfer_StructData

        /// <summary>
        /// Deliver platform related information.
        /// </summary>
        /// <param name="PlatformInfo"></param>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // MainEntry reads UI_Platform from this struct, and many handlers build helper
            // executable paths from Path_Root, so the host is expected to deliver it before
            // calling MainEntry.
            DataCenter.PlatformInfo = PlatformInfo;
        }
        #endregion

        #region Transfer_Command

        /// <summary>
        /// Receive commands from UI
        /// </summary>
        /// <param name="SourceData"></param>
        /// <returns></returns>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Null or empty input matches no command and goes straight to the reply at the end.
            // That reply is "1" before MainEntry finishes and the C_Feedback response afterwards.
            if (SourceData == null || SourceData.Length == 0)
            {
            }
            else
            {
                // Each branch compares the first 8 bytes of SourceData with a DataCenter command
                // constant, and a result of 0 means they match. Only the first matching branch
                // runs. Every path except a valid version string ends in the shared reply below.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                    // The remaining bytes are UTF-8 version text. Malformed text gets the reply
                    // below, as an unknown command does.
                    byte[] data = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, data, 0, data.Length);
                    // Version.TryParse needs two to four dot-separated numeric parts. So "1.2.3"
                    // returns "1" here at once, even before initialization has finished, while "1"
                    // or "abc" falls through to the normal reply. The parsed version itself is
                    // discarded; only its validity matters.
                    if (Version.TryParse(Encoding.UTF8.GetString(data), out _))
                        return Encoding.ASCII.GetBytes("1");
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_AI_Gaming, 0, 8) == 0)
                {
                    // runAI_Mode stays true until the AI_Non command. While it is set and the AI
                    // engine is installed, AggregateBattery_ReportUpdated skips its automatic
                    // scenario changes. Boards whose BaseBoardProduct contains 15M3 or 15M4 get
                    // scenario 2 here, and all others get scenario 1.
                    DataCenter.runAI_Mode = true;
                    if (DataCenter.BaseBoardProduct.Contains("15M3") || DataCenter.BaseBoardProduct.Contains("15M4"))
                    {
                        // A scenarioIndex of -1 means no scenario is pending, so the mode is
                        // applied at once. Otherwise the index is stored and
                        // UserScenario.shiftTimer is stopped and started again, leaving the stored
                        // index for that timer's handler. In a burst of commands, only the last
                        // index stays stored. The same pattern repeats in the branches below.
                        if (DataCenter.scenarioIndex == -1)
                        {
                            UserScenario.SetScenarioMode(null, 2);
                        }
                        else
                        {
                            DataCenter.scenarioIndex = 2;
                            UserScenario.shiftTimer.Stop();
                            UserScenario.shiftTimer.Start();
                        }
                    }
                    else
                    {
                        if (DataCenter.scenarioIndex == -1)
                        {
                            UserScenario.SetScenarioMode(null, 1);
                        }
                        else
                        {
                            DataCenter.scenarioIndex = 1;
                            UserScenario.shiftTimer.Stop();
                            UserScenario.shiftTimer.Start();
                        }
                    }
                    // Only the gaming command runs ReleaseMemory. It forces a collection in this
                    // process and then asks Windows to trim the working set of every process it
                    // can open. This runs synchronously on the command thread before the reply is
                    // built.
                    ReleaseMemory();
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_AI_Work, 0, 8) == 0)
                {
                    // Picks the same scenario as the gaming command, without the memory trim.
                    DataCenter.runAI_Mode = true;

                    if (DataCenter.BaseBoardProduct.Contains("15M3") || DataCenter.BaseBoardProduct.Contains("15M4"))
                    {
                        if (DataCenter.scenarioIndex == -1)
                        {
                            UserScenario.SetScenarioMode(null, 2);
                        }
                        else
                        {
                            DataCenter.scenarioIndex = 2;
                            UserScenario.shiftTimer.Stop();
                            UserScenario.shiftTimer.Start();
                        }
                    }
                    else
                    {
                        if (DataCenter.scenarioIndex == -1)
                        {
                            UserScenario.SetScenarioMode(null, 1);
                        }
                        else
                        {
                            DataCenter.scenarioIndex = 1;
                            UserScenario.shiftTimer.Stop();
                            UserScenario.shiftTimer.Start();
                        }
                    }


                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_AI_Meeting, 0, 8) == 0)
                {
                    // The meeting and entertainment commands both target scenario 4 on every board
                    // and set runAI_Mode like the other AI commands.
                    DataCenter.runAI_Mode = true;
                    if (DataCenter.scenarioIndex == -1)
                    {
                        UserScenario.SetScenarioMode(null, 4);
                    }
                    else
                    {
                        DataCenter.scenarioIndex = 4;
                        UserScenario.shiftTimer.Stop();
                        UserScenario.shiftTimer.Start();
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_AI_Enterainment, 0, 8) == 0)
                {
                    DataCenter.runAI_Mode = true;
                    if (DataCenter.scenarioIndex == -1)
                    {
                        UserScenario.SetScenarioMode(null, 4);
                    }
                    else
                    {
                        DataCenter.scenarioIndex = 4;
                        UserScenario.shiftTimer.Stop();
                        UserScenario.shiftTimer.Start();
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SetSurge, 0, 8) == 0)
                {
                    // Unlike the AI commands, SetSurge leaves runAI_Mode as it is and only
                    // requests scenario 1.
                    if (DataCenter.scenarioIndex == -1)
                    {
                        UserScenario.SetScenarioMode(null, 1);
                    }
                    else
                    {
                        DataCenter.scenarioIndex = 1;
                        UserScenario.shiftTimer.Stop();
                        UserScenario.shiftTimer.Start();
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_ManualONCommand, 0, 8) == 0)
                {
                    // The manual ON and OFF commands write the same Performance values that
                    // MainEntry writes at startup: 6 with Support_TDP on and 3 with it off. This
                    // keeps the registry value and the flag paired.
                    UserScenario.Support_TDP = true;
                    C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "Performance", 6, RegistryValueKind.DWord);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_ManualOFCommand, 0, 8) == 0)
                {
                    UserScenario.Support_TDP = false;
                    C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "Performance", 3, RegistryValueKind.DWord);
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_ResetCommand, 0, 8) == 0)
                {
                    // ResetCommand is a static call on C_GeneralSettings. This branch changes
                    // neither the scenario nor runAI_Mode.
                    C_GeneralSettings.ResetCommand();
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_AI_Non, 0, 8) == 0)
                {
                    // Clearing runAI_Mode lets the battery handler switch scenarios again. On AC
                    // the target is scenario 2. On battery the target depends on BatteryMode and
                    // the charge level.
                    DataCenter.runAI_Mode = false;
                    if (System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus == PowerLineStatus.Online)
                    {
                        if (DataCenter.scenarioIndex == -1)
                        {
                            UserScenario.SetScenarioMode(null, 2);
                        }
                        else
                        {
                            DataCenter.scenarioIndex = 2;
                            UserScenario.shiftTimer.Stop();
                            UserScenario.shiftTimer.Start();
                        }

                    }
                    else
                    {
                        // With BatteryMode 1, the charge is compared with a threshold chosen by
                        // IntelligentPower. Values 0 to 4 map to 10, 20, 30, 40 and 50 percent,
                        // and any other value, including -1 for a missing one, keeps 30.
                        // BatteryLifePercent is a fraction, so 0.25 becomes 25, and the cast
                        // truncates 0.299 to 29. Example: IntelligentPower 1 gives 20; with 25
                        // percent left, 20 >= 25 fails and scenario 2 is requested.
                        if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "BatteryMode"))
                        {
                            int OSBatteryValue = (int)((System.Windows.Forms.SystemInformation.PowerStatus.BatteryLifePercent) * 100f);
                            int SwitchValue = 30;
                            switch (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "IntelligentPower"))
                            {
                                case 0:
                                    SwitchValue = 10;
                                    break;
                                case 1:
                                    SwitchValue = 20;
                                    break;
                                case 2:
                                    SwitchValue = 30;
                                    break;
                                case 3:
                                    SwitchValue = 40;
                                    break;
                                case 4:
                                    SwitchValue = 50;
                                    break;
                                default:
                                    break;
                            }
                            // At or below the threshold, scenario 4 is requested. Nothing is done
                            // when the current scenario is already 4, so repeated commands do not
                            // restart the timer.
                            if (SwitchValue >= OSBatteryValue)
                            {
                                if (UserScenario.Scenario_Info.Index != 4)
                                {
                                    if (DataCenter.scenarioIndex == -1)
                                    {
                                        UserScenario.SetScenarioMode(null, 4);
                                    }
                                    else
                                    {
                                        DataCenter.scenarioIndex = 4;
                                        UserScenario.shiftTimer.Stop();
                                        UserScenario.shiftTimer.Start();
                                    }

                                }
                            }
                            else
                            {
                                if (DataCenter.scenarioIndex == -1)
                                {
                                    UserScenario.SetScenarioMode(null, 2);
                                }
                                else
                                {
                                    DataCenter.scenarioIndex = 2;
                                    UserScenario.shiftTimer.Stop();
                                    UserScenario.shiftTimer.Start();
                                }
                            }
                        }
                        else
                        {
                            // With BatteryMode other than 1, running on battery leads to scenario
                            // 4 whatever the charge. This is again skipped when scenario 4 is
                            // already active.
                            if (UserScenario.Scenario_Info.Index != 4)
                            {
                                if (DataCenter.scenarioIndex == -1)
                                {
                                    UserScenario.SetScenarioMode(null, 4);
                                }
                                else
                                {
                                    DataCenter.scenarioIndex = 4;
                                    UserScenario.shiftTimer.Stop();
                                    UserScenario.shiftTimer.Start();
                                }
                            }
                        }
                        
                    }

                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_AI_Special, 0, 8) == 0)
                {
                    // The special AI command targets scenario 1 on every board.
                    DataCenter.runAI_Mode = true;
                    if (DataCenter.scenarioIndex == -1)
                    {
                        UserScenario.SetScenarioMode(null, 1);
                    }
                    else
                    {
                        DataCenter.scenarioIndex = 1;
                        UserScenario.shiftTimer.Stop();
                        UserScenario.shiftTimer.Start();
                    }
                }

            }

            //回應
            if (isInit_Success)
                return C_Feedback.DataResponse(SourceData, isNewCreator);
            else
                return Encoding.ASCII.GetBytes("1");
        }
        #endregion

        #region Transfer_ToAPI

        /// <summary>
        /// The stored callback is how this plugin pushes data back to the host. GametStatus calls
        /// it with "Game Highlights" after polling for game data.
        /// </summary>
        public void Transfer_ToAPI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }

        #endregion

        #region USB_Event_Arrived

        public void USB_Event_Arrived(USBEventType EventType, string DeviceID)
        {
        }
        #endregion

        #region Power_Event_Arrived

        /// <summary>
        /// Only PBT_APMRESUMEAUTOMATIC is handled; every other power event type falls to the empty
        /// default.
        /// </summary>
        public void Power_Event_Arrived(PowerEventType EventType)
        {
            switch (EventType)
            {
                case PowerEventType.PBT_APMRESUMEAUTOMATIC:
                    // isResume is static and is set before any work, so a second resume
                    // notification that arrives while the first is still being handled is ignored.
                    // The finally block below clears it even when a step throws, so later resumes
                    // are not locked out.
                    if (!isResume)
                    {
                        isResume = true;
                        try
                        {
                            // The registry marker is written first. Then UserScenario and the
                            // general settings object each run their own resume logic before the
                            // power source is checked.
                            C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "isResume", 2, RegistryValueKind.DWord);
                            UserScenario.ResumeAutomatic();
                            DataCenter._generalSettings.ResumeAutomatic();
                            // On AC, any running CalvaRo process is killed. On battery, CalvaRo is
                            // started through the pipe service only when CheckAdapterStatus
                            // reports false. Logon, the end of MainEntry and the adapter warning
                            // event use the same adapter check.
                            if (System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus == PowerLineStatus.Online)
                            {
                                foreach (var item in Process.GetProcessesByName("CalvaRo"))
                                {
                                    item.Kill();
                                }
                            }
                            else
                            {
                                bool isSupport = CheckAdapterStatus();
                                if (!isSupport)
                                {
                                    int ret = -1;
                                    bool HasExited = false;
                                    NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                                    {
                                        FileName = DataCenter.PlatformInfo.Path_Root + "CalvaRo.exe",
                                    }, out ret, out HasExited);
                                }

                            }
                            // Calling the battery handler with null arguments re-checks power
                            // after sleep. The handler compares against the cached
                            // DataCenter.PowerLineStatus_AC, so AC or battery transition work runs
                            // only if the power source changed during sleep. The intelligent
                            // battery threshold check still runs whenever the machine resumes on
                            // battery.
                            AggregateBattery_ReportUpdated(null, null);
                        }
                        finally
                        {
                            isResume = false;
                        }
                        //比電腦解鎖略慢一步
                        if (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent") == 2)
                        {
                            ACA_Timer.Stop();
                            ACA_Timer.Start();
                        }
                    }
                    break;
                default:
                    break;
            }

        }
        #endregion

        #endregion

        #region ===== PELRAVEL define event =====
        private uint WM_CLOSE = 0x0010;
        /// <summary>
        /// WMIEventMath maps the low byte of each firmware event to this enum. It acts only on
        /// ShiftingSpeed, WMIEvent_ECO, CoolerBoost, Mystic, Crosshair and WarningNotice_Adapter;
        /// the other members and any unlisted byte fall through its switch without effect. Changing
        /// a value here changes which firmware event it matches.
        /// </summary>
        private enum WMIEventCode
        {
            UserDefine = 0x6F,             //111
            DeviceKey = 0x46,              //70
            BrightnessDown = 0x62,
            BrightnessUp = 0x63,           //99
            OnlineBrocasting = 0x2C,
            MediaPlayer = 0x17,
            ShiftingSpeed = 0x1D,
            WMIEvent_ECO = 0x79,
            CoolerBoost = 4,
            Webcam = 0x57,
            Graphics_switch = 53,
            UserDefine2 = 0x7F,
            MeetMode = 0x3E,
            MonitorOff_New = 75,
            MonitorOff = 0x59,
            QuickCharge = 0x53,
            Microphone = 0x19,
            ScreenRotate = 0x39,
            Mystic = 0x66,
            Crosshair = 0x51,
            TurnOnCameraAP = 3,
            CallBluetoothSettingsPage = 0x78,
            WarningNotice_Adapter = 0x61
        }
        #endregion

        /// <summary>
        /// The constructor does nothing. All setup, including creation of the static timers,
        /// happens in MainEntry, so handlers that use those timers depend on MainEntry having run.
        /// </summary>
        public PluginClass() { }
        /// <summary>
        /// isInit stays true until MainEntry has made its first battery check. While it is true, a
        /// battery report in BatteryMode other than 1 applies scenario 4 directly and returns, when
        /// the intelligent conditions hold. Afterwards the same case launches the helper with
        /// argument 25 and goes through UserScenario.shiftTimer instead.
        /// </summary>
        private bool isInit = true;
        /// <summary>
        /// These static one-shot timers are created in MainEntry. shiftTimer (2 s) runs T1_Elapsed
        /// to apply a pending scenario request. ACA_Timer (2 s) runs ACA_Timer_Elapsed, and
        /// CoolerBoost_Timer (30 s) ends a fan boost. UserScenario.shiftTimer, used by other
        /// handlers, is a different timer.
        /// </summary>
        private static System.Timers.Timer shiftTimer = null;
        private static System.Timers.Timer ACA_Timer = null;
        private static System.Timers.Timer CoolerBoost_Timer = null;
        /// <summary>
        /// True while a fan boost from request 1001 is active. Further 1001 requests during the
        /// window only extend it instead of setting the fan again. The flag is cleared when
        /// CoolerBoost_Timer elapses.
        /// </summary>
        private static bool CoolerBoost_TimerIsEnable = false;
        /// <summary>
        /// Set by the listener thread that MainEntry starts. The watcher delivers firmware events
        /// to WMIEventWatcher_EventArrived.
        /// </summary>
        private System.Management.ManagementEventWatcher WMIEventWatcher;
        /// <summary>
        /// Filled by loadRecord, one entry per present value under the Record key.
        /// </summary>
        private static List<CodeData> L_CodeData = new List<CodeData>();

        /// <summary>
        /// Subscribes to the firmware event class in root\WMI and routes its events to
        /// WMIEventWatcher_EventArrived. A failed connection or query is swallowed, and the plugin
        /// keeps running without hardware key events.
        /// </summary>
        private void InitWMIEventWatcher()
        {
            try
            {
                WqlEventQuery query = new WqlEventQuery("SELECT * FROM PELRAVEL_Event");

                ManagementScope scope = new ManagementScope(@"\\.\root\WMI");
                scope.Connect();
                if (scope.IsConnected)
                {
                    WMIEventWatcher = new ManagementEventWatcher(scope, query);
                    WMIEventWatcher.EventArrived += new EventArrivedEventHandler(WMIEventWatcher_EventArrived);
                    WMIEventWatcher.Start();
                }
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Static and true by default. It selects the gaming and creator objects in MainEntry and
        /// ProcessChange and is passed to C_Feedback when building replies.
        /// </summary>
        public static bool isNewCreator = true;


        /// <summary>
        /// Load a recorded registry value into the code data list.
        /// </summary>
        /// <param name="recordDate"></param>
        /// <param name="key"></param>
        private static void loadRecord(int recordDate, string key)
        {
            // Like every registry check in this class, -1 is treated as a missing value, so only
            // present values become records. Comparing through ToString has the same effect as ret
            // != -1.
            int ret = C_Registry.GetKeyIntValue(@"Component\Base Module\Record", key);
            if (ret.ToString() != "-1")
            {
                // recordDate goes to the DateTime(long ticks) constructor, so Ticks equals
                // recordDate and Date holds the same number as text. For recordDate 5, Date is "5"
                // and Ticks is 5. Data re-reads the registry value and stores it as text.
                DateTime dt = new DateTime(recordDate);
                CodeData CD = new CodeData();
                CD.Date = recordDate.ToString();
                CD.Ticks = dt.Ticks;
                CD.Code = key;
                CD.Data = C_Registry.GetKeyIntValue(@"Component\Base Module\Record", key).ToString();
                L_CodeData.Add(CD);
            }

        }

        /// <summary>
        /// Set to true near the end of MainEntry, after the registry watchers are in place. Until
        /// then, Transfer_Command answers every command except a valid version with "1" instead of
        /// a C_Feedback response.
        /// </summary>
        private static bool isInit_Success = false;
        public bool ExistsTrueColor { 
            // The getter re-reads TrueColorSupport on every access and overwrites the backing
            // field, so a value assigned through the setter lasts only until the next read. Only a
            // registry value of exactly 1 counts as support; 0, -1 or anything else reads as
            // false.
            get {
                if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "TrueColorSupport"))
                {
                    ExistsTrueColor1 = true;
                }
                else
                {
                    ExistsTrueColor1 = false;
                }
                return ExistsTrueColor1;
            } 
            set { ExistsTrueColor1 = value; } 
        }



        // general
        /// <summary>
        /// Windows related notifications and registration.
        /// </summary>
        /// <returns></returns>
        /// 
        public int MainEntry()
        {
            #region connect named pipe
            // The service pipe is tried once and then retried every second. The loop stops after
            // ten attempts and a last one-second wait, and startup continues even when no
            // connection was made. Later registry writes and executable launches through
            // NativeNamedPipeClient use this pipe.
            var isPipeConnected = NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            int count = 0;
            while (!isPipeConnected)
            {
                count++;
                SpinWait.SpinUntil(() => false, 1000);
                if (count == 10)
                {
                    break;
                }
                isPipeConnected = NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            }
            #endregion
            // The WMI ACPI helper has to exist before Manaul_DataList and CheckAdapterStatus run,
            // since both invoke methods on it.
            DataCenter._wmiAcpiLib2 = new WmiAcpiLib2();
            // Mystic is reset to 0 through the service at every start. The first Mystic key event
            // then writes 1 without the reset-and-wait step in WMIEventMath.
            string WOW6432_UserScenario_KEY = @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario";
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                       WOW6432_UserScenario_KEY, "Mystic", "0");
            // Values under the NB key are written with Registry.SetValue directly, while the
            // Mystic and Intelligent defaults go through the pipe service.
            string WOW6432_NB_KEY = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\NB";
            Registry.SetValue(WOW6432_NB_KEY, "UserScenario_Count", "5", RegistryValueKind.String);
            Registry.SetValue(WOW6432_NB_KEY, "Graphics_switch", "0", RegistryValueKind.String);
            RegistryKey rkAdapter = Registry.LocalMachine;

            // The BIOS description key supplies two values. SystemProductName becomes the
            // marketing name and feeds the ambient silent check. BaseBoardProduct selects the
            // manual power table and the 15M3/15M4 scenario choice in Transfer_Command.
            rkAdapter = rkAdapter.OpenSubKey(@"HARDWARE\DESCRIPTION\System\BIOS", true);
            string SyetemProductID = rkAdapter.GetValue("SystemProductName").ToString();
            DataCenter.BaseBoardProduct = rkAdapter.GetValue("BaseBoardProduct").ToString();

            C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "CenterRun", "1", RegistryValueKind.DWord);

            // A missing Intelligent value gets a first default: 0 when the AI engine component has
            // a version entry, 1 otherwise.
            int intelligentValue = C_Registry.GetKeyIntValue(@"Component\Base Module\\User Scenario\", "Intelligent");
            if (intelligentValue == -1)
            {
                if (!String.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\AI Engine", "Version")))
                {
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                       WOW6432_UserScenario_KEY, "Intelligent", "0");
                }
                else
                {
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                       WOW6432_UserScenario_KEY, "Intelligent", "1");
                }
            }

            try
            {
                // IsQuietMode is 1 only for a BIOS version containing 15M3 whose last
                // dot-separated part is a number above 114. For example, "X15M3.115" gives 1,
                // "X15M3.114" gives 0, and "X15M3.1A" fails to parse and gives 0. Other boards,
                // and any exception while reading the value, also write 0.
                var BIOSV = rkAdapter.GetValue("BIOSVersion").ToString();
                if (BIOSV.Contains("15M3"))
                {
                    int bios_version;
                    if (int.TryParse(BIOSV.Split('.').Last(),out bios_version))
                    {

                        if (bios_version > 114)
                        {
                            C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "IsQuietMode", "1", RegistryValueKind.DWord);
                        }
                        else
                        {
                            C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "IsQuietMode", "0", RegistryValueKind.DWord);
                        }
                    }
                    else
                    {
                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "IsQuietMode", "0", RegistryValueKind.DWord);
                    }

                }
                else
                {
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "IsQuietMode", "0", RegistryValueKind.DWord);
                }
            }
            catch(Exception ex)
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "IsQuietMode", "0", RegistryValueKind.DWord);
            }


            int settingValue = 0;

            string AutomaticReset = String.Empty;
            try
            {
                // Registry.GetValue returns null when the NB key itself is missing, and ToString
                // then throws; the catch leaves the value empty.
                AutomaticReset = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\NB", "LCID_System", "").ToString();
            }
            catch
            {
            }
            // An empty LCID_System and the value 2052 take the same path. Manaul_DataList runs
            // when Manual\PL1 is missing; otherwise the existing manual data is kept and
            // Support_TDP is set. Any other LCID writes IsPRC 0 and Manual 0 and leaves
            // Support_TDP as it is.
            if (String.IsNullOrWhiteSpace(AutomaticReset))
            {
                AutomaticReset = CultureInfo.CurrentUICulture.LCID.ToString();
                if (-1 == C_Registry.GetKeyIntValue(@"Component\Base Module\Manual", "PL1"))
                {
                    Manaul_DataList(DataCenter.BaseBoardProduct);
                }
                else
                {
                    UserScenario.Support_TDP = true;
                    Registry.SetValue(WOW6432_NB_KEY, "IsPRC", "1", RegistryValueKind.DWord);
                }
            }
            else
            {
                if (AutomaticReset == "2052")
                {
                    if (-1 == C_Registry.GetKeyIntValue(@"Component\Base Module\Manual", "PL1"))
                    {
                        Manaul_DataList(DataCenter.BaseBoardProduct);
                    }
                    else
                    {
                        UserScenario.Support_TDP = true;
                        Registry.SetValue(WOW6432_NB_KEY, "IsPRC", "1", RegistryValueKind.DWord);
                    }
                }
                else
                {
                    Registry.SetValue(WOW6432_NB_KEY, "IsPRC", "0", RegistryValueKind.DWord);
                    Registry.SetValue(WOW6432_NB_KEY, "Manual", "0", RegistryValueKind.DWord);
                }
            }
            #region 初始化BC Manual

            // Support_TDP, set above or by Manaul_DataList, picks Performance 6 or 3 in
            // 4_Scenario, the same pair the manual ON and OFF commands write. Boards MS-1824 and
            // MS-15M3 also get Support_PRC and, with it, 3_Scenario Fan 3.
            if (UserScenario.Support_TDP)
            {
                C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "Performance", 6, RegistryValueKind.DWord);
                if (rkAdapter.GetValue("BaseBoardProduct").ToString() == "MS-1824" || rkAdapter.GetValue("BaseBoardProduct").ToString() == "MS-15M3")
                {
                    UserScenario.Support_PRC = true;

                }
                if (UserScenario.Support_PRC)
                {
                    C_Registry.SetKeyValue(@"Component\Base Module\3_Scenario\", "Fan", 3, RegistryValueKind.DWord);
                }
            }
            else
            {
                C_Registry.SetKeyValue(@"Component\Base Module\4_Scenario\", "Performance", 3, RegistryValueKind.DWord);
            }



            #endregion

            #region 初始化Ambient Silent AI
            // AmbientSilentAI launches its helper with -ver through the service. It reports
            // support when the helper ran to exit with a result other than -1. The resulting
            // ACA_Test value later decides, together with the CPU code name, whether MainEntry
            // starts the ACA_ST watcher.
            AmbientSilentAI mambientSilentAI = new AmbientSilentAI();
            if (mambientSilentAI.isSupportAmbientSilentAI(SyetemProductID))
            {
                C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "ACA_Test", "1", RegistryValueKind.DWord);
            }
            else
            {
                C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "ACA_Test", "0", RegistryValueKind.DWord);
            }

            #endregion


            #region 首次啟動時於註冊表中新增值(SubKEY)
            // Each first-run default is written only when the value reads as -1, so settings
            // already changed survive restarts. The defaults are BatteryMode 1, CapsLock 1,
            // PowerSaver 1, ObnenexSet 0, ACAChage 0, ACA_Level 0, ACA_Ini 0 and KBBacklight 2.
            if (-1 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "BatteryMode"))
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "BatteryMode", "1", RegistryValueKind.DWord);
            }

            if (-1 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "CapsLock"))
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "CapsLock", "1", RegistryValueKind.DWord);
            }


            if (-1 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "PowerSaver"))
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "PowerSaver", "1", RegistryValueKind.DWord);
            }


            if (-1 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "ObnenexSet"))
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ObnenexSet", "0", RegistryValueKind.DWord);
            }


            if (-1 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "ACAChage"))
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ACAChage", "0", RegistryValueKind.DWord);
            }

            if (-1 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "ACA_Level"))
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ACA_Level", "0", RegistryValueKind.DWord);
            }
            if (-1 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "ACA_Ini"))
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ACA_Ini", "0", RegistryValueKind.DWord);
            }
            
            if (-1 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "KBBacklight"))
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "KBBacklight", "2", RegistryValueKind.DWord);
            }

            if (-1 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "KBBacklight"))
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "KBBacklight", "2", RegistryValueKind.DWord);
            }


            #endregion 首次啟動時於註冊表中新增值(SubKEY)

            // GetCpuType is called again for each comparison. Any listed code name sets IsADL.
            // IsADL enables the app-state watchers, the intelligent battery logic and the
            // intelligent-mode cycle of the shifting key.
            if (NB_Support.Features.GetCpuType("", "") == NB_Support.Features.CPU_CodeName.RaptorLake ||
                NB_Support.Features.GetCpuType("", "") == NB_Support.Features.CPU_CodeName.AlderLake ||
                NB_Support.Features.GetCpuType("", "") == NB_Support.Features.CPU_CodeName.RaptorLakeR ||
                NB_Support.Features.GetCpuType("", "") == NB_Support.Features.CPU_CodeName.MeteorLake ||
                NB_Support.Features.GetCpuType("", "") == NB_Support.Features.CPU_CodeName.BartLake ||
                NB_Support.Features.GetCpuType("", "") == NB_Support.Features.CPU_CodeName.Redwoodlake ||
                NB_Support.Features.GetCpuType("", "") == NB_Support.Features.CPU_CodeName.ArrowLake
                )
            {
                Registry.SetValue(WOW6432_NB_KEY, "IsADL", "1", RegistryValueKind.String);
                DataCenter.IsADL = true;

                // USBrunOne makes the USB reset a one-time step. When USBsup is 1 and USBrunOne is
                // not yet 1, USBstatus is set to 0 and USBrunOne to 1, so later starts skip this
                // step.
                if (C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "USBsup") == 1 &&
                 C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "USBrunOne") != 1)
                {
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "USBrunOne", "1", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "USBstatus", "0", RegistryValueKind.DWord);
                }

            }
            else if (Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\CentralProcessor\0", "ProcessorNameString", "").ToString().Contains("AMD"))
            {
                // A processor whose name string contains the vendor text tested above is treated
                // like the listed code names.
                Registry.SetValue(WOW6432_NB_KEY, "IsADL", "1", RegistryValueKind.String);
                DataCenter.IsADL = true;
                if (C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "USBsup") == 1 &&
                 C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "USBrunOne") != 1)
                {
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "USBrunOne", "1", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "USBstatus", "0", RegistryValueKind.DWord);
                }
            }
            else
            {
                // Any other CPU clears IsADL and forces USBsup to 0, so the one-time USB step
                // never runs on that machine.
                Registry.SetValue(WOW6432_NB_KEY, "IsADL", "0", RegistryValueKind.String);
                DataCenter.IsADL = false;
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "USBsup", "0", RegistryValueKind.DWord);
            }

            // supportAi gates every write of the AI Engine Engine value in the handlers below. The
            // same version check sets supportAI_Engine further down.
            if (!String.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\AI Engine", "Version")))
            {
                DataCenter.supportAi = true;
            }


            Registry.SetValue(WOW6432_NB_KEY, "New_SmartAuto", "1", RegistryValueKind.String);

            // The style flag is written only for UI_Platform 0x8; for other platforms it is not
            // cleared.
            if (DataCenter.PlatformInfo.UI_Platform == 0x8)
            {
                Registry.SetValue(WOW6432_NB_KEY, "IsNORDEVEX_style", "1", RegistryValueKind.String);
            }

            #region 首次啟動和註冊表被刪除後重製狀態
            // An empty or missing request value marks a first start or a deleted registry, and
            // resets UserScenario to "5" and Graphics_switch to "0". The request value is then set
            // to 0 in every case, so no request from a previous run stays pending.
            string OverWolf = String.Empty;
            try
            {
                OverWolf = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "").ToString();

            }
            catch
            {

            }
            var SystemFamily = C_Registry.GetExternKeyValue(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemFamily");
            // The family name counts as gaming when it starts with A, B, G or D, or with "St". The
            // match is case-sensitive, so "Gx1" and "Stx" match while "Sx1" and "st1" do not.
            DataCenter.IsGaming_SystemFamily = Regex.IsMatch(SystemFamily, @"^[ABGD]") || Regex.IsMatch(SystemFamily, "^St");
            if (String.IsNullOrWhiteSpace(OverWolf))
            {

                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "UserScenario", "5", RegistryValueKind.String);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "Graphics_switch", "0", RegistryValueKind.String);
            }

            C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "OverWolf", "0", RegistryValueKind.DWord);

            #endregion
            #region 首次啟動時於註冊表中新增值(檢查滑鼠是否有支援可關閉觸控板功能)
            // WinKey gets its default first. Then every mouse-class PnP device is checked. A
            // device whose manufacturer contains one of the two names tested below and whose
            // DeviceID contains "acpi" clears existsTouchPad and ends the loop. Only a true result
            // writes TouchPad 1; a false result leaves the stored value untouched. The flag is
            // also handed to the gaming mode object.
            bool existsTouchPad = true;
            settingValue = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "WinKey");
            if (settingValue.ToString() == "-1")
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "WinKey", "1", RegistryValueKind.DWord);

            }
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_PnPEntity WHERE PNPClass = 'mouse'"))
            {
                ManagementObjectCollection queryCollection = searcher.Get();
                foreach (ManagementObject m in queryCollection)
                {
                    // Manufacturer or DeviceID may be missing on some devices. A missing property
                    // is read as an empty string.
                    string Manufacturer = Convert.ToString(m["Manufacturer"]).ToLower();
                    if (Manufacturer.Contains("elan") || Manufacturer.Contains("synaptics"))
                    {
                        string DeviceID = Convert.ToString(m["DeviceID"]).ToLower();
                        if (DeviceID.Contains("acpi"))
                        {
                            existsTouchPad = false;
                            break;
                        }
                    }
                }
            }
            if (existsTouchPad)
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "TouchPad", "1", RegistryValueKind.DWord);
            }


            #endregion

            #region 首次啟動時於註冊表中新增值(mx阻拔網路)
            // The check reads Obnenex from GeneralSetting, and a missing value writes 0 to both
            // GameData and GeneralSetting.
            settingValue = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "Obnenex");
            if (settingValue.ToString() == "-1")
            {
                C_Registry.SetKeyValue(@"Component\Base Module\GameData\", "Obnenex", 0, RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "Obnenex", 0, RegistryValueKind.DWord);

            }

            #endregion 


            // LaunchGCValue becomes the return value of MainEntry: the Parse_GameData result when
            // monitoring starts, and 1001 when it does not.
            int LaunchGCValue = -1001;




            if (!String.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\AI Engine", "Version")))
            {
                DataCenter.supportAI_Engine = true;
            }

            /////////////////////////////////////////initial/////////////////////////////////////////

            DataCenter.isGaming = true;


            DataCenter.isPELRAVEL_Center_Creator = true; // 因GP70 但是有安裝又沒有支援，所以也要進去檢查

            C_Registry.SetKeyValue(@"Component\Base Module", "AppPlayer", "0", RegistryValueKind.DWord);

            // Start_Monitor_Process decides whether the gaming and creator objects are built.
            // Without the AI engine it is always true. With the engine it is true only when the
            // Gaming Mode or Creator Mode component has a version entry, and a missing component
            // is flagged through existsGameingMode or existsCreatorMode.
            bool Start_Monitor_Process = false;
            if (isNewCreator)
            {
                string version = C_Registry.GetKeyValue(@"Component\Gaming Mode", "Version");
                bool existsGameingMode = true;
                bool existsCreatorMode = true;

                if (DataCenter.supportAI_Engine)
                {
                    if (String.IsNullOrWhiteSpace(version))
                    {
                        existsGameingMode = false;
                    }
                    else
                    {
                        Start_Monitor_Process = true;
                    }

                    version = String.Empty;
                    version = C_Registry.GetKeyValue(@"Component\Creator Mode", "Version");
                    if (String.IsNullOrWhiteSpace(version))
                    {
                        existsCreatorMode = false;
                    }
                    else
                    {
                        Start_Monitor_Process = true;
                    }
                }
                else
                {
                    Start_Monitor_Process = true;
                }

                if (Start_Monitor_Process)
                {
                    // RunGameApp is reset to 0 before the gaming object is built, so the
                    // RunGameApp watcher starts from a known value.
                    C_Registry.SetKeyValue(@"Component\Base Module\User Scenario\", "RunGameApp", 0, RegistryValueKind.DWord);
                    DataCenter._Gaming_Mode = new C_Gaming_Mode();
                    DataCenter._Gaming_Mode.existsGameingMode = existsGameingMode;
                    DataCenter._Gaming_Mode.isSupportTouchPad = existsTouchPad;
                    // A positive result means game data parsed. In that case the installed list,
                    // registry and status are loaded, and Obnenex support is copied into the
                    // gaming mode object.
                    LaunchGCValue = DataCenter._Gaming_Mode.Parse_GameData();
                    //提供給監控、測試使用，不記錄後續狀態回到src_api後在填寫資料
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GameModeStep", 1, RegistryValueKind.DWord);
                    if (LaunchGCValue > 0)
                    {
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GameModeStep", 2, RegistryValueKind.DWord);
                        DataCenter._Gaming_Mode.Parse_Installed();

                        DataCenter._Gaming_Mode.Parse_Reg();


                        //GeneralSettings
                        DataCenter._generalSettings = new C_GeneralSettings();
                        if (!String.IsNullOrWhiteSpace(SyetemProductID))
                        {
                            DataCenter._generalSettings.MKT_Name = SyetemProductID;
                        }


                        // MKT_Name and BaseBoardProduct are set before intAPI_General runs.
                        // existsObnenex is copied only after intObnenex has filled ExistsObnenex.
                        // The other two branches use the same call order.
                        DataCenter._generalSettings.BaseBoardProduct = rkAdapter.GetValue("BaseBoardProduct").ToString();
                        DataCenter._generalSettings.intAPI_General();
                        DataCenter._generalSettings.intObnenex();
                        DataCenter._generalSettings.CheckGPU_Switch_IsSupport();

                        DataCenter._Gaming_Mode.existsObnenex = DataCenter._generalSettings.ExistsObnenex;

                        //Gaming_Mode
                        DataCenter._Gaming_Mode.Parse_Status();
                    }
                    else
                    {
                        // Without parsed game data, the gaming object keeps only what
                        // Parse_GameData set. The general settings object is built the same way as
                        // in the branch above.
                        C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "GameModeStep", 3, RegistryValueKind.DWord);
                        DataCenter._generalSettings = new C_GeneralSettings();
                        if (!String.IsNullOrWhiteSpace(SyetemProductID))
                        {
                            DataCenter._generalSettings.MKT_Name = SyetemProductID;
                        }

                        DataCenter._generalSettings.BaseBoardProduct = rkAdapter.GetValue("BaseBoardProduct").ToString();
                        DataCenter._generalSettings.intAPI_General();
                        DataCenter._generalSettings.intObnenex();
                        DataCenter._generalSettings.CheckGPU_Switch_IsSupport();
                    }
                    //Creator Mode Set APIDash
                    if (DataCenter.isPELRAVEL_Center_Creator)
                    {
                        // RunApp is reset to 0 first, so the RunApp watcher starts from a known
                        // value. The creator object then parses data, installed list, registry and
                        // status in that order and starts its AI mode last.
                        DataCenter._New_Creator = new C_New_Creator();
                        C_Registry.SetKeyValue(@"Component\Base Module\User Scenario\", "RunApp", 0, RegistryValueKind.DWord);
                        DataCenter._New_Creator.existsGameingMode = existsCreatorMode;
                        DataCenter._New_Creator.Parse_CreatorData();
                        DataCenter._New_Creator.Parse_Installed();
                        DataCenter._New_Creator.Parse_Reg();
                        DataCenter._New_Creator.Parse_Status();
                        DataCenter._New_Creator.Launch_AI_Mode();
                    }
                }
                else
                {
                    // Without monitoring, only the general settings object is built; intStep 0 to
                    // 3 records how far this sequence got.
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "intStep", 0, RegistryValueKind.DWord);
                    DataCenter._generalSettings = new C_GeneralSettings();
                    //GeneralSettings
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "intStep", 1, RegistryValueKind.DWord);
                    if (!String.IsNullOrWhiteSpace(SyetemProductID))
                    {
                        DataCenter._generalSettings.MKT_Name = SyetemProductID;
                    }

                    DataCenter._generalSettings.BaseBoardProduct = rkAdapter.GetValue("BaseBoardProduct").ToString();
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "intStep", 2, RegistryValueKind.DWord);
                    DataCenter._generalSettings.intAPI_General();
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "intStep", 3, RegistryValueKind.DWord);
                    DataCenter._generalSettings.intObnenex();
                    DataCenter._generalSettings.CheckGPU_Switch_IsSupport();
                }
                // IsSupportSurge runs after all branches, once _generalSettings exists. Request
                // 2001 runs it again later.
                DataCenter._generalSettings.IsSupportSurge();
            }

            // The twelve extra process names for SmartAuto are added only when monitoring started
            // on an IsADL machine.
            if (Start_Monitor_Process && DataCenter.IsADL)
            {
                //加入特別指定關鍵字
                AddHiddISV();
            }

            // UserScenario gets the board and product names before Check_OC and init run.
            // IniAmbientSilent comes after init, and isSupportXTU is copied only after these
            // calls.
            UserScenario.Is_G_Mode = true;
            if (!String.IsNullOrWhiteSpace(SyetemProductID))
            {
                UserScenario.MKT_Name = SyetemProductID;
            }


            UserScenario.BaseBoardProduct = rkAdapter.GetValue("BaseBoardProduct").ToString();
            UserScenario.SystemProductName = rkAdapter.GetValue("SystemProductName").ToString();
            UserScenario.Check_OC();
            UserScenario.init();

            // 判斷台灣類驍龍主機有無支援智慧靜音模式
            UserScenario.IniAmbientSilent();

            if (DataCenter._generalSettings != null && DataCenter._generalSettings.Taillight)
            {
            }

            DataCenter.isSupportXTU = UserScenario.isSupportXTU;

            //timer
            #region shiftTimer
            shiftTimer = new System.Timers.Timer();
            shiftTimer.Interval = 2000; //Set the execution interval of the second timer
            shiftTimer.AutoReset = false; //Run once per start
            shiftTimer.Enabled = true;    //Set to true to execute, and false to stop.
            // Setting Enabled and then calling Stop leaves each timer idle. A timer runs only when
            // a handler calls Start, and with AutoReset false it fires once per Start. Calling
            // Stop and then Start restarts the full interval. Elapsed handlers run on thread-pool
            // threads.
            shiftTimer.Stop();
            shiftTimer.Elapsed += T1_Elapsed;
            #endregion // ACA timer
            ACA_Timer = new System.Timers.Timer();
            ACA_Timer.Interval = 2000; //Set the execution interval of the second timer
            ACA_Timer.AutoReset = false; //Run once per start
            ACA_Timer.Enabled = true;    //Set to true to execute, and false to stop.
            ACA_Timer.Stop();
            ACA_Timer.Elapsed += ACA_Timer_Elapsed;
            #region CoolerBoost Timer
            CoolerBoost_Timer = new System.Timers.Timer();
            CoolerBoost_Timer.Interval = 30000; //Set the execution interval of the second timer
            CoolerBoost_Timer.AutoReset = false; //Run once per start
            CoolerBoost_Timer.Enabled = true;    //Set to true to execute, and false to stop.
            CoolerBoost_Timer.Stop();
            CoolerBoost_Timer.Elapsed += CoolerBoost_Timer_Elapsed;

            #endregion



            // wmi 監聽
            new Thread(() =>
            {
                // The firmware event subscription runs on its own thread, so a slow WMI connection
                // does not hold up startup. Any failure is swallowed and leaves hardware keys
                // unhandled.
                try
                {
                    WqlEventQuery query = new WqlEventQuery("SELECT * FROM PELRAVEL_Event");

                    ManagementScope scope = new ManagementScope(@"\\.\root\WMI");
                    scope.Connect();
                    if (scope.IsConnected)
                    {
                        WMIEventWatcher = new ManagementEventWatcher(scope, query);
                        WMIEventWatcher.EventArrived += new EventArrivedEventHandler(WMIEventWatcher_EventArrived);
                        WMIEventWatcher.Start();
                    }
                }
                catch (Exception ex)
                {

                }
            }).Start();

            // 監聽overwolf call
            ManagementEventWatcher watcher = new ManagementEventWatcher();
            // This watcher fires on every change of the request value in GeneralSetting, including
            // the writes of 0 that handlers make to clear a request. In the WQL key path a doubled
            // backslash stands for one backslash, so the C# literal needs four.
            watcher.Query = new WqlEventQuery
                ("SELECT * FROM RegistryValueChangeEvent " +
                "WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                "AND KeyPath = 'SOFTWARE\\\\Wow6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\Base Module\\\\GeneralSetting' " +
                "AND ValueName='OverWolf'");
            watcher.EventArrived += new EventArrivedEventHandler(Watcher_EventArrived);
            watcher.Start();


            C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ONEMSI", "0", RegistryValueKind.DWord);

            //check ADL
            isInit_Success = true;
            if (DataCenter.IsADL)
            {
                //intelligenet setting monitoring

                try
                {
                    // RunApp and RunGameApp changes share one handler. It is also called directly
                    // with a null sender after each watcher starts. A null sender suppresses the
                    // argument 22 and scenario 2 paths, so startup syncs app state without
                    // switching to scenario 2.
                    ManagementEventWatcher watcherIntelligent = new ManagementEventWatcher();
                    watcherIntelligent.Query = new WqlEventQuery
                        ("SELECT * FROM RegistryValueChangeEvent " +
                        "WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                        "AND KeyPath = 'SOFTWARE\\\\Wow6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\Base Module\\\\User Scenario' " +
                        "AND ValueName='RunApp'");
                    watcherIntelligent.EventArrived += new EventArrivedEventHandler(WatcherIntelligent_EventArrived);
                    watcherIntelligent.Start();
                    WatcherIntelligent_EventArrived(null, null);

                }
                catch
                {

                }
                try
                {
                    ManagementEventWatcher watcherGameIntelligent = new ManagementEventWatcher();
                    watcherGameIntelligent.Query = new WqlEventQuery
                        ("SELECT * FROM RegistryValueChangeEvent " +
                        "WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                        "AND KeyPath = 'SOFTWARE\\\\Wow6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\Base Module\\\\User Scenario' " +
                        "AND ValueName='RunGameApp'");
                    watcherGameIntelligent.EventArrived += new EventArrivedEventHandler(WatcherIntelligent_EventArrived);
                    watcherGameIntelligent.Start();
                    WatcherIntelligent_EventArrived(null, null);
                }
                catch
                {
                }

                // ACA_Test comes from the AmbientSilentAI check. The ACA_ST watcher starts only
                // when it is 1 and the CPU is one of the five listed code names, a narrower list
                // than the IsADL check.
                int test = C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "ACA_Test");
                if (test != -1)
                {
                    if (test == 1)
                    {
                        if (NB_Support.Features.GetCpuType("", "") == NB_Support.Features.CPU_CodeName.RaptorLakeR ||
                        NB_Support.Features.GetCpuType("", "") == NB_Support.Features.CPU_CodeName.MeteorLake ||
                        NB_Support.Features.GetCpuType("", "") == NB_Support.Features.CPU_CodeName.BartLake ||
                        NB_Support.Features.GetCpuType("", "") == NB_Support.Features.CPU_CodeName.Redwoodlake ||
                        NB_Support.Features.GetCpuType("", "") == NB_Support.Features.CPU_CodeName.ArrowLake
                        )
                        {
                            //ACA event
                            try
                            {
                                ManagementEventWatcher watcherACAIntelligent = new ManagementEventWatcher();
                                watcherACAIntelligent.Query = new WqlEventQuery
                                    ("SELECT * FROM RegistryValueChangeEvent " +
                                    "WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                                    "AND KeyPath = 'SOFTWARE\\\\Wow6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\Base Module\\\\User Scenario' " +
                                    "AND ValueName='ACA_ST'");
                                watcherACAIntelligent.EventArrived += new EventArrivedEventHandler(WatcherACAIntelligent_EventArrived);
                                watcherACAIntelligent.Start();
                                UserScenario.StartACA();
                            }
                            catch
                            {

                            }
                        }
                    }
                }


            }

            
                // The first battery check runs while isInit is still true. isInit is cleared
                // before subscribing to Battery.AggregateBattery, so every later report takes the
                // normal path.
                AggregateBattery_ReportUpdated(null, null);

            isInit = false;
            Battery battery = Battery.AggregateBattery;
            battery.ReportUpdated += AggregateBattery_ReportUpdated;

            // supportedHDR gates the display-change window and the HSDRpinST watcher. The handler
            // is called once right away so HDR state is set at startup.
            if (DataCenter._generalSettings.supportedHDR)
            {
                // Display changes flag HDR support for a new check (AtestsupportedHDR).
                new DisplayChangeWindow();
                try
                {
                    ManagementEventWatcher watcherHSDRpinST = new ManagementEventWatcher();
                    watcherHSDRpinST.Query = new WqlEventQuery
                        ("SELECT * FROM RegistryValueChangeEvent " +
                        "WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                        "AND KeyPath = 'SOFTWARE\\\\Wow6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\Base Module\\\\GeneralSetting' " +
                        "AND ValueName='HSDRpinST'");
                    watcherHSDRpinST.EventArrived += WatcherHSDRpinST_EventArrived;
                    watcherHSDRpinST.Start();
                    WatcherHSDRpinST_EventArrived(null, null);
                }
                catch
                {

                }
            }
            // C_GamingMode.Parse runs only when isNewCreator is false. With the default true, the
            // return value stays the Parse_GameData result. GameHighlightsCom starts a background
            // poll and returns at once.
            if (Start_Monitor_Process)
            {
                if(!isNewCreator){
                    LaunchGCValue = C_GamingMode.Parse();
                }
                GameHighlightsCom();
            }
            else
            {
                LaunchGCValue = 1001;
            }
            // At startup on battery, CalvaRo is launched when CheckAdapterStatus reports false.
            // Unlike resume and logon, nothing is killed here when on AC.
            if (System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus != PowerLineStatus.Online && !CheckAdapterStatus())
            {
                int ret = -1;
                bool HasExited = false;
                NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                {
                    FileName = DataCenter.PlatformInfo.Path_Root + "CalvaRo.exe",
                }, out ret, out HasExited);
            }
            return LaunchGCValue;
        }

        /// <summary>
        /// Launches the OC helper executable from the application base directory on a new thread
        /// and returns without waiting. UseShellExecute true is allowed here only because output is
        /// not redirected. Any start failure, such as a missing file, is swallowed.
        /// </summary>
        public void InitializeIntelOverClock()
        {
            //Intel 超頻工具
            string OC_Path = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\GameCenter-OC.exe";
            new Thread(() =>
            {
                try
                {
                    new Process
                    {
                        StartInfo =
                        {
                            FileName = OC_Path,
                            UseShellExecute = true,
                            RedirectStandardOutput = false,
                            Arguments = "One PELRAVEL DC"
                        }, EnableRaisingEvents = true
                    }.Start();
                }
                catch (Exception ex)
                {
                }
            }).Start();
        }

        /// <summary>
        /// Each change of HSDRpinST re-runs the HDR setup of the general settings object. MainEntry
        /// also calls this handler once with null arguments.
        /// </summary>
        private void WatcherHSDRpinST_EventArrived(object sender, EventArrivedEventArgs e)
        {
            DataCenter._generalSettings.intAPI_HDR(true, false);
        }

        /// <summary>
        /// Runs 30 seconds after the last 1001 request. It ends the boost window and sets the fan
        /// back to the Fan value of the current scenario.
        /// </summary>
        private void CoolerBoost_Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            CoolerBoost_Timer.Stop();
            CoolerBoost_TimerIsEnable = false;
            UserScenario.setFan(UserScenario.Scenario_Info.Fan, true);
        }

        private void Manaul_DataList(string BaseBoardProduct)
        {
            // Manual power data is written only when the firmware WMI interface is version 2 or
            // later. The firmware feature query can then veto it: a successful call with Flag 1
            // and bit 3 of the first data byte clear returns early. A failed call or another Flag
            // goes on to the board table.
            if (DataCenter._wmiAcpiLib2.WmiMajorVersion >= 2)
            {
                WmiAcpiLib2.InvokeResults isports = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.BIOS_FEATURES_GET, (byte)0xD9, new byte[1]);
                if (isports.InvokeMethodResult && isports.Flag == 1 && isports.Data[0].GetBit(3) == false)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            string WOW6432_NB_KEY = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\NB";
            // Each listed board turns on Support_TDP and gets IsPRC 1, Manual 2, and current,
            // default, maximum and minimum PL1 and PL2 values. MS-1824 and MS-15M3 also get
            // Dynamic and Thermal ranges and Support_PRC. An unlisted board writes nothing and
            // leaves Support_TDP unchanged.
            switch (BaseBoardProduct)
            {
                case "MS-17S1":
                    UserScenario.Support_TDP = true;
                    Registry.SetValue(WOW6432_NB_KEY, "IsPRC", "1", RegistryValueKind.DWord);
                    Registry.SetValue(WOW6432_NB_KEY, "Manual", "2", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "PL1", "75", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "PL2", "75", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Defalut_PL1", "75", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Defalut_PL2", "75", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Max_PL1", "140", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Max_PL2", "175", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Min_PL1", "55", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Min_PL2", "55", RegistryValueKind.DWord);
                    break;
                case "MS-17S2":
                    UserScenario.Support_TDP = true;
                    Registry.SetValue(WOW6432_NB_KEY, "IsPRC", "1", RegistryValueKind.DWord);
                    Registry.SetValue(WOW6432_NB_KEY, "Manual", "2", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "PL1", "75", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "PL2", "75", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Defalut_PL1", "75", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Defalut_PL2", "75", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Max_PL1", "140", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Max_PL2", "175", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Min_PL1", "55", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Min_PL2", "55", RegistryValueKind.DWord);
                    break;
                case "MS-15M1":
                    UserScenario.Support_TDP = true;
                    Registry.SetValue(WOW6432_NB_KEY, "IsPRC", "1", RegistryValueKind.DWord);
                    Registry.SetValue(WOW6432_NB_KEY, "Manual", "2", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "PL1", "75", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "PL2", "75", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Defalut_PL1", "75", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Defalut_PL2", "75", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Max_PL1", "140", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Max_PL2", "175", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Min_PL1", "55", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Min_PL2", "55", RegistryValueKind.DWord);
                    break;
                // MS-15M2 differs from the three boards above only in Max_PL1, 130 instead of 140.
                case "MS-15M2":
                    UserScenario.Support_TDP = true;
                    Registry.SetValue(WOW6432_NB_KEY, "IsPRC", "1", RegistryValueKind.DWord);
                    Registry.SetValue(WOW6432_NB_KEY, "Manual", "2", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "PL1", "75", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "PL2", "75", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Defalut_PL1", "75", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Defalut_PL2", "75", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Max_PL1", "130", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Max_PL2", "175", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Min_PL1", "55", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Min_PL2", "55", RegistryValueKind.DWord);
                    break;
                case "MS-1824":
                    UserScenario.Support_TDP = true;
                    UserScenario.Support_PRC = true;
                    Registry.SetValue(WOW6432_NB_KEY, "IsPRC", "1", RegistryValueKind.DWord);
                    Registry.SetValue(WOW6432_NB_KEY, "Manual", "2", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "PL1", "55", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "PL2", "55", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Defalut_PL1", "55", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Defalut_PL2", "55", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Max_PL1", "200", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Max_PL2", "220", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Min_PL1", "55", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Min_PL2", "55", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Dynamic", "25", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Thermal", "87", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Defalut_Dynamic", "25", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Defalut_Thermal", "87", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Max_Dynamic", "25", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Max_Thermal", "87", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Min_Dynamic", "0", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Min_Thermal", "75", RegistryValueKind.DWord);
                    break;
                // MS-15M3 shares the Dynamic and Thermal ranges of MS-1824, but its PL1 range is
                // 20 to 65 instead of 55 to 200.
                case "MS-15M3":
                    UserScenario.Support_TDP = true;
                    UserScenario.Support_PRC = true;
                    Registry.SetValue(WOW6432_NB_KEY, "IsPRC", "1", RegistryValueKind.DWord);
                    Registry.SetValue(WOW6432_NB_KEY, "Manual", "2", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "PL1", "55", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "PL2", "55", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Defalut_PL1", "55", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Defalut_PL2", "55", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Max_PL1", "65", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Max_PL2", "220", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Min_PL1", "20", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Min_PL2", "55", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Dynamic", "25", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Thermal", "87", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Defalut_Dynamic", "25", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Defalut_Thermal", "87", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Max_Dynamic", "25", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Max_Thermal", "87", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Min_Dynamic", "0", RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\Manual", "Min_Thermal", "75", RegistryValueKind.DWord);
                    break;
            }
        }

        private void ACA_Timer_Elapsed(object sender, ElapsedEventArgs e)
        {

            // Each write checks Intelligent 2 again, so if intelligent mode is turned off during
            // the three-second wait, the second write is skipped. The wait blocks this timer
            // thread for the whole three seconds.
            ACA_Timer.Stop();

            if (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent") == 2)
            {
                C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "ACA_CH", 4, RegistryValueKind.DWord);
            }
            SpinWait.SpinUntil(() => false, 3000);
            if (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent") == 2)
            {
                C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "ACA_CH", 3, RegistryValueKind.DWord);
            }
        }



        /// <summary>
        /// Update the GameData status.
        /// </summary>
        internal void GameHighlightsCom()
        {
            // GametStatus runs on its own thread so MainEntry can return without waiting up to 18
            // seconds for game data.
            Thread thread = new Thread(GametStatus);
            thread.Start();
        }

        /// <summary>
        /// Initial Game Highlights UI
        /// </summary>
        /// <param name="obj"></param>
        private void GametStatus(object obj)
        {
            // The loop waits in 3-second steps and checks _Gaming_Mode.GameData after each one,
            // giving up after six checks, about 18 seconds. The host is notified either way, so
            // missing GameData only delays the message. MainEntry starts this only when monitoring
            // started, so _Gaming_Mode has been created.
            int count = 0;
            while (count < 6)
            {
                count++;
                SpinWait.SpinUntil(() => false, 3000);
                if (DataCenter._Gaming_Mode.GameData != null)
                {
                    break;
                }

            }

            DataCenter.Transfer_ToAPI("Game Highlights", new byte[] { 0, 1 });


        }




        private void WatcherACAIntelligent_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // ACA_ST is acted on only while Intelligent is 2. Values 9, 10 and 11 select scenarios
            // 1, 2 and 3, loading each scenario's details before applying it. Other values are
            // ignored.
            if (2 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
            {

                int acaState = C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "ACA_ST");
                switch (acaState)
                {
                    case 9: //Base Mode 0
                        UserScenario.getScenarioDetail(1);
                        UserScenario.SetScenarioMode(null, 1);
                        break;
                    case 10: //Base Mode1
                        UserScenario.getScenarioDetail(2);
                        UserScenario.SetScenarioMode(null, 2);
                        break;
                    case 11: //Base Mode2
                        UserScenario.getScenarioDetail(3);
                        UserScenario.SetScenarioMode(null, 3);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Applies the app-state rule for RunApp and RunGameApp; DataCenter.isRunApp remembers
        /// whether an app was running at the previous call. While an app runs and Intelligent is 1,
        /// scenario 1 is applied through the helper with argument 21. When the last app stops, the
        /// power state picks the scenario: 2 on AC, and 4 or 2 on battery depending on BatteryMode
        /// and the threshold.
        /// </summary>
        void WatcherIntelligent_EventArrived(object sender, EventArrivedEventArgs e)
        {
            bool existsApp = false;
            // With isRunApp already set, a still-running app is handled here and the method
            // returns without touching isRunApp. When neither value is 1, the code falls through
            // with existsApp false and the revert path below runs.
            if (DataCenter.isRunApp)
            {
                if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "RunApp"))
                {
                    // Nothing is relaunched when scenario 1 is already active. For RunApp this
                    // check comes before the Intelligent check and for RunGameApp after it, with
                    // the same effect.
                    if (UserScenario.Scenario_Info.Index == 1)
                    {
                        return;
                    }
                    else
                    {
                        if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
                        {
                            int ret = -1;
                            bool HasExited = false;
                            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                            {
                                FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                Arguments = "21",
                            }, out ret, out HasExited);
                            UserScenario.getScenarioDetail(1);
                            UserScenario.SetScenarioMode(null, 1);
                        }
                    }
                    return;
                }
                else if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "RunGameApp"))
                {
                    if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
                    {
                        if (UserScenario.Scenario_Info.Index == 1)
                        {
                            return;
                        }
                        else
                        {
                            int ret = -1;
                            bool HasExited = false;
                            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                            {
                                FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                Arguments = "21",
                            }, out ret, out HasExited);
                            UserScenario.getScenarioDetail(1);
                            UserScenario.SetScenarioMode(null, 1);
                        }
                    }
                    return;
                }
            }
            else
            {
                if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "RunApp"))
                {
                    existsApp = true;
                }
                if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "RunGameApp"))
                {
                    existsApp = true;
                }
            }


            if (existsApp)
            {
                DataCenter.isRunApp = true;
                if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
                {
                    int ret = -1;
                    bool HasExited = false;
                    NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                    {
                        FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                        Arguments = "21",
                    }, out ret, out HasExited);
                    UserScenario.getScenarioDetail(1);
                    UserScenario.SetScenarioMode(null, 1);
                }
            }
            else
            {
                DataCenter.isRunApp = false;
                if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
                {
                    // The cached PowerLineStatus_AC set by the battery handler decides here, not a
                    // fresh power status read. The scenario 2 paths also need a non-null sender,
                    // so the direct startup calls never launch argument 22.
                    if (DataCenter.PowerLineStatus_AC == true)
                    {
                        if (sender != null)
                        {
                            int ret = -1;
                            bool HasExited = false;
                            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                            {
                                FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                Arguments = "22",
                            }, out ret, out HasExited);
                            UserScenario.getScenarioDetail(2);
                            UserScenario.SetScenarioMode(null, 2);
                        }
                    }
                    else
                    {
                        // The threshold works as in Transfer_Command: IntelligentPower 0 to 4
                        // gives 10 to 50 percent, anything else 30. At or below it, scenario 4 is
                        // applied through argument 23 unless already active. Above it, scenario 2
                        // is applied through argument 22 when a watcher called. BatteryMode other
                        // than 1 goes straight to scenario 4 with argument 25.
                        if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "BatteryMode"))
                        {
                            int OSBatteryValue = (int)((System.Windows.Forms.SystemInformation.PowerStatus.BatteryLifePercent) * 100f);
                            int SwitchValue = 30;
                            switch (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "IntelligentPower"))
                            {
                                case 0:
                                    SwitchValue = 10;
                                    break;
                                case 1:
                                    SwitchValue = 20;
                                    break;
                                case 2:
                                    SwitchValue = 30;
                                    break;
                                case 3:
                                    SwitchValue = 40;
                                    break;
                                case 4:
                                    SwitchValue = 50;
                                    break;
                                default:
                                    break;
                            }
                            if (SwitchValue >= OSBatteryValue)
                            {
                                if (UserScenario.Scenario_Info.Index != 4)
                                {

                                    int ret = -1;
                                    bool HasExited = false;
                                    NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                                    {
                                        FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                        Arguments = "23",
                                    }, out ret, out HasExited);
                                    UserScenario.getScenarioDetail(4);
                                    UserScenario.SetScenarioMode(null, 4);
                                }
                            }
                            else
                            {
                                if (sender != null)
                                {
                                    int ret = -1;
                                    bool HasExited = false;
                                    NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                                    {
                                        FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                        Arguments = "22",
                                    }, out ret, out HasExited);
                                    UserScenario.getScenarioDetail(2);
                                    UserScenario.SetScenarioMode(null, 2);
                                }
                            }
                        }
                        else
                        {
                            int ret = -1;
                            bool HasExited = false;
                            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                            {
                                FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                Arguments = "25",
                            }, out ret, out HasExited);
                            UserScenario.getScenarioDetail(4);
                            UserScenario.SetScenarioMode(null, 4);
                        }

                    }

                }

            }

        }

        private bool CheckAdapterStatus()
        {
            bool isSupport = true;
            // Reads the read-only system configuration through the firmware WMI method with a
            // 7-byte buffer. The adapter is reported as unsupported only when the call succeeds,
            // Flag is positive and bit 6 of the second data byte is set. A failed call reports
            // true, so callers start no warning helper.
            WmiAcpiLib2.InvokeResults isports = DataCenter._wmiAcpiLib2.InvokeWmiMethod(WmiAcpiLib2.Methods.SYS_Config_ReadOnly_Get,
                     0x02, new byte[7]);
            if (isports.InvokeMethodResult == true && isports.Flag > 0)
            {
                if (isports.Data[1].GetBit(6))
                {
                    isSupport = false;
                }
            }
            return isSupport;
        }

        private void AggregateBattery_ReportUpdated(Battery sender, object args)
        {
            // Both branches compare the live power line with the cached
            // DataCenter.PowerLineStatus_AC and do their switch-over work only on a change.
            // Repeated reports in the same state skip that work. The intelligent check at the end
            // of the battery branch runs on every report while on battery, which lets a draining
            // battery cross its threshold.
            if (System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus == PowerLineStatus.Online)
            {
                if (!DataCenter.PowerLineStatus_AC)
                {
                    DataCenter.PowerLineStatus_AC = true;
                    #region apply backlight idle condition
                    // With KBBacklight 2, the keyboard backlight is turned off on AC and back on
                    // on battery, each only when it is supported and currently in the opposite
                    // state.
                    if (2 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "KBBacklight"))
                    {
                        if (DataCenter._generalSettings.supportedBackLight == true && DataCenter._generalSettings.enableBackLight == true)
                        {
                            DataCenter._generalSettings.EnableBackLight = false;
                        }
                    }
                    #endregion
                    // ChagneGC 1 is written before the display helper is launched. Later scenario
                    // launches in this handler wait three extra seconds while ChagneGC reads 1.
                    // The 1.5-second wait after each launch blocks this handler.
                    if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "DisplayMonitorSupport"))
                    {
                        if (C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "PowerSaver") != 0)
                        {
                            C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ChagneGC", "1", RegistryValueKind.DWord);
                            int ret = -1;
                            bool HasExited = false;
                            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                            {
                                FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                Arguments = "2",
                            }, out ret, out HasExited);
                            SpinWait.SpinUntil(() => false, 1500);
                        }
                    }
                    else if (DataCenter._generalSettings.isSpecialErrorPanel == true)
                    {
                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ChagneGC", "1", RegistryValueKind.DWord);
                        int ret = -1;
                        bool HasExited = false;
                        NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                        {
                            FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                            Arguments = "2",
                        }, out ret, out HasExited);
                        SpinWait.SpinUntil(() => false, 1500);
                    }

                    // When switching to AC, intelligent mode only leaves scenario 4. If nothing
                    // holds the scenario, a current scenario 4 is replaced with 2 through the
                    // helper with argument 24. Other scenarios are kept.
                    if (DataCenter.IsADL && 1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
                    {
                        // What holds the scenario depends on the install. Without the AI engine,
                        // RunApp or RunGameApp at 1 counts; with it, runAI_Mode counts. Any
                        // process recorded by SmartAuto counts in both cases.
                        bool isSpecialProcess = false;
                        if (!DataCenter.supportAI_Engine)
                        {
                            if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "RunApp"))
                            {
                                isSpecialProcess = true;
                            }
                            if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "RunGameApp"))
                            {
                                isSpecialProcess = true;
                            }
                        }
                        else
                        {
                            if (DataCenter.runAI_Mode)
                            {
                                isSpecialProcess = true;
                            }
                        }
                        if (DataCenter.Dictionary_Trigger_Special_Process.Count > 0)
                        {
                            isSpecialProcess = true;
                        }
                        if (!isSpecialProcess)
                        {
                            if (UserScenario.Scenario_Info.Index == 4)
                            {
                                if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "ChagneGC"))
                                {
                                    SpinWait.SpinUntil(() => false, 3000);
                                }
                                int ret = -1;
                                bool HasExited = false;
                                NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                                {
                                    FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                    Arguments = "24",
                                }, out ret, out HasExited);
                                UserScenario.getScenarioDetail(2);
                                UserScenario.SetScenarioMode(null, 2);
                            }
                        }
                    }
                }
            }
            else
            {
                if (DataCenter.PowerLineStatus_AC)
                {
                    DataCenter.PowerLineStatus_AC = false;

                    #region apply backlight idle condition

                    if (2 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "KBBacklight"))
                    {
                        if (DataCenter._generalSettings.supportedBackLight == true && DataCenter._generalSettings.enableBackLight == false)
                        {
                            DataCenter._generalSettings.EnableBackLight = true;
                        }
                    }
                    #endregion
                    // On battery, the monitor-support case launches the helper with argument 3
                    // instead of 2; the special-panel case uses 2 as on AC.
                    if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "DisplayMonitorSupport"))
                    {
                        if (C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "PowerSaver") != 0)
                        {
                            C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ChagneGC", "1", RegistryValueKind.DWord);
                            int ret = -1;
                            bool HasExited = false;
                            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                            {
                                FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                Arguments = "3",
                            }, out ret, out HasExited);
                            SpinWait.SpinUntil(() => false, 1500);
                        }
                    }
                    else if (DataCenter._generalSettings.isSpecialErrorPanel == true)
                    {
                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting", "ChagneGC", "1", RegistryValueKind.DWord);
                        int ret = -1;
                        bool HasExited = false;
                        NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                        {
                            FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                            Arguments = "2",
                        }, out ret, out HasExited);
                        SpinWait.SpinUntil(() => false, 1500);
                    }

                }

                // This check sits outside the transition block, so it runs on every battery
                // report. The same holds as on AC stop it early with a return.
                if (DataCenter.IsADL && 1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
                {
                    if (!DataCenter.supportAI_Engine)
                    {
                        if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "RunApp"))
                        {
                            return;
                        }
                        if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "RunGameApp"))
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (DataCenter.runAI_Mode)
                        {
                            return;
                        }
                    }


                    if (DataCenter.Dictionary_Trigger_Special_Process.Count > 0)
                    {
                        return;
                    }

                    // With BatteryMode 1 and the charge at or below the threshold, the helper is
                    // launched with 23. Scenario 4 is then left to UserScenario.shiftTimer by
                    // storing scenarioIndex 4; above the threshold nothing changes. Example:
                    // IntelligentPower 3 gives 40, so a report at 40 percent switches and one at
                    // 41 does not.
                    if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "BatteryMode"))
                    {
                        int OSBatteryValue = (int)((System.Windows.Forms.SystemInformation.PowerStatus.BatteryLifePercent) * 100f);
                        int SwitchValue = 30;
                        switch (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "IntelligentPower"))
                        {
                            case 0:
                                SwitchValue = 10;
                                break;
                            case 1:
                                SwitchValue = 20;
                                break;
                            case 2:
                                SwitchValue = 30;
                                break;
                            case 3:
                                SwitchValue = 40;
                                break;
                            case 4:
                                SwitchValue = 50;
                                break;
                            default:
                                break;
                        }
                        if (SwitchValue >= OSBatteryValue)
                        {
                            if (UserScenario.Scenario_Info.Index != 4)
                            {
                                if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "ChagneGC"))
                                {
                                    SpinWait.SpinUntil(() => false, 3000);
                                }
                                int ret = -1;
                                bool HasExited = false;
                                NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                                {
                                    FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                    Arguments = "23",
                                }, out ret, out HasExited);
                                DataCenter.scenarioIndex = 4;
                                UserScenario.shiftTimer.Stop();
                                UserScenario.shiftTimer.Start();
                            }
                        }
                    }
                    else
                    {
                        // With BatteryMode other than 1, scenario 4 is requested on each report
                        // while another scenario is active. During MainEntry's first check it is
                        // applied directly and the method returns. Later it goes through argument
                        // 25 and UserScenario.shiftTimer.
                        if (UserScenario.Scenario_Info.Index != 4)
                        {
                            if (isInit == false)
                            {
                                if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "ChagneGC"))
                                {
                                    SpinWait.SpinUntil(() => false, 3000);
                                }
                                int ret = -1;
                                bool HasExited = false;
                                NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                                {
                                    FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                    Arguments = "25",
                                }, out ret, out HasExited);
                            }
                            else
                            {
                                UserScenario.getScenarioDetail(4);
                                UserScenario.SetScenarioMode(null, 4);
                                return;
                            }
                            DataCenter.scenarioIndex = 4;
                            UserScenario.shiftTimer.Stop();
                            UserScenario.shiftTimer.Start();
                        }
                    }
                }
            }
        }


        void AddHiddISV()
        {
            // Two or more names already present mean the list was filled, so repeated calls add no
            // duplicates. Names are stored in lower case, and List.Contains in SmartAuto compares
            // with case, so only a lower-case Process_Name matches.
            if (DataCenter.specialListISV.Count > 1)
            {
                return;
            }
            string Key = "prime95.exe";
            DataCenter.specialListISV.Add(Key);
            Key = "aida64.exe";
            DataCenter.specialListISV.Add(Key);
            Key = "furmark.exe";
            DataCenter.specialListISV.Add(Key.ToLowerInvariant());
            Key = "Cinebench.exe";
            DataCenter.specialListISV.Add(Key.ToLowerInvariant());
            Key = "3DMark.exe";
            DataCenter.specialListISV.Add(Key.ToLowerInvariant());
            Key = "CINEBENCH Windows 64 Bit.exe";
            DataCenter.specialListISV.Add(Key.ToLowerInvariant());
            Key = "metroexodus.exe";
            DataCenter.specialListISV.Add(Key.ToLowerInvariant());
            Key = "3dmarktimespy.exe";
            DataCenter.specialListISV.Add(Key.ToLowerInvariant());
            Key = "3dmarkportroyal.exe";
            DataCenter.specialListISV.Add(Key.ToLowerInvariant());
            Key = "3dmarkicfdemo.exe";
            DataCenter.specialListISV.Add(Key.ToLowerInvariant());
            Key = "3dmarkicfworkload.exe";
            DataCenter.specialListISV.Add(Key.ToLowerInvariant());
            Key = "browser_X86.exe";
            DataCenter.specialListISV.Add(Key.ToLowerInvariant());

        }


        private void T1_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs two seconds after the last restart of shiftTimer and acts on the request value
            // as it reads now, not as it was when the timer started. The value is compared as
            // text, so a DWORD 3 reads as "3".
            string OverWolf = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "").ToString();

            // Request 61 turns intelligent mode on. The request is only cleared when a running app
            // or game leaves scenario choice to the app-state handler, and when on battery at or
            // below the threshold. Triggered special processes switch the run mode and also clear
            // it. Otherwise scenario 2 is applied.
            if (OverWolf == "61")
            {
                C_Registry.SetKeyValue(@"Component\Base Module\User Scenario\", "Intelligent", "1", RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "ACAChage", 2, RegistryValueKind.DWord);
                if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "RunApp"))
                {
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "OverWolf", 0, RegistryValueKind.DWord);
                }
                else if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "RunGameApp"))
                {
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "OverWolf", 0, RegistryValueKind.DWord);
                }
                else
                {
                    if (0 != DataCenter.Dictionary_Trigger_Special_Process.Count)
                    {
                        UserScenario.SetGamingCreatorMode_Run(true);
                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "OverWolf", 0, RegistryValueKind.DWord);
                    }
                    else
                    {
                        if (System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus != PowerLineStatus.Online)
                        {
                            int OSBatteryValue = (int)((System.Windows.Forms.SystemInformation.PowerStatus.BatteryLifePercent) * 100f);
                            int SwitchValue = 30;
                            switch (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "IntelligentPower"))
                            {
                                case 0:
                                    SwitchValue = 10;
                                    break;
                                case 1:
                                    SwitchValue = 20;
                                    break;
                                case 2:
                                    SwitchValue = 30;
                                    break;
                                case 3:
                                    SwitchValue = 40;
                                    break;
                                case 4:
                                    SwitchValue = 50;
                                    break;
                                default:
                                    break;
                            }
                            if (SwitchValue >= OSBatteryValue)
                            {
                                C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "OverWolf", 0, RegistryValueKind.DWord);
                                return;
                            }
                        }
                        UserScenario.getScenarioDetail(2);
                        UserScenario.SetScenarioMode(null, 2);
                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "OverWolf", 0, RegistryValueKind.DWord);
                    }
                }
            }
            else if (OverWolf == DataCenter.scenarioIndex.ToString())
            {
                // The value still equals the index stored by Watcher_EventArrived, so that
                // scenario is applied. The value is read again before clearing, so a newer request
                // written while the scenario was being set is not wiped out.
                UserScenario.getScenarioDetail(DataCenter.scenarioIndex);
                UserScenario.SetScenarioMode(null, DataCenter.scenarioIndex);

                if (Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "").ToString() == OverWolf)
                {
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "OverWolf", 0, RegistryValueKind.DWord);
                }
            }
            else
            {

                // Any other value is handed back to Watcher_EventArrived, such as a request
                // already cleared to 0 or a feature request like 17. There, 17 switches the Fn and
                // Windows keys, and 0 and unknown values do nothing.
                shiftTimer.Stop();

                Watcher_EventArrived(null, null);
            }
        }


        private void Watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {

            // Called by the registry watcher on a WMI thread for every change of the request
            // value, and directly by T1_Elapsed. The pipe is reconnected first because many cases
            // write through it. Any exception inside the switch is swallowed, which can leave the
            // request uncleared.
            string OverWolf = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "").ToString();
            var isPipeConnected = NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            try
            {
                switch (OverWolf)
                {
                    // Requests 1 to 5 turn intelligent mode and the AI engine off, store the
                    // target in scenarioIndex and restart shiftTimer. T1_Elapsed applies it two
                    // seconds later and clears the request. Each quick request restarts the timer,
                    // so only the last target is applied.
                    case "1":
                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "ACAChage", 2, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\User Scenario\", "Intelligent", "0", RegistryValueKind.DWord);
                        if (DataCenter.supportAi)
                        {
                            C_Registry.SetKeyValue(@"Component\AI Engine", "Engine", 0, RegistryValueKind.DWord);    // close AI

                        }
                        DataCenter.scenarioIndex = 1;
                        shiftTimer.Stop();
                        shiftTimer.Start();
                        break;
                    case "2":
                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "ACAChage", 2, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\User Scenario\", "Intelligent", "0", RegistryValueKind.DWord);
                        if (DataCenter.supportAi)
                        {
                            C_Registry.SetKeyValue(@"Component\AI Engine", "Engine", 0, RegistryValueKind.DWord);    // close AI
                        }
                        DataCenter.scenarioIndex = 2;
                        shiftTimer.Stop();
                        shiftTimer.Start();
                        break;
                    case "3":
                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "ACAChage", 2, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\User Scenario\", "Intelligent", "0", RegistryValueKind.DWord);
                        if (DataCenter.supportAi)
                        {
                            C_Registry.SetKeyValue(@"Component\AI Engine", "Engine", 0, RegistryValueKind.DWord);    // close AI
                        }
                        DataCenter.scenarioIndex = 3;
                        shiftTimer.Stop();
                        shiftTimer.Start();
                        break;
                    case "4":
                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "ACAChage", 2, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\User Scenario\", "Intelligent", "0", RegistryValueKind.DWord);
                        if (DataCenter.supportAi)
                        {
                            C_Registry.SetKeyValue(@"Component\AI Engine", "Engine", 0, RegistryValueKind.DWord);    // close AI
                        }
                        DataCenter.scenarioIndex = 4;
                        shiftTimer.Stop();
                        shiftTimer.Start();
                        break;
                    case "5":
                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "ACAChage", 2, RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\User Scenario\", "Intelligent", "0", RegistryValueKind.DWord);
                        if (DataCenter.supportAi)
                        {
                            C_Registry.SetKeyValue(@"Component\AI Engine", "Engine", 0, RegistryValueKind.DWord);    // close AI
                        }
                        DataCenter.scenarioIndex = 5;
                        shiftTimer.Stop();
                        shiftTimer.Start();
                        break;
                    // Request 61 only switches the AI engine on and restarts the timer. T1_Elapsed
                    // then sets Intelligent and picks the scenario.
                    case "61":
                        if (DataCenter.supportAi)
                        {
                            C_Registry.SetKeyValue(@"Component\AI Engine", "Engine", 1, RegistryValueKind.DWord);    // turn on AI
                        }
                        shiftTimer.Stop();
                        shiftTimer.Start();

                        break;
                    // The keyboard requests 17 to 20, the OD requests 23 and 24, and the webcam
                    // requests 50 and 51 act at once and do not clear the request value here.
                    case "17":  //Lock Windows key + close FN key
                        DataCenter._generalSettings.SwitchFnWin_Command(false);//Lock Windows key + close func key
                        break;
                    case "18"://Enable Windows key + open FN key
                        DataCenter._generalSettings.SwitchFnWin_Command(true); //Enable Windows key + open func key
                        break;
                    case "19"://Do not lock Windows key
                        DataCenter._generalSettings.WinKey_Command(false);
                        break;
                    case "20"://Enable Windows key
                        DataCenter._generalSettings.WinKey_Command(true);
                        break;
                    case "23": //Turn off NB OD
                        DataCenter._generalSettings.EnableOD = false;
                        break;
                    case "24": // Turn on NB OD
                        DataCenter._generalSettings.EnableOD = true;
                        break;
                    case "50":
                        //Turn off NB Web CAM
                        DataCenter._generalSettings.EnableWebCam = false;
                        break;
                    case "51":
                        //Turn on NB Web CAM
                        DataCenter._generalSettings.EnableWebCam = true;
                        break;
                    // Writing "0" through the service clears the request. That write fires this
                    // watcher again, and "0" falls to the default case, so the chain ends there.
                    case "101":
                        UserScenario.CoolerBoost_Not();
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "0");

                        break;
                    case "102":
                        // When scenario 1 is active, its stored Fan value is updated and reloaded
                        // first, so the stored scenario agrees with the fan set next. Request 103
                        // does the same with 0.
                        if (UserScenario.Scenario_Info.Index == 1)
                        {

                            C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", 2, RegistryValueKind.DWord);
                            UserScenario.GetScenarioFan();
                        }
                        UserScenario.setFan(2, true);
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                       @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "0");

                        break;
                    case "103":
                        if (UserScenario.Scenario_Info.Index == 1)
                        {

                            C_Registry.SetKeyValue(@"Component\Base Module\1_Scenario\", "Fan", 0, RegistryValueKind.DWord);
                            UserScenario.GetScenarioFan();
                        }
                        UserScenario.setFan(0, true);
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                       @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "0");

                        break;
                    // With TrueColor support, requests 104, 105 and 106 launch the helper with 31,
                    // 31 and 32. Without it they toggle, enable and disable the crosshair.
                    // ExistsTrueColor reads the registry on each access.
                    case "104":       // TrueColor Profile 90%
                        if (ExistsTrueColor)
                        {
                            int ret = -1;
                            bool HasExited = false;
                            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                            {
                                FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                Arguments = "31",
                            }, out ret, out HasExited);
                        }
                        else
                        {
                            DataCenter._generalSettings.EnableCrosshairt = !DataCenter._generalSettings.EnableCrosshairt;
                        }
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "0");

                        break;
                    case "105":       //TrueColor Normal
                        if (ExistsTrueColor)
                        {
                            int ret = -1;
                            bool HasExited = false;
                            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                            {
                                FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                Arguments = "31",
                            }, out ret, out HasExited);
                        }
                        else
                        {
                            DataCenter._generalSettings.EnableCrosshairt = true;
                        }
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "0");

                        break;
                    case "106":
                        if (ExistsTrueColor)
                        {
                            int ret = -1;
                            bool HasExited = false;
                            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                            {
                                FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                Arguments = "32",
                            }, out ret, out HasExited);
                        }
                        else
                        {
                            DataCenter._generalSettings.EnableCrosshairt = false;
                        }
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "0");

                        break;
                    // Request 107 writes 109 when the webcam is on and 108 when it is off, and
                    // that write comes back here as a new change event. Requests 108 and 109 set
                    // the webcam, wait 600 ms and write 116 or 117, which have no case and end the
                    // chain. Example: webcam on, 107 → 109 → webcam off → 117.
                    case "107":
                        if (DataCenter._generalSettings.EnableWebCam)
                        {
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "109");
                        }
                        else
                        {
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "108");
                        }
                        break;
                    case "108": //Turn on WebCam
                        {
                            DataCenter._generalSettings.EnableWebCam = true;
                            SpinWait.SpinUntil(() => false, 600);
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "116");
                        }


                        break;
                    case "109": //Turn off WebCam
                        {
                            DataCenter._generalSettings.EnableWebCam = false;
                            SpinWait.SpinUntil(() => false, 600);
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "117");
                        }

                        break;
                    // Requests 201 to 206 open a web UI page through EX_Task from a fixed install
                    // path, each with its own page argument, and then clear the request.
                    case "201":
                        //Launch PELRAVEL Center Web UI
                        string PELRAVELCenterAPP = @"C:\Program Files (x86)\MSI\PELRAVEL Center\PELRAVEL.NotifyServer.exe";
                        EX_Task.ExecuteTask(PELRAVELCenterAPP, "ShowUI pelravel-mc:", false, 0);
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "0");
                        break;
                    case "202":
                        //Launch PELRAVEL Center Web UI
                        string PELRAVELCenterAPPGamingMode = @"C:\Program Files (x86)\MSI\PELRAVEL Center\PELRAVEL.NotifyServer.exe";
                        EX_Task.ExecuteTask(PELRAVELCenterAPPGamingMode, "ShowUI pelravel-mc:gaming-mode", false, 0);
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "0");
                        break;
                    case "203":
                        //Launch PELRAVEL Center Web UI
                        string PELRAVELCenterAPPSystemDiagnosis = @"C:\Program Files (x86)\MSI\PELRAVEL Center\PELRAVEL.NotifyServer.exe";
                        EX_Task.ExecuteTask(PELRAVELCenterAPPSystemDiagnosis, "ShowUI pelravel-mc:system-diagnosis", false, 0);
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "0");
                        break;
                    case "204":
                        //Launch PELRAVEL Center Web UI
                        string PELRAVELCenterAPPGameHighlights = @"C:\Program Files (x86)\MSI\PELRAVEL Center\PELRAVEL.NotifyServer.exe";
                        EX_Task.ExecuteTask(PELRAVELCenterAPPGameHighlights, "ShowUI pelravel-mc:game-highlights", false, 0);
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "0");
                        break;
                    case "205":
                        //Launch PELRAVEL Center Web UI Power & Audio
                        string PELRAVELCenterAPPPowerAudio = @"C:\Program Files (x86)\MSI\PELRAVEL Center\PELRAVEL.NotifyServer.exe";
                        EX_Task.ExecuteTask(PELRAVELCenterAPPPowerAudio, "ShowUI pelravel-mc:power-audio", false, 0);
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "0");

                        break;
                    case "206":
                        //Launch PELRAVEL Center Web UI
                        string PELRAVELCenterAPPProduct = @"C:\Program Files (x86)\MSI\PELRAVEL Center\PELRAVEL.NotifyServer.exe";
                        EX_Task.ExecuteTask(PELRAVELCenterAPPProduct, "ShowUI pelravel-mc:burnrecovery", false, 0);
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                        @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "0");
                        break;
                    // The first 1001 in a boost window sets the fan to 2 and starts the 30-second
                    // timer. Further 1001 requests only restart it, so the boost lasts until 30
                    // seconds after the last request, when CoolerBoost_Timer_Elapsed restores the
                    // scenario fan.
                    case "1001": //CoolerBoost
                        if (CoolerBoost_TimerIsEnable)
                        {
                            CoolerBoost_Timer.Stop();
                            CoolerBoost_Timer.Start();
                            CoolerBoost_TimerIsEnable = true;
                        }
                        else
                        {
                            CoolerBoost_Timer.Stop();
                            CoolerBoost_Timer.Start();
                            CoolerBoost_TimerIsEnable = true;
                            UserScenario.setFan(2, true);
                        }


                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                            @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "0");

                        break;
                    // Re-runs the surge support check of the general settings object, then clears
                    // the request.
                    case "2001":
                        DataCenter._generalSettings.IsSupportSurge();
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                            @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "0");
                        break;
                    default:
                        break;
                }
            }
            catch
            {

            }
        }
        private void WMIEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // The payload arrives as text in the PELRAVELEvt property and is parsed with the
            // invariant culture. A non-numeric value throws here, before any dispatch.
            int Value = int.Parse(e.NewEvent["PELRAVELEvt"].ToString(), CultureInfo.InvariantCulture);
            WMIEventMath(Value);
        }

        private void WMIEventMath(int WMIEvent)
        {
            // Only the low byte selects the event; for example, a payload of 0x011D is treated as
            // 0x1D, ShiftingSpeed. Codes not handled below are ignored.
            WMIEventCode Code = (WMIEventCode)(WMIEvent & 0xFF);

            switch (Code)
            {
                case WMIEventCode.ShiftingSpeed:
                    // On IsADL machines the shifting key walks a cycle that includes intelligent
                    // mode; elsewhere it steps through scenarios 1 to 5. Each step writes OSD as
                    // the index minus one and the request value as the index. The registry watcher
                    // then handles that value like a UI request.
                    if (DataCenter.IsADL)
                    {
                        int intelligentMode = C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent");
                        // Pressing the key in intelligent mode turns it off and jumps to scenario
                        // 1. It writes OSD 0, request 1 and ACAChage 2, and turns the AI engine
                        // off where supported.
                        if (intelligentMode == 1)
                        {
                            if (DataCenter.supportAi)
                            {
                                C_Registry.SetKeyValue(@"Component\AI Engine", "Engine", 0, RegistryValueKind.DWord);    // close AI

                            }
                            DataCenter.scenarioIndex = 1;
                            C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "Intelligent", 0, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "OSD", (int)(DataCenter.scenarioIndex - 1), RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "OverWolf", (int)DataCenter.scenarioIndex, RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "ACAChage", 2, RegistryValueKind.DWord);
                        }
                        else
                        {
                            // With no pending index, the cycle starts from the stored Mode value.
                            if (DataCenter.scenarioIndex == -1)
                            {
                                DataCenter.scenarioIndex = C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario", "Mode");
                            }

                            if (UserScenario.Support_TDP)
                            {
                                // While Intelligent is on, scenarioIndex is kept at 2, OSD is set
                                // to 4 and the request value is set to 61 instead of an index. The
                                // next press lands in the intelligentMode == 1 branch and restarts
                                // the cycle at 1.
                                if (DataCenter.scenarioIndex == 3)
                                {
                                    if (DataCenter.supportAi)
                                    {
                                        DataCenter.scenarioIndex = 2;
                                        C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "Intelligent", 1, RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "OSD", 4, RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "OverWolf", 61, RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue(@"Component\AI Engine", "Engine", 1, RegistryValueKind.DWord);    // turn on AI
                                    }
                                    else
                                    {
                                        DataCenter.scenarioIndex = 2;
                                        C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "Intelligent", 1, RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "OSD", 4, RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "OverWolf", 61, RegistryValueKind.DWord);
                                    }
                                }
                                else
                                {
                                    // With Support_TDP, 4 steps back to 3, and when (index % 4) +
                                    // 1 turns 2 into 3, that is bumped to 4. Traced from 1: 1, 2,
                                    // 4, 3, then the intelligent step above.
                                    if (DataCenter.scenarioIndex == 4)
                                    {
                                        DataCenter.scenarioIndex = 3;
                                    }
                                    else
                                    {
                                        DataCenter.scenarioIndex = (DataCenter.scenarioIndex % 4) + 1;
                                        if (DataCenter.scenarioIndex == 3)
                                        {
                                            DataCenter.scenarioIndex = 4;
                                        }
                                    }
                                    C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "OSD", (int)(DataCenter.scenarioIndex - 1), RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "OverWolf", (int)DataCenter.scenarioIndex, RegistryValueKind.DWord);
                                    if (DataCenter.supportAi)
                                    {
                                        C_Registry.SetKeyValue(@"Component\AI Engine", "Engine", 0, RegistryValueKind.DWord);    // close AI

                                    }
                                }
                            }
                            else
                            {
                                // Without Support_TDP, 4 leads into intelligent mode and 3 is
                                // skipped: 1 → 2 → 4 → intelligent. A stored 3 steps to (3 % 4) +
                                // 1 = 4.
                                if (DataCenter.scenarioIndex == 4)
                                {
                                    if (DataCenter.supportAi)
                                    {
                                        DataCenter.scenarioIndex = 2;
                                        C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "Intelligent", 1, RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "OSD", 4, RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "OverWolf", 61, RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue(@"Component\AI Engine", "Engine", 1, RegistryValueKind.DWord);    // turn on AI
                                    }
                                    else
                                    {
                                        DataCenter.scenarioIndex = 2;
                                        C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "Intelligent", 1, RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "OSD", 4, RegistryValueKind.DWord);
                                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "OverWolf", 61, RegistryValueKind.DWord);
                                    }
                                }
                                else
                                {

                                    DataCenter.scenarioIndex = (DataCenter.scenarioIndex % 4) + 1;
                                    if (DataCenter.scenarioIndex == 3 && UserScenario.Support_TDP == false)
                                    {
                                        DataCenter.scenarioIndex = 4;
                                    }
                                    C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "OSD", (int)(DataCenter.scenarioIndex - 1), RegistryValueKind.DWord);
                                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "OverWolf", (int)DataCenter.scenarioIndex, RegistryValueKind.DWord);
                                    if (DataCenter.supportAi)
                                    {
                                        C_Registry.SetKeyValue(@"Component\AI Engine", "Engine", 0, RegistryValueKind.DWord);    // close AI

                                    }

                                }

                            }



                        }
                    }
                    else
                    {
                        // Outside IsADL the index starts from the active scenario, and (index % 5)
                        // + 1 cycles 1 to 5, so 5 steps back to 1.
                        if (DataCenter.scenarioIndex == -1)
                        {
                            DataCenter.scenarioIndex = UserScenario.Scenario_Info.Index;
                        }

                        DataCenter.scenarioIndex = (DataCenter.scenarioIndex % 5) + 1;

                        C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "OSD", (int)(DataCenter.scenarioIndex - 1), RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "OverWolf", (int)DataCenter.scenarioIndex, RegistryValueKind.DWord);
                    }


                    break;
                case WMIEventCode.WMIEvent_ECO:
                    // The ECO key always requests scenario 4; the value read from Scenario_Info is
                    // overwritten at once. OSD becomes 3 and the request value 4.
                    if (DataCenter.scenarioIndex == -1)
                    {
                        DataCenter.scenarioIndex = UserScenario.Scenario_Info.Index;
                    }
                    DataCenter.scenarioIndex = 4;
                    C_Registry.SetKeyValue(@"Component\Base Module\User Scenario", "OSD", (int)DataCenter.scenarioIndex - 1, RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "OverWolf", (int)DataCenter.scenarioIndex, RegistryValueKind.DWord);
                    break;
                case WMIEventCode.CoolerBoost:
                    // The cooler boost key is handed to UserScenario only when isGaming is set,
                    // which MainEntry does.
                    if (DataCenter.isGaming)
                    {
                        //CoolerBoost            
                        UserScenario.WMI_CoolerBoost();
                    }
                    break;
                case WMIEventCode.Mystic:
                    {
                        // Each key press has to produce a change from 0 to 1. When Mystic already
                        // reads 1, it is first set to 0 and then, after 800 ms, set to 1.
                        // MainEntry resets it to 0 at startup.
                        string before = C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario", "Mystic").ToString();
                        string WOW6432_UserScenario_KEY = @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario";
                        NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                        if (before == "1")
                        {
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                        WOW6432_UserScenario_KEY, "Mystic", "0");
                            Thread.Sleep(800);
                        }
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine,
                       WOW6432_UserScenario_KEY, "Mystic", "1");
                    }

                    break;
                case WMIEventCode.Crosshair: //NB Crosshairv
                    // The crosshair is toggled only without TrueColor support; with it, this key
                    // does nothing here.
                    if (!ExistsTrueColor)
                    {
                        DataCenter._generalSettings.EnableCrosshairt = !DataCenter._generalSettings.EnableCrosshairt;
                    }
                    break;
                case WMIEventCode.WarningNotice_Adapter:
                    // The adapter warning event starts CalvaRo when CheckAdapterStatus reports
                    // false and kills any running instance otherwise, whatever the power source.
                    bool isSupport = CheckAdapterStatus();

                    //NB Warning Notice
                    if (!isSupport)
                    {
                        int ret = -1;
                        bool HasExited = false;
                        NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                        {
                            FileName = DataCenter.PlatformInfo.Path_Root + "CalvaRo.exe",
                        }, out ret, out HasExited);
                    }
                    else
                    {

                        foreach (var item in Process.GetProcessesByName("CalvaRo"))
                        {
                            item.Kill();
                        }

                    }
                    break;

            }
        }

        /// <summary>
        /// Kills every running process with one of the five helper names, then writes OCrun 2, the
        /// same value written at logoff.
        /// </summary>
        public void Release()
        {
            foreach (var item in Process.GetProcessesByName("Start_HDR"))
            {
                item.Kill();
            }
            foreach (var item in Process.GetProcessesByName("ZalroVia"))
            {
                item.Kill();
            }
            foreach (var item in Process.GetProcessesByName("PELRAVEL_Crosshair"))
            {
                item.Kill();
            }
            foreach (var item in Process.GetProcessesByName("PELRAVEL_AmbientSilent"))
            {
                item.Kill();
            }
            foreach (var item in Process.GetProcessesByName("CalvaRo"))
            {
                item.Kill();
            }

            C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "OCrun", (int)0x02, RegistryValueKind.DWord);
        }
        /// <summary>
        /// Event triggered by a change in the system's hardware configuration.
        /// </summary>
        /// <param name="List_MonitorInfo"></param>
        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo)
        {

        }

        /// <summary>
        /// Logon and unlock set the HDR SessionChange flag. Logon also repeats the CalvaRo rule
        /// used on resume, and logoff writes OCrun 2. Other session events are ignored.
        /// </summary>
        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION)
        {
            switch (WTSSESSION)
            {
                case WTSSESSION_CHANGE.WTS_SESSION_LOGON:
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\HDR\", "SessionChange", 1, RegistryValueKind.DWord);
                    if (System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus == PowerLineStatus.Online)
                    {
                        foreach (var item in Process.GetProcessesByName("CalvaRo"))
                        {
                            item.Kill();
                        }
                    }
                    else
                    {
                        bool isSupport = CheckAdapterStatus();
                        if (!isSupport)
                        {
                            int ret = -1;
                            bool HasExited = false;
                            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                            {
                                FileName = DataCenter.PlatformInfo.Path_Root + "CalvaRo.exe",
                            }, out ret, out HasExited);
                        }
                    }
                    break;
                case WTSSESSION_CHANGE.WTS_SESSION_UNLOCK:
                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\HDR\", "SessionChange", 1, RegistryValueKind.DWord);
                    break;
                case WTSSESSION_CHANGE.WTS_SESSION_LOGOFF:
                    C_Registry.SetKeyValue(@"Component\Base Module\Scenario\", "OCrun", ((int)0x02), RegistryValueKind.DWord);
                    break;
            }
        }
        /// <summary>
        /// The host assigns the component ID; the name and display names are read back from
        /// DataCenter.
        /// </summary>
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



        #region ===== Native API =====
        [DllImport("kernel32.dll")]
        private static extern uint GetSystemDefaultLCID();

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern ushort GetUserDefaultUILanguage();

        /// <summary>
        /// ReleaseMemory passes each process handle here to trim that process's working set.
        /// </summary>
        [DllImport("psapi")]
        public static extern int EmptyWorkingSet(IntPtr handle);
        #endregion

        #region Hotkey Scancode Registration
        private void Init_ScandcodeRegedit()
        {
            if (true == DataCenter.isGaming)
            {
            }
        }

        #endregion
        /// <summary>
        /// Backing field for ExistsTrueColor; the getter refreshes it from the registry on every
        /// read.
        /// </summary>
        private bool ExistsTrueColor1 = false;
        /// <summary>
        /// Static guard for Power_Event_Arrived, so overlapping resume notifications are handled
        /// once.
        /// </summary>
        private static bool isResume = false;

        #region Network interface
        private List<string> GetInterfaceNames()
        {
            List<string> interfaceNames = new List<string>();
            // chcp 65001 switches the console to UTF-8 so the output matches
            // StandardOutputEncoding. Rows are read only after the dashed separator under the
            // header line.
            ProcessStartInfo startInfo = new ProcessStartInfo("cmd.exe", "/c chcp 65001 >nul && netsh interface show interface");
            startInfo.RedirectStandardOutput = true;
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.StandardOutputEncoding = Encoding.UTF8;
            using (Process process = Process.Start(startInfo))
            {
                using (StreamReader reader = process.StandardOutput)
                {
                    string line;
                    bool isDataSection = false;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.StartsWith("----"))
                        {
                            isDataSection = true;
                        }
                        else if (isDataSection && !String.IsNullOrWhiteSpace(line))
                        {
                            // A row splits on runs of spaces into admin state, state, type and
                            // name. The name is rebuilt from the fourth column on, so "Enabled
                            // Connected Dedicated Ethernet 2" yields "Ethernet 2". Only Dedicated
                            // interfaces are kept, and a name of exactly "Wi-Fi" is skipped with a
                            // case-sensitive compare.
                            string[] columns = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (columns.Length >= 4)
                            {
                                string interfaceType = columns[2];
                                string interfaceName = String.Join(" ", columns.Skip(3));
                                if (interfaceType.Equals("Dedicated", StringComparison.OrdinalIgnoreCase) && !interfaceName.Equals("Wi-Fi", StringComparison.Ordinal))
                                {
                                    interfaceNames.Add(interfaceName);
                                }
                            }
                        }
                    }
                }
            }
            return interfaceNames;
        }

        private void ToggleInterface(bool enable, string name)
        {
            string action = enable ? "enable" : "disable";
            // Double quotes are removed from the name so it cannot end the quoted netsh argument,
            // and null becomes empty. For example, Eth"1 becomes Eth1.
            string safeName = (name ?? String.Empty).Replace("\"", String.Empty);
            string arguments = "interface set interface \"" + safeName + "\" " + action;
            try
            {
                // The runas verb asks Windows to start netsh elevated, which needs shell
                // execution. The call does not wait for netsh, and a refused elevation or other
                // start failure is swallowed.
                Process.Start(new ProcessStartInfo("netsh", arguments)
                {
                    Verb = "runas",
                    UseShellExecute = true,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden
                });
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region API InvokeMethod
        private static void ReleaseMemory()
        {
            // The collection frees this process's managed memory first, then every process is
            // asked to trim its working set. Reading Handle throws for processes this one cannot
            // open, and the per-process catch lets the loop go on.
            GC.Collect();
            GC.WaitForFullGCComplete();
            foreach (Process proc in Process.GetProcesses())
            {
                try
                {
                    PluginClass.EmptyWorkingSet(proc.Handle);
                }
                catch
                {
                }
            }
        }
        #endregion

        #region CPU Light
        private void SmartAuto(string Type, string Process_Name, int Process_ID)
        {
            switch (Type)
            {
                case "START":
                    // A START counts only with Intelligent 1 and a name in specialListISV. The PID
                    // is recorded, the run mode is switched, and the helper is started with 72.
                    // Recorded PIDs also hold the scenario in the battery handler and in
                    // T1_Elapsed.
                    if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent") && true == DataCenter.specialListISV.Contains(Process_Name))
                    {
                        DataCenter.Dictionary_Trigger_Special_Process.Add(Process_ID, Process_Name);
                        UserScenario.SetGamingCreatorMode_Run(true);
                        int ret = -1;
                        bool HasExited = false;
                        NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                        {
                            FileName = DataCenter.PlatformInfo.Path_Root + @"ZalroVia.exe",
                            Arguments = "72",
                        }, out ret, out HasExited);
                    }
                    break;
                case "STOP":
                    // A STOP for a PID that was not recorded is ignored. When the last recorded
                    // process ends in intelligent mode, the run mode is switched back and the
                    // helper is launched with 71. Otherwise the saved GameModeValue is written as
                    // the request value, unless it is 999 or missing, and the registry watcher
                    // restores that mode.
                    if (DataCenter.Dictionary_Trigger_Special_Process.ContainsKey(Process_ID))
                    {
                        DataCenter.Dictionary_Trigger_Special_Process.Remove(Process_ID);
                        if (DataCenter.Dictionary_Trigger_Special_Process.Count == 0)
                        {

                            if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
                            {
                                UserScenario.SetGamingCreatorMode_Run(false);
                                int ret = -1;
                                bool HasExited = false;
                                NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo()
                                {
                                    FileName = DataCenter.PlatformInfo.Path_Root + @"ZalroVia.exe",
                                    Arguments = "71",
                                }, out ret, out HasExited);
                            }
                            else
                            {
                                int OverWolf = C_Registry.GetKeyIntValue(@"Component\Base Module\GameData\", "GameModeValue");
                                if (OverWolf != 999 && OverWolf != -1)
                                {
                                    C_Registry.SetKeyValue(@"Component\Base Module\GeneralSetting\", "OverWolf", ((int)OverWolf), RegistryValueKind.DWord);
                                }
                            }
                        }
                    }
                    break;
            }
        }
        #endregion




        public void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
            // With the AI engine installed, process notifications are ignored here.
            if (DataCenter.supportAI_Engine)
            {
                return;
            }
            if (DataCenter.isGaming)
            {
                // With isNewCreator, the gaming and creator objects each receive the event when
                // their component exists, and SmartAuto runs alongside them. Without it, the
                // static checkers are used, and any Type other than START is treated as a stop.
                if (isNewCreator)
                {
                    if (DataCenter._Gaming_Mode != null)
                    {
                        if (DataCenter._Gaming_Mode.existsGameingMode)
                        {
                            SmartAuto(Type, Process_Name, Process_ID);
                            DataCenter._Gaming_Mode.ProcessChange(Type, Process_Name, Process_ID);
                        }
                        else
                        {
                            SmartAuto(Type, Process_Name, Process_ID);
                        }
                    }
                    if (DataCenter._New_Creator != null)
                    {
                        if (DataCenter._New_Creator.existsGameingMode)
                        {
                            if (!DataCenter._Gaming_Mode.existsGameingMode)
                            {
                                SmartAuto(Type, Process_Name, Process_ID);
                            }
                            DataCenter._New_Creator.ProcessChange(Type, Process_Name, Process_ID);
                        }
                    }
                }
                else
                {
                    C_GamingMode.checkProcess(Process_Name);
                    switch (Type)
                    {
                        case "START":
                            P_CreatorMode.checkProcess(Process_Name, Process_ID);
                            break;
                        default:
                            P_CreatorMode.checkProcessStop(Process_Name, Process_ID);
                            break;
                    }
                }
            }
            else
            {
                // With isGaming false only the creator handling runs, using the same START and
                // stop split.
                if (isNewCreator)
                {
                    DataCenter._New_Creator.ProcessChange(Type, Process_Name, Process_ID);
                }
                else
                {
                    switch (Type)
                    {
                        case "START":
                            P_CreatorMode.checkProcess(Process_Name, Process_ID);
                            break;
                        default:
                            P_CreatorMode.checkProcessStop(Process_Name, Process_ID);
                            break;
                    }
                }
            }
        }
    }
}
