/*
 * Shows the AI Engine page: a master toggle, four effect checkboxes and a settings button, kept in
 * step with a background service and the registry. The constructor and RENNEZO_Main_Loaded ask the
 * service which effects are supported, with one byte per effect where 1 means shown. They read
 * each switch from the registry under Component\AI Engine, and on some platforms they animate the
 * master button through frames driven by a BackgroundWorker. User clicks send enable or disable
 * commands through C_Client.SendData. WMI watchers on registry values bring changes made elsewhere
 * back into the page. RENNEZO_Main_Loaded shows the live controls and starts the watchers only for
 * an administrator session.
 */
using CS_CommonAPI;
using static CS_CommonAPI.EX_JSON;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace PriveNo
{
    public partial class RENNEZO_Main : System.Windows.Controls.UserControl
    {
    

        /// <summary>
        /// Set as the control's DataContext. Its AIImage property carries the current master-button
        /// picture or animation frame, and every path that changes the picture writes AIImage and
        /// then reassigns DataContext.
        /// </summary>
        Binding_AI_Image _Binding_AI_Image = new Binding_AI_Image();

        /// <summary>
        /// Frames for the master button. InitList loads files 101 to 137, which gives 37 entries:
        /// index 0 is the off picture and index 36 is the final on picture. AI_bw_ProgressChanged
        /// shows indexes 1 to 36 in between.
        /// </summary>
        private ObservableCollection<BitmapImage> AI_bmList;
        /// <summary>
        /// Drives the on-animation. The constructor replaces this initial instance with the one it
        /// builds and wires.
        /// </summary>
        BackgroundWorker AI_bw = new BackgroundWorker();
        /// <summary>
        /// Storyboards are fetched from the control's resources in the constructor. SmartON_SP
        /// plays on switching on and SmartAutoOffSP on switching off. StoryboardCere runs while the
        /// engine is on and is stopped on switch-off and on Unloaded.
        /// </summary>
        private Storyboard SmartON_SP = null;
        private Storyboard SmartAutoOffSP = null;
        private Storyboard StoryboardCere = null;
        private Image UxStartBtnImage = new Image();
        //timer compatible fix.
        DispatcherTimer DT_SupportStatus = new DispatcherTimer();
        /// <summary>
        /// Counts the one-second polls made by Timer_SupportStatus while the reply is still 0;
        /// after 30 the timer stops, so the wait lasts about 30 seconds.
        /// </summary>
        int itimercount = 0;

        /// <summary>
        /// Marquee state for each effect checkbox. The orig_ field keeps the localized label, and
        /// the other field holds a rotating copy with three spaces appended. The 500 ms timers
        /// below shift that copy one character per tick while the pointer is over a long label.
        /// </summary>
        public string orig_uxLightCB_txt = "";
        public string uxLightCB_txt = "";
        public string orig_uxAudioCB_txt = "";
        public string uxAudioCB_txt = "";
        public string orig_uxVisualCB_txt = "";
        public string uxVisualCB_txt = "";
        public string orig_uxPerCB_txt = "";
        public string uxPerCB_txt = "";
        /// <summary>
        /// One timer per checkbox. The Tick handler and interval are attached in
        /// RENNEZO_Main_Loaded, and only the matching MouseEnter and MouseLeave handlers start and
        /// stop it.
        /// </summary>
        private DispatcherTimer readDataTimer_uxLightCB = new DispatcherTimer();
        private DispatcherTimer readDataTimer_uxAudioCB = new DispatcherTimer();
        private DispatcherTimer readDataTimer_uxVisualCB = new DispatcherTimer();
        private DispatcherTimer readDataTimer_uxPerCB = new DispatcherTimer();
        private bool ui_Dark = true;
        /// <summary>
        /// Static, so it is shared by every instance of the page. It holds the earlier watcher when
        /// StartWatcher replaces DataCenter.ConnectedWatcher with the ProfileData watcher.
        /// </summary>
        private static ManagementEventWatcher MasterWatcher = null;

        /// <summary>
        /// Builds the page in a fixed order: frames, then XAML, then storyboards, then the first
        /// support query. The checkbox code needs the named XAML elements, and setAIbtn_UI needs
        /// the frames.
        /// </summary>
        public RENNEZO_Main()
        {
            // InitList runs before InitializeComponent because it touches no XAML element, and
            // setAIbtn_UI below reads AI_bmList[0] or AI_bmList[36].
            InitList();
            InitializeComponent();

            // FindResource throws when a key is missing, so these three storyboard resources must
            // exist in the control's resources.
            SmartON_SP = FindResource("SmartON_SP") as Storyboard;
            SmartAutoOffSP = FindResource("SmartAutoOffSP") as Storyboard;

            StoryboardCere = FindResource("StoryboardCere") as Storyboard;
           


            // The reply is read as one byte per effect: index 0 is light, 1 audio, 2 visual and 3
            // performance, each 1 when supported. The code indexes up to bs[3], so the reply must
            // hold at least four bytes.
            byte[] bs = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetEffectSupportStatus);
            // A supported effect takes its checked state from its registry switch, where exactly 1
            // means on and any other value means off. An unsupported effect is collapsed.
            if (1 == bs[0])
            {
                if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Switch_Light"))
                {
                    uxLightCB.IsChecked = true;
                }
                else
                {
                    uxLightCB.IsChecked = false;
                }
            }
            else
            {
                uxLightCB.Visibility = Visibility.Collapsed;
            }

            if (1 == bs[1])
            {
                if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Switch_Audio"))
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

            if (1 == bs[2])
            {
                if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Switch_Visual"))
                {
                    uxVisualCB.IsChecked = true;
                }
                else
                {
                    uxVisualCB.IsChecked = false;
                }
            }
            else
            {
                uxVisualCB.Visibility = Visibility.Collapsed;
            }

            if (1 == bs[3])
            {
                if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Switch_Performance"))
                {
                    uxPerCB.IsChecked = true;
                }
                else
                {
                    uxPerCB.IsChecked = false;
                }
            }
            else
            {
                uxPerCB.Visibility = Visibility.Collapsed;
            }
           
            // The master checkbox is not read from the registry yet at this point, so this picks
            // the frame from its XAML default; RENNEZO_Main_Loaded sets the real state later.
            setAIbtn_UI();

            // start timer to wait driver's data.
            if (bs[0] == 0)
            {
                // A first byte of 0 is taken as "no answer yet", so a one-second poll in
                // Timer_SupportStatus retries the query. Any non-zero first byte skips the poll.
                DT_SupportStatus.Interval = new TimeSpan(0, 0, 0, 1, 0);
                DT_SupportStatus.Tick += new System.EventHandler(Timer_SupportStatus);
                DT_SupportStatus.Start();
            }

            // Progress reporting is needed for the frame updates, and cancellation is needed so
            // that switching off can stop an animation midway.
            AI_bw = new System.ComponentModel.BackgroundWorker();

            AI_bw.WorkerReportsProgress = true;

            AI_bw.WorkerSupportsCancellation = true;

            // DoWork runs on a pool thread and only sleeps and reports. ProgressChanged and
            // RunWorkerCompleted run on the thread that called RunWorkerAsync, here the UI thread,
            // so they may set the image.
            AI_bw.DoWork += new System.ComponentModel.DoWorkEventHandler(AI_bw_DoWork);

            AI_bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(AI_bw_ProgressChanged);

            AI_bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(AI_bw_RunWorkerCompleted);

            // Loaded does the full refresh and starts the watchers; Unloaded only stops
            // StoryboardCere.
            this.Loaded += RENNEZO_Main_Loaded;
            this.Unloaded += RENNEZO_Main_Unloaded;

            uxPopGrid.IsVisibleChanged += UxPopGrid_IsVisibleChanged;

        }

        /// <summary>
        /// Reads Switch_Master and applies it to the master toggle, its label and the settings
        /// button. The off case also dims and disables the effect area through ControlUI. The on
        /// case leaves that area as it was, and callers enable it themselves.
        /// </summary>
        public void AI_Engine_StatusChange()
        {
            if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Switch_Master"))
            {
                uxAIuxAI.IsChecked = true;
                // The label is the ObjectAIEngine text, a space, then the StringOn or StringOff
                // text. Convert.ToString turns a null from TryFindResource into an empty string,
                // so a missing resource leaves only the space.
                uxAIuxAI.Content = Convert.ToString(TryFindResource("ObjectAIEngine")) + " " + Convert.ToString(TryFindResource("StringOn"));
                uxSettingBtn.Visibility = Visibility.Visible;
            }
            else
            {
                uxAIuxAI.IsChecked = false;
                uxAIuxAI.Content = Convert.ToString(TryFindResource("ObjectAIEngine")) + " " + Convert.ToString(TryFindResource("StringOff"));
                uxSettingBtn.Visibility = Visibility.Collapsed;
                ControlUI(false);
            }
        }

        /// <summary>
        /// Polls the support status until bs[0] is non-zero or 30 ticks pass. Once data arrives,
        /// only the light checkbox is refreshed here; the other effects are refreshed again in
        /// RENNEZO_Main_Loaded and CheckConnectedKeyValue.
        /// </summary>
        private void Timer_SupportStatus(object sender, System.EventArgs e)
        {
            // itimercount grows only on a reply whose first byte is 0, so the 30-tick cap counts
            // unanswered polls.
            if (itimercount < 30)
            {
                byte[] bs = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetEffectSupportStatus);
                if (bs[0] == 0)
                {
                	//not get correct status yet, continue timer.
                    itimercount += 1;
                    return;
                }
                else
                {
                	//get correct status, stop timer.
                    DT_SupportStatus.Stop();

                    //update yes/no by driver's data.
                    if (1 == bs[0])
                    {
                        if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Switch_Light"))
                        {
                            uxLightCB.IsChecked = true;
                        }
                        else
                        {
                            uxLightCB.IsChecked = false;
                        }
                    }
                    else
                    {
                        // Reached when the first byte is non-zero but not 1, for example 2. The
                        // light effect is then treated as unsupported.
                        uxLightCB.Visibility = Visibility.Collapsed;
                    }
                }
            }
            else
            {
            	//not get data after over 30 times, stop timer.
                DT_SupportStatus.Stop();
            }
        }

        
        private void UxPopGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void RENNEZO_Main_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stops the looping StoryboardCere. A later Loaded event starts it again for an
            // enabled engine only when sender is not null.
            StoryboardCere.Stop();
        }

        /// <summary>
        /// Runs on every Loaded event. A worker thread waits out a session change, then all UI work
        /// is posted back to the dispatcher. There it refreshes the platform layout, the master
        /// state, the effect checkboxes and marquee handlers, and the registry watchers.
        /// </summary>
        private void RENNEZO_Main_Loaded(object sender, RoutedEventArgs e)
        {
            // Caps the session-change wait at 30 one-second rounds, about 30 seconds. The lambda
            // below captures this local and decrements it.
            int iBreakCounts = 30;
            // Sent before the wait starts. The matching CMD_UPDATE_UI_HIDE is sent from the
            // dispatcher callback once the wait is over.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
            Thread _TH = new Thread(() =>
            {
                while (DataCenter.PlatformInfo.IsWTSSESSION_CHANGE && iBreakCounts > 0)
                {
                    DataCenter.Print("Waiting for WTSSESSION_CHANGE.");
                    // SpinUntil with a condition that never turns true just blocks for the 1000 ms
                    // timeout, so each round is a one-second sleep off the UI thread.
                    SpinWait.SpinUntil(() => { return false; }, 1000);
                    iBreakCounts--;
                }

                // BeginInvoke returns at once. Everything that touches controls runs here on the
                // UI thread, after the wait loop has ended.
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);

                    // Sets the per-platform layout of RalleRix and MainTitle, and for UI_P13,
                    // UI_P14 and UI_P12 the size of uxSA_Off and uxSA_On. UI_P11 and any unlisted
                    // platform hide RalleRix. UI_P12 changes only the two sizes and leaves
                    // RalleRix and MainTitle as XAML set them.
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        case (int)DataCenterPlatformDefiner.UI_P3:
                        case (int)DataCenterPlatformDefiner.UI_P4:
                            RalleRix.Visibility = Visibility.Visible;
                            RalleRix.Width = 50;
                            RalleRix.Height = 50;
                            RalleRix.Margin = new Thickness(90, 115, 0, 0);
                            MainTitle.Margin = new Thickness(150, 100, 0, 0);
                            break;
                        case (int)DataCenterPlatformDefiner.UI_P9:
                            RalleRix.Visibility = Visibility.Visible;
                            RalleRix.Width = 145;
                            RalleRix.Height = 145;
                            RalleRix.Margin = new Thickness(90, 55, 0, 0);
                            MainTitle.Margin = new Thickness(245, 100, 0, 0);
                            break;
                        case (int)DataCenterPlatformDefiner.UI_P13:
                        case (int)DataCenterPlatformDefiner.UI_P14:
                            RalleRix.Visibility = Visibility.Visible;
                            RalleRix.Width = 200;
                            RalleRix.Height = 200;
                            RalleRix.Margin = new Thickness(40, 5, 0, 0);
                            MainTitle.Margin = new Thickness(250, 100, 0, 0);
                            uxSA_Off.Width = 1222;
                            uxSA_Off.Height = 1532;
                            uxSA_On.Width = 1222;
                            uxSA_On.Height = 1532;
                            break;
                        case (int)DataCenterPlatformDefiner.UI_P10:
                            RalleRix.Visibility = Visibility.Visible;
                            RalleRix.Width = 200;
                            RalleRix.Height = 180;
                            RalleRix.Margin = new Thickness(90, 40, 0, 0);
                            MainTitle.Margin = new Thickness(300, 100, 0, 0);
                            break;
                        case (int)DataCenterPlatformDefiner.UI_P11: 
                            RalleRix.Visibility = Visibility.Collapsed;
                            MainTitle.Margin = new Thickness(90, 100, 0, 0);
                            break;
                        case (int)DataCenterPlatformDefiner.UI_P12:
                            uxSA_Off.Width = 1496;
                            uxSA_Off.Height = 1280;
                            uxSA_On.Width = 1496;
                            uxSA_On.Height = 1280;
                            break;
                        default:
                            RalleRix.Visibility = Visibility.Collapsed;
                            MainTitle.Margin = new Thickness(90, 100, 0, 0);
                            break;
                    }

                    // Grid_cerebrum on the main entry is shown for every platform. The UI_P11
                    // branch below collapses it again together with setting its own background.
                    DataCenter.MainEntry.Grid_cerebrum.Visibility = Visibility.Visible;
                    if (DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P5)
                    {
                        // Both background images are set as dynamic resource references, so the
                        // image follows later changes to the resource.
                        MainGrid.SetResourceReference(ImageBrush.ImageSourceProperty, "ImageBrush_PNG_DCv2_bg_nothing");
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P11)
                    {
                        MainGrid.SetResourceReference(ImageBrush.ImageSourceProperty, "ImageBrush_PNG_DCv2_img_bg_s_aiengine_down");
                        DataCenter.MainEntry.Grid_cerebrum.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        // All other platforms are left with no background brush on MainGrid.
                        MainGrid.Background = null;
                    }

                    // Sets the toggle from the registry first, so the branches below act on the
                    // stored master state rather than the XAML default.
                    AI_Engine_StatusChange();
                    if (uxAIuxAI.IsChecked == false)
                    {
                        uxAIuxAI.Content = Convert.ToString(TryFindResource("ObjectAIEngine")) + " " + Convert.ToString(TryFindResource("StringOff"));
                        // The off and on foreground brushes here match those set in
                        // UxAIuxAI_Click, so both places must change together.
                        uxAIuxAI.Foreground = (TryFindResource("Brush_FFFFFF_131313") as SolidColorBrush);
                    }
                    else
                    {
                        uxAIuxAI.Content = Convert.ToString(TryFindResource("ObjectAIEngine")) + " " + Convert.ToString(TryFindResource("StringOn"));
                        uxAIuxAI.Foreground = (TryFindResource("Brush_ON_FFFFFF_131313") as SolidColorBrush);
                    }
                    // UI_P3, UI_P4, UI_P7, UI_P10, UI_P11 and UI_P12 use the two static pictures
                    // btn_aiengine_on and btn_aiengine_off. Every other platform uses the
                    // AI_bmList frames and the BackgroundWorker animation. UxAIuxAI_Click tests
                    // the same list, so the two must stay equal.
                    if (DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P3
                    || DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P4
                    || DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P7
                    || DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P10
                    || DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P11
                    || DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P12)
                    {

                        if (uxAIuxAI.IsChecked == false)
                        {
                            // Each try block swallows any exception. A failed resource or
                            // storyboard step skips the rest of its block without a log entry.
                            try
                            {
                                //refresh btn image
                                _Binding_AI_Image.AIImage = TryFindResource("btn_aiengine_off") as ImageSource;
                                DataContext = _Binding_AI_Image;
                                // Storyboard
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
                                //refresh btn image
                                _Binding_AI_Image.AIImage = TryFindResource("btn_aiengine_on") as ImageSource;
                                DataContext = _Binding_AI_Image;

                                // Storyboard
                                if (sender != null)
                                {
                                    // Storyboards start only when sender is not null. A call with
                                    // a null sender therefore refreshes state without replaying
                                    // the switch-on animation.
                                    SmartON_SP.Begin();
                                    StoryboardCere.Begin();
                                }

                                ControlUI(true);
                                uxSettingBtn.Visibility = Visibility.Visible;

                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {

                        // Picks the file variant for frames 0 to 9. UI_P1, UI_P6, UI_P14 and
                        // UI_P21 reload the plain 101.png to 110.png that InitList already loaded,
                        // and the rest swap in the _light versions. Frames 10 to 36 stay as
                        // InitList loaded them.
                        if (DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P1
                            || DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P6
                            || DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P14
                            || DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P21)
                        {
                            for (int qq = 101; qq < 111; qq++)
                            {
                                // qq - 101 maps a file number to a list index, for example 105 to
                                // AI_bmList[4]. The indexer assignment needs those entries to
                                // exist, and InitList has already added all 37.
                                AI_bmList[qq - 101] = SetImageSource(@"pack://application:,,,/RENNEZO Engine;Component/Images/AI/" + qq.ToString() + ".png");
                            }
                        }
                        else
                        {
                            for (int qq = 101; qq < 111; qq++)
                            {
                                AI_bmList[qq - 101] = SetImageSource(@"pack://application:,,,/RENNEZO Engine;Component/Images/AI/" + qq.ToString() + "_light.png");
                            }
                        }

                        // Re-reads the master switch before this branch acts on
                        // uxAIuxAI.IsChecked.
                        AI_Engine_StatusChange();
                        if (uxAIuxAI.IsChecked == false)
                        {
                            try
                            {
                                // Cancels any running frame animation. Its RunWorkerCompleted then
                                // lands on frame 0, because the toggle is off.
                                AI_bw.CancelAsync();
                                //refresh btn image
                                _Binding_AI_Image.AIImage = AI_bmList[0];
                                DataContext = _Binding_AI_Image;
                                // Storyboard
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
                                // A running animation is only cancelled here, and its
                                // RunWorkerCompleted shows frame 36 because the toggle is on.
                                // Otherwise RunWorkerCompleted is called directly with null
                                // arguments, which it never reads, to jump to the final picture
                                // without animating.
                                if (AI_bw.IsBusy)
                                {
                                    AI_bw.CancelAsync();
                                }
                                else
                                {
                                    if (sender != null)
                                    {
                                        AI_bw_RunWorkerCompleted(null, null);
                                        // Storyboard
                                        SmartON_SP.Begin();
                                        StoryboardCere.Begin();
                                    }
                                }
                                ControlUI(true);
                            }
                            catch
                            {
                            }
                        }
                    }

                    // Only an administrator session gets the master toggle, the effect checkboxes
                    // and the registry watchers. Any other session sees border_warning and has all
                    // those controls collapsed.
                    if (DataCenter.PlatformInfo.CurUserIsAdmin)
                    {
                        border_warning.Visibility = Visibility.Collapsed;
                        uxAIuxAI.Visibility = Visibility.Visible;
                        // Queried again because support may have changed since the constructor
                        // ran. This time a supported checkbox is also made visible, undoing an
                        // earlier collapse.
                        byte[] bs = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetEffectSupportStatus);
                        if (1 == bs[0])
                        {
                            uxLightCB.Visibility = Visibility.Visible;
                            if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Switch_Light"))
                            {
                                uxLightCB.IsChecked = true;
                            }
                            else
                            {
                                uxLightCB.IsChecked = false;
                            }
                            // Marquee timer for the light label, shifting one character every 500
                            // ms. Only UxLightCB_MouseEnter starts it.
                            readDataTimer_uxLightCB.Tick += new System.EventHandler(Button_uxLightCB_timer1_Tick);
                            readDataTimer_uxLightCB.Interval = new TimeSpan(0, 0, 0, 0, 500);

                            // Labels longer than 9 characters get the scrolling behaviour, and the
                            // hover handlers are attached. Shorter labels have the handlers
                            // removed; removal matches by target and method, so it detaches a
                            // handler added on an earlier load even though a new delegate object
                            // is built.
                            string rr = Convert.ToString(TryFindResource("ObjectLight"));
                            uxLightCB.Content = rr;
                            this.orig_uxLightCB_txt = rr;
                            if (rr.Length > 9)
                            {
                                // The three trailing spaces leave a visible gap when the rotated
                                // text wraps around.
                                uxLightCB_txt = orig_uxLightCB_txt + @"   ";
                                uxLightCB.MouseEnter += new MouseEventHandler(UxLightCB_MouseEnter);
                                uxLightCB.MouseLeave += new MouseEventHandler(UxLightCB_MouseLeave);
                            }
                            else
                            {
                                uxLightCB.MouseEnter -= new MouseEventHandler(UxLightCB_MouseEnter);
                                uxLightCB.MouseLeave -= new MouseEventHandler(UxLightCB_MouseLeave);
                            }
                        }
                        else
                        {
                            uxLightCB.Visibility = Visibility.Collapsed;
                        }

                        if (1 == bs[1])
                        {
                            uxAudioCB.Visibility = Visibility.Visible;
                            if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Switch_Audio"))
                            {
                                uxAudioCB.IsChecked = true;
                            }
                            else
                            {
                                uxAudioCB.IsChecked = false;
                            }
                            readDataTimer_uxAudioCB.Tick += new System.EventHandler(Button_uxAudioCB_timer1_Tick);
                            readDataTimer_uxAudioCB.Interval = new TimeSpan(0, 0, 0, 0, 500);

                            // Same marquee set-up as the light checkbox, for the audio label.
                            string rr = Convert.ToString(TryFindResource("ObjectAudio"));
                            uxAudioCB.Content = rr;
                            this.orig_uxAudioCB_txt = rr;
                            if (rr.Length > 9)
                            {
                                uxAudioCB_txt = orig_uxAudioCB_txt + @"   ";
                                uxAudioCB.MouseEnter += new MouseEventHandler(UxAudioCB_MouseEnter);
                                uxAudioCB.MouseLeave += new MouseEventHandler(UxAudioCB_MouseLeave);
                            }
                            else
                            {
                                uxAudioCB.MouseEnter -= new MouseEventHandler(UxAudioCB_MouseEnter);
                                uxAudioCB.MouseLeave -= new MouseEventHandler(UxAudioCB_MouseLeave);
                            }
                        }
                        else
                        {
                            uxAudioCB.Visibility = Visibility.Collapsed;
                        }

                        if (1 == bs[2])
                        {
                            uxVisualCB.Visibility = Visibility.Visible;
                            if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Switch_Visual"))
                            {
                                uxVisualCB.IsChecked = true;
                            }
                            else
                            {
                                uxVisualCB.IsChecked = false;
                            }

                            readDataTimer_uxVisualCB.Tick += new System.EventHandler(Button_uxVisualCB_timer1_Tick);
                            readDataTimer_uxVisualCB.Interval = new TimeSpan(0, 0, 0, 0, 500);

                            // Same marquee set-up as the light checkbox, for the visual label.
                            string rr = Convert.ToString(TryFindResource("ObjectVisual"));
                            uxVisualCB.Content = rr;
                            this.orig_uxVisualCB_txt = rr;
                            if (rr.Length > 9)
                            {
                                uxVisualCB_txt = orig_uxVisualCB_txt + @"   ";
                                uxVisualCB.MouseEnter += new MouseEventHandler(UxVisualCB_MouseEnter);
                                uxVisualCB.MouseLeave += new MouseEventHandler(UxVisualCB_MouseLeave);
                            }
                            else
                            {
                                uxVisualCB.MouseEnter -= new MouseEventHandler(UxVisualCB_MouseEnter);
                                uxVisualCB.MouseLeave -= new MouseEventHandler(UxVisualCB_MouseLeave);
                            }
                        }
                        else
                        {
                            uxVisualCB.Visibility = Visibility.Collapsed;
                        }

                        if (1 == bs[3])
                        {
                            uxPerCB.Visibility = Visibility.Visible;
                            if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Switch_Performance"))
                            {
                                uxPerCB.IsChecked = true;
                            }
                            else
                            {
                                uxPerCB.IsChecked = false;
                            }

                            readDataTimer_uxPerCB.Tick += new System.EventHandler(Button_uxPerCB_timer1_Tick);
                            readDataTimer_uxPerCB.Interval = new TimeSpan(0, 0, 0, 0, 500);

                            // Same marquee set-up as the light checkbox, for the performance
                            // label.
                            string rr = Convert.ToString(TryFindResource("ObjectPerformance"));
                            uxPerCB.Content = rr;
                            this.orig_uxPerCB_txt = rr;
                            if (rr.Length > 9)
                            {
                                uxPerCB_txt = orig_uxPerCB_txt + @"   ";
                                uxPerCB.MouseEnter += new MouseEventHandler(UxPerCB_MouseEnter);
                                uxPerCB.MouseLeave += new MouseEventHandler(UxPerCB_MouseLeave);
                            }
                            else
                            {
                                uxPerCB.MouseEnter -= new MouseEventHandler(UxPerCB_MouseEnter);
                                uxPerCB.MouseLeave -= new MouseEventHandler(UxPerCB_MouseLeave);
                            }
                        }
                        else
                        {
                            uxPerCB.Visibility = Visibility.Collapsed;
                        }


                        // Started after the checkboxes are refreshed, because StartWatcher reads
                        // uxAIuxAI.IsChecked when the watched master value is missing.
                        StartWatcher();
                    }
                    else
                    {
                        border_warning.Visibility = Visibility.Visible;
                        uxAIuxAI.Visibility = Visibility.Collapsed;
                        uxSettingBtn.Visibility = Visibility.Collapsed;
                        uxLightCB.Visibility = Visibility.Collapsed;
                        uxAudioCB.Visibility = Visibility.Collapsed;
                        uxVisualCB.Visibility = Visibility.Collapsed;
                        uxPerCB.Visibility = Visibility.Collapsed;
                    }
                }), null);
            });
            // A new Thread is a foreground thread by default, so while it waits it keeps the
            // process alive for up to about 30 seconds.
            _TH.Start();
        }


        #region Button_light_timer
        /// <summary>
        /// Rotates the buffer left by one character and shows it. For example, "ABCDEFGHIJ   "
        /// becomes "BCDEFGHIJ   A" on the first tick, and after 13 ticks the text is back to its
        /// start. The buffer holds at least 13 characters here, since the hover handlers that start
        /// this timer are attached only for labels of 10 or more characters.
        /// </summary>
        private void Button_uxLightCB_timer1_Tick(Object sender, EventArgs e)
        {

            string a = uxLightCB_txt.Substring(0, 1);
            uxLightCB_txt = uxLightCB_txt.Substring(1, uxLightCB_txt.Length - 1) + a;
            uxLightCB.Content = uxLightCB_txt;
        }

        /// <summary>
        /// Stops the scroll and restores both the label and the buffer, so the next hover starts
        /// from the unrotated text.
        /// </summary>
        private void UxLightCB_MouseLeave(object sender, MouseEventArgs e)
        {
            readDataTimer_uxLightCB.Stop();
            uxLightCB.Content = orig_uxLightCB_txt;
            uxLightCB_txt = orig_uxLightCB_txt + @"   ";
        }

        private void UxLightCB_MouseEnter(object sender, MouseEventArgs e)
        {
            readDataTimer_uxLightCB.Start();
        }
        #endregion

        #region Button_Audio_timer
        /// <summary>
        /// Same one-character rotation as the light label, for the audio label.
        /// </summary>
        private void Button_uxAudioCB_timer1_Tick(Object sender, EventArgs e)
        {

            string a = uxAudioCB_txt.Substring(0, 1);
            uxAudioCB_txt = uxAudioCB_txt.Substring(1, uxAudioCB_txt.Length - 1) + a;
            uxAudioCB.Content = uxAudioCB_txt;
        }

        /// <summary>
        /// Restores the audio label and buffer, as for the light label.
        /// </summary>
        private void UxAudioCB_MouseLeave(object sender, MouseEventArgs e)
        {
            readDataTimer_uxAudioCB.Stop();
            uxAudioCB.Content = orig_uxAudioCB_txt;
            uxAudioCB_txt = orig_uxAudioCB_txt + @"   ";
        }

        private void UxAudioCB_MouseEnter(object sender, MouseEventArgs e)
        {
            readDataTimer_uxAudioCB.Start();
        }
        #endregion


        #region Button_Visual_timer
        /// <summary>
        /// Same one-character rotation as the light label, for the visual label.
        /// </summary>
        private void Button_uxVisualCB_timer1_Tick(Object sender, EventArgs e)
        {

            string a = uxVisualCB_txt.Substring(0, 1);
            uxVisualCB_txt = uxVisualCB_txt.Substring(1, uxVisualCB_txt.Length - 1) + a;
            uxVisualCB.Content = uxVisualCB_txt;
        }

        private void UxVisualCB_MouseLeave(object sender, MouseEventArgs e)
        {
            readDataTimer_uxVisualCB.Stop();
            uxVisualCB.Content = orig_uxVisualCB_txt;
            uxVisualCB_txt = orig_uxVisualCB_txt + @"   ";
        }

        private void UxVisualCB_MouseEnter(object sender, MouseEventArgs e)
        {
            readDataTimer_uxVisualCB.Start();
        }
        #endregion

        #region Button_Per_timer
        /// <summary>
        /// Same one-character rotation as the light label, for the performance label.
        /// </summary>
        private void Button_uxPerCB_timer1_Tick(Object sender, EventArgs e)
        {

            string a = uxPerCB_txt.Substring(0, 1);
            uxPerCB_txt = uxPerCB_txt.Substring(1, uxPerCB_txt.Length - 1) + a;
            uxPerCB.Content = uxPerCB_txt;
        }

        private void UxPerCB_MouseLeave(object sender, MouseEventArgs e)
        {
            readDataTimer_uxPerCB.Stop();
            uxPerCB.Content = orig_uxPerCB_txt;
            uxPerCB_txt = orig_uxPerCB_txt + @"   ";
        }

        private void UxPerCB_MouseEnter(object sender, MouseEventArgs e)
        {
            readDataTimer_uxPerCB.Start();
        }
        #endregion

        /// <summary>
        /// Enables or disables the whole effect area, dimming it to 30 % opacity when disabled, so
        /// its checkboxes cannot be clicked while the master is off.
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


        #region AI_bw
        /// <summary>
        /// Ends the frame animation, and is also called directly with null arguments, which it
        /// never reads. It re-enables the master toggle that UxAIuxAI_Click disabled. It shows
        /// frame 36 when the toggle is on and frame 0 when off, so a cancelled run ends on the
        /// picture for the current state.
        /// </summary>
        private void AI_bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            uxAIuxAI.IsEnabled = true;
            if (uxAIuxAI.IsChecked == true)
            {
                this._Binding_AI_Image.AIImage = AI_bmList[36];
                DataContext = _Binding_AI_Image;
                uxSettingBtn.Visibility = Visibility.Visible;
            }
            else
            {
                this._Binding_AI_Image.AIImage = AI_bmList[0];
                DataContext = _Binding_AI_Image;
                uxSettingBtn.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Shows the frame whose index equals the reported progress, 1 to 36 from AI_bw_DoWork.
        /// ProgressPercentage is used as a frame index here, not as a percentage.
        /// </summary>
        private void AI_bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
                this._Binding_AI_Image.AIImage = AI_bmList[e.ProgressPercentage];
                DataContext = _Binding_AI_Image;
        }

        /// <summary>
        /// Runs on a worker thread in 36 steps of about 54 ms each, roughly 36 × 54 = 1944 ms in
        /// all. It checks for cancellation before each step, so a switch-off stops it within one
        /// step.
        /// </summary>
        private void AI_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 1; i <= 36; i++)
            {
                if (AI_bw.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }

                // Blocks for the 54 ms timeout, because the condition never becomes true.
                System.Threading.SpinWait.SpinUntil(() => { return false; }, 54);

                AI_bw.ReportProgress(i);
            }
        }
        #endregion

        /// <summary>
        /// Loads 101.png to 137.png in order, so list index equals file number minus 101. A file
        /// that fails to load still gets an entry from SetImageSource, which keeps the indexes
        /// aligned.
        /// </summary>
        private void InitList()
        {
            AI_bmList = new ObservableCollection<BitmapImage>();
            for (int i = 101; i < 138; i++)
            {
                AI_bmList.Add(SetImageSource(@"pack://application:,,,/RENNEZO Engine;Component/Images/AI/" + i.ToString() + ".png"));
            }
        }

        /// <summary>
        /// Shows frame 0 or frame 36 from the current toggle state without animating; any exception
        /// from the assignment is swallowed.
        /// </summary>
        private void setAIbtn_UI()
        {
            if (uxAIuxAI.IsChecked == false)
            {
                
                try
                {
                    //refresh btn image
                    _Binding_AI_Image.AIImage = AI_bmList[0];
                    DataContext = _Binding_AI_Image;
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    //refresh btn image
                    _Binding_AI_Image.AIImage = AI_bmList[36];
                    DataContext = _Binding_AI_Image;
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Handles user clicks and also the call from CheckConnectedKeyValue, which sets IsChecked
        /// first and passes null arguments. The new IsChecked value picks the branch. Each branch
        /// sends the master command to the service, updates the label and colour, and runs the
        /// platform's picture path, and the effect area follows through ControlUI.
        /// </summary>
        private void UxAIuxAI_Click(object sender, RoutedEventArgs e)
        {

            if (uxAIuxAI.IsChecked == false)
            {
                uxAIuxAI.Content = Convert.ToString(TryFindResource("ObjectAIEngine")) + " " + Convert.ToString(TryFindResource("StringOff"));
                // The disable command is sent before any UI work, so a failure in the try block
                // below does not keep it from the service.
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Master_Disabled);




                try
                {
                    if (DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P3
                        || DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P4
                        || DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P7
                        || DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P10
                        || DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P11
                        || DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P12)
                    {
                        //refresh btn image
                        _Binding_AI_Image.AIImage = TryFindResource("btn_aiengine_off") as ImageSource;
                        DataContext = _Binding_AI_Image;

                        // Storyboard
                        SmartAutoOffSP.Begin();
                        StoryboardCere.Stop();
                    }
                    else 
                    {
                        // CancelAsync only sets a flag. If an animation is running, its completion
                        // handler later sets frame 0, which matches the image set here.
                        AI_bw.CancelAsync();
                        //refresh btn image
                        _Binding_AI_Image.AIImage = AI_bmList[0];
                        DataContext = _Binding_AI_Image;
                        // Storyboard
                        SmartAutoOffSP.Begin();
                        StoryboardCere.Stop();
                    }

                    ControlUI(false);
                    uxSettingBtn.Visibility = Visibility.Collapsed;
                }
                catch
                {
                }


                uxAIuxAI.Foreground = (TryFindResource("Brush_FFFFFF_131313") as SolidColorBrush);
            }
            else
            {
                uxAIuxAI.Content = Convert.ToString(TryFindResource("ObjectAIEngine")) + " " + Convert.ToString(TryFindResource("StringOn"));
                // The enable command is likewise sent before the picture and storyboard work
                // below.
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Master_Enabled);


                uxAIuxAI.Foreground = (TryFindResource("Brush_ON_FFFFFF_131313") as SolidColorBrush);

                try
                {

                    if (DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P3 
                        || DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P4
                        || DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P7
                        || DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P10
                        || DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P11
                        || DataCenter.PlatformInfo.UI_Platform == (int)DataCenterPlatformDefiner.UI_P12)
                    {
                        //refresh btn image
                        _Binding_AI_Image.AIImage = TryFindResource("btn_aiengine_on") as ImageSource;
                        DataContext = _Binding_AI_Image;

                        // Storyboard
                        SmartON_SP.Begin();
                        StoryboardCere.Begin();


                        uxSettingBtn.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // The toggle is disabled while the animation runs and re-enabled in
                        // AI_bw_RunWorkerCompleted. This keeps RunWorkerAsync from being called on
                        // a busy worker, which would throw InvalidOperationException.
                        if (AI_bw.IsBusy)
                        {
                            AI_bw.CancelAsync();
                        }
                        else
                        {
                            AI_bw.RunWorkerAsync();

                            // Storyboard
                            SmartON_SP.Begin();
                            StoryboardCere.Begin();
                            uxAIuxAI.IsEnabled = false;
                        }
                    }



                    ControlUI(true); 

                }

                catch
                {
                }
            }

            DataCenter.SendActionData("AI Engine_Switch_Master_On");
        }

        /// <summary>
        /// Each effect checkbox sends its own enable or disable command to match the new IsChecked
        /// and records an action string. The registry switch itself is not written by this code.
        /// </summary>
        private void UxLightCB_Click(object sender, RoutedEventArgs e)
        {
            if (uxLightCB.IsChecked == true)
            {
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Light_Enabled);
                DataCenter.SendActionData("AI Engine_Switch_Light_On");
            }
            else
            {
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Light_Disabled);
                DataCenter.SendActionData("AI Engine_Switch_Light_Off");
            }
        }
        private void UxAudioCB_Click(object sender, RoutedEventArgs e)
        {
            if (uxAudioCB.IsChecked == true)
            {
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Audio_Enabled);
                DataCenter.SendActionData("AI Engine_Switch_Audio_On");
            }
            else
            {
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Audio_Disabled);
                DataCenter.SendActionData("AI Engine_Switch_Audio_Off");
            }
        }

        private void UxVisualCB_Click(object sender, RoutedEventArgs e)
        {
            if (uxVisualCB.IsChecked == true)
            {
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Visual_Enabled);
                DataCenter.SendActionData("AI Engine_Switch_Visual_On");
            }
            else
            {
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Visual_Disabled);
                DataCenter.SendActionData("AI Engine_Switch_Visual_Off");
            }
        }

        private void UxPerCB_Click(object sender, RoutedEventArgs e)
        {
            if (uxPerCB.IsChecked == true)
            {
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Performance_Enabled);
                DataCenter.SendActionData("AI Engine_Switch_Performance_On");
            }
            else
            {
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Performance_Disabled);
                DataCenter.SendActionData("AI Engine_Switch_Performance_Off");
            }
        }

        /// <summary>
        /// Asks the main UI for its mask, then shows the settings pop-up inside uxPopGrid. The
        /// ScenarioIntelligentDetal_1 instance is created once and kept in DataCenter.SID_UC, so
        /// its state survives later openings. The grid is cleared before adding, so the same
        /// element is not added to it twice, which WPF would reject.
        /// </summary>
        private void UxSettingBtn_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

            if (DataCenter.SID_UC == null)
            {
                DataCenter.SID_UC = new ScenarioIntelligentDetal_1();
            }
            uxPopGrid.Visibility = Visibility.Visible;
            uxPopGrid.Children.Clear();
            uxPopGrid.Children.Add(DataCenter.SID_UC);
        }
        #region connected-standby
        /// <summary>
        /// Creates WMI watchers for registry value changes under the AI Engine component key. One
        /// watches the master value (Refresh with the new API, Engine otherwise) and one watches
        /// ProfileData. Missing values are first requested through the service and then polled for.
        /// Any exception is logged and ends the set-up at that point.
        /// </summary>
        public void StartWatcher()
        {
            DataCenter.Print("OnStart");
            try
            {

                // Stopping first keeps a repeated call from leaving older watchers running next to
                // the new ones.
                StopWatcher();

                // bNewAPI selects the value that carries master changes. CheckConnectedKeyValue
                // makes the same choice, and the two must agree.
                string _KeyName = DataCenter.bNewAPI ? "Refresh" : "Engine";
                if (C_Registry.IsKeyExist(@"Component\AI Engine\"))
                {

                    if (C_Registry.IsKeyNameExist(@"Component\AI Engine\", _KeyName))
                    {
                        WqlEventQuery query = null;
                        if (DataCenter.bNewAPI)
                        {
                            // WQL needs each backslash in the key path escaped, and C# escapes it
                            // again, hence four in source for one in the registry path. The query
                            // targets the WOW6432Node view under HKEY_LOCAL_MACHINE.
                            query = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\\\WOW6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\AI Engine' AND ValueName='Refresh'");
                        }
                        else
                        {
                            query = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\\\WOW6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\AI Engine' AND ValueName='Engine'");
                        }
                        DataCenter.ConnectedWatcher = new ManagementEventWatcher(query);
                        DataCenter.ConnectedWatcher.EventArrived += new EventArrivedEventHandler(ConnectedWatcher_EventArrived);
                        DataCenter.ConnectedWatcher.Start();
                    }
                    else //Not found engine value,set WatcherEvent only. 
                    {
                        // When the watched value is absent, the current master state is sent to
                        // the service again, and the loop below then checks for the value.
                        if (uxAIuxAI.IsChecked == false)
                        {
                            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Master_Disabled);
                            uxAIuxAI.Content = Convert.ToString(TryFindResource("ObjectAIEngine")) + " " + Convert.ToString(TryFindResource("StringOff"));
                        }
                        else
                        {
                            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Master_Enabled);
                            uxAIuxAI.Content = Convert.ToString(TryFindResource("ObjectAIEngine")) + " " + Convert.ToString(TryFindResource("StringOn"));
                        }

                        // Up to 10 checks 10 ms apart, about 100 ms in all. If the value still
                        // does not exist, no master watcher is created and the method goes on to
                        // ProfileData.
                        int Limit = 10;
                        for (int i = 0; i < Limit; i++)
                        {
                            if (C_Registry.IsKeyNameExist(@"Component\AI Engine\", _KeyName))
                            {
                                WqlEventQuery query = null;
                                if (DataCenter.bNewAPI)
                                {
                                    query = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\\\WOW6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\AI Engine' AND ValueName='Refresh'");
                                }
                                else
                                {
                                    query = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\\\WOW6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\AI Engine' AND ValueName='Engine'");
                                }
                                DataCenter.ConnectedWatcher = new ManagementEventWatcher(query);
                                DataCenter.ConnectedWatcher.EventArrived += new EventArrivedEventHandler(ConnectedWatcher_EventArrived);
                                DataCenter.ConnectedWatcher.Start();
                                break;
                            }
                            else
                            {
                                Thread.Sleep(10);
                            }
                        }
                    }

                    //Add new WatcherEvent to monitor custom item
                    if (C_Registry.IsKeyNameExist(@"Component\AI Engine\", @"ProfileData"))
                    {
                        // This assignment replaces the reference to the master watcher, so it is
                        // kept in MasterWatcher first and StopWatcher reaches both watchers.
                        MasterWatcher = DataCenter.ConnectedWatcher;
                        DataCenter.ConnectedWatcher = new ManagementEventWatcher(
                    new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\\\WOW6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\AI Engine' AND ValueName='ProfileData'"));
                        DataCenter.ConnectedWatcher.EventArrived += new EventArrivedEventHandler(ConnectedWatcher_EventArrived);
                        DataCenter.ConnectedWatcher.Start();
                    }
                    else //Not found ProfileData value,create one.
                    {
                        // Fetches the current AI data. A reply of one byte or less counts as no
                        // data and is replaced by an empty profile with an empty category list.
                        byte[] _DataBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetAIData);
                        if (_DataBuffer.Length > 1)
                        {
                            // JSONDeSerializer and JSONSerializer come from EX_JSON through the
                            // using static directive at the top.
                            DataCenter._ProfileData = JSONDeSerializer<AI_ProfileData_V1>(Encoding.UTF8.GetString(_DataBuffer));
                        }
                        else
                        {
                            DataCenter._ProfileData = new AI_ProfileData_V1();
                            DataCenter._ProfileData.ArrCategoryData = new List<AI_ProfileData_V1.CategoryData>(); ;
                        }
                        byte[] _DataBuff = Encoding.UTF8.GetBytes(JSONSerializer<AI_ProfileData_V1>(DataCenter._ProfileData));
                        // The JSON goes after the first four bytes of CMD_SetAlData, which
                        // Array.Resize keeps. For example, 120 bytes of JSON make the array 124
                        // long, with the payload at indexes 4 to 123. The shared array is resized
                        // in place, so its length follows the last payload written.
                        Array.Resize(ref DataCenter.CMD_SetAlData, 4 + _DataBuff.Length);
                        Array.Copy(_DataBuff, 0, DataCenter.CMD_SetAlData, 4, _DataBuff.Length);
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetAlData);

                        // Same 10 × 10 ms poll as above, this time for ProfileData after the
                        // service was asked to store it.
                        int Limit = 10;
                        for (int i = 0; i < Limit; i++)
                        {
                            if (C_Registry.IsKeyNameExist(@"Component\AI Engine\", @"ProfileData"))
                            {
                                MasterWatcher = DataCenter.ConnectedWatcher;
                                DataCenter.ConnectedWatcher = new ManagementEventWatcher(
                            new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\\\WOW6432Node\\\\PELRAVEL\\\\PELRAVEL Center\\\\Component\\\\AI Engine' AND ValueName='ProfileData'"));
                                DataCenter.ConnectedWatcher.EventArrived += new EventArrivedEventHandler(ConnectedWatcher_EventArrived);
                                DataCenter.ConnectedWatcher.Start();
                                break;
                            }
                            else
                            {
                                Thread.Sleep(10);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are only logged, so a failure leaves whatever watchers were created
                // before it.
                DataCenter.Print(e.ToString());
            }
        }

        /// <summary>
        /// Called on the watcher's event thread with the changed value's name. A master change
        /// refreshes the effect checkboxes and the master toggle on the UI thread. A ProfileData
        /// change rebuilds the custom app list unless the change came from this UI.
        /// </summary>
        private void CheckConnectedKeyValue(string valueName)
        {
            string KeyValueName = DataCenter.bNewAPI ? "Refresh" : "Engine";
            // Uses Contains rather than equality, and the master name is tested first, so a name
            // holding both texts takes the master path.
            if (valueName.Contains(KeyValueName)) //Engine value change
            {
                int _valueData = C_Registry.GetKeyIntValue(@"Component\AI Engine", KeyValueName);
                // A negative result counts as the value being absent, as the log line in the else
                // branch states.
                if (_valueData > -1)
                {
                    // Watcher events arrive off the UI thread, so every control access is posted
                    // to the dispatcher. The log line after this block therefore runs before the
                    // refresh itself.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                   {
                       if (DataCenter.PlatformInfo.CurUserIsAdmin)
                       {
                           // Same per-effect visibility and checked-state logic as in
                           // RENNEZO_Main_Loaded, without touching the labels or marquee handlers.
                           byte[] bs = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetEffectSupportStatus);
                           if (1 == bs[0])
                           {
                               uxLightCB.Visibility = Visibility.Visible;
                               if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Switch_Light"))
                               {
                                   uxLightCB.IsChecked = true;
                               }
                               else
                               {
                                   uxLightCB.IsChecked = false;
                               }
                           }
                           else
                           {
                               uxLightCB.Visibility = Visibility.Collapsed;
                           }

                           if (1 == bs[1])
                           {
                               uxAudioCB.Visibility = Visibility.Visible;
                               if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Switch_Audio"))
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

                           if (1 == bs[2])
                           {
                               uxVisualCB.Visibility = Visibility.Visible;
                               if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Switch_Visual"))
                               {
                                   uxVisualCB.IsChecked = true;
                               }
                               else
                               {
                                   uxVisualCB.IsChecked = false;
                               }
                           }
                           else
                           {
                               uxVisualCB.Visibility = Visibility.Collapsed;
                           }

                           if (1 == bs[3])
                           {
                               uxPerCB.Visibility = Visibility.Visible;
                               if (1 == C_Registry.GetKeyIntValue(@"Component\AI Engine", "Switch_Performance"))
                               {
                                   uxPerCB.IsChecked = true;
                               }
                               else
                               {
                                   uxPerCB.IsChecked = false;
                               }
                           }
                           else
                           {
                               uxPerCB.Visibility = Visibility.Collapsed;
                           }


                           // With the new API the master state is read from Switch_Master;
                           // otherwise it comes from the Engine value itself. Exactly 1 means on.
                           int iMaster = C_Registry.GetKeyIntValue(@"Component\AI Engine", DataCenter.bNewAPI ? "Switch_Master" : "Engine");
                           bool bMaster = iMaster == 1;
                           // Acts only on a real mismatch, so the toggle does not resend its
                           // command when the registry already agrees.
                           if (uxAIuxAI.IsChecked != bMaster)
                           {
                               uxAIuxAI.IsChecked = bMaster;
                               if (uxAIuxAI.IsChecked == false)
                               {
                                   uxAIuxAI.Content = Convert.ToString(TryFindResource("ObjectAIEngine")) + " " + Convert.ToString(TryFindResource("StringOff"));
                               }
                               else
                               {
                                   uxAIuxAI.Content = Convert.ToString(TryFindResource("ObjectAIEngine")) + " " + Convert.ToString(TryFindResource("StringOff"));
                               }
                               // Runs the same path as a user click with the new IsChecked. It
                               // sends the master command, switches the picture and storyboards,
                               // and enables or dims the effect area.
                               UxAIuxAI_Click(null, null);

                               // On a switch to 0, the open settings pop-up and its inner AI_uc
                               // panel are closed through their own close handlers.
                               if (iMaster == 0 && DataCenter.SID_UC != null)
                               {
                                   if (DataCenter.SID_UC.Visibility == Visibility.Visible)
                                   {
                                       DataCenter.SID_UC.UxClose_Click(null, null);
                                   }
                                   if (DataCenter.SID_UC.AI_uc != null && DataCenter.SID_UC.AI_uc.Visibility == Visibility.Visible)
                                   {
                                       DataCenter.SID_UC.AI_uc.UxClose_Click(null, null);
                                   }
                               }
                           }
                       }
                   }), null);
                    DataCenter.Print($@">> {KeyValueName} value: {_valueData}");
                }
                else
                {
                    DataCenter.Print($@"Not found the key >> {KeyValueName}");
                }
            }
            else if (valueName.Contains(@"ProfileData")) //ProfileData value change
            {
                // An empty or missing value is only logged.
                string _ProfileData = C_Registry.GetKeyValue(@"Component\AI Engine", @"ProfileData");
                if (!string.IsNullOrEmpty(_ProfileData))
                {
                    DataCenter.Print($@">> ProfileData value: {_ProfileData}");
                    if (DataCenter.SID_UC != null && DataCenter.SID_UC.AI_uc != null)
                    {
                        // A false flag means the change came from elsewhere, so the list is
                        // cleared and refilled from the service's data. A true flag is consumed in
                        // the else branch: it is cleared and no rebuild happens, so the next
                        // outside change does rebuild.
                        if (DataCenter.SID_UC.AI_uc.bUserControl == false)//triggered by other UIs
                        {
                            //Refresh UI
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                DataCenter.SID_UC.AI_uc.ClearAIItem();
                                byte[] _DataBuffer = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetAIData);
                                if (_DataBuffer.Length > 1)
                                {
                                    DataCenter._ProfileData = JSONDeSerializer<AI_ProfileData_V1>(Encoding.UTF8.GetString(_DataBuffer));
                                    // Each app of each category is added with its category's
                                    // TargetIndex. For example, two categories holding 3 and 1
                                    // apps give 4 calls to AddItemToContent.
                                    for (int i = 0; i < DataCenter._ProfileData.ArrCategoryData.Count; i++)
                                    {
                                        for (int j = 0; j < DataCenter._ProfileData.ArrCategoryData[i].ArrApp.Count; j++)
                                        {
                                            DataCenter.SID_UC.AI_uc.AddItemToContent(DataCenter._ProfileData.ArrCategoryData[i].ArrApp[j], DataCenter._ProfileData.ArrCategoryData[i].TargetIndex);
                                        }
                                    }
                                }
                                else
                                {
                                    DataCenter._ProfileData = new AI_ProfileData_V1();
                                    DataCenter._ProfileData.ArrCategoryData = new List<AI_ProfileData_V1.CategoryData>(); ;
                                }
                            }), null);
                        }
                        else //triggered by self UI
                        {
                            DataCenter.SID_UC.AI_uc.bUserControl = false;
                        }
                    }
                }
                else
                {
                    DataCenter.Print($@"Not found the key >> ""ProfileData""");
                }
            }
        }

        /// <summary>
        /// Reads ValueName from the RegistryValueChangeEvent instance and passes it on. This runs
        /// on a WMI callback thread, not the UI thread.
        /// </summary>
        private void ConnectedWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            DataCenter.Print("ConnectedWatcher_EventArrived");
            CheckConnectedKeyValue(Convert.ToString(e.NewEvent.Properties["ValueName"].Value));
        }


        /// <summary>
        /// Stops and disposes the watchers held in DataCenter.ConnectedWatcher and MasterWatcher. Exceptions
        /// are logged and not rethrown, so a later StartWatcher still goes ahead.
        /// </summary>
        public void StopWatcher()
        {
            // Both fields are set to null after disposal, so a repeated call finds nothing and
            // only logs.
            DataCenter.Print("Stop Watcher");

            try
            {
                if (DataCenter.ConnectedWatcher != null)
                {
                    DataCenter.Print("Find Watcher");

                    DataCenter.ConnectedWatcher.Stop();
                    DataCenter.ConnectedWatcher.Dispose();
                    DataCenter.ConnectedWatcher = null;
                }
                if (MasterWatcher != null)
                {
                    MasterWatcher.Stop();
                    MasterWatcher.Dispose();
                    MasterWatcher = null;
                }

            }
            catch (Exception e)
            {
                DataCenter.Print(e.ToString());
            }
        }






        #endregion

        /// <summary>
        /// Builds a BitmapImage from a pack or file URI. OnLoad reads the whole image during
        /// EndInit, and Freeze makes it immutable and usable from any thread. On failure the error
        /// is logged and the partly built object is still returned, so callers get a list entry
        /// rather than an exception.
        /// </summary>
        private BitmapImage SetImageSource(string filePath)
        {
            BitmapImage biUpperLower = new BitmapImage();
            try
            {
                biUpperLower.BeginInit();
                biUpperLower.CacheOption = BitmapCacheOption.OnLoad;
                biUpperLower.UriSource = new Uri(filePath, UriKind.RelativeOrAbsolute);
                biUpperLower.EndInit();
                biUpperLower.Freeze();
            }
            catch (Exception ex)
            {
                DataCenter.Print(@"SetImageSource error : " + ex.Message);
            }
            return biUpperLower;
        }

        /// <summary>
        /// Compares two dotted version strings numerically through System.Version and returns
        /// negative, zero or positive. For example, "1.2.10" against "1.2.9" gives a positive
        /// result, where plain string ordering would put it first. A string that is not a valid
        /// version makes the Version constructor throw.
        /// </summary>
        public class VersionComparer
        {
            public static int CompareVersions(string versionA, string versionB)
            {
                var parsedVersionA = new Version(versionA);
                var parsedVersionB = new Version(versionB);
                return parsedVersionA.CompareTo(parsedVersionB);
            }
        }
    }
}
