/*
 * Holds the bindable state and status switching for a WPF driver-update page. Driver lists, status
 * flags, progress values and scale values each live in a backing field, and every setter raises
 * PropertyChanged so XAML bindings refresh. The setters for the no-update, waiting and
 * no-connection flags also set the visibility of their overlay grids directly, and hide them while
 * the main tab control is on index 2. UpdateUiBy moves itself onto the dispatcher thread and then
 * sets all six status flags together, so exactly one of them is true. The constructors load the
 * XAML, apply a language chosen by LCID or by the current UI culture, and then apply a layout
 * skin.
 */
extern alias UC_NB_OLED_Care;
using System;
using AnimationControlClass = UC_NB_OLED_Care::UC_Dynamic.AnimationControlClass;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Timers;
using System.Reflection;
using System.ComponentModel;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PnPSignedDriver = API_Live_Update.PnPSignedDriver;

using NB_Support;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Documents;
using Microsoft.Win32;

namespace UC_Live_Update
{
    /// <summary>
    /// UC_NB_Update.xaml 的互動邏輯
    /// </summary>
    public partial class UC_NB_Update : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Starting with an empty delegate lets OnPropertyChanged call the event without a null
        /// check. Handlers that bindings add later are combined with it, so they still run.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        /// <summary>
        /// Raises the event on whatever thread called the setter. Each setter passes its own
        /// property name as a literal, and that string must match the property name exactly or
        /// bindings will not refresh.
        /// </summary>
        protected virtual void OnPropertyChanged(string prop)
        {
         
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
           
            
        }

        /// <summary>
        /// The setter only notifies when a new list reference is assigned. Adding to or removing
        /// from the existing list raises nothing, so bound views pick up changes only after a whole
        /// list is reassigned.
        /// </summary>
        List<Driver> m_DrvLst_NeedToBeUpdated = new List<Driver>();
        public List<Driver> DrvLst_NeedToBeUpdated
        {
            get
            {
                return m_DrvLst_NeedToBeUpdated;
            }
            set
            {
                m_DrvLst_NeedToBeUpdated = value;
                OnPropertyChanged("DrvLst_NeedToBeUpdated");
            }
        }

        List<Driver> m_DrvLst_Recommend = new List<Driver>();
        public List<Driver> DrvLst_Recommend
        {
            get
            {                
                return m_DrvLst_Recommend;
            }
            set
            {
                m_DrvLst_Recommend = value;
                OnPropertyChanged("DrvLst_Recommend");
            }
        }

        /// <summary>
        /// Unlike the other driver lists, this one starts as null. Readers and bindings must cope
        /// with null until a list is assigned.
        /// </summary>
        List<Driver> m_DrvLst_Recommend_2022 = null;
        public List<Driver> DrvLst_Recommend_2022
        {
            get
            {
                return m_DrvLst_Recommend_2022;
            }
            set
            {
                m_DrvLst_Recommend_2022 = value;
                OnPropertyChanged("DrvLst_Recommend_2022");
            }
        }

       
       


        #region [ DrvLst_1st_Chip / DrvLst_2nd_Chip]        
        /// <summary>
        /// Each category below has a first and a second list. Each setter notifies only its own
        /// property name, so refreshing one list never refreshes its partner.
        /// </summary>
        List<Driver> m_DrvLst_1st_Chip = new List<Driver>();
        public List<Driver> DrvLst_1st_Chip
        {
            get
            {
                return m_DrvLst_1st_Chip;
            }
            set
            {
                m_DrvLst_1st_Chip = value;
                OnPropertyChanged("DrvLst_1st_Chip");
            }
        }

        List<Driver> m_DrvLst_2nd_Chip = new List<Driver>();
        public List<Driver> DrvLst_2nd_Chip
        {
            get
            {
                return m_DrvLst_2nd_Chip;
            }
            set
            {
                m_DrvLst_2nd_Chip = value;
                OnPropertyChanged("DrvLst_2nd_Chip");
            }
        }
        #endregion

        #region [ DrvLst_1st_Lan / DrvLst_2nd_Lan]        
        List<Driver> m_DrvLst_1st_Lan = new List<Driver>();
        public List<Driver> DrvLst_1st_Lan
        {
            get
            {
                return m_DrvLst_1st_Lan;
            }
            set
            {
                m_DrvLst_1st_Lan = value;
                OnPropertyChanged("DrvLst_1st_Lan");
            }
        }

        List<Driver> m_DrvLst_2nd_Lan = new List<Driver>();
        public List<Driver> DrvLst_2nd_Lan
        {
            get
            {
                return m_DrvLst_2nd_Lan;
            }
            set
            {
                m_DrvLst_2nd_Lan = value;
                OnPropertyChanged("DrvLst_2nd_Lan");
            }
        }
        #endregion

        #region [ DrvLst_1st_Display / DrvLst_2nd_Display]        
        List<Driver> m_DrvLst_1st_Display = new List<Driver>();
        public List<Driver> DrvLst_1st_Display
        {
            get
            {
                return m_DrvLst_1st_Display;
            }
            set
            {
                m_DrvLst_1st_Display = value;
                OnPropertyChanged("DrvLst_1st_Display");
            }
        }

        List<Driver> m_DrvLst_2nd_Display = new List<Driver>();
        public List<Driver> DrvLst_2nd_Display
        {
            get
            {
                return m_DrvLst_2nd_Display;
            }
            set
            {
                m_DrvLst_2nd_Display = value;
                OnPropertyChanged("DrvLst_2nd_Display");
            }
        }
        #endregion

        #region [ DrvLst_1st_Sound / DrvLst_2nd_Sound]        
        List<Driver> m_DrvLst_1st_Sound = new List<Driver>();
        public List<Driver> DrvLst_1st_Sound
        {
            get
            {
                return m_DrvLst_1st_Sound;
            }
            set
            {
                m_DrvLst_1st_Sound = value;
                OnPropertyChanged("DrvLst_1st_Sound");
            }
        }

        List<Driver> m_DrvLst_2nd_Sound = new List<Driver>();
        public List<Driver> DrvLst_2nd_Sound
        {
            get
            {
                return m_DrvLst_2nd_Sound;
            }
            set
            {
                m_DrvLst_2nd_Sound = value;
                OnPropertyChanged("DrvLst_2nd_Sound");
            }
        }
        #endregion

        #region [ DrvLst_1st_Others / DrvLst_2nd_Others]        
        List<Driver> m_DrvLst_1st_Others = new List<Driver>();
        public List<Driver> DrvLst_1st_Others
        {
            get
            {
                return m_DrvLst_1st_Others;
            }
            set
            {
                m_DrvLst_1st_Others = value;
                OnPropertyChanged("DrvLst_1st_Others");
            }
        }

        List<Driver> m_DrvLst_2nd_Others = new List<Driver>();
        public List<Driver> DrvLst_2nd_Others
        {
            get
            {
                return m_DrvLst_2nd_Others;
            }
            set
            {
                m_DrvLst_2nd_Others = value;
                OnPropertyChanged("DrvLst_2nd_Others");
            }
        }
        #endregion

        /// <summary>
        /// The setter follows the same replace-and-notify pattern as the category lists above.
        /// </summary>
        List<Driver> m_DrvLst_UWP = new List<Driver>();
        public List<Driver> DrvLst_UWP
        {
            get
            {
                return m_DrvLst_UWP;
            }
            set
            {
                m_DrvLst_UWP = value;
                OnPropertyChanged("DrvLst_UWP");
            }
        }

        
        /// <summary>
        /// Defaults to "Light". The constructor that takes a keyword stores that keyword here
        /// instead, unless it is null or empty.
        /// </summary>
        string _skinKeyword = "Light";

        List<string> UpgradeableModelList = new List<string>();

        /// <summary>
        /// Starts false, so no overlay is visible until a status is applied.
        /// </summary>
        bool _isNoUpdate = false;
        public bool IsNoUpdate
        {
            get
            {
                return _isNoUpdate; ;
            }
            set
            {
                _isNoUpdate = value;
                OnPropertyChanged("IsNoUpdate");
                // The null check covers a setter call made before the named grid exists. Hidden is
                // used rather than Collapsed, so the grid keeps its layout space when not shown.
                if (Grid_noUpdates != null)
                {
                    // Visible only when the flag is true and the tab is not the recommend tab. For
                    // example, value true with SelectedIndex 2 gives Hidden, and value true with
                    // SelectedIndex 0 gives Visible.
                    this.Grid_noUpdates.Visibility = (value && !IsOnRecommendTab) ? Visibility.Visible : Visibility.Hidden;
                }
            }
        }

        bool _isWaitForUpdate = false;
        public bool IsWaitForUpdate
        {
            get
            {
                return _isWaitForUpdate; ;
            }
            set
            {
                _isWaitForUpdate = value;
                OnPropertyChanged("IsWaitForUpdate");
                if (Grid_waitUpdates != null)
                { 
                    // Computes inline the same condition that IsOnRecommendTab returns. A null tab
                    // control counts as not being on the recommend tab.
                    bool isOnRecommendTab = (TabCtrl_Main != null) && (TabCtrl_Main.SelectedIndex == 2);
                    this.Grid_waitUpdates.Visibility = (value && !isOnRecommendTab) ? Visibility.Visible : Visibility.Hidden;
                }
            }
        }

        bool _isNotConnected = false;
        public bool IsNotConnected
        {
            get
            {
                return _isNotConnected; ;
            }
            set
            {
                _isNotConnected = value;
                OnPropertyChanged("IsNotConnected");
                // Uses the same null guard and the same tab-aware rule as the other overlay
                // setters. Clearing the flag always hides the grid, whichever tab is selected.
                if (Grid_noConnection != null)
                {
                    this.Grid_noConnection.Visibility = (value && !IsOnRecommendTab) ? Visibility.Visible : Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Unlike the three overlay flags above, this setter touches no element directly. Anything
        /// that depends on it must go through the PropertyChanged binding.
        /// </summary>
        bool _isShowingUpdate = false;
        public bool IsShowingUpdate
        {
            get
            {
                return _isShowingUpdate; ;
            }
            set
            {
                _isShowingUpdate = value;
                OnPropertyChanged("IsShowingUpdate");
                  
            }
        }

        bool _hasBIOSUpdate = false;
        public bool HasBIOSUpdate
        {
            get
            {
                return _hasBIOSUpdate;
            }
            set
            {
                _hasBIOSUpdate = value;
                OnPropertyChanged("HasBIOSUpdate");
            }
        }

        bool _isShowingRecommend = false;
        public bool IsShowingRecommend
        {
            get
            {
                return _isShowingRecommend;
            }
            set
            {
                _isShowingRecommend = value;
                OnPropertyChanged("IsShowingRecommend");
            }
        }

        /// <summary>
        /// Returns true if TabCtrl_Main exists and is currently on the Recommend tab (index 2).
        /// Used to suppress NoConnection/Waiting/NoUpdate panels that overlay the recommend content area.
        /// </summary>
        bool IsOnRecommendTab
        {
            get { return TabCtrl_Main != null && TabCtrl_Main.SelectedIndex == 2; }
        }

        bool _isShowingRebootWarning = false;
        public bool IsShowingRebootWarning
        {
            get
            {
                return _isShowingRebootWarning;
            }
            set
            {
                _isShowingRebootWarning = value;
                OnPropertyChanged("IsShowingRebootWarning");
            }
        }

        bool needReboot = false;
        bool needReboot_Bios = false;
        bool IsGearDevice = false;

        int InitFeatures = 0;
        /// <summary>
        /// Thread fields for the scan and install work. UpdateUiBy is the way such background code
        /// reaches the UI, because it marshals itself onto the dispatcher.
        /// </summary>
        Thread Thread_Scan;
        Thread Thread_Install;

        bool _isEnable_InstallButton = false;
        public bool IsEnable_InstallButton
        {
            get
            {
                return _isEnable_InstallButton;
            }
            set
            {
                _isEnable_InstallButton = value;
                OnPropertyChanged("IsEnable_InstallButton");
            }
        }

        bool _isInstalling = false;
        public bool IsInstalling
        {
            get
            {
                return _isInstalling;
            }
            set
            {
                _isInstalling = value;
                OnPropertyChanged("IsInstalling");
            }
        }

        bool _isAiPPTDownloadInProgress = false;
        bool _isGoogleChromeDownloadInProgress = false;

        bool _isScaning = false;
        public bool IsScaning
        {
            get
            {
                return _isScaning;
            }
            set
            {
                _isScaning = value;
                OnPropertyChanged("IsScaning");
            }
        }

        string _lastUpdateTime = "2019/07/31";
        public string LastUpdateTime
        {
            get
            {
                return _lastUpdateTime;
            }
            set
            {
                _lastUpdateTime = value;
                OnPropertyChanged("LastUpdateTime");
            }
        }
        

        
        string FullFilename_StoredUpdateList = "";
        string FullFilename_UpdateProgressFile = "";
        string InstallListInJson;
        int InstallListCounter;
      
        bool _isAnimationVisible = false;
        public bool IsAnimationVisible
        {
            get
            {
                return _isAnimationVisible;
            }
            set
            {
                _isAnimationVisible = value;
                OnPropertyChanged("IsAnimationVisible");
            }
        }

        /// <summary>
        /// Starts at -1, below any real percentage.
        /// </summary>
        int _ProgressPercentage = -1;
        public int ProgressPercentage
        {
            get
            {
                return _ProgressPercentage;
            }
            set
            {
                _ProgressPercentage = value;
                OnPropertyChanged("ProgressPercentage");
            }
        }

        string _ProgressText = "";
        public string ProgressText
        {
            get
            {
                return _ProgressText;
            }
            set
            {
                _ProgressText = value;
                OnPropertyChanged("ProgressText");
            }
        }

        /// <summary>
        /// Both scale factors start at 0.5. Each is raised separately, so a binding on one does not
        /// refresh when the other changes.
        /// </summary>
        double _scale_X = 0.5;
        public double Scale_X
        {
            get
            {
                return _scale_X;
            }
            set
            {
                _scale_X = value;
                OnPropertyChanged("Scale_X");
            }
        }

        double _scale_y = 0.5;
        public double Scale_Y
        {
            get
            {
                return _scale_y;
            }
            set
            {
                _scale_y = value;
                OnPropertyChanged("Scale_Y");
            }
        }

        private AnimationControlClass animationControlClass = null;

        ScaleTransform _scaleTransform;
        public ScaleTransform ScaleTransform
        {
            get
            {
                return _scaleTransform;
            }
            set
            {
                _scaleTransform = value;
                OnPropertyChanged("ScaleTransform");
            }
        }

        /// <summary>
        /// Two eight-byte buffers that differ only in their last byte. The same holds for the
        /// CMD_UPDATE_UI pair further down.
        /// </summary>
        byte[] ShowOuterLineFlash = new byte[1 * 8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x01 };
        byte[] CloseOuterLineFlash = new byte[1 * 8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x02 };

        /// <summary>
        /// The AnimationControlClass instance is created on the first call and reused afterwards.
        /// Each call overwrites the show flags and UpdateString, so omitting updateString clears
        /// the text to "". ProgressValue changes only when a value is passed. For example,
        /// AnimationControl(true, true, "x", 40) sets 40 and starts the animation, and a later
        /// AnimationControl(false, false) stops it with 40 still stored.
        /// </summary>
        private void AnimationControl(bool showAnimation, bool showPercentText, string updateString = "",int? progressValue = default)
        {
            if (animationControlClass == null)
            {
                animationControlClass = new AnimationControlClass();
            }
            animationControlClass.showAnimation = showAnimation;
            animationControlClass.showPercentText = showPercentText;
            animationControlClass.UpdateString = updateString;
            if (progressValue.HasValue)
            {
                animationControlClass.ProgressValue = progressValue.Value;
            }
            if (showAnimation==true)
            {
                animationControlClass.StartAnimation();
            }
            else
            {
                animationControlClass.StopAnimation();
            }            
        }

        /// <summary>
        /// Shows exactly one of the two panels. For example, is404 true makes sp_404 visible and
        /// hides sp_noConnect, and false does the reverse. If either element is null, nothing
        /// changes.
        /// </summary>
        void ShowNoConnectionPanel(bool is404)
        {
            if (sp_404 == null || sp_noConnect == null)
            {
                return;
            }
            sp_404.Visibility = is404 ? Visibility.Visible : Visibility.Hidden;
            sp_noConnect.Visibility = is404 ? Visibility.Hidden : Visibility.Visible;
        }

        byte[] CMD_UPDATE_UI_SHOW = new byte[1 * 8] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };
        byte[] CMD_UPDATE_UI_HIDE = new byte[1 * 8] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };

        object syncLockObj = new object();

        /// <summary>
        /// Each value maps to one case in UpdateUiBy, and that case turns on exactly one status
        /// flag.
        /// </summary>
        private enum UiStatus
        {
            WaitForUpdate,
            NoUpdate,
            NoConnection,
            ShowUpdateList,
            AnimationForInstalling,
            WarningsForReboot
        }

        private void UpdateUiBy(UiStatus uiStatus)
        {
            // When called from a worker thread, the call is queued with BeginInvoke and returns at
            // once. The flags are therefore not yet changed when the caller continues.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action<UiStatus>(UpdateUiBy), uiStatus);
                return;
            }

            // Every case assigns all six flags, so no stale flag survives a status change. The
            // overlay setters inside also update their grids in the same pass. An unrecognised
            // value falls to default and changes nothing.
            switch (uiStatus)
            {
                case UiStatus.WaitForUpdate:
                    IsWaitForUpdate = true;
                    IsNotConnected = false;
                    IsNoUpdate = false;
                    IsShowingUpdate = false;
                    IsAnimationVisible = false;
                    IsShowingRebootWarning = false;
                    break;
                case UiStatus.NoUpdate:
                    IsWaitForUpdate = false;
                    IsNotConnected = false;
                    IsNoUpdate = true;
                    IsShowingUpdate = false;
                    IsAnimationVisible = false;
                    IsShowingRebootWarning = false;
                    break;
                case UiStatus.NoConnection:
                    IsWaitForUpdate = false;
                    IsNotConnected = true;
                    IsNoUpdate = false;
                    IsShowingUpdate = false;
                    IsAnimationVisible = false;
                    IsShowingRebootWarning = false;
                    break;
                case UiStatus.ShowUpdateList:
                    IsWaitForUpdate = false;
                    IsNotConnected = false;
                    IsNoUpdate = false;
                    IsShowingUpdate = true;
                    IsAnimationVisible = false;
                    IsShowingRebootWarning = false;
                    break;
                case UiStatus.AnimationForInstalling:
                    IsWaitForUpdate = false;
                    IsNotConnected = false;
                    IsNoUpdate = false;
                    IsShowingUpdate = false;
                    IsAnimationVisible = true;
                    IsShowingRebootWarning = false;
                    break;
                case UiStatus.WarningsForReboot:
                    IsWaitForUpdate = false;
                    IsNotConnected = false;
                    IsNoUpdate = false;
                    IsShowingUpdate = false;
                    IsAnimationVisible = false;
                    IsShowingRebootWarning = true;
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// UI text defaults, used until other values are assigned.
        /// </summary>
        String sInstalling = "Installing",
            sDownloading = "Downloading",
            sInstalling_1 = "Installing",
            sInstalling_2 = "Please wait",
            sDownloading_1 = "Downloading",
            sDownloading_2 = "",
            sPleaseWait = "...",
            sTempFolder = "";
     /// <summary>
     /// Starts at 0.
     /// </summary>
     int _lastInstallCount = 0;

        /// <summary>
        /// First tries the packaged-app identity and formats its four parts as
        /// Major.Minor.Build.Revision, for example 1.2.3.4. Package.Current throws when the process
        /// has no package identity. The catch-all then falls back to the entry assembly's version
        /// string.
        /// </summary>
        private String GetAppVersion()
        {
            try
            {
                var v = Windows.ApplicationModel.Package.Current.Id.Version;

                return string.Format("{0}.{1}.{2}.{3}", v.Major, v.Minor, v.Build, v.Revision);
            }
            catch
            {
                return Assembly.GetEntryAssembly().GetName().Version.ToString();
            }
        }

        bool _isUpgradedWin11 = false;
        public bool IsUpgradedWin11
        {
            get
            {
                return _isUpgradedWin11;
            }
            set
            {
                _isUpgradedWin11 = value;
                OnPropertyChanged("IsUpgradedWin11");
            }
        }

        bool _isSelected_LiveUpdate_Win11_Button = false;
        public bool IsSelected_LiveUpdate_Win11_Button
        {
            get
            {
                return _isSelected_LiveUpdate_Win11_Button;
            }
            // Assigning true also moves the main tab control to index 0, but only once the control
            // exists and is initialized. Assigning false leaves the selected tab as it is. The
            // change notification is raised after the tab switch.
            set
            {
                _isSelected_LiveUpdate_Win11_Button = value;
                if (value)
                {
                    if ((this.TabCtrl_Main!=null)&&(this.TabCtrl_Main.IsInitialized))
                    {
                        this.TabCtrl_Main.SelectedIndex = 0;
                    }
                }
                OnPropertyChanged("IsSelected_LiveUpdate_Win11_Button");
            }
        }

        int CurrentSelectdTabIndex = 0;
        bool isUpdatingBIOS = false;
        bool? isNewVersionAppeared = null;

        private byte[] ByteBuffer_Scan = null;
        bool _isBusy = false;
        bool isBtnInstallClicked = false;
        private byte[] ByteBuffer_Install;
        private byte[] ByteBuffer_IsRTX50Series;

        private Popup m_customToolTip;
        private Popup m_customToolTip_UpgradedWin11;

        private double ToolTip_Width = 1390.0;
        /// <summary>
        /// This is a public field, not a property, so assigning a new brush raises no
        /// PropertyChanged.
        /// </summary>
        public SolidColorBrush ToolTip_UpgradedWin11_HyperLinkFontColor=new SolidColorBrush(Color.FromRgb(0xFF, 0x00, 0x00));
        private double ToolTip_Width_UpgradedWin11 = 1390.0;

        /// <summary>
        /// This list has no property wrapper, so changes to it are never announced to bindings.
        /// </summary>
        List<PnPSignedDriver> m_DrvLst_Rollback = new List<PnPSignedDriver>();
        

        /// <summary>
        /// InitializeComponent must run first so the named elements exist before the localization
        /// and layout helpers work on the control. A DisplayLCID above 0 selects that language.
        /// Otherwise the current UI language is used. The skin stays at the "Light" default.
        /// </summary>
        public UC_NB_Update()
        {
            InitializeComponent();
            if(DataCenter.PlatformInfo.DisplayLCID > 0)
            {
                NB_Support.Localization.ChangeToSelectedLanguage(this, DataCenter.PlatformInfo.DisplayLCID);
            }
            else
            {
                NB_Support.Localization.ChangeToCurrentUILanguage(this);
            }
            NB_Support.Layout.ChangeToSelectedLayout(this, _skinKeyword);
        }

        /// <summary>
        /// Follows the same order as the parameterless constructor, with log lines around each
        /// step. For example, an empty resourceNameKeyword leaves _skinKeyword as "Light", while
        /// "Dark" stores "Dark".
        /// </summary>
        public UC_NB_Update(string resourceNameKeyword)
        {
            Helpers.Log("InitializeComponent() start");
            InitializeComponent();
            Helpers.Log("InitializeComponent() end");
            Helpers.Log($"ChangeToSelectedLanguage : {DataCenter.PlatformInfo.DisplayLCID}");
            if (DataCenter.PlatformInfo.DisplayLCID > 0)
            {
                NB_Support.Localization.ChangeToSelectedLanguage(this, DataCenter.PlatformInfo.DisplayLCID);
            }
            else
            {
                NB_Support.Localization.ChangeToCurrentUILanguage(this);
            }
            Helpers.Log($"ChangeToSelectedLayout : {resourceNameKeyword}");
            _skinKeyword = string.IsNullOrEmpty(resourceNameKeyword)? "Light" :  resourceNameKeyword;
            NB_Support.Layout.ChangeToSelectedLayout(this, resourceNameKeyword);
        }

        public int MainEntry()
        {
            InitFeatures = 0;


            return InitFeatures;
        }


   
        [DllImport("kernel32.dll")]
        static extern int GetUserGeoID(int GeoClass);
        private const int GEOCLASS_NATION = 16; // for national selection
        // http://msdn.microsoft.com/en-us/library/dd374073(v=VS.85).aspx
        private const int GEO_ISO2 = 4; // for 2-letter names

        /// <summary>
        /// Declared with CharSet.Unicode, so the StringBuilder receives UTF-16 text. cchData gives
        /// the buffer size in characters, so the StringBuilder's capacity should be at least that
        /// size.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        static extern int GetGeoInfo(int geoid, int GeoType, StringBuilder lpGeoData, int cchData, int langid);

        #region "Chrome License Overlay"

        /// <summary>
        /// A completion source that code can await until a boolean result is set on it. It is null
        /// until something creates it.
        /// </summary>
        private TaskCompletionSource<bool> _chromeLicenseTcs;

        #endregion
    }
}
