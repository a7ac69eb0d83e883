/*
 * Runs a WPF page for choosing a scenario mode: four manual modes, a smart auto mode, an ACA mode,
 * a power-surge option and a GPU switch. Settings go out in two ways. Registry writes go through
 * NativeNamedPipeClient, and byte commands go through C_Client.SendData; each command is two bytes
 * followed by a JSON or semicolon-separated text payload. State comes back from registry reads,
 * from backend replies parsed in UI_Ini, GetCurrentStatus and GetSupportedFlag, and from WMI
 * registry-change watchers. The constructor builds the animation frame lists and workers,
 * MainEntry leads to UI_Ini loading Scenario_Info, and the Loaded handler does one-time setup and
 * then re-applies language and theme. Scenario_Info, the frame lists and several flags are shared
 * by the UI thread, WinForms timers, BackgroundWorkers, WMI callbacks and short-lived threads.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using NamedPipeClientLib;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using WPFOSD;

namespace UC_Base_Module
{
    public partial class UC_User_P_ScenarioIntelligent : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts with an empty handler, so OnPropertyChanged can call Invoke without a null check
        /// even before any binding has subscribed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (b, e) => { };

        /// <summary>
        /// Raises PropertyChanged with the given name. Each property setter below passes its own
        /// name as a string literal, so renaming a property also means changing its literal, or
        /// bindings stop updating.
        /// </summary>
        protected virtual void OnPropertyChanged(string prop)
        {
            PropertyChanged.Invoke(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// The Mode watcher sets this true when the registry Mode value is "1" and Intelligent is
        /// 1. The mode click handlers, wmiScenario and the Mode watcher's other cases clear it.
        /// </summary>
        public bool IsPerformance
        {
            get { return isPerformance; }
            set
            {
                isPerformance = value;
                OnPropertyChanged("IsPerformance");
            }
        }

        /// <summary>
        /// The Mode watcher sets this true when Mode is "4" and Intelligent is 1. It is cleared by
        /// the same paths as IsPerformance, so at most one of the two is true after any of those
        /// paths runs.
        /// </summary>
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
        /// Starts Collapsed. The first Loaded call makes it Visible when the IsSupOC registry value
        /// is 1, 2 or 3; any other value, including -1, leaves it Collapsed.
        /// </summary>
        public Visibility IsSupportOC
        {
            get { return isSupportOC; }
            set
            {
                isSupportOC = value;
                OnPropertyChanged("IsSupportOC");
            }
        }

        /// <summary>
        /// Starts Hidden and becomes Visible for IsSupOC 1 or 3. Button_Click passes it to
        /// OC_OptionIntelligent_Window, except when the integrated radio is shown and checked, in
        /// which case Hidden is passed instead.
        /// </summary>
        public Visibility IsGPU_SupportOC
        {
            get { return isGPU_SupportOC; }
            set
            {
                isGPU_SupportOC = value;
                OnPropertyChanged("IsGPU_SupportOC");
            }
        }

        /// <summary>
        /// Starts Hidden. Button_Click passes it to OC_OptionIntelligent_Window as the CPU options
        /// visibility in all three constructor calls.
        /// </summary>
        public Visibility IsCPU_SupportOC
        {
            get { return isCPU_SupportOC; }
            set
            {
                isCPU_SupportOC = value;
                OnPropertyChanged("IsCPU_SupportOC");
            }
        }

        /// <summary>
        /// UI_Ini decides this from GPU_Switch_Support, the backend IsSupport reply, the
        /// IsCurrentProcessAdmin value, the CPU type and the board product. When it is true, the
        /// GPU switch area is shown and its radios are set.
        /// </summary>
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
        /// UI_Ini sets this only when GPUswitchSP is 1 and GPUswitchUMA is 1. The integrated radio
        /// is made visible under the same registry condition.
        /// </summary>
        public bool IsSupport_UMA_Switch
        {
            get { return isSupport_UMA_Switch; }
            set
            {
                isSupport_UMA_Switch = value;
                OnPropertyChanged("IsSupport_UMA_Switch");
            }
        }

        /// <summary>
        /// Together with Detected and GetAcaError, this forms the ACA status triple.
        /// WatcherWolf_ACA_EventArrived sets each combination from the ACA_ST registry code.
        /// </summary>
        public bool GetAcaInfo
        {
            get { return getAcaInfo; }
            set
            {
                getAcaInfo = value;
                OnPropertyChanged("GetAcaInfo");
            }
        }

        /// <summary>
        /// Set true when Ambient_Click starts the ACA mode and when ACA_ST reports 2. The other
        /// mode handlers, ACA error codes, ACA_Error_Timer and the Error_Close pop-up result set it
        /// false.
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
        /// Set when ACA_ST reports an error code, when ACA_Error_Timer fires, or when the ACA
        /// pop-up closes with Error_Close. Ambient_Click returns without switching while it is
        /// true.
        /// </summary>
        public bool GetAcaError
        {
            get { return getAcaError; }
            set
            {
                getAcaError = value;
                OnPropertyChanged("GetAcaError");

            }
        }

        /// <summary>
        /// At construction it mirrors the SurgeControl registry value (1 gives true; -1 or anything
        /// else gives false). It is cleared when the surge dialog closes with isUser_ON false.
        /// </summary>
        public bool SurgeControl
        {
            get { return surgeControl; }
            set
            {
                surgeControl = value;
                OnPropertyChanged("SurgeControl");
            }
        }

        /// <summary>
        /// Visible only when the display LCID is 2052 or PowerSurgeEx holds, and powerSurgeLevel is
        /// 1. Every other combination collapses it, both in the constructor and after a language
        /// change in the Loaded handler.
        /// </summary>
        public Visibility SurgVisiblity
        {
            get { return surgVisiblity; }
            set
            {
                surgVisiblity = value;
                OnPropertyChanged("SurgVisiblity");
            }
        }

        /// <summary>
        /// Declares status names for the ACA flow. The ACA_ST switch in
        /// WatcherWolf_ACA_EventArrived compares raw integers, not these members, so their order
        /// does not affect that mapping.
        /// </summary>
        public enum CheckACA_Status
        {
            num = 0,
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
            reTryNetwork
        }

        /// <summary>
        /// Stored in OldScenarioMode. ACA_Error_BackMode maps each member except ACA to the click
        /// handler that applies that mode, so adding a member needs a matching case there.
        /// </summary>
        private enum UserScenarioModeEnum
        {
            SmartAuto = 0,
            ACA,
            HightPerformance,
            Balanced,
            Silent,
            SuperBattery,
        }


        private byte[] CMD_GetGameData = new byte[] { 0x00, 0x01 };
        private byte[] CMD_SetGameData = new byte[] { 0x00, 0x02 };

        /// <summary>
        /// Full hive path, used with Registry.GetValue for WhisperModeEnable. The C_Registry calls
        /// in this class take paths that begin at Component instead.
        /// </summary>
        private string str_OnePELRAVEL_GeneralSetting_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting";
        private string str_ACA_registry = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\IntelAudioService\Parameters";
        private bool isPerformance = false;
        private bool isBattery = false;
        /// <summary>
        /// One worker per mode button; each steps its button's Image through a frame list. The
        /// constructor replaces these instances with new workers wired to their DoWork,
        /// ProgressChanged and RunWorkerCompleted handlers.
        /// </summary>
        private BackgroundWorker Battery_bw = new BackgroundWorker();
        private BackgroundWorker Performance_bw = new BackgroundWorker();
        private BackgroundWorker Silent_bw = new BackgroundWorker();
        private BackgroundWorker Balanced_bw = new BackgroundWorker();
        private BackgroundWorker smart_bw = new BackgroundWorker();
        private BackgroundWorker aca_bw = new BackgroundWorker();
        /// <summary>
        /// XAML Images captured by their Initialized handlers. Each stays null until its handler
        /// runs, which is why the theme code wraps every Source assignment in try/catch.
        /// </summary>
        Image UxSilentImage, UxBatteryImage, UxBalancedImage, UxExtremeImage, UxSmartImage, UxAcaImage, UxIsPer, UxisBattery;
        /// <summary>
        /// A Windows Forms timer, so Tick is raised through the message loop of the creating
        /// thread. The constructor sets it to 12000 ms and leaves it stopped.
        /// </summary>
        private System.Windows.Forms.Timer ACA_Error_Timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Animation frames per button. Balance, Battery, Performance and Silent hold 56 frames
        /// (indices 0–55); Smart and Aca hold 44 (indices 0–43). Workers report frame indices as
        /// progress and the last index is the resting image, so these counts must match the loop
        /// bounds in the DoWork handlers.
        /// </summary>
        private ObservableCollection<BitmapImage> Balance_bmList, Battery_bmList, Performance_bmList, Silent_bmList, Smart_bmList, Aca_bmList;
        /// <summary>
        /// Static ACA images, one light and one dark per ACA mode or scenario index 0, 1 and 2.
        /// They are used by Aca_bw_RunWorkerCompleted and switchACA_UI once the ACA animation or a
        /// status change settles.
        /// </summary>
        BitmapImage acaImgQuite = new BitmapImage(new Uri("Image/PELRAVELCenter/Ambient_47_3Light.png", UriKind.RelativeOrAbsolute));
        BitmapImage acaImgSilent = new BitmapImage(new Uri("Image/PELRAVELCenter/Ambient_46Light.png", UriKind.RelativeOrAbsolute));
        BitmapImage acaImg = new BitmapImage(new Uri("Image/PELRAVELCenter/Ambient_46_2Light.png", UriKind.RelativeOrAbsolute));

        BitmapImage acaImgQuiteDark = new BitmapImage(new Uri("Image/PELRAVELCenter/Ambient_46_3Dark.png", UriKind.RelativeOrAbsolute));
        BitmapImage acaImgSilentDark = new BitmapImage(new Uri("Image/PELRAVELCenter/Ambient_46_Dark.png", UriKind.RelativeOrAbsolute));
        BitmapImage acaImgDark = new BitmapImage(new Uri("Image/PELRAVELCenter/Ambient_46_2Dark.png", UriKind.RelativeOrAbsolute));

        private Online_GameData GameData;

        private Visibility isSupportOC = Visibility.Collapsed, isGPU_SupportOC = Visibility.Hidden, isCPU_SupportOC = Visibility.Hidden, surgVisiblity = Visibility.Collapsed;

        /// <summary>
        /// The current scenario as exchanged with the backend in JSON. UI_Ini fills it from
        /// CMD_GetScenarioData and the Save methods send it back. Index 0–5 selects the N_Scenario
        /// registry subkey that KB and PB are read from.
        /// </summary>
        public Scenario_Index Scenario_Info;

        /// <summary>
        /// Created on the first Button_Click and kept afterwards; later clicks only refresh and
        /// show it.
        /// </summary>
        OC_OptionIntelligent_Window setting;

        /// <summary>
        /// Holds the most recent short-lived sender thread, started by ShiftTimer_Tick or the GPU
        /// dialog result. Each new assignment replaces the reference without waiting for the
        /// previous thread.
        /// </summary>
        internal System.Threading.Thread Thread_Set;

        /// <summary>
        /// Interrupted and set to null on Unloaded. The interrupt wakes a Thread.Sleep in a polling
        /// loop so it can re-test isVisual.
        /// </summary>
        private System.Threading.Thread Thread_Timer;

        /// <summary>
        /// MainEntry starts it once when asked to run on a separate thread; the null check there
        /// keeps it from starting twice.
        /// </summary>
        internal System.Threading.Thread Thread_Init;

        /// <summary>
        /// checkLoad starts it once on first load; it only runs InitLoading.
        /// </summary>
        internal System.Threading.Thread Thread_FirstLoad;

        /// <summary>
        /// Copies of the KB and PB values taken from the backend reply in UI_Ini.
        /// </summary>
        private int KB_br_Value, PB_br_Value;

        private bool isAC_mode = true;
        private ToggleButton tb;
        /// <summary>
        /// Stays false until the first Loaded call sets it. It gates the one-time OC, whisper-mode
        /// and watcher setup, and whether the theme swap first waits for all frame lists to be
        /// complete.
        /// </summary>
        private bool isFirstLoad = false;
        /// <summary>
        /// Power level shown in the intelligent detail panel: 10, 20, 30, 40 or 50, mapped from
        /// IntelligentPower index 0–4, with 30 as the default.
        /// </summary>
        private int powerValue = 30;
        /// <summary>
        /// The theme currently applied to the tail frames and static images. It is compared with
        /// DataCenter.IsDark to decide whether those frames must be replaced with the other theme's
        /// files.
        /// </summary>
        private bool uc_isDark = true;
        /// <summary>
        /// True between the Loaded and Unloaded handlers; the polling loops continue only while it
        /// is true.
        /// </summary>
        private bool isVisual = false;

        /// <summary>
        /// shiftTimer (500 ms) delays sending the scenario mode after a change. KB_Timer (1.5 s)
        /// delays saving slider values until the user stops moving them. Calling Stop then Start
        /// resets the countdown, so a burst of changes ends in a single send.
        /// </summary>
        private System.Windows.Forms.Timer shiftTimer, KB_Timer;
        private bool IsSupported_HDR;
        /// <summary>
        /// In the two-state switch, true selects the discrete radio and false the hybrid radio.
        /// UI_Ini sets it from the backend VGA_Type reply and the GPU_Switch registry value.
        /// </summary>
        bool VGA_Type;
        /// <summary>
        /// isScenarioChange stays true from a mode change until shiftTimer fires and makes both
        /// slider handlers ignore changes. isChangeUserScenario is true only while ScenarioIndex or
        /// MainScenarioIndex runs and stops KB_Timer_Tick from saving.
        /// </summary>
        bool isScenarioChange = false, isChangeUserScenario = false, ACA_Error = false, ACA_Control = false;
        private CheckACA_Status m_CheckACA_Status;
        /// <summary>
        /// The mode to re-apply through ACA_Error_BackMode after an ACA error, an AI prompt
        /// decision or the AI engine check at the end of the Loaded handler.
        /// </summary>
        private UserScenarioModeEnum OldScenarioMode;

        private bool _isSupported_GraphicsSwithc = false;
        /// <summary>
        /// isSupport_New_GPU_Switch is true when GPUswitchSP is 1. In that case
        /// currentGPU_Switch_Status, read from GPUswitchST (0 hybrid, 1 discrete, 2 integrated by
        /// the radio mapping), drives the three-state switch instead of VGA_Type.
        /// </summary>
        bool isSupport_New_GPU_Switch = false;
        bool isSupport_UMA_Switch = false;
        int currentGPU_Switch_Status = 0;
        /// <summary>
        /// The ACA status triple's backing fields, plus the backing field for SurgeControl.
        /// </summary>
        bool getAcaInfo = false, detected = false, getAcaError = false, surgeControl = false;
        bool isRunApp = false;
        /// <summary>
        /// notShowOSD is set from IntelligentOSD at construction. bool_Graphics_switch is true
        /// while a GraphicsSwitchWnd is in the pop-up grid, so further GPU radio clicks open
        /// nothing until the grid is hidden and its result is handled.
        /// </summary>
        public bool notShowOSD = false, bool_Graphics_switch = false;
        /// <summary>
        /// Set in the constructor before InitList runs. InitList picks AI or smart frame files and
        /// manual or battery files from these flags, so they must be final before the lists are
        /// built.
        /// </summary>
        private bool supportAi = false, supportManual = false;
        GraphicsSwitchWnd GSW;
        SurgeWnd SW;
        /// <summary>
        /// isRunMainEntry makes MainEntry's body run once. isMainThread records that UI_Ini should
        /// call Loaded_UI itself.
        /// </summary>
        bool isRunMainEntry = false, isMainThread = false;

        private static byte[] CMD_GeneralSettings = new byte[] { 0x00, 0x13 };

        // Bytes 0 and 1 of CMD_GeneralSettings hold the command. SetStatus, GetCurrentStatus and
        // GetSupportedFlag each send them in a new buffer of their own followed by the text, so the
        // shared static is never resized. For example, "Set;GraphicsSwithc;1" is 20 bytes, so the
        // buffer is 22 long.
        private static byte[] GeneralSettingsCommand(byte[] payload)
        {
            byte[] cmd = new byte[2 + payload.Length];
            Array.Copy(CMD_GeneralSettings, 0, cmd, 0, 2);
            Array.Copy(payload, 0, cmd, 2, payload.Length);
            return cmd;
        }

        /// <summary>
        /// Commands that carry a payload after their two bytes. The Save methods grow these static
        /// arrays to 2 + payload length with Array.Resize and copy the JSON in at offset 2.
        /// Array.Resize keeps the first two bytes, so the command survives every resize.
        /// </summary>
        private static byte[] CMD_GetScenarioData = new byte[] { 0x00, 0x05 };
        private static byte[] CMD_SetScenarioData = new byte[] { 0x00, 0x06 };
        private static byte[] CMD_SetScenarioMode = new byte[] { 0x00, 0x12 };
        /// <summary>
        /// Sent unchanged both when surge is turned on and when it is turned off. The registry
        /// writes made just before each send carry the on or off value.
        /// </summary>
        private static byte[] CMD_SetSurge = new byte[] { 0x02, 0x00, 0x02, 0x04, 0x04, 0x12, 0x00, 0x01 };
        internal static byte[] CMD_SetExtremeMode = new byte[] { 0x01, 0x01 };

        internal static byte[] CMD_SetBalancedMode = new byte[] { 0x01, 0x02 };

        internal static byte[] CMD_SetSlientMode = new byte[] { 0x01, 0x03 };

        internal static byte[] CMD_SetUserMode = new byte[] { 0x01, 0x04 };

        internal static byte[] CMD_SetBatteryMode = new byte[] { 0x01, 0x05 };
        private static byte[] CMD_GetKB = new byte[] { 0x00, 0x16 };
        private static byte[] CMD_GetPB = new byte[] { 0x00, 0x17 };
        private static byte[] CMD_SetOSD_Reg = new byte[] { 0x00, 0x14 };
        int AcaLeval;
        bool userChangeKB = false;
        /// <summary>
        /// Backing fields for the bound Performance, KB, PB and Fan properties.
        /// </summary>
        private int _performance;
        private int _KB;
        private int _PB;
        private int _fan;
        /// <summary>
        /// Created by the first UAutoBtn_Click and reused; its visibility change writes the power
        /// choice back to the registry.
        /// </summary>
        ScenarioIntelligentDetal_1 IntelligentDetal;
        /// <summary>
        /// ScanCode_Status is set whenever a GPU switch is declined or fails and the radios are
        /// reverted. PowerSurgeEx is decided in the constructor from the board product and
        /// powerSurgeLevel.
        /// </summary>
        bool ScanCode_Status = false, PowerSurgeEx = false;
        /// <summary>
        /// Reads startup registry flags, builds frame lists and workers, starts WMI watchers and
        /// applies the theme. Order matters: InitializeComponent must run before any named element
        /// or resource is used, and supportAi and supportManual must be set before InitList builds
        /// file names from them.
        /// </summary>
        public UC_User_P_ScenarioIntelligent()
        {
            // Only an IntelligentOSD value of exactly 1 sets notShowOSD; a missing value or any
            // other number leaves it false.
            if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "IntelligentOSD"))
            {
                notShowOSD = true;
            }
            // Maps the stored power index to a level; for example, index 3 gives 40. Values
            // outside 0–4, including -1 for a missing value, keep the default 30.
            int IntelligentPower = C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "IntelligentPower");
            switch (IntelligentPower)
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
            // Loads the XAML. The FindResource calls and named controls used below depend on it
            // having run.
            InitializeComponent();
            string aiVersion = C_Registry.GetKeyValue("Component\\AI Engine", "Version");
            // A non-blank AI Engine Version value restyles Smart_Auto, relabels it and sets
            // supportAi, which switches the smart frames to the AI image set.
            if (!string.IsNullOrWhiteSpace(aiVersion))
            {
                Style aiStyle = this.FindResource("AIEngine_Style") as Style;
                Smart_Auto.Style = aiStyle;

                Smart_Auto.Content = "AI Engine";
                supportAi = true;
            }

            string pl1 = C_Registry.GetKeyIntValue(@"Component\Base Module\Manual", "PL1").ToString();
            // A PL1 value other than -1 turns the battery button into a Manual button, hides its
            // battery tip and makes InitList load manual frames in place of battery frames.
            if (-1 != C_Registry.GetKeyIntValue(@"Component\Base Module\Manual", "PL1"))
            {
                // Seeds Menu_Fan with the Default_Temp value through the pipe when Menu_Fan is
                // blank, so later readers find a value. The write result is not checked.
                if (string.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "Menu_Fan")))
                {
                    string menuFan = C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "Default_Temp");
                    NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                    bool retFan = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\Scenario", "Menu_Fan", menuFan);
                }
                Style style = this.FindResource("RadioManualStyle") as Style;
                Battery_Mode.Style = style;
                supportManual = true;
                Battery_Mode.Content = "Manual";
                uxBatteryTip.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Without PL1 the manual tip is hidden and the battery tip stays visible.
                uxManualTip.Visibility = Visibility.Collapsed;
            }

            // Applies the current UI language to this control's resources before the visibility
            // decisions below.
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            int powerSurgeLevel = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "powerSurgeLevel");
            // PowerSurgeEx needs both conditions: the BIOS BaseBoardProduct string contains the
            // given token, and powerSurgeLevel is 1.
            if (Registry.GetValue($@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS", "BaseBoardProduct", "").ToString().Contains("182K") && powerSurgeLevel != -1 && powerSurgeLevel == 1)
            {
                PowerSurgeEx = true;
            }

            // The surge row appears only for display LCID 2052 or PowerSurgeEx, and only when
            // powerSurgeLevel is 1. SurgeControl then mirrors its registry value, with -1 or any
            // value other than 1 giving false.
            if (DataCenter.PlatformInfo.DisplayLCID == 2052 || PowerSurgeEx)
            {
                if (powerSurgeLevel != -1)
                {
                    if (powerSurgeLevel == 1)
                    {
                        SurgVisiblity = Visibility.Visible;
                        int PowerSurge = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "SurgeControl");
                        if (PowerSurge != -1)
                        {
                            if (PowerSurge == 1)
                            {
                                SurgeControl = true;
                            }
                            else
                            {
                                SurgeControl = false;
                            }
                        }
                        else
                        {
                            SurgeControl = false;
                        }
                    }
                    else
                    {
                        SurgVisiblity = Visibility.Collapsed;
                    }
                }
                else
                {
                    SurgVisiblity = Visibility.Collapsed;
                }
            }
            else
            {
                SurgVisiblity = Visibility.Collapsed;
            }
            // Start followed by Stop leaves the timer created, wired and idle. MainScenarioIndex
            // and ScenarioIndex later restart it to delay the mode send.
            shiftTimer = new System.Windows.Forms.Timer();
            shiftTimer.Interval = 500;
            shiftTimer.Tick += new EventHandler(ShiftTimer_Tick);
            shiftTimer.Start();
            shiftTimer.Stop();

            // The same idle setup for the 1.5 s slider save timer; the slider handlers restart it.
            KB_Timer = new System.Windows.Forms.Timer();
            KB_Timer.Interval = 1500;
            KB_Timer.Tick += new EventHandler(KB_Timer_Tick);
            KB_Timer.Start();
            KB_Timer.Stop();
            // Builds all six frame lists. Only after this can the platform and theme code below
            // remove and replace tail frames.
            InitList();

            // Replaces the field-initialised workers. Cancellation support lets one mode click
            // stop another button's animation. The progress and completion handlers run on the UI
            // thread because RunWorkerAsync is called from UI click handlers.
            Battery_bw = new BackgroundWorker();
            Battery_bw.WorkerReportsProgress = true;
            Battery_bw.WorkerSupportsCancellation = true;
            Battery_bw.DoWork += new DoWorkEventHandler(Battery_bw_DoWork);
            Battery_bw.ProgressChanged += new ProgressChangedEventHandler(Battery_Bw_ProgressChanged);
            Battery_bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Battery_Bw_RunWorkerCompleted);

            Performance_bw = new BackgroundWorker();
            Performance_bw.WorkerReportsProgress = true;
            Performance_bw.WorkerSupportsCancellation = true;
            Performance_bw.DoWork += new DoWorkEventHandler(Performance_bw_DoWork);
            Performance_bw.ProgressChanged += new ProgressChangedEventHandler(Performance_Bw_ProgressChanged);
            Performance_bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Performance_Bw_RunWorkerCompleted);

            Silent_bw = new BackgroundWorker();
            Silent_bw.WorkerReportsProgress = true;
            Silent_bw.WorkerSupportsCancellation = true;
            Silent_bw.DoWork += new DoWorkEventHandler(Silent_bw_DoWork);
            Silent_bw.ProgressChanged += new ProgressChangedEventHandler(Silent_Bw_ProgressChanged);
            Silent_bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Silent_Bw_RunWorkerCompleted);

            Balanced_bw = new BackgroundWorker();
            Balanced_bw.WorkerReportsProgress = true;
            Balanced_bw.WorkerSupportsCancellation = true;
            Balanced_bw.DoWork += new DoWorkEventHandler(User_bw_DoWork);
            Balanced_bw.ProgressChanged += new ProgressChangedEventHandler(User_Bw_ProgressChanged);
            Balanced_bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(User_Bw_RunWorkerCompleted);

            smart_bw = new BackgroundWorker();
            smart_bw.WorkerReportsProgress = true;
            smart_bw.WorkerSupportsCancellation = true;
            smart_bw.DoWork += new DoWorkEventHandler(Smart_bw_DoWork);
            smart_bw.ProgressChanged += new ProgressChangedEventHandler(Smart_bw_ProgressChanged);
            smart_bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Smart_bw_RunWorkerCompleted);

            aca_bw = new BackgroundWorker();
            aca_bw.WorkerReportsProgress = true;
            aca_bw.WorkerSupportsCancellation = true;
            aca_bw.DoWork += new DoWorkEventHandler(Aca_bw_DoWork);
            aca_bw.ProgressChanged += new ProgressChangedEventHandler(Aca_bw_ProgressChanged);
            aca_bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Aca_bw_RunWorkerCompleted);
            // Platforms 1, 6 and 21 start with dark tail frames. Removing from the highest index
            // down keeps the lower indices valid. Each 56-frame list drops indices 55–51 (leaving
            // 51) and gets five dark frames back; Smart drops 43–41 (44 to 41) and regains three;
            // Aca drops 43–36 (44 to 36) and regains eight.
            if (DataCenter.PlatformInfo.UI_Platform == 1u || DataCenter.PlatformInfo.UI_Platform == 6u || DataCenter.PlatformInfo.UI_Platform == 21u)
            {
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
                // i runs from 47 to 54. Each pass adds one ACA tail frame, eight in all; only i =
                // 52, 53 and 54 add a smart frame, three in all, which restores both lists to 44.
                for (int i = 47; i < 55; i++)
                {
                    if (i > 51)
                    {
                        BitmapImage bmp;
                        if (supportAi)
                        {
                            bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/AI/AI" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        }
                        else
                        {
                            bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        }
                        Smart_bmList.Add(bmp);
                    }
                    BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient47_dark.png", UriKind.RelativeOrAbsolute));
                    Aca_bmList.Add(bmp1);
                }
                // i runs from 154 to 158, giving the five tail frames for each 56-frame list. The
                // battery list takes manual files when supportManual is set.
                for (int i = 154; i < 159; i++)
                {
                    BitmapImage bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                    Balance_bmList.Add(bmp);
                    if (supportManual)
                    {
                        BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/Manual/manual_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(bmp1);
                    }
                    else
                    {
                        BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/Battery/battery_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(bmp1);
                    }
                    BitmapImage bmp2 = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                    Performance_bmList.Add(bmp2);
                    BitmapImage bmp3 = new BitmapImage(new Uri("Image/PELRAVELCenter/Silent/silent_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                    Silent_bmList.Add(bmp3);
                }
            }
            // The ACA button and its ACA_ST watcher are set up only when ACA_Test is 1, GetCpuType
            // returns one of the two listed members, and ACA_ST exists. Otherwise ACA_ST changes
            // are not watched.
            int acaTest = C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "ACA_Test");
            if (acaTest != -1 && acaTest == 1)
            {
                int acaST = C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "ACA_ST");
                if (NB_Support.Features.GetCpuType("", "") == NB_Support.Features.CPU_CodeName.AlderLakeP || NB_Support.Features.GetCpuType("", "") == NB_Support.Features.CPU_CodeName.MeteorLakeP)
                {
                    if (acaST != -1)
                    {
                        ACA.Visibility = Visibility.Visible;
                        // The watcher's EventArrived fires on a WMI thread each time ACA_ST
                        // changes, and the handler moves its work onto the dispatcher. Doubled
                        // backslashes in KeyPath are WQL string escapes.
                        ManagementEventWatcher watcherWolf6 = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                            @"AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\User Scenario' AND ValueName='ACA_ST'"));
                        watcherWolf6.EventArrived += new EventArrivedEventHandler(WatcherWolf_ACA_EventArrived);
                        watcherWolf6.Start();
                    }
                }
            }
            // (8000 × 1500) / 1000 = 12000, so once started the timer fires after 12 s; it stays
            // stopped here.
            ACA_Error_Timer.Interval = (8000 * 1500) / 1000;
            ACA_Error_Timer.Tick += new EventHandler(ACA_Error_Timer_Tick);
            ACA_Error_Timer.Stop();
            // Starts with no detection until an ACA_ST status or Ambient_Click sets it.
            Detected = false;
            // Watches the Mode value. WatcherWolf_EventArrived1 turns each change into
            // IsPerformance and IsBattery on the WMI thread.
            ManagementEventWatcher watcherWolf = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                @"AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\User Scenario' AND ValueName='Mode'"));
            watcherWolf.EventArrived += new EventArrivedEventHandler(WatcherWolf_EventArrived1);
            watcherWolf.Start();

            // Sets the shared theme flag from the platform number. Platforms with an empty case,
            // and any not listed, keep whatever DataCenter.IsDark already holds.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 1u:
                    DataCenter.IsDark = true;
                    break;
                case 2u:
                    DataCenter.IsDark = false;
                    break;
                case 21u:
                    DataCenter.IsDark = true;
                    break;
                case 22u:
                    DataCenter.IsDark = false;
                    break;
                case 5u:
                    DataCenter.IsDark = true;
                    break;
                case 10u:
                    DataCenter.IsDark = false;
                    break;
                case 8u:
                    DataCenter.IsDark = true;
                    break;
                case 11u:
                    DataCenter.IsDark = true;
                    break;
                case 3u:
                    break;
                case 4u:
                    break;
                case 6u:
                    break;
                case 7u:
                    break;
                case 9u:
                    break;
            }
            // Recolours this control, and any panels already created, to the current uc_isDark
            // before the frame swap below decides whether to change it.
            C_Localization.ChangeUI_Color(uc_isDark, this);
            if (setting != null)
            {
                setting.ChengeUI_Color(false);
            }
            if (IntelligentDetal != null)
            {
                IntelligentDetal.ChengeUI_Color(false);
            }
            // Swaps the tail frames only when uc_isDark and DataCenter.IsDark disagree: the first
            // branch moves to light files, the else-if branch to dark files. When they agree
            // nothing changes, so calling this again with the same theme is harmless.
            if (uc_isDark)
            {
                if (!DataCenter.IsDark)
                {
                    uc_isDark = false;
                    // While isFirstLoad is false, waits in 1 s steps until each 56-frame list has
                    // all its frames, then one more second, so the fixed-index RemoveAt calls find
                    // the frames they expect. The waits block the calling thread.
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
                    // The same descending removal as for the dark platforms: five tail frames from
                    // each 56-frame list, three from Smart and eight from Aca. The loops below
                    // refill them with light files.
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
                    // Refills Aca with eight light frames and Smart with three, using i = 52–54
                    // for the smart file numbers.
                    for (int i = 47; i < 55; i++)
                    {
                        if (i > 51)
                        {
                            BitmapImage bmp;
                            if (supportAi)
                            {
                                bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/AI/AI" + i + ".png", UriKind.RelativeOrAbsolute));
                            }
                            else
                            {
                                bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + i + ".png", UriKind.RelativeOrAbsolute));
                            }
                            Smart_bmList.Add(bmp);
                        }
                        BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient47.png", UriKind.RelativeOrAbsolute));
                        Aca_bmList.Add(bmp1);

                    }
                    for (int i = 154; i < 159; i++)
                    {
                        BitmapImage bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Balance_bmList.Add(bmp);
                        if (supportManual)
                        {
                            BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/Manual/manual_" + i + ".png", UriKind.RelativeOrAbsolute));
                            Battery_bmList.Add(bmp1);
                        }
                        else
                        {
                            BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/Battery/battery_" + i + ".png", UriKind.RelativeOrAbsolute));
                            Battery_bmList.Add(bmp1);
                        }
                        BitmapImage bmp2 = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Performance_bmList.Add(bmp2);
                        BitmapImage bmp3 = new BitmapImage(new Uri("Image/PELRAVELCenter/Silent/silent_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Silent_bmList.Add(bmp3);
                        BitmapImage bmp4 = new BitmapImage(new Uri("Image/PELRAVELCenter/User/user_" + i + ".png", UriKind.RelativeOrAbsolute));
                    }
                    // Each Image field may still be null if its Initialized handler has not run.
                    // The empty catches let the remaining assignments go ahead.
                    try
                    {
                        if (UxIsPer != null)
                        {
                            UxIsPer.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_light.png", UriKind.RelativeOrAbsolute));
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        if (UxisBattery != null)
                        {
                            UxisBattery.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_light.png", UriKind.RelativeOrAbsolute));
                        }
                    }
                    catch
                    {
                    }
                    // Shows each button's resting frame: index 55 for the 56-frame lists and 43
                    // for Smart and Aca, so the new theme appears without waiting for an
                    // animation.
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
                        UxExtremeImage.Source = Performance_bmList[55]; ;
                    }
                    catch { }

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
            else if (DataCenter.IsDark)
            {
                // Reached only when uc_isDark is false and the platform is dark. It mirrors the
                // branch above with dark files and the dark highlight images.
                uc_isDark = true;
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

                // Same counts as the light refill: eight Aca frames for i = 47–54 and three Smart
                // frames for i = 52–54.
                for (int i = 47; i < 55; i++)
                {
                    if (i > 51)
                    {
                        BitmapImage bmp;
                        if (supportAi)
                        {
                            bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/AI/AI" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        }
                        else
                        {
                            bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        }
                        Smart_bmList.Add(bmp);
                    }
                    BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient47_dark.png", UriKind.RelativeOrAbsolute));
                    Aca_bmList.Add(bmp1);
                }
                for (int i = 154; i < 159; i++)
                {
                    BitmapImage bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                    Balance_bmList.Add(bmp);
                    if (supportManual)
                    {
                        BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/Manual/manual_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(bmp1);
                    }
                    else
                    {
                        BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/Battery/battery_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(bmp1);
                    }
                    BitmapImage bmp2 = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                    Performance_bmList.Add(bmp2);
                    BitmapImage bmp3 = new BitmapImage(new Uri("Image/PELRAVELCenter/Silent/silent_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                    Silent_bmList.Add(bmp3);
                }
                try
                {
                    if (UxIsPer != null)
                    {
                        UxIsPer.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_dark.png", UriKind.RelativeOrAbsolute));
                    }
                }
                catch
                {
                }
                try
                {
                    if (UxisBattery != null)
                    {
                        UxisBattery.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_dark.png", UriKind.RelativeOrAbsolute));
                    }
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
                    UxExtremeImage.Source = Performance_bmList[55]; ;
                }
                catch { }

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

        /// <summary>
        /// Maps the ACA_ST registry status to the Detected, GetAcaError and GetAcaInfo flags, opens
        /// the ACA pop-up with an error number for error codes, and updates the ACA image for modes
        /// 0–2. It ignores its arguments, so other methods call it with nulls to resynchronise. Its
        /// work runs on the dispatcher and only while the ACA button is checked; unknown codes
        /// change nothing.
        /// </summary>
        private void WatcherWolf_ACA_EventArrived(object sender, EventArrivedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (ACA.IsChecked == true)
                {
                    // Case values are raw ACA_ST codes. Codes 0, 6 and 2 only set flags. Codes 13,
                    // 3, 5, 8 and 12 also show the pop-up with error numbers 5, 2, 6 or 0, 1 and 3
                    // respectively. Codes 9, 10 and 11 select ACA modes 0, 1 and 2.
                    switch (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "ACA_ST"))
                    {
                        case 0:
                            Detected = false;
                            GetAcaError = false;
                            GetAcaInfo = false;
                            break;
                        case 6:
                            Detected = false;
                            GetAcaError = false;
                            GetAcaInfo = true;
                            break;
                        case 2:
                            Detected = true;
                            GetAcaError = false;
                            GetAcaInfo = false;
                            break;
                        case 13:
                            Detected = false;
                            GetAcaError = true;
                            GetAcaInfo = false;
                            // The nested BeginInvoke queues the pop-up behind the current
                            // dispatcher work, so the flag changes above are applied first.
                            // Transfer_ToUI asks the main UI to show its mask behind the pop-up.
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                uxACAPopGrid.Visibility = Visibility.Visible;

                                uxACA_Control.Error_Num(5);
                                uxACA_Control.ChangeColor(uc_isDark);
                            }));
                            break;
                        case 3:
                            Detected = false;
                            GetAcaError = true;
                            GetAcaInfo = false;
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                uxACAPopGrid.Visibility = Visibility.Visible;
                                uxACA_Control.Error_Num(2);
                                uxACA_Control.ChangeColor(uc_isDark);

                            }));
                            break;
                        case 5:
                            Detected = false;
                            GetAcaError = true;
                            GetAcaInfo = false;
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                uxACAPopGrid.Visibility = Visibility.Visible;
                                // Code 5 uses error number 6 when the ACA control's
                                // EnableMic_NotRestart is set, and 0 otherwise.
                                if (uxACA_Control.EnableMic_NotRestart)
                                {
                                    uxACA_Control.Error_Num(6);
                                }
                                else
                                {
                                    uxACA_Control.Error_Num(0);
                                }
                                uxACA_Control.ChangeColor(uc_isDark);
                            }));
                            break;
                        case 8:
                            Detected = false;
                            GetAcaError = true;
                            GetAcaInfo = false;
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                uxACAPopGrid.Visibility = Visibility.Visible;
                                uxACA_Control.Error_Num(1);
                                uxACA_Control.ChangeColor(uc_isDark);
                            }));
                            break;
                        case 9:
                            Detected = false;
                            GetAcaError = false;
                            GetAcaInfo = true;
                            // switchACA_UI queues its own dispatcher work, so the image and ACA
                            // control mode change after this handler finishes.
                            switchACA_UI(0);
                            break;
                        case 10:
                            Detected = false;
                            GetAcaError = false;
                            GetAcaInfo = true;
                            switchACA_UI(1);
                            break;
                        case 11:
                            Detected = false;
                            GetAcaError = false;
                            GetAcaInfo = true;
                            switchACA_UI(2);
                            break;
                        case 12:
                            Detected = false;
                            GetAcaError = true;
                            // Code 12 is the only one that sets both GetAcaError and GetAcaInfo.
                            GetAcaInfo = true;
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                uxACAPopGrid.Visibility = Visibility.Visible;
                                uxACA_Control.Error_Num(3);
                                uxACA_Control.ChangeColor(uc_isDark);
                            }));
                            break;
                        default:
                            break;
                    }
                }
            }));
        }

        /// <summary>
        /// Runs on the WMI event thread when Mode changes. The Mode value sets the flags only while
        /// Intelligent is 1: "1" sets IsPerformance, "4" sets IsBattery, and anything else clears
        /// both. General_Setting is told to refresh either way.
        /// </summary>
        private void WatcherWolf_EventArrived1(object sender, EventArrivedEventArgs e)
        {
            string value = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Mode", "").ToString();
            if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
            {
                switch (value)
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
            if (DataCenter.General_Setting != null)
            {
                DataCenter.General_Setting.isSupertBattery();
            }
        }
        /// <summary>
        /// Stops itself so it fires once, marks an ACA error, and, if the ACA button is still
        /// checked, falls back to the previous mode.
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
        /// Re-applies OldScenarioMode by calling that mode's click handler on the shared
        /// DataCenter.User_P_ScenarioIntelligent instance with a null sender. A null sender skips
        /// the AI prompt branch and the button animation, so only registry writes, the scenario
        /// index and the flags change. The ACA case does nothing.
        /// </summary>
        private void ACA_Error_BackMode()
        {
            switch (OldScenarioMode)
            {
                case UserScenarioModeEnum.SmartAuto:
                    // Smart_Auto_Click does not check its own radio, so it is checked here first;
                    // the manual-mode handlers check theirs through ScenarioIndex.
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
        /// Creates fresh frame lists from image files: Smart and Aca get 44 frames from file
        /// numbers 11–54, and the other four lists get 56 frames from 103–158. Platform 8 loads
        /// dark tail frames directly and uses eco files in place of battery files when manual mode
        /// is off. All other platforms load light frames throughout and leave any theme swap to the
        /// callers.
        /// </summary>
        public void InitList()
        {

            Balance_bmList = new ObservableCollection<BitmapImage>();//balanced_.png
            Battery_bmList = new ObservableCollection<BitmapImage>();//battery_.png
            Performance_bmList = new ObservableCollection<BitmapImage>();//performance_.png
            Silent_bmList = new ObservableCollection<BitmapImage>();//silent_.png

            Smart_bmList = new ObservableCollection<BitmapImage>();
            Aca_bmList = new ObservableCollection<BitmapImage>();

            // i = 11–54 gives 44 frames. ACA frames use Ambient{i} up to i = 47 and repeat
            // Ambient47 after that, so Aca indices 37–43 all show the same image.
            for (int i = 11; i < 55; i++)
            {
                BitmapImage bmp;
                if (supportAi)
                {
                    bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/AI/AI" + i + ".png", UriKind.RelativeOrAbsolute));
                }
                else
                {
                    bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + i + ".png", UriKind.RelativeOrAbsolute));
                }
                Smart_bmList.Add(bmp);
                if (i > 47)
                {
                    BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient47.png", UriKind.RelativeOrAbsolute));
                    Aca_bmList.Add(bmp1);
                }
                else
                {
                    BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient" + i + ".png", UriKind.RelativeOrAbsolute));
                    Aca_bmList.Add(bmp1);
                }
            }
            // Platform 8 replaces the same tail ranges as the theme code: Smart drops indices
            // 43–41 and Aca 43–36, then both are refilled with dark files.
            if (DataCenter.PlatformInfo.UI_Platform == 8u)
            {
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
                        BitmapImage bmp;
                        if (supportAi)
                        {
                            bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/AI/AI" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        }
                        else
                        {
                            bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        }
                        Smart_bmList.Add(bmp);
                    }
                    BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient47_dark.png", UriKind.RelativeOrAbsolute));
                    Aca_bmList.Add(bmp1);
                }

                // File numbers 103–153 give the first 51 frames, and 154–158 below add the five
                // dark tail frames, 56 in all.
                for (int i = 103; i < 154; i++)
                {
                    BitmapImage bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + i + ".png", UriKind.RelativeOrAbsolute));
                    Balance_bmList.Add(bmp);
                    if (supportManual)
                    {
                        BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/Manual/manual_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(bmp1);
                    }
                    else
                    {
                        BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/Eco/eco_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(bmp1);
                    }
                    BitmapImage bmp2 = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + ".png", UriKind.RelativeOrAbsolute));
                    Performance_bmList.Add(bmp2);
                    BitmapImage bmp3 = new BitmapImage(new Uri("Image/PELRAVELCenter/Silent/silent_" + i + ".png", UriKind.RelativeOrAbsolute));
                    Silent_bmList.Add(bmp3);
                }

                for (int i = 154; i < 159; i++)
                {
                    BitmapImage bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                    Balance_bmList.Add(bmp);
                    if (supportManual)
                    {
                        BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/Manual/manual_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(bmp1);
                    }
                    else
                    {
                        BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/Eco/eco_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(bmp1);
                    }
                    BitmapImage bmp2 = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                    Performance_bmList.Add(bmp2);
                    BitmapImage bmp3 = new BitmapImage(new Uri("Image/PELRAVELCenter/Silent/silent_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                    Silent_bmList.Add(bmp3);
                }
            }
            else
            {
                // File numbers 103–158 give 56 light frames per list.
                for (int i = 103; i < 159; i++)
                {
                    BitmapImage bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + i + ".png", UriKind.RelativeOrAbsolute));
                    Balance_bmList.Add(bmp);
                    if (supportManual)
                    {
                        BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/Manual/manual_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(bmp1);
                    }
                    else
                    {
                        BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/Battery/battery_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(bmp1);
                    }
                    BitmapImage bmp2 = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + ".png", UriKind.RelativeOrAbsolute));
                    Performance_bmList.Add(bmp2);
                    BitmapImage bmp3 = new BitmapImage(new Uri("Image/PELRAVELCenter/Silent/silent_" + i + ".png", UriKind.RelativeOrAbsolute));
                    Silent_bmList.Add(bmp3);
                }
            }
        }

        /// <summary>
        /// Ends the ACA animation, whether it finished, was cancelled or was skipped. If the ACA
        /// button is no longer checked, the last frame is shown and nothing else happens. Otherwise
        /// the static image for scenario index 0, 1 or 2 is shown in the current theme, and ACA_Run
        /// writes the start request.
        /// </summary>
        private void Aca_bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (ACA.IsChecked != true)
            {
                UxAcaImage.Source = Aca_bmList[43];
                return;
            }
            // Reads Index through the shared DataCenter instance rather than this one. Any index
            // other than 0–2 falls back to the last animation frame.
            switch(DataCenter.User_P_ScenarioIntelligent.Scenario_Info.Index)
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
                default:
                    UxAcaImage.Source = Aca_bmList[43];
                    break;
            }
           
            ACA_Run();
        }
        /// <summary>
        /// Moves the ACA control to the given mode and shows the matching static image in the
        /// current theme. It returns before the ACA Image has been captured, and modes outside 0–2
        /// update only the control.
        /// </summary>
        private void switchACA_UI(int mode)
        {
            if (UxAcaImage == null)
            {
                return;
            }
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                uxACA_Control.Change_ACA_Mode(mode);
                uxACA_Control.ChangeColor(uc_isDark);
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
                    default:
                        break;
                }
            }));
        }
        /// <summary>
        /// With the ACA button checked, writes ACA_ST 2 and ACA_CH 3 through the pipe. The ACA_ST
        /// write also triggers the ACA_ST watcher, whose code-2 case sets Detected. Otherwise it
        /// clears the three ACA flags and writes ACA_CH 4. Write results are not checked.
        /// </summary>
        private void ACA_Run()
        {
            if (ACA.IsChecked == true)
            {
                NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                bool ret1 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "ACA_ST", "2");
                bool ret2 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "ACA_CH", "3");
            }
            else
            {
                Detected = false;
                GetAcaError = false;
                GetAcaInfo = false;
                NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                bool ret1 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "ACA_CH", "4");
            }
        }
        /// <summary>
        /// Shows the frame whose index the worker reported; progress runs 0–43, matching
        /// Aca_bmList.
        /// </summary>
        private void Aca_bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UxAcaImage.Source = Aca_bmList[e.ProgressPercentage];
        }

        /// <summary>
        /// Reports frame indices 0 to 43, one every 54 ms, about 2.4 s in all (44 × 54 = 2376 ms).
        /// Cancellation is checked before each frame. Platform 10 returns at once, so only the
        /// completed handler runs.
        /// </summary>
        private void Aca_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == 10u)
            {
                return;
            }
            for (int i = 0; i <= 43; i++)
            {
                if (aca_bw.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                // SpinUntil with a predicate that never turns true acts as a 54 ms delay on the
                // worker thread.
                SpinWait.SpinUntil(() => false, 54);
                aca_bw.ReportProgress(i);
            }
        }

        /// <summary>
        /// Shows the resting frame whether the run finished, was cancelled or was skipped.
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
        /// The same 44-frame, 54 ms loop as the ACA animation, driving the smart auto button.
        /// </summary>
        private void Smart_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == 10u)
            {
                return;
            }
            for (int i = 0; i <= 43; i++)
            {
                if (smart_bw.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                SpinWait.SpinUntil(() => false, 54);
                smart_bw.ReportProgress(i);
            }
        }

        /// <summary>
        /// Reports indices 0–55, one every 54 ms: 56 × 54 = 3024 ms, about 3 s. Platform 10 skips
        /// the animation. The bound must stay in step with the 56-frame lists, or ProgressChanged
        /// indexes past the end.
        /// </summary>
        private void Battery_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == 10u)
            {
                return;
            }
            for (int i = 0; i <= 55; i++)
            {
                if (Battery_bw.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                SpinWait.SpinUntil(() => false, 54);
                Battery_bw.ReportProgress(i);
            }
        }

        /// <summary>
        /// The same 56-frame loop for the performance button, with cancellation checked before each
        /// frame.
        /// </summary>
        private void Performance_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == 10u)
            {
                return;
            }
            for (int i = 0; i <= 55; i++)
            {
                if (Performance_bw.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                SpinWait.SpinUntil(() => false, 54);
                Performance_bw.ReportProgress(i);
            }
        }

        /// <summary>
        /// The same 56-frame loop for the silent button.
        /// </summary>
        private void Silent_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == 10u)
            {
                return;
            }
            for (int i = 0; i <= 55; i++)
            {
                if (Silent_bw.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                SpinWait.SpinUntil(() => false, 54);
                Silent_bw.ReportProgress(i);
            }
        }

        /// <summary>
        /// Drives the Balanced button through Balanced_bw; it is wired to the User_Bw handlers,
        /// which show Balance_bmList frames.
        /// </summary>
        private void User_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == 10u)
            {
                return;
            }
            for (int i = 0; i <= 55; i++)
            {
                if (Balanced_bw.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                SpinWait.SpinUntil(() => false, 54);
                Balanced_bw.ReportProgress(i);
            }
        }

        #region background worker
        /// <summary>
        /// Completed handlers show index 55, the resting frame, and progress handlers show the
        /// reported index. Both run on the UI thread, which started the workers.
        /// </summary>
        private void Battery_Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UxBatteryImage.Source = Battery_bmList[55];
        }

        private void Battery_Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UxBatteryImage.Source = Battery_bmList[e.ProgressPercentage];
        }

        private void Performance_Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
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
            UxSilentImage.Source = Silent_bmList[e.ProgressPercentage];
        }

        private void User_Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UxBalancedImage.Source = Balance_bmList[55];
        }

        private void User_Bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UxBalancedImage.Source = Balance_bmList[e.ProgressPercentage];
        }

        #endregion

        private void IntelACA_Initialize()
        {
        }

        private void Current_KB_Timer_Tick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fires 1.5 s after the last slider change and stops itself so it fires once. Unless a
        /// programmatic scenario change is in progress, it copies both slider values into
        /// Scenario_Info and sends them with CMD_SetScenarioData. It then clears userChangeKB so
        /// the polling loops may update the sliders again.
        /// </summary>
        private void KB_Timer_Tick(object sender, EventArgs e)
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
        /// Fires 500 ms after the last mode change. It sends Scenario_Info with CMD_SetScenarioMode
        /// on a new thread, so the UI does not wait on the backend, and clears isScenarioChange,
        /// which re-enables the slider handlers.
        /// </summary>
        private void ShiftTimer_Tick(object sender, EventArgs e)
        {
            shiftTimer.Stop();
            Thread_Set = new Thread(SaveScenario_IndexMode);
            Thread_Set.Start();
            isScenarioChange = false;
        }

        /// <summary>
        /// Forwards indices 1–4 to the main UI as the matching mode commands on the dispatcher;
        /// other values are ignored.
        /// </summary>
        public void ScenarioIndexWMI(int index)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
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
        /// Works like ScenarioIndex but does not check a radio. It sets the flags, restarts the 500
        /// ms mode send, stores index 1–4 (other values leave Index as it was), reloads KB and PB
        /// for that index, and queues the slider updates.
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
            // The slider updates run later on the dispatcher, after isChangeUserScenario is
            // cleared below. isScenarioChange stays true until the shift timer fires, and that
            // keeps the slider handlers from treating these updates as user changes.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                uxSliderKeyboard.Value = Scenario_Info.KB;
                uxSlider.Value = Scenario_Info.PB;
            }));
            isChangeUserScenario = false;
        }

        /// <summary>
        /// Reflects a mode chosen elsewhere: checks the matching radio (1–4 for manual modes, 61
        /// for smart auto), switches between the intelligent grid and the manual image, and clears
        /// both flags. Setting IsChecked does not raise Click, so no registry writes or animations
        /// happen; other indices change nothing.
        /// </summary>
        public void wmiScenario(int index)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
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
        /// APP change USER SCENARIO
        /// </summary>
        public void ScenarioIndex(int index)
        {
            // isScenarioChange blocks the slider handlers and isChangeUserScenario blocks KB_Timer
            // saves while the values below are changed programmatically.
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
            // Reloads KB and PB for the new index from its N_Scenario registry key before they are
            // pushed to the sliders.
            getDetail();
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                uxSliderKeyboard.Value = Scenario_Info.KB;
                uxSlider.Value = Scenario_Info.PB;
            }));
            isChangeUserScenario = false;
        }
        /// <summary>
        /// Runs its body once: a repeated call returns 1, and the first call returns 9999. With
        /// MainThread true it starts Thread_Init on UI_Ini and asks the main UI to refresh when
        /// this control is visible; otherwise it queues UI_Ini on the dispatcher. UI_Ini queues its
        /// own work on the dispatcher, so the loading runs on the UI thread either way.
        /// </summary>
        public int MainEntry(bool MainThread = false)
        {
            if (isRunMainEntry)
            {
                return 1;
            }
            isRunMainEntry = true;
            if (MainThread)
            {
                if (Thread_Init == null)
                {
                    // Recorded so UI_Ini runs the Loaded logic itself through Loaded_UI.
                    isMainThread = MainThread;
                    Thread_Init = new Thread(this.UI_Ini);
                    Thread_Init.Start();
                    if (this.IsVisible == true)
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                    }
                }
            }
            else
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    UI_Ini();
                }));
            }
            return 9999;
        }

        /// <summary>
        /// Loads Scenario_Info from the backend, restores the selected mode from the Intelligent
        /// registry value and sets up the GPU switch radios. All of this is skipped when the reply
        /// is empty, including the Loaded and Unloaded subscriptions. The spin waits inside run on
        /// the dispatcher thread and pause the UI for up to 2 s.
        /// </summary>
        private void UI_Ini()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                byte[] returnData = C_Client.SendData(DataCenter.ComponentID, CMD_GetScenarioData);
                if (returnData.Length != 0)
                {
                    // The reply is ASCII JSON for Scenario_Index. The bound properties and sliders
                    // are filled from it before the mode is chosen, so mode selection sees the
                    // backend's Index.
                    Scenario_Info = EX_JSON.JSONDeSerializer<Scenario_Index>(Encoding.ASCII.GetString(returnData));
                    Fan = Scenario_Info.Fan;
                    uxPerformance.SelectedIndex = Scenario_Info.Performance;
                    Performance = Scenario_Info.Performance;
                    uxSliderKeyboard.Value = Scenario_Info.KB;
                    uxSlider.Value = Scenario_Info.PB;
                    KB = Scenario_Info.KB;
                    PB = Scenario_Info.PB;
                    KB_br_Value = KB;
                    PB_br_Value = PB;

                    uxIntelligentGrid.Visibility = Visibility.Collapsed;
                    UxManualImg.Visibility = Visibility.Visible;
                    // -1 (unset) is treated as smart auto and written back as 1; 1 is smart auto;
                    // 2 is ACA, whose status is read at once; 0 selects the manual mode from
                    // Scenario_Info.Index 1–4. OldScenarioMode becomes SmartAuto for -1, 1 and 2,
                    // so an ACA failure falls back to smart auto.
                    switch (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
                    {
                        case -1:
                            OldScenarioMode = UserScenarioModeEnum.SmartAuto;
                            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                            bool aca = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "1");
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
                            // Reads the current ACA_ST status now rather than waiting for the next
                            // registry change, so the ACA flags and image match the stored state.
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

                    uxGPU_UI.Visibility = Visibility.Collapsed;
                    bool isSupport = true;
                    // GPU_Switch_Support 1 means supported, -1 asks the backend with
                    // GetSupportedFlag, and any other value means unsupported.
                    switch (C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPU_Switch_Support"))
                    {
                        case 1:
                            break;
                        case -1:
                            isSupport = GetSupportedFlag("GraphicsSwithc");
                            break;
                        default:
                            isSupport = false;
                            break;
                    }
                    bool IsCurrentProcessAdmin = false;
                    // When the pipe read of IsCurrentProcessAdmin returns "True", the support
                    // result is used as it is. Otherwise the CPU type and board product can force
                    // it off, and an empty board product also forces it off.
                    if (NativeNamedPipeClient.ReadRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\NB", "IsCurrentProcessAdmin", out IsCurrentProcessAdmin) == "True")
                    {
                        IsSupported_GraphicsSwithc = isSupport;
                    }
                    else
                    {
                        // CPU_CodeName is compared by enum order: any type at or after the first
                        // named member, except the second named member, turns the GPU switch off.
                        if (NB_Support.Features.GetCpuType("", "") >= NB_Support.Features.CPU_CodeName.AlderLakeP && NB_Support.Features.GetCpuType("", "") != NB_Support.Features.CPU_CodeName.VanGogh_FL16)
                        {
                            IsSupported_GraphicsSwithc = false;
                        }
                        else
                        {
                            string BaseBoardProduct = Registry.GetValue($@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS", "BaseBoardProduct", "").ToString();
                            if (string.IsNullOrEmpty(BaseBoardProduct) || BaseBoardProduct.Contains("15M1") || BaseBoardProduct.Contains("1585") || BaseBoardProduct.Contains("17L5") || BaseBoardProduct.Contains("14P1"))
                            {
                                IsSupported_GraphicsSwithc = false;
                            }
                            else
                            {
                                IsSupported_GraphicsSwithc = isSupport;
                            }
                        }
                    }

                    // GPUswitchSP 1 selects the three-state switch, which reads the current state
                    // from GPUswitchST and UMA support from GPUswitchUMA.
                    if (IsSupported_GraphicsSwithc)
                    {
                        int gpuSwitchSP = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchSP");
                        if (gpuSwitchSP != -1 && gpuSwitchSP == 1)
                        {
                            isSupport_New_GPU_Switch = true;
                            currentGPU_Switch_Status = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchST");
                            if (C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchUMA") == 1)
                            {
                                IsSupport_UMA_Switch = true;
                            }
                        }

                        uxGPU_UI.Visibility = Visibility.Visible;
                        // Waits 1 s before asking the backend for VGA_Type. If the backend answer
                        // and the GPU_Switch registry value disagree, it waits another second and
                        // the second backend answer decides. For example, a first answer of 1 with
                        // GPU_Switch 0 leads to a second query; if that returns 0, VGA_Type is
                        // false. A GPU_Switch of -1 counts as agreeing with either answer.
                        SpinWait.SpinUntil(() => false, 1000);
                        if (GetCurrentStatus("VGA_Type") > 0)
                        {
                            switch (C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "GPU_Switch"))
                            {
                                case 1:
                                case -1:
                                    VGA_Type = true;
                                    break;
                                default:
                                    SpinWait.SpinUntil(() => false, 1000);
                                    if (GetCurrentStatus("VGA_Type") > 0)
                                    {
                                        VGA_Type = true;
                                    }
                                    else
                                    {
                                        VGA_Type = false;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            switch (C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting", "GPU_Switch"))
                            {
                                case 0:
                                case -1:
                                    VGA_Type = false;
                                    break;
                                default:
                                    SpinWait.SpinUntil(() => false, 1000);
                                    if (GetCurrentStatus("VGA_Type") > 0)
                                    {
                                        VGA_Type = true;
                                    }
                                    else
                                    {
                                        VGA_Type = false;
                                    }
                                    break;
                            }
                        }
                        // The three-state switch selects the radio from currentGPU_Switch_Status.
                        // Hiding the integrated or discrete radio reduces the grid to two columns.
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
                            if (C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchUMA") == 1)
                            {
                                uxIntergrated.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                uxSwitchMode.Columns = 2;
                                uxIntergrated.Visibility = Visibility.Collapsed;
                            }
                            if (C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "GPUswitchDiscrete") == 0)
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
                            // The two-state switch always hides the integrated radio and picks
                            // hybrid or discrete from VGA_Type.
                            uxSwitchMode.Columns = 2;
                            uxIntergrated.Visibility = Visibility.Collapsed;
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
                    // When MainEntry was asked to use a separate thread, UI_Ini runs the Loaded
                    // logic here through Loaded_UI, which acts only while DataCenter.isFistLoad is
                    // set.
                    if (isMainThread)
                    {
                        Loaded_UI();
                    }
                    // Subscribed only at this point, so Loaded events raised before the backend
                    // reply arrives do not reach the handler.
                    this.Loaded += UC_User_P_Scenario_Loaded;
                    this.Unloaded += UC_User_P_Scenario_Unloaded;
                }
            }));
            // Subscribed outside the dispatched block, so it is attached even when the backend
            // reply is empty.
            uxPopGrid.IsVisibleChanged += UxPopGrid_IsVisibleChanged;
        }
        /// <summary>
        /// Maps the checked radio to a GPU switch index: discrete 1, hybrid 0, and anything else
        /// (the integrated radio or none) 2. GPUswitchCH, GraphicsSwithc and
        /// currentGPU_Switch_Status use the same numbering.
        /// </summary>
        private int getCurrentUserGpuIndex()
        {
            if (uxDiscrete.IsChecked == true)
            {
                return 1;
            }
            else if (uxMSHyberid.IsChecked == true)
            {
                return 0;
            }
            return 2;
        }
        /// <summary>
        /// Runs on Thread_Set with a "name;value" string and sends "Set;name;value" as a
        /// general-settings command, ignoring the reply. A string without ';' throws when names[1]
        /// is read.
        /// </summary>
        private void SetStatus(object obj)
        {
            string[] names = (obj as string).Split(';');
            var name = names[0];
            var val = names[1];

            var sendValue = string.Join(";", new[] { "Set", name, val });
            var sendData = Encoding.UTF8.GetBytes(sendValue);

            _ = C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(sendData));
        }
        /// <summary>
        /// Applies the result of whichever dialog was in the pop-up grid once its Visibility
        /// becomes Hidden; changes to Collapsed or Visible are ignored. A surge dialog as first
        /// child is handled first, then a GPU switch dialog if one was created.
        /// </summary>
        private void UxPopGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            if (uxPopGrid.Visibility == Visibility.Hidden)
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                // Surge dialog: when isUser_ON is true, writes SurgeControl 1 and the 1_Scenario
                // Performance value 5, then sends CMD_SetSurge. Otherwise it writes 0 to both and
                // clears SurgeControl without sending the command.
                if (uxPopGrid.Children[0] is SurgeWnd wnd)
                {
                    NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                    if (SW.isUser_ON == true)
                    {
                        bool ret = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", $"SurgeControl", "1");
                        bool ret1 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\1_Scenario", $"Performance", "5");
                        _ = C_Client.SendData(DataCenter.ComponentID, CMD_SetSurge);
                    }

                    else
                    {
                        bool ret = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", $"SurgeControl", "0");
                        bool ret1 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\1_Scenario", $"Performance", "0");

                        SurgeControl = false;
                    }

                }
                else if (GSW != null)
                {
                    // GPU dialog accepted: records the chosen index in GPUswitchCH, sends the
                    // switch on a new thread, then blocks the UI thread for 2 s before reading
                    // VGA_BIOS_Status.
                    if (GSW.returnValue == true)
                    {
                        int newIndex = getCurrentUserGpuIndex();

                        NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                        bool ret = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", $"GPUswitchCH", newIndex.ToString());

                        Thread_Set = new Thread(SetStatus);
                        Thread_Set.Start(string.Join(";", new object[] { "GraphicsSwithc", newIndex }));

                        Thread.Sleep(2000);
                        // Status 1 runs shutdown with /f /s /t 0, which closes applications by
                        // force and shuts down at once; if the process cannot be started, a
                        // message is shown instead. Any other status shows a failure message and
                        // reverts the radios.
                        if (GetCurrentStatus("VGA_BIOS_Status") == 1)//reboot
                        {
                            try
                            {
                                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("shutdown", "/f /s /t 0")
                                {
                                    CreateNoWindow = true,
                                    UseShellExecute = false,
                                });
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
                            // Reverting: the three-state switch re-selects the radio from
                            // currentGPU_Switch_Status, which has not changed. The two-state
                            // switch flips, because the clicked radio is now the checked one. For
                            // example, with hybrid active and discrete clicked, discrete is
                            // checked, so hybrid is checked again.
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
                    }
                    else
                    {
                        // Dialog declined: the same revert as for a failed switch, with no
                        // registry write or command.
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
                    // Cleared after either outcome so the next GPU radio click can open a new
                    // dialog.
                    bool_Graphics_switch = false;

                }
            }
        }
        /// <summary>
        /// Writes Threshold_1 or Threshold_2 as the linear value of a dB figure. Returns false when
        /// the pipe does not connect, when the index is not 1 or 2, or when the write reports
        /// failure.
        /// </summary>
        public bool SetThreshold(int ThresholdIndex, int ThresholdValueInDB)
        {
            bool ret1 = false;
            if (NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero))
            {
                if (ThresholdIndex == 1 || ThresholdIndex == 2)
                {
                    ret1 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SYSTEM\CurrentControlSet\Services\IntelAudioService\Parameters", $"Threshold_{ThresholdIndex}", ConvertDbToPCM(ThresholdValueInDB).ToString());

                }
            }
            return ret1;
        }
        /// <summary>
        /// Converts dB to a linear amplitude ratio, 10^(db/20), rounded to the nearest integer. For
        /// example, 20 gives 10, 40 gives 100, 6 gives 2 (1.995 rounded) and 0 gives 1; -6 gives 1
        /// (0.501) and -7 or below gives 0. From about 187 dB the double exceeds int range, and C#
        /// leaves the result of that cast unspecified.
        /// </summary>
        public int ConvertDbToPCM(int db)
        {
            return (int)Math.Round(Math.Pow(10d, db / 20d));
        }

        /// <summary>
        /// A polling loop with an event-handler signature. While the control is visible and the
        /// user is not moving a slider, it re-reads PB for the current index every 1.5 s and queues
        /// a slider update. An interrupt during the sleep jumps back to the loop test, so clearing
        /// isVisual and interrupting ends the loop. The finally block writes a console line on
        /// every pass.
        /// </summary>
        private void WatcherWolf_EventArrived(object sender, EventArrivedEventArgs e)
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


                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        uxSlider.Value = Scenario_Info.PB;
                    }));
                }
                try
                {
                    System.Threading.Thread.Sleep(1500);
                }
                catch (System.Threading.ThreadInterruptedException)
                {
                    continue;
                }
                catch (System.Threading.ThreadAbortException)
                {
                    continue;
                }
                finally
                {
                    System.Console.WriteLine("Thread '{0}' executing finally block.",
                                       Thread.CurrentThread.Name);
                }
            }
        }

        /// <summary>
        /// Ignores changes made during a mode switch. A value that differs from the stored PB for
        /// the current index marks a user change and restarts the 1.5 s save timer; moving back to
        /// the stored value does not restart it.
        /// </summary>
        private void UxSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (isScenarioChange) { return; }
            if (getPB_Value() != (int)uxSlider.Value)
            {
                userChangeKB = true;
                KB_Timer.Stop();
                KB_Timer.Start();
            }
        }

        /// <summary>
        /// Stops background activity: interrupts Thread_Timer out of its sleep, stops the save
        /// timer and clears isVisual so the polling loops leave at their next check. A slider
        /// change still waiting in KB_Timer is not saved.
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
        /// Acts only while DataCenter.isFistLoad is set: clears the flag, notifies the main UI and
        /// the base module, and starts Thread_FirstLoad once.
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
        /// <summary>
        /// Only waits 1 s on Thread_FirstLoad and returns.
        /// </summary>
        public void InitLoading()
        {
            SpinWait.SpinUntil(() => false, 1000);
        }
        /// <summary>
        /// Runs the Loaded handler directly when the first-load flag is still set, with null
        /// arguments that the handler does not use.
        /// </summary>
        public void Loaded_UI()
        {
            if (DataCenter.isFistLoad)
            {
                UC_User_P_Scenario_Loaded(null, null);
            }
        }
        /// <summary>
        /// True while UC_User_P_Scenario_Loaded runs; the User Scenario plug-in waits on it.
        /// </summary>
        public bool Loading = false;
        /// <summary>
        /// Runs on every Loaded event and from Loaded_UI. It sets Loading for its duration,
        /// resolves the theme, marks the control visible, does one-time setup on the first call,
        /// re-applies language and theme, and may restore smart auto for the AI engine. isFirstLoad
        /// is set before the theme swap, so the frame-count waits inside the swap do not run here.
        /// </summary>
        public void UC_User_P_Scenario_Loaded(object sender, RoutedEventArgs e)
        {
            Loading = true;
            // This platform table differs from the constructor's for platforms 5 and 6, so from
            // the first load on it is this table that sets DataCenter.IsDark.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 1u:
                    DataCenter.IsDark = true;
                    break;
                case 2u:
                    DataCenter.IsDark = false;
                    break;
                case 21u:
                    DataCenter.IsDark = true;
                    break;
                case 22u:
                    DataCenter.IsDark = false;
                    break;
                case 5u:
                    DataCenter.IsDark = false;
                    break;
                case 6u:
                    DataCenter.IsDark = true;
                    break;
                case 8u:
                    DataCenter.IsDark = true;
                    break;
                case 10u:
                    DataCenter.IsDark = false;
                    break;
                case 11u:
                    DataCenter.IsDark = true;
                    break;
                case 3u:
                    break;
                case 4u:
                    break;
                case 7u:
                    break;
                case 9u:
                    break;
            }
            if (DataCenter.isFistLoad)
            {
                DataCenter.isFistLoad = false;
                DataCenter.Transfer_ToUI("Base Module", DataCenter.CMD_Base_Load);
            }
            Grid_Main.Visibility = Visibility.Visible;
            // Lets the polling loops run and marks Scenario_Info as loaded until Unloaded clears
            // both.
            isVisual = true;
            Scenario_Info.IsLoad = true;
            if (!isFirstLoad)
            {
                isFirstLoad = true;
                // IsSupOC 1 shows the GPU options, 2 the CPU options and 3 both; any of these
                // shows the OC area.
                int SupOC = C_Registry.GetKeyIntValue(@"Component\Base Module\Scenario\", "IsSupOC");
                if (SupOC != -1)
                {
                    switch (SupOC)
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

                // The whisper-mode row is set up only when WhisperModeEnable exists: "0" hides it,
                // any other value shows it, and platform 8 uses its second row. The watcher is
                // created inside the one-time block, so later loads do not add duplicates.
                if (Registry.GetValue(str_OnePELRAVEL_GeneralSetting_registry, $@"WhisperModeEnable", null) != null)
                {
                    if (Registry.GetValue(str_OnePELRAVEL_GeneralSetting_registry, $@"WhisperModeEnable", "0").ToString() == "0")
                    {
                        if (DataCenter.PlatformInfo.UI_Platform == 8u)
                        {
                            uxWhisperModeSP2.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            uxWhisperModeSP1.Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        if (DataCenter.PlatformInfo.UI_Platform == 8u)
                        {
                            uxWhisperModeSP2.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            uxWhisperModeSP1.Visibility = Visibility.Visible;
                        }
                    }
                    ManagementEventWatcher watcherWolf6 = new ManagementEventWatcher(new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'" +
                        @"AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting' AND ValueName='WhisperModeEnable'"));
                    watcherWolf6.EventArrived += new EventArrivedEventHandler(WatcherWhisperMode_EventArrived);
                    watcherWolf6.Start();
                }
            }
            // Runs only when the display language has changed since the last check: records it,
            // re-localises and recomputes surge visibility. The SurgeControl value itself is not
            // re-read here.
            if (DataCenter.PlatformInfo.DisplayLCID != DataCenter.OS_LCID_Current)
            {
                DataCenter.OS_LCID_Current = DataCenter.PlatformInfo.DisplayLCID;
                C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);

                if (DataCenter.PlatformInfo.DisplayLCID == 2052 || PowerSurgeEx)
                {
                    int powerSurgeLevel = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "powerSurgeLevel");
                    if (powerSurgeLevel != -1)
                    {
                        if (powerSurgeLevel == 1)
                        {
                            SurgVisiblity = Visibility.Visible;
                        }
                        else
                        {
                            SurgVisiblity = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        SurgVisiblity = Visibility.Collapsed;
                    }
                }
                else
                {
                    SurgVisiblity = Visibility.Collapsed;
                }
            }
            // Child panels are re-localised and recoloured on every load, whether or not the
            // language changed.
            if (setting != null)
            {
                setting.changeLanguage();
            }
            if (IntelligentDetal != null)
            {
                IntelligentDetal.changeLanguage();
            }
            C_Localization.ChangeUI_Color(uc_isDark, this);
            if (setting != null)
            {
                setting.ChengeUI_Color(false);
            }
            if (IntelligentDetal != null)
            {
                IntelligentDetal.ChengeUI_Color(false);
            }
            // The same tail-frame swap as in the constructor, driven by uc_isDark against
            // DataCenter.IsDark, so a theme change between loads is picked up.
            if (uc_isDark)
            {
                if (!DataCenter.IsDark)
                {
                    uc_isDark = false;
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
                            BitmapImage bmp;
                            if (supportAi)
                            {
                                bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/AI/AI" + i + ".png", UriKind.RelativeOrAbsolute));
                            }
                            else
                            {
                                bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + i + ".png", UriKind.RelativeOrAbsolute));
                            }
                            Smart_bmList.Add(bmp);
                        }
                        BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient47.png", UriKind.RelativeOrAbsolute));
                        Aca_bmList.Add(bmp1);
                    }
                    for (int i = 154; i < 159; i++)
                    {
                        BitmapImage bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Balance_bmList.Add(bmp);
                        if (supportManual)
                        {
                            BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/Manual/manual_" + i + ".png", UriKind.RelativeOrAbsolute));
                            Battery_bmList.Add(bmp1);
                        }
                        else
                        {
                            BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/Battery/battery_" + i + ".png", UriKind.RelativeOrAbsolute));
                            Battery_bmList.Add(bmp1);
                        }
                        BitmapImage bmp2 = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Performance_bmList.Add(bmp2);
                        BitmapImage bmp3 = new BitmapImage(new Uri("Image/PELRAVELCenter/Silent/silent_" + i + ".png", UriKind.RelativeOrAbsolute));
                        Silent_bmList.Add(bmp3);
                        BitmapImage bmp4 = new BitmapImage(new Uri("Image/PELRAVELCenter/User/user_" + i + ".png", UriKind.RelativeOrAbsolute));
                    }
                    try
                    {
                        if (UxIsPer != null)
                        {
                            UxIsPer.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_light.png", UriKind.RelativeOrAbsolute));
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        if (UxisBattery != null)
                        {
                            UxisBattery.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_light.png", UriKind.RelativeOrAbsolute));
                        }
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
                        UxExtremeImage.Source = Performance_bmList[55]; ;
                    }
                    catch { }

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
            else if (DataCenter.IsDark)
            {
                uc_isDark = true;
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
                        BitmapImage bmp;
                        if (supportAi)
                        {
                            bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/AI/AI" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        }
                        else
                        {
                            bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/smart/Smart_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        }
                        Smart_bmList.Add(bmp);
                    }
                    BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/ACA/Ambient47_dark.png", UriKind.RelativeOrAbsolute));
                    Aca_bmList.Add(bmp1);

                }
                for (int i = 154; i < 159; i++)
                {
                    BitmapImage bmp = new BitmapImage(new Uri("Image/PELRAVELCenter/Bananced/balanced_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                    Balance_bmList.Add(bmp);
                    if (supportManual)
                    {
                        BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/Manual/manual_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(bmp1);
                    }
                    else
                    {
                        BitmapImage bmp1 = new BitmapImage(new Uri("Image/PELRAVELCenter/Battery/battery_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                        Battery_bmList.Add(bmp1);
                    }
                    BitmapImage bmp2 = new BitmapImage(new Uri("Image/PELRAVELCenter/Performance/performance_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                    Performance_bmList.Add(bmp2);
                    BitmapImage bmp3 = new BitmapImage(new Uri("Image/PELRAVELCenter/Silent/silent_" + i + "_dark.png", UriKind.RelativeOrAbsolute));
                    Silent_bmList.Add(bmp3);
                }
                try
                {
                    if (UxIsPer != null)
                    {
                        UxIsPer.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_dark.png", UriKind.RelativeOrAbsolute));
                    }
                }
                catch
                {
                }
                try
                {
                    if (UxisBattery != null)
                    {
                        UxisBattery.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_dark.png", UriKind.RelativeOrAbsolute));
                    }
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
                    UxExtremeImage.Source = Performance_bmList[55]; ;
                }
                catch { }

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

            // When the AI engine is installed and both its Engine and Performance values are 1 but
            // smart auto is not selected, smart auto is re-applied through ACA_Error_BackMode.
            if (supportAi && 1 == C_Registry.GetKeyIntValue("Component\\AI Engine", "Engine") && 1 == C_Registry.GetKeyIntValue("Component\\AI Engine", "Performance"))
            {
                if (DataCenter.User_P_ScenarioIntelligent.Smart_Auto.IsChecked != true)
                {
                    OldScenarioMode = UserScenarioModeEnum.SmartAuto;
                    ACA_Error_BackMode();
                }
            }
            Loading = false;
        }

        /// <summary>
        /// Reads WhisperModeEnable on the WMI thread and applies the visibility on the dispatcher.
        /// A value that is missing under an existing key reads as "0" and hides the row; platform 8
        /// uses the second row.
        /// </summary>
        private void WatcherWhisperMode_EventArrived(object sender, EventArrivedEventArgs e)
        {
            string WhisperModeEnable = Registry.GetValue(str_OnePELRAVEL_GeneralSetting_registry, $@"WhisperModeEnable", "0").ToString();
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (WhisperModeEnable == "0")
                {
                    if (DataCenter.PlatformInfo.UI_Platform == 8u)
                    {
                        uxWhisperModeSP2.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        uxWhisperModeSP1.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    if (DataCenter.PlatformInfo.UI_Platform == 8u)
                    {
                        uxWhisperModeSP2.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        uxWhisperModeSP1.Visibility = Visibility.Visible;
                    }
                }
            }));
        }

        /// <summary>
        /// Follows the same rule as the PB slider but compares against the stored KB for the
        /// current index.
        /// </summary>
        private void uxSliderKeyboard_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (isScenarioChange) { return; }
            if (getKB_Value() != (int)uxSliderKeyboard.Value)
            {
                userChangeKB = true;
                KB_Timer.Stop();
                KB_Timer.Start();
            }
        }

        /// <summary>
        /// Bound properties filled in UI_Ini; ReSetBtn_Click also updates Performance for index 3.
        /// </summary>
        public int Performance { get { return _performance; } set { _performance = value; OnPropertyChanged("Performance"); } }
        public int KB { get { return _KB; } set { _KB = value; OnPropertyChanged("KB"); } }
        public int PB { get { return _PB; } set { _PB = value; OnPropertyChanged("PB"); } }
        public int Fan { get { return _fan; } set { _fan = value; OnPropertyChanged("Fan"); } }
        /// <summary>
        /// With a selection, counts the change under the 4a record and writes the fan index to the
        /// 1_Scenario key. Scenario_Info is sent with CMD_SetScenarioData in every case, including
        /// when the selection was cleared to -1.
        /// </summary>
        private void UxFan_SelectionChanged1(object sender, SelectionChangedEventArgs e)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            if (uxFan.SelectedIndex != -1)
            {
                setRecord("4a");
                bool ret = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\1_Scenario", "Fan", uxFan.SelectedIndex.ToString());
            }
            SaveScenario_InfoFile();
        }

        /// <summary>
        /// Increments a usage counter in the Record key. A missing value (-1) starts at 1;
        /// otherwise one is added, so 5 becomes 6.
        /// </summary>
        private static void setRecord(string key)
        {
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            string subLey = @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\Record";
            int value = C_Registry.GetKeyIntValue("Component\\Base Module\\Record", key);
            if (value.ToString() == "-1")
            {
                value = 1;
                bool ret = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, subLey, $"{key}", value.ToString());
            }
            else
            {
                int newValue = Convert.ToInt32(value) + 1;
                bool ret = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, subLey, $"{key}", newValue.ToString());
            }
        }

        /// <summary>
        /// Sends "Get;name" and expects "Get;name;value" back. Returns the value only when it
        /// parses as an integer above 0; an empty or mismatched reply, a non-number, 0 or a
        /// negative value all give 0. For example, "Get;VGA_Type;2" gives 2 and "Get;VGA_Type;-1"
        /// gives 0.
        /// </summary>
        private int GetCurrentStatus(string name)
        {
            var sendValue = string.Join(";", new string[] { "Get", name });
            var sendData = Encoding.UTF8.GetBytes(sendValue);
            byte[] returnData = null;

            returnData = C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(sendData));

            if (returnData.Length != 0)
            {
                var resultS = Encoding.UTF8.GetString(returnData).Split(';');
                if (resultS != null && resultS.Length > 2 && resultS[0].Equals("Get") && resultS[1].Equals(name) && int.TryParse(resultS[2], out int val) && val > 0)
                {
                    return val;
                }
            }
            return 0;
        }

        /// <summary>
        /// A polling loop like WatcherWolf_EventArrived, but for both KB and PB. Every 1.5 s, while
        /// visible and not being changed by the user, it reloads both for the current index, queues
        /// a keyboard slider update and sends CMD_GetKB, ignoring the reply.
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
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        uxSliderKeyboard.Value = Scenario_Info.KB;
                    }));
                    // Checked again because the user may have started moving a slider while the
                    // registry reads ran.
                    if (!userChangeKB)
                    {
                        C_Client.SendData(DataCenter.ComponentID, CMD_GetKB);
                    }
                }
                try
                {
                    System.Threading.Thread.Sleep(1500);
                }
                catch (System.Threading.ThreadInterruptedException)
                {
                    continue;
                }
                catch (System.Threading.ThreadAbortException)
                {
                    continue;
                }
                finally
                {
                    System.Console.WriteLine("Thread '{0}' executing finally block.",
                                       Thread.CurrentThread.Name);
                }
            }
        }

        /// <summary>
        /// Reads PB from the N_Scenario key for Index 0–5; any other index gives 0.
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
        /// Reads KB from the N_Scenario key for Index 0–5; any other index gives 0.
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
        public void CloseACA()
        {
        }
        /// <summary>
        /// Reloads KB and PB from the N_Scenario key for Index 0–5; any other index leaves both
        /// unchanged.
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
            return;
        }

        /// <summary>
        /// Opens the OC options panel. The first click creates it, passing Hidden for the GPU
        /// options when the integrated radio is shown and checked; that choice is fixed once the
        /// panel exists. Later clicks refresh its mode, OC status and TDP support and show it
        /// again.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (setting == null)
            {
                if (uxIntergrated.Visibility == Visibility.Collapsed)
                {
                    setting = new OC_OptionIntelligent_Window(IsCPU_SupportOC, IsGPU_SupportOC, Scenario_Info.Index, supportManual);
                }
                else
                {
                    if (uxIntergrated.IsChecked == true)
                    {
                        setting = new OC_OptionIntelligent_Window(IsCPU_SupportOC, Visibility.Hidden, Scenario_Info.Index, supportManual);
                    }
                    else
                    {
                        setting = new OC_OptionIntelligent_Window(IsCPU_SupportOC, IsGPU_SupportOC, Scenario_Info.Index, supportManual);
                    }
                }
                if (!DataCenter.IsDark)
                {
                    setting.ChengeUI_Color(false);
                }
                uxSmartAuto_Grid.Children.Add(setting);
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }
            else
            {
                setting.ScenarioMode = Scenario_Info.Index;
                setting.checkOC_Satatus();
                setting.SupportTDP(supportManual);
                setting.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }
        }
        /// <summary>
        /// Ignored in smart auto (1) and ACA (2). Otherwise, when Index is 1 and the OC panel
        /// exists, it waits 600 ms on the dispatcher thread and has the panel re-check the fan.
        /// </summary>
        public void WMI_CoolerBoost()
        {
            switch (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
            {
                case 1:
                    break;
                case 2:
                    return;
                case -1:
                default:
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (Scenario_Info.Index == 1)
                            if (setting != null)
                            {
                                SpinWait.SpinUntil(() => false, 600);
                                setting.checkFan();
                            }
                    }));
                    break;
            }
        }
        private bool isAI_Mode()
        {
            bool isAI = false;
            return isAI;
        }
        /// <summary>
        /// Applies manual mode index 1. The button calls it with a sender and ACA_Error_BackMode
        /// with null. Both paths write Intelligent 0 and ACA_CH 4, turn the AI engine off when its
        /// Performance value is 1, set the index and cancel the other animations; only a real click
        /// starts this button's animation.
        /// </summary>
        public void Performance_Mode_Copy_Click(object sender, RoutedEventArgs e)
        {
            // When sender is non-null and isAI_Mode returns true, the AI prompt is shown and the
            // requested mode is only recorded. UxDelBtn_Click later applies it, and
            // UxCancelBtn_Click returns to smart auto instead.
            if (sender != null && isAI_Mode())
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                uxAI_Grid.Visibility = Visibility.Visible;
                OldScenarioMode = UserScenarioModeEnum.HightPerformance;
                return;
            }

            uxIntelligentGrid.Visibility = Visibility.Collapsed;
            UxManualImg.Visibility = Visibility.Visible;
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            bool ret = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "0");
            bool ret2 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "ACA_CH", "4");
            if (supportAi && 1 == C_Registry.GetKeyIntValue("Component\\AI Engine", "Performance"))
            {
                bool ret4 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Engine", "0");
            }
            Detected = false;
            // ScenarioIndex checks the radio, starts the 500 ms mode send and refreshes the
            // sliders from the registry.
            ScenarioIndex(1);
            OldScenarioMode = UserScenarioModeEnum.HightPerformance;
            Battery_bw.CancelAsync();
            Balanced_bw.CancelAsync();
            Silent_bw.CancelAsync();
            aca_bw.CancelAsync();
            smart_bw.CancelAsync();
            IsPerformance = false;
            IsBattery = false;
            // A second click while the animation runs cancels it, and the completed handler then
            // shows the resting frame at once.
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
        /// <summary>
        /// Applies manual mode index 2 in the same way as the performance handler, using
        /// Balanced_bw for the animation.
        /// </summary>
        public void Balanced_Mode_Copy_Click(object sender, RoutedEventArgs e)
        {
            if (sender != null && isAI_Mode())
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                uxAI_Grid.Visibility = Visibility.Visible;
                OldScenarioMode = UserScenarioModeEnum.Balanced;
                return;
            }
            uxIntelligentGrid.Visibility = Visibility.Collapsed;
            UxManualImg.Visibility = Visibility.Visible;

            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            bool ret = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "0");
            bool ret2 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "ACA_CH", "4");
            if (supportAi && 1 == C_Registry.GetKeyIntValue("Component\\AI Engine", "Performance"))
            {
                bool ret4 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Engine", "0");
            }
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
        /// <summary>
        /// Applies manual mode index 3 in the same way. OldScenarioMode is recorded before
        /// ScenarioIndex runs rather than after, which gives the same end state.
        /// </summary>
        public void Silent_Mode_Copy_Click(object sender, RoutedEventArgs e)
        {
            if (sender != null && isAI_Mode())
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                uxAI_Grid.Visibility = Visibility.Visible;
                OldScenarioMode = UserScenarioModeEnum.Silent;
                return;
            }
            Detected = false;
            uxIntelligentGrid.Visibility = Visibility.Collapsed;
            UxManualImg.Visibility = Visibility.Visible;
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            bool ret = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "0");
            bool ret2 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "ACA_CH", "4");
            if (supportAi && 1 == C_Registry.GetKeyIntValue("Component\\AI Engine", "Performance"))
            {
                bool ret4 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Engine", "0");
            }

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
        /// <summary>
        /// Applies manual mode index 4 in the same way; the button may be labelled Manual when PL1
        /// exists.
        /// </summary>
        public void Battery_Mode_Click(object sender, RoutedEventArgs e)
        {
            if (sender != null && isAI_Mode())
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                uxAI_Grid.Visibility = Visibility.Visible;
                OldScenarioMode = UserScenarioModeEnum.SuperBattery;
                return;
            }
            Detected = false;
            uxIntelligentGrid.Visibility = Visibility.Collapsed;
            UxManualImg.Visibility = Visibility.Visible;
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            bool ret = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "0");
            bool ret2 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "ACA_CH", "4");
            if (supportAi && 1 == C_Registry.GetKeyIntValue("Component\\AI Engine", "Performance"))
            {
                bool ret4 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Engine", "0");
            }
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

        /// <summary>
        /// Serialises Scenario_Info as ASCII JSON after the two command bytes and sends it as the
        /// scenario mode; for a 100-byte JSON the array becomes 102 bytes. Runs on Thread_Set from
        /// ShiftTimer_Tick.
        /// </summary>
        private void SaveScenario_IndexMode()
        {
            byte[] data = Encoding.ASCII.GetBytes(EX_JSON.JSONSerializer<Scenario_Index>(Scenario_Info));
            Array.Resize<byte>(ref CMD_SetScenarioMode, 2 + data.Length);
            Array.Copy(data, 0, CMD_SetScenarioMode, 2, data.Length);

            C_Client.SendData(DataCenter.ComponentID, CMD_SetScenarioMode);
        }
        /// <summary>
        /// The same framing with CMD_SetScenarioData, used when slider, fan or detail values are
        /// saved.
        /// </summary>
        private void SaveScenario_InfoFile()
        {
            byte[] data = Encoding.ASCII.GetBytes(EX_JSON.JSONSerializer<Scenario_Index>(Scenario_Info));
            Array.Resize<byte>(ref CMD_SetScenarioData, 2 + data.Length);
            Array.Copy(data, 0, CMD_SetScenarioData, 2, data.Length);

            C_Client.SendData(DataCenter.ComponentID, CMD_SetScenarioData);
        }
        /// <summary>
        /// The same framing with CMD_SetOSD_Reg; the static array keeps the size of the last
        /// payload until the next call resizes it.
        /// </summary>
        public void SaveOSD_Mode()
        {
            byte[] data = Encoding.ASCII.GetBytes(EX_JSON.JSONSerializer<Scenario_Index>(Scenario_Info));
            Array.Resize<byte>(ref CMD_SetOSD_Reg, 2 + data.Length);
            Array.Copy(data, 0, CMD_SetOSD_Reg, 2, data.Length);

            C_Client.SendData(DataCenter.ComponentID, CMD_SetOSD_Reg);
        }

        /// <summary>
        /// Each step changes the slider by 1, which raises UxSlider_ValueChanged and restarts the
        /// 1.5 s save timer when the result differs from the stored PB.
        /// </summary>
        private void UxRightBtn_Click(object sender, RoutedEventArgs e)
        {
            if (uxSlider.Value >= uxSlider.MaxWidth)
            {
                return;
            }
            uxSlider.Value++;
        }

        private void UxLeftBtn_Click(object sender, RoutedEventArgs e)
        {
            if(uxSlider.Value>= uxSlider.MaxWidth)
            {
                return;
            }
            uxSlider.Value--;
        }

        /// <summary>
        /// Each step changes the keyboard slider by 1, which restarts the save timer through
        /// uxSliderKeyboard_ValueChanged when the value differs from the stored KB.
        /// </summary>
        private void UxRightBtnKB_Click(object sender, RoutedEventArgs e)
        {
            if (uxSliderKeyboard.Value >= uxSliderKeyboard.MaxWidth)
            {
                return;
            }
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
        /// Sends "IsSupport;name" and treats the feature as supported unless the first three reply
        /// fields are exactly "IsSupport", the name and "NotSupported". An empty or unexpected
        /// reply gives true.
        /// </summary>
        private bool GetSupportedFlag(string name)
        {
            var sendValue = string.Join(";", new[] { "IsSupport", name });
            var sendData = Encoding.UTF8.GetBytes(sendValue);
            bool r = true;
            byte[] returnData = null;
            returnData = C_Client.SendData(DataCenter.ComponentID, GeneralSettingsCommand(sendData));
            if (returnData.Length != 0)
            {
                var rTexts = Encoding.UTF8.GetString(returnData).Split(';');
                if (rTexts != null && rTexts.Length > 2 && rTexts[0].Equals("IsSupport") && rTexts[1].Equals(name) && rTexts[2].Equals("NotSupported"))
                {
                    r = false;
                }
            }
            return r;
        }

        /// <summary>
        /// Restores default slider values for the current index. Indices 0–3 set PB to 69 when HDR
        /// is supported and 40 otherwise, reading the flag from General_Setting_P when it exists.
        /// KB is 0 for index 0 and 3 for indices 1–3; index 1 also resets the fan to its first
        /// entry, and index 3 sets Performance to 2. Index 4 sets KB 0 and PB 10; index 5 sets KB 0
        /// and PB 40.
        /// </summary>
        private void ReSetBtn_Click(object sender, RoutedEventArgs e)
        {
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
                    {
                        if (IsSupported_HDR)
                        {
                            uxSlider.Value = 69;
                        }
                        else
                        {
                            uxSlider.Value = 40;
                        }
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
                    {
                        if (IsSupported_HDR)
                        {
                            uxSlider.Value = 69;
                        }
                        else
                        {
                            uxSlider.Value = 40;
                        }
                    }
                    uxSliderKeyboard.Value = 3;
                    // Changing the fan selection raises UxFan_SelectionChanged1, which writes the
                    // fan value and saves Scenario_Info.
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
                    {
                        if (IsSupported_HDR)
                        {
                            uxSlider.Value = 69;
                        }
                        else
                        {
                            uxSlider.Value = 40;
                        }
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
                    {
                        if (IsSupported_HDR)
                        {
                            uxSlider.Value = 69;
                        }
                        else
                        {
                            uxSlider.Value = 40;
                        }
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
            // The slider changes above also raise their ValueChanged handlers, so outside a mode
            // switch the 1.5 s timer later saves these values as well.
            Scenario_Info.KB = (int)uxSliderKeyboard.Value;
            Scenario_Info.PB = (int)uxSlider.Value;
        }

        /// <summary>
        /// Opens the advanced fan window modally over the active window, sized from 1920 × 1.7 by
        /// 1080 × 1.7, that is 3264 × 1836, and placed at that window's position.
        /// </summary>
        private void UxFan1_Click(object sender, RoutedEventArgs e)
        {
            UC_P_AdvanceFan_Window adFanWnd = new UC_P_AdvanceFan_Window();
            adFanWnd.Owner = Application.Current.Windows.OfType<Window>().Where(x => x.IsActive == true).SingleOrDefault();
            C_ScreenView.TransferWindowSize(adFanWnd, 1920 * 1.7, 1080 * 1.7);
            C_ScreenView.TransferWindowPostion(adFanWnd, Application.Current.Windows.OfType<Window>().Where(x => x.IsActive == true).SingleOrDefault().Left, Application.Current.Windows.OfType<Window>().Where(x => x.IsActive == true).SingleOrDefault().Top);
            adFanWnd.ShowDialog();
        }

        private void Grid_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }

        /// <summary>
        /// Scales a text block once, on its first visibility change, using Tag as the done marker.
        /// Sizes are relative to a main window height of 1836 (1080 × 1.7): at a height of 918 the
        /// font is 18 and each margin 25.
        /// </summary>
        private void TextBlock_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            TextBlock tb = sender as TextBlock;
            if (tb.Tag == null)
            {
                tb.Tag = false;
                tb.FontSize = Application.Current.MainWindow.ActualHeight / 1836 * 36;
                double m = 50 * Application.Current.MainWindow.ActualHeight / 1836;
                tb.Margin = new Thickness(m, m, m, m);
            }
        }

        /// <summary>
        /// Switches to smart auto unless Intelligent is already 1. It writes ACA_CH 4 and
        /// Intelligent 1, turns the AI engine on when installed, sets index 2 through
        /// MainScenarioIndex and cancels the other animations; only a real click animates the
        /// button.
        /// </summary>
        public void Smart_Auto_Click(object sender, RoutedEventArgs e)
        {
            if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
            {
                return;
            }

            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            bool ret2 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "ACA_CH", "4");
            Detected = false;
            OldScenarioMode = UserScenarioModeEnum.SmartAuto;
            bool ret = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "1");
            if (supportAi)
            {
                bool ret4 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Engine", "1");
            }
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

        /// <summary>
        /// Switches to the ACA mode unless Intelligent is already 2. It first refreshes the ACA
        /// status and stops on an error. Otherwise it marks detection, writes Intelligent 2, turns
        /// the AI engine off when its Performance value is 1, sets index 2 and animates the ACA
        /// button; the completed handler then calls ACA_Run.
        /// </summary>
        public void Ambient_Click(object sender, RoutedEventArgs e)
        {
            if (2 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "Intelligent"))
            {
                return;
            }
            WatcherWolf_ACA_EventArrived(null, null);
            if (GetAcaError)
            {
                return;
            }
            Detected = true;
            GetAcaError = false;
            GetAcaInfo = false;
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            bool ret = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "2");
            if (supportAi && 1 == C_Registry.GetKeyIntValue("Component\\AI Engine", "Performance"))
            {
                bool ret4 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Engine", "0");
            }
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
            {
                aca_bw.CancelAsync();
            }
            else
            {
                if (sender != null)
                {
                    aca_bw.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Captures the performance button's Image and shows its resting frame. InitList runs after
        /// InitializeComponent, so the list can still be null here; the catch lets that pass.
        /// </summary>
        private void Performance_Initialized(object sender, EventArgs e)
        {
            UxExtremeImage = (sender as Image);
            try
            {
                UxExtremeImage.Source = Performance_bmList[55];
            }
            catch { }
        }

        /// <summary>
        /// Captures the Balanced button's Image; the same catch covers an unbuilt list.
        /// </summary>
        private void Performance_Initialized_1(object sender, EventArgs e)
        {
            UxBalancedImage = (sender as Image);
            try
            {
                UxBalancedImage.Source = Balance_bmList[55];
            }
            catch { }
        }

        private void Performance_Initialized_2(object sender, EventArgs e)
        {
            UxSilentImage = (sender as Image);
            try
            {
                UxSilentImage.Source = Silent_bmList[55];
            }
            catch
            {
            }
        }

        private void Performance_Initialized_3(object sender, EventArgs e)
        {
            UxBatteryImage = (sender as Image);
            try
            {
                UxBatteryImage.Source = Battery_bmList[55];
            }
            catch { }
        }

        /// <summary>
        /// Captures the smart auto Image and shows frame 43, the last of its 44 frames.
        /// </summary>
        private void Performance_Initialized_4(object sender, EventArgs e)
        {
            UxSmartImage = (sender as Image);
            try
            {
                UxSmartImage.Source = Smart_bmList[43];
            }
            catch { }
        }

        /// <summary>
        /// Captures the ACA Image and lets the ACA status handler pick its image; that handler acts
        /// only if the ACA button is checked.
        /// </summary>
        private void Performance_Initialized_5(object sender, EventArgs e)
        {
            UxAcaImage = (sender as Image);
            WatcherWolf_ACA_EventArrived(null, null);
        }

        /// <summary>
        /// Opens the intelligent detail panel. The first click creates it, checks its OSD box when
        /// IntelligentOSD is 1 and selects the power entry for powerValue (10 gives 0, up to 50
        /// giving 4). Later clicks call ShowUI and show it again.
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
                }
                if (!DataCenter.IsDark)
                {
                    IntelligentDetal.ChengeUI_Color(false);
                }
                uxSmartAuto_Grid.Children.Add(IntelligentDetal);
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                IntelligentDetal.IsVisibleChanged += IntelligentDetal_IsVisibleChanged;
            }
            else
            {
                IntelligentDetal.ShowUI();
                IntelligentDetal.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }
        }
        /// <summary>
        /// When the panel is hidden, writes the chosen power index to IntelligentPower and updates
        /// powerValue with the same mapping as the constructor; for example, index 2 gives 30. An
        /// index of -1 is written as it is and leaves powerValue unchanged.
        /// </summary>
        private void IntelligentDetal_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IntelligentDetal.Visibility != Visibility.Visible)
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "IntelligentPower", IntelligentDetal.uxPower.SelectedIndex.ToString());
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

        /// <summary>
        /// Captures the image and switches it to its dark variant when the platform is dark; the
        /// theme code changes it later if needed.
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
        /// Opens the GPU switch dialog with target status 1 unless discrete is already active: the
        /// three-state switch compares currentGPU_Switch_Status and the two-state switch VGA_Type.
        /// bool_Graphics_switch blocks a second dialog until UxPopGrid_IsVisibleChanged handles the
        /// first.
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
            if (bool_Graphics_switch == false)
            {
                bool_Graphics_switch = true;
                GSW = new GraphicsSwitchWnd(DataCenter.IsDark);
                this.uxPopGrid.Children.Clear();
                this.uxPopGrid.Children.Add(GSW);
                this.uxPopGrid.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                GSW.VGAType = VGA_Type;
                GSW.New_GPU_Switch = isSupport_New_GPU_Switch;
                GSW.CurrentGPU_Switch_Status = 1;
                GSW.ParentGrid = uxPopGrid;
            }
        }

        /// <summary>
        /// The same as the discrete handler with target status 0; it returns when hybrid is already
        /// active.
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

            if (bool_Graphics_switch == false)
            {
                bool_Graphics_switch = true;
                GSW = new GraphicsSwitchWnd(DataCenter.IsDark);
                this.uxPopGrid.Children.Clear();
                this.uxPopGrid.Children.Add(GSW);
                this.uxPopGrid.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                GSW.VGAType = VGA_Type;
                GSW.New_GPU_Switch = isSupport_New_GPU_Switch;
                GSW.CurrentGPU_Switch_Status = 0;
                GSW.ParentGrid = uxPopGrid;
            }
        }

        /// <summary>
        /// The same with target status 2. It checks only currentGPU_Switch_Status, since the
        /// integrated radio is shown only for the three-state switch.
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
                GSW = new GraphicsSwitchWnd(DataCenter.IsDark);
                this.uxPopGrid.Children.Clear();
                this.uxPopGrid.Children.Add(GSW);
                this.uxPopGrid.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                GSW.VGAType = VGA_Type;
                GSW.New_GPU_Switch = isSupport_New_GPU_Switch;
                GSW.CurrentGPU_Switch_Status = 2;
                GSW.ParentGrid = uxPopGrid;
            }
        }

        /// <summary>
        /// Shows the explanatory grid; Button_LostFocus hides it again.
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
        /// Opens and expands the info pop-up, using the second one on platform 8 and the first
        /// elsewhere; a pop-up that is already open is left as it is.
        /// </summary>
        private void HeaderSite_Click_1(object sender, RoutedEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == 8u)
            {
                if (!uxPopup2.IsOpen)
                {
                    uxInfo2.IsExpanded = true;
                    uxPopup2.IsOpen = true;
                }
            }
            else
            {
                if (!uxPopup1.IsOpen)
                {
                    uxInfo1.IsExpanded = true;
                    uxPopup1.IsOpen = true;
                }
            }
        }

        /// <summary>
        /// Shows the ACA pop-up over the main UI mask with its detection grid visible, in the
        /// current theme.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            uxACAPopGrid.Visibility = Visibility.Visible;
            uxACA_Control.ChangeColor(uc_isDark);
            uxACA_Control.DetectedGrid.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Closing the ambient pop-up without a detection (status Error_Close) counts as a failed
        /// detection, and the previous scenario is restored.
        /// </summary>
        private void UxACAPopGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (uxACAPopGrid.Visibility != Visibility.Visible)
            {
                // Only Error_Close is handled; any other status leaves the flags and the mask as
                // they are.
                switch (uxACA_Control.M_ACA_Status)
                {
                    case ACA_Win.ACA_Status.Error_Close:
                        Detected = false;
                        GetAcaError = true;
                        GetAcaInfo = false;
                        ACA_Error_BackMode();
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        break;
                    default:
                        break;
                }
            }
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            Goto_AI_Engine();
        }
        /// <summary>
        /// Opens the AI engine page through a URI with Windows.System.Launcher. The await is inside
        /// an async void method, so the click handler does not wait for the launch.
        /// </summary>
        private async void Goto_AI_Engine()
        {
            await Windows.System.Launcher.LaunchUriAsync(new Uri("pelravel-mc:ai-engine"));
        }

        /// <summary>
        /// Confirms the AI prompt by applying the recorded mode. Then, when the AI engine is
        /// installed, it writes Intelligent 1 and, if Performance is 1, Engine 0. These writes come
        /// after the mode handler's own Intelligent 0, so 1 is the stored result.
        /// </summary>
        private void UxDelBtn_Click(object sender, RoutedEventArgs e)
        {
            uxAI_Grid.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            
            
            ACA_Error_BackMode();
            if (supportAi)
            {
                bool ret5 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\User Scenario", "Intelligent", "1");
                if (1 == C_Registry.GetKeyIntValue("Component\\AI Engine", "Performance"))
                {
                    bool ret4 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Engine", "0");
                }
            }
        }

        /// <summary>
        /// Declines the AI prompt: hides it and returns to smart auto, whatever mode was recorded.
        /// </summary>
        private void UxCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            uxAI_Grid.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            OldScenarioMode = UserScenarioModeEnum.SmartAuto;
            ACA_Error_BackMode();
        }

        private void UxExtremeImage_Initialized(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// With PowerSurgeEx, checking the box writes SurgeControl 1 and Performance 5 and sends
        /// CMD_SetSurge at once. Without it, the surge dialog (created once, recoloured on reuse)
        /// is shown in the pop-up grid, and its result is applied when the grid hides. Unchecking
        /// writes both values as 0 and sends the same command.
        /// </summary>
        private void UxSurgeCB_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as CheckBox).IsChecked == true)
            {
                if (PowerSurgeEx)
                {
                    bool ret = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", $"SurgeControl", "1");
                    bool ret1 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\1_Scenario", $"Performance", "5");
                    _ = C_Client.SendData(DataCenter.ComponentID, CMD_SetSurge);
                }
                else
                {
                    if (SW == null)
                    {
                        SW = new SurgeWnd(DataCenter.IsDark);
                    }
                    else
                    {
                        SW.ChangeUI_Color(DataCenter.IsDark);
                    }
                    this.uxPopGrid.Children.Clear();
                    this.uxPopGrid.Children.Add(SW);

                    this.uxPopGrid.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }
            }
            else
            {
                NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                bool ret = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", $"SurgeControl", "0");
                bool ret1 = NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.LocalMachine, $@"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\1_Scenario", $"Performance", "0");
                _ = C_Client.SendData(DataCenter.ComponentID, CMD_SetSurge);
            }
        }
    }
}
