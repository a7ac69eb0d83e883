/*
 * Drives a WPF update page that talks to a separate installer component through SendData command
 * strings and shows the results in bound lists. On load it either resumes watching an install that
 * is still running, judged from the progress file and a GetProgress reply, or starts a scan on a
 * worker thread. ScanUpdate fills DrvLst_NeedToBeUpdated, and UpdateList splits it into the newer,
 * current, UWP and recommended lists. Checking rows marks drivers InWaitingList; Btn_Install_Click
 * saves them as JSON to the progress file, may ask for a reboot first, and then InstallUpdate
 * sends Install while InstallingProgress polls until UpdateUI_StopInstalling reloads the lists.
 * Worker threads queue all UI work through the Dispatcher, and UpdateUiBy keeps one of six
 * page-state flags true at a time.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

using NB_Support;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_NB_Update.xaml
    /// </summary>
    public partial class UC_NB_Update : UserControl, INotifyPropertyChanged, IComponentConnector, IStyleConnector
    {
        /// <summary>
        /// MainEntry resets this to 0 and returns it.
        /// </summary>
        int InitFeatures = 0;
        /// <summary>
        /// Worker that runs ScanUpdate. Btn_Scan_Click creates a new one only when this is null or
        /// no longer alive, and UserControl_Unloaded interrupts it and clears it.
        /// </summary>
        private Thread Thread_Scan;
        /// <summary>
        /// Worker that runs InstallUpdate. StartInstallThread creates it, and UserControl_Unloaded
        /// interrupts it and clears it. The thread that UserControl_Loaded starts to resume
        /// progress polling is not kept here.
        /// </summary>
        private Thread Thread_Install;


        #region Binding properties

        /// <summary>
        /// Full result of the last scan or of the stored list. UpdateList, UpdateUI_StopInstalling
        /// and the tab switch derive every other driver list from it, so replace it through the
        /// property so the change notification is raised.
        /// </summary>
        private List<Driver> m_DrvLst_NeedToBeUpdated = new List<Driver>();
        public List<Driver> DrvLst_NeedToBeUpdated
        {
            get { return m_DrvLst_NeedToBeUpdated; }
            set
            {
                m_DrvLst_NeedToBeUpdated = value;
                OnPropertyChanged("DrvLst_NeedToBeUpdated");
            }
        }

        /// <summary>
        /// Recommended entries taken from the scan result by UpdateList and
        /// UpdateUI_StopInstalling. Any of its items marked InWaitingList join the install batch in
        /// Btn_Install_Click.
        /// </summary>
        private List<Driver> m_DrvLst_Recommend = new List<Driver>();

        public List<Driver> DrvLst_Recommend
        {
            get { return m_DrvLst_Recommend; }
            set
            {
                m_DrvLst_Recommend = value;
                OnPropertyChanged("DrvLst_Recommend");
            }
        }

        /// <summary>
        /// Recommended apps read by UpdateRecommendList from a JSON file under common application
        /// data. It holds a single built-in entry when that file is missing, invalid or empty.
        /// </summary>
        private List<Driver> m_DrvLst_Recommend_2022 = new List<Driver>();

        public List<Driver> DrvLst_Recommend_2022
        {
            get { return m_DrvLst_Recommend_2022; }
            set
            {
                m_DrvLst_Recommend_2022 = value;
                OnPropertyChanged("DrvLst_Recommend_2022");
            }
        }

        /// <summary>
        /// Non-UWP drivers whose server version is newer. Only these rows react to
        /// CheckBox_Checked, so only they can be sent to install from the driver lists.
        /// </summary>
        private List<Driver> m_DrvLst_1st = new List<Driver>();
        public List<Driver> DrvLst_1st
        {
            get { return m_DrvLst_1st; }
            set
            {
                m_DrvLst_1st = value;
                OnPropertyChanged("DrvLst_1st");
            }
        }
        /// <summary>
        /// Non-UWP drivers without a newer server version, shown as current.
        /// </summary>
        private List<Driver> m_DrvLst_2nd = new List<Driver>();
        public List<Driver> DrvLst_2nd
        {
            get { return m_DrvLst_2nd; }
            set
            {
                m_DrvLst_2nd = value;
                OnPropertyChanged("DrvLst_2nd");
            }
        }
        /// <summary>
        /// Entries whose Guid is UWP in any case. They open a store or web link through
        /// OpenToMicrosoftStore instead of being installed.
        /// </summary>
        private List<Driver> m_DrvLst_UWP = new List<Driver>();
        public List<Driver> DrvLst_UWP
        {
            get { return m_DrvLst_UWP; }
            set
            {
                m_DrvLst_UWP = value;
                OnPropertyChanged("DrvLst_UWP");
            }
        }

        /// <summary>
        /// IsNoUpdate, IsWaitForUpdate, IsNotConnected, IsShowingUpdate, IsAnimationVisible and
        /// IsShowingRebootWarning are the six page-state flags that UpdateUiBy sets as a group.
        /// </summary>
        private bool _isNoUpdate = false;
        public bool IsNoUpdate
        {
            get { return _isNoUpdate; }
            set
            {
                _isNoUpdate = value;
                OnPropertyChanged("IsNoUpdate");
            }
        }
        private bool _isWaitForUpdate = false;

        public bool IsWaitForUpdate
        {
            get { return _isWaitForUpdate; }
            set
            {
                _isWaitForUpdate = value;
                OnPropertyChanged("IsWaitForUpdate");
            }
        }
        private bool _isNotConnected = false;

        public bool IsNotConnected
        {
            get { return _isNotConnected; }
            set
            {
                _isNotConnected = value;
                OnPropertyChanged("IsNotConnected");
            }
        }
        private bool _isShowingUpdate = false;
        public bool IsShowingUpdate
        {
            get { return _isShowingUpdate; }
            set
            {
                _isShowingUpdate = value;
                OnPropertyChanged("IsShowingUpdate");
            }
        }

        private bool _isShowingRecommend = false;
        public bool IsShowingRecommend
        {
            get { return _isShowingRecommend; }
            set
            {
                _isShowingRecommend = value;
                OnPropertyChanged("IsShowingRecommend");
            }
        }

        private bool _isShowingRebootWarning = false;

        public bool IsShowingRebootWarning
        {
            get { return _isShowingRebootWarning; }
            set
            {
                _isShowingRebootWarning = value;
                OnPropertyChanged("IsShowingRebootWarning");
            }
        }

        /// <summary>
        /// Set by Btn_Install_Click when any selected entry has reboot equal to true, ignoring
        /// case. It decides whether the reboot warning shows before the install thread starts.
        /// </summary>
        private bool needReboot = false;

        /// <summary>
        /// Turned on by CheckBox_Checked. It is turned off when InstallListCounter drops to zero or
        /// below, and again when an install ends.
        /// </summary>
        private bool _isEnable_InstallButton = false;
        public bool IsEnable_InstallButton
        {
            get { return _isEnable_InstallButton; }
            set
            {
                _isEnable_InstallButton = value;
                OnPropertyChanged("IsEnable_InstallButton");
            }
        }

        /// <summary>
        /// True from the moment InstallingProgress queues it until UpdateUI_StopInstalling clears
        /// it on the UI thread. The polling loop in InstallingProgress runs while it reads true.
        /// </summary>
        private bool _isInstalling = false;
        public bool IsInstalling
        {
            get { return _isInstalling; }
            set
            {
                _isInstalling = value;
                OnPropertyChanged("IsInstalling");
            }
        }
        /// <summary>
        /// Also raised during installs by InstallingProgress. It is cleared at the end of
        /// ScanUpdate and by UpdateUI_StopInstalling.
        /// </summary>
        private bool _isScaning = false;
        public bool IsScaning
        {
            get { return _isScaning; }
            set
            {
                _isScaning = value;
                OnPropertyChanged("IsScaning");
            }
        }
        /// <summary>
        /// Shown as the last scan date. It is replaced by the stored update list file's last write
        /// time, in the current culture's short date format, or by an empty string when that file
        /// is missing at load.
        /// </summary>
        private string _lastUpdateTime = "2019/07/31";
        public string LastUpdateTime
        {
            get { return _lastUpdateTime; }
            set
            {
                _lastUpdateTime = value;
                OnPropertyChanged("LastUpdateTime");
            }
        }

        /// <summary>
        /// JSON of the drivers picked for install. Btn_Install_Click writes it to the progress
        /// file; it holds an empty string when serialising throws.
        /// </summary>
        private string InstallListInJson = "";

        /// <summary>
        /// Number of checked rows that have a newer server version. CheckBox_Unchecked disables the
        /// install button when it falls to zero or below.
        /// </summary>
        private int InstallListCounter = 0;

        private bool _isAnimationVisible = false;
        public bool IsAnimationVisible
        {
            get { return _isAnimationVisible; }
            set
            {
                _isAnimationVisible = value;
                OnPropertyChanged("IsAnimationVisible");
            }
        }
        /// <summary>
        /// -1 means there is no progress to show. It is set to 0 when an install starts and back to
        /// -1 whenever the download overlay is collapsed.
        /// </summary>
        private int _ProgressPercentage = -1;
        public int ProgressPercentage
        {
            get { return _ProgressPercentage; }
            set
            {
                _ProgressPercentage = value;
                OnPropertyChanged("ProgressPercentage");
            }
        }
        private string _ProgressText = "";
        public string ProgressText
        {
            get { return _ProgressText; }
            set
            {
                _ProgressText = value;
                OnPropertyChanged("ProgressText");
            }
        }

        /// <summary>
        /// Default value until UserControl_Loaded sets it to the main window's actual width divided
        /// by 3264.
        /// </summary>
        private double _scale_X = 0.5;
        public double Scale_X
        {
            get { return _scale_X; }
            set
            {
                _scale_X = value;
                OnPropertyChanged("Scale_X");
            }
        }

        /// <summary>
        /// Height counterpart of Scale_X, computed against 1836.
        /// </summary>
        private double _scale_y = 0.5;
        public double Scale_Y
        {
            get { return _scale_y; }
            set
            {
                _scale_y = value;
                OnPropertyChanged("Scale_Y");
            }
        }

        /// <summary>
        /// Applied as LayoutTransform to tooltips and popups so they match the scaled page. It
        /// stays null until UserControl_Loaded builds it from Scale_X and Scale_Y.
        /// </summary>
        private System.Windows.Media.ScaleTransform _scaleTransform;

        public System.Windows.Media.ScaleTransform ScaleTransform
        {
            get { return _scaleTransform; }
            set
            {
                _scaleTransform = value;
                OnPropertyChanged("ScaleTransform");
            }
        }

        /// <summary>
        /// Created on first use by AnimationControl, and created again in UserControl_Loaded.
        /// </summary>
        private AnimationControlClass animationControlClass;

        private W_WarningMessages w_WarningMessages;

        /// <summary>
        /// Lazily creates the animation helper, copies the flags and text into it, and then starts
        /// or stops the animation according to showAnimation. ProgressValue changes only when a
        /// value is passed, so a null keeps the previous progress. For example, the scan start and
        /// end calls pass none and leave whatever value was there.
        /// </summary>
        private void AnimationControl(bool showAnimation, bool showPercentText, string updateString = "", int? progressValue = null)
        {
            if (animationControlClass == null)
            {
                animationControlClass = new AnimationControlClass();
            }

            animationControlClass.showAnimation = showAnimation;
            animationControlClass.showPercentText = showPercentText;
            animationControlClass.UpdateString = updateString;

            if (progressValue != null)
            {
                animationControlClass.ProgressValue = (int)progressValue;
            }

            if (showAnimation)
            {
                animationControlClass.StartAnimation();
            }
            else
            {
                animationControlClass.StopAnimation();
            }

        }
        /// <summary>
        /// Page states handled by UpdateUiBy. Each one maps to one visible panel flag.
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
        /// <summary>
        /// When called from a worker, this posts itself onto the UI thread with BeginInvoke so the
        /// bound flags change only on the dispatcher thread. In that case the change happens later,
        /// after this call has returned. Each case sets its own flag true and the other five false,
        /// so after a handled call only one of the six is true.
        /// </summary>
        private void UpdateUiBy(UiStatus uiStatus)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action<UiStatus>(UpdateUiBy), new object[] { uiStatus });

            }
            else
            {
                switch (uiStatus)
                {
                    default:
                        break;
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
                }
            }
        }
        /// <summary>
        /// Returns the packaged app version as Major.Minor.Build.Revision. When the process has no
        /// package identity, reading Package.Current throws, and the entry assembly's version
        /// string is used instead. LoadDrvLstFromFile compares this string with a server version.
        /// </summary>
        private string GetAppVersion()
        {
            try
            {
                var v = global::Windows.ApplicationModel.Package.Current.Id.Version;
                return string.Format("{0}.{1}.{2}.{3}", v.Major, v.Minor, v.Build, v.Revision);
            }
            catch
            {
                return Assembly.GetEntryAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// ScanUpdate clears this when any loaded entry lacks an OS value. While it is true,
        /// UpdateList and the tab switch may filter the lists down to win11 entries.
        /// </summary>
        private bool _isUpgradedWin11;
        public bool IsUpgradedWin11
        {
            get { return _isUpgradedWin11; }
            set
            {
                _isUpgradedWin11 = value;
                OnPropertyChanged("IsUpgradedWin11");
            }
        }

        /// <summary>
        /// Setting this to true moves TabCtrl_Main to its first tab. The null and IsInitialized
        /// checks let the setter run safely before the tab control exists.
        /// </summary>
        private bool _isSelected_LiveUpdate_Win11_Button;

        public bool IsSelected_LiveUpdate_Win11_Button
        {
            get { return _isSelected_LiveUpdate_Win11_Button; }
            set
            {
                _isSelected_LiveUpdate_Win11_Button = value;
                if (value && TabCtrl_Main != null && TabCtrl_Main.IsInitialized)
                {
                    TabCtrl_Main.SelectedIndex = 0;
                }
                OnPropertyChanged("IsSelected_LiveUpdate_Win11_Button");
            }
        }

        /// <summary>
        /// The event starts with an empty delegate, so raising it needs no null check even when
        /// nothing is subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged(string prop)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        #endregion Binding properties

        /// <summary>
        /// Outcome of a scan, stored in m_scanResult by the reply branches of ScanUpdate.
        /// </summary>
        private enum ScanResult
        {
            Succeed,
            Failed_404,
            Failed_noInternet,
            Failed_onlyModuleUpdate,
        }

        /// <summary>
        /// Full path of the stored update list file, set in UserControl_Loaded. The file's last
        /// write time doubles as the last scan date.
        /// </summary>
        private string FullFilename_StoredUpdateList = "";

        /// <summary>
        /// Applies the language chosen in DataCenter.PlatformInfo when its LCID is above zero, and
        /// the current UI language otherwise. It then applies the layout with the light theme flag
        /// set to true.
        /// </summary>
        public UC_NB_Update()
        {
            InitializeComponent();

            if (DataCenter.PlatformInfo.DisplayLCID > 0)
            {
                Localization.ChangeToSelectedLanguage(this, DataCenter.PlatformInfo.DisplayLCID);
            }
            else
            {
                Localization.ChangeToCurrentUILanguage(this);
            }

            Layout.ChangeToSelectedLayout(this, true);
        }
        /// <summary>
        /// Takes the same steps as the default constructor, with logging around each step, but the
        /// theme comes from LightTheme.
        /// </summary>
        public UC_NB_Update(bool LightTheme)
        {

            Helpers.Log(("InitializeComponent() start"));
            InitializeComponent();
            Helpers.Log(("InitializeComponent() end"));

            Helpers.Log(("ChangeToSelectedLanguage"));

            if (DataCenter.PlatformInfo.DisplayLCID > 0)
            {
                Localization.ChangeToSelectedLanguage(this, DataCenter.PlatformInfo.DisplayLCID);
            }
            else
            {
                Localization.ChangeToCurrentUILanguage(this);
            }

            Helpers.Log(("ChangeToSelectedLayout"));
            Layout.ChangeToSelectedLayout(this, LightTheme);
        }

        /// <summary>
        /// Resets InitFeatures and returns it, so callers get 0.
        /// </summary>
        public int MainEntry()
        {
            this.InitFeatures = 0;
            return this.InitFeatures;
        }

        private byte[] ShowOuterLineFlash = new byte[8] { 9, 9, 9, 9, 255, 255, 255, 1 };
        private byte[] CloseOuterLineFlash = new byte[8] { 9, 9, 9, 9, 255, 255, 255, 2 };

        private byte[] CMD_UPDATE_UI_SHOW = new byte[8] { 5, 3, 1, 8, 7, 1, 0, 1 };//S0F1
        private byte[] CMD_UPDATE_UI_HIDE = new byte[8] { 5, 3, 1, 8, 7, 1, 0, 2 };//S0F2
        private List<String> UpgradeableModelList = new List<string>() { "GE66 Raider 10SFS", "GE66 Raider 10SE", "GE66 Raider 10SF", "GE66 Raider 10SFS", "GE66 Raider 10SGS", "GE66 Raider 10UG", "GE66 Raider 10UE", "GE66 Raider 10UH", "GE66 Raider 10UG", "GP66 Leopard 10UG", "GP66 Leopard 10UG", "GP66 Leopard 10UE", "GP66 Leopard 10UH", "GP66 Leopard 10UE", "Modern 15 A10RAS", "Modern 15 A10M", "Prestige 14 A10SC", "Prestige 14 A10RBS", "Prestige 14 A10RAS", "WF65 10TH", "WF65 10TH", "GF63 Thin 10SCSR", "GF63 Thin 10SCXR", "GF63 Thin 10SCSR", "GF63 Thin 10SCXR", "GF63 Thin 10SCXR", "GF63 Thin 10SCSR", "GF63 Thin 10SCS", "GF63 Thin 10SCSR", "GF63 Thin 10SCSR", "WF65 10TI", "GF63 Thin 10SCXR", "GF63 Thin 10SCSR", "GF63 Thin 10SCXR", "GF63 Thin 10SC", "GF63 Thin 10SC", "Prestige 15 A10SC", "GL65 Leopard 10SFK", "GL65 Leopard 10SFK", "GL65 Leopard 10SDR", "GL65 Leopard 10SFKV", "GL65 Leopard 10SER", "GL65 Leopard 10SEK", "GL65 Leopard 10SFSK", "GL65 Leopard 10SER", "GL65 Leopard 10SEK", "GL65 Leopard 10SDK", "GL65 Leopard 10SDR", "GL65 Leopard 10SFR", "GL65 Leopard 10SCXK", "GL65 Leopard 10SCSR", "GL65 Leopard 10SCXR", "GL65 Leopard 10SCXK", "GL65 Leopard 10SCSR", "GL65 Leopard 10SCXK", "GL65 Leopard 10SCSK", "GL65 Leopard 10SCXK", "GL65 Leopard 10SCSK", "GS66 Stealth 10SF", "GS66 Stealth 10SE", "GS66 Stealth 10SFS", "GS66 Stealth 10SD", "GS66 Stealth 10SGS", "GS66 Stealth 10SE", "GS66 Stealth 10SF", "GS66 Stealth 10SFS", "GS66 Stealth 10SGS", "Creator 15 A10SDT", "Creator 15 A10SFS", "Creator 15 A10SET", "Creator 15 A10SFT", "Creator 15 A10SD", "WS66 10TKT", "Creator 15 A10SFS", "Creator 15 A10SE", "Creator 15 A10SE", "WS66 10TMT", "WS66 10TKT", "GS66 Stealth 10UE", "GS66 Stealth 10UH", "GS66 Stealth 10UG", "GS66 Stealth 10UE", "GS66 Stealth 10UH", "GF65 Thin 10SDR", "GF65 Thin 10SER", "GF65 Thin 10SDR", "GF65 Thin 10SER", "GF65 Thin 10SCSXR", "Creator 15M A10SE", "Creator 15M A10SD", "GF65 Thin 10UE", "GF65 Thin 10UE", "GL75 Leopard 10SFK", "GL75 Leopard 10SDK", "GL75 Leopard 10SDR", "GL75 Leopard 10SER", "GP75 Leopard 10SEK", "GL75 Leopard 10SFR", "GL75 LEOPARD 10SFSK", "GP75 Leopard 10SFSK", "GL75 Leopard 10SFK", "GL75 Leopard 10SFR", "GL75 Leopard 10SCSR", "GL75 Leopard 10SCXR", "GL75 Leopard 10SCSK", "GL75 Leopard 10SCXK", "GE75 Raider 10SE", "GE75 Raider 10SF", "GE75 Raider 10SFS", "GE75 Raider 10SGS", "GE75 Raider 10SF", "GE75 Raider 10SFS", "GE75 Raider 10SGS", "GF75 Thin 10SDR", "GF75 Thin 10SCSXR", "GF75 Thin 10SER", "GF75 Thin 10SDR", "GF75 Thin 10SER", "GF75 Thin 10SCSXK", "GF75 Thin 10SEK", "WF75 10TK", "GF75 Thin 10SER", "GF75 Thin 10SDR", "Creator 17M A10SE", "Creator 17M A10SD", "GF75 Thin 10SCX", "GF75 Thin 10SCSR", "GF75 Thin 10SCXK", "GF75 Thin 10SCSR", "GF75 Thin 10SCXR", "GF75 Thin 10SCSR", "WF75 10TJ", "GF75 Thin 10SCXR", "WF75 10TI", "GF75 Thin 10SCSK", "GF75 Thin 10SCSK", "GF75 Thin 10UEK", "GF75 Thin 10UEK", "GF75 Thin 10UE", "GF75 Thin 10SC", "GF75 Thin 10SC", "GS75 Stealth 10SF", "GS75 Stealth 10SFS", "GS75 Stealth 10SGS", "GS75 Stealth 10SE", "GS75 Stealth 10SE", "GS75 Stealth 10SF", "GS75 Stealth 10SFS", "WS75 10TK", "GS75 Stealth 10SE", "GS75 Stealth 10SF", "GS75 Stealth 10SGS", "GS75 Stealth 10SFS", "WS75 10TK", "WS75 10TM", "Creator 17 A10SFS", "Creator 17 A10SF", "Creator 17 A10SGS", "Creator 17 A10SE", "GT76 Titan 10SF", "GT76 Titan DT 10SFS", "GT76 Titan DT 10SGS", "GE76 Raider 10UG", "GE76 Raider 10UG", "GE76 Raider 10UH", "GE76 Raider 10UE" };
        /// <summary>
        /// Progress text pieces. They keep these defaults until an install starts, when they are
        /// reloaded from resources, and a segment resource holding a single dot becomes an empty
        /// string. sPleaseWait cycles through one, two and three dots on each progress update.
        /// </summary>
        string sInstalling = "Installing";
        string sDownloading = "Downloading";
        string sInstalling_1 = "Installing";
        string sInstalling_2 = "Please wait";
        string sDownloading_1 = "Downloading";
        string sDownloading_2 = "";
        string sPleaseWait = "...";

        /// <summary>
        /// Path filled by Btn_Install_Click while it is still empty.
        /// </summary>
        string sTempFolder = "";

        /// <summary>
        /// Prepares page state, then chooses between resuming an install and starting a scan.
        /// Resuming needs a progress file longer than 10 characters plus a GetProgress reply
        /// between 0 and 99. An idle progress file holds an empty JSON array, which is 2 characters
        /// (written by UpdateUI_StopInstalling), so it fails the length test and a scan starts.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Helpers.CleanLog(100 * 200);
            Helpers.Log(("UserControl_Loaded() start"));

            // The worker methods check this flag before they talk to the installer, and
            // UserControl_Unloaded clears it.
            DataCenter.Running = true;

            // Scale factors are relative to a 3264 by 1836 layout. For example, a window of 1632
            // by 918 gives 0.5 and 0.5.
            this.Scale_X = Application.Current.MainWindow.ActualWidth / 3264.0;
            this.Scale_Y = Application.Current.MainWindow.ActualHeight / 1836.0;
            this.ScaleTransform = new System.Windows.Media.ScaleTransform(this.Scale_X, this.Scale_Y);

            this.animationControlClass = new AnimationControlClass();

            this.IsNoUpdate = false;
            this.IsShowingUpdate = true;
            this.IsEnable_InstallButton = false;
            this.IsInstalling = false;
            this.IsScaning = false;
            this.IsAnimationVisible = false;

            // The checked-row count starts from zero for this load.
            this.InstallListCounter = 0;

            CreateCustomToolTipInstance();

            // UpdateRecommendList fills DrvLst_Recommend_2022 and resets DrvLst_Recommend as side
            // effects.
            this.IsShowingRecommend = UpdateRecommendList();
            this.IsShowingRecommend = true;

            this.FullFilename_StoredUpdateList = Path.Combine(CS_CommonAPI.Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, CS_CommonAPI.Constants.__FN_DAT_STORED_UPDATE_LIST__);

            // An existing file supplies the last scan date. A missing one is created holding an
            // empty JSON array, so later reads and write-time updates have a file to work on, and
            // the date stays blank.
            if (File.Exists(FullFilename_StoredUpdateList))
            {
                try
                {
                    LastUpdateTime = File.GetLastWriteTime(FullFilename_StoredUpdateList).ToShortDateString();
                }
                catch (Exception ex)
                {

                    Helpers.Log("Exception : " + ex.Message);
                }

            }
            else
            {
                LastUpdateTime = "";

                try
                {
                    File.WriteAllText(FullFilename_StoredUpdateList, "[]");
                }
                catch (Exception ex)
                {

                    Helpers.Log("Exception : " + ex.Message);
                }
            }

            /////////////////////////////     PROGRESS CHECK     //////////////////////////////

            bool isDownloadingOrInstalling = false;
            // The progress file is read for existence and again for length. The length test
            // rejects the empty array that marks no pending install.
            if (File.Exists(Path.Combine(CS_CommonAPI.Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, CS_CommonAPI.Constants.__FN_DAT_UPDATE_PROGRESS__)) && File.ReadAllText(Path.Combine(CS_CommonAPI.Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, CS_CommonAPI.Constants.__FN_DAT_UPDATE_PROGRESS__)).Length > 10)
            {
                // Asks the installer for its current progress; the reply forms are listed where
                // the reply is decoded.
                byte[] progressBuffer = SendData("GetProgress");

                if (progressBuffer != null && progressBuffer.Length > 0)
                {

                    string progressResultString = Encoding.UTF8.GetString(progressBuffer); // "0~100" progress value / "-1" not work / "-2" not find / "Downloading;0"~"Downloading;100" / "Installing;0"~"Installing;100"

                    Helpers.Log(("progress query result=" + progressResultString));

                    // Example: "Downloading;37" splits into two parts, and the value is taken from
                    // the second, 37. A bare "37" or "-1" has one part and is used as it is.
                    string[] progressResultStringArray = progressResultString.SplitRemoveEmptyEntries(';');

                    if (progressResultStringArray != null)
                    {
                        string progressValueAsString = "";

                        if (progressResultStringArray.Length == 1)
                        {

                            progressValueAsString = progressResultStringArray[0];
                        }
                        else if (progressResultStringArray.Length > 1)
                        {

                            progressValueAsString = progressResultStringArray[1];
                        }

                        int progressValue = -1;

                        // Only 0 to 99 counts as still running. A value of 100, -1 or -2, or an
                        // unparsable one, leaves isDownloadingOrInstalling false, so a fresh scan
                        // starts.
                        if (Int32.TryParse(progressValueAsString, out progressValue))
                        {

                            Helpers.Log(string.Format("progress value = {0}", progressValue));

                            if (progressValue >= 0 && progressValue < 100)
                            {

                                isDownloadingOrInstalling = true;
                                Helpers.Log(("isDownloadingOrInstalling"));
                            }
                        }
                        else
                        {

                            Helpers.Log(string.Format("progress value = {0}", progressValue));
                        }
                    }
                    else
                    {
                        Helpers.Log(string.Format("progressResultStringArray={0} ; Length={1}", progressResultStringArray, progressResultStringArray == null ? -1 : progressResultStringArray.Length));
                    }
                }
                else
                {
                    Helpers.Log(("progress query result = null or empty"));
                }
            }
            else
            {
                Helpers.Log(("UPDATE PROGRESS log file does not exist."));

                // With no pending progress, the download overlay is hidden and the percentage goes
                // back to the no-progress value.
                if (uc_download.Visibility == Visibility.Visible)
                {
                    uc_download.Visibility = Visibility.Collapsed;
                    ProgressPercentage = -1;
                }
            }

            ///////////////////////////     -------------     //////////////////////////////

            Helpers.Log(string.Format("It's Downloading or Installing = {0}", isDownloadingOrInstalling));
            // Resume path. It mirrors the setup in Btn_Install_Click (the guard flag and the
            // resource strings) and starts InstallingProgress on its own thread to poll the
            // installer.
            if (isDownloadingOrInstalling)
            {
                // The list read from the progress file only serves as a check that it holds
                // drivers. The list view selection is logged, not changed.
                List<Driver> InstallingData = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<Driver>>(File.ReadAllText(Path.Combine(CS_CommonAPI.Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, CS_CommonAPI.Constants.__FN_DAT_UPDATE_PROGRESS__)));
                // When no scan has filled the list yet, the page shows the waiting state.
                if (this.DrvLst_NeedToBeUpdated.Count == 0)
                {
                    this.UpdateUiBy(UiStatus.WaitForUpdate);

                }
                else if (InstallingData != null && InstallingData.Count > 0)
                {
                    try
                    {
                        foreach (Driver drv in this.lv_DrvLst_1.SelectedItems)
                        {
                            Helpers.Log(("selectedItem=" + drv));
                        }

                        this.lv_DrvLst_1.UpdateLayout();
                    }
                    catch (Exception ex)
                    {

                        Helpers.Log("Error:" + ex.Message);
                    }
                }
                // Setting the guard makes a click on Install return early while the resumed
                // install runs.
                this.IsBtnInstallClicked = true;
                sInstalling = this.TryFindResource("Tab_LiveUpdate_Installing") as string;
                sDownloading = this.TryFindResource("Tab_LiveUpdate_Downloading") as string;
                sDownloading_1 = this.TryFindResource("Tab_LiveUpdate_Downloading_Segment_1") as string;
                // A single dot in a segment resource is replaced by an empty string before it goes
                // into the progress text.
                if (sDownloading_1.Equals("."))
                {
                    sDownloading_1 = "";
                }
                sDownloading_2 = this.TryFindResource("Tab_LiveUpdate_Downloading_Segment_2") as string;
                sInstalling_1 = this.TryFindResource("Tab_LiveUpdate_Installing_Segment_1") as string;
                if (sInstalling_1.Equals("."))
                {
                    sInstalling_1 = "";
                }
                sInstalling_2 = this.TryFindResource("Tab_LiveUpdate_Installing_Segment_2") as string;
                sPleaseWait = "...";

                // This thread is not stored in Thread_Install.
                Thread installingProgress = new Thread(new ThreadStart(InstallingProgress));
                installingProgress.Start();

            }
            else
            {
                // Passing nulls works because the handler ignores sender and e. The scan runs
                // asynchronously, so the check just below sees the list as it was before this
                // scan; ScanUpdate calls UpdateList itself when results arrive.
                Btn_Scan_Click(null, null);
                if (this.DrvLst_NeedToBeUpdated.Count == 0)
                {
                    this.UpdateUiBy(UiStatus.WaitForUpdate);

                }
                else
                {
                    this.UpdateList();
                }
            }
            Helpers.Log(("UserControl_Loaded() finished"));
        }

        /// <summary>
        /// Loads the recommended apps JSON from a fixed folder under common application data. The
        /// list is kept only when it is non-empty and every item has Type, Name, Version, Guid,
        /// Link and IconBase64, so one incomplete entry discards the whole file. Any exception here
        /// is swallowed. When nothing valid is present, one built-in recommendation is used.
        /// </summary>
        private bool UpdateRecommendList()
        {
            bool WIN_ICON_VISIBILITY = false;
            DrvLst_Recommend = new List<Driver>();
            //Win10 Icon
            try
            {
                string RecommendedAppsJson_Path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL", "NoteBook", "PELRAVEL Recommend App", "RecommendApps.json");
                if (File.Exists(@RecommendedAppsJson_Path))
                {
                    var RecommendApps = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<Driver>>(File.ReadAllText(@RecommendedAppsJson_Path));
                    // The null-conditional Count makes a null result compare as false, so it is
                    // skipped.
                    if (RecommendApps?.Count > 0)
                    {
                        bool DataStructureIsValid = true;
                        foreach (var item in RecommendApps)
                        {
                            if (string.IsNullOrEmpty(item.Type)
                                || string.IsNullOrEmpty(item.Name)
                                || string.IsNullOrEmpty(item.Version)
                                || string.IsNullOrEmpty(item.Guid)
                                || string.IsNullOrEmpty(item.Link)
                                || string.IsNullOrEmpty(item.IconBase64))
                            {
                                DataStructureIsValid = false;
                                break;
                            }
                        }
                        if (DataStructureIsValid)
                        {
                            DrvLst_Recommend_2022 = new List<Driver>(RecommendApps);
                        }
                    }
                }
            }
            catch (Exception)
            {


            }
            // The fallback also applies when the list is empty. A non-empty list kept from an
            // earlier call is reused when the file is now missing or invalid.
            if (DrvLst_Recommend_2022 == null || DrvLst_Recommend_2022?.Count == 0)
            {
                DrvLst_Recommend_2022 = new List<Driver>()
                    {
                        new Driver(){
                                    Type="Utility",
                                    Name="Animaze by FaceRig",
                                    DisplayVersion="1.0.0.1",
                                    Guid="PELRAVEL_RECOMMEND",
                                    Link="https://www.vendor.example/Landing/Animaze?utm_source=Center&utm_medium=Live+update&utm_campaign=Animaze",
                                    IconBase64="iVBORw0KGgoAAAANSUhEUgAAAF8AAABfCAYAAACOTBv1AAAACXBIWXMAAAsSAAALEgHS3X78AAAV3klEQVR4nO1dB3hUxfb/3b13a8qmh5AKRBI6CUVaaKG3gIqoCIhie6JYKBYQUHwfwrOLYuF7SlMQ/g+fIggYOkJIIARCSSck9JBOks3uvf9vZkvubnY3PRt4OXzL3jt35syZM2fOnDnn3A0TNexDAa3gEJC0st1x0Mp8BwIHtGodR0F1yRdE3/bmRahDXXt4bd3X1Le1b2v02aor2OjLstyynb0+aqpncc3ZrGwPWVPUrYkOW8/sMacudevS3l4de/Us6rTqfAcCJ7TqfIdBq+Q7EFqZ70BoNTUdCNatnVZoFmhVOw6EVmvHgdAq+Q6E1g3XgXAfS74AQWjZgsWhhRNYX+jc2Q9p6degqWi545NYc+Ld6x+lksPSxVOgqSht0WO579SOIPCY98po+Pt7gGWZFkCRbbivNlyi44cNCcf4sT3pvZOTHIVFPICWOQn3leR7ezlj0YKJYBg9sz08nA1bWm0iNM0P9xHzBSx5ZzJcXZWmEv+27rTc2VmO4UPDoNNpHUqhJdwX1g4R9EULxqN3r/Zm5V26BCHh1DWsXvk42rfzRuKZFOTl6cAwLUPm2IDgYctaAB31BqLn5zw9BI89OqAaCg93Z0RGBKNP71DIZFK09XPD7j2JYCScfsYcDPf4hiugW9cAzJox2OrTwEAf+jHC4KjuaB+yC5ev3AXDsM1LqhW4p3W+TMZh2bsPg2VrNwyJhMGcOSOh01W0iNPvPavzCdUTxvdEWz/3OrWLHhaJdsF7kJ1TBsbBssc5tHcLINLIcRJ06RyATuF+aOvvAYXcNon9+3Wscx9E+mc/FY13l20HwylMZqkjoIX48wW4qZ0w88kojB8XYWYuNgWMHtUbu3afRtzJHMCBlg/Tb9C7DuU+PZUO7Yy334yBi7Oe6TzPIzX1CjIyc1FRUWmzbfTwPnBxUdW737fe2YADh1IdZno61NqRcizeeH08Jk3oRRn+x66j+H3ncZxOzMLdMh4sK7PNGEFAjx5h9WY+UTcL5k9G/KnVKCnhIZVyiB7eGTv/SDD027Cx1QYcGkCfHNMLMRN7o6JCgxdfWoX4hCuQK9zAStygoovANgeIA62hG6anhytmTo/C2m/3Y+UH09HvwY7Yu+cYdDzXLIag43S+IGDUyO70cuny75BwKhdKpScYid7+FkT/W23eSHQPHdIDQUG+GDggnN537RqE02duQdIMou+w3UalkqFTeAAuXszCbzvjqcQbGd+cQBhPJsAIwcHe4Hlds1DQjKamAG9vV4we2Z1+k3tyODpw8BRkMpd6nzh1Oh4HDyVg126yV6Tj5s1CsCyLwEBvjB/XD7NmjIFCIbeLg+w3+flF8PR0g5enKyA0F/Ob5ZAloFOnAHz+6VMmi8YIly/fBCuR6bV7XWgRBKSmZePlV1YhMysfUpkzWE4OhaIN3SquXRfwzbcHsHXrYcx+ahQmxwyCs3P1zfnu3TIsWPQFxo4egAkTBtEYANlPmoMvzSL5hLHLl06ljM/LK0R8/HlERUVApVKgpKS83hvnkqUboNEwUDn5UKuIWDBGtwFR2RKpCsUlPD7+dBc++WwHOoX5wdlFgeLiUmzasAx5eQV4cuZy5F4tw9gxQ2k7shqby/XQLBtuZEQIggK9oNPpMH3GUuReLUXPHh3wwvPjkHenCAJTnw2UAc+rwEkZynTC7AljIzByZHfq84mLS8H6TYeg1TKQSlUQoMSl1GIIQhE4Djh4KBGZmbnIvVoOucIdUqmUYtVqdYbtvDkkvzazTEZG6oktAHE7Y7llmaAfQq/IdrQo7uR5ynilygsXU/Ix95V1lHGcVFnV1qIvlVKG8eMj4O2lxsn4FJyIS9dLucFWJyCXc/ho1Qz0imyPuJPJyM+vwMwZQxEa6otFb22EhNrtDBhWSnHzgoDX5v8IgddBJnelXbm66lVSYWGpfq3aG68t/tR0LQbiSqmZ86KObRFgrVzUhkgigZKSMrCsHAz5x7CQyZzstiPLf+H8iRg7JpIWzXxyMJ59/lOcSbpuZhmNiu5KffZfrtmKr9f+QfV/n97t8e3a16BWb0ZxMW9m2JH+pZxS1CWPAH8Pen3tel6Vv6e26kdcrzbXBpA0fYIEcCXnFv0ODw+m0qbXqbX7tAup8scTpgQFuYPntWZtPTz0k3jh4hUolB7UekrPyKf13d0U+g3UTn9qtRL+/l4UR2pqjuFU3fTJI02et0NW8LFjF8DzAgIDfDFgQBgEQUeftWvnA5lM72exPm3AbztPmJhfUFCM2Nh4/cZqqicg+Xw2fT5j+mjIZIRxPGbNGA6NphKZmVf1AmnnM6B/GPV2lpaW4cKFbMr8pmd9M/l2rt8sxt59CdSbuOL9pzF/4TpcvVqMdxc/gt1/Hsemn46DZaXV2hHKftpyBBcvpiMoyBN/xcajoJCBXM5CTPfxuFQcOXoWgwZ2w74/V0Cj0cLd3Rk7fj0ATSULBcfA1jjJxE+a2Ide/xV7EgJkBv3c9Hxh+vRb1OS9EOl0dWGx8cc34OfnafYsJSUbUx9fqT9oWfHlkLZEzfA6LRiJBKxEWs3ZRuowqMAzs4dh5IjekMulOBF3Dh+u3gKtzpm2EUO7dt6I6BmC3X+eRmCgF9b/ex5dTTNmLUPy+XxwnKJZcn2YPv0WNv0UG06Rvj5yfLBiFnr2eMBUnp6Rg8lTllNd3RB3CpFgrbYClZWl4PlKSCRSOqHWPJTE1Ny7ezkqK7W4c6cE7du3wdmzaZj2xHtQqXwhkTSP16XZ3AtEp964WY6ZT30EPz8nOCml+P67t6GQy0VasP7cpyYrJ6cfMS5rE6rR6PD38QsYER0BNzdnOnGfff6zwc3RfJGtZvVqErUhl7siL4/HbUGDGzcLEdbRH27uKpSVW6ejQ/s26NDeF+np13A5+xa0WlH6n5FPhqYkNzMgwAuhHdrgxo18nEu+YnV0RG1t3XYEGRlZdK/Jzy/A8bhMKBTuehO/mXjiEH8+1dkMg4yMa+gUHoihQ7pj567karqZMCF6WBc8O2c0vSdqgkxAVtYN3LxViNLSCiiVMnh7qxES5A1/f08kn09H716d8dvvh5GYlAaOVVilISEhE8dPJNNzBzF/qVeVkTTHPmsCh0WyiNAmJ2dj/Li+mDI5Cv/97RQkUs5cTQjAL9sOY8rkfvDyUtNoU2gHP/qxBjt+3Y9Fb36Lv49+g23bYw0+I+vjo4c8qYu+P1bUYTOCQ7MXTsSl0O/IiDD0jgxBIjm5ilzLhDF5d+7ihX98ii8+nwu/NnpL6bPPNyMpKR1FxWVwdlbigdAALJg/A2NGD8Dmnw/C1dUJubnkpCqz2XcLSFgD0+vBNxwj+tQC0mHtmufRt084Ll++jmlPrIRWy1bjDFELSgVP1c+UyUNQVlaB9IyrKC4ug5OTEu1CfKldT9wXrq7OdAW8t+InqFSeLYPLNoDp1fd1hzGfdBwc5IrNG96CQiHDwcNnMH/hv8HzbDW7hzjDdNpy8HwZwsP9EdYxAO7uLijIL0JK6hUkJ2chKioS/m3dsOmnWMgVnuBY25LfEsChzAeVfi3GjumGFe89Q828uLgLeGvxehQUlFc/TBl8Qjz1D+noiqBuMgkLiYSFwPPQ6iroIUki4RyaEFUbYNv693dwljKDSym5KMjPp+6BgABvTJrwIErv3sXFSzkGz67RZtf77iWU2Rw9QBFTUc9oCf2QMvK8pTOeAOvn38+xzCcRJ0ZCbfL9B+Lh6ipHWFgwNT8nju+L4GAv+Pqq4eHuBKVCCk4qoSmFMilLTU/BAlcLfQPIKjCRfV51qNoRA1ErJIPYy1OOmTNG4tGp0VAqrdvpBCZNWYLc3BJHkNoo4HjJtwCiMsrKeBw9dh5btvyJnNzrKC29S/U5ifkSW98ImzfvQXGJ9t4SdxG0GMknKvq1V2MQNbAzEk6n4YN//gydDtRJptNqoOM1dHN2Usng7KwAx7G4c6cSLOd0zzK/xbyZMqB/OKY/rs8gCArywamEZPz+RxJ1lLEmk1GgGzDJSABdJUpT+b0IXEshW6E09+vI5RLwNB9TfOhiDJdVJui9yXY9NGrSlDjfRRzQtwaWAf8DB87gyNEzGNC/G06fvoj/7DgIBq5U11vDZ+1erH4akntjxGWJw7KPhoId305t/OtVdR6a0h8TxveFu5sTTds7cvQcRkTrsw7iTl6Aj7cHQkJ86f3FS9nUpz5hXF+cScrAV2t/h7e3O03b+GPXEcrwnj06Y+rUEbQ+ydH/eUss5r40BZ4eLhT3d+t2482F06hX9ETcBXy1dic0GoEyaNLEBxEzqR/1eK7fsBdhHQPh66t/fejUqRR4eqoRHOxrdUTkpLx+Yyw4TorZs0Zg+PAeNBZx6VIOtm0/TE1ifbCFEY3f8hsWZbBSDjA9e89tkOgTm/ujVXMwOKqbWTlJPiKbIoGtv+xBaIcgREbqM4FJYJu8mlk14Ex8/OkWrPvuTVPZkqVf4f3l/zDh0mg0UKmq0j1u3SqAt7eb6f6v2ATMX/gdPlr9IoYPq0p81Ue4dCYr6df/7kdQUFtE9AyzOp59f53A6n/9gs8+mYfw8ECzZyQJYOsv+7Fy1VYwjLTBi6DBYfqR0T3NGH+3rBxpadkmxldB1RyTZ8nJaab7Ll3awd3dMpnVvH5mVq6ZGvDwcEFu7g3T/bChERjQv70Z42/dykdRcamZeUogKYkE3E/jRNzZaqqFOO0WLphGGU8m7cNV67Bk6RoUFpbQFfDYtOEYOrQTeEHb4PSFBuXtEMK7dA4yEU7itDGTX8W4CW/ghx932pzxU6cvIOahBfSlCCOwEttiRE6yk6e8gbS0nCocpy7Q0J8RiCro2iWkauoEAQ89PB9jx71GvZ1i+OfKjZjz3L+Qnn7VzA1x7Fgi3l36NQb0726a9EULn8H7y1+CWu1sqhfZM5QG9BvK/QZGigUzCSeScvu2Ph3w+vUim61IaoeUU9FlXBsgk8pIZNDq+KoJ0ZLcH3OJFtNC2hSX6lBWLqX5OFXAQCZVYtGCWXj8sVGm0i1bd+PpOStQqVXQ7Ad7QNIThUZII+campF7+XLV0id6fN33i5GYmIGpjwxpGGUWZDFWEkss77MuXzVdkxz9j1a/DJlMBl9fDxFeAe+8/QQemzayql1WLrIuX8Nzzz6K7Cu3kZFxFaGhAdBqtXh/xTe4c6cIUx8ZiT17/0ZKyhXk3SmhUbKG8q6BkSwBe/bG49V5D5k2UBKVIh+S906IYwwJSJZkVr+3PxBrA7UsiY1NQMViDeRy/aEsengv+k1oMW7WpJ+wMPONNCTEH4sWzKbX+/Ydx89bdmPxO3PAcRyWL3vJVC8qqheOHDmDea99CUZif3XUBhqodhjcvFWMlR9upMtcDN+v295g4uoKeXkleP+DH+jbKka4fv02tXDqAiQY83//2V9twsvLK7Bt+5/UqGgMlzXTI/LFBq0dvSeyEl06+SImZhBcXJSIjT2JSylXMGhgDyprl1Ky4eHuZngdCLh69Rb+ik3GE48PBWtQ04ePnMHgqAhDUitw9FgSBg7sSWKINK9/46ZYTI4ZDLVabsKRmXUHAwdUmYw/btgLqdQZ4WE+NChPzOAv12zBoEG94OKs946mpedArXaFt5er1fFczr6Ow4dTwUgYDBncCVGDulNGEwuOZEQUFpK0chfqAGwoMN0jXmiUIy5hGq+r1DOPkegjS0KVBNLkU9E9CYDQaJTxTRIwBjVi7VACQ2BdMMfBsOBFGx+pY+zXSIuE/ryLxemb9mV72MbgDI2Y8ZWGdESJKWLWWKfcRsteoFEkzmirC+jfrxNVRXEnL4FoJCI9bdq4Q1upxa3bhejerT2SzmZYTc0jeTgkPaS0tByJZ9JNUkbKyUogOTvGEKNEkKBzp0BIZRwSE9MN+4wEKicnREaE0jrH/j5venuFnLL92njgdl4hUlJyDUIhIDwsACmpOSZaSRnZGyorK5GRcYPa+I3tPW2S/Hzy2wkvPD8GfXqTiFS4wSwTIJUymPvSOHTrGojhw8JpbqW19qNHRaJvn2A4OenA6zQmiX9l7kQ8OX0wVXPGc8a8l2MwOCoU0cM6ITIi0NQXyWgYOiQMbmoGGk2JySM65+kxCAxQ4dWXJ8LH28nU5/zXH0ZFRZHpfnBUV4wd3Q3PzRkJZyemTu8U1MHOb3ykREKdnBQI6xiMhPizppcTiFlKcjOfmT0KH3+yiZqD1g5uPj5qBAW1gSCwkLAcLSdphWlp6Wjb1sP0ezkcx6BzZ3/qmvhw9VaciLtoWnkEh7+/DyorBVH6OQ8fbzV9D4wcMUrvFlf1zZDsCOOk8nhy+nCs+XobDh1OMuxLjc+nJkma8vVRY8eOWGRfuYmu3R7AkaOptJws8eNxF1BeVggdL4WUtbZpEca5YcmSL5BfoIFMrqaMfmrWKFy7losAf1/4+rggv0AHnU6g0S1vby/07dOD/oZafr7+QEWY/823v+DMmSwwjMLgBRUglbFQKaUoKChAQf5dyOTOeobzOppLaqShtKQMAf5+GDemP86dS0VhUUmj/zoV69OmV6OHEd3dVFTnu6ldsHXrPnL8MuhohgbCU1OzUFTEW7UYyOr281PjyLGzkMrUtB3xTpKlv+ar7cjJzQPh0e28uxTfxQsZeHbOBJSUFuL48XOQSPQ2vpenM0aPehB+bb2QlJRl2OAFqF05/LB+Nzo+QDLkMum2R4LxUimPs2cv05fnCN74hPOYOWMEMrNycOhwIgRB2ugv7DPdej7bKNaOGMhPKJIEJyJBZBOW0Bca9JsV0dckHMjZ+KEhvemq9/mwhrcIycZNVI3EcLAhoUWS4Eo2a2KRaI19sQpT2gjpR08DwHJKsCxnyuEn7ejGTEI1nIyqGX25lNaDwT2h1ZbpdTPD0XE0djpKkzBfD5YmY03lNdURrPrE7dcXA1OLclu01kRv/aDBvp2awRb+2vRrzylhrb09nLWhoz7t6w+c/dm1Jj0CzCM0ls9tEWrvmT2w1WdNUtpQZtUHR93aWFg7NTUUaqjXFJJjq8+mltL64KhbmwakjoglUtxxTaujrrjrgqM2q6shEl1TW8uYrS0NoC/nzOqiFm1NOAQDPYI5XZbl9RmPqa1QvY2V4qryGpjK2KhT09jF9NjSfuLn9mgR8aXqhTjBiMvgdBK1tXREMeK0CkutYEVLiNtb4meE6k4ua2WWOC3LrdJo2UBUz+y5oVx/aUVoxGMRROkpVuraol08buM1Z46dFPIW01kdmWDG4ZpSJ8zrV8dVHap+DAA2NtrqpqZgUd/y3rI/yz70467OMnMQLDBZe2nbEo+YB4LomrHU+dY2t7puwnVpWxf89misTX17/dXFgGis8RkD6OKfdLH8eRdxmbjcDI9Q/Zk1PPZw2MJZW6gLztqOp6702OKVDXxcrRhXF4L/1yfAFm4rbVtMouz/IrT+eT4HQusfpnQg3Ld/nu9egFad70Bo1fmOAgD/D8mG021JpBHBAAAAAElFTkSuQmCC"
                        }
                    };
            }
            return WIN_ICON_VISIBILITY;
        }
        /// <summary>
        /// Clears DataCenter.Running first, so worker methods that check it stop early. It then
        /// interrupts any scan or install thread that has not stopped. Thread.Interrupt only takes
        /// effect when the thread blocks in a wait, sleep or join, so a thread busy elsewhere keeps
        /// running until it blocks or ends.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Running = false;
            if (this.Thread_Scan != null && this.Thread_Scan.ThreadState != System.Threading.ThreadState.Stopped)
            {
                this.Thread_Scan.Interrupt();
                this.Thread_Scan = null;
            }
            if (this.Thread_Install != null && this.Thread_Install.ThreadState != System.Threading.ThreadState.Stopped)
            {
                this.Thread_Install.Interrupt();
                this.Thread_Install = null;
            }
            Helpers.Log(("UserControl_Unloaded() finished"));

        }

        /// <summary>
        /// Reads a driver list from a JSON file in the application settings folder and prepares
        /// each entry for display. A missing file or a deserialisation error gives an empty list.
        /// An error partway through the loop returns the list with the earlier entries already
        /// adjusted.
        /// </summary>
        private List<Driver> LoadDrvLstFromFile(string filename)
        {
            List<Driver> DrvList = new List<Driver>();
            try
            {
                if (File.Exists(Path.Combine(CS_CommonAPI.Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, filename)))
                {
                    DrvList = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<Driver>>(File.ReadAllText(Path.Combine(CS_CommonAPI.Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, filename)));

                    foreach (Driver driver in DrvList)
                    {
                        //for title changing & PELRAVEL application version check
                        if ((driver.Name.IgnoreCaseContains("PELRAVEL", "Center", "Offline", "Package")))
                        {
                            driver.InstalledVersion = GetAppVersion();

                            bool? isNewDriver = CompareVersion(driver.InstalledVersion.Split('.'), driver.DisplayVersion.Split('.'));
                            if (isNewDriver.HasValue && isNewDriver == true)
                            {
                                driver.IsShowingDownloadButton = true;
                                driver.ServerHasNewerVersion = true;
                            }
                            else
                            {
                                driver.IsShowingDownloadButton = false;
                                driver.ServerHasNewerVersion = false;
                            }
                        }

                        // UWP entries without a description get the localised default text.
                        if (driver.Guid.IgnoreCaseEquals("UWP") && string.IsNullOrEmpty(driver.Description))
                        {
                            driver.Description = (string)this.TryFindResource("Str_UWP_Desc");
                        }

                        driver.ConvertHtmlToRtb();

                        // A null OS becomes an empty string, which the OS checks treat as missing
                        // through IsNullOrEmpty.
                        if (driver.OS == null)
                        {
                            driver.OS = "";
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                Helpers.Log("Exception : " + ex.Message);
            }

            return DrvList;
        }
        private void SaveDrvLstToFile(List<Driver> drvList, string filename)
        {
        }

        /// <summary>
        /// Compares two dotted versions part by part. It returns true when the server is newer and
        /// null when all parts are equal. It returns false when the local version is newer, when
        /// the part counts differ, or when a part is not a number. Examples: 1.2.3 against 1.3.0
        /// gives true at the second part; 2.0 against 1.9 gives false; 1.2 against 1.2.0 gives
        /// false because the lengths differ; 1.2.3 against 1.2.3 gives null.
        /// </summary>
        public bool? CompareVersion(string[] localDrvVersion, string[] serverDrvVersion)
        {
            bool sameVersion = true;

            if (localDrvVersion.Length == serverDrvVersion.Length)
            {
                for (int i = 0; i < localDrvVersion.Length; i++)
                {
                    int localDrvVer;
                    int serverDrvVer;
                    // Parts are compared as integers, so 1.10 counts as newer than 1.9.
                    if (Int32.TryParse(localDrvVersion[i], out localDrvVer) && Int32.TryParse(serverDrvVersion[i], out serverDrvVer))
                    {
                        if (serverDrvVer > localDrvVer)
                        {
                            return true;
                        }
                        else if (serverDrvVer < localDrvVer)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                if (sameVersion)
                {
                    return null;
                }
            }
            return false;
        }

        /// <summary>
        /// update & sorted list 
        /// </summary>
        private void UpdateList()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(UpdateList), new object[] { });
            }
            else
            {
                if (DrvLst_NeedToBeUpdated.Count > 0)
                {
                    // Recommended items are matched on Other with IgnoreCaseContains against the
                    // words of the phrase, and UWP entries are left out.
                    DrvLst_Recommend = DrvLst_NeedToBeUpdated.FindAll(item => item.Other.IgnoreCaseContains("PELRAVEL Recommend".Split(' ')) && !item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                    // OS filtering applies only when the machine is marked as upgraded and every
                    // entry has an OS value. Example: A is newer with win11, B is not newer with
                    // win11, and C is a UWP entry with win10. This gives 1st [A], 2nd [B] and an
                    // empty UWP list. If any entry lacked an OS, no filter would apply and C would
                    // appear in the UWP list.
                    if (IsUpgradedWin11 == true)
                    {
                        if (DrvLst_NeedToBeUpdated.All(item => !string.IsNullOrEmpty(item.OS)))
                        {
                            // Filtered mode also switches to the first tab through the property
                            // setter.
                            IsSelected_LiveUpdate_Win11_Button = true;
                            DrvLst_1st = DrvLst_NeedToBeUpdated.FindAll(item => item.ServerHasNewerVersion && !item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase) && item.OS.IgnoreCaseEquals("win11"));
                            DrvLst_2nd = DrvLst_NeedToBeUpdated.FindAll(item => !item.ServerHasNewerVersion && !item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase) && item.OS.IgnoreCaseEquals("win11"));
                            DrvLst_UWP = DrvLst_NeedToBeUpdated.FindAll(item => item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase) && item.OS.IgnoreCaseEquals("win11"));
                        }
                        else
                        {

                            DrvLst_1st = DrvLst_NeedToBeUpdated.FindAll(item => item.ServerHasNewerVersion && !item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                            DrvLst_2nd = DrvLst_NeedToBeUpdated.FindAll(item => !item.ServerHasNewerVersion && !item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                            DrvLst_UWP = DrvLst_NeedToBeUpdated.FindAll(item => item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                        }
                    }
                    else
                    {
                        DrvLst_1st = DrvLst_NeedToBeUpdated.FindAll(item => item.ServerHasNewerVersion && !item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                        DrvLst_2nd = DrvLst_NeedToBeUpdated.FindAll(item => !item.ServerHasNewerVersion && !item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                        DrvLst_UWP = DrvLst_NeedToBeUpdated.FindAll(item => item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));

                    }



                    // Duplicates are judged on the name and both versions; see RemoveDuplicates.
                    DrvLst_1st = RemoveDuplicates(DrvLst_1st);
                    DrvLst_2nd = RemoveDuplicates(DrvLst_2nd);

                    DrvLst_UWP = RemoveDuplicates(DrvLst_UWP);

                    // Layout is updated after the sources change and before the automation helper
                    // walks the list items.
                    lv_DrvLst_0.UpdateLayout();
                    lv_DrvLst_1.UpdateLayout();
                    lv_DrvLst_2.UpdateLayout();
                    lv_uwp.UpdateLayout();

                    // Marks the items of the two driver lists as onscreen for UI Automation
                    // through the helper.
                    ListViewHeler.SetListViewItemAutomationProperties(this.lv_DrvLst_1, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.Onscreen);
                    ListViewHeler.SetListViewItemAutomationProperties(this.lv_DrvLst_2, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.Onscreen);

                    this.UpdateUiBy(UiStatus.ShowUpdateList);

                }
                else
                {
                    this.UpdateUiBy(UiStatus.NoUpdate);
                }
            }
        }

        /// <summary>
        /// Delete duplicated item
        /// </summary>
        private List<Driver> RemoveDuplicates(List<Driver> drvLst)
        {
            List<Driver> list = new List<Driver>();

            try
            {
                for (int index = 0; index < drvLst.Count; index++)
                {
                    bool flag = false;
                    for (int index2 = 0; index2 < list.Count; index2++)
                    {
                        if (drvLst[index].Name.IgnoreCaseEquals(list[index2].Name) &&
                            drvLst[index].InstalledVersion.IgnoreCaseEquals(list[index2].InstalledVersion) &&
                            drvLst[index].DisplayVersion.IgnoreCaseEquals(list[index2].DisplayVersion))
                        {
                            flag = true;
                        }
                    }
                    if (!flag)
                    {
                        list.Add(drvLst[index]);
                    }
                }
            }
            catch (Exception)
            {
                return drvLst;
            }
            return list;
        }

        /// <summary>
        /// Starts a scan unless one is running. A new thread is created only when none exists or
        /// the last one has ended, and it is started only while unstarted, so a click during a scan
        /// only logs. Before starting, it stamps the stored list file with the current time,
        /// creating it as an empty array if needed, and shows that date.
        /// </summary>
        private void Btn_Scan_Click(object sender, RoutedEventArgs e)
        {
            this.tblk_netErrorMsg.Text = "";
            if (Thread_Scan == null || Thread_Scan.IsAlive == false)
            {
                Thread_Scan = new Thread(new ThreadStart(ScanUpdate));
            }
            this.IsScaning = true;

            if (Thread_Scan != null && !Thread_Scan.IsAlive && Thread_Scan.ThreadState == System.Threading.ThreadState.Unstarted)
            {
                if (File.Exists(FullFilename_StoredUpdateList))
                {
                    try
                    {
                        File.SetLastWriteTime(FullFilename_StoredUpdateList, DateTime.Now);
                    }
                    catch (Exception ex)
                    {

                        Helpers.Log("Exception : " + ex.Message);
                    }
                }
                else
                {
                    try
                    {
                        File.WriteAllText(FullFilename_StoredUpdateList, "[]");
                    }
                    catch (Exception ex)
                    {

                        Helpers.Log("Exception : " + ex.Message);
                    }
                }

                try
                {
                    LastUpdateTime = File.GetLastWriteTime(FullFilename_StoredUpdateList).ToShortDateString();
                }
                catch (Exception ex)
                {

                    Helpers.Log("Exception : " + ex.Message);
                    LastUpdateTime = DateTime.Now.ToShortDateString();
                }

                Thread_Scan.Start();
                // The animation shows while IsScaning is true. ScanUpdate stops it when it
                // finishes.
                AnimationControl((bool)this.IsScaning, showPercentText: false, "Scanning");
            }
            else
            {
                Helpers.Log("Scan is already running.");
            }
        }

        /// <summary>
        /// Last scan outcome. It starts as the no-internet value and changes only in ScanUpdate's
        /// reply branches.
        /// </summary>
        ScanResult m_scanResult = ScanResult.Failed_noInternet;

        private byte[] ByteBuffer_Scan;

        /// <summary>
        /// Runs on Thread_Scan. It sends Scan with the current culture name, for example
        /// "Scan;en-US", and falls back to a bare Scan when the reply is empty. A reply longer than
        /// 100 characters is taken as the driver list JSON; a shorter one is a status word handled
        /// by the switch. UI changes are queued to the dispatcher. The final block always clears
        /// IsScaning and stops the animation, even when DataCenter.Running was false.
        /// </summary>
        private void ScanUpdate()
        {
            if (DataCenter.Running)
            {
                //get CurrentCulture
                this.ByteBuffer_Scan = SendData("Scan" + ';' + CultureInfo.CurrentCulture.Name);

                if (this.ByteBuffer_Scan.Length == 0)
                {
                    //fail to receive message from installer
                    this.ByteBuffer_Scan = this.SendData("Scan");
                }

                if (this.ByteBuffer_Scan.Length != 0)
                {
                    string text = "";
                    try
                    {
                        text = Encoding.UTF8.GetString(this.ByteBuffer_Scan);
                    }
                    catch (Exception ex)
                    {

                        Helpers.Log("Exception : " + ex.Message);
                    }

                    // Replies over 100 characters are treated as a JSON driver list and shown
                    // directly. A parse error is only logged, and m_scanResult is left unchanged.
                    if (text.Length > 100)
                    {
                        try
                        {
                            // The property setter runs here on the scan thread. UpdateList then
                            // posts itself to the UI thread.
                            DrvLst_NeedToBeUpdated = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<Driver>>(text); this.UpdateList();
                        }
                        catch (Exception ex)
                        {

                            Helpers.Log("Exception : " + ex.Message);
                        }
                    }
                    else
                    {
                        // While the installer answers Scanning, this polls GetScanResult until the
                        // reply changes or 100 seconds have passed from this moment. The loop
                        // sends polls back to back with no pause. On timeout the text becomes
                        // "Scan Timeout", which falls to the default case.
                        if (text.Equals("Scanning"))
                        {
                            //request result if installer is still scanning
                            TimeSpan tickSinceStart = new TimeSpan(DateTime.Now.Ticks);
                            TimeSpan timeOut = tickSinceStart.Add(new TimeSpan(0, 0, 100));
                            while (text.Equals("Scanning"))
                            {
                                if (timeOut > new TimeSpan(DateTime.Now.Ticks))
                                {
                                    this.ByteBuffer_Scan = this.SendData("GetScanResult");
                                    try
                                    {
                                        text = Encoding.UTF8.GetString(this.ByteBuffer_Scan);
                                    }
                                    catch (Exception ex)
                                    {

                                        Helpers.Log("Exception : " + ex.Message);
                                        text = "Scan Failed";
                                    }
                                    continue;
                                }
                                text = "Scan Timeout";
                                break;
                            }
                        }
                        // Succeed and Failed are exact matches. Any other text, including timeouts
                        // and server errors, goes to the default case.
                        switch (text)
                        {
                            case "Succeed":
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    m_scanResult = ScanResult.Succeed;
                                    // The list is read from the stored update list file rather
                                    // than from the reply. If any entry has no OS value, the
                                    // upgraded flag is cleared and the tab titles are set for the
                                    // non-upgraded layout before the lists are split.
                                    DrvLst_NeedToBeUpdated = LoadDrvLstFromFile(CS_CommonAPI.Constants.__FN_DAT_STORED_UPDATE_LIST__);
                                    if (DrvLst_NeedToBeUpdated.Any(d => string.IsNullOrEmpty(d.OS)))
                                    {
                                        IsUpgradedWin11 = false;
                                        tabItem_LiveUpdate.Header = (string)TryFindResource("Str_LiveUpdate_TabTitle");
                                        tabItem_LiveUpdate_Win10.Header = (string)TryFindResource("Str_LiveUpdate_TabTitle") + " (Win10)";
                                    }
                                    UpdateList();
                                }), new object[] { });

                                break;
                            case "Failed":
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    m_scanResult = ScanResult.Failed_404;
                                    this.sp_404.Visibility = System.Windows.Visibility.Visible;
                                    this.sp_noConnect.Visibility = System.Windows.Visibility.Hidden;
                                    this.UpdateUiBy(UiStatus.NoConnection);

                                }), new object[] { });
                                break;
                            default:
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // Even on failure, the last stored list is loaded and shown.
                                    this.DrvLst_NeedToBeUpdated = LoadDrvLstFromFile(CS_CommonAPI.Constants.__FN_DAT_STORED_UPDATE_LIST__);
                                    if (DrvLst_NeedToBeUpdated.Any(d => string.IsNullOrEmpty(d.OS)))
                                    {
                                        IsUpgradedWin11 = false;
                                        tabItem_LiveUpdate.Header = (string)TryFindResource("Str_LiveUpdate_TabTitle");
                                        tabItem_LiveUpdate_Win10.Header = (string)TryFindResource("Str_LiveUpdate_TabTitle") + " (Win10)";
                                    }
                                    UpdateList();

                                    if (text.Length < 100)
                                    {
                                        // Short replies that name an HTTP error code show the
                                        // server error panel, and only when no stored list could
                                        // be loaded. 401 is matched only together with its
                                        // parentheses. Any other short reply, such as "Scan
                                        // Timeout", shows the network panel with the reply as its
                                        // text.
                                        if (text.Contains("(401)") || text.Contains("403") || text.Contains("404") || text.Contains("500") || text.Contains("502") || text.Contains("503") || text.Contains("504"))
                                        {
                                            //show the server error message when no stored list is available
                                            if (DrvLst_NeedToBeUpdated.Count == 0)
                                            {
                                                m_scanResult = ScanResult.Failed_404;
                                                this.sp_404.Visibility = System.Windows.Visibility.Visible;
                                                this.sp_noConnect.Visibility = System.Windows.Visibility.Hidden;
                                                this.UpdateUiBy(UiStatus.NoConnection);
                                            }
                                        }
                                        else
                                        {
                                            m_scanResult = ScanResult.Failed_noInternet;
                                            this.tblk_netErrorMsg.Text = text;
                                            this.sp_404.Visibility = System.Windows.Visibility.Hidden;
                                            this.sp_noConnect.Visibility = System.Windows.Visibility.Visible;
                                            this.UpdateUiBy(UiStatus.NoConnection);
                                        }
                                    }

                                }), new object[] { });
                                break;
                        }
                    }
                }
            }
            // Runs on every path through this method.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.IsScaning = false;
                AnimationControl((bool)this.IsScaning, showPercentText: false, "");
            }), new object[] { });
        }

        /// <summary>
        /// Guards against starting a second install batch. It is set while a batch is being
        /// prepared and released when the batch is cancelled, handed to the install thread, or
        /// finished.
        /// </summary>
        private bool isBtnInstallClicked;

        public bool IsBtnInstallClicked
        {
            get => this.isBtnInstallClicked;
            set
            {
                this.isBtnInstallClicked = value;
                OnPropertyChanged("IsBtnInstallClicked");
            }
        }
        /// <summary>
        /// Shows the download overlay and resolves the temp folder. Then, unless an install is
        /// already being set up, it builds the batch from checked newer drivers plus checked
        /// recommendations. The batch is saved as JSON to the progress file, which
        /// StartInstallThread needs to exist, and the install starts at once or after the reboot
        /// warning.
        /// </summary>
        private void Btn_Install_Click(object sender, RoutedEventArgs e)
        {
            uc_download.Visibility = Visibility.Visible;
            ProgressPercentage = 0;

            // Only when the stored path file is missing or holds 10 characters or fewer is the
            // value read from the current user's Shell Folders registry key and saved to that
            // file. A missing key makes ToString throw, and the catch leaves the path empty.
            if (string.IsNullOrEmpty(sTempFolder))
            {
                try
                {
                    string folderPathFiles = Path.Combine(CS_CommonAPI.Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, CS_CommonAPI.Constants.__FN_DAT_TEMP_FOLDER_PATH__);

                    if (!File.Exists(folderPathFiles) || File.ReadAllText(folderPathFiles).Length <= 10)
                    {

                        sTempFolder = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", "{374DE290-123F-4565-9164-39C4925E467B}", string.Empty).ToString();
                        if (!string.IsNullOrEmpty(sTempFolder))
                        {
                            try
                            {
                                File.WriteAllText(folderPathFiles, sTempFolder);
                            }
                            catch (Exception ex)
                            {
                                Helpers.Log("Exception : " + ex.StackTrace + " ; " + ex.Message);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    sTempFolder = string.Empty;
                    Helpers.Log("Exception : " + ex.StackTrace + " ; " + ex.Message);
                }
            }
            // A second click while a batch is being prepared stops here.
            if (IsBtnInstallClicked)
            {
                return;
            }

            // The resource strings are reloaded for every batch, so the progress text follows the
            // current language.
            this.IsBtnInstallClicked = true;
            sInstalling = this.TryFindResource("Tab_LiveUpdate_Installing") as string;
            sDownloading = this.TryFindResource("Tab_LiveUpdate_Downloading") as string;
            sDownloading_1 = this.TryFindResource("Tab_LiveUpdate_Downloading_Segment_1") as string;
            if (sDownloading_1.Equals("."))
            {
                sDownloading_1 = "";
            }
            sDownloading_2 = this.TryFindResource("Tab_LiveUpdate_Downloading_Segment_2") as string;

            sInstalling_1 = this.TryFindResource("Tab_LiveUpdate_Installing_Segment_1") as string;
            if (sInstalling_1.Equals("."))
            {
                sInstalling_1 = "";
            }
            sInstalling_2 = this.TryFindResource("Tab_LiveUpdate_Installing_Segment_2") as string;

            sPleaseWait = "...";



            // Only rows marked InWaitingList by CheckBox_Checked are installed, and only
            // DrvLst_1st and DrvLst_Recommend are searched for them.
            List<Driver> selectedDrivers = this.DrvLst_1st.FindAll(item => item.InstallStatus == Driver.ProcessStatus.InWaitingList.ToString());
            List<Driver> selectedRecommend = this.DrvLst_Recommend.FindAll(item => item.InstallStatus == Driver.ProcessStatus.InWaitingList.ToString());


            if (selectedRecommend != null && selectedRecommend.Count > 0)
            {
                // Recommendations the user picked join the same batch.
                selectedDrivers.AddRange(selectedRecommend);
            }



            if (selectedDrivers.Count <= 0)
            {
                // Nothing checked: the guard is released, the overlay is hidden and no progress
                // file is written.
                this.IsBtnInstallClicked = false;
                this.uc_download.Visibility = Visibility.Collapsed;
                ProgressPercentage = -1;
                return;
            }
            // A single entry with reboot equal to true, ignoring case, is enough to require the
            // warning.
            needReboot = false;
            foreach (var driver in selectedDrivers)
            {
                if (driver.reboot.Equals("true", StringComparison.OrdinalIgnoreCase))
                {
                    needReboot = true;
                    break;
                }
            }

            try
            {
                this.InstallListInJson = CS_CommonAPI.EX_JSON.JSONSerializer<List<Driver>>(selectedDrivers);
            }
            catch (Exception ex)
            {

                this.InstallListInJson = "";
                Helpers.Log("Exception : " + ex.StackTrace + " ; " + ex.Message);
            }
            try
            {
                // The file is written even when serialising failed, in which case it holds an
                // empty string. StartInstallThread only checks that the file exists.
                File.WriteAllText(Path.Combine(CS_CommonAPI.Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, CS_CommonAPI.Constants.__FN_DAT_UPDATE_PROGRESS__), InstallListInJson);
            }
            catch (Exception ex)
            {

                Helpers.Log("Exception : " + ex.StackTrace + " ; " + ex.Message);
            }

            // The warning control reports the user's choice through AgreeToReboot. The handler is
            // attached for one visibility change and then detaches itself.
            if (needReboot)
            {
                uc_warningMessage.Visibility = Visibility.Visible;
                uc_warningMessage.IsVisibleChanged += Uc_warningMessage_IsVisibleChanged;
            }
            else
            {
                StartInstallThread();
            }
        }

        /// <summary>
        /// Runs on the next visibility change of the warning control and unsubscribes first, so it
        /// handles one change per click. Agreement is reset before starting, so the next warning
        /// starts unanswered. Declining releases the guard and hides the overlay, but the batch
        /// JSON stays in the progress file.
        /// </summary>
        private void Uc_warningMessage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.uc_warningMessage.IsVisibleChanged -= Uc_warningMessage_IsVisibleChanged;
            if (this.uc_warningMessage.AgreeToReboot)
            {
                this.uc_warningMessage.AgreeToReboot = false;
                StartInstallThread();
            }
            else
            {
                this.IsBtnInstallClicked = false;
                this.uc_download.Visibility = Visibility.Collapsed;
                ProgressPercentage = -1;
            }
        }
        /// <summary>
        /// Starts InstallUpdate on a new Thread_Install only when the progress file exists. It
        /// releases the click guard as soon as the thread object is made. Exceptions are logged.
        /// </summary>
        private void StartInstallThread()
        {
            try
            {
                if (File.Exists(Path.Combine(CS_CommonAPI.Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, CS_CommonAPI.Constants.__FN_DAT_UPDATE_PROGRESS__)))
                {
                    // Each install gets a fresh thread, and this reference replaces any earlier
                    // one.
                    Thread_Install = new Thread(new ThreadStart(InstallUpdate));
                    this.IsBtnInstallClicked = false;
                    if (Thread_Install != null && !Thread_Install.IsAlive && Thread_Install.ThreadState == System.Threading.ThreadState.Unstarted)

                    {
                        Thread_Install.Start();
                    }
                    else
                    {
                        Thread_Install.Interrupt();
                        Thread_Install.Start();
                    }
                }



            }
            catch (Exception ex)
            {
                Helpers.Log("Exception : " + ex.StackTrace + " ; " + ex.Message);
            }


        }
        private byte[] ByteBuffer_Install;

        /// <summary>
        /// Runs on Thread_Install and does nothing when DataCenter.Running is false.
        /// </summary>
        private void InstallUpdate()
        {
            if (DataCenter.Running)
            {
                // A reply of "Installing" runs the progress loop on this same thread. Any other
                // reply, an empty or missing one included, ends the install in the UI.
                this.ByteBuffer_Install = this.SendData("Install");

                // Replies are compared as whole strings, so only an exact Installing starts
                // progress polling.
                if (this.ByteBuffer_Install != null && this.ByteBuffer_Install.Length != 0)
                {
                    string sReceive = Encoding.UTF8.GetString(this.ByteBuffer_Install);
                    switch (sReceive)
                    {
                        case "Installing":
                            InstallingProgress();
                            break;
                        case "Failed":
                            UpdateUI_StopInstalling();
                            break;
                        default:

                            this.UpdateUI_StopInstalling();
                            break;
                    }

                }
                else
                {
                    this.UpdateUI_StopInstalling();
                }
            }
        }
        /// <summary>
        /// Polls the installer until IsInstalling goes false. It first queues IsInstalling,
        /// IsScaning and the disabled button on the UI thread. It then waits in 200 ms steps until
        /// the queued flag is visible, because the polling loop tests that same flag. Each round
        /// sends GetProgress, updates the percentage and text through the dispatcher, and pauses
        /// about 500 ms.
        /// </summary>
        private void InstallingProgress()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.IsInstalling = true;
                this.IsScaning = true;
                this.IsEnable_InstallButton = false;

            }), new object[] { });

            while (this.IsInstalling == false)
            {
                bool wait;//force thread wait for InstallFuntion start!
                // SpinUntil's condition is true only for an aborted thread, so in practice each
                // call waits out its 200 ms timeout.
                wait = SpinWait.SpinUntil(() =>
                {
                    return Thread.CurrentThread.ThreadState == System.Threading.ThreadState.Aborted;
                }, 200);
            }

            while (this.IsInstalling == true)
            {
                // The reply can be a bare number, a stage and value pair, a stage, value and name
                // triple separated by semicolons, or a status word.
                byte[] ByteBuffer_Progress = this.SendData("GetProgress");
                string ProcessResult;
                if (ByteBuffer_Progress != null && ByteBuffer_Progress.Length != 0)
                {
                    int progressValue;
                    ProcessResult = Encoding.UTF8.GetString(ByteBuffer_Progress); //"Installing" / "Failed"
                    // For a plain number, 0 to 99 updates the bar and anything else ends the
                    // install.
                    if (Int32.TryParse(ProcessResult, out progressValue))
                    {
                        if (progressValue >= 0 && progressValue < 100)
                        {
                            //show progress on UI
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                ProgressPercentage = progressValue;
                                Helpers.Log("Installation progress: " + progressValue + '%');
                            }), new object[] { });
                        }
                        else if (progressValue < 0 || progressValue >= 100)
                        {
                            Helpers.Log("Installation progress: " + progressValue + '%');
                            // UpdateUI_StopInstalling only queues the reset, so the loop may send
                            // one more GetProgress before IsInstalling reads false.
                            this.UpdateUI_StopInstalling();
                        }
                    }
                    else
                    {
                        // Example: "Downloading;42;name" gives the value 42 and a text built from
                        // the downloading segments around the third part. "Installing;42" has no
                        // third part, so only the percentage updates and the text is cleared. A
                        // second part that is not a number leaves this round without any change.
                        if (ProcessResult.Contains(";"))
                        {
                            string[] progressResultStringArray = ProcessResult.Split(';');

                            if (progressResultStringArray.Length > 1 && Int32.TryParse(progressResultStringArray[1], out progressValue))
                            {
                                if (progressValue >= 0 && progressValue < 100)
                                {
                                    //show progress on UI
                                    if (progressResultStringArray.Length > 2)
                                    {
                                        this.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            ProgressPercentage = progressValue;

                                            if (progressResultStringArray[0].Equals("Installing"))
                                            {
                                                // The dots cycle one, two, three, one. PadRight(3)
                                                // pads with spaces so the text keeps the same width;
                                                // one dot becomes a dot followed by two spaces.
                                                if (this.sPleaseWait.Length == 1)
                                                {
                                                    this.sPleaseWait = "..";
                                                }
                                                else if (this.sPleaseWait.Length == 2)
                                                {
                                                    this.sPleaseWait = "...";
                                                }
                                                else if (this.sPleaseWait.Length == 3)
                                                {
                                                    this.sPleaseWait = ".";
                                                }

                                                ProgressText = this.sInstalling_1 + progressResultStringArray[2] + this.sInstalling_2 + this.sPleaseWait.PadRight(3);
                                                Helpers.Log("Installation progress: " + progressValue + '%');

                                            }
                                            else if (progressResultStringArray[0].Equals("Downloading"))
                                            {
                                                if (this.sPleaseWait.Length == 1)
                                                {
                                                    this.sPleaseWait = "..";
                                                }
                                                else if (this.sPleaseWait.Length == 2)
                                                {
                                                    this.sPleaseWait = "...";
                                                }
                                                else if (this.sPleaseWait.Length == 3)
                                                {
                                                    this.sPleaseWait = ".";
                                                }

                                                ProgressText = this.sDownloading_1 + progressResultStringArray[2] + this.sDownloading_2 + this.sPleaseWait.PadRight(3);
                                                Helpers.Log("Download progress: " + progressValue + '%');
                                            }
                                        }), new object[] { });
                                    }
                                    else
                                    {
                                        this.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            ProgressPercentage = progressValue;
                                            ProgressText = "";
                                            Helpers.Log("Installation progress: " + progressValue + '%');
                                        }), new object[] { });

                                    }

                                }
                                else if (progressValue < 0 || progressValue >= 100)
                                {
                                    Helpers.Log("Installation progress: " + progressValue + '%');
                                    this.UpdateUI_StopInstalling();
                                }
                            }
                        }
                        else
                        {
                            // A reply with no number and no semicolon, such as Failed, ends the
                            // install.
                            Helpers.Log(("Installation finished: " + ProcessResult));

                            this.UpdateUI_StopInstalling();
                        }

                    }
                }
                else
                {
                    // An empty or missing reply also ends it.
                    this.UpdateUI_StopInstalling();
                }
                try
                {
                    bool wait;//force thread wait for semi-second!
                    // Half-second pause between polls. The catch blocks only write to the console,
                    // and the loop goes on to test IsInstalling.
                    wait = SpinWait.SpinUntil(() =>
                    {
                        return Thread.CurrentThread.ThreadState == System.Threading.ThreadState.Aborted;
                    }, 500);
                    Console.WriteLine("Thread '{0}' sleep for 500 ms.", Thread.CurrentThread.Name);
                }
                catch (ThreadInterruptedException)
                {
                    Console.WriteLine("Thread '{0}' awoken.", Thread.CurrentThread.Name);
                }
                catch (ThreadAbortException)
                {
                    Console.WriteLine("Thread '{0}' aborted.", Thread.CurrentThread.Name);
                }
                finally
                {
                    Console.WriteLine("Thread '{0}' executing finally block.", Thread.CurrentThread.Name);
                }
            }//while(this.IsInstalling == true)
        }
        /// <summary>
        /// Sends a UTF-8 encoded command to the installer component identified by
        /// DataCenter.ComponentID and returns the raw reply bytes. Every exchange with the
        /// installer in this class goes through here.
        /// </summary>
        private byte[] SendData(string command)
        {
            return CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes(command));
        }

        /// <summary>
        /// Queues the end-of-install work on the UI thread. It resets the progress file, clears
        /// selections, merges the update history into the scan list, re-splits the lists as
        /// UpdateList does, and resets every install flag and the overlay. The flag resets run even
        /// if the list work throws.
        /// </summary>
        private void UpdateUI_StopInstalling()
        {
            Helpers.Log("UpdateUI_StopInstalling");

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    try
                    {
                        // The empty array marks that no install is pending, and
                        // UserControl_Loaded's length test treats it as idle.
                        File.WriteAllText(Path.Combine(CS_CommonAPI.Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, CS_CommonAPI.Constants.__FN_DAT_UPDATE_PROGRESS__), "[]");
                    }
                    catch (Exception ex)
                    {
                        Helpers.Log("Exception : " + ex.StackTrace + " ; " + ex.Message);
                    }

                    this.lv_DrvLst_2.UnselectAll();
                    this.lv_DrvLst_1.UnselectAll();
                    this.lv_DrvLst_0.UnselectAll();

                    // For each scanned entry, a history entry with the same Guid and Name (exact,
                    // case-sensitive) replaces it only when its installed version equals its
                    // offered version. Example: a history entry with installed 2.1 and offered 2.1
                    // swaps in, while installed 2.0 with offered 2.1 keeps the scanned row. Order
                    // is preserved.
                    List<Driver> newDrvLst_2ndWillBind = LoadDrvLstFromFile(CS_CommonAPI.Constants.__FN_DAT_UPDATE_HISTORY_LIST__);
                    List<Driver> newDrvLstWillBind = new List<Driver>();

                    for (int i = 0; i < DrvLst_NeedToBeUpdated.Count; i++)
                    {
                        var item = newDrvLst_2ndWillBind.FirstOrDefault(x => x.Guid.Equals(DrvLst_NeedToBeUpdated[i].Guid) && x.Name.Equals(DrvLst_NeedToBeUpdated[i].Name));
                        if (item != null)
                        {
                            Helpers.Log("Installation finished: " + item.Name + " ; Installed Version= " + item.InstalledVersion + " ; Online Version: " + item.DisplayVersion);
                            if (item.InstalledVersion.Equals(item.DisplayVersion))
                            {
                                DrvLst_NeedToBeUpdated[i] = item;
                            }
                        }
                        newDrvLstWillBind.Add(DrvLst_NeedToBeUpdated[i]);
                    }
                    // The list is replaced as a whole, so bindings see a single change.
                    DrvLst_NeedToBeUpdated = newDrvLstWillBind;

                    // Same split as in UpdateList, but without changing the page state.
                    DrvLst_Recommend = DrvLst_NeedToBeUpdated.FindAll(item => item.Other.IgnoreCaseContains("PELRAVEL Recommend".Split(' ')) && !item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                    if (IsUpgradedWin11 == true)
                    {
                        if (DrvLst_NeedToBeUpdated.All(item => !string.IsNullOrEmpty(item.OS)))
                        {
                            IsSelected_LiveUpdate_Win11_Button = true;
                            DrvLst_1st = DrvLst_NeedToBeUpdated.FindAll(item => item.ServerHasNewerVersion && !item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase) && item.OS.IgnoreCaseEquals("win11"));
                            DrvLst_2nd = DrvLst_NeedToBeUpdated.FindAll(item => !item.ServerHasNewerVersion && !item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase) && item.OS.IgnoreCaseEquals("win11"));
                            DrvLst_UWP = DrvLst_NeedToBeUpdated.FindAll(item => item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase) && item.OS.IgnoreCaseEquals("win11"));
                        }
                        else
                        {

                            DrvLst_1st = DrvLst_NeedToBeUpdated.FindAll(item => item.ServerHasNewerVersion && !item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                            DrvLst_2nd = DrvLst_NeedToBeUpdated.FindAll(item => !item.ServerHasNewerVersion && !item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                            DrvLst_UWP = DrvLst_NeedToBeUpdated.FindAll(item => item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                        }
                    }
                    else
                    {
                        DrvLst_1st = DrvLst_NeedToBeUpdated.FindAll(item => item.ServerHasNewerVersion && !item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                        DrvLst_2nd = DrvLst_NeedToBeUpdated.FindAll(item => !item.ServerHasNewerVersion && !item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                        DrvLst_UWP = DrvLst_NeedToBeUpdated.FindAll(item => item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));

                    }



                    DrvLst_1st = RemoveDuplicates(DrvLst_1st);
                    DrvLst_2nd = RemoveDuplicates(DrvLst_2nd);

                    DrvLst_UWP = RemoveDuplicates(DrvLst_UWP);

                    lv_DrvLst_0.UpdateLayout();
                    lv_DrvLst_1.UpdateLayout();
                    lv_DrvLst_2.UpdateLayout();
                    lv_uwp.UpdateLayout();

                    ListViewHeler.SetListViewItemAutomationProperties(this.lv_DrvLst_1, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.Onscreen);
                    ListViewHeler.SetListViewItemAutomationProperties(this.lv_DrvLst_2, AutomationProperties.IsOffscreenBehaviorProperty, IsOffscreenBehavior.Onscreen);

                }
                catch (Exception ex)
                {

                    Helpers.Log("Exception : " + ex.Message);
                }

                this.IsBtnInstallClicked = false;
                this.IsInstalling = false;
                this.uc_download.Visibility = Visibility.Collapsed;
                this.IsScaning = false;
                this.IsEnable_InstallButton = false;
                this.ProgressText = "";
                ProgressPercentage = -1;
            }));
        }

        // Handles the PreviewMouseWheel event of the listviewScrollViewer control.
        private void ListViewScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Scrolls the outer viewer by the wheel delta and marks the event handled so the inner
            // list does not scroll as well. Example: an offset of 300 and a wheel-up delta of 120
            // give 180.
            this.scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }
        // Handles the PreviewMouseWheel event of the listviewScrollViewer control.
        private void ListViewScrollViewer_PreviewMouseWheel_win10(object sender, MouseWheelEventArgs e)
        {
            // Same as the handler above, for the second tab's scroll viewer.
            this.scrollViewer_win10.ScrollToVerticalOffset(scrollViewer_win10.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        // Handles the PreviewMouseWheel event of the listviewScrollViewer control.
        private void ListViewScrollViewer_PreviewMouseWheel_UWP(object sender, MouseWheelEventArgs e)
        {
            // Same wheel handling, for the UWP list's scroll viewer.
            this.scrollViewer1.ScrollToVerticalOffset(scrollViewer1.VerticalOffset - e.Delta);
            e.Handled = true;
        }
        // Handles the PreviewMouseWheel event of the listviewScrollViewer control.
        private void ListViewScrollViewer_PreviewMouseWheel_recommand(object sender, MouseWheelEventArgs e)
        {
            // Same wheel handling, for the recommendations scroll viewer.
            this.scrollViewer2.ScrollToVerticalOffset(scrollViewer2.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Only rows with a newer server version count: they are marked InWaitingList, added to the
        /// counter, and enable Install. Checking any other row changes nothing.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            Driver CurrentDriver = (Driver)((CheckBox)sender).DataContext;
            if (CurrentDriver.ServerHasNewerVersion)
            {
                CurrentDriver.InstallStatus = Driver.ProcessStatus.InWaitingList.ToString();
                this.InstallListCounter++;
                this.IsEnable_InstallButton = true;
            }
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Reverses CheckBox_Checked for newer rows. The button turns off once the counter
            // reaches zero or below.
            Driver CurrentDriver = (Driver)((CheckBox)sender).DataContext;
            if (CurrentDriver.ServerHasNewerVersion)
            {
                CurrentDriver.InstallStatus = null;
                if (--InstallListCounter <= 0)
                {
                    this.IsEnable_InstallButton = false;
                }
            }
        }

        private void Grid_Main_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        private void UC_NB_Update1_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }
        /// <summary>
        /// Keeps tooltips at the page's scale each time their size changes.
        /// </summary>
        private void ToolTip_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            (sender as ToolTip).LayoutTransform = this.ScaleTransform;
        }
        /// <summary>
        /// Shows the driver's description in the shared popup. An open popup is closed first, which
        /// also detaches the previous rich text box, and the driver's own Description_RichTextBox
        /// is wrapped in a themed Border. A description containing http uses Relative placement, so
        /// the pointer can move onto the popup to reach a link; other descriptions follow the
        /// mouse. An empty description closes any open popup.
        /// </summary>
        private void ToolTip_Sensor_MouseEnter(object sender, MouseEventArgs e)
        {
            Driver d = (Driver)((FrameworkElement)sender).DataContext;
            if (!string.IsNullOrEmpty(d.Description))
            {
                CreateCustomToolTipInstance();

                if (m_customToolTip.IsOpen)
                {
                    CloseCustomTooTip();
                }

                m_customToolTip.PlacementTarget = (FrameworkElement)sender;

                d.Description_RichTextBox.Foreground = (SolidColorBrush)this.TryFindResource("ToolTip_FontColor");
                var customContent = new Border
                {
                    Width = this.ToolTip_Width,
                    Background = (SolidColorBrush)this.TryFindResource("ToolTip_Background"),
                    BorderThickness = (Thickness)this.TryFindResource("ToolTip_BorderThickness"),
                    BorderBrush = (SolidColorBrush)this.TryFindResource("ToolTip_BorderColor"),
                    CornerRadius = new CornerRadius(16),
                    Child = d.Description_RichTextBox
                };
                if (d.Description.Contains("http"))
                {
                    m_customToolTip.Placement = System.Windows.Controls.Primitives.PlacementMode.Relative;
                }
                else
                {
                    m_customToolTip.Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse;
                }

                m_customToolTip.Child = customContent;

                m_customToolTip.IsOpen = true;



            }
            else
            {
                if (m_customToolTip != null && m_customToolTip.IsOpen)
                {
                    CloseCustomTooTip();
                }
            }

        }//private void ToolTipSensor_MouseEnter(object sender, MouseEventArgs e)
        /// <summary>
        /// Closes the popup on leave, except when the description has a link and the pointer is
        /// already over the popup. In that case the popup's own MouseLeave closes it later.
        /// </summary>
        private void ToolTip_Sensor_MouseLeave(object sender, MouseEventArgs e)
        {

            Driver d = (Driver)((FrameworkElement)sender).DataContext;
            if (string.IsNullOrEmpty(d.Description))
            {
                return;
            }
            if (m_customToolTip != null && m_customToolTip.IsOpen)
            {
                if (!d.Description.IgnoreCaseContains("http") || !m_customToolTip.IsMouseOver)
                {
                    CloseCustomTooTip();
                }
            }
        }//private void ToolTipSensor_MouseLeave(object sender, MouseEventArgs e)

        /// <summary>
        /// Suppresses the built-in tooltip for rows that have no description.
        /// </summary>
        private void Tblk_name_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            Driver d = (Driver)((TextBlock)sender).DataContext;
            if (string.IsNullOrEmpty(d.Description))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Shared popup for description tooltips, created lazily by CreateCustomToolTipInstance and
        /// reused for every row.
        /// </summary>
        private System.Windows.Controls.Primitives.Popup m_customToolTip;
        private bool m_cursorIsInToolTip;
        /// <summary>
        /// Popup and border width before ScaleTransform is applied.
        /// </summary>
        private double ToolTip_Width = 1390d;
        public SolidColorBrush ToolTip_UpgradedWin11_HyperLinkFontColor = new SolidColorBrush(Color.FromRgb(255, 0, 0));
        private double ToolTip_Width_UpgradedWin11 = 1390d;
        private System.Windows.Controls.Primitives.Popup m_customToolTip_UpgradedWin11;
        /// <summary>
        /// Creates the popup once, hooks its mouse and size events, and applies the current scale
        /// immediately, since SizeChanged only covers later size changes.
        /// </summary>
        private void CreateCustomToolTipInstance()
        {
            if (this.m_customToolTip == null)
            {
                this.m_customToolTip = new System.Windows.Controls.Primitives.Popup()
                {
                    Width = this.ToolTip_Width,
                    Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse,
                    AllowsTransparency = true
                };
                this.m_customToolTip.MouseEnter += CustomTooltip_MouseEnter;
                this.m_customToolTip.MouseLeave += CustomTooltip_MouseLeave;
                CustomTooltip_SizeChanged(this.m_customToolTip, null);
                this.m_customToolTip.SizeChanged += new SizeChangedEventHandler(CustomTooltip_SizeChanged);

            }
        }
        /// <summary>
        /// Hides and empties the popup. The rich text box is detached from the Border first because
        /// a WPF element can have only one logical parent. The same Description_RichTextBox goes
        /// into a new Border on the next hover, and that would fail while the old Border still held
        /// it. The flag reset is queued, not immediate.
        /// </summary>
        private void CloseCustomTooTip()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                m_cursorIsInToolTip = false;
            }), new object[] { });

            this.m_customToolTip.IsOpen = false;
            if (this.m_customToolTip.Child != null)
            {
                if (((Border)this.m_customToolTip.Child).Child != null)
                {
                    ((Border)this.m_customToolTip.Child).Child = null;
                }
                this.m_customToolTip.Child = null;
            }
        }
        private void CustomTooltip_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.Popup).LayoutTransform = this.ScaleTransform;
        }
        /// <summary>
        /// Records through the dispatcher that the pointer entered the popup.
        /// </summary>
        private void CustomTooltip_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    m_cursorIsInToolTip = true;
                }), new object[] { });
            }
            catch (Exception)
            {


            }



        }
        /// <summary>
        /// Leaving the popup closes it.
        /// </summary>
        private void CustomTooltip_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                this.CloseCustomTooTip();
            }
            catch (Exception)
            {


            }


        }

        /// <summary>
        /// Content for the upgrade notice popup. It stays null until
        /// Create_ToolTip_UpgradedWin11_Content runs, and ToolTip_UpgradedWin11_Sensor_MouseEnter
        /// depends on it being built.
        /// </summary>
        public RichTextBox ToolTip_UpgradedWin11_RichTextBox { get; set; }

        /// <summary>
        /// Builds the read-only rich text for the upgrade notice: two resource lines separated by
        /// blank lines, then a hyperlink whose target comes from a resource. new Uri throws when
        /// that resource is missing or is not a valid URI string. Clicking the link starts the URI
        /// through the shell. Existing blocks are cleared, so repeated calls leave a single
        /// paragraph.
        /// </summary>
        public void Create_ToolTip_UpgradedWin11_Content()
        {
            this.ToolTip_UpgradedWin11_RichTextBox = new RichTextBox();
            this.ToolTip_UpgradedWin11_RichTextBox.Foreground = (SolidColorBrush)this.TryFindResource("ToolTip_FontColor");
            this.ToolTip_UpgradedWin11_RichTextBox.Background = new SolidColorBrush(Colors.Transparent);
            this.ToolTip_UpgradedWin11_RichTextBox.BorderThickness = new Thickness(0);
            this.ToolTip_UpgradedWin11_RichTextBox.Margin = new Thickness(30);
            this.ToolTip_UpgradedWin11_RichTextBox.FontFamily = new System.Windows.Media.FontFamily("Segoe UI");
            this.ToolTip_UpgradedWin11_RichTextBox.FontSize = 32;
            this.ToolTip_UpgradedWin11_RichTextBox.IsDocumentEnabled = true;
            this.ToolTip_UpgradedWin11_RichTextBox.IsReadOnly = true;
            var tip_RichTextBox_Paragraph = new Paragraph();
            tip_RichTextBox_Paragraph.Margin = new Thickness(0);

            var plainText = (string)this.TryFindResource("Tab_LiveUpdate_UpgradeWin11_Message_Line1")
                + "\r\n\r\n"
                + (string)this.TryFindResource("Tab_LiveUpdate_UpgradeWin11_Message_Line2")
                + "\r\n\r\n" + "\r\n";

            tip_RichTextBox_Paragraph.Inlines.Add(plainText);

            string linkText_1 = (string)this.TryFindResource("Tab_LiveUpdate_UpgradeWin11_HyperLinkText_Line1");
            string navigateUri_1 = (string)this.TryFindResource("Tab_LiveUpdate_UpgradeWin11_HyperLink_URL");

            var hyperlink_Line_1 = new Hyperlink();
            hyperlink_Line_1.Foreground = (SolidColorBrush)this.TryFindResource("ToolTip_HyperLinkFontColor");
            hyperlink_Line_1.IsEnabled = true;
            hyperlink_Line_1.Inlines.Add(linkText_1);
            hyperlink_Line_1.NavigateUri = new Uri(navigateUri_1);
            hyperlink_Line_1.RequestNavigate += (sender, args) =>
            {
                Process.Start(args.Uri.ToString());
            };


            tip_RichTextBox_Paragraph.Inlines.Add(hyperlink_Line_1);
            if (this.ToolTip_UpgradedWin11_RichTextBox.Document.Blocks.Count > 0)
            {
                this.ToolTip_UpgradedWin11_RichTextBox.Document.Blocks.Clear();
            }
            this.ToolTip_UpgradedWin11_RichTextBox.Document.Blocks.Add(tip_RichTextBox_Paragraph);
        }

        /// <summary>
        /// Same lazy setup as CreateCustomToolTipInstance, for the upgrade notice popup.
        /// </summary>
        private void CreateCustomToolTipInstance_UpgradedWin11()
        {
            if (this.m_customToolTip_UpgradedWin11 == null)
            {
                this.m_customToolTip_UpgradedWin11 = new System.Windows.Controls.Primitives.Popup()
                {
                    Width = this.ToolTip_Width_UpgradedWin11,
                    Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse,
                    AllowsTransparency = true
                };
                this.m_customToolTip_UpgradedWin11.MouseEnter += CustomTooltip_UpgradedWin11_MouseEnter;
                this.m_customToolTip_UpgradedWin11.MouseLeave += CustomTooltip_UpgradedWin11_MouseLeave;
                CustomTooltip_UpgradedWin11_SizeChanged(this.m_customToolTip_UpgradedWin11, null);
                this.m_customToolTip_UpgradedWin11.SizeChanged += new SizeChangedEventHandler(CustomTooltip_UpgradedWin11_SizeChanged);

            }
        }
        /// <summary>
        /// Same as CloseCustomTooTip, for the upgrade popup. Detaching lets the shared rich text
        /// box go into a new Border next time.
        /// </summary>
        private void CloseCustomTooTip_UpgradedWin11()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
            }), new object[] { });

            this.m_customToolTip_UpgradedWin11.IsOpen = false;
            if (this.m_customToolTip_UpgradedWin11.Child != null)
            {
                if (((Border)this.m_customToolTip_UpgradedWin11.Child).Child != null)
                {
                    ((Border)this.m_customToolTip_UpgradedWin11.Child).Child = null;
                }
                this.m_customToolTip_UpgradedWin11.Child = null;
            }
        }
        private void CustomTooltip_UpgradedWin11_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            (sender as System.Windows.Controls.Primitives.Popup).LayoutTransform = this.ScaleTransform;
        }
        private void CustomTooltip_UpgradedWin11_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                }), new object[] { });
            }
            catch (Exception)
            {


            }



        }
        private void CustomTooltip_UpgradedWin11_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                this.CloseCustomTooTip_UpgradedWin11();
            }
            catch (Exception)
            {


            }


        }
        /// <summary>
        /// Opens the upgrade notice beside the sensor with Relative placement, so the pointer can
        /// reach the link. Any open instance is closed first to free the rich text box.
        /// </summary>
        private void ToolTip_UpgradedWin11_Sensor_MouseEnter(object sender, MouseEventArgs e)
        {
            this.CreateCustomToolTipInstance_UpgradedWin11();

            if (this.m_customToolTip_UpgradedWin11.IsOpen)
            {
                this.CloseCustomTooTip_UpgradedWin11();
            }

            this.m_customToolTip_UpgradedWin11.PlacementTarget = (FrameworkElement)sender;

            this.ToolTip_UpgradedWin11_RichTextBox.Foreground = (SolidColorBrush)this.TryFindResource("ToolTip_FontColor");
            var customContent = new Border
            {
                Width = this.ToolTip_Width_UpgradedWin11,
                Background = (SolidColorBrush)this.TryFindResource("ToolTip_Background"),
                BorderThickness = (Thickness)this.TryFindResource("ToolTip_BorderThickness"),
                BorderBrush = (SolidColorBrush)this.TryFindResource("ToolTip_BorderColor"),
                CornerRadius = new CornerRadius(16),
                Child = this.ToolTip_UpgradedWin11_RichTextBox
            };

            this.m_customToolTip_UpgradedWin11.Placement = System.Windows.Controls.Primitives.PlacementMode.Relative;



            this.m_customToolTip_UpgradedWin11.Child = customContent;

            this.m_customToolTip_UpgradedWin11.IsOpen = true;





        }//private void ToolTipSensor_MouseEnter(object sender, MouseEventArgs e)
        /// <summary>
        /// Closes the popup only when the pointer has not moved onto it.
        /// </summary>
        private void ToolTip_UpgradedWin11_Sensor_MouseLeave(object sender, MouseEventArgs e)
        {

            if (this.m_customToolTip_UpgradedWin11 != null && this.m_customToolTip_UpgradedWin11.IsOpen && !this.m_customToolTip_UpgradedWin11.IsMouseOver)
            {
                this.CloseCustomTooTip_UpgradedWin11();
            }
        }//private void ToolTipSensor_MouseLeave(object sender, MouseEventArgs e)

        /// <summary>
        /// Clicking a name cell opens the entry's store or web page. Errors such as a DataContext
        /// that is not a Driver are logged.
        /// </summary>
        private void NameCellGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Driver SelectedItem = (Driver)((Grid)sender).DataContext;

                OpenToMicrosoftStore(SelectedItem);
            }
            catch (Exception ex)
            {
                Helpers.Log("Exception : " + ex.Message);
            }
        }
        /// <summary>
        /// Refreshes the cell's layout whenever its size changes.
        /// </summary>
        private void NameCellGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            (sender as Grid).UpdateLayout();
        }
        /// <summary>
        /// Rewrites a store address so that its first path segment is store. The query is cut at
        /// the first question mark, the part after the site prefix is split on slashes, and a first
        /// segment other than store, such as a culture name, is replaced. Example: the path
        /// en-us/p/app becomes store/p/app under the same prefix. The culture check only logs its
        /// exception, and the segment is replaced either way.
        /// </summary>
        private string ProcessAddress(string address)
        {
            string source = "https://www.microsoft.com/";

            if (address.Contains('?'))
            {
                address = address.Remove(address.IndexOf('?'));
            }
            string[] array = address.Remove(0, address.IndexOf(source) + source.Length).Split(new char[]
            {
                '/'
            });
            if (!array[0].Equals("store"))
            {
                try
                {
                    CultureInfo.GetCultureInfo(array[0]);
                }
                catch (Exception ex)
                {

                    Helpers.Log("Exception : " + ex.Message);
                }
                array[0] = "store";
            }
            return source + string.Join("/", array);
        }
        /// <summary>
        /// Store addresses found in File are rewritten by ProcessAddress and opened. Otherwise Link
        /// is opened if it is an absolute http or https address, and anything else is only logged.
        /// A null item does nothing.
        /// </summary>
        private void OpenToMicrosoftStore(Driver SelectedItem)
        {
            if (SelectedItem != null)
            {
                if (SelectedItem.File.Contains("www.microsoft.com"))
                {
                    Process.Start(ProcessAddress(SelectedItem.File));
                }
                else if (IsWebAddress(SelectedItem.Link))
                {
                    Process.Start(SelectedItem.Link);
                }
                else
                {
                    Helpers.Log("Unsupported link : " + SelectedItem.Link);
                }
            }
        }

        /// <summary>
        /// True only for non-empty absolute URIs with an http or https scheme. A relative path or a
        /// file or ftp address gives false.
        /// </summary>
        private static bool IsWebAddress(string address)
        {
            Uri uri;
            return !string.IsNullOrEmpty(address)
                && Uri.TryCreate(address, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp);
        }

        /// <summary>
        /// Enter, Return or Space on the UWP list opens the selected entry. With no selection, the
        /// null item does nothing.
        /// </summary>
        private void Lv_uwp_KeyDown(object sender, KeyEventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            if (e.Key == System.Windows.Input.Key.Enter || e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Space)
            {

                try
                {
                    Driver SelectedItem = (Driver)((ListView)sender).SelectedItem;
                    OpenToMicrosoftStore(SelectedItem);
                }
                catch (Exception ex)
                {
                    Helpers.Log("Exception : " + ex.Message);

                }
            }

        }

        /// <summary>
        /// Store buttons carry their Driver as DataContext.
        /// </summary>
        private void Btn_openMicrosoftStore_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Driver SelectedItem = (Driver)((Button)sender).DataContext;
                OpenToMicrosoftStore(SelectedItem);
            }
            catch (Exception ex)
            {

                Helpers.Log("Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Index of the last handled tab, so reselecting the same tab is ignored.
        /// </summary>
        private int CurrentSelectdTabIndex = 0;
        /// <summary>
        /// Rebuilds the list for the newly selected tab, but only when the machine is marked as
        /// upgraded. Tab 0 applies the win11 filter when every entry has an OS value, tab 1 shows
        /// all non-UWP entries, tab 2 shows the UWP entries, and tab 3 only checks the
        /// recommendations. An empty list shows the no-update state, and a list that is empty when
        /// its tab opens is not rebuilt. Exceptions are swallowed.
        /// </summary>
        private void TabCtrl_Main_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.TabCtrl_Main != null && this.TabCtrl_Main.IsInitialized && this.TabCtrl_Main.SelectedIndex >= 0)
                {
                    // The index is stored before the upgraded check, so tab changes are remembered
                    // even when not upgraded.
                    if (this.TabCtrl_Main.SelectedIndex == CurrentSelectdTabIndex)
                    {
                        return;
                    }
                    else
                    {
                        CurrentSelectdTabIndex = this.TabCtrl_Main.SelectedIndex;
                    }

                    if (!this.IsUpgradedWin11)
                    {
                        return;
                    }

                    switch (this.TabCtrl_Main.SelectedIndex)
                    {
                        case 0:
                            {
                                Console.WriteLine("Live Update win11");
                                if (this.DrvLst_1st.Count > 0 || this.DrvLst_2nd.Count > 0)
                                {
                                    this.lv_DrvLst_1.UnselectAll();
                                    // Matches UpdateList: the OS filter applies only when every
                                    // entry has an OS value.
                                    bool filterOs = this.DrvLst_NeedToBeUpdated.All(item => !string.IsNullOrEmpty(item.OS));

                                    if (this.DrvLst_1st.Count > 0)
                                    {
                                        // These rebuild from the full list with the same OS filter
                                        // used in UpdateList.
                                        this.DrvLst_1st = this.DrvLst_NeedToBeUpdated.FindAll(item => item.ServerHasNewerVersion && !item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase) && (!filterOs || item.OS.IgnoreCaseEquals("win11")));
                                    }
                                    if (this.DrvLst_2nd.Count > 0)
                                    {
                                        this.DrvLst_2nd = this.DrvLst_NeedToBeUpdated.FindAll(item => !item.ServerHasNewerVersion && !item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase) && (!filterOs || item.OS.IgnoreCaseEquals("win11")));
                                    }
                                    this.DrvLst_1st = RemoveDuplicates(this.DrvLst_1st);
                                    this.DrvLst_2nd = RemoveDuplicates(this.DrvLst_2nd);
                                    this.lv_DrvLst_2.UpdateLayout();
                                    this.lv_DrvLst_1.UpdateLayout();
                                }
                                else
                                {
                                    this.UpdateUiBy(UiStatus.NoUpdate);
                                }

                                break;
                            }
                        case 1://win10 live update list
                            {
                                Console.WriteLine("Live Update win10");
                                if (this.DrvLst_1st.Count > 0 || this.DrvLst_2nd.Count > 0)
                                {
                                    this.lv_DrvLst_1.UnselectAll();

                                    if (this.DrvLst_1st.Count > 0)
                                    {
                                        this.DrvLst_1st = this.DrvLst_NeedToBeUpdated.FindAll(item => item.ServerHasNewerVersion && !item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                                    }
                                    if (this.DrvLst_2nd.Count > 0)
                                    {
                                        this.DrvLst_2nd = this.DrvLst_NeedToBeUpdated.FindAll(item => !item.ServerHasNewerVersion && !item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                                    }
                                    this.DrvLst_1st = RemoveDuplicates(this.DrvLst_1st);
                                    this.DrvLst_2nd = RemoveDuplicates(this.DrvLst_2nd);
                                    this.lv_DrvLst_2.UpdateLayout();
                                    this.lv_DrvLst_1.UpdateLayout();
                                }
                                else
                                {
                                    this.UpdateUiBy(UiStatus.NoUpdate);
                                }

                                break;
                            }
                        case 2://win10 uwp apps list
                            {
                                if (this.DrvLst_UWP.Count > 0)
                                {
                                    if (this.IsUpgradedWin11)
                                    {
                                        this.DrvLst_UWP = DrvLst_NeedToBeUpdated.FindAll(item => item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                                    }
                                    else
                                    {
                                        this.DrvLst_UWP = DrvLst_NeedToBeUpdated.FindAll(item => item.Guid.Equals("UWP", StringComparison.InvariantCultureIgnoreCase));
                                    }

                                    this.DrvLst_UWP = RemoveDuplicates(this.DrvLst_UWP);


                                    this.lv_uwp.UpdateLayout();
                                }
                                else
                                {
                                    this.UpdateUiBy(UiStatus.NoUpdate);
                                }

                                break;
                            }
                        case 3:

                            {//App recommendation
                                if (this.DrvLst_Recommend.Count <= 0)
                                {
                                    this.UpdateUiBy(UiStatus.NoUpdate);
                                }

                                break;
                            }



                    }
                }
            }
            catch (Exception)
            {


            }
        }

        /// <summary>
        /// Opens a landing page: the given link when it starts with https, otherwise a built-in
        /// default. For links that match the keyword checked below, a marker in an OEM log file or
        /// a zh-CN UI language switches to the alternate regional page. Failures, including a
        /// failed Process.Start, are logged.
        /// </summary>
        private void OpenLandingPage(string link)
        {
            try
            {
                var inputLink = "";
                if (!string.IsNullOrEmpty(link) && link.StartsWith("https://"))
                {
                    inputLink = link;
                }
                else
                {
                    inputLink = "https://www.vendor.example/Landing/Animaze?utm_source=Center&utm_medium=Live+update&utm_campaign=Animaze";
                }


                if (inputLink.IgnoreCaseContains("Animaze"))
                {
                    var HddImageSN = "";
                    try
                    {
                        // A missing or unreadable file leaves the serial empty, so only the
                        // language test decides.
                        if (File.Exists(@"C:\Windows\System32\oobe\OEM\Log\HddImageSN.txt"))
                        {
                            HddImageSN = File.ReadAllText(@"C:\Windows\System32\oobe\OEM\Log\HddImageSN.txt");
                        }
                    }
                    catch (Exception ex)
                    {
                        Helpers.Log("Exception : " + ex.Message);
                    }

                    // Either condition is enough: the marker in the file, or a UI language
                    // resource name containing zh-CN.
                    if ((!string.IsNullOrEmpty(HddImageSN) && HddImageSN.IgnoreCaseContains("M5-Z")) || Localization.GetCurrentUILanguageResourceName().IgnoreCaseContains("zh-CN"))
                    {
                        inputLink = @"https://cn.vendor.example/Landing/animaze/nb";
                    }
                }
                Process.Start(inputLink);
            }
            catch (Exception ex)
            {

                Helpers.Log("Exception : " + ex.Message);
            }
        }

        private void RecommendAppCell_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Recommendation cells carry their Driver as DataContext, and its Link is passed
                // to OpenLandingPage.
                String Link = ((Driver)((Grid)sender).DataContext).Link;
                OpenLandingPage(Link);
            }
            catch (Exception ex)
            {

                Helpers.Log("Exception : " + ex.Message);
            }
        }

        private void Btn_openLandingPage_1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var Link = ((System.Windows.Controls.Button)sender).Content.ToString();//the button content is the link to open
                OpenLandingPage(Link);
            }
            catch (Exception ex)
            {

                Helpers.Log("Exception : " + ex.Message);
            }
        }
    }
}
