/*
 * Holds the bindable state and working fields of a WPF user control. Each public property stores
 * its value and raises PropertyChanged so that XAML bindings refresh. Private fields keep worker
 * threads, WinForms timers, images, bitmap lists and support flags. Two setters also set other
 * properties: SurgeControl sets the surge visibility from isBatteryHybridMode, and
 * IsOn_batteryBoost sets IsLater_batteryBoost from a registry value, so isBatteryHybridMode must
 * be set before SurgeControl for the visibility to be right. The #define makes DEBUG defined for
 * this file in every build, so #if DEBUG blocks and Conditional("DEBUG") calls here are always
 * compiled in.
 */
#define DEBUG
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Management;
using CS_CommonAPI;
using System.Collections.ObjectModel;
using Windows.Devices.HumanInterfaceDevice;
using System.ComponentModel;
using NB_Support;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Management.Instrumentation;
using WPFOSD;

namespace UC_Base_Module
{
    /// <summary>
    /// Interaction logic for UC_User_P_ScenarioIntelligent.xaml
    /// </summary>
    public partial class UC_User_P_ScenarioIntelligent : UserControl, INotifyPropertyChanged, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {

        #region event
        /// <summary>
        /// Raises PropertyChanged with the given name as the property name. Every setter below
        /// passes its own name as a string literal, so renaming a property means changing that
        /// literal too, or bindings on the new name stop updating.
        /// </summary>
        protected virtual void OnPropertyChanged(string prop)
        {
            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
        }
        #endregion

        #region variable

        private bool isPerformance = false;
        /// <summary>
        /// Every setter in this class raises its notification on each assignment, even when the new
        /// value equals the old one, so bound targets refresh and handlers run again each time.
        /// </summary>
        public bool IsPerformance
        {
            get { return isPerformance; }
            set 
            { 
                isPerformance = value;
                this.OnPropertyChanged("IsPerformance");
            }
        }

        private bool isBattery = false;
        public bool IsBattery
        {
            get { return isBattery; }
            set
            {
                isBattery = value;
                this.OnPropertyChanged("IsBattery");
            }
        }

        /// <summary>
        /// Typed as Visibility so XAML can bind an element's Visibility straight to it without a
        /// converter; the same holds for the other Visibility properties that follow.
        /// </summary>
        public System.Windows.Visibility IsSupportOC
        {
            get { return isSupportOC; }
            set
            {
                isSupportOC = value;
                this.OnPropertyChanged("IsSupportOC");
            }
        }

        public System.Windows.Visibility VisualQuite
        {
            get { return visualQuite; }
            set
            {
                visualQuite = value;
                this.OnPropertyChanged("VisualQuite");
            }
        }

        public System.Windows.Visibility IsBatteryHybridModeSurge
        {
            get { return isBatteryHybridModeSurge; }
            set
            {
                isBatteryHybridModeSurge = value;
                this.OnPropertyChanged("IsBatteryHybridModeSurge");
            }
        }

        public System.Windows.Visibility IsBatteryHybridModeSurgeText
        {
            get { return isBatteryHybridModeSurgeText; }
            set
            {
                isBatteryHybridModeSurgeText = value;
                this.OnPropertyChanged("IsBatteryHybridModeSurgeText");
            }
        }

        public System.Windows.Visibility IsQuietModeVisual
        {
            get { return isQuietModeVisual; }
            set
            {
                isQuietModeVisual = value;
                this.OnPropertyChanged("IsQuietModeVisual");
            }
        }

        public System.Windows.Visibility IsGPU_SupportOC
        {
            get { return isGPU_SupportOC; }
            set
            {
                isGPU_SupportOC = value;
                this.OnPropertyChanged("IsGPU_SupportOC");
            }
        }

        public System.Windows.Visibility IsCPU_SupportOC
        {
            get { return isCPU_SupportOC; }
            set
            {
                isCPU_SupportOC = value;
                this.OnPropertyChanged("IsCPU_SupportOC");
            }
        }

        private Online_GameData GameData = null;
        public Scenario_Index Scenario_Info;
        OC_OptionIntelligent_Window setting = null;
        OC_OptionIntelligentPRC_Window settingPRC = null;
        /// <summary>
        /// Internal, so other types in the assembly can reach these worker threads, while
        /// Thread_Timer stays private to this class.
        /// </summary>
        internal Thread Thread_Set;
        private Thread Thread_Timer;
        internal Thread Thread_Init, Thread_FirstLoad;
        private int KB_br_Value = -1, PB_br_Value = -1;
        private ToggleButton tb=null;
        private bool isRegCom = false;
        private bool isUserCom = false;
        private bool isFirstLoad = false;
        private bool isVisual;

        /// <summary>
        /// WinForms timers raise Tick on the thread whose message loop they started on, so these
        /// handlers run on the UI thread rather than on a pool thread.
        /// </summary>
        private System.Windows.Forms.Timer shiftTimer;

        private System.Windows.Forms.Timer KB_Timer;

        /// <summary>
        /// Field initializers read these values once, when the control is constructed, so later
        /// changes to the source values are not seen through these fields.
        /// </summary>
        private bool IsSupported_HDR = OEM_Function.OEM_ClearHDRMode;
        private bool VGA_Type = GamingVGA.isAMD_VGA;

        private bool isScenarioChange = false;
        private bool isChangeUserScenario = false;

        public bool IsSupported_GraphicsSwithc
        {
            get { return _isSupported_GraphicsSwithc; }
            set
            {
                _isSupported_GraphicsSwithc = value;
                this.OnPropertyChanged("IsSupported_GraphicsSwithc");

            }
        }

        public bool IsSupport_UMA_Switch
        {
            get { return isSupport_UMA_Switch; }
            set
            { 
                isSupport_UMA_Switch=value;
                this.OnPropertyChanged("IsSupport_UMA_Switch");
            }
        }
        private bool ACA_Error = false;
        private bool ACA_Control = false;
        #region image
        /// <summary>
        /// These Image elements are created during construction and belong to the constructing
        /// thread, so code on the worker threads must go through the Dispatcher to touch them.
        /// </summary>
        private Image UxSilentImage = new Image();
        private Image UxBatteryImage = new Image();
        private Image UxBalancedImage = new Image();
        private Image UxExtremeImage = new Image();
        private Image UxSmartImage = new Image();
        private Image UxAcaImage = new Image();
        private Image UxIsPer = new Image();
        private Image UxisBattery = new Image();

        /// <summary>
        /// The bitmap lists stay null until something assigns them, so any reader must run after
        /// they are filled.
        /// </summary>
        ObservableCollection<BitmapImage> Balance_bmList;
        ObservableCollection<BitmapImage> Battery_bmList;
        ObservableCollection<BitmapImage> Performance_bmList;
        ObservableCollection<BitmapImage> Silent_bmList;
        ObservableCollection<BitmapImage> Smart_bmList;
        ObservableCollection<BitmapImage> Aca_bmList;
        #endregion

        private bool PowerSurgeEx = false;
        private bool isBatteryHybridMode = false;
        CheckACA_Status m_CheckACA_Status = null;
        /// <summary>
        /// Compact properties that use the same store-then-notify pattern as above; their backing
        /// fields are declared further down.
        /// </summary>
        public bool GetAcaInfo { get => getAcaInfo; set { getAcaInfo = value; OnPropertyChanged("GetAcaInfo"); } }
        public bool Detected { get => detected; set { detected = value; OnPropertyChanged("Detected"); } }
        public bool GetAcaError { get => getAcaError; set { getAcaError = value; OnPropertyChanged("GetAcaError"); } }
        public bool SurgeControl
        {
            get => surgeControl;
            set
            {
                // The surge visibility is Visible only when hybrid battery mode is on and value is
                // true; for example, isBatteryHybridMode false with value true still gives
                // Collapsed.
                if (isBatteryHybridMode)
                {
                    if (value)
                        IsBatteryHybridModeSurge = Visibility.Visible;
                    else
                        IsBatteryHybridModeSurge = Visibility.Collapsed;
                }
                else
                    IsBatteryHybridModeSurge = Visibility.Collapsed;
                // The visibility is set, and raises its own notification, before the backing field
                // is stored, so a handler on IsBatteryHybridModeSurge that reads SurgeControl
                // still sees the old value.
                surgeControl = value;
                OnPropertyChanged("SurgeControl");
            }
        }
        UserScenarioModeEnum OldScenarioMode = UserScenarioModeEnum.Performance;
        private bool isBatteryHybridMode_Special_Ex;
        private bool isBatteryHybridMode_Special_182L;
        private bool isBatteryHybridMode_Special;
        public bool IsBatteryHybridMode_Special_Ex
        {
            get => isBatteryHybridMode_Special_Ex;
            set
            {
                isBatteryHybridMode_Special_Ex = value;
                OnPropertyChanged("IsBatteryHybridMode_Special_Ex");
            }
        }

        /// <summary>
        /// 針對I182L型號的電池模式特殊Ex版
        /// </summary>
        public bool IsBatteryHybridMode_Special_182L
        {
            get => isBatteryHybridMode_Special_182L;
            set
            {
                isBatteryHybridMode_Special_182L = value;
                OnPropertyChanged("IsBatteryHybridMode_Special_182L");
            }
        }
        /// <summary>
        /// 針對I9M3型號的電池模式特殊版
        /// </summary>
        public bool IsBatteryHybridMode_Special
        {
            get => isBatteryHybridMode_Special;
            set
            {
                isBatteryHybridMode_Special = value;
                OnPropertyChanged("IsBatteryHybridMode_Special");
            }
        }

        public System.Windows.Visibility SurgVisiblity
        {
            get => surgVisiblity;
            set
            {
                surgVisiblity = value;
                OnPropertyChanged("SurgVisiblity");
            }
        }
        private bool _isSupported_BatteryBoost = false;
        public bool IsSupported_BatteryBoost { get => _isSupported_BatteryBoost; set { _isSupported_BatteryBoost = value; OnPropertyChanged("IsSupported_BatteryBoost"); } }
        private bool _isLater_batteryBoost = false;
        public bool IsLater_batteryBoost { get => _isLater_batteryBoost; set { _isLater_batteryBoost = value; OnPropertyChanged("IsLater_batteryBoost"); } }
        private bool _isOn_batteryBoost = false;
        public bool IsOn_batteryBoost { get => _isOn_batteryBoost; set 
            {
                _isOn_batteryBoost = value;
                // The registry value is read on every assignment, so IsLater_batteryBoost follows
                // the BatteryBoostST stored at that moment rather than a cached copy.
                int result_BatteryBoostST = C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "BatteryBoostST");
                // A stored value of 6 forces IsLater_batteryBoost to false whatever value is
                // assigned.
                if (result_BatteryBoostST == 6)
                {
                    IsLater_batteryBoost = false;
                }
                else
                {
                    // Otherwise IsLater_batteryBoost is true exactly when value and
                    // (BatteryBoostST == 0) agree: value true with 0 gives true, value false with
                    // 2 gives true, and value true with 2 gives false.
                    if (value)
                    {
                        if (result_BatteryBoostST == 0)
                        {
                            IsLater_batteryBoost = true;
                        }
                        else
                        {
                            IsLater_batteryBoost = false;
                        }
                    }
                    else
                    {
                        if (result_BatteryBoostST == 0)
                        {
                            IsLater_batteryBoost = false;
                        }
                        else
                        {
                            IsLater_batteryBoost = true;
                        }
                    }
                }
                // IsLater_batteryBoost has already raised its notification by this point, so
                // listeners see it change before IsOn_batteryBoost does.
                OnPropertyChanged("IsOn_batteryBoost"); }
        }

        private bool isRunApp = false;
        bool isSpciaManaul = false;
        bool is15M3_Mode = false;
        bool isRunMainEntry = false;
        bool isMainThread = false;
        int AcaLeval = 0;

        /// <summary>
        /// A plain public field, not a property, so setting it raises no notification and WPF
        /// bindings cannot track it; other code reads and writes it directly.
        /// </summary>
        public bool notShowOSD = false;
        private bool supportAi = true;
        private bool supportManual = true;

        private bool _isSupported_GraphicsSwithc = false;
        private bool isSupport_New_GPU_Switch = false;
        private bool isSupport_UMA_Switch = false;
        int currentGPU_Switch_Status = -1;
        public bool bool_Graphics_switch = false;
        GraphicsSwitchWnd GSW;
        WPFOSD.SurgeWnd SW;
        private bool getAcaInfo;
        private bool detected;
        private bool getAcaError;
        private bool surgeControl;

        /// <summary>
        /// Like notShowOSD, these are plain public fields that callers set directly, with no change
        /// notification.
        /// </summary>
        public bool Loading = false;
        public bool SystemReLoad = false;
        #endregion
        private bool userChangeKB = false;


        private ScenarioIntelligentDetal_1 IntelligentDetal;

        /// <summary>
        /// These values start at 0, unlike KB_br_Value and PB_br_Value, which start at -1.
        /// </summary>
        private int _performance = 0;
        private bool ScanCode_Status = false;
        private int _KB = 0;
        private int _PB = 0;
        private int _fan = 0;
    }
}
