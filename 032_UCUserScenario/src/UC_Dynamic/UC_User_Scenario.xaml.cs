/*
 * Runs the user-scenario screen: four mode checkboxes with frame animations, reboot and game-boost
 * pop-ups, and the commands that carry a chosen mode to the main UI via DataCenter.Transfer_ToUI
 * and to the backend via C_Client.SendData. MainEntry must run first; it blocks while
 * Process_Timer preloads engine and VGA data into DataCenter, then registers UserModeEventWatcher
 * to mirror registry mode changes. UserControl_Loaded fills List_UserScenario_Mode, whose order
 * fixes the indexes 0 to 3 sent in CMD_Set_Scenario. State is shared through static DataCenter
 * fields, and DataCenter.bMode_IsCheck is raised around programmatic IsChecked changes so
 * Mode_Click ignores them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using CS_CommonAPI;
namespace UC_Dynamic
{
    /// <summary>
    /// UC_User_Scenario.xaml 的互動邏輯
    /// </summary>
    public partial class UC_User_Scenario : UserControl
    {       
        #region wmi event
        //user scenario event
        internal static ManagementEventWatcher UserScenarioModeEventWatcher = null;
        #endregion
        #region Variable
        /// <summary>
        /// Feature code returned by MainEntry. Process_Timer adds 2 when the VGA query returns more
        /// than one byte and 3 when the engine reports MBSupport above zero. MainEntry sets it to 0
        /// when neither SupportMB nor SupportVGA ended up true. Example: both replies succeed, so
        /// 3001 + 2 + 3 = 3006 is returned.
        /// </summary>
        private int InitFeatures = 3001;
        #region 執行續Delegate
        /// <summary>
        /// Worker thread slot. MainEntry runs Process_Timer on it and waits for it to stop, and
        /// MessageBox_Click later reuses it for Process_Timer2. UserControl_Unloaded aborts
        /// whatever it holds if that thread has not stopped.
        /// </summary>
        Thread Thread_Timer;
        #endregion
        #endregion
        /// <summary>
        /// Reply buffer shared by every SendData call in this class, including calls from the
        /// worker thread and from timer ticks. Each request overwrites the previous reply, so the
        /// buffer is read right after the call that filled it.
        /// </summary>
        private byte[] ByteBuffer;
        /// <summary>
        /// Checkbox the user last clicked. A new, unnamed CheckBox stands for no selection, and
        /// Mode_Apply picks its branch by testing whether this Name is empty.
        /// </summary>
        public CheckBox Chk_UserSelect_Mode = new CheckBox();
        /// <summary>
        /// Checkbox of the mode treated as applied, using the same unnamed-CheckBox convention for
        /// no mode. Such a placeholder is not in List_UserScenario_Mode, so IndexOf returns -1 for
        /// it. btn_Close relies on the exception that follows to fall back to the cancel command.
        /// </summary>
        public CheckBox Chk_Current_Mode = new CheckBox();
        public US_Tooltip _tooltip = new US_Tooltip();
        /// <summary>
        /// Dispatcher timer for the mode-change wait. MainEntry sets it to 600 ms and StartTimer
        /// starts it for index 0. Its Timer_Waiting tick polls the engine and stops the timer once
        /// the apply is reported.
        /// </summary>
        private DispatcherTimer DT_Waiting = new DispatcherTimer();
        /// <summary>
        /// Dispatcher timer, also 600 ms, started by StartTimer(1) from UserControl_Loaded.
        /// Timer_PBOWaiting stops it once the engine's OtherStatus[0] turns positive.
        /// </summary>
        private DispatcherTimer PBO_Waiting = new DispatcherTimer();
        /// <summary>
        /// Handshake between the waits and Process_Timer2. StartTimer resets it; Timer_Waiting,
        /// Timer_PBOWaiting or SyncModeButton set it. Process_Timer2 blocks on WaitOne until then,
        /// so a feature apply runs only after the mode-switch wait has ended. Because it is
        /// auto-reset, one Set releases one waiter.
        /// </summary>
        public AutoResetEvent _AutoWati = new AutoResetEvent(false);
        /// <summary>
        /// The four mode checkboxes in the fixed order Performance, Balanced, Silent, User, filled
        /// by UserControl_Loaded when MB or VGA support is present. A checkbox's position here, 0
        /// to 3, is the mode number sent as decimal text in CMD_Set_Scenario. While the list is
        /// empty, indexing into it throws.
        /// </summary>
        public List<CheckBox> List_UserScenario_Mode = new List<CheckBox>();
        /// <summary>
        /// Set when UserControl_Loaded opened the disable-game-boost pop-up itself. btn_Close then
        /// cancels the current mode instead of undoing a user click, and clears this flag.
        /// </summary>
        bool b_detectGameBoost = false;
        /// <summary>
        /// Tick counter for Timer_Waiting, reset to 0 by StartTimer(0) and raised once per tick
        /// while MB data is polled. A positive ApplyStatus is accepted only after the counter
        /// passes a threshold.
        /// </summary>
        private int iModeChange;
        /// <summary>
        /// Frame animations for the four modes, built by the LoadStoryboard_* methods and started
        /// from Mode_Apply. Each Completed handler swaps the animated rectangle back to the
        /// button's static image.
        /// </summary>
        Storyboard Storyboard_Performance;
        Storyboard Storyboard_Balanced;
        Storyboard Storyboard_Silent;
        Storyboard Storyboard_User;
        /// <summary>
        /// Named-pipe listener created at the end of Process_Timer on the pipe "UC_pipe". Each
        /// received message is passed to PipesMessageHandler.
        /// </summary>
        private PipeServer _pipeServer;
        /// <summary>
        /// Feature names collected by ShowRebootMsg and joined with " / " before they are put into
        /// the reboot text.
        /// </summary>
        private string RebootStrBuffer;
        /// <summary>
        /// Text last prepared for the reboot pop-up. ShowRebootMsg_DisableGameBoost keeps the
        /// previous value when the game-boost ID matches none of its cases.
        /// </summary>
        private string RebootStr = "";

        /// <summary>
        /// InitializeComponent runs first because the storyboards built below target
        /// Rect_Performance, Rect_Balanced, Rect_Silent and Rect_User from the XAML. The SDK
        /// version read here is what Mode_Click compares before it sends action data.
        /// </summary>
        public UC_User_Scenario()
        {
            InitializeComponent();
            // A blank or missing value leaves DataCenter.sSDK_Version as it was. Otherwise the
            // value is parsed as a Version; for example, "1.2021.502" gives Minor 2021 and Build
            // 502, which passes the check in Mode_Click.
            string keyValue = C_Registry.GetKeyValue("Component\\SDK", "Version");
            if (false == string.IsNullOrWhiteSpace(keyValue))
                DataCenter.sSDK_Version = new Version(keyValue);
            // All four storyboards are built once here from the platform value known at
            // construction. Calling one of these methods again rebuilds that storyboard and moves
            // its Completed handler to the new instance.
            LoadStoryboard_Performance();
            LoadStoryboard_Balanced();
            LoadStoryboard_Silent();
            LoadStoryboard_User();
        }

        /// <summary>
        /// Builds the Performance animation as a storyboard of one-frame animations. Frame i sets
        /// Rect_Performance.Fill to an ImageBrush of the i-th PNG at i × 35 ms, so the frames show
        /// in sequence. The platform decides which frame set is used and whether dark variants
        /// appear.
        /// </summary>
        public void LoadStoryboard_Performance()
        {
            // Unhooks Completed from the storyboard being replaced, so the old instance no longer
            // runs Storyboard_Performance_Completed. Removing a newly built delegate works because
            // delegates to the same method on the same object compare equal.
            if (Storyboard_Performance != null)
                Storyboard_Performance.Completed -= new EventHandler(Storyboard_Performance_Completed);

            Storyboard_Performance = new Storyboard();
            // Lexa and Manhattan use frames numbered 1 to 56 in Images/Gif/Performance. Every
            // other platform uses frames 0 to 54 from the EVA folder.
            if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Lexa || DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Manhattan)
            {
                // 56 frames with key times from 35 ms (i = 1) to 1960 ms (i = 56), so this
                // animation lasts about two seconds.
                for (int i = 1; i <= 56; i++)
                {
                    ObjectAnimationUsingKeyFrames animation_obj = new ObjectAnimationUsingKeyFrames();
                    ImageBrush imageBrush = new ImageBrush();
                    // The frame number is formatted with two digits, so i = 7 loads
                    // performance_07.png from this component's resources through a pack URI.
                    BitmapImage bitmapImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Images/Gif/Performance/performance_{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    // On Lexa only, frames 52 to 56 are replaced by their _dark files; Manhattan
                    // keeps the plain frames throughout.
                    if (i >= 52 && DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Lexa)
                        bitmapImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Images/Gif/Performance/performance_{0}_dark.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));

                    imageBrush.ImageSource = bitmapImage;
                    DiscreteObjectKeyFrame animation_objKeyFrames = new DiscreteObjectKeyFrame();
                    // Each frame's only key frame sits at i × 35 ms. A discrete key frame switches
                    // Fill at once at that time and holds it.
                    animation_objKeyFrames.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(i * 35));
                    animation_objKeyFrames.Value = imageBrush;
                    animation_obj.KeyFrames.Add(animation_objKeyFrames);
                    // SetTarget binds the animation to the element object itself, so Begin needs
                    // no name-scope lookup to find the rectangle.
                    Storyboard.SetTargetProperty(animation_obj, new PropertyPath("(Rectangle.Fill)"));
                    Storyboard.SetTarget(animation_obj, Rect_Performance);
                    Storyboard_Performance.Children.Add(animation_obj);
                }
            }
            else 
            {
                // 55 frames, numbered 0 to 54. Frame 0 has key time 0 and shows as soon as the
                // storyboard begins, and the last frame lands at 54 × 35 = 1890 ms.
                for (int i = 0; i <= 54; i++)
                {
                    ObjectAnimationUsingKeyFrames animation_obj = new ObjectAnimationUsingKeyFrames();
                    ImageBrush imageBrush = new ImageBrush();
                    BitmapImage bitmapImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Images/Gif/EVA/Performance/light/performance{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    // Eva switches to the dark frame folder; any platform other than Lexa,
                    // Manhattan and Eva keeps the light frames.
                    if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Eva)
                        bitmapImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Images/Gif/EVA/Performance/dark/performance{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));

                    imageBrush.ImageSource = bitmapImage;
                    DiscreteObjectKeyFrame animation_objKeyFrames = new DiscreteObjectKeyFrame();
                    animation_objKeyFrames.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(i * 35));
                    animation_objKeyFrames.Value = imageBrush;
                    animation_obj.KeyFrames.Add(animation_objKeyFrames);
                    Storyboard.SetTargetProperty(animation_obj, new PropertyPath("(Rectangle.Fill)"));
                    Storyboard.SetTarget(animation_obj, Rect_Performance);
                    Storyboard_Performance.Children.Add(animation_obj);
                }
            }
            // Completed fires after the last key frame, at about 1960 ms or 1890 ms depending on
            // the branch taken above.
            Storyboard_Performance.Completed += new EventHandler(Storyboard_Performance_Completed);
        }

        /// <summary>
        /// Same construction as the Performance animation, with the balanced frames and
        /// Rect_Balanced as target. The frame counts, the 35 ms spacing and the dark-variant rules
        /// are the same.
        /// </summary>
        public void LoadStoryboard_Balanced()
        {
            if (Storyboard_Balanced != null)
                Storyboard_Balanced.Completed -= new EventHandler(Storyboard_Balanced_Completed);

            Storyboard_Balanced = new Storyboard();
            if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Lexa || DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Manhattan)
            {
                for (int i = 1; i <= 56; i++)
                {
                    ObjectAnimationUsingKeyFrames animation_obj = new ObjectAnimationUsingKeyFrames();
                    ImageBrush imageBrush = new ImageBrush();
                    BitmapImage bitmapImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Images/Gif/Balance/balanced_{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    if (i >= 52 && DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Lexa)
                        bitmapImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Images/Gif/Balance/balanced_{0}_dark.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));

                    imageBrush.ImageSource = bitmapImage;
                    DiscreteObjectKeyFrame animation_objKeyFrames = new DiscreteObjectKeyFrame();
                    animation_objKeyFrames.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(i * 35));
                    animation_objKeyFrames.Value = imageBrush;
                    animation_obj.KeyFrames.Add(animation_objKeyFrames);
                    Storyboard.SetTargetProperty(animation_obj, new PropertyPath("(Rectangle.Fill)"));
                    Storyboard.SetTarget(animation_obj, Rect_Balanced);
                    Storyboard_Balanced.Children.Add(animation_obj);
                }
            }
            else
            {
                for (int i = 0; i <= 54; i++)
                {
                    ObjectAnimationUsingKeyFrames animation_obj = new ObjectAnimationUsingKeyFrames();
                    ImageBrush imageBrush = new ImageBrush();
                    BitmapImage bitmapImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Images/Gif/EVA/Balance/light/balanced{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Eva)
                        bitmapImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Images/Gif/EVA/Balance/dark/balanced{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));

                    imageBrush.ImageSource = bitmapImage;
                    DiscreteObjectKeyFrame animation_objKeyFrames = new DiscreteObjectKeyFrame();
                    animation_objKeyFrames.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(i * 35));
                    animation_objKeyFrames.Value = imageBrush;
                    animation_obj.KeyFrames.Add(animation_objKeyFrames);
                    Storyboard.SetTargetProperty(animation_obj, new PropertyPath("(Rectangle.Fill)"));
                    Storyboard.SetTarget(animation_obj, Rect_Balanced);
                    Storyboard_Balanced.Children.Add(animation_obj);
                }
            }
            Storyboard_Balanced.Completed += new EventHandler(Storyboard_Balanced_Completed);
        }

        /// <summary>
        /// Same construction as the Performance animation, with the silent frame files and
        /// Rect_Silent as target.
        /// </summary>
        public void LoadStoryboard_Silent()
        {
            if (Storyboard_Silent != null)
                Storyboard_Silent.Completed -= new EventHandler(Storyboard_Silent_Completed);

            Storyboard_Silent = new Storyboard();
            if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Lexa || DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Manhattan)
            {
                for (int i = 1; i <= 56; i++)
                {
                    ObjectAnimationUsingKeyFrames animation_obj = new ObjectAnimationUsingKeyFrames();
                    ImageBrush imageBrush = new ImageBrush();
                    BitmapImage bitmapImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Images/Gif/Silent/silent_{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    if (i >= 52 && DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Lexa)
                        bitmapImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Images/Gif/Silent/silent_{0}_dark.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));

                    imageBrush.ImageSource = bitmapImage;
                    DiscreteObjectKeyFrame animation_objKeyFrames = new DiscreteObjectKeyFrame();
                    animation_objKeyFrames.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(i * 35));
                    animation_objKeyFrames.Value = imageBrush;
                    animation_obj.KeyFrames.Add(animation_objKeyFrames);
                    Storyboard.SetTargetProperty(animation_obj, new PropertyPath("(Rectangle.Fill)"));
                    Storyboard.SetTarget(animation_obj, Rect_Silent);
                    Storyboard_Silent.Children.Add(animation_obj);
                }
            }
            else
            {
                for (int i = 0; i <= 54; i++)
                {
                    ObjectAnimationUsingKeyFrames animation_obj = new ObjectAnimationUsingKeyFrames();
                    ImageBrush imageBrush = new ImageBrush();
                    BitmapImage bitmapImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Images/Gif/EVA/Silent/light/slient{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Eva)
                        bitmapImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Images/Gif/EVA/Silent/dark/slient{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));

                    imageBrush.ImageSource = bitmapImage;
                    DiscreteObjectKeyFrame animation_objKeyFrames = new DiscreteObjectKeyFrame();
                    animation_objKeyFrames.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(i * 35));
                    animation_objKeyFrames.Value = imageBrush;
                    animation_obj.KeyFrames.Add(animation_objKeyFrames);
                    Storyboard.SetTargetProperty(animation_obj, new PropertyPath("(Rectangle.Fill)"));
                    Storyboard.SetTarget(animation_obj, Rect_Silent);
                    Storyboard_Silent.Children.Add(animation_obj);
                }
            }
            Storyboard_Silent.Completed += new EventHandler(Storyboard_Silent_Completed);
        }

        /// <summary>
        /// Same construction as the Performance animation, with the user frame files and Rect_User
        /// as target.
        /// </summary>
        public void LoadStoryboard_User()
        {
            if (Storyboard_User != null)
                Storyboard_User.Completed -= new EventHandler(Storyboard_User_Completed);

            Storyboard_User = new Storyboard();
            if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Lexa || DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Manhattan)
            {
                for (int i = 1; i <= 56; i++)
                {
                    ObjectAnimationUsingKeyFrames animation_obj = new ObjectAnimationUsingKeyFrames();
                    ImageBrush imageBrush = new ImageBrush();
                    BitmapImage bitmapImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Images/Gif/User/user_{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    if (i >= 52 && DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Lexa)
                        bitmapImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Images/Gif/User/user_{0}_dark.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));

                    imageBrush.ImageSource = bitmapImage;
                    DiscreteObjectKeyFrame animation_objKeyFrames = new DiscreteObjectKeyFrame();
                    animation_objKeyFrames.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(i * 35));
                    animation_objKeyFrames.Value = imageBrush;
                    animation_obj.KeyFrames.Add(animation_objKeyFrames);
                    Storyboard.SetTargetProperty(animation_obj, new PropertyPath("(Rectangle.Fill)"));
                    Storyboard.SetTarget(animation_obj, Rect_User);
                    Storyboard_User.Children.Add(animation_obj);
                }
            }
            else
            {
                for (int i = 0; i <= 54; i++)
                {
                    ObjectAnimationUsingKeyFrames animation_obj = new ObjectAnimationUsingKeyFrames();
                    ImageBrush imageBrush = new ImageBrush();
                    BitmapImage bitmapImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Images/Gif/EVA/User/light/user{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Eva)
                        bitmapImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, "pack://application:,,,/UC_User Scenario;Component/Images/Gif/EVA/User/dark/user{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));

                    imageBrush.ImageSource = bitmapImage;
                    DiscreteObjectKeyFrame animation_objKeyFrames = new DiscreteObjectKeyFrame();
                    animation_objKeyFrames.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(i * 35));
                    animation_objKeyFrames.Value = imageBrush;
                    animation_obj.KeyFrames.Add(animation_objKeyFrames);
                    Storyboard.SetTargetProperty(animation_obj, new PropertyPath("(Rectangle.Fill)"));
                    Storyboard.SetTarget(animation_obj, Rect_User);
                    Storyboard_User.Children.Add(animation_obj);
                }
            }
            Storyboard_User.Completed += new EventHandler(Storyboard_User_Completed);
        }

        /// <summary>
        /// Runs when the Performance animation finishes. It pauses the UI thread for 50 ms and
        /// shows the checkbox template's static _Image again. It then collapses the animated
        /// rectangle and stops the storyboard, so its Fill value is no longer held. FindName
        /// searches the applied template of Performance_Mode.
        /// </summary>
        private void Storyboard_Performance_Completed(object sender, EventArgs e)
        {
            Thread.CurrentThread.Join(50);
            (Performance_Mode.Template.FindName("_Image", Performance_Mode) as Image).Visibility = Visibility.Visible;
            Rect_Performance.Visibility = Visibility.Collapsed;
            Storyboard_Performance.Stop();
        }

        /// <summary>
        /// Same restore step for the Balanced checkbox and Rect_Balanced.
        /// </summary>
        private void Storyboard_Balanced_Completed(object sender, EventArgs e)
        {
            Thread.CurrentThread.Join(50);
            (Balanced_Mode.Template.FindName("_Image", Balanced_Mode) as Image).Visibility = Visibility.Visible;
            Rect_Balanced.Visibility = Visibility.Collapsed;
            Storyboard_Balanced.Stop();
        }

        /// <summary>
        /// Same restore step for the Silent checkbox and Rect_Silent.
        /// </summary>
        private void Storyboard_Silent_Completed(object sender, EventArgs e)
        {
            Thread.CurrentThread.Join(50);
            (Silent_Mode.Template.FindName("_Image", Silent_Mode) as Image).Visibility = Visibility.Visible;
            Rect_Silent.Visibility = Visibility.Collapsed;
            Storyboard_Silent.Stop();
        }

        /// <summary>
        /// Same restore step for the User checkbox and Rect_User.
        /// </summary>
        private void Storyboard_User_Completed(object sender, EventArgs e)
        {
            Thread.CurrentThread.Join(50);
            (User_Mode.Template.FindName("_Image", User_Mode) as Image).Visibility = Visibility.Visible;
            Rect_User.Visibility = Visibility.Collapsed;
            Storyboard_User.Stop();
        }

        /// <summary>
        /// Prepares the control and returns InitFeatures. The order matters: the waiting timers get
        /// their 600 ms interval and tick handlers, _CC_Data is created before the first Print uses
        /// it, and the page objects are created. Process_Timer then runs to completion before the
        /// support flags it sets are read.
        /// </summary>
        public int MainEntry()
        {
            DataCenter.IsRunning = true;
            DT_Waiting.Interval = new TimeSpan(0, 0, 0, 0, 600);
            DT_Waiting.Tick += new EventHandler(Timer_Waiting);
            PBO_Waiting.Interval = new TimeSpan(0, 0, 0, 0, 600);
            PBO_Waiting.Tick += new EventHandler(Timer_PBOWaiting);

            // _CC_Data must exist before the progress lines below, which all log through its Print
            // method.
            DataCenter._CC_Data = new CC_Data();
            DataCenter._CC_Data.Print("User Scenario PreLoading start  >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));

            // Creates the profile, CPU frequency and DRAM timing objects whose Apply methods
            // MessageBox_Click calls later.
            DataCenter._Profile_Setting = new UC_Profile_Setting();
            DataCenter._CC_Data.Print("User Scenario PreLoading 1  >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));

            DataCenter._CC_CPU_Frequency = new UC_CC_CPU_Frequency();
            DataCenter._CC_Data.Print("User Scenario PreLoading 2  >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));

            DataCenter._CC_DRAM_Timings = new UC_CC_DRAM_Timings();
            DataCenter._CC_Data.Print("User Scenario PreLoading 3  >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));

            // Process_Timer runs on a separate thread while this thread checks its state every 100
            // ms, so MainEntry returns only after preloading ends. If the engine never answers
            // usefully, that takes about eleven 200 ms waits plus the request times.
            Thread_Timer = new Thread(this.Process_Timer);
            Thread_Timer.Start();

            DataCenter._CC_Data.Print("User Scenario Data Collection 1 start >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));
            while (Thread_Timer.ThreadState != ThreadState.Stopped)
                Thread.Sleep(100);

            DataCenter._CC_Data.Print("User Scenario Data Collection 1 end >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));

            // The lock switch is hidden when bSPBPro is set and whenever no MB support was
            // detected.
            if (DataCenter.bSPBPro || false == DataCenter.SupportMB)
                btn_Lock_Switch.Visibility = Visibility.Collapsed;

            // With neither MB nor VGA support, the returned code is 0, whatever Process_Timer
            // added.
            if (false == DataCenter.SupportMB)
                if (false == DataCenter.SupportVGA)
                    InitFeatures = 0;

            // Registers UserModeEventWatcher as the handler for registry-driven mode changes.
            // Mode_Click stops it by name while it handles a click and registers it again at the
            // end.
            C_WatcherHandler.StartWatcher(UserModeEventWatcher);

            DataCenter._CC_Data.Print("User Scenario MainEntry - 完成  >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));
            return InitFeatures;
        }

        /// <summary>
        /// Preloads backend state on the worker thread started by MainEntry. It announces DC_Launch
        /// and queries the VGA engine. It polls the CC engine until MB support is settled or the
        /// retry limit passes, derives the game-boost OC state, and finally starts the pipe
        /// listener. Each phase has its own try/catch, so a failed phase is logged and the next one
        /// still runs.
        /// </summary>
        void Process_Timer()
        {
            // timerCnt counts engine polls, and b_wait10sec keeps the poll loop running until
            // support is settled or the limit is reached.
            int timerCnt = 0;
            bool b_wait10sec = true;
            #region Server Alive
            try
            {
                // The command text goes after the first 8 bytes of CMD_CC_Engine_TransferCMD, and
                // Array.Resize keeps those leading bytes. "DC_Launch" is 9 UTF-8 bytes, so the
                // command becomes 17 bytes long.
                byte[] TransferData = System.Text.Encoding.UTF8.GetBytes("DC_Launch");
                System.Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + TransferData.Length);
                System.Array.Copy(TransferData, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, TransferData.Length);
                // The reply to DC_Launch is stored in ByteBuffer but not inspected before the VGA
                // query overwrites it.
                ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                Thread.Sleep(100);
            }
            catch (Exception ex)
            {
                DataCenter._CC_Data.Print("PreLoading fail : " + ex.Message);
            }
            try
            {
                DataCenter._CC_Data.Print("User Scenario Data Collection 1 VGA >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));
                // Fixed eight-byte VGA request. Any reply longer than one byte marks the server
                // ready, adds 2 to InitFeatures and is converted into Struct_VGA_Engine.
                ByteBuffer = C_Client.SendData(9999, new byte[] { 5, 3, 1, 8, 2, 0, 0, 1 });
                if (ByteBuffer != null && ByteBuffer.Length > 1)
                {
                    InitFeatures += 2;
                    DataCenter.Server_Ready = true;
                    DataCenter.VGA_Engine = C_TransferStructData.BytesToStructData<Struct_VGA_Engine>(ByteBuffer);

                    // Only adapter counts below 100 and not 0 enable VGA support. GPU_TotalCounts
                    // copies the raw count either way.
                    if (DataCenter.VGA_Engine.AdapterCounts < 100 && DataCenter.VGA_Engine.AdapterCounts != 0)
                        DataCenter.SupportVGA = true;

                    DataCenter.GPU_TotalCounts = DataCenter.VGA_Engine.AdapterCounts;
                }

                if (DataCenter.SupportVGA)
                {
                    DataCenter._CC_Data.Print("User Scenario Data Collection 1 Navi >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));
                    // Only a one-byte reply changes IsNaviControl: 1 sets it true and any other
                    // byte sets it false. Replies of other lengths keep the prior value.
                    ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetNavi_Switch);
                    if (ByteBuffer != null && ByteBuffer.Length == 1)
                        DataCenter.IsNaviControl = ByteBuffer[0] == 1 ? true : false;
                    DataCenter._CC_Data.Print("IsNaviControl : " + DataCenter.IsNaviControl.ToString(DataCenter.TheCulture));
                }
            }
            catch (Exception ex) { DataCenter._CC_Data.Print("PreLoading VGA fail : " + ex.Message); }
            #endregion
            // Polls the engine's current-data JSON. An MBSupport equal to Support_Engine_Not or
            // above zero ends the loop. Any other value, a short reply or an exception leads to
            // another poll. timerCnt rises before each 200 ms sleep, and the loop breaks once it
            // exceeds 10, so at most 11 polls are made.
            while (b_wait10sec)
            {
                #region Mode
                try
                {
                    ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                    if (ByteBuffer != null && ByteBuffer.Length > 1)
                    {
                        DataCenter._CC_Data.Print("ByteBuffer.Length : " + ByteBuffer.Length.ToString(DataCenter.TheCulture));
                        // A null deserialisation result is replaced by a default Struct_CC_Engine,
                        // so the MBSupport checks below and later readers of SM_CC_Engine find an
                        // object.
                        DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(System.Text.Encoding.UTF8.GetString(ByteBuffer));
                        if (DataCenter.SM_CC_Engine == null)
                            DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                        // The engine answered but supports no motherboard features. The server and
                        // engine are marked ready, SupportMB stays false, and polling stops.
                        if (DataCenter.SM_CC_Engine.MBSupport == (int)Default_InitValue.Support_Engine_Not)
                        {
                            DataCenter.Server_Ready = true;
                            DataCenter.SM_CC_Engine_Ready = true;
                            b_wait10sec = false;
                        }
                        else if (DataCenter.SM_CC_Engine.MBSupport > 0)
                        {
                            // Motherboard support found: adds 3 to InitFeatures, sets the ready
                            // and support flags, and records in bSPBPro whether MBSupport equals
                            // ENG_MB_SPB_PRO. The set-value data is then fetched; a reply of one
                            // byte or less leaves SM_CC_Engine_Set unchanged.
                            InitFeatures += 3;
                            DataCenter.Server_Ready = true;
                            DataCenter.SupportMB = true;
                            DataCenter.SM_CC_Engine_Ready = true;
                            DataCenter.bSPBPro = (int)MB_Vendor.ENG_MB_SPB_PRO == DataCenter.SM_CC_Engine.MBSupport;
                            ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Set);
                            if (ByteBuffer != null && ByteBuffer.Length > 1)
                                DataCenter.SM_CC_Engine_Set = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(System.Text.Encoding.UTF8.GetString(ByteBuffer));
                            b_wait10sec = false;
                        }
                    }
                    else
                        DataCenter._CC_Data.Print("ByteBuffer.Length fail ");
                }
                catch (Exception ex)
                {
                    DataCenter._CC_Data.Print("PreLoading CC_Engine fail : " + ex.Message);
                }
                try
                {
                    // timerCnt counts polls; after the eleventh 200 ms sleep the loop exits even
                    // if support is still unknown.
                    timerCnt++;
                    Thread.Sleep(200);
                    if (timerCnt > 10)
                    {
                        b_wait10sec = false;
                        break;
                    }
                }
                catch (ThreadInterruptedException)
                {
                    Console.WriteLine("Thread '{0}' awoken.",
                         Thread.CurrentThread.Name);
                }
                catch (ThreadAbortException)
                {
                    // These handlers only write to the console. After a ThreadAbortException's
                    // catch block, the runtime raises the exception again, so an abort from
                    // UserControl_Unloaded still ends the thread.
                    Console.WriteLine("Thread '{0}' aborted.",
                         Thread.CurrentThread.Name);
                }
                finally
                {
                    Console.WriteLine("Thread '{0}' executing finally block.",
                         Thread.CurrentThread.Name);
                }
                Console.WriteLine("Thread '{0} finishing normal execution.",
                    Thread.CurrentThread.Name);
                Console.WriteLine();
                #endregion
            }
            // Post-processing runs only when MB or VGA support was found. CreateData and
            // ParseRegData fill _CC_Data, then the game-boost item decides DataCenter.OCStatus.
            try
            {
                if (DataCenter.SupportMB || DataCenter.SupportVGA)
                {
                    DataCenter._CC_Data.CreateData();
                    DataCenter._CC_Data.ParseRegData();
                    DataCenter._CC_Data.Print("User Scenario Data Collection 1 Game Boost >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));
                    // Without game-boost items, OCSection, FirstSelectSection and OCStatus keep
                    // their earlier values. When items exist, only the first one is read.
                    if (DataCenter.SM_CC_Engine.GAME_BOOST_Item != null)
                    {

                        // SW_Mode is true when the first item's Status equals the software-mode
                        // value. Software mode reads Section and SW_Position; hardware mode reads
                        // HW_Position.
                        DataCenter.SW_Mode = (DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].Status == (int)SW_HW_Mode.SW_Mode);
                        if (DataCenter.SW_Mode)
                        {
                            DataCenter.OCSection = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].Section;
                            DataCenter.FirstSelectSection = (int)DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].SW_Position;
                            // Decides OCStatus from the section layout and the selected position.
                            // For section 1 and MultiAction_DRAM_Ratio_VCCSA, any position above 0
                            // counts. For the MultiAction family, only positions 1, 4 or 5 count.
                            // For any other section, odd positions count, tested by bit 0, so 3
                            // turns OC on and 6 does not. This method only ever sets OCStatus to
                            // true.
                            switch (DataCenter.OCSection)
                            {
                                case 1:
                                case (int)EnumBIOSOCSection.MultiAction_DRAM_Ratio_VCCSA:
                                    if (DataCenter.FirstSelectSection > 0)
                                        DataCenter.OCStatus = true;
                                    break;
                                case (int)EnumBIOSOCSection.MultiAction:
                                case (int)EnumBIOSOCSection.Twice_Mult:
                                case (int)EnumBIOSOCSection.MultiAction_GFX:
                                case (int)EnumBIOSOCSection.TwiceMultFanControl:
                                case (int)EnumBIOSOCSection.MultiAction_NOVGA:
                                case (int)EnumBIOSOCSection.MultiActionFanControl:
                                    switch (DataCenter.FirstSelectSection)
                                    {
                                        case 1:
                                        case 4:
                                        case 5:
                                            DataCenter.OCStatus = true;
                                            break;
                                    }
                                    break;
                                default:
                                    if ((DataCenter.FirstSelectSection & 0x01) > 0)
                                        DataCenter.OCStatus = true;
                                    break;
                            }
                        }
                        else
                        {
                            // Hardware mode: any HW_Position above 0 counts as OC on.
                            DataCenter.FirstSelectSection = DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].HW_Position;
                            if (DataCenter.FirstSelectSection > 0)
                                DataCenter.OCStatus = true;
                        }
                    }


                }
            }
            catch (Exception ex)
            {
                DataCenter._CC_Data.Print("PreLoading Last fail : " + ex.Message);
            }

            Console.WriteLine("CreateData end >>" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));
            // The listener starts last, after preloading. PipesMessageHandler is subscribed before
            // Listen, so the first connection already has a receiver.
            _pipeServer = new PipeServer();
            _pipeServer.PipeMessage += new DelegateMessage(this.PipesMessageHandler);
            _pipeServer.Listen("UC_pipe");
        }

        /// <summary>
        /// Receives each pipe message as a string already cut at its first NUL character.
        /// </summary>
        private void PipesMessageHandler(string message)
        {
        }

        /// <summary>
        /// Mirrors a mode change written to the registry by another component. The event arrives
        /// off the UI thread, so the work is queued on the dispatcher. A known mode name selects
        /// its checkbox, fills the title and tooltip text, and sends the mode's list index to the
        /// main UI. "None" sends the cancel command and starts the reminder timeout. Other names
        /// change no selection but still resync the checkboxes.
        /// </summary>
        internal void UserModeEventWatcher(object sender, EventArrivedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // A blank or missing registry value skips the whole update.
                    string str = C_Registry.GetKeyValue("Component\\User Scenario\\User Scenario", "Mode");
                    if (string.IsNullOrWhiteSpace(str) == false)
                    {
                        switch (str)
                        {
                            case "Performance":
                                Chk_Current_Mode = Performance_Mode;
                                text_ModeTitle.Text = Chk_Current_Mode.Content.ToString();
                                text_ModeDescription.Text = this.TryFindResource("T_BM_ExtremePerformance_Mode_tooltip") as string;
                                // The current checkbox is looked up in this list, and its position
                                // in DataCenter.User_Scenario's list becomes decimal text after
                                // byte 0 of CMD_Set_Scenario. Performance at index 0 gives "0", so
                                // the command is resized to 2 bytes. The lookup needs
                                // List_UserScenario_Mode already filled; otherwise it throws and
                                // the outer catch logs the message.
                                CheckBox _Chk_UserScenario_Performance_Mode = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_Current_Mode)];
                                byte[] Byte_Tmp_Performance_Mode = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(_Chk_UserScenario_Performance_Mode).ToString(DataCenter.TheCulture));
                                Array.Resize<byte>(ref DataCenter.CMD_Set_Scenario, 1 + Byte_Tmp_Performance_Mode.Length);
                                Array.Copy(Byte_Tmp_Performance_Mode, 0, DataCenter.CMD_Set_Scenario, 1, Byte_Tmp_Performance_Mode.Length);
                                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Set_Scenario);
                                break;
                            case "Balanced":
                                Chk_Current_Mode = Balanced_Mode;
                                text_ModeTitle.Text = Chk_Current_Mode.Content.ToString();
                                text_ModeDescription.Text = this.TryFindResource("T_BM_Balanced_Mode_tooltip") as string;
                                CheckBox _Chk_UserScenario_Balanced_Mode = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_Current_Mode)];
                                byte[] Byte_Tmp_Balanced_Mode = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(_Chk_UserScenario_Balanced_Mode).ToString(DataCenter.TheCulture));
                                Array.Resize<byte>(ref DataCenter.CMD_Set_Scenario, 1 + Byte_Tmp_Balanced_Mode.Length);
                                Array.Copy(Byte_Tmp_Balanced_Mode, 0, DataCenter.CMD_Set_Scenario, 1, Byte_Tmp_Balanced_Mode.Length);
                                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Set_Scenario);
                                break;
                            case "Silent":
                                Chk_Current_Mode = Silent_Mode;
                                text_ModeTitle.Text = Chk_Current_Mode.Content.ToString();
                                text_ModeDescription.Text = this.TryFindResource("T_BM_Silent_Mode_tooltip") as string;
                                CheckBox _Chk_UserScenario_Silent_Mode = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_Current_Mode)];
                                byte[] Byte_Tmp_Silent_Mode = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(_Chk_UserScenario_Silent_Mode).ToString(DataCenter.TheCulture));
                                Array.Resize<byte>(ref DataCenter.CMD_Set_Scenario, 1 + Byte_Tmp_Silent_Mode.Length);
                                Array.Copy(Byte_Tmp_Silent_Mode, 0, DataCenter.CMD_Set_Scenario, 1, Byte_Tmp_Silent_Mode.Length);
                                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Set_Scenario);
                                break;
                            case "Customize":
                                Chk_Current_Mode = User_Mode;
                                text_ModeTitle.Text = Chk_Current_Mode.Content.ToString();
                                text_ModeDescription.Text = this.TryFindResource("T_BM_User_Mode_tooltip") as string;
                                CheckBox _Chk_UserScenario_User_Mode = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_Current_Mode)];
                                byte[] Byte_Tmp_User_Mode = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(_Chk_UserScenario_User_Mode).ToString(DataCenter.TheCulture));
                                Array.Resize<byte>(ref DataCenter.CMD_Set_Scenario, 1 + Byte_Tmp_User_Mode.Length);
                                Array.Copy(Byte_Tmp_User_Mode, 0, DataCenter.CMD_Set_Scenario, 1, Byte_Tmp_User_Mode.Length);
                                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Set_Scenario);
                                break;
                            case "None":
                                // The placeholder checkbox has an empty Name, so the resync loop
                                // below unchecks all four modes.
                                Chk_Current_Mode = new CheckBox();
                                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_SetCancelMode);
                                text_ModeTitle.Text = DataCenter.User_Scenario.TryFindResource("T_BM_Reminder") as string;
                                text_ModeDescription.Text = DataCenter.User_Scenario.TryFindResource("T_BM_RestartBIOSSetting") as string;
                                try
                                {
                                    // LoopCheck lets TaskDelayTest clear the reminder text after
                                    // about five seconds; a later mode selection sets it false to
                                    // stop that.
                                    DataCenter.LoopCheck = true;
                                    try
                                    {
                                        DataCenter.cts = new CancellationTokenSource();
                                        DataCenter.User_Scenario.TaskDelayTest(DataCenter.cts.Token);
                                    }
                                    catch (TaskCanceledException e1)
                                    {
                                        Console.WriteLine(e1.Message);
                                    }
                                    finally
                                    {
                                        DataCenter.cts.Dispose();
                                        DataCenter.cts = null;
                                    }
                                }
                                catch (Exception e2) { Console.WriteLine(e2.Message.ToString(DataCenter.TheCulture)); }
                                break;
                            default:
                                break;
                        }
                        // All four checkboxes are set to match Chk_Current_Mode by Name while
                        // bMode_IsCheck is raised, so Mode_Click returns at once during these
                        // changes.
                        DataCenter.bMode_IsCheck = true;
                        foreach (CheckBox cb in DataCenter.User_Scenario.List_UserScenario_Mode)
                        {
                            if (cb.Name != Chk_Current_Mode.Name)
                                cb.IsChecked = false;
                            else
                                cb.IsChecked = true;
                        }
                        DataCenter.bMode_IsCheck = false;
                    }
                }
                catch (Exception ex) { Console.WriteLine(ex.Message.ToString(DataCenter.TheCulture)); }
            }));
        }

        /// <summary>
        /// HandleProcessCorruptedStateExceptions lets the AccessViolationException catch below
        /// receive that exception on .NET Framework, where it would otherwise pass by catch blocks.
        /// The handler opens a fresh profile-settings page in the pop-up.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        private void Customize_Setting_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both pop-up hosts are emptied and a new UC_Profile_Setting replaces
                // DataCenter._Profile_Setting. Later Apply_FastBoot, Apply_IGPRatio and
                // Apply_ProfileVoltage calls in MessageBox_Click therefore go to this instance.
                Canvas_PopMain.Content = null;
                Canvas_ChildContent.Content = null;
                DataCenter._Profile_Setting = new UC_Profile_Setting();
                Canvas_PopMain.Content = DataCenter._Profile_Setting;
                Grid_UC_Profile_Setting.Visibility = System.Windows.Visibility.Visible;
            }
            catch (AccessViolationException ex) { DataCenter._CC_Data.Print("Customize_Setting_Click : " + ex.Message); }
            catch (Exception ex) { DataCenter._CC_Data.Print("Customize_Setting_Click : " + ex.Message); }
        }

        /// <summary>
        /// Click handler for the four mode checkboxes, which returns at once while bMode_IsCheck is
        /// raised. Otherwise it pauses the registry watcher and records the clicked box. It then
        /// asks for confirmation before leaving an OC game-boost state, cancels the mode, or
        /// applies the new one, and registers the watcher again at the end. While
        /// List_UserScenario_Mode is empty, only the logging and watcher calls run.
        /// </summary>
        public void Mode_Click(object sender, RoutedEventArgs e)
        {
            if (!DataCenter.bMode_IsCheck)
            {
                // The watcher is stopped by its registered name here and registered again as the
                // last step of this method.
                C_WatcherHandler.StopWatcher("UserModeEventWatcher");
                try { Console.WriteLine(string.Format("Mode_Click  {0},  {1}", Chk_Current_Mode.Name, Chk_UserSelect_Mode.Name)); }
                catch { Console.WriteLine(string.Format("Mode_Click error  {0},  {1}", Chk_Current_Mode, Chk_UserSelect_Mode)); }
                // sender must be one of the four mode checkboxes so that IndexOf finds it below;
                // any other sender gives -1 and the indexer throws.
                Chk_UserSelect_Mode = sender as CheckBox;

                #region OCGenie modeselect message
                if (List_UserScenario_Mode.Count > 0)
                {
                    CheckBox _Chk_UserScenario_Mode = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_UserSelect_Mode)];
                    // With OC active, choosing any mode whose Name does not contain "User" goes
                    // through the game-boost path. The User mode and the non-OC case use the
                    // normal path further down.
                    if (DataCenter.OCStatus && false == _Chk_UserScenario_Mode.Name.Contains("User"))
                    {
                        DataCenter.OC_ChangeMode = true;
                        // The main UI's scenario combo stays disabled until the pop-up is
                        // answered; btn_Close enables it again.
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Disabled_combo_Scenario);
                        // Checking a mode shows the disable-game-boost confirmation with Yes and
                        // Cancel, and the change continues only through btn_Yes. Unchecking the
                        // active mode instead cancels it right away.
                        if ((sender as CheckBox).IsChecked == true)
                        {
                            button_Cancel.Visibility = Visibility.Visible;
                            button_OK.Visibility = Visibility.Collapsed;
                            button_Yes.Visibility = Visibility.Visible;
                            border_DisableGameBoost.Visibility = Visibility.Visible;
                            border_Warning.Visibility = Visibility.Collapsed;
                            Grid_PopMessage.Visibility = Visibility.Visible;
                            image_png.Source = this.TryFindResource("PNG_pop_restart") as ImageSource;
                        }
                        else
                        {
                            // Unchecking under OC clears both selections, re-enables the combo,
                            // and sends the cancel command to the main UI and the backend. It also
                            // shows the reminder text that TaskDelayTest clears after about five
                            // seconds.
                            Chk_Current_Mode = new CheckBox();
                            Chk_UserSelect_Mode = new CheckBox();
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Enabled_combo_Scenario);
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_SetCancelMode);

                            DataCenter.User_Scenario.text_ModeTitle.Text = DataCenter.User_Scenario.TryFindResource("T_BM_Reminder") as string;
                            DataCenter.User_Scenario.text_ModeDescription.Text = DataCenter.User_Scenario.TryFindResource("T_BM_RestartBIOSSetting") as string;
                            try
                            {
                                DataCenter.LoopCheck = true;
                                try
                                {
                                    DataCenter.cts = new CancellationTokenSource();
                                    DataCenter.User_Scenario.TaskDelayTest(DataCenter.cts.Token);
                                }
                                catch (TaskCanceledException e1)
                                {
                                    Console.WriteLine(e1.Message);
                                }
                                finally
                                {
                                    DataCenter.cts.Dispose();
                                    DataCenter.cts = null;
                                }
                            }
                            catch (Exception e2) { Console.WriteLine(e2.Message.ToString(DataCenter.TheCulture)); }

                            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetCancelMode);

                            // A wait overlay is shown only in two cases. The first is
                            // IsNaviControl on a supported VGA. The second is a CPU with IsIntel
                            // false, MB support, LockCPU false and CC_HasRatio set. Other systems
                            // get no wait.
                            if (DataCenter.SupportVGA && DataCenter.IsNaviControl == true)
                            {
                                DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                                StartTimer((int)WaitType.Mode);
                                Grid_Wait.Visibility = Visibility.Visible;
                            }
                            else if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB && !DataCenter.LockCPU && DataCenter.CC_HasRatio == true)
                            {
                                DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                                StartTimer((int)WaitType.Mode);
                                Grid_Wait.Visibility = Visibility.Visible;
                            }
                        }
                    }
                    else
                    {
                        // Normal path: every other mode is unchecked under the bMode_IsCheck
                        // guard, so only the clicked box can stay checked.
                        DataCenter.bMode_IsCheck = true;
                        foreach (CheckBox _UserMode in List_UserScenario_Mode)
                        {
                            if (_UserMode.Name != Chk_UserSelect_Mode.Name)
                                _UserMode.IsChecked = false;
                        }
                        DataCenter.bMode_IsCheck = false;
                        try
                        {
                            // A checked sender means a new mode was picked; an unchecked one means
                            // the user cleared the active mode.
                            if ((sender as CheckBox).IsChecked == true)
                            {
                                // Clearing LoopCheck stops a pending TaskDelayTest from blanking
                                // the title and description that this selection is about to fill.
                                DataCenter.LoopCheck = false;
                                // The mode is passed on as its displayed Content text, which
                                // Mode_Setting matches against the DataCenter.str_* names captured
                                // in UserControl_Loaded.
                                string str_mode = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(sender as CheckBox)].Content.ToString();
                                // Mode_Apply plays the animation and updates the main UI.
                                // Mode_Setting then sets Chk_Current_Mode, sends the backend
                                // command, and calls Mode_Apply again for the resolved checkbox.
                                Mode_Apply(sender);
                                Mode_Setting(str_mode);

                                // Action data is sent only for SDK versions with Minor above 2021,
                                // or Minor 2021 and Build 502 or later. Example: 1.2021.501 fails,
                                // while 1.2021.502 and 1.2022.0 pass.
                                if (DataCenter.sSDK_Version.Minor > 2021 || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502))
                                {
                                    // The action text is FeatureName[0], an underscore and the
                                    // mode's displayed name, placed after the first 8 bytes of
                                    // CMD_ActionData.
                                    byte[] TransferData = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "{0}_{1}", DataCenter.FeatureName[0], str_mode));
                                    Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + TransferData.Length);
                                    Array.Copy(TransferData, 0, DataCenter.CMD_ActionData, 8, TransferData.Length);
                                    byte[] b_return = C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                    // A single-byte reply of 1 is logged as success; any other
                                    // reply passes without a log line.
                                    if (b_return.Length == 1 && b_return[0] == 1)
                                        DataCenter._CC_Data.Print("User Scenario SendData OK.");
                                }

                                // Same wait conditions as in the OC cancel path above.
                                if (DataCenter.SupportVGA && DataCenter.IsNaviControl == true)
                                {
                                    DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                                    StartTimer((int)WaitType.Mode);
                                    Grid_Wait.Visibility = Visibility.Visible;
                                }
                                else if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB && !DataCenter.LockCPU && DataCenter.CC_HasRatio == true)
                                {
                                    DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                                    StartTimer((int)WaitType.Mode);
                                    Grid_Wait.Visibility = Visibility.Visible;
                                }
                            }
                            else
                            {
                                // Clearing the active mode: both selections become placeholders
                                // and the main UI is told to cancel. All four animations are
                                // stopped with their static images restored before the reminder
                                // text and the backend cancel follow.
                                Chk_Current_Mode = new CheckBox();
                                Chk_UserSelect_Mode = new CheckBox();
                                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Enabled_combo_Scenario);
                                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_SetCancelMode);

                                (Performance_Mode.Template.FindName("_Image", Performance_Mode) as Image).Visibility = Visibility.Visible;
                                Rect_Performance.Visibility = Visibility.Collapsed;
                                Storyboard_Performance.Stop();
                                (Balanced_Mode.Template.FindName("_Image", Balanced_Mode) as Image).Visibility = Visibility.Visible;
                                Rect_Balanced.Visibility = Visibility.Collapsed;
                                Storyboard_Balanced.Stop();
                                (Silent_Mode.Template.FindName("_Image", Silent_Mode) as Image).Visibility = Visibility.Visible;
                                Rect_Silent.Visibility = Visibility.Collapsed;
                                Storyboard_Silent.Stop();
                                (User_Mode.Template.FindName("_Image", User_Mode) as Image).Visibility = Visibility.Visible;
                                Rect_User.Visibility = Visibility.Collapsed;
                                Storyboard_User.Stop();

                                DataCenter.User_Scenario.text_ModeTitle.Text = DataCenter.User_Scenario.TryFindResource("T_BM_Reminder") as string;
                                DataCenter.User_Scenario.text_ModeDescription.Text = DataCenter.User_Scenario.TryFindResource("T_BM_RestartBIOSSetting") as string;
                                try
                                {
                                    DataCenter.LoopCheck = true;
                                    try
                                    {
                                        DataCenter.cts = new CancellationTokenSource();
                                        DataCenter.User_Scenario.TaskDelayTest(DataCenter.cts.Token);
                                    }
                                    catch (TaskCanceledException e1)
                                    {
                                        Console.WriteLine(e1.Message);
                                    }
                                    finally
                                    {
                                        DataCenter.cts.Dispose();
                                        DataCenter.cts = null;
                                    }
                                }
                                catch (Exception e2) { Console.WriteLine(e2.Message.ToString(DataCenter.TheCulture)); }

                                // The cancel command also goes to the backend, addressed with
                                // DataCenter.ComponentID instead of the 9999 argument used for
                                // engine requests.
                                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetCancelMode);

                                if (DataCenter.SupportVGA && DataCenter.IsNaviControl == true)
                                {
                                    DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                                    StartTimer((int)WaitType.Mode);
                                    Grid_Wait.Visibility = Visibility.Visible;
                                }
                                else if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB && !DataCenter.LockCPU && DataCenter.CC_HasRatio == true)
                                {
                                    DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                                    StartTimer((int)WaitType.Mode);
                                    Grid_Wait.Visibility = Visibility.Visible;
                                }
                            }
                        }
                        catch { }
                    }
                }
                #endregion
                C_WatcherHandler.StartWatcher(UserModeEventWatcher);
            }
        }

        /// <summary>
        /// Carries a mode choice to the main UI and the animations. The first part picks the
        /// command from whether Chk_Current_Mode and Chk_UserSelect_Mode have names: neither means
        /// cancel, one means that box's index, both usually means the current box's index. The
        /// second part is keyed on sender's Name and runs only when sender is checked. It restarts
        /// that mode's animation, stops the others, sends the sender's index and, when the
        /// selection is checked, the action string.
        /// </summary>
        internal void Mode_Apply(object sender)
        {
            Console.WriteLine(string.Format("{0},  {1}", Chk_Current_Mode.Name, Chk_UserSelect_Mode.Name));
            Console.WriteLine(string.Format("{0},  {1}", Chk_Current_Mode.IsChecked, Chk_UserSelect_Mode.IsChecked));

            // Neither box is named, so the main UI is told to cancel and the reminder text is
            // shown. TaskDelayTest clears that text after about five seconds unless LoopCheck is
            // reset first.
            if (Chk_Current_Mode.Name == "" && Chk_UserSelect_Mode.Name == "")
            {
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_SetCancelMode);
                DataCenter.User_Scenario.text_ModeTitle.Text = DataCenter.User_Scenario.TryFindResource("T_BM_Reminder") as string;
                DataCenter.User_Scenario.text_ModeDescription.Text = DataCenter.User_Scenario.TryFindResource("T_BM_RestartBIOSSetting") as string;
                try
                {
                    DataCenter.LoopCheck = true;
                    try
                    {
                        DataCenter.cts = new CancellationTokenSource();
                        DataCenter.User_Scenario.TaskDelayTest(DataCenter.cts.Token);
                    }
                    catch (TaskCanceledException e1)
                    {
                        Console.WriteLine(e1.Message);
                    }
                    finally
                    {
                        DataCenter.cts.Dispose();
                        DataCenter.cts = null;
                    }
                }
                catch (Exception e2) { Console.WriteLine(e2.Message.ToString(DataCenter.TheCulture)); }
            }
            else if (Chk_Current_Mode.Name == "" && Chk_UserSelect_Mode.Name != "")
            {
                // Only a user selection exists, so its list index is sent. For example, Silent at
                // index 2 gives the text "2" and a 2-byte CMD_Set_Scenario.
                CheckBox _Chk_UserScenario_Mode = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_UserSelect_Mode)];
                byte[] Byte_Tmp = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(_Chk_UserScenario_Mode).ToString(DataCenter.TheCulture));
                Array.Resize<byte>(ref DataCenter.CMD_Set_Scenario, 1 + Byte_Tmp.Length);
                Array.Copy(Byte_Tmp, 0, DataCenter.CMD_Set_Scenario, 1, Byte_Tmp.Length);
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Set_Scenario);
            }
            else if (Chk_Current_Mode.Name != "" && Chk_UserSelect_Mode.Name == "")
            {
                // Only a current mode exists, so its index is sent.
                CheckBox _Chk_UserScenario_Mode = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_Current_Mode)];
                byte[] Byte_Tmp = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(_Chk_UserScenario_Mode).ToString(DataCenter.TheCulture));
                Array.Resize<byte>(ref DataCenter.CMD_Set_Scenario, 1 + Byte_Tmp.Length);
                Array.Copy(Byte_Tmp, 0, DataCenter.CMD_Set_Scenario, 1, Byte_Tmp.Length);
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Set_Scenario);
            }
            else if (Chk_Current_Mode.Name != "" && Chk_UserSelect_Mode.Name != "")
            {
                // Both are named, and the combo is enabled again. When the two are different
                // boxes, the current mode's index is sent. When Mode_Click calls this before
                // Mode_Setting, that index is still the previous mode, and Mode_Setting's own call
                // sends the new one.
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Enabled_combo_Scenario);
                if (Chk_Current_Mode != Chk_UserSelect_Mode)
                {
                    CheckBox _Chk_UserScenario_Mode = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_Current_Mode)];
                    byte[] Byte_Tmp = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(_Chk_UserScenario_Mode).ToString(DataCenter.TheCulture));
                    Array.Resize<byte>(ref DataCenter.CMD_Set_Scenario, 1 + Byte_Tmp.Length);
                    Array.Copy(Byte_Tmp, 0, DataCenter.CMD_Set_Scenario, 1, Byte_Tmp.Length);
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Set_Scenario);
                }
                else if (Chk_Current_Mode.IsChecked == true && Chk_UserSelect_Mode.IsChecked == true)
                {
                    // The same box, checked in both fields, sends its index again.
                    CheckBox _Chk_UserScenario_Mode = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_Current_Mode)];
                    byte[] Byte_Tmp = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(_Chk_UserScenario_Mode).ToString(DataCenter.TheCulture));
                    Array.Resize<byte>(ref DataCenter.CMD_Set_Scenario, 1 + Byte_Tmp.Length);
                    Array.Copy(Byte_Tmp, 0, DataCenter.CMD_Set_Scenario, 1, Byte_Tmp.Length);
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Set_Scenario);
                }
                else
                {
                    // The same box but unchecked: cancel and show the reminder text.
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_SetCancelMode);
                    DataCenter.User_Scenario.text_ModeTitle.Text = DataCenter.User_Scenario.TryFindResource("T_BM_Reminder") as string;
                    DataCenter.User_Scenario.text_ModeDescription.Text = DataCenter.User_Scenario.TryFindResource("T_BM_RestartBIOSSetting") as string;
                    try
                    {
                        DataCenter.LoopCheck = true;
                        try
                        {
                            DataCenter.cts = new CancellationTokenSource();
                            DataCenter.User_Scenario.TaskDelayTest(DataCenter.cts.Token);
                        }
                        catch (TaskCanceledException e1)
                        {
                            Console.WriteLine(e1.Message);
                        }
                        finally
                        {
                            DataCenter.cts.Dispose();
                            DataCenter.cts = null;
                        }
                    }
                    catch (Exception e2) { Console.WriteLine(e2.Message.ToString(DataCenter.TheCulture)); }
                }
            }
            try
            {
                // Second part: the sender's Name picks the animation. Unchecked senders and
                // unknown names do nothing here, and any exception is only written to the console.
                string str_mode = (sender as CheckBox).Name;
                switch (str_mode)
                {
                    case "Performance_Mode":
                        // The other three animations are stopped and their static images shown.
                        // This one is stopped before Begin so it restarts from its first frame,
                        // with the rectangle shown and the static image hidden while it plays.
                        if ((sender as CheckBox).IsChecked == true)
                        {
                            text_ModeDescription.Text = this.TryFindResource("T_BM_ExtremePerformance_Mode_tooltip") as string;
                            (Balanced_Mode.Template.FindName("_Image", Balanced_Mode) as Image).Visibility = Visibility.Visible;
                            Rect_Balanced.Visibility = Visibility.Collapsed;
                            Storyboard_Balanced.Stop();
                            (Silent_Mode.Template.FindName("_Image", Silent_Mode) as Image).Visibility = Visibility.Visible;
                            Rect_Silent.Visibility = Visibility.Collapsed;
                            Storyboard_Silent.Stop();
                            (User_Mode.Template.FindName("_Image", User_Mode) as Image).Visibility = Visibility.Visible;
                            Rect_User.Visibility = Visibility.Collapsed;
                            Storyboard_User.Stop();

                            Storyboard_Performance.Stop();
                            Rect_Performance.Visibility = Visibility.Visible;
                            (Performance_Mode.Template.FindName("_Image", Performance_Mode) as Image).Visibility = Visibility.Collapsed;
                            Storyboard_Performance.Begin();

                            // The index of this checkbox in DataCenter.User_Scenario's list is
                            // sent, Performance giving "0". With an empty list, IndexOf gives -1
                            // and the text "-1" is sent.
                            CheckBox _Chk_UserScenario_Performance_Mode = Performance_Mode;
                            byte[] Byte_Tmp_Performance_Mode = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(_Chk_UserScenario_Performance_Mode).ToString(DataCenter.TheCulture));
                            Array.Resize<byte>(ref DataCenter.CMD_Set_Scenario, 1 + Byte_Tmp_Performance_Mode.Length);
                            Array.Copy(Byte_Tmp_Performance_Mode, 0, DataCenter.CMD_Set_Scenario, 1, Byte_Tmp_Performance_Mode.Length);
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Set_Scenario);
                            // The action string "User Scenario_Performance" goes out only while
                            // Chk_UserSelect_Mode is checked.
                            if (Chk_UserSelect_Mode.IsChecked == true)
                                C_Client.SendActionData("User Scenario_Performance");
                        }
                        break;
                    // Same steps for Balanced, index 1 in the list, with action string "User
                    // Scenario_Balanced".
                    case "Balanced_Mode":
                        if ((sender as CheckBox).IsChecked == true)
                        {
                            text_ModeDescription.Text = this.TryFindResource("T_BM_Balanced_Mode_tooltip") as string;

                            (Performance_Mode.Template.FindName("_Image", Performance_Mode) as Image).Visibility = Visibility.Visible;
                            Rect_Performance.Visibility = Visibility.Collapsed;
                            Storyboard_Performance.Stop();
                            (Silent_Mode.Template.FindName("_Image", Silent_Mode) as Image).Visibility = Visibility.Visible;
                            Rect_Silent.Visibility = Visibility.Collapsed;
                            Storyboard_Silent.Stop();
                            (User_Mode.Template.FindName("_Image", User_Mode) as Image).Visibility = Visibility.Visible;
                            Rect_User.Visibility = Visibility.Collapsed;
                            Storyboard_User.Stop();

                            Storyboard_Balanced.Stop();
                            Rect_Balanced.Visibility = Visibility.Visible;
                            (Balanced_Mode.Template.FindName("_Image", Balanced_Mode) as Image).Visibility = Visibility.Collapsed;
                            Storyboard_Balanced.Begin();

                            CheckBox _Chk_UserScenario_Balanced_Mode = Balanced_Mode;
                            byte[] Byte_Tmp_Balanced_Mode = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(_Chk_UserScenario_Balanced_Mode).ToString(DataCenter.TheCulture));
                            Array.Resize<byte>(ref DataCenter.CMD_Set_Scenario, 1 + Byte_Tmp_Balanced_Mode.Length);
                            Array.Copy(Byte_Tmp_Balanced_Mode, 0, DataCenter.CMD_Set_Scenario, 1, Byte_Tmp_Balanced_Mode.Length);
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Set_Scenario);
                            if (Chk_UserSelect_Mode.IsChecked == true)
                                C_Client.SendActionData("User Scenario_Balanced");
                        }
                        break;
                    // Same steps for Silent, index 2 in the list, with action string "User
                    // Scenario_Silent".
                    case "Silent_Mode":
                        if ((sender as CheckBox).IsChecked == true)
                        {
                            text_ModeDescription.Text = this.TryFindResource("T_BM_Silent_Mode_tooltip") as string;
                            (Performance_Mode.Template.FindName("_Image", Performance_Mode) as Image).Visibility = Visibility.Visible;
                            Rect_Performance.Visibility = Visibility.Collapsed;
                            Storyboard_Performance.Stop();
                            (Balanced_Mode.Template.FindName("_Image", Balanced_Mode) as Image).Visibility = Visibility.Visible;
                            Rect_Balanced.Visibility = Visibility.Collapsed;
                            Storyboard_Balanced.Stop();
                            (User_Mode.Template.FindName("_Image", User_Mode) as Image).Visibility = Visibility.Visible;
                            Rect_User.Visibility = Visibility.Collapsed;
                            Storyboard_User.Stop();

                            Storyboard_Silent.Stop();
                            Rect_Silent.Visibility = Visibility.Visible;
                            (Silent_Mode.Template.FindName("_Image", Silent_Mode) as Image).Visibility = Visibility.Collapsed;
                            Storyboard_Silent.Begin();

                            CheckBox _Chk_UserScenario_Silent_Mode = Silent_Mode;
                            byte[] Byte_Tmp_Silent_Mode = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(_Chk_UserScenario_Silent_Mode).ToString(DataCenter.TheCulture));
                            Array.Resize<byte>(ref DataCenter.CMD_Set_Scenario, 1 + Byte_Tmp_Silent_Mode.Length);
                            Array.Copy(Byte_Tmp_Silent_Mode, 0, DataCenter.CMD_Set_Scenario, 1, Byte_Tmp_Silent_Mode.Length);
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Set_Scenario);
                            if (Chk_UserSelect_Mode.IsChecked == true)
                                C_Client.SendActionData("User Scenario_Silent");
                        }
                        break;
                    // Same steps for the User checkbox, index 3 in the list, with action string
                    // "User Scenario_Customize".
                    case "User_Mode":
                        if ((sender as CheckBox).IsChecked == true)
                        {
                            text_ModeDescription.Text = this.TryFindResource("T_BM_User_Mode_tooltip") as string;
                            (Performance_Mode.Template.FindName("_Image", Performance_Mode) as Image).Visibility = Visibility.Visible;
                            Rect_Performance.Visibility = Visibility.Collapsed;
                            Storyboard_Performance.Stop();
                            (Balanced_Mode.Template.FindName("_Image", Balanced_Mode) as Image).Visibility = Visibility.Visible;
                            Rect_Balanced.Visibility = Visibility.Collapsed;
                            Storyboard_Balanced.Stop();
                            (Silent_Mode.Template.FindName("_Image", Silent_Mode) as Image).Visibility = Visibility.Visible;
                            Rect_Silent.Visibility = Visibility.Collapsed;
                            Storyboard_Silent.Stop();

                            Storyboard_User.Stop();
                            Rect_User.Visibility = Visibility.Visible;
                            (User_Mode.Template.FindName("_Image", User_Mode) as Image).Visibility = Visibility.Collapsed;
                            Storyboard_User.Begin();

                            CheckBox _Chk_UserScenario_User_Mode = User_Mode;
                            byte[] Byte_Tmp_User_Mode = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(_Chk_UserScenario_User_Mode).ToString(DataCenter.TheCulture));
                            Array.Resize<byte>(ref DataCenter.CMD_Set_Scenario, 1 + Byte_Tmp_User_Mode.Length);
                            Array.Copy(Byte_Tmp_User_Mode, 0, DataCenter.CMD_Set_Scenario, 1, Byte_Tmp_User_Mode.Length);
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Set_Scenario);
                            if (Chk_UserSelect_Mode.IsChecked == true)
                                C_Client.SendActionData("User Scenario_Customize");
                        }
                        break;
                }
            }
            catch (Exception e) { Console.WriteLine("UserScenario e=" + e.Message.ToString(DataCenter.TheCulture)); }
        }

        /// <summary>
        /// Commits a mode named by its displayed text. The text is tested with Contains against
        /// str_Performance, str_Balanced, str_Silent and str_Customize in that order, and the first
        /// match wins. The matching branch makes that checkbox current and checks it under the
        /// bMode_IsCheck guard. It then sets the title, replays Mode_Apply, sends the mode command
        /// to the backend, and records the choice with DataCollectionSave under "1b".
        /// </summary>
        internal void Mode_Setting(string str_mode)
        {
            Console.WriteLine(string.Format("{0},  {1}", Chk_Current_Mode.Name, Chk_UserSelect_Mode.Name));
            Console.WriteLine(string.Format("{0},  {1}", Chk_Current_Mode.IsChecked, Chk_UserSelect_Mode.IsChecked));
            if (str_mode.Contains(DataCenter.str_Performance))
            {
                // Chk_Current_Mode is set before Mode_Apply, so Mode_Apply's both-named branch
                // sends this mode's index.
                Chk_Current_Mode = Performance_Mode;
                DataCenter.bMode_IsCheck = true;
                DataCenter.User_Scenario.Performance_Mode.IsChecked = true;
                DataCenter.bMode_IsCheck = false;
                DataCenter.User_Scenario.text_ModeTitle.Text = DataCenter.User_Scenario.Performance_Mode.Content.ToString();
                DataCenter.User_Scenario.Mode_Apply(DataCenter.User_Scenario.Performance_Mode);
                // The backend gets CMD_SetExtremeMode through DataCenter.ComponentID.
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetExtremeMode);
                DataCollection.DataCollectionSave("1b", "Performance");
            }
            else if (str_mode.Contains(DataCenter.str_Balanced))
            {
                // Balanced branch: same steps with CMD_SetBalancedMode.
                Chk_Current_Mode = Balanced_Mode;
                DataCenter.bMode_IsCheck = true;
                DataCenter.User_Scenario.Balanced_Mode.IsChecked = true;
                DataCenter.bMode_IsCheck = false;
                DataCenter.User_Scenario.text_ModeTitle.Text = DataCenter.User_Scenario.Balanced_Mode.Content.ToString();
                DataCenter.User_Scenario.Mode_Apply(DataCenter.User_Scenario.Balanced_Mode);
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetBalancedMode);
                DataCollection.DataCollectionSave("1b", "Balanced");
            }
            else if (str_mode.Contains(DataCenter.str_Silent))
            {
                // Silent branch: same steps with CMD_SetSlientMode.
                Chk_Current_Mode = Silent_Mode;
                DataCenter.bMode_IsCheck = true;
                DataCenter.User_Scenario.Silent_Mode.IsChecked = true;
                DataCenter.bMode_IsCheck = false;
                DataCenter.User_Scenario.text_ModeTitle.Text = DataCenter.User_Scenario.Silent_Mode.Content.ToString();
                DataCenter.User_Scenario.Mode_Apply(DataCenter.User_Scenario.Silent_Mode);
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetSlientMode);
                DataCollection.DataCollectionSave("1b", "Silent");
            }
            else if (str_mode.Contains(DataCenter.str_Customize))
            {
                // Customize branch: same steps with User_Mode and CMD_SetUserMode.
                Chk_Current_Mode = User_Mode;
                DataCenter.bMode_IsCheck = true;
                DataCenter.User_Scenario.User_Mode.IsChecked = true;
                DataCenter.bMode_IsCheck = false;
                DataCenter.User_Scenario.text_ModeTitle.Text = DataCenter.User_Scenario.User_Mode.Content.ToString();
                DataCenter.User_Scenario.Mode_Apply(DataCenter.User_Scenario.User_Mode);
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetUserMode);
                DataCollection.DataCollectionSave("1b", "Customize");
            }
            // The combo is re-enabled in every case, including when no name matched.
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Enabled_combo_Scenario);
        }
        /// <summary>
        /// Loaded handler that builds the visible state under a wait cursor. It handles an optional
        /// PBO wait, the platform layout, the localized mode names and the initial checked mode
        /// from the registry. It then sends the mode list to the main UI, takes a fresh engine
        /// snapshot, sets tooltips, and opens the game-boost or unsafe-close pop-up. It runs on the
        /// UI thread, so its pauses and engine polls hold the UI while they last.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            DataCenter.IsRunning = true;
            try
            {
                // With IsNaviControl on a supported VGA, the UI thread pauses for 1 s here.
                if (DataCenter.SupportVGA && DataCenter.IsNaviControl == true)
                    Thread.CurrentThread.Join(1000);

                // When IsIntel is false and MB support is present, an OtherStatus[0] of NA starts
                // the PBO wait, which Timer_PBOWaiting ends once the value turns positive.
                // Exceptions in this block are ignored.
                if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB)
                {
                    if (DataCenter.SM_CC_Engine.OtherStatus[0] == (int)OC_OtherStatus.NA)
                    {
                        StartTimer(1);
                        Grid_Wait.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception) { }
            MainTitle.Text = DataCenter.DisplayName[0];
            // Lexa and Manhattan hide RalleRix and keep the title at the left edge. Eva and Boca
            // show RalleRix and indent the title by 60 px. Other platform values leave the XAML
            // layout.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case (uint)UI_Platform.Lexa:
                    RalleRix.Visibility = Visibility.Collapsed;
                    MainTitle.Margin = new Thickness(0, 105, 0, 0);
                    break;
                case (uint)UI_Platform.Manhattan:
                    RalleRix.Visibility = Visibility.Collapsed;
                    MainTitle.Margin = new Thickness(0, 105, 0, 0);
                    break;
                case (uint)UI_Platform.Eva:
                    RalleRix.Visibility = Visibility.Visible;
                    MainTitle.Margin = new Thickness(60, 105, 0, 0);
                    break;
                case (uint)UI_Platform.Boca:
                    RalleRix.Visibility = Visibility.Visible;
                    MainTitle.Margin = new Thickness(60, 105, 0, 0);
                    break;
            }
            // The localized names become both the checkbox labels and the DataCenter.str_* values
            // that Mode_Setting later matches against.
            Performance_Mode.Content = Convert.ToString(this.TryFindResource("T_BM_ExtremePerformance"));
            DataCenter.str_Performance = (string)Performance_Mode.Content;
            Balanced_Mode.Content = Convert.ToString(this.TryFindResource("T_BM_Balanced"));
            DataCenter.str_Balanced = (string)Balanced_Mode.Content;
            Silent_Mode.Content = Convert.ToString(this.TryFindResource("T_BM_Silent"));
            DataCenter.str_Silent = (string)Silent_Mode.Content;
            User_Mode.Content = Convert.ToString(this.TryFindResource("T_BM_Customize"));
            DataCenter.str_Customize = (string)User_Mode.Content;
            // JSON_Bytes is filled inside the dispatcher callback below, which runs after this
            // handler returns.
            byte[] JSON_Bytes = null;
            // The registry mode picks the initial checked box; a null or unknown value takes the
            // default branch. The checks happen under bMode_IsCheck, so Mode_Click ignores them.
            string str = C_Registry.GetKeyValue("Component\\User Scenario\\User Scenario", "Mode");
            DataCenter.bMode_IsCheck = true;
            switch (str)
            {
                case "Performance":
                    Performance_Mode.IsChecked = true;
                    Chk_Current_Mode = Performance_Mode;
                    text_ModeTitle.Text = (string)Performance_Mode.Content;
                    DataCenter.str_Performance = text_ModeTitle.Text;
                    text_ModeDescription.Text = this.TryFindResource("T_BM_ExtremePerformance_Mode_tooltip") as string;
                    break;
                case "Balanced":
                    Balanced_Mode.IsChecked = true;
                    Chk_Current_Mode = Balanced_Mode;
                    text_ModeTitle.Text = (string)Balanced_Mode.Content;
                    DataCenter.str_Balanced = text_ModeTitle.Text;
                    Balanced_Mode.Content = DataCenter.str_Balanced;
                    text_ModeDescription.Text = this.TryFindResource("T_BM_Balanced_Mode_tooltip") as string;
                    break;
                case "Silent":
                    Silent_Mode.IsChecked = true;
                    Chk_Current_Mode = Silent_Mode;
                    text_ModeTitle.Text = (string)Silent_Mode.Content;
                    DataCenter.str_Silent = text_ModeTitle.Text;
                    Silent_Mode.Content = DataCenter.str_Silent;
                    text_ModeDescription.Text = this.TryFindResource("T_BM_Silent_Mode_tooltip") as string;
                    break;
                case "Customize":
                    User_Mode.IsChecked = true;
                    Chk_Current_Mode = User_Mode;
                    text_ModeTitle.Text = (string)User_Mode.Content;
                    DataCenter.str_Customize = text_ModeTitle.Text;
                    User_Mode.Content = DataCenter.str_Customize;
                    text_ModeDescription.Text = this.TryFindResource("T_BM_User_Mode_tooltip") as string;
                    break;
                // No known mode: the current box is unchecked. If the list is already filled from
                // an earlier load, every box not matching the user selection is unchecked too. On
                // a first load the list is still empty, because it is filled only after this
                // switch.
                default:
                    if (Chk_Current_Mode != null)
                        Chk_Current_Mode.IsChecked = false;
                    if (List_UserScenario_Mode.Count > 0)
                        foreach (CheckBox cb in List_UserScenario_Mode)
                        {
                            if (cb.Name != Chk_UserSelect_Mode.Name)
                                cb.IsChecked = false;
                        }
                    text_ModeDescription.Text = "";
                    break;
            }
            DataCenter.bMode_IsCheck = false;
            // The order here defines the mode indexes: Performance 0, Balanced 1, Silent 2, User
            // 3. The list is cleared first, so repeated loads do not add duplicates.
            if (DataCenter.SupportMB || DataCenter.SupportVGA)
            {
                List_UserScenario_Mode.Clear();
                List_UserScenario_Mode.Add(Performance_Mode);
                List_UserScenario_Mode.Add(Balanced_Mode);
                List_UserScenario_Mode.Add(Silent_Mode);
                List_UserScenario_Mode.Add(User_Mode);
            }
            // Without any support, CMD_Get_Scenario goes to the main UI with whatever payload it
            // already holds.
            if (!DataCenter.SupportMB && !DataCenter.SupportVGA)
            {
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Get_Scenario);
            }
            else
            {
                // Otherwise the list is sent once the current dispatcher work finishes: each label
                // followed by ";" is placed after the first 8 bytes. Example: labels A, B, C and D
                // give "A;B;C;D;", 8 bytes, so the command is 16 bytes long.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    string _Str_UserScenario_Mode = "";
                    foreach (CheckBox _UserMode in DataCenter.User_Scenario.List_UserScenario_Mode)
                    {
                        _Str_UserScenario_Mode += _UserMode.Content.ToString() + ";";
                    }
                    JSON_Bytes = System.Text.Encoding.UTF8.GetBytes(_Str_UserScenario_Mode);
                    Array.Resize<byte>(ref DataCenter.CMD_Get_Scenario, 8 + JSON_Bytes.Length);
                    Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Get_Scenario, 8, JSON_Bytes.Length);
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Get_Scenario);
                }));
            }


            if (DataCenter.SupportMB || DataCenter.SupportVGA)
            {
                // With MB support, the engine snapshot is refreshed before bindings are built. It
                // makes up to 10 polls with 200 ms sleeps on the UI thread and stops at the first
                // reply whose MBSupport is above zero. If none succeeds, the previous snapshot, or
                // the default object made for a null result, stays.
                if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready)
                {
                    int timerCnt = 0;
                    while (timerCnt < 10)
                    {
                        try
                        {
                            ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                            if (ByteBuffer != null && ByteBuffer.Length > 1)
                            {
                                DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(System.Text.Encoding.UTF8.GetString(ByteBuffer));
                                if (DataCenter.SM_CC_Engine == null)
                                    DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                                if (DataCenter.SM_CC_Engine.MBSupport > 0)
                                    break;
                            }
                            else
                                DataCenter._CC_Data.Print("ByteBuffer.Length fail ");
                        }
                        catch (Exception ex)
                        {
                            DataCenter._CC_Data.Print("PreLoading CC_Engine fail : " + ex.Message);
                        }
                        try
                        {
                            timerCnt++;
                            Thread.Sleep(200);
                        }
                        catch (ThreadInterruptedException)
                        {
                            Console.WriteLine("Thread '{0}' awoken.",
                                 Thread.CurrentThread.Name);
                        }
                        catch (ThreadAbortException)
                        {
                            Console.WriteLine("Thread '{0}' aborted.",
                                 Thread.CurrentThread.Name);
                        }
                        finally
                        {
                            Console.WriteLine("Thread '{0}' executing finally block.",
                                 Thread.CurrentThread.Name);
                        }
                    }
                }
                // CreateData and CreateBinding run after the refresh, so they see the newest
                // SM_CC_Engine. The chipset fan data is parsed next.
                DataCenter._CC_Data.CreateData();
                DataCenter._CC_Data.CreateBinding();
                DataCenter._ChipsetFAN = new C_ChipsetFAN();
                DataCenter._ChipsetFAN.Parse_ChipserFANData();
                Console.WriteLine("CreateBinding End >>" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));

                US_Tooltip _ModeTooltip;

                // Each mode checkbox gets its own US_Tooltip as DataContext, whose Mode_Tooltip
                // holds the localized tooltip text for that mode.
                _ModeTooltip = new US_Tooltip();
                _ModeTooltip.Mode_Tooltip = this.TryFindResource("T_BM_ExtremePerformance_Mode_tooltip") as string;
                Performance_Mode.DataContext = _ModeTooltip;
                _ModeTooltip = new US_Tooltip();
                _ModeTooltip.Mode_Tooltip = this.TryFindResource("T_BM_Balanced_Mode_tooltip") as string;
                Balanced_Mode.DataContext = _ModeTooltip;
                _ModeTooltip = new US_Tooltip();
                _ModeTooltip.Mode_Tooltip = this.TryFindResource("T_BM_Silent_Mode_tooltip") as string;
                Silent_Mode.DataContext = _ModeTooltip;
                _ModeTooltip = new US_Tooltip();
                _ModeTooltip.Mode_Tooltip = this.TryFindResource("T_BM_User_Mode_tooltip") as string;
                User_Mode.DataContext = _ModeTooltip;
                // The first game-boost item's ID picks which feature name replaces "***" in the
                // disable-game-boost text. An ID matching no case leaves the text as it was.
                if (DataCenter.SM_CC_Engine.GAME_BOOST_Item != null)
                {
                    switch (Convert.ToInt32(DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].ID))
                    {
                        case (int)GAME_BOOST_ID.Game_Boost:
                            text_DisableGameBoost.Text = (this.TryFindResource("M_String_DisableGameBoost") as string).Replace("***", this.TryFindResource("T_US_Game_Boost") as string);
                            break;
                        case (int)GAME_BOOST_ID.OC_Genie_4:
                            text_DisableGameBoost.Text = (this.TryFindResource("M_String_DisableGameBoost") as string).Replace("***", this.TryFindResource("T_US_GameBoost_OC_GENIE_4") as string);
                            break;
                        case (int)GAME_BOOST_ID.Creator_Genie:
                            text_DisableGameBoost.Text = (this.TryFindResource("M_String_DisableGameBoost") as string).Replace("***", this.TryFindResource("T_GameBoost_CREATOR_GENIE") as string);
                            break;
                    }
                }
                
            }
            Mouse.OverrideCursor = null;
            // When OC is active and the registry mode is not Customize, Creator Mode or None, the
            // disable-game-boost confirmation opens right away. b_detectGameBoost records that it
            // came from here, and btn_Close checks that flag.
            if (DataCenter.OCStatus && !str.Contains("Customize") && !str.Contains("Creator Mode") && !str.Contains("None"))
            {
                button_Cancel.Visibility = Visibility.Visible;
                button_OK.Visibility = Visibility.Collapsed;
                button_Yes.Visibility = Visibility.Visible;
                border_DisableGameBoost.Visibility = Visibility.Visible;
                border_Warning.Visibility = Visibility.Collapsed;
                Grid_PopMessage.Visibility = Visibility.Visible;
                b_detectGameBoost = true;
                DataCenter.OC_ChangeMode = true;
                image_png.Source = this.TryFindResource("PNG_pop_restart") as ImageSource;
            }

            // A ClearMode value of 1 shows the unsafe-close warning with a single OK button. It
            // uses the same pop-up elements as the block above and runs after it, so it replaces
            // that confirmation when both apply.
            if (C_Registry.GetKeyIntValue("Component\\Engine", "ClearMode") == 1)
            {
                button_Cancel.Visibility = Visibility.Collapsed;
                button_OK.Visibility = Visibility.Visible;
                button_Yes.Visibility = Visibility.Collapsed;
                border_DisableGameBoost.Visibility = Visibility.Collapsed;
                border_Warning.Visibility = Visibility.Visible;
                image_png.Source = this.TryFindResource("PNG_pop_warn") as ImageSource;
                text_Warning.Text = this.TryFindResource("T_NotSafeClose") as string;
                Grid_PopMessage.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Unload handler. It clears the current feature, marks the screen as not running, and
        /// sends "DC_Close" in the same 8-byte-offset format as "DC_Launch". It then aborts this
        /// control's worker thread and the shared DataCenter.Thread_Timer if they have not stopped.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter._CC_CurFeatures = EnumFeatures.None;
            DataCenter.IsRunning = false;
            byte[] TransferData = System.Text.Encoding.UTF8.GetBytes("DC_Close");
            // "DC_Close" is 8 UTF-8 bytes, so the command becomes 16 bytes long.
            System.Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + TransferData.Length);
            System.Array.Copy(TransferData, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, TransferData.Length);
            ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
            if (Thread_Timer != null && Thread_Timer.ThreadState != ThreadState.Stopped)
            {
                Thread_Timer.Abort();
                Thread_Timer = null;
            }
            Mouse.OverrideCursor = null;
            if (DataCenter.Thread_Timer != null && DataCenter.Thread_Timer.ThreadState != ThreadState.Stopped)
            {
                DataCenter.Thread_Timer.Abort();
                DataCenter.Thread_Timer = null;
            }
        }

        /// <summary>
        /// Switches the selection to the User checkbox unless the registry already says
        /// "Customize"; a missing value also counts as different. It then signals _AutoWati so
        /// Process_Timer2 may go on. When the IsIntel-false MB wait was started, only Timer_Waiting
        /// signals it later. In the IsNaviControl branch, and when nothing changed, the event is
        /// set here at once.
        /// </summary>
        internal void SyncModeButton()
        {
            bool b_Press_Customize = false;
            if (C_Registry.GetKeyValue("Component\\User Scenario\\User Scenario", "Mode") != "Customize")
            {
                Chk_Current_Mode = User_Mode;
                DataCenter.bMode_IsCheck = true;
                foreach (CheckBox _UserMode in List_UserScenario_Mode)
                {
                    if (_UserMode.Name != Chk_UserSelect_Mode.Name)
                        _UserMode.IsChecked = false;
                }
                DataCenter.User_Scenario.User_Mode.IsChecked = true;
                DataCenter.bMode_IsCheck = false;
                DataCenter.User_Scenario.text_ModeTitle.Text = DataCenter.User_Scenario.User_Mode.Content.ToString();
                DataCenter.User_Scenario.Mode_Apply(DataCenter.User_Scenario.User_Mode);
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetUserMode);

                if (DataCenter.SupportVGA && DataCenter.IsNaviControl == true)
                {
                    DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                    StartTimer((int)WaitType.Mode);
                    Grid_Wait.Visibility = Visibility.Visible;
                }
                else if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB && !DataCenter.LockCPU && DataCenter.CC_HasRatio == true)
                {
                    b_Press_Customize = true;
                    DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                    StartTimer((int)WaitType.Mode);
                    Grid_Wait.Visibility = Visibility.Visible;
                }
            }
            if (!b_Press_Customize)
                _AutoWati.Set();
        }

        /// <summary>
        /// Cancels the active mode. It unchecks the mode under the guard, replaces it with a
        /// placeholder, and tells the main UI and the backend. It then waits on the same conditions
        /// as a mode change, except that the IsIntel-false branch does not check LockCPU or
        /// CC_HasRatio.
        /// </summary>
        internal void CancleMode()
        {
            DataCenter.bMode_IsCheck = true;
            Chk_Current_Mode.IsChecked = false;
            DataCenter.bMode_IsCheck = false;
            Chk_Current_Mode = new CheckBox();
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_SetCancelMode);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetCancelMode);

            if (DataCenter.SupportVGA && DataCenter.IsNaviControl == true)
            {
                DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                StartTimer((int)WaitType.Mode);
                Grid_Wait.Visibility = Visibility.Visible;
            }
            else if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB)
            {
                DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                StartTimer((int)WaitType.Mode);
                Grid_Wait.Visibility = Visibility.Visible;
            }
        }

        #region Message Button

        /// <summary>
        /// Yes in the disable-game-boost confirmation. It keeps only the selected mode checked and
        /// swaps the pop-up for the wait overlay with a wait cursor. It marks the pending apply as
        /// DisableGAMEBOOST and makes sure the shared DataCenter.Thread_Timer runs
        /// CTimerUpdate.FunTimer.
        /// </summary>
        private void btn_Yes(object sender, RoutedEventArgs e)
        {
            // LoopCheck false keeps a pending TaskDelayTest from clearing the texts while the wait
            // is shown.
            DataCenter.LoopCheck = false;
            DataCenter._CC_Data.Print(string.Format("{0},  {1}", Chk_Current_Mode.Name, Chk_UserSelect_Mode.Name));
            DataCenter._CC_Data.Print(string.Format("{0},  {1}", Chk_Current_Mode.IsChecked, Chk_UserSelect_Mode.IsChecked));
            DataCenter.bMode_IsCheck = true;
                foreach (CheckBox _UserMode in List_UserScenario_Mode)
                {
                    if (_UserMode.Name != Chk_UserSelect_Mode.Name)
                        _UserMode.IsChecked = false;
                }
            DataCenter.bMode_IsCheck = false;
            Mouse.OverrideCursor = Cursors.Wait;
            Grid_PopMessage.Visibility = Visibility.Collapsed;

            Grid_Wait.Visibility = Visibility.Visible;

            DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
            DataCenter.WaitUIApply = EnumWaitUIApply.DisableGAMEBOOST;
            // A stopped thread is replaced by a new one running FunTimer. A thread reported in
            // WaitSleepJoin but not alive is resumed. A thread in any other state is aborted and
            // replaced, and when there is no thread yet, one is created.
            if (DataCenter.Thread_Timer != null)
            {
                Console.WriteLine(DataCenter.Thread_Timer.ThreadState);
                Console.WriteLine(DataCenter.Thread_Timer.IsAlive);
                if (DataCenter.Thread_Timer.ThreadState == ThreadState.Stopped)
                {
                    DataCenter.Thread_Timer = new Thread(CTimerUpdate.FunTimer);
                    DataCenter.Thread_Timer.Start();
                    Console.WriteLine("user FunTimer start");
                }
                else if (DataCenter.Thread_Timer.ThreadState == ThreadState.WaitSleepJoin
                    && DataCenter.Thread_Timer.IsAlive == false)
                    DataCenter.Thread_Timer.Resume();
                else
                {
                    DataCenter.Thread_Timer.Abort();
                    DataCenter.Thread_Timer = new Thread(CTimerUpdate.FunTimer);
                    DataCenter.Thread_Timer.Start();
                }
            }
            else
            {
                DataCenter.Thread_Timer = new Thread(CTimerUpdate.FunTimer);
                DataCenter.Thread_Timer.Start();
            }
        }

        /// <summary>
        /// Applies the chosen mode and tells the engine which game-boost section to use. It then
        /// shows the main UI's lock screen, asks the backend to reboot, and ends this process with
        /// exit code 0. The work is queued on DataCenter.User_Scenario's dispatcher, so the outer
        /// catch covers only the queueing.
        /// </summary>
        public void DisableGameBoost_Reboot()
        {
            try
            {
                DataCenter.User_Scenario.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // Sections above 1, except MultiAction_DRAM_Ratio_VCCSA, translate the saved
                    // position into a section index. Section 1 and that layout send index 0 with
                    // the current mode.
                    if (DataCenter.OCSection > 1 && DataCenter.OCSection != (int)EnumBIOSOCSection.MultiAction_DRAM_Ratio_VCCSA)
                    {
                        string str_mode = "";
                        // The label of the user's selection is used when it has a name, otherwise
                        // the current mode's label; Mode_Apply still receives the selection either
                        // way.
                        if (Chk_UserSelect_Mode.Name != "")
                            str_mode = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_UserSelect_Mode)].Content.ToString();
                        else
                            str_mode = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_Current_Mode)].Content.ToString();
                        Mode_Apply(Chk_UserSelect_Mode);
                        Mode_Setting(str_mode);

                        // Maps FirstSelectSection to the index sent to the engine. MultiAction
                        // family: 1 → 0, 4 → 2, 5 → 3. DRAM family: odd positions 1 to 11 map to
                        // one less, so 7 → 6. Unlisted positions and other sections give 0.
                        int i_Section = 0;
                        switch (DataCenter.OCSection)
                        {
                            case (int)EnumBIOSOCSection.MultiAction:
                            case (int)EnumBIOSOCSection.Twice_Mult:
                            case (int)EnumBIOSOCSection.MultiAction_GFX:
                            case (int)EnumBIOSOCSection.MultiAction_NOVGA:
                            case (int)EnumBIOSOCSection.MultiActionFanControl:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        i_Section = 0;
                                        break;
                                    case 4:
                                        i_Section = 2;
                                        break;
                                    case 5:
                                        i_Section = 3;
                                        break;
                                }
                                break;
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Timing:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Ratio:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Timing:
                            case (int)EnumBIOSOCSection.MultiAction_MEG_DRAM_Timing_OC_Profile:
                            case (int)EnumBIOSOCSection.MultiAction_MAG_DRAM_Timing:
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Timing_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_MEG_DRAM_Timing_OC_Profile_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_MAG_DRAM_Timing_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Ratio_VCCSA_TwicePerformance:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Ratio_TwicePerformance:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Timing_TwicePerformance:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        i_Section = 0;
                                        break;
                                    case 3:
                                        i_Section = 2;
                                        break;
                                    case 5:
                                        i_Section = 4;
                                        break;
                                    case 7:
                                        i_Section = 6;
                                        break;
                                    case 9:
                                        i_Section = 8;
                                        break;
                                    case 11:
                                        i_Section = 10;
                                        break;
                                }
                                break;
                            default:
                                i_Section = 0;
                                break;
                        }

                        // Example: index 2 gives "SetGameBoost;2", 14 bytes, placed after the
                        // first 8 bytes to make a 22-byte command.
                        byte[] bb = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", i_Section));
                        Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + bb.Length);
                        Array.Copy(bb, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, bb.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                        // The lock screen goes up before the reboot request. Environment.Exit then
                        // ends the process, so nothing queued after this callback runs.
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_LockUI_SHOW);
                        C_Client.SendData(9999, DataCenter.CMD_Reboot);

                        Grid_Wait.Visibility = Visibility.Collapsed;
                        Mouse.OverrideCursor = null;
                        Environment.Exit(0);

                    }
                    else
                    {
                        // This branch always applies the current mode and sends section 0.
                        string str_mode = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_Current_Mode)].Content.ToString();
                        Mode_Apply(Chk_Current_Mode);
                        Mode_Setting(str_mode);
                        byte[] bb = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;0"));
                        Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + bb.Length);
                        Array.Copy(bb, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, bb.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_LockUI_SHOW);
                        C_Client.SendData(9999, DataCenter.CMD_Reboot);

                        Grid_Wait.Visibility = Visibility.Collapsed;
                        Mouse.OverrideCursor = null;
                        Environment.Exit(0);
                    }
                }));
            }
            catch { }
        }

        /// <summary>
        /// Sends the user-mode command to the backend through DataCenter.ComponentID.
        /// </summary>
        private void SetUserModet()
        {
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetUserMode);
        }

        /// <summary>
        /// Cancel on the disable-game-boost pop-up. It hides the pop-up and re-enables the combo.
        /// If Loaded opened the pop-up, it cancels the current mode. Otherwise it undoes the user's
        /// click: the clicked box is unchecked, the selection cleared, and the current mode's index
        /// sent again.
        /// </summary>
        private void btn_Close(object sender, RoutedEventArgs e)
        {
            Console.WriteLine(string.Format("{0},  {1}", Chk_Current_Mode.Name, Chk_UserSelect_Mode.Name));
            Console.WriteLine(string.Format("{0},  {1}", Chk_Current_Mode.IsChecked, Chk_UserSelect_Mode.IsChecked));
            Grid_PopMessage.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Enabled_combo_Scenario);
            if (b_detectGameBoost)
            {
                DataCenter.bMode_IsCheck = true;
                Chk_Current_Mode.IsChecked = false;
                DataCenter.bMode_IsCheck = false;
                Chk_Current_Mode = new CheckBox();
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_SetCancelMode);
                b_detectGameBoost = false;
            }
            else
            {
                DataCenter.bMode_IsCheck = true;
                foreach (CheckBox _UserMode in List_UserScenario_Mode)
                {
                    if (_UserMode.Name == Chk_UserSelect_Mode.Name)
                        _UserMode.IsChecked = false;
                }
                DataCenter.bMode_IsCheck = false;
                Chk_UserSelect_Mode = new CheckBox();
                // When Chk_Current_Mode is a placeholder, IndexOf returns -1 and the indexer
                // throws; the catch then sends the cancel command instead.
                try
                {
                    CheckBox _Chk_UserScenario_Mode = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_Current_Mode)];
                    byte[] Byte_Tmp = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(_Chk_UserScenario_Mode).ToString(DataCenter.TheCulture));
                    Array.Resize<byte>(ref DataCenter.CMD_Set_Scenario, 1 + Byte_Tmp.Length);
                    Array.Copy(Byte_Tmp, 0, DataCenter.CMD_Set_Scenario, 1, Byte_Tmp.Length);
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Set_Scenario);
                }
                catch
                {
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_SetCancelMode);
                }
            }
        }

        /// <summary>
        /// OK on the unsafe-close warning: hides the hyperlink border and the pop-up, and sends
        /// CMD_CloseSafeMessage to the backend.
        /// </summary>
        private void btn_OK(object sender, RoutedEventArgs e)
        {
            border_Warning_Hyperlink.Visibility = Visibility.Collapsed;
            Grid_PopMessage.Visibility = Visibility.Collapsed;
            C_Client.SendData(9999, DataCenter.CMD_CloseSafeMessage);
        }

        /// <summary>
        /// Clears the reminder text after about five seconds unless LoopCheck is reset first; the
        /// while body runs at most once because it ends in break. Example: LoopCheck goes false 2.5
        /// s in, so the delay begun at 2 s ends at 3 s, the next check breaks the for loop, and the
        /// texts stay. Cancelling token makes Task.Delay throw TaskCanceledException.
        /// </summary>
        public async void TaskDelayTest(CancellationToken token)
        {
            while (DataCenter.LoopCheck)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (!DataCenter.LoopCheck)
                        break;
                    await Task.Delay(1000, token);
                }
                if (DataCenter.LoopCheck)
                {
                    DataCenter.User_Scenario.text_ModeTitle.Text = "";
                    DataCenter.User_Scenario.text_ModeDescription.Text = "";
                }
                DataCenter.LoopCheck = false;
                break;
            }
        }

        /// <summary>
        /// Lets the user drag the active application window by this element.
        /// </summary>
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
        }

        private void Canvas_ChildContent_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Builds and shows the reboot prompt for DataCenter.List_CC_Reboot_Features, and shows
        /// nothing for an empty list. Game_Boost adds the localized game-boost name, and
        /// Prfile_Voltage makes the prompt the disable-game-boost text instead. Other features add
        /// their name with underscores as spaces. Example: DRAM_Timings and IGP_Ratio give "DRAM
        /// Timings / IGP Ratio", which replaces "***" in T_NeedReboot.
        /// </summary>
        internal void ShowRebootMsg()
        {
            if (DataCenter.List_CC_Reboot_Features.Count > 0)
            {
                Grid_MessageContent.Visibility = Visibility.Visible;
                bool iscusotmized = false;
                RebootStrBuffer = "";
                for (int i = 0; i < DataCenter.List_CC_Reboot_Features.Count; i++)
                {
                    // Features are compared by their enum name text, and the game-boost name
                    // depends on the first game-boost item's ID.
                    if (DataCenter.List_CC_Reboot_Features[i].ToString(DataCenter.TheCulture) == "Game_Boost")
                    {
                        switch (Convert.ToInt32(DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].ID))
                        {
                            case (int)GAME_BOOST_ID.Game_Boost:
                                RebootStrBuffer += this.TryFindResource("T_US_Game_Boost") as string;
                                break;
                            case (int)GAME_BOOST_ID.OC_Genie_4:
                                RebootStrBuffer += this.TryFindResource("T_US_GameBoost_OC_GENIE_4") as string;
                                break;
                            case (int)GAME_BOOST_ID.Creator_Genie:
                                RebootStrBuffer += this.TryFindResource("T_GameBoost_CREATOR_GENIE") as string;
                                break;
                        }
                    }
                    else if (DataCenter.List_CC_Reboot_Features[i].ToString(DataCenter.TheCulture) == "Prfile_Voltage")
                    {
                        // iscusotmized keeps the generic reboot text from overwriting the
                        // disable-game-boost text chosen here.
                        iscusotmized = true;
                        switch (Convert.ToInt32(DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].ID))
                        {
                            case (int)GAME_BOOST_ID.Game_Boost:
                                RebootStr = (this.TryFindResource("M_String_DisableGameBoost") as string).Replace("***", this.TryFindResource("T_US_Game_Boost") as string);
                                break;
                            case (int)GAME_BOOST_ID.OC_Genie_4:
                                RebootStr = (this.TryFindResource("M_String_DisableGameBoost") as string).Replace("***", this.TryFindResource("T_US_GameBoost_OC_GENIE_4") as string);
                                break;
                            case (int)GAME_BOOST_ID.Creator_Genie:
                                RebootStr = (this.TryFindResource("M_String_DisableGameBoost") as string).Replace("***", this.TryFindResource("T_GameBoost_CREATOR_GENIE") as string);
                                break;
                        }
                    }
                    else
                        RebootStrBuffer += DataCenter.List_CC_Reboot_Features[i].ToString(DataCenter.TheCulture).Replace("_", " ");
                    // " / " goes after every entry except the last, including after a Game_Boost
                    // entry whose ID matched no case.
                    if (i < DataCenter.List_CC_Reboot_Features.Count - 1)
                        RebootStrBuffer += " / ";
                }
                if (!iscusotmized)
                    RebootStr = (this.TryFindResource("T_NeedReboot") as string).Replace("***", RebootStrBuffer);
                ShowMessageBox(RebootStr,
                    true,
                    MessageType.RebootCancel,
                    this.TryFindResource("BM_String_RebootNow") as string,
                    this.TryFindResource("T_Cancel") as string);
            }
        }
        /// <summary>
        /// Shows the reboot prompt for turning off the feature named by the first game-boost item's
        /// ID.
        /// </summary>
        internal void ShowRebootMsg_DisableGameBoost()
        {
           
            switch (Convert.ToInt32(DataCenter.SM_CC_Engine.GAME_BOOST_Item[0].ID))
            {
                case (int)GAME_BOOST_ID.Game_Boost:
                    RebootStr = (this.TryFindResource("M_String_DisableGameBoost") as string).Replace("***", this.TryFindResource("T_US_Game_Boost") as string);
                    break;
                case (int)GAME_BOOST_ID.OC_Genie_4:
                    RebootStr = (this.TryFindResource("M_String_DisableGameBoost") as string).Replace("***", this.TryFindResource("T_US_GameBoost_OC_GENIE_4") as string);
                    break;
                case (int)GAME_BOOST_ID.Creator_Genie:
                    RebootStr = (this.TryFindResource("M_String_DisableGameBoost") as string).Replace("***", this.TryFindResource("T_GameBoost_CREATOR_GENIE") as string);
                    break;
            }
            ShowMessageBox(RebootStr,
                true,
                MessageType.RebootCancel,
                this.TryFindResource("BM_String_RebootNow") as string,
                this.TryFindResource("T_Cancel") as string);
        }

        /// <summary>
        /// Fills and shows the message pop-up. A message containing "Fan Tune" is replaced by the
        /// fan-tune warning with the warning icon; other messages get the restart icon. Only
        /// RebootCancel and ConnectSameAccount make both buttons visible and enabled; other types
        /// leave them as they were.
        /// </summary>
        public void ShowMessageBox(string _Message,
            bool _IsLockMainButton,
            MessageType _MessageType,
            string _LeftStr,
            string _RightStr)
        {
            if (_Message.Contains("Fan Tune"))
            {
                image_png2.Source = this.TryFindResource("PNG_pop_warn") as ImageSource;
                _Message = this.TryFindResource("T_BM_FanTuneWarning") as string;
            }
            else
                image_png2.Source = this.TryFindResource("PNG_pop_restart") as ImageSource;

            Grid_MessageContent.Visibility = Visibility.Visible;
            TextBlock_MessageBox_Str.Text = _Message;
            Button_MessageBox_Left.Content = _LeftStr;
            Button_MessageBox_Right.Content = _RightStr;
            switch (_MessageType)
            {
                case MessageType.RebootCancel:
                case MessageType.ConnectSameAccount:
                    Button_MessageBox_Left.Visibility = Visibility.Visible;
                    Button_MessageBox_Right.Visibility = Visibility.Visible;
                    Button_MessageBox_Left.IsEnabled = true;
                    Button_MessageBox_Right.IsEnabled = true;
                    break;
            }
        }

        /// <summary>
        /// Drops the wait cursor and the text but leaves the pop-up visible.
        /// </summary>
        public void ClearMessageBox()
        {
            Mouse.OverrideCursor = null;
            TextBlock_MessageBox_Str.Text = "";
        }

        /// <summary>
        /// Also hides the pop-up grid and shows Canvas_PopContent again.
        /// </summary>
        public void CloseMessageBox()
        {
            Mouse.OverrideCursor = null;
            TextBlock_MessageBox_Str.Text = "";
            Grid_MessageContent.Visibility = Visibility.Collapsed;
            Canvas_PopContent.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Handles both message-box buttons by Name: a name containing "Right" declines the reboot,
        /// and one containing "Left" applies.
        /// </summary>
        private void MessageBox_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Button).Name.Contains("Right"))
            {
                // Declining drops the features the pending apply was about. DRAMTiming drops
                // DRAM_Timings and resets WaitUIApply. IGP_Ratio drops IGP_Ratio and leaves
                // WaitUIApply set. None drops Game_Boost, PELRAVEL_Fast_Boot and IGP_Ratio.
                // RemoveAt(IndexOf) removes only the first occurrence of each.
                switch (DataCenter.WaitUIApply)
                {
                    case EnumWaitUIApply.DRAMTiming:
                        DataCenter.WaitUIApply = EnumWaitUIApply.None;
                        if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.DRAM_Timings))
                        {
                            int _RebootFeaturesIndex = DataCenter.List_CC_Reboot_Features.IndexOf(EnumFeatures.DRAM_Timings);
                            DataCenter.List_CC_Reboot_Features.RemoveAt(_RebootFeaturesIndex);
                        }
                        break;
                    case EnumWaitUIApply.IGP_Ratio:
                        if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.IGP_Ratio))
                        {
                            int _RebootFeaturesIndex = DataCenter.List_CC_Reboot_Features.IndexOf(EnumFeatures.IGP_Ratio);
                            DataCenter.List_CC_Reboot_Features.RemoveAt(_RebootFeaturesIndex);
                        }
                        break;
                    case EnumWaitUIApply.None:
                        if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.Game_Boost))
                        {
                            int _RebootFeaturesIndex = DataCenter.List_CC_Reboot_Features.IndexOf(EnumFeatures.Game_Boost);
                            DataCenter.List_CC_Reboot_Features.RemoveAt(_RebootFeaturesIndex);
                        }
                        if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.PELRAVEL_Fast_Boot))
                        {
                            int _RebootFeaturesIndex = DataCenter.List_CC_Reboot_Features.IndexOf(EnumFeatures.PELRAVEL_Fast_Boot);
                            DataCenter.List_CC_Reboot_Features.RemoveAt(_RebootFeaturesIndex);
                        }
                        if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.IGP_Ratio))
                        {
                            int _RebootFeaturesIndex = DataCenter.List_CC_Reboot_Features.IndexOf(EnumFeatures.IGP_Ratio);
                            DataCenter.List_CC_Reboot_Features.RemoveAt(_RebootFeaturesIndex);
                        }
                        break;
                }
                // On the fan page with OC active, declining also calls FanPage_Back on the
                // fan-control page.
                if (DataCenter._CC_CurFeatures == EnumFeatures.FAN_Control && DataCenter.OCStatus)
                    DataCenter._CC_FanControl.FanPage_Back();
                ClearMessageBox();
                CloseMessageBox();
            }
            else if ((sender as Button).Name.Contains("Left"))
            {
                // Applying disables both buttons, then starts an apply for each pending reboot
                // feature. Each one sets WaitUIApply, so when several are pending the value left
                // is the last one, IGP_Ratio if present.
                Mouse.OverrideCursor = Cursors.Wait;
                Button_MessageBox_Left.IsEnabled = false;
                Button_MessageBox_Right.IsEnabled = false;
                if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.Game_Boost))
                {
                    Grid_MessageContent.Visibility = Visibility.Collapsed;
                    Grid_Wait.Visibility = Visibility.Visible;

                    DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                    DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                    DataCenter._GameBoost.Apply_GameBoost_Setting();
                }
                if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.DRAM_Timings))
                {
                    Grid_MessageContent.Visibility = Visibility.Collapsed;
                    Grid_Wait.Visibility = Visibility.Visible;

                    DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                    DataCenter.WaitUIApply = EnumWaitUIApply.DRAMTiming;
                    DataCenter._CC_DRAM_Timings.Apply_CC_DRAM_Timings(true);
                }
                if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.PELRAVEL_Fast_Boot))
                {
                    Grid_MessageContent.Visibility = Visibility.Collapsed;
                    Grid_Wait.Visibility = Visibility.Visible;

                    DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                    DataCenter.WaitUIApply = EnumWaitUIApply.PELRAVEL_Fast_Boot;
                    DataCenter._Profile_Setting.Apply_FastBoot();
                }
                if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.IGP_Ratio))
                {
                    Grid_MessageContent.Visibility = Visibility.Collapsed;
                    Grid_Wait.Visibility = Visibility.Visible;

                    DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                    DataCenter.WaitUIApply = EnumWaitUIApply.IGP_Ratio;
                    DataCenter._Profile_Setting.Apply_IGPRatio();
                }
                // Voltage, profile-voltage, CPU-frequency and OC fan changes first switch to
                // Customize through SyncModeButton. When IsIntel is false and MB support is
                // present, the apply then runs on Process_Timer2 after _AutoWati is signalled.
                // Otherwise it runs at once, and the game-boost section is sent as in
                // DisableGameBoost_Reboot.
                if (DataCenter._CC_CurFeatures == EnumFeatures.Voltage)
                {
                    DataCenter.OC_ChangeMode = true;
                    SyncModeButton();
                    if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB)
                    {
                        // Process_Timer2 blocks on _AutoWati until SyncModeButton or Timer_Waiting
                        // signals it.
                        Thread_Timer = new Thread(this.Process_Timer2);
                        Thread_Timer.Start();
                    }
                    else
                    {
                        // Direct apply, followed by the same FirstSelectSection-to-index mapping
                        // as DisableGameBoost_Reboot before SetGameBoost is sent.
                        DataCenter._CC_MB_Voltage.Apply();
                        int i_Section = 0;
                        switch (DataCenter.OCSection)
                        {
                            case (int)EnumBIOSOCSection.MultiAction:
                            case (int)EnumBIOSOCSection.Twice_Mult:
                            case (int)EnumBIOSOCSection.MultiAction_GFX:
                            case (int)EnumBIOSOCSection.MultiAction_NOVGA:
                            case (int)EnumBIOSOCSection.MultiActionFanControl:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        i_Section = 0;
                                        break;
                                    case 4:
                                        i_Section = 2;
                                        break;
                                    case 5:
                                        i_Section = 3;
                                        break;
                                }
                                break;
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Timing:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Ratio:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Timing:
                            case (int)EnumBIOSOCSection.MultiAction_MEG_DRAM_Timing_OC_Profile:
                            case (int)EnumBIOSOCSection.MultiAction_MAG_DRAM_Timing:
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Timing_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_MEG_DRAM_Timing_OC_Profile_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_MAG_DRAM_Timing_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Ratio_VCCSA_TwicePerformance:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Ratio_TwicePerformance:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Timing_TwicePerformance:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        i_Section = 0;
                                        break;
                                    case 3:
                                        i_Section = 2;
                                        break;
                                    case 5:
                                        i_Section = 4;
                                        break;
                                    case 7:
                                        i_Section = 6;
                                        break;
                                    case 9:
                                        i_Section = 8;
                                        break;
                                    case 11:
                                        i_Section = 10;
                                        break;
                                }
                                break;
                            default:
                                i_Section = 0;
                                break;
                        }
                        byte[] bb = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", i_Section));
                        Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + bb.Length);
                        Array.Copy(bb, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, bb.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                        DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                        DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                    }
                }
                else if (DataCenter._CC_CurFeatures == EnumFeatures.Prfile_Voltage)
                {
                    // Profile voltage: same sequence, using Apply_ProfileVoltage for the direct
                    // apply.
                    DataCenter.OC_ChangeMode = true;
                    SyncModeButton();
                    if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB)
                    {
                        Thread_Timer = new Thread(this.Process_Timer2);
                        Thread_Timer.Start();
                    }
                    else
                    {
                        DataCenter._Profile_Setting.Apply_ProfileVoltage();
                        int i_Section = 0;
                        switch (DataCenter.OCSection)
                        {
                            case (int)EnumBIOSOCSection.MultiAction:
                            case (int)EnumBIOSOCSection.Twice_Mult:
                            case (int)EnumBIOSOCSection.MultiAction_GFX:
                            case (int)EnumBIOSOCSection.MultiAction_NOVGA:
                            case (int)EnumBIOSOCSection.MultiActionFanControl:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        i_Section = 0;
                                        break;
                                    case 4:
                                        i_Section = 2;
                                        break;
                                    case 5:
                                        i_Section = 3;
                                        break;
                                }
                                break;
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Timing:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Ratio:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Timing:
                            case (int)EnumBIOSOCSection.MultiAction_MEG_DRAM_Timing_OC_Profile:
                            case (int)EnumBIOSOCSection.MultiAction_MAG_DRAM_Timing:
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Timing_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_MEG_DRAM_Timing_OC_Profile_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_MAG_DRAM_Timing_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Ratio_VCCSA_TwicePerformance:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Ratio_TwicePerformance:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Timing_TwicePerformance:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        i_Section = 0;
                                        break;
                                    case 3:
                                        i_Section = 2;
                                        break;
                                    case 5:
                                        i_Section = 4;
                                        break;
                                    case 7:
                                        i_Section = 6;
                                        break;
                                    case 9:
                                        i_Section = 8;
                                        break;
                                    case 11:
                                        i_Section = 10;
                                        break;
                                }
                                break;
                            default:
                                i_Section = 0;
                                break;
                        }
                        byte[] bb = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", i_Section));
                        Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + bb.Length);
                        Array.Copy(bb, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, bb.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                        DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                        DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                    }
                }
                else if (DataCenter._CC_CurFeatures == EnumFeatures.CPU_Frequency)
                {
                    // CPU frequency: same sequence, using the CPU frequency page's Apply.
                    DataCenter.OC_ChangeMode = true;
                    SyncModeButton();
                    if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB)
                    {
                        Thread_Timer = new Thread(this.Process_Timer2);
                        Thread_Timer.Start();
                    }
                    else
                    {
                        DataCenter._CC_CPU_Frequency.Apply();
                        int i_Section = 0;
                        switch (DataCenter.OCSection)
                        {
                            case (int)EnumBIOSOCSection.MultiAction:
                            case (int)EnumBIOSOCSection.Twice_Mult:
                            case (int)EnumBIOSOCSection.MultiAction_GFX:
                            case (int)EnumBIOSOCSection.MultiAction_NOVGA:
                            case (int)EnumBIOSOCSection.MultiActionFanControl:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        i_Section = 0;
                                        break;
                                    case 4:
                                        i_Section = 2;
                                        break;
                                    case 5:
                                        i_Section = 3;
                                        break;
                                }
                                break;
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Timing:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Ratio:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Timing:
                            case (int)EnumBIOSOCSection.MultiAction_MEG_DRAM_Timing_OC_Profile:
                            case (int)EnumBIOSOCSection.MultiAction_MAG_DRAM_Timing:
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Timing_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_MEG_DRAM_Timing_OC_Profile_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_MAG_DRAM_Timing_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Ratio_VCCSA_TwicePerformance:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Ratio_TwicePerformance:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Timing_TwicePerformance:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        i_Section = 0;
                                        break;
                                    case 3:
                                        i_Section = 2;
                                        break;
                                    case 5:
                                        i_Section = 4;
                                        break;
                                    case 7:
                                        i_Section = 6;
                                        break;
                                    case 9:
                                        i_Section = 8;
                                        break;
                                    case 11:
                                        i_Section = 10;
                                        break;
                                }
                                break;
                            default:
                                i_Section = 0;
                                break;
                        }
                        byte[] bb = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", i_Section));
                        Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + bb.Length);
                        Array.Copy(bb, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, bb.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                        DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                        DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                    }
                }
                else if (DataCenter._CC_CurFeatures == EnumFeatures.FAN_Control)
                {
                    // Fan control switches to Customize only while OC is active. Otherwise the fan
                    // tune is applied directly and the pop-up closed.
                    if (DataCenter.OCStatus)
                    {
                        DataCenter.OC_ChangeMode = true;
                        SyncModeButton();
                        if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB)
                        {
                            Thread_Timer = new Thread(this.Process_Timer2);
                            Thread_Timer.Start();
                        }
                        else
                        {
                            int i_Section = 0;
                            switch (DataCenter.OCSection)
                            {
                                case (int)EnumBIOSOCSection.MultiAction:
                                case (int)EnumBIOSOCSection.Twice_Mult:
                                case (int)EnumBIOSOCSection.MultiAction_GFX:
                                case (int)EnumBIOSOCSection.MultiAction_NOVGA:
                                case (int)EnumBIOSOCSection.MultiActionFanControl:
                                    switch (DataCenter.FirstSelectSection)
                                    {
                                        case 1:
                                            i_Section = 0;
                                            break;
                                        case 4:
                                            i_Section = 2;
                                            break;
                                        case 5:
                                            i_Section = 3;
                                            break;
                                    }
                                    break;
                                case (int)EnumBIOSOCSection.MultiAction_DRAM_Timing:
                                case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Ratio:
                                case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Timing:
                                case (int)EnumBIOSOCSection.MultiAction_MEG_DRAM_Timing_OC_Profile:
                                case (int)EnumBIOSOCSection.MultiAction_MAG_DRAM_Timing:
                                case (int)EnumBIOSOCSection.MultiAction_DRAM_Timing_TwicePerformance:
                                case (int)EnumBIOSOCSection.MultiAction_MEG_DRAM_Timing_OC_Profile_TwicePerformance:
                                case (int)EnumBIOSOCSection.MultiAction_MAG_DRAM_Timing_TwicePerformance:
                                case (int)EnumBIOSOCSection.MultiAction_DRAM_Ratio_VCCSA_TwicePerformance:
                                case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Ratio_TwicePerformance:
                                case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Timing_TwicePerformance:
                                    switch (DataCenter.FirstSelectSection)
                                    {
                                        case 1:
                                            i_Section = 0;
                                            break;
                                        case 3:
                                            i_Section = 2;
                                            break;
                                        case 5:
                                            i_Section = 4;
                                            break;
                                        case 7:
                                            i_Section = 6;
                                            break;
                                        case 9:
                                            i_Section = 8;
                                            break;
                                        case 11:
                                            i_Section = 10;
                                            break;
                                    }
                                    break;
                                default:
                                    i_Section = 0;
                                    break;
                            }
                            byte[] bb = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", i_Section));
                            Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + bb.Length);
                            Array.Copy(bb, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, bb.Length);
                            C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                            DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                            DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                        }
                    }
                    else
                    {
                        DataCenter._CC_FanControl.ApplyFanTune();
                        DataCenter._CC_FanControl.Border_Warning.Visibility = Visibility.Collapsed;
                        ClearMessageBox();
                        CloseMessageBox();
                    }
                }
                else
                {
                    // No matching feature: the case is logged, and WaitUIApply still becomes
                    // Game_Boost.
                    DataCenter._CC_Data.Print("Can't find DataCenter._CC_CurFeatures");
                    DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                }
            }
        }

        /// <summary>
        /// Opens a hyperlink by starting CMD.exe hidden, with the link's original text as its
        /// arguments and the standard streams redirected. Marking the event handled stops WPF's own
        /// navigation.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process px = new System.Diagnostics.Process();
            px.StartInfo.UseShellExecute = false;
            px.StartInfo.RedirectStandardInput = true;
            px.StartInfo.RedirectStandardOutput = true;
            px.StartInfo.RedirectStandardError = true;
            px.StartInfo.CreateNoWindow = true;
            px.StartInfo.FileName = "CMD.exe";
            px.StartInfo.Arguments = e.Uri.OriginalString;
            px.Start();
            e.Handled = true;
        }


        /// <summary>
        /// Runs on a worker thread started from MessageBox_Click. It waits on _AutoWati until the
        /// mode-switch wait ends, then queues the feature apply on the UI thread. That work touches
        /// UI elements such as the fan page's Border_Warning and this control's message box.
        /// </summary>
        private void Process_Timer2()
        {
            _AutoWati.WaitOne();
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (DataCenter._CC_CurFeatures)
                {
                    case EnumFeatures.Voltage:
                        DataCenter._CC_MB_Voltage.Apply();
                        // Voltage apply, then the shared section mapping; for example, DRAM-family
                        // position 9 sends "SetGameBoost;8".
                        int i_Section = 0;
                        switch (DataCenter.OCSection)
                        {
                            case (int)EnumBIOSOCSection.MultiAction:
                            case (int)EnumBIOSOCSection.Twice_Mult:
                            case (int)EnumBIOSOCSection.MultiAction_GFX:
                            case (int)EnumBIOSOCSection.MultiAction_NOVGA:
                            case (int)EnumBIOSOCSection.MultiActionFanControl:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        i_Section = 0;
                                        break;
                                    case 4:
                                        i_Section = 2;
                                        break;
                                    case 5:
                                        i_Section = 3;
                                        break;
                                }
                                break;
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Timing:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Ratio:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Timing:
                            case (int)EnumBIOSOCSection.MultiAction_MEG_DRAM_Timing_OC_Profile:
                            case (int)EnumBIOSOCSection.MultiAction_MAG_DRAM_Timing:
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Timing_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_MEG_DRAM_Timing_OC_Profile_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_MAG_DRAM_Timing_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Ratio_VCCSA_TwicePerformance:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Ratio_TwicePerformance:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Timing_TwicePerformance:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        i_Section = 0;
                                        break;
                                    case 3:
                                        i_Section = 2;
                                        break;
                                    case 5:
                                        i_Section = 4;
                                        break;
                                    case 7:
                                        i_Section = 6;
                                        break;
                                    case 9:
                                        i_Section = 8;
                                        break;
                                    case 11:
                                        i_Section = 10;
                                        break;
                                }
                                break;
                            default:
                                i_Section = 0;
                                break;
                        }
                        byte[] bb = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", i_Section));
                        Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + bb.Length);
                        Array.Copy(bb, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, bb.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                        DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                        DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                        break;
                    case EnumFeatures.Prfile_Voltage:
                        DataCenter._Profile_Setting.Apply_ProfileVoltage();
                        // Profile voltage uses its own variable for the same mapping and command.
                        int i_PVSection = 0;
                        switch (DataCenter.OCSection)
                        {
                            case (int)EnumBIOSOCSection.MultiAction:
                            case (int)EnumBIOSOCSection.Twice_Mult:
                            case (int)EnumBIOSOCSection.MultiAction_GFX:
                            case (int)EnumBIOSOCSection.MultiAction_NOVGA:
                            case (int)EnumBIOSOCSection.MultiActionFanControl:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        i_PVSection = 0;
                                        break;
                                    case 4:
                                        i_PVSection = 2;
                                        break;
                                    case 5:
                                        i_PVSection = 3;
                                        break;
                                }
                                break;
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Timing:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Ratio:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Timing:
                            case (int)EnumBIOSOCSection.MultiAction_MEG_DRAM_Timing_OC_Profile:
                            case (int)EnumBIOSOCSection.MultiAction_MAG_DRAM_Timing:
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Timing_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_MEG_DRAM_Timing_OC_Profile_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_MAG_DRAM_Timing_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Ratio_VCCSA_TwicePerformance:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Ratio_TwicePerformance:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Timing_TwicePerformance:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        i_PVSection = 0;
                                        break;
                                    case 3:
                                        i_PVSection = 2;
                                        break;
                                    case 5:
                                        i_PVSection = 4;
                                        break;
                                    case 7:
                                        i_PVSection = 6;
                                        break;
                                    case 9:
                                        i_PVSection = 8;
                                        break;
                                    case 11:
                                        i_PVSection = 10;
                                        break;
                                }
                                break;
                            default:
                                i_PVSection = 0;
                                break;
                        }
                        byte[] profileVoltageCommand = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", i_PVSection));
                        Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + profileVoltageCommand.Length);
                        Array.Copy(profileVoltageCommand, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, profileVoltageCommand.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                        DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                        DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                        break;

                    case EnumFeatures.CPU_Frequency:
                        DataCenter._CC_CPU_Frequency.Apply();
                        // CPU frequency uses the same mapping and command after its Apply.
                        int i_CPUSection = 0;
                        switch (DataCenter.OCSection)
                        {
                            case (int)EnumBIOSOCSection.MultiAction:
                            case (int)EnumBIOSOCSection.Twice_Mult:
                            case (int)EnumBIOSOCSection.MultiAction_GFX:
                            case (int)EnumBIOSOCSection.MultiAction_NOVGA:
                            case (int)EnumBIOSOCSection.MultiActionFanControl:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        i_CPUSection = 0;
                                        break;
                                    case 4:
                                        i_CPUSection = 2;
                                        break;
                                    case 5:
                                        i_CPUSection = 3;
                                        break;
                                }
                                break;
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Timing:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Ratio:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Timing:
                            case (int)EnumBIOSOCSection.MultiAction_MEG_DRAM_Timing_OC_Profile:
                            case (int)EnumBIOSOCSection.MultiAction_MAG_DRAM_Timing:
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Timing_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_MEG_DRAM_Timing_OC_Profile_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_MAG_DRAM_Timing_TwicePerformance:
                            case (int)EnumBIOSOCSection.MultiAction_DRAM_Ratio_VCCSA_TwicePerformance:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Ratio_TwicePerformance:
                            case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Timing_TwicePerformance:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        i_CPUSection = 0;
                                        break;
                                    case 3:
                                        i_CPUSection = 2;
                                        break;
                                    case 5:
                                        i_CPUSection = 4;
                                        break;
                                    case 7:
                                        i_CPUSection = 6;
                                        break;
                                    case 9:
                                        i_CPUSection = 8;
                                        break;
                                    case 11:
                                        i_CPUSection = 10;
                                        break;
                                }
                                break;
                            default:
                                i_CPUSection = 0;
                                break;
                        }
                        byte[] cpuFrequencyCommand = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", i_CPUSection));
                        Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + cpuFrequencyCommand.Length);
                        Array.Copy(cpuFrequencyCommand, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, cpuFrequencyCommand.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                        DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                        DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                        break;
                    case EnumFeatures.FAN_Control:
                        // Fan control sends only the section command when OC is active. Without OC
                        // the fan tune is applied and the pop-up closed, with no section command.
                        if (DataCenter.OCStatus)
                        {
                            int i_FANSection = 0;
                            switch (DataCenter.OCSection)
                            {
                                case (int)EnumBIOSOCSection.MultiAction:
                                case (int)EnumBIOSOCSection.Twice_Mult:
                                case (int)EnumBIOSOCSection.MultiAction_GFX:
                                case (int)EnumBIOSOCSection.MultiAction_NOVGA:
                                case (int)EnumBIOSOCSection.MultiActionFanControl:
                                    switch (DataCenter.FirstSelectSection)
                                    {
                                        case 1:
                                            i_FANSection = 0;
                                            break;
                                        case 4:
                                            i_FANSection = 2;
                                            break;
                                        case 5:
                                            i_FANSection = 3;
                                            break;
                                    }
                                    break;
                                case (int)EnumBIOSOCSection.MultiAction_DRAM_Timing:
                                case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Ratio:
                                case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Timing:
                                case (int)EnumBIOSOCSection.MultiAction_MEG_DRAM_Timing_OC_Profile:
                                case (int)EnumBIOSOCSection.MultiAction_MAG_DRAM_Timing:
                                case (int)EnumBIOSOCSection.MultiAction_DRAM_Timing_TwicePerformance:
                                case (int)EnumBIOSOCSection.MultiAction_MEG_DRAM_Timing_OC_Profile_TwicePerformance:
                                case (int)EnumBIOSOCSection.MultiAction_MAG_DRAM_Timing_TwicePerformance:
                                case (int)EnumBIOSOCSection.MultiAction_DRAM_Ratio_VCCSA_TwicePerformance:
                                case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Ratio_TwicePerformance:
                                case (int)EnumBIOSOCSection.Twice_Mult_DRAM_Timing_TwicePerformance:
                                    switch (DataCenter.FirstSelectSection)
                                    {
                                        case 1:
                                            i_FANSection = 0;
                                            break;
                                        case 3:
                                            i_FANSection = 2;
                                            break;
                                        case 5:
                                            i_FANSection = 4;
                                            break;
                                        case 7:
                                            i_FANSection = 6;
                                            break;
                                        case 9:
                                            i_FANSection = 8;
                                            break;
                                        case 11:
                                            i_FANSection = 10;
                                            break;
                                    }
                                    break;
                                default:
                                    i_FANSection = 0;
                                    break;
                            }
                            byte[] fanControlCommand = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", i_FANSection));
                            Array.Resize<byte>(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + fanControlCommand.Length);
                            Array.Copy(fanControlCommand, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, fanControlCommand.Length);
                            C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                            DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                            DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                        }
                        else
                        {
                            DataCenter._CC_FanControl.ApplyFanTune();
                            DataCenter._CC_FanControl.Border_Warning.Visibility = Visibility.Collapsed;
                            ClearMessageBox();
                            CloseMessageBox();
                        }
                        break;
                    default:
                        DataCenter._CC_Data.Print("Can't find DataCenter._CC_CurFeatures");
                        DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                        break;
                }
            }));
        }

        /// <summary>
        /// Starts one of the two waits. _AutoWati is reset first, so Process_Timer2 keeps waiting
        /// until the chosen timer signals. Index 0 clears iModeChange and starts DT_Waiting, index
        /// 1 starts PBO_Waiting, and any other index only resets the event.
        /// </summary>
        public void StartTimer(int index = 0)
        {
            _AutoWati.Reset();
            switch (index)
            {
                case 0:
                    iModeChange = 0;
                    DT_Waiting.Start();
                    break;
                case 1:
                    PBO_Waiting.Start();
                    break;
            }
        }

        /// <summary>
        /// DT_Waiting tick, every 600 ms. With MB support ready, it refreshes SM_CC_Engine (up to
        /// 10 polls with 200 ms sleeps on the UI thread) and then checks ApplyStatus. With only
        /// IsNaviControl it waits 1.25 s and ends the wait. Otherwise the tick does nothing and the
        /// timer keeps running.
        /// </summary>
        private void Timer_Waiting(object sender, EventArgs e)
        {
            if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready)
            {
                int timerCnt = 0;
                while (timerCnt < 10)
                {
                    try
                    {
                        ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                        if (ByteBuffer != null && ByteBuffer.Length > 1)
                        {
                            DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(System.Text.Encoding.UTF8.GetString(ByteBuffer));
                            if (DataCenter.SM_CC_Engine == null)
                                DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                            if (DataCenter.SM_CC_Engine.MBSupport > 0)
                                break;
                        }
                        else
                            DataCenter._CC_Data.Print("ByteBuffer.Length fail ");
                    }
                    catch (Exception ex)
                    {
                        DataCenter._CC_Data.Print("PreLoading CC_Engine fail : " + ex.Message);
                    }
                    try
                    {
                        timerCnt++;
                        Thread.Sleep(200);
                    }
                    catch (ThreadInterruptedException)
                    {
                        Console.WriteLine("Thread '{0}' awoken.",
                             Thread.CurrentThread.Name);
                    }
                    catch (ThreadAbortException)
                    {
                        Console.WriteLine("Thread '{0}' aborted.",
                             Thread.CurrentThread.Name);
                    }
                    finally
                    {
                        Console.WriteLine("Thread '{0}' executing finally block.",
                             Thread.CurrentThread.Name);
                    }
                }
                // A positive ApplyStatus counts only once iModeChange is above i_AddSec; before
                // that it is cleared to None and must be reported again. Without IsNaviControl, a
                // positive status on the first tick (count 0) is cleared, and one on the second
                // tick (count 1) ends the wait. With IsNaviControl, the third tick is the first
                // that can end it.
                if (DataCenter.SM_CC_Engine.ApplyStatus > 0)
                {
                    int i_AddSec = DataCenter.IsNaviControl ? 1 : 0;
                    if (iModeChange > i_AddSec)
                    {
                        // Ending the wait clears WaitUIApply, stops the timer, hides the overlay
                        // and releases Process_Timer2.
                        DataCenter.WaitUIApply = EnumWaitUIApply.None;
                        DT_Waiting.Stop();
                        Grid_Wait.Visibility = Visibility.Collapsed;
                        _AutoWati.Set();
                    }
                    else
                        DataCenter.SM_CC_Engine.ApplyStatus = (int)OC_PopWindow.None;
                }
                // The count rises on every MB tick, including the one that ends the wait.
                iModeChange++;
            }
            else if (DataCenter.IsNaviControl)
            {
                // IsNaviControl-only systems pause the UI thread for 1250 ms, then end the wait
                // the same way.
                Thread.CurrentThread.Join(1250);
                DataCenter.WaitUIApply = EnumWaitUIApply.None;
                DT_Waiting.Stop();
                Grid_Wait.Visibility = Visibility.Collapsed;
                _AutoWati.Set();
            }
        }

        /// <summary>
        /// PBO_Waiting tick: the same engine refresh, ending the wait once OtherStatus[0] is
        /// positive. Without ready MB support the tick does nothing and the timer keeps running.
        /// </summary>
        private void Timer_PBOWaiting(object sender, EventArgs e)
        {
            if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready)
            {
                int timerCnt = 0;
                while (timerCnt < 10)
                {
                    try
                    {
                        ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                        if (ByteBuffer != null && ByteBuffer.Length > 1)
                        {
                            DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(System.Text.Encoding.UTF8.GetString(ByteBuffer));
                            if (DataCenter.SM_CC_Engine == null)
                                DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                            if (DataCenter.SM_CC_Engine.MBSupport > 0)
                                break;
                        }
                        else
                            DataCenter._CC_Data.Print("ByteBuffer.Length fail ");
                    }
                    catch (Exception ex)
                    {
                        DataCenter._CC_Data.Print("PreLoading CC_Engine fail : " + ex.Message);
                    }
                    try
                    {
                        timerCnt++;
                        Thread.Sleep(200);
                    }
                    catch (ThreadInterruptedException)
                    {
                        Console.WriteLine("Thread '{0}' awoken.",
                             Thread.CurrentThread.Name);
                    }
                    catch (ThreadAbortException)
                    {
                        Console.WriteLine("Thread '{0}' aborted.",
                             Thread.CurrentThread.Name);
                    }
                    finally
                    {
                        Console.WriteLine("Thread '{0}' executing finally block.",
                             Thread.CurrentThread.Name);
                    }
                }
                if (DataCenter.SM_CC_Engine.OtherStatus[0] > 0)
                {
                    PBO_Waiting.Stop();
                    Grid_Wait.Visibility = Visibility.Collapsed;
                    _AutoWati.Set();
                }
            }
        }
        #endregion
        #region UIMessage
        /// <summary>
        /// Single-instance named-pipe server. Listen opens the pipe and waits asynchronously. Each
        /// accepted connection delivers one message through PipeMessage, after which the pipe is
        /// closed and a new instance starts waiting. Errors are swallowed in both places.
        /// </summary>
        public class PipeServer
        {
            public event DelegateMessage PipeMessage;
            private NamedPipeServerStream pipeServer;
            string _pipeName;
            public void Listen(string PipeName)
            {
                try
                {
                    _pipeName = PipeName;
                    // One server instance, byte transmission and asynchronous I/O.
                    // BeginWaitForConnection returns at once, and WaitForConnectionCallBack runs
                    // when a client connects.
                    pipeServer = new NamedPipeServerStream(_pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                    pipeServer.BeginWaitForConnection(WaitForConnectionCallBack, pipeServer);
                }
                catch (Exception) { }
            }
            /// <summary>
            /// Closes and disposes the stream held in the field and clears it; a second call finds
            /// the field null and does nothing.
            /// </summary>
            public void Relese()
            {
                if (pipeServer != null)
                {
                    pipeServer.Close();
                    pipeServer.Dispose();
                    pipeServer = null;
                }
            }
            private void WaitForConnectionCallBack(IAsyncResult iar)
            {
                try
                {
                    // This local shadows the field. The stream for this connection comes from the
                    // async state, and the replacement created below is held only by its pending
                    // wait, not by the field that Relese closes.
                    NamedPipeServerStream pipeServer = (NamedPipeServerStream)iar.AsyncState;
                    pipeServer.EndWaitForConnection(iar);

                    // ReadString reads up to 255 bytes as UTF-16, so unfilled buffer bytes decode
                    // to NUL characters, and cutting at the first NUL leaves the sent text.
                    // Example: "abc" sent as 6 bytes comes back as "abc" after the cut.
                    StreamString ss = new StreamString(pipeServer);
                    string Reply = ss.ReadString();
                    if (Reply.IndexOf("\0") > -1)
                    {
                        Reply = Reply.Remove(Reply.IndexOf("\0"));
                    }

                    // PipeMessage is raised on the thread running this callback, not the UI
                    // thread. Process_Timer subscribes before Listen is called.
                    PipeMessage(Reply);

                    // Only one instance is allowed, so this one is closed before a new one with
                    // the same name is created and the next wait begins.
                    pipeServer.Close();
                    pipeServer = null;

                    pipeServer = new NamedPipeServerStream(_pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                    pipeServer.BeginWaitForConnection(WaitForConnectionCallBack, pipeServer);
                }
                catch { }
            }
        }

        /// <summary>
        /// Signature for PipeMessage: one decoded string per connection.
        /// </summary>
        public delegate void DelegateMessage(string Reply);
        /// <summary>
        /// Helper that reads and writes UTF-16 text on a stream without any length prefix.
        /// </summary>
        public class StreamString
        {
            private Stream ioStream;
            private UnicodeEncoding streamEncoding;

            public StreamString(Stream ioStream)
            {
                this.ioStream = ioStream;
                streamEncoding = new UnicodeEncoding();
            }

            /// <summary>
            /// Issues a single Read into a 255-byte buffer and decodes all 255 bytes, whatever
            /// count Read returned; unfilled bytes stay zero. At most 127 whole UTF-16 characters
            /// fit.
            /// </summary>
            public string ReadString()
            {
                int len = 0xff;
                byte[] inBuffer = new byte[len];
                ioStream.Read(inBuffer, 0, len);
                return System.Text.Encoding.Unicode.GetString(inBuffer, 0, len);
            }

            /// <summary>
            /// Writes the UTF-16 bytes of outString, at most 65,535 of them, then flushes. It
            /// returns the full encoded length even when fewer bytes were written. Example: a
            /// 40,000-character string encodes to 80,000 bytes, so 65,535 are written and 80,000 is
            /// returned.
            /// </summary>
            public int WriteString(string outString)
            {
                byte[] outBuffer = streamEncoding.GetBytes(outString);
                int len = outBuffer.Length;
                if (len > UInt16.MaxValue)
                {
                    len = (int)UInt16.MaxValue;
                }
                ioStream.Write(outBuffer, 0, len);
                ioStream.Flush();

                return outBuffer.Length;
            }
        }
        #endregion
    }
}
