/*
 * Runs a panel for choosing one of four operating modes (Performance, Balanced, Silent,
 * Customize), keeping checkboxes, captions and frame animations in step with the mode stored in
 * the registry. MainEntry probes a background service on a worker thread for board or graphics
 * support, and UserControl_Loaded builds the panel from the result. Mode_Click, Mode_Apply and
 * Mode_Setting send a choice to the main window through DataCenter.Transfer_ToUI and to the
 * service through C_Client. Two DispatcherTimers poll the service behind a wait grid and then set
 * _AutoWati, which Process_Timer2 waits on before it applies pending overclock settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Management;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Shapes;
using System.Windows.Threading;
using CS_CommonAPI;
using Windows.System;

namespace UC_User_Scenario
{
    /// <summary>
    /// UC_User_Scenario_Main.xaml 的互動邏輯
    /// </summary>
    public partial class UC_User_Scenario_Main : UserControl
    {
        /// <summary>
        /// Feature code that MainEntry returns. It starts at 3001. Process_Timer adds 3 when the
        /// service reports board support with an MBSupport value other than 2, and adds 2 when the
        /// graphics query answers. MainEntry sets it to 0 when neither board nor graphics support
        /// was found. For example, MBSupport 1 gives 3004, and no engine process plus an answering
        /// graphics query gives 3003.
        /// </summary>
        private int InitFeatures = 3001;
        internal static ManagementEventWatcher UserScenarioModeEventWatcher;
        /// <summary>
        /// Holds the worker thread this control started most recently: Process_Timer from
        /// MainEntry, or Process_Timer2 from MessageBox_Click. UserControl_Unloaded aborts it if it
        /// has not stopped yet. Starting a new worker replaces the reference without waiting for
        /// the old one.
        /// </summary>
        private Thread Thread_Timer;
        /// <summary>
        /// Raw reply from the most recent C_Client.SendData call that stored its result here. Every
        /// probe and refresh overwrites it, so read it straight after the call that filled it.
        /// </summary>
        private byte[] ByteBuffer;
        /// <summary>
        /// Set by UserControl_Loaded when it opens the restart pop-up for a stored non-custom mode.
        /// btn_Close then clears the current mode instead of undoing a click, and resets the flag.
        /// </summary>
        private bool b_detectGameBoost = false;

        /// <summary>
        /// The checkbox the user clicked last, assigned in Mode_Click. A fresh CheckBox has an
        /// empty Name and stands for "no pending selection". Mode_Apply, btn_Close and
        /// DisableGameBoost_Reboot all test Name against the empty string.
        /// </summary>
        public CheckBox Chk_UserSelect_Mode = new CheckBox();
        /// <summary>
        /// The checkbox of the mode currently in effect. An unnamed new CheckBox stands for no
        /// mode. Every "Set Mode" block looks this instance up in List_UserScenario_Mode, and the
        /// list indexer throws when it is not one of the four buttons.
        /// </summary>
        public CheckBox Chk_Current_Mode = new CheckBox();

        /// <summary>
        /// Counts DT_Waiting ticks since StartTimer(0) reset it. Timer_Waiting accepts an applied
        /// status only after this count passes a small per-platform delay count.
        /// </summary>
        private int iModeChange = 0;
        /// <summary>
        /// One storyboard per mode button, built by the LoadStoryboard_* methods and restarted by
        /// Mode_Apply. A storyboard stays null on platforms where its loader returns early. Each
        /// Stop and Begin call in this file sits behind the same platform test as the matching
        /// loader.
        /// </summary>
        private Storyboard Storyboard_Performance;
        private Storyboard Storyboard_Balanced;
        private Storyboard Storyboard_Silent;
        private Storyboard Storyboard_User;
        /// <summary>
        /// Tooltip model. UserControl_Loaded assigns a new instance to each button's DataContext,
        /// so this field ends up holding only the last one, the User button's.
        /// </summary>
        public US_Tooltip _tooltip = new US_Tooltip();
        /// <summary>
        /// Model for the Customize settings-button image. It is recreated and bound to
        /// Customize_Setting whenever the User mode is selected, deselected, or present when the
        /// panel loads.
        /// </summary>
        public US_Setting_Button _setting_button = new US_Setting_Button();

        /// <summary>
        /// After StartTimer(0), ticks every 600 ms until Timer_Waiting sees that the service
        /// applied the change. MainEntry sets the interval and the Tick handler.
        /// </summary>
        private DispatcherTimer DT_Waiting = new DispatcherTimer();
        /// <summary>
        /// Same 600 ms polling for StartTimer(1). Timer_PBOWaiting closes the wait grid once
        /// OtherStatus[0] is positive.
        /// </summary>
        private DispatcherTimer PBO_Waiting = new DispatcherTimer();

        /// <summary>
        /// Handshake for Process_Timer2. StartTimer resets it, and Timer_Waiting, Timer_PBOWaiting
        /// or SyncModeButton set it when the preceding step is done. An AutoResetEvent releases one
        /// waiter per Set and then closes again.
        /// </summary>
        public AutoResetEvent _AutoWati = new AutoResetEvent(false);
        /// <summary>
        /// The four mode buttons in the fixed order Performance, Balanced, Silent, User, filled in
        /// UserControl_Loaded. A button's position here is the number sent in CMD_Set_Scenario, so
        /// reordering the list changes what the main window receives.
        /// </summary>
        public List<CheckBox> List_UserScenario_Mode = new List<CheckBox>();

        /// <summary>
        /// Reads the SDK version from the registry once, if no earlier instance stored it. It also
        /// sets DataCenter.bIntel_13_14 for CPU names that contain any of the listed model
        /// patterns.
        /// </summary>
        public UC_User_Scenario_Main()
        {
            InitializeComponent();

            if (DataCenter.sSDK_Version == null)
            {
                // The value is parsed only when it is non-blank. A value the Version constructor
                // cannot parse throws here, and the control is not created.
                string strVersion = C_Registry.GetKeyValue("Component\\SDK", "Version");
                if (!string.IsNullOrWhiteSpace(strVersion))
                {
                    DataCenter.sSDK_Version = new Version(strVersion);
                }
            }

            BorderThickness = new Thickness(0, 0, 0, 0);

            if (DataCenter.PlatformInfo.CPUInfo.IsIntel)
            {
                // The name is upper-cased first, so a name that reports a lower-case model such as
                // "i7-14…" or "Core(TM) Ultra" still matches the upper-case patterns below.
                string strCPUName = DataCenter.PlatformInfo.CPUInfo.Name.ToUpper();

                if (strCPUName.Contains("I9-13") ||
                    strCPUName.Contains("I9-14") ||
                    strCPUName.Contains("I7-13") ||
                    strCPUName.Contains("I7-14") ||
                    strCPUName.Contains("I5-13") ||
                    strCPUName.Contains("I5-14") ||
                    strCPUName.Contains("I3-13") ||
                    strCPUName.Contains("I3-14") ||
                    strCPUName.Contains("CORE ULTRA") ||
                    strCPUName.Contains("CORE(TM) ULTRA"))
                {
                    // Read wherever the Performance description is chosen; when set, the
                    // T_BM_ExtremePerformance_Mode_tooltip2 text is used. Nothing in this file
                    // sets the flag back to false.
                    DataCenter.bIntel_13_14 = true;
                }
            }
        }

        /// <summary>
        /// Feature names joined with " / " by ShowRebootMsg and substituted into the T_NeedReboot
        /// text.
        /// </summary>
        private string RebootStrBuffer;
        /// <summary>
        /// The message text shown by ShowRebootMsg and ShowRebootMsg_DisableGameBoost.
        /// </summary>
        private string RebootStr = "";

        #region === Storyboard ===
        /// <summary>
        /// Builds the Performance button's frame animation on Rect_Performance from numbered PNG
        /// resources. The MLG, 2022 Stealth and both PELRAVEL platforms get no storyboard, so every
        /// caller guards Storyboard_Performance with those same four platforms.
        /// </summary>
        public void LoadStoryboard_Performance()
        {
            if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.MLG ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Stealth_Modern_15_2022 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.PELRAVEL_NEW_ALG ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.PELRAVEL_NEW_ALG_SMALL)
            {
                return;
            }

            // The handler is detached from the storyboard being replaced. It acts on the
            // Storyboard_Performance field, so a stale instance that finished later would
            // otherwise stop and hide the new one.
            if (Storyboard_Performance != null)
            {
                Storyboard_Performance.Completed -= Storyboard_Performance_Completed;
            }

            Storyboard_Performance = new Storyboard();

            // These platforms use the 56-frame set from Images/Gif/Performance. EVA and all
            // remaining platforms use the 55-frame EVA set in the else branch.
            if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Blaze_17 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Bravo_15 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Bravo_17 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Katana_15 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Katana_17 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Modern_14 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Prestige_13_14_16 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Stealth_Modern_AI_AMD ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Stealth_Modern_AI_Intel)
            {
                // "D2" pads the frame number to two digits, so i = 7 loads performance_07.png and
                // i = 56 loads performance_56.png.
                for (int i = 1; i <= 56; ++i)
                {
                    ObjectAnimationUsingKeyFrames oaukfAni = new ObjectAnimationUsingKeyFrames();
                    ImageBrush ibImage = new ImageBrush();
                    BitmapImage bmpImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_User Scenario;Component/Images/Gif/Performance/performance_{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    // Only Bravo 15 and Prestige swap the last five frames (52–56) for their
                    // "_dark" variants. The other listed platforms keep the plain frames
                    // throughout.
                    if (i >= 52)
                    {
                        if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Bravo_15 ||
                            DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Prestige_13_14_16)
                        {
                            bmpImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_User Scenario;Component/Images/Gif/Performance/performance_{0}_dark.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                        }
                    }

                    ibImage.ImageSource = bmpImage;
                    DiscreteObjectKeyFrame dokfKeyFrame = new DiscreteObjectKeyFrame();
                    // Each frame is its own one-key animation timed at i × 35 ms: frame 20 lands
                    // at 700 ms and frame 56 at 1960 ms. The storyboard therefore lasts until its
                    // last key time, and Completed fires then.
                    dokfKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(i * 35));
                    dokfKeyFrame.Value = ibImage;
                    oaukfAni.KeyFrames.Add(dokfKeyFrame);
                    // Every frame animation targets Rectangle.Fill of Rect_Performance, so the
                    // rectangle shows each ImageBrush in turn. Mode_Apply hides the button's
                    // static image while this runs.
                    Storyboard.SetTargetProperty(oaukfAni, new PropertyPath("(Rectangle.Fill)"));
                    Storyboard.SetTarget(oaukfAni, Rect_Performance);
                    Storyboard_Performance.Children.Add(oaukfAni);

                }
            }
            else
            {
                // Fallback set: frames 00–54, light by default and dark on EVA itself. Key times
                // run from 0 ms up to 54 × 35 = 1890 ms.
                for (int i = 0; i <= 54; ++i)
                {
                    ObjectAnimationUsingKeyFrames oaukfAni = new ObjectAnimationUsingKeyFrames();
                    ImageBrush ibImage = new ImageBrush();
                    BitmapImage bmpImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_User Scenario;Component/Images/Gif/EVA/Performance/light/performance{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.EVA)
                    {
                        bmpImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_User Scenario;Component/Images/Gif/EVA/Performance/dark/performance{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    }

                    ibImage.ImageSource = bmpImage;
                    DiscreteObjectKeyFrame dokfKeyFrame = new DiscreteObjectKeyFrame();
                    dokfKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(i * 35));
                    dokfKeyFrame.Value = ibImage;
                    oaukfAni.KeyFrames.Add(dokfKeyFrame);
                    Storyboard.SetTargetProperty(oaukfAni, new PropertyPath("(Rectangle.Fill)"));
                    Storyboard.SetTarget(oaukfAni, Rect_Performance);
                    Storyboard_Performance.Children.Add(oaukfAni);
                }
            }

            // The Completed handler restores the static image and hides the rectangle once the
            // last frame has been shown.
            Storyboard_Performance.Completed += Storyboard_Performance_Completed;
        }

        /// <summary>
        /// Same construction as LoadStoryboard_Performance, but with balanced_NN frames on
        /// Rect_Balanced.
        /// </summary>
        public void LoadStoryboard_Balanced()
        {
            // Only this platform skips the storyboard here, so MLG and PELRAVEL platforms still
            // animate Balanced even though they skip Performance.
            if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Stealth_Modern_15_2022)
            {
                return;
            }

            if (Storyboard_Balanced != null)
            {
                Storyboard_Balanced.Completed -= Storyboard_Balanced_Completed;
            }

            Storyboard_Balanced = new Storyboard();

            // MLG and both PELRAVEL platforms are in the 56-frame list here, although they have no
            // Performance storyboard at all.
            if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Blaze_17 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Bravo_15 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Bravo_17 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Katana_15 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Katana_17 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Modern_14 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.MLG ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Prestige_13_14_16 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.PELRAVEL_NEW_ALG ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.PELRAVEL_NEW_ALG_SMALL ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Stealth_Modern_AI_AMD ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Stealth_Modern_AI_Intel)
            {
                for (int i = 1; i <= 56; ++i)
                {
                    ObjectAnimationUsingKeyFrames oaukfAni = new ObjectAnimationUsingKeyFrames();
                    ImageBrush ibImage = new ImageBrush();
                    BitmapImage bmpImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_User Scenario;Component/Images/Gif/Balance/balanced_{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    // As for Performance, frames 52–56 switch to their "_dark" files only on Bravo
                    // 15 and Prestige.
                    if (i >= 52)
                    {
                        if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Bravo_15 ||
                            DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Prestige_13_14_16)
                        {
                            bmpImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_User Scenario;Component/Images/Gif/Balance/balanced_{0}_dark.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                        }
                    }

                    ibImage.ImageSource = bmpImage;
                    DiscreteObjectKeyFrame dokfKeyFrame = new DiscreteObjectKeyFrame();
                    dokfKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(i * 35));
                    dokfKeyFrame.Value = ibImage;
                    oaukfAni.KeyFrames.Add(dokfKeyFrame);
                    Storyboard.SetTargetProperty(oaukfAni, new PropertyPath("(Rectangle.Fill)"));
                    Storyboard.SetTarget(oaukfAni, Rect_Balanced);
                    Storyboard_Balanced.Children.Add(oaukfAni);

                }
            }
            else
            {
                // EVA-style fallback: 55 frames (00–54) from the Balance folders, dark on EVA and
                // light elsewhere, on the same 35 ms grid.
                for (int i = 0; i <= 54; ++i)
                {
                    ObjectAnimationUsingKeyFrames oaukfAni = new ObjectAnimationUsingKeyFrames();
                    ImageBrush ibImage = new ImageBrush();
                    BitmapImage bmpImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_User Scenario;Component/Images/Gif/EVA/Balance/light/balanced{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.EVA)
                    {
                        bmpImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_User Scenario;Component/Images/Gif/EVA/Balance/dark/balanced{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    }

                    ibImage.ImageSource = bmpImage;
                    DiscreteObjectKeyFrame dokfKeyFrame = new DiscreteObjectKeyFrame();
                    dokfKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(i * 35));
                    dokfKeyFrame.Value = ibImage;
                    oaukfAni.KeyFrames.Add(dokfKeyFrame);
                    Storyboard.SetTargetProperty(oaukfAni, new PropertyPath("(Rectangle.Fill)"));
                    Storyboard.SetTarget(oaukfAni, Rect_Balanced);
                    Storyboard_Balanced.Children.Add(oaukfAni);
                }
            }

            Storyboard_Balanced.Completed += Storyboard_Balanced_Completed;
        }

        /// <summary>
        /// Builds the Silent animation on Rect_Silent. Only the 2022 Stealth platform is skipped,
        /// which matches the guard around Storyboard_Silent in Mode_Apply and Mode_Click.
        /// </summary>
        public void LoadStoryboard_Silent()
        {
            if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Stealth_Modern_15_2022)
            {
                return;
            }

            // The old instance is unhooked for the same reason as in LoadStoryboard_Performance:
            // the handler works on the field, not on its sender.
            if (Storyboard_Silent != null)
            {
                Storyboard_Silent.Completed -= Storyboard_Silent_Completed;
            }

            Storyboard_Silent = new Storyboard();

            if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Blaze_17 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Bravo_15 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Bravo_17 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Katana_15 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Katana_17 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Modern_14 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.MLG ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.PELRAVEL_NEW_ALG ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.PELRAVEL_NEW_ALG_SMALL ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Prestige_13_14_16||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Stealth_Modern_AI_AMD ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Stealth_Modern_AI_Intel)
            {
                // Frames silent_01 … silent_56, each at i × 35 ms, so the last frame is due at
                // 1960 ms.
                for (int i = 1; i <= 56; ++i)
                {
                    ObjectAnimationUsingKeyFrames oaukfAni = new ObjectAnimationUsingKeyFrames();
                    ImageBrush ibImage = new ImageBrush();
                    BitmapImage bmpImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_User Scenario;Component/Images/Gif/Silent/silent_{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    if (i >= 52)
                    {
                        if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Bravo_15 ||
                            DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Prestige_13_14_16)
                        {
                            bmpImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_User Scenario;Component/Images/Gif/Silent/silent_{0}_dark.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                        }
                    }

                    ibImage.ImageSource = bmpImage;
                    DiscreteObjectKeyFrame dokfKeyFrame = new DiscreteObjectKeyFrame();
                    dokfKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(i * 35));
                    dokfKeyFrame.Value = ibImage;
                    oaukfAni.KeyFrames.Add(dokfKeyFrame);
                    Storyboard.SetTargetProperty(oaukfAni, new PropertyPath("(Rectangle.Fill)"));
                    Storyboard.SetTarget(oaukfAni, Rect_Silent);
                    Storyboard_Silent.Children.Add(oaukfAni);

                }
            }
            else
            {
                // Fallback frames 00–54. The file names in these paths must match the packed
                // resource names exactly as written, or the BitmapImage cannot find them.
                for (int i = 0; i <= 54; ++i)
                {
                    ObjectAnimationUsingKeyFrames oaukfAni = new ObjectAnimationUsingKeyFrames();
                    ImageBrush ibImage = new ImageBrush();
                    BitmapImage bmpImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_User Scenario;Component/Images/Gif/EVA/Silent/light/slient{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.EVA)
                    {
                        bmpImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_User Scenario;Component/Images/Gif/EVA/Silent/dark/slient{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    }

                    ibImage.ImageSource = bmpImage;
                    DiscreteObjectKeyFrame dokfKeyFrame = new DiscreteObjectKeyFrame();
                    dokfKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(i * 35));
                    dokfKeyFrame.Value = ibImage;
                    oaukfAni.KeyFrames.Add(dokfKeyFrame);
                    Storyboard.SetTargetProperty(oaukfAni, new PropertyPath("(Rectangle.Fill)"));
                    Storyboard.SetTarget(oaukfAni, Rect_Silent);
                    Storyboard_Silent.Children.Add(oaukfAni);
                }
            }

            Storyboard_Silent.Completed += Storyboard_Silent_Completed;
        }

        /// <summary>
        /// Builds the Customize animation on Rect_User. The 2022 Stealth platform returns before
        /// any storyboard is built.
        /// </summary>
        public void LoadStoryboard_User()
        {
            if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Stealth_Modern_15_2022)
            {
                return;
            }

            if (Storyboard_User != null)
            {
                Storyboard_User.Completed -= Storyboard_User_Completed;
            }

            Storyboard_User = new Storyboard();

            if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Blaze_17 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Bravo_15 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Bravo_17 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Katana_15 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Katana_17 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Modern_14 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.MLG ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.PELRAVEL_NEW_ALG ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.PELRAVEL_NEW_ALG_SMALL ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Prestige_13_14_16 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Stealth_Modern_15_2022 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Stealth_Modern_AI_AMD ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Stealth_Modern_AI_Intel)
            {
                // Frames user_01 … user_56 on Rect_User, with the same 35 ms spacing and the same
                // dark swap for frames 52–56.
                for (int i = 1; i <= 56; ++i)
                {
                    ObjectAnimationUsingKeyFrames oaukfAni = new ObjectAnimationUsingKeyFrames();
                    ImageBrush ibImage = new ImageBrush();
                    BitmapImage bmpImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_User Scenario;Component/Images/Gif/User/user_{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    if (i >= 52)
                    {
                        if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Bravo_15 ||
                            DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Prestige_13_14_16)
                        {
                            bmpImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_User Scenario;Component/Images/Gif/User/user_{0}_dark.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                        }
                    }

                    ibImage.ImageSource = bmpImage;
                    DiscreteObjectKeyFrame dokfKeyFrame = new DiscreteObjectKeyFrame();
                    dokfKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(i * 35));
                    dokfKeyFrame.Value = ibImage;
                    oaukfAni.KeyFrames.Add(dokfKeyFrame);
                    Storyboard.SetTargetProperty(oaukfAni, new PropertyPath("(Rectangle.Fill)"));
                    Storyboard.SetTarget(oaukfAni, Rect_User);
                    Storyboard_User.Children.Add(oaukfAni);

                }
            }
            else
            {
                // Fallback frames user00 … user54, taken from the dark folder on EVA and the light
                // folder elsewhere.
                for (int i = 0; i <= 54; ++i)
                {
                    ObjectAnimationUsingKeyFrames oaukfAni = new ObjectAnimationUsingKeyFrames();
                    ImageBrush ibImage = new ImageBrush();
                    BitmapImage bmpImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_User Scenario;Component/Images/Gif/EVA/User/light/user{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.EVA)
                    {
                        bmpImage = new BitmapImage(new Uri(string.Format(DataCenter.TheCulture, @"pack://application:,,,/UC_User Scenario;Component/Images/Gif/EVA/User/dark/user{0}.png", i.ToString("D2")), UriKind.RelativeOrAbsolute));
                    }

                    ibImage.ImageSource = bmpImage;
                    DiscreteObjectKeyFrame dokfKeyFrame = new DiscreteObjectKeyFrame();
                    dokfKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(i * 35));
                    dokfKeyFrame.Value = ibImage;
                    oaukfAni.KeyFrames.Add(dokfKeyFrame);
                    Storyboard.SetTargetProperty(oaukfAni, new PropertyPath("(Rectangle.Fill)"));
                    Storyboard.SetTarget(oaukfAni, Rect_User);
                    Storyboard_User.Children.Add(oaukfAni);
                }
            }

            Storyboard_User.Completed += Storyboard_User_Completed;
        }

        /// <summary>
        /// Runs when the Performance animation finishes. After a short pause it shows the button's
        /// static "_Image" again, hides the animated rectangle, and stops the storyboard so the
        /// held last frame is released. Platforms without this storyboard return first.
        /// </summary>
        private void Storyboard_Performance_Completed(object sender, EventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.MLG ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Stealth_Modern_15_2022 ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.PELRAVEL_NEW_ALG ||
                DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.PELRAVEL_NEW_ALG_SMALL)
            {
                return;
            }

            // Join on the current thread with a timeout simply blocks it for 50 ms. This handler
            // runs on the UI thread, so the UI is held for that time.
            Thread.CurrentThread.Join(50);
            ((Image)Performance_Mode.Template.FindName("_Image", Performance_Mode)).Visibility = Visibility.Visible;
            Rect_Performance.Visibility = Visibility.Hidden;
            // Stop removes the animated Fill value, so the next Begin starts again from the first
            // frame.
            Storyboard_Performance.Stop();
        }

        /// <summary>
        /// Same clean-up for Balanced. Only the 2022 Stealth platform lacks this storyboard, so
        /// only it returns early.
        /// </summary>
        private void Storyboard_Balanced_Completed(object sender, EventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Stealth_Modern_15_2022)
            {
                return;
            }

            Thread.CurrentThread.Join(50);
            ((Image)Balanced_Mode.Template.FindName("_Image", Balanced_Mode)).Visibility = Visibility.Visible;
            Rect_Balanced.Visibility = Visibility.Hidden;
            Storyboard_Balanced.Stop();
        }

        /// <summary>
        /// Same clean-up for Silent: a 50 ms pause, the static image restored, the rectangle
        /// hidden, the storyboard stopped.
        /// </summary>
        private void Storyboard_Silent_Completed(object sender, EventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Stealth_Modern_15_2022)
            {
                return;
            }
            Thread.CurrentThread.Join(50);
            ((Image)Silent_Mode.Template.FindName("_Image", Silent_Mode)).Visibility = Visibility.Visible;
            Rect_Silent.Visibility = Visibility.Hidden;
            Storyboard_Silent.Stop();
        }

        /// <summary>
        /// Same clean-up for the User (Customize) button, with the same 2022 Stealth exception as
        /// Balanced and Silent.
        /// </summary>
        private void Storyboard_User_Completed(object sender, EventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.Stealth_Modern_15_2022)
            {
                return;
            }
            Thread.CurrentThread.Join(50);
            ((Image)User_Mode.Template.FindName("_Image", User_Mode)).Visibility = Visibility.Visible;
            Rect_User.Visibility = Visibility.Hidden;
            Storyboard_User.Stop();
        }

        #endregion

        #region === MainEntry ===
        /// <summary>
        /// Prepares the panel before it is shown and returns the feature code. It wires both wait
        /// timers, creates the shared pages once, runs Process_Timer on a worker thread and blocks
        /// until that thread ends. It then adjusts the lock switch and the feature code from the
        /// support flags, and starts the mode watcher.
        /// </summary>
        public int MainEntry()
        {
            // Marks the component as active. UserControl_Unloaded sets this back to false.
            DataCenter.IsRunning = true;

            // Removing the handler before adding it keeps exactly one Tick subscription per timer,
            // even when MainEntry runs more than once.
            DT_Waiting.Tick -= Timer_Waiting;
            DT_Waiting.Interval = new TimeSpan(0, 0, 0, 0, 600);
            DT_Waiting.Tick += Timer_Waiting;

            PBO_Waiting.Tick -= Timer_PBOWaiting;
            PBO_Waiting.Interval = new TimeSpan(0, 0, 0, 0, 600);
            PBO_Waiting.Tick += Timer_PBOWaiting;

            // Shared objects live in DataCenter and are created only when missing, so a later
            // MainEntry reuses what an earlier one built.
            if (DataCenter._CC_Data == null)
            {
                DataCenter._CC_Data = new CC_Data();
            }

            // Progress lines use a fixed timestamp format with DataCenter.TheCulture, so the log
            // output does not depend on the user's regional settings.
            DataCenter.Print("User Scenario PreLoading start  >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));

            if (DataCenter._Profile_Setting == null)
            {
                DataCenter._Profile_Setting = new UC_Profile_Setting();
                DataCenter.Print("User Scenario PreLoading 1  >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));
            }

            if (DataCenter._CC_CPU_Frequency == null)
            {
                DataCenter._CC_CPU_Frequency = new UC_CC_CPU_Frequency();
                DataCenter.Print("User Scenario PreLoading 2  >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));
            }

            if (DataCenter._CC_DRAM_Timings == null)
            {
                DataCenter._CC_DRAM_Timings = new UC_CC_DRAM_Timings();
                DataCenter.Print("User Scenario PreLoading 3  >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));
            }

            // The probe runs on its own thread, but the loop below checks its state every 100 ms
            // until it stops. The caller is therefore held for the whole probe: up to eleven
            // requests with 200 ms pauses between them.
            Thread_Timer = new Thread(Process_Timer);
            Thread_Timer.Start();

            DataCenter.Print("User Scenario Data Collection 1 start >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));
            /* 等Thread跑完才會進行下一步 */
            while (Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
            {
                Thread.Sleep(100);
            }
            DataCenter.Print("User Scenario Data Collection 1 end >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));

            // The lock switch is hidden when bSPBPro was set (MBSupport 6) or when there is no
            // board support. UserControl_Loaded shows it again when Customize is disabled.
            if (DataCenter.bSPBPro || !DataCenter.SupportMB)
            {
                btn_Lock_Switch.Visibility = Visibility.Collapsed;
            }

            // With neither board nor graphics support, a return code of 0 tells the caller that
            // nothing usable was found.
            if (!DataCenter.SupportMB && !DataCenter.SupportVGA)
            {
                InitFeatures = 0;
            }

            // The watcher is started last, so registry mode events are handled only after the
            // support flags above are settled.
            C_WatcherHandler.StartWatcher(UserModeEventWatcher);

            DataCenter.Print("User Scenario MainEntry - 完成  >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));
            return InitFeatures;
        }

        /// <summary>
        /// Probes the service for board data and retries until it gets a decisive answer or has
        /// made eleven attempts. It then falls back to a graphics query when no board support was
        /// found. MBSupport 1 sets SupportMB and adds 3. MBSupport 2 marks the service ready and
        /// changes neither SupportMB nor InitFeatures. MBSupport 0 with no CC_Engine_x64 process
        /// sets SupportMB false and stops at once; with that process running, the loop keeps
        /// asking.
        /// </summary>
        private void Process_Timer()
        {
            var retries = 0;
            var flag = true;

            while (flag)
            {
                try
                {
                    // 執行任務的程式碼
                    ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                    // A null reply or one of only 0 or 1 bytes counts as no answer: it is logged,
                    // and the loop sleeps and tries again.
                    if (ByteBuffer != null && ByteBuffer.Length > 1)
                    {
                        DataCenter.Print("ByteBuffer.Length : " + ByteBuffer.Length.ToString(DataCenter.TheCulture));
                        // The reply is UTF-8 JSON. A null result is replaced by an empty
                        // Struct_CC_Engine, so the MBSupport tests below always have an object to
                        // read.
                        DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(ByteBuffer));
                        if (DataCenter.SM_CC_Engine == null)
                        {
                            DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                        }

                        if (DataCenter.SM_CC_Engine.MBSupport == 2)
                        {
                            DataCenter.Server_Ready = true;
                            DataCenter.SM_CC_Engine_Ready = true;
                            flag = false;
                            break;
                        }
                        else if (DataCenter.SM_CC_Engine.MBSupport > 0)
                        {
                            InitFeatures += 3;
                            DataCenter.Server_Ready = true;
                            DataCenter.SupportMB = true;
                            DataCenter.SM_CC_Engine_Ready = true;
                            // MBSupport 6 is recorded as bSPBPro, and MainEntry hides the lock
                            // switch for it.
                            DataCenter.bSPBPro = (DataCenter.SM_CC_Engine.MBSupport == 6);
                            break;
                        }
                        else
                        {
                            // The engine answered without board support. If its process is not
                            // running the wait ends here; if it is running, the loop asks again
                            // after the pause.
                            var ExistCCENGINE = Process.GetProcessesByName("CC_Engine_x64");

                            if (ExistCCENGINE.Length == 0)
                            {
                                DataCenter.SupportMB = false;
                                DataCenter.Server_Ready = true;
                                DataCenter.SM_CC_Engine_Ready = true;
                                flag = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        DataCenter.Print("ByteBuffer.Length fail ");
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print("PreLoading CC_Engine fail : " + ex.Message);
                }

                // 延遲重試請添加睡眠時間
                try
                {
                    // retries is counted after each attempt, and the loop ends once it passes 10.
                    // That allows at most 11 requests and about 2.2 s of sleep when no decisive
                    // answer arrives.
                    retries++;
                    Thread.Sleep(200);
                    if (retries > 10)
                    {
                        flag = false;
                        break;
                    }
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
                Console.WriteLine("Thread '{0} finishing normal execution.", Thread.CurrentThread.Name);
                Console.WriteLine();
            }

            // The graphics path runs only when the board probe left SupportMB false.
            if (!DataCenter.SupportMB)
            {
                try
                {
                    DataCenter.Print("User Scenario Data Collection 1 VGA >> " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));
                    // Send a message to the service
                    ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_VGA_Engine_GetCurDataV2);

                    if (ByteBuffer != null && ByteBuffer.Length > 1)
                    {
                        // Any reply longer than one byte adds 2 to the feature code and marks the
                        // server ready, whether or not a usable card is found below.
                        InitFeatures += 2;
                        DataCenter.Server_Ready = true;
                        DataCenter.VGA_EngineV2 = EX_JSON.JSONDeSerializer<List<Struct_VGA_EngineV2>>(Encoding.UTF8.GetString(ByteBuffer));

                        // SupportVGA is recomputed only when 1–99 cards are listed: it is false
                        // unless at least one card's Manufacturer is not Default. With 0 or 100+
                        // entries, the earlier value is kept.
                        if (DataCenter.PlatformInfo.Graphics_CardSettings.Count < 100 && DataCenter.PlatformInfo.Graphics_CardSettings.Count != 0)
                        {
                            DataCenter.SupportVGA = false;
                            for(int i = 0; i < DataCenter.PlatformInfo.Graphics_CardSettings.Count; ++i)
                            {
                                if(DataCenter.PlatformInfo.Graphics_CardSettings[i].Manufacturer != Enum_Manufacturer.Default)
                                {
                                    DataCenter.SupportVGA = true;
                                    break;
                                }
                            }
                        }

                        // GPU_TotalCounts is the full list count when graphics is supported. For
                        // example, two cards with one Default entry still give 2; otherwise the
                        // count is 0.
                        DataCenter.GPU_TotalCounts = DataCenter.SupportVGA ? DataCenter.PlatformInfo.Graphics_CardSettings.Count : 0;
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print("PreLoading VGA fail : " + ex.Message);
                }

                Console.WriteLine("CreateData end >>" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));
            }
        }
        #region === Pipe ===
        /// <summary>
        /// Signature for PipeServer.PipeMessage. It receives the text read from the pipe, cut at
        /// the first NUL character.
        /// </summary>
        public delegate void DelegateMessage(string Reply);
        public PipeServer _pipeServer;

        public void PipesMessageHandler(string message)
        {
        }

        /// <summary>
        /// Single-instance named-pipe server. It accepts one connection, reads one message, raises
        /// PipeMessage on the I/O completion thread, then closes that connection and listens again
        /// under the same name. Subscribers that touch controls must marshal to the dispatcher
        /// themselves.
        /// </summary>
        public class PipeServer
        {
            NamedPipeServerStream pipeServer;
            private string _pipeName;

            public event DelegateMessage PipeMessage;

            /// <summary>
            /// Starts an asynchronous wait for a client and returns immediately.
            /// WaitForConnectionCallBack handles the connection when one arrives.
            /// </summary>
            public void Listen(string PipeName)
            {
                try
                {
                    _pipeName = PipeName;
                    // maxNumberOfServerInstances 1 allows only one pipe with this name at a time,
                    // so the callback closes each connection before it creates the next server.
                    // Any failure here, for example the name already in use, is swallowed and
                    // leaves no listener.
                    pipeServer = new NamedPipeServerStream(_pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);

                    pipeServer.BeginWaitForConnection(new AsyncCallback(WaitForConnectionCallBack), pipeServer);
                }
                catch (Exception)
                {
                }
            }

            /// <summary>
            /// Closes the instance stored in the field and clears it. A second call does nothing
            /// because of the null check.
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
                    // This local pipeServer hides the field of the same name. The instance comes
                    // from AsyncState, and the one re-created below is passed on the same way, not
                    // stored in the field.
                    NamedPipeServerStream pipeServer = (NamedPipeServerStream)iar.AsyncState;
                    pipeServer.EndWaitForConnection(iar);
                    StreamString ss = new StreamString(pipeServer);
                    // ReadString decodes the whole zero-filled 255-byte buffer, so a short message
                    // is followed by NUL characters. The lines below cut the text at the first
                    // NUL.
                    string szMessage = ss.ReadString();

                    if (szMessage.IndexOf("\0") > -1)
                    {
                        szMessage = szMessage.Remove(szMessage.IndexOf("\0"));
                    }

                    // The event is raised without a null check, and the handler runs on this
                    // callback's thread. Any exception here lands in the empty catch before the
                    // re-listen below is reached.
                    PipeMessage(szMessage);

                    pipeServer.Close();
                    pipeServer = null;
                    // A fresh server with the same name is created only after the previous one has
                    // been closed, because only one instance is allowed.
                    pipeServer = new NamedPipeServerStream(_pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);

                    pipeServer.BeginWaitForConnection(new AsyncCallback(WaitForConnectionCallBack), pipeServer);
                }
                catch { }
            }
        }

        /// <summary>
        /// Reads and writes UTF-16 little-endian text on a stream with no length prefix. A read
        /// takes one fixed 255-byte block; a write sends the encoded bytes as they are.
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

            public string ReadString()
            {
                // All 255 bytes are decoded, whatever Read returned. Bytes that were not received
                // stay zero and decode as NUL. A message longer than the buffer is cut to what
                // fits in one read.
                int len = 255;
                byte[] inBuffer = new byte[255];
                ioStream.Read(inBuffer, 0, len);
                return Encoding.Unicode.GetString(inBuffer, 0, len);
            }

            public int WriteString(string outString)
            {
                byte[] outBuffer = streamEncoding.GetBytes(outString);
                int len = outBuffer.Length;
                // Writes are capped at UInt16.MaxValue (65535) bytes, while the return value is
                // the full encoded length. A 35000-character string returns 70000 even though only
                // 65535 bytes are written.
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

        /// <summary>
        /// Handles the management event raised when the stored mode changes. On the UI thread it
        /// reads Mode from the registry. For a known mode it sets Chk_Current_Mode, the title and
        /// description, and sends that button's list index to the main window. "None" clears the
        /// mode and starts the five-second reminder. After any non-blank value, only the matching
        /// button is left checked. A blank value changes nothing.
        /// </summary>
        internal void UserModeEventWatcher(object sender, EventArrivedEventArgs e)
        {
            // The event arrives on a non-UI thread, so all control access is queued to the
            // dispatcher. BeginInvoke returns at once, and the work runs later.
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                try
                {
                    string feature = C_Registry.GetKeyValue("Component\\User Scenario\\User Scenario", "Mode");

                    if (!string.IsNullOrWhiteSpace(feature))
                    {
                        switch (feature)
                        {
                            case "Performance":
                                Chk_Current_Mode = Performance_Mode;
                                text_ModeTitle.Text = Chk_Current_Mode.Content.ToString();
                                text_ModeDescription.Text = (this.TryFindResource("T_BM_ExtremePerformance_Mode_tooltip") as string);
                                if (DataCenter.bIntel_13_14)
                                {
                                    text_ModeDescription.Text = (this.TryFindResource("T_BM_ExtremePerformance_Mode_tooltip2") as string);
                                }
                                // "Set Mode"
                                CheckBox ChkTmp = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_Current_Mode)];
                                // The index is written as decimal text after the command's first
                                // byte. Performance at index 0 becomes the byte '0' (0x30) at
                                // offset 1, in a 2-byte array. If the list is still empty, the
                                // lookup above throws, and the outer catch logs it.
                                byte[] por = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(ChkTmp).ToString(DataCenter.TheCulture));
                                // Array.Resize keeps the leading command byte and drops any digits
                                // left over from an earlier, longer payload.
                                Array.Resize(ref DataCenter.CMD_Set_Scenario, 1 + por.Length);
                                Array.Copy(por, 0, DataCenter.CMD_Set_Scenario, (1), (por.Length));
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Set_Scenario);
                                break;

                            case "Balanced":
                                Chk_Current_Mode = Balanced_Mode;
                                text_ModeTitle.Text = Chk_Current_Mode.Content.ToString();
                                text_ModeDescription.Text = (this.TryFindResource("T_BM_Balanced_Mode_tooltip") as string);

                                // "Set Mode"
                                ChkTmp = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_Current_Mode)];
                                // Balanced sits at index 1 in List_UserScenario_Mode, so the
                                // payload after the first byte is "1".
                                por = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(ChkTmp).ToString(DataCenter.TheCulture));
                                Array.Resize(ref DataCenter.CMD_Set_Scenario, 1 + por.Length);
                                Array.Copy(por, 0, DataCenter.CMD_Set_Scenario, (1), (por.Length));
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Set_Scenario);
                                break;

                            case "Silent":
                                Chk_Current_Mode = Silent_Mode;
                                text_ModeTitle.Text = Chk_Current_Mode.Content.ToString();
                                text_ModeDescription.Text = (this.TryFindResource("T_BM_Silent_Mode_tooltip") as string);

                                // "Set Mode"
                                ChkTmp = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_Current_Mode)];
                                // Silent is index 2, so the payload is "2".
                                por = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(ChkTmp).ToString(DataCenter.TheCulture));
                                Array.Resize(ref DataCenter.CMD_Set_Scenario, 1 + por.Length);
                                Array.Copy(por, 0, DataCenter.CMD_Set_Scenario, (1), (por.Length));
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Set_Scenario);
                                break;

                            case "Customize":
                                Chk_Current_Mode = User_Mode;
                                text_ModeTitle.Text = Chk_Current_Mode.Content.ToString();
                                text_ModeDescription.Text = (this.TryFindResource("T_BM_User_Mode_tooltip") as string);

                                // "Set Mode"
                                ChkTmp = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_Current_Mode)];
                                // The User button is index 3, so the payload is "3". The registry
                                // calls this mode "Customize".
                                por = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(ChkTmp).ToString(DataCenter.TheCulture));
                                Array.Resize(ref DataCenter.CMD_Set_Scenario, 1 + por.Length);
                                Array.Copy(por, 0, DataCenter.CMD_Set_Scenario, (1), (por.Length));
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Set_Scenario);
                                break;

                            case "None":
                                // An unnamed CheckBox stands for no mode, and CMD_SetCancelMode is
                                // sent to the main window before the reminder text is shown.
                                Chk_Current_Mode = new CheckBox();
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetCancelMode);

                                text_ModeTitle.Text = DataCenter.User_Scenario.TryFindResource("T_BM_Reminder") as string;
                                text_ModeDescription.Text = DataCenter.User_Scenario.TryFindResource("T_BM_RestartBIOSSetting") as string;

                                try
                                {
                                    // LoopCheck true arms TaskDelayTest, which clears the reminder
                                    // text after about five seconds unless something sets
                                    // LoopCheck false first, as Mode_Click and btn_Yes do.
                                    DataCenter.LoopCheck = true;
                                    // TaskDelayTest is async void and returns at its first await.
                                    // This using block therefore ends, disposing the token source
                                    // and setting it to null, while the delay loop is still
                                    // pending. The catch only sees exceptions thrown before that
                                    // first await.
                                    using (DataCenter.cts = new CancellationTokenSource())
                                    {
                                        try
                                        {
                                            DataCenter.User_Scenario.TaskDelayTest(DataCenter.cts.Token);
                                        }
                                        catch (TaskCanceledException e3)
                                        {
                                            Console.WriteLine(e3.Message);
                                        }
                                    }
                                    DataCenter.cts = null;
                                }
                                catch (Exception e1)
                                {
                                    Console.WriteLine(e1.Message.ToString(DataCenter.TheCulture));
                                }
                                break;

                            default:
                                break;
                        }

                        // Focus moves to the settings button. Then bMode_IsCheck is raised around
                        // the IsChecked changes below, so Mode_Click ignores them.
                        Customize_Setting.Focus();

                        DataCenter.bMode_IsCheck = true;
                        // Leaves only the button whose Name matches Chk_Current_Mode checked.
                        // After "None", the unnamed placeholder matches no button, so all four are
                        // cleared.
                        foreach (CheckBox item in DataCenter.User_Scenario.List_UserScenario_Mode)
                        {
                            if (item.Name != Chk_Current_Mode.Name)
                            {
                                item.IsChecked = false;
                            }
                            else
                            {
                                item.IsChecked = true;
                            }
                        }
                        DataCenter.bMode_IsCheck = false;
                    }
                }
                catch (Exception e2)
                {
                    Console.WriteLine(e2.Message.ToString(DataCenter.TheCulture));
                }

            }));
        }

        /// <summary>
        /// The attribute lets the catch below receive an AccessViolationException, which the .NET
        /// Framework otherwise does not deliver to managed catch blocks. The method opens a freshly
        /// created UC_Profile_Setting page in the pop-up host behind the main window's mask, after
        /// releasing the previous content of both hosts.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private void Customize_Setting_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                Canvas_PopMain.Content = null;
                Canvas_ChildContent.Content = null;

                // A new instance replaces DataCenter._Profile_Setting each time, so code that
                // reaches the page through DataCenter sees the page just opened.
                DataCenter._Profile_Setting = new UC_Profile_Setting();
                Canvas_PopMain.Content = DataCenter._Profile_Setting;
                Grid_UC_Profile_Setting.Visibility = Visibility.Visible;
            }
            catch (AccessViolationException AVE)
            {
                DataCenter.Print("Customize_Setting_Click : " + AVE.Message);
            }
            catch (Exception ex)
            {
                DataCenter.Print("Customize_Setting_Click : " + ex.Message);
            }
        }

        /// <summary>
        /// Click handler shared by the four mode checkboxes. It ignores changes made by code, and
        /// stops the mode watcher while it works. When OCStatus is set and a non-User button is
        /// clicked, it asks for confirmation. Otherwise it applies or clears the mode directly, and
        /// shows the wait grid where the hardware needs time. The watcher is restarted at the end.
        /// </summary>
        public void Mode_Click(object sender, RoutedEventArgs e)
        {
            // Code that sets IsChecked raises bMode_IsCheck around the change, so this handler
            // acts only on clicks that come from the user.
            if (!DataCenter.bMode_IsCheck)
            {
                C_WatcherHandler.StopWatcher("UserModeEventWatcher");
                try
                {
                    Console.WriteLine($"Mode_Click  {Chk_Current_Mode.Name},  {Chk_UserSelect_Mode.Name}");
                }
                catch
                {
                    Console.WriteLine($"Mode_Click error  {Chk_Current_Mode},  {Chk_UserSelect_Mode}");
                }

                // The clicked button becomes the pending selection. Chk_Current_Mode keeps the
                // mode in effect until Mode_Setting replaces it.
                Chk_UserSelect_Mode = sender as CheckBox;

                // The list is empty before UserControl_Loaded fills it, and stays empty without
                // board or graphics support. In that case the click changes nothing here.
                if (List_UserScenario_Mode.Count > 0)
                {
                    CheckBox ChkSelect = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_UserSelect_Mode)];
                    // With OCStatus set and a non-User target, checking a button opens the restart
                    // pop-up, answered by btn_Yes or btn_Close. Unchecking clears the mode at
                    // once.
                    if (DataCenter.OCStatus && !ChkSelect.Name.Contains("User"))
                    {
                        DataCenter.OC_ChangeMode = true;
                        // The scenario combo in the main window stays disabled until a later
                        // CMD_Enabled_combo_Scenario, such as the one btn_Close or Mode_Setting
                        // sends.
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Disabled_combo_Scenario);

                        if ((sender as CheckBox).IsChecked == true)
                        {
                            button_Cancel.Visibility = Visibility.Visible;
                            button_OK.Visibility = Visibility.Hidden;
                            button_Yes.Visibility = Visibility.Visible;

                            border_DisableGameBoost.Visibility = Visibility.Visible;
                            border_Warning.Visibility = Visibility.Hidden;

                            Grid_PopMessage.Visibility = Visibility.Visible;
                            image_png.SetResourceReference(Image.SourceProperty, "PNG_pop_restart");
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        }
                        else
                        {
                            // Unchecking: both references become unnamed placeholders, which
                            // Mode_Apply and the watcher read as "no mode".
                            Chk_Current_Mode = new CheckBox();
                            Chk_UserSelect_Mode = new CheckBox();
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Enabled_combo_Scenario);
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetCancelMode);

                            DataCenter.User_Scenario.text_ModeTitle.Text = DataCenter.User_Scenario.TryFindResource("T_BM_Reminder") as string;
                            DataCenter.User_Scenario.text_ModeDescription.Text = DataCenter.User_Scenario.TryFindResource("T_BM_RestartBIOSSetting") as string;

                            try
                            {
                                DataCenter.LoopCheck = true;
                                using (DataCenter.cts = new CancellationTokenSource())
                                {
                                    try
                                    {
                                        DataCenter.User_Scenario.TaskDelayTest(DataCenter.cts.Token);
                                    }
                                    catch (TaskCanceledException e3)
                                    {
                                        Console.WriteLine(e3.Message);
                                    }
                                }
                                DataCenter.cts = null;
                            }
                            catch (Exception e1)
                            {
                                Console.WriteLine(e1.Message.ToString(DataCenter.TheCulture));
                            }

                            // The cancel goes to the main window above and here also to the
                            // service, under this component's ID.
                            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetCancelMode);

                            // The wait grid appears only where the change must be awaited:
                            // graphics with IsNaviControl, or a non-Intel board that is not
                            // CPU-locked and has ratio control. ApplyStatus is zeroed first, so
                            // Timer_Waiting starts from a cleared status.
                            if (DataCenter.SupportVGA && DataCenter.IsNaviControl)
                            {
                                DataCenter.SM_CC_Engine.ApplyStatus = 0;
                                StartTimer(0);
                                Grid_Wait.Visibility = Visibility.Visible;
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            }
                            else if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB && !DataCenter.LockCPU && DataCenter.CC_HasRatio)
                            {
                                DataCenter.SM_CC_Engine.ApplyStatus = 0;
                                StartTimer(0);
                                Grid_Wait.Visibility = Visibility.Visible;
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            }
                        }
                    }
                    else
                    {
                        // Radio-style exclusivity: every other button is unchecked under the
                        // guard, so no nested Mode_Click runs.
                        DataCenter.bMode_IsCheck = true;
                        foreach (CheckBox item in List_UserScenario_Mode)
                        {
                            if (item.Name != Chk_UserSelect_Mode.Name)
                            {
                                item.IsChecked = false;
                            }
                        }
                        DataCenter.bMode_IsCheck = false;

                        try
                        {
                            if (Chk_UserSelect_Mode.IsChecked == true)
                            {
                                // Clearing LoopCheck stops a pending TaskDelayTest from blanking
                                // the title that Mode_Setting is about to set.
                                DataCenter.LoopCheck = false;
                                // ModeStr is the button's caption. Mode_Setting maps it back to a
                                // mode by comparing it with the captions stored in DataCenter.
                                string ModeStr = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(sender as CheckBox)].Content.ToString();
                                // Reset here so that Mode_Apply can report whether it already sent
                                // an action string. If it did not, a name-based one is sent below.
                                DataCenter.bSendActionData_Mode = false;
                                Mode_Apply(sender);
                                Mode_Setting(ModeStr);

                                if (!DataCenter.bSendActionData_Mode)
                                {
                                    string strAction = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(sender as CheckBox)].Name.ToString();
                                    // The button name is mapped to an action suffix:
                                    // "Balanced_Mode" gives "<FeatureName[0]>_Balanced" and
                                    // "User_Mode" gives "<FeatureName[0]>_Customize". A name
                                    // matching none of the four is sent unchanged.
                                    if (strAction.IndexOf("Performance") > -1)
                                    {
                                        strAction = "Performance";
                                    }
                                    else if (strAction.IndexOf("Balanced") > -1)
                                    {
                                        strAction = "Balanced";
                                    }
                                    else if (strAction.IndexOf("Silent") > -1)
                                    {
                                        strAction = "Silent";
                                    }
                                    else if (strAction.IndexOf("User") > -1)
                                    {
                                        strAction = "Customize";
                                    }
                                    C_Client.SendActionData(string.Format(DataCenter.TheCulture, "{0}_{1}", DataCenter.FeatureName[0], strAction));
                                }

                                // Same wait rule as in the unchecked OCStatus path: poll through
                                // DT_Waiting for graphics with IsNaviControl, or for an unlocked
                                // non-Intel board with ratio control.
                                if (DataCenter.SupportVGA && DataCenter.IsNaviControl)
                                {
                                    DataCenter.SM_CC_Engine.ApplyStatus = 0;
                                    StartTimer(0);
                                    Grid_Wait.Visibility = Visibility.Visible;
                                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                }
                                else if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB && !DataCenter.LockCPU && DataCenter.CC_HasRatio)
                                {
                                    DataCenter.SM_CC_Engine.ApplyStatus = 0;
                                    StartTimer(0);
                                    Grid_Wait.Visibility = Visibility.Visible;
                                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                }
                            }
                            else
                            {
                                // Deselecting the current mode: the settings icon is refreshed,
                                // both references are cleared, and the guarded animations stop
                                // with their static images restored. Then the five-second
                                // reminder, the service cancel and the optional wait follow.
                                _setting_button = new US_Setting_Button();
                                _setting_button.Customize_setting_btn_image = (this.TryFindResource("PNG_IC_Setting_Select") as ImageSource);
                                Customize_Setting.DataContext = _setting_button;

                                Chk_Current_Mode = new CheckBox();
                                Chk_UserSelect_Mode = new CheckBox();
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Enabled_combo_Scenario);
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetCancelMode);

                                // Storyboard_Performance exists only outside these four platforms,
                                // so this Stop uses the same platform list as
                                // LoadStoryboard_Performance.
                                if (DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.MLG &&
                                    DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.Stealth_Modern_15_2022 &&
                                    DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.PELRAVEL_NEW_ALG &&
                                    DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.PELRAVEL_NEW_ALG_SMALL)
                                {
                                    ((Image)Performance_Mode.Template.FindName("_Image", Performance_Mode)).Visibility = Visibility.Visible;
                                    Rect_Performance.Visibility = Visibility.Hidden;
                                    Storyboard_Performance.Stop();
                                }

                                // The other three storyboards are missing only on the 2022 Stealth
                                // platform.
                                if (DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.Stealth_Modern_15_2022)
                                {
                                    ((Image)Balanced_Mode.Template.FindName("_Image", Balanced_Mode)).Visibility = Visibility.Visible;
                                    Rect_Balanced.Visibility = Visibility.Hidden;
                                    Storyboard_Balanced.Stop();

                                    ((Image)Silent_Mode.Template.FindName("_Image", Silent_Mode)).Visibility = Visibility.Visible;
                                    Rect_Silent.Visibility = Visibility.Hidden;
                                    Storyboard_Silent.Stop();

                                    ((Image)User_Mode.Template.FindName("_Image", User_Mode)).Visibility = Visibility.Visible;
                                    Rect_User.Visibility = Visibility.Hidden;
                                    Storyboard_User.Stop();
                                }

                                DataCenter.User_Scenario.text_ModeTitle.Text = DataCenter.User_Scenario.TryFindResource("T_BM_Reminder") as string;
                                DataCenter.User_Scenario.text_ModeDescription.Text = DataCenter.User_Scenario.TryFindResource("T_BM_RestartBIOSSetting") as string;

                                try
                                {
                                    DataCenter.LoopCheck = true;
                                    using (DataCenter.cts = new CancellationTokenSource())
                                    {
                                        try
                                        {
                                            DataCenter.User_Scenario.TaskDelayTest(DataCenter.cts.Token);
                                        }
                                        catch (TaskCanceledException e3)
                                        {
                                            Console.WriteLine(e3.Message);
                                        }
                                    }
                                    DataCenter.cts = null;
                                }
                                catch (Exception e1)
                                {
                                    Console.WriteLine(e1.Message.ToString(DataCenter.TheCulture));
                                }

                                // The service hears about the cancel after the UI and the main
                                // window have been updated.
                                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetCancelMode);

                                if (DataCenter.SupportVGA && DataCenter.IsNaviControl)
                                {
                                    DataCenter.SM_CC_Engine.ApplyStatus = 0;
                                    StartTimer(0);
                                    Grid_Wait.Visibility = Visibility.Visible;
                                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                }
                                else if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB && !DataCenter.LockCPU && DataCenter.CC_HasRatio)
                                {
                                    DataCenter.SM_CC_Engine.ApplyStatus = 0;
                                    StartTimer(0);
                                    Grid_Wait.Visibility = Visibility.Visible;
                                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // Restarted on every path, including when the list was empty. Only the early
                // bMode_IsCheck exit skips both the stop and the start.
                C_WatcherHandler.StartWatcher(UserModeEventWatcher);
            }
        }

        /// <summary>
        /// Reconciles the current mode with the pending click and tells the main window which index
        /// to show. Then, for the sender button, it updates the description, restarts that button's
        /// animation while stopping the others, and resends its index. If the click is still
        /// checked, it also sends the action string and sets bSendActionData_Mode. It does nothing
        /// while the mode list is empty.
        /// </summary>
        internal void Mode_Apply(object sender)
        {
            if (List_UserScenario_Mode.Count > 0)
            {
                Console.WriteLine($"{Chk_Current_Mode.Name},  {Chk_UserSelect_Mode.Name}");
                Console.WriteLine($"{Chk_Current_Mode.IsChecked},  {Chk_UserSelect_Mode.IsChecked}");

                // Four cases, by which reference has a name. Neither: cancel and start the
                // reminder. Only the click: send its index. Only the current mode: send that
                // index. Both: see the test below.
                if (Chk_Current_Mode.Name == "" && Chk_UserSelect_Mode.Name == "")
                {
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetCancelMode);
                    DataCenter.User_Scenario.text_ModeTitle.Text = DataCenter.User_Scenario.TryFindResource("T_BM_Reminder") as string;
                    DataCenter.User_Scenario.text_ModeDescription.Text = DataCenter.User_Scenario.TryFindResource("T_BM_RestartBIOSSetting") as string;

                    try
                    {
                        DataCenter.LoopCheck = true;
                        using (DataCenter.cts = new CancellationTokenSource())
                        {
                            try
                            {
                                DataCenter.User_Scenario.TaskDelayTest(DataCenter.cts.Token);
                            }
                            catch (TaskCanceledException e3)
                            {
                                Console.WriteLine(e3.Message);
                            }
                        }
                        DataCenter.cts = null;
                    }
                    catch (Exception e1)
                    {
                        Console.WriteLine(e1.Message.ToString(DataCenter.TheCulture));
                    }
                }
                else if (Chk_Current_Mode.Name == "" && Chk_UserSelect_Mode.Name != "")
                {
                    // "Set Mode"
                    CheckBox ChkTmp = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_UserSelect_Mode)];
                    // For example, clicking Silent with no current mode sends "2" after the
                    // command's first byte.
                    byte[] por = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(ChkTmp).ToString(DataCenter.TheCulture));
                    Array.Resize(ref DataCenter.CMD_Set_Scenario, 1 + por.Length);
                    Array.Copy(por, 0, DataCenter.CMD_Set_Scenario, 1, por.Length);
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Set_Scenario);
                }
                else if (Chk_Current_Mode.Name != "" && Chk_UserSelect_Mode.Name == "")
                {
                    // "Set Mode"
                    CheckBox ChkTmp = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_Current_Mode)];
                    byte[] por = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(ChkTmp).ToString(DataCenter.TheCulture));
                    Array.Resize(ref DataCenter.CMD_Set_Scenario, 1 + por.Length);
                    Array.Copy(por, 0, DataCenter.CMD_Set_Scenario, 1, por.Length);
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Set_Scenario);
                }
                else if (Chk_Current_Mode.Name != "" && Chk_UserSelect_Mode.Name != "")
                {
                    // Both references are set, so the combo is re-enabled before the decision
                    // below.
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Enabled_combo_Scenario);

                    // Compared by reference. Different buttons always resend the current mode's
                    // index. The same button resends it when checked and cancels when unchecked,
                    // because both sides then read one object's IsChecked.
                    if (Chk_Current_Mode != Chk_UserSelect_Mode ||
                        (Chk_Current_Mode.IsChecked == true && Chk_UserSelect_Mode.IsChecked == true))
                    {
                        // "Set Mode"
                        CheckBox ChkTmp = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_Current_Mode)];
                        byte[] por = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(ChkTmp).ToString(DataCenter.TheCulture));
                        Array.Resize(ref DataCenter.CMD_Set_Scenario, 1 + por.Length);
                        Array.Copy(por, 0, DataCenter.CMD_Set_Scenario, 1, por.Length);
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Set_Scenario);
                    }
                    else
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetCancelMode);
                        DataCenter.User_Scenario.text_ModeTitle.Text = DataCenter.User_Scenario.TryFindResource("T_BM_Reminder") as string;
                        DataCenter.User_Scenario.text_ModeDescription.Text = DataCenter.User_Scenario.TryFindResource("T_BM_RestartBIOSSetting") as string;

                        try
                        {
                            DataCenter.LoopCheck = true;
                            using (DataCenter.cts = new CancellationTokenSource())
                            {
                                try
                                {
                                    DataCenter.User_Scenario.TaskDelayTest(DataCenter.cts.Token);
                                }
                                catch (TaskCanceledException e3)
                                {
                                    Console.WriteLine(e3.Message);
                                }
                            }
                            DataCenter.cts = null;
                        }
                        catch (Exception e1)
                        {
                            Console.WriteLine(e1.Message.ToString(DataCenter.TheCulture));
                        }
                    }
                }

                try
                {
                    // A sender that is not a CheckBox leaves ChkSender null. The exception from
                    // reading its Name is caught and logged below.
                    CheckBox ChkSender = sender as CheckBox;
                    switch (ChkSender.Name)
                    {
                        case "Performance_Mode":
                            // Only a checked sender is processed; an unchecked one leaves
                            // descriptions and animations as they are.
                            if (ChkSender.IsChecked == true)
                            {
                                // Picks the alternate description when the constructor matched the
                                // CPU name.
                                text_ModeDescription.Text = DataCenter.bIntel_13_14 ?
                                    (this.TryFindResource("T_BM_ExtremePerformance_Mode_tooltip2") as string) :
                                    (this.TryFindResource("T_BM_ExtremePerformance_Mode_tooltip") as string);

                                // Stops the other three animations and restores their static
                                // images, where those storyboards exist.
                                if (DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.Stealth_Modern_15_2022)
                                {
                                    ((Image)Balanced_Mode.Template.FindName("_Image", Balanced_Mode)).Visibility = Visibility.Visible;
                                    Rect_Balanced.Visibility = Visibility.Hidden;
                                    Storyboard_Balanced.Stop();

                                    ((Image)Silent_Mode.Template.FindName("_Image", Silent_Mode)).Visibility = Visibility.Visible;
                                    Rect_Silent.Visibility = Visibility.Hidden;
                                    Storyboard_Silent.Stop();

                                    ((Image)User_Mode.Template.FindName("_Image", User_Mode)).Visibility = Visibility.Visible;
                                    Rect_User.Visibility = Visibility.Hidden;
                                    Storyboard_User.Stop();
                                }

                                if (DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.MLG &&
                                    DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.Stealth_Modern_15_2022 &&
                                    DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.PELRAVEL_NEW_ALG &&
                                    DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.PELRAVEL_NEW_ALG_SMALL)
                                {
                                    // Stop before Begin makes the animation restart from its first
                                    // frame even if it is still running. Hiding the static image
                                    // lets the animated rectangle show through.
                                    Storyboard_Performance.Stop();
                                    Rect_Performance.Visibility = Visibility.Visible;
                                    ((Image)Performance_Mode.Template.FindName("_Image", Performance_Mode)).Visibility = Visibility.Hidden;
                                    Storyboard_Performance.Begin();
                                }

                                // Sends this button's own index, which is 0 with the list order
                                // set in UserControl_Loaded.
                                byte[] por = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(Performance_Mode).ToString(DataCenter.TheCulture));
                                Array.Resize(ref DataCenter.CMD_Set_Scenario, 1 + por.Length);
                                Array.Copy(por, 0, DataCenter.CMD_Set_Scenario, 1, por.Length);
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Set_Scenario);

                                // The action string is sent only while the clicked button is
                                // checked. bSendActionData_Mode then tells Mode_Click not to send
                                // its own.
                                if (Chk_UserSelect_Mode.IsChecked == true)
                                {
                                    DataCenter.bSendActionData_Mode = true;
                                    C_Client.SendActionData("User Scenario_Performance");
                                }
                            }
                            break;

                        case "Balanced_Mode":
                            if (ChkSender.IsChecked == true)
                            {
                                text_ModeDescription.Text = (this.TryFindResource("T_BM_Balanced_Mode_tooltip") as string);

                                // The Performance storyboard is absent on four platforms, so it
                                // needs a separate guard from the other three.
                                if (DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.MLG &&
                                    DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.Stealth_Modern_15_2022 &&
                                    DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.PELRAVEL_NEW_ALG &&
                                    DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.PELRAVEL_NEW_ALG_SMALL)
                                {
                                    ((Image)Performance_Mode.Template.FindName("_Image", Performance_Mode)).Visibility = Visibility.Visible;
                                    Rect_Performance.Visibility = Visibility.Hidden;
                                    Storyboard_Performance.Stop();
                                }

                                if (DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.Stealth_Modern_15_2022)
                                {
                                    ((Image)Silent_Mode.Template.FindName("_Image", Silent_Mode)).Visibility = Visibility.Visible;
                                    Rect_Silent.Visibility = Visibility.Hidden;
                                    Storyboard_Silent.Stop();

                                    ((Image)User_Mode.Template.FindName("_Image", User_Mode)).Visibility = Visibility.Visible;
                                    Rect_User.Visibility = Visibility.Hidden;
                                    Storyboard_User.Stop();

                                    Storyboard_Balanced.Stop();
                                    Rect_Balanced.Visibility = Visibility.Visible;
                                    ((Image)Balanced_Mode.Template.FindName("_Image", Balanced_Mode)).Visibility = Visibility.Hidden;
                                    Storyboard_Balanced.Begin();
                                }

                                // Index 1 for Balanced.
                                byte[] por = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(Balanced_Mode).ToString(DataCenter.TheCulture));
                                Array.Resize(ref DataCenter.CMD_Set_Scenario, 1 + por.Length);
                                Array.Copy(por, 0, DataCenter.CMD_Set_Scenario, 1, por.Length);
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Set_Scenario);

                                if (Chk_UserSelect_Mode.IsChecked == true)
                                {
                                    DataCenter.bSendActionData_Mode = true;
                                    C_Client.SendActionData("User Scenario_Balanced");
                                }
                            }
                            break;

                        case "Silent_Mode":
                            if (ChkSender.IsChecked == true)
                            {
                                text_ModeDescription.Text = (this.TryFindResource("T_BM_Silent_Mode_tooltip") as string);

                                if (DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.MLG &&
                                    DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.Stealth_Modern_15_2022 &&
                                    DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.PELRAVEL_NEW_ALG &&
                                    DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.PELRAVEL_NEW_ALG_SMALL)
                                {
                                    ((Image)Performance_Mode.Template.FindName("_Image", Performance_Mode)).Visibility = Visibility.Visible;
                                    Rect_Performance.Visibility = Visibility.Hidden;
                                    Storyboard_Performance.Stop();
                                }

                                if (DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.Stealth_Modern_15_2022)
                                {
                                    ((Image)Balanced_Mode.Template.FindName("_Image", Balanced_Mode)).Visibility = Visibility.Visible;
                                    Rect_Balanced.Visibility = Visibility.Hidden;
                                    Storyboard_Balanced.Stop();

                                    ((Image)User_Mode.Template.FindName("_Image", User_Mode)).Visibility = Visibility.Visible;
                                    Rect_User.Visibility = Visibility.Hidden;
                                    Storyboard_User.Stop();

                                    Storyboard_Silent.Stop();
                                    Rect_Silent.Visibility = Visibility.Visible;
                                    ((Image)Silent_Mode.Template.FindName("_Image", Silent_Mode)).Visibility = Visibility.Hidden;
                                    Storyboard_Silent.Begin();
                                }

                                // Index 2 for Silent.
                                byte[] por = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(Silent_Mode).ToString(DataCenter.TheCulture));
                                Array.Resize(ref DataCenter.CMD_Set_Scenario, 1 + por.Length);
                                Array.Copy(por, 0, DataCenter.CMD_Set_Scenario, 1, por.Length);
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Set_Scenario);

                                if (Chk_UserSelect_Mode.IsChecked == true)
                                {
                                    DataCenter.bSendActionData_Mode = true;
                                    C_Client.SendActionData("User Scenario_Silent");
                                }
                            }
                            break;

                        case "User_Mode":
                            if (ChkSender.IsChecked == true)
                            {
                                text_ModeDescription.Text = (this.TryFindResource("T_BM_User_Mode_tooltip") as string);

                                if (DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.MLG &&
                                    DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.Stealth_Modern_15_2022 &&
                                    DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.PELRAVEL_NEW_ALG &&
                                    DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.PELRAVEL_NEW_ALG_SMALL)
                                {
                                    ((Image)Performance_Mode.Template.FindName("_Image", Performance_Mode)).Visibility = Visibility.Visible;
                                    Rect_Performance.Visibility = Visibility.Hidden;
                                    Storyboard_Performance.Stop();
                                }

                                if (DataCenter.PlatformInfo.UI_Platform != (uint)Enum_Platform.Stealth_Modern_15_2022)
                                {
                                    ((Image)Balanced_Mode.Template.FindName("_Image", Balanced_Mode)).Visibility = Visibility.Visible;
                                    Rect_Balanced.Visibility = Visibility.Hidden;
                                    Storyboard_Balanced.Stop();

                                    ((Image)Silent_Mode.Template.FindName("_Image", Silent_Mode)).Visibility = Visibility.Visible;
                                    Rect_Silent.Visibility = Visibility.Hidden;
                                    Storyboard_Silent.Stop();

                                    Storyboard_User.Stop();
                                    Rect_User.Visibility = Visibility.Visible;
                                    ((Image)User_Mode.Template.FindName("_Image", User_Mode)).Visibility = Visibility.Hidden;
                                    Storyboard_User.Begin();
                                }

                                // Index 3 for the User button.
                                byte[] por = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(User_Mode).ToString(DataCenter.TheCulture));
                                Array.Resize(ref DataCenter.CMD_Set_Scenario, 1 + por.Length);
                                Array.Copy(por, 0, DataCenter.CMD_Set_Scenario, 1, por.Length);
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Set_Scenario);

                                if (Chk_UserSelect_Mode.IsChecked == true)
                                {
                                    DataCenter.bSendActionData_Mode = true;
                                    C_Client.SendActionData("User Scenario_Customize");
                                }

                                // Selecting User also refreshes the settings-button image through
                                // a new US_Setting_Button bound as DataContext.
                                _setting_button = new US_Setting_Button();
                                _setting_button.Customize_setting_btn_image = (this.TryFindResource("PNG_IC_Setting_Select") as ImageSource);
                                Customize_Setting.DataContext = _setting_button;
                            }
                            break;

                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("UserScenario e=" + ex.Message.ToString(DataCenter.TheCulture));
                }
            }
        }

        /// <summary>
        /// Selects a mode by matching the button caption against the stored captions. The
        /// Performance branch also accepts the MLG caption, because on MLG and PELRAVEL platforms
        /// the button shows that text instead of str_Performance. The order of the checks matters
        /// when one caption contains another.
        /// </summary>
        internal void Mode_Setting(string str_mode)
        {
            Console.WriteLine($"{Chk_Current_Mode.Name},  {Chk_UserSelect_Mode.Name}");
            Console.WriteLine($"{Chk_Current_Mode.IsChecked},  {Chk_UserSelect_Mode.IsChecked}");

            // On MLG or PELRAVEL, the button caption is the T_US_MLG text while str_Performance
            // usually holds T_BM_ExtremePerformance. The caption then fails the Contains test but
            // matches the equality, so Performance is chosen.
            if (str_mode.Contains(DataCenter.str_Performance) || str_mode == Convert.ToString(this.TryFindResource("T_US_MLG")))
            {
                // Chk_Current_Mode is updated before Mode_Apply, so Mode_Apply sends this mode's
                // index. The button is checked under bMode_IsCheck, so Mode_Click is not
                // re-entered.
                Chk_Current_Mode = Performance_Mode;
                DataCenter.bMode_IsCheck = true;
                DataCenter.User_Scenario.Performance_Mode.IsChecked = true;
                DataCenter.bMode_IsCheck = false;
                DataCenter.User_Scenario.text_ModeTitle.Text = DataCenter.User_Scenario.Performance_Mode.Content.ToString();
                // Mode_Apply runs here with Performance_Mode as the sender. It restarts that
                // animation and sends index 0 again, after Mode_Click's own call to Mode_Apply.
                DataCenter.User_Scenario.Mode_Apply(DataCenter.User_Scenario.Performance_Mode);
                // The service receives the mode command, and DataCollectionSave records the choice
                // under the key "1b".
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetExtremeMode);
                DataCollection.DataCollectionSave("1b", "Performance");
            }
            else if (str_mode.Contains(DataCenter.str_Balanced))
            {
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
                Chk_Current_Mode = User_Mode;
                DataCenter.bMode_IsCheck = true;
                DataCenter.User_Scenario.User_Mode.IsChecked = true;
                DataCenter.bMode_IsCheck = false;
                DataCenter.User_Scenario.text_ModeTitle.Text = DataCenter.User_Scenario.User_Mode.Content.ToString();
                DataCenter.User_Scenario.Mode_Apply(DataCenter.User_Scenario.User_Mode);
                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetUserMode);
                DataCollection.DataCollectionSave("1b", "Customize");
            }

            // Re-enabled on every call, even when the caption matched none of the four modes.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Enabled_combo_Scenario);
        }


        /// <summary>
        /// Builds the panel each time it loads. It lays out buttons by platform and engine flags,
        /// sets captions and records them for Mode_Setting, and checks the button the registry
        /// names. It fills List_UserScenario_Mode, sends the captions to the main window, refreshes
        /// engine data and creates the fan data once. It binds tooltips, then opens either the
        /// overclock confirmation or the unsafe-close warning.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The wait cursor stays until the assignment of null near the end, which comes before
            // the pop-ups open.
            Mouse.OverrideCursor = Cursors.Wait;
            DataCenter.IsRunning = true;
            // The stored mode name, such as "Performance" or "None". It is read once and used both
            // for the check state and for the pop-up decision at the end.
            string feature = C_Registry.GetKeyValue("Component\\User Scenario\\User Scenario", "Mode");


            try
            {
                if (DataCenter.SupportVGA && DataCenter.IsNaviControl)
                {
                    // Blocks the UI thread for one second on graphics-with-IsNaviControl systems
                    // before engine state is read.
                    Thread.CurrentThread.Join(1000);
                }

                // On a non-Intel board whose OtherStatus[0] is 2, the wait grid opens and
                // PBO_Waiting polls until Timer_PBOWaiting reads a positive OtherStatus[0]. The
                // surrounding try swallows any failure here.
                if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB && DataCenter.SM_CC_Engine.OtherStatus[0] == 2)
                {
                    StartTimer(1);
                    Grid_Wait.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }
            }
            catch (Exception)
            {
            }

            // When OtherStatus[27] is 1, Customize is hidden and the three remaining buttons span
            // three columns each. The rectangles move to left margins 312, 537 and 763, about 225
            // px apart, and Balanced and Silent switch to their "_Big" styles. These reads are
            // outside the try above.
            DataCenter.bDisableCustomize = (DataCenter.SM_CC_Engine.OtherStatus[27] == 1);
            if (DataCenter.SM_CC_Engine.OtherStatus[27] == 1)
            {
                Grid.SetColumnSpan(Performance_Mode, 3);
                Grid.SetColumnSpan(Rect_Performance, 3);
                Rect_Performance.Margin = new Thickness(312, 60, 0, 0);

                Grid.SetColumnSpan(Balanced_Mode, 3);
                Grid.SetColumnSpan(Rect_Balanced, 3);
                Balanced_Mode.SetResourceReference(Control.StyleProperty, "Style_RadioButton_Balanced_Big");
                Balanced_Mode.Margin = new Thickness(226, 0, 0, 0);
                Rect_Balanced.Margin = new Thickness(537, 60, 0, 0);

                Grid.SetColumnSpan(Silent_Mode, 3);
                Grid.SetColumnSpan(Rect_Silent, 3);
                Silent_Mode.SetResourceReference(Control.StyleProperty, "Style_RadioButton_Silent_Big");
                Silent_Mode.Margin = new Thickness(451, 0, 0, 0);
                Rect_Silent.Margin = new Thickness(763, 60, 0, 0);
            }

            // Border_Intel_200S is shown when OtherStatus[29] is 1; nothing in this method hides
            // it again.
            if (DataCenter.SM_CC_Engine.OtherStatus[29] == 1)
            {
                Border_Intel_200S.Visibility = Visibility.Visible;
            }
            

            MainTitle.Text = DataCenter.DisplayName[0];
            // Size and position of the RalleRix image and the title per platform. EVA and 2021
            // Stealth use 50×50, MLG 145×145, PELRAVEL 200×200 and Modern 14 200×180. Every other
            // platform hides the image and puts the title at the left edge.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case (uint)Enum_Platform.EVA:
                case (uint)Enum_Platform.Stealth_Modern_A11_2021:
                    RalleRix.Visibility = Visibility.Visible;
                    RalleRix.Width = 50;
                    RalleRix.Height = 50;
                    RalleRix.Margin = new Thickness(0, 118, 0, 0);
                    MainTitle.Margin = new Thickness(60, 102, 0, 0);
                    break;

                case (uint)Enum_Platform.MLG:
                    RalleRix.Visibility = Visibility.Visible;
                    RalleRix.Width = 145;
                    RalleRix.Height = 145;
                    RalleRix.Margin = new Thickness(0, 58, 0, 0);
                    MainTitle.Margin = new Thickness(155, 102, 0, 0);
                    break;

                case (uint)Enum_Platform.PELRAVEL_NEW_ALG:
                case (uint)Enum_Platform.PELRAVEL_NEW_ALG_SMALL:
                    RalleRix.Visibility = Visibility.Visible;
                    RalleRix.Width = 200;
                    RalleRix.Height = 200;
                    RalleRix.Margin = new Thickness(-50, 5, 0, 0);
                    MainTitle.Margin = new Thickness(160, 102, 0, 0);
                    break;

                case (uint)Enum_Platform.Modern_14:
                    RalleRix.Visibility = Visibility.Visible;
                    RalleRix.Width = 200;
                    RalleRix.Height = 180;
                    RalleRix.Margin = new Thickness(0, 43, 0, 0);
                    MainTitle.Margin = new Thickness(210, 102, 0, 0);
                    break;

                default:
                    RalleRix.Visibility = Visibility.Hidden;
                    MainTitle.Margin = new Thickness(0, 102, 0, 0);
                    break;
            }

            // MLG and PELRAVEL show the T_US_MLG caption but keep str_Performance as
            // T_BM_ExtremePerformance, which is why Mode_Setting tests for both texts. The "_Big"
            // style variants follow the OtherStatus[27] layout.
            if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.MLG)
            {
                if (DataCenter.SM_CC_Engine.OtherStatus[27] == 1)
                {
                    Performance_Mode.SetResourceReference(Control.StyleProperty, "Style_RadioButton_Performance_MLG_Big");
                }
                else
                {
                    Performance_Mode.SetResourceReference(Control.StyleProperty, "Style_RadioButton_Performance_MLG");
                }
                Performance_Mode.Content = Convert.ToString(this.TryFindResource("T_US_MLG"));
                DataCenter.str_Performance = Convert.ToString(this.TryFindResource("T_BM_ExtremePerformance"));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.PELRAVEL_NEW_ALG||
                     DataCenter.PlatformInfo.UI_Platform == (uint)Enum_Platform.PELRAVEL_NEW_ALG_SMALL)
            {
                if (DataCenter.SM_CC_Engine.OtherStatus[27] == 1)
                {
                    Performance_Mode.SetResourceReference(Control.StyleProperty, "Style_RadioButton_Performance_MLG_Big_New");
                }
                else
                {
                    Performance_Mode.SetResourceReference(Control.StyleProperty, "Style_RadioButton_Performance_MLG_New");
                }
                Performance_Mode.Content = Convert.ToString(this.TryFindResource("T_US_MLG"));
                DataCenter.str_Performance = Convert.ToString(this.TryFindResource("T_BM_ExtremePerformance"));
            }
            else
            {
                if (DataCenter.SM_CC_Engine.OtherStatus[27] == 1)
                {
                    Performance_Mode.SetResourceReference(Control.StyleProperty, "Style_RadioButton_Performance_Big");
                }
                else
                {
                    Performance_Mode.SetResourceReference(Control.StyleProperty, "Style_RadioButton_Performance");
                }
                Performance_Mode.Content = Convert.ToString(this.TryFindResource("T_BM_ExtremePerformance"));
                // On all other platforms the displayed caption and str_Performance are the same
                // text.
                DataCenter.str_Performance = (string)Performance_Mode.Content;
            }

            // Each caption is copied to DataCenter, so Mode_Setting can turn a caption back into a
            // mode.
            Balanced_Mode.Content = Convert.ToString(this.TryFindResource("T_BM_Balanced"));
            DataCenter.str_Balanced = (string)Balanced_Mode.Content;

            Silent_Mode.Content = Convert.ToString(this.TryFindResource("T_BM_Silent"));
            DataCenter.str_Silent = (string)Silent_Mode.Content;

            // With Customize disabled, the User button is hidden and str_Customize is not set
            // here. The lock switch is shown instead.
            if (DataCenter.bDisableCustomize)
            {
                User_Mode.Visibility = Visibility.Hidden;
                Customize_Setting.Visibility = Visibility.Hidden;
                btn_Lock_Switch.Visibility = Visibility.Visible;
            }
            else
            {
                User_Mode.Content = Convert.ToString(this.TryFindResource("T_BM_Customize"));
                DataCenter.str_Customize = (string)User_Mode.Content;
            }

            byte[] JSON_Bytes = null;
            // Every IsChecked change in this switch runs under bMode_IsCheck, so Mode_Click
            // ignores it.
            DataCenter.bMode_IsCheck = true;
            switch (feature)
            {
                case "Performance":
                    Performance_Mode.IsChecked = true;
                    Chk_Current_Mode = Performance_Mode;
                    text_ModeTitle.Text = (string)Performance_Mode.Content;
                    // On MLG and PELRAVEL this overwrites str_Performance with the displayed
                    // T_US_MLG caption.
                    DataCenter.str_Performance = text_ModeTitle.Text;
                    text_ModeDescription.Text = (this.TryFindResource("T_BM_ExtremePerformance_Mode_tooltip") as string);
                    if (DataCenter.bIntel_13_14)
                    {
                        text_ModeDescription.Text = (this.TryFindResource("T_BM_ExtremePerformance_Mode_tooltip2") as string);
                    }
                    break;

                case "Balanced":
                    Balanced_Mode.IsChecked = true;
                    Chk_Current_Mode = Balanced_Mode;
                    text_ModeTitle.Text = (string)Balanced_Mode.Content;
                    DataCenter.str_Balanced = text_ModeTitle.Text;
                    Balanced_Mode.Content = DataCenter.str_Balanced;
                    text_ModeDescription.Text = (this.TryFindResource("T_BM_Balanced_Mode_tooltip") as string);
                    break;

                case "Silent":
                    Silent_Mode.IsChecked = true;
                    Chk_Current_Mode = Silent_Mode;
                    text_ModeTitle.Text = (string)Silent_Mode.Content;
                    DataCenter.str_Silent = text_ModeTitle.Text;
                    Silent_Mode.Content = DataCenter.str_Silent;
                    text_ModeDescription.Text = (this.TryFindResource("T_BM_Silent_Mode_tooltip") as string);
                    break;

                case "Customize":
                    User_Mode.IsChecked = true;
                    Chk_Current_Mode = User_Mode;
                    text_ModeTitle.Text = (string)User_Mode.Content;
                    DataCenter.str_Customize = text_ModeTitle.Text;
                    User_Mode.Content = DataCenter.str_Customize;
                    text_ModeDescription.Text = (this.TryFindResource("T_BM_User_Mode_tooltip") as string);
                    break;
                default:
                    // Unknown or "None": the current button is unchecked. On a first load the list
                    // is still empty, because it is filled just below, so the loop only acts on
                    // later loads.
                    if (Chk_Current_Mode != null)
                    {
                        Chk_Current_Mode.IsChecked = false;
                    }
                    if (List_UserScenario_Mode.Count > 0)
                    {
                        foreach (CheckBox item in List_UserScenario_Mode)
                        {
                            if (item.Name != Chk_UserSelect_Mode.Name)
                                item.IsChecked = false;
                        }
                    }

                    text_ModeTitle.Text = "";
                    text_ModeDescription.Text = "";
                    break;
            }

            DataCenter.bMode_IsCheck = false;

            // This order fixes the indices 0–3 used in every CMD_Set_Scenario payload. Clearing
            // first keeps a reload from adding the buttons twice.
            if (DataCenter.SupportMB || DataCenter.SupportVGA)
            {
                List_UserScenario_Mode.Clear();
                List_UserScenario_Mode.Add(Performance_Mode);
                List_UserScenario_Mode.Add(Balanced_Mode);
                List_UserScenario_Mode.Add(Silent_Mode);
                List_UserScenario_Mode.Add(User_Mode);
            }

            // With no supported hardware, CMD_Get_Scenario goes out carrying whatever payload it
            // already holds.
            if (!DataCenter.SupportMB && !DataCenter.SupportVGA)
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Get_Scenario);
            }
            else
            {
                // Queued on the dispatcher, so it runs after this handler returns. With captions
                // A, B, C and D, the payload is "A;B;C;D;" written from offset 8, after the
                // command's first eight bytes. A hidden User button is still listed.
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    string str_mode = "";
                    foreach (CheckBox item in DataCenter.User_Scenario.List_UserScenario_Mode)
                    {
                        str_mode += item.Content.ToString() + ";";
                    }
                    JSON_Bytes = Encoding.UTF8.GetBytes(str_mode);
                    Array.Resize(ref DataCenter.CMD_Get_Scenario, 8 + JSON_Bytes.Length);
                    Array.Copy(JSON_Bytes, 0, DataCenter.CMD_Get_Scenario, 8, JSON_Bytes.Length);
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Get_Scenario);
                }));
            }

            if (DataCenter.SupportMB || DataCenter.SupportVGA)
            {
                // Engine data is refreshed on the UI thread: up to 10 requests with 200 ms sleeps,
                // stopping at the first reply whose MBSupport is above 0. The UI can therefore be
                // held for about two seconds when the engine does not answer.
                if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready)
                {
                    var retries = 0;

                    while (retries < 10)
                    {
                        try
                        {
                            // 執行任務的程式碼
                            ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                            if (ByteBuffer != null && ByteBuffer.Length > 1)
                            {
                                DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(ByteBuffer));
                                if (DataCenter.SM_CC_Engine == null)
                                {
                                    DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                                }
                                if (DataCenter.SM_CC_Engine.MBSupport > 0)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                DataCenter.Print("ByteBuffer.Length fail ");
                            }
                        }
                        catch (Exception ex)
                        {
                            DataCenter.Print("PreLoading CC_Engine fail : " + ex.Message);
                        }

                        // 延遲重試請添加睡眠時間
                        try
                        {
                            retries++;
                            Thread.Sleep(200);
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
                    }
                }
                
                // Board data, bindings and fan tables are created only while bFanEnter is false.
                // The SycFAN profile is parsed only when bCoolingWizard is set and
                // C_Json.List_Profile_SycFAN is still null.
                if (!DataCenter.bFanEnter)
                {
                    DataCenter._CC_Data.CreateData();
                    DataCenter._CC_Data.CreateBinding();

                    //先讀Cooling Wizard的sycFan
                    if (DataCenter.bCoolingWizard && C_Json.List_Profile_SycFAN == null)
                    {
                        C_Json.Parse_SycFANData();
                    }

                    DataCenter._ChipsetFAN = new C_ChipsetFAN();

                    DataCenter._ChipsetFAN.Parse_ChipserFANData();
                }

                Console.WriteLine("CreateBinding End >>" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", DataCenter.TheCulture));

                // Each button gets its own US_Tooltip as DataContext, so the bindings read
                // different texts. The Performance text follows the bIntel_13_14 choice.
                _tooltip = new US_Tooltip();
                _tooltip.Mode_Tooltip = (this.TryFindResource("T_BM_ExtremePerformance_Mode_tooltip") as string);
                if (DataCenter.bIntel_13_14)
                {
                    _tooltip.Mode_Tooltip = (this.TryFindResource("T_BM_ExtremePerformance_Mode_tooltip2") as string);
                }
                Performance_Mode.DataContext = _tooltip;

                _tooltip = new US_Tooltip();
                _tooltip.Mode_Tooltip = (this.TryFindResource("T_BM_Balanced_Mode_tooltip") as string);
                Balanced_Mode.DataContext = _tooltip;

                _tooltip = new US_Tooltip();
                _tooltip.Mode_Tooltip = (this.TryFindResource("T_BM_Silent_Mode_tooltip") as string);
                Silent_Mode.DataContext = _tooltip;

                _tooltip = new US_Tooltip();
                _tooltip.Mode_Tooltip = (this.TryFindResource("T_BM_User_Mode_tooltip") as string);
                User_Mode.DataContext = _tooltip;

                // Sets the settings-button image once for each button whose name contains "User";
                // with the standard list, that happens once.
                foreach (var item in List_UserScenario_Mode)
                {
                    if (item.Name.Contains("User"))
                    {
                        _setting_button = new US_Setting_Button();
                        _setting_button.Customize_setting_btn_image = (this.TryFindResource("PNG_IC_Setting_Select") as ImageSource);
                        Customize_Setting.DataContext = _setting_button;
                    }
                }

                // The pop-up text replaces "***" in M_String_DisableGameBoost with the game-boost
                // name.
                if (DataCenter.SM_CC_Engine.GAME_BOOST_Item != null)
                {
                    text_DisableGameBoost.Text = (this.TryFindResource("M_String_DisableGameBoost") as string).Replace("***", DataCenter.str_GAMEBOOST);
                }
            }
            Mouse.OverrideCursor = null;

            // Overclock is active and the stored mode is not Customize, "Creator Mode" or None, so
            // the confirmation opens on load. b_detectGameBoost makes btn_Close clear the mode
            // instead of undoing a click.
            if (DataCenter.OCStatus && !feature.Contains("Customize") && !feature.Contains("Creator Mode") && !feature.Contains("None"))
            {
                button_Cancel.Visibility = Visibility.Visible;
                button_OK.Visibility = Visibility.Hidden;
                button_Yes.Visibility = Visibility.Visible;

                border_DisableGameBoost.Visibility = Visibility.Visible;
                border_Warning.Visibility = Visibility.Hidden;

                Grid_PopMessage.Visibility = Visibility.Visible;
                b_detectGameBoost = true;
                DataCenter.OC_ChangeMode = true;

                image_png.SetResourceReference(Image.SourceProperty, "PNG_pop_restart");
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }

            // ClearMode 1 turns the same pop-up into a warning with only OK, overriding the
            // buttons set just above. btn_OK then sends CMD_CloseSafeMessage.
            if (C_Registry.GetKeyIntValue("Component\\Engine", "ClearMode") == 1)
            {
                button_Cancel.Visibility = Visibility.Hidden;
                button_OK.Visibility = Visibility.Visible;
                button_Yes.Visibility = Visibility.Hidden;
                border_DisableGameBoost.Visibility = Visibility.Hidden;
                border_Warning.Visibility = Visibility.Visible;
                image_png.SetResourceReference(Image.SourceProperty, "PNG_pop_warn");
                text_Warning.Text = (this.TryFindResource("T_NotSafeClose") as string);
                Grid_PopMessage.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }
        }

        /// <summary>
        /// Marks the component inactive, sends "DC_Close" to the engine, and aborts any worker
        /// thread that is still running, including the shared DataCenter.Thread_Timer.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter._CC_CurFeatures = EnumFeatures.None;
            DataCenter.IsRunning = false;
            // The payload starts at offset 8, after the command's eight-byte header, the same
            // layout as the other transfer commands in this file.
            byte[] JSON_Bytes = System.Text.Encoding.UTF8.GetBytes("DC_Close");
            Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + JSON_Bytes.Length);
            Array.Copy(JSON_Bytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, JSON_Bytes.Length);
            ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

            // Thread.Abort ends Process_Timer or Process_Timer2 if either is still running, and
            // the reference is cleared.
            if (Thread_Timer != null && Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
            {
                Thread_Timer.Abort();
                Thread_Timer = null;
            }

            Mouse.OverrideCursor = null;
            // The shared DataCenter.Thread_Timer, which btn_Yes starts, is aborted under the same
            // rule.
            if (DataCenter.Thread_Timer != null && DataCenter.Thread_Timer.ThreadState != System.Threading.ThreadState.Stopped)
            {
                DataCenter.Thread_Timer.Abort();
                DataCenter.Thread_Timer = null;
            }
        }

        /// <summary>
        /// Switches the panel to Customize mode when the stored mode is anything else, sends
        /// CMD_SetUserMode, and decides whether Process_Timer2 must wait for the hardware poll.
        /// _AutoWati is set at once unless the non-Intel board branch started the wait; in that
        /// case Timer_Waiting sets it.
        /// </summary>
        internal void SyncModeButton()
        {
            bool bUserSelectMode = false;

            // If the registry already says "Customize", nothing changes and the worker is released
            // at once.
            if (C_Registry.GetKeyValue("Component\\User Scenario\\User Scenario", "Mode") != "Customize")
            {
                Chk_Current_Mode = User_Mode;

                DataCenter.bMode_IsCheck = true;
                // Clears every button except the pending selection, then checks User_Mode. With no
                // pending selection (unnamed), all four are cleared first.
                foreach (CheckBox item in List_UserScenario_Mode)
                {
                    if (item.Name != Chk_UserSelect_Mode.Name)
                    {
                        item.IsChecked = false;
                    }
                }

                DataCenter.User_Scenario.User_Mode.IsChecked = true;
                DataCenter.bMode_IsCheck = false;
                DataCenter.User_Scenario.text_ModeTitle.Text = DataCenter.User_Scenario.User_Mode.Content.ToString();

                // Mode_Apply with User_Mode as the sender restarts its animation and sends index
                // 3.
                DataCenter.User_Scenario.Mode_Apply(DataCenter.User_Scenario.User_Mode);

                C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetUserMode);

                // In this branch bUserSelectMode stays false, so _AutoWati is set just after
                // StartTimer reset it, and Process_Timer2 proceeds without waiting for the poll.
                if (DataCenter.SupportVGA && DataCenter.IsNaviControl)
                {
                    DataCenter.SM_CC_Engine.ApplyStatus = 0;
                    StartTimer(0);

                    Grid_Wait.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }
                else if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB && !DataCenter.LockCPU && DataCenter.CC_HasRatio)
                {
                    // Only this branch makes the worker wait. Timer_Waiting sets _AutoWati once
                    // the engine reports the change as applied.
                    bUserSelectMode = true;
                    DataCenter.SM_CC_Engine.ApplyStatus = 0;
                    StartTimer(0);
                    Grid_Wait.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }
            }
            if (!bUserSelectMode)
            {
                _AutoWati.Set();
            }
        }

        /// <summary>
        /// Clears the current mode in the UI, the main window and the service, then shows the wait
        /// grid for graphics with IsNaviControl or for any non-Intel board. Unlike Mode_Click, the
        /// board branch does not check LockCPU or CC_HasRatio.
        /// </summary>
        internal void CancleMode()
        {
            DataCenter.bMode_IsCheck = true;
            // Unchecking under the guard keeps Mode_Click from handling the change.
            Chk_Current_Mode.IsChecked = false;
            DataCenter.bMode_IsCheck = false;
            Chk_Current_Mode = new CheckBox();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetCancelMode);
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetCancelMode);

            if (DataCenter.SupportVGA && DataCenter.IsNaviControl)
            {
                DataCenter.SM_CC_Engine.ApplyStatus = 0;
                StartTimer(0);

                Grid_Wait.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }
            else if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB)
            {
                DataCenter.SM_CC_Engine.ApplyStatus = 0;
                StartTimer(0);

                Grid_Wait.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }
        }

        /// <summary>
        /// Confirms the restart pop-up. It keeps only the pending selection checked, stops the
        /// reminder, switches to the wait grid and sets WaitUIApply to DisableGAMEBOOST. It then
        /// runs CTimerUpdate.FunTimer on DataCenter.Thread_Timer.
        /// </summary>
        private void btn_Yes(object sender, RoutedEventArgs e)
        {
            DataCenter.LoopCheck = false;
            DataCenter.Print($"{Chk_Current_Mode.Name},  {Chk_UserSelect_Mode.Name}");
            DataCenter.Print($"{Chk_Current_Mode.IsChecked},  {Chk_UserSelect_Mode.IsChecked}");

            DataCenter.bMode_IsCheck = true;
            foreach (CheckBox item in List_UserScenario_Mode)
            {
                if (item.Name != Chk_UserSelect_Mode.Name)
                {
                    item.IsChecked = false;
                }
            }
            DataCenter.bMode_IsCheck = false;

            Mouse.OverrideCursor = Cursors.Wait;
            Grid_PopMessage.Visibility = Visibility.Hidden;
            Grid_Wait.Visibility = Visibility.Visible;

            DataCenter.SM_CC_Engine.ApplyStatus = 0;
            DataCenter.WaitUIApply = EnumWaitUIApply.DisableGAMEBOOST;
            // The mask is hidden only while the profile-setting grid is not visible; every place
            // that hides the mask uses this same check.
            if (Grid_UC_Profile_Setting.Visibility != System.Windows.Visibility.Visible)
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }

            try
            {
                // A Thread cannot be started twice, so a new one is created in every case. A
                // running one is aborted first, so only one FunTimer loop is active.
                if (DataCenter.Thread_Timer != null)
                {
                    //Thread Reusing
                    Console.WriteLine(DataCenter.Thread_Timer.ThreadState);
                    Console.WriteLine(DataCenter.Thread_Timer.IsAlive);
                    if (!DataCenter.Thread_Timer.IsAlive)
                    {
                        DataCenter.Thread_Timer = new Thread(CTimerUpdate.FunTimer);
                        DataCenter.Thread_Timer.Start();
                    }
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
            catch (Exception ex)
            {
                DataCenter.Print("Thread_Timer : " + ex.Message);
            }
        }

        /// <summary>
        /// Applies the chosen mode and sends a game-boost value to the engine. It then shows the
        /// main window's lock UI, asks the service to reboot, and ends the process with
        /// Environment.Exit(0). The work is queued to the UI dispatcher, so the catch here does not
        /// cover exceptions raised inside it.
        /// </summary>
        public void DisableGameBoost_Reboot()
        {
            try
            {
                DataCenter.User_Scenario.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // An OCSection above 1 and not 8 takes its booster value from the section
                    // tables and prefers the pending selection. Any other section sends 0 with the
                    // current mode.
                    if (DataCenter.OCSection > 1 && DataCenter.OCSection != 8)
                    {
                        string ModeStr = "";
                        // A pending selection with a name wins over the current mode as the source
                        // of the caption.
                        if (Chk_UserSelect_Mode.Name != "")
                        {
                            ModeStr = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_UserSelect_Mode)].Content.ToString();
                        }
                        else
                        {
                            ModeStr = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_Current_Mode)].Content.ToString();
                        }
                        Mode_Apply(Chk_UserSelect_Mode);
                        Mode_Setting(ModeStr);

                        int iBooster = 0;
                        // Booster table. OCSection 2, 3, 4, 6 or 7 maps FirstSelectSection 1→0,
                        // 4→2, 5→3. OCSection 16, 32, … 176 maps an odd FirstSelectSection n from
                        // 1 to 11 to n−1. Anything else gives 0. For example, OCSection 48 with
                        // FirstSelectSection 9 sends "SetGameBoost;8".
                        switch (DataCenter.OCSection)
                        {
                            case 2:
                            case 3:
                            case 4:
                            case 6:
                            case 7:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        iBooster = 0;
                                        break;
                                    case 4:
                                        iBooster = 2;
                                        break;
                                    case 5:
                                        iBooster = 3;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case 16:
                            case 32:
                            case 48:
                            case 64:
                            case 80:
                            case 96:
                            case 112:
                            case 128:
                            case 144:
                            case 160:
                            case 176:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        iBooster = 0;
                                        break;
                                    case 3:
                                        iBooster = 2;
                                        break;
                                    case 5:
                                        iBooster = 4;
                                        break;
                                    case 7:
                                        iBooster = 6;
                                        break;
                                    case 9:
                                        iBooster = 8;
                                        break;
                                    case 11:
                                        iBooster = 10;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            default:
                                iBooster = 0;
                                break;
                        }

                        // The command text goes after the eight-byte header of
                        // CMD_CC_Engine_TransferCMD. The resize keeps the header and makes the
                        // array exactly 8 bytes plus the text.
                        byte[] JSON_Bytes = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", iBooster));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, JSON_Bytes.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_LockUI_SHOW);
                        // The reboot request is sent before the clean-up below.
                        // Environment.Exit(0) does not return, so it must stay the last step.
                        C_Client.SendData(9999, DataCenter.CMD_Reboot);
                        Grid_Wait.Visibility = Visibility.Hidden;
                        Mouse.OverrideCursor = null;
                        if (DataCenter.User_Scenario.Grid_UC_Profile_Setting.Visibility != System.Windows.Visibility.Visible)
                        {
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        }
                        Environment.Exit(0);
                    }
                    else
                    {
                        // This branch needs the current mode to be one of the four buttons,
                        // because its caption is looked up in the list.
                        string ModeStr = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_Current_Mode)].Content.ToString();
                        Mode_Apply(Chk_Current_Mode);
                        Mode_Setting(ModeStr);

                        byte[] JSON_Bytes = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", 0));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, JSON_Bytes.Length);

                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_LockUI_SHOW);

                        C_Client.SendData(9999, DataCenter.CMD_Reboot);
                        Grid_Wait.Visibility = Visibility.Hidden;
                        Mouse.OverrideCursor = null;
                        if (DataCenter.User_Scenario.Grid_UC_Profile_Setting.Visibility != System.Windows.Visibility.Visible)
                        {
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        }
                        Environment.Exit(0);
                    }
                }));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends CMD_SetUserMode to the service and leaves the UI unchanged.
        /// </summary>
        private void SetUserModet()
        {
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetUserMode);

        }

        /// <summary>
        /// Dismisses the restart pop-up without applying anything. If the pop-up opened on load,
        /// the current mode is cleared. If a click opened it, the clicked button is unchecked, the
        /// pending selection is dropped, and the current mode's index is sent again.
        /// </summary>
        private void btn_Close(object sender, RoutedEventArgs e)
        {
            Console.WriteLine($"{Chk_Current_Mode.Name},  {Chk_UserSelect_Mode.Name}");
            Console.WriteLine($"{Chk_Current_Mode.IsChecked},  {Chk_UserSelect_Mode.IsChecked}");
            Grid_PopMessage.Visibility = Visibility.Hidden;
            if (Grid_UC_Profile_Setting.Visibility != System.Windows.Visibility.Visible)
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Enabled_combo_Scenario);
            if (b_detectGameBoost)
            {
                DataCenter.bMode_IsCheck = true;
                Chk_Current_Mode.IsChecked = false;
                DataCenter.bMode_IsCheck = false;
                Chk_Current_Mode = new CheckBox();
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetCancelMode);
                b_detectGameBoost = false;
            }
            else
            {
                DataCenter.bMode_IsCheck = true;
                // Unchecks only the clicked button and leaves the current mode's button checked.
                foreach (CheckBox item in List_UserScenario_Mode)
                {
                    if (item.Name == Chk_UserSelect_Mode.Name)
                        item.IsChecked = false;
                }
                DataCenter.bMode_IsCheck = false;

                Chk_UserSelect_Mode = new CheckBox();

                try
                {
                    // "Set Mode"
                    CheckBox ChkTmp = List_UserScenario_Mode[List_UserScenario_Mode.IndexOf(Chk_Current_Mode)];
                    byte[] por = System.Text.Encoding.UTF8.GetBytes(DataCenter.User_Scenario.List_UserScenario_Mode.IndexOf(ChkTmp).ToString(DataCenter.TheCulture));
                    Array.Resize(ref DataCenter.CMD_Set_Scenario, 1 + por.Length);
                    Array.Copy(por, 0, DataCenter.CMD_Set_Scenario, (1), (por.Length));
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Set_Scenario);
                }
                catch
                {
                    // Reached when the current mode is the unnamed placeholder, whose list lookup
                    // throws. The main window is then told that no mode is set.
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SetCancelMode);
                }
            }
        }

        /// <summary>
        /// Closes the unsafe-close warning and tells the service with CMD_CloseSafeMessage. The
        /// mask stays while the profile page is open.
        /// </summary>
        private void btn_OK(object sender, RoutedEventArgs e)
        {
            border_Warning_Hyperlink.Visibility = Visibility.Hidden;
            Grid_PopMessage.Visibility = Visibility.Hidden;
            C_Client.SendData(9999, DataCenter.CMD_CloseSafeMessage);
            if (Grid_UC_Profile_Setting.Visibility != System.Windows.Visibility.Visible)
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }
        }

        /// <summary>
        /// Clears the title and description after about five seconds unless LoopCheck is turned off
        /// first. It waits in five one-second steps and checks the flag before each step. If
        /// LoopCheck is cleared at 2.5 s, the loop ends at the 3 s check and the text stays. The
        /// outer while runs only once because of the break.
        /// </summary>
        public async void TaskDelayTest(System.Threading.CancellationToken token)
        {
            while (DataCenter.LoopCheck)
            {
                for (var i = 0; i < 5; i++)
                {
                    if (!DataCenter.LoopCheck)
                    {
                        break;
                    }
                    await Task.Delay(1000, token);
                }
                if (DataCenter.LoopCheck)
                {
                    DataCenter.User_Scenario.text_ModeTitle.Text = "";
                    DataCenter.User_Scenario.text_ModeDescription.Text = "";
                }
                // On a normal finish LoopCheck is left false, so a later caller must set it true
                // again to arm a new countdown.
                DataCenter.LoopCheck = false;
                break;
            }
        }

        /// <summary>
        /// 讓使用者可以拖曳視窗的位置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // The window to drag is the application's active window, found among all its windows.
            Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
        }


        private void Canvas_ChildContent_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Lists the features waiting for a reboot and opens the reboot/cancel box; nothing happens
        /// when the list is empty. Game_Boost shows the game-boost name, DRAM_Timings its localized
        /// text, and others their enum name with "_" turned into spaces. For example, [Game_Boost,
        /// IGP_Ratio] gives "&lt;game boost&gt; / IGP Ratio" inside T_NeedReboot.
        /// </summary>
        internal void ShowRebootMsg()
        {
            if (DataCenter.List_CC_Reboot_Features.Count > 0)
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                Grid_MessageContent.Visibility = Visibility.Visible;

                bool HasNextCondition = false;

                RebootStrBuffer = "";
                for (var i = 0; i < DataCenter.List_CC_Reboot_Features.Count; ++i)
                {
                    if (DataCenter.List_CC_Reboot_Features[i].ToString() == "Game_Boost")
                    {
                        RebootStrBuffer += DataCenter.str_GAMEBOOST;
                    }
                    else if (DataCenter.List_CC_Reboot_Features[i].ToString() == "Prfile_Voltage")
                    {
                        // A Prfile_Voltage entry replaces the whole message with the
                        // disable-game-boost text, and the joined names are then not shown.
                        HasNextCondition = true;
                        RebootStr = (this.TryFindResource("M_String_DisableGameBoost") as string).Replace("***", DataCenter.str_GAMEBOOST);
                    }
                    else if (DataCenter.List_CC_Reboot_Features[i].ToString() == "DRAM_Timings")
                    {
                        RebootStrBuffer += Convert.ToString(this.TryFindResource("T_DRAM_Timings"));
                    }
                    else
                    {
                        RebootStrBuffer += DataCenter.List_CC_Reboot_Features[i].ToString().Replace("_", " ");
                    }

                    // A separator follows every entry except the last.
                    if (i < DataCenter.List_CC_Reboot_Features.Count - 1)
                        RebootStrBuffer += " / ";
                }

                if (!HasNextCondition)
                    RebootStr = (this.TryFindResource("T_NeedReboot") as string).Replace("***", RebootStrBuffer);

                ShowMessageBox(RebootStr, true, MessageType.RebootCancel, (this.TryFindResource("BM_String_RebootNow") as string), (this.TryFindResource("T_Cancel") as string));
            }
        }

        /// <summary>
        /// 給FAN頁面中使用的 彈跳視窗
        /// </summary>
        internal void ShowRebootMsg_DisableGameBoost()
        {
            // Same box as ShowRebootMsg, but always with the disable-game-boost text, whatever the
            // reboot list holds.
            RebootStr = (this.TryFindResource("M_String_DisableGameBoost") as string).Replace("***", DataCenter.str_GAMEBOOST);
            ShowMessageBox(RebootStr, true, MessageType.RebootCancel, (this.TryFindResource("BM_String_RebootNow") as string), (this.TryFindResource("T_Cancel") as string));
        }

        /// <summary>
        /// Shows the message grid behind the main window's mask. A message containing "Fan Tune" is
        /// replaced by T_BM_FanTuneWarning with the warning icon; any other message gets the
        /// restart icon. Only RebootCancel and LastWarningCancel make both buttons visible and
        /// enabled; other types leave the buttons as they were.
        /// </summary>
        public void ShowMessageBox(string _Message, bool _IsLockMainButton, MessageType _MessageType, string _LeftStr, string _RightStr)
        {
            if (_Message.Contains("Fan Tune"))
            {
                image_png2.SetResourceReference(Image.SourceProperty, "PNG_pop_warn");
                _Message = (this.TryFindResource("T_BM_FanTuneWarning") as string);
            }
            else
            {
                image_png2.SetResourceReference(Image.SourceProperty, "PNG_pop_restart");
            }

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            Grid_MessageContent.Visibility = Visibility.Visible;

            TextBlock_MessageBox_Str.Text = _Message;

            Button_MessageBox_Left.Content = _LeftStr;
            Button_MessageBox_Right.Content = _RightStr;
            switch (_MessageType)
            {
                case MessageType.RebootCancel:
                case MessageType.LastWarningCancel:
                    Button_MessageBox_Left.Visibility = Visibility.Visible;
                    Button_MessageBox_Right.Visibility = Visibility.Visible;
                    Button_MessageBox_Left.IsEnabled = true;
                    Button_MessageBox_Right.IsEnabled = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Resets the cursor and clears the text but leaves the grid visible. MessageBox_Click
        /// calls it before CloseMessageBox.
        /// </summary>
        public void ClearMessageBox()
        {
            Mouse.OverrideCursor = null;
            TextBlock_MessageBox_Str.Text = "";
        }

        /// <summary>
        /// Hides the message grid, shows Canvas_PopContent again, and removes the mask unless the
        /// profile page is open.
        /// </summary>
        public void CloseMessageBox()
        {
            Mouse.OverrideCursor = null;

            TextBlock_MessageBox_Str.Text = "";
            Grid_MessageContent.Visibility = Visibility.Hidden;

            Canvas_PopContent.Visibility = Visibility.Visible;
            if (Grid_UC_Profile_Setting.Visibility != Visibility.Visible)
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }
        }

        /// <summary>
        /// Handles both message-box buttons, told apart by name. Right (cancel) drops the reboot
        /// entries that match the pending WaitUIApply and closes the box. Left (reboot) disables
        /// both buttons and applies every pending reboot feature, then the change for the current
        /// feature page. On non-Intel boards, that last step waits for the mode switch through
        /// Process_Timer2.
        /// </summary>
        private void MessageBox_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Button).Name.Contains("Right"))
            {
                // Cancel rules. DRAMTiming drops DRAM_Timings and resets WaitUIApply. IGP_Ratio
                // drops only IGP_Ratio. None drops Game_Boost, PELRAVEL_Fast_Boot and IGP_Ratio.
                // Any other wait state keeps the list.
                switch (DataCenter.WaitUIApply)
                {
                    case EnumWaitUIApply.DRAMTiming:
                        DataCenter.WaitUIApply = EnumWaitUIApply.None;
                        if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.DRAM_Timings))
                        {
                            int index = DataCenter.List_CC_Reboot_Features.IndexOf(EnumFeatures.DRAM_Timings);
                            DataCenter.List_CC_Reboot_Features.RemoveAt(index);
                        }
                        break;
                    case EnumWaitUIApply.IGP_Ratio:
                        if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.IGP_Ratio))
                        {
                            int index = DataCenter.List_CC_Reboot_Features.IndexOf(EnumFeatures.IGP_Ratio);
                            DataCenter.List_CC_Reboot_Features.RemoveAt(index);
                        }
                        break;
                    case EnumWaitUIApply.None:
                        if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.Game_Boost))
                        {
                            int index = DataCenter.List_CC_Reboot_Features.IndexOf(EnumFeatures.Game_Boost);
                            DataCenter.List_CC_Reboot_Features.RemoveAt(index);
                        }
                        if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.PELRAVEL_Fast_Boot))
                        {
                            int index = DataCenter.List_CC_Reboot_Features.IndexOf(EnumFeatures.PELRAVEL_Fast_Boot);
                            DataCenter.List_CC_Reboot_Features.RemoveAt(index);
                        }
                        if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.IGP_Ratio))
                        {
                            int index = DataCenter.List_CC_Reboot_Features.IndexOf(EnumFeatures.IGP_Ratio);
                            DataCenter.List_CC_Reboot_Features.RemoveAt(index);
                        }
                        break;
                    default:
                        break;
                }

                // On the fan page with overclock active, FanPage_Back is also called.
                if (DataCenter._CC_CurFeatures == EnumFeatures.FAN_Control && DataCenter.OCStatus)
                {
                    DataCenter._CC_FanControl.FanPage_Back();
                }

                ClearMessageBox();
                CloseMessageBox();
            }
            else if ((sender as Button).Name.Contains("Left"))
            {
                Mouse.OverrideCursor = Cursors.Wait;
                Button_MessageBox_Left.IsEnabled = false;
                Button_MessageBox_Right.IsEnabled = false;

                // Pending features are applied in this order, and each one overwrites WaitUIApply,
                // so the last applied decides the wait state. For example, Game_Boost and
                // IGP_Ratio both pending leave WaitUIApply at IGP_Ratio.
                if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.Game_Boost))
                {
                    Grid_MessageContent.Visibility = Visibility.Hidden;
                    Grid_Wait.Visibility = Visibility.Visible;
                    DataCenter.SM_CC_Engine.ApplyStatus = 0;
                    DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                    DataCenter._GameBoost.Apply_GameBoost_Setting();
                }
                if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.DRAM_Timings))
                {
                    Grid_MessageContent.Visibility = Visibility.Hidden;
                    Grid_Wait.Visibility = Visibility.Visible;
                    DataCenter.SM_CC_Engine.ApplyStatus = 0;
                    DataCenter.WaitUIApply = EnumWaitUIApply.DRAMTiming;
                    DataCenter._CC_DRAM_Timings.Apply_CC_DRAM_Timings(true);
                }
                if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.PELRAVEL_Fast_Boot))
                {
                    Grid_MessageContent.Visibility = Visibility.Hidden;
                    Grid_Wait.Visibility = Visibility.Visible;
                    DataCenter.SM_CC_Engine.ApplyStatus = 0;
                    DataCenter.WaitUIApply = EnumWaitUIApply.PELRAVEL_Fast_Boot;
                    DataCenter._Profile_Setting.Apply_FastBoot();
                }
                if (DataCenter.List_CC_Reboot_Features.Contains(EnumFeatures.IGP_Ratio))
                {
                    Grid_MessageContent.Visibility = Visibility.Hidden;
                    Grid_Wait.Visibility = Visibility.Visible;
                    DataCenter.SM_CC_Engine.ApplyStatus = 0;
                    DataCenter.WaitUIApply = EnumWaitUIApply.IGP_Ratio;
                    DataCenter._Profile_Setting.Apply_IGPRatio();
                }

                // For each feature page, SyncModeButton first switches to Customize. On non-Intel
                // boards, Process_Timer2 then waits on _AutoWati and applies on the UI thread;
                // elsewhere the apply step and the game-boost command run at once.
                if (DataCenter._CC_CurFeatures == EnumFeatures.Voltage)
                {
                    DataCenter.OC_ChangeMode = true;
                    SyncModeButton();
                    if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB)
                    {
                        // The worker blocks in WaitOne until SyncModeButton or Timer_Waiting sets
                        // _AutoWati, so the voltage apply follows the mode change.
                        Thread_Timer = new Thread(Process_Timer2);
                        Thread_Timer.Start();
                    }
                    else
                    {
                        // Direct path: voltages are applied first, then the booster value from the
                        // same section table as DisableGameBoost_Reboot is sent.
                        DataCenter._CC_MB_Voltage.Apply();

                        int iBooster = 0;
                        // Same OCSection/FirstSelectSection table; for example, OCSection 3 with
                        // FirstSelectSection 4 gives 2.
                        switch (DataCenter.OCSection)
                        {
                            case 2:
                            case 3:
                            case 4:
                            case 6:
                            case 7:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        iBooster = 0;
                                        break;
                                    case 4:
                                        iBooster = 2;
                                        break;
                                    case 5:
                                        iBooster = 3;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case 16:
                            case 32:
                            case 48:
                            case 64:
                            case 80:
                            case 96:
                            case 112:
                            case 128:
                            case 144:
                            case 160:
                            case 176:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        iBooster = 0;
                                        break;
                                    case 3:
                                        iBooster = 2;
                                        break;
                                    case 5:
                                        iBooster = 4;
                                        break;
                                    case 7:
                                        iBooster = 6;
                                        break;
                                    case 9:
                                        iBooster = 8;
                                        break;
                                    case 11:
                                        iBooster = 10;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            default:
                                iBooster = 0;
                                break;
                        }

                        byte[] JSON_Bytes = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", iBooster));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, JSON_Bytes.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

                        // After the command is sent, the status is cleared and the wait is marked
                        // as Game_Boost; the same two steps end each branch below.
                        DataCenter.SM_CC_Engine.ApplyStatus = 0;
                        DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                    }
                }
                else if (DataCenter._CC_CurFeatures == EnumFeatures.Prfile_Voltage)
                {
                    DataCenter.OC_ChangeMode = true;
                    SyncModeButton();
                    if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB)
                    {
                        Thread_Timer = new Thread(Process_Timer2);
                        Thread_Timer.Start();
                    }
                    else
                    {
                        // Profile voltages are applied before the booster command is sent.
                        DataCenter._Profile_Setting.Apply_ProfileVoltage();

                        int iBooster = 0;
                        // Table again: OCSection 176 with FirstSelectSection 11 gives 10, while an
                        // unlisted FirstSelectSection such as 2 leaves 0.
                        switch (DataCenter.OCSection)
                        {
                            case 2:
                            case 3:
                            case 4:
                            case 6:
                            case 7:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        iBooster = 0;
                                        break;
                                    case 4:
                                        iBooster = 2;
                                        break;
                                    case 5:
                                        iBooster = 3;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case 16:
                            case 32:
                            case 48:
                            case 64:
                            case 80:
                            case 96:
                            case 112:
                            case 128:
                            case 144:
                            case 160:
                            case 176:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        iBooster = 0;
                                        break;
                                    case 3:
                                        iBooster = 2;
                                        break;
                                    case 5:
                                        iBooster = 4;
                                        break;
                                    case 7:
                                        iBooster = 6;
                                        break;
                                    case 9:
                                        iBooster = 8;
                                        break;
                                    case 11:
                                        iBooster = 10;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            default:
                                iBooster = 0;
                                break;
                        }

                        byte[] JSON_Bytes = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", iBooster));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, JSON_Bytes.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

                        DataCenter.SM_CC_Engine.ApplyStatus = 0;
                        DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                    }
                }
                else if (DataCenter._CC_CurFeatures == EnumFeatures.CPU_Frequency)
                {
                    DataCenter.OC_ChangeMode = true;
                    SyncModeButton();
                    if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB)
                    {
                        Thread_Timer = new Thread(Process_Timer2);
                        Thread_Timer.Start();
                    }
                    else
                    {
                        // CPU frequency settings are applied before the booster command is sent.
                        DataCenter._CC_CPU_Frequency.Apply();

                        int iBooster = 0;
                        // Table again: OCSection 6 with FirstSelectSection 5 gives 3.
                        switch (DataCenter.OCSection)
                        {
                            case 2:
                            case 3:
                            case 4:
                            case 6:
                            case 7:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        iBooster = 0;
                                        break;
                                    case 4:
                                        iBooster = 2;
                                        break;
                                    case 5:
                                        iBooster = 3;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case 16:
                            case 32:
                            case 48:
                            case 64:
                            case 80:
                            case 96:
                            case 112:
                            case 128:
                            case 144:
                            case 160:
                            case 176:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        iBooster = 0;
                                        break;
                                    case 3:
                                        iBooster = 2;
                                        break;
                                    case 5:
                                        iBooster = 4;
                                        break;
                                    case 7:
                                        iBooster = 6;
                                        break;
                                    case 9:
                                        iBooster = 8;
                                        break;
                                    case 11:
                                        iBooster = 10;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            default:
                                iBooster = 0;
                                break;
                        }

                        byte[] JSON_Bytes = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", iBooster));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, JSON_Bytes.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

                        DataCenter.SM_CC_Engine.ApplyStatus = 0;
                        DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                    }
                }
                else if (DataCenter._CC_CurFeatures == EnumFeatures.FAN_Control)
                {
                    // On the fan page, only an active overclock goes through the mode switch.
                    // Otherwise the fan tune is applied and the box closes at once.
                    if (DataCenter.OCStatus)
                    {
                        DataCenter.OC_ChangeMode = true;
                        SyncModeButton();
                        if (!DataCenter.PlatformInfo.CPUInfo.IsIntel && DataCenter.SupportMB)
                        {
                            Thread_Timer = new Thread(Process_Timer2);
                            Thread_Timer.Start();
                        }
                        else
                        {
                            int iBooster = 0;
                            // The fan page sends only the booster value, with no other apply step.
                            // For example, OCSection 7 with FirstSelectSection 1 sends 0.
                            switch (DataCenter.OCSection)
                            {
                                case 2:
                                case 3:
                                case 4:
                                case 6:
                                case 7:
                                    switch (DataCenter.FirstSelectSection)
                                    {
                                        case 1:
                                            iBooster = 0;
                                            break;
                                        case 4:
                                            iBooster = 2;
                                            break;
                                        case 5:
                                            iBooster = 3;
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                case 16:
                                case 32:
                                case 48:
                                case 64:
                                case 80:
                                case 96:
                                case 112:
                                case 128:
                                case 144:
                                case 160:
                                case 176:
                                    switch (DataCenter.FirstSelectSection)
                                    {
                                        case 1:
                                            iBooster = 0;
                                            break;
                                        case 3:
                                            iBooster = 2;
                                            break;
                                        case 5:
                                            iBooster = 4;
                                            break;
                                        case 7:
                                            iBooster = 6;
                                            break;
                                        case 9:
                                            iBooster = 8;
                                            break;
                                        case 11:
                                            iBooster = 10;
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                default:
                                    iBooster = 0;
                                    break;
                            }

                            byte[] JSON_Bytes = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", iBooster));
                            Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + JSON_Bytes.Length);
                            Array.Copy(JSON_Bytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, JSON_Bytes.Length);
                            C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

                            DataCenter.SM_CC_Engine.ApplyStatus = 0;
                            DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                        }
                    }
                    else
                    {
                        // No overclock: the fan tune is applied, its warning hidden, and the box
                        // closed.
                        DataCenter._CC_FanControl.ApplyFanTune();
                        DataCenter._CC_FanControl.Border_Warning.Visibility = Visibility.Hidden;
                        ClearMessageBox();
                        CloseMessageBox();
                    }
                }
                else
                {
                    // Any other page only logs and marks WaitUIApply as Game_Boost.
                    DataCenter.Print("Can't find DataCenter._CC_CurFeatures");
                    DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                }
            }
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Opens the link through the Windows Launcher. The returned operation is not awaited,
            // so only a synchronous failure reaches the catch, which falls back to Process.Start
            // with the original URI text.
            try { var uri = Launcher.LaunchUriAsync(e.Uri); } catch (Exception ex) { DataCenter.Print(ex.Message); Process.Start(e.Uri.OriginalString); }
            // Marking the event handled stops WPF from trying to navigate on its own.
            e.Handled = true;
        }

        private void Btn_Notify_OK_Click(object sender, RoutedEventArgs e)
        {
            // Closes the notification, then sends the main window a fixed eight-byte command with
            // a UTF-8 name appended from offset 8.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            Grid_Notify_Content.Visibility = Visibility.Hidden;
            byte[] por = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x05 };
            byte[] nohandle = Encoding.UTF8.GetBytes("Cooling Wizard");
            Array.Resize(ref por, 8 + nohandle.Length);
            Array.Copy(nohandle, 0, por, 8, nohandle.Length);
            DataCenter.Transfer_ToUI("MainUI", por);
        }

        //-------------- OC_Assist_---------------
        private void Process_Timer2()
        {
            // Worker started from MessageBox_Click. It blocks until _AutoWati is set, meaning the
            // mode switch is done or needed no wait. It then queues the feature apply and the
            // game-boost command to the UI thread, and ends.
            _AutoWati.WaitOne();

            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                // The current feature page decides what is applied; the booster table is the same
                // in every case.
                switch (DataCenter._CC_CurFeatures)
                {
                    case EnumFeatures.Voltage:
                        DataCenter._CC_MB_Voltage.Apply();

                        int iBooster = 0;
                        // For example, OCSection 4 with FirstSelectSection 5 sends
                        // "SetGameBoost;3".
                        switch (DataCenter.OCSection)
                        {
                            case 2:
                            case 3:
                            case 4:
                            case 6:
                            case 7:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        iBooster = 0;
                                        break;
                                    case 4:
                                        iBooster = 2;
                                        break;
                                    case 5:
                                        iBooster = 3;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case 16:
                            case 32:
                            case 48:
                            case 64:
                            case 80:
                            case 96:
                            case 112:
                            case 128:
                            case 144:
                            case 160:
                            case 176:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        iBooster = 0;
                                        break;
                                    case 3:
                                        iBooster = 2;
                                        break;
                                    case 5:
                                        iBooster = 4;
                                        break;
                                    case 7:
                                        iBooster = 6;
                                        break;
                                    case 9:
                                        iBooster = 8;
                                        break;
                                    case 11:
                                        iBooster = 10;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            default:
                                iBooster = 0;
                                break;
                        }

                        byte[] JSON_Bytes = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", iBooster));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, JSON_Bytes.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

                        DataCenter.SM_CC_Engine.ApplyStatus = 0;
                        DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                        break;
                    case EnumFeatures.Prfile_Voltage:
                        DataCenter._Profile_Setting.Apply_ProfileVoltage();

                        int iBooster2 = 0;
                        // For example, OCSection 16 with FirstSelectSection 3 gives 2.
                        switch (DataCenter.OCSection)
                        {
                            case 2:
                            case 3:
                            case 4:
                            case 6:
                            case 7:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        iBooster2 = 0;
                                        break;
                                    case 4:
                                        iBooster2 = 2;
                                        break;
                                    case 5:
                                        iBooster2 = 3;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case 16:
                            case 32:
                            case 48:
                            case 64:
                            case 80:
                            case 96:
                            case 112:
                            case 128:
                            case 144:
                            case 160:
                            case 176:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        iBooster2 = 0;
                                        break;
                                    case 3:
                                        iBooster2 = 2;
                                        break;
                                    case 5:
                                        iBooster2 = 4;
                                        break;
                                    case 7:
                                        iBooster2 = 6;
                                        break;
                                    case 9:
                                        iBooster2 = 8;
                                        break;
                                    case 11:
                                        iBooster2 = 10;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            default:
                                iBooster2 = 0;
                                break;
                        }

                        byte[] JSON_Bytes2 = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", iBooster2));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + JSON_Bytes2.Length);
                        Array.Copy(JSON_Bytes2, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, JSON_Bytes2.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

                        DataCenter.SM_CC_Engine.ApplyStatus = 0;
                        DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                        break;
                    case EnumFeatures.CPU_Frequency:
                        DataCenter._CC_CPU_Frequency.Apply();

                        int iBooster3 = 0;
                        // For example, OCSection 2 with FirstSelectSection 3 is not in the short
                        // table, so the value stays 0.
                        switch (DataCenter.OCSection)
                        {
                            case 2:
                            case 3:
                            case 4:
                            case 6:
                            case 7:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        iBooster3 = 0;
                                        break;
                                    case 4:
                                        iBooster3 = 2;
                                        break;
                                    case 5:
                                        iBooster3 = 3;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case 16:
                            case 32:
                            case 48:
                            case 64:
                            case 80:
                            case 96:
                            case 112:
                            case 128:
                            case 144:
                            case 160:
                            case 176:
                                switch (DataCenter.FirstSelectSection)
                                {
                                    case 1:
                                        iBooster3 = 0;
                                        break;
                                    case 3:
                                        iBooster3 = 2;
                                        break;
                                    case 5:
                                        iBooster3 = 4;
                                        break;
                                    case 7:
                                        iBooster3 = 6;
                                        break;
                                    case 9:
                                        iBooster3 = 8;
                                        break;
                                    case 11:
                                        iBooster3 = 10;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            default:
                                iBooster3 = 0;
                                break;
                        }

                        byte[] JSON_Bytes3 = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", iBooster3));
                        Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + JSON_Bytes3.Length);
                        Array.Copy(JSON_Bytes3, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, JSON_Bytes3.Length);
                        C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

                        DataCenter.SM_CC_Engine.ApplyStatus = 0;
                        DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                        break;
                    case EnumFeatures.FAN_Control:
                        // On the fan page with overclock active only the booster command is sent;
                        // without overclock the fan tune is applied and the box closed.
                        if (DataCenter.OCStatus)
                        {
                            int iBooster4 = 0;
                            switch (DataCenter.OCSection)
                            {
                                case 2:
                                case 3:
                                case 4:
                                case 6:
                                case 7:
                                    switch (DataCenter.FirstSelectSection)
                                    {
                                        case 1:
                                            iBooster4 = 0;
                                            break;
                                        case 4:
                                            iBooster4 = 2;
                                            break;
                                        case 5:
                                            iBooster4 = 3;
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                case 16:
                                case 32:
                                case 48:
                                case 64:
                                case 80:
                                case 96:
                                case 112:
                                case 128:
                                case 144:
                                case 160:
                                case 176:
                                    switch (DataCenter.FirstSelectSection)
                                    {
                                        case 1:
                                            iBooster4 = 0;
                                            break;
                                        case 3:
                                            iBooster4 = 2;
                                            break;
                                        case 5:
                                            iBooster4 = 4;
                                            break;
                                        case 7:
                                            iBooster4 = 6;
                                            break;
                                        case 9:
                                            iBooster4 = 8;
                                            break;
                                        case 11:
                                            iBooster4 = 10;
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                default:
                                    iBooster4 = 0;
                                    break;
                            }

                            byte[] JSON_Bytes4 = System.Text.Encoding.UTF8.GetBytes(string.Format(DataCenter.TheCulture, "SetGameBoost;{0}", iBooster4));
                            Array.Resize(ref DataCenter.CMD_CC_Engine_TransferCMD, 8 + JSON_Bytes4.Length);
                            Array.Copy(JSON_Bytes4, 0, DataCenter.CMD_CC_Engine_TransferCMD, 8, JSON_Bytes4.Length);
                            C_Client.SendData(9999, DataCenter.CMD_CC_Engine_TransferCMD);

                            DataCenter.SM_CC_Engine.ApplyStatus = 0;
                            DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                        }
                        else
                        {
                            DataCenter._CC_FanControl.ApplyFanTune();
                            DataCenter._CC_FanControl.Border_Warning.Visibility = Visibility.Hidden;
                            ClearMessageBox();
                            CloseMessageBox();
                        }
                        break;
                    default:
                        DataCenter.Print("Can't find DataCenter._CC_CurFeatures");
                        DataCenter.WaitUIApply = EnumWaitUIApply.Game_Boost;
                        break;
                }
            }));
        }

        /// <summary>
        /// Starts one of the two wait timers and resets _AutoWati, so Process_Timer2 waits for it.
        /// Index 0 starts DT_Waiting with a fresh tick count, 1 starts PBO_Waiting, and any other
        /// value only resets the event.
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
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs every 600 ms after StartTimer(0). With board support, it refreshes engine data and
        /// finishes once ApplyStatus is positive after enough ticks: it stops the timer, hides the
        /// wait grid and mask, and sets _AutoWati. On graphics-only IsNaviControl systems it
        /// finishes on the first tick, after a 1.25 s pause.
        /// </summary>
        private void Timer_Waiting(object sender, EventArgs e)
        {
            if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready)
            {
                var retries = 0;

                // Up to 10 requests with 200 ms sleeps within one tick, on the UI thread. The
                // DispatcherTimer does not raise another tick until this one returns.
                while (retries < 10)
                {
                    try
                    {
                        ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                        if (ByteBuffer != null && ByteBuffer.Length > 1)
                        {
                            DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(ByteBuffer));
                            if (DataCenter.SM_CC_Engine == null)
                            {
                                DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                            }

                            if (DataCenter.SM_CC_Engine.MBSupport > 0)
                            {
                                break;
                            }
                        }
                        else
                        {
                            DataCenter.Print("ByteBuffer.Length fail ");
                        }
                    }
                    catch (Exception e1)
                    {
                        DataCenter.Print("PreLoading CC_Engine fail : " + e1.Message);
                    }

                    // 延遲重試請添加睡眠時間
                    try
                    {
                        retries++;
                        Thread.Sleep(200);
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
                }

                // A positive ApplyStatus counts only once iModeChange exceeds the delay count: 1
                // with IsNaviControl, else 0. Without IsNaviControl, tick 1 (count 0) resets
                // ApplyStatus and tick 2 (count 1) can finish, at about 1.2 s. With it, tick 3 is
                // the earliest. Each tick reloads SM_CC_Engine, so the reset matters only when the
                // reload fails.
                if (DataCenter.SM_CC_Engine.ApplyStatus > 0)
                {
                    int iDelayCount = (DataCenter.IsNaviControl) ? 1 : 0;
                    if (iModeChange > iDelayCount)
                    {
                        DataCenter.WaitUIApply = EnumWaitUIApply.None;
                        DT_Waiting.Stop();
                        Grid_Wait.Visibility = Visibility.Hidden;
                        if (Grid_UC_Profile_Setting.Visibility != System.Windows.Visibility.Visible)
                        {
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        }
                        _AutoWati.Set();
                    }
                    else
                    {
                        DataCenter.SM_CC_Engine.ApplyStatus = 0;
                    }
                }
                iModeChange++;
            }
            else if (DataCenter.IsNaviControl)
            {
                // Graphics-only path: the UI thread is blocked for 1250 ms, then the wait finishes
                // without polling.
                Thread.CurrentThread.Join(1250);
                DataCenter.WaitUIApply = EnumWaitUIApply.None;
                DT_Waiting.Stop();
                Grid_Wait.Visibility = Visibility.Hidden;
                if (Grid_UC_Profile_Setting.Visibility != System.Windows.Visibility.Visible)
                {
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }
                _AutoWati.Set();
            }
        }

        /// <summary>
        /// Runs every 600 ms after StartTimer(1). It refreshes engine data like Timer_Waiting and
        /// finishes as soon as OtherStatus[0] is positive, with no tick counting and no ApplyStatus
        /// check.
        /// </summary>
        private void Timer_PBOWaiting(object sender, EventArgs e)
        {
            if (DataCenter.SupportMB && DataCenter.SM_CC_Engine_Ready)
            {
                var retries = 0;

                while (retries < 10)
                {
                    try
                    {
                        ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                        if (ByteBuffer != null && ByteBuffer.Length > 1)
                        {
                            DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(ByteBuffer));
                            if (DataCenter.SM_CC_Engine == null)
                            {
                                DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                            }

                            if (DataCenter.SM_CC_Engine.MBSupport > 0)
                            {
                                break;
                            }
                        }
                        else
                        {
                            DataCenter.Print("ByteBuffer.Length fail ");
                        }
                    }
                    catch (Exception e1)
                    {
                        DataCenter.Print("PreLoading CC_Engine fail : " + e1.Message);
                    }

                    // 延遲重試請添加睡眠時間
                    try
                    {
                        retries++;
                        Thread.Sleep(200);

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
                }

                if (DataCenter.SM_CC_Engine.OtherStatus[0] > 0)
                {
                    PBO_Waiting.Stop();
                    Grid_Wait.Visibility = Visibility.Hidden;
                    if (Grid_UC_Profile_Setting.Visibility != System.Windows.Visibility.Visible)
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }
                    _AutoWati.Set();
                }
            }
        }
        #endregion

    }
}
