/*
 * A WPF user control for choosing a scenario by hand (performance, balanced, silent, battery) or
 * through the smart-auto and ACA modes, for editing the stored KB and PB slider values of each
 * scenario, and for switching the GPU mode. Settings go to a service through C_Client.SendData as
 * a two-byte opcode followed by JSON or semicolon-separated text. Registry values are read with
 * C_Registry and written through NativeNamedPipeClient. MainEntry has to run first: UI_Ini loads
 * Scenario_Info from the service, restores the selected mode and the GPU state, and only then
 * hooks Loaded and Unloaded. Scenario and slider changes pass through two WinForms timers that
 * delay each send until changes stop, and level events from the ACA wrapper can change the
 * scenario. Six BackgroundWorkers animate the mode icons from frame lists whose last frames are
 * swapped between dark and light sets when the theme changes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Collections.ObjectModel;
using UC_Dynamic;
using Microsoft.Win32;

using NamedPipeClientLib;
using CS_CommonAPI;
using IntelAcaDll;

using System.Management;
using System.Diagnostics;
using System.Windows.Interop;
using WPFOSD;
using System.Windows.Media.Animation;
using IntelAcaWrapper_UWP;
using System.Windows.Shell;
namespace UC_Dynamic
{
    public partial class UC_User_P_ScenarioIntelligent_2 : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Raises PropertyChanged for bindings. The event starts with an empty delegate attached,
        /// so this call never meets a null handler list, even before any binding subscribes.
        /// </summary>
        protected virtual void OnPropertyChanged(string prop)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        bool isPerformance = false;
        public bool IsPerformance
        {
            get { return isPerformance; }
            set
            {
                isPerformance = value;
                OnPropertyChanged("IsPerformance");
            }
        }
        bool isBattery = false;
        public bool IsBattery
        {
            get { return isBattery; }
            set
            {
                isBattery = value;
                OnPropertyChanged("IsBattery");
            }
        }
        /// <summary>
        /// Public flag that the constructor sets to true when the IntelligentOSD registry value is
        /// 1. It stays false for any other value, including a missing one.
        /// </summary>
        public bool notShowOSD=false;
        /// <summary>
        /// Collapsed until the Loaded handler reads IsSupOC as 1, 2 or 3. The GPU and CPU flags
        /// below start Hidden, and the same switch shows each of them on its own.
        /// </summary>
        private Visibility isSupportOC = Visibility.Collapsed;
        public Visibility IsSupportOC
        {
            get { return isSupportOC; }
            set
            {
                isSupportOC = value;
                OnPropertyChanged("IsSupportOC");
            }
        }
        private Visibility isGPU_SupportOC = Visibility.Hidden;
        public Visibility IsGPU_SupportOC
        {
            get { return isGPU_SupportOC; }
            set
            {
                isGPU_SupportOC = value;
                OnPropertyChanged("IsGPU_SupportOC");
            }
        }
        private Visibility isCPU_SupportOC = Visibility.Hidden;
        public Visibility IsCPU_SupportOC
        {
            get { return isCPU_SupportOC; }
            set
            {
                isCPU_SupportOC = value;
                OnPropertyChanged("IsCPU_SupportOC");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        private byte[] CMD_GetGameData = new byte[] { 0, 1 };
        private byte[] CMD_SetGameData = new byte[] { 0, 2 };
        /// <summary>
        /// Opcode prefix shared by the Set, Get and IsSupport requests. GeneralSettingsCommand
        /// copies it into each request, so unlike the Set arrays below this one is never resized.
        /// </summary>
        private static byte[] CMD_GeneralSettings = new byte[] { 0, 0x13 };

        // SetStatus, GetCurrentStatus and GetSupportedFlag each send the two-byte opcode of
        // CMD_GeneralSettings and their payload, such as "Set;name;value", in a new buffer of their
        // own.
        private static byte[] GeneralSettingsCommand(byte[] payload)
        {
            // Example: a 20-byte payload gives a 22-byte buffer, with bytes 0–1 holding the opcode
            // and bytes 2–21 the payload.
            byte[] cmd = new byte[2 + payload.Length];
            Array.Copy(CMD_GeneralSettings, 0, cmd, 0, 2);
            Array.Copy(payload, 0, cmd, 2, payload.Length);
            return cmd;
        }

        /// <summary>
        /// Opcode arrays for reading and writing the scenario. The two Set arrays also serve as
        /// send buffers: SaveScenario_InfoFile and SaveScenario_IndexMode resize them to fit the
        /// latest JSON, so after the first save they hold more than the two opcode bytes.
        /// </summary>
        private static byte[] CMD_GetScenarioData = new byte[] { 0, 0x5 };
        private static byte[] CMD_SetScenarioData = new byte[] { 0, 0x6 };
        private static byte[] CMD_SetScenarioMode = new byte[] { 0, 0x12 };
        /// <summary>
        /// Full registry paths read directly with Registry.GetValue, unlike the relative paths
        /// passed to C_Registry elsewhere. The first path feeds the whisper-mode visibility and the
        /// second the ACA threshold check in UxACAbtn_Click.
        /// </summary>
        string str_OnePELRAVEL_GeneralSetting_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting";
        string str_ACA_registry = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\IntelAudioService\Parameters";
        internal static byte[] CMD_SetExtremeMode = new byte[] { 1, 1 };
        internal static byte[] CMD_SetBalancedMode = new byte[] { 1, 2 };
        internal static byte[] CMD_SetSlientMode = new byte[] { 1, 3 };
        internal static byte[] CMD_SetUserMode = new byte[] { 1, 4 };
        internal static byte[] CMD_SetBatteryMode = new byte[] { 1, 5 };
        private static byte[] CMD_GetKB = new byte[] { 0, 0x16 };
        private static byte[] CMD_GetPB = new byte[] { 0, 0x17 };
        /// <summary>
        /// Also a send buffer: SaveOSD_Mode resizes it so the serialized Scenario_Info follows its
        /// two opcode bytes.
        /// </summary>
        private static byte[] CMD_SetOSD_Reg = new byte[] { 0, 0x14 };
        /// <summary>
        /// One worker per mode icon. The constructor replaces each of these instances with a new
        /// one that reports progress, supports cancellation and is wired to its DoWork,
        /// ProgressChanged and RunWorkerCompleted handlers.
        /// </summary>
        private BackgroundWorker Battery_bw = new BackgroundWorker();
        private BackgroundWorker Performance_bw = new BackgroundWorker();
        private BackgroundWorker Silent_bw = new BackgroundWorker();
        private BackgroundWorker Balanced_bw = new BackgroundWorker();
        private BackgroundWorker smart_bw = new BackgroundWorker();
        private BackgroundWorker aca_bw = new BackgroundWorker();
        private Online_GameData GameData;
        /// <summary>
        /// Filled only by UI_Ini from the service's JSON reply. ScenarioIndex, getDetail, the
        /// slider handlers, the polling loops and the Loaded handler all read it, so they rely on
        /// UI_Ini having run with a non-empty reply.
        /// </summary>
        public Scenario_Index Scenario_Info;
        private bool isAC_mode = true;
        private OC_OptionIntelligent_Window setting;
        internal Thread Thread_Set;
        private Thread Thread_Timer;
        internal Thread Thread_Init;
        internal Thread Thread_FirstLoad;

        private int KB_br_Value = 0;
        private int PB_br_Value = 0;
        private int _performance;
        private bool isFirstLoad = false;
        private bool isVisual = false;
        /// <summary>
        /// WinForms timers that delay saving until changes stop. Every new change restarts its
        /// timer with Stop then Start. shiftTimer (500 ms) turns a burst of scenario changes into
        /// one SaveScenario_IndexMode send. KB_Timer (1500 ms) turns a burst of slider edits into
        /// one SaveScenario_InfoFile send.
        /// </summary>
        private System.Windows.Forms.Timer shiftTimer;
        private System.Windows.Forms.Timer KB_Timer;
        /// <summary>
        /// Kept as 10 to 50 in steps of 10. The registry and the detail panel's power combo store
        /// the index 0 to 4 instead. 30 stays in place when the stored index is outside that range.
        /// </summary>
        int powerValue = 30;
        private bool IsSupported_HDR = false;
        private bool VGA_Type = false;
        /// <summary>
        /// isScenarioChange stays true from a scenario switch until shiftTimer fires. While it is
        /// set, both slider ValueChanged handlers ignore the values restored for the new scenario.
        /// isChangeUserScenario stops KB_Timer_Tick from saving while ScenarioIndex or
        /// MainScenarioIndex is running.
        /// </summary>
        private bool isScenarioChange = false;
        private bool isChangeUserScenario = false;
        private IntelAcaWrapper_UWP.IntelAcaWrapper _intelAcaWrapper;
        /// <summary>
        /// ACA_Error is set on the first ExceptionEvent, so recovery runs once. ACA_Control records
        /// whether UxACAbtn_Click last turned detection on.
        /// </summary>
        private bool ACA_Error = false;
        private bool ACA_Control = false;
        Image UxSilentImage;
        Image UxBatteryImage;
        Image UxBalancedImage;
        Image UxExtremeImage;
        Image UxSmartImage;
        Image UxAcaImage;
        Image UxIsPer;
        Image UxisBattery;
        /// <summary>
        /// Animation frames for each mode icon. The four 56-frame lists (indices 0–55) end with
        /// five theme-dependent frames, and the two 44-frame lists (indices 0–43) end with three.
        /// Only those last frames are swapped when the theme changes.
        /// </summary>
        ObservableCollection<BitmapImage> Balance_bmList;
        ObservableCollection<BitmapImage> Battery_bmList;
        ObservableCollection<BitmapImage> Performance_bmList;
        ObservableCollection<BitmapImage> Silent_bmList;
        ObservableCollection<BitmapImage> Smart_bmList;
        ObservableCollection<BitmapImage> Aca_bmList;
        /// <summary>
        /// Records which theme the last frames currently use. It starts true because the
        /// constructor loads the dark frames, and the Loaded handler flips it when
        /// DataCenter.IsDark differs.
        /// </summary>
        bool uc_isDark = true;
        bool _isSupported_GraphicsSwithc = false;
        public bool IsSupported_GraphicsSwithc
        {
            set
            {
                _isSupported_GraphicsSwithc = value;
                OnPropertyChanged("IsSupported_GraphicsSwithc");
            }
            get
            {
                return _isSupported_GraphicsSwithc;
            }
        }
        /// <summary>
        /// True when GPUswitchSP is 1. It selects the three-way switch driven by
        /// currentGPU_Switch_Status; when false, the two-button switch driven by VGA_Type is used.
        /// </summary>
        private bool isSupport_New_GPU_Switch = false;
        private bool isSupport_UMA_Switch = false;
        public bool IsSupport_UMA_Switch
        {
            set
            {
                isSupport_UMA_Switch = value;
                OnPropertyChanged("IsSupport_UMA_Switch");
            }
            get
            {
                return isSupport_UMA_Switch;
            }
        }
        /// <summary>
        /// GPU mode read from GPUswitchST: 0 is the hybrid button, 1 discrete and 2 integrated.
        /// This is the same coding that getCurrentUserGpuIndex returns and GraphicsSwitchWnd
        /// receives as its target.
        /// </summary>
        private int currentGPU_Switch_Status = 0;
        private bool isRunApp = false;
        /// <summary>
        /// Set while a GraphicsSwitchWnd popup is open, so another GPU button click cannot open a
        /// second one. UxPopGrid_IsVisibleChanged clears it when the popup grid hides.
        /// </summary>
        public bool bool_Graphics_switch = false;
        private GraphicsSwitchWnd GSW;
        /// <summary>
        /// MainEntry sets this on its first call and never clears it, so UI_Ini is started only
        /// once.
        /// </summary>
        private bool isRunMainEntry = false;
        private bool isMainThread = false;
        private ScenarioIntelligentDetal_1 IntelligentDetal;
        private bool ScanCode_Status = false;
        private void Aca_bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // RunWorkerCompleted is also raised after cancellation, so a cancelled animation still
            // ends on the last frame (index 43 of 44).
            UxAcaImage.Source = Aca_bmList[43];
        }

        private void Aca_bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressPercentage carries the frame index, not a percentage. ProgressChanged is
            // raised on the thread that started the worker, which is the UI thread in the click
            // handlers, so the Image can be set here.
            UxAcaImage.Source = Aca_bmList[e.ProgressPercentage];
        }

        private void Aca_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Steps through frames 0 to 43 with a pause of about 54 ms each, so a full run takes
            // roughly 44 × 54 ≈ 2.4 s. Cancellation is checked before each frame.
            for (int i = 0; i <= 43; i++)
            {
                if (aca_bw.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                // SpinUntil with a predicate that always returns false simply waits out the 54 ms
                // timeout. The wait happens on the worker thread, not the UI thread.
                SpinWait.SpinUntil(() => false, 54);

                aca_bw.ReportProgress((int)i);
            }
        }

        private void Smart_bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Same ending as the ACA animation: the final smart frame, index 43, is shown whether
            // the run finished or was cancelled.
            UxSmartImage.Source = Smart_bmList[43];
        }

        private void Smart_bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UxSmartImage.Source = Smart_bmList[e.ProgressPercentage];
        }

        /// <summary>
        /// Same loop as Aca_bw_DoWork, but it reports through smart_bw. The index reaches
        /// Smart_bw_ProgressChanged, which picks the frame from Smart_bmList.
        /// </summary>
        private void Smart_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i <= 43; i++)
            {
                if (smart_bw.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                SpinWait.SpinUntil(() => false, 54);

                smart_bw.ReportProgress((int)i);
            }
        }

        private void Battery_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The loops for the four manual modes run indices 0 to 55, which matches the 56-frame
            // lists and takes about 56 × 54 ≈ 3.0 s for a full animation.
            for (int i = 0; i <= 55; i++)
            {
                if (Battery_bw.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                SpinWait.SpinUntil(() => false, 54);

                Battery_bw.ReportProgress((int)i);
            }
        }

        /// <summary>
        /// Same 56-frame pacing as the battery loop, reported through Performance_bw and drawn from
        /// Performance_bmList.
        /// </summary>
        private void Performance_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i <= 55; i++)
            {
                if (Performance_bw.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                SpinWait.SpinUntil(() => false, 54);

                Performance_bw.ReportProgress((int)i);
            }
        }

        /// <summary>
        /// Same 56-frame loop for the silent icon. A cancel ends it early, and
        /// Silent_Bw_RunWorkerCompleted then jumps to frame 55.
        /// </summary>
        private void Silent_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i <= 55; i++)
            {
                if (Silent_bw.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                SpinWait.SpinUntil(() => false, 54);

                Silent_bw.ReportProgress((int)i);
            }
        }

        /// <summary>
        /// Despite its name, this drives Balanced_bw: the constructor wires it to
        /// Balanced_bw.DoWork, and it checks and reports through that worker.
        /// </summary>
        private void User_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i <= 55; i++)
            {
                if (Balanced_bw.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                SpinWait.SpinUntil(() => false, 54);

                Balanced_bw.ReportProgress((int)i);
            }
        }

        /// <summary>
        /// Ends on the last battery frame, index 55, after a full run or a cancel.
        /// </summary>
        private void Battery_Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            UxBatteryImage.Source = Battery_bmList[55];
        }

        /// <summary>
        /// The cast is redundant, since ProgressPercentage is already an int. The value is the
        /// frame index 0–55 reported by Battery_bw_DoWork.
        /// </summary>
        private void Battery_Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

            UxBatteryImage.Source = Battery_bmList[(int)e.ProgressPercentage];
        }

        private void Performance_Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            // Ends on performance frame 55, the index that the Loaded theme swap also assigns when
            // it resets this icon.
            UxExtremeImage.Source = Performance_bmList[55];
        }

        private void Performance_Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UxExtremeImage.Source = Performance_bmList[e.ProgressPercentage];
        }

        private void Silent_Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            UxSilentImage.Source = Silent_bmList[55];
        }

        private void Silent_Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UxSilentImage.Source = Silent_bmList[(int)e.ProgressPercentage];

        }

        private void User_Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The balanced icon rests on frame 55 whether the worker completed or was cancelled by
            // another mode's click.
            UxBalancedImage.Source = Balance_bmList[55];
        }

        private void User_Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UxBalancedImage.Source = Balance_bmList[e.ProgressPercentage];
        }
        /// <summary>
        /// The order of steps matters. Registry options are read first. InitializeComponent creates
        /// the named elements. InitList builds the light frame lists. Only then are the last frames
        /// replaced with dark ones, so the control starts in the dark theme that uc_isDark assumes.
        /// </summary>
        public UC_User_P_ScenarioIntelligent_2()
        {
            #region 讀取 尤其登記
            // Only a stored 1 turns notShowOSD on. Other values, including a missing key, leave it
            // false.
            if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "IntelligentOSD"))
            {
                notShowOSD = true;
            }
            // The stored index is mapped to powerValue, so a stored 3 gives 40. A missing or
            // out-of-range value hits default and keeps the initial 30.
            int power = C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "IntelligentPower");
            switch (power)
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
                default:
                    break;
            }
            #endregion
            InitializeComponent();
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            shiftTimer = new System.Windows.Forms.Timer();
            shiftTimer.Interval = 500;
            // Start followed at once by Stop leaves the timer idle. It runs only after a scenario
            // change restarts it.
            shiftTimer.Tick += ShiftTimer_Tick; shiftTimer.Start(); shiftTimer.Stop();
            KB_Timer = new System.Windows.Forms.Timer();
            KB_Timer.Interval = 1500;
            // Same idle start for the slider timer. The slider ValueChanged handlers restart it
            // when the user edits a value.
            KB_Timer.Tick += KB_Timer_Tick; KB_Timer.Start(); KB_Timer.Stop();
            // InitList has to run before the list edits below, which assume exactly 56 and 44
            // entries.
            InitList();

            // Each worker is replaced with a fresh instance and wired to its own DoWork, progress
            // and completion handlers. Progress reporting and cancellation are enabled because the
            // click handlers cancel running animations.
            Battery_bw = new BackgroundWorker();
            Battery_bw.WorkerReportsProgress = true;
            Battery_bw.WorkerSupportsCancellation = true;
            Battery_bw.DoWork += Battery_bw_DoWork;
            Battery_bw.ProgressChanged += Battery_Bw_ProgressChanged;
            Battery_bw.RunWorkerCompleted += Battery_Bw_RunWorkerCompleted;

            Performance_bw = new BackgroundWorker();
            Performance_bw.WorkerReportsProgress = true;
            Performance_bw.WorkerSupportsCancellation = true;
            Performance_bw.DoWork += Performance_bw_DoWork;
            Performance_bw.ProgressChanged += Performance_Bw_ProgressChanged;
            Performance_bw.RunWorkerCompleted += Performance_Bw_RunWorkerCompleted;

            Silent_bw = new BackgroundWorker();
            Silent_bw.WorkerReportsProgress = true;
            Silent_bw.WorkerSupportsCancellation = true;
            Silent_bw.DoWork += Silent_bw_DoWork;
            Silent_bw.ProgressChanged += Silent_Bw_ProgressChanged;
            Silent_bw.RunWorkerCompleted += Silent_Bw_RunWorkerCompleted;


            Balanced_bw = new BackgroundWorker();
            Balanced_bw.WorkerReportsProgress = true;
            Balanced_bw.WorkerSupportsCancellation = true;
            Balanced_bw.DoWork += User_bw_DoWork;
            Balanced_bw.ProgressChanged += User_Bw_ProgressChanged;
            Balanced_bw.RunWorkerCompleted += User_Bw_RunWorkerCompleted;

            smart_bw = new BackgroundWorker();
            smart_bw.WorkerReportsProgress = true;
            smart_bw.WorkerSupportsCancellation = true;
            smart_bw.DoWork += Smart_bw_DoWork;
            smart_bw.ProgressChanged += Smart_bw_ProgressChanged;
            smart_bw.RunWorkerCompleted += Smart_bw_RunWorkerCompleted;

            aca_bw = new BackgroundWorker();
            aca_bw.WorkerReportsProgress = true;
            aca_bw.WorkerSupportsCancellation = true;
            aca_bw.DoWork += Aca_bw_DoWork;
            aca_bw.ProgressChanged += Aca_bw_ProgressChanged;
            aca_bw.RunWorkerCompleted += Aca_bw_RunWorkerCompleted;


            #region Balance


            // Swaps in the dark last frames. For each 56-frame list, indices 55 down to 51 (files
            // 154–158) are removed from the top, so the lower indices stay valid during deletion,
            // and the dark files 154–158 are appended. The 44-frame lists lose indices 43–41
            // (files 52–54) and get the dark 52–54 back. The counts stay at 56 and 44, which the
            // animation loops and the final-frame indices rely on.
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

            // Appended in file order, so index 41 again holds frame 52 and index 43 holds frame
            // 54.
            for (int i = 52; i < 55; i++)
            {
                BitmapImage bm = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + i + "_dark.png", UriKind.Relative));
                Smart_bmList.Add(bm);

                BitmapImage em = new BitmapImage(new Uri("Image/PELRAVELCenter/ambient/Ambient_" + i + "_dark.png", UriKind.Relative));
                Aca_bmList.Add(em);

            }

            // The dark files 154–158 land at indices 51–55, the same places as the light frames
            // they replaced.
            for (int i = 154; i < 159; i++)
            {
                BitmapImage bm = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + i + "_dark.png", UriKind.Relative));
                Balance_bmList.Add(bm);
                BitmapImage bm2 = new BitmapImage(new Uri("Image/PELRAVELCenter/Battery/battery_" + i + "_dark.png", UriKind.Relative));
                Battery_bmList.Add(bm2);
                BitmapImage bm3 = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + "_dark.png", UriKind.Relative));
                Performance_bmList.Add(bm3);
                BitmapImage bm4 = new BitmapImage(new Uri("Image/PELRAVELCenter/Silent/silent_" + i + "_dark.png", UriKind.Relative));
                Silent_bmList.Add(bm4);
            }
            #endregion

        }
        #region image Media
        /// <summary>
        /// Builds the light frame sets from scratch. Files 11–54 give 44 entries each for the smart
        /// and ACA icons. Files 103–158 give 56 entries each for the four mode icons. File n
        /// therefore sits at index n − 11 or n − 103; for example, balanced_130.png is index 27.
        /// </summary>
        public void InitList()
        {
            Balance_bmList = new ObservableCollection<BitmapImage>(); ;
            Battery_bmList = new ObservableCollection<BitmapImage>();
            Performance_bmList = new ObservableCollection<BitmapImage>();
            Silent_bmList = new ObservableCollection<BitmapImage>();
            Smart_bmList = new ObservableCollection<BitmapImage>();
            Aca_bmList = new ObservableCollection<BitmapImage>();

            for (int i = 11; i < 55; i++)
            {
                BitmapImage bm = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + i + ".png", UriKind.Relative));
                Smart_bmList.Add(bm);

                BitmapImage em = new BitmapImage(new Uri("Image/PELRAVELCenter/ambient/Ambient_" + i + ".png", UriKind.Relative));
                Aca_bmList.Add(em);
            }

            for (int i = 103; i < 159; i++)
            {
                BitmapImage bm = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + i + ".png", UriKind.Relative));
                Balance_bmList.Add(bm);
                BitmapImage bm2 = new BitmapImage(new Uri("Image/PELRAVELCenter/Battery/battery_" + i + ".png", UriKind.Relative));
                Battery_bmList.Add(bm2);
                BitmapImage bm3 = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + ".png", UriKind.Relative));
                Performance_bmList.Add(bm3);
                BitmapImage bm4 = new BitmapImage(new Uri("Image/PELRAVELCenter/Silent/silent_" + i + ".png", UriKind.Relative));
                Silent_bmList.Add(bm4);
            }
        }
        #endregion
        #region monitor 做動畫
         void IntelACA_Initialize()
        {
        }

        /// <summary>
        /// Takes the wrapper's shared instance and stops any detection and notification it was
        /// running. It then subscribes this control to the wrapper's exception and level events and
        /// calls UxACAbtn_Click, which turns detection on while ACA_Control is false. Any failure
        /// during this setup is reported only as text in dbValue.
        /// </summary>
        public void IntealACA_Ini()
        {
            try
            {
                _intelAcaWrapper = IntelAcaWrapper.GlobalInstance;

                if (_intelAcaWrapper != null)
                {
                    _intelAcaWrapper.StopSoundDetect();
                    _intelAcaWrapper.UnregisterNotificationHandle();
                }

                _intelAcaWrapper.ExceptionEvent += _intelAcaWrapper_ExceptionEvent;
                _intelAcaWrapper.AcaEventReceived += _intelAcaWrapper_AcaEventReceived;
                UxACAbtn_Click(null, null);
            }
            catch (Exception exp)
            {
                dbValue.Text = "Error :GlobalInstance";
            }
        }

        private void Current_KB_Timer_Tick(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Fires 1.5 s after the last slider edit. Unless a scenario switch is restoring values, it
        /// copies both slider values into Scenario_Info and sends the whole object. In either case
        /// userChangeKB is cleared, so the polling loops may refresh the sliders again.
        /// </summary>
        void KB_Timer_Tick(Object sender, EventArgs e)
        {
            KB_Timer.Stop();
            if (!isChangeUserScenario)
            {
                Scenario_Info.KB = (int)uxSliderKeyboard.Value;

                Scenario_Info.PB = (int)uxSlider.Value;
                SaveScenario_InfoFile();
            }
            userChangeKB = false;
        }
        /// <summary>
        /// Fires 500 ms after the last scenario change. The send runs on a new thread, so the UI
        /// thread does not wait for the service. Clearing isScenarioChange then lets the slider
        /// handlers react again.
        /// </summary>
        void ShiftTimer_Tick(Object sender, EventArgs e)
        {
            shiftTimer.Stop();
            Thread_Set = new Thread(SaveScenario_IndexMode); Thread_Set.Start();
            isScenarioChange = false;
        }
        /// <summary>
        /// Passes an index to the main UI as a mode command. The work is queued on the dispatcher,
        /// so callers on any thread can use it. Only 1 to 4 are forwarded; other values are
        /// dropped.
        /// </summary>
        public void ScenarioIndexWMI(int index)
        {
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                switch (index)
                {
                    case 1://Performance
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetExtremeMode);
                        break;
                    case 2://Balanced
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetBalancedMode);
                        break;
                    case 3://Silent
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetSlientMode);
                        break;
                    case 4://Superbattery
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetBatteryMode);
                        break;
                    default:
                        break;
                }
            }));
        }
        /// <summary>
        /// Switches Scenario_Info to a new index without touching the radio buttons. The ACA level
        /// handler and the Smart and Ambient buttons use this path. Indices other than 1 to 4 leave
        /// Index unchanged but still restart the timer, so the current scenario is sent again.
        /// </summary>
        public void MainScenarioIndex(int index)
        {
            isScenarioChange = true; isChangeUserScenario = true;
            shiftTimer.Stop(); shiftTimer.Start();
            switch (index)
            {
                case 1://Performance
                    Scenario_Info.Index = 1;
                    break;
                case 2://Balanced
                    Scenario_Info.Index = 2;
                    break;
                case 3://Silent
                    Scenario_Info.Index = 3;
                    break;
                case 4://Superbattery
                    Scenario_Info.Index = 4;
                    break;
                default:
                    break;
            }
            #region 還原 數值
            // Reloads the target scenario's stored KB and PB before the sliders are set. Because
            // isScenarioChange is still true, the resulting ValueChanged events are not counted as
            // user edits.
            getDetail();
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                uxSliderKeyboard.Value = Scenario_Info.KB;
                uxSlider.Value = Scenario_Info.PB;
            }));
            #endregion
            // Cleared as soon as the slider updates are queued. The queued assignments run later,
            // and only isScenarioChange, still set until shiftTimer fires, keeps them from being
            // treated as edits.
            isChangeUserScenario = false;
        }
        /// <summary>
        /// Updates the UI only: it checks the matching button and shows either the manual image or
        /// the intelligent grid. It does not change Scenario_Info or send anything. Index 61
        /// selects smart auto through the instance held in DataCenter rather than through this
        /// control's own field.
        /// </summary>
        public void wmiScenario(int index)
        {
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                switch (index)
                {
                    case 1://Performance
                        Performance_Mode_Copy.IsChecked = true;
                        this.uxIntelligentGrid.Visibility = Visibility.Hidden;
                        this.UxManualImg.Visibility = Visibility.Visible;
                        this.IsPerformance = false;
                        this.IsBattery = false;
                        break;
                    case 2://Balanced
                        Balanced_Mode_Copy.IsChecked = true;
                        this.uxIntelligentGrid.Visibility = Visibility.Hidden;
                        this.UxManualImg.Visibility = Visibility.Visible;
                        this.IsPerformance = false;
                        this.IsBattery = false;
                        break;
                    case 3://Silent
                        Silent_Mode_Copy.IsChecked = true;
                        this.uxIntelligentGrid.Visibility = Visibility.Hidden;
                        this.UxManualImg.Visibility = Visibility.Visible;
                        this.IsPerformance = false;
                        this.IsBattery = false;
                        break;
                    case 4://Superbattery
                        Battery_Mode.IsChecked = true;
                        this.uxIntelligentGrid.Visibility = Visibility.Hidden;
                        this.UxManualImg.Visibility = Visibility.Visible;
                        this.IsPerformance = false;
                        this.IsBattery = false;
                        break;
                    case 61://Smart Auto
                        DataCenter.User_P_ScenarioIntelligent.Smart_Auto.IsChecked = true;

                        this.uxIntelligentGrid.Visibility = Visibility.Visible;
                        this.UxManualImg.Visibility = Visibility.Hidden;
                        this.IsPerformance = false;
                        this.IsBattery = false;
                        break;
                    default:
                        break;
                }
            }));
        }
        /// <summary>
        /// Same as MainScenarioIndex, but it also checks the radio button for the chosen mode. The
        /// four manual mode click handlers call it after writing Intelligent = 0.
        /// </summary>
        public void ScenarioIndex(int index)
        {
            isScenarioChange = true; isChangeUserScenario = true;
            shiftTimer.Stop(); shiftTimer.Start();
            switch (index)
            {
                case 1://Performance
                    Performance_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 1;
                    break;
                case 2://Balanced
                    Balanced_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 2;
                    break;
                case 3://Silent
                    Silent_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 3;
                    break;
                case 4://Superbattery
                    Battery_Mode.IsChecked = true;
                    Scenario_Info.Index = 4;
                    break;
                default:
                    break;
            }
            #region 還原 數值
            getDetail();
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                uxSliderKeyboard.Value = Scenario_Info.KB;
                uxSlider.Value = Scenario_Info.PB;
            }));
            #endregion

            isChangeUserScenario = false;
        }
        /// <summary>
        /// Converts the GPU radio buttons into the value stored as GPUswitchCH: discrete gives 1,
        /// hybrid gives 0, and anything else (the integrated button) gives 2.
        /// </summary>
        private byte getCurrentUserGpuIndex()
        {
            if (uxDiscrete.IsChecked == true)
                return 1;
            else if (uxMSHyberid.IsChecked == true)
                return 0;
            else
                return 2;
        }
        /// <summary>
        /// Thread entry that takes "name;value". The string must contain a ';', or names[1] throws.
        /// Anything after a second ';' is dropped. Example: "GraphicsSwithc;1" is sent as
        /// "Set;GraphicsSwithc;1". The service's reply is ignored.
        /// </summary>
        void SetStatus(Object obj)
        {
            string[] names = ((string)obj).Split(';');
            string name = names[0];
            string value = names[1];
            byte[] names_Data = Encoding.UTF8.GetBytes(string.Join(";",  "Set", name, value));
            C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(names_Data));
        }
        /// <summary>
        /// Handles the GPU popup closing. Nothing happens when the grid becomes visible or when no
        /// popup has been created. If GraphicsSwitchWnd reports confirmation, the choice is saved,
        /// sent and checked. Otherwise, or when the check fails, the radio buttons go back to the
        /// mode that was active before the click.
        /// </summary>
        private void UxPopGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.uxPopGrid.Visibility == Visibility.Hidden && GSW != null)
            {

                if (GSW.returnValue)
                {
                    // Read from the buttons. A RadioButton is checked before its Click handler
                    // runs, so the buttons already show the requested mode here.
                    byte _currentUserGpuIndex = getCurrentUserGpuIndex();

                    NativeNamedPipeClient.ConnectNamedPipeServer();
                    // The requested mode is stored in GPUswitchCH before the service is told. It
                    // is not rolled back if the later status check fails.
                    NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "GPUswitchCH", _currentUserGpuIndex.ToString());

                    Thread_Set = new Thread(new ParameterizedThreadStart(SetStatus));
                    Thread_Set.Start(string.Join(";", "GraphicsSwithc",  _currentUserGpuIndex));
                    // Blocks the UI thread for 2 s so the Set request sent from Thread_Set has
                    // time to reach the service before VGA_BIOS_Status is read. Nothing else waits
                    // for that thread.
                    Thread.Sleep(2000);
                    // GetCurrentStatus returns 0 for a missing or unparsable reply, so only an
                    // explicit status of 1 leads on. Any other value takes the failure branch.
                    if (GetCurrentStatus("VGA_BIOS_Status") == 1)
                    {
                        try
                        {
                            // shutdown.exe with -f -s -t 0 forces a shutdown with no delay. If the
                            // process cannot be started, the user is asked to restart instead.
                            Process.Start(@"C:\WINDOWS\system32\shutdown.exe", "-f -s -t 0");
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
                        // Revert. The three-way switch goes back to currentGPU_Switch_Status,
                        // which the click did not change. The two-button switch flips to the other
                        // button, because the click had already moved the check.
                        if (isSupport_New_GPU_Switch)
                        {
                            switch (currentGPU_Switch_Status)
                            {
                                case 0:
                                    uxMSHyberid.IsChecked = true;
                                    break;
                                case 1:
                                    uxDiscrete.IsChecked = true;
                                    break;
                                case 2:
                                    uxIntergrated.IsChecked = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else if (uxMSHyberid.IsChecked == true)
                        {
                            uxDiscrete.IsChecked = true;
                        }
                        else
                        {
                            uxMSHyberid.IsChecked = true;
                        }
                    }


                }
                else
                {
                    // The popup was dismissed without confirmation, so the same revert runs
                    // without any message or registry change beyond what the click already did.
                    ScanCode_Status = true;
                    if (isSupport_New_GPU_Switch)
                    {
                        switch (currentGPU_Switch_Status)
                        {
                            case 0:
                                uxMSHyberid.IsChecked = true;
                                break;
                            case 1:
                                uxDiscrete.IsChecked = true;
                                break;
                            case 2:
                                uxIntergrated.IsChecked = true;
                                break;
                            default:
                                break;
                        }
                    }
                    else if (uxMSHyberid.IsChecked == true)
                    {
                        uxDiscrete.IsChecked = true;
                    }
                    else
                    {
                        uxMSHyberid.IsChecked = true;
                    }
                }
                // Cleared on every close, so the next GPU button click can open a new popup.
                bool_Graphics_switch = false;
            }

        }
        /// <summary>
        /// Handled on the dispatcher. While the ACA box is checked, level 0 selects scenario 3,
        /// level 1 selects 2 and level 2 selects 1. Any other level changes nothing. The first text
        /// update shows the previous level and is overwritten after the switch.
        /// </summary>
        private void _intelAcaWrapper_AcaEventReceived(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke((Action)(() =>
            {
                dbValue.Text = "DB :" + _intelAcaWrapper._db;
                dbLeval.Text = "Leval :" + AcaLeval;
                //檢查 check菜按record 就改user場景
                if (ACA.IsChecked == true)
                {
                    AcaLeval = ((IntelAcaWrapper_UWP.IntelAcaWrapper.AcaEventArgs)e).AcaLevel;
                    //check if set level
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
            }));
        }

        /// <summary>
        /// Recovery runs once: ACA_Error is set on the first exception and is not cleared here, so
        /// later exceptions are ignored. If capabilities are still reported, the handlers are
        /// removed before being added back so each stays attached once. The thresholds are
        /// rewritten as 30 and 40 dB, and detection is restarted.
        /// </summary>
        private void _intelAcaWrapper_ExceptionEvent(object sender, EventArgs e)
        {
            if (!ACA_Error)
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    dbValue.Text = "Error";
                }));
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


        /// <summary>
        /// Set the ACA threshold value.
        /// </summary>
        /// <param name="ThresholdIndex">ThresholdIndex = 1 for Threhold 1 and ThresholdIndex = 2 for Threshold 2</param> 
        /// <param name="ThresholdValueInDB">Threshold Value in db</param>
        /// <returns>True if the threshold was written to the registry.</returns>
        public bool SetThreshold(int ThresholdIndex, int ThresholdValueInDB)
        {
            // Returns false without writing when the pipe server cannot be reached or the index is
            // not 1 or 2. The registry receives the converted PCM amplitude, not the dB figure, so
            // SetThreshold(1, 30) stores Threshold_1 = 32.
            bool ret = false;

            if (NativeNamedPipeClient.ConnectNamedPipeServer())
            {
                if (ThresholdIndex == 1 || ThresholdIndex == 2)
                {
                    ret = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SYSTEM\CurrentControlSet\Services\IntelAudioService\Parameters", string.Format("Threshold_{0}", ThresholdIndex), ConvertDbToPCM(ThresholdValueInDB).ToString());
                }
            }
            return ret;
        }


        /// <summary>
        /// coverts ThresholdInDB to Threshold in PCM.
        /// </summary>
        /// <param name="db">The db.</param>
        /// <returns></returns>
        public int ConvertDbToPCM(int db)
        {
            // Amplitude ratio from decibels, 10^(dB/20), rounded to the nearest integer. For
            // example, 30 dB gives 10^1.5 ≈ 31.62, which rounds to 32; 40 dB gives 100; 0 dB gives
            // 1.
            return (Int32)Math.Round(Math.Pow(10, db / 20.0d));
        }

        /// <summary>
        /// True only when the wrapper reports capabilities and lists at least one sound. Any
        /// exception, including one from a null wrapper, yields false. Progress goes to dbValue
        /// through Dispatcher.Invoke, which runs the update at once when already on the UI thread
        /// and otherwise waits for it.
        /// </summary>
        bool detectorGetCaps()
        {
            bool st = false;
            try
            {

                bool sucess = _intelAcaWrapper.DetectorGetCaps();
                this.Dispatcher.Invoke(new Action(() => { dbValue.Text = ".DetectorGetCaps: " + sucess.ToString(); }));
                if (sucess)
                {
                    UInt32 soundCount = _intelAcaWrapper._acaSoundList.SoundsCount;
                    this.Dispatcher.Invoke(new Action(() => { dbValue.Text = ".SoundsCount: " + soundCount.ToString(); }));
                    if (soundCount > 0)
                        st = true;
                }

            }
            catch (Exception)
            {

            }
            return st;
        }
        #endregion
        #region SlideBar
        /// <summary>
        /// Polling loop for PB. Every 1.5 s, while the control is visible and no slider edit is
        /// pending, it reloads PB for the current scenario (0–5) from the registry and queues it to
        /// the slider. Interrupt wakes it from Sleep, and the loop tests isVisual again, so it
        /// stops once the Unloaded handler has cleared that flag.
        /// </summary>
        void WatcherWolf_EventArrived(object sender, EventArrivedEventArgs e)
        {
            while (isVisual)
            {
                if (!userChangeKB)
                {
                    switch (Scenario_Info.Index)
                    {
                        case 0:
                            Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "PB");
                            break;
                        case 1:
                            Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "PB");
                            break;
                        case 2:
                            Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "PB");
                            break;
                        case 3:
                            Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "PB");
                            break;
                        case 4:
                            Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "PB");
                            break;
                        case 5:
                            Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "PB");
                            break;
                    }
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        uxSlider.Value = Scenario_Info.PB;
                    }));

                }
                try
                {
                    Thread.Sleep(1500);

                }
                catch (ThreadInterruptedException)
                {

                    continue;
                }
                catch (ThreadAbortException)
                {
                    continue;
                }
                finally
                {
                    Console.WriteLine("Thread '{0}' executing finally block.", Thread.CurrentThread.Name);
                }
            }
        }

        /// <summary>
        /// Ignores changes while a scenario switch is restoring values. A change counts as a user
        /// edit only when it differs from the PB stored for the current scenario. Each such change
        /// restarts KB_Timer, so dragging from 40 to 45 in five steps saves once, 1.5 s after the
        /// last step.
        /// </summary>
        private void UxSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (isScenarioChange) return;

            if (getPB_Value() != (int)(uxSlider.Value))
            {
                userChangeKB = true;
                KB_Timer.Stop(); KB_Timer.Start();
            }
      

        }
        #endregion
        /// <summary>
        /// Stops background refresh when the control leaves the visual tree. Thread_Timer is
        /// interrupted and dropped, the pending slider save is cancelled, and isVisual = false ends
        /// the polling loops at their next check.
        /// </summary>
        private void UC_User_P_Scenario_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Thread_Timer != null)
            {
                Thread_Timer.Interrupt();
                Thread_Timer = null;
            }
            KB_Timer.Stop();
            userChangeKB = false;
            isVisual = false;
            Scenario_Info.IsLoad = false;
        }
        /// <summary>
        /// Runs the first-load notifications once per DataCenter.isFistLoad. The flag is cleared
        /// before notifying, so a re-entrant call does nothing. Thread_FirstLoad is started at most
        /// once, and InitLoading only waits one second on that thread.
        /// </summary>
        public void checkLoad()
        {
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
            SpinWait.SpinUntil(() => false, 1000);
        }
        /// <summary>
        /// UI_Ini calls this when started through MainEntry(true). It runs the Loaded handler
        /// directly only while the first-load flag is still set.
        /// </summary>
        public void Loaded_UI()
        {
            if (DataCenter.isFistLoad)
            {
                UC_User_P_Scenario_Loaded(null, null);
            }
        }
        /// <summary>
        /// Entry point that starts UI_Ini once. Later calls return 1 at once; the first returns
        /// 9999. With MainThread true, UI_Ini starts on Thread_Init and only queues its work back
        /// to the dispatcher, and the main UI is told to show itself if this control is already
        /// visible. Otherwise the work is queued directly. Either way, UI_Ini's body runs on the UI
        /// thread.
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
                    Thread_Init = new Thread(UI_Ini); Thread_Init.Start();
                    if (this.IsVisible)
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                    }
                }
            }
            else
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    UI_Ini();
                }));

            }
            return 9999;
        }
        /// <summary>
        /// The whole initialisation runs on the UI thread. If the service returns no scenario data,
        /// everything below is skipped: Scenario_Info stays unset, and Loaded and Unloaded are
        /// never hooked.
        /// </summary>
        private void UI_Ini()
        {
            Dispatcher.BeginInvoke((Action)(() =>
            {
                byte[] ret_Data = C_Client.SendData(DataCenter.ComponentID, CMD_GetScenarioData);
                
                if (ret_Data.Length > 0)
                {
                    Scenario_Info = EX_JSON.JSONDeSerializer<Scenario_Index>(Encoding.ASCII.GetString(ret_Data));
                    // Fills the bindable properties and the sliders from the reply, then shows the
                    // manual image by default. The intelligent modes below override that default.
                    Fan = Scenario_Info.Fan;
                    uxPerformance.SelectedIndex = Scenario_Info.Performance;

                    Performance = Scenario_Info.Performance;
                    uxSliderKeyboard.Value = Scenario_Info.KB;
                    uxSlider.Value = Scenario_Info.PB;

                    KB = Scenario_Info.KB;
                    PB = Scenario_Info.PB;

                    KB_br_Value = KB;
                    PB_br_Value = PB;

                    uxIntelligentGrid.Visibility = Visibility.Hidden;
                    this.UxManualImg.Visibility = Visibility.Visible;
                    #region 繼承 值
                    // Intelligent chooses the starting mode. A value of -1 (no value) writes 1 and
                    // checks smart auto but keeps the manual image. 1 means smart auto and 2 means
                    // ACA. 0 checks the button for Scenario_Info.Index (1–4). Any other value
                    // leaves nothing checked.
                    switch (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
                    {
                        case -1:
                            NativeNamedPipeClient.ConnectNamedPipeServer();
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "1");
                            Smart_Auto.IsChecked = true;
                            break;
                        case 1:
                            uxIntelligentGrid.Visibility = Visibility.Visible;
                            this.UxManualImg.Visibility = Visibility.Hidden;
                            Smart_Auto.IsChecked = true;
                            break;
                        case 2:
                            uxIntelligentGrid.Visibility = Visibility.Visible;
                            UxManualImg.Visibility = Visibility.Hidden;
                            ACA.IsChecked = true;
                            break;
                        case 0:
                            switch (Scenario_Info.Index)
                            {
                                case 1:
                                    Performance_Mode_Copy.IsChecked = true;
                                    break;
                                case 2:
                                    Balanced_Mode_Copy.IsChecked = true;
                                    break;
                                case 3:
                                    Silent_Mode_Copy.IsChecked = true;
                                    break;
                                case 4:
                                    Battery_Mode.IsChecked = true;
                                    break;
                                default:
                                    break;
                            }
                            break;
                    }
                    #endregion

                #region GPU_Switch
                bool flag_GraphicsSwithc = true;
                // GetSupportedFlag reports true unless the service answers NotSupported, so an
                // empty reply still shows the GPU controls.
                flag_GraphicsSwithc = GetSupportedFlag("GraphicsSwithc");
                IsSupported_GraphicsSwithc = flag_GraphicsSwithc;
                if (IsSupported_GraphicsSwithc)
                {               
                    uxGPU_UI.Visibility = Visibility.Visible;
                    uxPopGrid.IsVisibleChanged += UxPopGrid_IsVisibleChanged;
                    // GPUswitchSP = 1 turns on the three-way switch and reads its current mode and
                    // the UMA flag. -1 or any other value keeps the two-button switch.
                    int isSupport_DynamicSwitch = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchSP");
                   
                    if (isSupport_DynamicSwitch != -1)
                    {
                        if (isSupport_DynamicSwitch == 1)
                        {
                            isSupport_New_GPU_Switch = true;

                            currentGPU_Switch_Status = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchST");
                            if(C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchUMA")==1)
                            {
                                IsSupport_UMA_Switch = true;
                            }
                           
                        }                        
                    }
                    // Pauses the UI thread for 1 s, asks the service for VGA_Type, and compares
                    // the answer with the GPU_Switch registry value. If they agree, or the
                    // registry value is -1, the answer stands. Otherwise the code waits another
                    // second and asks again, and that second answer wins. Example: the service
                    // says 0 but the registry holds 1, so it waits, asks again and uses the new
                    // result.
                    SpinWait.SpinUntil(() => false, 1000);
                    if (GetCurrentStatus("VGA_Type") > 0)
                    {
                        string C_Registry_Flag = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "GPU_Switch").ToString();
                        if (C_Registry_Flag == "1" || C_Registry_Flag == "-1")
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
                        string C_Registry_Flag = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "GPU_Switch").ToString();
                        if (C_Registry_Flag == "0" || C_Registry_Flag == "-1")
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
                    // The three-way switch selects the stored mode. The two-button layout drops to
                    // two columns, hides the integrated button, and checks discrete when VGA_Type
                    // is true and hybrid otherwise.
                    if (isSupport_New_GPU_Switch)
                    {
                        switch (currentGPU_Switch_Status)
                        {
                            case 0:
                                uxMSHyberid.IsChecked = true;
                                break;
                            case 1:
                                uxDiscrete.IsChecked = true;
                                break;
                            case 2:
                                uxIntergrated.IsChecked = true;
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        uxSwitchMode.Columns = 2;
                        uxIntergrated.Visibility = Visibility.Hidden;
                        if (VGA_Type == false)
                        {
                            uxMSHyberid.IsChecked = true;
                        }
                        else
                        {
                            uxDiscrete.IsChecked = true;
                        }
                    }
                }
                #endregion
                // Loaded and Unloaded are hooked here, after Scenario_Info has been loaded. When
                // started through MainEntry(true), the Loaded handler also runs once directly
                // through Loaded_UI if the first-load flag is still set.
                if (isMainThread)
                {
                    Loaded_UI();
                }
                this.Loaded += UC_User_P_Scenario_Loaded;
                this.Unloaded += UC_User_P_Scenario_Unloaded;
                }
            }));
        }
        /// <summary>
        /// Runs each time the control is loaded. It marks the control visible, reads the OC flags
        /// once, refreshes text if the display language changed, and swaps the theme-dependent last
        /// frames and icons when DataCenter.IsDark no longer matches uc_isDark.
        /// </summary>
        public void UC_User_P_Scenario_Loaded(object sender, RoutedEventArgs e)
        {
            #region run once every time start PELRAVEL center
            if (DataCenter.isFistLoad)
            {
                DataCenter.isFistLoad = false;
                DataCenter.Transfer_ToUI("Base Module", DataCenter.CMD_Base_Load);
            }
            #endregion
            // isVisual is what keeps the polling loops running; the Unloaded handler clears both
            // flags again.
            isVisual = true; Scenario_Info.IsLoad = true;
            if (!isFirstLoad)
            {
                isFirstLoad = true;
                // IsSupOC = 1 shows the GPU option, 2 the CPU option and 3 both; each of these
                // also sets IsSupportOC. -1, 0 or any other value leaves all three as initialised.
                int IsSupOC = C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "IsSupOC");
                if (IsSupOC != -1)
                {
                    switch (IsSupOC)
                    {
                        case 1:
                            this.IsGPU_SupportOC = Visibility.Visible;
                            IsSupportOC = Visibility.Visible;
                            break;
                        case 2:
                            this.IsCPU_SupportOC = Visibility.Visible;
                            IsSupportOC = Visibility.Visible;
                            break;
                        case 3:
                            IsGPU_SupportOC = Visibility.Visible;
                            IsCPU_SupportOC = Visibility.Visible;
                            IsSupportOC = Visibility.Visible;
                            break;
                    }
                }
            }

            #region note

            // Language resources are reloaded only when the display locale differs from the last
            // one applied. The settings and detail panels, if they exist, refresh their text
            // either way.
            if (DataCenter.PlatformInfo.DisplayLCID != DataCenter.OS_LCID_Current)
            {
                DataCenter.OS_LCID_Current = DataCenter.PlatformInfo.DisplayLCID;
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
            #endregion
            #region 資料夾變色
            // Swap to light. This is the same replacement of the last frames as in the
            // constructor, but with light files, and it keeps the lists at 56 and 44 entries so
            // the final-frame indices stay valid. Afterwards each icon is reset to its final
            // frame. Each assignment has its own try, so one failure leaves the others applied.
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
                    #region 消去圖片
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
                    // Removing from the highest index first keeps the lower indices in place
                    // during deletion.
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

                    for (int i = 52; i < 55; i++)
                    {
                        // Light smart and ACA frames 52–54 go back to indices 41–43.
                        BitmapImage bm = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + i + ".png", UriKind.Relative));
                        Smart_bmList.Add(bm);

                        BitmapImage em = new BitmapImage(new Uri("Image/PELRAVELCenter/ambient/Ambient_" + i + ".png", UriKind.Relative));
                        Aca_bmList.Add(em);
                    }

                    for (int i = 154; i < 159; i++)
                    {
                        BitmapImage bm = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + i + ".png", UriKind.Relative));
                        Balance_bmList.Add(bm);
                        BitmapImage bm2 = new BitmapImage(new Uri("Image/PELRAVELCenter/Battery/battery_" + i + ".png", UriKind.Relative));
                        Battery_bmList.Add(bm2);
                        BitmapImage bm3 = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + ".png", UriKind.Relative));
                        Performance_bmList.Add(bm3);
                        BitmapImage bm4 = new BitmapImage(new Uri("Image/PELRAVELCenter/Silent/silent_" + i + ".png", UriKind.Relative));
                        Silent_bmList.Add(bm4);
                        BitmapImage bm5 = new BitmapImage(new Uri("Image/PELRAVELCenter/User/user_" + i + ".png", UriKind.Relative));
                    }
                    #endregion
                    // The two smart-auto selection icons switch to their light images alongside
                    // the frame lists.
                    try { UxIsPer.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_light.png", UriKind.Relative)); } catch { }
                    try { UxisBattery.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_light.png", UriKind.Relative)); } catch { }

                    #region 載入影象 空白可能是色系錯誤
                    try { UxBalancedImage.Source = Balance_bmList[55]; } catch { }
                    try { UxBatteryImage.Source = Battery_bmList[55]; } catch { }
                    try { UxExtremeImage.Source = Performance_bmList[55]; } catch { }
                    try { UxSilentImage.Source = Silent_bmList[55]; } catch { }
                    try { UxAcaImage.Source = Aca_bmList[43]; } catch { }
                    try { UxSmartImage.Source = Smart_bmList[43]; } catch { }
                    #endregion
                }
            }
            else
            {
                // Swap back to dark, mirroring the light branch: the same removals, the dark files
                // appended in the same order, and the icons reset to their final frames.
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
                    #region 消去圖片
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

                    for (int i = 52; i < 55; i++)
                    {
                        BitmapImage bm = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + i + "_dark.png", UriKind.Relative));
                        Smart_bmList.Add(bm);

                        BitmapImage em = new BitmapImage(new Uri("Image/PELRAVELCenter/ambient/Ambient_" + i + "_dark.png", UriKind.Relative));
                        Aca_bmList.Add(em);
                    }

                    for (int i = 154; i < 159; i++)
                    {
                        BitmapImage bm = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + i + "_dark.png", UriKind.Relative));
                        Balance_bmList.Add(bm);
                        BitmapImage bm2 = new BitmapImage(new Uri("Image/PELRAVELCenter/Battery/battery_" + i + "_dark.png", UriKind.Relative));
                        Battery_bmList.Add(bm2);
                        BitmapImage bm3 = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + "_dark.png", UriKind.Relative));
                        Performance_bmList.Add(bm3);
                        BitmapImage bm4 = new BitmapImage(new Uri("Image/PELRAVELCenter/Silent/silent_" + i + "_dark.png", UriKind.Relative));
                        Silent_bmList.Add(bm4);
                    }
                    try { UxIsPer.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_dark.png", UriKind.Relative)); } catch { }
                    try { UxisBattery.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_dark.png", UriKind.Relative)); } catch { }

                    try { UxBalancedImage.Source = Balance_bmList[55]; } catch { }
                    try { UxBatteryImage.Source = Battery_bmList[55]; } catch { }
                    try { UxExtremeImage.Source = Performance_bmList[55]; } catch { }
                    try { UxSilentImage.Source = Silent_bmList[55]; } catch { }
                    try { UxAcaImage.Source = Aca_bmList[43]; } catch { }
                    try { UxSmartImage.Source = Smart_bmList[43]; } catch { }
                    #endregion
                }
            }
            #endregion
        }
        /// <summary>
        /// Shows the whisper-mode panel unless WhisperModeEnable reads "0". A missing value
        /// defaults to 0, which hides the panel. The registry is read on the calling thread, and
        /// only the visibility change is queued to the dispatcher.
        /// </summary>
        private void WatcherWhisperMode_EventArrived(object sender, EventArrivedEventArgs e)
        {
            string WhisperModeEnable = Registry.GetValue(str_OnePELRAVEL_GeneralSetting_registry, "WhisperModeEnable", 0).ToString();
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                if (WhisperModeEnable == "0")
                {
                    uxWhisperModeSP.Visibility = Visibility.Hidden;
                }
                else
                {
                    uxWhisperModeSP.Visibility = Visibility.Visible;
                }
            }));
        }

        /// <summary>
        /// Mirror of UxSlider_ValueChanged for the KB slider, comparing against the KB stored for
        /// the current scenario. Both sliders share KB_Timer, so one tick saves both values.
        /// </summary>
        private void uxSliderKeyboard_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (isScenarioChange) return;

            if (getKB_Value() != (int)(uxSliderKeyboard.Value))
            {
                userChangeKB = true;
                KB_Timer.Stop(); KB_Timer.Start();
            }
        }
        /// <summary>
        /// Bindable copies of Scenario_Info fields, set by UI_Ini. ReSetBtn_Click also updates
        /// Performance after changing Scenario_Info.Performance.
        /// </summary>
        public int Performance
        {
            get { return _performance; }
            set
            {
                _performance = value;
                OnPropertyChanged("Performance");
            }
        }
        private int _KB;
        public int KB
        {
            get { return _KB; }
            set
            {
                _KB = value;
                OnPropertyChanged("KB");
            }
        }
        private int _PB;
        public int PB
        {
            get { return _PB; }
            set
            {
                _PB = value;
                OnPropertyChanged("PB");
            }
        }
        private int _fan;
        public int Fan
        {
            get { return _fan; }
            set
            {
                _fan = value;
                OnPropertyChanged("Fan");
            }
        }

        /// <summary>
        /// Counts the change with setRecord("4a") and stores the fan index under 1_Scenario,
        /// whatever the current scenario is. A cleared selection (-1) skips both steps, but
        /// Scenario_Info is still sent.
        /// </summary>
        private void UxFan_SelectionChanged1(object sender, SelectionChangedEventArgs e)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer();
            if (uxFan.SelectedIndex != -1)
            {
                setRecord("4a");//Change Fan Times
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\1_Scenario", "Fan", uxFan.SelectedIndex.ToString());
            }
            SaveScenario_InfoFile();
        }
        /// <summary>
        /// Increments a counter in the Record key. A missing value (-1) starts it at 1; otherwise,
        /// for example, 5 becomes 6. Reads go through C_Registry and writes through the pipe
        /// client.
        /// </summary>
        private static void setRecord(string key)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer();
            string setData = @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\Record";
            int checkNumber = C_Registry.GetKeyIntValue(@"Component\Base Module\Record", key);
            if (checkNumber.ToString() == "-1")
            {
                checkNumber = 1;
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, setData, key, checkNumber.ToString());
                return;
            }
            else
            {
                int number = Convert.ToInt32(checkNumber) + 1;
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, setData, key, number.ToString());
            }
        }
        /// <summary>
        /// Sends "Get;name" and expects "Get;name;N". It returns N only when N parses as a positive
        /// integer. An empty reply, a reply for another name, a non-number, zero or a negative
        /// value all give 0. Example: "Get;VGA_Type;2" returns 2.
        /// </summary>
        private int GetCurrentStatus(string name)
        {

            byte[] names_Data = Encoding.UTF8.GetBytes(string.Join(";", "Get", name));
            byte[] ret_Data = null;


            ret_Data = C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(names_Data));

            if (ret_Data.Length > 0)
            {
                string[] ret_Value = Encoding.UTF8.GetString(ret_Data).Split(';');

                if (ret_Value != null && ret_Value.Length > 2 && ret_Value[0].Equals("Get") && ret_Value[1].Equals(name))
                {
                    if (int.TryParse(ret_Value[2], out int ret_Status) && ret_Status > 0)
                    {
                        return ret_Status;
                    }

                }
            }
            return 0;
        }
        /// <summary>
        /// Same polling scheme as WatcherWolf_EventArrived, but it reloads both KB and PB and
        /// pushes only KB to its slider. It also sends CMD_GetKB to the service and discards the
        /// reply. userChangeKB is checked again before that request because an edit may have
        /// started in between.
        /// </summary>
        private void Brightness()
        {
            while (isVisual)
            {
                if (!userChangeKB)
                {
                    switch (Scenario_Info.Index)
                    {
                        case 0:
                            Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "KB");
                            Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "PB");
                            break;
                        case 1:
                            Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "KB");
                            Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "PB");
                            break;
                        case 2:
                            Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "KB");
                            Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "PB");
                            break;
                        case 3:
                            Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "KB");
                            Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "PB");
                            break;
                        case 4:
                            Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "KB");
                            Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "PB");
                            break;
                        case 5:
                            Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "KB");
                            Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "PB");
                            break;
                    }
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        uxSliderKeyboard.Value = Scenario_Info.KB;
                    }));
                    if (!userChangeKB)
                    {
                        C_Client.SendData(DataCenter.ComponentID, CMD_GetKB);
                    }
                }
                try
                {
                    Thread.Sleep(1500);

                }
                catch (ThreadInterruptedException)
                {

                    continue;
                }
                catch (ThreadAbortException)
                {
                    continue;
                }
                finally
                {
                    Console.WriteLine("Thread '{0}' executing finally block.", Thread.CurrentThread.Name);
                }
            }
        }
        /// <summary>
        /// Returns the stored PB for the current scenario index 0–5, read fresh from the registry;
        /// other indices give 0. The slider handler uses it to tell user edits apart from restored
        /// values.
        /// </summary>
        private int getPB_Value()
        {
            switch (Scenario_Info.Index)
            {
                case 0:
                    return C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "PB");

                case 1:
                    return C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "PB");
                case 2:
                    return C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "PB");
                case 3:
                    return C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "PB");
                case 4:
                    return C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "PB");
                case 5:
                    return C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "PB");
                default:
                    return 0;
            }
        }
        /// <summary>
        /// KB counterpart of getPB_Value, used the same way by uxSliderKeyboard_ValueChanged.
        /// </summary>
        private int getKB_Value()
        {
            switch (Scenario_Info.Index)
            {
                case 0:
                    return C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "KB");
                case 1:
                    return C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "KB");
                case 2:
                    return C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "KB");
                case 3:
                    return C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "KB");
                case 4:
                    return C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "KB");
                case 5:
                    return C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "KB");

                default:
                    return 0;
            }

        }
        /// <summary>
        /// Stops detection and notification delivery. The event handlers stay subscribed, so a
        /// later StartSoundDetect reaches this control again.
        /// </summary>
        public void CloseACA()
        {
            if (_intelAcaWrapper != null)
            {
                _intelAcaWrapper.StopSoundDetect();
                _intelAcaWrapper.UnregisterNotificationHandle();
            }
        }
        /// <summary>
        /// Loads KB and PB for scenario 0–5 into Scenario_Info. For any other index the previous
        /// values are kept.
        /// </summary>
        private void getDetail()
        {
            switch (Scenario_Info.Index)
            {
                case 0:
                    Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "KB");
                    Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\0_Scenario\", "PB");
                    break;
                case 1:
                    Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "KB");
                    Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\1_Scenario\", "PB");
                    break;
                case 2:
                    Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "KB");
                    Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\2_Scenario\", "PB");
                    break;
                case 3:
                    Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "KB");
                    Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\3_Scenario\", "PB");
                    break;
                case 4:
                    Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "KB");
                    Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\4_Scenario\", "PB");
                    break;
                case 5:
                    Scenario_Info.KB = C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "KB");
                    Scenario_Info.PB = C_Registry.GetKeyIntValue(@"Component\Base Module\5_Scenario\", "PB");
                    break;
            }
        }
        #region smartAuto

        /// <summary>
        /// Creates the settings panel on first use with the OC visibilities and the current
        /// scenario, and reuses it afterwards. Later clicks only update its scenario, refresh its
        /// OC state and show it again.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (setting == null)
            {
                setting = new OC_OptionIntelligent_Window(this.IsCPU_SupportOC, this.IsGPU_SupportOC, Scenario_Info.Index);
                if (!DataCenter.IsDark)
                    setting.ChengeUI_Color(false);
                this.uxSmartAuto_Grid.Children.Add(setting);
            }
            else
            {
                setting.ScenarioMode = Scenario_Info.Index;
                setting.checkOC_Satatus();
                setting.Visibility = Visibility.Visible;
            }

        }
        /// <summary>
        /// Manual selection: hides the intelligent grid, stores Intelligent = 0, switches the
        /// scenario and cancels the other icon animations. Its own animation toggles: a click
        /// during a run cancels it, which jumps to the last frame. It starts only when sender is
        /// non-null, so calls from code with a null sender change the mode without animating.
        /// </summary>
        public void Performance_Mode_Copy_Click(object sender, RoutedEventArgs e)
        {
            this.uxIntelligentGrid.Visibility = Visibility.Hidden;
            this.UxManualImg.Visibility = Visibility.Visible;
            NativeNamedPipeClient.ConnectNamedPipeServer();
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "0");
            ScenarioIndex(1);
            Battery_bw.CancelAsync();
            Balanced_bw.CancelAsync();
            Silent_bw.CancelAsync();
            aca_bw.CancelAsync();
            smart_bw.CancelAsync();
            IsPerformance = false;
            IsBattery = false;
            if (Performance_bw.IsBusy)
                Performance_bw.CancelAsync();
            else if (Performance_bw.IsBusy != true)
            {
                if (sender != null)
                    Performance_bw.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Balanced counterpart of Performance_Mode_Copy_Click: scenario 2, animated by
        /// Balanced_bw.
        /// </summary>
        public void Balanced_Mode_Copy_Click(object sender, RoutedEventArgs e)
        {
            this.uxIntelligentGrid.Visibility = Visibility.Hidden;
            this.UxManualImg.Visibility = Visibility.Visible;
            NativeNamedPipeClient.ConnectNamedPipeServer();
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "0");
            ScenarioIndex(2);
            Battery_bw.CancelAsync();
            Performance_bw.CancelAsync();
            Silent_bw.CancelAsync();
            aca_bw.CancelAsync();
            smart_bw.CancelAsync();
            IsPerformance = false;
            IsBattery = false;
            if (Balanced_bw.IsBusy)
                Balanced_bw.CancelAsync();
            else if (Balanced_bw.IsBusy != true)
            {
                if (sender != null)
                    Balanced_bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Silent counterpart: scenario 3, animated by Silent_bw, with the same toggle and
        /// null-sender rule.
        /// </summary>
        public void Silent_Mode_Copy_Click(object sender, RoutedEventArgs e)
        {
            this.uxIntelligentGrid.Visibility = Visibility.Hidden;
            this.UxManualImg.Visibility = Visibility.Visible;
            NativeNamedPipeClient.ConnectNamedPipeServer();
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "0");
            ScenarioIndex(3);
            Battery_bw.CancelAsync();
            Performance_bw.CancelAsync();
            Balanced_bw.CancelAsync();
            aca_bw.CancelAsync();
            smart_bw.CancelAsync();
            IsPerformance = false;
            IsBattery = false;
            if (Silent_bw.IsBusy)
                Silent_bw.CancelAsync();
            else if (Silent_bw.IsBusy != true)
            {
                if (sender != null)
                    Silent_bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Battery counterpart: scenario 4, animated by Battery_bw. The other five workers,
        /// including smart and ACA, are cancelled first.
        /// </summary>
        public void Battery_Mode_Click(object sender, RoutedEventArgs e)
        {

            this.uxIntelligentGrid.Visibility = Visibility.Hidden;
            this.UxManualImg.Visibility = Visibility.Visible;
            NativeNamedPipeClient.ConnectNamedPipeServer();
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "0");
            ScenarioIndex(4);
            Silent_bw.CancelAsync();
            Performance_bw.CancelAsync();
            Balanced_bw.CancelAsync();
            aca_bw.CancelAsync();
            smart_bw.CancelAsync();
            IsPerformance = false;
            IsBattery = false;
            if (Battery_bw.IsBusy)
                Battery_bw.CancelAsync();
            else if (Battery_bw.IsBusy != true)
            {
                if (sender != null)
                    Battery_bw.RunWorkerAsync();
            }

        }

        #endregion
        #region CMD 

        /// <summary>
        /// Serializes Scenario_Info as ASCII JSON behind the opcode. Array.Resize keeps the first
        /// two bytes and assigns a new, larger array to the field, which then carries the payload;
        /// 120 bytes of JSON make a 122-byte buffer. This runs on Thread_Set, started by
        /// ShiftTimer_Tick.
        /// </summary>
        void SaveScenario_IndexMode()
        {
            byte[] SetStatus = Encoding.ASCII.GetBytes(Scenario_Info.JSONSerializer());
            Array.Resize(ref CMD_SetScenarioMode, 2 + SetStatus.Length);
            Array.Copy(SetStatus, 0, CMD_SetScenarioMode, 2, SetStatus.Length);
            C_Client.SendData(DataCenter.ComponentID, CMD_SetScenarioMode);
        }
        /// <summary>
        /// Same framing with the data opcode. KB_Timer_Tick and the fan selection call it on the UI
        /// thread.
        /// </summary>
        void SaveScenario_InfoFile()
        {
            byte[] SetStatus = Encoding.ASCII.GetBytes(Scenario_Info.JSONSerializer());
            Array.Resize(ref CMD_SetScenarioData, 2 + SetStatus.Length);
            Array.Copy(SetStatus, 0, CMD_SetScenarioData, 2, SetStatus.Length);
            C_Client.SendData(DataCenter.ComponentID, CMD_SetScenarioData);

        }
        /// <summary>
        /// Same framing again, with CMD_SetOSD_Reg as the buffer.
        /// </summary>
        public void SaveOSD_Mode()
        {
            byte[] SetStatus = Encoding.ASCII.GetBytes(Scenario_Info.JSONSerializer());
            Array.Resize(ref CMD_SetOSD_Reg, 2 + SetStatus.Length);
            Array.Copy(SetStatus, 0, CMD_SetOSD_Reg, 2, SetStatus.Length);
            C_Client.SendData(DataCenter.ComponentID, CMD_SetOSD_Reg);
        }

        #endregion
        #region Click
        private void UxRightBtn_Click(object sender, RoutedEventArgs e)
        {
            if (uxSlider.Value >= uxSlider.MaxWidth)
                return;
            uxSlider.Value++;
        }
        private void UxLeftBtn_Click(object sender, RoutedEventArgs e)
        {
            if (uxSlider.Value >= uxSlider.MaxWidth)
                return;
            uxSlider.Value--;
        }

        private void UxRightBtnKB_Click(object sender, RoutedEventArgs e)
        {
            if (uxSliderKeyboard.Value >= uxSliderKeyboard.MaxWidth)
                return;
            uxSliderKeyboard.Value++;
        }
        private void UxLeftBtnKB_Click(object sender, RoutedEventArgs e)
        {
            if (uxSliderKeyboard.Value >= uxSliderKeyboard.MaxWidth)
                return;
            uxSliderKeyboard.Value--;
        }
        /// <summary>
        /// Returns false only for an exact "IsSupport;name;NotSupported" reply. An empty reply, a
        /// mismatched name or any other third field counts as supported.
        /// </summary>
        private bool GetSupportedFlag(string name)
        {
            // The request is "IsSupport;name" after the same two-byte opcode as the other
            // general-settings calls.
            byte[] names_Data = Encoding.UTF8.GetBytes(string.Join(";", "IsSupport", name));
            bool ret_Status = true;
            byte[] ret_Data = null;

                ret_Data = C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(names_Data));

            if (ret_Data.Length > 0)
            {
                string[] ret_Value = Encoding.UTF8.GetString(ret_Data).Split(';');

                if (ret_Value != null && ret_Value.Length > 2 && ret_Value[0].Equals("IsSupport") && ret_Value[1].Equals(name) && ret_Value[2].Equals("NotSupported"))
                    ret_Status = false;
                else
                    ret_Status = true;

            }

            return ret_Status;
        }
        /// <summary>
        /// Restores defaults for the current scenario by moving the sliders. For indices 0–3, PB
        /// becomes 69 when HDR is supported and 40 otherwise; the HDR flag comes from
        /// DataCenter.General_Setting_P when it exists and from the local field otherwise. KB
        /// becomes 0 for index 0 and 3 for indices 1–3. Index 1 also resets the fan selection, and
        /// index 3 sets Performance to 2. Index 4 gives KB 0 and PB 10; index 5 gives KB 0 and PB
        /// 40.
        /// </summary>
        private void ReSetBtn_Click(object sender, RoutedEventArgs e)
        {
            #region 复位键设置
            switch (Scenario_Info.Index)
            {
                case 0:
                    if (DataCenter.General_Setting_P != null)
                    {
                        if (DataCenter.General_Setting_P.IsSupported_HDR)
                            uxSlider.Value = 69;
                        else
                            uxSlider.Value = 40;
                    }
                    else
                    {
                        if (IsSupported_HDR)
                            uxSlider.Value = 69;
                        else
                            uxSlider.Value = 40;
                    }
                    uxSliderKeyboard.Value = 0;
                    break;
                case 1:
                    if (DataCenter.General_Setting_P != null)
                    {
                        if (DataCenter.General_Setting_P.IsSupported_HDR)
                            uxSlider.Value = 69;
                        else
                            uxSlider.Value = 40;
                    }
                    else
                    {
                        if (IsSupported_HDR)
                            uxSlider.Value = 69;
                        else
                            uxSlider.Value = 40;
                    }
                    uxSliderKeyboard.Value = 3;
                    uxFan.SelectedIndex = 0;
                    break;
                case 2:
                    if (DataCenter.General_Setting_P != null)
                    {
                        if (DataCenter.General_Setting_P.IsSupported_HDR)
                            uxSlider.Value = 69;
                        else
                            uxSlider.Value = 40;
                    }
                    else
                    {
                        if (IsSupported_HDR)
                            uxSlider.Value = 69;
                        else
                            uxSlider.Value = 40;
                    }
                    uxSliderKeyboard.Value = 3;
                    break;
                case 3:
                    if (DataCenter.General_Setting_P != null)
                    {
                        if (DataCenter.General_Setting_P.IsSupported_HDR)
                            uxSlider.Value = 69;
                        else
                            uxSlider.Value = 40;
                    }
                    else
                    {
                        if (IsSupported_HDR)
                            uxSlider.Value = 69;
                        else
                            uxSlider.Value = 40;
                    }
                    Scenario_Info.Performance = 2;
                    uxSliderKeyboard.Value = 3;
                    Performance = Scenario_Info.Performance;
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
            // The defaults are copied into Scenario_Info here. They are sent only when a resulting
            // slider or fan change triggers one of the save paths.
            Scenario_Info.KB = (int)uxSliderKeyboard.Value;
            Scenario_Info.PB = (int)uxSlider.Value;
            #endregion
        }
        #endregion
        #region Notifi  

        /// <summary>
        /// Opens the fan window as a modal dialog. It is owned by and positioned at the currently
        /// active window and sized through C_ScreenView.
        /// </summary>
        private void UxFan1_Click(object sender, RoutedEventArgs e)
        {
            UC_P_AdvanceFan_Window fanWindow = new UC_P_AdvanceFan_Window();
            fanWindow.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            C_ScreenView.TransferWindowSize(fanWindow, 3264, 1836);
            C_ScreenView.TransferWindowPostion(fanWindow, Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).Left, Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).Top);
            fanWindow.ShowDialog();
        }

        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }
        /// <summary>
        /// Scales a text block to the main window height once. Tag doubles as the done marker, so
        /// later visibility changes leave the block alone. With a 918-pixel-high window, the font
        /// becomes 918 / 1836 × 36 = 18 and the margin 50 × 918 / 1836 = 25 on every side.
        /// </summary>
        private void TextBlock_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            TextBlock textBlock = sender as TextBlock;
            if (textBlock.Tag == null)
            {
                textBlock.Tag = false;
                textBlock.FontSize = Application.Current.MainWindow.ActualHeight / 1836 * 36;
                double r = 50 * Application.Current.MainWindow.ActualHeight / 1836;
                textBlock.Margin = new Thickness(r, r, r, r);
            }
        }
        /// <summary>
        /// AcaLeval holds the last level received from the ACA wrapper. userChangeKB is true from a
        /// user slider edit until KB_Timer fires or the control unloads, and it pauses the polling
        /// loops in the meantime.
        /// </summary>
        private int AcaLeval = 0;
        bool userChangeKB = false;

        #endregion
        #region ACA
        /// <summary>
        /// Toggles detection. Turning it on requires capabilities. Thresholds of 30 and 40 dB are
        /// written only when Threshold_1 is missing from the registry, so stored values are kept.
        /// Without capabilities, the toggle falls back to off.
        /// </summary>
        private void UxACAbtn_Click(object sender, RoutedEventArgs e)
        {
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
                        //設ACA資料
                        SetThreshold(1, 30);
                        SetThreshold(2, 40);
                    }
                    _intelAcaWrapper.RegisterNotificationHandle();
                    bool status = _intelAcaWrapper.StartSoundDetect();
                    dbValue.Text = ".Status: " + status.ToString();
                }
                else
                {
                    CloseACA();
                    ACA_Control = false;
                }
            }
        }


        /// <summary>
        /// Does nothing when Intelligent is already 1. Otherwise it stores 1, switches to scenario
        /// 2 through the DataCenter instance, shows the intelligent grid, and toggles the smart
        /// animation after cancelling the others.
        /// </summary>
        public void Smart_Auto_Click(object sender, RoutedEventArgs e)
        {
            if (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent") == 1)
                return;
            NativeNamedPipeClient.ConnectNamedPipeServer();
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
            {
                if (smart_bw.IsBusy)
                    smart_bw.CancelAsync();
                else if (smart_bw.IsBusy != true)
                {
                    if (sender != null)
                        smart_bw.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Stores Intelligent = 2 and shows the intelligent grid, then toggles the ACA animation
        /// and switches to scenario 2. Unlike Smart_Auto_Click there is no early return, so a
        /// repeated click runs the switch again.
        /// </summary>
        public void Ambient_Click(object sender, RoutedEventArgs e)
        {
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "2");
            this.uxIntelligentGrid.Visibility = Visibility.Visible;
            this.UxManualImg.Visibility = Visibility.Hidden;
            Silent_bw.CancelAsync();
            Performance_bw.CancelAsync();
            Balanced_bw.CancelAsync();
            smart_bw.CancelAsync();
            Battery_bw.CancelAsync();
            IsPerformance = false;
            IsBattery = false;
            {
                if (aca_bw.IsBusy)
                    aca_bw.CancelAsync();
                else if (aca_bw.IsBusy != true)
                {
                    if (sender != null)
                        aca_bw.RunWorkerAsync();
                }
            }
            DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index = 2;
            DataCenter.User_P_ScenarioIntelligent.MainScenarioIndex(2);

        }



        #endregion
        #region init彈出窗口

        /// <summary>
        /// The Initialized handlers capture the icon Image elements. The animation handlers and the
        /// theme swaps use these fields, so each icon has to be initialised before its animation or
        /// the Loaded handler runs.
        /// </summary>
        private void Performance_Initialized(object sender, EventArgs e)
        {
            UxExtremeImage = sender as Image;
        }
        private void Performance_Initialized_1(object sender, EventArgs e)
        {
            UxBalancedImage = sender as Image;
        }
        private void Performance_Initialized_2(object sender, EventArgs e)
        {
            UxSilentImage = sender as Image;
        }

        private void Performance_Initialized_3(object sender, EventArgs e)
        {
            UxBatteryImage = sender as Image;
        }

        private void Performance_Initialized_4(object sender, EventArgs e)
        {
            UxSmartImage = sender as Image;
        }
        private void Performance_Initialized_5(object sender, EventArgs e)
        {
            UxAcaImage = sender as Image;
        }

        #endregion


        #region 自動詳細
        /// <summary>
        /// Creates the detail panel on first use, presetting its OSD box from the registry and its
        /// power combo from powerValue (10 gives index 0, up to 50 giving index 4). Later clicks
        /// refresh and show the existing panel.
        /// </summary>
        private void UAutoBtn_Click(object sender, RoutedEventArgs e)
        {
            if (IntelligentDetal == null)
            {
                IntelligentDetal = new ScenarioIntelligentDetal_1();
                if (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "IntelligentOSD") == 1)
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
                    IntelligentDetal.ChengeUI_Color(false);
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
        /// When the panel is hidden, its power index maps back to powerValue (index 2 gives 30) and
        /// is stored as IntelligentPower. A cleared selection (-1) keeps powerValue but still
        /// writes -1.
        /// </summary>
        private void IntelligentDetal_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IntelligentDetal.Visibility != Visibility.Visible)
            {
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
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "IntelligentPower", IntelligentDetal.uxPower.SelectedIndex.ToString());
            }
        }

        #endregion
        /// <summary>
        /// Swaps in the dark icon when the app starts dark; otherwise the element's own source is
        /// kept. The Loaded theme swap later updates both selection icons.
        /// </summary>
        private void IsBattery_Initialized(object sender, EventArgs e)
        {
            UxisBattery = sender as Image;
            if (DataCenter.IsDark)
            {
                UxisBattery.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_dark.png", UriKind.Relative));
            }
        }

        private void IsPer_Initialized(object sender, EventArgs e)
        {
            UxIsPer = sender as Image;
            if (DataCenter.IsDark)
            {
                UxIsPer.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_dark.png", UriKind.Relative));
            }
        }

        /// <summary>
        /// Opens the confirmation popup for discrete mode, unless that mode is already active
        /// (status 1 on the three-way switch, VGA_Type true on the two-button one) or a popup is
        /// open. The popup gets the current state and target 1. UxPopGrid_IsVisibleChanged acts on
        /// the answer when the grid hides again.
        /// </summary>
        private void UxDiscrete_Click(object sender, RoutedEventArgs e)
        {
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
                GSW = new GraphicsSwitchWnd(DataCenter.IsDark);

                uxPopGrid.Children.Clear();
                uxPopGrid.Children.Add(GSW);



                uxPopGrid.Visibility = Visibility.Visible;
                GSW.VGAType = VGA_Type;
                GSW.New_GPU_Switch = isSupport_New_GPU_Switch;
                GSW.CurrentGPU_Switch_Status = 1;
                GSW.ParentGrid = uxPopGrid;
            }
        }

        /// <summary>
        /// Hybrid counterpart: it returns early when the status is already 0 or, on the two-button
        /// switch, when VGA_Type is false. The popup's target is 0.
        /// </summary>
        private void UxMSHyberid_Click(object sender, RoutedEventArgs e)
        {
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
                GSW = new GraphicsSwitchWnd(DataCenter.IsDark);

                uxPopGrid.Children.Clear();
                uxPopGrid.Children.Add(GSW);



                uxPopGrid.Visibility = Visibility.Visible;
                GSW.VGAType = VGA_Type;
                GSW.New_GPU_Switch = isSupport_New_GPU_Switch;
                GSW.CurrentGPU_Switch_Status = 0;
                GSW.ParentGrid = uxPopGrid;
            }
        }

        /// <summary>
        /// The two-button layout hides this button. Here only a current status of 2 returns early;
        /// otherwise the popup opens with target 2.
        /// </summary>
        private void UxIntergrated_Click(object sender, RoutedEventArgs e)
        {
            if (currentGPU_Switch_Status == 2)
            {
                return;
            }
            else
            {
                if (!bool_Graphics_switch)
                {
                    bool_Graphics_switch = true;
                    GSW = new GraphicsSwitchWnd(DataCenter.IsDark);

                    uxPopGrid.Children.Clear();
                    uxPopGrid.Children.Add(GSW);


                    uxPopGrid.Visibility = Visibility.Visible;
                    GSW.VGAType = VGA_Type;
                    GSW.New_GPU_Switch = isSupport_New_GPU_Switch;
                    GSW.CurrentGPU_Switch_Status = 2;
                    GSW.ParentGrid = uxPopGrid;
                }
            }
        }
    }
}
