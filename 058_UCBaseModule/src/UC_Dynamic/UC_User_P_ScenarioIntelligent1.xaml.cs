/*
 * Code-behind for a WPF control where the user picks a performance scenario, sets keyboard and
 * panel brightness for it, and switches the graphics mode. The scenarios are four manual modes, a
 * smart automatic mode and an ambient-sound (ACA) mode. Scenario state lives in Scenario_Info:
 * UI_Ini fills it from a C_Client request, and the save methods send it back. Per-scenario KB and
 * PB values and the mode flag Intelligent are read from the registry through C_Registry and
 * written through NativeNamedPipeClient. Each mode button cancels the other BackgroundWorker
 * animations and steps its own Image through a frame list, whose last frames are swapped between
 * light and dark files when DataCenter.IsDark differs from uc_isDark. MainEntry must be called
 * first: it queues UI_Ini, which hooks Loaded and Unloaded only afterwards, and KB_Timer and
 * shiftTimer debounce slider edits and scenario switches before anything is saved.
 */
using CS_CommonAPI;
using IntelAcaWrapper_UWP;
using Microsoft.Win32;
using PELRAVEL_Center.Fn_Control;
using NamedPipeClientLib;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_User_P_ScenarioIntelligent1.xaml
    /// </summary>
    public partial class UC_User_P_ScenarioIntelligent1 : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Two-byte opcode that GeneralSettingsCommand copies in front of every Get, Set and
        /// IsSupport request. It is only read here, never resized, so its length stays two.
        /// </summary>
        private static byte[] CMD_GeneralSettings = new byte[] { 0x00, 0x13 };

        // SetStatus, GetCurrentStatus and GetSupportedFlag each send the two-byte opcode and the
        // payload in a new buffer of their own, so two of them running at once on different threads
        // cannot mix their payloads. Example: "Get;VGA_Type" is 12 bytes, so the buffer is 14 bytes
        // with the opcode at 0-1 and the text at 2-13.
        private static byte[] GeneralSettingsCommand(byte[] payload)
        {
            byte[] cmd = new byte[2 + payload.Length];
            Array.Copy(CMD_GeneralSettings, 0, cmd, 0, 2);
            Array.Copy(payload, 0, cmd, 2, payload.Length);
            return cmd;
        }

        /// <summary>
        /// Sent on its own by UI_Ini to fetch the scenario record. A non-empty reply is parsed as
        /// JSON into Scenario_Info.
        /// </summary>
        private static byte[] CMD_GetScenarioData = new byte[] { 0x00, 0x05 };
        /// <summary>
        /// This array is also the send buffer. SaveScenario_InfoFile resizes it to two plus the
        /// JSON length and writes the JSON after the two kept opcode bytes, so after the first save
        /// its Length is no longer two.
        /// </summary>
        private static byte[] CMD_SetScenarioData = new byte[] { 0x00, 0x06 };
        /// <summary>
        /// Packed the same way as CMD_SetScenarioData, but by SaveScenario_IndexMode, which runs on
        /// Thread_Set after shiftTimer fires.
        /// </summary>
        private static byte[] CMD_SetScenarioMode = new byte[] { 0x00, 0x12 };
        internal static byte[] CMD_SetExtremeMode = new byte[] { 0x01, 0x01 };
        internal static byte[] CMD_SetBalancedMode = new byte[] { 0x01, 0x02 };
        internal static byte[] CMD_SetSlientMode = new byte[] { 0x01, 0x03 };
        internal static byte[] CMD_SetUserMode = new byte[] { 0x01, 0x04 };
        internal static byte[] CMD_SetBatteryMode = new byte[] { 0x01, 0x05 };
        /// <summary>
        /// Sent on its own by the Brightness loop on each pass in which the user is not editing a
        /// slider.
        /// </summary>
        private static byte[] CMD_GetKB = new byte[] { 0x00, 0x16 };
        private static byte[] CMD_GetPB = new byte[] { 0x00, 0x17 };
        /// <summary>
        /// Resized and filled in place by SaveOSD_Mode, the same way as CMD_SetScenarioData.
        /// </summary>
        private static byte[] CMD_SetOSD_Reg = new byte[] { 0x00, 0x14 };
        private byte[] CMD_GetGameData = new byte[] { 0x00, 0x01 };
        private byte[] CMD_SetGameData = new byte[] { 0x00, 0x02 };
        /// <summary>
        /// Full registry path with the hive name, for Microsoft.Win32.Registry.GetValue.
        /// UC_User_P_Scenario_Loaded reads WhisperModeEnable here and also watches the same key,
        /// written again in WQL form.
        /// </summary>
        private string str_OnePELRAVEL_GeneralSetting_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting";
        /// <summary>
        /// Key holding the ambient detector thresholds. UxACAbtn_Click checks Threshold_1 here to
        /// decide whether defaults must be written, and SetThreshold writes to the same subkey
        /// through the named pipe.
        /// </summary>
        private string str_ACA_registry = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\IntelAudioService\Parameters";
        /// <summary>
        /// Backing fields of IsPerformance and IsBattery. WatcherWolf_EventArrived1 sets them from
        /// the registry Mode value, and every mode click clears both.
        /// </summary>
        private bool isPerformance;
        private bool isBattery;
        private Online_GameData GameData;
        /// <summary>
        /// Current scenario record, filled from the JSON reply in UI_Ini. Its Index picks which
        /// numbered scenario key (0_Scenario to 5_Scenario) getDetail, getKB_Value and getPB_Value
        /// read, and the whole record is serialized by the three save methods.
        /// </summary>
        public Scenario_Index Scenario_Info;
        /// <summary>
        /// Overclock options panel, created by the first Button_Click and reused after that. Theme
        /// changes are passed to it once it exists.
        /// </summary>
        private OC_OptionIntelligent_Window setting;
        /// <summary>
        /// Reused for every short background send: ShiftTimer_Tick starts it on
        /// SaveScenario_IndexMode and UxPopGrid_IsVisibleChanged on SetStatus, so the field holds
        /// only the thread started last.
        /// </summary>
        internal Thread Thread_Set;
        /// <summary>
        /// UC_User_P_Scenario_Unloaded interrupts and clears this thread, which wakes a polling
        /// loop out of Thread.Sleep so it can see that isVisual is false.
        /// </summary>
        private Thread Thread_Timer;
        /// <summary>
        /// Set by MainEntry when it is called with MainThread true; the null check there stops a
        /// second UI_Ini thread from starting.
        /// </summary>
        internal Thread Thread_Init;
        /// <summary>
        /// Started at most once, by checkLoad, to run InitLoading.
        /// </summary>
        internal Thread Thread_FirstLoad;
        private int KB_br_Value;
        private int PB_br_Value;
        /// <summary>
        /// Backing fields of the bindable Performance, KB, PB and Fan properties; UI_Ini copies
        /// them from Scenario_Info.
        /// </summary>
        private int _performance;
        private int _KB;
        private int _PB;
        private int _fan;

        /// <summary>
        /// One animation worker per mode button. The constructor replaces these first instances
        /// with new ones that have the handlers attached, and each mode click cancels the other
        /// five before toggling its own.
        /// </summary>
        private System.ComponentModel.BackgroundWorker Battery_bw = new System.ComponentModel.BackgroundWorker();
        private System.ComponentModel.BackgroundWorker Performance_bw = new System.ComponentModel.BackgroundWorker();
        private System.ComponentModel.BackgroundWorker Silent_bw = new System.ComponentModel.BackgroundWorker();
        private System.ComponentModel.BackgroundWorker Balanced_bw = new System.ComponentModel.BackgroundWorker();
        private System.ComponentModel.BackgroundWorker smart_bw = new System.ComponentModel.BackgroundWorker();
        private System.ComponentModel.BackgroundWorker aca_bw = new System.ComponentModel.BackgroundWorker();
        private ToggleButton tb;
        /// <summary>
        /// Set to true by the first Loaded event, so the overclock-support and whisper-mode setup
        /// in UC_User_P_Scenario_Loaded runs once per control.
        /// </summary>
        private bool isFirstLoad;
        /// <summary>
        /// True between Loaded and Unloaded. The WatcherWolf_EventArrived and Brightness loops keep
        /// polling only while it is true.
        /// </summary>
        private bool isVisual = false;
        /// <summary>
        /// Debounce for scenario saves. ScenarioIndex and MainScenarioIndex restart its 500 ms
        /// countdown, so several quick switches produce one SaveScenario_IndexMode for the last
        /// one.
        /// </summary>
        private System.Windows.Forms.Timer shiftTimer;
        /// <summary>
        /// Debounce for slider edits. Each change that differs from the stored value restarts the
        /// 1500 ms countdown, and only the tick copies both sliders into Scenario_Info and saves.
        /// </summary>
        private System.Windows.Forms.Timer KB_Timer;
        /// <summary>
        /// One-shot 12-second ACA timeout. Its tick clears Detected and sets GetAcaError, and if
        /// the ACA button is checked it returns to the mode saved in OldScenarioMode.
        /// </summary>
        private System.Windows.Forms.Timer ACA_Error_Timer = new System.Windows.Forms.Timer();
        private bool IsSupported_HDR;
        /// <summary>
        /// For the older graphics switch, true means discrete is the active mode. UI_Ini sets it
        /// from the VGA_Type status and the GPU_Switch registry value, and the GPU click handlers
        /// return early when the requested mode matches it.
        /// </summary>
        private bool VGA_Type;
        /// <summary>
        /// True from a scenario switch until shiftTimer fires. While it is set, both slider
        /// ValueChanged handlers return at once, so slider values loaded for the new scenario are
        /// not taken as user edits.
        /// </summary>
        private bool isScenarioChange = false;
        /// <summary>
        /// True only during the synchronous part of ScenarioIndex and MainScenarioIndex.
        /// KB_Timer_Tick skips its save while it is set.
        /// </summary>
        private bool isChangeUserScenario = false;
        /// <summary>
        /// Shared ACA wrapper taken from GlobalInstance in IntealACA_Ini and fetched again after a
        /// wrapper exception.
        /// </summary>
        private IntelAcaWrapper_UWP.IntelAcaWrapper _intelAcaWrapper;
        /// <summary>
        /// Starting values for the overclock bindings: the section is collapsed, and its GPU and
        /// CPU parts are hidden (keeping their layout space) until UC_User_P_Scenario_Loaded reads
        /// IsSupOC.
        /// </summary>
        private Visibility isSupportOC = Visibility.Collapsed;
        private Visibility isGPU_SupportOC = Visibility.Hidden;
        private Visibility isCPU_SupportOC = Visibility.Hidden;
        /// <summary>
        /// Set by the first wrapper exception. While it is true, further ExceptionEvent calls do
        /// nothing.
        /// </summary>
        private bool ACA_Error = false;
        /// <summary>
        /// On/off state that UxACAbtn_Click toggles: true after it starts detection, false after
        /// CloseACA.
        /// </summary>
        private bool ACA_Control = false;
        private bool isAC_mode = true;
        /// <summary>
        /// Image elements captured by the Initialized handlers near the end of the class. The
        /// animation workers and the theme code set their Source.
        /// </summary>
        private Image UxSilentImage;
        private Image UxBatteryImage;
        private Image UxBalancedImage;
        private Image UxExtremeImage;
        private Image UxSmartImage;
        private Image UxAcaImage;
        private Image UxIsPer;
        private Image UxisBattery;
        /// <summary>
        /// Smart-auto power value in steps of 10, from 10 to 50. Registry IntelligentPower indexes
        /// 0 to 4 map to it, and it stays 30 when the stored index is outside that range.
        /// </summary>
        private int powerValue = 30;
        /// <summary>
        /// Theme whose files are currently at the end of the frame lists. It starts true because
        /// the constructor first appends dark files, and the theme code compares it with
        /// DataCenter.IsDark to decide whether to swap.
        /// </summary>
        private bool uc_isDark = true;

        /// <summary>
        /// Animation frames per mode. After InitList, each of the first four lists holds 56 frames
        /// (files 103 to 158, indexes 0 to 55), and Smart and Aca hold 44 (indexes 0 to 43). The
        /// workers, completion handlers and theme code all index with these bounds, so a change to
        /// any count must be made in all of them.
        /// </summary>
        private ObservableCollection<BitmapImage> Balance_bmList;
        private ObservableCollection<BitmapImage> Battery_bmList;
        private ObservableCollection<BitmapImage> Performance_bmList;
        private ObservableCollection<BitmapImage> Silent_bmList;
        private ObservableCollection<BitmapImage> Smart_bmList;
        private ObservableCollection<BitmapImage> Aca_bmList;

        /// <summary>
        /// Kind of the mode the user chose last, kept in OldScenarioMode so ACA_Error_BackMode can
        /// return to it. These numbers are only compared and are not the registry Intelligent
        /// values, which are 1 for smart auto, 2 for ACA and 0 for manual.
        /// </summary>
        private enum UserScenarioModeEnum
        {
            SmartAuto = 0,
            ACA = 1,
            HightPerformance = 2,
            Balanced = 3,
            Silent = 4,
            SuperBattery = 5
        }
        /// <summary>
        /// Updated by the manual mode clicks, Smart_Auto_Click and UI_Ini. Ambient_Click leaves it
        /// alone, so during ACA it still holds the mode that was active before.
        /// </summary>
        UserScenarioModeEnum OldScenarioMode = UserScenarioModeEnum.SmartAuto;

        /// <summary>
        /// Starts with an empty handler, so PropertyChanged has a target even before any binding
        /// subscribes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (sender, e) => { };

        protected virtual void OnPropertyChanged(string prop)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }
        /// <summary>
        /// Lights the high-performance indicator in smart auto. WatcherWolf_EventArrived1 sets it
        /// from the registry Mode value.
        /// </summary>
        public bool IsPerformance
        {
            get
            {
                return isPerformance;
            }
            set
            {
                isPerformance = value;
                OnPropertyChanged("IsPerformance");
            }
        }
        public bool IsBattery
        {
            get
            {
                return isBattery;
            }
            set
            {
                isBattery = value;
                OnPropertyChanged("IsBattery");
            }
        }
        /// <summary>
        /// Visibility bindings for the overclock section. Only UC_User_P_Scenario_Loaded changes
        /// them, from the IsSupOC registry value.
        /// </summary>
        public Visibility IsSupportOC
        {
            get
            {
                return isSupportOC;
            }
            set
            {
                isSupportOC = value;
                OnPropertyChanged("IsSupportOC");
            }
        }
        public Visibility IsGPU_SupportOC
        {
            get
            {
                return isGPU_SupportOC;
            }
            set
            {
                isGPU_SupportOC = value;
                OnPropertyChanged("IsGPU_SupportOC");
            }
        }
        public Visibility IsCPU_SupportOC
        {
            get
            {
                return isCPU_SupportOC;
            }
            set
            {
                isCPU_SupportOC = value;
                OnPropertyChanged("IsCPU_SupportOC");
            }
        }
        /// <summary>
        /// The order here matters. Registry-driven settings are read first, and InitializeComponent
        /// fills the Image fields. InitList must then build the frame lists before the RemoveAt
        /// calls, which expect 56 and 44 frames. The theme is applied last.
        /// </summary>
        public UC_User_P_ScenarioIntelligent1()
        {
            // Only a stored IntelligentOSD of 1 sets notShowOSD; any other value, including a
            // missing one, leaves it false.
            if (1 == C_Registry.GetKeyIntValue("Component\\Base Module\\User Scenario\\", "IntelligentOSD"))
            {
                notShowOSD = true;
            }
            // Maps the stored index to a power value: 0 gives 10, 1 gives 20, and so on up to 4,
            // which gives 50. Any other result, for example a missing value, keeps the field's
            // initial 30.
            int intelligentPower = C_Registry.GetKeyIntValue("Component\\Base Module\\User Scenario\\", "IntelligentPower");
            switch (intelligentPower)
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
            // Builds the XAML tree. The Image Initialized handlers run during this call and fill
            // the Ux...Image fields that the theme code below uses.
            InitializeComponent();
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            // The timer is started and stopped at once, so it ends up idle; only ScenarioIndex and
            // MainScenarioIndex start it later to schedule a save.
            shiftTimer = new System.Windows.Forms.Timer();
            shiftTimer.Interval = 500;
            shiftTimer.Tick += ShiftTimer_Tick;
            shiftTimer.Start();
            shiftTimer.Stop();
            // Same idle setup for the slider debounce, which the two slider ValueChanged handlers
            // restart.
            KB_Timer = new System.Windows.Forms.Timer();
            KB_Timer.Interval = 1500;
            KB_Timer.Tick += KB_Timer_Tick;
            KB_Timer.Start();
            KB_Timer.Stop();

            // Must come before the list edits below: it creates all six lists with the light files
            // that every RemoveAt and index here relies on.
            InitList();

            // Each worker passes its loop counter to ReportProgress, and ProgressChanged uses that
            // number directly as a frame index. When a click on the UI thread starts the worker,
            // its ProgressChanged and RunWorkerCompleted handlers run on that thread and can set
            // Image.Source.
            Battery_bw = new System.ComponentModel.BackgroundWorker();
            Battery_bw.WorkerReportsProgress = true; //没有这个属性值为false 那么将不会显示图片
            Battery_bw.WorkerSupportsCancellation = true; //没有这个属性为false 那么将不会结束线程
            Battery_bw.DoWork += new System.ComponentModel.DoWorkEventHandler(Battery_bw_DoWork);
            Battery_bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(Battery_Bw_ProgressChanged);
            Battery_bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(Battery_Bw_RunWorkerCompleted);

            Performance_bw = new System.ComponentModel.BackgroundWorker();
            Performance_bw.WorkerReportsProgress = true; //没有这个属性值为false 那么将不会显示图片
            Performance_bw.WorkerSupportsCancellation = true; //没有这个属性为false 那么将不会结束线程
            Performance_bw.DoWork += new System.ComponentModel.DoWorkEventHandler(Performance_bw_DoWork);
            Performance_bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(Performance_Bw_ProgressChanged);
            Performance_bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(Performance_Bw_RunWorkerCompleted);

            Silent_bw = new System.ComponentModel.BackgroundWorker();
            Silent_bw.WorkerReportsProgress = true; //没有这个属性值为false 那么将不会显示图片过来
            Silent_bw.WorkerSupportsCancellation = true; //没有这个属性为false 那么将不会结束线程
            Silent_bw.DoWork += new System.ComponentModel.DoWorkEventHandler(Silent_bw_DoWork);
            Silent_bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(Silent_Bw_ProgressChanged);
            Silent_bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(Silent_Bw_RunWorkerCompleted);

            // The balanced button's worker is wired to the User_ handlers, which animate
            // UxBalancedImage from Balance_bmList.
            Balanced_bw = new System.ComponentModel.BackgroundWorker();
            Balanced_bw.WorkerReportsProgress = true; //没有这个属性值为false 那么将不会显示图片过来
            Balanced_bw.WorkerSupportsCancellation = true; //没有这个属性为false 那么将不会结束线程
            Balanced_bw.DoWork += new System.ComponentModel.DoWorkEventHandler(User_bw_DoWork);
            Balanced_bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(User_Bw_ProgressChanged);
            Balanced_bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(User_Bw_RunWorkerCompleted);

            smart_bw = new System.ComponentModel.BackgroundWorker();
            smart_bw.WorkerReportsProgress = true; //没有这个属性值为false 那么将不会显示图片
            smart_bw.WorkerSupportsCancellation = true; //没有这个属性为false 那么将不会结束线程
            smart_bw.DoWork += new System.ComponentModel.DoWorkEventHandler(Smart_bw_DoWork);
            smart_bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(Smart_bw_ProgressChanged);
            smart_bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(Smart_bw_RunWorkerCompleted);

            aca_bw = new System.ComponentModel.BackgroundWorker();
            aca_bw.WorkerReportsProgress = true; //没有这个属性值为false 那么将不会显示图片过来
            aca_bw.WorkerSupportsCancellation = true; //没有这个属性为false 那么将不会结束线程
            aca_bw.DoWork += new System.ComponentModel.DoWorkEventHandler(Aca_bw_DoWork);
            aca_bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(Aca_bw_ProgressChanged);
            aca_bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(Aca_bw_RunWorkerCompleted);

            // Swaps the last five frames for dark files, because uc_isDark starts true. Removing
            // indexes 55 down to 51 leaves 51 frames (files 103 to 153), and the loop below
            // appends files 154 to 158 with the _dark suffix, back to 56. Removing from the top
            // index down keeps each lower index valid for the next call.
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

            // Smart: removing indexes 43 to 41 leaves 41 frames (files 11 to 51). The loop then
            // adds files 52, 53 and 54 in dark, back to 44.
            Smart_bmList.RemoveAt(43);
            Smart_bmList.RemoveAt(42);
            Smart_bmList.RemoveAt(41);

            // Aca: removing indexes 43 to 36 leaves 36 frames (Ambient11 to Ambient46). The loop
            // adds Ambient47_dark once for each i from 47 to 54, eight times in all, so indexes 36
            // to 43 all show the same dark image.
            Aca_bmList.RemoveAt(43);
            Aca_bmList.RemoveAt(42);
            Aca_bmList.RemoveAt(41);
            Aca_bmList.RemoveAt(40);
            Aca_bmList.RemoveAt(39);
            Aca_bmList.RemoveAt(38);
            Aca_bmList.RemoveAt(37);
            Aca_bmList.RemoveAt(36);

            // The i > 51 test limits the Smart additions to i = 52, 53 and 54, while the Aca
            // addition runs for all eight values of i.
            for (int i = 47; i < 55; i++)
            {
                if (i > 51)
                {
                    BitmapImage value = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                    Smart_bmList.Add(value);
                }

                BitmapImage Aca_bitmapimage = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient47_dark.png", UriKind.RelativeOrAbsolute));
                Aca_bmList.Add(Aca_bitmapimage);
            }
            // Appends files 154 to 158 to each of the four 56-frame lists, which puts them back at
            // indexes 51 to 55 in the order they were removed.
            for (int i = 154; i < 159; i++)
            {
                BitmapImage value3 = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                Balance_bmList.Add(value3);
                BitmapImage value4 = new BitmapImage(new Uri("Image/PELRAVELCenter/Battery/battery_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                Battery_bmList.Add(value4);
                BitmapImage value5 = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                Performance_bmList.Add(value5);
                BitmapImage value6 = new BitmapImage(new Uri("Image/PELRAVELCenter/Silent/silent_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                Silent_bmList.Add(value6);
            }

            // Only the interval and tick handler are set here; the timer is left stopped.
            ACA_Error_Timer.Interval = 12000;
            ACA_Error_Timer.Tick += new EventHandler(ACA_Error_Timer_Tick);
            ACA_Error_Timer.Stop();
            // Goes through the property, so PropertyChanged is raised and any binding starts from
            // false.
            Detected = false;

            // Watches the Mode value under the User Scenario key. Each change calls
            // WatcherWolf_EventArrived1 on a thread of the watcher, not on the UI thread.
            ManagementEventWatcher matt_watcher = new ManagementEventWatcher(
                  new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'"
                                   + @"AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\User Scenario' "
                                   + "AND ValueName='Mode'"));
            matt_watcher.EventArrived += WatcherWolf_EventArrived1;
            matt_watcher.Start();

            // Applies the current DataCenter theme. The frames and static images are swapped only
            // when the theme differs from uc_isDark. Since uc_isDark is true in the constructor, a
            // swap here happens only for the light theme.
            if (uc_isDark == true)
            {
                if (DataCenter.IsDark == false)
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
                    // Waits in one-second steps until each of the four main lists holds 56 frames,
                    // then one more second, but only while isFirstLoad is false.
                    if (isFirstLoad == false)
                    {
                        while (Balance_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() =>
                            {
                                return false;
                            }, 1000);
                        }
                        while (Battery_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() =>
                            {
                                return false;
                            }, 1000);
                        }
                        while (Performance_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() =>
                            {
                                return false;
                            }, 1000);
                        }
                        while (Silent_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() =>
                            {
                                return false;
                            }, 1000);
                        }
                        SpinWait.SpinUntil(() =>
                        {
                            return false;
                        }, 1000);
                    }
                    // Same index bookkeeping as above, now loading the light files that have no
                    // _dark suffix.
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
                            BitmapImage value = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + i + ".png", UriKind.RelativeOrAbsolute));
                            Smart_bmList.Add(value);
                        }

                        BitmapImage Aca_bitmapimage = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient47.png", UriKind.RelativeOrAbsolute));
                        Aca_bmList.Add(Aca_bitmapimage);
                    }
                    for (int i = 154; i < 159; i++)
                    {
                        BitmapImage value3 = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Balance_bmList.Add(value3);
                        BitmapImage value4 = new BitmapImage(new Uri("Image/PELRAVELCenter/Battery/battery_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(value4);
                        BitmapImage value5 = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Performance_bmList.Add(value5);
                        BitmapImage value6 = new BitmapImage(new Uri("Image/PELRAVELCenter/Silent/silent_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Silent_bmList.Add(value6);
                        BitmapImage value7 = new BitmapImage(new Uri("Image/PELRAVELCenter/User/user_" + i + ".png", UriKind.RelativeOrAbsolute));
                    }
                    // Each Source assignment has its own empty catch, so an exception on one
                    // image, for example a field that is still null, does not skip the rest.
                    try
                    {
                        UxIsPer.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_light.png", UriKind.RelativeOrAbsolute));
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxisBattery.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_light.png", UriKind.RelativeOrAbsolute));
                    }
                    catch
                    {
                    }
                    // Shows each animation's last frame: index 55 for the 56-frame lists and 43
                    // for Smart and Aca.
                    try
                    {
                        UxBalancedImage.Source = Balance_bmList[55];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxBatteryImage.Source = Battery_bmList[55];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxExtremeImage.Source = Performance_bmList[55];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxSilentImage.Source = Silent_bmList[55];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxAcaImage.Source = Aca_bmList[43];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxSmartImage.Source = Smart_bmList[43];
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                // Dark counterpart of the light branch: it puts the _dark files back at the end of
                // each list and loads the dark button images.
                if (DataCenter.IsDark == true)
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
                            BitmapImage value = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                            Smart_bmList.Add(value);
                        }
                        BitmapImage Aca_bitmapimage = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient47_dark.png", UriKind.RelativeOrAbsolute));
                        Aca_bmList.Add(Aca_bitmapimage);
                    }
                    for (int i = 154; i < 159; i++)
                    {
                        BitmapImage value3 = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Balance_bmList.Add(value3);
                        BitmapImage value4 = new BitmapImage(new Uri("Image/PELRAVELCenter/Battery/battery_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(value4);
                        BitmapImage value5 = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Performance_bmList.Add(value5);
                        BitmapImage value6 = new BitmapImage(new Uri("Image/PELRAVELCenter/Silent/silent_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Silent_bmList.Add(value6);
                    }
                    try
                    {
                        UxIsPer.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_dark.png", UriKind.RelativeOrAbsolute));
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxisBattery.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_dark.png", UriKind.RelativeOrAbsolute));
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxBalancedImage.Source = Balance_bmList[55];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxBatteryImage.Source = Battery_bmList[55];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxExtremeImage.Source = Performance_bmList[55];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxSilentImage.Source = Silent_bmList[55];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxAcaImage.Source = Aca_bmList[43];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxSmartImage.Source = Smart_bmList[43];
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the watcher's thread after the Mode value changes. It updates the indicators
        /// only while Intelligent is 1 (smart auto): Mode "1" sets IsPerformance, "4" sets
        /// IsBattery, and any other value clears both. In manual or ACA mode the indicators are
        /// left as they are.
        /// </summary>
        private void WatcherWolf_EventArrived1(object sender, EventArrivedEventArgs e)
        {
            int inti;
            inti = C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent");
            if (inti == 1)
            {
                // Registry.GetValue returns the given default "" when the value is missing under
                // an existing key, and that falls into the default case.
                string modeValue = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Mode", "").ToString();
                switch (modeValue)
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
        /// Stops the timer first, so each start gives exactly one timeout tick.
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
        /// Calls the shared instance's handlers for the saved mode with a null sender, which
        /// switches the mode and registry without starting an animation. For SmartAuto the radio
        /// button is checked first, because Smart_Auto_Click does not check it. For ACA nothing
        /// happens.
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
                case UserScenarioModeEnum.ACA:
                    break;
            }
        }

        /// <summary>
        /// Creates the six frame lists with light files. Smart gets Smart_11 to Smart_54, 44
        /// frames. Aca gets Ambient11 to Ambient47, then Ambient47 again for each i from 48 to 54,
        /// also 44 frames. The other four get files 103 to 158, 56 frames each. Calling it again
        /// replaces the lists and drops any dark frames.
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
                BitmapImage value = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + i + ".png", UriKind.RelativeOrAbsolute));
                Smart_bmList.Add(value);
                if (i > 47)
                {
                    BitmapImage Aca_bitmapimage = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient47.png", UriKind.RelativeOrAbsolute));
                    Aca_bmList.Add(Aca_bitmapimage);
                }
                else
                {
                    BitmapImage Aca_bitmapimage = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient" + i + ".png", UriKind.RelativeOrAbsolute));
                    Aca_bmList.Add(Aca_bitmapimage);
                }
            }
            for (int i = 103; i < 159; i++)
            {
                BitmapImage value3 = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + i + ".png", UriKind.RelativeOrAbsolute));
                Balance_bmList.Add(value3);
                BitmapImage value4 = new BitmapImage(new Uri("Image/PELRAVELCenter/Battery/battery_" + i + ".png", UriKind.RelativeOrAbsolute));
                Battery_bmList.Add(value4);
                BitmapImage value5 = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + ".png", UriKind.RelativeOrAbsolute));
                Performance_bmList.Add(value5);
                BitmapImage value6 = new BitmapImage(new Uri("Image/PELRAVELCenter/Silent/silent_" + i + ".png", UriKind.RelativeOrAbsolute));
                Silent_bmList.Add(value6);
            }
        }

        /// <summary>
        /// Runs when the loop ends or is cancelled, so a cancelled animation still stops on its
        /// last frame, 43.
        /// </summary>
        private void Aca_bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            UxAcaImage.Source = Aca_bmList[43];
        }

        /// <summary>
        /// ProgressPercentage carries the raw loop counter from 0 to 43, not a percentage, and is
        /// used as the frame index.
        /// </summary>
        private void Aca_bw_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            UxAcaImage.Source = Aca_bmList[e.ProgressPercentage];
        }

        /// <summary>
        /// Steps through 44 frames with a 54 ms pause each, 44 × 54 = 2376 ms in all. After
        /// CancelAsync, the next pass sets e.Cancel and returns.
        /// </summary>
        private void Aca_bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            for (int i = 0; i <= 43; i++)
            {
                //如果点击取消按钮通过BackgroundWorker的CancellationPending属性获取到true,对e的Cancel属性进行赋值
                if (aca_bw.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    // A predicate that is never true makes SpinUntil wait out its full timeout, so
                    // this is a plain 54 ms delay.
                    SpinWait.SpinUntil(() =>
                    {
                        return false;
                    }, 54);
                    aca_bw.ReportProgress(i);
                }
            }
        }

        /// <summary>
        /// Same pattern for the smart button: completion and progress both write to UxSmartImage
        /// from Smart_bmList.
        /// </summary>
        private void Smart_bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            UxSmartImage.Source = Smart_bmList[43];
        }

        private void Smart_bw_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            UxSmartImage.Source = Smart_bmList[e.ProgressPercentage];
        }

        /// <summary>
        /// Same 44-frame, 54 ms schedule as the ACA worker; it checks smart_bw's cancellation flag.
        /// </summary>
        private void Smart_bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            for (int i = 0; i <= 43; i++)
            {
                //如果点击取消按钮通过BackgroundWorker的CancellationPending属性获取到true,对e的Cancel属性进行赋值
                if (smart_bw.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    SpinWait.SpinUntil(() =>
                    {
                        return false;
                    }, 54);
                    smart_bw.ReportProgress(i);
                }
            }
        }

        /// <summary>
        /// Steps through 56 frames (0 to 55) with 54 ms each, 56 × 54 = 3024 ms, about three
        /// seconds. The Performance, Silent and balanced workers use the same schedule.
        /// </summary>
        private void Battery_bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            for (int i = 0; i <= 55; i++)
            {
                //如果点击取消按钮通过BackgroundWorker的CancellationPending属性获取到true,对e的Cancel属性进行赋值
                if (Battery_bw.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    SpinWait.SpinUntil(() =>
                    {
                        return false;
                    }, 54);
                    Battery_bw.ReportProgress(i);
                }
            }
        }

        /// <summary>
        /// Drives UxExtremeImage from Performance_bmList through Performance_bw's progress handler.
        /// </summary>
        private void Performance_bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            for (int i = 0; i <= 55; i++)
            {
                //如果点击取消按钮通过BackgroundWorker的CancellationPending属性获取到true,对e的Cancel属性进行赋值
                if (Performance_bw.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    SpinWait.SpinUntil(() =>
                    {
                        return false;
                    }, 54);
                    Performance_bw.ReportProgress(i);
                }
            }
        }

        /// <summary>
        /// Drives UxSilentImage from Silent_bmList through Silent_bw's progress handler.
        /// </summary>
        private void Silent_bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            for (int i = 0; i <= 55; i++)
            {
                //如果点击取消按钮通过BackgroundWorker的CancellationPending属性获取到true,对e的Cancel属性进行赋值
                if (Silent_bw.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    SpinWait.SpinUntil(() =>
                    {
                        return false;
                    }, 54);
                    Silent_bw.ReportProgress(i);
                }
            }
        }

        /// <summary>
        /// This is the work method attached to Balanced_bw, and it checks that worker's
        /// cancellation flag.
        /// </summary>
        private void User_bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            for (int i = 0; i <= 55; i++)
            {
                //如果点击取消按钮通过BackgroundWorker的CancellationPending属性获取到true,对e的Cancel属性进行赋值
                if (Balanced_bw.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    SpinWait.SpinUntil(() =>
                    {
                        return false;
                    }, 54);
                    Balanced_bw.ReportProgress(i);
                }
            }
        }

        /// <summary>
        /// Sets the final frame after the worker ends, whether it finished or was cancelled by
        /// another mode click.
        /// </summary>
        private void Battery_Bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            UxBatteryImage.Source = Battery_bmList[55];
        }

        /// <summary>
        /// The frame index comes straight from the loop counter, 0 to 55.
        /// </summary>
        private void Battery_Bw_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            UxBatteryImage.Source = Battery_bmList[e.ProgressPercentage];
        }

        /// <summary>
        /// Same completion and progress pair for UxExtremeImage.
        /// </summary>
        private void Performance_Bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            UxExtremeImage.Source = Performance_bmList[55];
        }

        private void Performance_Bw_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            UxExtremeImage.Source = Performance_bmList[e.ProgressPercentage];
        }

        /// <summary>
        /// Same completion and progress pair for UxSilentImage.
        /// </summary>
        private void Silent_Bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            UxSilentImage.Source = Silent_bmList[55];

        }

        private void Silent_Bw_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            UxSilentImage.Source = Silent_bmList[e.ProgressPercentage];
        }

        /// <summary>
        /// Same pair for UxBalancedImage, fed by Balanced_bw.
        /// </summary>
        private void User_Bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            UxBalancedImage.Source = Balance_bmList[55];
        }

        private void User_Bw_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            UxBalancedImage.Source = Balance_bmList[e.ProgressPercentage];
        }

        private void IntelACA_Initialize()
        {
        }

        private void Current_KB_Timer_Tick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fires 1500 ms after the last slider edit. Unless a scenario switch is under way, it
        /// copies both slider values into Scenario_Info and sends the record with
        /// SaveScenario_InfoFile. Either way it clears userChangeKB, so the polling loops update
        /// the sliders again.
        /// </summary>
        private void KB_Timer_Tick(object sender, EventArgs e)
        {
            KB_Timer.Stop();
            if (isChangeUserScenario == false)
            {
                Scenario_Info.KB = (int)uxSliderKeyboard.Value;
                Scenario_Info.PB = (int)uxSlider.Value;

                SaveScenario_InfoFile();
            }
            userChangeKB = false;
        }
        /// <summary>
        /// Fires 500 ms after the last scenario switch. It sends the record on a new thread, so the
        /// UI thread does not wait on C_Client, and then clears isScenarioChange so slider changes
        /// count as edits again.
        /// </summary>
        private void ShiftTimer_Tick(object sender, EventArgs e)
        {
            shiftTimer.Stop();
            Thread_Set = new Thread(SaveScenario_IndexMode);
            Thread_Set.Start();
            isScenarioChange = false;
        }
        /// <summary>
        /// Turns a mode number from 1 to 4 into the matching DataCenter mode command for the
        /// "MainUI" target; other numbers send nothing. The switch itself runs later on the
        /// dispatcher.
        /// </summary>
        public void ScenarioIndexWMI(int index)
        {
            this.Dispatcher.BeginInvoke((Action)(() =>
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
            }));
        }

        /// <summary>
        /// Switches the stored scenario without touching the manual radio buttons; smart auto and
        /// the ACA level handler use it. It sets both guards, restarts the 500 ms save debounce,
        /// sets Index for 1 to 4 (other values keep the old Index), then loads that scenario's KB
        /// and PB from the registry.
        /// </summary>
        public void MainScenarioIndex(int index)
        {
            isScenarioChange = true;
            isChangeUserScenario = true;
            shiftTimer.Stop();
            shiftTimer.Start();
            switch (index)
            {
                case 1:
                    Scenario_Info.Index = 1;
                    break;
                case 2:
                    Scenario_Info.Index = 2;
                    break;
                case 3:
                    Scenario_Info.Index = 3;
                    break;
                case 4:
                    Scenario_Info.Index = 4;
                    break;
            }

            getDetail();
            // When this runs on the UI thread, the queued slider update happens after the method
            // returns. isScenarioChange stays true until shiftTimer fires, so the ValueChanged
            // handlers ignore the update.
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                uxSliderKeyboard.Value = Scenario_Info.KB;
                uxSlider.Value = Scenario_Info.PB;
            }));
            isChangeUserScenario = false;
        }

        /// <summary>
        /// Shows a mode change made elsewhere: it checks the matching button, switches between the
        /// smart grid and the manual image, and clears both indicators. Setting IsChecked in code
        /// raises no Click, so no registry write or animation follows. 61 selects smart auto
        /// through the shared instance; any other value changes nothing.
        /// </summary>
        public void wmiScenario(int index)
        {
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                switch (index)
                {
                    case 1:
                        Performance_Mode_Copy.IsChecked = true;
                        uxIntelligentGrid.Visibility = Visibility.Collapsed;
                        UxManualImg.Visibility = Visibility.Visible;
                        IsPerformance = false;
                        IsBattery = false;
                        break;
                    case 2:

                        Balanced_Mode_Copy.IsChecked = true;
                        uxIntelligentGrid.Visibility = Visibility.Collapsed;
                        UxManualImg.Visibility = Visibility.Visible;
                        IsPerformance = false;
                        IsBattery = false;
                        break;
                    case 3:
                        Silent_Mode_Copy.IsChecked = true;
                        uxIntelligentGrid.Visibility = Visibility.Collapsed;
                        UxManualImg.Visibility = Visibility.Visible;
                        IsPerformance = false;
                        IsBattery = false;
                        break;
                    case 4:
                        Battery_Mode.IsChecked = true;
                        uxIntelligentGrid.Visibility = Visibility.Collapsed;
                        UxManualImg.Visibility = Visibility.Visible;
                        IsPerformance = false;
                        IsBattery = false;
                        break;
                    case 61:
                        DataCenter.User_P_ScenarioIntelligent.Smart_Auto.IsChecked = true;
                        uxIntelligentGrid.Visibility = Visibility.Visible;
                        UxManualImg.Visibility = Visibility.Collapsed;
                        IsPerformance = false;
                        IsBattery = false;
                        break;
                }

            }));
        }

        /// <summary>
        /// 变换场景模式
        /// </summary>
        /// <param name="index"></param>
        public void ScenarioIndex(int index)
        {
            // Same sequence as MainScenarioIndex, plus checking the manual button for 1 to 4.
            // Checking it in code raises no Click, so the click handlers that call this method are
            // not entered again.
            isScenarioChange = true;
            isChangeUserScenario = true;
            shiftTimer.Stop();
            shiftTimer.Start();
            switch (index)
            {
                case 1:
                    Performance_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 1;
                    break;
                case 2:

                    Balanced_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 2;
                    break;
                case 3:
                    Silent_Mode_Copy.IsChecked = true;
                    Scenario_Info.Index = 3;
                    break;
                case 4:
                    Battery_Mode.IsChecked = true;
                    Scenario_Info.Index = 4;
                    break;
            }
            getDetail();
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                uxSliderKeyboard.Value = Scenario_Info.KB;
                uxSlider.Value = Scenario_Info.PB;
            }));
            isChangeUserScenario = false;
        }
        /// <summary>
        /// First call returns 9999 and schedules UI_Ini; every later call returns 1 at once. With
        /// MainThread true, UI_Ini starts on Thread_Init, and isMainThread makes it end with
        /// Loaded_UI. With false, UI_Ini is queued on the dispatcher directly and does not call
        /// Loaded_UI.
        /// </summary>
        public int MainEntry(bool MainThread = false)
        {
            if (isRunMainEntry == true)
            {
                return 1;
            }
            isRunMainEntry = true;

            if (MainThread)
            {
                if (Thread_Init == null)
                {
                    this.isMainThread = MainThread;
                    Thread_Init = new Thread(UI_Ini);
                    Thread_Init.Start();

                    if (this.IsVisible)
                    {
                        // If the control is already visible when the init thread starts, asks the
                        // main UI to show.
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                    }
                }
            }
            else
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    UI_Ini();
                }));
            }
            return 9999;
        }

        /// <summary>
        /// Reads the scenario and the graphics switch state and sets the controls. All of it is
        /// queued on the dispatcher, so it runs on the UI thread even when Thread_Init calls it. An
        /// empty reply to CMD_GetScenarioData skips everything, including hooking Loaded and
        /// Unloaded.
        /// </summary>
        private void UI_Ini()
        {

            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                byte[] result = C_Client.SendData(DataCenter.ComponentID, CMD_GetScenarioData);
                if (result.Length != 0)
                {
                    // The reply is read as ASCII JSON for Scenario_Index; the save methods write
                    // it back in the same encoding.
                    Scenario_Info = EX_JSON.JSONDeSerializer<Scenario_Index>(Encoding.ASCII.GetString(result));
                    Fan = Scenario_Info.Fan;
                    uxPerformance.SelectedIndex = Scenario_Info.Performance;
                    Performance = Scenario_Info.Performance;
                    uxSliderKeyboard.Value = Scenario_Info.KB;
                    uxSlider.Value = Scenario_Info.PB;
                    KB = Scenario_Info.KB;
                    PB = Scenario_Info.PB;

                    KB_br_Value = KB;
                    PB_br_Value = PB;

                    // Shows the manual view by default; the smart and ACA cases below switch to
                    // the smart grid.
                    uxIntelligentGrid.Visibility = Visibility.Collapsed;
                    UxManualImg.Visibility = Visibility.Visible;


                    // Intelligent picks the mode family. -1 (absent) is written back as "1" and
                    // smart auto is checked, but the manual image stays shown. 1 is smart auto, 2
                    // is ACA, and 0 is manual, with Scenario_Info.Index choosing the button. Any
                    // other value checks no button.
                    int value = C_Registry.GetKeyIntValue("Component\\Base Module\\User Scenario\\", "Intelligent");
                    switch (value)
                    {
                        case -1:
                            OldScenarioMode = UserScenarioModeEnum.SmartAuto;
                            NativeNamedPipeClient.ConnectNamedPipeServer();
                            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "1");
                            Smart_Auto.IsChecked = true;
                            break;
                        case 1:
                            OldScenarioMode = UserScenarioModeEnum.SmartAuto;
                            uxIntelligentGrid.Visibility = Visibility.Visible;
                            UxManualImg.Visibility = Visibility.Collapsed;
                            Smart_Auto.IsChecked = true;
                            break;
                        case 2:
                            OldScenarioMode = UserScenarioModeEnum.SmartAuto;
                            uxIntelligentGrid.Visibility = Visibility.Visible;
                            UxManualImg.Visibility = Visibility.Collapsed;
                            ACA.IsChecked = true;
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

                    // GetSupportedFlag returns false only for an explicit NotSupported reply, so
                    // an empty or unexpected reply leaves the graphics switch section shown.
                    bool supportFlag = true;
                    supportFlag = GetSupportedFlag("GraphicsSwithc");
                    IsSupported_GraphicsSwithc = supportFlag;

                    if (IsSupported_GraphicsSwithc)
                    {
                        uxGPU_UI.Visibility = Visibility.Visible;
                        uxPopGrid.IsVisibleChanged += UxPopGrid_IsVisibleChanged;

                        // GPUswitchSP equal to 1 selects the newer three-way switch. Its current
                        // state is read from GPUswitchST, and GPUswitchUMA equal to 1 marks the
                        // integrated option as available.
                        int status = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchSP");
                        if (status != -1 && status == 1)
                        {
                            isSupport_New_GPU_Switch = true;
                            currentGPU_Switch_Status = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchST");
                            var UMA_Status = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchUMA");
                            if (UMA_Status == 1)
                            {
                                IsSupport_UMA_Switch = true;
                            }
                        }

                        // Waits one second before asking for VGA_Type. This code runs inside the
                        // dispatcher callback, so the UI thread waits the full second here and one
                        // more second in either retry branch.
                        SpinWait.SpinUntil(() =>
                        {
                            return false;
                        }, 1000);

                        // VGA_Type becomes true when the service reports a positive VGA_Type and
                        // GPU_Switch is 1 or missing (-1). It becomes false when the service
                        // reports 0 and GPU_Switch is 0 or missing. When they disagree, a second
                        // query one second later decides. Example: a reply of 0 with GPU_Switch 1
                        // leads to a wait and a re-query, and a reply of 2 then gives true.
                        if (GetCurrentStatus("VGA_Type") > 0)
                        {
                            string temp_VGA_Type = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "GPU_Switch").ToString();
                            if (temp_VGA_Type == "1" || temp_VGA_Type == "-1")
                            {
                                VGA_Type = true;
                            }
                            else
                            {
                                SpinWait.SpinUntil(() =>
                                {
                                    return false;
                                }, 1000);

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
                            string temp_VGA_Type = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "GPU_Switch").ToString();
                            if (temp_VGA_Type == "0" || temp_VGA_Type == "-1")
                            {
                                VGA_Type = false;
                            }
                            else
                            {
                                SpinWait.SpinUntil(() =>
                                {
                                    return false;
                                }, 1000);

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

                        // Newer switch: checks the button for the stored state. It then hides
                        // integrated unless UMA is 1 and hides discrete when GPUswitchDiscrete is
                        // 0, dropping the row to two columns in either case.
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
                            }
                            int UMA_Status = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchUMA");
                            if (UMA_Status == 1)
                            {
                                uxIntergrated.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                uxSwitchMode.Columns = 2;
                                uxIntergrated.Visibility = Visibility.Collapsed;
                            }
                            int DiscreteStatus = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchDiscrete");
                            if (DiscreteStatus == 0)
                            {
                                uxSwitchMode.Columns = 2;
                                uxDiscrete.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                uxDiscrete.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            // Older switch: only hybrid and discrete exist, and VGA_Type chooses
                            // between them.
                            uxSwitchMode.Columns = 2;
                            uxIntergrated.Visibility = Visibility.Collapsed;
                            if (!VGA_Type)
                            {
                                uxMSHyberid.IsChecked = true;
                            }
                            else
                            {
                                uxDiscrete.IsChecked = true;
                            }
                        }
                    }


                    // Only the MainThread path of MainEntry sets isMainThread, so only then is the
                    // Loaded logic run here directly.
                    if (isMainThread == true)
                    {
                        Loaded_UI();
                    }

                    // Hooked here, after a non-empty scenario reply, rather than in the
                    // constructor. MainEntry's guard lets UI_Ini run once, so the handlers are
                    // added once.
                    this.Loaded += UC_User_P_Scenario_Loaded;
                    this.Unloaded += UC_User_P_Scenario_Unloaded;
                }

            }));
        }

        /// <summary>
        /// Turns the checked GPU button into the switch code: discrete is 1, hybrid is 0, and
        /// anything else is 2 (integrated).
        /// </summary>
        private int getCurrentUserGpuIndex()
        {
            if (uxDiscrete.IsChecked == true)
            {
                return 1;
            }
            if (uxMSHyberid.IsChecked == true)
            {
                return 0;
            }
            return 2;
        }

        /// <summary>
        /// Thread_Set body. It takes "name;status", for example "GraphicsSwithc;1", and sends
        /// "Set;GraphicsSwithc;1" as UTF-8 after the general-settings opcode. A string with no
        /// semicolon makes the index 1 access throw.
        /// </summary>
        private void SetStatus(object obj)
        {
            string[] _GpuMode = (obj as string).Split(';');
            string name = _GpuMode[0];
            string status = _GpuMode[1];
            byte[] result;
            byte[] array = System.Text.Encoding.UTF8.GetBytes(string.Join(";", "Set", name, status));
            result = C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(array));
        }

        /// <summary>
        /// Runs when the graphics-switch popup is hidden. If the popup returned true, the choice is
        /// written to GPUswitchCH, sent by SetStatus on a new thread and confirmed two seconds
        /// later through VGA_BIOS_Status; otherwise the previous radio button is restored.
        /// bool_Graphics_switch is cleared at the end so a new popup can open.
        /// </summary>
        private void UxPopGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (uxPopGrid.Visibility == Visibility.Hidden)
            {
                if (GSW != null)
                {
                    if (GSW.returnValue == true)
                    {
                        int index = getCurrentUserGpuIndex();
                        NativeNamedPipeClient.ConnectNamedPipeServer();
                        NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "GPUswitchCH", index.ToString());
                        Thread_Set = new Thread(SetStatus);
                        Thread_Set.Start(string.Join(";", "GraphicsSwithc", index));

                        // The pause runs on the UI thread and gives the SetStatus thread two
                        // seconds to send its request before the status is read.
                        Thread.Sleep(2000);

                        if (GetCurrentStatus("VGA_BIOS_Status") == 1)
                        {
                            try
                            {
                                // shutdown.exe with -f -s -t 0 forces applications closed and
                                // shuts the machine down with no delay. If the process cannot
                                // start, the user is asked to restart instead.
                                Process.Start("C:\\WINDOWS\\system32\\shutdown.exe", "-f -s -t 0");
                            }
                            catch
                            {
                                System.Windows.Forms.MessageBox.Show("Please restart computer to apply this setting.");
                            }
                        }
                        else
                        {
                            // The confirmation did not report 1: the user is told, and the
                            // selection from before the click is restored.
                            System.Windows.Forms.MessageBox.Show("Process is fail, please try again.");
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
                                }
                            }
                            else
                            {
                                // The older switch has only two buttons, so the one not checked
                                // now is the one that was checked before the click.
                                if (uxMSHyberid.IsChecked == true)
                                {
                                    uxDiscrete.IsChecked = true;
                                }
                                else
                                {
                                    uxMSHyberid.IsChecked = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The popup was dismissed without confirmation: the same restoration as
                        // the failure path, without a message.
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
                            }
                        }
                        else
                        {
                            if (uxMSHyberid.IsChecked == true)
                            {
                                uxDiscrete.IsChecked = true;
                            }
                            else
                            {
                                uxMSHyberid.IsChecked = true;
                            }
                        }
                    }
                    bool_Graphics_switch = false;
                }
            }
        }

        /// <summary>
        /// Attaches to the shared ACA wrapper. It stops and unregisters any earlier detection,
        /// subscribes to the wrapper events and toggles detection through UxACAbtn_Click. Because
        /// that click toggles, calling this while ACA_Control is true turns detection off. Any
        /// exception, including one from a null instance, shows "Error :GlobalInstance".
        /// </summary>
        public void IntealACA_Ini()
        {
            try
            {
                _intelAcaWrapper = IntelAcaWrapper_UWP.IntelAcaWrapper.GlobalInstance;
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

        /// <summary>
        /// ACA level events, handled on the UI thread. While the ACA button is checked, level 0
        /// selects scenario 3, level 1 selects 2 and level 2 selects 1 through MainScenarioIndex;
        /// other levels leave the scenario alone. The first text update shows the previous level
        /// and the second shows the new one.
        /// </summary>
        private void _intelAcaWrapper_AcaEventReceived(object sender, System.EventArgs e)
        {

            Dispatcher.BeginInvoke((Action)(() =>
            {


                dbValue.Text = "DB :" + _intelAcaWrapper._db;
                dbLeval.Text = "Leval :" + AcaLeval;
                if (ACA.IsChecked == true)
                {
                    // The level is read only while ACA is checked; otherwise AcaLeval keeps its
                    // last value.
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

            }));

        }

        /// <summary>
        /// Acts only while ACA_Error is false. On the UI thread it fetches the instance again, and
        /// if the detector lists sounds, it resets the thresholds to 30 and 40 dB and restarts
        /// detection. The handlers are removed before they are added back, so each stays attached
        /// once.
        /// </summary>
        private void _intelAcaWrapper_ExceptionEvent(object sender, System.EventArgs e)
        {
            if (ACA_Error == false)
            {
                ACA_Error = true;
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    dbValue.Text = "Error";
                    _intelAcaWrapper = IntelAcaWrapper_UWP.IntelAcaWrapper.GlobalInstance;
                    if (detectorGetCaps() == true)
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
                }));
            }
        }

        /// <summary>
        /// Writes Threshold_1 or Threshold_2 through the named pipe as a linear value from
        /// ConvertDbToPCM. Any other index, or a failed pipe connection, writes nothing and returns
        /// false. Example: SetThreshold(1, 30) writes Threshold_1 = 32.
        /// </summary>
        public bool SetThreshold(int ThresholdIndex, int ThresholdValueInDB)
        {
            bool result = false;
            if (NativeNamedPipeClient.ConnectNamedPipeServer())
            {
                if (ThresholdIndex == 1 || ThresholdIndex == 2)
                {
                    result = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SYSTEM\CurrentControlSet\Services\IntelAudioService\Parameters", string.Format("Threshold_{0}", ThresholdIndex), ConvertDbToPCM(ThresholdValueInDB).ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Converts decibels to a linear amplitude as 10^(db/20), rounded. 30 dB gives 10^1.5 ≈
        /// 31.62, so 32; 40 dB gives 100. Dividing by 20.0 keeps the math in floating point, where
        /// integer division would make 30/20 equal 1.
        /// </summary>
        public int ConvertDbToPCM(int db)
        {
            return (int)(Math.Round(Math.Pow(10, (db / 20.0))));
        }

        /// <summary>
        /// True only when DetectorGetCaps succeeds and the wrapper lists at least one detectable
        /// sound; any exception gives false. Each step overwrites dbValue, so the text shows the
        /// last step reached.
        /// </summary>
        private bool detectorGetCaps()
        {
            bool result = false;

            try
            {
                bool status = _intelAcaWrapper.DetectorGetCaps();
                dbValue.Text = ".DetectorGetCaps: " + status.ToString();
                if (status)
                {
                    uint numDetectable = _intelAcaWrapper._acaSoundList.SoundsCount;
                    dbValue.Text = ".SoundsCount: " + numDetectable;
                    if (numDetectable > 0)
                    {
                        result = true;
                    }
                }

            }
            catch (Exception)
            {
            }


            return result;
        }
        /// <summary>
        /// Polling loop with an event-handler signature. Every 1.5 seconds, while the control is
        /// visible and no slider edit is pending, it sets uxSlider to the stored PB of the current
        /// scenario. An interrupt wakes the sleep early, and the loop then re-checks isVisual.
        /// </summary>
        private void WatcherWolf_EventArrived(object sender, System.Management.EventArrivedEventArgs e0)
        {
            while (isVisual == true)
            {
                if (userChangeKB == false)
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
                    // The slider is set through the dispatcher because this loop runs off the UI
                    // thread.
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
        /// Does nothing during a scenario switch. Otherwise, a value that differs from the stored
        /// PB marks a user edit and restarts the 1500 ms KB_Timer, so a drag leads to one save
        /// after it stops.
        /// </summary>
        private void UxSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (isScenarioChange == true)
                return;
            if (getPB_Value() != (int)uxSlider.Value)
            {
                userChangeKB = true;
                KB_Timer.Stop();
                KB_Timer.Start();
            }
        }

        /// <summary>
        /// Stops everything tied to visibility. It wakes and drops Thread_Timer, drops a slider
        /// save still waiting on KB_Timer, and clears isVisual so the polling loops end at their
        /// next check.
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
        /// One-time first-load handshake: clears DataCenter.isFistLoad, notifies the main UI and
        /// the base module, and starts InitLoading on Thread_FirstLoad.
        /// </summary>
        public void checkLoad()
        {
            if (DataCenter.isFistLoad == true)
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

        /// <summary>
        /// Only waits one second, on its own thread.
        /// </summary>
        public void InitLoading()
        {
            SpinWait.SpinUntil(() =>
            {
                return false;
            }, 1000);
        }


        /// <summary>
        /// While DataCenter.isFistLoad is still true, runs the Loaded logic directly with null
        /// arguments.
        /// </summary>
        public void Loaded_UI()
        {
            if (DataCenter.isFistLoad == true)
            {
                UC_User_P_Scenario_Loaded(null, null);
            }
        }


        /// <summary>
        /// Loaded handler, also called with nulls by Loaded_UI. It marks the control visible and
        /// does the one-time overclock and whisper-mode setup. It reloads the language when the
        /// display LCID changed, and swaps the theme frames when DataCenter.IsDark no longer
        /// matches uc_isDark.
        /// </summary>
        public void UC_User_P_Scenario_Loaded(object sender, RoutedEventArgs e)
        {


            if (DataCenter.isFistLoad == true)
            {
                DataCenter.isFistLoad = false;
                DataCenter.Transfer_ToUI("Base Module", DataCenter.CMD_Base_Load);
            }
            Grid_Main.Visibility = Visibility.Visible;
            isVisual = true;
            Scenario_Info.IsLoad = true;
            if (isFirstLoad == false)
            {
                isFirstLoad = true;

                // IsSupOC 1 shows the GPU part, 2 the CPU part and 3 both; each of these also
                // shows the section. -1 or any other value keeps the defaults.
                int sup = C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "IsSupOC");
                if (sup != -1)
                {
                    switch (sup)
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
                    }
                }

                // When WhisperModeEnable exists, the whisper control is shown unless the value is
                // "0", and a watcher keeps it updated from then on. When the value is absent,
                // neither happens.
                if (Registry.GetValue(str_OnePELRAVEL_GeneralSetting_registry, "WhisperModeEnable", null) != null)
                {
                    if (Registry.GetValue(str_OnePELRAVEL_GeneralSetting_registry, "WhisperModeEnable", "0").ToString() == "0")
                    {
                        uxWhisperModeSP1.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        uxWhisperModeSP1.Visibility = Visibility.Visible;
                    }
                    ManagementEventWatcher matt_watcher = new ManagementEventWatcher(
                              new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'"
                                               + @"AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting' "
                                               + "AND ValueName='WhisperModeEnable'"));
                    matt_watcher.EventArrived += WatcherWhisperMode_EventArrived;
                    matt_watcher.Start();

                }
            }
            // Reloads the localized strings only when the display language changed since the last
            // check, and records the new LCID.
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

            // Theme swap with the same frame bookkeeping as the constructor. The last five frames
            // of the four main lists, the last three Smart frames and the last eight Aca frames
            // are replaced by the other theme's files, and each list ends at its original count.
            if (uc_isDark == true)
            {
                if (DataCenter.IsDark == false)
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

                    if (isFirstLoad == false)
                    {
                        while (Balance_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() =>
                            {
                                return false;
                            }, 1000);
                        }
                        while (Battery_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() =>
                            {
                                return false;
                            }, 1000);
                        }
                        while (Performance_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() =>
                            {
                                return false;
                            }, 1000);
                        }
                        while (Silent_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() =>
                            {
                                return false;
                            }, 1000);
                        }
                        SpinWait.SpinUntil(() =>
                        {
                            return false;
                        }, 1000);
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
                            BitmapImage value = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + i + ".png", UriKind.RelativeOrAbsolute));
                            Smart_bmList.Add(value);
                        }
                        BitmapImage Aca_bitmapimage = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient47.png", UriKind.RelativeOrAbsolute));
                        Aca_bmList.Add(Aca_bitmapimage);
                    }
                    for (int i = 154; i < 159; i++)
                    {
                        BitmapImage value3 = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Balance_bmList.Add(value3);
                        BitmapImage value4 = new BitmapImage(new Uri("Image/PELRAVELCenter/Battery/battery_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(value4);
                        BitmapImage value5 = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Performance_bmList.Add(value5);
                        BitmapImage value6 = new BitmapImage(new Uri("Image/PELRAVELCenter/Silent/silent_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Silent_bmList.Add(value6);
                        BitmapImage value7 = new BitmapImage(new Uri("Image/PELRAVELCenter/User/user_" + i + ".png", UriKind.RelativeOrAbsolute));
                    }
                    try
                    {
                        UxIsPer.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_light.png", UriKind.RelativeOrAbsolute));
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxisBattery.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_light.png", UriKind.RelativeOrAbsolute));
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxBalancedImage.Source = Balance_bmList[55];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxBatteryImage.Source = Battery_bmList[55];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxExtremeImage.Source = Performance_bmList[55];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxSilentImage.Source = Silent_bmList[55];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxAcaImage.Source = Aca_bmList[43];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxSmartImage.Source = Smart_bmList[43];
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                // Dark counterpart, used when the control was showing light frames and DataCenter
                // now reports dark.
                if (DataCenter.IsDark == true)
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
                            BitmapImage value = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                            Smart_bmList.Add(value);
                        }
                        BitmapImage Aca_bitmapimage = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient47_dark.png", UriKind.RelativeOrAbsolute));
                        Aca_bmList.Add(Aca_bitmapimage);
                    }
                    for (int i = 154; i < 159; i++)
                    {
                        BitmapImage value3 = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Balance_bmList.Add(value3);
                        BitmapImage value4 = new BitmapImage(new Uri("Image/PELRAVELCenter/Battery/battery_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(value4);
                        BitmapImage value5 = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Performance_bmList.Add(value5);
                        BitmapImage value6 = new BitmapImage(new Uri("Image/PELRAVELCenter/Silent/silent_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Silent_bmList.Add(value6);
                    }
                    try
                    {
                        UxIsPer.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_dark.png", UriKind.RelativeOrAbsolute));
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxisBattery.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_dark.png", UriKind.RelativeOrAbsolute));
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxBalancedImage.Source = Balance_bmList[55];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxBatteryImage.Source = Battery_bmList[55];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxExtremeImage.Source = Performance_bmList[55];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxSilentImage.Source = Silent_bmList[55];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxAcaImage.Source = Aca_bmList[43];
                    }
                    catch
                    {
                    }
                    try
                    {
                        UxSmartImage.Source = Smart_bmList[43];
                    }
                    catch
                    {
                    }
                }
            }
        }


        /// <summary>
        /// Reads the value on the watcher's thread and sets visibility through the dispatcher. A
        /// missing value reads as "0" and hides the control.
        /// </summary>
        private void WatcherWhisperMode_EventArrived(object sender, System.Management.EventArrivedEventArgs e0)
        {
            string WhisperModeEnable = Registry.GetValue(str_OnePELRAVEL_GeneralSetting_registry, "WhisperModeEnable", "0").ToString();
            Dispatcher.BeginInvoke((Action)(() =>
            {
                if (WhisperModeEnable == "0")
                {
                    uxWhisperModeSP1.Visibility = Visibility.Collapsed;
                }
                else
                {
                    uxWhisperModeSP1.Visibility = Visibility.Visible;
                }
            }));
        }

        /// <summary>
        /// Keyboard counterpart of UxSlider_ValueChanged, compared against the stored KB and
        /// restarting the same KB_Timer.
        /// </summary>
        private void uxSliderKeyboard_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (isScenarioChange == true)
                return;
            if (getKB_Value() != (int)uxSliderKeyboard.Value)
            {
                userChangeKB = true;
                KB_Timer.Stop();
                KB_Timer.Start();
            }
        }

        #region --- Object for data binding. ---

        /// <summary>
        /// Bound to uxPerformance. UI_Ini and ReSetBtn_Click set it from Scenario_Info.Performance.
        /// </summary>
        public int Performance
        {
            get
            {
                return _performance;
            }
            set
            {
                _performance = value;
                OnPropertyChanged("Performance");
            }
        }
        public int KB
        {
            get
            {
                return _KB;
            }
            set
            {
                _KB = value;
                OnPropertyChanged("KB");
            }
        }
        public int PB
        {
            get
            {
                return _PB;
            }
            set
            {
                _PB = value;
                OnPropertyChanged("PB");
            }
        }
        public int Fan
        {
            get
            {
                return _fan;
            }
            set
            {
                _fan = value;
                OnPropertyChanged("Fan");
            }
        }
        #endregion
        /// <summary>
        /// When a fan entry is selected, counts the change with setRecord and writes the index as
        /// Fan under 1_Scenario. With no selection (-1), both steps are skipped. Scenario_Info is
        /// sent through SaveScenario_InfoFile in both cases.
        /// </summary>
        private void UxFan_SelectionChanged1(object sender, SelectionChangedEventArgs e)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer();
            if (uxFan.SelectedIndex != -1)
            {
                setRecord("4a");
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\1_Scenario", "Fan", uxFan.SelectedIndex.ToString());
            }
            SaveScenario_InfoFile();
        }

        /// <summary>
        /// Counter under the Record key. A missing value (-1) becomes 1; otherwise the stored
        /// number plus one is written, so 4 becomes 5.
        /// </summary>
        static private void setRecord(string key)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer();
            string strRegPath = @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\Record";

            int curKeyIntValue = C_Registry.GetKeyIntValue(@"Component\Base Module\Record", key);

            if (curKeyIntValue.ToString() == "-1")
            {
                curKeyIntValue = 1;
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, strRegPath, key, curKeyIntValue.ToString());
            }
            else
            {
                int value = Convert.ToInt32(curKeyIntValue) + 1;
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, strRegPath, key, value.ToString());
            }
        }


        /// <summary>
        /// Sends "Get;name" and expects "Get;name;value" back. It returns the value only when the
        /// reply repeats the name and the value parses as a positive integer; any other reply,
        /// including an empty one, gives 0. Example: "Get;VGA_BIOS_Status;1" returns 1, and
        /// "Get;VGA_Type;0" returns 0.
        /// </summary>
        private int GetCurrentStatus(string name)
        {
            byte[] result;
            result = null;
            byte[] array = System.Text.Encoding.UTF8.GetBytes(string.Join(";", "Get", name));
            result = C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(array));
            if (result.Length != 0)
            {
                string[] getData = System.Text.Encoding.UTF8.GetString(result).Split(';');
                if (getData != null && getData.Length > 2)
                    if (getData[0].Equals("Get") && getData[1].Equals(name))
                        if (Int32.TryParse(getData[2], out int status) && status > 0)
                            return status;
            }
            return 0;
        }


        /// <summary>
        /// Polling loop like WatcherWolf_EventArrived, but it reloads both KB and PB for the
        /// current scenario, moves only the keyboard slider, and sends CMD_GetKB on each pass
        /// without a pending edit.
        /// </summary>
        private void Brightness()
        {
            while (isVisual == true)
            {
                if (userChangeKB == false)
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
                    if (userChangeKB == false)
                    {
                        byte[] result;
                        result = C_Client.SendData(DataCenter.ComponentID, CMD_GetKB);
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
        /// Stored PB of the current scenario, read from its numbered registry key; an Index outside
        /// 0 to 5 returns 0. The slider handler compares against this to tell a user edit from a
        /// value the code set.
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
            }
            return 0;
        }
        /// <summary>
        /// KB counterpart of getPB_Value, with the same key choice and the same 0 for other
        /// indexes.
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
            }
            return 0;
        }

        /// <summary>
        /// When a wrapper exists, stops detection and unregisters notifications. The instance is
        /// kept, so UxACAbtn_Click can start it again.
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
        /// Copies KB and PB of the current scenario from the registry into Scenario_Info; an Index
        /// outside 0 to 5 leaves both values as they were.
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

        /// <summary>
        /// First click creates the overclock panel with the current Index, themes it light when
        /// needed and adds it to the smart-auto grid. Later clicks pass the current Index, refresh
        /// its overclock state and show it again.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (setting == null)
            {
                setting = new OC_OptionIntelligent_Window(IsCPU_SupportOC, IsGPU_SupportOC, Scenario_Info.Index);
                if (DataCenter.IsDark == false)
                {
                    setting.ChengeUI_Color(false);
                }
                uxSmartAuto_Grid.Children.Add(setting);
            }
            else
            {
                setting.ScenarioMode = Scenario_Info.Index;
                setting.checkOC_Satatus();
                setting.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Refreshes the fan display in the overclock panel when Intelligent is anything but 1 or
        /// 2, the scenario is 1 and the panel exists. The 600 ms wait runs on the dispatcher before
        /// checkFan.
        /// </summary>
        public void WMI_CoolerBoost()
        {
            var coolerValue = C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent");
            switch (coolerValue)
            {
                case 1:
                    break;
                case 2:
                    break;
                case -1:
                default:
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        if (Scenario_Info.Index == 1 && setting != null)
                        {
                            SpinWait.SpinUntil(() =>
                            {
                                return false;
                            }, 600);
                            setting.checkFan();
                        }
                    }));
                    break;
            }

        }
        /// <summary>
        /// Performance_Mode
        /// </summary>
        public void Performance_Mode_Copy_Click(object sender, RoutedEventArgs e)
        {
            // The four manual buttons share this sequence: show the manual image, store
            // Intelligent 0, switch the scenario, remember the mode for ACA_Error_BackMode, cancel
            // the other animations, clear the indicators, then toggle this button's own animation.
            uxIntelligentGrid.Visibility = Visibility.Collapsed;
            UxManualImg.Visibility = Visibility.Visible;
            NativeNamedPipeClient.ConnectNamedPipeServer();
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "0");
            ScenarioIndex(1);
            OldScenarioMode = UserScenarioModeEnum.HightPerformance;
            Battery_bw.CancelAsync();
            Balanced_bw.CancelAsync();
            Silent_bw.CancelAsync();
            aca_bw.CancelAsync();
            smart_bw.CancelAsync();
            IsPerformance = false;
            IsBattery = false;

            // A click while this animation runs cancels it, and its completion handler jumps to
            // the last frame. A null sender, as from ACA_Error_BackMode, switches the mode without
            // animating.
            if (Performance_bw.IsBusy)
            {
                Performance_bw.CancelAsync();
            }
            else
            {
                if (sender != null) //if sender = null means initial
                    Performance_bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Balanced_Mode
        /// </summary>
        public void Balanced_Mode_Copy_Click(object sender, RoutedEventArgs e)
        {
            uxIntelligentGrid.Visibility = Visibility.Collapsed;
            UxManualImg.Visibility = Visibility.Visible;
            NativeNamedPipeClient.ConnectNamedPipeServer();
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "0");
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
                if (sender != null) //if sender = null means initial
                    Balanced_bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Silent_Mode
        /// </summary>
        public void Silent_Mode_Copy_Click(object sender, RoutedEventArgs e)
        {
            // Silent stores OldScenarioMode before switching and the other manual buttons after;
            // the order makes no difference, because ScenarioIndex does not read it.
            uxIntelligentGrid.Visibility = Visibility.Collapsed;
            UxManualImg.Visibility = Visibility.Visible;
            NativeNamedPipeClient.ConnectNamedPipeServer();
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
                Silent_bw.CancelAsync();
            else
            {
                if (sender != null) //if sender = null means initial
                    Silent_bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// SuperBattery
        /// </summary>
        public void Battery_Mode_Click(object sender, RoutedEventArgs e)
        {
            uxIntelligentGrid.Visibility = Visibility.Collapsed;
            UxManualImg.Visibility = Visibility.Visible;
            NativeNamedPipeClient.ConnectNamedPipeServer();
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
                Battery_bw.CancelAsync();
            else
            {
                if (sender != null) //if sender = null means initial
                    Battery_bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Save_Scenario_Info
        /// </summary>
        private void SaveScenario_IndexMode()
        {
            // Serializes Scenario_Info to ASCII JSON and sends it after the opcode, using the
            // opcode array itself as the buffer. Array.Resize keeps the first two bytes and sets
            // the length to exactly 2 plus the JSON length, so 120 bytes of JSON give 122. A
            // shorter message therefore leaves no old bytes at the end.
            byte[] array = Encoding.ASCII.GetBytes(EX_JSON.JSONSerializer<Scenario_Index>(Scenario_Info));
            Array.Resize<byte>(ref CMD_SetScenarioMode, 2 + array.Length);
            Array.Copy(array, 0, CMD_SetScenarioMode, 2, array.Length);
            C_Client.SendData(DataCenter.ComponentID, CMD_SetScenarioMode);
        }

        private void SaveScenario_InfoFile()
        {
            // Same packing as SaveScenario_IndexMode, with the scenario-data opcode; KB_Timer_Tick
            // and the fan selection call it.
            byte[] array = Encoding.ASCII.GetBytes(EX_JSON.JSONSerializer<Scenario_Index>(Scenario_Info));
            Array.Resize<byte>(ref CMD_SetScenarioData, 2 + array.Length);
            Array.Copy(array, 0, CMD_SetScenarioData, 2, array.Length);
            C_Client.SendData(DataCenter.ComponentID, CMD_SetScenarioData);
        }

        public void SaveOSD_Mode()
        {
            // Same packing with the OSD opcode; it is public, so other classes can send the record
            // this way.
            byte[] array = Encoding.ASCII.GetBytes(EX_JSON.JSONSerializer<Scenario_Index>(Scenario_Info));
            Array.Resize<byte>(ref CMD_SetOSD_Reg, 2 + array.Length);
            Array.Copy(array, 0, CMD_SetOSD_Reg, 2, array.Length);
            C_Client.SendData(DataCenter.ComponentID, CMD_SetOSD_Reg);
        }

        private void UxRightBtn_Click(object sender, RoutedEventArgs e)
        {
            if (uxSlider.Value >= uxSlider.MaxWidth)
            {
                return;
            }
            // Each step raises UxSlider_ValueChanged, which restarts the KB_Timer save when the
            // new value differs from the stored PB.
            uxSlider.Value++;
        }

        private void UxLeftBtn_Click(object sender, RoutedEventArgs e)
        {
            if (uxSlider.Value >= uxSlider.MaxWidth)
            {
                return;
            }
            uxSlider.Value--;
        }

        private void UxRightBtnKB_Click(object sender, RoutedEventArgs e)
        {
            if (uxSliderKeyboard.Value >= uxSliderKeyboard.MaxWidth)
            {
                return;
            }
            // Each step raises uxSliderKeyboard_ValueChanged, which restarts the same save
            // debounce.
            uxSliderKeyboard.Value++;
        }

        private void UxLeftBtnKB_Click(object sender, RoutedEventArgs e)
        {
            if (uxSliderKeyboard.Value >= uxSliderKeyboard.MaxWidth)
            {
                return;
            }
            uxSliderKeyboard.Value--;
        }

        /// <summary>
        /// Sends "IsSupport;name". It returns false only for the exact reply
        /// "IsSupport;name;NotSupported", so an empty or unexpected reply counts as supported.
        /// </summary>
        private bool GetSupportedFlag(string name)
        {
            byte[] array = System.Text.Encoding.UTF8.GetBytes(string.Join(";", "IsSupport", name));
            bool isSupported = true;
            byte[] result = C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(array));
            if (result.Length != 0)
            {
                string[] getData = System.Text.Encoding.UTF8.GetString(result).Split(';');
                if (getData != null && getData.Length > 2)
                    if (getData[0].Equals("IsSupport") && getData[1].Equals(name) && getData[2].Equals("NotSupported"))
                        isSupported = false;
            }
            return isSupported;
        }

        /// <summary>
        /// Resets the sliders for the current scenario. Panel brightness becomes 69 with HDR
        /// support or 40 without for scenarios 0 to 3, 10 for scenario 4 and 40 for scenario 5.
        /// Keyboard becomes 0 for 0, 4 and 5 and 3 for 1 to 3. Scenario 1 also resets the fan
        /// choice, and scenario 3 sets Performance to 2. The results are copied into Scenario_Info.
        /// </summary>
        private void ReSetBtn_Click(object sender, RoutedEventArgs e)
        {
            // HDR support comes from the general settings page when DataCenter has one, otherwise
            // from this control's own field.
            bool hdrSupported = DataCenter.General_Setting_P != null ? DataCenter.General_Setting_P.IsSupported_HDR : IsSupported_HDR;
            double defaultPB = hdrSupported ? 69 : 40;
            switch (Scenario_Info.Index)
            {
                case 0:
                    uxSlider.Value = defaultPB;
                    uxSliderKeyboard.Value = 0;
                    break;
                case 1:
                    uxSlider.Value = defaultPB;
                    uxSliderKeyboard.Value = 3;
                    uxFan.SelectedIndex = 0;
                    break;
                case 2:
                    uxSlider.Value = defaultPB;
                    uxSliderKeyboard.Value = 3;
                    break;
                case 3:
                    uxSlider.Value = defaultPB;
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
            Scenario_Info.KB = (int)uxSliderKeyboard.Value;
            Scenario_Info.PB = (int)uxSlider.Value;
        }

        /// <summary>
        /// Opens the fan window as a modal dialog owned by the active window, sized and placed
        /// through C_ScreenView; the call blocks until the dialog closes.
        /// </summary>
        private void UxFan1_Click(object sender, RoutedEventArgs e)
        {
            Window activeWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            UC_P_AdvanceFan_Window fanWindow = new UC_P_AdvanceFan_Window { Owner = activeWindow };
            C_ScreenView.TransferWindowSize(fanWindow, 3264, 1836);
            C_ScreenView.TransferWindowPostion(fanWindow, activeWindow.Left, activeWindow.Top);
            fanWindow.ShowDialog();
        }

        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Scales each text block once, the first time it becomes visible, with Tag marking it as
        /// done. Sizes follow the main window height measured against 1836: at 918 pixels the font
        /// is 918 / 1836 × 36 = 18, and each margin is 50 × 918 / 1836 = 25.
        /// </summary>
        private void TextBlock_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            TextBlock textBlock = sender as TextBlock;
            if (textBlock.Tag == null)
            {
                textBlock.Tag = false;
                textBlock.FontSize = Application.Current.MainWindow.ActualHeight / 1836 * 36;
                double margin = 50 * Application.Current.MainWindow.ActualHeight / 1836;
                textBlock.Margin = new Thickness(margin, margin, margin, margin);
            }
        }

        /// <summary>
        /// Toggles ambient detection. When it is on, the click stops it and turns it off. When it
        /// is off, the click turns it on. If the detector lists sounds, it writes the 30 and 40 dB
        /// defaults only when Threshold_1 is missing, then registers and starts detection.
        /// Otherwise it stops again and stays off.
        /// </summary>
        private void UxACAbtn_Click(object sender, RoutedEventArgs e)
        {
            if (ACA_Control)
            {
                CloseACA();
                ACA_Control = false;
                return;
            }
            ACA_Control = true;
            if (detectorGetCaps())
            {
                if (Registry.GetValue(str_ACA_registry, "Threshold_1", null) == null)
                {
                    SetThreshold(1, 30);
                    SetThreshold(2, 40);
                }
                _intelAcaWrapper.RegisterNotificationHandle();
                bool status = _intelAcaWrapper.StartSoundDetect();
                dbValue.Text = ".Status: " + status.ToString();
                return;
            }
            CloseACA();
            ACA_Control = false;
        }

        /// <summary>
        /// Smart_Auto
        /// </summary>
        public void Smart_Auto_Click(object sender, RoutedEventArgs e)
        {
            // Returns when the stored mode is already smart auto, so a repeated click, or
            // ACA_Error_BackMode after it checks the button, does nothing more.
            if (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent") == 1)
            {
                return;
            }
            OldScenarioMode = UserScenarioModeEnum.SmartAuto;
            NativeNamedPipeClient.ConnectNamedPipeServer();
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "1");
            // Smart auto starts from scenario 2 through the shared instance's MainScenarioIndex,
            // which leaves the manual buttons unchecked.
            DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index = 2;
            DataCenter.User_P_ScenarioIntelligent.MainScenarioIndex(2);
            uxIntelligentGrid.Visibility = Visibility.Visible;
            UxManualImg.Visibility = Visibility.Collapsed;
            Silent_bw.CancelAsync();
            Performance_bw.CancelAsync();
            Balanced_bw.CancelAsync();
            aca_bw.CancelAsync();
            Battery_bw.CancelAsync();
            IsPerformance = false;
            IsBattery = false;

            if (smart_bw.IsBusy)
                smart_bw.CancelAsync();
            else
            {
                if (sender != null) //if sender = null means initial
                    smart_bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Ambient (ACA)
        /// </summary>
        public void Ambient_Click(object sender, RoutedEventArgs e)
        {
            // Returns when ACA is already the stored mode. OldScenarioMode is not changed here, so
            // it keeps the mode from before ACA, which ACA_Error_BackMode restores after the
            // timeout.
            if (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent") == 2)
            {
                return;
            }
            NativeNamedPipeClient.ConnectNamedPipeServer();
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "2");
            DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index = 2;
            DataCenter.User_P_ScenarioIntelligent.MainScenarioIndex(2);
            uxIntelligentGrid.Visibility = Visibility.Visible;
            UxManualImg.Visibility = Visibility.Collapsed;
            Silent_bw.CancelAsync();
            Performance_bw.CancelAsync();
            Balanced_bw.CancelAsync();
            smart_bw.CancelAsync();
            Battery_bw.CancelAsync();
            IsPerformance = false;
            IsBattery = false;

            if (aca_bw.IsBusy)
                aca_bw.CancelAsync();
            else
            {
                if (sender != null) //if sender = null means initial
                    aca_bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Bindable flag for the graphics-switch section, set in UI_Ini from GetSupportedFlag.
        /// </summary>
        private bool _isSupported_GraphicsSwithc;
        public bool IsSupported_GraphicsSwithc
        {
            get { return _isSupported_GraphicsSwithc; }
            set
            {
                _isSupported_GraphicsSwithc = value;
                OnPropertyChanged("IsSupported_GraphicsSwithc");
            }
        }


        /// <summary>
        /// True when GPUswitchSP is 1. It selects the three-way logic in UI_Ini, the GPU click
        /// handlers and the popup handler.
        /// </summary>
        private bool isSupport_New_GPU_Switch = false;
        private bool isSupport_UMA_Switch = false;
        public bool IsSupport_UMA_Switch
        {
            get { return isSupport_UMA_Switch; }
            set
            {
                isSupport_UMA_Switch = value;
                OnPropertyChanged("IsSupport_UMA_Switch");
            }
        }
        private int currentGPU_Switch_Status = 0;//0:MScrossfire; 1:discrete; 2:intergate
        #region ACA
        private bool getAcaInfo;
        public bool GetAcaInfo
        {
            get { return getAcaInfo; }
            set
            {
                getAcaInfo = value;
                OnPropertyChanged("GetAcaInfo");
            }
        }
        private bool detected;
        /// <summary>
        /// Cleared in the constructor and by the ACA timeout tick.
        /// </summary>
        public bool Detected
        {
            get { return detected; }
            set
            {
                detected = value;
                OnPropertyChanged("Detected");
            }
        }
        /// <summary>
        /// Set to true by the ACA timeout tick.
        /// </summary>
        private bool getAcaError;
        public bool GetAcaError
        {
            get { return getAcaError; }
            set
            {
                getAcaError = value;
                OnPropertyChanged("GetAcaError");
            }
        }

        #endregion
        private bool isRunApp = false;
        /// <summary>
        /// True when IntelligentOSD was 1 when the control was created.
        /// </summary>
        public bool notShowOSD = false;
        /// <summary>
        /// True while a graphics-switch popup is open. The GPU click handlers open a new popup only
        /// while it is false, and UxPopGrid_IsVisibleChanged clears it.
        /// </summary>
        public bool bool_Graphics_switch = false;




        /// <summary>
        /// Popup created by the latest GPU click; UxPopGrid_IsVisibleChanged reads its returnValue.
        /// </summary>
        private WPFOSD.GraphicsSwitchWnd GSW;


        /// <summary>
        /// Set by the first MainEntry call; while it is true, later calls return 1.
        /// </summary>
        private bool isRunMainEntry = false;
        private bool isMainThread;



        /// <summary>
        /// Last ACA level received, shown in dbLeval.
        /// </summary>
        private int AcaLeval;
        /// <summary>
        /// True while a slider edit waits on KB_Timer. The polling loops skip their registry
        /// refresh meanwhile, so they do not move the slider under the user.
        /// </summary>
        private bool userChangeKB = false;

        /// <summary>
        /// Smart-auto detail panel, created by the first UAutoBtn_Click. Its power choice is stored
        /// when the panel is hidden.
        /// </summary>
        ScenarioIntelligentDetal_1 IntelligentDetal;

        private bool ScanCode_Status = false;


        /// <summary>
        /// Performance_bw
        /// </summary>
        private void Performance_Initialized(object sender, EventArgs e)
        {
            // These Initialized handlers run while InitializeComponent builds the XAML, so each
            // image field is set before the constructor's theme code uses it. The as cast gives
            // null if the sender is not an Image.
            UxExtremeImage = sender as Image;
        }

        /// <summary>
        /// Balanced_bw
        /// </summary>
        private void Performance_Initialized_1(object sender, EventArgs e)
        {
            UxBalancedImage = sender as Image;
        }
        /// <summary>
        /// Silent_bw
        /// </summary>
        private void Performance_Initialized_2(object sender, EventArgs e)
        {
            UxSilentImage = sender as Image;
        }
        /// <summary>
        /// Battery_bw
        /// </summary>
        private void Performance_Initialized_3(object sender, EventArgs e)
        {
            UxBatteryImage = sender as Image;
        }
        /// <summary>
        /// smart_bw
        /// </summary>
        private void Performance_Initialized_4(object sender, EventArgs e)
        {
            UxSmartImage = sender as Image;
        }

        /// <summary>
        /// ACA_bw
        /// </summary>
        private void Performance_Initialized_5(object sender, EventArgs e)
        {
            UxAcaImage = sender as Image;
        }

        /// <summary>
        /// First click creates the detail panel. It checks Show OSD when IntelligentOSD is 1 and
        /// selects the power entry for powerValue, where 10 maps to 0 and 50 to 4. It applies the
        /// light theme when needed, adds the panel to the grid and watches its visibility. Later
        /// clicks refresh the panel and show it.
        /// </summary>
        private void UAutoBtn_Click(object sender, RoutedEventArgs e)
        {
            if (IntelligentDetal == null)
            {
                IntelligentDetal = new ScenarioIntelligentDetal_1();
                if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "IntelligentOSD"))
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
                    default:
                        break;
                }
                if (DataCenter.IsDark == false)
                    IntelligentDetal.ChengeUI_Color(false);
                uxSmartAuto_Grid.Children.Add(IntelligentDetal);
                IntelligentDetal.IsVisibleChanged += IntelligentDetal_IsVisibleChanged;
            }
            else
            {
                IntelligentDetal.ShowUI();
                IntelligentDetal.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// When the panel is hidden, stores its power selection index as IntelligentPower and maps
        /// it back to powerValue, the reverse of the constructor: index 2 gives 30. An index of -1
        /// is still written, but powerValue keeps its value.
        /// </summary>
        private void IntelligentDetal_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IntelligentDetal.Visibility != Visibility.Visible)
            {
                NativeNamedPipeClient.RegistryRoot registryRoot = NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE;
                string subKey;
                subKey = @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario";
                string name = "IntelligentPower";
                int index = IntelligentDetal.uxPower.SelectedIndex;
                string value = index.ToString();

                NativeNamedPipeClient.WriteRegistry(registryRoot, subKey, name, value);
                index = IntelligentDetal.uxPower.SelectedIndex;
                switch (index)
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

        /// <summary>
        /// Keeps the XAML image for the light theme and loads the dark file when DataCenter.IsDark
        /// is set.
        /// </summary>
        private void IsBattery_Initialized(object sender, EventArgs e)
        {
            UxisBattery = sender as Image;
            if (DataCenter.IsDark)
            {
                UxisBattery.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_dark.png", UriKind.RelativeOrAbsolute));
            }
        }

        private void IsPer_Initialized(object sender, EventArgs e)
        {
            UxIsPer = sender as Image;
            if (DataCenter.IsDark)
            {
                UxIsPer.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_dark.png", UriKind.RelativeOrAbsolute));
            }
        }

        /// <summary>
        /// Request to switch to discrete. It returns if discrete is already active (status 1 on the
        /// newer switch, VGA_Type true on the older one). Otherwise it opens a new
        /// GraphicsSwitchWnd in uxPopGrid with target 1, unless a popup is already open.
        /// UxPopGrid_IsVisibleChanged handles the result.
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
                if (VGA_Type == true)
                {
                    return;
                }
            }
            if (bool_Graphics_switch == false)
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

        /// <summary>
        /// Same for hybrid, with target 0. It returns when the status is already 0, or on the older
        /// switch when VGA_Type is false.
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
                if (VGA_Type == false)
                {
                    return;
                }
            }

            if (bool_Graphics_switch == false)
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

        /// <summary>
        /// Integrated, with target 2. UI_Ini shows this button only on the newer switch, so only
        /// its status is checked.
        /// </summary>
        private void UxIntergrated_Click(object sender, RoutedEventArgs e)
        {
            if (currentGPU_Switch_Status == 2)
            {
                return;
            }

            if (bool_Graphics_switch == false)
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
        /// Shows the info grid; Button_LostFocus hides it again.
        /// </summary>
        private void info_Click(object sender, RoutedEventArgs e)
        {
            uxMicrGrid.Visibility = Visibility.Visible;
        }

        private void Button_LostFocus(object sender, RoutedEventArgs e)
        {
            uxMicrGrid.Visibility = Visibility.Hidden;
        }

        private void UxPopup1_Closed(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the popup and expands its header only when the popup is not already open.
        /// </summary>
        private void HeaderSite_Click_1(object sender, RoutedEventArgs e)
        {
            if (!uxPopup1.IsOpen)
            {
                uxInfo1.IsExpanded = true;
                uxPopup1.IsOpen = true;
            }
        }
    }
}
