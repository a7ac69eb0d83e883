/*
 * Runs a WPF window that connects WMI hardware events, watched registry values and the EC (through
 * the named-pipe client) to on-screen OSD popups. The constructor picks a series string from the
 * installed package and derives every registry path from it. It then waits for the pipe client and
 * its WMI major version, builds that series' OSD windows, and calls Initial_WMIEventWatcher, which
 * starts the WMI event watcher, the Bw_RegistryKey_DoWork registry hooks and the audio endpoint
 * objects on separate threads. Hardware events flow through WMIEventWatcher_EventArrived into
 * WMIEventMath, and each registry watcher calls one Watcher*_EventArrived handler that reapplies
 * its value. Every watcher is kept in watcherList so WndProc can tear them down on suspend and
 * rebuild them on resume, and all window work is marshalled through the Dispatcher because
 * callbacks arrive on WMI, timer, task and native threads.
 */
#pragma warning disable CA1416
using System;
using System.Collections.Generic;
using System.Windows;
using OmApSvcBroker.CS;
using System.Threading;
using System.ComponentModel;
using Microsoft.Win32;
using Windows.UI.ViewManagement;
using System.Windows.Forms;
using System.Diagnostics;
using System.Management;
using System.Reflection;
using System.IO;
using System.Globalization;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using OmApSvcBroker.PopWindow;
using System.Threading.Tasks;
using System.Security.Principal;
using NamedPipeClientLib;
using System.Windows.Threading;
using Windows.UI;
using IXTERIO;
using AudioVolumeNotificationData = NAudio.CoreAudioApi.AudioVolumeNotificationData;

namespace OmApSvcBroker
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Returns the placeholder "null" when the value is missing and "fail" on an exception.
        /// Callers only test Contains, so neither matches "NORDEVEX".
        /// </summary>
        internal static string GetProductInfo()
        {
            // Registry.GetValue returns the given default only when the value name is absent; when
            // the BIOS key itself is missing it returns null, the ToString call throws, and the
            // catch below turns that into the "fail" result.
            try
            {
                // 連結到登錄機碼
                return Registry.GetValue("HKEY_LOCAL_MACHINE\\HARDWARE\\DESCRIPTION\\System\\BIOS", "SystemProductName", "null").ToString();
            }
            catch (Exception ex)
            {
                // This message goes only to the console, not to the Cfunction.Log file that the
                // rest of the class writes.
                Console.WriteLine("讀取登錄機碼時發生錯誤: " + ex.Message);
                return "fail";
            }
        }


        // --- [CPU Priority Optimization] Start ---
        [DllImport("UXTheme.dll", SetLastError = true, EntryPoint = "#138")]
        public static extern bool ShouldSystemUseDarkMode();

        /// <summary>
        /// The user32 imports below are used only by IsForegroundWindowFullscreen, which compares
        /// the foreground window rectangle with the desktop client rectangle.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll", EntryPoint = "GetDesktopWindow")]
        private static extern IntPtr GetDesktopWindow();

        [DllImport("user32.dll", EntryPoint = "GetClientRect")]
        private static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

        /// <summary>
        /// The constructor calls this with Version 2 and the static powerModeCallback delegate;
        /// native code then calls PowerModeChangedCallback on its own thread each time the
        /// effective power mode changes, and the handle comes back through registrationHandle.
        /// </summary>
        [DllImport("powrprof.dll", SetLastError = true)]
        public static extern int PowerRegisterForEffectivePowerModeNotifications(uint Version, EffectivePowerModeCallback callback, IntPtr context, out IntPtr registrationHandle);

        /// <summary>
        /// Takes the handle that the registration call placed in registrationHandle.
        /// </summary>
        [DllImport("powrprof.dll", SetLastError = true)]
        public static extern int PowerUnregisterFromEffectivePowerModeNotifications(IntPtr registrationHandle);

        [DllImport("powrprof.dll", SetLastError = true)]
        static extern int PowerDetermineEffectivePowerMode(out EFFECTIVE_POWER_MODE Mode);

        /// <summary>
        /// This initializer runs once when the type is initialized, before any constructor; the
        /// constructor then resets the flag to false and retries the connection in its own loop.
        /// </summary>
        public static bool NamedPipeClientLib_Connected = NativeNamedPipeClient.ConnectNamedPipeServer();
        /// <summary>
        /// Stays true until the constructor reads the WMI major version: above 1 keeps it true, 1
        /// or lower clears it, and any exception in that block clears it. It gates the FnLock,
        /// MonitorOff_ModernStandby, BerserkMode_On and Graphics_switch branches of WMIEventMath.
        /// </summary>
        public static bool bool_SupportNewEC = true;
        /// <summary>
        /// Read at type initialization, re-read on every resume in WndProc, and written to the NB
        /// key as text. Bw_RegistryKey_DoWork only runs its BIOS and WinFn block when this is true,
        /// and WinFn_Event does nothing without it.
        /// </summary>
        private static bool bool_IsCurrentProcessAdmin = Cfunction.IsCurrentProcessAdmin();
        public static BackgroundWorker bw_Remind = null;

        /// <summary>
        /// Created lazily on the UI thread by the MonitorOff_ModernStandby branch and then reused;
        /// WndProc collapses it on both suspend and resume so it cannot stay up across sleep.
        /// </summary>
        public static Wnd_BlackScreen Wnd_black = null;
        /// <summary>
        /// Keeps the daily fan-dust timer referenced from a static field; a System.Threading.Timer
        /// that nothing references can be garbage-collected and stop firing.
        /// </summary>
        private static System.Threading.Timer FanDustTimer = null;

        // 獲取當前前景窗口並檢查它是否全屏
        private static Boolean IsForegroundWindowFullscreen()
        {
            // A null foreground handle, or a failure of either rectangle call below, yields false
            // rather than an exception.
            IntPtr foregroundWindow = GetForegroundWindow();
            if (foregroundWindow == IntPtr.Zero)
                return false;  // 沒有前景窗口（例如桌面）

            // 獲取前景窗口的矩形區域
            RECT appBounds;
            if (!GetWindowRect(foregroundWindow, out appBounds))
                return false;

            // 獲取屏幕的邊界矩形
            RECT screenBounds;
            // GetClientRect on the desktop window yields a rectangle anchored at 0,0, so its Right
            // and Bottom are the desktop width and height.
            if (!GetClientRect(GetDesktopWindow(), out screenBounds))
                return false;

            // 計算窗口大小
            int appWidth = appBounds.Right - appBounds.Left;
            // Sizes are Right minus Left and Bottom minus Top. A window at (-8,-8,1928,1088) is
            // 1936x1096; against a 1920x1080 desktop the >= test returns true, while a
            // 1919-pixel-wide window returns false.
            int appHeight = appBounds.Bottom - appBounds.Top;
            int screenWidth = screenBounds.Right - screenBounds.Left;
            int screenHeight = screenBounds.Bottom - screenBounds.Top;

            // 比較窗口是否與屏幕大小匹配，通常全屏應用的寬高應等於屏幕的寬高
            return (appWidth >= screenWidth && appHeight >= screenHeight);
        }

        // 定義RECT結構體來接收窗口的位置和大小信息
        public struct RECT
        {
            /// <summary>
            /// Field order must stay Left, Top, Right, Bottom as four ints, because GetWindowRect
            /// and GetClientRect fill this struct by position.
            /// </summary>
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// Signature the native power-mode notification calls back with; the instance passed to the
        /// register call must stay referenced, which is why it is stored in the static
        /// powerModeCallback.
        /// </summary>
        public delegate void EffectivePowerModeCallback(EFFECTIVE_POWER_MODE mode, IntPtr context);
        /// <summary>
        /// Numbering mirrors the native effective power mode values delivered to the callback; only
        /// GameMode is tested, in PowerModeChangedCallback.
        /// </summary>
        public enum EFFECTIVE_POWER_MODE
        {
            BatterySaver = 0,
            BetterBattery = 1,
            Balanced = 2,
            HighPerformance = 3,
            MaxPerformance = 4,
            GameMode = 5,
            MixedReality = 6
        }
        // --- [CPU Priority Optimization] End ---



        //WMI Event
        private ManagementEventWatcher WMIEventWatcher;
        /// <summary>
        /// Render and capture endpoint wrappers are created on the endpoint thread by
        /// Initial_EndpointsDevice and set to null by Free_EndpointsDevice on suspend. Callers
        /// check both null and IsinitSucess before use.
        /// </summary>
        private CAudioSettings eRender;
        private CAudioSettings eCapture;
        /// <summary>
        /// Built in Bw_RegistryKey_DoWork as a sum: 1 when a CPU preset exists plus 2 when a GPU
        /// preset or a matching video controller is found. For example, both present give 3. It is
        /// passed to OverClock.setOC as an int.
        /// </summary>
        private OC_Status m_OC_Status; //0 Not suport; 1 CPU; 2 GPU; 3 CPU/GPU;
        /// <summary>
        /// Every branch on series compares this string for exact equality. It decides which
        /// registry root the paths use, which OSD windows exist and which toasts and watchers are
        /// set up.
        /// </summary>
        public static string str_Series;
        public static string str_UWP_ID;
        /// <summary>
        /// The str__*_registry fields hold full paths that start with HKEY_LOCAL_MACHINE, as
        /// Registry.GetValue needs. The WMI queries strip that prefix and double each backslash
        /// before using them.
        /// </summary>
        public static string str__GeneralSetting_registry;
        public static string str__UserScenario_registry;
        public static string str__Scenario_registry;
        public static string str__GameData_registry;
        public static string str__ComponentSDK_registry;
        public static string str__AIEngine_registry;
        public static string str__NB_registry;
        public static string str__Root_registry;
        /// <summary>
        /// The two fixed battery paths are probed in order, the Battery Optimizer path first, both
        /// when choosing which single BatteryMode watcher to create and in AIBattery_EventArrived.
        /// </summary>
        private string str__NB_AIBattery_BC_registry = "HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\MSI\\One Dragon Center\\Component\\Battery";
        private string str__NB_AIBattery_MCP_registry = "HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\MSI\\One Dragon Center\\Component\\Battery Optimizer";
        /// <summary>
        /// Set in the constructor. In the non-V2 branch it uses a fixed series folder instead of
        /// str_Series, so it can differ from the other paths.
        /// </summary>
        private string str__NB_AIBattery_MC_registry;
        /// <summary>
        /// Stays 0 unless SetUserScenario finds UserScenario_Count under the NB key.
        /// </summary>
        private int int_UserScenario_Count;
        /// <summary>
        /// Filled once in the constructor and only tested with Contains, for the caps lock OSD and
        /// the fan-dust timer.
        /// </summary>
        private string m_Modelname = "";
        private Wnd_OSD OSD;
        /// <summary>
        /// Replaced with a new window every time GameON_Status changes to "1"; the old one is
        /// closed first.
        /// </summary>
        private Wnd_OSD_GamingMode OSD_GamingMode = null;
        private Wnd_OSD_Userscenario_V2 OSD_Userscenario;
        private Wnd_OSD_Userscenario_ADL OSD_Userscenario_ADL;
        /// <summary>
        /// Set only by SetUserScenario, and only when the IsADL value exists. While it stays false,
        /// WatcherScenarioMode_EventArrived calls SetUserScenario again before trying to show a
        /// scenario OSD.
        /// </summary>
        private bool bool_PopupUserScenario;
        /// <summary>
        /// True when IsADL is "1". SetUserScenario then builds the ADL scenario window instead of
        /// the V2-style one, and the base-series OSD chooser skips the V2-style window.
        /// </summary>
        private bool bool_SupportNewScenario;
        /// <summary>
        /// Pairs suspend with resume: set on PBT_APMSUSPEND and cleared on PBT_APMRESUMESUSPEND. A
        /// second suspend message, or a resume with no prior suspend, therefore does no work.
        /// </summary>
        private bool bool_OS_RESUME;
        /// <summary>
        /// Set only in ChangeToSelectedLayout when the BIOS product name contains NORDEVEX. It
        /// blocks theme changes in WatcherIsDark_EventArrived and gives that window first choice in
        /// the scenario OSD chooser.
        /// </summary>
        private bool bool_Userscenario_NORDEVEX;
        private Wnd_OSD_Userscenario_NORDEVEX OSD_Userscenario_NORDEVEX;
        /// <summary>
        /// Set in ChangeToSelectedLayout when the AI Engine key has a Version value; the AIEngine
        /// window is only used when the NORDEVEX window is not in play.
        /// </summary>
        private bool bool_Userscenario_AIEngine;
        private Wnd_OSD_Userscenario_AIEngine OSD_Userscenario_AIEngine;
        private Wnd_OSD_Userscenario_V2 OSD_Userscenario_V2;
        private Wnd_OSD_S OSD_S;
        private Wnd_OSD_Userscenario_S OSD_Userscenario_S;

        /// <summary>
        /// Also acts as a guard: Initial_HookRegistryKey only creates a worker while this is null,
        /// so suspend must null it for resume to hook the registry again.
        /// </summary>
        private BackgroundWorker bw_RegistryKey; //多線程Delay執行


        /// <summary>
        /// True only for the "Control Center" series; OSD then gets IsCeontrolCenter instead of a
        /// ChangeUI call.
        /// </summary>
        private bool bool_ControlCenter;


        private static bool _Vol_mute;
        /// <summary>
        /// Each assignment logs and pushes the value to the EC through SetWMIValue, even when the
        /// value is unchanged. ChangeValueToEC assigns only on a real change, while
        /// SetEndpointsMuteStatus assigns unconditionally.
        /// </summary>
        static bool Vol_mute
        {
            get { return _Vol_mute; }
            set
            {
                _Vol_mute = value;
                Cfunction.Log("OS Vol mute: " + _Vol_mute.ToString());
                WMIEvent.SetWMIValue(WMIEvent.ControlType.VolumeMute, _Vol_mute);
            }
        }
        private static bool _Mic_mute;
        /// <summary>
        /// Same write-through pattern as Vol_mute, for the microphone control type.
        /// </summary>
        static bool Mic_mute
        {
            get { return _Mic_mute; }
            set
            {
                _Mic_mute = value;
                Cfunction.Log("OS Mic mute: " + _Mic_mute.ToString());
                WMIEvent.SetWMIValue(WMIEvent.ControlType.Microphone, _Mic_mute);
            }
        }
        private bool _BT_status;
        private bool BT_status
        {
            get { return _BT_status; }
            set
            {
                _BT_status = value;
                Cfunction.Log("BT: " + _BT_status.ToString());
                WMIEvent.SetWMIValue(WMIEvent.ControlType.BlueTooth, _BT_status);
            }
        }
        private bool _Wifi_status;
        private bool Wifi_status
        {
            get { return _Wifi_status; }
            set
            {
                _Wifi_status = value;
                Cfunction.Log("Wi-fi: " + _Wifi_status.ToString());
                WMIEvent.SetWMIValue(WMIEvent.ControlType.WLAN, _Wifi_status);
            }
        }

        /// <summary>
        /// Created only when a package ID was found. The WinKey and LockKeyCode watchers, whose
        /// handlers use this hook, are registered under the same condition.
        /// </summary>
        private KeyboardHook m_ActHook;

        /// <summary>
        /// Written by PowerModeChangedCallback on a native callback thread and read by the keyboard
        /// hook handler; while true, caps lock presses show no OSD.
        /// </summary>
        private bool isgaming;
        /// <summary>
        /// Stays false unless the model name matches one of the substrings the constructor checks
        /// for the current series.
        /// </summary>
        private bool isCapslockOSDShow;

        #region Pro BF 觸控板指示燈
        /// <summary>
        /// Created in TouchPadLEDresultsInit. IsControlTouchpadLED becomes true only when the first
        /// data byte reports LED control, and every LED write elsewhere checks that flag first.
        /// </summary>
        private IXTERIO.WmiAcpiLib2 _wmiAcpiLib2;
        private bool IsControlTouchpadLED;
        #endregion


        #region [S/S4] 系統更新

        private const int WM_WTSSESSION_CHANGE = 0x02B1;//系統收到"電腦解鎖"代碼
        /// <summary>
        /// Holds every started watcher, including the main WMI event watcher, so ReleaseWatchers
        /// can stop them all; ReleaseWatchers locks it and swaps its contents out.
        /// </summary>
        private System.Collections.Generic.List<ManagementEventWatcher> watcherList = new System.Collections.Generic.List<ManagementEventWatcher>();

        // ====================================================================
        //  WndProc: 精確區分 Hibernate (休眠) 與 S3 (待機)
        // ====================================================================
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only WM_POWERBROADCAST is acted on. handled is never set and the result is zero, so
            // WPF still processes every message normally.
            if (msg == (int)Constants.__WM_POWERBROADCAST__)
            {

                // Resume work runs only if a suspend was recorded first, because the suspend path
                // releases the watchers, worker and audio objects that this path rebuilds.
                if (wParam.ToInt32() == Constants.PBT_APMRESUMESUSPEND)   //電腦喚醒
                {
                    if (bool_OS_RESUME)  //判斷 S3 or S4 恢復系統 若是直接 喚醒則不觸發
                    {
                        bool_OS_RESUME = false;
                        Cfunction.Log("{Resume from S3 or S4.}");

                        // Admin status is re-read on each resume and republished as text, because
                        // it gates the BIOS hooks that Initial_WMIEventWatcher is about to
                        // reinstall.
                        bool_IsCurrentProcessAdmin = Cfunction.IsCurrentProcessAdmin();
                        Cfunction.SetRegister(str__NB_registry, "IsCurrentProcessAdmin", bool_IsCurrentProcessAdmin.ToString());
                        Cfunction.Log("Admin account: " + bool_IsCurrentProcessAdmin);

                        // ReleaseWatchers nulled the main watcher and the suspend path nulled
                        // bw_RegistryKey, so this call creates both again. Passing true makes it
                        // reapply the WinFn state through WinFn_Event(true) instead of reading the
                        // whisper state.
                        Initial_WMIEventWatcher(true);

                        // Re-evaluates the AI battery flag after sleep, since registry changes
                        // made while the watchers were released raised no event.
                        AIBattery_EventArrived();   //系統休眠 恢復同步註冊表
                        if (Wnd_black != null)
                            Wnd_black.Visibility = Visibility.Collapsed;  //休眠返回後強制解除黑屏

                        Cfunction.ValidateRegister();
                    }
                }
                else if (wParam.ToInt32() == Constants.PBT_APMSUSPEND)   //電腦前往睡眠
                {
                    if (bool_OS_RESUME == false)
                    {
                        bool_OS_RESUME = true;  //判斷 S3 or S4 恢復系統 若是直接 喚醒則不觸發
                        Cfunction.Log("{OS Suspending.}");


                        // Releasing the endpoints nulls eRender and eCapture, which lets
                        // Initial_EndpointsDevice build fresh ones on resume.
                        Free_EndpointsDevice();  //電腦前往睡眠 釋出音訊設備

                        // QC3 For battery level support BIOS QC3X00.BIN
                        if (WinAndFnChange.isSupport_QC3 && Registry.GetValue(str__GeneralSetting_registry, "QC_S0", null) != null && Registry.GetValue(str__GeneralSetting_registry, "QC_S0", null).ToString().Equals("1") &&
                                Registry.GetValue(str__GeneralSetting_registry, "QC_S3", null) != null && Registry.GetValue(str__GeneralSetting_registry, "QC_S3", null).ToString().Equals("0"))
                            WinAndFnChange.Set_QC_Function(true);

                        // Hides the black screen window before sleep so it is not left visible
                        // over the desktop.
                        if (Wnd_black != null)
                            Wnd_black.Visibility = Visibility.Collapsed;

                        //提醒更新BIOS程式
                        if (bw_Remind != null)
                            bw_Remind.Dispose();

                        // Release WMI Events
                        ReleaseWatchers();

                        // Disposing alone would leave the field set, and Initial_HookRegistryKey
                        // would then skip creating a worker on resume; nulling it re-arms that
                        // guard.
                        if (bw_RegistryKey != null)
                        {
                            bw_RegistryKey.Dispose();
                            bw_RegistryKey = null;
                        }
                    }
                }
            }

            return IntPtr.Zero;
        }
        #endregion


        public MainWindow()
        {
            // Must run first so the XAML-defined window exists before SourceInitialized can fire
            // and before ChangeToSelectedLayout applies colours to it.
            InitializeComponent();

            // The window handle does not exist yet; MainWindow_SourceInitialized registers for
            // power notifications and installs WndProc once it does.
            this.SourceInitialized += new EventHandler(MainWindow_SourceInitialized);
            str_UWP_ID = Cfunction.CheckUWPExists();//確認是否已安裝UWP
            Cfunction.Log("str_UWP_ID = " + str_UWP_ID);

            // An exact match on this one package ID selects the V2 series; any other result,
            // including an empty ID, takes the series name from the registry.
            if (str_UWP_ID == "9426TELLAREL.NewMSICenter_kzh8wxbdkxb8p")
            {
                Cfunction.Log("Find NewMSICenter UWP");
                MainWindow.str_Series = "MSI Center_V2";
            }
            else
            {
                MainWindow.str_Series = Cfunction.CheckUWPSeriesFromRegistry();
            }

            Cfunction.Log("UWP Series: " + MainWindow.str_Series);

            #region Registry
            // The V2 series keeps its keys directly under SOFTWARE, while every other series uses
            // the WOW6432Node branch. The mixed casing of Wow6432Node and WOW6432Node is harmless
            // because registry key names are case-insensitive.
            if (MainWindow.str_Series == "MSI Center_V2")
            {
                //前台WMI狀態註冊表Key
                MainWindow.str__GeneralSetting_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\MSI\" + MainWindow.str_Series + @"\Component\Base Module\GeneralSetting";
                //User Scenario
                MainWindow.str__UserScenario_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\MSI\" + MainWindow.str_Series + @"\Component\Base Module\User Scenario";
                //System Scenario
                MainWindow.str__Scenario_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\MSI\" + MainWindow.str_Series + @"\Component\Base Module\Scenario";
                //GameData
                MainWindow.str__GameData_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\MSI\" + MainWindow.str_Series + @"\Component\Base Module\GameData";
                //Component SDK Setting
                MainWindow.str__ComponentSDK_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\MSI\" + MainWindow.str_Series + @"\Component\SDK";
                // AI Engine
                MainWindow.str__AIEngine_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\MSI\" + MainWindow.str_Series + @"\Component\AI Engine";
                //NB查詢Key
                MainWindow.str__NB_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\MSI\" + MainWindow.str_Series + @"\NB";
                //Root Key
                MainWindow.str__Root_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\MSI\" + MainWindow.str_Series;
                // System Diagnosis 
                str__NB_AIBattery_MC_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\MSI\" + MainWindow.str_Series + @"\Component\System Diagnosis";
            }
            else
            {
                //前台WMI狀態註冊表Key
                MainWindow.str__GeneralSetting_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\MSI\" + MainWindow.str_Series + @"\Component\Base Module\GeneralSetting";
                //User Scenario
                MainWindow.str__UserScenario_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\MSI\" + MainWindow.str_Series + @"\Component\Base Module\User Scenario";
                //System Scenario
                MainWindow.str__Scenario_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\MSI\" + MainWindow.str_Series + @"\Component\Base Module\Scenario";
                //GameData
                MainWindow.str__GameData_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\MSI\" + MainWindow.str_Series + @"\Component\Base Module\GameData";
                //Component SDK Setting
                MainWindow.str__ComponentSDK_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\MSI\" + MainWindow.str_Series + @"\Component\SDK";
                // AI Engine
                MainWindow.str__AIEngine_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\MSI\" + MainWindow.str_Series + @"\Component\AI Engine";
                //NB查詢Key
                MainWindow.str__NB_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\MSI\" + MainWindow.str_Series + @"\NB";
                //Root Key
                MainWindow.str__Root_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\MSI\" + MainWindow.str_Series;
                // System Diagnosis 
                str__NB_AIBattery_MC_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\MSI\" + "MSI Center" + @"\Component\System Diagnosis";
            }



            // Written as "0" before setup and as "1" after the last setup step, so the value stays
            // "0" if the constructor stops partway.
            Cfunction.SetRegister(MainWindow.str__NB_registry, "OmapInitial", "0");
            #endregion


            // --- [CPU Priority Optimization] Start ---
            try
            {
                // get notified when the effective power mode changes
                powerModeCallback = new EffectivePowerModeCallback(PowerModeChangedCallback);
                // The delegate is stored in a static field before registration so native code
                // never calls a collected delegate. The return code is ignored, and any exception
                // (for example a missing export) is only logged.
                PowerRegisterForEffectivePowerModeNotifications(2, powerModeCallback, IntPtr.Zero, out registrationHandle);
            }
            catch (Exception ex)
            {
                Cfunction.Log("PowerModeChangedCallback fail: " + ex.ToString());
            }
            // Read once and reused for the caps lock checks below and for the fan-dust timer in
            // Bw_RegistryKey_DoWork.
            m_Modelname = Cfunction.GetModelName();
            Cfunction.Log("m_Modelname: " + m_Modelname);

            // --- [CPU Priority Optimization] End ---


            #region WinKey & FnKey

            if (!string.IsNullOrEmpty(MainWindow.str_UWP_ID))
            {
                // The hook is only installed when a package ID exists; m_ActHook stays null
                // otherwise.
                m_ActHook = new KeyboardHook();
                m_ActHook.Start();

                // Caps lock OSD defaults to off and is enabled only for these model substrings.
                // Contains is a substring test, so a base-series model containing "15T2" also
                // matches the "15T" check.
                if (MainWindow.str_Series == "MSI Center")
                {
                    #region Caps lock

                    if (m_Modelname.Contains("15T"))
                    {
                        isCapslockOSDShow = true;
                    }

                    if (m_Modelname.Contains("1861") || m_Modelname.Contains("1862"))
                    {
                        isCapslockOSDShow = true;
                    }
                    #endregion
                }
                else if (MainWindow.str_Series == "MSI Center S" && m_Modelname.Contains("15T2"))
                {
                    isCapslockOSDShow = true;
                }

                // Subscribed after Start, so key presses are routed to ActHook_KeyPressedEvent
                // from this point on.
                m_ActHook.KeyPressedEvent += ActHook_KeyPressedEvent;
            }
            #endregion

            try
            {
                // Trace of the retry loop: each pass tries to connect, stops after the pass where
                // the counter has reached 100, and otherwise increments and waits one second. An
                // immediate success still waits once and logs a count of 1, and total failure
                // makes 101 attempts over about 100 seconds, all inside the constructor.
                NamedPipeClientLib_Connected = false;
                var int_count = 0;
                while (NamedPipeClientLib_Connected == false)
                {



                    NamedPipeClientLib_Connected = NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer();
                    if (int_count >= 100)
                    {
                        Cfunction.Log("[Error] Check WMI fails.");
                        break;
                    }
                    else
                    {
                        int_count = int_count + 1;
                    }
                    // The condition never becomes true, so SpinUntil simply waits the full 1000 ms
                    // timeout.
                    SpinWait.SpinUntil(() => false, 1000);
                }



                Cfunction.Log("Check WMI int_count=" + int_count);

                // Allows up to 5 reads of the major version with one second between failed tries.
                // A value of 0 or less counts as a failure, the same as an exception.
                int max_try = 5;
                int try_times = 0;
                int major_version = 0;
                bool success = false;

                while (try_times < max_try && !success)
                {
                    try
                    {
                        major_version = NamedPipeClientLib.NativeNamedPipeClient.WMI2.WmiMajorVersion;
                        if (major_version > 0)
                            success = true;
                        else
                        {
                            Cfunction.Log($"Retry {try_times + 1}: WMI Major Version invalid ({major_version})");
                            Thread.Sleep(1000);
                            try_times++;
                        }
                    }
                    catch (FormatException ex)
                    {
                        Cfunction.Log($"Retry {try_times + 1}: FormatException {ex.Message}");
                        Thread.Sleep(1000);
                        try_times++;
                    }
                    catch (Exception ex)
                    {
                        Cfunction.Log($"Retry {try_times + 1}: Unexpected exception {ex.Message}");
                        Thread.Sleep(1000);
                        try_times++;
                    }
                }

                // The property is read again here rather than reusing major_version; if this read
                // throws, the outer catch turns support off. For example, version 2 gives true,
                // while 1 or an unread 0 gives false.
                bool_SupportNewEC = NamedPipeClientLib.NativeNamedPipeClient.WMI2.WmiMajorVersion > 1 ? true : false;
                Cfunction.Log("Support new EC: " + bool_SupportNewEC);
            }
            catch (Exception ex)
            {
                bool_SupportNewEC = false;
                Cfunction.Log("Check EC version fail: " + ex.ToString());
            }

            // Needs str_Series and the registry paths set above, and must build the OSD windows
            // before the watchers started below can call ShowOSD.
            ChangeToSelectedLayout();




            Cfunction.SetRegister(str__NB_registry, "IsCurrentProcessAdmin", bool_IsCurrentProcessAdmin.ToString());
            Cfunction.Log("Admin account: " + bool_IsCurrentProcessAdmin);

            // Starts the WMI watcher and registry-hook thread at once, then blocks this
            // constructor for one second before starting the endpoint thread.
            Initial_WMIEventWatcher(false);
            Cfunction.CheckUpdateForTaskScheduler(MainWindow.str_Series);

            Cfunction.DeleteAIBatteryLog();



            Cfunction.ValidateRegister();
            Cfunction.ReleaseMemory();
            Cfunction.SetRegister(str__NB_registry, "OmapInitial", "1");
            #region CPU Priority Notification
            // Only the S series follows Windows preference changes here, because its theme is
            // derived from the system setting in WatcherIsDark_S_EventArrived.
            if (MainWindow.str_Series == "MSI Center S")
            {
                //TrueColor notify
                SystemEvents.UserPreferenceChanged += SystemEvents_UserPreferenceChanged;
                // ReadTCPlusRegistryValue returns an empty string when the key or the value is
                // missing, so this launches the tool with "-c" only when nothing has been recorded
                // yet.
                string returnValue_ = ReadTCPlusRegistryValue();
                if (returnValue_ == "")
                {
                    string? directoryPath = AppDomain.CurrentDomain.BaseDirectory + @"\MSI_True_Color";
                    string exeName = "TCPLus.exe";
                    // The whole string becomes ProcessStartInfo.Arguments, so the child receives
                    // the executable name as its first argument, followed by -c.
                    string argument = "TCPLus.exe -c";

                    Cfunction.Log("ReadTCPlusRegistryValue = null");

                    SetTrueColor_R(directoryPath, exeName, argument);
                }
            }

            #endregion

            // Only when the NB LCID value is the text "2052" and a package ID exists; a missing
            // LCID value falls back to "0" and skips the timer.
            if (Registry.GetValue(str__NB_registry, "LCID", "0").ToString() == "2052" && !string.IsNullOrEmpty(str_UWP_ID))
            {
                // Due time 40 000 ms with an Infinite period, so OnBerserkmodeToastTimedEvent runs
                // once on a thread-pool thread.
                System.Threading.Timer dailyTimer = new System.Threading.Timer(OnBerserkmodeToastTimedEvent, null, 40_000, Timeout.Infinite);  // 40s 執行一次檢查是否開啟Berserk Mode
            }
            TouchPadLEDresultsInit();//Pro BF 觸控板指示燈
        }


        /// <summary>
        /// Reads the ACPI data block once at startup, decides from its first byte whether the
        /// touchpad LED can be driven, and, if so, aligns the LED bit with the current Windows
        /// touchpad setting.
        /// </summary>
        public void TouchPadLEDresultsInit()
        {
            try
            {
                Cfunction.Log("TouchPadLEDresultsInit start");
                _wmiAcpiLib2 = new IXTERIO.WmiAcpiLib2();
                // The read uses a zeroed 29-byte buffer and is trusted only when the invoke
                // succeeded and Flag is positive; otherwise only Flag is logged and
                // IsControlTouchpadLED keeps its default of false.
                IXTERIO.WmiAcpiLib2.InvokeResults TouchPadLEDresults = _wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Get_AP, 3, new byte[29]);  //(0xe0)
                if (TouchPadLEDresults.InvokeMethodResult && TouchPadLEDresults.Flag > 0)
                {
                    if (TouchPadLEDresults.Data[0].GetBit(7))  //check bit7=1 support controling light
                    {
                        IsControlTouchpadLED = true;
                        // The null-conditional ToString yields null whether the key or the value
                        // is missing, and that case leaves the LED bit as it is.
                        string enabled_ = (Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\PrecisionTouchPad\\Status", "Enabled", null))?.ToString();
                        if (enabled_ != null && enabled_ != "")
                        {
                            Cfunction.Log("TouchPadEnabled = " + enabled_);
                            // Enabled "1" clears bit 0 and any other non-empty value sets it, so
                            // the written bit is the inverse of the touchpad state.
                            if (enabled_ == "1")  //EC set 0=off ,1=on
                            {
                                TouchPadLEDresults.Data[0] = TouchPadLEDresults.Data[0].SetBit(0, false);   //light on
                            }
                            else
                            {
                                TouchPadLEDresults.Data[0] = TouchPadLEDresults.Data[0].SetBit(0, true);  //light off
                            }
                            // Read-modify-write: the whole buffer returned by Get_AP is sent back
                            // with only byte 0 changed, so the other bytes keep the values just
                            // read.
                            _ = _wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Set_AP, 3, TouchPadLEDresults.Data);//(0xe1)
                        }
                        else
                        {
                            Cfunction.Log("TouchPadEnabled = false");
                        }
                    }
                    else
                    {
                        IsControlTouchpadLED = false;
                        Cfunction.Log("TouchPadLEDresults.Data[0].GetBit(7) = false");
                    }
                }
                else
                {
                    Cfunction.Log("TouchPadLEDresults.Flag = " + TouchPadLEDresults.Flag);
                }
            }
            catch (Exception ex)
            {
                Cfunction.Log("[ERROR]TouchPadLEDresultsInit :" + ex.Message);
            }
        }

        /// <summary>
        /// 讀取名為 'ReturnValue' 的 TCPlus 登錄值
        /// </summary>
        /// <returns>字串值或空字串</returns>
        public String ReadTCPlusRegistryValue()
        {
            string path = @"HKEY_CURRENT_USER\Software\Portrait Displays\TCPlus";

            // The ?. and ?? together map both a missing key and a missing value to an empty
            // string, which is what the constructor tests for.
            string TCPlus_regValue = Registry.GetValue(path, "ReturnValue", null)?.ToString() ?? string.Empty;

            return TCPlus_regValue;
        }


        /// <summary>
        /// MSI True Color setting
        /// </summary>
        static void SetTrueColor_R(string directoryPath, string exeName, string argument)
        {
            // Starts the tool without the shell and without a window, does not wait for it, and
            // logs any start failure such as a missing executable.
            try
            {
                Cfunction.Log(" SetTrueColor_R : Start");

                // With UseShellExecute false, FileName must be a real executable path, which
                // Path.Combine builds from the folder and exe name; the working directory is set
                // to that folder.
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = Path.Combine(directoryPath, exeName),
                    WorkingDirectory = directoryPath,
                    Arguments = argument,
                    UseShellExecute = false,
                    RedirectStandardOutput = false,
                    RedirectStandardError = false,
                    CreateNoWindow = true           // 不顯示命令視窗
                };
                Process.Start(startInfo);

                Cfunction.Log(" SetTrueColor_R : done");
            }
            catch (Exception ex)
            {
                Cfunction.Log("[ERROR] SetTrueColor_R : " + ex.Message);
            }
        }

        private void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            // Any user-preference change, not only a theme change, re-runs the S-series theme
            // sync, which then writes Isdark again.
            WatcherIsDark_S_EventArrived();
        }

        private void MainWindow_SourceInitialized(object sender, EventArgs e)
        {
            //取得視窗 Handle           
            WindowInteropHelper helper = new WindowInteropHelper(this);
            // Read here because the native handle exists only once SourceInitialized fires.
            IntPtr hwnd = helper.Handle;
            //註冊WM_POWERBROADCAST訊息通知
            NativeMethods.RegisterSuspendResumeNotification(hwnd, Constants.DEVICE_NOTIFY_WINDOW_HANDLE);


            //隱藏畫面大小
            Cfunction.SetWindowExTransparent(hwnd);

            // Without this hook WM_POWERBROADCAST would reach the window but never WndProc, so
            // suspend and resume would not release or rebuild anything.
            HwndSource src = HwndSource.FromHwnd(hwnd);
            src.AddHook(new HwndSourceHook(WndProc));
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {

            // On close the keyboard hook is stopped and the watchers are released; the audio
            // endpoints and the power-mode registration are left as they are.
            Cfunction.Log("Window_Closing");

            if (m_ActHook != null)
            {
                m_ActHook.Stop();
            }
            ReleaseWatchers();
        }

        // --- [Lock Stuck / Freeze Fix] 非同步釋放 WMI Watcher，避免阻塞主執行緒 ---
        private void ReleaseWatchers()
        {
            // Takes ownership of every watcher on the calling thread, then stops and disposes them
            // on a background task so a slow Stop cannot stall the UI thread during suspend or
            // close.
            Cfunction.Log("ReleaseWatchers [Safe Mode]");

            // The field is nulled before disposal so a later Initial_WMIEventWatcher sees null and
            // creates a new watcher. The same object is also in watcherList, so the loop below
            // stops it a second time inside its per-item try.
            var mainWatcher = this.WMIEventWatcher;
            this.WMIEventWatcher = null;

            System.Collections.Generic.List<ManagementEventWatcher>? listCopy = null;
            if (this.watcherList != null)
            {
                // The copy-and-clear runs under the lock, so watchers added afterwards (for
                // example by a resume) are not disposed by the task started below.
                lock (this.watcherList)
                {
                    if (this.watcherList.Count > 0)
                    {
                        listCopy = new System.Collections.Generic.List<ManagementEventWatcher>(this.watcherList);
                        this.watcherList.Clear();
                    }
                }
            }

            // The method returns as soon as the task is queued, so disposal can still be running
            // when resume builds the next set of watchers.
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    if (mainWatcher != null)
                    {
                        mainWatcher.Stop();
                        mainWatcher.Dispose();
                        Cfunction.Log("[ReleaseWatchers] WMIEventWatcher Disposed in background.");
                    }

                    if (listCopy != null)
                    {
                        foreach (var w in listCopy)
                        {
                            // Each watcher has its own try so one failing Stop or Dispose does not
                            // leave the rest running.
                            try
                            {
                                if (w != null)
                                {
                                    w.Stop();
                                    w.Dispose();
                                }
                            }
                            catch { }
                        }
                        Cfunction.Log("[ReleaseWatchers] watcherList items Disposed in background.");
                    }
                }
                catch (Exception ex)
                {
                    Cfunction.Log("[ReleaseWatchers] Background Error : " + ex.Message);
                }
            });
        }

        /// <summary>
        /// 初始化WMIEventWatcher事件
        /// </summary>
        private void Initial_WMIEventWatcher(bool Is_resume)
        {
            // First thread: create the WMI event watcher if needed, push SCM_Install to the EC,
            // start the registry-hook worker, then either reapply WinFn on resume or touch the
            // whisper state on first start.
            new Thread(() =>
            {
                //第一個執行緒
                try
                {
                    if (WMIEventWatcher == null)
                    {
                        Cfunction.Log("{Init_WMI}Initialize WMIEventWatcher");
                        var q = new WqlEventQuery("SELECT * FROM MSI_Event");
                        var scope = new ManagementScope(@"\\.\root\WMI");
                        // Connect throws when the WMI namespace or event class is unavailable; the
                        // catch logs it and the thread still goes on to the SCM_Install write and
                        // the registry hooks.
                        scope.Connect();
                        if (scope.IsConnected)
                        {
                            Cfunction.Log("{Connected}ManagementScope");
                            WMIEventWatcher = new ManagementEventWatcher(scope, q);
                            WMIEventWatcher.EventArrived += WMIEventWatcher_EventArrived;
                            WMIEventWatcher.Start();
                            // Added to watcherList as well, so ReleaseWatchers covers it whether
                            // or not the field is still set.
                            watcherList.Add(WMIEventWatcher);
                        }
                        else
                        {
                            Cfunction.Log("{Error}ManagementScope Disconnect");
                        }

                    }
                }
                catch (Exception ex)
                {
                    Cfunction.Log("[Error] Can not found AlroVio. " + ex.Message.ToString());
                }
                //Set EC install SCM
                Cfunction.Log("{Init_WMI}Set EC SCM Install.");
                // Runs whether or not the event watcher started, followed by a fixed 300 ms wait
                // before the registry hooks are installed.
                WMIEvent.SetWMIValue(WMIEvent.ControlType.SCM_Install, true);
                SpinWait.SpinUntil(() => false, 300);

                //Hook Registry Key
                Cfunction.Log("{Init_WMI}Hook Registry Key.");
                // Creates the registry worker only if bw_RegistryKey is null, so a repeated call
                // without a suspend in between adds no duplicate watchers.
                Initial_HookRegistryKey();

                // On resume WinFn_Event(true) reapplies the Win/Fn swap without rewriting the EC
                // memory flag. On first start the whisper property is read and its value
                // discarded.
                if (Is_resume)
                {
                    Cfunction.Log("{Init_WMI}System resume, Set WinFn key status.");
                    WinFn_Event(Is_resume);
                }
                else
                {
                    Cfunction.Log("{Init_WMI}Init Whisper.");
                    var whisp = new WhisperMode();
                    _ = whisp.IsWhisperMode;
                }
            }).Start();
            //Initial Render/Capture device thread
            ThreadStart initrd = new ThreadStart(() =>
            {
                //可調整音量的設備
                Cfunction.Log("{Init_WMI}Init Endpoints device.");
                // Runs on its own thread; the one-second wait afterwards only delays that thread's
                // exit.
                Initial_EndpointsDevice();
                SpinWait.SpinUntil(() => false, 1000);
            });
            //Delay 1s start;
            SpinWait.SpinUntil(() => false, 1000);
            // This start happens only after the calling thread has waited one second, so endpoint
            // setup always begins after the first thread.
            new Thread(initrd).Start();
        }

        /// <summary>
        /// WMI Event Arrive 
        /// </summary>
        private void WMIEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // The event's integer property carries the code in its low byte and extra flags above
            // it; a missing property or non-numeric text throws and is only logged.
            int WMIEvent;
            try
            {
                var evt = e.NewEvent;
                WMIEvent = Int32.Parse(evt["MSIEvt"].ToString());
                // Handling moves to a task so the WMI delivery thread returns at once; events can
                // therefore be handled concurrently and finish out of order.
                Task.Run(() =>
                {
                    WMIEventMath(WMIEvent);
                });
            }
            catch (Exception ex)
            {
                Cfunction.Log("[Error] WMIEventWatcher_EventArrived: " + ex.Message);
            }
        }

        private void WMIEventMath(int int_WMIEvent)
        {
            // Only the low byte selects the case; for example 0x0213 gives code 0x13, and its
            // second byte 0x02 stays available in int_WMIEvent for cases such as Webcam.
            WMIEvent.WMIEventCode code = (WMIEvent.WMIEventCode)(int_WMIEvent & 0xff);
            Cfunction.Log("WMIEvent Arrive: " + code);
            switch (code)
            {
                //BlueTooth
                case WMIEvent.WMIEventCode.Bluetooth:
                    try
                    {
                        Cfunction.Log("Bluetooth 20250428 Delete: ");
                    }
                    catch (Exception ex)
                    {
                        Cfunction.Log("Bluetooth fail: " + ex.ToString());
                    }
                    break;
                //Panel off
                case WMIEvent.WMIEventCode.MonitorOff_New:
                    // Waits 500 ms, then sends SC_MONITORPOWER with MONITOR_OFF to this window's
                    // handle on the UI thread; Invoke blocks this task until the message has been
                    // sent.
                    Thread.Sleep(500);
                    this.Dispatcher.Invoke(() =>
                    {
                        WindowInteropHelper winHelper = new WindowInteropHelper(GetWindow(this));
                        NativeMethods.SendMessage(winHelper.Handle, (uint)NativeMethods.WM_SYSCOMMAND, new IntPtr(NativeMethods.SC_MONITORPOWER), new IntPtr((int)NativeMethods.MonitorState.MONITOR_OFF));
                    });

                    break;
                //Webcam
                case WMIEvent.WMIEventCode.Webcam:
                    try
                    {
                        // Shift binds tighter than &, so this is ((x & 0xFF00) >> 8) & 0x2. For
                        // example, 0x0207 gives 2 and shows the "on" OSD, while 0x0107 gives 0 and
                        // shows "off".
                        if (((int_WMIEvent & 0x0000FF00) >> 8 & 0x2) == 0x2)
                        {
                            ShowOSD(WMIEvent.Type_OSD.OSD_Webcam_on);

                        }
                        else
                        {
                            ShowOSD(WMIEvent.Type_OSD.OSD_Webcam_off);
                        }

                    }
                    catch (Exception ex)
                    {
                        Cfunction.Log("Webcam fail: " + ex.ToString());
                    }
                    break;
                //Wi-fi
                case WMIEvent.WMIEventCode.Wifi:
                    Cfunction.Log("Bluetooth 20250428 Delete: ");
                    break;
                //Microphone   
                case WMIEvent.WMIEventCode.MicrophoneMute:
                    try
                    {
                        // The toggle flips the capture device's own Mute and shows the new state.
                        // Nothing happens when the device was never initialised or has been freed
                        // for sleep.
                        if (eCapture != null && eCapture.IsinitSucess)
                        {
                            if (eCapture.Mute == true)
                            {
                                eCapture.Mute = false;

                                ShowOSD(WMIEvent.Type_OSD.OSD_Microphone_on);
                            }
                            else
                            {
                                eCapture.Mute = true;

                                ShowOSD(WMIEvent.Type_OSD.OSD_Microphone_off);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Cfunction.Log("MicrophoneMute fail: " + ex.ToString());
                    }
                    break;
                //Screen rotate
                case WMIEvent.WMIEventCode.ScreenRotate:
                    try
                    {
                        // Toggles display 0 between 0 and 90 degrees; any other current
                        // orientation, such as 180, also goes to 0.
                        RotationDisplay.RotationDisplayMode(0, RotationDisplay.GetNowDisplayMode(0) == RotationDisplay.RotationDisplay_Mode.Degree_0 ? RotationDisplay.RotationDisplay_Mode.Degree_90 : RotationDisplay.RotationDisplay_Mode.Degree_0);
                    }
                    catch (Exception ex)
                    {
                        Cfunction.Log("ScreenRotate fail: " + ex.ToString());
                    }
                    break;
                //Keyboard backlight
                case WMIEvent.WMIEventCode.DeviceKey:
                case WMIEvent.WMIEventCode.UserDefine:
                    // DeviceKey and UserDefine share this case and both launch the configured app
                    // through the NB key and the package ID.
                    Cfunction.LaunchDCv2(str__NB_registry, str_UWP_ID);
                    break;
                //FnLock
                case WMIEvent.WMIEventCode.FnLock:
                    // On the new EC a 30 ms pause precedes the read; bit 1 of the returned first
                    // byte set shows "Fn lock off", clear shows "on", and a failed read shows
                    // nothing.
                    if (bool_SupportNewEC)
                    {
                        Thread.Sleep(30);
                        bool isOK_FnLock = false;
                        Cfunction.Log("NamedPipeClientLib.NativeNamedPipeClient.WMI2.Get_Data(0xD9): start ");
                        byte[] result_FnLock = NamedPipeClientLib.NativeNamedPipeClient.WMI2.Get_Data(0xD9, out isOK_FnLock);
                        if (isOK_FnLock)
                        {
                            Cfunction.Log("NamedPipeClientLib.NativeNamedPipeClient.WMI2.Get_Data(0xD9): Success ");
                            if (result_FnLock[0].GetBit(1))
                            {
                                ShowOSD(WMIEvent.Type_OSD.OSD_fnlock_off);

                            }
                            else
                                ShowOSD(WMIEvent.Type_OSD.OSD_fnlock_on);
                        }
                        else
                        {
                            Cfunction.Log("NamedPipeClientLib.NativeNamedPipeClient.WMI2.Get_Data(0xD9): Fail ");
                        }
                    }
                    else if (((int)WMIEvent.LoadWMIValue("MSI_Device", 2) & 0x08) == 0x8)
                    {
                        ShowOSD(WMIEvent.Type_OSD.OSD_fnlock_off);

                    }
                    else
                        ShowOSD(WMIEvent.Type_OSD.OSD_fnlock_on);

                    break;

                //PD_on
                case WMIEvent.WMIEventCode.PD_on:
                    ShowOSD(WMIEvent.Type_OSD.OSD_PD_on);
                    break;

                //MediaPlayer
                case WMIEvent.WMIEventCode.MediaPlayer:
                case WMIEvent.WMIEventCode.OnlineBrocasting:
                    // Only the base series launches the player. Shell execution lets the bare
                    // executable name be resolved by Windows rather than by a path.
                    if (MainWindow.str_Series == "MSI Center")
                    {
                        Process myProcess = new Process();
                        myProcess.StartInfo.FileName = "wmplayer.exe";
                        myProcess.StartInfo.UseShellExecute = true;
                        myProcess.StartInfo.RedirectStandardOutput = false;
                        myProcess.Start();
                    }
                    break;
                case WMIEvent.WMIEventCode.Webcam_lock:  //webcam
                    ShowOSD(WMIEvent.Type_OSD.OSD_Webcam_lock);
                    break;

                case WMIEvent.WMIEventCode.TabletMode_recover:
                    Cfunction.TabletMode_recover();
                    break;

                case WMIEvent.WMIEventCode.TabletMode_off:
                    Cfunction.TabletMode_off();
                    break;

                // Only the new EC path acts here. The window work is marshalled to the UI thread
                // because Wnd_black is a WPF window, which must be created and shown on its owning
                // dispatcher.
                case WMIEvent.WMIEventCode.MonitorOff_ModernStandby:
                    // Enter Sleep mode（show black screen）
                    if (bool_SupportNewEC)
                    {
                        try
                        {
                            Thread.Sleep(30);
                            bool isOK_MonitorOff = false;
                            byte[] result_MonitorOff = NamedPipeClientLib.NativeNamedPipeClient.WMI2.Get_Data(0xD9, out isOK_MonitorOff);
                            if (isOK_MonitorOff)
                            {
                                this.Dispatcher.Invoke(() =>
                                {
                                    if (result_MonitorOff[0].GetBit(2))
                                    {
                                        if (Wnd_black != null)
                                            Wnd_black.Visibility = Visibility.Collapsed;  //解除黑幕設定
                                    }
                                    else
                                    {
                                        // Created on first need and kept in the static field, so
                                        // later events only toggle its visibility.
                                        if (Wnd_black == null)
                                        {
                                            Wnd_black = new Wnd_BlackScreen();
                                        }
                                        Wnd_black.Visibility = Visibility.Visible;
                                        Wnd_black.Show();

                                    }
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            Cfunction.Log("MonitorOff_ModernStandby fail: " + ex.ToString());
                        }
                    }
                    break;

                case WMIEvent.WMIEventCode.FnKeyPress:
                    try
                    {
                        ShowOSD(WMIEvent.Type_OSD.OSD_Fnkey);
                    }
                    catch (Exception ex)
                    {
                        Cfunction.Log("FnKeyPress fail: " + ex.ToString());
                    }
                    break;

                case WMIEvent.WMIEventCode.TurnOnCameraAP:   //Turn On Camera APP
                    try
                    {
                        // The camera app is opened through its URI; any failure to start it is
                        // only logged.
                        Process.Start("microsoft.windows.camera:");
                    }
                    catch (Exception ex)
                    {
                        Cfunction.Log("TurnOnCameraAP fail: " + ex.ToString());
                    }
                    break;

                case WMIEvent.WMIEventCode.CallBTSetting:    //Launch Bluetooth setting
                    try
                    {
                        Process.Start("ms-settings:bluetooth");
                    }
                    catch (Exception ex)
                    {
                        Cfunction.Log("CallBTSetting fail: " + ex.ToString());
                    }
                    break;
                // Same three EC reads and the same condition as OnBerserkmodeToastTimedEvent, but
                // triggered by the event and without logging the bytes; the pipe connection is
                // re-established first.
                case WMIEvent.WMIEventCode.BerserkMode_On:
                    try
                    {
                        if (bool_SupportNewEC == true)
                        {
                            bool WMIResult_Code_Get_0x30 = false, WMIResult_Code_Get_0xD2 = false, WMIResult_Code_Get_0xD9 = false;

                            NativeNamedPipeClient.ConnectNamedPipeServer();
                            byte[] OC_490_Byte = NativeNamedPipeClient.WMI2.Get_Data(0x30, out WMIResult_Code_Get_0x30);

                            byte[] MB_OC_0D2_Byte = NativeNamedPipeClient.WMI2.Get_Data(0xD2, out WMIResult_Code_Get_0xD2);

                            byte[] Get_D9_Byte = NativeNamedPipeClient.WMI2.Get_Data(0xD9, out WMIResult_Code_Get_0xD9);

                            if (WMIResult_Code_Get_0x30 && WMIResult_Code_Get_0xD2 && WMIResult_Code_Get_0xD9)
                            {
                                if (OC_490_Byte[0].GetBit(0) && !OC_490_Byte[0].GetBit(2) && MB_OC_0D2_Byte[0] == 0xC5 && !(Get_D9_Byte[0].GetBit(4)))   //0x30 BIT0=1,BIT2=0 && 0xD2=C5 && 0xD9 BIT4 = 0
                                {
                                    Toast.ShowBerserkmodeToast(str_UWP_ID);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Cfunction.Log("BerserkMode_On fail: " + ex.ToString());
                    }
                    break;

                case WMIEvent.WMIEventCode.Graphics_switch:

                    try
                    {
                        // Requires the new EC, BatteryBoost support from the BIOS read in
                        // Bw_RegistryKey_DoWork, and an admin process.
                        if (bool_SupportNewEC == true &&
                            WinAndFnChange.isSupport_BatteryBoost &&
                            bool_IsCurrentProcessAdmin)
                        {
                            string fullPath = Assembly.GetExecutingAssembly().Location;
                            string fileName = Path.GetFileName(fullPath);

                            // The helper executable is expected next to this assembly.
                            string batchFilePath = Path.Combine(Path.GetDirectoryName(fullPath), "BatteryBoostMsg.exe");

                            // 輸出路徑
                            Cfunction.Log("BatteryBoostMsg path =" + batchFilePath);

                            // Refreshes the stored theme before launching the helper, which is
                            // then run through the pipe service; its exit code and success flag
                            // are not checked.
                            WatcherIsDark_S_EventArrived();

                            int exitCode = -1;
                            bool isOK = false;
                            var BSMIexitCode = NativeNamedPipeClient.RunExecutableByService(new ProcessStartInfo(batchFilePath), out exitCode, out isOK);
                        }
                    }
                    catch (Exception ex)
                    {
                        Cfunction.Log("BerserkMode_On fail: " + ex.ToString());
                    }
                    break;
                case WMIEvent.WMIEventCode.TabletMode:

                    try
                    {
                        ShowOSD(WMIEvent.Type_OSD.OSD_TableMode);

                    }
                    catch (Exception ErrMsg)
                    {
                        Cfunction.Log("TabletMode fail: " + ErrMsg.ToString());
                    }
                    break;

                case WMIEvent.WMIEventCode.LaptopMode:

                    try
                    {
                        string strConvertibleSlateModePath = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\PriorityControl";
                        string strValueName = @"ConvertibleSlateMode";

                        // Laptop mode writes "1" and slate mode (the next case) writes "0" to the
                        // same system value.
                        Cfunction.SetRegister(strConvertibleSlateModePath, strValueName, "1");

                    }
                    catch (Exception ErrMsg)
                    {
                        Cfunction.Log("LaptopMode fail: " + ErrMsg.ToString());
                    }
                    break;

                case WMIEvent.WMIEventCode.SlateMode:

                    try
                    {
                        string strConvertibleSlateModePath = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\PriorityControl";
                        string strValueName = @"ConvertibleSlateMode";

                        Cfunction.SetRegister(strConvertibleSlateModePath, strValueName, "0");
                    }
                    catch (Exception ErrMsg)
                    {
                        Cfunction.Log("SlateMode fail: " + ErrMsg.ToString());
                    }
                    break;

                case WMIEvent.WMIEventCode.Touchpad_OSD_On:
                    try
                    {
                        // Shows the OSD first, then, if the LED is controllable, reads the data
                        // block again and clears bit 0 before writing it back; the Off case sets
                        // bit 0 instead.
                        ShowOSD(WMIEvent.Type_OSD.OSD_Touchpad_on);
                        if (IsControlTouchpadLED)
                        {
                            IXTERIO.WmiAcpiLib2.InvokeResults TouchPadLEDresults = _wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Get_AP, 3, new byte[29]);  //(0xe0)
                            TouchPadLEDresults.Data[0] = TouchPadLEDresults.Data[0].SetBit(0, false);
                            _ = _wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Set_AP, 3, TouchPadLEDresults.Data);//(0xe1)
                        }
                    }
                    catch (Exception ex)
                    {
                        Cfunction.Log("Touchpad_OSD_On fail: " + ex.ToString());
                    }
                    break;
                case WMIEvent.WMIEventCode.Touchpad_OSD_Off:
                    try
                    {
                        ShowOSD(WMIEvent.Type_OSD.OSD_Touchpad_off);
                        if (IsControlTouchpadLED)
                        {
                            IXTERIO.WmiAcpiLib2.InvokeResults TouchPadLEDresults = _wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Get_AP, 3, new byte[29]);  //(0xe0)
                            TouchPadLEDresults.Data[0] = TouchPadLEDresults.Data[0].SetBit(0, true);
                            _ = _wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Set_AP, 3, TouchPadLEDresults.Data);//(0xe1)
                        }
                    }
                    catch (Exception ex)
                    {
                        Cfunction.Log("Touchpad_OSD_Off fail: " + ex.ToString());
                    }
                    break;


                // Codes with no case are logged on both sides of the switch but otherwise ignored.
                default:
                    break;
            }
            Cfunction.Log("WMIEvent Done: " + code);
        }


        /// <summary>
        /// Turns the S-series theme name into the Isdark registry value and recolours the two
        /// S-series OSD windows.
        /// </summary>
        private void WatcherIsDark_S_EventArrived()
        {
            bool bool_IsDark = false;
            string theme = ReadRegistryTheme();
            // Invoke is synchronous, so bool_IsDark is final before the ChangeUI calls below read
            // it.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // A "System" theme asks Windows. The second test then overrides on Dark, VanGogh
                // or Light, and any other name, such as the "Unknown" fallback, writes nothing and
                // leaves bool_IsDark false.
                if (theme.Contains("System"))
                {
                    if (ShouldSystemUseDarkMode())
                    {
                        Cfunction.SetRegister(MainWindow.str__Root_registry, "Isdark", "True");
                        bool_IsDark = true;
                    }
                    else
                    {
                        Cfunction.SetRegister(MainWindow.str__Root_registry, "Isdark", "False");
                    }
                }

                if (theme.Contains("Dark") || theme.Contains("VanGogh"))
                {
                    Cfunction.SetRegister(MainWindow.str__Root_registry, "Isdark", "True");
                    bool_IsDark = true;
                }
                else if (theme.Contains("Light"))
                {
                    Cfunction.SetRegister(MainWindow.str__Root_registry, "Isdark", "False");
                }          
            });

            if (OSD_Userscenario_S != null)
            {
                OSD_Userscenario_S.ChangeUI(bool_IsDark);
            }

            if (OSD_S != null)
            {
                OSD_S.ChangeUI(bool_IsDark);
            }
        }


        /// <summary>
        /// 讀取登錄檔中 MSI 中心的 `CurrentTheme`
        /// </summary>
        public static String ReadRegistryTheme()
        {
            // Returns "Unknown" when the key or value is missing, when the value is not a string
            // (the as cast yields null), or when reading throws.
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\MSI\MSI Center S"))
                {
                    if (key != null)
                    {
                        string themeValue = key.GetValue("CurrentTheme") as string;
                        if (themeValue != null)
                        {
                            return themeValue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("讀取 `CurrentTheme` 時發生錯誤: " + ex.Message);
            }
            return "Unknown";
        }

        /// <summary>
        /// 初始化多線HookRegistryKey
        /// </summary>
        private void Initial_HookRegistryKey()
        {
            // A non-null worker means the registry hooks are already installed for this session,
            // so nothing is done.
            if (bw_RegistryKey == null)
            {
                bw_RegistryKey = new BackgroundWorker();
                bw_RegistryKey.DoWork += Bw_RegistryKey_DoWork;
                // DoWork runs on a thread-pool thread, so every hook and initial handler call
                // below runs off the UI thread.
                bw_RegistryKey.RunWorkerAsync();
                Cfunction.Log("{Done}Hook Registry Key.");
            }
        }

        private void Bw_RegistryKey_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Turns a registry path into a WQL KeyPath literal by dropping the hive and
                // doubling each backslash; for example, HKEY_LOCAL_MACHINE\SOFTWARE\A\B becomes
                // SOFTWARE\\A\\B.
                string str_KeyPath = MainWindow.str__GeneralSetting_registry.Replace("HKEY_LOCAL_MACHINE\\", "").Replace("\\", "\\\\");
                //WinKey hook
                if ((!string.IsNullOrEmpty(MainWindow.str_UWP_ID)) && Registry.GetValue(MainWindow.str__GeneralSetting_registry, "WinKey", null) != null)
                {
                    Cfunction.Log("Hook WinKey registry.");
                    ManagementEventWatcher WinKeyWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" + "AND KeyPath = '" + str_KeyPath + "'" + " AND ValueName='WinKey'"));
                    WinKeyWatcher.EventArrived += (object o_sender, EventArrivedEventArgs args) =>
                    {
                        WatcherWinKey_EventArrived();
                    };
                    WinKeyWatcher.Start();
                    watcherList.Add(WinKeyWatcher);

                    // Called once right away so the current value is applied, not only later
                    // changes; most hooks below repeat this pattern.
                    WatcherWinKey_EventArrived();
                }
                //LockKey hook
                if ((!string.IsNullOrEmpty(MainWindow.str_UWP_ID)) && Registry.GetValue(MainWindow.str__GeneralSetting_registry, "LockKeyCode", null) != null)
                {
                    Cfunction.Log("Hook LockKeyCode registry.");
                    ManagementEventWatcher LockKeyWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" + "AND KeyPath = '" + str_KeyPath + "'" + " AND ValueName='LockKeyCode'"));
                    LockKeyWatcher.EventArrived += (object o_sender, EventArrivedEventArgs args) =>
                    {
                        WatcherLockKeyCode_EventArrived();
                    };
                    LockKeyWatcher.Start();
                    watcherList.Add(LockKeyWatcher);

                    WatcherLockKeyCode_EventArrived();
                }

                //GameMode hook
                string str_KeyPath_GameData = MainWindow.str__GameData_registry.Replace("HKEY_LOCAL_MACHINE\\", "").Replace("\\", "\\\\");
                // No initial call here, so an existing GameON_Status of "1" shows nothing until
                // the value changes again.
                if (Registry.GetValue(MainWindow.str__GameData_registry, "GameON_Status", null) != null)
                {
                    Cfunction.Log("Hook GameON_Status registry.");
                    ManagementEventWatcher GamingWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" + "AND KeyPath = '" + str_KeyPath_GameData + "'" + " AND ValueName='GameON_Status'"));
                    GamingWatcher.EventArrived += (object o_sender, EventArrivedEventArgs args) =>
                    {
                        WatcherGamingMode_EventArrived();
                    };
                    GamingWatcher.Start();
                    watcherList.Add(GamingWatcher);
                }

                // The BIOS-backed values and their watchers need both a package ID and an admin
                // process; otherwise only the flag is logged.
                if ((!string.IsNullOrEmpty(MainWindow.str_UWP_ID)) && bool_IsCurrentProcessAdmin)
                {
                    Cfunction.Log("Read value from BIOS.");
                    bool ChangeKey;
                    // The isSupport_* and status fields of WinAndFnChange that the writes below
                    // publish are read only after this call.
                    WinAndFnChange.IsSupport_WinAndFnKeyChange_Function(out ChangeKey);



                    Cfunction.Log("Set QC3 registry.");
                    // Each capability is published as the text "1" or "0" under GeneralSetting.
                    Cfunction.SetRegister(MainWindow.str__GeneralSetting_registry, "QC3", WinAndFnChange.isSupport_QC3 ? "1" : "0");
                    Cfunction.Log("Set powerSurgeLevel registry.");
                    Cfunction.SetRegister(MainWindow.str__GeneralSetting_registry, "powerSurgeLevel", WinAndFnChange.isSupport_powerSurgeLevel ? "1" : "0");
                    Cfunction.Log("Set WindowsKey&FnKey registry.");
                    Cfunction.SetRegister(MainWindow.str__GeneralSetting_registry, "WinFn", ChangeKey ? "1" : "0");

                    Cfunction.Log("Hook WinFn registry.");
                    ManagementEventWatcher WinFnWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" + "AND KeyPath = '" + str_KeyPath + "'" + " AND ValueName='WinFn'"));
                    WinFnWatcher.EventArrived += (object o_sender, EventArrivedEventArgs args) =>
                    {
                        WatcherWinFn_EventArrived();
                    };

                    WinFnWatcher.Start();
                    watcherList.Add(WinFnWatcher);

                    if (WinAndFnChange.isSupport_USB_Power_Change)
                    {
                        Cfunction.Log("Hook USBstatus registry.");
                        ManagementEventWatcher USBWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" + "AND KeyPath = '" + str_KeyPath + "'" + " AND ValueName='USBstatus'"));
                        USBWatcher.EventArrived += (object o_sender, EventArrivedEventArgs args) =>
                        {
                            WatcherUSB_EventArrived();
                        };

                        USBWatcher.Start();
                        watcherList.Add(USBWatcher);
                    }

                    Cfunction.Log("Set Tile registry.");
                    Cfunction.SetRegister(MainWindow.str__GeneralSetting_registry, "TileSP", WinAndFnChange.isSupport_Tile ? "1" : "0");
                    // TileST and TileCH both start from the same BIOS tile status.
                    Cfunction.SetRegister(MainWindow.str__GeneralSetting_registry, "TileST", WinAndFnChange.status_Tile ? "1" : "0");
                    Cfunction.SetRegister(MainWindow.str__GeneralSetting_registry, "TileCH", WinAndFnChange.status_Tile ? "1" : "0");

                    Cfunction.Log("Set New GPU Switch registry.");
                    Cfunction.SetRegister(MainWindow.str__GeneralSetting_registry, "GPUswitchSP", WinAndFnChange.isSupport_New_GPU_Switch ? "1" : "0");
                    Cfunction.SetRegister(MainWindow.str__GeneralSetting_registry, "GPUswitchST", WinAndFnChange.currentGPU_Switch_Status.ToString());
                    // The GPU and BatteryBoost request values are set to "6" before their watchers
                    // exist, so these writes do not reach watcherGPU_EventArrived or
                    // watcherBatteryBoost_EventArrived.
                    Cfunction.SetRegister(MainWindow.str__GeneralSetting_registry, "GPUswitchCH", "6");
                    Cfunction.SetRegister(MainWindow.str__GeneralSetting_registry, "GPUswitchUMA", WinAndFnChange.isSupport_UMA_Switch ? "1" : "0");
                    Cfunction.SetRegister(MainWindow.str__GeneralSetting_registry, "GPUswitchDiscrete", WinAndFnChange.isSupport_Discrete_Switch ? "1" : "0");
                    Cfunction.SetRegister(MainWindow.str__GeneralSetting_registry, "BatteryBoostSP", WinAndFnChange.isSupport_BatteryBoost ? "1" : "0");
                    // BatteryBoostST and BatteryBoostLA both start from the same dGPU status.
                    Cfunction.SetRegister(MainWindow.str__GeneralSetting_registry, "BatteryBoostST", WinAndFnChange.DGPU_Status ? "1" : "0");
                    Cfunction.SetRegister(MainWindow.str__GeneralSetting_registry, "BatteryBoostLA", WinAndFnChange.DGPU_Status ? "1" : "0");
                    Cfunction.SetRegister(MainWindow.str__GeneralSetting_registry, "BatteryBoostCH", "6");

                    // These two use named handlers that receive the WMI event arguments, while the
                    // other hooks use lambdas.
                    if (WinAndFnChange.isSupport_New_GPU_Switch)
                    {
                        Cfunction.Log("Hook GPUswitchCH registry.");
                        ManagementEventWatcher watcher_GPU = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" + "AND KeyPath = '" + str_KeyPath + "'" + " AND ValueName='GPUswitchCH'"));
                        watcher_GPU.EventArrived += watcherGPU_EventArrived;
                        watcher_GPU.Start();
                        watcherList.Add(watcher_GPU);
                    }

                    if (WinAndFnChange.isSupport_BatteryBoost)
                    {
                        Cfunction.Log("Hook BatteryBoost registry.");
                        ManagementEventWatcher watcher_dGPU = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" + "AND KeyPath = '" + str_KeyPath + "'" + " AND ValueName='BatteryBoostCH'"));
                        watcher_dGPU.EventArrived += watcherBatteryBoost_EventArrived;
                        watcher_dGPU.Start();
                        watcherList.Add(watcher_dGPU);
                    }

                    Cfunction.Log("Hook TileCH registry.");
                    ManagementEventWatcher TileWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" + "AND KeyPath = '" + str_KeyPath + "'" + " AND ValueName='TileCH'"));
                    TileWatcher.EventArrived += (object o_sender, EventArrivedEventArgs args) =>
                    {
                        WatcherTile_EventArrived();
                    };
                    TileWatcher.Start();

                    watcherList.Add(TileWatcher);
                }
                else
                {
                    Cfunction.Log("bool_IsCurrentProcessAdmin = " + bool_IsCurrentProcessAdmin);
                }
                //HKLM\SOFTWARE\Wow6432Node\MSI\MSI Center\Component\Base Module\Scenario
                m_OC_Status = 0;
                // The CPU preset adds 1. A GPU preset adds 2; without one, the first video
                // controller whose name matches adds 2 instead. For example, a CPU preset with no
                // GPU preset and one matching controller gives 3.
                if (Registry.GetValue(MainWindow.str__Scenario_registry, "CPU_Preset", null) != null)
                    m_OC_Status = m_OC_Status + 1;
                if (Registry.GetValue(MainWindow.str__Scenario_registry, "GPU_Core_Preset", null) != null)
                    m_OC_Status = m_OC_Status + 2;
                else
                {
                    //Cpu_GPU_BoostUP.exe may cause crash, such as thermal throttling limitation issue.
                    //Should check current display card
                    try
                    {
                        ManagementObjectSearcher vcs = new ManagementObjectSearcher("select * from Win32_VideoController");
                        foreach (ManagementObject vc in vcs.Get())
                        {
                            // The loop stops at the first match, so at most 2 is added. A
                            // controller with no Name throws, and the empty catch below ends the
                            // scan.
                            if ((vc["Name"].ToString().IndexOf("nvidia", StringComparison.InvariantCultureIgnoreCase) >= 0))
                            {
                                m_OC_Status = m_OC_Status + 2;
                                break;
                            }
                        }
                    }
                    catch
                    { }
                }

                if (MainWindow.str_Series != "MSI Center_V2")
                {
                    // The OC watcher is skipped for the V2 series, and also when neither CPU nor
                    // GPU support was found or no OC value exists.
                    if ((int)m_OC_Status > 0 && Registry.GetValue(MainWindow.str__Scenario_registry, "OC", null) != null)
                    {
                        Cfunction.Log("Hook OC registry.");
                        str_KeyPath = MainWindow.str__Scenario_registry.Replace("HKEY_LOCAL_MACHINE\\", "").Replace("\\", "\\\\");
                        ManagementEventWatcher OCWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" + "AND KeyPath = '" + str_KeyPath + "'" + " AND ValueName='OC'"));
                        OCWatcher.EventArrived += (object o_sender, EventArrivedEventArgs args) =>
                        {
                            WatcherOC_EventArrived();
                        };

                        OCWatcher.Start();
                        watcherList.Add(OCWatcher);

                        // The initial call consumes any pending OC request, which
                        // WatcherOC_EventArrived resets to "0".
                        WatcherOC_EventArrived();
                    }
                }



                //HKLM\SOFTWARE\Wow6432Node\MSI\MSI Center\Component\Base Module\GeneralSetting
                if (Registry.GetValue(MainWindow.str__GeneralSetting_registry, "OverWolf", null) != null)
                {
                    // WatcherWolf_EventArrived resets the value to "0" after each command it
                    // handles, so the initial call consumes a command left from before startup.
                    Cfunction.Log("Hook OverWolf registry.");
                    str_KeyPath = MainWindow.str__GeneralSetting_registry.Replace("HKEY_LOCAL_MACHINE\\", "").Replace("\\", "\\\\");
                    ManagementEventWatcher OverWolfWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" + "AND KeyPath = '" + str_KeyPath + "'" + " AND ValueName='OverWolf'"));
                    OverWolfWatcher.EventArrived += (object o_sender, EventArrivedEventArgs args) =>
                    {
                        WatcherWolf_EventArrived();
                    };
                    OverWolfWatcher.Start();
                    watcherList.Add(OverWolfWatcher);

                    WatcherWolf_EventArrived();
                }

                // At most one of the two fixed battery paths is hooked, the Battery Optimizer path
                // first. The query literals already contain the doubled backslashes WQL needs.
                WqlEventQuery wmiEventQuery = null;

                if (Registry.GetValue(str__NB_AIBattery_MCP_registry, "BatteryMode", null) != null)
                {
                    Cfunction.Log("Hook MSI Center Pro BatteryMode registry.");
                    wmiEventQuery = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" + "AND KeyPath = 'SOFTWARE\\\\WOW6432Node\\\\MSI\\\\One Dragon Center\\\\Component\\\\Battery Optimizer' AND ValueName='BatteryMode'");
                }
                else if (Registry.GetValue(str__NB_AIBattery_BC_registry, "BatteryMode", null) != null)
                {
                    Cfunction.Log("Hook Bussiness Center BatteryMode registry.");
                    wmiEventQuery = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" + "AND KeyPath = 'SOFTWARE\\\\WOW6432Node\\\\MSI\\\\One Dragon Center\\\\Component\\\\Battery' AND ValueName='BatteryMode'");
                }

                if (wmiEventQuery != null)
                {
                    ManagementEventWatcher watcher = new ManagementEventWatcher(wmiEventQuery);
                    watcher.EventArrived += (object o_sender, EventArrivedEventArgs args) =>
                    {
                        AIBattery_EventArrived();
                    };

                    watcher.Start();
                    watcherList.Add(watcher);

                    // Applies the current BatteryMode once, as the resume path also does.
                    AIBattery_EventArrived();
                }


                // This diagnosis-path hook is independent of the one above, so both can be active
                // and both can set the same NB flag.
                if (Registry.GetValue(str__NB_AIBattery_MC_registry, "BatteryMode", null) != null)
                {                 
                        Cfunction.Log("Hook MSI Center BatteryMode registry.");
                        string str_KeyPath_Diagnosis = str__NB_AIBattery_MC_registry.Replace("HKEY_LOCAL_MACHINE\\", "").Replace("\\", "\\\\");
                        ManagementEventWatcher watcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" + " AND KeyPath = '" + str_KeyPath_Diagnosis + "'" + " AND ValueName='BatteryMode'"));
                        watcher.EventArrived += (object o_sender, EventArrivedEventArgs args) =>
                        {
                            MC_AIBattery_EventArrived();
                        };

                        watcher.Start();
                        watcherList.Add(watcher);

                        MC_AIBattery_EventArrived();
                    
                }

                //scenario mode Key
                Object value = Registry.GetValue(MainWindow.str__UserScenario_registry, "OSD", null);
                // A missing OSD value is created as "1", so value is never null at the test below
                // and the OSD watcher is always installed.
                if (value == null)
                {
                    Cfunction.SetRegister(str__UserScenario_registry, "OSD", "1");
                    value = "1";
                }

                Cfunction.Log("Hook OSD registry.");
                if (value != null)
                {
                    str_KeyPath = MainWindow.str__UserScenario_registry.Replace("HKEY_LOCAL_MACHINE\\", "").Replace("\\", "\\\\");
                    ManagementEventWatcher SMWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" + "AND KeyPath = '" + str_KeyPath + "'" + " AND ValueName='OSD'"));
                    SMWatcher.EventArrived += (object o_sender, EventArrivedEventArgs args) =>
                    {
                        WatcherScenarioMode_EventArrived();
                    };

                    SMWatcher.Start();
                    watcherList.Add(SMWatcher);
                } 

                // IsDark hooks differ per series: the base series only when IsDark exists, V2
                // always, and S watches a fixed CurrentTheme path and applies it immediately.
                if (MainWindow.str_Series == "MSI Center")
                {
                    //IsDark hook
                    if (Registry.GetValue(MainWindow.str__NB_registry, "IsDark", null) != null)
                    {
                        Cfunction.Log("Hook IsDark registry.");
                        ManagementEventWatcher IsdarkWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                        "AND KeyPath = 'SOFTWARE\\\\Wow6432Node\\\\MSI\\\\" + MainWindow.str_Series + "\\\\NB' AND ValueName='IsDark'"));
                        IsdarkWatcher.EventArrived += (object o_sender, EventArrivedEventArgs args) =>
                        {
                            WatcherIsDark_EventArrived();
                        };

                        IsdarkWatcher.Start();
                        watcherList.Add(IsdarkWatcher);
                    }
                }
                else if (MainWindow.str_Series == "MSI Center_V2")
                {
                    //IsDark hook
                    Cfunction.Log("Hook IsDark registry.");
                    ManagementEventWatcher SMWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                        "AND KeyPath = 'SOFTWARE\\\\MSI\\\\" + MainWindow.str_Series + "\\\\NB' AND ValueName='IsDark'"));
                    SMWatcher.EventArrived += (object o_sender, EventArrivedEventArgs args) =>
                    {
                        WatcherIsDark_EventArrived();
                    };
                    SMWatcher.Start();
                    watcherList.Add(SMWatcher);
                }
                else if (MainWindow.str_Series == "MSI Center S")
                {
                    if (Registry.GetValue(MainWindow.str__Root_registry, "CurrentTheme", null) != null)
                    {
                        Cfunction.Log("Hook IsDark registry.");

                        ManagementEventWatcher SMWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                       " AND KeyPath = 'SOFTWARE\\\\WOW6432Node\\\\MSI\\\\MSI Center S' AND ValueName = 'CurrentTheme'"));
                        SMWatcher.EventArrived += (object o_sender, EventArrivedEventArgs args) =>
                        {
                            WatcherIsDark_S_EventArrived();
                        };
                        SMWatcher.Start();
                        watcherList.Add(SMWatcher);
                        WatcherIsDark_S_EventArrived();
                    }                 
                }


#region Touchpad  key hook
                // Registry change events cannot target HKEY_CURRENT_USER, so the watch goes to
                // HKEY_USERS under the process user's SID.
                if (Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\PrecisionTouchPad\\Status", "Enabled", null) != null)
                {
                    Cfunction.Log("Hook TouchPad enable status registry from HKEY_CURRENT_USER.");
                    WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent();
                    //Use WQL specification to monitor registry changes in HKEY_CURRENT_USER

                    string path = (@"Software\Microsoft\Windows\CurrentVersion\PrecisionTouchPad\Status").Replace(@"\", @"\\");

                    // The KeyPath becomes SID\\Software\\...\\Status; for example, SID S-1-5-21-1
                    // yields
                    // S-1-5-21-1\\Software\\Microsoft\\Windows\\CurrentVersion\\PrecisionTouchPad\\Status.
                    string valueName = "Enabled";
                    //Generate SQL to monitor registry changes in HKEY_CURRENT_USER
                    string wql = string.Format(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_USERS' AND KeyPath='{0}\\{1}' AND ValueName='{2}'",
                        identity.User.Value,
                        path,
                        valueName);
                    ManagementEventWatcher ETPWatcher = new ManagementEventWatcher(new WqlEventQuery(wql));
                    ETPWatcher.EventArrived += (object o_sender, EventArrivedEventArgs args) =>
                    {
                        WatcherTouchpad_EventArrived();
                    };
                    ETPWatcher.Start();
                    watcherList.Add(ETPWatcher);
                }
#endregion

                try
                {
                    // Each series initialises toasts and shows follow-up toasts only when
                    // IsFirstLaunch is false, meaning its LoopRestart marker exists; toast errors
                    // are logged once for the whole block.
                    if (MainWindow.str_Series == "MSI Center")
                    {
                        Cfunction.Log("initialiToast");
                        Toast.initialiToast(str_UWP_ID);
                        if (!IsFirstLaunch(MainWindow.str_Series))
                        {
                            Cfunction.Log("ShowBackupToast");
                            Toast.ShowBackupToast(str_UWP_ID);

                            
                            SpinWait.SpinUntil(() => false, 30);

                            Cfunction.Log("ShowBSMIToast");
                            Toast.ShowBSMIToast(str_UWP_ID);

                            // The fan-dust check runs immediately and then every 24 hours, for as
                            // long as the static FanDustTimer keeps the timer referenced.
                            if (m_Modelname.Contains("2651"))
                            {
                                Cfunction.Log("FanDustCheck_Flow");
                                FanDustTimer = new System.Threading.Timer(
                                    _ => Toast.FanDustCheck_Flow(),
                                    null,
                                    TimeSpan.Zero,       // 立即執行一次
                                    TimeSpan.FromDays(1) // 之後每天執行一次
                                );
                            }
                        }
                    }
                    else if (MainWindow.str_Series == "MSI Center S")
                    {
                        Cfunction.Log("initialiToast");
                        Toast.initialiToast(str_UWP_ID);
                        if (!IsFirstLaunch(MainWindow.str_Series))
                        {
                            Cfunction.Log("ShowBSMIToast");
                            Toast.ShowBSMIToast(str_UWP_ID);

                            Cfunction.Log("[GoogleChrome] ShowGoogleChromeToast Start");

                            Toast.ShowGoogleChromeToast();
                        }

                    }
                    else if (MainWindow.str_Series == "MSI Center_V2")
                    {
                        Cfunction.Log("initialiToast");
                        Toast.initialiToast(str_UWP_ID);
                        if (!IsFirstLaunch(MainWindow.str_Series))
                        {
                            Cfunction.Log("ShowBSMIToast");
                            Toast.ShowBSMIToast(str_UWP_ID);
                            Cfunction.Log("[GoogleChrome] ShowGoogleChromeToast Start");

                            Toast.ShowGoogleChromeToast();
                        }
                    }
                }
                catch (Exception)
                {
                    Cfunction.Log("Toast fail");
                }



                // No initial call; the mic volume OSD appears only when the value changes.
                if (Registry.GetValue(MainWindow.str__GeneralSetting_registry, "MicVolume", null) != null)
                {
                    Cfunction.Log("Hook Smart touchpad MicVolume registry.");
                    str_KeyPath = MainWindow.str__GeneralSetting_registry.Replace("HKEY_LOCAL_MACHINE\\", "").Replace("\\", "\\\\");
                    ManagementEventWatcher MicVolumeWatcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" + "AND KeyPath = '" + str_KeyPath + "'" + " AND ValueName='MicVolume'"));
                    MicVolumeWatcher.EventArrived += (object o_sender, EventArrivedEventArgs args) =>
                    {
                        WatcherMicVolume_EventArrived();
                    };
                    MicVolumeWatcher.Start();
                    watcherList.Add(MicVolumeWatcher);
                }

                // With RegistryValueKind.String the integer LCID is stored as text; for example,
                // 1028 becomes "1028".
                Registry.SetValue(MainWindow.str__NB_registry, "LCID_System", CultureInfo.CurrentUICulture.LCID, RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                // One exception here skips every hook after it. Watchers already started stay in
                // watcherList and are still released on suspend.
                Cfunction.Log("[Error] Bw_RegistryKey_DoWork" + ex.Message);
            }
        }


        /// <summary>
        /// Same pattern as the diagnosis-path hook in Bw_RegistryKey_DoWork: only when BatteryMode
        /// exists, watch it, keep the watcher, and apply the current value once.
        /// </summary>
        private void HookBatteryModeRegistry(string registryPath, string keyPath)
        {
            if (Registry.GetValue(registryPath, "BatteryMode", null) != null)
            {
                Cfunction.Log("Hook BatteryMode registry at " + registryPath);
                ManagementEventWatcher watcher = new ManagementEventWatcher(
                    new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE' " +
                                      "AND KeyPath = '" + keyPath + "' AND ValueName='BatteryMode'"));
                watcher.EventArrived += (object o_sender, EventArrivedEventArgs args) =>
                {
                    MC_AIBattery_EventArrived();
                };

                watcher.Start();
                watcherList.Add(watcher);

                MC_AIBattery_EventArrived();
            }
        }

        private string ConvertToKeyPath(string registryPath)
        {
            // Same conversion as the inline code above: HKEY_LOCAL_MACHINE\SOFTWARE\A becomes
            // SOFTWARE\\A for a WQL literal.
            return registryPath.Replace("HKEY_LOCAL_MACHINE\\", "").Replace("\\", "\\\\");
        }

        /// <summary>
        /// FirstLaunch判斷 註冊表註冊後就不是第一次見到裝置
        /// </summary>
        public static bool IsFirstLaunch(string str_Series)
        {
            string str__registry = null;

            // Each known series maps to its own marker key; an unknown series, such as "Control
            // Center", falls through and counts as a first launch, so no follow-up toasts are
            // shown.
            switch (str_Series)
            {
                case "MSI Center":
                    str__registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\MSI\MSI NBFoundation Service";
                    break;
                case "MSI Center_V2":
                    str__registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\MSI\MCV2 NB SDK";
                    break;
                case "MSI Center S":
                    str__registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\MSI\NB";
                    break;
                default:
                    // 處理未知系列
                    break;
            }

            if (string.IsNullOrEmpty(str__registry))
            {
                return true; // 如果未知系列，視為第一次啟動
            }

            // The only test is whether LoopRestart exists; its content is never read.
            return Registry.GetValue(str__registry, "LoopRestart", null) == null;
        }

        private void WatcherIsDark_EventArrived()
        {
            this.Dispatcher.Invoke(() =>
            {
                // NORDEVEX models keep their fixed dark theme, so registry theme changes are ignored.
                if (!bool_Userscenario_NORDEVEX)
                {
                    bool isDark = true;
                    // "System" follows the Windows background colour; any other text must be
                    // exactly "True" to mean dark, so "true" or a missing value read as "False"
                    // gives light.
                    if (Registry.GetValue(MainWindow.str__NB_registry, "IsDark", "False").ToString().Equals("System"))
                    {
                        // Color equality compares all four channels, so only an opaque pure black
                        // background counts as dark.
                        if (new UISettings().GetColorValue(UIColorType.Background) == Colors.Black)
                        {
                            isDark = true;
                        }
                        else
                        {
                            isDark = false;
                        }

                        Cfunction.Log("Change UI BySystem");
                    }
                    else
                    {
                        isDark = Registry.GetValue(MainWindow.str__NB_registry, "IsDark", "False").ToString().Equals("True");
                    }
                    Cfunction.Log("Change UI to: " + (isDark ? "Dark" : "Light"));
                    Cfunction.ChangeUI_Color(isDark, this);
                    if (OSD_Userscenario != null)
                        OSD_Userscenario.ChangeUI(isDark);
                    if (OSD_Userscenario_ADL != null)
                        OSD_Userscenario_ADL.ChangeUI(isDark);
                    if (OSD_Userscenario_AIEngine != null)
                        OSD_Userscenario_AIEngine.ChangeUI(isDark);
                    if (OSD_Userscenario_V2 != null)
                    {
                        OSD_Userscenario_V2.ChangeUI(isDark);
                        Cfunction.Log($"OSD_Userscenario_V2.ChangeUI IsDark = {isDark}");
                    }
                    // Under Control Center the OSD gets only the IsCeontrolCenter flag and no
                    // colour change.
                    if (OSD != null)
                    {
                        if (bool_ControlCenter)
                            OSD.IsCeontrolCenter = true;
                        else
                            OSD.ChangeUI(isDark);
                    }
                }
            });
        }

        private void AIBattery_EventArrived()
        {
            string modeRegistry = "";

            // Uses the first battery path that has BatteryMode, the Battery Optimizer path first,
            // and acts only when its mode is "3".
            if (Registry.GetValue(str__NB_AIBattery_MCP_registry, "BatteryMode", null) != null)
            {
                modeRegistry = str__NB_AIBattery_MCP_registry;
            }
            else if (Registry.GetValue(str__NB_AIBattery_BC_registry, "BatteryMode", null) != null)
            {
                modeRegistry = str__NB_AIBattery_BC_registry;
            }

            if (modeRegistry != "" && Registry.GetValue(modeRegistry, "BatteryMode", "0").ToString() == "3")
            {
                // The path passed on is relative to HKEY_LOCAL_MACHINE. The NB flag is only ever
                // set to "1" here, never cleared.
                if (Cfunction.AIChargerEnableOver2Weeks(modeRegistry.Replace("HKEY_LOCAL_MACHINE\\", "")))
                    Cfunction.SetRegister(str__NB_registry, "AIChargerEnabledLongerThanThreshhold", "1");
                else
                    return;
            }
        }


        private void MC_AIBattery_EventArrived()
        {
            string modeRegistry = str__NB_AIBattery_MC_registry;

            // The conditions short-circuit, so AIChargerEnableOver2Weeks runs only when
            // BatteryMode exists and equals "3".
            if (Registry.GetValue(modeRegistry, "BatteryMode", null) != null &&
                Registry.GetValue(modeRegistry, "BatteryMode", "0").ToString() == "3" &&
                Cfunction.AIChargerEnableOver2Weeks(modeRegistry.Replace("HKEY_LOCAL_MACHINE\\", "")))
            {
                Cfunction.SetRegister(str__NB_registry, "AIChargerEnabledLongerThanThreshhold", "1");
            }
        }

        private void WatcherTouchpad_EventArrived()
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    // Enabled "0" (or a missing value) means off: show the off OSD and set LED bit
                    // 0; anything else shows on and clears bit 0. ShowOSD's own Invoke runs
                    // inline, since this already executes on the UI thread.
                    if (Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\PrecisionTouchPad\\Status", "Enabled", "0").ToString().Equals("0"))
                    {
                        ShowOSD(WMIEvent.Type_OSD.OSD_Touchpad_off);
                        if (IsControlTouchpadLED)
                        {
                            IXTERIO.WmiAcpiLib2.InvokeResults TouchPadLEDresults = _wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Get_AP, 3, new byte[29]);  //(0xe0)
                            TouchPadLEDresults.Data[0] = TouchPadLEDresults.Data[0].SetBit(0, true);
                            _ = _wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Set_AP, 3, TouchPadLEDresults.Data);//(0xe1)
                        }
                    }
                    else
                    {
                        ShowOSD(WMIEvent.Type_OSD.OSD_Touchpad_on);
                        if (IsControlTouchpadLED)
                        {
                            IXTERIO.WmiAcpiLib2.InvokeResults TouchPadLEDresults = _wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Get_AP, 3, new byte[29]);  //(0xe0)
                            TouchPadLEDresults.Data[0] = TouchPadLEDresults.Data[0].SetBit(0, false);
                            _ = _wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.Set_AP, 3, TouchPadLEDresults.Data);//(0xe1)
                        }
                    }
                });

            }
            catch
            {

            }
        }

        private void WatcherWolf_EventArrived()
        {
            // Despite its name, isTouchpadOn is true when Enabled is "0", which is the disabled
            // state.
            bool isTouchpadOn = Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\PrecisionTouchPad\\Status", "Enabled", "0").ToString().Equals("0");
            switch (Registry.GetValue(str__GeneralSetting_registry, "OverWolf", "").ToString())
            {
                // Tracing the two cases: 21 switches the touchpad only while Enabled is not "0",
                // and 22 only while it is "0", so each is a no-op when already in its target
                // state.
                case "21":
                case "22":
                    if (Registry.GetValue(str__GeneralSetting_registry, "OverWolf", "").ToString().Equals("21"))
                    {
                        Cfunction.Log("OverWolf Value 21, lock touchpad");
                        if (!isTouchpadOn)  // turn off
                        {
                            Cfunction.SwitchTouchpadStatus();
                        }
                    }
                    else
                    {
                        Cfunction.Log("OverWolf Value 22, unlock touchpad");
                        if (isTouchpadOn)  // turn on
                        {
                            Cfunction.SwitchTouchpadStatus();
                        }
                    }
                    // Every handled command resets the value to "0". That write raises another
                    // change event, which falls into default and does nothing.
                    Cfunction.SetRegister(str__GeneralSetting_registry, "OverWolf", "0");

                    break;
                case "110":
                    //Bluetooth (來自遊戲小助手按鍵)
                    Cfunction.Log("Bluetooth 20250428 Delete: ");
                    Cfunction.SetRegister(str__GeneralSetting_registry, "OverWolf", "0");
                    break;
                case "113":
                    //MicMute (來自遊戲小助手按鍵)
                    if (eCapture != null && eCapture.IsinitSucess)
                    {
                        if (eCapture.Mute == true)
                        {
                            eCapture.Mute = false;

                            ShowOSD(WMIEvent.Type_OSD.OSD_Microphone_on);
                        }
                        else
                        {
                            eCapture.Mute = true;

                            ShowOSD(WMIEvent.Type_OSD.OSD_Microphone_off);
                        }
                    }

                    Cfunction.SetRegister(str__GeneralSetting_registry, "OverWolf", "0");
                    break;
                case "116":
                    //Webcam show (來自遊戲小助手按鍵)
                    ShowOSD(WMIEvent.Type_OSD.OSD_Webcam_on);
                    Cfunction.SetRegister(str__GeneralSetting_registry, "OverWolf", "0");
                    break;
                case "117":
                    //Webcam off (來自遊戲小助手按鍵)
                    ShowOSD(WMIEvent.Type_OSD.OSD_Webcam_off);
                    Cfunction.SetRegister(str__GeneralSetting_registry, "OverWolf", "0");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 讀取 EC 的 0x30、0xD2、0xD9 值，符合 Berserk Mode 條件時顯示通知。
        /// </summary>
        private static void OnBerserkmodeToastTimedEvent(Object state)
        {
            // Timer callback on a thread-pool thread. It logs all three reads in binary before
            // applying the same toast condition as the BerserkMode_On event.
            bool WMIResult_Code_Get_0x30 = false, WMIResult_Code_Get_0xD2 = false, WMIResult_Code_Get_0xD9 = false;

            NativeNamedPipeClient.ConnectNamedPipeServer();
            byte[] OC_490_Byte = NativeNamedPipeClient.WMI2.Get_Data(0x30, out WMIResult_Code_Get_0x30);

            byte[] MB_OC_0D2_Byte = NativeNamedPipeClient.WMI2.Get_Data(0xD2, out WMIResult_Code_Get_0xD2);

            byte[] Get_D9_Byte = NativeNamedPipeClient.WMI2.Get_Data(0xD9, out WMIResult_Code_Get_0xD9);

            // 記錄二進位值到日誌
            Cfunction.Log("Get 0x30: ");
            LogByteArrayAsString(OC_490_Byte);

            Cfunction.Log("Get 0xD2: ");
            LogByteArrayAsString(MB_OC_0D2_Byte);

            Cfunction.Log("Get 0xD9: ");
            LogByteArrayAsString(Get_D9_Byte);

            if (WMIResult_Code_Get_0x30 && WMIResult_Code_Get_0xD2 && WMIResult_Code_Get_0xD9)
            {
                if (OC_490_Byte[0].GetBit(0) && !OC_490_Byte[0].GetBit(2) && MB_OC_0D2_Byte[0] == 0xC5 && !(Get_D9_Byte[0].GetBit(4)))   //0x30 BIT0=1,BIT2=0 && 0xD2=C5 && 0xD9 BIT4 = 0
                {
                    Toast.ShowBerserkmodeToast(MainWindow.str_UWP_ID);
                }
            }


        }
        // 方法：記錄二進位值
        static void LogByteArrayAsString(byte[] byteArray)
        {
            foreach (var b in byteArray)
            {
                // One log line per byte, padded to 8 binary digits; for example, 5 logs as
                // 00000101.
                Cfunction.Log(Convert.ToString(b, 2).PadLeft(8, '0'));
            }
        }

        private void WatcherMicVolume_EventArrived()
        {
            int VolumeValue = 0;

            // Non-numeric text shows nothing. The buckets are 0, 1–30, 31–60 and 61–100, so 45
            // shows the 60 icon and 150 or -1 shows none.
            if (Int32.TryParse(Registry.GetValue(MainWindow.str__GeneralSetting_registry, "MicVolume", "").ToString(), out VolumeValue))
            {
                if (VolumeValue == 0) //靜音
                {
                    ShowOSD(WMIEvent.Type_OSD.OSD_mic_vol_0);

                }
                else if (VolumeValue >= 1 && VolumeValue <= 30) //30
                {
                    ShowOSD(WMIEvent.Type_OSD.OSD_mic_vol_30);
                    
                }
                else if (VolumeValue >= 31 && VolumeValue <= 60) //60
                {
                    ShowOSD(WMIEvent.Type_OSD.OSD_mic_vol_60);
                }
                else if (VolumeValue >= 61 && VolumeValue <= 100) //100
                {
                    ShowOSD(WMIEvent.Type_OSD.OSD_mic_vol_100);
                }
            }

        }

        private void WatcherScenarioMode_EventArrived()
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    // Convert.ToInt32 throws on non-numeric text, and the empty catch then drops
                    // the event.
                    int scenarioMode = Convert.ToInt32(Registry.GetValue(str__UserScenario_registry, "OSD", "0").ToString());

                    Cfunction.Log("WatcherScenarioMode_EventArrived ");

                    if (MainWindow.str_Series == "MSI Center S")
                    {

                        // Mode 5 shows no OSD on the S and base series, while V2 passes every mode
                        // through.
                        if (scenarioMode != 5)
                        {
                            Cfunction.Log("OSD_Userscenario_S ShowOSD");
                            OSD_Userscenario_S.ShowOSD(scenarioMode);
                            OSD_Userscenario_S.Show();
                            Cfunction.Log("ShowOSD done");
                        }
                    }

                    else if (MainWindow.str_Series == "MSI Center_V2")
                    {
                        if (OSD_Userscenario_V2 != null)
                        {
                            Cfunction.Log("OSD_Userscenario_V2 ShowOSD");
                            OSD_Userscenario_V2.ShowOSD(scenarioMode);
                            OSD_Userscenario_V2.Show();
                            Cfunction.Log("ShowOSD done");
                        }
                    }
                    else
                    {
                        // Retries the scenario setup here because IsADL may appear after startup;
                        // until it does, no base-series scenario OSD is shown.
                        if (!bool_PopupUserScenario)
                        {
                            SetUserScenario();
                        }

                        if (bool_PopupUserScenario && scenarioMode != 5)
                        {
                            // Window priority is NORDEVEX, then AIEngine, then the V2-style window
                            // when IsADL is not "1", then the ADL window. For example, mode 3 with
                            // IsADL "1" and neither special model goes to the ADL window.
                            if (bool_Userscenario_NORDEVEX && OSD_Userscenario_NORDEVEX != null)
                            {
                                Cfunction.Log("OSD_Userscenario_NORDEVEX ShowOSD");
                                OSD_Userscenario_NORDEVEX.ShowOSD(scenarioMode);
                                OSD_Userscenario_NORDEVEX.Show();
                                Cfunction.Log("ShowOSD done");
                            }
                            else if (bool_Userscenario_AIEngine && OSD_Userscenario_AIEngine != null)
                            {
                                Cfunction.Log("OSD_Userscenario_AIEngine ShowOSD");
                                OSD_Userscenario_AIEngine.ShowOSD(scenarioMode);
                                OSD_Userscenario_AIEngine.Show();
                                Cfunction.Log("ShowOSD done");
                            }
                            else if (!bool_SupportNewScenario && OSD_Userscenario != null)
                            {
                                Cfunction.Log("OSD_Userscenario ShowOSD");
                                OSD_Userscenario.ShowOSD(scenarioMode);
                                OSD_Userscenario.Show();
                                Cfunction.Log("ShowOSD done");
                            }
                            else if (OSD_Userscenario_ADL != null)
                            {
                                Cfunction.Log("OSD_Userscenario_ADL ShowOSD");
                                OSD_Userscenario_ADL.ShowOSD(scenarioMode);
                                OSD_Userscenario_ADL.Show();
                                Cfunction.Log("OSD_Userscenario_ADL ShowOSD done");
                            }
                        }
                    }
                });
            }
            catch
            {
            }
        }

        private void WatcherWinKey_EventArrived()
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    // Any WinKey value except "0" enables the Windows key, so "1" and "2" both
                    // enable it.
                    m_ActHook.IsEnabledWindowsKey = !Registry.GetValue(MainWindow.str__GeneralSetting_registry, "WinKey", "0").ToString().Equals("0");
                    Cfunction.Log("Set Win key enable: " + m_ActHook.IsEnabledWindowsKey);
                });
            }
            catch
            {
            }

        }

        private void WatcherLockKeyCode_EventArrived()
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    string parseStr = Registry.GetValue(MainWindow.str__GeneralSetting_registry, "LockKeyCode", "0").ToString();
                    // The raw string goes straight to the hook, which does its own parsing; a
                    // missing value passes "0".
                    m_ActHook.parseString = parseStr;
                    Cfunction.Log("Set LockKeyCode: " + parseStr);
                });
            }
            catch
            {
            }
        }

        private void WatcherWinFn_EventArrived()
        {
            WinFn_Event(false);
        }

        private void WinFn_Event(bool isResume = false)
        {
            //Win+FN key function change
            try
            {
                // Nothing happens without admin rights or without a WinFn value.
                if (bool_IsCurrentProcessAdmin)
                {
                    if (Registry.GetValue(MainWindow.str__GeneralSetting_registry, "WinFn", null) != null)
                    {
                        bool ChangeKey = Registry.GetValue(str__GeneralSetting_registry, "WinFn", "0").ToString().Equals("1");
                        // On a user change the requested swap is also written to the EC memory
                        // flag, which resume skips. The WMI value is then inverted when the BIOS
                        // reports bios_ChangeKey false; for example, WinFn "1" with that flag
                        // false sends false.
                        if (!isResume)
                        {
                            WinAndFnChange.Set_EC_Mem_Flag_Of_WinAndFnKeyChange(ChangeKey);
                        }
                        if (!WinAndFnChange.bios_ChangeKey)
                            ChangeKey = !ChangeKey;
                        
                        Cfunction.Log("WinFn switch: " + ChangeKey);

                        WMIEvent.SetWMIValue(WMIEvent.ControlType.WinFn, ChangeKey);
                    }
                }
            }
            catch
            {
            }
        }

        private void WatcherUSB_EventArrived()
        {
            if (!string.IsNullOrEmpty(MainWindow.str_UWP_ID))
            {
                try
                {
                    if (Registry.GetValue(MainWindow.str__GeneralSetting_registry, "USBstatus", null) != null)
                    {
                        Cfunction.Log("Set_EC_Mem_Flag_Of_USB_PowerChange start");
                        // The EC flag receives true only for the exact text "1".
                        WinAndFnChange.Set_EC_Mem_Flag_Of_USB_PowerChange((Registry.GetValue(MainWindow.str__GeneralSetting_registry, "USBstatus", "0").ToString().Equals("1")));
                        Cfunction.Log("Set_EC_Mem_Flag_Of_USB_PowerChange Finish");
                    }
                    else
                    {
                        Cfunction.Log("USBstatus = null");
                    }
                }
                catch
                {
                    Cfunction.Log("WatcherUSB_EventArrived Fail.");
                }
            }
        }

        private void watcherGPU_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                if (Registry.GetValue(MainWindow.str__GeneralSetting_registry, "GPUswitchCH", null) != null)
                {
                    // int.Parse throws on non-numeric text, which the empty catch swallows, so no
                    // BIOS change is made.
                    WinAndFnChange.Set_BIOS_Flag_Of_New_GPU_Switch(int.Parse(Registry.GetValue(MainWindow.str__GeneralSetting_registry, "GPUswitchCH", "0").ToString()));
                }
            }
            catch
            {
            }
        }

        private void watcherBatteryBoost_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                if (Registry.GetValue(MainWindow.str__GeneralSetting_registry, "BatteryBoostCH", null) != null)
                {
                    // Same parse-and-forward as the GPU handler, for the dGPU BIOS flag.
                    WinAndFnChange.Set_BIOS_Flag_Of_DGPU_Switch(int.Parse(Registry.GetValue(MainWindow.str__GeneralSetting_registry, "BatteryBoostCH", "0").ToString()));
                }
            }
            catch
            {
            }
        }

        private void WatcherTile_EventArrived()
        {
            try
            {
                if (Registry.GetValue(MainWindow.str__GeneralSetting_registry, "TileCH", null) != null)
                {
                    bool TileOn = Registry.GetValue(MainWindow.str__GeneralSetting_registry, "TileCH", "0").ToString().Equals("1");
                    // The same boolean goes to the BIOS flag first and then to the WMI tile
                    // control.
                    WinAndFnChange.Set_BIOS_Flag_Of_Tile(TileOn);
                    WMIEvent.SetWMIValue(WMIEvent.ControlType.Tile, TileOn);
                }
            }
            catch
            {
            }
        }

        private void WatcherGamingMode_EventArrived()
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    // Only a change to "1" acts: any open gaming window is closed and replaced,
                    // while "0" leaves the current one alone.
                    if (Registry.GetValue(str__GameData_registry, "GameON_Status", "0").ToString() == "1")
                    {
                        if (OSD_GamingMode != null)
                        {
                            try
                            {
                                OSD_GamingMode.Close();
                            }
                            catch
                            {

                            }
                            OSD_GamingMode = null;
                        }
                        bool isDark_ = true;
                        // bool.TryParse overwrites isDark_ with false on failure, so the initial
                        // true is not a fallback; for example, "System" gives a light window.
                        bool.TryParse(Registry.GetValue(MainWindow.str__NB_registry, "IsDark", "True").ToString(), out isDark_);
                        OSD_GamingMode = new Wnd_OSD_GamingMode(isDark_);
                        OSD_GamingMode.Show();
                    }
                });
            }
            catch
            {
            }
        }

        private void WatcherOC_EventArrived()
        {
            String OC_Status = Registry.GetValue(str__Scenario_registry, "OC", "").ToString();
            // 0, 21 and 22 return without a reset; 0 is also what the reset below writes, so its
            // own change event stops here.
            if (OC_Status == "0" || OC_Status == "21" || OC_Status == "22") return;
            // For example, "3" applies the user scenario's Mode with m_OC_Status. Any other value
            // above 5 is only reset to "0".
            if (int.Parse(OC_Status) <= 5)
            {
                OC_Status = Registry.GetValue(str__UserScenario_registry, "Mode", "").ToString();
                OverClock.setOC((int)m_OC_Status, OC_Status);
            }
            Cfunction.SetRegister(str__Scenario_registry, "OC", "0");
        }
        #region WMIEvent Endpoints Device
        private void Initial_EndpointsDevice()
        {
            // Each wrapper is created only when missing; events are wired only when initialisation
            // succeeded, and a failure leaves the object in place with IsinitSucess false.
            if (eRender == null)
            {
                try
                {
                    eRender = new CAudioSettings(true); //true->Render(出聲), false->Capture(錄音)
                    if (eRender.IsinitSucess)
                    {
                        eRender.OnVolumeNotification += ERender_OnVolumeNotification;
                        eRender.OnChangeVolumeNotification += ERender_OnChangeVolumeNotification;
                    }
                    else
                    {
                        Cfunction.Log("Initial eRender Device : init Fail");
                    }
                }
                catch (Exception ex)
                {
                    Cfunction.Log("[Error] Init Vol Exception: " + ex.Message.ToString());
                }
            }
            if (eCapture == null)
            {
                try
                {
                    eCapture = new CAudioSettings(false); //true->Render(出聲), false->Capture(錄音)
                    if (eCapture.IsinitSucess)
                    {
                        eCapture.OnVolumeNotification += ECapture_OnVolumeNotification;
                        eCapture.OnMicChangeVolumeNotification += ECapture_OnMicChangeVolumeNotification;
                    }
                    else
                    {
                        Cfunction.Log("Initial eCapture Device : init Fail");
                    }
                }
                catch (Exception ex)
                {
                    Cfunction.Log("[Error] Init Mic Exception: " + ex.Message.ToString());
                }
            }
            // Pushes the current mute states to the EC; a device that failed to initialise is
            // reported as muted.
            SetEndpointsMuteStatus();
            Cfunction.Log("{Done}Init Endpoints device.");
        }

        private void Free_EndpointsDevice()
        {
            try
            {
                Cfunction.Log("Free_EndpointsDevice Start");
                if (eRender != null)
                {
                    // IsinitSucess is cleared before unsubscribing and disposing, so code that
                    // checks it, such as the mic toggle, skips the device during teardown.
                    eRender.IsinitSucess = false;
                    eRender.OnVolumeNotification -= ERender_OnVolumeNotification;
                    eRender.OnChangeVolumeNotification -= ERender_OnChangeVolumeNotification;
                    eRender.Dispose();
                    eRender = null;
                }
                if (eCapture != null)
                {
                    eCapture.IsinitSucess = false;
                    eCapture.OnVolumeNotification -= ECapture_OnVolumeNotification;
                    eCapture.OnMicChangeVolumeNotification -= ECapture_OnMicChangeVolumeNotification;
                    eCapture.Dispose();
                    eCapture = null;
                }
                Cfunction.Log("Free_EndpointsDevice Done");
            }
            catch (Exception ex)
            {
                Cfunction.Log(ex.Message);
            }
        }

        /// <summary>
        /// Writes to the EC only on a real change. For example, Vol_mute false with a mute
        /// notification sets it true and writes, while a repeated true notification writes nothing.
        /// </summary>
        private void ChangeValueToEC(bool Is_Render, bool Is_Mute)
        {
            if (Is_Render)
            {
                //Render
                if (Is_Mute)
                {
                    if (!Vol_mute) Vol_mute = true;
                }
                else
                {
                    if (Vol_mute) Vol_mute = false;
                }
            }
            else
            {
                //Capture
                if (Is_Mute)
                {
                    if (!Mic_mute) Mic_mute = true;
                }
                else
                {
                    if (Mic_mute) Mic_mute = false;
                }
            }
        }

        private void ECapture_OnMicChangeVolumeNotification(string data)
        {
            Cfunction.Log("Microphone device I/O change.");
            if (eCapture != null)
            {
                // I/O-change notifications carry no mute flag, so the current Mute is read from
                // the device, which may already be null after a suspend.
                ChangeValueToEC(false, eCapture.Mute);
            }
        }

        private void ECapture_OnVolumeNotification(AudioVolumeNotificationData data)
        {
            Cfunction.Log("Microphone device Volume change.");
            // Volume notifications carry their own mute flag, which is used directly.
            ChangeValueToEC(false, data.Muted);
        }

        private void ERender_OnChangeVolumeNotification(string data)
        {
            Cfunction.Log("Volume device I/O change.");
            if (eRender != null)
            {
                ChangeValueToEC(true, eRender.Mute);
            }
        }

        private void ERender_OnVolumeNotification(AudioVolumeNotificationData data)
        {
            Cfunction.Log("Volume device Volume change.");
            ChangeValueToEC(true, data.Muted);
        }
        private void SetEndpointsMuteStatus()
        {
            Cfunction.Log("SetEndpointsMuteStatus().");
            // Both properties are assigned unconditionally here, so the EC receives both values
            // even if they have not changed.
            if (eRender != null && eRender.IsinitSucess)
            {
                Cfunction.Log("Vol_mute = eRender.Mute.");
                Vol_mute = eRender.Mute;
            }
            else
            {
                Cfunction.Log("Vol_mute = true");
                Vol_mute = true;
            }
            if (eCapture != null && eCapture.IsinitSucess)
            {
                Cfunction.Log("Mic_mute = eCapture.Mute.");
                Mic_mute = eCapture.Mute;
            }
            else
            {
                Cfunction.Log("Mic_mute = true.");
                Mic_mute = true;
            }
        }
        #endregion

        /// <summary>
        /// Builds the OSD windows for the current series, resolves the initial theme, and colours
        /// this window and those OSDs; the constructor calls it before any watcher starts.
        /// </summary>
        private void ChangeToSelectedLayout()
        {
            bool isDark = false;
            if (MainWindow.str_Series == "MSI Center")
            {

                //判斷是否是AMG款式
                if (GetProductInfo().Contains("NORDEVEX"))
                {
                    if (OSD_Userscenario_NORDEVEX == null)
                    {
                        OSD_Userscenario_NORDEVEX = new Wnd_OSD_Userscenario_NORDEVEX();
                    }

                    // NORDEVEX models force IsDark to "True" in the registry.
                    bool_Userscenario_NORDEVEX = true; // AMG才設定為黑白主題
                    Cfunction.Log("IsNORDEVEX_style: " + bool_Userscenario_NORDEVEX);

                    if (bool_Userscenario_NORDEVEX)
                    {
                        // Writing "True" here means the IsDark read below always yields dark on
                        // NORDEVEX models.
                        Cfunction.SetRegister(str__NB_registry, "IsDark", "True");
                    }
                }
                else
                {
                    if (OSD_Userscenario_NORDEVEX != null)
                    {
                        OSD_Userscenario_NORDEVEX = null;
                    }
                    Cfunction.Log("IsNORDEVEX_style: No");
                }

                //判斷是否是AIEngine款式
                if (Registry.GetValue(str__AIEngine_registry, "Version", null) != null)
                {
                    bool_Userscenario_AIEngine = true;
                    if (bool_Userscenario_AIEngine)
                    {
                        Cfunction.Log("Set user scenario is AI Engine mode.");
                    }

                    // by default should be AIEngine
                    if (OSD_Userscenario_NORDEVEX != null)
                    {
                        OSD_Userscenario_NORDEVEX.SetAIOSD();
                        if (OSD_Userscenario_AIEngine != null)
                        {
                            OSD_Userscenario_AIEngine = null;
                        }
                    }
                    else
                    {
                        OSD_Userscenario_AIEngine = new Wnd_OSD_Userscenario_AIEngine();
                    }

                }
                else if (OSD_Userscenario_AIEngine != null)
                {
                    OSD_Userscenario_AIEngine = null;
                }

                if (Registry.GetValue(str__NB_registry, "IsDark", null) != null)
                {
                    isDark = Registry.GetValue(str__NB_registry, "IsDark", "False").ToString().Equals("True");
                }
                else
                {
                    // A missing IsDark is created as "False" and isDark stays false.
                    Cfunction.SetRegister(str__NB_registry, "IsDark", "False");
                }  //初始化為明亮色模式


                OSD = new Wnd_OSD();

                SetUserScenario();
            }
            else if (MainWindow.str_Series == "MSI Center_V2")
            {
                OSD_Userscenario_V2 = new Wnd_OSD_Userscenario_V2();
                OSD = new Wnd_OSD();
            }
            else if (MainWindow.str_Series == "MSI Center S")
            {
                if (OSD_Userscenario_S == null)
                {
                    OSD_Userscenario_S = new Wnd_OSD_Userscenario_S();
                }

                if (OSD_S == null)
                {
                    OSD_S = new Wnd_OSD_S();
                }

                // The S series uses only its own two windows, so the shared and base-series
                // windows are cleared.
                OSD = null;
                OSD_Userscenario_ADL = null;
                OSD_Userscenario_NORDEVEX = null;
                OSD_Userscenario_AIEngine = null;
            }
            else
            {
                if (MainWindow.str_Series == "Control Center")
                {
                    bool_ControlCenter = true;
                }

                // Only this one package ID forces the dark theme on the remaining series; every
                // other ID stays light.
                if (MainWindow.str_UWP_ID.Equals("9426TELLAREL.DragonCenter_kzh8wxbdkxb8p")) //202203 DC 黑灰主線
                {
                    isDark = true;
                }
                OSD = new Wnd_OSD();
                SetUserScenario();
            }

            Cfunction.Log("UI series: " + (isDark ? "Dark" : "Light"));
            Cfunction.ChangeUI_Color(isDark, this);
            // The blank line does not end the statement: the inner if/else is this if's body, so
            // both OSD calls are skipped when OSD is null, as on the S series.
            if (OSD != null)

                if (bool_ControlCenter)
                    OSD.IsCeontrolCenter = true;
                else
                    OSD.ChangeUI(isDark);
            if (OSD_Userscenario != null)
                OSD_Userscenario.ChangeUI(isDark);

            if (OSD_Userscenario_ADL != null)
                OSD_Userscenario_ADL.ChangeUI(isDark);

            if (OSD_Userscenario_AIEngine != null)
                OSD_Userscenario_AIEngine.ChangeUI(isDark);
        }

        private void SetUserScenario()
        {
            // Without IsADL nothing is built and bool_PopupUserScenario stays false, which makes
            // the scenario watcher call this again on its next event.
            if (Registry.GetValue(str__NB_registry, "IsADL", null) != null)
            {
                bool_PopupUserScenario = true; //判斷是否需要彈出UserScenario
                bool_SupportNewScenario = Registry.GetValue(str__NB_registry, "IsADL", "0").ToString().Equals("1");
                Cfunction.Log("IsADL: " + bool_SupportNewScenario);

                if (Registry.GetValue(str__NB_registry, "UserScenario_Count", null) != null)
                {
                    int_UserScenario_Count = Convert.ToInt32(Registry.GetValue(str__NB_registry, "UserScenario_Count", "0").ToString());
                }
                Cfunction.Log("UserScenario Count: " + int_UserScenario_Count);

                if (bool_SupportNewScenario)
                {
                    bool b_SmartAuto = false;
                    if (Registry.GetValue(str__NB_registry, "New_SmartAuto", null) != null)
                    {
                        b_SmartAuto = Registry.GetValue(str__NB_registry, "New_SmartAuto", "0").ToString().Equals("1");
                        Cfunction.Log("New_SmartAuto: " + b_SmartAuto);
                    }

                    //PRC差別, 需客製請修改MSICenter WMIService
                    bool b_IsPRC = false;
                    b_IsPRC = Registry.GetValue(str__NB_registry, "IsPRC", "0").ToString().Equals("1");
                    Cfunction.Log("IsPRC: " + b_IsPRC);

                    // With IsADL "1" the ADL window is built and the V2-style window dropped;
                    // otherwise the reverse. The NORDEVEX and AIEngine windows also get the count
                    // when they exist.
                    OSD_Userscenario_ADL = new Wnd_OSD_Userscenario_ADL();
                    OSD_Userscenario_ADL.SetUserScenario_Count(b_SmartAuto, b_IsPRC);
                    OSD_Userscenario = null;
                }
                else
                {
                    OSD_Userscenario = new Wnd_OSD_Userscenario_V2();
                    OSD_Userscenario.SetUserScenario_Count(int_UserScenario_Count);
                    if (OSD_Userscenario_ADL != null)
                    {
                        OSD_Userscenario_ADL = null;
                    }
                }

                if (OSD_Userscenario_NORDEVEX != null)
                {
                    OSD_Userscenario_NORDEVEX.SetUserScenario_Count(int_UserScenario_Count);
                }

                if (OSD_Userscenario_AIEngine != null)
                {
                    bool b_IsPRC = false;
                    b_IsPRC = Registry.GetValue(str__NB_registry, "IsPRC", "0").ToString().Equals("1");
                    Cfunction.Log("IsPRC: " + b_IsPRC);
                    OSD_Userscenario_AIEngine.SetUserScenario_Count(int_UserScenario_Count, b_IsPRC);
                }
            }

        }

        public void ShowOSD(WMIEvent.Type_OSD img_osd)
        {
            // Invoke blocks the calling worker, task or timer thread until the OSD is shown. S
            // uses OSD_S, and V2 and every other series share OSD.
            this.Dispatcher.Invoke(() =>
            {
                if (MainWindow.str_Series == "MSI Center S")
                {
                    OSD_S.ShowOSD(img_osd);
                    OSD_S.Show();
                }
                else if (MainWindow.str_Series == "MSI Center_V2")
                {
                    OSD.ShowOSD(img_osd);
                    OSD.Show();
                }
                else
                {
                    OSD.ShowOSD(img_osd);
                    OSD.Show();
                }

            });
        }


        #region Combination key event
        private void ActHook_KeyPressedEvent(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // NumLock always shows its state. CapsLock is silenced in game mode and also needs
            // both the model flag and a CapsLock value of exactly "1".
            if (e.KeyCode == Keys.NumLock)
            {
                if (m_ActHook.IsNumLockOn())
                {
                    ShowOSD(WMIEvent.Type_OSD.OSD_NumLock_on);
                }
                else
                {
                    ShowOSD(WMIEvent.Type_OSD.OSD_NumLock_off);
                }
            }
            else if (e.KeyCode == Keys.CapsLock)
            {
                if (isgaming)//遊戲模式下 不跳出任何訊息
                {
                    return;
                }

                if (isCapslockOSDShow)
                {
                    var PowerLeveGetObject = Registry.GetValue(MainWindow.str__GeneralSetting_registry, "CapsLock", null);

                    if (PowerLeveGetObject is not null)
                    {
                        string value_CapsLock = PowerLeveGetObject.ToString();

                        if (value_CapsLock == "1")
                        {
                            if (m_ActHook.IsCapsLockOn())
                            {
                                ShowOSD(WMIEvent.Type_OSD.OSD_CapsLock_on);
                            }
                            else
                            {
                                ShowOSD(WMIEvent.Type_OSD.OSD_CapsLock_off);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        // --- [CPU Priority Optimization] Start ---
        #region
        // register power mode callback
        private static EffectivePowerModeCallback powerModeCallback;
        /// <summary>
        /// Filled by the register call in the constructor;
        /// PowerUnregisterFromEffectivePowerModeNotifications takes this handle to end the
        /// notifications.
        /// </summary>
        private static IntPtr registrationHandle;

        #endregion

        private void PowerModeChangedCallback(EFFECTIVE_POWER_MODE mode, IntPtr context)
        {
            try
            {
               
                // Only GameMode sets isgaming; every other mode, including MaxPerformance, clears
                // it.
                if (mode == EFFECTIVE_POWER_MODE.GameMode)
                {
                    isgaming = true;
                }
                else
                {
                    isgaming = false;
                }
                Cfunction.Log("isgaming: " + isgaming);
            }
            catch (AccessViolationException)
            {
            }
            catch (System.Exception)
            {
            }
        }
        // --- [CPU Priority Optimization] End ---
    }

}
