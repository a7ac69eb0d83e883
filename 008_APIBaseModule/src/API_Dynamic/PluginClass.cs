/*
 * Implements the IPlugin_SDK entry points for a notebook control component. MainEntry seeds
 * registry defaults, classifies the machine, builds the gaming and creator mode objects, then
 * subscribes to registry-value, WMI provider and battery events. Most commands arrive as numeric
 * codes written to the OverWolf registry value: Watcher_EventArrived dispatches them, and scenario
 * codes 1–5 and 61 take effect only after the two-second one-shot shiftTimer fires T1_Elapsed and
 * finds the value unchanged. Hardware key events pass through WMIEventMath, which mostly writes a
 * new OverWolf code, so both paths end in the same dispatcher. On machines flagged IsADL, battery
 * reports and RunApp/RunGameApp changes choose scenarios by launching ZalroVia.exe with a numeric
 * argument and recording the scenario through UserScenario; shared state lives in static
 * DataCenter fields and registry values, so MainEntry must run before the handlers behave fully.
 */
using System;
using System.ServiceProcess;
using System.Threading;
using System.Timers;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using CS_CommonAPI;
using NB_Support;

using IXTERIO;

using NamedPipeClientLib;
using Windows.Devices.Power;
using Windows.Foundation;
using Windows.Storage;
using System.Globalization;

namespace API_Dynamic {
    public class PluginClass : IPlugin_SDK {

        /// <summary>
        /// Watcher for the provider's hardware events. It is assigned on the background thread
        /// started in MainEntry and stays null if the root\WMI scope cannot be connected or the
        /// subscription fails.
        /// </summary>
        private ManagementEventWatcher WMIEventWatcher;

        /// <summary>
        /// One-shot 2000 ms timer shared by all instances. Watcher_EventArrived restarts it for
        /// every scenario code, so T1_Elapsed applies a scenario only after the OverWolf value has
        /// stayed the same for two seconds.
        /// </summary>
        static System.Timers.Timer shiftTimer = null;

        /// <summary>
        /// Receives the entries built by loadRecord. It is static, so entries added by any instance
        /// stay in the same list for the life of the process.
        /// </summary>
        static List<CodeData> L_CodeData = new List<CodeData>();

        /// <summary>
        /// Selects the dispatch path in MainEntry and ProcessChange. When true, the C_Gaming_Mode
        /// and C_New_Creator objects are built and used; when false, the static C_GamingMode and
        /// P_CreatorMode calls are used instead.
        /// </summary>
        public static bool isNewCreator = true;
        /// <summary>
        /// 初始化是否已完毕
        /// </summary>
        static bool isInit_Success = false;

        /// <summary>
        /// True only until MainEntry's first AggregateBattery_ReportUpdated call returns. While it
        /// is true, the battery handler's non-BatteryMode branch records scenario 4 without
        /// launching ZalroVia.exe.
        /// </summary>
        bool isInit = true;

        /// <summary>
        /// Blocks Power_Event_Arrived from starting a second resume sequence while one is still
        /// running; its finally block clears it again.
        /// </summary>
        static bool isResume = false;
        /// <summary>
        /// Backing field for ExistsTrueColor. The getter overwrites it from the registry on every
        /// read, so a value assigned through the setter lasts only until the next read.
        /// </summary>
        private bool ExistsTrueColor1;

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
  
        /// <summary>
        /// 模块状态改变,2020會改寫,所以傳入的參數,會是2021遺留的，新的要以2020的格式來對應。
        /// </summary>
        public void SESSIONCHANGE(WTSSESSION_CHANGE WTSSESSION) {
            // Only an unlock acts here: it writes OCrun = 2 under the Scenario key, the same value
            // Release writes on shutdown. Lock and console connect or disconnect events are
            // ignored.
            switch (WTSSESSION) {
                case WTSSESSION_CHANGE.WTS_SESSION_LOCK:
                    break;
                case WTSSESSION_CHANGE.WTS_SESSION_UNLOCK:
                    C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\Scenario\", "OCrun", 2, Microsoft.Win32.RegistryValueKind.DWord);
                    break;
                case WTSSESSION_CHANGE.WTS_CONSOLE_CONNECT:
                    break;
                case WTSSESSION_CHANGE.WTS_CONSOLE_DISCONNECT:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 屏幕改變,傳出資訊從SW傳ListMonitorInfo回來
        /// </summary>
        public void DisplaySettingsChanged(List<Struct_MonitorInfo> List_MonitorInfo) {
        }


        #region 子功能注册各种信息
        #region 登记

        /// <summary>
        /// 登记SubDisplayName
        /// </summary>
        public void ComponentID(int ID) {
            DataCenter.ComponentID = ID;
        }
        /// <summary>
        /// 回傳專案名稱 ex:"Mystic_Light"。用在sw紀錄是否有重複load的專案
        /// </summary>
        /// <returns></returns>
        public string ComponentName() {
            return DataCenter.ComponentName;
        }
        /// <summary>
        /// 登记DisplayName
        /// </summary>
        public string[] DisplayName() {
            return DataCenter.DisplayName;
        }
        #endregion
        #endregion

        #region CodeData
        /// <summary>
        /// Adds a CodeData entry for the named value under the Record key, but only when the read
        /// is not -1. recordDate is used as a tick count, so Ticks equals recordDate and Date is
        /// its decimal text; for example, 5000 gives Date "5000" and Ticks 5000. Data comes from a
        /// second read of the same value, stored as text.
        /// </summary>
        private static void loadRecord(int recordDate, string key) {
            int value = C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\Record", key);

            //有讀到數值的話就進來
            if (value.ToString() != "-1") {
                DateTime time = new DateTime(recordDate);
                CodeData codeData = new CodeData();
                codeData.Date = recordDate.ToString();
                codeData.Ticks = time.Ticks;
                codeData.Code = key;
                codeData.Data = C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\Record", key).ToString();

                L_CodeData.Add(codeData);
            }
        }
        #endregion


        /// <summary>
        /// Reads TrueColorSupport on every access. Exactly 1 gives true; any other value, including
        /// a missing one, gives false. Callers therefore always see the current registry state.
        /// </summary>
        public bool ExistsTrueColor {
            get {
                //CC 帶Main
                if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "TrueColorSupport")) {
                    ExistsTrueColor1 = true;
                }
                else {
                    ExistsTrueColor1 = false;
                }
                return ExistsTrueColor1;
            }
            set => ExistsTrueColor1 = value;

        }

        #region 主功能
        /// <summary>
        /// 主要進入點
        /// </summary>
        public int MainEntry() {
            // Tries to reach the pipe server up to ten times. After one attempt here, each loop
            // pass waits 1000 ms and tries again until x reaches 10; the tenth wait then breaks
            // without an eleventh attempt. Start-up continues whether or not a connection was
            // made.
            bool connect = NativeNamedPipeClient.ConnectNamedPipeServer();
            int x = 0;
            while (connect == false) {
                x++;
                // SpinUntil with a predicate that never turns true blocks the calling thread for
                // the whole timeout, here one second; the same pattern makes the fixed waits
                // elsewhere in this class.
                System.Threading.SpinWait.SpinUntil(() =>false, 1000);
                if (x == 10) {
                    break;
                }
                connect = NativeNamedPipeClient.ConnectNamedPipeServer();
            }

            DataCenter._wmiAcpiLib2 = new WmiAcpiLib2();

            //用戶 情境清空 預設均衡
            string userScenario = @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\" + DataCenter.CMD_Count_Key + @"\User Scenario";
            // Resets Mystic to 0 through the pipe on every start. WMIEventMath later writes it
            // back to 1 when the matching key event arrives.
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMaching, userScenario, "Mystic", "0");
            //情境 情境checksum為5
            string checksum = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\" + DataCenter.GameCenterPath + @"\NB";
            // These two string values go straight to HKLM under GameCenterPath\NB, not through
            // C_Registry or the pipe. They are overwritten on every start, whatever they held
            // before.
            Microsoft.Win32.Registry.SetValue(checksum, "UserScenario_Count", "5", Microsoft.Win32.RegistryValueKind.String);
            Microsoft.Win32.Registry.SetValue(checksum, "Graphics_switch", "0", Microsoft.Win32.RegistryValueKind.String);

            // CenterRun is written as 1 on every start.
            C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "CenterRun", "1", Microsoft.Win32.RegistryValueKind.DWord);
            #region 機型檢測
            // A -1 read means the value is absent, and only then is the default written; the same
            // test seeds the ACA, battery and Obnenex defaults below.
            int dat = C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\\User Scenario\", "Intelligent");
            if (dat == -1) {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMaching, userScenario, "Intelligent", "1");
            }
            //ACA配置參數預設
            if (-1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "ACAChage")) {
                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "ACAChage", "0", Microsoft.Win32.RegistryValueKind.DWord);
            }
            if (-1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "ACA_Level")) {
                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "ACA_Level", "0", Microsoft.Win32.RegistryValueKind.DWord);
            }
            if (-1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "ACA_Ini")) {
                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "ACA_Ini", "0", Microsoft.Win32.RegistryValueKind.DWord);
            }

            // BatteryMode and PowerSaver default to 1. BatteryMode selects the charge-threshold
            // logic in the battery and intelligent handlers, and PowerSaver 0 suppresses the
            // ZalroVia.exe 2 and 3 launches when the power line changes.
            if (-1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "BatteryMode")) {
                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "BatteryMode", "1", Microsoft.Win32.RegistryValueKind.DWord);
            }
            if (-1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "PowerSaver")) {
                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "PowerSaver", "1", Microsoft.Win32.RegistryValueKind.DWord);
            }

            //obnenex
            if (-1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "ObnenexSet")) {
                // ObnenexSet defaults to 1 here. It is separate from the Obnenex value, which is
                // seeded to 0 further down.
                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "ObnenexSet", "1", Microsoft.Win32.RegistryValueKind.DWord);
            }

            //預載一次cpu介绍 如果card为9bk或3229 为带D机型也加入识别
            if (Features.GetCpuType(DataCenter.CPU_GPU_Card_ID_New.Double12.ToString(), DataCenter.CPU_GPU_Card_ID_New.Double04.ToString()) == Features.CPU_CodeName.Intel_Core_Tiger_Lake_U
                || Features.GetCpuType(DataCenter.CPU_GPU_Card_ID_New.Double12.ToString(), DataCenter.CPU_GPU_Card_ID_New.Double04.ToString()) == Features.CPU_CodeName.Intel_Core_Tiger_Lake_H
                || Features.GetCpuType(DataCenter.CPU_GPU_Card_ID_New.Double12.ToString(), DataCenter.CPU_GPU_Card_ID_New.Double04.ToString()) == Features.CPU_CodeName.Intel_Core_i9_K)
            {
                // Reached when the CPU code name derived from the two card IDs is one of the three
                // listed; GetCpuType runs again with the same arguments for each comparison. IsADL
                // goes to both the NB key and DataCenter, and it later gates AddHiddISV, the
                // RunApp, RunGameApp and ACA watchers, and the automatic battery switching.
                Microsoft.Win32.Registry.SetValue(checksum, "IsADL", "1", Microsoft.Win32.RegistryValueKind.String);
                DataCenter.IsADL = true;
                
                // USBrunOne makes this a one-time step. The first start on a machine with USBsup =
                // 1 sets USBstatus to 0 and marks USBrunOne, and later starts skip it.
                if(C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "USBsup") == 1 
                    && C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "USBrunOne") != 1)
                {
                    C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "USBrunOne", "1", Microsoft.Win32.RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "USBstatus", "0", Microsoft.Win32.RegistryValueKind.DWord);
                }
            }
            else {
                //自动检测2020 ADL新机型
                string platfromModel = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\CentralProcessor\0", "ProcessorNameString", "").ToString();

                // Fallback when the code-name test fails. The processor name from the registry is
                // matched by substring against a fixed model list, and a match takes the same
                // IsADL path as above, including the one-time USB step.
                if (platfromModel.Contains("AMD Ryzen 7 5700U")
                    || platfromModel.Contains("AMD Ryzen 5 5500U")
                    || platfromModel.Contains("AMD Ryzen 3 5300U")
                    || platfromModel.Contains("AMD Ryzen 7 5825U")
                    || platfromModel.Contains("AMD Ryzen 5 5625U")
                    || platfromModel.Contains("Ryzen 5 7530U")
                    || platfromModel.Contains("Ryzen 7 7730U")
                    || platfromModel.Contains("AMD Ryzen 3 5425U")    )
                {
                    //AMD機型
                    Microsoft.Win32.Registry.SetValue(checksum, "IsADL", "1", Microsoft.Win32.RegistryValueKind.String);
                    DataCenter.IsADL = true;
                    
                    if (C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "USBsup") == 1
                    && C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "USBrunOne") != 1)
                    {
                        C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "USBrunOne", "1", Microsoft.Win32.RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "USBstatus", "0", Microsoft.Win32.RegistryValueKind.DWord);
                    }
                }
                else {
                    // Any other machine is marked non-IsADL and has USBsup forced to 0, so the
                    // one-time USB step is skipped while that value stays 0.
                    Microsoft.Win32.Registry.SetValue(checksum, "IsADL", "0", Microsoft.Win32.RegistryValueKind.String);
                    DataCenter.IsADL = false;
                    C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "USBsup", "0", Microsoft.Win32.RegistryValueKind.DWord);
                }
                

            }
            #endregion

            #region 綁定的鍵盤左右側讀取

            // A missing OverWolf value reads as the empty default. If the key itself is missing,
            // GetValue returns null and ToString throws; the catch below turns that into the same
            // empty result.
            string overWolfloader = string.Empty;
            try {
                overWolfloader = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\" + DataCenter.GameCenterPath + @"\Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "OverWolf", "").ToString();
            }
            catch {
            }
            //有讀到 -1
            if (string.IsNullOrWhiteSpace(overWolfloader)) {
                // An empty OverWolf value is treated as a first run, and UserScenario 5 and
                // Graphics_switch 0 are seeded under GeneralSetting.
                Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\" + DataCenter.GameCenterPath + @"\Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "UserScenario", "5", Microsoft.Win32.RegistryValueKind.String);
                Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\" + DataCenter.GameCenterPath + @"\Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "Graphics_switch", "0", Microsoft.Win32.RegistryValueKind.String);

            }
            // OverWolf is reset to 0 on every start, after the first-run test. This keeps a code
            // left from an earlier session from being picked up by the handlers started below.
            C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "OverWolf", "0", Microsoft.Win32.RegistryValueKind.DWord);

            #endregion

            #region 各模式初始化
            //检测是否支持TouchPad
            bool isSupportTouchPad = true;

            //檢查觸控板
            int dat2 = C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "WinKey");
            // WinKey defaults to 1 when absent.
            if (dat2.ToString() == "-1") {
                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "WinKey", "1", Microsoft.Win32.RegistryValueKind.DWord);
            }

            // Scans mouse-class PnP devices. A device from one of the two listed manufacturers
            // whose DeviceID contains "acpi" clears isSupportTouchPad and ends the scan. When the
            // flag stays true, TouchPad is written as 1; when it is false, nothing is written, so
            // any earlier TouchPad value remains.
            using (ManagementObjectSearcher mosMoust = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPEntity WHERE PNPClass = 'mouse'")) {
                foreach (ManagementObject moMoust in mosMoust.Get()) {
                    // Manufacturer may be null for some devices; it is then treated as empty.
                    string strCaption = (moMoust["Manufacturer"]?.ToString() ?? string.Empty).ToLower();
                    if (strCaption.Contains("elan") || strCaption.Contains("synaptics")) {
                        if (moMoust["DeviceID"].ToString().ToLower().Contains(@"acpi")) {
                            isSupportTouchPad = false;
                            break;
                        }
                    }
                }
            }
            if (isSupportTouchPad) {
                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "TouchPad", "1", Microsoft.Win32.RegistryValueKind.DWord);
            }

            // Obnenex is read from GeneralSetting. When it is absent, it is seeded as 0 under both
            // GameData and GeneralSetting.
            int readkey = C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "Obnenex");
            if (readkey.ToString() == "-1") {
                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GameData\", "Obnenex", 0, Microsoft.Win32.RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "Obnenex", 0, Microsoft.Win32.RegistryValueKind.DWord);
            }

            // -1001 is only a starting value. When isNewCreator is true it is replaced by
            // Parse_GameData's result, which is what MainEntry returns.
            int error1 = -1001;
            // Both flags are set true here, so ProcessChange takes its gaming branch and the
            // creator block below runs.
            DataCenter.isGaming = true;
            DataCenter.isPELRAVEL_Center_Creator = true;

            //Mod電源 ,獨顯遠顯關閉開啟 免打擾
            C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key , "AppPlayer", "0", Microsoft.Win32.RegistryValueKind.DWord);

            // New-mode set-up rebuilds the gaming-mode object on every call. Only a positive
            // Parse_GameData result unlocks the installed, registry and status parsing and the
            // creation of _generalSettings; otherwise _generalSettings is not created here.
            if (isNewCreator) {
                string version = C_Registry.GetKeyValue(DataCenter.Gaming_Mode_Registry_Path, "Version");
                //清空滑鼠開啟程式
                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "RunGameApp", 0, Microsoft.Win32.RegistryValueKind.DWord);
                //清空
                DataCenter._Gaming_Mode = new C_Gaming_Mode();
                // A blank Version under the gaming-mode path marks gaming mode as absent, and
                // ProcessChange then skips it.
                if (string.IsNullOrWhiteSpace(version)) {
                    DataCenter._Gaming_Mode.existsGameingMode = false;
                }
                // The touchpad result from the PnP scan is handed to the gaming-mode object before
                // Parse_GameData runs.
                DataCenter._Gaming_Mode.isSupportTouchPad = isSupportTouchPad;
                error1 = DataCenter._Gaming_Mode.Parse_GameData();
                if (error1 > 0) {
                    DataCenter._Gaming_Mode.Parse_Installed();
                    DataCenter._Gaming_Mode.Parse_Reg();

                    // General settings are created only here and only after a positive
                    // Parse_GameData result. Their Obnenex probe is copied into the gaming-mode
                    // object before its Parse_Status runs.
                    DataCenter._generalSettings = new C_GeneralSettings();
                    DataCenter._generalSettings.intAPI_General();
                    DataCenter._generalSettings.intAPI_HDR();
                    DataCenter._generalSettings.intObnenex();

                    DataCenter._Gaming_Mode.existsObnenex = DataCenter._generalSettings.ExistsObnenex;
                    DataCenter._Gaming_Mode.Parse_Status();
                    if (DataCenter.IsADL) {
                        // AddHiddISV may run here and again in the creator block; its Count check
                        // makes the second call return without adding anything.
                        AddHiddISV();
                    }
                }
                #region 轉給創作模式
                // The creator object is rebuilt and parsed whatever the gaming-mode result was. A
                // blank Version under the creator path only marks it absent for ProcessChange;
                // parsing still runs in the order data, installed, registry, status, then
                // Launch_AI_Mode.
                if (DataCenter.isPELRAVEL_Center_Creator) {
                    string version2 = C_Registry.GetKeyValue(DataCenter.Creator_Mode_Registry_Path, "Version");

                    DataCenter._New_Creator = new C_New_Creator();
                    //清空滑鼠開啟程式
                    C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "RunApp", 0, Microsoft.Win32.RegistryValueKind.DWord);
                    if (string.IsNullOrWhiteSpace(version2)) {
                        DataCenter._New_Creator.existsGameingMode = false;
                    }

                    DataCenter._New_Creator.Parse_CreatorData();

                    DataCenter._New_Creator.Parse_Installed();
                    DataCenter._New_Creator.Parse_Reg();
                    DataCenter._New_Creator.Parse_Status();
                    DataCenter._New_Creator.Launch_AI_Mode();

                    if (DataCenter.IsADL) {
                        AddHiddISV();
                    }
                }
                #endregion
            }

            #region 情境開啟
            // Reads the BIOS product name from a key opened with write access and hands it to
            // UserScenario only when it is non-blank. UserScenario's OC check and initialisation
            // then run in this order. BaseBoardProduct is copied into _generalSettings only when
            // that object exists.
            UserScenario.Is_G_Mode = true;
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine;
            Microsoft.Win32.RegistryKey rk2 = rk.OpenSubKey(@"HARDWARE\DESCRIPTION\System\BIOS", true);
            string MKT_Name = rk2.GetValue("SystemProductName").ToString();
            if (!string.IsNullOrWhiteSpace(MKT_Name)) {
                UserScenario.MKT_Name = MKT_Name;
            }
            //Check overclock.
            UserScenario.Check_OC();
            UserScenario.init();
            UserScenario.IniAmbientSilent();

            if (DataCenter._generalSettings != null) {
                DataCenter._generalSettings.BaseBoardProduct = rk2.GetValue("BaseBoardProduct").ToString();
                bool value = DataCenter._generalSettings.Taillight;
            }

            DataCenter.isSupportXTU = UserScenario.isSupportXTU;

            #endregion
            #endregion

            #region 智能模式

            //智能模式
            shiftTimer = new System.Timers.Timer();
            // Set up as a stopped one-shot. AutoReset false means each Start gives a single
            // Elapsed on a thread-pool thread, and setting Enabled and then calling Stop leaves
            // the timer idle until Watcher_EventArrived starts it.
            shiftTimer.Interval = 2000;
            shiftTimer.AutoReset = false;
            shiftTimer.Enabled = true;
            shiftTimer.Stop();
            shiftTimer.Elapsed += new System.Timers.ElapsedEventHandler(T1_Elapsed);

            //WMI Event for Center
            new Thread(new ThreadStart(() =>
            {
                // Subscribes to the provider's event class in root\WMI on a separate thread. Any
                // failure is swallowed and WMIEventWatcher stays null; hardware key events are
                // then not handled.
                try {
                    WqlEventQuery query = new WqlEventQuery("SELECT * FROM PELRAVEL_Event");
                    ManagementScope scope = new ManagementScope(@"\\.\root\WMI");
                    scope.Connect();
                    if (scope.IsConnected) {
                        WMIEventWatcher = new ManagementEventWatcher(scope, query);
                        WMIEventWatcher.EventArrived += new EventArrivedEventHandler(WMIEventWatcher_EventArrived);
                        WMIEventWatcher.Start();
                    }
                }
                catch (Exception) { }
            })).Start();

            #region 切換為overwolf模式
            //WMI Event for Overwolf
            ManagementEventWatcher overwolfEvent = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting' AND ValueName='OverWolf'"));
            // Raises Watcher_EventArrived on each change to the OverWolf value at the key path
            // written literally in the query text.
            overwolfEvent.EventArrived += new EventArrivedEventHandler(Watcher_EventArrived);
            overwolfEvent.Start();
            #endregion
            C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "ONEMSI", "0", Microsoft.Win32.RegistryValueKind.DWord);
            // Set only after the watchers above have started. Until then, Transfer_Command answers
            // every non-version message with "1".
            isInit_Success = true;

            #region APUBooster情境切換通知
            // These watchers exist only on IsADL machines. Changes to RunApp and RunGameApp both
            // go to WatcherIntelligent_EventArrived, and each block also calls it once with a null
            // sender, so it runs twice during start-up. A null sender suppresses the scenario-2
            // launches inside it. Each block has its own try, so one failed subscription does not
            // stop the next.
            if (DataCenter.IsADL) {
                try {
                    WqlEventQuery w2Query = new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\User Scenario' AND ValueName='RunApp'");
                    ManagementEventWatcher IntelligentEvent = new ManagementEventWatcher(w2Query);
                    IntelligentEvent.EventArrived += new EventArrivedEventHandler(WatcherIntelligent_EventArrived);
                    IntelligentEvent.Start();
                    WatcherIntelligent_EventArrived(null, null);
                }
                catch {
                }

                try {
                    WqlEventQuery w2Query = new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\User Scenario' AND ValueName='RunGameApp'");
                    ManagementEventWatcher IntelligentEvent = new ManagementEventWatcher(w2Query);
                    IntelligentEvent.EventArrived += new EventArrivedEventHandler(WatcherIntelligent_EventArrived);
                    IntelligentEvent.Start();
                    WatcherIntelligent_EventArrived(null, null);
                }
                catch {
                }
                #endregion

                #region 監聽ACA配置發生變更，如果進入智能模式就跟著變更情境

                try {
                    // Changes to ACA_Level reapply the matching scenario through
                    // WatcherACAIntelligent_EventArrived. If Intelligent is already 2 at start-up,
                    // UserScenario.StartACA is also called once here.
                    WqlEventQuery w2Query = new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting' AND ValueName='ACA_Level'");
                    ManagementEventWatcher IntelligentACAEvent = new ManagementEventWatcher(w2Query);
                    IntelligentACAEvent.EventArrived += new EventArrivedEventHandler(WatcherACAIntelligent_EventArrived);
                    IntelligentACAEvent.Start();

                    if (2 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "Intelligent")) {
                        UserScenario.StartACA();
                    }
                }
                catch {
                }

            }
            #endregion

            // First battery evaluation, made while isInit is still true. isInit is cleared right
            // after, before the live ReportUpdated subscription is attached, so only this call
            // takes the record-only branch.
            AggregateBattery_ReportUpdated(null, null);

            #region 偵測是否電源狀態改變
            isInit = false;
            Battery aggBattery = Battery.AggregateBattery;
            // Each later report from the aggregate battery calls the same handler.
            aggBattery.ReportUpdated += AggregateBattery_ReportUpdated;
            #endregion

            // With isNewCreator set, the result is Parse_GameData's code; otherwise the result of
            // the legacy C_GamingMode.Parse is returned.
            if (isNewCreator) {
                return error1;
            }
            return C_GamingMode.Parse();
        }
        #region 智能模式更改為讀取Reg傳值
        /// <summary>
        /// Acts only while Intelligent is 2. ACA_Level 1, 2 or 3 loads and applies the scenario
        /// with the same number; any other level, including a missing value, changes nothing.
        /// Unlike WatcherIntelligent_EventArrived, it launches no ZalroVia.exe step.
        /// </summary>
        private void WatcherACAIntelligent_EventArrived(object sender, EventArrivedEventArgs e) {
            //就是智能模式
            if (2 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "Intelligent")) {
                switch (C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "ACA_Level")) {
                    case 1:
                        UserScenario.getScenarioDetail(1);
                        UserScenario.SetScenarioMode(null, 1);
                        break;

                    case 2:
                        UserScenario.getScenarioDetail(2);
                        UserScenario.SetScenarioMode(null, 2);
                        break;

                    case 3:
                        UserScenario.getScenarioDetail(3);
                        UserScenario.SetScenarioMode(null, 3);
                        break;

                }
            }
        }
        /// <summary>
        /// Chooses a scenario when RunApp or RunGameApp changes, with DataCenter.isRunApp recording
        /// whether an app run was last detected. While isRunApp is true, a flag still at 1 either
        /// returns at once or, with Intelligent = 1, reapplies scenario 1 with argument 21 and
        /// returns. If both flags have cleared, control falls through with detect false. While
        /// isRunApp is false, detect becomes true when either flag is 1.
        /// </summary>
        private void WatcherIntelligent_EventArrived(object sender, EventArrivedEventArgs e) {
            bool detect = false;
            if (DataCenter.isRunApp) {
                if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "RunApp")) {
                    // With RunApp = 1, an active scenario 1 returns before Intelligent is checked.
                    // The RunGameApp branch below checks Intelligent first and the active scenario
                    // second.
                    if (UserScenario.Scenario_Info.Index == 1) {
                        return;
                    }
                    if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "Intelligent")) {
                        int _run_Error2 = -1;
                        bool _run_Result2 = false;
                        // In this handler, argument 21 always goes with scenario 1, and the
                        // ZalroVia.exe launch comes before the UserScenario update.
                        NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo {
                            FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                            Arguments = "21"
                        }, out _run_Error2, out _run_Result2);
                        //更新Code
                        UserScenario.getScenarioDetail(1);
                        UserScenario.SetScenarioMode(null, 1);
                    }
                    return;
                }
                else if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "RunGameApp")) {
                    if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "Intelligent")) {
                        if (UserScenario.Scenario_Info.Index == 1) {
                            return;
                        }
                        int _run_Error2 = -1;
                        bool _run_Result2 = false;
                        NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo {
                            FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                            Arguments = "21"
                        }, out _run_Error2, out _run_Result2);
                        //更新Code
                        UserScenario.getScenarioDetail(1);
                        UserScenario.SetScenarioMode(null, 1);
                    }
                    return;
                }
            }
            else {
                if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "RunApp")) {
                    detect = true;
                }
                if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "RunGameApp")) {
                    detect = true;
                }
            }


            //偵測為啟動
            if (detect) {
                // A newly detected app run sets isRunApp and, under Intelligent = 1, switches to
                // scenario 1. With any other Intelligent value, only the flag changes.
                DataCenter.isRunApp = true;
                if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "Intelligent")) {
                    int _run_Error2 = -1;
                    bool _run_Result2 = false;
                    NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo {
                        FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                        Arguments = "21"
                    }, out _run_Error2, out _run_Result2);
                    //更新Code
                    UserScenario.getScenarioDetail(1);
                    UserScenario.SetScenarioMode(null, 1);
                }
            }
            else {
                // No app is running. With Intelligent = 1 the scenario follows the power source:
                // on AC, scenario 2 with argument 22 is applied only for real events, because the
                // start-up calls pass a null sender and skip it.
                DataCenter.isRunApp = false;
                //需要檢查電源模式
                if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "Intelligent")) {
                    //接電源
                    if (DataCenter.PowerLineStatus_AC) {
                        if (sender != null) {
                            int _run_Error2 = -1;
                            bool _run_Result2 = false;
                            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo {
                                FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                Arguments = "22"
                            }, out _run_Error2, out _run_Result2);
                            //更新Code
                            UserScenario.getScenarioDetail(2);
                            UserScenario.SetScenarioMode(null, 2);
                        }
                    }
                    //移除電源
                    else {
                        //電池模式
                        if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "BatteryMode"))
                        {
                            // BatteryLifePercent is a fraction from 0 to 1. Multiplying by 100 and
                            // casting to int truncates, so 0.187 becomes 18.
                            int batteryLifePercent = (int)(SystemInformation.PowerStatus.BatteryLifePercent * 100);

                            int x = 30;
                            switch (C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "IntelligentPower")) {
                                case 0:
                                    x = 10;
                                    break;
                                case 1:
                                    x = 20;
                                    break;
                                case 2:
                                    x = 30;
                                    break;
                                case 3:
                                    x = 40;
                                    break;
                                case 4:
                                    x = 50;
                                    break;
                                default:
                                    break;
                            }

                            // Worked case: IntelligentPower 1 gives x = 20. At 18% charge, 20 >=
                            // 18, so scenario 4 with argument 23 is applied unless scenario 4 is
                            // already active. At 25% charge the else branch applies scenario 2,
                            // but only when the sender is not null.
                            if (x >= batteryLifePercent)//符合電量          
                            {
                                //APU舒壓
                                if (UserScenario.Scenario_Info.Index != 4) {
                                    int _run_Error2 = -1;
                                    bool _run_Result2 = false;
                                    NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo {
                                        FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                        Arguments = "23"
                                    }, out _run_Error2, out _run_Result2);
                                    //更新Code
                                    UserScenario.getScenarioDetail(4);
                                    UserScenario.SetScenarioMode(null, 4);
                                }
                            }
                            else //BossMax
                            {
                                if (sender != null) {
                                    int _run_Error2 = -1;
                                    bool _run_Result2 = false;
                                    NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo {
                                        FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                        Arguments = "22"
                                    }, out _run_Error2, out _run_Result2);
                                    //更新Code
                                    UserScenario.getScenarioDetail(2);
                                    UserScenario.SetScenarioMode(null, 2);
                                }
                            }
                        }
                        //舒壓
                        else {
                            int _run_Error2 = -1;
                            bool _run_Result2 = false;
                            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo {
                                FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                Arguments = "25"
                            }, out _run_Error2, out _run_Result2);
                            //更新Code
                            UserScenario.getScenarioDetail(4);
                            UserScenario.SetScenarioMode(null, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on each aggregate battery report, once during start-up and again after resume. The
        /// power-line transition steps (ZalroVia.exe 2 for AC, 3 for battery, each setting ChagneGC
        /// and waiting 1500 ms) run only when DataCenter.PowerLineStatus_AC actually flips,
        /// DisplayMonitorSupport is 1 and PowerSaver is not 0.
        /// </summary>
        private void AggregateBattery_ReportUpdated(Battery sender, object args) {
            if (SystemInformation.PowerStatus.PowerLineStatus == PowerLineStatus.Online) //online
            {
                // Everything on the AC side sits inside this transition test, so repeated reports
                // while plugged in do nothing.
                if (!DataCenter.PowerLineStatus_AC) {
                    DataCenter.PowerLineStatus_AC = true;
                    if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "DisplayMonitorSupport") && C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "PowerSaver") != 0)
                    {
                        // ChagneGC is set to 1 whenever this launch runs. While it reads 1, the
                        // scenario switches below wait an extra 3000 ms before their own launch.
                        C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "ChagneGC", "1", Microsoft.Win32.RegistryValueKind.DWord);
                        int _run_Error2 = -1;
                        bool _run_Result2 = false;
                        NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo {
                            FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                            Arguments = "2"
                    }, out _run_Error2, out _run_Result2);
                        System.Threading.SpinWait.SpinUntil(() => false, 1500);
                    }
                    if (DataCenter.IsADL) {
                        // On IsADL machines in intelligent mode with no app flagged, a return to
                        // AC lifts scenario 4 to scenario 2 with argument 24. Any other active
                        // scenario is left as it is.
                        if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "Intelligent")) {
                            bool detect = false;
                            if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "RunApp")) {
                                detect = true;
                            }
                            if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "RunGameApp")) {
                                detect = true;
                            }

                            if (!detect) {
                                if (UserScenario.Scenario_Info.Index == 4)//舒壓才檢查
                                {

                                    if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "ChagneGC")) {
                                        System.Threading.SpinWait.SpinUntil(() => false, 3000);
                                    }

                                    int _run_Error2 = -1;
                                    bool _run_Result2 = false;
                                    NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo {
                                        FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                        Arguments = "24"
                                    }, out _run_Error2, out _run_Result2);
                                    //更新Code
                                    UserScenario.getScenarioDetail(2);
                                    UserScenario.SetScenarioMode(null, 2);
                                }
                            }
                        }
                    }
                }
            }
            else //offline or unknow 電池模式
            {
                if (DataCenter.PowerLineStatus_AC) {
                    DataCenter.PowerLineStatus_AC = false;
                    if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "DisplayMonitorSupport") && C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "PowerSaver") != 0)
                    {
                        C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "ChagneGC", "1", Microsoft.Win32.RegistryValueKind.DWord);
                        int _run_Error2 = -1;
                        bool _run_Result2 = false;
                        NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo {
                            FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                            Arguments = "3"
                    }, out _run_Error2, out _run_Result2);
                        System.Threading.SpinWait.SpinUntil(() => false, 1500);
                    }
                }
                // On battery, the IsADL logic sits outside the transition test, so it runs on
                // every report while unplugged, not only when the cable is pulled. A 1 in RunApp
                // or RunGameApp stops it.
                if (DataCenter.IsADL) {
                    if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "Intelligent")) {
                        if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "RunApp")) {
                            return;
                        }
                        if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "RunGameApp")) {
                            return;
                        }

                        //電池模式
                        if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "BatteryMode")) {

                            int batteryLifePercent = (int)(SystemInformation.PowerStatus.BatteryLifePercent * 100);

                            int x = 30;
                            switch (C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "IntelligentPower")) {
                                case 0:
                                    x = 10;
                                    break;
                                case 1:
                                    x = 20;
                                    break;
                                case 2:
                                    x = 30;
                                    break;
                                case 3:
                                    x = 40;
                                    break;
                                case 4:
                                    x = 50;
                                    break;
                                default:
                                    break;
                            }

                            //符合電量。
                            if (x >= batteryLifePercent) {
                                if (UserScenario.Scenario_Info.Index != 4)//舒壓
                                {
                                    if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "ChagneGC")) {
                                        System.Threading.SpinWait.SpinUntil(() => false, 3000);
                                    }

                                    int _run_Error2 = -1;
                                    bool _run_Result2 = false;
                                    NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo {
                                        FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                        Arguments = "23"
                                    }, out _run_Error2, out _run_Result2);

                                    //更新Code
                                    DataCenter.scenarioIndex = 4;
                                    UserScenario.shiftTimer.Stop();
                                    UserScenario.shiftTimer.Start();
                                }
                            }
                        }
                        else //舒壓
                        {
                            if (UserScenario.Scenario_Info.Index != 4)//舒壓
                            {
                                // During start-up (isInit true), only the scenario record is set
                                // to 4 and the method returns. After start-up, the 25 launch runs
                                // and the switch is again deferred through scenarioIndex and
                                // UserScenario.shiftTimer.
                                if (!isInit) {//ui切換的時候不需要這個
                                    if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "ChagneGC")) {
                                        System.Threading.SpinWait.SpinUntil(() => false, 3000);
                                    }

                                    int _run_Error2 = -1;
                                    bool _run_Result2 = false;
                                    NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo {
                                        FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                        Arguments = "25"
                                    }, out _run_Error2, out _run_Result2);
                                }
                                else {
                                    //更新情境紀錄
                                    UserScenario.getScenarioDetail(4);
                                    UserScenario.SetScenarioMode(null, 4);
                                    return;
                                }
                                //更新Code
                                DataCenter.scenarioIndex = 4;
                                UserScenario.shiftTimer.Stop();
                                UserScenario.shiftTimer.Start();
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region 將ADL機型會使用到情境的ISV寫入List
        private void AddHiddISV() {

            // Fills the shared special-process list that SmartAuto checks. It returns early once
            // the list holds more than one entry, so the second call during MainEntry adds
            // nothing. Starting from an empty list, the first call adds eleven names.
            if (DataCenter.specialListISV.Count > 1) {
                return;
            }
            string s = "prime95.exe"; //Prime95
            DataCenter.specialListISV.Add(s);
            s = "aida64.exe"; //AIDA4
            DataCenter.specialListISV.Add(s);
            s = "furmark.exe"; //FurMark
            DataCenter.specialListISV.Add(s);
            //also add Cinebench.exe and 3Dmark.exe, matching is case sensitive
            s = "Cinebench.exe"; //Cinebench
            DataCenter.specialListISV.Add(s.ToLowerInvariant());
            s = "3DMark.exe"; //3DMark
            DataCenter.specialListISV.Add(s.ToLowerInvariant());
            s = "CINEBENCH Windows 64 Bit.exe"; //CINEBENCH
            DataCenter.specialListISV.Add(s.ToLowerInvariant());
            s = "metroexodus.exe";
            DataCenter.specialListISV.Add(s.ToLowerInvariant());
            s = "3dmarktimespy.exe";
            DataCenter.specialListISV.Add(s.ToLowerInvariant());
            s = "3dmarkportroyal.exe";
            DataCenter.specialListISV.Add(s.ToLowerInvariant());
            s = "3dmarkicfdemo.exe";
            DataCenter.specialListISV.Add(s.ToLowerInvariant());
            s = "3dmarkicfworkload.exe";
            DataCenter.specialListISV.Add(s.ToLowerInvariant());
        }
        #endregion 2020 創作模式使用

        #endregion
        #endregion

        /// <summary>
        /// Fires once, two seconds after the last Start, and re-reads OverWolf with three outcomes.
        /// 61 turns intelligent mode back on and applies scenario 2, unless an app run is flagged
        /// or the machine is on battery at or below the IntelligentPower threshold. A value equal
        /// to DataCenter.scenarioIndex applies that scenario and resets OverWolf to 0. Anything
        /// else stops the timer and passes the value back to Watcher_EventArrived.
        /// </summary>
        private void T1_Elapsed(object sender, System.Timers.ElapsedEventArgs e) {
            string overWolf = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\" + DataCenter.GameCenterPath + @"\Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "OverWolf", "").ToString();

            if (overWolf == "61") {
                #region 智能模式返回時 恢復之前的情境，並啟用電池表
                // Intelligent and ACAChage are written before the early returns, so they change
                // even when no scenario is applied.
                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "Intelligent", "1", Microsoft.Win32.RegistryValueKind.DWord);
                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "ACAChage", 2, Microsoft.Win32.RegistryValueKind.DWord);
                //執行程式中 不重新更新此情景 
                if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "RunApp")) {
                    return;
                }
                if (1 == C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "RunGameApp")) {
                    return;
                }

                //AC 不重新更新此情景
                //按照電量使用的電源情景，BossMax或APU節能
                if (SystemInformation.PowerStatus.PowerLineStatus != PowerLineStatus.Online) {
                    int batteryLifePercent = (int)(SystemInformation.PowerStatus.BatteryLifePercent * 100);

                    int x = 30;
                    switch (C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "IntelligentPower")) {
                        case 0:
                            x = 10;
                            break;
                        case 1:
                            x = 20;
                            break;
                        case 2:
                            x = 30;
                            break;
                        case 3:
                            x = 40;
                            break;
                        case 4:
                            x = 50;
                            break;
                        default:
                            break;
                    }

                    if (x >= batteryLifePercent) //符合電量
                    {
                        return;
                    }
                }
                UserScenario.getScenarioDetail(2);
                UserScenario.SetScenarioMode(null, 2);
                #endregion
            }
            else if (overWolf == DataCenter.scenarioIndex.ToString()) {
                // Example: code 3 written to OverWolf sets scenarioIndex 3 in
                // Watcher_EventArrived. Two seconds later the value still reads "3", so scenario 3
                // is applied and OverWolf becomes 0, which raises another change event that
                // matches no case.
                UserScenario.getScenarioDetail(DataCenter.scenarioIndex);
                UserScenario.SetScenarioMode(null, DataCenter.scenarioIndex);
                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "OverWolf", 0, Microsoft.Win32.RegistryValueKind.DWord);
            }
            else {
                // Reached when OverWolf changed between Start and the timer firing, for example to
                // another code. Watcher_EventArrived then dispatches the current value.
                shiftTimer.Stop();
                Watcher_EventArrived(null, null);
            }
        }

        #region 監聽RegitsEvent事件
        /// <summary>
        /// 註冊表键值修改事件
        /// 切換為overwolf模式
        /// </summary>
        private void Watcher_EventArrived(object sender, EventArrivedEventArgs e) {
            // Dispatches the numeric code held in OverWolf. Codes 1–5 and 61 only prepare state
            // and restart shiftTimer, leaving the actual switch to T1_Elapsed. Codes 17–24 and
            // 50–51 act on general settings at once; 101–106 act and then reset OverWolf to 0
            // through the pipe; 107–109 chain through the value itself; 201–206 open a page of the
            // notify server. Codes without a case, including 0, are ignored, and any exception
            // inside the switch is discarded.
            string overWolf = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\" + DataCenter.GameCenterPath + @"\Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "OverWolf", "").ToString();
            // The pipe is reconnected before any case writes through it; the result of the
            // reconnect is not checked.
            NativeNamedPipeClient.ConnectNamedPipeServer();
            try {
                switch (overWolf) {
                    // Choosing a fixed scenario leaves intelligent mode: ACAChage becomes 2 and
                    // Intelligent 0, then the index is stored for T1_Elapsed to confirm. Another
                    // code within two seconds restarts the timer, so only the last one is applied.
                    case "1":
                        C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "ACAChage", 2, Microsoft.Win32.RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "Intelligent", "0", Microsoft.Win32.RegistryValueKind.DWord);
                        DataCenter.scenarioIndex = 1;
                        shiftTimer.Stop();
                        shiftTimer.Start();
                        break;
                    case "2":
                        C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "ACAChage", 2, Microsoft.Win32.RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "Intelligent", "0", Microsoft.Win32.RegistryValueKind.DWord);
                        DataCenter.scenarioIndex = 2;
                        shiftTimer.Stop();
                        shiftTimer.Start();
                        break;
                    case "3":
                        C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "ACAChage", 2, Microsoft.Win32.RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "Intelligent", "0", Microsoft.Win32.RegistryValueKind.DWord);
                        DataCenter.scenarioIndex = 3;
                        shiftTimer.Stop();
                        shiftTimer.Start();
                        break;
                    case "4":
                        C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "ACAChage", 2, Microsoft.Win32.RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "Intelligent", "0", Microsoft.Win32.RegistryValueKind.DWord);
                        DataCenter.scenarioIndex = 4;
                        shiftTimer.Stop();
                        shiftTimer.Start();
                        break;
                    case "5":
                        C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "ACAChage", 2, Microsoft.Win32.RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "Intelligent", "0", Microsoft.Win32.RegistryValueKind.DWord);
                        DataCenter.scenarioIndex = 5;
                        shiftTimer.Stop();
                        shiftTimer.Start();
                        break;
                    // 61 changes nothing by itself; T1_Elapsed sees 61 and restores intelligent
                    // mode.
                    case "61":
                        //智能模式
                        shiftTimer.Stop();
                        shiftTimer.Start();
                        break;
                    //FN+Win
                    case "17":
                        // If _generalSettings was never created, the calls in these cases throw
                        // and the catch at the end drops the command.
                        DataCenter._generalSettings.SwitchFnWin_Command(false);
                        break;
                    case "18":
                        DataCenter._generalSettings.SwitchFnWin_Command(true);
                        break;

                    //Win
                    case "19":
                        DataCenter._generalSettings.WinKey_Command(false);
                        break;
                    case "20":
                        DataCenter._generalSettings.WinKey_Command(true);
                        break;

                    case "23":
                        // 23/24 set EnableOD and 50/51 set EnableWebCam directly. Unlike the codes
                        // from 101 up, they leave OverWolf unchanged.
                        DataCenter._generalSettings.EnableOD = false;
                        break;
                    case "24":
                        DataCenter._generalSettings.EnableOD = true;
                        break;

                    //WebCam
                    case "50":
                        DataCenter._generalSettings.EnableWebCam = false;
                        break;
                    case "51":
                        DataCenter._generalSettings.EnableWebCam = true;
                        break;

                    case "101":
                        // 101 calls CoolerBoost_Not and then resets OverWolf to 0 through the
                        // pipe, which raises one more change event that no case handles.
                        UserScenario.CoolerBoost_Not();

                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMaching, @"SOFTWARE\WOW6432Node\" + DataCenter.GameCenterPath + @"\Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "OverWolf", "0");
                        break;
                    //風扇 強制最大轉速
                    case "102":
                        // When scenario 1 is active, its stored Fan value is also written (2 here,
                        // 0 for code 103) and reloaded before setFan applies the same setting.
                        if (UserScenario.Scenario_Info.Index == 1) {
                            C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\1_Scenario\", "Fan", 2, Microsoft.Win32.RegistryValueKind.DWord);
                            UserScenario.GetScenarioFan();
                        }

                        UserScenario.setFan(2, true);
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMaching, @"SOFTWARE\WOW6432Node\" + DataCenter.GameCenterPath + @"\Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "OverWolf", "0");
                        break;
                    //風扇 自動
                    case "103":
                        if (UserScenario.Scenario_Info.Index == 1) {
                            C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\1_Scenario\", "Fan", 0, Microsoft.Win32.RegistryValueKind.DWord);
                            UserScenario.GetScenarioFan();
                        }

                        UserScenario.setFan(0, true);
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMaching, @"SOFTWARE\WOW6432Node\" + DataCenter.GameCenterPath + @"\Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "OverWolf", "0");
                        break;
                     case "104":
                        // ExistsTrueColor rereads the registry here. With TrueColorSupport 1, the
                        // crosshair action goes to ZalroVia.exe (31 for codes 104 and 105, 32 for
                        // 106); otherwise the general-settings flag changes directly: 104 toggles
                        // it, 105 sets it and 106 clears it.
                        if (ExistsTrueColor)
                        {
                            int _run_Error2 = -1;
                            bool _run_Result2 = false;
                            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo {
                                FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                Arguments = "31"
                            }, out _run_Error2, out _run_Result2);
                        }
                        else
                        {
                            DataCenter._generalSettings.EnableCrosshairt = !DataCenter._generalSettings.EnableCrosshairt;
                        }
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMaching, @"SOFTWARE\WOW6432Node\" + DataCenter.GameCenterPath + @"\Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "OverWolf", "0");
                        break;
                    case "105":
                        if (ExistsTrueColor)
                        {
                            int _run_Error2 = -1;
                            bool _run_Result2 = false;
                            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo {
                                FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                Arguments = "31"
                            }, out _run_Error2, out _run_Result2);
                        }
                        else
                        {
                            DataCenter._generalSettings.EnableCrosshairt = true;
                        }
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMaching, @"SOFTWARE\WOW6432Node\" + DataCenter.GameCenterPath + @"\Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "OverWolf", "0");
                        break;
                    case "106":
                        if (ExistsTrueColor)
                        {
                            int _run_Error2 = -1;
                            bool _run_Result2 = false;
                            NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo {
                                FileName = DataCenter.PlatformInfo.Path_Root + "ZalroVia.exe",
                                Arguments = "32"
                            }, out _run_Error2, out _run_Result2);
                        }
                        else
                        {
                            DataCenter._generalSettings.EnableCrosshairt = false;
                        }
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMaching, @"SOFTWARE\WOW6432Node\" + DataCenter.GameCenterPath + @"\Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "OverWolf", "0");
                        break;
                    //WebCam
                    case "107":
                        // 107 does not change the webcam itself. It writes 109 when the camera is
                        // enabled or 108 when it is disabled, and that write fires this handler
                        // again. 108 and 109 then set the state, wait 600 ms and write 116 or 117,
                        // for which there is no case here.
                        if (DataCenter._generalSettings.EnableWebCam) {
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMaching, @"SOFTWARE\WOW6432Node\" + DataCenter.GameCenterPath + @"\Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "OverWolf", "109");
                        }
                        else {
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMaching, @"SOFTWARE\WOW6432Node\" + DataCenter.GameCenterPath + @"\Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "OverWolf", "108");
                        }
                        break;
                    case "108":
                        DataCenter._generalSettings.EnableWebCam = true;
                        System.Threading.SpinWait.SpinUntil(() => false, 600);
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMaching, @"SOFTWARE\WOW6432Node\" + DataCenter.GameCenterPath + @"\Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "OverWolf", "116");
                        break;
                    case "109":
                        DataCenter._generalSettings.EnableWebCam = false;
                        System.Threading.SpinWait.SpinUntil(() => false, 600);
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMaching, @"SOFTWARE\WOW6432Node\" + DataCenter.GameCenterPath + @"\Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting", "OverWolf", "117");
                        break;

                    #region 快捷鍵跳轉下位程式

                    //快捷鍵MSI Center 
                    case "201":
                        // Codes 201–206 each start the notify server with a different ShowUI
                        // target and do not reset OverWolf afterwards.
                        EX_Task.ExecuteTask(@"C:\Program Files (x86)\" + DataCenter.GameCenterPath + @"\MSI.NotifyServer.exe", @"ShowUI pelravel-mc:");
                        break;

                    //快捷鍵DashBoard 
                    case "202":
                        EX_Task.ExecuteTask(@"C:\Program Files (x86)\" + DataCenter.GameCenterPath + @"\MSI.NotifyServer.exe", @"ShowUI pelravel-mc:gaming-mode");
                        break;

                    //快捷鍵系統檢視 
                    case "203":
                        EX_Task.ExecuteTask(@"C:\Program Files (x86)\" + DataCenter.GameCenterPath + @"\MSI.NotifyServer.exe", @"ShowUI pelravel-mc:system_diagnosis");
                        break;

                    //快捷鍵精彩片段 
                    case "204":
                        EX_Task.ExecuteTask(@"C:\Program Files (x86)\" + DataCenter.GameCenterPath + @"\MSI.NotifyServer.exe", @"ShowUI pelravel-mc:game-highlights");
                        break;

                    //快捷鍵音效 
                    case "205":
                        EX_Task.ExecuteTask(@"C:\Program Files (x86)\" + DataCenter.GameCenterPath + @"\MSI.NotifyServer.exe", @"ShowUI pelravel-mc:power-audio");
                        break;

                    //快捷鍵修復 
                    case "206":
                        EX_Task.ExecuteTask(@"C:\Program Files (x86)\" + DataCenter.GameCenterPath + @"\MSI.NotifyServer.exe", @"ShowUI pelravel-mc:burnrecovery");
                        break;
                        #endregion
                }
            }
            catch { }
        }
        #endregion

        #region WMI
        private uint WM_CLOSE = 0x0010;

        /// <summary>
        /// Values are matched against the low byte of the event code. Only CoolerBoost,
        /// WMIEvent_ECO, Mystic, ShiftingSpeed and Crosshair have handlers in WMIEventMath; the
        /// other values are ignored.
        /// </summary>
        enum WMIEventCode {
            UserDefine = 111,
            DeviceKey = 70,
            BrightnessDown = 98,
            BrightnessUp = 99,
            OnlineBrocasting = 44,
            MediaPlayer = 23,
            ShiftingSpeed = 29,
            WMIEvent_ECO = 121,
            CoolerBoost = 4,
            Webcam = 87,
            Graphics_switch = 53,
            UserDefine2 = 127,
            MeetMode = 62,//for meeting mode
            MonitorOff_New = 75,
            MonitorOff = 89,
            QuickCharge = 83,
            Microphone = 25,
            ScreenRotate = 57,
            Mystic = 102,
            Crosshair=81
        }
        /// <summary>
        /// Provider抛出的WMI事件处理
        /// </summary>
        private void WMIEventWatcher_EventArrived(object sender, EventArrivedEventArgs e) {
            // The event carries its code in the PELRAVELEvt property; a missing or non-numeric
            // value throws here and the event is dropped.
            int WMIEvent = int.Parse(e.NewEvent["PELRAVELEvt"].ToString(), CultureInfo.InvariantCulture);
            WMIEventMath(WMIEvent);

        }
        /// <summary>
        ///WMI Event , 解析出Code後判斷背光工作模式.
        /// </summary>
        /// <param name="WMIEvent"></param>
        private void WMIEventMath(int WMIEvent) {
            WMIEventCode WMIEventCodeSpecific = (WMIEventCode)(WMIEvent & 255);//MSIevent。aa bb cc =AA (UI index) bb (data)
            //event code: EC, data: 121/0
            switch (WMIEventCodeSpecific) {

                // Masking keeps only the low byte: for example, 0x0479 & 255 = 0x79 = 121, which
                // selects WMIEvent_ECO. CoolerBoost acts only while DataCenter.isGaming is set.
                case WMIEventCode.CoolerBoost:
                    if (DataCenter.isGaming) {
                        UserScenario.WMI_CoolerBoost();
                    }
                    break;
                // ECO always ends with scenarioIndex 4, writing OSD 3 and OverWolf 4;
                // Watcher_EventArrived and T1_Elapsed turn that write into a switch to scenario 4.
                case WMIEventCode.WMIEvent_ECO:
                    if (DataCenter.scenarioIndex == -1) {
                        DataCenter.scenarioIndex = UserScenario.Scenario_Info.Index;
                    }
                    DataCenter.scenarioIndex = 4;
                    C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario", "OSD", DataCenter.scenarioIndex - 1, Microsoft.Win32.RegistryValueKind.DWord);
                    C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "OverWolf", DataCenter.scenarioIndex, Microsoft.Win32.RegistryValueKind.DWord);
                    break;
                case WMIEventCode.Mystic:
                    // Mystic is pulsed. A current value of 1 is first set to 0 with an 800 ms
                    // pause, so the final write of 1 is a change of value; any other current value
                    // is overwritten with 1 directly.
                    int mode = C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario", "Mystic");
                    string value = mode.ToString();
                    string userScenario = @"SOFTWARE\WOW6432Node\" + DataCenter.GameCenterPath + @"\Component\" + DataCenter.CMD_Count_Key + @"\User Scenario";
                    NativeNamedPipeClient.ConnectNamedPipeServer();
                    if (value == "1") {
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMaching, userScenario, "Mystic", "0");
                        Thread.Sleep(800);
                    }
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMaching, userScenario, "Mystic", "1");
                    break;

                case WMIEventCode.ShiftingSpeed:
                    // IsADL machines cycle intelligent → 1 → 2 → 3 → 4 → intelligent. With
                    // Intelligent 1, the key selects scenario 1 and switches intelligent mode off.
                    // From scenario 4 it returns to intelligent: Intelligent 1, OSD 4 and OverWolf
                    // 61, with scenarioIndex stored as 2. Other indexes step by (i % 4) + 1, for
                    // example 2 → 3, with OSD one less than the index.
                    if (DataCenter.IsADL) {
                        int dat = C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "Intelligent");
                        if (dat == 1) {
                            DataCenter.scenarioIndex = 1;
                            //AMD的情境有一样performance的模式，不走原本模式，直接给进阶模式
                            C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario", "Intelligent", 0, Microsoft.Win32.RegistryValueKind.DWord);
                            // Example: from intelligent mode, scenarioIndex becomes 1, OSD 0 and
                            // OverWolf 1, and ACAChage is set to 2 as in the dispatcher's
                            // fixed-scenario cases.
                            C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario", "OSD", DataCenter.scenarioIndex - 1, Microsoft.Win32.RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "OverWolf", DataCenter.scenarioIndex, Microsoft.Win32.RegistryValueKind.DWord);
                            C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "ACAChage", 2, Microsoft.Win32.RegistryValueKind.DWord);
                        }
                        else {
                            if (DataCenter.scenarioIndex == -1) {
                                // -1 marks an index not yet known. On IsADL machines it is filled
                                // from the Mode value; on other machines, from the active
                                // scenario.
                                DataCenter.scenarioIndex = C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario", "Mode");
                            }
                            if (DataCenter.scenarioIndex == 4) {
                                DataCenter.scenarioIndex = 2;
                                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario", "Intelligent", 1, Microsoft.Win32.RegistryValueKind.DWord);

                                // On IsADL machines, OSD 4 marks intelligent mode, one past
                                // scenario 4's OSD of 3.
                                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario", "OSD", 4, Microsoft.Win32.RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "OverWolf", 61, Microsoft.Win32.RegistryValueKind.DWord);
                            }
                            else {
                                DataCenter.scenarioIndex = (DataCenter.scenarioIndex % 4) + 1;
                                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario", "OSD", DataCenter.scenarioIndex - 1, Microsoft.Win32.RegistryValueKind.DWord);
                                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "OverWolf", DataCenter.scenarioIndex, Microsoft.Win32.RegistryValueKind.DWord);

                            }
                        }
                    }
                    else {
                        if (DataCenter.scenarioIndex == -1) {
                            DataCenter.scenarioIndex = UserScenario.Scenario_Info.Index;
                        }
                        // Other machines step through five scenarios: (i % 5) + 1 turns 5 into 1
                        // and 3 into 4. OSD is the index minus 1, and OverWolf carries the index
                        // to Watcher_EventArrived.
                        DataCenter.scenarioIndex = (DataCenter.scenarioIndex % 5) + 1;

                        C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario", "OSD", DataCenter.scenarioIndex - 1, Microsoft.Win32.RegistryValueKind.DWord);
                        C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "OverWolf", DataCenter.scenarioIndex, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                    break;
                case WMIEventCode.Crosshair:
                    // With TrueColorSupport 1 the crosshair key is ignored here; otherwise the
                    // general-settings flag is toggled.
                    if (!ExistsTrueColor) { DataCenter._generalSettings.EnableCrosshairt = !DataCenter._generalSettings.EnableCrosshairt; }
                    break;

            }
        }
        #endregion

        #region 结束
        public void Release() {
            
            // Kills every running process with one of the three listed names, then writes OCrun 2,
            // the same value an unlock writes in SESSIONCHANGE.
            Process[] HDR = Process.GetProcessesByName("Start_HDR");
            foreach (Process Item in HDR) {
                Item.Kill();
            }

            Process[] NB_General = Process.GetProcessesByName("ZalroVia");
            foreach (Process Item in NB_General) {
                Item.Kill();
            }

            Process[] NB_Crosshair = Process.GetProcessesByName("PELRAVEL_Crosshair");
            foreach (Process Item in NB_Crosshair) {
                Item.Kill();
            }

            C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\Scenario\", "OCrun", 2, Microsoft.Win32.RegistryValueKind.DWord);
        }

        #endregion

        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo) { DataCenter.PlatformInfo = PlatformInfo; }

        public byte[] Transfer_Command(byte[] SourceData) {
            // A message whose first 8 bytes match CMD_SendUWP_Version carries a version string
            // after them. For example, 8 header bytes plus "1.2.3" leave a 5-byte tail for
            // Version.Parse, which throws on text that is not a version; on success the reply is
            // "1". Any other message goes to C_Feedback.DataResponse once isInit_Success is set,
            // and gets "1" before then.
            if (SourceData != null && SourceData.Length != 0 && 0 == C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8)) {
                byte[] source_Temp = new byte[SourceData.Length - 8];
                Array.Copy(SourceData, 8, source_Temp, 0, source_Temp.Length);
                Version version = Version.Parse(Encoding.UTF8.GetString(source_Temp));
                return Encoding.ASCII.GetBytes("1");
            }
            if (isInit_Success) {
                return C_Feedback.DataResponse(SourceData, isNewCreator);
            }
            else {
                return Encoding.ASCII.GetBytes("1");
            }
        }

        public void USB_Event_Arrived(USBEventType EventType, string DeviceID) {

        }
        public void Power_Event_Arrived(PowerEventType EventType) {
            // Resume is handled one sequence at a time: isResume blocks a second resume event
            // until the finally clears it, even if a step throws. The sequence writes isResume 2,
            // lets UserScenario and, when present, _generalSettings resume, then re-evaluates
            // power through AggregateBattery_ReportUpdated with isInit already false.
            if (PowerEventType.PBT_APMRESUMESUSPEND == EventType) {//恢復
                if (!isResume) {
                    isResume = true;//抑制觸控板只執行一次
                    try {
                        C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario", "isResume", 2, Microsoft.Win32.RegistryValueKind.DWord);
                        UserScenario.ResumeAutomatic();
                        DataCenter._generalSettings?.ResumeAutomatic();
                        //更新風扇
                        AggregateBattery_ReportUpdated(null, null);
                    }
                    finally {
                        isResume = false;
                    }
                }
            }
            else if (PowerEventType.PBT_APMSUSPEND == EventType) {//待機睡眠
                // Suspend only writes isResume 1.
                C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario", "isResume", 1, Microsoft.Win32.RegistryValueKind.DWord);
            }
        }
        public void Transfer_ToAPI(CommandHandler FeedBackHandler) {
            DataCenter.Transfer_ToAPI = FeedBackHandler;
        }


        #region 特定判斷
        /// <summary>
        /// 程式調整，依照需求適應啟動或關閉事件，自行添加對應的模式切換程式
        /// </summary>
        private void SmartAuto(string Type, string Process_Name, int Process_ID) {
            // Handles START and STOP for processes on the special list, keyed by process ID in
            // DataCenter.Dictionary_Trigger_Special_Process. In intelligent mode, START hands over
            // to UserScenario.SetGamingCreatorMode_Run(true). Otherwise, with gaming-mode data
            // enabled, it saves the current Mode, writes OverWolf 1 so the dispatcher moves to
            // scenario 1, waits one second and stores the saved Mode in GameModeValue.
            // Dictionary.Add throws if the same ID is already recorded.
            switch (Type) {
                case "START":
                    if (C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "Intelligent") == 1) {
                        if (DataCenter.specialListISV.Contains(Process_Name)) {
                            DataCenter.Dictionary_Trigger_Special_Process.Add(Process_ID, Process_Name);
                            UserScenario.SetGamingCreatorMode_Run(true);
                        }

                    }
                    else {
                        if (DataCenter._Gaming_Mode.GameData.Enabled && DataCenter.specialListISV.Contains(Process_Name)) {
                            DataCenter.Dictionary_Trigger_Special_Process.Add(Process_ID, Process_Name);
                            int tempScenarion = C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario", "Mode");
                            C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "OverWolf", 1, Microsoft.Win32.RegistryValueKind.DWord);
                            // Mode was read before OverWolf changed, so the value stored after the
                            // pause is the scenario that was in force before the switch.
                            System.Threading.Thread.Sleep(1000);
                            C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GameData\", "GameModeValue", tempScenarion, Microsoft.Win32.RegistryValueKind.DWord);
                        }
                    }

                    break;
                case "STOP":
                    // STOP acts only for a recorded ID, and only when the last recorded process
                    // has ended. Example: Mode 3 saved at START comes back as OverWolf 3, and the
                    // dispatcher returns to scenario 3. A GameModeValue of 999 or -1 restores
                    // nothing.
                    if (DataCenter.Dictionary_Trigger_Special_Process.ContainsKey(Process_ID)) {
                        DataCenter.Dictionary_Trigger_Special_Process.Remove(Process_ID);
                        if (DataCenter.Dictionary_Trigger_Special_Process.Count == 0) {
                            if (C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\User Scenario\", "Intelligent") == 1) {
                                UserScenario.SetGamingCreatorMode_Run(false);
                            }
                            else {
                                int tempScenarion = C_Registry.GetKeyIntValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GameData\", "GameModeValue");
                                if (tempScenarion != 999 && tempScenarion != -1) {
                                    C_Registry.SetKeyValue(@"Component\" + DataCenter.CMD_Count_Key + @"\GeneralSetting\", "OverWolf", tempScenarion, Microsoft.Win32.RegistryValueKind.DWord);
                                }
                            }

                        }
                    }

                    break;
                default:
                    break;
            }
        }
        #endregion


        #region 程启关闭

        /// <summary>
        /// 关闭程式事件，传入TypeName类型 STOP 程式ID ProcessID 与触发的程式名称 ProcessName
        /// </summary>
        public void ProcessChange(string Type, string Process_Name, int Process_ID)
		{
            // Routes process start and stop notifications. In the gaming plus new-creator case,
            // SmartAuto runs once per event: through the gaming-mode block when gaming mode
            // exists, otherwise through the creator block. The legacy path checks the gaming list
            // on every event and sends START to checkProcess and every other type to
            // checkProcessStop.
            if (DataCenter.isGaming)
            {
                if (isNewCreator)
                {
                    if (DataCenter._Gaming_Mode != null && DataCenter._Gaming_Mode.existsGameingMode)
                    {
                        SmartAuto(Type, Process_Name, Process_ID);
                        DataCenter._Gaming_Mode.ProcessChange(Type, Process_Name, Process_ID);
                    }

                    if (DataCenter._New_Creator != null && DataCenter._New_Creator.existsGameingMode)
                    {
                        // When both objects exist, this check keeps SmartAuto from running a
                        // second time for the same event.
                        if (!DataCenter._Gaming_Mode.existsGameingMode)
                        {
                            SmartAuto(Type, Process_Name, Process_ID);
                        }
                        DataCenter._New_Creator.ProcessChange(Type, Process_Name, Process_ID);
                    }
                }
                else
                {
                    C_GamingMode.checkProcess(Process_Name);
                    if (Type == "START")
                    {
                        P_CreatorMode.checkProcess(Process_Name, Process_ID);
                    }
                    else
                    {
                        P_CreatorMode.checkProcessStop(Process_Name, Process_ID);
                    }
                }
            }
            else
            {
                // Without isGaming, only the creator side receives the event.
                if (isNewCreator)
                {
                    DataCenter._New_Creator.ProcessChange(Type, Process_Name, Process_ID);
                }
                else
                {
                    if (Type == "START")
                    {
                        P_CreatorMode.checkProcess(Process_Name, Process_ID);
                    }
                    else
                    {
                        P_CreatorMode.checkProcessStop(Process_Name, Process_ID);
                    }
                }
            }
        }
        #endregion

        #region 初始化Intel Overclock
        /// <summary>
        /// 一開機就啟動IOC背景初始化。
        /// </summary>
        public void InitializeIntelOverClock() {
            // Launches GameCenter-OC.exe from the application base directory on a separate thread
            // with fixed arguments. The process is not awaited, and any failure to start it is
            // swallowed.
            string OC_Path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + @"\GameCenter-OC.exe";
            new Thread(new ThreadStart(() => {
                try {
                    Process process = new Process();
                    process.StartInfo.FileName = OC_Path;
                    process.StartInfo.UseShellExecute = true;
                    process.StartInfo.RedirectStandardOutput = false;
                    process.StartInfo.Arguments = "One PELRAVEL DC";
                    process.EnableRaisingEvents = true;
                    process.Start();
                }
                catch (Exception) { }
            })).Start();
        }
        #endregion

        #region Scancode
        private void Init_ScandcodeRegedit() {
            if (DataCenter.isGaming) {
            }
        }

        #endregion
    }
}
