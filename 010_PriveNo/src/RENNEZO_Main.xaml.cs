/*
 * Runs a WPF panel that switches an engine component on and off and sets its lighting, audio,
 * visual and performance options, keeping each control in step with HKLM registry values. Reads go
 * through C_Registry. The toggle handlers write through the named-pipe client and then send a
 * usage record through the static record method at the end. Turning the engine on starts a
 * BackgroundWorker that steps the start button through 36 animation frames, and its completed
 * handler then shows the final image; turning it off cancels the worker and dims the option grid.
 * wmiScenario and RENNEZO_Main_Loaded re-read the registry so that outside changes reach the UI,
 * and a WMI watcher follows one LED status value to show or hide the lighting toggle.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Collections.ObjectModel;
using CS_CommonAPI;
using System.Management;
using NamedPipeClientLib;

namespace PriveNo
{
    /// <summary>
    /// RENNEZO_Main.xaml 的互動邏輯
    /// </summary>
    public partial class RENNEZO_Main : UserControl
    {
        public class VersionComparer
        {
            /// <summary>
            /// Compares two dotted version strings by number through System.Version, so "1.10"
            /// ranks above "1.9", which a plain string compare would get the other way round. The
            /// result is negative, zero or positive as versionA is lower than, equal to or higher
            /// than versionB. Malformed input makes the Version constructor throw, and a missing
            /// part counts as lower, so "1.2" sorts before "1.2.0".
            /// </summary>
            public static int CompareVersions(string versionA, string versionB)
            {
                Version verA = new Version(versionA);
                Version verB = new Version(versionB);

                return verA.CompareTo(verB);
            }
        }
        /// <summary>
        /// Plays the start-button animation off the UI thread. The constructor replaces this
        /// instance with a fully configured one, and that worker is the one all handlers use.
        /// </summary>
        private BackgroundWorker AI_bw = new BackgroundWorker();
        /// <summary>
        /// Animation frames for the start button, indexes 0 to 36, loaded by InitList from
        /// Images/AI/101.png to 137.png. Index 0 is the off image and index 36 is the final on
        /// image.
        /// </summary>
        private ObservableCollection<BitmapImage> AI_bmList;
        private Storyboard SmartON_SP;
        private Storyboard SmartAutoOffSP;
        private Storyboard StoryboardCere;
        private bool ui_Dark = true;
        /// <summary>
        /// Set by AIbtn_Initialized. Until then it is null, and the image assignments in the try
        /// blocks below throw and are swallowed.
        /// </summary>
        private Image UxStartBtnImage;
        private bool Lighting_exist;
        private Thread Thread_Timer = null;
        /// <summary>
        /// Ensures the WMI registry watcher is created at most once per instance, because LoadUI
        /// runs both from the constructor and on every Loaded event.
        /// </summary>
        private bool LoadML_Event = false;
        /// <summary>
        /// Set by UxAIuxAI_Click so that the next wmiScenario call only clears it and returns,
        /// which ignores one callback per click.
        /// </summary>
        private bool UIclick = false;
        BitmapImage bmImgHunterOFF = new BitmapImage(new Uri("Images/Hunter/btn_aiengine_off.png", UriKind.RelativeOrAbsolute));
        BitmapImage bmImgHunterON = new BitmapImage(new Uri("Images/Hunter/btn_aiengine_on.png", UriKind.RelativeOrAbsolute));

        bool isFirstLoad = true;

        /// <summary>
        /// Syncs the master toggle with the registry Engine value, where only 1 counts as on. On,
        /// the text is white and the settings button is shown. Off, the text is white on a dark
        /// theme and near-black (19,19,19) on a light one, the settings button is hidden and the
        /// option grid is dimmed. Nothing here touches the worker or the storyboards.
        /// </summary>
        public void AI_Engine_StatusChange()
        {
            if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Engine"))
            {
                uxAIuxAI.IsChecked = true;

                uxSettingBtn.Visibility = Visibility.Visible;

                SolidColorBrush brush = new SolidColorBrush();
                brush.Color = Color.FromArgb(255, 255, 255, 255);
                uxAIuxAI.Foreground = brush;
            }
            else
            {
                uxAIuxAI.IsChecked = false;

                SolidColorBrush brush = new SolidColorBrush();
                if (DataCenter.IsDark)
                {
                    brush.Color = Color.FromArgb(255, 255, 255, 255);
                }
                else
                {
                    brush.Color = Color.FromArgb(255, 19, 19, 19);
                }
                uxAIuxAI.Foreground = brush;

                uxSettingBtn.Visibility = Visibility.Collapsed;

                ControlUI(false);
            }
        }
        public RENNEZO_Main()
        {
            // InitList runs before InitializeComponent so that AI_bmList is already filled if
            // AIbtn_Initialized fires while the markup is built, since it indexes the list.
            InitList();
            InitializeComponent();
            // Must follow InitializeComponent, because it reads and changes the named controls and
            // calls ControlUI.
            AI_Engine_StatusChange();

            #region Background Worker Setting
            AI_bw = new BackgroundWorker();
            AI_bw.WorkerReportsProgress = true;
            AI_bw.WorkerSupportsCancellation = true;
            AI_bw.DoWork += AI_bw_DoWork;
            AI_bw.ProgressChanged += AI_bw_ProgressChanged;
            AI_bw.RunWorkerCompleted += AI_bw_RunWorkerCompleted;
            #endregion
            // FindResource throws if a key is missing. A resource of another type becomes null
            // through the as cast, and later Begin or Stop calls would then fail.
            SmartON_SP = FindResource("SmartON_SP") as Storyboard;
            SmartAutoOffSP = FindResource("SmartAutoOffSP") as Storyboard;
            StoryboardCere = FindResource("StoryboardCere") as Storyboard;
            #region Level
            LoadUI(); 
            // The audio toggle is offered only when this GeneralSetting support value is 1.
            // Otherwise it is collapsed and its checked state is left unset.
            if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "ObnenexSupport"))
            {
                if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Audio"))
                {
                    uxAudioCB.IsChecked = true;
                }
                else
                {
                    uxAudioCB.IsChecked = false;
                }
            }
            else
            {
                uxAudioCB.Visibility = Visibility.Collapsed;
            }
            if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Visual"))
            {
                uxVisualCB.IsChecked = true;
            }
            else
            {
                uxVisualCB.IsChecked = false;
            }
            if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Performance"))
            {
                uxPerCB.IsChecked = true;
            }
            else
            {
                uxPerCB.IsChecked = false;
            }
            #endregion
            Loaded += RENNEZO_Main_Loaded;
            Unloaded += RENNEZO_Main_Unloaded;
            // The handler this subscribes only reads the grid's visibility into a local and takes
            // no other action.
            uxPopGrid.IsVisibleChanged += new DependencyPropertyChangedEventHandler(UxPopGrid_IsVisibleChanged);
        }
        #region Function
        #region Wmi callback function

        /// <summary>
        /// Callback for outside changes to the engine state. It re-reads the Engine value and
        /// replays the same on or off UI path as a click, but without writing the registry. The
        /// work is posted to the Dispatcher because the caller may be on another thread.
        /// </summary>
        public void wmiScenario()
        {
            // The first call after a click is dropped and the flag is cleared, so a second
            // callback for the same click is handled normally.
            if(UIclick)
            { UIclick = false; return; }
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                // Nothing is refreshed while the panel is hidden. RENNEZO_Main_Loaded re-reads the
                // registry when it is shown again.
                if(!this.IsVisible)
                {
                    return;
                }
                if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Engine"))
                {
                    uxAIuxAI.IsChecked = true;

                    uxSettingBtn.Visibility = Visibility.Visible;

                    SolidColorBrush brush = new SolidColorBrush();
                    brush.Color = Color.FromArgb(255, 255, 255, 255);
                    uxAIuxAI.Foreground = brush;

                    try
                    {
                        // RunWorkerAsync on a busy BackgroundWorker throws
                        // InvalidOperationException, so a running animation is cancelled instead.
                        // In that case the completed handler sets the final image, and neither
                        // storyboard is restarted.
                        if (AI_bw.IsBusy)
                        {
                            AI_bw.CancelAsync();
                        }
                        else
                        {
                            AI_bw.RunWorkerAsync();
                            SmartON_SP.Begin();
                            StoryboardCere.Begin();
                            // Disabled while frames play. AI_bw_RunWorkerCompleted enables it
                            // again.
                            uxAIuxAI.IsEnabled = false;
                        }
                        ControlUI(true);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    uxAIuxAI.IsChecked = false;

                    SolidColorBrush brush = new SolidColorBrush();

                    if (DataCenter.IsDark)
                    {
                        brush.Color = Color.FromArgb(255, 255, 255, 255);
                    }
                    else
                    {
                        brush.Color = Color.FromArgb(255, 19, 19, 19);
                    }
                    uxAIuxAI.Foreground = brush;

                    uxSettingBtn.Visibility = Visibility.Collapsed;

                    try
                    {
                        // CancelAsync only sets CancellationPending, and DoWork checks that flag
                        // between frames. The off image set next can still be overwritten by the
                        // completed handler, which also picks the off image because the toggle is
                        // unchecked.
                        AI_bw.CancelAsync();

                        if (DataCenter.IsHunter)
                        {
                            UxStartBtnImage.Source = bmImgHunterOFF;
                        }
                        else
                        {
                            UxStartBtnImage.Source = AI_bmList[0];
                        }

                        SmartAutoOffSP.Begin();
                        StoryboardCere.Stop();
                        ControlUI(false);

                        uxSettingBtn.Visibility = Visibility.Collapsed;
                    }
                    catch
                    {
                    }
                }
            }), null);
        }
        #endregion
        #region Self Function
        /// <summary>
        /// Decides which option toggles are visible from registry values, and is re-run on every
        /// load. When SPkebyoard is 1, the keyboard lighting toggle replaces the standard one.
        /// Otherwise the standard toggle is shown only if the lighting component has a non-empty
        /// version and its simulation data contains one of the listed device ID strings. The
        /// performance and visual toggles depend only on whether their components report a version.
        /// </summary>
        private void LoadUI()
        {
            if (C_Registry.GetKeyIntValue(@"Component\AI Engine", "SPkebyoard") == 1)
            {
                uxLightCBkeyboard.Visibility = Visibility.Visible;
                uxLightCB.Visibility = Visibility.Collapsed;

                if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Lighting"))
                {
                    uxLightCBkeyboard.IsChecked = true;
                }
                else
                {
                    uxLightCBkeyboard.IsChecked = false;
                }
            }
            else
            {
                uxLightCB.Visibility = Visibility.Visible;
                uxLightCBkeyboard.Visibility = Visibility.Collapsed;
                #region Lighting
                if (!String.IsNullOrWhiteSpace(CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Mystic Light", "Version")))
                {
                    string SSimulationData = C_Registry.GetKeyValue(@"Component\Mystic Light\LED", "SSimulationData");
                    // Each entry is a substring match against the whole stored value, so one
                    // matching ID anywhere in it is enough.
                    if (SSimulationData.Contains("VID_1462&PID_1565") ||
                        SSimulationData.Contains("VID_1462&PID_1601") ||
                        SSimulationData.Contains("VID_0DB0&PID_1602") ||
                        SSimulationData.Contains("VID_1462&PID_1603") ||
                        SSimulationData.Contains("VID_0DB0&PID_1604") ||
                        SSimulationData.Contains("VID_0DB0&PID_1605") ||
                        SSimulationData.Contains("VID_0DB0&PID_1606") ||
                        SSimulationData.Contains("VID_0DB0&PID_1607") ||
                        SSimulationData.Contains("VID_0DB0&PID_1608") ||
                        SSimulationData.Contains("VID_0DB0&PID_1801"))
                    {
                        Lighting_exist = true;
                        if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Lighting"))
                        {
                            uxLightCB.IsChecked = true;
                        }
                        else
                        {
                            uxLightCB.IsChecked = false;
                        }

                        // When the status value exists, a WMI watcher is started so later changes
                        // to it can hide or show the toggle. When the value is absent, it is
                        // created as "0" through the named-pipe client and no watcher is started
                        // on this pass.
                        if (!String.IsNullOrWhiteSpace(CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Mystic Light\LED", "DynamicLight_Status")))
                        {
                            if (false == LoadML_Event)
                            {
                                LoadML_Event = true;

                                // WQL query for RegistryValueChangeEvent on this single HKLM
                                // value. The watcher is kept only by the event subscription and is
                                // not stopped anywhere in this class.
                                ManagementEventWatcher WatcherWolf = new ManagementEventWatcher(
                                    new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE " +
                                    @"Hive = 'HKEY_LOCAL_MACHINE'" +
                                    @"AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Mystic Light\\LED'" +
                                    @" AND ValueName='DynamicLight_Status'"));

                                WatcherWolf.EventArrived += WatcherWolf_EventArrived;
                                WatcherWolf.Start();
                            }
                        }
                        else
                        {
                            NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Mystic Light\LED", "DynamicLight_Status", "0");
                        }
                    }
                    else
                    {
                        uxLightCB.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    uxLightCB.Visibility = Visibility.Collapsed;
                }
                #endregion
            }

            #region User Scenario

            if (!String.IsNullOrWhiteSpace(CS_CommonAPI.C_Registry.GetKeyValue(@"Component\User Scenario", "Version")))
            {
                uxPerCB.Visibility = Visibility.Visible;
            }
            else
            {
                uxPerCB.Visibility = Visibility.Collapsed;
            }
            #endregion
            #region Color Setting
            if (!String.IsNullOrWhiteSpace(CS_CommonAPI.C_Registry.GetKeyValue(@"Component\True Color", "Version")))
            {
                uxVisualCB.Visibility = Visibility.Visible;
            }
            else
            {
                uxVisualCB.Visibility = Visibility.Collapsed;
            }
            #endregion
        }
        /// <summary>
        /// Runs on a WMI thread, so the registry is read here and only the visibility change is
        /// posted to the Dispatcher. A status of "1" hides the standard lighting toggle, and any
        /// other value, null included, shows it, even if LoadUI had collapsed it.
        /// </summary>
        private void WatcherWolf_EventArrived(object sender, EventArrivedEventArgs e)
        {
            string DynamicLight_Status = CS_CommonAPI.C_Registry.GetKeyValue(@"Component\Mystic Light\LED", "DynamicLight_Status");
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                if (DynamicLight_Status == "1")
                {
                    uxLightCB.Visibility = Visibility.Collapsed;
                }else
                {
                    uxLightCB.Visibility = Visibility.Visible;
                }
            }), null);
        }

        private void UxPopGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Visibility v = uxPopGrid.Visibility;
        }

        /// <summary>
        /// Stops the looping storyboard and clears the shared running flag when the panel leaves
        /// the visual tree.
        /// </summary>
        private void RENNEZO_Main_Unloaded(object sender, RoutedEventArgs e)
        {
            StoryboardCere.Stop();
            DataCenter.Running = false;
        }

        /// <summary>
        /// Refreshes the whole panel each time it is shown. It can also be called directly with a
        /// null sender. In that case a running state skips the start animations, and the detail
        /// view, if it exists, refreshes its language. DataCenter.Loading is true for the length of
        /// the call.
        /// </summary>
        public void RENNEZO_Main_Loaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Loading = true;
            LoadUI();
            // Read after LoadUI, so the standard lighting toggle gets its checked state here even
            // on the keyboard path, where LoadUI leaves it untouched.
            if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Lighting"))
            {
                uxLightCB.IsChecked = true;
            }
            else
            {
                uxLightCB.IsChecked = false;
            }
            // When the stored LCID differs from the current one, the current value is updated and
            // the language is applied. The line after applies it again in every case.
            if (DataCenter.OS_LCID != DataCenter.OS_LCID_Current)
            {
                DataCenter.OS_LCID_Current = DataCenter.PlatformInfo.OS_LCID;
                C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            }
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            C_Localization.ChangeUI_Color(true, this);
            AI_Engine_StatusChange();
            if(DataCenter.IsHunter)
            {
                uxTitleImgs.Visibility = Visibility.Visible;
            }
            else
            {
                uxTitleImgs.Visibility = Visibility.Collapsed;
            }
            

            // Swaps frame images only when the theme differs from the one recorded in
            // DataCenter.CurrentDark, so repeated loads in the same theme reload nothing.
            if (DataCenter.IsDark)
            {
                if (DataCenter.CurrentDark == false)
                {
                        // Replaces list positions 0 to 9 with files 101 to 110, so index 3 becomes
                        // 104.png here or 104_light.png in the light branch. Indexes 10 to 36 keep
                        // the images loaded by InitList.
                        for (int i = 101; i < 111; i++)
                        {
                            BitmapImage bi = new BitmapImage(new Uri(@"Images/AI/" + i + ".png", UriKind.RelativeOrAbsolute));
                            AI_bmList[i - 101] = (bi);
                        }
                    DataCenter.CurrentDark = true;
                }
                
            }
            else
            {
                if (DataCenter.CurrentDark == true)
                {
                    for (int i = 101; i < 111; i++)
                    {
                        BitmapImage bi = new BitmapImage(new Uri(@"Images/AI/" + i + "_light.png", UriKind.RelativeOrAbsolute));
                        AI_bmList[i - 101] = (bi);
                    }
                    DataCenter.CurrentDark = false;
                }
            }
            if (uxAIuxAI.IsChecked != true)
            {
                try
                {
                    AI_bw.CancelAsync();

                    if (DataCenter.IsHunter)
                    {
                        UxStartBtnImage.Source = bmImgHunterOFF;
                    }
                    else
                    {
                        UxStartBtnImage.Source = AI_bmList[0];
                    }

                    SmartAutoOffSP.Begin();
                    StoryboardCere.Stop();
                    ControlUI(false);

                    uxSettingBtn.Visibility = Visibility.Collapsed;
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    if (AI_bw.IsBusy)
                    {
                        AI_bw.CancelAsync();
                    }
                    else if (sender != null)
                    {
                        SmartON_SP.Begin();
                        StoryboardCere.Begin();
                        // Called directly with null arguments instead of running the worker, so
                        // the button jumps straight to its final on image and the toggle is
                        // enabled.
                        AI_bw_RunWorkerCompleted(null, null);
                    }

                    ControlUI(true);
                }
                catch
                {
                }

                if (sender == null && DataCenter.SID_UC != null)
                {
                    DataCenter.SID_UC.Change_UI_Language();
                }
            }
            DataCenter.Loading = false;
        }
        /// <summary>
        /// Enables the option grid at full opacity, or disables it and fades it to 0.3.
        /// </summary>
        private void ControlUI(bool status)
        {
            uxFunGrid.IsEnabled = status;
            if (status)
            {
                uxFunGrid.Opacity = 1;
            }
            else
            {
                uxFunGrid.Opacity = 0.3;
            }
        }
        #endregion

        #region Start Scenario Button Click Event
        /// <summary>
        /// BackgroundWorker raises this on the UI thread. It also runs directly from
        /// RENNEZO_Main_Loaded. It shows the final frame (index 36) or the off frame (index 0) for
        /// the current toggle state, or the matching Hunter image, and enables the toggle again
        /// after RunWorkerAsync disabled it.
        /// </summary>
        private void AI_bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (uxAIuxAI.IsChecked == true)
            {
                if (DataCenter.IsHunter)
                {
                    UxStartBtnImage.Source = bmImgHunterON;
                }
                else
                {
                    UxStartBtnImage.Source = AI_bmList[36];
                }
            }
            else
            {
                if (DataCenter.IsHunter)
                {
                    UxStartBtnImage.Source = bmImgHunterOFF;
                }
                else
                {
                    UxStartBtnImage.Source = AI_bmList[0];
                }
            }
            uxAIuxAI.IsEnabled = true;
            if (uxAIuxAI.IsChecked == true)
            {
                uxSettingBtn.Visibility = Visibility.Visible;
            }
            else
            {
                uxSettingBtn.Visibility = Visibility.Collapsed;
            }
        }
        private void AI_bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

            // ProgressPercentage is the frame number from DoWork, 1 to 36. Progress 5 shows index
            // 5, loaded from 106.png, or from 106_light.png after a switch to the light theme.
            UxStartBtnImage.Source = AI_bmList[e.ProgressPercentage];
        }
        private void AI_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Under Hunter no frames play and the worker completes at once, so the completed
            // handler alone sets the Hunter image.
            if (DataCenter.IsHunter == true)
            {
                return;
            }
            // Each of the 36 frames waits 54 ms, about 1.9 s in all. A cancel request is seen
            // before the next frame and marks the result as cancelled.
            for (int i = 1; i <= 36; i++)
            {
                if (AI_bw.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                // The condition never becomes true, so this always waits the full 54 ms timeout.
                SpinWait.SpinUntil(() => { return false; }, 54);
                AI_bw.ReportProgress(i);
            }
        }
        #endregion

        #region Image Load
        /// <summary>
        /// Loads 37 dark-theme frames, files 101 to 137, into indexes 0 to 36, and records the dark
        /// theme as current so that RENNEZO_Main_Loaded knows which set is loaded.
        /// </summary>
        private void InitList()
        {
            AI_bmList = new ObservableCollection<BitmapImage>();
            for (int i = 101; i < 138; i++)
            {
                BitmapImage bi = new BitmapImage(new Uri(@"Images/AI/" + i + ".png", UriKind.RelativeOrAbsolute));
                AI_bmList.Add(bi);
            }
            DataCenter.CurrentDark = true;
        }
        /// <summary>
        /// Sets the start button to its resting image for the current toggle state without
        /// animating. Any exception, such as an empty frame list, is swallowed.
        /// </summary>
        private void setAIbtn_UI()
        {
            if (uxAIuxAI.IsChecked != true)
            {
                try
                {
                    if (DataCenter.IsHunter)
                    {
                        UxStartBtnImage.Source = bmImgHunterOFF;
                    }
                    else
                    {
                        UxStartBtnImage.Source = AI_bmList[0];
                    }
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    if (DataCenter.IsHunter)
                    {
                        UxStartBtnImage.Source = bmImgHunterON;
                    }
                    else
                    {
                        UxStartBtnImage.Source = AI_bmList[36];
                    }
                }
                catch
                {
                }
            }


        }
        private void AIbtn_Initialized(object sender, EventArgs e)
        {
            // The as cast leaves the field null if the sender is not an Image.
            UxStartBtnImage = sender as Image;
            setAIbtn_UI();
        }
        #endregion
        #endregion

        #region Function Control
        /// <summary>
        /// Handles a user click on the master toggle after WPF has flipped IsChecked. Unchecked
        /// writes Engine 0 and sets a GeneralSetting value to 2, then stops the animations, resets
        /// the button and dims the grid. Checked writes Engine 1 and starts the frame animation
        /// unless the worker is already running. Both paths mark UIclick first, so the registry
        /// callback that follows one click is skipped.
        /// </summary>
        private void UxAIuxAI_Click(object sender, RoutedEventArgs e)
        {
            UIclick = true;
            if (uxAIuxAI.IsChecked != true)
            {
                SolidColorBrush brush = new SolidColorBrush();
                if (DataCenter.IsDark)
                {
                    brush.Color = Color.FromArgb(255, 255, 255, 255);
                }
                else
                {
                    brush.Color = Color.FromArgb(255, 19, 19, 19);
                }
                uxAIuxAI.Foreground = brush;
                

                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Engine", "0");
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting", "OverWolf", "2");
               

                try
                {
                    AI_bw.CancelAsync();
                    if (DataCenter.IsHunter)
                    {
                        UxStartBtnImage.Source = bmImgHunterOFF;
                    }
                    else
                    {
                        UxStartBtnImage.Source = AI_bmList[0];
                    }
                    SmartAutoOffSP.Begin();
                    StoryboardCere.Stop();
                    ControlUI(false);

                    uxSettingBtn.Visibility = Visibility.Collapsed;
                }
                catch
                {
                }

                setRecordForPELRAVELCenter("AI Engine_Switch_Master_On");
            }
            else
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Engine", "1");

                SolidColorBrush brush = new SolidColorBrush();
                brush.Color = Color.FromArgb(255, 255, 255, 255);
                uxAIuxAI.Foreground = brush;
                try
                {
                    if (AI_bw.IsBusy)
                    {
                        AI_bw.CancelAsync();
                    }
                    else if (sender != null)
                    {
                        AI_bw.RunWorkerAsync();
                        SmartON_SP.Begin();
                        StoryboardCere.Begin();
                        uxAIuxAI.IsEnabled = false;
                    }
                    ControlUI(true);
                }
                catch
                {
                }

                setRecordForPELRAVELCenter("AI Engine_Switch_Master_Off");

            }
        }

        /// <summary>
        /// The standard and keyboard lighting toggles both write the same Lighting value with the
        /// same record keys.
        /// </summary>
        private void UxLightCB_Click(object sender, RoutedEventArgs e)
        {
            if (uxLightCB.IsChecked == true)
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Lighting", "1");
                setRecordForPELRAVELCenter("AI Engine_Switch_Light_On");
            }
            else
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Lighting", "0");
                setRecordForPELRAVELCenter("AI Engine_Switch_Light_Off");
            }
        }

        private void UxAudioCB_Click(object sender, RoutedEventArgs e)
        {
            if (uxAudioCB.IsChecked == true)
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Audio", "1");
                setRecordForPELRAVELCenter("AI Engine_Switch_Audio_On");

            }
            else
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Audio", "0");
                setRecordForPELRAVELCenter("AI Engine_Switch_Audio_Off");
            }
        }

        private void UxVisualCB_Click(object sender, RoutedEventArgs e)
        {
            if (uxVisualCB.IsChecked == true)
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Visual", "1");
                setRecordForPELRAVELCenter("AI Engine_Switch_Visual_On");
            }
            else
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Visual", "0");
                setRecordForPELRAVELCenter("AI Engine_Switch_Visual_Off");
            }
        }

        private void UxPerCB_Click(object sender, RoutedEventArgs e)
        {
            if (uxPerCB.IsChecked == true)
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Performance", "1");
                setRecordForPELRAVELCenter("AI Engine_Switch_Performance_On");
            }
            else
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Performance", "0");
                setRecordForPELRAVELCenter("AI Engine_Switch_Performance_Off");
            }
        }
        #endregion
        #region Setting
        /// <summary>
        /// Shows the detail view in the pop-up grid. It is created once, kept in DataCenter.SID_UC
        /// and reused on later clicks. Clearing the grid before adding the view is needed, because
        /// adding an element that already has a parent throws in WPF.
        /// </summary>
        private void UxSettingBtn_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.SID_UC == null)
            {
                DataCenter.SID_UC = new ScenarioIntelligentDetal_1();
            }

            // Asks the main UI to show its mask before the pop-up appears.
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

            uxPopGrid.Visibility = Visibility.Visible;
            uxPopGrid.Children.Clear();
            uxPopGrid.Children.Add(DataCenter.SID_UC);
            DataCenter.SID_UC.Change_UI_Language();
        }

        private void UxLightCBkeyboard_Click(object sender, RoutedEventArgs e)
        {
            if (uxLightCBkeyboard.IsChecked == true)
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Lighting", "1");
                setRecordForPELRAVELCenter("AI Engine_Switch_Light_On");
            }
            else
            {
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Lighting", "0");
                setRecordForPELRAVELCenter("AI Engine_Switch_Light_Off");
            }
        }
        #endregion
        #region Record
        /// <summary>
        /// Sends a usage record as a fixed eight-byte prefix followed by the key's UTF-8 bytes. For
        /// "AI Engine_Switch_Light_On", which is 25 ASCII bytes, the array grows from 8 to 33
        /// bytes, and bytes 8 to 32 hold the key. Any reply is read but not acted on.
        /// </summary>
        private static void setRecordForPELRAVELCenter(string key)
        {
            var dataBase = new byte[] { 5, 3, 1, 8, 0, 0, 8, 1 };
            var keyByte = Encoding.UTF8.GetBytes(key);
            // Array.Resize keeps the prefix and leaves the new tail zeroed until the copy below
            // fills it.
            Array.Resize(ref dataBase, 8 + keyByte.Length);
            Array.Copy(keyByte, 0, dataBase, 8, keyByte.Length);
            var r = C_Client.SendData(9999, dataBase);
            if (r.Length == 1)
            {
                var i = r[0];
            }
        }
        #endregion
    }
}
