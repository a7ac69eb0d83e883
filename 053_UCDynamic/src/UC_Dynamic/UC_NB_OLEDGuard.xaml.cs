using CS_CommonAPI;
using NB_Support;
using System;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using Localization = NB_Support.Localization;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_NB_OledGuard.xaml 的互動邏輯
    /// </summary>
    public partial class UC_NB_OledGuard : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Starting with an empty delegate lets OnPropertyChanged invoke the event with no null
        /// check, even when no binding has subscribed yet.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = delegate { };
        protected virtual void OnPropertyChanged(string prop)
        {
            // Listeners receive the literal string each setter passes, so a binding refreshes only
            // when that string equals the bound property's name.
            PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
        }

        /// <summary>用於lock當前正在進行API資料交換的處理序； lock代碼範圍應該包括先送出API取得資料，一直到收到respnse的時間，
        /// 其中可能包括許多可能被中斷的功能，例如Thread.Sleep()。<para></para>
        /// 由於屬於function-level的lock；因此若是有function沒有用lock括住，則有可能會收到不預期的結果。
        /// </summary>
        private static Object syncObject = new Object();
        /// <summary>
        /// The field is static, so every instance of this control locks on the same object.
        /// Replacing it through the setter means code that locked the old object and code that
        /// locks the new one no longer exclude each other.
        /// </summary>
        public static Object SyncObject { get => syncObject; set => syncObject = value; }
        /// <summary>
        /// MainEntry sets this and returns it.
        /// </summary>
        private int InitFeatures;

        /// <summary>
        /// The polling thread. Its loop keeps going only while this field refers to a running
        /// thread, so Unloaded ends polling by setting the field to null after interrupting it.
        /// </summary>
        private Thread Thread_GetCurrentStatus;
        /// <summary>
        /// Timer thread that hides the display-care finished panel once DisplayCareFinishedTimeout
        /// has passed. It is reused or recreated when the video ends.
        /// </summary>
        private Thread Thread_DisplayCareFinishedCounter;
        /// <summary>
        /// In milliseconds. 5000 keeps the finished panel up for five seconds.
        /// </summary>
        private int DisplayCareFinishedTimeout = 5000;

        private bool _isAnimationVisible;

        public bool IsAnimationVisible
        {
            get { return _isAnimationVisible; }
            set { _isAnimationVisible = value; OnPropertyChanged("IsAnimationVisible"); }
        }

        private double _scale_X = 0.5;
        public double Scale_X
        {
            get { return _scale_X; }
            set { _scale_X = value; OnPropertyChanged("Scale_X"); }
        }

        private double _scale_y = 0.5;
        public double Scale_Y
        {
            get { return _scale_y; }
            set { _scale_y = value; OnPropertyChanged("Scale_Y"); }
        }

        /// <summary>
        /// Created on demand by AnimationControl and replaced with a fresh instance in
        /// UserControl_Loaded.
        /// </summary>
        private AnimationControlClass animationControlClass;

        private System.Windows.Media.ScaleTransform _scaleTransform;
        public System.Windows.Media.ScaleTransform ScaleTransform
        {
            get { return _scaleTransform; }
            set { _scaleTransform = value; OnPropertyChanged("ScaleTransform"); }
        }

        private byte[] ShowOuterLineFlash = new byte[8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x01 };
        private byte[] CloseOuterLineFlash = new byte[8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x02 };
        private byte[] CMD_UPDATE_UI_SHOW = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };
        private byte[] CMD_UPDATE_UI_HIDE = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };

        /// <summary>
        /// Every call overwrites both show flags and UpdateString, so leaving out updateString
        /// clears any earlier text. ProgressValue changes only when a value is passed:
        /// AnimationControl(true, false) keeps the last progress. Callers pass Flag_InitLoading or
        /// Flag_ApplyingSetting as showAnimation, so the busy animation mirrors whichever of those
        /// flags they are tracking.
        /// </summary>
        private void AnimationControl(bool showAnimation, bool showPercentText, string updateString = "", int? progressValue = null)
        {
            if (this.animationControlClass == null)
            {
                animationControlClass = new AnimationControlClass();
            }
            animationControlClass.showAnimation = showAnimation;
            animationControlClass.showPercentText = showPercentText;
            animationControlClass.UpdateString = updateString;
            if (progressValue != null) { animationControlClass.ProgressValue = progressValue.Value; }
            if (showAnimation)
            {
                animationControlClass.StartAnimation();
            }
            else
            {
                animationControlClass.StopAnimation();
            }
        }

        private string GetAppVersion()
        {
            try
            {
                Windows.ApplicationModel.PackageVersion ver = Windows.ApplicationModel.Package.Current.Id.Version;
                return String.Format("{0}.{1}.{2}.{3}", ver.Major, ver.Minor, ver.Build, ver.Revision);
            }
            catch
            {
                return Assembly.GetEntryAssembly().GetName().Version.ToString();
            }
        }

        private Visibility _grid_Oled_Desc_Visibility;
        public Visibility Grid_Oled_Desc_Visibility
        {
            get { return _grid_Oled_Desc_Visibility; }
            set { _grid_Oled_Desc_Visibility = value; OnPropertyChanged("Grid_Oled_Desc_Visibility"); }
        }

        /// <summary>
        /// Read once in UserControl_Loaded to pick the first visibility of the Tobii group. After
        /// that, field 0 of each Get_All reply decides that visibility.
        /// </summary>
        private bool isSupportTobii;

        private Visibility _grid_DisplaySaver_Tobi_Visibility;
        public Visibility Grid_DisplaySaver_Tobi_Visibility
        {
            get { return _grid_DisplaySaver_Tobi_Visibility; }
            set { _grid_DisplaySaver_Tobi_Visibility = value; OnPropertyChanged("Grid_DisplaySaver_Tobi_Visibility"); }
        }

        /// <summary>
        /// Each IsEnable_* property holds the state the page believes the option has. It is kept
        /// apart from the checkbox's IsChecked, so UpdateAll can compare the polled value against
        /// both and decide whether the checkbox still has to be moved.
        /// </summary>
        private bool _isEnableTobii;
        public bool IsEnable_Tobii
        {
            get { return _isEnableTobii; }
            set { _isEnableTobii = value; OnPropertyChanged("IsEnable_Tobii"); }
        }

        /// <summary>
        /// A positive DisplayLCID selects that language explicitly; zero or less falls back to the
        /// current UI language. This overload always applies the light layout. When the resulting
        /// resource name contains zh-CN, it also replaces DataCenter.DisplayName with a one-element
        /// array holding the localized Str_LiveUpdate string, which is null if that resource is
        /// missing.
        /// </summary>
        public UC_NB_OledGuard()
        {
            InitializeComponent();
            Helpers.CleanLog();
            if (DataCenter.PlatformInfo.DisplayLCID > 0)
            {
                Localization.ChangeToSelectedLanguage(this, DataCenter.PlatformInfo.DisplayLCID);
            }
            else
            {
                Localization.ChangeToCurrentUILanguage(this);
            }

            if (Localization.GetCurrentUILanguageResourceName().IgnoreCaseContains("zh-CN"))
            {
                DataCenter.DisplayName = new string[] {
                    (string)TryFindResource("Str_LiveUpdate")
                };
            }

            Layout.ChangeToSelectedLayout(this, true);
        }

        /// <summary>
        /// Does the same language selection as the parameterless constructor, but takes the theme
        /// from the caller, logs each step and leaves DataCenter.DisplayName untouched.
        /// </summary>
        public UC_NB_OledGuard(bool LightTheme)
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
            Layout.ChangeToSelectedLayout(this, LightTheme);
        }

        /// <summary>
        /// Resets InitFeatures and returns it, so the result is always 0.
        /// </summary>
        public int MainEntry()
        {
            this.InitFeatures = 0;
            return this.InitFeatures;
        }

        /// <summary>
        /// The order matters. Flag_InitLoading is set before the polling thread starts, so the
        /// checkbox changes made while the first reply is handled hit handlers that return early
        /// and send nothing back. The Set_AutoUpdate;On command goes out only after the thread is
        /// already running.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Helpers.Log("UserControl_Loaded() start");
            DataCenter.Running = true;
            //遊戲內建初始化視窗大小為3264*1836，故需依照目前視窗大小做相對轉換設定。
            Scale_X = System.Windows.Application.Current.MainWindow.ActualWidth / 3264;
            // The main window's size is divided by the 3264×1836 design size. For a 1632×918
            // window, both factors come to 0.5, the same as the field defaults.
            Scale_Y = System.Windows.Application.Current.MainWindow.ActualHeight / 1836;
            ScaleTransform = new System.Windows.Media.ScaleTransform(Scale_X, Scale_Y);

            // Replaces any object created by earlier AnimationControl calls, so the animation
            // state starts fresh on each load.
            this.animationControlClass = new AnimationControlClass();

            /* 確認本機是否支援Tobii
             */
            if (this.isSupportTobii)
            {
                Grid_DisplaySaver_Tobi_Visibility = Visibility.Visible;
            }
            else
            {
                Grid_DisplaySaver_Tobi_Visibility = Visibility.Collapsed;
            }
            Helpers.Log("Setting Flag_InitLoading to true");
            // Cleared once a non-empty Get_All reply has been handled, whether it had nine fields
            // or fewer. An empty reply or an exception leaves the flag set, and the next pass
            // tries again while the handlers keep returning early.
            Flag_InitLoading = true;
            // Shows the busy animation, without percentage text, for as long as the first load
            // lasts.
            this.AnimationControl(Flag_InitLoading, false);
            // The thread runs UpdateAllInThread until Unloaded interrupts it and clears this
            // field.
            this.Thread_GetCurrentStatus = new Thread(UpdateAllInThread);
            this.Thread_GetCurrentStatus.Start();

            //開啟Auto update
            this.SendData("Set_AutoUpdate;On");

            Helpers.Log("UserControl_Loaded() finished");
        }

        /// <summary>
        /// Milliseconds the polling loop waits after each pass, including passes that were skipped.
        /// </summary>
        private int UpdatingStatusPause = 1000;
        /// <summary>
        /// Background loop. On each pass it either starts one Get_All exchange or, if any flag is
        /// set, does nothing, and then waits UpdatingStatusPause. Exceptions from UpdateAll are
        /// logged so the loop keeps running.
        /// </summary>
        private void UpdateAllInThread()
        {
            // The field is read again on every pass. Once Unloaded has nulled it, the loop ends at
            // the next check.
            while (this.Thread_GetCurrentStatus != null && this.Thread_GetCurrentStatus.ThreadState == ThreadState.Running)
            {
                // A pass is skipped while an editor is open, while a Set_ command is in flight, or
                // while the UI-thread half of the previous update is still queued. This keeps
                // Get_All results from overwriting values the user is changing.
                if (!this.Flag_EditingSetting
                    && !this.Flag_ApplyingSetting
                    && !this.Flag_UpdatingStatus)
                {
                    try
                    {
                        // This flag is cleared once the reply has been handled, inside the
                        // dispatched delegate or in the short-reply branch, or when Get_All fails.
                        // Until then, later passes of the loop only wait.
                        this.Flag_UpdatingStatus = true;
                        this.UpdateAll();
                    }
                    catch (Exception ex)
                    {
                        Helpers.Log(ex.Message);
                    }
                }

                try
                {
                    // The condition is never true, so SpinUntil always waits the full timeout. A
                    // ThreadInterruptedException raised by Unloaded during this wait is swallowed,
                    // and the loop condition then ends the thread.
                    SpinWait.SpinUntil(() => false, UpdatingStatusPause);
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Sends Get_All on the polling thread and blocks until the reply arrives. A reply with at
        /// least nine fields is handed to the UI thread, which applies it. Every path either clears
        /// Flag_UpdatingStatus or leaves that to the queued delegate, which lets the next pass poll
        /// again.
        /// </summary>
        private void UpdateAll()
        {
            byte[] result = this.SendData("Get_All");

            // An empty reply is logged as a failed Get_All and only clears Flag_UpdatingStatus.
            // The page keeps its current values.
            if (result.Length > 0)
            {
                string resString = "";
                try
                {
                    resString = Encoding.UTF8.GetString(result);
                    // A reply such as "On;On;5;Off;10;On;3;Off;On" splits into Tobii,
                    // BrightnessDown flag, BrightnessDown minutes, ScreenOff flag, ScreenOff
                    // minutes, PixelShift flag, PixelShift minutes, HideTaskbar flag and DarkMode
                    // flag, in that order.
                    string[] scanResultArray = resString.Split(';');
                    // Fields past the ninth are ignored. A shorter reply is not applied at all; it
                    // only clears the flags in the else branch below.
                    if (scanResultArray.Length >= 9)
                    {
                        // BeginInvoke queues the UI work and returns at once, so UpdateAll
                        // finishes while Flag_UpdatingStatus is still true. The loop sends no
                        // further Get_All until this delegate has run and cleared the flag. The
                        // delegate reads scanResultArray through the closure.
                        Dispatcher.BeginInvoke(new Action(delegate
                        {
                            int scanResultAsInt = 0;

                            #region 取得 Tobii
                            // Field 0 has three outcomes, all compared ignoring case. "null" hides
                            // the Tobii group. "On" or "1" shows the group and enables the option.
                            // Any other text shows the group and disables the option; "off" and
                            // "0" both do that.
                            if (scanResultArray[0].IgnoreCaseEquals("null"))
                            {
                                if (Grid_DisplaySaver_Tobi_Visibility == Visibility.Visible)
                                {
                                    Grid_DisplaySaver_Tobi_Visibility = Visibility.Collapsed;
                                }
                            }
                            else if (scanResultArray[0].IgnoreCaseEquals("On")
                                || scanResultArray[0].IgnoreCaseEquals("1"))
                            {
                                if (Grid_DisplaySaver_Tobi_Visibility == Visibility.Collapsed)
                                {
                                    Grid_DisplaySaver_Tobi_Visibility = Visibility.Visible;
                                }

                                // Acts only when the property disagrees with the device. If the
                                // checkbox already matches, only the property is corrected.
                                // Otherwise, setting IsChecked raises the Checked event. When that
                                // runs ChkBox_tobi_Checked during the first load, the handler
                                // returns early, which is why the property is set here directly in
                                // that case. After the load, the handler sets the property itself
                                // and sends Set_Tobii;On.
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
                                        if (this.Flag_InitLoading)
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

                                // Mirror of the enable branch. A device value other than On or 1
                                // turns a page that shows Tobii enabled back to disabled, by the
                                // same checkbox-or-property rules.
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
                                        if (this.Flag_InitLoading)
                                        {
                                            IsEnable_Tobii = false;
                                        }
                                    }
                                }
                            }

                            #endregion

                            #region 取得 BrightnessDown

                            // BrightnessDown follows the same reconcile pattern as Tobii: nothing
                            // happens when the property already agrees with field 1. Any value
                            // other than On or 1 counts as off.
                            if (scanResultArray[1].IgnoreCaseEquals("On")
                                || scanResultArray[1].IgnoreCaseEquals("1"))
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
                                        if (this.Flag_InitLoading)
                                        {
                                            IsEnable_BrightnessDown = true;
                                        }
                                    }
                                }
                            }
                            else if (IsEnable_BrightnessDown)
                            {
                                if (chkBox_brightnessDown.IsChecked == false)
                                {
                                    IsEnable_BrightnessDown = false;
                                }
                                else
                                {
                                    Helpers.Log("Setting BrightnessDown to false");
                                    chkBox_brightnessDown.IsChecked = false;
                                    if (this.Flag_InitLoading)
                                    {
                                        IsEnable_BrightnessDown = false;
                                    }
                                }
                            }

                            // Field 2 is applied only if it parses as an integer, but the raw
                            // string is stored. "07" is kept as "07" and, because the comparison
                            // is by string, counts as a change from "7". Both the committed
                            // minutes and the editor text are replaced.
                            if (Int32.TryParse(scanResultArray[2], out scanResultAsInt))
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

                            #endregion

                            #region 取得 ScreenOff

                            // ScreenOff uses field 3 with the same reconcile pattern as the
                            // options above.
                            if (scanResultArray[3].IgnoreCaseEquals("On")
                                || scanResultArray[3].IgnoreCaseEquals("1"))
                            {
                                if (!IsEnable_ScreenOffAfterIdle)
                                {
                                    if (chkBox_screenOff.IsChecked == true)
                                    {
                                        IsEnable_ScreenOffAfterIdle = true;
                                    }
                                    else
                                    {
                                        Helpers.Log("Setting ScreenOff to true");
                                        chkBox_screenOff.IsChecked = true;
                                        if (this.Flag_InitLoading)
                                        {
                                            IsEnable_ScreenOffAfterIdle = true;
                                        }
                                    }
                                }
                            }
                            else if (IsEnable_ScreenOffAfterIdle)
                            {
                                if (chkBox_screenOff.IsChecked == false)
                                {
                                    IsEnable_ScreenOffAfterIdle = false;
                                }
                                else
                                {
                                    Helpers.Log("Setting ScreenOff to false");
                                    chkBox_screenOff.IsChecked = false;
                                    if (this.Flag_InitLoading)
                                    {
                                        IsEnable_ScreenOffAfterIdle = false;
                                    }
                                }
                            }

                            // Field 4 is taken only while ScreenOff is enabled after the step
                            // above. A reply of "Off;15" leaves the previous minutes in place.
                            if (Int32.TryParse(scanResultArray[4], out scanResultAsInt)
                                && IsEnable_ScreenOffAfterIdle)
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

                            #endregion

                            #region 取得 PixelShift

                            // The checkbox is set before it is tested, so the test sees it checked
                            // and IsEnable_PixelShift is set directly. The assignment raises the
                            // Checked event. Outside the first load and any apply in progress, the
                            // handler it reaches sends Set_PixelShift;On with the current minutes.
                            if (scanResultArray[5].IgnoreCaseEquals("On")
                                || scanResultArray[5].IgnoreCaseEquals("1"))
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
                                        if (this.Flag_InitLoading)
                                        {
                                            IsEnable_PixelShift = true;
                                        }
                                    }
                                }
                            }
                            else if (IsEnable_PixelShift)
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
                                    if (this.Flag_InitLoading)
                                    {
                                        IsEnable_PixelShift = false;
                                    }
                                }
                            }

                            // Field 6 follows the same parse-then-store-raw-string rule as the
                            // BrightnessDown minutes, regardless of whether PixelShift is enabled.
                            if (Int32.TryParse(scanResultArray[6], out scanResultAsInt))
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

                            #endregion

                            #region 取得 HideTaskbar

                            // HideTaskbar has no minutes. Only field 7's on/off value is
                            // reconciled.
                            if (scanResultArray[7].IgnoreCaseEquals("On")
                                || scanResultArray[7].IgnoreCaseEquals("1"))
                            {
                                if (!IsEnable_HideTaskbar)
                                {
                                    if (chkBox_hideTaskbar.IsChecked == true)
                                    {
                                        IsEnable_HideTaskbar = true;
                                    }
                                    else
                                    {
                                        Helpers.Log("Setting HideTaskbar to true");
                                        chkBox_hideTaskbar.IsChecked = true;
                                        if (this.Flag_InitLoading)
                                        {
                                            IsEnable_HideTaskbar = true;
                                        }
                                    }
                                }
                            }
                            else if (IsEnable_HideTaskbar)
                            {
                                // As with PixelShift, the checkbox is cleared before the test, so
                                // the property is set to false in the first branch.
                                chkBox_hideTaskbar.IsChecked = false;
                                if (chkBox_hideTaskbar.IsChecked == false)
                                {
                                    IsEnable_HideTaskbar = false;
                                }
                                else
                                {
                                    Helpers.Log("Setting HideTaskbar to false");
                                    chkBox_hideTaskbar.IsChecked = false;
                                    if (this.Flag_InitLoading)
                                    {
                                        IsEnable_HideTaskbar = false;
                                    }
                                }
                            }

                            #endregion

                            #region 取得 DarkMode

                            // DarkMode reads field 8, the last field this page uses, with the same
                            // reconcile pattern as Tobii.
                            if (scanResultArray[8].IgnoreCaseEquals("On")
                                || scanResultArray[8].IgnoreCaseEquals("1"))
                            {
                                if (!IsEnable_DarkMode)
                                {
                                    if (chkBox_darkMode.IsChecked == true)
                                    {
                                        IsEnable_DarkMode = true;
                                    }
                                    else
                                    {
                                        Helpers.Log("Setting DarkMode to true");
                                        chkBox_darkMode.IsChecked = true;
                                        if (this.Flag_InitLoading)
                                        {
                                            IsEnable_DarkMode = true;
                                        }
                                    }
                                }
                            }
                            else if (IsEnable_DarkMode)
                            {
                                if (chkBox_darkMode.IsChecked == false)
                                {
                                    IsEnable_DarkMode = false;
                                }
                                else
                                {
                                    Helpers.Log("Setting DarkMode to false");
                                    chkBox_darkMode.IsChecked = false;
                                    if (this.Flag_InitLoading)
                                    {
                                        IsEnable_DarkMode = false;
                                    }
                                }
                            }

                            #endregion

                            // Cleared only after all nine fields are applied, so the polling
                            // thread cannot start another Get_All partway through this update.
                            if (this.Flag_UpdatingStatus)
                            {
                                this.Flag_UpdatingStatus = false;
                            }

                            // The first handled reply ends the initial load and stops the busy
                            // animation. From here on, checkbox changes made by polling or by the
                            // user reach the handlers and send Set_ commands.
                            if (this.Flag_InitLoading)
                            {
                                Helpers.Log("Setting Flag_InitLoading to false after process scanResult.");
                                this.Flag_InitLoading = false;
                                this.AnimationControl(Flag_InitLoading, false);
                            }
                        }));
                    }
                    else
                    {
                        // A reply with fewer than nine fields still ends the initial load, so the
                        // page becomes usable with its default values rather than waiting for
                        // valid data.
                        if (this.Flag_UpdatingStatus)
                        {
                            this.Flag_UpdatingStatus = false;
                        }

                        if (this.Flag_InitLoading)
                        {
                            Helpers.Log("Setting Flag_InitLoading to false. scanResult is invalid.");
                            this.Flag_InitLoading = false;
                            this.AnimationControl(Flag_InitLoading, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure while decoding, splitting or queuing clears Flag_UpdatingStatus so
                    // polling resumes. Flag_InitLoading stays as it was.
                    Helpers.Log(ex.Message);
                    this.Flag_UpdatingStatus = false;
                }
            }
            else
            {
                Helpers.Log("Failed to Get_All");
                this.Flag_UpdatingStatus = false;
            }
        }

        /// <summary>
        /// Sends auto update Off before anything else, then clears DataCenter.Running. It then
        /// interrupts every worker thread field that is not stopped and nulls it. An interrupt
        /// takes effect when that thread next blocks or waits.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            //關閉Auto update
            this.SendData("Set_AutoUpdate;Off");

            DataCenter.Running = false;

            if (this.Thread_GetCurrentStatus != null && this.Thread_GetCurrentStatus.ThreadState != ThreadState.Stopped)
            {
                this.Thread_GetCurrentStatus.Interrupt();
                this.Thread_GetCurrentStatus = null;
            }

            if (this.Thread_DisplayCareFinishedCounter != null && this.Thread_DisplayCareFinishedCounter.ThreadState != ThreadState.Stopped)
            {
                this.Thread_DisplayCareFinishedCounter.Interrupt();
                this.Thread_DisplayCareFinishedCounter = null;
            }

            if (this.Thread_Set_Tobii != null && this.Thread_Set_Tobii.ThreadState != ThreadState.Stopped)
            {
                this.Thread_Set_Tobii.Interrupt();
                this.Thread_Set_Tobii = null;
            }
            if (this.Thread_Set_BrightnessDown != null && this.Thread_Set_BrightnessDown.ThreadState != ThreadState.Stopped)
            {
                this.Thread_Set_BrightnessDown.Interrupt();
                this.Thread_Set_BrightnessDown = null;
            }
            if (this.Thread_Set_ScreenOff != null && this.Thread_Set_ScreenOff.ThreadState != ThreadState.Stopped)
            {
                this.Thread_Set_ScreenOff.Interrupt();
                this.Thread_Set_ScreenOff = null;
            }
            if (this.Thread_Set_PixelShift != null && this.Thread_Set_PixelShift.ThreadState != ThreadState.Stopped)
            {
                this.Thread_Set_PixelShift.Interrupt();
                this.Thread_Set_PixelShift = null;
            }
            if (this.Thread_Set_HideTaskbar != null && this.Thread_Set_HideTaskbar.ThreadState != ThreadState.Stopped)
            {
                this.Thread_Set_HideTaskbar.Interrupt();
                this.Thread_Set_HideTaskbar = null;
            }
            if (this.Thread_Set_DarkMode != null && this.Thread_Set_DarkMode.ThreadState != ThreadState.Stopped)
            {
                this.Thread_Set_DarkMode.Interrupt();
                this.Thread_Set_DarkMode = null;
            }

            Helpers.Log("UserControl_Unloaded() finished");
        }

        /// <summary>
        /// Encodes the command as UTF-8 and returns the reply bytes for this page's component. It
        /// is called from the UI thread and from worker threads. Commands take the form
        /// Name;Value;Minutes, for example Set_BrightnessDown;On;5.
        /// </summary>
        private byte[] SendData(string command)
        {
            return CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes(command));
        }

        private void Grid_Main_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        private void UC_NB_OledGuard1_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }

        /// <summary>
        /// Gives each tooltip the same scale as the page when it resizes. Before Loaded has run,
        /// ScaleTransform is null and no scaling is applied.
        /// </summary>
        private void ToolTip_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ((ToolTip)sender).LayoutTransform = this.ScaleTransform;
        }

        #region ============== 設定 OledGuard ==============

        /// <summary>
        /// Each option with a timeout has three properties: the visibility of its inline editor,
        /// the editor's text (Setting_*), and the committed value sent in commands (IdleMinutes_*).
        /// The text and committed value both start from the option's Default_ constant and are
        /// compared as strings.
        /// </summary>
        private Visibility _setting_BrightnessDown_Visibility = Visibility.Collapsed;
        public Visibility Setting_BrightnessDown_Visibility
        {
            get { return _setting_BrightnessDown_Visibility; }
            set { _setting_BrightnessDown_Visibility = value; OnPropertyChanged("Setting_BrightnessDown_Visibility"); }
        }
        private string _setting_BrightnessDown = Default_IdleMinutes_BrightnessDown;
        public string Setting_BrightnessDown
        {
            get { return _setting_BrightnessDown; }
            set { _setting_BrightnessDown = value; OnPropertyChanged("Setting_BrightnessDown"); }
        }
        private bool _dimAfterIdle;
        public bool IsEnable_BrightnessDown
        {
            get { return _dimAfterIdle; }
            set { _dimAfterIdle = value; OnPropertyChanged("IsEnable_DimAfterIdle"); }
        }
        /// <summary>
        /// Defaults in minutes: BrightnessDown 5, ScreenOff 10, PixelShift 3. They are also what an
        /// invalid entry falls back to.
        /// </summary>
        private const string Default_IdleMinutes_BrightnessDown = "5";
        private string _idleMinutes_BrightnessDown = Default_IdleMinutes_BrightnessDown;
        public string IdleMinutes_BrightnessDown
        {
            get { return _idleMinutes_BrightnessDown; }
            set { _idleMinutes_BrightnessDown = value; OnPropertyChanged("IdleMinutes_BrightnessDown"); }
        }


        private Visibility _setting_ScreenOff_Visibility = Visibility.Collapsed;
        public Visibility Setting_ScreenOff_Visibility
        {
            get { return _setting_ScreenOff_Visibility; }
            set { _setting_ScreenOff_Visibility = value; OnPropertyChanged("Setting_ScreenOff_Visibility"); }
        }
        private string _setting_ScreenOff = Default_IdleMinutes_ScreenOff;
        public string Setting_ScreenOff
        {
            get { return _setting_ScreenOff; }
            set { _setting_ScreenOff = value; OnPropertyChanged("Setting_ScreenOff"); }
        }
        private bool _screenOffAfterIdle;
        public bool IsEnable_ScreenOffAfterIdle
        {
            get { return _screenOffAfterIdle; }
            set { _screenOffAfterIdle = value; OnPropertyChanged("IsEnable_ScreenOffAfterIdle"); }
        }
        private const string Default_IdleMinutes_ScreenOff = "10";
        private string _idleMinutes_ScreenOff = Default_IdleMinutes_ScreenOff;
        public string IdleMinutes_ScreenOff
        {
            get { return _idleMinutes_ScreenOff; }
            set { _idleMinutes_ScreenOff = value; OnPropertyChanged("IdleMinutes_ScreenOff"); }
        }


        private Visibility _setting_PixelShift_Visibility = Visibility.Collapsed;
        public Visibility Setting_PixelShift_Visibility
        {
            get { return _setting_PixelShift_Visibility; }
            set { _setting_PixelShift_Visibility = value; OnPropertyChanged("Setting_PixelShift_Visibility"); }
        }
        private string _setting_PixelShift = Default_IdleMinutes_PixelShift;
        public string Setting_PixelShift
        {
            get { return _setting_PixelShift; }
            set { _setting_PixelShift = value; OnPropertyChanged("Setting_PixelShift"); }
        }
        private bool _isEnablePixelShift;
        public bool IsEnable_PixelShift
        {
            get { return _isEnablePixelShift; }
            set { _isEnablePixelShift = value; OnPropertyChanged("IsEnable_PixelShift"); }
        }
        private const string Default_IdleMinutes_PixelShift = "3";
        private string _idleMinutes_PixelShift = Default_IdleMinutes_PixelShift;
        public string IdleMinutes_PixelShift
        {
            get { return _idleMinutes_PixelShift; }
            set { _idleMinutes_PixelShift = value; OnPropertyChanged("IdleMinutes_PixelShift"); }
        }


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

        private bool _isEnableHideTaskbar;
        public bool IsEnable_HideTaskbar
        {
            get { return _isEnableHideTaskbar; }
            set { _isEnableHideTaskbar = value; OnPropertyChanged("IsEnable_HideTaskbar"); }
        }

        private bool _isEnableDarkMode;
        public bool IsEnable_DarkMode
        {
            get { return _isEnableDarkMode; }
            set { _isEnableDarkMode = value; OnPropertyChanged("IsEnable_DarkMode"); }
        }
        #endregion



        /// <summary>
        /// 初始載入時設為true；完成載入時設為false
        /// </summary>
        private bool Flag_InitLoading;
        /// <summary>
        /// 編輯設定時設為true；完成編輯時設為false
        /// </summary>
        private bool Flag_EditingSetting;
        /// <summary>
        /// 要送出設定命令時設為true；完成設定時設為false
        /// </summary>
        private bool Flag_ApplyingSetting;
        /// <summary>
        /// scan設定資訊時設為true；完成scan時設為false
        /// </summary>
        private bool Flag_UpdatingStatus;

        private Thread Thread_SetCurrentStatus;
        private Thread Thread_Set_Tobii;
        private Thread Thread_Set_BrightnessDown;
        private Thread Thread_Set_ScreenOff;
        private Thread Thread_Set_PixelShift;
        private Thread Thread_Set_HideTaskbar;
        private Thread Thread_Set_DarkMode;

        /// <summary>
        /// Player window of the most recent display-care run. The media event handlers reach the
        /// player through this field, so a new run replaces the window the handlers act on.
        /// </summary>
        private Form_Player form_Player;
        /// <summary>
        /// Becomes true only when the user confirms stopping in the warning dialog. It is reset at
        /// each run and read when playback stops to decide whether to show the finished panel.
        /// </summary>
        private bool stopByUser;

        /// <summary>
        /// Commits whichever inline editors are open, collapsing each one first. It runs on a mouse
        /// click and, with null arguments, when Enter or Esc is typed in a minutes box.
        /// Flag_EditingSetting is cleared at the end even when no editor was open, which lets
        /// polling resume.
        /// </summary>
        private void Setting_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            if (this.Setting_BrightnessDown_Visibility == Visibility.Visible)
            {
                #region BrightnessDown
                this.Setting_BrightnessDown_Visibility = Visibility.Collapsed;

                // Empty text falls back to the committed value, so clearing the box and clicking
                // away changes nothing.
                if (String.IsNullOrEmpty(this.Setting_BrightnessDown))
                {
                    this.Setting_BrightnessDown = this.IdleMinutes_BrightnessDown;
                }

                int settingToBrightnessDown = 0;
                int settingToScreenOff = 0;

                // TryParse also fails on overflow. "99999999999" takes the reset path below, just
                // like non-numeric text.
                if (Int32.TryParse(this.Setting_BrightnessDown, out settingToBrightnessDown))
                {
                    // A changed value is resent through whichever handler matches the current
                    // state, so even the Off command carries the new minutes. If another setting
                    // is being applied, that handler returns early and the new minutes stay local
                    // until the next send.
                    if (!IdleMinutes_BrightnessDown.Equals(this.Setting_BrightnessDown))
                    {
                        IdleMinutes_BrightnessDown = this.Setting_BrightnessDown;

                        if (IsEnable_BrightnessDown)
                        {
                            ChkBox_brightnessDown_Checked(null, null);
                        }
                        else
                        {
                            ChkBox_brightnessDown_Unchecked(null, null);
                        }
                    }

                    // Keeps PixelShift from exceeding BrightnessDown; the local named
                    // settingToScreenOff holds the PixelShift minutes. With BrightnessDown
                    // committed as 2 and PixelShift at 3, PixelShift becomes 2 and is resent.
                    if (Int32.TryParse(this.IdleMinutes_PixelShift, out settingToScreenOff)
                        && settingToBrightnessDown < settingToScreenOff)
                    {
                        this.IdleMinutes_PixelShift = IdleMinutes_BrightnessDown;
                        this.Setting_PixelShift = this.IdleMinutes_PixelShift;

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
                else
                {
                    // The fallback "5" equals Default_IdleMinutes_BrightnessDown. Clearing the
                    // enabled property here sends no command; the next Get_All reply reconciles it
                    // with the device.
                    this.Setting_BrightnessDown = "5";
                    this.IdleMinutes_BrightnessDown = this.Setting_BrightnessDown;

                    if (IsEnable_BrightnessDown)
                    {
                        this.IsEnable_BrightnessDown = false;
                    }
                }
                #endregion
            }
            // ScreenOff is committed the same way, but with no limit tied to another option's
            // minutes.
            if (this.Setting_ScreenOff_Visibility == Visibility.Visible)
            {
                #region ScreenOff
                this.Setting_ScreenOff_Visibility = Visibility.Collapsed;

                if (String.IsNullOrEmpty(this.Setting_ScreenOff))
                {
                    this.Setting_ScreenOff = this.IdleMinutes_ScreenOff;
                }

                int settingScreenOff = 0;

                // For an integer entry that differs from the committed value, the new minutes are
                // sent with the current On/Off state.
                if (Int32.TryParse(this.Setting_ScreenOff, out settingScreenOff))
                {
                    if (!IdleMinutes_ScreenOff.Equals(this.Setting_ScreenOff))
                    {
                        IdleMinutes_ScreenOff = this.Setting_ScreenOff;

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
                    // Resets to 10 minutes and marks ScreenOff disabled on the page only. No
                    // Set_ScreenOff command goes out.
                    this.Setting_ScreenOff = Default_IdleMinutes_ScreenOff;
                    this.IdleMinutes_ScreenOff = this.Setting_ScreenOff;

                    if (IsEnable_ScreenOffAfterIdle)
                    {
                        this.IsEnable_ScreenOffAfterIdle = false;
                    }
                }
                #endregion
            }
            // PixelShift commit. It is the mirror of the BrightnessDown limit, so the two values
            // stay ordered whichever editor changes.
            if (this.Setting_PixelShift_Visibility == Visibility.Visible)
            {
                #region PixelShift
                this.Setting_PixelShift_Visibility = Visibility.Collapsed;

                if (String.IsNullOrEmpty(this.Setting_PixelShift))
                {
                    this.Setting_PixelShift = this.IdleMinutes_PixelShift;
                }

                int settingToPixelShift = 0;
                int settingBrightnessDown = 0;

                if (Int32.TryParse(this.Setting_PixelShift, out settingToPixelShift))
                {
                    if (!IdleMinutes_PixelShift.Equals(this.Setting_PixelShift))
                    {
                        IdleMinutes_PixelShift = this.Setting_PixelShift;

                        if (IsEnable_PixelShift)
                        {
                            ChkBox_pixelShift_Checked(null, null);
                        }
                        else
                        {
                            ChkBox_pixelShift_Unchecked(null, null);
                        }
                    }
                    // A PixelShift value above BrightnessDown pulls BrightnessDown up: PixelShift
                    // 8 with BrightnessDown 5 makes BrightnessDown 8, resent with its current
                    // On/Off state.
                    if (Int32.TryParse(this.IdleMinutes_BrightnessDown, out settingBrightnessDown)
                        && settingToPixelShift > settingBrightnessDown)
                    {
                        this.IdleMinutes_BrightnessDown = IdleMinutes_PixelShift;
                        this.Setting_BrightnessDown = this.IdleMinutes_BrightnessDown;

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
                else
                {
                    // Resets to 3 minutes. Unlike the other two options, the enabled state is left
                    // as it is.
                    this.Setting_PixelShift = Default_IdleMinutes_PixelShift;
                    this.IdleMinutes_PixelShift = this.Setting_PixelShift;
                }
                #endregion
            }

            // Ends the edit so the polling loop may send Get_All again on its next pass.
            this.Flag_EditingSetting = false;
        }

        /// <summary>
        /// Toggles the description panel, but only after the control has been initialized.
        /// </summary>
        private void Ic_info_OLED_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.IsInitialized)
            {
                if (this.Grid_Oled_Desc_Visibility == Visibility.Collapsed)
                {
                    this.Grid_Oled_Desc_Visibility = Visibility.Visible;
                }
                else
                {
                    this.Grid_Oled_Desc_Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Filters typing in the minutes boxes. While the first load is running, it returns before
        /// any filtering, so input passes unchanged.
        /// </summary>
        private void Tbox_idleMinutes_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (this.Flag_InitLoading)
            {
                return;
            }

            // Matches any run of non-digits. Typing "7" passes; "a", "-" or "." is rejected.
            Regex regex = new Regex("[^0-9]+");

            // Enter and Esc both commit the open editors through Setting_MouseLeftButtonDown, and
            // the keystroke is not inserted.
            if (e.Text.Equals("\r")
                || e.Text.Equals("\x1b"))
            {
                this.Setting_MouseLeftButtonDown(null, null);
                return;
            }
            // Marking the input as handled keeps it out of the text box.
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Runs proc(flag) on a new thread created on every call. A freshly created thread is
        /// unstarted, so the first branch runs: it shows the busy animation from
        /// Flag_ApplyingSetting, which the calling handlers have already set to true, and then
        /// starts the thread. The proc clears the flag and stops the animation when it finishes.
        /// </summary>
        private void Set_CurrentStatus_InThread(Thread thread, Action<bool> proc, bool flag)
        {
            thread = new Thread(o => proc(flag));
            if ((thread != null) && !(thread.IsAlive) && (thread.ThreadState != ThreadState.Running))
            {
                this.AnimationControl(this.Flag_ApplyingSetting, false);
                thread.Start();
            }
            else
            {
                thread.Interrupt();
                thread.Start();
            }
        }

        #region Tobi
        /// <summary>
        /// Sends on the UI thread and blocks it until the reply arrives. Setting
        /// Flag_ApplyingSetting makes the other handlers return early and pauses polling until this
        /// handler clears it at the end.
        /// </summary>
        private void ChkBox_tobi_Checked(object sender, RoutedEventArgs e)
        {
            if (this.Flag_InitLoading
                || this.Flag_ApplyingSetting)
            {
                return;
            }
            IsEnable_Tobii = true;
            this.Flag_ApplyingSetting = true;
            this.AnimationControl(this.Flag_ApplyingSetting, false);

            // The reply is only logged, and the property has already been set. If the device did
            // not change, the next Get_All reply drives the checkbox back through UpdateAll.
            byte[] result = this.SendData("Set_Tobii;On");

            if (result.Length > 0)
            {
                try
                {
                    string resString = Encoding.UTF8.GetString(result);

                    Helpers.Log("Set_Tobii to On: " + resString);
                }
                catch (Exception)
                { }
            }

            this.Flag_ApplyingSetting = false;
            this.AnimationControl(this.Flag_ApplyingSetting, false);
        }

        /// <summary>
        /// Same flow as the Checked handler, but sends Set_Tobii;Off.
        /// </summary>
        private void ChkBox_tobi_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.Flag_InitLoading
                || this.Flag_ApplyingSetting)
            {
                return;
            }
            IsEnable_Tobii = false;
            this.Flag_ApplyingSetting = true;
            this.AnimationControl(this.Flag_ApplyingSetting, false);

            byte[] result = this.SendData("Set_Tobii;Off");

            if (result.Length > 0)
            {
                try
                {
                    string resString = Encoding.UTF8.GetString(result);

                    Helpers.Log("Set_Tobii to Off: " + resString);
                }
                catch (Exception)
                { }
            }

            this.Flag_ApplyingSetting = false;
            this.AnimationControl(this.Flag_ApplyingSetting, false);
        }

        #endregion

        #region BrightnessDown

        /// <summary>
        /// Opens the BrightnessDown editor and sets Flag_EditingSetting, which stops polling until
        /// Setting_MouseLeftButtonDown commits. The caret is placed after the existing text.
        /// </summary>
        private void Btn_brightnessDownSetting_Click(object sender, RoutedEventArgs e)
        {
            this.Flag_EditingSetting = true;
            this.Setting_BrightnessDown_Visibility = Visibility.Visible;

            tbox_settingBrightnessDown.Select(tbox_settingBrightnessDown.Text.Length, 0);
            tbox_settingBrightnessDown.Focus();
        }

        /// <summary>
        /// Sends, for example, Set_BrightnessDown;On;5. Besides checkbox events, this runs with
        /// null arguments when a committed minutes change must be resent while the option is on.
        /// </summary>
        private void ChkBox_brightnessDown_Checked(object sender, RoutedEventArgs e)
        {
            if (this.Flag_InitLoading
                || this.Flag_ApplyingSetting)
            {
                return;
            }

            IsEnable_BrightnessDown = true;
            this.Flag_ApplyingSetting = true;
            this.AnimationControl(this.Flag_ApplyingSetting, false);

            byte[] result = this.SendData("Set_BrightnessDown;On;" + this.IdleMinutes_BrightnessDown);

            if (result.Length > 0)
            {
                try
                {
                    string resString = Encoding.UTF8.GetString(result);

                    Helpers.Log("Set_BrightnessDown to On after " + this.IdleMinutes_BrightnessDown + " minutes : " + resString);
                }
                catch (Exception)
                { }
            }

            this.Flag_ApplyingSetting = false;
            this.AnimationControl(this.Flag_ApplyingSetting, false);
        }

        /// <summary>
        /// The Off command still carries the committed minutes, for example
        /// Set_BrightnessDown;Off;5.
        /// </summary>
        private void ChkBox_brightnessDown_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.Flag_InitLoading
                || this.Flag_ApplyingSetting)
            {
                return;
            }

            IsEnable_BrightnessDown = false;
            this.Flag_ApplyingSetting = true;
            this.AnimationControl(this.Flag_ApplyingSetting, false);

            byte[] result = this.SendData("Set_BrightnessDown;Off;" + this.IdleMinutes_BrightnessDown);

            if (result.Length > 0)
            {
                try
                {
                    string resString = Encoding.UTF8.GetString(result);

                    Helpers.Log("Set_BrightnessDown to Off after " + this.IdleMinutes_BrightnessDown + " minutes : " + resString);
                }
                catch (Exception)
                { }
            }

            this.Flag_ApplyingSetting = false;
            this.AnimationControl(this.Flag_ApplyingSetting, false);
        }
        #endregion

        #region ScreenOff

        /// <summary>
        /// Opens the ScreenOff editor. Polling waits until the edit is committed.
        /// </summary>
        private void Btn_screenOffSetting_Click(object sender, RoutedEventArgs e)
        {
            this.Flag_EditingSetting = true;
            this.Setting_ScreenOff_Visibility = Visibility.Visible;

            tbox_settingScreenOff.Select(tbox_settingScreenOff.Text.Length, 0);
            tbox_settingScreenOff.Focus();
        }

        /// <summary>
        /// The send runs on a worker thread. Flag_ApplyingSetting stays true until
        /// Set_ScreenOff_Proc clears it, and until then every other setter handler returns early.
        /// </summary>
        private void ChkBox_screenOff_Checked(object sender, RoutedEventArgs e)
        {
            if (this.Flag_InitLoading
                || this.Flag_ApplyingSetting)
            {
                return;
            }

            Helpers.Log("screenOff_Checked");

            this.IsEnable_ScreenOffAfterIdle = true;
            this.Flag_ApplyingSetting = true;

            this.Set_CurrentStatus_InThread(this.Thread_Set_ScreenOff, this.Set_ScreenOff_Proc, IsEnable_ScreenOffAfterIdle);
        }

        /// <summary>
        /// Same as the Checked handler, with false passed through to Set_ScreenOff_Proc.
        /// </summary>
        private void ChkBox_screenOff_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.Flag_InitLoading
                || this.Flag_ApplyingSetting)
            {
                return;
            }

            Helpers.Log("screenOff_Unchecked");

            this.IsEnable_ScreenOffAfterIdle = false;
            this.Flag_ApplyingSetting = true;

            this.Set_CurrentStatus_InThread(this.Thread_Set_ScreenOff, this.Set_ScreenOff_Proc, IsEnable_ScreenOffAfterIdle);
        }

        /// <summary>
        /// Runs on the worker thread and reads IdleMinutes_ScreenOff at send time, producing for
        /// example Set_ScreenOff;On;10. Send failures are only logged.
        /// </summary>
        private void Set_ScreenOff_Proc(bool setTo)
        {
            byte[] result = this.SendData("Set_ScreenOff;" + (setTo ? "On" : "Off") + ";" + this.IdleMinutes_ScreenOff);
            if (result.Length > 0)
            {
                try
                {
                    string resString = Encoding.UTF8.GetString(result);

                    Helpers.Log("Set_ScreenOff to " + (setTo ? "On" : "Off") + " after " + IdleMinutes_ScreenOff + " minutes : " + resString);
                }
                catch (Exception ex)
                {
                    Helpers.Log(ex.Message);
                }
            }

            // The lock covers only the write of the flag, not the send above.
            lock (SyncObject)
            {
                this.Flag_ApplyingSetting = false;
            }

            // The flag is false by now, so this stops the busy animation. It is called from the
            // worker thread.
            this.AnimationControl(this.Flag_ApplyingSetting, false);
        }

        #endregion

        #region PixelShift

        /// <summary>
        /// Opens the PixelShift editor. Polling waits until the edit is committed.
        /// </summary>
        private void Btn_pixelShiftSetting_Click(object sender, RoutedEventArgs e)
        {
            this.Flag_EditingSetting = true;
            this.Setting_PixelShift_Visibility = Visibility.Visible;

            tbox_settingPixelShift.Select(tbox_settingPixelShift.Text.Length, 0);
            tbox_settingPixelShift.Focus();
        }

        /// <summary>
        /// Sends synchronously on the calling thread, for example Set_PixelShift;On;3. This handler
        /// also runs when UpdateAll checks the box after the first load, and when a committed
        /// minutes change is resent.
        /// </summary>
        private void ChkBox_pixelShift_Checked(object sender, RoutedEventArgs e)
        {
            if (this.Flag_InitLoading
                || this.Flag_ApplyingSetting)
            {
                return;
            }
            IsEnable_PixelShift = true;
            this.Flag_ApplyingSetting = true;
            this.AnimationControl(this.Flag_ApplyingSetting, false);

            byte[] result = this.SendData("Set_PixelShift;On;" + IdleMinutes_PixelShift);

            if (result.Length > 0)
            {
                try
                {
                    string resString = Encoding.UTF8.GetString(result);

                    Helpers.Log("Set_PixelShift to On after " + IdleMinutes_PixelShift + " minutes : " + resString);
                }
                catch (Exception)
                { }
            }

            this.Flag_ApplyingSetting = false;
            this.AnimationControl(this.Flag_ApplyingSetting, false);
        }

        /// <summary>
        /// Sends Set_PixelShift;Off with the committed minutes and follows the same guard and flag
        /// order as the Checked handler.
        /// </summary>
        private void ChkBox_pixelShift_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.Flag_InitLoading
                || this.Flag_ApplyingSetting)
            {
                return;
            }

            IsEnable_PixelShift = false;
            this.Flag_ApplyingSetting = true;
            this.AnimationControl(this.Flag_ApplyingSetting, false);

            byte[] result = this.SendData("Set_PixelShift;Off;" + IdleMinutes_PixelShift);

            if (result.Length > 0)
            {
                try
                {
                    string resString = Encoding.UTF8.GetString(result);

                    Helpers.Log("Set_PixelShift to Off after " + IdleMinutes_PixelShift + " minutes : " + resString);
                }
                catch (Exception)
                { }
            }

            this.Flag_ApplyingSetting = false;
            this.AnimationControl(this.Flag_ApplyingSetting, false);
        }
        #endregion

        /// <summary>
        /// Each click creates a new player window, resets stopByUser and subscribes the click,
        /// play-state and error handlers before showing it. Any exception is shown in a message
        /// box, with an empty string if the message is null.
        /// </summary>
        private void Btn_displayCare_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsInitialized)
            {
                try
                {
                    this.form_Player = new Form_Player();
                    this.stopByUser = false;
                    this.form_Player.axWindowsMediaPlayer1.ClickEvent += AxWindowsMediaPlayer1_ClickEvent;
                    this.form_Player.axWindowsMediaPlayer1.PlayStateChange += AxWindowsMediaPlayer1_PlayStateChange;
                    this.form_Player.axWindowsMediaPlayer1.MediaError += AxWindowsMediaPlayer1_MediaError;
                    this.form_Player.Show();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message ?? "");
                }
            }
        }

        /// <summary>
        /// Closes the player and reports the error. stopByUser and the finished panel are left
        /// untouched.
        /// </summary>
        private void AxWindowsMediaPlayer1_MediaError(object sender, AxWMPLib._WMPOCXEvents_MediaErrorEvent e)
        {
            this.form_Player.Close();
            MessageBox.Show("Media file error");
        }

        /// <summary>
        /// Reacts to three states only. Paused (2) asks the user whether to stop. Playing (3)
        /// switches to full screen. Stopped (1) closes the player and, unless the user asked to
        /// stop, shows the finished panel. All other states are ignored.
        /// </summary>
        private void AxWindowsMediaPlayer1_PlayStateChange(object sender, AxWMPLib._WMPOCXEvents_PlayStateChangeEvent e)
        {
            // OnPlayStateChange
            // 0 : Undefined 
            // 1 : Stopped 
            // 2 : Paused 
            // 3 : Playing 
            // 4 : ScanForward 
            // 5 : ScanReverse 
            // 6 : Buffering 
            // 7 : Waiting 
            // 8 : MediaEnded 
            // 9 : Transitioning 
            // 10 : Ready 
            // 11 : Reconnecting 
            // 12 : Last 

            if (e.newState == 2)
            {
                // Paused
                W_WarningMessages w = new W_WarningMessages(DataCenter.IsLightTheme, DataCenter.PlatformInfo.DisplayLCID)
                {
                    Owner = System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive),
                    IsYes = false // false means its NO
                };
                // Scales the dialog from the same 3264×1836 design size used for the page.
                C_ScreenView_LU.TransferWindowSize(w, 3264, 1836);
                w.Topmost = true;
                w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                // Only an explicit true counts as confirming the stop. False, or null when the
                // dialog is closed without a result, resumes playback.
                bool? isConfirmStop = w.ShowDialog();
                if (isConfirmStop == true)
                {
                    this.stopByUser = true;
                    // Stopping leads to state 1, where stopByUser being true keeps the finished
                    // panel hidden.
                    this.form_Player.axWindowsMediaPlayer1.Ctlcontrols.stop();
                }
                else
                {
                    this.form_Player.axWindowsMediaPlayer1.Ctlcontrols.play();
                }
            }
            else if (e.newState == 3)
            {
                // Playing
                this.form_Player.axWindowsMediaPlayer1.fullScreen = true;
            }
            else if (e.newState == 1)
            {
                // Stopped
                this.form_Player.Close();

                // Playback that ended without a confirmed stop shows the finished panel in the
                // current language and theme, then starts its hide timer.
                if (!this.stopByUser)
                {
                    if (DataCenter.PlatformInfo.DisplayLCID > 0)
                    {
                        Localization.ChangeToSelectedLanguage(uc_DisplayerCareFinished, DataCenter.PlatformInfo.DisplayLCID);
                    }
                    else
                    {
                        Localization.ChangeToCurrentUILanguage(uc_DisplayerCareFinished);
                    }
                    Layout.ChangeToSelectedLayout(uc_DisplayerCareFinished, DataCenter.IsLightTheme);

                    this.uc_DisplayerCareFinished.Visibility = Visibility.Visible;
                    // A new counter thread is created only when none exists or the old one has
                    // stopped. It is started only if it is neither running nor waiting, so a
                    // counter already waiting keeps its original deadline. Two runs ending three
                    // seconds apart hide the panel two seconds after the second one ends.
                    if (this.Thread_DisplayCareFinishedCounter == null)
                    {
                        this.Thread_DisplayCareFinishedCounter = new Thread(o => this.DisplayCareFinishedCounter());
                    }
                    else if (this.Thread_DisplayCareFinishedCounter.ThreadState == ThreadState.Stopped)
                    {
                        this.Thread_DisplayCareFinishedCounter = new Thread(o => this.DisplayCareFinishedCounter());
                    }

                    if (Thread_DisplayCareFinishedCounter.ThreadState != ThreadState.Running
                        && Thread_DisplayCareFinishedCounter.ThreadState != ThreadState.WaitSleepJoin)
                    {
                        Thread_DisplayCareFinishedCounter.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Waits the full timeout, because the condition is never true, and then collapses the
        /// panel through the dispatcher, since this runs off the UI thread. An interrupt that
        /// reaches the wait is swallowed, so the panel is collapsed early instead.
        /// </summary>
        private void DisplayCareFinishedCounter()
        {
            try
            {
                SpinWait.SpinUntil(() => false, this.DisplayCareFinishedTimeout);
            }
            catch (ThreadInterruptedException)
            { }
            Dispatcher.BeginInvoke(new Action(delegate
            {
                uc_DisplayerCareFinished.Visibility = Visibility.Collapsed;
            }));
        }

        /// <summary>
        /// A click on the player asks the same stop question as a pause, with the same handling of
        /// the dialog result.
        /// </summary>
        private void AxWindowsMediaPlayer1_ClickEvent(object sender, AxWMPLib._WMPOCXEvents_ClickEvent e)
        {
            W_WarningMessages w = new W_WarningMessages(DataCenter.IsLightTheme, DataCenter.PlatformInfo.DisplayLCID)
            {
                Owner = System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive),
                IsYes = false // false means its NO
            };
            C_ScreenView_LU.TransferWindowSize(w, 3264, 1836);
            w.Topmost = true;
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            bool? isConfirmStop = w.ShowDialog();
            if (isConfirmStop == true)
            {
                this.stopByUser = true;
                this.form_Player.axWindowsMediaPlayer1.Ctlcontrols.stop();
            }
            else
            {
                this.form_Player.axWindowsMediaPlayer1.Ctlcontrols.play();
            }
        }

        #region HideTaskbar
        /// <summary>
        /// Sends on a worker thread through Set_CurrentStatus_InThread. Flag_ApplyingSetting stays
        /// true until Set_HideTaskbar_Proc clears it.
        /// </summary>
        private void ChkBox_hideTaskbar_Checked(object sender, RoutedEventArgs e)
        {
            if (this.Flag_InitLoading
                || this.Flag_ApplyingSetting)
            {
                return;
            }

            Helpers.Log("hideTaskbar_Checked");
            IsEnable_HideTaskbar = true;
            this.Flag_ApplyingSetting = true;

            this.Set_CurrentStatus_InThread(this.Thread_Set_HideTaskbar, this.Set_HideTaskbar_Proc, IsEnable_HideTaskbar);

        }

        /// <summary>
        /// Same as the Checked handler, with false passed to the worker.
        /// </summary>
        private void ChkBox_hideTaskbar_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.Flag_InitLoading
                || this.Flag_ApplyingSetting)
            {
                return;
            }

            Helpers.Log("hideTaskbar_Unchecked");

            IsEnable_HideTaskbar = false;
            this.Flag_ApplyingSetting = true;

            this.Set_CurrentStatus_InThread(this.Thread_Set_HideTaskbar, this.Set_HideTaskbar_Proc, IsEnable_HideTaskbar);

        }

        /// <summary>
        /// Sends Set_HideTaskbar;On or Set_HideTaskbar;Off with no minutes. The flag is cleared
        /// first; the animation is stopped 200 ms later. During that gap the flag is already false,
        /// so other handlers and polling may run.
        /// </summary>
        private void Set_HideTaskbar_Proc(bool setTo)
        {
            byte[] result = this.SendData("Set_HideTaskbar;" + (setTo ? "On" : "Off"));

            if (result.Length > 0)
            {
                try
                {
                    string resString = Encoding.UTF8.GetString(result);

                    Helpers.Log("Set_HideTaskbar to " + (setTo ? "On" : "Off") + ": " + resString);
                }
                catch (Exception ex)
                {
                    Helpers.Log(ex.Message);
                }
            }

            lock (SyncObject)
            {
                this.Flag_ApplyingSetting = false;
            }

            SpinWait.SpinUntil(() => false, 200);
            this.AnimationControl(this.Flag_ApplyingSetting, false);
        }
        #endregion

        #region DarkMode
        /// <summary>
        /// Unlike the other handlers, this one sets Flag_ApplyingSetting while holding SyncObject.
        /// </summary>
        private void ChkBox_darkMode_Checked(object sender, RoutedEventArgs e)
        {
            if (this.Flag_InitLoading
                || this.Flag_ApplyingSetting)
            {
                return;
            }

            Helpers.Log("darkMode_Checked");
            IsEnable_DarkMode = true;

            lock (SyncObject)
            {
                this.Flag_ApplyingSetting = true;
            }

            this.Set_CurrentStatus_InThread(this.Thread_Set_DarkMode, this.Set_DarkMode_Proc, IsEnable_DarkMode);

        }

        /// <summary>
        /// Sets the flag without the lock, then hands off to the same worker procedure.
        /// </summary>
        private void ChkBox_darkMode_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.Flag_InitLoading
                || this.Flag_ApplyingSetting)
            {
                return;
            }

            Helpers.Log("darkMode_Unchecked");

            IsEnable_DarkMode = false;
            this.Flag_ApplyingSetting = true;

            this.Set_CurrentStatus_InThread(this.Thread_Set_DarkMode, this.Set_DarkMode_Proc, IsEnable_DarkMode);

        }

        /// <summary>
        /// The empty lock acquires SyncObject and releases it at once, so the send starts only
        /// after any thread then holding SyncObject has let go. After the send, the flag is cleared
        /// under the lock and the animation is stopped 300 ms later.
        /// </summary>
        private void Set_DarkMode_Proc(bool setTo)
        {
            lock (SyncObject)
            {

            }

            byte[] result = this.SendData("Set_DarkMode;" + (setTo ? "On" : "Off"));

            if (result.Length > 0)
            {
                try
                {
                    string resString = Encoding.UTF8.GetString(result);

                    // The reply is written to the console as well as the log.
                    System.Console.WriteLine("Set_DarkMode to " + (setTo ? "On" : "Off") + ": " + resString);
                    Helpers.Log("Set_DarkMode to " + (setTo ? "On" : "Off") + ": " + resString);
                }
                catch (Exception ex)
                {
                    Helpers.Log(ex.Message);
                }
            }

            lock (SyncObject)
            {
                this.Flag_ApplyingSetting = false;
            }

            SpinWait.SpinUntil(() => false, 300);
            this.AnimationControl(this.Flag_ApplyingSetting, false);
        }

        #endregion

    }
}
