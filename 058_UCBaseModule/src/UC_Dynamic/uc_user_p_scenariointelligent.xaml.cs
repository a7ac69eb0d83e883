/*
 * Runs a WPF control where the user picks a performance scenario (four manual modes, smart auto
 * and an ambient-sound mode), edits per-scenario screen and keyboard brightness, and switches GPU
 * mode. State comes from registry values under the User Scenario, GeneralSetting and N_Scenario
 * keys and from replies to CS_CommonAPI.C_Client.SendData. Changes go back as JSON-serialized
 * Scenario_Info commands or as registry writes through NativeNamedPipeClient. A mode click sets
 * Scenario_Info.Index through ScenarioIndex or MainScenarioIndex, restarts a 500 ms timer that
 * sends the mode, and plays a frame animation on a BackgroundWorker. MainEntry has to run first,
 * because UI_Ini loads Scenario_Info and only then attaches the Loaded handler; WMI and wrapper
 * events arrive off the UI thread and reach controls through Dispatcher.BeginInvoke.
 */
namespace UC_Dynamic
{
    using IntelAcaWrapper_UWP;
    using Microsoft.Win32;
    using NamedPipeClientLib;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Management;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media.Imaging;
    using System.Windows.Media.Effects;
    using WPFOSD;

    /// <summary>
    /// Interaction logic for UC_User_P_Scenario
    /// </summary>
    public partial class UC_User_P_ScenarioIntelligent : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Two-byte prefix for general-settings requests. GeneralSettingsCommand copies it into a
        /// fresh buffer for every request, so this array keeps its two-byte length and no request
        /// can overwrite it.
        /// </summary>
        private static byte[] CMD_GeneralSettings = new byte[] { 0x00, 0x13 };

        // SetStatus, GetCurrentStatus and GetSupportedFlag each send the two-byte prefix of
        // CMD_GeneralSettings and the payload from offset 2 in a new buffer of their own. For
        // example, a 20-byte payload gives a 22-byte command.
        private static byte[] GeneralSettingsCommand(byte[] payload)
        {
            // An empty payload gives a command that is only the two prefix bytes; a null payload
            // throws on Length before anything is sent.
            byte[] cmd = new byte[2 + payload.Length];
            Array.Copy(CMD_GeneralSettings, 0, cmd, 0, 2);
            Array.Copy(payload, 0, cmd, 2, payload.Length);
            return cmd;
        }

        /// <summary>
        /// Prefixes for scenario data. UI_Ini sends CMD_GetScenarioData as it is. The Save methods
        /// pass CMD_SetScenarioData and CMD_SetScenarioMode to Array.Resize, which replaces the
        /// static field with a new array that keeps the first two bytes and grows or shrinks to 2
        /// plus the latest JSON length.
        /// </summary>
        private static byte[] CMD_GetScenarioData = new byte[] { 0x00, 0x05 };
        private static byte[] CMD_SetScenarioData = new byte[] { 0x00, 0x06 };
        private static byte[] CMD_SetScenarioMode = new byte[] { 0x00, 0x12 };
        /// <summary>
        /// Mode prefixes visible to the rest of the assembly; ScenarioIndexWMI sends the DataCenter
        /// fields of the same names, not these.
        /// </summary>
        internal static byte[] CMD_SetExtremeMode = new byte[] { 0x01, 0x01 };
        internal static byte[] CMD_SetBalancedMode = new byte[] { 0x01, 0x02 };
        internal static byte[] CMD_SetSlientMode = new byte[] { 0x01, 0x03 };
        internal static byte[] CMD_SetUserMode = new byte[] { 0x01, 0x04 };
        internal static byte[] CMD_SetBatteryMode = new byte[] { 0x01, 0x05 };

        /// <summary>
        /// Brightness sends CMD_GetKB with no payload on each polling pass and does not read the
        /// reply. SaveOSD_Mode grows CMD_SetOSD_Reg in place to carry the JSON, the same way the
        /// scenario Set prefixes are grown.
        /// </summary>
        private static byte[] CMD_GetKB = new byte[] { 0x00, 0x16 };
        private static byte[] CMD_GetPB = new byte[] { 0x00, 0x17 };
        private static byte[] CMD_SetOSD_Reg = new byte[] { 0x00, 0x14 };

        private byte[] CMD_GetGameData = new byte[] { 0x00, 0x01 };
        private byte[] CMD_SetGameData = new byte[] { 0x00, 0x02 };

        public enum CheckACA_Status
        {
            num,
            SuccedDrivers,
            Wait,
            errorDriver,
            SuccedMic,
            ErrorMic,
            Start,
            Stop,
            ACAError,
            Extreme,
            Balance,
            Silent,
            updateCompleted,
            notNetwork,
            reTryNetwork,
        }

        /// <summary>
        /// Remembered in OldScenarioMode so that ACA_Error_BackMode can return to the last mode.
        /// For the four manual modes the value is Scenario_Info.Index plus one: Index 1
        /// (performance) pairs with HightPerformance = 2, and Index 4 (battery) pairs with
        /// SuperBattery = 5. ACA has no case in ACA_Error_BackMode.
        /// </summary>
        private enum UserScenarioModeEnum : int
        {
            SmartAuto = 0,
            ACA = 1,
            HightPerformance = 2,
            Balanced = 3,
            Silent = 4,
            SuperBattery = 5
        }
        /// <summary>
        /// Calls the event without a null check. This works because PropertyChanged starts with an
        /// empty delegate, so the invocation list always holds at least that no-op handler, even
        /// after every binding unsubscribes.
        /// </summary>
        protected virtual void OnPropertyChanged(string prop)
        {
            (this.PropertyChanged)(this, new PropertyChangedEventArgs(prop));
        }
        /// <summary>
        /// IsPerformance and IsBattery drive the smart-auto indicator icons.
        /// WatcherWolf_EventArrived1 sets at most one of them from the registry Mode value, and
        /// every mode click and wmiScenario clear both.
        /// </summary>
        private bool isPerformance;
        public bool IsPerformance
        {
            get { return this.isPerformance; }
            set
            {
                this.isPerformance = value;
                this.OnPropertyChanged("IsPerformance");
            }
        }
        private bool isBattery;
        public bool IsBattery
        {
            get { return this.isBattery; }
            set
            {
                this.isBattery = value;
                this.OnPropertyChanged("IsBattery");
            }
        }

        /// <summary>
        /// Visibility of the overclock options. All three start hidden and are raised only on the
        /// first Loaded, from the IsSupOC registry value. Button_Click passes the CPU and GPU
        /// values into OC_OptionIntelligent_Window when it first creates that window, so later
        /// changes do not reach it.
        /// </summary>
        private Visibility isSupportOC = Visibility.Collapsed;
        public Visibility IsSupportOC
        {
            get { return this.isSupportOC; }
            set
            {
                this.isSupportOC = value;
                this.OnPropertyChanged("IsSupportOC");
            }
        }
        private Visibility isGPU_SupportOC = Visibility.Hidden;
        public Visibility IsGPU_SupportOC
        {
            get { return this.isGPU_SupportOC; }
            set
            {
                this.isGPU_SupportOC = value;
                this.OnPropertyChanged("IsGPU_SupportOC");
            }
        }
        private Visibility isCPU_SupportOC = Visibility.Hidden;
        public Visibility IsCPU_SupportOC
        {
            get { return this.isCPU_SupportOC; }
            set
            {
                this.isCPU_SupportOC = value;
                this.OnPropertyChanged("IsCPU_SupportOC");
            }
        }
        private Online_GameData GameData;

        /// <summary>
        /// Shared scenario state. UI_Ini fills it from the service JSON, and its Index picks the
        /// N_Scenario registry key that getDetail, getKB_Value, getPB_Value and the polling loops
        /// read. Each Save method serializes the whole object. Other code reaches it through
        /// DataCenter.User_P_ScenarioIntelligent as well as directly.
        /// </summary>
        public Scenario_Index Scenario_Info;
        /// <summary>
        /// Option panel, created on the first Button_Click and then reused. Theme and language
        /// changes are forwarded to it only when it already exists.
        /// </summary>
        private OC_OptionIntelligent_Window setting;


        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// One worker per mode tile. Each DoWork loop only waits and reports frame numbers. The
        /// ProgressChanged and RunWorkerCompleted handlers set the tile image on the thread that
        /// called RunWorkerAsync, which is the UI thread for button clicks. The constructor
        /// replaces these initial instances with configured ones.
        /// </summary>
        private BackgroundWorker Battery_bw = new BackgroundWorker();
        private BackgroundWorker Performance_bw = new BackgroundWorker();
        private BackgroundWorker Silent_bw = new BackgroundWorker();
        private BackgroundWorker Balanced_bw = new BackgroundWorker();
        private BackgroundWorker smart_bw = new BackgroundWorker();
        private BackgroundWorker aca_bw = new BackgroundWorker();

        /// <summary>
        /// Thread_Set is reassigned on every send, so it refers only to the latest save or status
        /// thread. Thread_Init and Thread_FirstLoad are created only while null, so each starts at
        /// most once.
        /// </summary>
        internal Thread Thread_Set;
        private Thread Thread_Timer;
        internal Thread Thread_Init;
        internal Thread Thread_FirstLoad;
        private int KB_br_Value;
        private int PB_br_Value;

        private ToggleButton tb;
        /// <summary>
        /// Set on the first Loaded, so OC support and the whisper-mode watcher are set up once per
        /// control. The theme-swap code also reads it to decide whether to wait for the frame
        /// lists.
        /// </summary>
        private bool isFirstLoad = false;
        /// <summary>
        /// True while the control is loaded. The polling loops in WatcherWolf_EventArrived and
        /// Brightness keep running only while it stays true, and the Unloaded handler clears it.
        /// </summary>
        private bool isVisual = false;

        /// <summary>
        /// WinForms timers raise Tick through the message loop of the creating thread, so both
        /// handlers run on the UI thread. shiftTimer debounces mode saves at 500 ms and KB_Timer
        /// debounces slider saves at 1500 ms.
        /// </summary>
        private System.Windows.Forms.Timer shiftTimer;
        private System.Windows.Forms.Timer KB_Timer;
        private bool isAC_mode = true;

        /// <summary>
        /// Fallback HDR flag. ReSetBtn_Click reads it only when DataCenter.General_Setting_P is
        /// null, and it decides between screen brightness 69 and 40.
        /// </summary>
        private bool IsSupported_HDR = false;


        /// <summary>
        /// Two-way GPU switch state: true means the discrete option is active. UI_Ini derives it
        /// from the service and the GPU_Switch registry value, and the hybrid and discrete click
        /// handlers use it to ignore a click on the choice that is already active.
        /// </summary>
        private bool VGA_Type = false;
        /// <summary>
        /// True from a scenario change until shiftTimer ticks 500 ms later. While it is set, both
        /// slider ValueChanged handlers return at once, so slider values posted during a switch are
        /// not taken as user edits.
        /// </summary>
        private bool isScenarioChange = false;
        /// <summary>
        /// True only while ScenarioIndex or MainScenarioIndex runs. KB_Timer_Tick skips its save
        /// while it is set, so a switch cannot write the old sliders into the new scenario.
        /// </summary>
        private bool isChangeUserScenario = false;
        IntelAcaWrapper _intelAcaWrapper;

        /// <summary>
        /// Latches on the first wrapper exception, so the recovery block in the exception handler
        /// runs only while it is still false.
        /// </summary>
        private bool ACA_Error = false;

        /// <summary>
        /// On or off state of sound detection. UxACAbtn_Click flips it and resets it to false when
        /// starting fails.
        /// </summary>
        private bool ACA_Control = false;

        /// <summary>
        /// Tile and indicator images, captured by the Initialized handlers during
        /// InitializeComponent. Animation and theme code set Source through these fields.
        /// </summary>
        Image UxSilentImage;
        Image UxBatteryImage;
        Image UxBalancedImage;
        Image UxExtremeImage;
        Image UxSmartImage;
        Image UxAcaImage;
        Image UxIsPer;
        Image UxisBattery;

        /// <summary>
        /// Frame lists in play order: 56 frames for each manual mode and 44 for smart and ACA. The
        /// final frames are swapped between light and dark files when the theme changes, and index
        /// 55 or 43 is the idle image.
        /// </summary>
        ObservableCollection<BitmapImage> Balance_bmList;
        ObservableCollection<BitmapImage> Battery_bmList;
        ObservableCollection<BitmapImage> Performance_bmList;
        ObservableCollection<BitmapImage> Silent_bmList;
        ObservableCollection<BitmapImage> Smart_bmList;
        ObservableCollection<BitmapImage> Aca_bmList;

        /// <summary>
        /// One-shot 12-second timer. Its Tick stops it, marks the ACA error state and returns to
        /// the previous mode if ACA is still checked.
        /// </summary>
        private System.Windows.Forms.Timer ACA_Error_Timer = new System.Windows.Forms.Timer();
        private CheckACA_Status m_CheckACA_Status;
        /// <summary>
        /// Mode to return to when ACA fails. The manual click handlers and smart auto set it, and
        /// Ambient_Click leaves it unchanged.
        /// </summary>
        private UserScenarioModeEnum OldScenarioMode;

        /// <summary>
        /// Result of GetSupportedFlag("GraphicsSwithc"). It is true unless the service answers
        /// NotSupported, and it gates the whole GPU section in UI_Ini.
        /// </summary>
        private bool _isSupported_GraphicsSwithc = false;
        public bool IsSupported_GraphicsSwithc
        {
            get { return this._isSupported_GraphicsSwithc; }
            set
            {
                this._isSupported_GraphicsSwithc = value;
                this.OnPropertyChanged("IsSupported_GraphicsSwithc");
            }
        }
        /// <summary>
        /// True when GPUswitchSP is 1. The three-way switch then follows currentGPU_Switch_Status;
        /// otherwise the two-way path uses VGA_Type.
        /// </summary>
        private bool isSupport_New_GPU_Switch = false;
        private bool isSupport_UMA_Switch = false;
        public bool IsSupport_UMA_Switch
        {
            get { return this.isSupport_UMA_Switch; }
            set
            {
                this.isSupport_UMA_Switch = value;
                this.OnPropertyChanged("IsSupport_UMA_Switch");
            }
        }

        /// <summary>
        /// Stays -1 unless the three-way switch is supported, in which case UI_Ini reads it from
        /// GPUswitchST. Values 0, 1 and 2 match getCurrentUserGpuIndex: hybrid, discrete and
        /// integrated.
        /// </summary>
        private int currentGPU_Switch_Status = -1;

        /// <summary>
        /// GetAcaInfo, Detected and GetAcaError together describe the ambient-sound state.
        /// WatcherWolf_ACA_EventArrived sets all three at once from the ACA_ST code, and the click,
        /// timer and popup handlers reset them.
        /// </summary>
        private bool getAcaInfo;
        public bool GetAcaInfo
        {
            get { return this.getAcaInfo; }
            set
            {
                this.getAcaInfo = value;
                this.OnPropertyChanged("GetAcaInfo");
            }
        }

        private bool detected;
        public bool Detected
        {
            get { return this.detected; }
            set
            {
                this.detected = value;
                this.OnPropertyChanged("Detected");
            }
        }

        private bool getAcaError;
        public bool GetAcaError
        {
            get { return this.getAcaError; }
            set
            {
                this.getAcaError = value;
                this.OnPropertyChanged("GetAcaError");
            }
        }

        private bool isRunApp;
        /// <summary>
        /// Last sound level reported by the wrapper. The event handler reads it before and after
        /// updating it, so the first status text shows the previous level.
        /// </summary>
        private int AcaLeval;
        private bool ScanCode_Status;
        /// <summary>
        /// Theme currently loaded into the final frames. It starts true because the constructor
        /// puts dark frames in first, and it converts back when DataCenter.IsDark is false.
        /// </summary>
        private bool uc_isDark = true;

        /// <summary>
        /// Result images for the ACA tile. The dark set is used only by switchACA_UI;
        /// Aca_bw_RunWorkerCompleted always uses the light set.
        /// </summary>
        BitmapImage acaImgQuite = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Ambient_47_3Light.png", UriKind.RelativeOrAbsolute));
        BitmapImage acaImgSilent = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Ambient_46Light.png", UriKind.RelativeOrAbsolute));
        BitmapImage acaImg = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Ambient_46_2Light.png", UriKind.RelativeOrAbsolute));

        BitmapImage acaImgQuiteDark = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Ambient_46_3Dark.png", UriKind.RelativeOrAbsolute));
        BitmapImage acaImgSilentDark = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Ambient_46_Dark.png", UriKind.RelativeOrAbsolute));
        BitmapImage acaImgDark = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Ambient_46_2Dark.png", UriKind.RelativeOrAbsolute));

        /// <summary>
        /// Full HKLM paths for direct Registry.GetValue reads. The general-setting path holds
        /// WhisperModeEnable, and the ACA path is where Threshold_1 is checked before thresholds
        /// are seeded.
        /// </summary>
        string str_OnePELRAVEL_GeneralSetting_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting";
        string str_ACA_registry = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\IntelAudioService\Parameters";

        /// <summary>
        /// Reads the OSD and power settings, builds the timers, frame lists and workers, swaps the
        /// final frames to dark files, starts the Mode watcher, and then converts to light if the
        /// app is not dark. Scenario data is not loaded here; it waits for MainEntry and UI_Ini.
        /// </summary>
        public UC_User_P_ScenarioIntelligent()
        {
            // Only a stored 1 sets notShowOSD; any other value leaves it false.
            if (1 == CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "IntelligentOSD"))
            {
                notShowOSD = true;
            }
            
            // Maps the stored power index 0..4 to 10..50 in steps of ten, and other values keep
            // the field default of 30. For example, a stored 3 gives powerValue 40, which
            // UAutoBtn_Click maps back to SelectedIndex 3.
            int po = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "IntelligentPower");
            switch (po)
            {
                case 0:
                    powerValue = 10;
                    break;
                case 1:
                    powerValue = 20;
                    break;
                case 2:
                    powerValue = 30;
                    break;
                case 3:
                    powerValue = 40;
                    break;
                case 4:
                    powerValue = 50;
                    break;
            }

            // InitializeComponent raises the Initialized events that fill UxExtremeImage and the
            // other image fields, so every Source assignment below needs it to have run first.
            InitializeComponent();
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            // Start followed by Stop leaves the timer set up but idle. ScenarioIndex and
            // MainScenarioIndex restart it, so several mode changes within 500 ms give a single
            // save.
            this.shiftTimer = new System.Windows.Forms.Timer();
            this.shiftTimer.Interval = 500;
            this.shiftTimer.Tick += new EventHandler(this.ShiftTimer_Tick);
            this.shiftTimer.Start();
            this.shiftTimer.Stop();

            // Same idle setup for the slider debounce: each ValueChanged restarts the timer, and
            // the save happens only after 1.5 s without another move.
            this.KB_Timer = new System.Windows.Forms.Timer();
            this.KB_Timer.Interval = 1500;
            this.KB_Timer.Tick += new EventHandler(this.KB_Timer_Tick);
            this.KB_Timer.Start();
            this.KB_Timer.Stop();

            // Must run before the index surgery below, which assumes exactly 56 frames per manual
            // list and 44 for smart and ACA.
            this.InitList();
 
            // WorkerReportsProgress is needed, because ReportProgress throws without it.
            // WorkerSupportsCancellation lets the click handlers stop an animation that is already
            // running.
            this.Battery_bw = new BackgroundWorker();
            this.Battery_bw.WorkerReportsProgress = true;
            this.Battery_bw.WorkerSupportsCancellation = true;
            this.Battery_bw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Battery_bw_DoWork);
            this.Battery_bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.Battery_Bw_ProgressChanged);
            this.Battery_bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.Battery_Bw_RunWorkerCompleted);
            
            this.Performance_bw = new BackgroundWorker();
            this.Performance_bw.WorkerReportsProgress = true;
            this.Performance_bw.WorkerSupportsCancellation = true;
            this.Performance_bw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Performance_bw_DoWork);
            this.Performance_bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.Performance_Bw_ProgressChanged);
            this.Performance_bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.Performance_Bw_RunWorkerCompleted);

            this.Silent_bw = new BackgroundWorker();
            this.Silent_bw.WorkerReportsProgress = true;
            this.Silent_bw.WorkerSupportsCancellation = true;
            this.Silent_bw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Silent_bw_DoWork);
            this.Silent_bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.Silent_Bw_ProgressChanged);
            this.Silent_bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.Silent_Bw_RunWorkerCompleted);

            this.Balanced_bw = new BackgroundWorker();
            this.Balanced_bw.WorkerReportsProgress = true;
            this.Balanced_bw.WorkerSupportsCancellation = true;
            // Balanced_bw is wired to the User_* handlers, which animate the balanced tile.
            this.Balanced_bw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.User_bw_DoWork);
            this.Balanced_bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.User_Bw_ProgressChanged);
            this.Balanced_bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.User_Bw_RunWorkerCompleted);

            this.smart_bw = new BackgroundWorker();
            this.smart_bw.WorkerReportsProgress = true;
            this.smart_bw.WorkerSupportsCancellation = true;
            this.smart_bw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Smart_bw_DoWork);
            this.smart_bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.Smart_bw_ProgressChanged);
            this.smart_bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.Smart_bw_RunWorkerCompleted);
            
            this.aca_bw = new BackgroundWorker();
            this.aca_bw.WorkerReportsProgress = true;
            this.aca_bw.WorkerSupportsCancellation = true;
            this.aca_bw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Aca_bw_DoWork);
            this.aca_bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.Aca_bw_ProgressChanged);
            this.aca_bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.Aca_bw_RunWorkerCompleted);

            // Because uc_isDark starts true, the last five manual frames (indices 51..55) are
            // replaced with dark files. Removing from the highest index down keeps the lower
            // indices stable. The count goes 56, then 51, then back to 56 when files 154..158 are
            // added below.
            Balance_bmList.RemoveAt(55);
            Balance_bmList.RemoveAt(54);
            Balance_bmList.RemoveAt(53);
            Balance_bmList.RemoveAt(52);
            Balance_bmList.RemoveAt(51);

            Battery_bmList.RemoveAt(55);
            Battery_bmList.RemoveAt(54);
            Battery_bmList.RemoveAt(53);
            Battery_bmList.RemoveAt(52);
            Battery_bmList.RemoveAt(51);

            Performance_bmList.RemoveAt(55);
            Performance_bmList.RemoveAt(54);
            Performance_bmList.RemoveAt(53);
            Performance_bmList.RemoveAt(52);
            Performance_bmList.RemoveAt(51);

            Silent_bmList.RemoveAt(55);
            Silent_bmList.RemoveAt(54);
            Silent_bmList.RemoveAt(53);
            Silent_bmList.RemoveAt(52);
            Silent_bmList.RemoveAt(51);

            // Smart list: indices 41..43 are dropped (44 to 41), and the loop below adds files
            // 52..54 back in dark form. ACA list: indices 36..43, which hold Ambient47 and its
            // seven repeats, are dropped (44 to 36), and eight dark Ambient47 frames are added.
            Smart_bmList.RemoveAt(43);
            Smart_bmList.RemoveAt(42);
            Smart_bmList.RemoveAt(41);

            Aca_bmList.RemoveAt(43);
            Aca_bmList.RemoveAt(42);
            Aca_bmList.RemoveAt(41);
            Aca_bmList.RemoveAt(40);
            Aca_bmList.RemoveAt(39);
            Aca_bmList.RemoveAt(38);
            Aca_bmList.RemoveAt(37);
            Aca_bmList.RemoveAt(36);

            // i runs from 47 to 54. Each pass adds one ACA frame, eight in all; smart frames are
            // added only for i = 52, 53 and 54.
            for (int i = 47; i < 55; i++)
            {
                if (i > 51)
                {
                    BitmapImage img = new BitmapImage(new Uri(@"Image/PELRAVELCenter/smart/Smart_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                    Smart_bmList.Add(img);
                }

                BitmapImage imgAca;
                imgAca = new BitmapImage(new Uri(@"Image/PELRAVELCenter/ACA/Ambient47_dark.png", UriKind.RelativeOrAbsolute));

                Aca_bmList.Add(imgAca);
            }

            // Files 154..158 land at indices 51..55. A file's number minus 103 is its list index,
            // so file 158 becomes the idle frame 55.
            for (int i = 154; i < 159; i++)
            {
                BitmapImage img = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Bananced/balanced_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                Balance_bmList.Add(img);
                BitmapImage img1 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Battery/battery_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                Battery_bmList.Add(img1);
                BitmapImage img2 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Performance/performance_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                Performance_bmList.Add(img2);
                BitmapImage img3 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Silent/silent_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                Silent_bmList.Add(img3);
            }

            // Set up but left stopped. Only the Tick handler stops it again, after a single
            // 12-second run.
            ACA_Error_Timer.Interval = 12000;
            ACA_Error_Timer.Tick += new EventHandler(ACA_Error_Timer_Tick);
            ACA_Error_Timer.Stop();

            Detected = false;
            // The WQL query fires on each change of the Mode value under the User Scenario key.
            // WatcherWolf_EventArrived1 runs on a WMI thread and only sets bound properties. The
            // watcher is held by this local variable alone.
            ManagementEventWatcher ACA_2 = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'AND KeyPath = 'SOFTWARE\\\\Wow6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\Base Module\\\\User Scenario' AND ValueName='Mode'"));
            ACA_2.EventArrived += new EventArrivedEventHandler(WatcherWolf_EventArrived1);
            ACA_2.Start();

            // Theme swap. uc_isDark records which files fill the final frames. When it differs
            // from DataCenter.IsDark, the final frames are removed and reloaded from the other
            // theme and each idle tile is reset to its last frame. UC_User_P_Scenario_Loaded
            // repeats the same block, so both copies must change together.
            if (uc_isDark)
            {
                if (!DataCenter.IsDark)
                {
                    uc_isDark = false;
                    C_Localization.ChangeUI_Color(uc_isDark, this);
                    if (setting != null)
                    {
                        setting.ChengeUI_Color(false);
                    }

                    if(IntelligentDetal != null)
                    {
                        IntelligentDetal.ChengeUI_Color(false);
                    }

                    // Waits until each manual list is back to 56 frames and then pauses one more
                    // second. In the constructor the counts are already 56 at this point, so only
                    // the final one-second pause takes time.
                    if (!isFirstLoad)
                    {
                        while (Balance_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        while (Battery_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        while (Performance_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        while (Silent_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        SpinWait.SpinUntil(() => false, 1000);
                    }
                    // Same removal as above, now replacing the dark final frames with light files
                    // that have no _dark suffix.
                    Balance_bmList.RemoveAt(55);
                    Balance_bmList.RemoveAt(54);
                    Balance_bmList.RemoveAt(53);
                    Balance_bmList.RemoveAt(52);
                    Balance_bmList.RemoveAt(51);

                    Battery_bmList.RemoveAt(55);
                    Battery_bmList.RemoveAt(54);
                    Battery_bmList.RemoveAt(53);
                    Battery_bmList.RemoveAt(52);
                    Battery_bmList.RemoveAt(51);

                    Performance_bmList.RemoveAt(55);
                    Performance_bmList.RemoveAt(54);
                    Performance_bmList.RemoveAt(53);
                    Performance_bmList.RemoveAt(52);
                    Performance_bmList.RemoveAt(51);

                    Silent_bmList.RemoveAt(55);
                    Silent_bmList.RemoveAt(54);
                    Silent_bmList.RemoveAt(53);
                    Silent_bmList.RemoveAt(52);
                    Silent_bmList.RemoveAt(51);

                    Smart_bmList.RemoveAt(43);
                    Smart_bmList.RemoveAt(42);
                    Smart_bmList.RemoveAt(41);

                    Aca_bmList.RemoveAt(43);
                    Aca_bmList.RemoveAt(42);
                    Aca_bmList.RemoveAt(41);
                    Aca_bmList.RemoveAt(40);
                    Aca_bmList.RemoveAt(39);
                    Aca_bmList.RemoveAt(38);
                    Aca_bmList.RemoveAt(37);
                    Aca_bmList.RemoveAt(36);

                    for (int i = 47; i < 55; i++)
                    {
                        if (i > 51)
                        {
                            BitmapImage img = new BitmapImage(new Uri(@"Image/PELRAVELCenter/smart/Smart_" + i + ".png", UriKind.RelativeOrAbsolute));
                            Smart_bmList.Add(img);
                        }

                        BitmapImage imgAca;
                        imgAca = new BitmapImage(new Uri(@"Image/PELRAVELCenter/ACA/Ambient47.png", UriKind.RelativeOrAbsolute));
                        Aca_bmList.Add(imgAca);
                    }
                    for (int i = 154; i < 159; i++)
                    {

                        BitmapImage img = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Bananced/balanced_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Balance_bmList.Add(img);
                        BitmapImage img1 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Battery/battery_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(img1);
                        BitmapImage img2 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Performance/performance_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Performance_bmList.Add(img2);
                        BitmapImage img3 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Silent/silent_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Silent_bmList.Add(img3);
                        BitmapImage img4 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/User/user_" + i + ".png", UriKind.RelativeOrAbsolute));
                    }

                    // Each Source assignment has its own try, so an exception in one, such as an
                    // image field that is still null, does not skip the others.
                    try
                    {
                        UxIsPer.Source = new BitmapImage(new Uri(@"Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_light.png", UriKind.RelativeOrAbsolute));
                    }
                    catch { }

                    try
                    {
                        UxisBattery.Source = new BitmapImage(new Uri(@"Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_light.png", UriKind.RelativeOrAbsolute));
                    }
                    catch { }

                    // Index 55 is the last manual frame and 43 the last smart or ACA frame: the
                    // image each tile shows when idle.
                    try
                    {
                        UxBalancedImage.Source = Balance_bmList[55];
                    }
                    catch { }

                    try
                    {
                        UxBatteryImage.Source = Battery_bmList[55];
                    }
                    catch { }

                    try
                    {
                        UxExtremeImage.Source = Performance_bmList[55];
                    }
                    catch { }

                    try
                    {
                        UxSilentImage.Source = Silent_bmList[55];
                    }
                    catch { }

                    try
                    {
                        UxAcaImage.Source = Aca_bmList[43];
                    }
                    catch { }

                    try
                    {
                        UxSmartImage.Source = Smart_bmList[43];
                    }
                    catch { }
                }
            }
            else
            {
                // Light-to-dark direction: same removal with _dark files and no waiting loop.
                if (DataCenter.IsDark)
                {
                    uc_isDark = true;
                    C_Localization.ChangeUI_Color(uc_isDark, this);
                    if (setting != null)
                    {
                        setting.ChengeUI_Color(true);
                    }

                    if (IntelligentDetal != null)
                    {
                        IntelligentDetal.ChengeUI_Color(true);
                    }

                    Balance_bmList.RemoveAt(55);
                    Balance_bmList.RemoveAt(54);
                    Balance_bmList.RemoveAt(53);
                    Balance_bmList.RemoveAt(52);
                    Balance_bmList.RemoveAt(51);

                    Battery_bmList.RemoveAt(55);
                    Battery_bmList.RemoveAt(54);
                    Battery_bmList.RemoveAt(53);
                    Battery_bmList.RemoveAt(52);
                    Battery_bmList.RemoveAt(51);

                    Performance_bmList.RemoveAt(55);
                    Performance_bmList.RemoveAt(54);
                    Performance_bmList.RemoveAt(53);
                    Performance_bmList.RemoveAt(52);
                    Performance_bmList.RemoveAt(51);

                    Silent_bmList.RemoveAt(55);
                    Silent_bmList.RemoveAt(54);
                    Silent_bmList.RemoveAt(53);
                    Silent_bmList.RemoveAt(52);
                    Silent_bmList.RemoveAt(51);

                    Smart_bmList.RemoveAt(43);
                    Smart_bmList.RemoveAt(42);
                    Smart_bmList.RemoveAt(41);

                    Aca_bmList.RemoveAt(43);
                    Aca_bmList.RemoveAt(42);
                    Aca_bmList.RemoveAt(41);
                    Aca_bmList.RemoveAt(40);
                    Aca_bmList.RemoveAt(39);
                    Aca_bmList.RemoveAt(38);
                    Aca_bmList.RemoveAt(37);
                    Aca_bmList.RemoveAt(36);

                    for (int i = 47; i < 55; i++)
                    {
                        if (i > 51)
                        {
                            BitmapImage img = new BitmapImage(new Uri(@"Image/PELRAVELCenter/smart/Smart_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                            Smart_bmList.Add(img);
                        }

                        BitmapImage imgAca;
                        imgAca = new BitmapImage(new Uri(@"Image/PELRAVELCenter/ACA/Ambient47_dark.png", UriKind.RelativeOrAbsolute));

                        Aca_bmList.Add(imgAca);
                    }
                    for (int i = 154; i < 159; i++)
                    {
                        BitmapImage img = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Bananced/balanced_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Balance_bmList.Add(img);
                        BitmapImage img1 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Battery/battery_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(img1);
                        BitmapImage img2 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Performance/performance_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Performance_bmList.Add(img2);
                        BitmapImage img3 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Silent/silent_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Silent_bmList.Add(img3);
                    }

                    try
                    {
                        UxIsPer.Source = new BitmapImage(new Uri(@"Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_dark.png", UriKind.RelativeOrAbsolute));
                    }
                    catch { }

                    try
                    {
                        UxisBattery.Source = new BitmapImage(new Uri(@"Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_dark.png", UriKind.RelativeOrAbsolute));
                    }
                    catch { }

                    try
                    {
                        UxBalancedImage.Source = Balance_bmList[55];
                    }
                    catch { }

                    try
                    {
                        UxBatteryImage.Source = Battery_bmList[55];
                    }
                    catch { }

                    try
                    {
                        UxExtremeImage.Source = Performance_bmList[55];
                    }
                    catch { }

                    try
                    {
                        UxSilentImage.Source = Silent_bmList[55];
                    }
                    catch { }

                    try
                    {
                        UxAcaImage.Source = Aca_bmList[43];
                    }
                    catch { }

                    try
                    {
                        UxSmartImage.Source = Smart_bmList[43];
                    }
                    catch { }
                }
                
            }
        }

        /// <summary>
        /// Turns the ACA_ST registry code into the three bound flags and, for error codes, a popup
        /// with an error number. UI_Ini and Ambient_Click call it directly with null arguments, so
        /// it must not use sender or e. Codes not listed leave all flags unchanged. For example,
        /// 0x0D shows error 5 and 0x08 shows error 1.
        /// </summary>
        private void WatcherWolf_ACA_EventArrived(object sender, EventArrivedEventArgs e)
        {
            switch (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "ACA_ST"))
            {
                case 0x00:
                    Detected = false;
                    GetAcaError = false;
                    GetAcaInfo = false;
                    break;
                case 0x06:
                    Detected = false;
                    GetAcaError = false;
                    GetAcaInfo = true;
                    break;
                case 0x02:
                    Detected = true;
                    GetAcaError = false;
                    GetAcaInfo = false;
                    break;

                case 0x0D:
                    Detected = false;
                    GetAcaError = true;
                    GetAcaInfo = false;
                    // Popup work goes through BeginInvoke so it runs on the UI thread. The flags
                    // above are set on whichever thread called the method.
                    this.Dispatcher.BeginInvoke(
                     new Action(() =>
                     {
                         this.uxACAPopGrid.Visibility = Visibility.Visible;
                         this.uxACA_Control.Error_Num(5);
                         this.uxACA_Control.ChangeColor(this.uc_isDark);
                     })
                    );
                    break;

                case 0x03:
                    Detected = false;
                    GetAcaError = true;
                    GetAcaInfo = false;
                    this.Dispatcher.BeginInvoke(
                     new Action(() =>
                     {
                         this.uxACAPopGrid.Visibility = Visibility.Visible;
                         this.uxACA_Control.Error_Num(2);
                         this.uxACA_Control.ChangeColor(this.uc_isDark);
                     })
                    );
                    break;

                // Error number 6 or 0 depends on the control's EnableMic_NotRestart at the moment
                // the posted action runs, not when the code was read.
                case 0x05:
                    Detected = false;
                    GetAcaError = true;
                    GetAcaInfo = false;
                    this.Dispatcher.BeginInvoke(
                     new Action(() =>
                     {
                         this.uxACAPopGrid.Visibility = Visibility.Visible;
                         if (uxACA_Control.EnableMic_NotRestart)
                         {
                             this.uxACA_Control.Error_Num(6);
                         }
                         else
                         {
                             this.uxACA_Control.Error_Num(0);
                         }

                         this.uxACA_Control.ChangeColor(this.uc_isDark);
                     })
                    );
                    break;

                case 0x08:
                    Detected = false;
                    GetAcaError = true;
                    GetAcaInfo = false;
                    this.Dispatcher.BeginInvoke(
                     new Action(() =>
                     {
                         this.uxACAPopGrid.Visibility = Visibility.Visible;
                         this.uxACA_Control.Error_Num(1);
                         this.uxACA_Control.ChangeColor(this.uc_isDark);
                     })
                    );
                    break;

                // Codes 0x09, 0x0A and 0x0B pass ACA display modes 0, 1 and 2 to switchACA_UI,
                // which picks the quiet, normal or silent image.
                case 0x09:
                    Detected = false;
                    GetAcaError = false;
                    GetAcaInfo = true;
                    switchACA_UI(0);
                    break;

                case 0x0A:
                    Detected = false;
                    GetAcaError = false;
                    GetAcaInfo = true;
                    switchACA_UI(1);
                    break;

                case 0x0B:
                    Detected = false;
                    GetAcaError = false;
                    GetAcaInfo = true;
                    switchACA_UI(2);
                    break;

                // 0x0C is the only case that sets both GetAcaError and GetAcaInfo.
                case 0x0C:
                    Detected = false;
                    GetAcaError = true;
                    GetAcaInfo = true;
                    this.Dispatcher.BeginInvoke(
                     new Action(() =>
                     {
                         this.uxACAPopGrid.Visibility = Visibility.Visible;
                         this.uxACA_Control.Error_Num(3);
                         this.uxACA_Control.ChangeColor(this.uc_isDark);
                     })
                    );
                    break;

                default:
                    break;
            }
        }


        /// <summary>
        /// Runs on a WMI thread for each change of Mode. Only in smart auto (Intelligent equals 1)
        /// does it light an indicator: Mode "1" shows performance, "4" shows battery, and anything
        /// else, including the "" default for a missing value, clears both. In other modes the
        /// flags keep their values.
        /// </summary>
        private void WatcherWolf_EventArrived1(object sender, EventArrivedEventArgs e)
        {
            if (1 == CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
            {
                switch (Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Mode", "")
                   .ToString())
                {
                    case "1":
                        IsPerformance = true;
                        IsBattery = false;
                        break;
                    case "4":
                        IsPerformance = false;
                        IsBattery = true;
                        break;
                    default:
                        IsPerformance = false;
                        IsBattery = false;
                        break;
                }
            }

        }

        /// <summary>
        /// Stops first, so it acts as a one-shot. It always marks the error, but returns to the
        /// previous mode only if ACA is still the checked option.
        /// </summary>
        private void ACA_Error_Timer_Tick(object sender, EventArgs e)
        {
            ACA_Error_Timer.Stop();
            Detected = false;
            GetAcaError = true;

            if (ACA.IsChecked == true)
            {
                ACA_Error_BackMode();
            }
        }

        /// <summary>
        /// Returns to the mode remembered in OldScenarioMode by calling that click handler with a
        /// null sender, so the mode and registry change but no animation plays. For SmartAuto it
        /// checks the button first, because Smart_Auto_Click returns early when Intelligent is
        /// already 1. An OldScenarioMode of ACA matches no case and changes nothing.
        /// </summary>
        private void ACA_Error_BackMode()
        {
            switch (OldScenarioMode)
            {
                case UserScenarioModeEnum.SmartAuto:
                    DataCenter.User_P_ScenarioIntelligent.Smart_Auto.IsChecked = true;
                    DataCenter.User_P_ScenarioIntelligent.Smart_Auto_Click(null, null);
                    break;

                case UserScenarioModeEnum.HightPerformance:
                    DataCenter.User_P_ScenarioIntelligent.Performance_Mode_Copy_Click(null, null);
                    break;

                case UserScenarioModeEnum.Balanced:
                    DataCenter.User_P_ScenarioIntelligent.Balanced_Mode_Copy_Click(null, null);
                    break;

                case UserScenarioModeEnum.Silent:
                    DataCenter.User_P_ScenarioIntelligent.Silent_Mode_Copy_Click(null, null);
                    break;

                case UserScenarioModeEnum.SuperBattery:
                    DataCenter.User_P_ScenarioIntelligent.Battery_Mode_Click(null, null);
                    break;
            }
        }

        /// <summary>
        /// Creates new collections, replacing any existing ones, and fills them with light frames
        /// in play order. Smart and ACA get 44 frames from files 11..54, so the list index is the
        /// file number minus 11. Manual modes get 56 frames from files 103..158, so the list index
        /// is the file number minus 103.
        /// </summary>
        public void InitList()
        {
            Balance_bmList = new ObservableCollection<BitmapImage>();
            Battery_bmList = new ObservableCollection<BitmapImage>();
            Performance_bmList = new ObservableCollection<BitmapImage>();
            Silent_bmList = new ObservableCollection<BitmapImage>();
            Smart_bmList = new ObservableCollection<BitmapImage>();
            Aca_bmList = new ObservableCollection<BitmapImage>();

            for (int i = 11; i < 55; i++)
            {
                BitmapImage img = new BitmapImage(new Uri(@"Image/PELRAVELCenter/smart/Smart_" + i + ".png", UriKind.RelativeOrAbsolute));
                this.Smart_bmList.Add(img);

                BitmapImage imgAca;

                // Files 48..54 are replaced by Ambient47, so ACA indices 36..43 all hold the same
                // final picture.
                if (47 < i)
                {
                    imgAca = new BitmapImage(new Uri(@"Image/PELRAVELCenter/ACA/Ambient47.png", UriKind.RelativeOrAbsolute));
                }
                else
                {
                    imgAca = new BitmapImage(new Uri(@"Image/PELRAVELCenter/ACA/Ambient" + i + ".png", UriKind.RelativeOrAbsolute));
                } 
                this.Aca_bmList.Add(imgAca);
            }

            for (int i = 103; i < 159; i++)
            {
                BitmapImage img = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Bananced/balanced_" + i + ".png", UriKind.RelativeOrAbsolute));
                this.Balance_bmList.Add(img);
                BitmapImage img1 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Battery/battery_" + i + ".png", UriKind.RelativeOrAbsolute));
                this.Battery_bmList.Add(img1);
                BitmapImage img2 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Performance/performance_" + i + ".png", UriKind.RelativeOrAbsolute));
                this.Performance_bmList.Add(img2);
                BitmapImage img3 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Silent/silent_" + i + ".png", UriKind.RelativeOrAbsolute));
                this.Silent_bmList.Add(img3);
            }
        }

        /// <summary>
        /// Runs on the UI thread when the ACA animation ends or is cancelled. If ACA is no longer
        /// checked, it shows the last frame and stops. Otherwise it shows the light result image
        /// for the current Index, read through DataCenter.User_P_ScenarioIntelligent: 1 normal, 2
        /// quiet, 3 silent, others the last frame. It then calls ACA_Run, which writes ACA_ST = 2.
        /// </summary>
        private void Aca_bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (ACA.IsChecked != true)
            {
                UxAcaImage.Source = Aca_bmList[43];
                return;
            }
            switch (DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index)
            {
                case 1:
                    UxAcaImage.Source = acaImg;
                    break;
                case 2:
                    UxAcaImage.Source = acaImgQuite;
                    break;
                case 3:
                    UxAcaImage.Source = acaImgSilent;
                    break;
                default:
                    UxAcaImage.Source = Aca_bmList[43];
                    break;
            }

            ACA_Run();
        }

        /// <summary>
        /// Posts to the UI thread: it tells the ACA control the mode, applies the current theme and
        /// picks the dark or light result image. Modes other than 0, 1 and 2 update the control but
        /// leave the image as it was.
        /// </summary>
        private void switchACA_UI(int mode)
        {
            this.Dispatcher.BeginInvoke(
                 new Action(() =>
                 {
                     this.uxACA_Control.Change_ACA_Mode(mode);
                     this.uxACA_Control.ChangeColor(uc_isDark);

                     switch (mode)
                     {
                         case 0:
                             if (uc_isDark)
                             {
                                 UxAcaImage.Source = acaImgQuiteDark;
                             }
                             else
                             {
                                 UxAcaImage.Source = acaImgQuite;
                             }

                             break;

                         case 1:
                             if (uc_isDark)
                             {
                                 UxAcaImage.Source = acaImgDark;
                             }
                             else
                             {
                                 UxAcaImage.Source = acaImg;
                             }
                             break;

                         case 2:
                             if (uc_isDark)
                             {
                                 UxAcaImage.Source = acaImgSilentDark;
                             }
                             else
                             {
                                 UxAcaImage.Source = acaImgSilent;
                             }
                             break;
                     }
                 })
                );
        }

        /// <summary>
        /// When ACA is checked, connects the pipe and writes ACA_ST = "2". Otherwise it clears all
        /// three ACA flags and writes nothing.
        /// </summary>
        private void ACA_Run()
        {
            if (ACA.IsChecked == true)
            {
                NativeNamedPipeClient.ConnectNamedPipeServer(new IntPtr());
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "ACA_ST", "2");
            }
            else
            {
                Detected = false;
                GetAcaError = false;
                GetAcaInfo = false;
            }
        }

        /// <summary>
        /// ProgressPercentage carries the frame index, not a percentage. DoWork reports 0..43,
        /// which matches the 44-frame ACA list.
        /// </summary>
        private void Aca_bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UxAcaImage.Source = Aca_bmList[e.ProgressPercentage];
        }
        /// <summary>
        /// Reports frames 0..43 with a 54 ms pause before each, about 2.4 s in all (44 × 54 = 2376
        /// ms). SpinUntil with an always-false predicate just waits out its timeout. Cancellation
        /// is checked before each frame, so CancelAsync stops the loop within one frame.
        /// </summary>
        private void Aca_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i <= 43; i++)
            {
                if (aca_bw.CancellationPending == true)
                {
                    e.Cancel = true;
                    break;
                }
                else
                {
                    SpinWait.SpinUntil(() => false, 54);
                    aca_bw.ReportProgress(i);
                }
            }
        }

        /// <summary>
        /// RunWorkerCompleted fires after a normal end and after a cancel, so the tile always ends
        /// on its idle frame 43.
        /// </summary>
        private void Smart_bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UxSmartImage.Source = Smart_bmList[43];
        }

        private void Smart_bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UxSmartImage.Source = Smart_bmList[e.ProgressPercentage];
        }
        /// <summary>
        /// Same 44-frame, roughly 2.4 s loop for the smart tile, checking smart_bw for
        /// cancellation.
        /// </summary>
        private void Smart_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i <= 43; i++)
            {
                if (smart_bw.CancellationPending == true)
                {
                    e.Cancel = true;
                    break;
                }
                else
                {
                    SpinWait.SpinUntil(() => false, 54);
                    smart_bw.ReportProgress(i);
                }
            }
        }

        /// <summary>
        /// Reports 56 frames, 0..55, at 54 ms each, about 3 s (56 × 54 = 3024 ms). The manual lists
        /// hold exactly 56 frames, so 55 is the highest index that can be shown.
        /// </summary>
        private void Battery_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i <= 55; i++)
            {
                if (this.Battery_bw.CancellationPending == true)
                {
                    e.Cancel = true;
                    break;
                }
                else
                {
                    SpinWait.SpinUntil(() => false, 54);
                    this.Battery_bw.ReportProgress(i);
                }
            }
        }
        /// <summary>
        /// Same 56-frame loop for the performance tile, checking its own worker's
        /// CancellationPending.
        /// </summary>
        private void Performance_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i <= 55; i++)
            {
                if (this.Performance_bw.CancellationPending == true)
                {
                    e.Cancel = true;
                    break;
                }
                else
                {
                    SpinWait.SpinUntil(() => false, 54);
                    this.Performance_bw.ReportProgress(i);
                }
            }
        }
        /// <summary>
        /// Same 56-frame loop for the silent tile.
        /// </summary>
        private void Silent_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i <= 55; i++)
            {
                if (this.Silent_bw.CancellationPending == true)
                {
                    e.Cancel = true;
                    break;
                }
                else
                {
                    SpinWait.SpinUntil(() => false, 54);
                    this.Silent_bw.ReportProgress(i);
                }
            }
        }
        /// <summary>
        /// Loop for the balanced tile; it checks Balanced_bw, the worker it is attached to.
        /// </summary>
        private void User_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i <= 55; i++)
            {
                if (this.Balanced_bw.CancellationPending == true)
                {
                    e.Cancel = true;
                    break;
                }
                else
                {
                    SpinWait.SpinUntil(() => false, 54);
                    this.Balanced_bw.ReportProgress(i);
                }
            }
        }
        /// <summary>
        /// The completion handlers of the four manual tiles set frame 55 whether the run ended or
        /// was cancelled, and the progress handlers show whichever frame was reported.
        /// </summary>
        private void Battery_Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.UxBatteryImage.Source = this.Battery_bmList[55];
        }
        private void Battery_Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.UxBatteryImage.Source = this.Battery_bmList[e.ProgressPercentage];
        }
        private void Performance_Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.UxExtremeImage.Source = this.Performance_bmList[55];
        }
        private void Performance_Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.UxExtremeImage.Source = this.Performance_bmList[e.ProgressPercentage];
        }
        private void Silent_Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.UxSilentImage.Source = this.Silent_bmList[55];
        }
        private void Silent_Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.UxSilentImage.Source = this.Silent_bmList[e.ProgressPercentage];
        }
        private void User_Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.UxBalancedImage.Source = this.Balance_bmList[55];
        }
        private void User_Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.UxBalancedImage.Source = this.Balance_bmList[e.ProgressPercentage];
        }

        private void IntelACA_Initialize()
        {

        }

        private void Current_KB_Timer_Tick(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// True from the first user slider move until KB_Timer saves. While it is set, the polling
        /// loops skip their registry refresh so they do not overwrite a value the user is editing.
        /// </summary>
        private bool userChangeKB = false;
        /// 保存設置 KB_Timer
        private void KB_Timer_Tick(object sender, EventArgs e)
        {
            // Fires 1.5 s after the last slider change. It copies both slider values into
            // Scenario_Info and sends the whole object, unless a scenario switch is under way, in
            // which case nothing is saved. userChangeKB is cleared in both cases, so polling
            // resumes.
            this.KB_Timer.Stop();
            if (!isChangeUserScenario)
            {
                Scenario_Info.KB = (int)uxSliderKeyboard.Value;
                Scenario_Info.PB = (int)uxSlider.Value;
                this.SaveScenario_InfoFile();
            }

            userChangeKB = false;
        }

        private void ShiftTimer_Tick(object sender, EventArgs e)
        {
            // Fires 500 ms after the last mode change and sends the mode on a new thread, so the
            // UI thread does not wait on SendData. Clearing isScenarioChange here re-enables the
            // slider handlers, after the posted slider updates from the switch have already been
            // ignored.
            shiftTimer.Stop();
            Thread_Set = new Thread(SaveScenario_IndexMode);
            Thread_Set.Start();
            isScenarioChange = false;
        }

        public void ScenarioIndexWMI(int index)
        {
            // Forwards a mode index to the main UI as the matching DataCenter command on the UI
            // thread. Indices outside 1..4 are ignored.
            this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    switch (index)
                    {
                        case 1:
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetExtremeMode);
                            break;
                        case 2:
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetBalancedMode);
                            break;
                        case 3:
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetSlientMode);
                            break;
                        case 4:
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetBatteryMode);
                            break;
                    }
                })
                );
        }

        //Click 狀態指示
        public void MainScenarioIndex(int index)
        {
            // Selects a scenario without touching the mode buttons. It marks a change, restarts
            // the 500 ms save timer, sets Index for 1..4 (other values leave it), reloads KB and
            // PB for that Index from the registry and posts them to the sliders. The posted update
            // runs after isChangeUserScenario is cleared but while isScenarioChange still blocks
            // the ValueChanged handlers.
            isScenarioChange = true;
            isChangeUserScenario = true;
            this.shiftTimer.Stop();
            this.shiftTimer.Start();

            switch (index)
            {
                case 1:
                    Scenario_Info.Index = 1; break;
                case 2:
                    Scenario_Info.Index = 2; break;
                case 3:
                    Scenario_Info.Index = 3; break;
                case 4:
                    Scenario_Info.Index = 4; break;
            }
            getDetail();
            this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    uxSliderKeyboard.Value = Scenario_Info.KB;
                    uxSlider.Value = Scenario_Info.PB;
                })
                );
            isChangeUserScenario = false;
        }

        public void wmiScenario(int index)
        {
            // Shows an externally chosen mode in the UI only: it checks the button, switches
            // between the manual and intelligent grids and clears both indicators. Code 61 selects
            // smart auto, and other unlisted values do nothing. Setting IsChecked does not raise
            // Click, so no registry or service write follows from this method.
            this.Dispatcher.BeginInvoke(
                             new Action(() =>
                             {
                                 switch (index)
                                 {
                                     case 1:
                                         this.Performance_Mode_Copy.IsChecked = true;
                                         this.uxIntelligentGrid.Visibility = Visibility.Hidden;
                                         this.UxManualImg.Visibility= Visibility.Visible;
                                         IsPerformance = false;
                                         IsBattery = false;
                                         break;
                                     case 2:
                                         this.Balanced_Mode_Copy.IsChecked = true;
                                         this.uxIntelligentGrid.Visibility = Visibility.Hidden;
                                         this.UxManualImg.Visibility = Visibility.Visible;
                                         IsPerformance = false;
                                         IsBattery = false;
                                         break;
                                     case 3:
                                         this.Silent_Mode_Copy.IsChecked = true;
                                         this.uxIntelligentGrid.Visibility = Visibility.Hidden;
                                         this.UxManualImg.Visibility = Visibility.Visible;
                                         IsPerformance = false;
                                         IsBattery = false;
                                         break;
                                     case 4:
                                         this.Battery_Mode.IsChecked = true;
                                         this.uxIntelligentGrid.Visibility = Visibility.Hidden;
                                         this.UxManualImg.Visibility = Visibility.Visible;
                                         IsPerformance = false;
                                         IsBattery = false;
                                         break;
                                     case 61:
                                         DataCenter.User_P_ScenarioIntelligent.Smart_Auto.IsChecked = true;
                                         this.uxIntelligentGrid.Visibility = Visibility.Visible;
                                         this.UxManualImg.Visibility = Visibility.Hidden;
                                         IsPerformance = false;
                                         IsBattery = false;
                                         break;
                                 }
                             })
                             );
        }
        /// 場景點擊事件
        public void ScenarioIndex(int index)
        {
            // Like MainScenarioIndex, but it also checks the tile button for Index 1..4. Setting
            // IsChecked does not raise Click, so the mode click handlers that call this method are
            // not entered again.
            isScenarioChange = true;
            isChangeUserScenario = true;
            this.shiftTimer.Stop();
            this.shiftTimer.Start();

            switch (index)
            {
                case 1:
                    this.Performance_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 1; break;
                case 2:
                    this.Balanced_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 2; break;
                case 3:
                    this.Silent_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 3; break;
                case 4:
                    this.Battery_Mode.IsChecked = true;
                    Scenario_Info.Index = 4; break;
            }
            getDetail();
            this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    uxSliderKeyboard.Value = Scenario_Info.KB;
                    uxSlider.Value = Scenario_Info.PB;
                })
                );
            isChangeUserScenario = false;
        }
        /// 置入場景設置
        private bool isRunMainEntry = false;
        private bool isMainThread = false;
        /// <summary>
        /// Host entry point. The first call returns 9999 and starts initialisation; later calls
        /// return 1 and do nothing. With MainThread true it runs UI_Ini on a new thread, which only
        /// posts the work to the dispatcher, and isMainThread makes UI_Ini call Loaded_UI.
        /// Otherwise UI_Ini is posted directly and Loaded_UI is not called.
        /// </summary>
        public int MainEntry(bool MainThread = false)
        {
            if (isRunMainEntry)
                return 1;
            isRunMainEntry = true;
            if (MainThread)
            {
                if (Thread_Init == null)
                {
                    isMainThread = MainThread;
                    Thread_Init = new Thread(UI_Ini);
                    Thread_Init.Start();
                    // Asks the main UI to refresh only when the control is already visible at this
                    // point.
                    if (IsVisible)
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                }
            }
            else
            {
                this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    UI_Ini();
                })
                );
            }
            return 9999;
        }

        private void UI_Ini()
        {
            // All the work is posted to the UI thread. It asks the service for the scenario JSON;
            // an empty reply leaves everything unset, including the Loaded and Unloaded handlers.
            // Otherwise it copies Scenario_Info into the bound properties and sliders, restores
            // the mode from the Intelligent registry value and, if supported, sets up the GPU
            // switch section.
            this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    byte[] res = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, UC_User_P_ScenarioIntelligent.CMD_GetScenarioData);
                    if (res.Length != 0)
                    {
                        Scenario_Info = CS_CommonAPI.EX_JSON.JSONDeSerializer<Scenario_Index>(
                            Encoding.ASCII.GetString(res)
                            );
                        this.Fan = Scenario_Info.Fan;
                        this.uxPerformance.SelectedIndex = Scenario_Info.Performance;
                        this.Performance = Scenario_Info.Performance;
                        this.uxSliderKeyboard.Value = Scenario_Info.KB;
                        this.uxSlider.Value = Scenario_Info.PB;
                        this.KB = Scenario_Info.KB;
                        this.PB = Scenario_Info.PB;
                        KB_br_Value = this.KB;
                        PB_br_Value = this.PB;
                        // Starts from the manual image; the smart and ACA cases below switch to
                        // the intelligent grid.
                        this.uxIntelligentGrid.Visibility = Visibility.Hidden;
                        this.UxManualImg.Visibility = Visibility.Visible;
                        // Intelligent value -1 is treated as a first run: it is written as 1 and
                        // smart auto is checked. 1 is smart auto; 2 is ACA, whose state is
                        // refreshed from ACA_ST; 0 is manual, with the tile chosen by
                        // Scenario_Info.Index. Any other value selects no tile. OldScenarioMode is
                        // SmartAuto for the first three, so an ACA failure falls back to smart
                        // auto.
                        switch (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
                        {
                            case -1:
                                OldScenarioMode = UserScenarioModeEnum.SmartAuto;
                                NativeNamedPipeClient.ConnectNamedPipeServer(new IntPtr());
                                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "1");
                                Smart_Auto.IsChecked = true;
                                break;

                            case 1:
                                OldScenarioMode = UserScenarioModeEnum.SmartAuto;
                                this.uxIntelligentGrid.Visibility = Visibility.Visible;
                                this.UxManualImg.Visibility = Visibility.Hidden;
                                Smart_Auto.IsChecked = true;
                                break;

                            case 2:
                                OldScenarioMode = UserScenarioModeEnum.SmartAuto;
                                this.uxIntelligentGrid.Visibility = Visibility.Visible;
                                this.UxManualImg.Visibility = Visibility.Hidden;
                                ACA.IsChecked = true;
                                WatcherWolf_ACA_EventArrived(null, null);
                                break;

                            case 0:
                                switch (Scenario_Info.Index)
                                {
                                    case 1:
                                        OldScenarioMode = UserScenarioModeEnum.HightPerformance;
                                        Performance_Mode_Copy.IsChecked = true;
                                        break;
                                    case 2:
                                        OldScenarioMode = UserScenarioModeEnum.Balanced;
                                        Balanced_Mode_Copy.IsChecked = true;
                                        break;
                                    case 3:
                                        OldScenarioMode = UserScenarioModeEnum.Silent;
                                        Silent_Mode_Copy.IsChecked = true;
                                        break;
                                    case 4:
                                        OldScenarioMode = UserScenarioModeEnum.SuperBattery;
                                        Battery_Mode.IsChecked = true;
                                        break;
                                }
                                break;
                        }

                        // GetSupportedFlag is true unless the service replies NotSupported, so an
                        // empty reply still shows the GPU section.
                        bool bool_result = true;
                        bool_result = GetSupportedFlag("GraphicsSwithc");
                        IsSupported_GraphicsSwithc = bool_result;
                        if (IsSupported_GraphicsSwithc)
                        {
                            uxGPU_UI.Visibility = Visibility.Visible;
                            uxPopGrid.IsVisibleChanged += UxPopGrid_IsVisibleChanged;
                            // GPUswitchSP = 1 turns on the three-way switch. The current choice
                            // comes from GPUswitchST, and GPUswitchUMA = 1 allows the integrated
                            // option.
                            int New_GPU_Switch = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchSP");
                            switch (New_GPU_Switch)
                            {
                                case 1:
                                    isSupport_New_GPU_Switch = true;
                                    currentGPU_Switch_Status = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchST");
                                    int New_GPU_Switch_UMA_CPU = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchUMA");
                                    if (New_GPU_Switch_UMA_CPU == 1)
                                    {
                                        IsSupport_UMA_Switch = true;
                                    }
                                    break;
                            }

                            // VGA_Type is settled by comparing the service's VGA_Type with the
                            // GPU_Switch registry value. If they agree (service above 0 with
                            // registry 1 or -1, or service 0 or below with registry 0 or -1), that
                            // answer is kept. Otherwise it waits a second, asks the service again
                            // and uses that answer. For example, service 0 with registry 1
                            // triggers the second query. These waits run inside the dispatcher
                            // callback.
                            SpinWait.SpinUntil(() => false, 1000);
                            if (GetCurrentStatus("VGA_Type") > 0)
                            {
                                string str_GPU_Switch = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "GPU_Switch").ToString();
                                if (str_GPU_Switch == "1" || str_GPU_Switch == "-1")
                                {
                                    VGA_Type = true;
                                }
                                else
                                {
                                    SpinWait.SpinUntil(() => false, 1000);
                                    if (GetCurrentStatus("VGA_Type") > 0)
                                    {
                                        VGA_Type = true;
                                    }
                                    else
                                    {
                                        VGA_Type = false;
                                    }
                                }
                            }
                            else
                            {
                                string str_GPU_Switch = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "GPU_Switch").ToString();
                                if (str_GPU_Switch == "0" || str_GPU_Switch == "-1")
                                {
                                    VGA_Type = false;
                                }
                                else
                                {
                                    SpinWait.SpinUntil(() => false, 1000);
                                    if (GetCurrentStatus("VGA_Type") > 0)
                                    {
                                        VGA_Type = true;
                                    }
                                    else
                                    {
                                        VGA_Type = false;
                                    }
                                }
                            }

                            // Three-way switch: checks the radio button for the current status,
                            // then hides the integrated or discrete option when its registry flag
                            // says so. Hiding either one sets the grid to two columns.
                            if (isSupport_New_GPU_Switch)
                            {
                                switch (currentGPU_Switch_Status)
                                {
                                    case 0:
                                        this.uxMSHyberid.IsChecked = true;
                                        break;
                                    case 1:
                                        this.uxDiscrete.IsChecked = true;
                                        break;
                                    case 2:
                                        this.uxIntergrated.IsChecked = true;
                                        break;
                                }

                                if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchUMA") == 1)
                                {
                                    this.uxIntergrated.Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    this.uxSwitchMode.Columns = 2;
                                    this.uxIntergrated.Visibility = Visibility.Hidden;
                                }


                                if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchDiscrete") == 0)
                                {
                                    this.uxSwitchMode.Columns = 2;
                                    this.uxDiscrete.Visibility = Visibility.Hidden;
                                }
                                else
                                {
                                    this.uxDiscrete.Visibility = Visibility.Visible;
                                }
                            }
                            else
                            {
                                // Two-way switch: integrated is hidden, and the checked option
                                // follows VGA_Type.
                                this.uxSwitchMode.Columns = 2;
                                this.uxIntergrated.Visibility = Visibility.Hidden;
                                if (!VGA_Type)
                                {
                                    this.uxMSHyberid.IsChecked = true;
                                }
                                else
                                {
                                    this.uxDiscrete.IsChecked = true;
                                }
                            }
                        }

                        // On the thread path the first load is run here. The Loaded handler is
                        // attached only after Scenario_Info exists, since it reads and writes it.
                        if (isMainThread)
                        {
                            Loaded_UI();
                        }
                        this.Loaded += new RoutedEventHandler(UC_User_P_Scenario_Loaded);
                        this.Unloaded += new RoutedEventHandler(UC_User_P_Scenario_Unloaded);

                    }

                })
                );
        }

        /// <summary>
        /// Maps the checked radio button to the status code used for GPUswitchCH and the Set
        /// request: discrete 1, hybrid 0, and 2 for anything else, including nothing checked.
        /// </summary>
        private int getCurrentUserGpuIndex()
        {
            if (uxDiscrete.IsChecked == true)
            {
                return 1;// "AlwaysHighPerformance";
            }
            else if (uxMSHyberid.IsChecked == true)
            {
                return 0;// "MsHybrid";
            }
            else
            {
                return 2;// "AlwaysPowerSaving";
            }
        }

        /// <summary>
        /// Thread entry that expects "name;status" and sends "Set;name;status" as UTF-8 after the
        /// general-settings prefix. For example, "GraphicsSwithc;1" is sent as the bytes of
        /// "Set;GraphicsSwithc;1". The reply is ignored. Input without a ';' has no second element
        /// and throws IndexOutOfRangeException on this thread.
        /// </summary>
        private void SetStatus(object obj)
        {
            string[] namePair = (obj as string).Split(new char[] { ';' });

            string strName = namePair[0];
            string strStatus = namePair[1];

            byte[] TmpArray0 = Encoding.UTF8.GetBytes(string.Join(";", new string[] { "Set", strName, strStatus }));

            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(TmpArray0));
        }

        /// <summary>
        /// Handles the end of the GPU switch dialog, signalled by uxPopGrid becoming Hidden;
        /// Collapsed does not trigger it. If GSW.returnValue is true, the chosen index is written
        /// to GPUswitchCH and sent on a new thread. After a fixed 2 s sleep on the UI thread,
        /// VGA_BIOS_Status 1 shuts the machine down. Any other status, or a cancelled dialog,
        /// restores the previous selection.
        /// </summary>
        private void UxPopGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (uxPopGrid.Visibility == Visibility.Hidden)
            {
                if (GSW != null)
                {
                    if (GSW.returnValue == true)
                    {
                        int GPUIndex = getCurrentUserGpuIndex();
                        NativeNamedPipeClient.ConnectNamedPipeServer(new IntPtr());
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "GPUswitchCH", GPUIndex.ToString());
                        Thread_Set = new Thread(SetStatus);
                        Thread_Set.Start(string.Join(";", new string[] { "GraphicsSwithc", GPUIndex.ToString() }));
                        System.Threading.Thread.Sleep(2000);

                        int iResult = GetCurrentStatus("VGA_BIOS_Status");
                        if (iResult == 1)
                        {
                            try
                            {
                                // shutdown.exe with -f -s -t 0 forces applications closed and
                                // powers off with no delay. If the process cannot start, the user
                                // is asked to restart by hand.
                                System.Diagnostics.Process.Start(@"C:\WINDOWS\system32\shutdown.exe", "-f -s -t 0");

                            }
                            catch
                            {
                                System.Windows.Forms.MessageBox.Show("Please restart computer to apply this setting.");
                            }
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("Process is fail, please try again.");
                            ScanCode_Status = true;
                            // Restores the previous choice. On the three-way switch the stored
                            // status is applied again. With two options the clicked button is the
                            // checked one, so checking the other brings back the one that was
                            // active.
                            if (isSupport_New_GPU_Switch)
                            {
                                switch (currentGPU_Switch_Status)
                                {
                                    case 0:
                                        this.uxMSHyberid.IsChecked = true;
                                        break;
                                    case 1:
                                        this.uxDiscrete.IsChecked = true;
                                        break;
                                    case 2:
                                        this.uxIntergrated.IsChecked = true;
                                        break;
                                }
                            }
                            else
                            {
                                if (this.uxMSHyberid.IsChecked == true)
                                {
                                    this.uxDiscrete.IsChecked = true;
                                }
                                else
                                {
                                    this.uxMSHyberid.IsChecked = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        ScanCode_Status = true;
                        if (isSupport_New_GPU_Switch)
                        {
                            switch (currentGPU_Switch_Status)
                            {
                                case 0:
                                    this.uxMSHyberid.IsChecked = true;
                                    break;
                                case 1:
                                    this.uxDiscrete.IsChecked = true;
                                    break;
                                case 2:
                                    this.uxIntergrated.IsChecked = true;
                                    break;
                            }
                        }
                        else
                        {
                            if (this.uxMSHyberid.IsChecked == true)
                            {
                                this.uxDiscrete.IsChecked = true;
                            }
                            else
                            {
                                this.uxMSHyberid.IsChecked = true;
                            }
                        }
                    }
                    // Cleared after every outcome, so the next option click can open a new dialog.
                    bool_Graphics_switch = false;
                }
            }
        }

        /// <summary>
        /// Set in the constructor when IntelligentOSD is 1; public so other classes can read it.
        /// </summary>
        public bool notShowOSD = false;

        /// 智能隱藏IntelACA
        public void IntealACA_Ini()
        {
            // Takes the wrapper's global instance, stops any running detection and unregisters,
            // then subscribes to its events and toggles detection through UxACAbtn_Click. A null
            // instance skips the stop calls but throws on subscribing, and the catch writes an
            // error text. Because UxACAbtn_Click toggles, a call while detection is on turns it
            // off.
            try
            {
                _intelAcaWrapper = IntelAcaWrapper.GlobalInstance;

                /***** 檢查是否已經實例ACA物件若有NULL就移除 *****/
                if (_intelAcaWrapper != null)
                {
                    _intelAcaWrapper.StopSoundDetect();
                    _intelAcaWrapper.UnregisterNotificationHandle();
                }
                _intelAcaWrapper.ExceptionEvent += _intelAcaWrapper_ExceptionEvent;
                _intelAcaWrapper.AcaEventReceived += _intelAcaWrapper_AcaEventReceived;
                UxACAbtn_Click(null, null); 
            }
            catch (Exception)
            {
                dbValue.Text = "Error :GlobalInstance";
            }
        }

        private void _intelAcaWrapper_AcaEventReceived(object sender, EventArgs e)
        {
            // Handles the level on the UI thread. When ACA is checked, level 0 selects Index 3
            // (silent), 1 selects 2 (balanced) and 2 selects 1 (performance), each through
            // MainScenarioIndex, so the mode is saved 500 ms later and the matching brightness is
            // loaded. Other levels only update the text. For example, level 2 loads the KB and PB
            // stored under 1_Scenario.
            this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    dbValue.Text = "DB :" + _intelAcaWrapper._db;
                    dbLeval.Text = "Leval :" + AcaLeval;

                    if (ACA.IsChecked == true)
                    {
                        AcaLeval = (e as IntelAcaWrapper.AcaEventArgs).AcaLevel;
                        switch (AcaLeval)
                        {
                            case 0:
                                DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index = 3;
                                DataCenter.User_P_ScenarioIntelligent.MainScenarioIndex(3);
                                break;

                            case 1:
                                DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index = 2;
                                DataCenter.User_P_ScenarioIntelligent.MainScenarioIndex(2);
                                break;

                            case 2:
                                DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index = 1;
                                DataCenter.User_P_ScenarioIntelligent.MainScenarioIndex(1);
                                break;
                        }

                        dbValue.Text = "DB :" + _intelAcaWrapper._db;
                        dbLeval.Text = "Leval :" + AcaLeval;
                    }
                })
            );
        }
        /// ACA初始化驗證方法(驗證基本設置KEY值是否相同，若不同則調用KEY)
        private void _intelAcaWrapper_ExceptionEvent(object sender, EventArgs e)
        {
            // Runs on the first exception only. It takes the global instance again and, if
            // detectorGetCaps succeeds, restarts detection with thresholds of 30 and 40 dB. Both
            // handlers are removed before the restart and added after it, so each stays subscribed
            // exactly once. If caps fail, detection stays stopped and ACA_Error stays true.
            if (ACA_Error == false)
            {
                this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    dbValue.Text = "Error";
                })
                );
                ACA_Error = true;
                _intelAcaWrapper = IntelAcaWrapper.GlobalInstance;
                if (detectorGetCaps())
                {
                    _intelAcaWrapper.ExceptionEvent -= _intelAcaWrapper_ExceptionEvent;
                    _intelAcaWrapper.AcaEventReceived -= _intelAcaWrapper_AcaEventReceived;
                    SetThreshold(1, 30);
                    SetThreshold(2, 40);
                    _intelAcaWrapper.RegisterNotificationHandle();
                    _intelAcaWrapper.StartSoundDetect();
                    _intelAcaWrapper.ExceptionEvent += _intelAcaWrapper_ExceptionEvent;
                    _intelAcaWrapper.AcaEventReceived += _intelAcaWrapper_AcaEventReceived;
                }
            }
        }

        public bool SetThreshold(int ThresholdIndex,int ThresholdValueInDB)
        {
            // Writes Threshold_1 or Threshold_2 under the audio service Parameters key as a PCM
            // amplitude string, and returns the write result. It returns false when the pipe does
            // not connect or the index is neither 1 nor 2. For example, SetThreshold(2, 40) writes
            // "100".
            bool bool_result = false;

            if (NativeNamedPipeClient.ConnectNamedPipeServer(new System.IntPtr()))
            {
                if (ThresholdIndex == 1 || ThresholdIndex == 2)
                {
                    bool_result = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE,
                        @"SYSTEM\CurrentControlSet\Services\IntelAudioService\Parameters",
                        string.Format("Threshold_{0}", ThresholdIndex),
                        ConvertDbToPCM(ThresholdValueInDB).ToString()
                        );
                }
            }

            return bool_result;
        }

        public int ConvertDbToPCM(int db)
        {
            // Amplitude ratio from decibels, 10^(db/20), rounded to the nearest integer. For
            // example, 30 dB gives 10^1.5 ≈ 31.62, which becomes 32; 0 dB gives 1; 40 dB gives
            // 100. Math.Round rounds an exact half to the even neighbour.
            return (int)System.Math.Round(System.Math.Pow(10, db / 20.0));
        }

        /// 確認ACA各個狀態 DetectorGetCaps()回傳是否不為0? true:false
        private bool detectorGetCaps()
        {
            // True only when DetectorGetCaps succeeds and the sound list holds at least one entry.
            // Any exception, including one from a null wrapper, gives false. Dispatcher.Invoke
            // waits until the status text has been set, and on the UI thread it runs inline.
            bool booLresult = false;
            try
            {
                bool result = _intelAcaWrapper.DetectorGetCaps();
                this.Dispatcher.Invoke(new Action(() => { dbValue.Text = ".DetectorGetCaps: " + result; }));
                if (result)
                {
                    UInt32 SoundsCount = _intelAcaWrapper._acaSoundList.SoundsCount;
                    this.Dispatcher.Invoke(new Action(() => { dbValue.Text = ".SoundsCount: " + SoundsCount; }));

                    if (SoundsCount > 0)
                    {
                        booLresult = true;
                    }
                }
            }
            catch (Exception)
            {
            }

            return booLresult;
        }


        /// 驗證用戶更改場景的WMI偵測方法
        private void WatcherWolf_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // A polling loop rather than a one-shot handler. While the control is visible, it
            // re-reads the current scenario's PB every 1.5 s and posts it to the screen slider,
            // except while the user is editing. An Index outside 0..5 keeps the old PB. An
            // interrupt ends only the current sleep; the loop stops once isVisual is false.
            while (isVisual)
            {
                ////判斷是否為監聽到用戶改變值
                if (!userChangeKB)
                {
                    switch (Scenario_Info.Index)
                    {
                        case 0:
                            Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "PB"); break;
                        case 1:
                            Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "PB"); break;
                        case 2:
                            Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "PB"); break;
                        case 3:
                            Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "PB"); break;
                        case 4:
                            Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "PB"); break;
                        case 5:
                            Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "PB"); break;
                        default:
                            break;
                    }
                    this.Dispatcher.BeginInvoke(
                   new Action(() =>
                   {
                       uxSlider.Value = Scenario_Info.PB;
                   })
                    );
                }


                // 進入沉睡
                try
                {
                    Thread.Sleep(1500);
                }
                catch (ThreadInterruptedException)
                {
                }
                catch (ThreadAbortException)
                {
                }
                finally
                {
                    Console.WriteLine("Thread '{0}' executing finally block.",
                        Thread.CurrentThread.Name);
                }
            }
        }
        /// 更改介面內背光亮度時分IIS TRIGGER和人為觸發
        private void UxSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Ignored during a scenario switch. Otherwise a slider value that differs from the
            // registry PB for the current Index counts as a user edit: it pauses polling and
            // restarts the 1.5 s save timer. For example, with registry 40, moving to 45 restarts
            // the timer, while moving back to 40 leaves any pending timer running.
            if (isScenarioChange)
                return;
            //比較是否是相同值
            if (getPB_Value() != (int)this.uxSlider.Value)
            {
                //輪循判斷是否為用戶操作值 true:assent false:object
                userChangeKB = true;
                //KB_Timer計數中暫停
                this.KB_Timer.Stop();
                //KB_Timer重新計數1.5秒
                this.KB_Timer.Start();
            }
        }
        private void UC_User_P_Scenario_Unloaded(object sender, RoutedEventArgs e)
        {
            // Interrupt only wakes a sleeping loop; clearing isVisual below is what makes the
            // polling loops exit.
            if (Thread_Timer != null)
            {
                Thread_Timer.Interrupt();
                Thread_Timer = null;
            }
            // Dropping the pending save and clearing userChangeKB means a slider edit made less
            // than 1.5 s before unloading is not sent. Clearing IsLoad marks Scenario_Info as not
            // shown; the Loaded handler sets it back.
            this.KB_Timer.Stop();
            userChangeKB = false;
            isVisual = false;
            Scenario_Info.IsLoad = false;
        }

        /// 第一次執行時抓取baseServer的存檔
        public void checkLoad()
        {
            // Startup step that runs once per app: it clears DataCenter.isFistLoad, asks the main
            // UI to show and the base module to load, and starts InitLoading at most once.
            if (DataCenter.isFistLoad)
            {
                DataCenter.isFistLoad = false;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                DataCenter.Transfer_ToUI("Base Module", DataCenter.CMD_Base_Load);
                if (Thread_FirstLoad == null)
                {
                    Thread_FirstLoad = new Thread(InitLoading);
                    Thread_FirstLoad.Start();
                }
            }
        }
        public void InitLoading()
        {
            // Only waits one second on its own thread.
            SpinWait.SpinUntil(() => false, 1000);
        }

        public void Loaded_UI()
        {
            // Runs the Loaded handler by hand only while the app-wide first-load flag is still
            // set.
            if (DataCenter.isFistLoad)
                UC_User_P_Scenario_Loaded(null, null);
        }

        /// UI第一次Load事件調用BASE_SERVER位置
        public void UC_User_P_Scenario_Loaded(object sender, RoutedEventArgs e)
        {
            //判斷是否為第一次執行
            if (DataCenter.isFistLoad)
            {
                // The first load anywhere in the app requests base data and clears the shared
                // flag, so checkLoad and Loaded_UI do nothing afterwards.
                DataCenter.isFistLoad = false;
                //請求BASE_SERVER
                DataCenter.Transfer_ToUI("Base Module", DataCenter.CMD_Base_Load);
            }
            // The steps from here run on every load: show the grid, restart polling conditions,
            // mark Scenario_Info as shown, then reapply language and theme.
            Grid_Main.Visibility = Visibility.Visible;
            isVisual = true;
            Scenario_Info.IsLoad = true;


            if (!isFirstLoad)//判斷是否為第一次
            {
                isFirstLoad = true;

                // IsSupOC 1 turns on GPU overclock, 2 CPU and 3 both, and any of them shows the OC
                // section. -1 and other values leave everything hidden.
                int op = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "IsSupOC");

                if (op != -1)
                {
                    switch (op)
                    {
                        case 1:
                            IsGPU_SupportOC = Visibility.Visible;
                            IsSupportOC = Visibility.Visible;
                            break;
                        case 2:
                            isCPU_SupportOC = Visibility.Visible;
                            IsSupportOC = Visibility.Visible;
                            break;
                        case 3:
                            IsGPU_SupportOC = Visibility.Visible;
                            isCPU_SupportOC = Visibility.Visible;
                            IsSupportOC = Visibility.Visible;
                            break;
                        default:
                            break;
                    }
                }
                // The watcher is created only if WhisperModeEnable exists at the first load. "0"
                // hides the option and any other value shows it.
                if (Registry.GetValue(str_OnePELRAVEL_GeneralSetting_registry, "WhisperModeEnable", null) != null)
                {
                    if (Registry.GetValue(str_OnePELRAVEL_GeneralSetting_registry, "WhisperModeEnable", "0").ToString() == "0")
                    {
                        uxWhisperModeSP1.Visibility = Visibility.Hidden;
                    }
                    else { uxWhisperModeSP1.Visibility = Visibility.Visible; }

                    ManagementEventWatcher wmiEventWatcherWhisperMode = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'AND KeyPath = 'SOFTWARE\\\\Wow6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\Base Module\\\\GeneralSetting' AND ValueName='WhisperModeEnable'"));
                    wmiEventWatcherWhisperMode.EventArrived += new EventArrivedEventHandler(WatcherWhisperMode_EventArrived);
                    wmiEventWatcherWhisperMode.Start();
                }
            }

            // Reapplies the localized strings when the display language has changed since the last
            // check, then passes the language to any sub-panels that exist.
            if (DataCenter.PlatformInfo.DisplayLCID !=
                DataCenter.OS_LCID_Current)
            {
                DataCenter.OS_LCID_Current =
                    DataCenter.PlatformInfo.DisplayLCID;
                C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            }

            if (setting != null)
            {
                setting.changeLanguage();
            }

            if (IntelligentDetal != null)
            {
                IntelligentDetal.changeLanguage();
            }

            // Same theme swap as in the constructor, now run on every load, so a theme change made
            // while the control was unloaded is applied when it returns.
            if (uc_isDark)
            {
                if (!DataCenter.IsDark)
                {
                    uc_isDark = false;
                    C_Localization.ChangeUI_Color(uc_isDark, this);
                    if (setting != null)
                    {
                        setting.ChengeUI_Color(false);
                    }

                    if (IntelligentDetal != null)
                    {
                        IntelligentDetal.ChengeUI_Color(false);
                    }

                    if (!isFirstLoad)
                    {
                        while (Balance_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        while (Battery_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        while (Performance_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        while (Silent_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        SpinWait.SpinUntil(() => false, 1000);
                    }
                    Balance_bmList.RemoveAt(55);
                    Balance_bmList.RemoveAt(54);
                    Balance_bmList.RemoveAt(53);
                    Balance_bmList.RemoveAt(52);
                    Balance_bmList.RemoveAt(51);

                    Battery_bmList.RemoveAt(55);
                    Battery_bmList.RemoveAt(54);
                    Battery_bmList.RemoveAt(53);
                    Battery_bmList.RemoveAt(52);
                    Battery_bmList.RemoveAt(51);

                    Performance_bmList.RemoveAt(55);
                    Performance_bmList.RemoveAt(54);
                    Performance_bmList.RemoveAt(53);
                    Performance_bmList.RemoveAt(52);
                    Performance_bmList.RemoveAt(51);

                    Silent_bmList.RemoveAt(55);
                    Silent_bmList.RemoveAt(54);
                    Silent_bmList.RemoveAt(53);
                    Silent_bmList.RemoveAt(52);
                    Silent_bmList.RemoveAt(51);

                    Smart_bmList.RemoveAt(43);
                    Smart_bmList.RemoveAt(42);
                    Smart_bmList.RemoveAt(41);

                    Aca_bmList.RemoveAt(43);
                    Aca_bmList.RemoveAt(42);
                    Aca_bmList.RemoveAt(41);
                    Aca_bmList.RemoveAt(40);
                    Aca_bmList.RemoveAt(39);
                    Aca_bmList.RemoveAt(38);
                    Aca_bmList.RemoveAt(37);
                    Aca_bmList.RemoveAt(36);

                    for (int i = 47; i < 55; i++)
                    {
                        if (i > 51)
                        {
                            BitmapImage img = new BitmapImage(new Uri(@"Image/PELRAVELCenter/smart/Smart_" + i + ".png", UriKind.RelativeOrAbsolute));
                            Smart_bmList.Add(img);
                        }

                        BitmapImage imgAca;
                        imgAca = new BitmapImage(new Uri(@"Image/PELRAVELCenter/ACA/Ambient47.png", UriKind.RelativeOrAbsolute));
                        Aca_bmList.Add(imgAca);
                    }
                    for (int i = 154; i < 159; i++)
                    {

                        BitmapImage img = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Bananced/balanced_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Balance_bmList.Add(img);
                        BitmapImage img1 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Battery/battery_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(img1);
                        BitmapImage img2 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Performance/performance_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Performance_bmList.Add(img2);
                        BitmapImage img3 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Silent/silent_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Silent_bmList.Add(img3);
                        BitmapImage img4 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/User/user_" + i + ".png", UriKind.RelativeOrAbsolute));
                    }

                    try
                    {
                        UxIsPer.Source = new BitmapImage(new Uri(@"Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_light.png", UriKind.RelativeOrAbsolute));
                    }
                    catch { }

                    try
                    {
                        UxisBattery.Source = new BitmapImage(new Uri(@"Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_light.png", UriKind.RelativeOrAbsolute));
                    }
                    catch { }

                    try
                    {
                        UxBalancedImage.Source = Balance_bmList[55];
                    }
                    catch { }

                    try
                    {
                        UxBatteryImage.Source = Battery_bmList[55];
                    }
                    catch { }

                    try
                    {
                        UxExtremeImage.Source = Performance_bmList[55];
                    }
                    catch { }

                    try
                    {
                        UxSilentImage.Source = Silent_bmList[55];
                    }
                    catch { }

                    try
                    {
                        UxAcaImage.Source = Aca_bmList[43];
                    }
                    catch { }

                    try
                    {
                        UxSmartImage.Source = Smart_bmList[43];
                    }
                    catch { }
                }
            }
            else
            {
                if (DataCenter.IsDark)
                {
                    uc_isDark = true;
                    C_Localization.ChangeUI_Color(uc_isDark, this);
                    if (setting != null)
                    {
                        setting.ChengeUI_Color(true);
                    }

                    if (IntelligentDetal != null)
                    {
                        IntelligentDetal.ChengeUI_Color(true);
                    }

                    Balance_bmList.RemoveAt(55);
                    Balance_bmList.RemoveAt(54);
                    Balance_bmList.RemoveAt(53);
                    Balance_bmList.RemoveAt(52);
                    Balance_bmList.RemoveAt(51);

                    Battery_bmList.RemoveAt(55);
                    Battery_bmList.RemoveAt(54);
                    Battery_bmList.RemoveAt(53);
                    Battery_bmList.RemoveAt(52);
                    Battery_bmList.RemoveAt(51);

                    Performance_bmList.RemoveAt(55);
                    Performance_bmList.RemoveAt(54);
                    Performance_bmList.RemoveAt(53);
                    Performance_bmList.RemoveAt(52);
                    Performance_bmList.RemoveAt(51);

                    Silent_bmList.RemoveAt(55);
                    Silent_bmList.RemoveAt(54);
                    Silent_bmList.RemoveAt(53);
                    Silent_bmList.RemoveAt(52);
                    Silent_bmList.RemoveAt(51);

                    Smart_bmList.RemoveAt(43);
                    Smart_bmList.RemoveAt(42);
                    Smart_bmList.RemoveAt(41);

                    Aca_bmList.RemoveAt(43);
                    Aca_bmList.RemoveAt(42);
                    Aca_bmList.RemoveAt(41);
                    Aca_bmList.RemoveAt(40);
                    Aca_bmList.RemoveAt(39);
                    Aca_bmList.RemoveAt(38);
                    Aca_bmList.RemoveAt(37);
                    Aca_bmList.RemoveAt(36);

                    for (int i = 47; i < 55; i++)
                    {
                        if (i > 51)
                        {
                            BitmapImage img = new BitmapImage(new Uri(@"Image/PELRAVELCenter/smart/Smart_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                            Smart_bmList.Add(img);
                        }

                        BitmapImage imgAca;
                        imgAca = new BitmapImage(new Uri(@"Image/PELRAVELCenter/ACA/Ambient47_dark.png", UriKind.RelativeOrAbsolute));

                        Aca_bmList.Add(imgAca);
                    }
                    for (int i = 154; i < 159; i++)
                    {
                        BitmapImage img = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Bananced/balanced_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Balance_bmList.Add(img);
                        BitmapImage img1 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Battery/battery_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(img1);
                        BitmapImage img2 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Performance/performance_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Performance_bmList.Add(img2);
                        BitmapImage img3 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Silent/silent_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Silent_bmList.Add(img3);
                    }

                    try
                    {
                        UxIsPer.Source = new BitmapImage(new Uri(@"Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_dark.png", UriKind.RelativeOrAbsolute));
                    }
                    catch { }

                    try
                    {
                        UxisBattery.Source = new BitmapImage(new Uri(@"Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_dark.png", UriKind.RelativeOrAbsolute));
                    }
                    catch { }

                    try
                    {
                        UxBalancedImage.Source = Balance_bmList[55];
                    }
                    catch { }

                    try
                    {
                        UxBatteryImage.Source = Battery_bmList[55];
                    }
                    catch { }

                    try
                    {
                        UxExtremeImage.Source = Performance_bmList[55];
                    }
                    catch { }

                    try
                    {
                        UxSilentImage.Source = Silent_bmList[55];
                    }
                    catch { }

                    try
                    {
                        UxAcaImage.Source = Aca_bmList[43];
                    }
                    catch { }

                    try
                    {
                        UxSmartImage.Source = Smart_bmList[43];
                    }
                    catch { }
                }

            }
        }

        private void WatcherWhisperMode_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Reads WhisperModeEnable on the WMI thread and posts only the show or hide to the UI
            // thread. A missing value reads as "0" and hides the option.
            string WhisperModeEnable = Registry.GetValue(str_OnePELRAVEL_GeneralSetting_registry, "WhisperModeEnable", "0").ToString();

            this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    if (WhisperModeEnable == "0")
                    {
                        uxWhisperModeSP1.Visibility = Visibility.Hidden;
                    }
                    else { uxWhisperModeSP1.Visibility = Visibility.Visible; }
                })
                );
        }

        /// 監聽KB背光亮度代表方法
        private void uxSliderKeyboard_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Keyboard version of UxSlider_ValueChanged, comparing with the registry KB for the
            // current Index. Both sliders share KB_Timer and userChangeKB, and one tick saves both
            // values.
            if (isScenarioChange)
                return;
            if (getKB_Value() != (int)this.uxSliderKeyboard.Value)
            {
                userChangeKB = true;
                this.KB_Timer.Stop();
                this.KB_Timer.Start();
            }
        }


        /// <summary>
        /// Performance, KB, PB and Fan are bound values loaded from Scenario_Info in UI_Ini.
        /// Setting them only raises change notifications and writes nothing back.
        /// </summary>
        int _performance;
        public int Performance
        {
            get { return _performance; }
            set
            {
                _performance = value;
                this.OnPropertyChanged("Performance");
            }
        }
        int _KB;
        public int KB
        {
            get { return _KB; }
            set
            {
                _KB = value;
                this.OnPropertyChanged("KB");
            }
        }

        int _PB;
        public int PB
        {
            get { return _PB; }
            set
            {
                _PB = value;
                this.OnPropertyChanged("PB");
            }
        }

        int _fan;
        public int Fan
        {
            get { return _fan; }
            set
            {
                _fan = value;
                this.OnPropertyChanged("Fan");
            }
        }

        private void UxFan_SelectionChanged1(object sender, SelectionChangedEventArgs e)
        {
            // On a real selection it increments the "4a" usage counter and writes the fan index
            // under the 1_Scenario key. SelectedIndex -1 skips both, but Scenario_Info is sent in
            // every case.
            NativeNamedPipeClient.ConnectNamedPipeServer(new IntPtr());
            if (uxFan.SelectedIndex != -1)
            {
                setRecord("4a");
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE,
                    @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\1_Scenario", "Fan", uxFan.SelectedIndex.ToString());
            }
            SaveScenario_InfoFile();

        }

        private static void setRecord(string key)
        {
            // Usage counter in the Record key: a stored -1 becomes 1, and any other value goes up
            // by one. For example, 4 becomes 5.
            NativeNamedPipeClient.ConnectNamedPipeServer(new IntPtr());
            string DB_PATH = @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\Record";
            int result = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\Record", key);

            if (result.ToString() == "-1")
            {
                result = 1;
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, DB_PATH, key, result.ToString());
                return;
            }
            int recordValue = System.Convert.ToInt32(result) + 1;
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, DB_PATH, key, recordValue.ToString());
        }

        private int GetCurrentStatus(string name)
        {
            // Sends "Get;name" and expects "Get;name;value". It returns value only when the reply
            // matches and value parses as a positive integer; an empty, mismatched or non-positive
            // reply gives 0, so a 0 cannot be told apart from a failure. For example,
            // "Get;VGA_Type;2" gives 2 and "Get;VGA_Type;-1" gives 0.
            byte[] TmpArray0 = Encoding.UTF8.GetBytes(string.Join(";", new string[] { "Get", name }));
            Byte[] res = null;

            res = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(TmpArray0));

            if (res.Length != 0)
            {
                string[] result = Encoding.UTF8.GetString(res).Split(new char[] { ';' });
                int temp;
                if (result != null && result.Length > 2 && result[0].Equals("Get") && result[1].Equals(name) && int.TryParse(result[2], out temp) && temp > 0)
                    return temp;
            }

            return 0;
        }

        /// 亮度跳動值比較方法
        private void Brightness()
        {
            // Polling loop like WatcherWolf_EventArrived, but it refreshes both KB and PB every
            // 1.5 s. Only the keyboard slider is updated, and if the user is still not editing
            // after the update is posted, it sends CMD_GetKB with no payload.
            while (isVisual)
            {
                //是否為用戶操作
                if (!userChangeKB)
                {
                    switch (Scenario_Info.Index)
                    {
                        case 0:
                            Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "KB");
                            Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "PB");
                            break;
                        case 1:
                            Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "KB");
                            Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "PB");
                            break;
                        case 2:
                            Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "KB");
                            Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "PB");
                            break;
                        case 3:
                            Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "KB");
                            Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "PB");
                            break;
                        case 4:
                            Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "KB");
                            Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "PB");
                            break;
                        case 5:
                            Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "KB");
                            Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "PB");
                            break;
                        default:
                            break;
                    }
                    this.Dispatcher.BeginInvoke(
                   new Action(() =>
                   {
                       uxSliderKeyboard.Value = Scenario_Info.KB;
                   })
                   );

                    if (!userChangeKB)
                    {
                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, UC_User_P_ScenarioIntelligent.CMD_GetKB);
                    }
                }
                //進入沉睡
                try
                {
                    Thread.Sleep(1500);
                }
                catch (ThreadInterruptedException)
                {
                }
                catch (ThreadAbortException)
                {
                }
                finally
                {
                    Console.WriteLine("Thread '{0}' executing finally block.",
                        Thread.CurrentThread.Name);
                }
            }
        }

        /// 獲取PB值
        private int getPB_Value()
        {
            // Reads PB from the N_Scenario key that matches Index 0..5. Any other Index returns 0,
            // so the slider handler treats every nonzero slider value as a user edit.
            switch (Scenario_Info.Index)
            {
                case 0:
                    return CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "PB");
                case 1:
                    return CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "PB");
                case 2:
                    return CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "PB");
                case 3:
                    return CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "PB");
                case 4:
                    return CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "PB");
                case 5:
                    return CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "PB");
                default:
                    return 0;
            }
        }
        /// 獲取KB值
        private int getKB_Value()
        {
            // KB counterpart of getPB_Value, with the same 0 for an Index outside 0..5.
            switch (Scenario_Info.Index)
            {
                case 0:
                    return CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "KB");
                case 1:
                    return CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "KB");
                case 2:
                    return CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "KB");
                case 3:
                    return CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "KB");
                case 4:
                    return CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "KB");
                case 5:
                    return CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "KB");
                default:
                    return 0;
            }
        }

        public void CloseACA()
        {
            // Stops detection and unregisters only when a wrapper has been obtained. ACA_Control
            // is left to the caller.
            if (_intelAcaWrapper != null)
            {
                _intelAcaWrapper.StopSoundDetect();
                _intelAcaWrapper.UnregisterNotificationHandle();
            }
        }

        private void getDetail()
        {
            // Loads KB and PB for the current Index from its N_Scenario key into Scenario_Info. An
            // Index outside 0..5 leaves both unchanged.
            switch (Scenario_Info.Index)
            {
                case 0:
                    Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "KB");
                    Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "PB");
                    break;
                case 1:
                    Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "KB");
                    Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "PB");
                    break;
                case 2:
                    Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "KB");
                    Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "PB");
                    break;
                case 3:
                    Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "KB");
                    Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "PB");
                    break;
                case 4:
                    Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "KB");
                    Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "PB");
                    break;
                case 5:
                    Scenario_Info.KB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "KB");
                    Scenario_Info.PB = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "PB");
                    break;
            }
        }

        /// 顯示OPTION措施settingUC
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The first click creates the panel with the current OC visibility and Index, applies
            // the light theme if needed and adds it to the grid. Later clicks pass the current
            // Index, refresh its OC state and show it again.
            if (setting == null)
            {
                setting = new OC_OptionIntelligent_Window(IsCPU_SupportOC, IsGPU_SupportOC, Scenario_Info.Index);
                if (!DataCenter.IsDark)
                {
                    setting.ChengeUI_Color(false);
                }
                //加入MAINGRID
                this.uxSmartAuto_Grid.Children.Add(setting);
            }
            else
            {
                setting.ScenarioMode = Scenario_Info.Index;
                setting.checkOC_Satatus();
                setting.Visibility = Visibility.Visible;
            }
        }

        public void WMI_CoolerBoost()
        {
            // Acts only in manual mode: Intelligent 1 or 2 returns at once, while -1 and any other
            // value continue. When the scenario is 1 and the option panel exists, it waits 600 ms
            // inside the dispatcher callback and refreshes the panel's fan state.
            switch (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
            {
                case 1:
                    return;
                case 2:
                    return;
                case -1:
                default:
                    this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    if (Scenario_Info.Index == 1)
                    {
                        if (setting != null)
                        {
                            SpinWait.SpinUntil(() => false, 600);
                            setting.checkFan();
                        }
                    }
                })
                );
                    break;
            }
        }

        // 啟動方法
        public void Performance_Mode_Copy_Click(object sender, RoutedEventArgs e)
        {
            // Manual high-performance mode. It shows the manual image, writes Intelligent = 0,
            // selects Index 1 (which schedules the save), records the fallback mode, cancels every
            // other tile animation and clears the indicators. A null sender, as from
            // ACA_Error_BackMode, skips the animation. A click while this tile is still animating
            // cancels it, which leaves the tile on its last frame.
            this.uxIntelligentGrid.Visibility = Visibility.Hidden;
            this.UxManualImg.Visibility = Visibility.Visible;
            NativeNamedPipeClient.ConnectNamedPipeServer(new System.IntPtr());
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "0");
            Detected = false;

            ScenarioIndex(1);
            OldScenarioMode = UserScenarioModeEnum.HightPerformance;
            Battery_bw.CancelAsync();
            Balanced_bw.CancelAsync();
            Silent_bw.CancelAsync();
            aca_bw.CancelAsync();
            smart_bw.CancelAsync();

            IsPerformance = false;
            IsBattery = false;

            if (Performance_bw.IsBusy)
            {
                Performance_bw.CancelAsync();
            }
            else
            {
                if (sender != null)
                {
                    Performance_bw.RunWorkerAsync();
                }
            }
        }

        public void Balanced_Mode_Copy_Click(object sender, RoutedEventArgs e)
        {
            // Same sequence for balanced, Index 2.
            this.uxIntelligentGrid.Visibility = Visibility.Hidden;
            this.UxManualImg.Visibility = Visibility.Visible;
            NativeNamedPipeClient.ConnectNamedPipeServer(new System.IntPtr());
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "0");

            Detected = false;

            ScenarioIndex(2);
            OldScenarioMode = UserScenarioModeEnum.Balanced;
            Battery_bw.CancelAsync();
            Performance_bw.CancelAsync();
            Silent_bw.CancelAsync();
            aca_bw.CancelAsync();
            smart_bw.CancelAsync();

            IsPerformance = false;
            IsBattery = false;

            if (Balanced_bw.IsBusy)
            {
                Balanced_bw.CancelAsync();
            }
            else
            {
                if (sender != null)
                {
                    Balanced_bw.RunWorkerAsync();
                }
            }
        }

        public void Silent_Mode_Copy_Click(object sender, RoutedEventArgs e)
        {
            // Same sequence for silent, Index 3. OldScenarioMode is set before ScenarioIndex here,
            // which makes no difference because ScenarioIndex does not read it.
            Detected = false;

            this.uxIntelligentGrid.Visibility = Visibility.Hidden;
            this.UxManualImg.Visibility = Visibility.Visible;
            NativeNamedPipeClient.ConnectNamedPipeServer(new System.IntPtr());
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "0");

            OldScenarioMode = UserScenarioModeEnum.Silent;
            ScenarioIndex(3);
            Battery_bw.CancelAsync();
            Performance_bw.CancelAsync();
            Balanced_bw.CancelAsync();
            aca_bw.CancelAsync();
            smart_bw.CancelAsync();

            IsPerformance = false;
            IsBattery = false;

            if (Silent_bw.IsBusy)
            {
                Silent_bw.CancelAsync();
            }
            else
            {
                if (sender != null)
                {
                    Silent_bw.RunWorkerAsync();
                }
            }
        }

        public void Battery_Mode_Click(object sender, RoutedEventArgs e)
        {
            // Same sequence for super battery, Index 4.
            Detected = false;

            this.uxIntelligentGrid.Visibility = Visibility.Hidden;
            this.UxManualImg.Visibility = Visibility.Visible;
            NativeNamedPipeClient.ConnectNamedPipeServer(new System.IntPtr());
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "0");

            ScenarioIndex(4);
            OldScenarioMode = UserScenarioModeEnum.SuperBattery;
            Silent_bw.CancelAsync();
            Performance_bw.CancelAsync();
            Balanced_bw.CancelAsync();
            aca_bw.CancelAsync();
            smart_bw.CancelAsync();

            IsPerformance = false;
            IsBattery = false;

            if (Battery_bw.IsBusy)
            {
                Battery_bw.CancelAsync();
            }
            else
            {
                if (sender != null)
                {
                    Battery_bw.RunWorkerAsync();
                }
            }
        }

        /// 保存重啟後設置
        private void SaveScenario_IndexMode()
        {
            // Serializes Scenario_Info to ASCII JSON and sends it after the two-byte mode prefix.
            // Array.Resize swaps the static field for a new array of 2 plus the JSON length that
            // keeps the prefix, and the JSON is copied in from offset 2. For example, a 60-byte
            // JSON gives a 62-byte command. It runs on the thread started by ShiftTimer_Tick.
            byte[] TempArray = System.Text.ASCIIEncoding.ASCII.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<Scenario_Index>(Scenario_Info));

            Array.Resize<Byte>(ref CMD_SetScenarioMode, 2 + TempArray.Length);
            Array.Copy(TempArray, 0, CMD_SetScenarioMode, 2, TempArray.Length);

            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_SetScenarioMode);
        }
        /// 保存改變檔案
        private void SaveScenario_InfoFile()
        {
            // Same framing with the scenario-data prefix. KB_Timer_Tick and the fan handler call
            // it on the UI thread.
            byte[] TempArray = System.Text.ASCIIEncoding.ASCII.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<Scenario_Index>(Scenario_Info));

            Array.Resize<Byte>(ref CMD_SetScenarioData, 2 + TempArray.Length);
            Array.Copy(TempArray, 0, CMD_SetScenarioData, 2, TempArray.Length);

            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_SetScenarioData);
        }
        /// OSD保存進REG
        public void SaveOSD_Mode()
        {
            // Same framing with the OSD prefix; public, and not called elsewhere in this class.
            byte[] TempArray = System.Text.ASCIIEncoding.ASCII.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<Scenario_Index>(Scenario_Info));

            Array.Resize<Byte>(ref CMD_SetOSD_Reg, 2 + TempArray.Length);
            Array.Copy(TempArray, 0, CMD_SetOSD_Reg, 2, TempArray.Length);

            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, CMD_SetOSD_Reg);
        }


        /// 背光拖動右邊，並跳動一格
        private void UxRightBtn_Click(object sender, RoutedEventArgs e)
        {
            // A one-step change raises ValueChanged, so it goes through the same registry
            // comparison and 1.5 s debounce as dragging.
            if (this.uxSlider.Value >= this.uxSlider.MaxWidth)
                return;
            this.uxSlider.Value++;
        }
        /// 背光拖動左邊，並跳動一格
        private void UxLeftBtn_Click(object sender, RoutedEventArgs e)
        {
            // Steps the screen slider down by one, through the same ValueChanged path.
            if (this.uxSlider.Value >= this.uxSlider.MaxWidth)
                return;
            this.uxSlider.Value--;
        }
        /// KB背光拖動右邊，並跳動一格
        private void UxRightBtnKB_Click(object sender, RoutedEventArgs e)
        {
            // Steps the keyboard slider up by one, which goes through
            // uxSliderKeyboard_ValueChanged and the shared timer.
            if (this.uxSliderKeyboard.Value >= this.uxSliderKeyboard.MaxWidth)
                return;
            this.uxSliderKeyboard.Value++;
        }
        /// KB背光拖動左邊，並跳動一格
        private void UxLeftBtnKB_Click(object sender, RoutedEventArgs e)
        {
            // Steps the keyboard slider down by one through the same handler.
            if (this.uxSliderKeyboard.Value >= this.uxSliderKeyboard.MaxWidth)
                return;
            this.uxSliderKeyboard.Value--;
        }

        private bool GetSupportedFlag(string name)
        {
            // Sends "IsSupport;name" and starts from true. Only a reply whose first three fields
            // are "IsSupport", name and "NotSupported" gives false. For example, an empty reply
            // and "IsSupport;GraphicsSwithc;Supported" both give true.
            byte[] TmpArray0 = Encoding.UTF8.GetBytes(string.Join(";", new string[] { "IsSupport", name }));
            bool result = true;
            Byte[] res = null;
            res = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(TmpArray0));
            if (res.Length != 0)
            {
                string[] buff = Encoding.UTF8.GetString(res).Split(new char[] { ';' });
                if (buff != null && buff.Length > 2 && buff[0].Equals("IsSupport") && buff[1].Equals(name) && buff[2].Equals("NotSupported"))
                    result = false;
            }
            return result;
        }


        /// Reset按鈕事件
        private void ReSetBtn_Click(object sender, RoutedEventArgs e)
        {
            // Puts the per-scenario defaults on the sliders, then copies them into Scenario_Info
            // without sending it. For Index 0..3, screen brightness is 69 with HDR and 40 without,
            // taken from DataCenter.General_Setting_P when it exists and from the local flag
            // otherwise. Keyboard is 0 for Index 0, 4 and 5, and 3 for 1..3. Index 1 also resets
            // the fan and 3 sets Performance 2.
            switch (Scenario_Info.Index)
            {
                case 0:
                    if (DataCenter.General_Setting_P != null)
                    {
                        if (DataCenter.General_Setting_P.IsSupported_HDR)
                        {
                            uxSlider.Value = 69;
                        }
                        else
                        {
                            uxSlider.Value = 40;
                        }
                    }
                    else
                   if (IsSupported_HDR)
                    {
                        uxSlider.Value = 69;
                    }
                    else
                    {
                        uxSlider.Value = 40;
                    }
                    uxSliderKeyboard.Value = 0;
                    break;
                case 1:
                    if (DataCenter.General_Setting_P != null)
                    {
                        if (DataCenter.General_Setting_P.IsSupported_HDR)
                        {
                            uxSlider.Value = 69;
                        }
                        else
                        {
                            uxSlider.Value = 40;
                        }
                    }
                    else
                   if (IsSupported_HDR)
                    {
                        uxSlider.Value = 69;
                    }
                    else
                    {
                        uxSlider.Value = 40;
                    }
                    uxSliderKeyboard.Value = 3;
                    uxFan.SelectedIndex = 0;
                    break;
                case 2:
                    if (DataCenter.General_Setting_P != null)
                    {
                        if (DataCenter.General_Setting_P.IsSupported_HDR)
                        {
                            uxSlider.Value = 69;
                        }
                        else
                        {
                            uxSlider.Value = 40;
                        }
                    }
                    else
                   if (IsSupported_HDR)
                    {
                        uxSlider.Value = 69;
                    }
                    else
                    {
                        uxSlider.Value = 40;
                    }
                    uxSliderKeyboard.Value = 3;
                    break;
                case 3:
                    if (DataCenter.General_Setting_P != null)
                    {
                        if (DataCenter.General_Setting_P.IsSupported_HDR)
                        {
                            uxSlider.Value = 69;
                        }
                        else
                        {
                            uxSlider.Value = 40;
                        }
                    }
                    else
                   if (IsSupported_HDR)
                    {
                        uxSlider.Value = 69;
                    }
                    else
                    {
                        uxSlider.Value = 40;
                    }
                    Scenario_Info.Performance = 2;
                    uxSliderKeyboard.Value = 3;
                    this.Performance = Scenario_Info.Performance;
                    break;
                case 4:
                    uxSliderKeyboard.Value = 0;
                    uxSlider.Value = 10;
                    break;
                case 5:
                    uxSliderKeyboard.Value = 0;
                    uxSlider.Value = 40;
                    break;
            }
            // The slider changes above also pass through the ValueChanged handlers, which start
            // the save timer only where the new value differs from the registry.
            Scenario_Info.KB = (int)this.uxSliderKeyboard.Value;
            Scenario_Info.PB = (int)this.uxSlider.Value;
        }
        /// Fan1_按鈕
        private void UxFan1_Click(object sender, RoutedEventArgs e)
        {
            // Opens the advanced fan window as a modal dialog owned by the currently active
            // window, which also supplies the Left and Top for its position. Size and position go
            // through C_ScreenView, and ShowDialog blocks until the window closes.
            UC_P_AdvanceFan_Window advanceWindow = new UC_P_AdvanceFan_Window();
            advanceWindow.Owner = System.Windows.Application.Current.Windows.OfType<System.Windows.Window>().SingleOrDefault(x => x.IsActive);
            C_ScreenView.TransferWindowSize(advanceWindow, 3264, 1836);
            C_ScreenView.TransferWindowPostion(advanceWindow, System.Windows.Application.Current.Windows.OfType<System.Windows.Window>().SingleOrDefault(x => x.IsActive).Left, System.Windows.Application.Current.Windows.OfType<System.Windows.Window>().SingleOrDefault(x => x.IsActive).Top);
            advanceWindow.ShowDialog();
        }
        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        private void TextBlock_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Sizes each text block once, the first time its visibility changes, with Tag as the
            // done marker. Font 36 and margin 50 are scaled by the main window height divided by
            // 1836. For example, a window 918 pixels high gives font 18 and margin 25.
            TextBlock tb = sender as TextBlock;
            if (tb.Tag == null)
            {
                tb.Tag = false;
                tb.FontSize = System.Windows.Application.Current.MainWindow.ActualHeight / 1836 * 36;
                double d = 50 * System.Windows.Application.Current.MainWindow.ActualHeight / 1836;
                tb.Margin = new Thickness(d, d, d, d);
            }
        }

        private void UxACAbtn_Click(object sender, RoutedEventArgs e)
        {
            // Toggles sound detection. Turning it on needs detectorGetCaps; thresholds of 30 and
            // 40 dB are written only when Threshold_1 does not exist yet, so stored thresholds are
            // kept. On failure it closes the wrapper and leaves ACA_Control false.
            if (ACA_Control)
            {
                CloseACA();
                ACA_Control = false;
            }
            else
            {
                ACA_Control = true;
                if (detectorGetCaps())
                {
                    if (Registry.GetValue(str_ACA_registry, "Threshold_1", null) == null)
                    {
                        SetThreshold(1, 30);
                        SetThreshold(2, 40);
                    }
                    _intelAcaWrapper.RegisterNotificationHandle();
                    bool isStarted = _intelAcaWrapper.StartSoundDetect();
                    dbValue.Text = ".Status: " + isStarted;
                }
                else
                {
                    CloseACA();
                    ACA_Control = false;
                }
            }
        }

        public void Smart_Auto_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when smart auto is already active (Intelligent equals 1). Otherwise it
            // writes Intelligent = 1, starts on Index 2 through MainScenarioIndex, shows the
            // intelligent grid, cancels the other animations and plays the smart animation when a
            // sender is given.
            if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent") == 1)
            {
                {
                    return;
                }
            }
            Detected = false;
            OldScenarioMode = UserScenarioModeEnum.SmartAuto;
            NativeNamedPipeClient.ConnectNamedPipeServer(new System.IntPtr());
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "1");

            DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index = 2;
            DataCenter.User_P_ScenarioIntelligent.MainScenarioIndex(2);
            this.uxIntelligentGrid.Visibility = Visibility.Visible;
            this.UxManualImg.Visibility = Visibility.Hidden;

            Silent_bw.CancelAsync();
            Performance_bw.CancelAsync();
            Balanced_bw.CancelAsync();
            aca_bw.CancelAsync();
            Battery_bw.CancelAsync();

            IsPerformance = false;
            IsBattery = false;
            if (smart_bw.IsBusy)
            {
                smart_bw.CancelAsync();
            }
            else
            {
                if (sender != null)
                {
                    smart_bw.RunWorkerAsync();
                }
            }
        }

        public void Ambient_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when ACA is already active (Intelligent equals 2). It first refreshes
            // the state from ACA_ST; an error code both shows the popup and stops the switch here.
            // On success it sets Detected, writes Intelligent = 2 and starts on Index 2.
            // OldScenarioMode is left unchanged, so a later failure returns to the previous mode.
            if (CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent") == 2)
            {
                return;
            }

            WatcherWolf_ACA_EventArrived(null, null);

            if (GetAcaError)
            {
                return;
            }
            else
            {
                Detected = true;
                GetAcaError = false;
                GetAcaInfo = false;
            }

            NativeNamedPipeClient.ConnectNamedPipeServer(new System.IntPtr());
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "2");

            DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index = 2;
            DataCenter.User_P_ScenarioIntelligent.MainScenarioIndex(2);
            this.uxIntelligentGrid.Visibility = Visibility.Visible;
            this.UxManualImg.Visibility = Visibility.Hidden;

            Silent_bw.CancelAsync();
            Performance_bw.CancelAsync();
            Balanced_bw.CancelAsync();
            smart_bw.CancelAsync();
            Battery_bw.CancelAsync();

            IsPerformance = false;
            IsBattery = false;

            if (aca_bw.IsBusy)
            {
                aca_bw.CancelAsync();
            }
            else
            {
                // With a null sender no animation runs, so Aca_bw_RunWorkerCompleted, and with it
                // the ACA_ST write in ACA_Run, does not happen either.
                if (sender != null)
                {
                    aca_bw.RunWorkerAsync();
                }
            }
        }

        /// UI IMG設置
        private void Performance_Initialized(object sender, EventArgs e)
        {
            // Initialized handlers from XAML that store each tile image in its field. The
            // animations and theme code later set Source through these fields.
            this.UxExtremeImage = (sender as Image);
        }
        private void Performance_Initialized_1(object sender, EventArgs e)
        {
            this.UxBalancedImage = (sender as Image);
        }
        private void Performance_Initialized_2(object sender, EventArgs e)
        {
            this.UxSilentImage = (sender as Image);
        }
        private void Performance_Initialized_3(object sender, EventArgs e)
        {
            this.UxBatteryImage = (sender as Image);
        }
        private void Performance_Initialized_4(object sender, EventArgs e)
        {
            this.UxSmartImage = (sender as Image);
        }
        private void Performance_Initialized_5(object sender, EventArgs e)
        {
            this.UxAcaImage = (sender as Image);
        }

        /// <summary>
        /// Smart-auto detail panel, created on the first UAutoBtn_Click and reused after that.
        /// </summary>
        ScenarioIntelligentDetal_1 IntelligentDetal;
        private void UAutoBtn_Click(object sender, RoutedEventArgs e)
        {
            // The first click creates the panel, sets its OSD check from IntelligentOSD and its
            // power choice from powerValue (10..50 becomes 0..4), applies the light theme if
            // needed, adds it to the grid and hooks its visibility change. Later clicks show it
            // again.
            if (IntelligentDetal == null)
            {
                IntelligentDetal = new ScenarioIntelligentDetal_1();
                if (1 == CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "IntelligentOSD"))
                {
                    IntelligentDetal.uxShowOSD.IsChecked = true;
                }
                switch (powerValue)
                {
                    case 10:
                        IntelligentDetal.uxPower.SelectedIndex = 0;
                        break;
                        case 20:
                        IntelligentDetal.uxPower.SelectedIndex = 1;
                        break;
                        case 30:
                        IntelligentDetal.uxPower.SelectedIndex = 2;
                        break;
                        case 40:
                        IntelligentDetal.uxPower.SelectedIndex = 3;
                        break;
                        case 50:
                        IntelligentDetal.uxPower.SelectedIndex = 4;
                        break;
                }

                if (!DataCenter.IsDark)
                {
                    IntelligentDetal.ChengeUI_Color(false);
                }

                this.uxSmartAuto_Grid.Children.Add(IntelligentDetal);
                IntelligentDetal.IsVisibleChanged += IntelligentDetal_IsVisibleChanged;
            }
            else
            {
                IntelligentDetal.ShowUI();
                IntelligentDetal.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Power level in steps of ten. It stays 30 when the stored index is outside 0..4.
        /// </summary>
        int powerValue = 30;
        private void IntelligentDetal_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the panel is hidden, writes the selected power index to IntelligentPower and
            // updates powerValue. For example, index 4 stores "4" and sets powerValue to 50; a
            // selection of -1 writes "-1" and leaves powerValue unchanged.
            if (IntelligentDetal.Visibility != Visibility.Visible)
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "IntelligentPower", IntelligentDetal.uxPower.SelectedIndex.ToString());

                switch (IntelligentDetal.uxPower.SelectedIndex)
                {
                    case 0:
                        powerValue = 10;
                        break;
                        case 1:
                        powerValue = 20;
                        break;
                        case 2:
                        powerValue = 30;
                        break;
                        case 3:
                        powerValue = 40;
                        break;
                        case 4:
                        powerValue = 50;
                        break;
                }
            }
        }

        private void IsBattery_Initialized(object sender, EventArgs e)
        {
            // Stores the battery indicator image and switches it to the dark icon in dark mode. In
            // light mode the XAML source stays.
            UxisBattery = (sender as Image);
            if (DataCenter.IsDark)
            {
                UxisBattery.Source = new BitmapImage(new Uri(@"Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_dark.png", UriKind.RelativeOrAbsolute));
            }
           
        }

        private void IsPer_Initialized(object sender, EventArgs e)
        {
            // Same for the performance indicator image.
            UxIsPer = (sender as Image);
            if (DataCenter.IsDark)
            {
                UxIsPer.Source = new BitmapImage(new Uri(@"Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_dark.png", UriKind.RelativeOrAbsolute));
            }

        
        }

        private void UxDiscrete_Click(object sender, RoutedEventArgs e)
        {
            // Ignores a click on the choice that is already active: status 1 on the three-way
            // switch, or VGA_Type true on the two-way one. Otherwise, unless a dialog is already
            // open, it puts a new confirmation dialog into uxPopGrid with requested status 1. The
            // answer is handled in UxPopGrid_IsVisibleChanged once uxPopGrid is hidden.
            if (isSupport_New_GPU_Switch)
            {
                if (currentGPU_Switch_Status == 1)
                {
                    return;
                }
            }
            else
            {
                if (VGA_Type)
                {
                    return;
                }
            }
            if (!bool_Graphics_switch)
            {
                bool_Graphics_switch = true;
                GSW = new WPFOSD.GraphicsSwitchWnd(DataCenter.IsDark);
                uxPopGrid.Children.Clear();
                uxPopGrid.Children.Add(GSW);
                uxPopGrid.Visibility = Visibility.Visible;
                GSW.VGAType = VGA_Type;
                GSW.New_GPU_Switch = isSupport_New_GPU_Switch;
                GSW.CurrentGPU_Switch_Status = 1;
                GSW.ParentGrid = uxPopGrid;
            }
        }

        private void UxMSHyberid_Click(object sender, RoutedEventArgs e)
        {
            // Same for hybrid, status 0. On the two-way switch, hybrid is already active when
            // VGA_Type is false.
            if (isSupport_New_GPU_Switch)
            {
                if (currentGPU_Switch_Status == 0)
                {
                    return;
                }
            }
            else
            {
                if (!VGA_Type)
                {
                    return;
                }
            }
            if (!bool_Graphics_switch)
            {
                bool_Graphics_switch = true;
                GSW = new WPFOSD.GraphicsSwitchWnd(DataCenter.IsDark);
                uxPopGrid.Children.Clear();
                uxPopGrid.Children.Add(GSW);
                uxPopGrid.Visibility = Visibility.Visible;
                GSW.VGAType = VGA_Type;
                GSW.New_GPU_Switch = isSupport_New_GPU_Switch;
                GSW.CurrentGPU_Switch_Status = 0;
                GSW.ParentGrid = uxPopGrid;
            }
        }

        private void UxIntergrated_Click(object sender, RoutedEventArgs e)
        {
            // Integrated (status 2) exists only on the three-way switch, so only
            // currentGPU_Switch_Status is checked.
            if (currentGPU_Switch_Status == 2)
            {
                return;
            }
            if (!bool_Graphics_switch)
            {
                bool_Graphics_switch = true;
                GSW = new WPFOSD.GraphicsSwitchWnd(DataCenter.IsDark);
                uxPopGrid.Children.Clear();
                uxPopGrid.Children.Add(GSW);
                uxPopGrid.Visibility = Visibility.Visible;
                GSW.VGAType = VGA_Type;
                GSW.New_GPU_Switch = isSupport_New_GPU_Switch;
                GSW.CurrentGPU_Switch_Status = 2;
                GSW.ParentGrid = uxPopGrid;
            }
        }

        /// <summary>
        /// True while a switch dialog is open. The three option click handlers set it, and
        /// UxPopGrid_IsVisibleChanged clears it.
        /// </summary>
        public bool bool_Graphics_switch = false;
        GraphicsSwitchWnd GSW;

        /// 麥克風說明方法
        private void info_Click(object sender, RoutedEventArgs e)
        {
            // Shows the microphone help grid, and Button_LostFocus hides it again.
            this.uxMicrGrid.Visibility = Visibility.Visible;
        }

        private void Button_LostFocus(object sender, RoutedEventArgs e)
        {
            this.uxMicrGrid.Visibility = Visibility.Hidden;
        }

        private void UxPopup1_Closed(object sender, EventArgs e)
        {
        }

        private void HeaderSite_Click_1(object sender, RoutedEventArgs e)
        {
            // Opens the info popup with its expander open; a click while it is already open does
            // nothing.
            if (!uxPopup1.IsOpen)
            {
                uxInfo1.IsExpanded = true;
                uxPopup1.IsOpen = true;
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Shows the ACA popup in the current theme with its detected view visible.
            this.uxACAPopGrid.Visibility = Visibility.Visible;
            this.uxACA_Control.ChangeColor(uc_isDark);
            this.uxACA_Control.DetectedGrid.Visibility = Visibility.Visible;
        }

        private void UxACAPopGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the ACA popup closes with the microphone disabled, marks the error and returns
            // to the previous mode. Any other status leaves the mode as it is.
            if (this.uxACAPopGrid.Visibility != Visibility.Visible)
            {
                switch (uxACA_Control.M_ACA_Status)
                {
                    case ACA_Win.ACA_Status.Mic_is_Disabled:
                        Detected = false;
                        GetAcaError = true;
                        GetAcaInfo = false;
                        this.ACA_Error_BackMode();
                        break;

                    default:

                        break;
                }
            }
        }
    }
}
