/*
 * Shows and changes display-care settings for a laptop panel and for attached monitors in a WPF
 * user control. It talks to a separate component through C_Client.SendData, using
 * semicolon-delimited text commands and byte commands. On load it starts a background loop that
 * sends Get_All about once a second and pushes the parsed state into bindable properties and
 * checkboxes on the dispatcher. User edits go the other way as Set_ commands: some are sent on the
 * UI thread and some on short-lived worker threads. Shared flags keep the two directions apart:
 * the poll pauses while a setting is edited or applied, and the laptop feature handlers ignore
 * events raised during the first load or an apply. A JSON support list loaded from a data file
 * decides monitor support and drives the device selector and the monitor-specific controls.
 */
extern alias UC_NB_OLED_Care;
using CS_CommonAPI;
using Microsoft.Win32;
using NB_Support;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using Image = System.Windows.Controls.Image;
using Localization = NB_Support.Localization;
using AnimationControlClass = UC_NB_OLED_Care::UC_Dynamic.AnimationControlClass;

namespace UC_OLED_Care
{
    /// <summary>
    /// UC_NB_OledGuard.xaml 的互動邏輯
    /// </summary>
    public partial class UC_NB_OledGuard : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Invokes PropertyChanged without a null check; that works because the event field is
        /// initialised with an empty delegate, so an invocation list exists even before any binding
        /// subscribes.
        /// </summary>
        protected virtual void OnPropertyChanged(string prop)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// 外部帶入之瞬態偵測鎖定物件，以確保「瞬態偵測」與「顯示器健康保護」功能互斥
        /// </summary>
        public static object SyncObject { get; set; } = new object();

        #region Animation
        private bool _isAnimationVisible;
        public bool IsAnimationVisible
        {
            get => _isAnimationVisible;
            set
            {
                _isAnimationVisible = value;
                OnPropertyChanged("IsAnimationVisible");
            }
        }
        /// <summary>
        /// Holds the loading animation's state. AnimationControl creates it on first use, and
        /// UserControl_Loaded replaces it with a fresh instance, so values pushed into an earlier
        /// instance are not carried over.
        /// </summary>
        AnimationControlClass animationControlClass;
        private double _scale_X = 0.5; //使用Application.Current.MainWindow.ActualWidth / 3264  拿到2倍
        public double Scale_X
        {
            get { return _scale_X; }
            set { _scale_X = value; OnPropertyChanged("Scale_X"); }
        }
        private double _scale_y = 0.5;
        /// <summary>
        /// UserControl_Loaded sets this to the main window's actual height divided by 1836, so a
        /// height of 918 gives 0.5; it has its own divisor, so the two axes can end up with
        /// different scales.
        /// </summary>
        public double Scale_Y
        {
            get { return _scale_y; }
            set { _scale_y = value; OnPropertyChanged("Scale_Y"); }
        }
        private ScaleTransform _scaleTransform;
        /// <summary>
        /// Built in UserControl_Loaded after Scale_X and Scale_Y are computed; ToolTip_SizeChanged
        /// hands this one instance to every tooltip as its LayoutTransform.
        /// </summary>
        public ScaleTransform ScaleTransform
        {
            get { return _scaleTransform; }
            set { _scaleTransform = value; OnPropertyChanged("ScaleTransform"); }
        }
        /// <summary>
        /// Pushes the show flag, the percent-text flag, the status text and an optional progress
        /// value into the shared animation object, then starts or stops it. Callers pass a flag
        /// such as Flag_ApplyingSetting or Flag_InitLoading as showAnimation, so the animation
        /// follows that flag's value at the moment of the call.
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
            // Null keeps whatever progress the object already had, so callers that only toggle the
            // animation don't reset it.
            if (progressValue != null)
            {
                animationControlClass.ProgressValue = progressValue.Value;
            }
            if (showAnimation) { animationControlClass.StartAnimation(); }
            else { animationControlClass.StopAnimation(); }
        }
        #endregion

        private byte[] ShowOuterLineFlash = new byte[8] { 9, 9, 9, 9, 255, 255, 255, 1 };
        private byte[] CloseOuterLineFlash = new byte[8] { 9, 9, 9, 9, 255, 255, 255, 2 };
        private byte[] CMD_UPDATE_UI_SHOW = new byte[8] { 5, 3, 1, 8, 7, 1, 0, 1 };
        private byte[] CMD_UPDATE_UI_HIDE = new byte[8] { 5, 3, 1, 8, 7, 1, 0, 2 };

        private bool _isEnableTobii;
        /// <summary>
        /// Tracks the on/off state reported in field 0 of the Get_All reply and set by the
        /// chkBox_tobi handlers; UpdateAll compares it with the checkbox before deciding whether to
        /// touch either one.
        /// </summary>
        public bool IsEnable_Tobii
        {
            get
            {
                return _isEnableTobii;
            }
            set
            {
                _isEnableTobii = value;
                OnPropertyChanged("IsEnable_Tobii");
            }
        }

        private Visibility _grid_Oled_Desc_Visibility = Visibility.Collapsed;
        /// <summary>
        /// Starts collapsed; Ic_info_OLED_MouseLeftButtonDown toggles it together with
        /// scroll_View's height.
        /// </summary>
        public Visibility Grid_Oled_Desc_Visibility
        {
            get { return _grid_Oled_Desc_Visibility; }
            set { _grid_Oled_Desc_Visibility = value; OnPropertyChanged("Grid_Oled_Desc_Visibility"); }
        }

        private Visibility _grid_DisplaySaver_Tobi_Visibility;
        /// <summary>
        /// After load, field 0 of the Get_All reply decides this: "null" collapses the grid, and
        /// any other value shows it.
        /// </summary>
        public Visibility Grid_DisplaySaver_Tobi_Visibility
        {
            get { return _grid_DisplaySaver_Tobi_Visibility; }
            set { _grid_DisplaySaver_Tobi_Visibility = value; OnPropertyChanged("Grid_DisplaySaver_Tobi_Visibility"); }
        }

        /// <summary>
        /// Only read in UserControl_Loaded, to pick the first Grid_DisplaySaver_Tobi_Visibility
        /// before the first poll has answered.
        /// </summary>
        private bool isSupportTobii = false;

        // 推出文字說明
        private Visibility _setting_BrightnessDown_Visibility = Visibility.Collapsed;
        public Visibility Setting_BrightnessDown_Visibility
        {
            get
            {
                return _setting_BrightnessDown_Visibility;
            }
            set
            {
                _setting_BrightnessDown_Visibility = value;
                OnPropertyChanged("Setting_BrightnessDown_Visibility");
            }
        }

        private string _setting_BrightnessDown = "5";
        /// <summary>
        /// Edit buffer bound to the brightness-down text box. It becomes
        /// IdleMinutes_BrightnessDown, the value sent in commands, only when
        /// Setting_MouseLeftButtonDown commits it, and UpdateAll overwrites it with each polled
        /// value.
        /// </summary>
        public string Setting_BrightnessDown
        {
            get
            {
                return _setting_BrightnessDown;
            }
            set
            {
                _setting_BrightnessDown = value;
                OnPropertyChanged("Setting_BrightnessDown");
            }
        }

        /// <summary>
        /// Fallback used by Setting_MouseLeftButtonDown when the committed text is not a valid int.
        /// For example, "99999999999" overflows int.TryParse and falls back to this.
        /// </summary>
        private const string Default_IdleMinutes_BrightnessDown = "5";

        private bool _dimAfterIdle;
        /// <summary>
        /// Whether the dim-after-idle feature is on. UpdateAll sets it from field 1 of the reply,
        /// and the checkbox handlers set it before they send.
        /// </summary>
        public bool IsEnable_BrightnessDown
        {
            get
            {
                return _dimAfterIdle;
            }
            set
            {
                _dimAfterIdle = value;
                OnPropertyChanged("IsEnable_DimAfterIdle");
            }
        }
        private string _idleMinutes_BrightnessDown = "5";
        /// <summary>
        /// Committed minutes, kept as text and appended unchanged to Set_BrightnessDown commands,
        /// for example "Set_BrightnessDown;On;5". UpdateAll replaces it only when field 2 parses as
        /// an int and differs.
        /// </summary>
        public string IdleMinutes_BrightnessDown
        {
            get
            {
                return _idleMinutes_BrightnessDown;
            }
            set
            {
                _idleMinutes_BrightnessDown = value;
                OnPropertyChanged("IdleMinutes_BrightnessDown");
            }
        }

        // 螢幕關閉 文字說明
        private Visibility _setting_ScreenOff_Visibility = Visibility.Collapsed;
        public Visibility Setting_ScreenOff_Visibility
        {
            get
            {
                return _setting_ScreenOff_Visibility;
            }
            set
            {
                _setting_ScreenOff_Visibility = value;
                OnPropertyChanged("Setting_ScreenOff_Visibility");
            }
        }

        private string _setting_ScreenOff = "10";
        /// <summary>
        /// Edit buffer for the screen-off minutes; only Setting_MouseLeftButtonDown commits it into
        /// IdleMinutes_ScreenOff.
        /// </summary>
        public string Setting_ScreenOff
        {
            get
            {
                return _setting_ScreenOff;
            }
            set
            {
                _setting_ScreenOff = value;
                OnPropertyChanged("Setting_ScreenOff");
            }
        }

        private bool _screenOffAfterIdle;
        /// <summary>
        /// UpdateAll sets this from field 3 on every poll, whatever its previous value. The
        /// brightness-down and pixel-shift flags, by contrast, are changed only when they differ
        /// from the reply.
        /// </summary>
        public bool IsEnable_ScreenOffAfterIdle
        {
            get
            {
                return _screenOffAfterIdle;
            }
            set
            {
                _screenOffAfterIdle = value;
                OnPropertyChanged("IsEnable_ScreenOffAfterIdle");
            }
        }

        private string _idleMinutes_ScreenOff = "10";
        /// <summary>
        /// Committed screen-off minutes, sent in Set_ScreenOff commands. UpdateAll adopts field 4
        /// only while the feature is enabled, so a disabled feature keeps its last local value.
        /// </summary>
        public string IdleMinutes_ScreenOff
        {
            get
            {
                return _idleMinutes_ScreenOff;
            }
            set
            {
                _idleMinutes_ScreenOff = value;
                OnPropertyChanged("IdleMinutes_ScreenOff");
            }
        }

        // 畫面微偏移 文字說明
        private Visibility _setting_PixelShift_Visibility = Visibility.Collapsed;
        public Visibility Setting_PixelShift_Visibility
        {
            get
            {
                return _setting_PixelShift_Visibility;
            }
            set
            {
                _setting_PixelShift_Visibility = value;
                OnPropertyChanged("Setting_PixelShift_Visibility");
            }
        }

        private string _setting_PixelShift = "3";
        /// <summary>
        /// Edit buffer for the pixel-shift minutes; it becomes IdleMinutes_PixelShift only on
        /// commit.
        /// </summary>
        public string Setting_PixelShift
        {
            get
            {
                return _setting_PixelShift;
            }
            set
            {
                _setting_PixelShift = value;
                OnPropertyChanged("Setting_PixelShift");
            }
        }
        private const string Default_IdleMinutes_ScreenOff = "10";

        private const string Default_IdleMinutes_PixelShift = "3";

        private bool _isEnablePixelShift;
        /// <summary>
        /// Whether pixel shift is on; UpdateAll sets it from field 5, and the pixel-shift checkbox
        /// handlers set it too.
        /// </summary>
        public bool IsEnable_PixelShift
        {
            get
            {
                return _isEnablePixelShift;
            }
            set
            {
                _isEnablePixelShift = value;
                OnPropertyChanged("IsEnable_PixelShift");
            }
        }
        private string _idleMinutes_PixelShift = "3";
        /// <summary>
        /// Committed pixel-shift minutes. Setting_MouseLeftButtonDown keeps this no larger than
        /// IdleMinutes_BrightnessDown by moving the other value when either is committed. For
        /// example, committing brightness-down 2 while pixel shift is 3 drags pixel shift down to
        /// 2.
        /// </summary>
        public string IdleMinutes_PixelShift
        {
            get
            {
                return _idleMinutes_PixelShift;
            }
            set
            {
                _idleMinutes_PixelShift = value;
                OnPropertyChanged("IdleMinutes_PixelShift");
            }
        }

        /// <summary>
        /// Starts as an empty SupportModels. LoadSupportList replaces it from the data file, and
        /// the MNT methods reload it while its oledDatas list is still null.
        /// </summary>
        private SupportModels supportModels = new SupportModels();

        private Visibility _displayCareFinished_Visibility = Visibility.Collapsed;
        public Visibility DisplayCareFinished_Visibility
        {
            get { return _displayCareFinished_Visibility; }
            set { _displayCareFinished_Visibility = value; OnPropertyChanged("DisplayCareFinished_Visibility"); }
        }

        private Visibility _displayCareStopByUser_Visibility = Visibility.Collapsed;
        public Visibility DisplayCareStopByUser_Visibility
        {
            get { return _displayCareStopByUser_Visibility; }
            set { _displayCareStopByUser_Visibility = value; OnPropertyChanged("DisplayCareStopByUser_Visibility"); }
        }

        private int DisplayCareFinishedTimeout = 5000;

        private bool _isEnableHideTaskbar;
        /// <summary>
        /// Whether the hide-taskbar option is on. Only the hide-taskbar checkbox handlers change
        /// it; UpdateAll does not set it from the Get_All reply.
        /// </summary>
        public bool IsEnable_HideTaskbar
        {
            get
            {
                return _isEnableHideTaskbar;
            }
            set
            {
                _isEnableHideTaskbar = value;
                OnPropertyChanged("IsEnable_HideTaskbar");
            }
        }

        private bool _isEnableDarkMode;
        /// <summary>
        /// Whether dark mode is on. UpdateAll derives it from field 8, and Set_DarkMode_Proc can
        /// switch it to a queued value before sending again.
        /// </summary>
        public bool IsEnable_DarkMode
        {
            get
            {
                return _isEnableDarkMode;
            }
            set
            {
                _isEnableDarkMode = value;
                OnPropertyChanged("IsEnable_DarkMode");
            }
        }

        /// <summary>
        /// The empty delegate gives the event a subscriber from the start, which is what lets
        /// OnPropertyChanged invoke it directly.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// Sets the language, the layout and the title and banner images for the current platform
        /// while the control is built. UserControl_Loaded later repeats the image choice and covers
        /// more platforms.
        /// </summary>
        public UC_NB_OledGuard()
        {
            InitializeComponent();
            Helpers.CleanLog();
            // A positive DisplayLCID forces that language; zero or below uses the current UI
            // language.
            if (DataCenter.PlatformInfo.DisplayLCID > 0)
            {
                Localization.ChangeToSelectedLanguage(this, DataCenter.PlatformInfo.DisplayLCID);
            }
            else
            {
                Localization.ChangeToCurrentUILanguage(this);
            }

            // For a zh-CN resource set, the shared display name is replaced with the localized
            // title. The resource is looked up after the language switch above, so the order of
            // these steps matters.
            if (Localization.GetCurrentUILanguageResourceName().IgnoreCaseContains("zh-CN"))
            {
                DataCenter.DisplayName = new string[] { TryFindResource("Str_OLED_Guard_Title") as string, };
            }

            Layout.ChangeToSelectedLayout(this, DataCenter.PlatformInfo.UI_Platform);
            // Whitley and EVA share the EVA title icon. MLG gets its own icon and banner, and any
            // other platform shows no title icon and the default banner.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case Enum_PlatformId.Whitley:
                case Enum_PlatformId.EVA:
                    image_EVATitleIcon.Visibility = Visibility.Visible;
                    image_MLGTitleIcon.Visibility = Visibility.Collapsed;

                    // Hidden images also get a null Source, so only the shown one holds a bitmap.
                    image_MLGTitleIcon.Source = null;

                    Img_Banner.Source = TryFindResource("Img_OLED") as BitmapImage;
                    break;

                case Enum_PlatformId.MLG:

                    image_EVATitleIcon.Visibility = Visibility.Collapsed;
                    image_MLGTitleIcon.Visibility = Visibility.Visible;

                    image_MLGTitleIcon.Source = TryFindResource("PNG_DCv2_title_icon") as BitmapImage;

                    Img_Banner.Source = TryFindResource("PNG_DCv2_Banner") as BitmapImage;

                    break;

                default:
                    image_EVATitleIcon.Visibility = Visibility.Collapsed;
                    image_MLGTitleIcon.Visibility = Visibility.Collapsed;

                    image_MLGTitleIcon.Source = null;

                    Img_Banner.Source = TryFindResource("Img_OLED") as BitmapImage;
                    break;
            }
        }

        /// <summary>
        /// Alternative constructor that logs each step. It sets the language, the layout and the
        /// title icon visibility, but no image sources and no zh-CN display name.
        /// </summary>
        public UC_NB_OledGuard(bool Compatibility)
        {
            InitializeComponent();
            Helpers.CleanLog();
            Helpers.Log("ChangeToSelectedLanguage");
            if (DataCenter.PlatformInfo.DisplayLCID > 0)
            {
                Localization.ChangeToSelectedLanguage(this, DataCenter.PlatformInfo.DisplayLCID);
            }
            else
            {
                Localization.ChangeToCurrentUILanguage(this);
            }
            Helpers.Log("ChangeToSelectedLayout");
            Layout.ChangeToSelectedLayout(this, DataCenter.PlatformInfo.UI_Platform);
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case Enum_PlatformId.Whitley:
                case Enum_PlatformId.EVA:
                    image_EVATitleIcon.Visibility = Visibility.Visible;
                    image_MLGTitleIcon.Visibility = Visibility.Collapsed;
                    break;

                case Enum_PlatformId.MLG:

                    image_EVATitleIcon.Visibility = Visibility.Collapsed;
                    image_MLGTitleIcon.Visibility = Visibility.Visible;

                    break;

                default:
                    image_EVATitleIcon.Visibility = Visibility.Collapsed;
                    image_MLGTitleIcon.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// Pause in milliseconds between polls in UpdateAllInThread. Each iteration waits this long
        /// even when it skipped the update.
        /// </summary>
        private const int UpdatingStatusPause = 1000;

        /// <summary>
        /// Resets InitFeatures to 0 and returns it, so the result is always 0.
        /// </summary>
        public int MainEntry()
        {
            InitFeatures = 0;
            return InitFeatures;
        }

        private int InitFeatures = 0;
        /// <summary>
        /// Set by UserControl_Loaded and used by the non-laptop branch of UpdateUI, which skips its
        /// 10-second wait only while this is true and then clears it.
        /// </summary>
        private bool is_UCLoaded = false;
        /// <summary>
        /// Runs when the control is loaded. It starts the session-wait thread and the status poll
        /// and turns auto-update on. For an old installed version on a laptop it shows the
        /// single-laptop layout and stops; otherwise it builds the UI and picks the taskbar and
        /// banner layouts.
        /// </summary>
        private async void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Helpers.Log("UserControl_Loaded() start");
            is_UCLoaded = true;
            DataCenter.Running = true;

            // Runs off the UI thread so the wait below doesn't hold up loading; only the final
            // visibility switch is marshalled back.
            DataCenter.Thread_ParseFlow = new Thread(() =>
            {
                // Waits while a session change is flagged, at most 30 checks of 500 ms, which is
                // 15 seconds, then goes on either way.
                for (int cnt = 30; DataCenter.PlatformInfo.IsWTSSESSION_CHANGE && cnt > 0; cnt--)
                {
                    SpinWait.SpinUntil(() => false, 500);
                }

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Administrators get the settings scroll view; other users see only the
                    // account tip.
                    if (DataCenter.PlatformInfo.CurUserIsAdmin)
                    {
                        tb_UserAccountTip.Visibility = Visibility.Collapsed;
                        scroll_View.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        tb_UserAccountTip.Visibility = Visibility.Visible;
                        scroll_View.Visibility = Visibility.Collapsed;
                    }
                });
            });

            DataCenter.Thread_ParseFlow.Start();
            // For example, a window width of 1632 gives 0.5. Both scales must exist before the
            // ScaleTransform below is built from them.
            Scale_X = Application.Current.MainWindow.ActualWidth / 3264;
            Scale_Y = Application.Current.MainWindow.ActualHeight / 1836;
            ScaleTransform = new ScaleTransform(Scale_X, Scale_Y);

            animationControlClass = new AnimationControlClass();
            // This gives only the starting visibility; the first Get_All parse can change it.
            if (isSupportTobii)
            {
                Grid_DisplaySaver_Tobi_Visibility = Visibility.Visible;
            }
            else
            {
                Grid_DisplaySaver_Tobi_Visibility = Visibility.Collapsed;
            }

            Helpers.Log("Setting Flag_InitLoading to true");
            // Set before the poll thread starts. The first parse then sets properties directly,
            // and the checkbox handlers ignore the changes it causes instead of sending commands
            // back. UpdateAll clears the flag after that first reply.
            Flag_InitLoading = true;
            // Background poll. Unloaded ends it by setting this field to null, which the loop
            // condition checks.
            Thread_GetCurrentStatus = new Thread(UpdateAllInThread);
            Thread_GetCurrentStatus.Start();

            // Paired with Set_AutoUpdate;Off in UserControl_Unloaded.
            SendData("Set_AutoUpdate;On");

            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Laptops)
            {
                // On laptops, an installed OLED Care version at or below the fixed version in the
                // code pins the single-laptop layout. The method then returns early and skips
                // UpdateUI and the taskbar and banner setup below. An empty or absent value takes
                // the normal path.
                var version = C_Registry.GetKeyValue(@"Component\OLED Care\", "Version");
                if (!string.IsNullOrEmpty(version))
                {
                    var currentVersion = new Version(version);
                    var compareVersion = new Version("1.0.2301.1201");

                    if (currentVersion <= compareVersion)
                    {
                        Grid_SingleNB.Visibility = Visibility.Visible;
                        Grid_PublicConten.Visibility = Visibility.Collapsed;

                        return;
                    }
                }
            }

            // Chooses between the single-laptop and public layouts and builds the device selector.
            UpdateUI();

            // Builds 19045 and above hide both hide-taskbar controls and pull the pixel-shift
            // panel up with a top margin of -120. Lower builds show those controls and push the
            // panel down to 121.
            if (DataCenter.PlatformInfo.OS_BuildNumber >= 19045)
            {
                Bor_HideTaskbar.Visibility = Visibility.Collapsed;
                SP_PublicHideTaskbar.Visibility = Visibility.Collapsed;
                SP_Setting_PixelShift.Margin = new Thickness(90, -120, 90, 0);
            }
            else
            {
                Bor_HideTaskbar.Visibility = Visibility.Visible;
                SP_PublicHideTaskbar.Visibility = Visibility.Visible;
                SP_Setting_PixelShift.Margin = new Thickness(90, 121, 90, 0);
            }

            // Each branch sets every title icon and banner, collapsing the others and clearing
            // their Source, so at most one title icon and one banner stay visible.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case Enum_PlatformId.Whitley:
                case Enum_PlatformId.EVA:
                    image_EVATitleIcon.Visibility = Visibility.Visible;
                    image_MLGTitleIcon.Visibility = Visibility.Collapsed;

                    Img_Banner.Source = TryFindResource("Img_OLED") as BitmapImage;
                    Img_Banner.Visibility = Visibility.Visible;
                    image_MH_TitleIcon.Visibility = Visibility.Collapsed;
                    image_MH_TitleIcon.Source = null;
                    image_MLG_S_TitleIcon.Visibility = Visibility.Collapsed;
                    image_MLG_S_TitleIcon.Source = null;
                    Img_Banner_MH.Visibility = Visibility.Collapsed;
                    Img_Banner_MH.Source = null;
                    Img_Banner_MLG_S.Visibility = Visibility.Collapsed;
                    Img_Banner_MLG_S.Source = null;
                    break;

                case Enum_PlatformId.MLG:

                    image_EVATitleIcon.Visibility = Visibility.Collapsed;
                    image_MLGTitleIcon.Visibility = Visibility.Visible;
                    image_MLGTitleIcon.Source = TryFindResource("PNG_DCv2_title_icon") as BitmapImage;

                    Img_Banner.Source = TryFindResource("PNG_DCv2_Banner") as BitmapImage;
                    Img_Banner.Visibility = Visibility.Visible;
                    image_MH_TitleIcon.Visibility = Visibility.Collapsed;
                    image_MH_TitleIcon.Source = null;
                    image_MLG_S_TitleIcon.Visibility = Visibility.Collapsed;
                    image_MLG_S_TitleIcon.Source = null;
                    Img_Banner_MH.Visibility = Visibility.Collapsed;
                    Img_Banner_MH.Source = null;
                    Img_Banner_MLG_S.Visibility = Visibility.Collapsed;
                    Img_Banner_MLG_S.Source = null;

                    break;

                case Enum_PlatformId.MH:

                    image_EVATitleIcon.Visibility = Visibility.Collapsed;
                    image_MLGTitleIcon.Visibility = Visibility.Collapsed;

                    Img_Banner.Visibility = Visibility.Collapsed;

                    image_MH_TitleIcon.Visibility = Visibility.Visible;
                    image_MH_TitleIcon.Source = TryFindResource("PNG_DCv2_title_icon") as BitmapImage;
                    image_MLG_S_TitleIcon.Visibility = Visibility.Collapsed;
                    image_MLG_S_TitleIcon.Source = null;

                    Img_Banner_MH.Visibility = Visibility.Visible;
                    Img_Banner_MH.Source = TryFindResource("PNG_DCv2_Banner") as BitmapImage;
                    Img_Banner_MLG_S.Visibility = Visibility.Collapsed;
                    Img_Banner_MLG_S.Source = null;

                    break;

                // These four platform ids share the MLG_S icon and banner.
                case Enum_PlatformId.MTL_Refresh:
                case Enum_PlatformId.ADL_S:
                case Enum_PlatformId.ADL_N:
                case Enum_PlatformId.Raptor_Lake:

                    image_EVATitleIcon.Visibility = Visibility.Collapsed;
                    image_MLGTitleIcon.Visibility = Visibility.Collapsed;

                    Img_Banner.Source = null;
                    Img_Banner.Visibility = Visibility.Collapsed;

                    image_MH_TitleIcon.Visibility = Visibility.Collapsed;
                    image_MH_TitleIcon.Source = null;
                    image_MLG_S_TitleIcon.Visibility = Visibility.Visible;
                    image_MLG_S_TitleIcon.Source = TryFindResource("PNG_DCv2_title_icon") as BitmapImage;

                    Img_Banner_MH.Visibility = Visibility.Collapsed;
                    Img_Banner_MH.Source = null;
                    Img_Banner_MLG_S.Visibility = Visibility.Visible;
                    Img_Banner_MLG_S.Source = TryFindResource("PNG_DCv2_Banner") as BitmapImage;

                    break;

                default:
                    image_EVATitleIcon.Visibility = Visibility.Collapsed;
                    image_MLGTitleIcon.Visibility = Visibility.Collapsed;

                    Img_Banner.Source = TryFindResource("Img_OLED") as BitmapImage;
                    Img_Banner.Visibility = Visibility.Visible;
                    image_MH_TitleIcon.Visibility = Visibility.Collapsed;
                    image_MH_TitleIcon.Source = null;
                    image_MLG_S_TitleIcon.Visibility = Visibility.Collapsed;
                    image_MLG_S_TitleIcon.Source = null;
                    Img_Banner_MH.Visibility = Visibility.Collapsed;
                    Img_Banner_MH.Source = null;
                    Img_Banner_MLG_S.Visibility = Visibility.Collapsed;
                    Img_Banner_MLG_S.Source = null;
                    break;
            }

            Helpers.Log("UserControl_Loaded() finished");
        }

        /// <summary>
        /// Poll loop. It calls UpdateAll about once per UpdatingStatusPause while this thread is
        /// still the one held in Thread_GetCurrentStatus and no edit, apply or earlier update is
        /// pending. Setting the field to null, as Unloaded does, ends the loop at the next check.
        /// </summary>
        private void UpdateAllInThread()
        {
            while (Thread_GetCurrentStatus != null && Thread_GetCurrentStatus.ThreadState == ThreadState.Running)
            {
                if (!Flag_EditingSetting && !Flag_ApplyingSetting && !Flag_UpdatingStatus)
                {
                    try
                    {
                        // Raised before the call and cleared by UpdateAll, either in its queued
                        // dispatcher block or in its failure branches. A parse still waiting on
                        // the UI thread therefore blocks the next poll.
                        Flag_UpdatingStatus = true;
                        UpdateAll();
                    }
                    catch (Exception ee)
                    {
                        Helpers.Log(ee.Message);
                    }
                }
                try
                {
                    // An Interrupt from Unloaded can surface during this wait. The empty catch
                    // lets the loop re-check the thread field and exit.
                    SpinWait.SpinUntil(() => false, UpdatingStatusPause);
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Sends Get_All, decodes the reply as UTF-8 and splits it on ';'. On the UI thread it
        /// applies fields 0 to 6 and field 8; field 7 is skipped. Field 0 is the chkBox_tobi
        /// feature, 1 and 2 brightness-down state and minutes, 3 and 4 screen-off, 5 and 6 pixel
        /// shift, and 8 dark mode. "On" or "1", in any case, means on.
        /// </summary>
        private void UpdateAll()
        {
            byte[] reply = SendData("Get_All");
            // An empty reply counts as failure: only Flag_UpdatingStatus is cleared.
            // Flag_InitLoading stays set, so the next poll retries the first load.
            if (reply.Length != 0)
            {
                string scanResult = "";
                try
                {
                    scanResult = Encoding.UTF8.GetString(reply);
                    string[] scanResultArray = scanResult.Split(';');
                    if (scanResultArray.Length >= 9)
                    {
                        // BeginInvoke queues the UI work and returns at once; Flag_UpdatingStatus
                        // is cleared at the end of the queued block, not here.
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // "null" hides the feature's grid but leaves its checkbox and flag as
                            // they were.
                            if (scanResultArray[0].IgnoreCaseEquals("null"))
                            {
                                if (Grid_DisplaySaver_Tobi_Visibility == Visibility.Visible)
                                {
                                    Grid_DisplaySaver_Tobi_Visibility = Visibility.Collapsed;
                                }
                            }
                            else if (scanResultArray[0].IgnoreCaseEquals("On") || scanResultArray[0].IgnoreCaseEquals("1"))
                            {
                                if (Grid_DisplaySaver_Tobi_Visibility == Visibility.Collapsed)
                                {
                                    Grid_DisplaySaver_Tobi_Visibility = Visibility.Visible;
                                }
                                // Acts only when the flag disagrees with the reply. If the box
                                // already shows the reply, only the flag is synced. Otherwise the
                                // box is set, which raises its Checked event, and the flag is set
                                // here only during the first load, when that handler returns
                                // early.
                                if (!IsEnable_Tobii)
                                {
                                    if (chkBox_tobi.IsChecked == true)
                                    {
                                        IsEnable_Tobii = true;
                                    }
                                    else
                                    {
                                        Helpers.Log("Setting Tobii to true");
                                        chkBox_tobi.IsChecked = true;
                                        if (Flag_InitLoading)
                                        {
                                            IsEnable_Tobii = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (Grid_DisplaySaver_Tobi_Visibility == Visibility.Collapsed)
                                {
                                    Grid_DisplaySaver_Tobi_Visibility = Visibility.Visible;
                                }
                                if (IsEnable_Tobii)
                                {
                                    if (chkBox_tobi.IsChecked == false)
                                    {
                                        IsEnable_Tobii = false;
                                    }
                                    else
                                    {
                                        Helpers.Log("Setting Tobii to false");
                                        chkBox_tobi.IsChecked = false;
                                        if (Flag_InitLoading)
                                        {
                                            IsEnable_Tobii = false;
                                        }
                                    }
                                }
                            }
                            // Same pattern as field 0, applied to brightness-down.
                            if (scanResultArray[1].IgnoreCaseEquals("On") || scanResultArray[1].IgnoreCaseEquals("1"))
                            {
                                if (!IsEnable_BrightnessDown)
                                {
                                    if (chkBox_brightnessDown.IsChecked == true)
                                    {
                                        IsEnable_BrightnessDown = true;
                                    }
                                    else
                                    {
                                        Helpers.Log("Setting BrightnessDown to true");
                                        chkBox_brightnessDown.IsChecked = true;
                                        if (Flag_InitLoading)
                                        {
                                            IsEnable_BrightnessDown = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (IsEnable_BrightnessDown)
                                {
                                    if (chkBox_brightnessDown.IsChecked == false)
                                    {
                                        IsEnable_BrightnessDown = false;
                                    }
                                    else
                                    {
                                        Helpers.Log("Setting BrightnessDown to false");
                                        chkBox_brightnessDown.IsChecked = false;
                                        if (Flag_InitLoading)
                                        {
                                            IsEnable_BrightnessDown = false;
                                        }
                                    }
                                }
                            }
                            // Minutes are copied only when they parse as an int, and both the
                            // committed value and the edit buffer follow the device. A value like
                            // "abc" leaves both unchanged.
                            if (int.TryParse(scanResultArray[2], out int value))
                            {
                                if (!IdleMinutes_BrightnessDown.Equals(scanResultArray[2]))
                                {
                                    IdleMinutes_BrightnessDown = scanResultArray[2];
                                }
                                if (!Setting_BrightnessDown.Equals(scanResultArray[2]))
                                {
                                    Setting_BrightnessDown = scanResultArray[2];
                                }
                            }

                            // The two screen-off checkboxes are set only while one of the layout
                            // grids is visible; the flag itself is set every time.
                            if (scanResultArray[3].IgnoreCaseEquals("On") || scanResultArray[3].IgnoreCaseEquals("1"))
                            {
                                if (Grid_PublicConten.Visibility == Visibility.Visible)
                                {
                                    chkBox_screenOff_Bottom.IsChecked = true;
                                    chkBox_screenOff.IsChecked = true;
                                }

                                if (Grid_SingleNB.Visibility == Visibility.Visible)
                                {
                                    chkBox_screenOff_Bottom.IsChecked = true;
                                    chkBox_screenOff.IsChecked = true;
                                }

                                IsEnable_ScreenOffAfterIdle = true;
                            }
                            else
                            {
                                if (Grid_PublicConten.Visibility == Visibility.Visible)
                                {
                                    chkBox_screenOff_Bottom.IsChecked = false;
                                    chkBox_screenOff.IsChecked = false;
                                }

                                if (Grid_SingleNB.Visibility == Visibility.Visible)
                                {
                                    chkBox_screenOff_Bottom.IsChecked = false;
                                    chkBox_screenOff.IsChecked = false;
                                }
                                IsEnable_ScreenOffAfterIdle = false;
                            }

                            // Minutes are taken only when field 4 parses and screen-off is on. For
                            // example, "Off" with "15" keeps the local minutes.
                            if (int.TryParse(scanResultArray[4], out int TurnOffDelay) && IsEnable_ScreenOffAfterIdle)
                            {
                                if (!IdleMinutes_ScreenOff.Equals(scanResultArray[4]))
                                {
                                    IdleMinutes_ScreenOff = scanResultArray[4];
                                }
                                if (!Setting_ScreenOff.Equals(scanResultArray[4]))
                                {
                                    Setting_ScreenOff = scanResultArray[4];
                                }
                            }

                            // The box is set first, so the test that follows normally finds it
                            // checked and sets the flag directly, even outside the first load.
                            if (scanResultArray[5].IgnoreCaseEquals("On") || scanResultArray[5].IgnoreCaseEquals("1"))
                            {
                                if (!IsEnable_PixelShift)
                                {
                                    chkBox_pixelShift.IsChecked = true;
                                    if (chkBox_pixelShift.IsChecked == true)
                                    {
                                        IsEnable_PixelShift = true;
                                    }
                                    else
                                    {
                                        Helpers.Log("Setting PixelShift to true");
                                        chkBox_pixelShift.IsChecked = true;
                                        if (Flag_InitLoading)
                                        {
                                            IsEnable_PixelShift = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (IsEnable_PixelShift)
                                {
                                    chkBox_pixelShift.IsChecked = false;
                                    if (chkBox_pixelShift.IsChecked == false)
                                    {
                                        IsEnable_PixelShift = false;
                                    }
                                    else
                                    {
                                        Helpers.Log("Setting PixelShift to false");
                                        chkBox_pixelShift.IsChecked = false;
                                        if (Flag_InitLoading)
                                        {
                                            IsEnable_PixelShift = false;
                                        }
                                    }
                                }
                            }

                            // Same int check as field 2, for the pixel-shift minutes.
                            if (int.TryParse(scanResultArray[6], out int outPS))
                            {
                                if (!IdleMinutes_PixelShift.Equals(scanResultArray[6]))
                                {
                                    IdleMinutes_PixelShift = scanResultArray[6];
                                }
                                if (!Setting_PixelShift.Equals(scanResultArray[6]))
                                {
                                    Setting_PixelShift = scanResultArray[6];
                                }
                            }

                            var at_DarkModeStatus = scanResultArray[8].IgnoreCaseEquals("On") || scanResultArray[8].IgnoreCaseEquals("1");

                            // Each assignment is guarded by a comparison, so a poll that matches
                            // the current state raises no property change or checkbox event.
                            if (IsEnable_DarkMode != at_DarkModeStatus)
                            {
                                IsEnable_DarkMode = at_DarkModeStatus;
                            }

                            // An indeterminate (null) IsChecked also counts as a mismatch.
                            // Flag_UpdatingStatus is still set at this point, so the dark-mode
                            // Checked and Unchecked handlers return early instead of sending
                            // Set_DarkMode back.
                            if (chkBox_darkMode.IsChecked == null || chkBox_darkMode.IsChecked != at_DarkModeStatus)
                            {
                                this.chkBox_darkMode.IsChecked = at_DarkModeStatus;
                            }

                            if (this.chkBox_darkMode_Public != null && (chkBox_darkMode_Public.IsChecked == null || chkBox_darkMode_Public.IsChecked != at_DarkModeStatus))
                            {
                                this.chkBox_darkMode_Public.IsChecked = at_DarkModeStatus;
                            }

                            #region Controls Checker
                            // Cleared last, after every control has been set, so handlers raised
                            // by those assignments still see an update in progress.
                            if (Flag_UpdatingStatus)
                            {
                                Flag_UpdatingStatus = false;
                            }
                            // The first successful parse ends the initial load. AnimationControl
                            // is passed the now-false flag, so the loading animation stops.
                            if (Flag_InitLoading)
                            {
                                Helpers.Log("Setting Flag_InitLoading to false after process scanResult.");
                                Flag_InitLoading = false;
                                AnimationControl(Flag_InitLoading, false);
                            }
                            #endregion
                        }));
                    }
                    else
                    {
                        // A reply with fewer than nine fields still ends the initial load, so the
                        // UI doesn't stay in loading mode; the controls keep their current values.
                        if (Flag_UpdatingStatus)
                        {
                            Flag_UpdatingStatus = false;
                        }
                        if (Flag_InitLoading)
                        {
                            Helpers.Log("Setting Flag_InitLoading to false. scanResult is invalid.");
                            Flag_InitLoading = false;
                            AnimationControl(Flag_InitLoading, false);
                        }
                    }
                }
                catch (Exception ee)
                {
                    // Any exception here only clears the update flag and leaves Flag_InitLoading
                    // as it was for the next poll.
                    Helpers.Log(ee.Message);
                    Flag_UpdatingStatus = false;
                }
            }
            else
            {
                Helpers.Log("Failed to Get_All");
                Flag_UpdatingStatus = false;
            }
        }

        /// <summary>
        /// Reverses UserControl_Loaded. It turns auto-update off, clears the running flag,
        /// interrupts each feature thread still held in a field and sets that field to null. The
        /// null Thread_GetCurrentStatus is what ends the poll loop.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            SendData("Set_AutoUpdate;Off");

            DataCenter.Running = false;
            if (Thread_GetCurrentStatus != null && Thread_GetCurrentStatus.ThreadState != ThreadState.Stopped)
            {
                Thread_GetCurrentStatus.Interrupt();
                Thread_GetCurrentStatus = null;
            }
            if (Thread_DisplayCareFinishedCounter != null && Thread_DisplayCareFinishedCounter.ThreadState != ThreadState.Stopped)
            {
                Thread_DisplayCareFinishedCounter.Interrupt();
                Thread_DisplayCareFinishedCounter = null;
            }
            if (Thread_Set_Tobii != null && Thread_Set_Tobii.ThreadState != ThreadState.Stopped)
            {
                Thread_Set_Tobii.Interrupt();
                Thread_Set_Tobii = null;
            }
            if (Thread_Set_BrightnessDown != null && Thread_Set_BrightnessDown.ThreadState != ThreadState.Stopped)
            {
                Thread_Set_BrightnessDown.Interrupt();
                Thread_Set_BrightnessDown = null;
            }
            if (Thread_Set_ScreenOff != null && Thread_Set_ScreenOff.ThreadState != ThreadState.Stopped)
            {
                Thread_Set_ScreenOff.Interrupt();
                Thread_Set_ScreenOff = null;
            }
            if (Thread_Set_PixelShift != null && Thread_Set_PixelShift.ThreadState != ThreadState.Stopped)
            {
                Thread_Set_PixelShift.Interrupt();
                Thread_Set_PixelShift = null;
            }

            if (Thread_Set_HideTaskbar != null && Thread_Set_HideTaskbar.ThreadState != ThreadState.Stopped)
            {
                Thread_Set_HideTaskbar.Interrupt();
                Thread_Set_HideTaskbar = null;
            }

            if (Thread_Set_DarkMode != null && Thread_Set_DarkMode.ThreadState != ThreadState.Stopped)
            {
                Thread_Set_DarkMode.Interrupt();
                Thread_Set_DarkMode = null;
            }

            // 按照實際需求清理狀態
            lock (DarkModeSyncObject)
            {
                PendingDarkModeState = null;
                Flag_DarkModeApplying = false;
            }

            Helpers.Log("UserControl_Unloaded() finished");
        }

        /// <summary>
        /// Text commands are UTF-8 encoded and sent to this component's ID; the reply bytes are
        /// returned as they come.
        /// </summary>
        private byte[] SendData(string command)
        {
            return C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes(command));
        }

        private byte[] SendData(byte[] command)
        {
            return C_Client.SendData(DataCenter.ComponentID, command);
        }

        /// <summary>
        /// Builds a command from the first byte of command followed by the UTF-8 bytes of
        /// OutputValue. The resize sets the length to 1 plus the text length, so bytes of command
        /// after index 0 are dropped or overwritten. For example, a value "Laptops" gives an 8-byte
        /// message: command[0] and then seven text bytes.
        /// </summary>
        private byte[] SendData(byte[] command, string OutputValue)
        {
            var bytes = Encoding.UTF8.GetBytes(OutputValue);
            Array.Resize<byte>(ref command, 1 + bytes.Length);
            Array.Copy(bytes, 0, command, 1, bytes.Length);

            return C_Client.SendData(DataCenter.ComponentID, command);
        }

        #region UI Layout
        private void Grid_Main_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        private void UC_NB_OledGuard1_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }
        /// <summary>
        /// Each tooltip takes the shared ScaleTransform as its layout transform when its size
        /// changes, so tooltips scale with the main window.
        /// </summary>
        private void ToolTip_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ((ToolTip)sender).LayoutTransform = ScaleTransform;
        }
        #endregion

        #region Enable/Disable Setting

        /// <summary>
        /// Commits whichever minutes popup is open. It collapses the popup and falls back to the
        /// committed value if the box is empty. A valid int is stored and resent through the
        /// feature's checkbox handler, on or off per the current flag. Pixel-shift minutes are kept
        /// at or below brightness-down minutes. Clearing Flag_EditingSetting at the end lets the
        /// poll resume.
        /// </summary>
        private void Setting_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            #region No NumberTextBox check
            if (Setting_BrightnessDown_Visibility == Visibility.Visible)
            {
                Setting_BrightnessDown_Visibility = Visibility.Collapsed;
                if (String.IsNullOrEmpty(Setting_BrightnessDown))
                {
                    Setting_BrightnessDown = IdleMinutes_BrightnessDown;
                }

                // A non-int, such as "99999999999" which overflows, resets the value to the
                // default below.
                if (int.TryParse(Setting_BrightnessDown, out int outBD))
                {
                    if (!IdleMinutes_BrightnessDown.Equals(Setting_BrightnessDown))
                    {
                        IdleMinutes_BrightnessDown = Setting_BrightnessDown;
                        if (IsEnable_BrightnessDown)
                        {
                            // The handlers are called directly with null arguments. They still
                            // return early if the first load or another apply is in progress; the
                            // new minutes are then stored but not sent.
                            ChkBox_brightnessDown_Checked(null, null);
                        }
                        else
                        {
                            ChkBox_brightnessDown_Unchecked(null, null);
                        }
                    }

                    if (int.TryParse(IdleMinutes_PixelShift, out int outPS))
                    {
                        // Example: brightness-down committed as 2 while pixel shift is 3. Since 2
                        // < 3, pixel shift is lowered to 2 and resent.
                        if (outBD < outPS)
                        {
                            IdleMinutes_PixelShift = IdleMinutes_BrightnessDown;
                            Setting_PixelShift = IdleMinutes_PixelShift;
                            if (IsEnable_PixelShift)
                            {
                                ChkBox_pixelShift_Checked(null, null);
                            }
                            else
                            {
                                ChkBox_pixelShift_Unchecked(null, null);
                            }
                        }
                    }
                }
                else
                {
                    // Invalid text resets both values to the default and switches the flag off
                    // locally; no command is sent for this.
                    Setting_BrightnessDown = Default_IdleMinutes_BrightnessDown;
                    IdleMinutes_BrightnessDown = Setting_BrightnessDown;
                    if (IsEnable_BrightnessDown)
                    {
                        IsEnable_BrightnessDown = false;
                    }
                }
            }

            if (Setting_ScreenOff_Visibility == Visibility.Visible)
            {
                Setting_ScreenOff_Visibility = Visibility.Collapsed;
                if (String.IsNullOrEmpty(Setting_ScreenOff))
                {
                    Setting_ScreenOff = IdleMinutes_ScreenOff;
                }
                if (int.TryParse(Setting_ScreenOff, out int outSO))
                {
                    // Only a changed value is resent; committing the same minutes again sends
                    // nothing.
                    if (!IdleMinutes_ScreenOff.Equals(Setting_ScreenOff))
                    {
                        IdleMinutes_ScreenOff = Setting_ScreenOff;
                        if (IsEnable_ScreenOffAfterIdle)
                        {
                            ChkBox_screenOff_Checked(null, null);
                        }
                        else
                        {
                            ChkBox_screenOff_Unchecked(null, null);
                        }
                    }
                }
                else
                {
                    // Same reset as for brightness-down: the default is restored and the flag is
                    // switched off locally, with no command sent.
                    Setting_ScreenOff = Default_IdleMinutes_ScreenOff;
                    IdleMinutes_ScreenOff = Setting_ScreenOff;
                    if (IsEnable_ScreenOffAfterIdle)
                    {
                        IsEnable_ScreenOffAfterIdle = false;
                    }
                }
            }

            if (Setting_PixelShift_Visibility == Visibility.Visible)
            {
                Setting_PixelShift_Visibility = Visibility.Collapsed;
                if (String.IsNullOrEmpty(Setting_PixelShift))
                {
                    Setting_PixelShift = IdleMinutes_PixelShift;
                }
                if (int.TryParse(Setting_PixelShift, out int out_Ps))
                {
                    if (!IdleMinutes_PixelShift.Equals(Setting_PixelShift))
                    {
                        IdleMinutes_PixelShift = Setting_PixelShift;
                        if (IsEnable_PixelShift)
                        {
                            ChkBox_pixelShift_Checked(null, null);
                        }
                        else
                        {
                            ChkBox_pixelShift_Unchecked(null, null);
                        }
                    }

                    if (int.TryParse(IdleMinutes_BrightnessDown, out int outBD))
                    {
                        // Example: pixel shift committed as 8 while brightness-down is 5, so
                        // brightness-down is raised to 8 and resent.
                        if (out_Ps > outBD)
                        {
                            IdleMinutes_BrightnessDown = IdleMinutes_PixelShift;
                            Setting_BrightnessDown = IdleMinutes_BrightnessDown;
                            if (IsEnable_BrightnessDown)
                            {
                                ChkBox_brightnessDown_Checked(null, null);
                            }
                            else
                            {
                                ChkBox_brightnessDown_Unchecked(null, null);
                            }
                        }
                    }
                }
                else
                {
                    // Unlike the other two, an invalid pixel-shift value only resets the minutes
                    // and leaves the feature flag alone.
                    Setting_PixelShift = Default_IdleMinutes_PixelShift;
                    IdleMinutes_PixelShift = Setting_PixelShift;
                }
            }
            #endregion
            Flag_EditingSetting = false;
        }

        /// <summary>
        /// Toggles the OLED description and trades scroll height for it: 830 with the description
        /// shown and 1250 without, a difference of 420. Does nothing before initialization.
        /// </summary>
        private void Ic_info_OLED_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (IsInitialized)
            {
                if (Grid_Oled_Desc_Visibility == Visibility.Collapsed)
                {
                    Grid_Oled_Desc_Visibility = Visibility.Visible;
                    scroll_View.Height = 830;
                }
                else
                {
                    Grid_Oled_Desc_Visibility = Visibility.Collapsed;
                    scroll_View.Height = 1250;
                }
            }
        }

        /// <summary>
        /// Filters keystrokes in the minutes boxes. Enter or Escape commits through
        /// Setting_MouseLeftButtonDown, and any text containing a non-digit is rejected: "7"
        /// passes, while "a" or "-" is blocked. While the first load is running, input passes
        /// through unfiltered.
        /// </summary>
        private void Tbox_idleMinutes_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (Flag_InitLoading)
            {
                return;
            }
            Regex regex = new Regex("[^0-9]+");

            if (e.Text.Equals("\r") || e.Text.Equals("\x1B"))
            {
                Setting_MouseLeftButtonDown(null, null);
            }
            else
            {
                e.Handled = regex.IsMatch(e.Text);
            }
        }

        #region common
        /// <summary>
        /// Coordination flags shared by the UI thread, the poll thread and the worker threads.
        /// InitLoading covers the first poll, EditingSetting an open minutes popup, ApplyingSetting
        /// a command being applied, and UpdatingStatus a poll result not yet applied. The poll runs
        /// only when the last three are all false.
        /// </summary>
        private bool Flag_InitLoading = false;
        private bool Flag_EditingSetting = false;
        private bool Flag_ApplyingSetting = false;
        private bool Flag_UpdatingStatus = false;

        private Thread Thread_GetCurrentStatus = null;
        private Thread Thread_SetCurrentStatus = null;

        private Thread Thread_DisplayCareFinishedCounter = null;
        #endregion

        #region common
        /// <summary>
        /// Wraps proc(flag) in a new thread and starts it. The thread was just created, so it is
        /// unstarted and the first branch runs: the animation follows Flag_ApplyingSetting, which
        /// callers set to true beforehand, so it starts. The proc must clear Flag_ApplyingSetting
        /// and stop the animation when done.
        /// </summary>
        private void Set_CurrentStatus_InThread(Thread thread, Action<bool> proc, bool flag)
        {
            thread = new Thread(() =>
            {
                proc(flag);
            });
            if (thread != null && !thread.IsAlive && thread.ThreadState != ThreadState.Running)
            {
                AnimationControl(Flag_ApplyingSetting, false);
                thread.Start();
            }
            else
            {
                thread.Interrupt();
                thread.Start();
            }
        }
        #endregion

        #region Features
        private Thread Thread_Set_Tobii = null;
        /// <summary>
        /// Runs on the UI thread. It marks the apply, starts the animation, sends Set_Tobii;On and
        /// logs the reply. It then clears the flag, holds the calling thread for 3 seconds before
        /// stopping the animation, and reports the action. Events that arrive during the first load
        /// or another apply are ignored.
        /// </summary>
        private void ChkBox_tobi_Checked(object sender, RoutedEventArgs e)
        {
            if (Flag_InitLoading || Flag_ApplyingSetting)
            {
                return;
            }

            IsEnable_Tobii = true;
            Flag_ApplyingSetting = true;
            AnimationControl(Flag_ApplyingSetting, false);
            var reply = SendData("Set_Tobii;On");
            // An empty reply is not treated as an error; the flag is cleared and the action
            // reported either way.
            if (reply.Length != 0)
            {
                try
                {
                    string scanResult = Encoding.UTF8.GetString(reply);
                    Helpers.Log("Set_Tobii to On: " + scanResult);
                }
                catch (Exception ee) { }
            }

            Flag_ApplyingSetting = false;
            // Flag_ApplyingSetting is already false, so the poll thread may send Get_All during
            // this wait, but its UI updates queue behind this handler.
            SpinWait.SpinUntil(() => false, 3000);
            AnimationControl(Flag_ApplyingSetting, false);
            Send_ActionData("OLED Care_NB_Tobii_On");
        }

        /// <summary>
        /// Same sequence as the checked handler, sending Set_Tobii;Off.
        /// </summary>
        private void ChkBox_tobi_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Flag_InitLoading || Flag_ApplyingSetting)
            {
                return;
            }

            IsEnable_Tobii = false;
            Flag_ApplyingSetting = true;
            AnimationControl(Flag_ApplyingSetting, false);
            var reply = SendData("Set_Tobii;Off");
            if (reply.Length != 0)
            {
                try
                {
                    string scanResult = Encoding.UTF8.GetString(reply);
                    Helpers.Log("Set_Tobii to Off: " + scanResult);
                }
                catch (Exception ee) { }
            }
            Flag_ApplyingSetting = false;
            SpinWait.SpinUntil(() => false, 3000);
            AnimationControl(Flag_ApplyingSetting, false);
            Send_ActionData("OLED Care_NB_Tobii_Off");
        }

        private Thread Thread_Set_BrightnessDown = null;
        /// <summary>
        /// Opens the brightness-down popup next to whichever button was pressed: names containing
        /// "Bottom" place it at top margin 600, others at 340. Flag_EditingSetting pauses the poll
        /// so it doesn't overwrite the edit buffer, and the caret goes to the end of the text.
        /// </summary>
        private void Btn_brightnessDownSetting_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Button).Name.Contains("Bottom"))
            {
                Grid_Setting_BrightnessDown.Margin = new Thickness(0, 600, 0, 0);
            }
            else
            {
                Grid_Setting_BrightnessDown.Margin = new Thickness(0, 340, 0, 0);
            }

            Flag_EditingSetting = true;
            Setting_BrightnessDown_Visibility = Visibility.Visible;
            tbox_settingBrightnessDown.Select(tbox_settingBrightnessDown.Text.Length, 0);
            tbox_settingBrightnessDown.Focus();
        }

        /// <summary>
        /// Runs synchronously on the UI thread. It sends "Set_BrightnessDown;On;" plus the
        /// committed minutes, for example "Set_BrightnessDown;On;5", logs the reply and reports the
        /// action. Unlike the chkBox_tobi handlers, it adds no 3-second wait.
        /// </summary>
        private void ChkBox_brightnessDown_Checked(object sender, RoutedEventArgs e)
        {
            if (Flag_InitLoading || Flag_ApplyingSetting)
            {
                return;
            }

            IsEnable_BrightnessDown = true;
            Flag_ApplyingSetting = true;
            AnimationControl(Flag_ApplyingSetting, false);
            var reply = SendData("Set_BrightnessDown;On;" + IdleMinutes_BrightnessDown);
            if (reply.Length != 0)
            {
                try
                {
                    string scanResult = Encoding.UTF8.GetString(reply);
                    Helpers.Log("Set_BrightnessDown to On after " + IdleMinutes_BrightnessDown + " minutes : " + scanResult);
                }
                catch (Exception ee) { }
            }

            Flag_ApplyingSetting = false;
            AnimationControl(Flag_ApplyingSetting, false);
            Send_ActionData("OLED Care_NB_BrightnessDown_On");
        }

        /// <summary>
        /// Off still carries the committed minutes, for example "Set_BrightnessDown;Off;5".
        /// </summary>
        private void ChkBox_brightnessDown_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Flag_InitLoading || Flag_ApplyingSetting)
            {
                return;
            }

            IsEnable_BrightnessDown = false;
            Flag_ApplyingSetting = true;
            AnimationControl(Flag_ApplyingSetting, false);
            var reply = SendData("Set_BrightnessDown;Off;" + IdleMinutes_BrightnessDown);
            if (reply.Length != 0)
            {
                try
                {
                    string scanResult = Encoding.UTF8.GetString(reply);
                    Helpers.Log("Set_BrightnessDown to Off after " + IdleMinutes_BrightnessDown + " minutes : " + scanResult);
                }
                catch (Exception ee) { }
            }
            Flag_ApplyingSetting = false;
            AnimationControl(Flag_ApplyingSetting, false);
            Send_ActionData("OLED Care_NB_BrightnessDown_Off");
        }

        /// <summary>
        /// Same as the brightness-down opener, with a top margin of 500 for "Bottom" buttons and
        /// 340 otherwise.
        /// </summary>
        private void Btn_screenOffSetting_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Button).Name.Contains("Bottom"))
            {
                Grid_Setting_ScreenOff.Margin = new Thickness(0, 500, 0, 0);
            }
            else
            {
                Grid_Setting_ScreenOff.Margin = new Thickness(0, 340, 0, 0);
            }

            Flag_EditingSetting = true;
            Setting_ScreenOff_Visibility = Visibility.Visible;
            tbox_settingScreenOff.Select(tbox_settingScreenOff.Text.Length, 0);
            tbox_settingScreenOff.Focus();
        }

        private Thread Thread_Set_ScreenOff = null;
        /// <summary>
        /// Unlike the brightness handlers, the send runs on a worker through
        /// Set_CurrentStatus_InThread, so the UI thread is not held. Flag_ApplyingSetting is raised
        /// first, and the worker clears it.
        /// </summary>
        private void ChkBox_screenOff_Checked(object sender, RoutedEventArgs e)
        {
            if (Flag_InitLoading || Flag_ApplyingSetting)
            {
                return;
            }
            Helpers.Log("screenOff_Checked");

            IsEnable_ScreenOffAfterIdle = true;
            Flag_ApplyingSetting = true;
            Set_CurrentStatus_InThread(Thread_Set_ScreenOff, Set_ScreenOff_Proc, IsEnable_ScreenOffAfterIdle);
            Send_ActionData("OLED Care_NB_ScreenOff_On");
        }

        private void ChkBox_screenOff_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Flag_InitLoading || Flag_ApplyingSetting)
            {
                return;
            }
            Helpers.Log("screenOff_Unchecked");

            IsEnable_ScreenOffAfterIdle = false;
            Flag_ApplyingSetting = true;
            Set_CurrentStatus_InThread(Thread_Set_ScreenOff, Set_ScreenOff_Proc, IsEnable_ScreenOffAfterIdle);
            Send_ActionData("OLED Care_NB_ScreenOff_Off");
        }

        /// <summary>
        /// Worker body. It sends a command such as "Set_ScreenOff;On;10" with the committed
        /// minutes, logs the reply and clears Flag_ApplyingSetting under SyncObject, then waits 3
        /// seconds before stopping the animation. The flag is cleared before the wait, so the poll
        /// and other handlers can proceed during it.
        /// </summary>
        private void Set_ScreenOff_Proc(bool setTo)
        {
            byte[] reply;

            reply = SendData("Set_ScreenOff;" + (setTo ? "On" : "Off") + ";" + IdleMinutes_ScreenOff);
            if (reply.Length != 0)
            {
                try
                {
                    string scanResult = Encoding.UTF8.GetString(reply);
                    Helpers.Log("Set_ScreenOff to " + (setTo ? "On" : "Off") + " after " + IdleMinutes_ScreenOff + " minutes : " + scanResult);
                }
                catch (Exception ee)
                {
                    Helpers.Log(ee.Message);
                }
            }
            // SyncObject serializes this write with the dark-mode handlers, which read and set the
            // same flag under that lock.
            lock (SyncObject)
            {
                Flag_ApplyingSetting = false;
            }
            SpinWait.SpinUntil(() => false, 3000);
            AnimationControl(Flag_ApplyingSetting, false);
        }

        private Thread Thread_Set_PixelShift = null;
        /// <summary>
        /// Opens the pixel-shift popup. Unlike the other two openers, it leaves the popup's margin
        /// as the layout set it.
        /// </summary>
        private void Btn_pixelShiftSetting_Click(object sender, RoutedEventArgs e)
        {
            Flag_EditingSetting = true;
            Setting_PixelShift_Visibility = Visibility.Visible;
            tbox_settingPixelShift.Select(tbox_settingPixelShift.Text.Length, 0);
            tbox_settingPixelShift.Focus();
        }

        /// <summary>
        /// Runs synchronously on the UI thread, like brightness-down. It sends "Set_PixelShift;On;"
        /// plus the committed minutes, for example "Set_PixelShift;On;3".
        /// </summary>
        private void ChkBox_pixelShift_Checked(object sender, RoutedEventArgs e)
        {
            if (Flag_InitLoading || Flag_ApplyingSetting)
            {
                return;
            }
            IsEnable_PixelShift = true;
            Flag_ApplyingSetting = true;
            AnimationControl(Flag_ApplyingSetting, false);
            var reply = SendData("Set_PixelShift;On;" + IdleMinutes_PixelShift);
            if (reply.Length != 0)
            {
                try
                {
                    string scanResult = Encoding.UTF8.GetString(reply);
                    Helpers.Log("Set_PixelShift to On after " + IdleMinutes_PixelShift + " minutes : " + scanResult);
                }
                catch (Exception ee)
                {
                }
            }
            Flag_ApplyingSetting = false;
            AnimationControl(Flag_ApplyingSetting, false);
            Send_ActionData("OLED Care_NB_PixelShift_On");
        }
        /// <summary>
        /// Mirror of the checked handler, sending "Set_PixelShift;Off;" with the same minutes.
        /// </summary>
        private void ChkBox_pixelShift_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Flag_InitLoading || Flag_ApplyingSetting)
            {
                return;
            }
            IsEnable_PixelShift = false;
            Flag_ApplyingSetting = true;
            AnimationControl(Flag_ApplyingSetting, false);
            var reply = SendData("Set_PixelShift;Off;" + IdleMinutes_PixelShift);
            if (reply.Length != 0)
            {
                try
                {
                    string scanResult = Encoding.UTF8.GetString(reply);
                    Helpers.Log("Set_PixelShift to Off after " + IdleMinutes_PixelShift + " minutes : " + scanResult);
                }
                catch (Exception ee) { }
            }
            Flag_ApplyingSetting = false;
            AnimationControl(Flag_ApplyingSetting, false);
            Send_ActionData("OLED Care_NB_PixelShift_Off");
        }
        #endregion

        /// <summary>
        /// Shows the pixel-care player window, which DataCenter._UC_PlayPixelCare keeps across
        /// clicks. The first click creates it, loads its resources and subscribes the media-end and
        /// Yes handlers once. Later clicks reload resources. If the primary screen's width or
        /// height differs from the window's stored mainScreen, the window is closed and rebuilt.
        /// Exceptions are logged.
        /// </summary>
        private void Btn_displayCare_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsInitialized)
            {
                try
                {
                    if (DataCenter._UC_PlayPixelCare == null)
                    {
                        DataCenter._UC_PlayPixelCare = new UC_PlayPixelCare();
                        DataCenter._UC_PlayPixelCare.LoadResource();
                        DataCenter._UC_PlayPixelCare.Auto_Prepare.MediaEnded += Auto_Prepare_MediaEnded;
                        DataCenter._UC_PlayPixelCare.btn_Yes.Click += Btn_Yes_Click;
                    }
                    else
                    {
                        DataCenter._UC_PlayPixelCare.LoadResource();
                        var screen_old = DataCenter._UC_PlayPixelCare.mainScreen;
                        var screen_cur = System.Windows.Forms.Screen.PrimaryScreen;
                        if ((screen_old.Bounds.Width != screen_cur.Bounds.Width) || (screen_old.Bounds.Height != screen_cur.Bounds.Height))
                        {
                            // Handlers are removed before Close, so the old window no longer calls
                            // back into this control.
                            DataCenter._UC_PlayPixelCare.Auto_Prepare.MediaEnded -= Auto_Prepare_MediaEnded;
                            DataCenter._UC_PlayPixelCare.btn_Yes.Click -= Btn_Yes_Click;
                            DataCenter._UC_PlayPixelCare.Close();
                            DataCenter._UC_PlayPixelCare = new UC_PlayPixelCare();
                            DataCenter._UC_PlayPixelCare.Auto_Prepare.MediaEnded += Auto_Prepare_MediaEnded;
                            DataCenter._UC_PlayPixelCare.btn_Yes.Click += Btn_Yes_Click;
                        }
                    }
                    Send_ActionData("OLED Care_DisplayCareVideo_Click");
                    DataCenter._UC_PlayPixelCare.Show();
                }
                catch (Exception ex) { Helpers.Log(ex.Message ?? ""); }
            }

        }

        /// <summary>
        /// Closes the player and collapses its warning view; any exception is swallowed.
        /// </summary>
        private void Btn_Yes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DataCenter._UC_PlayPixelCare != null)
                {
                    DataCenter._UC_PlayPixelCare.Close();
                    DataCenter._UC_PlayPixelCare.vb_WarningView.Visibility = Visibility.Collapsed;
                }
            }
            catch { }
        }

        /// <summary>
        /// When the prepare media ends, the player closes and ShowFinishView shows the finished
        /// message for 5 seconds; exceptions are swallowed.
        /// </summary>
        private async void Auto_Prepare_MediaEnded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DataCenter._UC_PlayPixelCare != null)
                {
                    DataCenter._UC_PlayPixelCare.Close();
                }
                await ShowFinishView();
            }
            catch { }
        }


        /// <summary>
        /// Replaces supportModels with a new instance. If OLEDCareData.dat exists under Path_Data,
        /// it is read and deserialized as JSON. If the file is absent or a read or parse exception
        /// occurs, the instance from the first line stays. Callers read the field rather than the
        /// return value.
        /// </summary>
        private SupportModels LoadSupportList()
        {
            supportModels = new SupportModels();

            try
            {
                if (File.Exists(DataCenter.PlatformInfo.Path_Data + "OLEDCareData.dat"))
                {
                    var jsonString = C_File.GetFileContent($"{DataCenter.PlatformInfo.Path_Data}OLEDCareData.dat");
                    supportModels = EX_JSON.JSONDeSerializer<SupportModels>(jsonString);
                }
            }
            catch { }

            return supportModels;
        }


        #region Win11 Hide Taskbar
        private Thread Thread_Set_HideTaskbar = null;

        /// <summary>
        /// Same worker pattern as screen-off. It raises Flag_ApplyingSetting, sends Set_HideTaskbar
        /// on a new thread and reports the action without waiting for the send.
        /// </summary>
        private void ChkBox_hideTaskbar_Checked(object sender, RoutedEventArgs e)
        {
            if (Flag_InitLoading || Flag_ApplyingSetting)
            {
                return;
            }
            Helpers.Log("hideTaskbar_Checked");

            IsEnable_HideTaskbar = true;

            Flag_ApplyingSetting = true;

            Set_CurrentStatus_InThread(Thread_Set_HideTaskbar, Set_HideTaskbar_Proc, IsEnable_HideTaskbar);
            Send_ActionData("OLED Care_HideTaskbar_On");
        }

        private void ChkBox_hideTaskbar_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Flag_InitLoading || Flag_ApplyingSetting)
            {
                return;
            }
            Helpers.Log("hideTaskbar_Unchecked");

            IsEnable_HideTaskbar = false;

            Flag_ApplyingSetting = true;

            Set_CurrentStatus_InThread(Thread_Set_HideTaskbar, Set_HideTaskbar_Proc, IsEnable_HideTaskbar);
            Send_ActionData("OLED Care_HideTaskbar_Off");
        }

        /// <summary>
        /// Worker body. It sends "Set_HideTaskbar;On" or "Set_HideTaskbar;Off" with no minutes and
        /// logs the reply. It then clears the flag under SyncObject and stops the animation after 3
        /// seconds.
        /// </summary>
        private void Set_HideTaskbar_Proc(bool setTo)
        {
            var reply = SendData("Set_HideTaskbar;" + (setTo ? "On" : "Off"));

            if (reply.Length != 0)
            {
                try
                {
                    string scanResult = Encoding.UTF8.GetString(reply);
                    Helpers.Log("Set_HideTaskbar to " + (setTo ? "On" : "Off") + ": " + scanResult);
                }
                catch (Exception ee)
                {
                    Helpers.Log(ee.Message);
                }
            }
            lock (SyncObject)
            {
                Flag_ApplyingSetting = false;
            }
            SpinWait.SpinUntil(() => false, 3000);
            AnimationControl(Flag_ApplyingSetting, false);
        }

        #endregion

        #region Win11 DarkMode
        private Thread Thread_Set_DarkMode = null;

        private readonly object DarkModeSyncObject = new object();
        /// <summary>
        /// Latest dark-mode value the user asked for that has not yet been sent. The checkbox
        /// handlers write it and Set_DarkMode_Proc takes it, both under SyncObject.
        /// </summary>
        private bool? Pending_DarkMode_SetTo = null;
        private bool? PendingDarkModeState = null;
        private bool Flag_DarkModeApplying = false;

        /// <summary>
        /// Coalesces rapid toggles. The requested value is recorded in Pending_DarkMode_SetTo, but
        /// a worker starts only if no apply is in progress; a running Set_DarkMode_Proc picks up
        /// the latest request when it finishes. The handler is ignored during the first load and
        /// while a poll result is applied, so UpdateAll's checkbox changes don't echo back.
        /// </summary>
        private void ChkBox_darkMode_Checked(object sender, RoutedEventArgs e)
        {
            if (Flag_InitLoading || Flag_UpdatingStatus)
            {
                return;
            }
            Helpers.Log("darkMode_Checked");

            IsEnable_DarkMode = true;

            bool shouldStart = false;

            // SyncObject is static, so this lock is shared with every instance and with the code
            // that supplies SyncObject.
            lock (SyncObject)
            {
                Pending_DarkMode_SetTo = true;
                // If another apply holds the flag, possibly for a different feature, only the
                // pending value is stored and no worker is started here.
                if (!Flag_ApplyingSetting)
                {
                    Flag_ApplyingSetting = true;
                    shouldStart = true;
                }
            }
            if (shouldStart)
            {
                Set_CurrentStatus_InThread(Thread_Set_DarkMode, Set_DarkMode_Proc, true);
            }

            Send_ActionData("OLED Care_DarkMode_On");
        }

        private void ChkBox_darkMode_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Flag_InitLoading || Flag_UpdatingStatus)
            {
                return;
            }
            Helpers.Log("darkMode_Unchecked");

            IsEnable_DarkMode = false;

            bool shouldStart = false;

            lock (SyncObject)
            {
                Pending_DarkMode_SetTo = false;
                if (!Flag_ApplyingSetting)
                {
                    Flag_ApplyingSetting = true;
                    shouldStart = true;
                }
            }
            if (shouldStart)
            {
                Set_CurrentStatus_InThread(Thread_Set_DarkMode, Set_DarkMode_Proc, false);
            }

            Send_ActionData("OLED Care_DarkMode_Off");
        }

        /// <summary>
        /// Sends Set_DarkMode, then under SyncObject checks whether a different value was requested
        /// meanwhile. Example: check then a quick uncheck sends On, finds pending false and sends
        /// Off next. Check, uncheck and check again sends only On, because the pending true matches
        /// the value just sent.
        /// </summary>
        private void Set_DarkMode_Proc(bool setTo)
        {
            var reply = SendData("Set_DarkMode;" + (setTo ? "On" : "Off"));
            if (reply.Length != 0)
            {
                try
                {
                    string scanResult = Encoding.UTF8.GetString(reply);
                    Console.WriteLine("Set_DarkMode to " + (setTo ? "On" : "Off") + ": " + scanResult);
                    Helpers.Log("Set_DarkMode to " + (setTo ? "On" : "Off") + ": " + scanResult);
                }
                catch (Exception ee)
                {
                    Helpers.Log(ee.Message);
                }
            }
            bool shouldApply = false;
            bool shouldClear = false;
            bool applyAfter = false;

            lock (SyncObject)
            {
                // Compares against setTo, the value just sent, not against IsEnable_DarkMode.
                if (Pending_DarkMode_SetTo.HasValue && Pending_DarkMode_SetTo.Value != setTo)
                {
                    applyAfter = Pending_DarkMode_SetTo.Value;
                    Pending_DarkMode_SetTo = null;
                    IsEnable_DarkMode = applyAfter;
                    shouldApply = true;
                }
                else
                {
                    Pending_DarkMode_SetTo = null;
                    shouldClear = true;
                }
            }
            SpinWait.SpinUntil(() => false, 3000);
            if (shouldApply)
            {
                // Chains to the next send with Flag_ApplyingSetting still set; returning here
                // skips the animation stop below, so the animation keeps running.
                Set_CurrentStatus_InThread(Thread_Set_DarkMode, Set_DarkMode_Proc, applyAfter);
                return;
            }
            else if (shouldClear)
            {
                lock (SyncObject)
                {
                    Flag_ApplyingSetting = false;
                }
            }

            // Reached only on the clear path, where the flag is now false, so this stops the
            // animation.
            AnimationControl(Flag_ApplyingSetting, false);
        }
        #endregion

        #endregion

        #region MNT
        /// <summary>
        /// Returns true as soon as one connected monitor's DeviceID is contained in the DeviceID of
        /// a support entry whose Platform is "MNT". An empty monitor ID would match any MNT entry.
        /// The list is loaded first if needed; with no list the result is false.
        /// </summary>
        public bool CheckMNTDevice()
        {
            bool isMNTDevice = false;

            if (supportModels.oledDatas == null)
            {
                LoadSupportList();
            }

            if (supportModels.oledDatas != null)
            {
                int loopCount = DataCenter.PlatformInfo.MonitorInfo.Count;
                for (int i = 0; i < loopCount; i++)
                {
                    string str_MonitorHardwareId = DataCenter.PlatformInfo.MonitorInfo[i].DeviceID;
                    isMNTDevice = supportModels.oledDatas.Any((x) => x.Platform.Equals("MNT") && x.DeviceID.Contains(str_MonitorHardwareId));
                    if (isMNTDevice) break;
                }
            }

            return isMNTDevice;
        }

        /// <summary>
        /// Reads the selected monitor's current settings into the MNT controls. It asks for the
        /// connected model indexes as a comma-separated list and retries while any entry is "0" or
        /// empty. For the first index that matches an MNT entry named in lb_DeviceName, it reads
        /// the pixel-shift speed and static-screen detection and shows the MNT panel. Otherwise it
        /// shows the USB tips.
        /// </summary>
        public void CheckStatus_MNT()
        {
            string[] arr_ModelIndex = null; ;
            try
            {
                if (supportModels.oledDatas == null)
                {
                    LoadSupportList();
                }

                if (supportModels.oledDatas != null)
                {
                    var modelIndexText = Encoding.UTF8.GetString(C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetMonitor_MondelIndex));
                    arr_ModelIndex = modelIndexText.Split(',');

                    // Up to five more queries, 50 ms apart. Example: a reply of "3,0" triggers the
                    // retries, and if every retry still contains a zero, the last reply is used
                    // anyway.
                    if (arr_ModelIndex.Any(x => x.Equals("0") || string.IsNullOrEmpty(x)))
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            SpinWait.SpinUntil(() => false, 50);
                            modelIndexText = Encoding.UTF8.GetString(C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetMonitor_MondelIndex));
                            arr_ModelIndex = modelIndexText.Split(',');

                            if (!arr_ModelIndex.Any(x => x.Equals("0") || string.IsNullOrEmpty(x)))
                            {
                                break;
                            }
                        }
                    }

                    // A non-matching index shows the USB tips, but a later matching index still
                    // switches to the MNT panel and stops the loop. The final state therefore
                    // reflects whether any index matched.
                    for (int i = 0; i < arr_ModelIndex.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(arr_ModelIndex[i]))
                        {
                            // Convert.ToInt16 throws on a non-numeric index, which ends the method
                            // in the outer catch with the controls as last set.
                            if (supportModels.oledDatas.Any(x => x.Platform.Equals("MNT") && x.ModelName.Equals(lb_DeviceName.Content.ToString()) && x.ModelIndex == Convert.ToInt16(arr_ModelIndex[i])))
                            {
                                var PS = Encoding.UTF8.GetString(SendData(DataCenter.CMD_Get_MNT_PixelShift, lb_DeviceName.Content.ToString()));
                                // Replies other than "0", "1" or "2" leave the radio buttons as
                                // they were.
                                switch (PS)
                                {
                                    case "0":
                                        rb_Slow.IsChecked = true;
                                        break;
                                    case "1":
                                        rb_Normal.IsChecked = true;
                                        break;
                                    case "2":
                                        rb_Fast.IsChecked = true;
                                        break;
                                }

                                SpinWait.SpinUntil(() => false, 500);

                                var SD = Encoding.UTF8.GetString(SendData(DataCenter.CMD_Get_MNT_StaticScreenDetectopn, lb_DeviceName.Content.ToString()));
                                // Only "0" and "1" change the checkbox; any other reply leaves it
                                // as it was.
                                switch (SD)
                                {
                                    case "0":
                                        chkBox_ScreenDetction.IsChecked = false;
                                        break;
                                    case "1":
                                        chkBox_ScreenDetction.IsChecked = true;
                                        break;
                                }
                                Grid_Public_Bottom_MNT.Visibility = Visibility.Visible;
                                Grid_Public_Bottom_USBTips.Visibility = Visibility.Collapsed;
                                break;
                            }
                            else
                            {
                                Grid_Public_Bottom_MNT.Visibility = Visibility.Collapsed;
                                Grid_Public_Bottom_USBTips.Visibility = Visibility.Visible;
                            }

                        }
                        else
                        {
                            Grid_Public_Bottom_MNT.Visibility = Visibility.Collapsed;
                            Grid_Public_Bottom_USBTips.Visibility = Visibility.Visible;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Rebuilds the device selector. For each connected monitor it finds support entries whose
        /// DeviceID is contained in the monitor's hardware ID, collects distinct model names in
        /// tmlist, and creates one radio button per name. For one specific hardware ID, the model
        /// is found by querying model indexes from the device instead of taking the entry's own
        /// name.
        /// </summary>
        public void CreateSelectDeviceIcon()
        {
            SP_SelectIcon.Children.Clear();
            List<TempModel> tmlist = new List<TempModel>();
            if (supportModels.oledDatas == null)
            {
                LoadSupportList();
            }

            if (supportModels.oledDatas != null)
            {
                int loopCount = DataCenter.PlatformInfo.MonitorInfo.Count;

                for (int i = 0; i < loopCount; i++)
                {
                    for (int j = 0; j < supportModels.oledDatas.Count; j++)
                    {
                        string str_MonitorHardwareId = DataCenter.PlatformInfo.MonitorInfo[i].DeviceID;
                        // For an ordinary match, the entry's name is added if new and the scan for
                        // this monitor stops. If the name is already listed, the scan goes on, so
                        // that monitor can still add a later entry's name.
                        if (str_MonitorHardwareId.Contains(supportModels.oledDatas[j].DeviceID))
                        {
                            // This ID triggers the same index query and retry as CheckStatus_MNT.
                            if (str_MonitorHardwareId.Equals("PELRAVEL3DD2"))
                            {
                                var modelIndexText = Encoding.UTF8.GetString(C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetMonitor_MondelIndex));
                                string[] arr_ModelIndex = modelIndexText.Split(',');

                                if (arr_ModelIndex.Any(x => x.Equals("0") || string.IsNullOrEmpty(x)))
                                {
                                    for (int cnt = 0; cnt < 5; cnt++)
                                    {
                                        SpinWait.SpinUntil(() => false, 50);
                                        modelIndexText = Encoding.UTF8.GetString(C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetMonitor_MondelIndex));
                                        arr_ModelIndex = modelIndexText.Split(',');

                                        if (!arr_ModelIndex.Any(x => x.Equals("0") || string.IsNullOrEmpty(x)))
                                        {
                                            break;
                                        }
                                    }
                                }

                                // If any index is still "0" or empty after the retries, nothing is
                                // added for this entry.
                                if (!arr_ModelIndex.Any(x => x.Equals("0") || string.IsNullOrEmpty(x)))
                                {
                                    for (int k = 0; k < arr_ModelIndex.Length; k++)
                                    {
                                        // The lookup matches ModelIndex across all entries,
                                        // whatever their Platform or DeviceID. Every path breaks
                                        // once an entry is found, so at most one name is added per
                                        // support entry, and a duplicate name ends the search.
                                        Model modelInfoModel = supportModels.oledDatas.FirstOrDefault(x => x.ModelIndex == Convert.ToInt16(arr_ModelIndex[k]));

                                        if (modelInfoModel != null)
                                        {
                                            TempModel model = new TempModel()
                                            {
                                                ModelName = modelInfoModel.ModelName,
                                                Platform = modelInfoModel.Platform
                                            };

                                            if (tmlist.Count > 0 && tmlist.Any(x => x.ModelName.Equals(model.ModelName)))
                                            {
                                                break;
                                            }

                                            if (tmlist.Count == 0)
                                            {
                                                tmlist.Add(model);
                                                break;
                                            }
                                            else
                                            {
                                                if (!tmlist.Any(x => x.ModelName == model.ModelName))
                                                {
                                                    tmlist.Add(model);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                TempModel model = new TempModel()
                                {
                                    ModelName = supportModels.oledDatas[j].ModelName,
                                    Platform = supportModels.oledDatas[j].Platform
                                };

                                if (tmlist.Count == 0)
                                {
                                    tmlist.Add(model);
                                    break;
                                }
                                else
                                {
                                    if (!tmlist.Any(x => x.ModelName == model.ModelName))
                                    {
                                        tmlist.Add(model);
                                        break;
                                    }
                                }
                            }
                        }

                    }
                }

                // Example: names NB and X give two visible buttons, with the first tagged
                // "Laptops" and checked. A single name gives one hidden, checked button, so a
                // device is still selected without a visible choice.
                for (int i = 0; i < tmlist.Count(); i++)
                {
                    RadioButton rb = new RadioButton();
                    rb.Margin = new Thickness(0, 0, 30, 0);
                    rb.GroupName = "SelectIcon";

                    // A model named "NB" becomes the laptop entry with tag "Laptops", which
                    // Rb_Checked recognises.
                    if (tmlist[i].ModelName.Equals("NB"))
                    {
                        rb.Tag = "Laptops";
                        rb.Style = TryFindResource("Style_OLEDCare_ic_SelectNB") as Style;
                    }
                    else
                    {
                        rb.Tag = tmlist[i].ModelName;
                        rb.Style = TryFindResource("Style_OLEDCare_ic_SelectMNT") as Style;
                    }

                    // Subscribed before IsChecked is set, so checking the first button runs
                    // Rb_Checked at once and fills the bottom panels.
                    rb.Checked += Rb_Checked;

                    if (i == 0)
                    {
                        rb.IsChecked = true;
                    }

                    if (tmlist.Count() == 1)
                    {
                        rb.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        rb.Visibility = Visibility.Visible;
                    }

                    SP_SelectIcon.Children.Add(rb);
                }
            }
        }

        /// <summary>
        /// Switches the bottom panel to the chosen device. "Laptops" shows the laptop panel. Any
        /// other tag becomes the device name and shows the MNT panel. The first entry whose
        /// ModelName contains the tag picks the single (PanelProtect 1) or multi panel-protect
        /// controls, and the device's current settings are then read.
        /// </summary>
        private void Rb_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;

            if (rb.Tag.ToString().Equals("Laptops"))
            {
                lb_DeviceName.Content = "Laptops";
                Grid_Public_Bottom_NB.Visibility = Visibility.Visible;
                Grid_Public_Bottom_MNT.Visibility = Visibility.Collapsed;
                Grid_Public_Bottom_USBTips.Visibility = Visibility.Collapsed;

            }
            else
            {
                // The label must be set before CheckStatus_MNT, which matches entries and
                // addresses commands by this text.
                lb_DeviceName.Content =rb.Tag.ToString();
                Grid_Public_Bottom_NB.Visibility = Visibility.Collapsed;
                Grid_Public_Bottom_MNT.Visibility = Visibility.Visible;


                if (supportModels.oledDatas == null)
                {
                    LoadSupportList();
                }

                // Contains, not equality: a tag that is a substring of several model names takes
                // the first of them.
                var item = supportModels.oledDatas.FirstOrDefault(x => x.ModelName.Contains(rb.Tag.ToString()));

                if (item != null && item.PanelProtect == 1)
                {
                    SP_SingleProtectFunc.Visibility = Visibility.Visible;
                    SP_MultiProtectFunc.Visibility = Visibility.Collapsed;
                }
                else
                {
                    SP_SingleProtectFunc.Visibility = Visibility.Collapsed;
                    SP_MultiProtectFunc.Visibility = Visibility.Visible;
                }
                CheckStatus_MNT();
            }
        }

        /// <summary>
        /// Lets other threads request a UI rebuild; the work is queued to the dispatcher and this
        /// returns immediately.
        /// </summary>
        public void eventUpdateUI()
        {
            Action ac = () => { UpdateUI(); };
            Dispatcher.BeginInvoke(ac, null);
        }

        /// <summary>
        /// Reapplies the layout for the current platform and the EVA title icon visibility on the
        /// dispatcher; the other images are left as they were.
        /// </summary>
        public void eventUpdateStyle()
        {
            Action ac = () =>
            {
                Layout.ChangeToSelectedLayout(this, DataCenter.PlatformInfo.UI_Platform);

                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case Enum_PlatformId.Whitley:
                    case Enum_PlatformId.EVA:
                        image_EVATitleIcon.Visibility = Visibility.Visible;
                        break;

                    default:
                        image_EVATitleIcon.Visibility = Visibility.Collapsed;
                        break;
                }
            };
            Dispatcher.BeginInvoke(ac, null);
        }

        /// <summary>
        /// Chooses the layout. Laptops get the public layout with a device selector only when a
        /// supported MNT monitor is connected, and the single-laptop layout otherwise. Other
        /// platforms always get the public layout and rebuild the selector and the registry-backed
        /// checkboxes.
        /// </summary>
        public async void UpdateUI()
        {
            if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Laptops)
            {
                if (CheckMNTDevice())
                {
                    Grid_SingleNB.Visibility = Visibility.Collapsed;
                    Grid_PublicConten.Visibility = Visibility.Visible;
                    CreateSelectDeviceIcon();
                    CheckPublicSelectItem();
                }
                else
                {
                    Grid_SingleNB.Visibility = Visibility.Visible;
                    Grid_PublicConten.Visibility = Visibility.Collapsed;
                }
                
            }
            else
            {
                Grid_SingleNB.Visibility = Visibility.Collapsed;
                Grid_PublicConten.Visibility = Visibility.Visible;
              
                // The 10-second wait runs on the thread pool and only when is_UCLoaded is false.
                // The flag is cleared below, so the first call after load builds at once and later
                // calls wait 10 seconds.
                await Task.Run(() =>
                {
                    if (!(is_UCLoaded))
                    {
                        SpinWait.SpinUntil(() => false, 10000);
                    }
                });

                CreateSelectDeviceIcon();
                CheckPublicSelectItem();
                is_UCLoaded = false;
            }

        }

        /// <summary>
        /// SendData(byte[], string) appends the device name, so the command carries the name of the
        /// monitor picked in the selector.
        /// </summary>
        private void ChkBox_ScreenDetction_Checked(object sender, RoutedEventArgs e)
        {
            SendData(DataCenter.CMD_Set_MNT_StaticScreenDetection_On, lb_DeviceName.Content.ToString());
            Send_ActionData("OLED Care_MNT_ScreenDetection_On");
        }
        private void ChkBox_ScreenDetction_Unchecked(object sender, RoutedEventArgs e)
        {
            SendData(DataCenter.CMD_Set_MNT_StaticScreenDetection_Off, lb_DeviceName.Content.ToString());
            Send_ActionData("OLED Care_MNT_ScreenDetection_Off");
        }

        /// <summary>
        /// Sends the slow pixel-shift command for the selected device and reports the action; the
        /// Normal and Fast handlers do the same with their own commands.
        /// </summary>
        private void Rb_Slow_Checked(object sender, RoutedEventArgs e)
        {
            SendData(DataCenter.CMD_Set_MNT_PixelShift_Slow, lb_DeviceName.Content.ToString());
            Send_ActionData("OLED Care_MNT_PixelShift_Slow");
        }

        private void Rb_Normal_Checked(object sender, RoutedEventArgs e)
        {
            SendData(DataCenter.CMD_Set_MNT_PixelShift_Normal, lb_DeviceName.Content.ToString());
            Send_ActionData("OLED Care_MNT_PixelShift_Normal");
        }

        private void Rb_Fast_Checked(object sender, RoutedEventArgs e)
        {
            SendData(DataCenter.CMD_Set_MNT_PixelShift_Fast, lb_DeviceName.Content.ToString());
            Send_ActionData("OLED Care_MNT_PixelShift_Fast");
        }

        /// <summary>
        /// Shows the short panel-protect warning and asks the main UI to show its popup mask;
        /// nothing is sent until OK.
        /// </summary>
        private void Btn_PanelProtectShort_Start_Click(object sender, RoutedEventArgs e)
        {
            Grid_MNTProtect_Short_WarringView.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
        }

        private void Btn_PanelProtectLong_Start_Click(object sender, RoutedEventArgs e)
        {
            Grid_MNTProtect_Long_WarringView.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
        }

        /// <summary>
        /// Cancel hides the warning and the mask without sending anything.
        /// </summary>
        private void Btn_MNT_Protect_Short_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Grid_MNTProtect_Short_WarringView.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void Btn_MNT_Protect_Long_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Grid_MNTProtect_Long_WarringView.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Sends the short panel-protect command for the selected device, then closes the warning
        /// and the mask and reports the action.
        /// </summary>
        private void Btn_MNT_Protect_Short_OK_Click(object sender, RoutedEventArgs e)
        {
            SendData(DataCenter.CMD_Set_MNT_PanelProtect_Short, lb_DeviceName.Content.ToString());
            Grid_MNTProtect_Short_WarringView.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            Send_ActionData("OLED Care_MNT_PanelProtect_Short");
        }

        private void Btn_MNT_Protect_Long_OK_Click(object sender, RoutedEventArgs e)
        {
            SendData(DataCenter.CMD_Set_MNT_PanelProtect_Long, lb_DeviceName.Content.ToString());
            Grid_MNTProtect_Long_WarringView.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            Send_ActionData("OLED Care_MNT_PanelProtect_Long");
        }

        /// <summary>
        /// Runs on the thread pool: shows the finished grid and the main UI mask, waits 5 seconds,
        /// then hides both. DelegateFinishView marshals each visibility change to the dispatcher.
        /// </summary>
        public async Task ShowFinishView()
        {
            await Task.Run(() =>
            {
                DelegateFinishView(Visibility.Visible);
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                SpinWait.SpinUntil(() => false, 5000);
                DelegateFinishView(Visibility.Collapsed);
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

            });
        }
        public void DelegateFinishView(Visibility visibility)
        {
            Action ac = () => { Grid_DisplayCareFinished.Visibility = visibility; };
            Dispatcher.BeginInvoke(ac, null);
        }

        /// <summary>
        /// Sets the public dark-mode and hide-taskbar boxes from registry values: 1 checks a box,
        /// any other value unchecks it. Changing IsChecked raises the boxes' Checked or Unchecked
        /// events, subject to their handlers' guards. Both values are read before either box is
        /// set, so a failing read leaves both unchanged.
        /// </summary>
        public void CheckPublicSelectItem()
        {
            try
            {
                int darkMode = C_Registry.GetKeyIntValue(@"Component\OLED Care\", "DarkMode");
                int hideTaskbar = C_Registry.GetKeyIntValue(@"Component\OLED Care\", "HideTaskbar");

                if (darkMode == 1)
                {
                    chkBox_darkMode_Public.IsChecked = true;
                }
                else
                {
                    chkBox_darkMode_Public.IsChecked = false;
                }

                if (hideTaskbar == 1)
                {
                    chkBox_hideTaskbar_Public.IsChecked = true;
                }
                else
                {
                    chkBox_hideTaskbar_Public.IsChecked = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// Reports a usage event. It keeps the bytes before index 8 of the shared
        /// DataCenter.CMD_ActionData, writes the UTF-8 name after them and sends the array to ID
        /// 9999. The shared array itself is resized, so "OLED Care_DarkMode_On" (21 bytes) leaves
        /// it 29 bytes long. Errors are ignored.
        /// </summary>
        private void Send_ActionData(string ActionDataName)
        {
            try
            {
                byte[] nameBytes = System.Text.Encoding.UTF8.GetBytes(ActionDataName);
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + nameBytes.Length);
                Array.Copy(nameBytes, 0, DataCenter.CMD_ActionData, 8, nameBytes.Length);

                C_Client.SendData(9999, DataCenter.CMD_ActionData);
            }
            catch { }
        }

        /// <summary>
        /// Sends the same commands as the Checked handlers above. A click on an already selected
        /// radio button raises Click but not Checked, so that case sends the command again.
        /// </summary>
        private void Rb_Slow_Click(object sender, RoutedEventArgs e)
        {
            SendData(DataCenter.CMD_Set_MNT_PixelShift_Slow, lb_DeviceName.Content.ToString());
            Send_ActionData("OLED Care_MNT_PixelShift_Slow");
        }

        private void Rb_Normal_Click(object sender, RoutedEventArgs e)
        {
            SendData(DataCenter.CMD_Set_MNT_PixelShift_Normal, lb_DeviceName.Content.ToString());
            Send_ActionData("OLED Care_MNT_PixelShift_Normal");
        }

        private void Rb_Fast_Click(object sender, RoutedEventArgs e)
        {
            SendData(DataCenter.CMD_Set_MNT_PixelShift_Fast, lb_DeviceName.Content.ToString());
            Send_ActionData("OLED Care_MNT_PixelShift_Fast");
        }

        /// <summary>
        /// Sends on or off from the box's state after the click; an unchecked or indeterminate box
        /// sends off.
        /// </summary>
        private void ChkBox_ScreenDetction_Click(object sender, RoutedEventArgs e)
        {
            if (chkBox_ScreenDetction.IsChecked == true)
            {
                SendData(DataCenter.CMD_Set_MNT_StaticScreenDetection_On, lb_DeviceName.Content.ToString());
                Send_ActionData("OLED Care_MNT_ScreenDetection_On");
            }
            else
            {
                SendData(DataCenter.CMD_Set_MNT_StaticScreenDetection_Off, lb_DeviceName.Content.ToString());
                Send_ActionData("OLED Care_MNT_ScreenDetection_Off");
            }
        }
        #endregion
    }
}
