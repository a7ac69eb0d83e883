/*
 * Shows a short on-screen notice for an AI Engine scenario and closes itself when its animation
 * ends. The constructor reads the board model, language and theme. The model decides which header
 * element is visible and, through is1T41, which performance labels runMode picks. runMode gathers
 * up to four setting labels for scenario 1 to 5 from registry flags and resource strings;
 * showStoryboardCount then writes them into textBlock1 onward and starts the storyboard that
 * matches the item count. The layout, location, state, size and display-setting handlers all call
 * SizeChange, which pins the window to the primary screen's corner and rescales UxVB, and a
 * separate static helper compares dotted version strings.
 */
using NamedPipeClientLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;

using Microsoft.Win32;
using static NamedPipeClientLib.NativeNamedPipeClient;
using System.Windows.Interop;
namespace ZalroVia
{
    /// <summary>
    /// AL_WindowM.xaml 的互動邏輯
    /// </summary>
    public partial class AI_WindowM : Window
    {
        /// <summary>
        /// Holds whichever storyboard showStoryboardCount or testOSD last started, not only the
        /// meeting one; its Completed handler closes the window.
        /// </summary>
        Storyboard uxMeetingSP;
        #region 無法被選取和鍵盤鍵操作
        /// <summary>
        /// Index passed to GetWindowLong and SetWindowLong to read and write the extended window
        /// style; the two flags below are bits inside that style.
        /// </summary>
        const int GWL_EXSTYLE = -20;
        const int WS_EX_TOOLWINDOW = 0x0080;
        const int WS_EX_APPWINDOW = 0x40000;

        /// <summary>
        /// Imported by ordinal rather than by name; GetThemeFromSystem is its only caller here.
        /// </summary>
        [DllImport("UXTheme.dll", SetLastError = true, EntryPoint = "#138")]
        public static extern bool ShouldSystemUseDarkMode();

        [DllImport("user32.dll")]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Maps the operating system's dark-mode answer to the theme codes passed to
        /// ChangeUI_Color: 2 for dark, 1 for light, the same codes the constructor uses for the
        /// saved "Dark" value and for the default.
        /// </summary>
        public static int GetThemeFromSystem()
        {
            if (ShouldSystemUseDarkMode())
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }
        /// <summary>
        /// Set by the constructor from the board name; runMode reads it to choose between Extreme
        /// Performance and Balanced or Endurance and, in scenario 5, between the power-dependent
        /// labels and between the two titles.
        /// </summary>
        private Boolean is1T41 = true;
        #endregion
        public AI_WindowM()
        {
            // The base board name is read before InitializeComponent and decides which image and
            // which performance labels are used. The key is opened read-only, and
            // OpenSubKey returns null if that key cannot be opened.
            String strModel = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("HARDWARE\\DESCRIPTION\\System\\BIOS", false).GetValue("BaseBoardProduct").ToString();
            // Must run before named elements such as uxOSD_aiengine and textBlock are touched,
            // since they are created here.
            InitializeComponent();
            UC_Dynamic.C_Localization.ChangeToSelectedLanguage(UC_Dynamic.C_Localization.GetCurrentUILanguageResourceName(true), this);

            Boolean bIsExist;
            // The theme name is read through NativeNamedPipeClient.ReadRegistry, the same helper
            // runMode uses for its flags.
            String themeStr = NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center M\\", "CurrentTheme", out bIsExist);

            // Any saved value other than "Dark" or "System", including a missing one, keeps the
            // light code 1; "System" asks the OS once, while the window is built, so a later OS
            // switch is not followed.
            int nTheme = 1;
            switch (themeStr)
            {
                case "Dark":
                    nTheme = 2;
                    break;
                case "System":
                    nTheme = GetThemeFromSystem();
                    break;
            }
            UC_Dynamic.C_Localization.ChangeUI_Color(nTheme, this);

            // A board name containing "1T41" shows uxOSD_aiengine and any other shows
            // uxOSD_aiengineNot; the result is also kept in is1T41 for runMode.
            if (strModel.Contains("1T41"))
            {
                uxOSD_aiengine.Visibility = Visibility.Visible;
                is1T41 = true;
            }
            else
            {
                uxOSD_aiengineNot.Visibility = Visibility.Visible;
                is1T41 = false;
            }

            // Every layout pass re-runs SizeChange, so the box size follows the window's current
            // ActualWidth and ActualHeight.
            LayoutUpdated += new EventHandler(AI_WindowM_LayoutUpdated);
            // SourceInitialized is the first point where the window handle exists, so the taskbar
            // style is applied there rather than in the constructor.
            SourceInitialized += AI_WindowM_SourceInitialized;

            // This is a static event. The window removes its handler when it closes, so the
            // handler does not keep a reference to the closed window.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged; ;
            Closed += (s, e) => Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;
        }
        /// <summary>
        /// DisplaySettingsChanged may be raised on a thread other than the window's, so the call is
        /// marshalled with Invoke because SizeChange reads and sets WPF properties; Invoke blocks
        /// the raising thread until it is done.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            // Call SizeChange again when display settings are changed dynamically
            Dispatcher.Invoke(() => SizeChange());
        }
        private void AI_WindowM_SourceInitialized(object sender, EventArgs e)
        {
            // The handle is valid here because SourceInitialized fires after the HWND is created
            // and before the window is first shown.
            IntPtr handle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            // Reads, edits and writes back the whole extended style so that other bits already set
            // on the window are kept.
            int exStyle = GetWindowLong(handle, GWL_EXSTYLE);
            exStyle &= ~WS_EX_APPWINDOW; // 移除任務欄顯示
            exStyle |= WS_EX_TOOLWINDOW; // 隱藏在工作管理員及Alt+Tab鍵中
            SetWindowLong(handle, GWL_EXSTYLE, exStyle);
        }
        /// <summary>
        /// This handler and the location, state and size handlers below all do the same thing, so
        /// any geometry change re-pins the window and rescales UxVB.
        /// </summary>
        private void AI_WindowM_LayoutUpdated(object sender, EventArgs e)
        {
            SizeChange();
        }
        private void AI_WindowM_LocationChanged(object sender, EventArgs e)
        {
            SizeChange();
        }
        private void AI_WindowM_StateChanged(object sender, EventArgs e)
        {
            SizeChange();
        }

        private void AI_WindowM_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SizeChange();
        }
        /// <summary>
        /// Builds the item list for scenario index 1 to 5, sets the title in textBlock, then hands
        /// the list to showStoryboardCount; any other index leaves the title unchanged and plays
        /// the zero-item storyboard. Each setting item is added when its AI Engine registry value
        /// is "1" or when ReadRegistry reports false through its out flag, and list order decides
        /// which text block shows it. Example: scenario 3 with all four flags "1" yields four items
        /// and the uxGamingSP storyboard.
        /// </summary>
        public void runMode(int index)
        {
            Boolean result = false;
            Boolean bPerformaceFlag = true;
            Boolean bLightingFlag = true;
            // bAudioFlag is the only one of the three flags that the ObnenexSupport check below
            // can clear.
            Boolean bAudioFlag = true;

            // A null or missing value fails the "1" comparison below and so also turns these audio
            // items off.
            String strRegTemp = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                                           "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center M\\Component\\Obnenex\\",
                                                           "ObnenexSupport", out result);
            // Audio items for the gaming, work, meeting and entertainment scenarios need
            // ObnenexSupport to be exactly "1", on top of their own AI Engine flag. The office
            // scenario does not check this flag.
            if (!"1".Equals(strRegTemp))
            {
                bAudioFlag = false;
            }

            // Collects display labels in the order they will fill textBlock1, textBlock2 and so
            // on.
            List<String> ListItem = new List<string> ();
            switch (index)
            {
                // Scenario 1: performance, color-cycle lighting and gaming audio, titled
                // Intelligent Gaming; on a 1T41 board the performance label is Extreme
                // Performance, otherwise Balanced.
                case 1:
                    strRegTemp = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                                         "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center M\\Component\\AI Engine",
                                                         "Performance", out result);
                    // The item is shown when the value is "1" or when the read's out flag is
                    // false, so only a value that is read and is not "1" hides it; every AI Engine
                    // key below uses the same test.
                    if (strRegTemp == "1" || !result)
                    {
                        if (bPerformaceFlag)
                        {
                            //1T41
                            if (is1T41)
                            {
                                String ExtremePerformanceLabel = "";
                                // Each label comes from the window's resources so it follows the
                                // selected language; the English text in the catch is used only if
                                // the lookup or the string cast throws.
                                try
                                {
                                    ExtremePerformanceLabel = (String)TryFindResource("Str_Scenario_ExtremePerformance");
                                    ListItem.Add(ExtremePerformanceLabel);
                                    
                                }
                                catch
                                {
                                    ListItem.Add("Extreme Performance");
                                }
                            }
                            else
                            {
                                String Balanced = "" ;
                                try
                                {
                                    Balanced = (String)TryFindResource("Str_Scenario_Balanced");
                                    ListItem.Add(Balanced);
                                }
                                catch
                                {
                                    ListItem.Add("Balanced");
                                }
                            }
                        }
                    }

                    strRegTemp = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                                         "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center M\\Component\\AI Engine",
                                                         "Lighting", out result);
                    // Lighting here uses the color-cycle label; bLightingFlag starts true, so in
                    // practice the registry test alone decides.
                    if (strRegTemp == "1" || !result)
                    {
                        if (bLightingFlag)
                        {
                            String LightingText = "";
                            try
                            {
                                LightingText = (String)TryFindResource("LightingCC");   //Lighting : Color Cycle
                                ListItem.Add(LightingText);
                            }
                            catch
                            {
                                ListItem.Add("Lighting Color Cycle");
                            }
                        }
                    }

                    strRegTemp = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                                         "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center M\\Component\\AI Engine",
                                                         "Audio", out result);
                    // Audio needs both the registry test and bAudioFlag, which the ObnenexSupport
                    // check set earlier.
                    if (strRegTemp == "1" || !result)
                    {
                        if (bAudioFlag)
                        {
                            String AudioLable = "";
                            try
                            {
                                AudioLable = (String)TryFindResource("AudioGP");  //Audio : Gaming Profile
                                ListItem.Add(AudioLable);

                            }
                            catch
                            {
                                ListItem.Add("Audio : Gaming Profile");
                            }
                        }
                    }
                    // The title goes to textBlock, which is separate from the numbered item blocks
                    // and does not count toward the storyboard choice.
                    strRegTemp = "";
                    try
                    {
                        strRegTemp = (String)TryFindResource("IntelligentG");
                        textBlock.Text = strRegTemp;
                    }
                    catch
                    {
                        textBlock.Text = "Intelligent Gaming";
                    }
                    break;

                // Scenario 2: Extreme Performance on 1T41 or Endurance otherwise, steady lighting
                // and music audio, titled Intelligent Work.
                case 2:
                    strRegTemp = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                                         "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center M\\Component\\AI Engine",
                                                         "Performance", out result);
                    if (strRegTemp == "1" || !result)
                    {
                        if (bPerformaceFlag)
                        {
                            //1T41
                            if (is1T41)
                            {
                                String ExtremePerformanceLabel = "";
                                try
                                {
                                    ExtremePerformanceLabel = (String)TryFindResource("Str_Scenario_ExtremePerformance");
                                    ListItem.Add(ExtremePerformanceLabel);

                                }
                                catch
                                {
                                    ListItem.Add("Extreme Performance");
                                }
                            }
                            else
                            {
                                String Endurance = "";
                                try
                                {
                                    Endurance = (String)TryFindResource("Endurance");
                                    ListItem.Add(Endurance);
                                }
                                catch
                                {
                                    ListItem.Add("Endurance");
                                }
                            }
                        }
                    }

                    strRegTemp = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                                         "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center M\\Component\\AI Engine",
                                                         "Lighting", out result);
                    if (strRegTemp == "1" || !result)
                    {
                        if (bLightingFlag)
                        {
                            String LightingText = "";
                            try
                            {
                                LightingText = (String)TryFindResource("LightingS");   //Lighting : Steady
                                ListItem.Add(LightingText);
                            }
                            catch
                            {
                                ListItem.Add("Lighting Steady");
                            }
                        }
                    }
                    strRegTemp = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                                         "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center M\\Component\\AI Engine",
                                                         "Audio", out result);
                    if (strRegTemp == "1" || !result)
                    {
                        if (bAudioFlag)
                        {
                            String AudioLable = "";
                            try
                            {
                                AudioLable = (String)TryFindResource("AudioMP");  //Audio : Music Profile
                                ListItem.Add(AudioLable);

                            }
                            catch
                            {
                                ListItem.Add("Audio: Music Profile");
                            }
                        }
                    }
                    strRegTemp = "";
                    try
                    {
                        strRegTemp = (String)TryFindResource("IntelligentW");
                        textBlock.Text = strRegTemp;
                    }
                    catch
                    {
                        textBlock.Text = "Intelligent Work";
                    }
                    break;

                // Scenario 3 uses fixed English labels with no resource lookup, adds a Visual
                // item, and does not require ObnenexSupport or bAudioFlag for its audio item, so
                // up to four items can appear.
                case 3:
                    strRegTemp = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                                         "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center M\\Component\\AI Engine",
                                                         "Performance", out result);
                    if (strRegTemp == "1" || !result)
                    {
                        String Balanced = "";
                        try
                        {
                            Balanced = (String)TryFindResource("Str_Scenario_Balanced");
                            ListItem.Add(Balanced);
                        }
                        catch
                        {
                            ListItem.Add("Balanced");
                        }
                    }

                    strRegTemp = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                                         "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center M\\Component\\AI Engine",
                                                         "Lighting", out result);
                    if (strRegTemp == "1" || !result)
                    {
                        ListItem.Add("Lighting: Single Color");
                    }
                    strRegTemp = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                                         "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center M\\Component\\AI Engine",
                                                         "Visual", out result);
                    if (strRegTemp == "1" || !result)
                    {
                        ListItem.Add("True Color: Anti-blue");
                    }
                    strRegTemp = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                                         "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center M\\Component\\AI Engine",
                                                         "Audio", out result);
                    if (strRegTemp == "1" || !result)
                    {
                        ListItem.Add("Audio: Music Profile");
                    }
                    // The title is fixed English, so unlike the other scenarios it does not change
                    // with the UI language.
                    textBlock.Text = "Intelligent Office";
                    break;

                // Scenario 4: Balanced, steady lighting and communication audio, always followed
                // by the noise cancellation item, titled Intelligent Meeting.
                case 4:
                    strRegTemp = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                                         "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center M\\Component\\AI Engine",
                                                         "Performance", out result);
                    if (strRegTemp == "1" || !result)
                    {
                        if (bPerformaceFlag)
                        {
                            String Balanced = "";
                            try
                            {
                                Balanced = (String)TryFindResource("Str_Scenario_Balanced");
                                ListItem.Add(Balanced);
                            }
                            catch
                            {
                                ListItem.Add("Balanced");
                            }
                        }
                    }

                    strRegTemp = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                                         "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center M\\Component\\AI Engine",
                                                         "Lighting", out result);
                    if (strRegTemp == "1" || !result)
                    {
                        if (bLightingFlag)
                        {
                            String LightingText = "";
                            try
                            {
                                LightingText = (String)TryFindResource("LightingS");   //Lighting : Steady
                                ListItem.Add(LightingText);
                            }
                            catch
                            {
                                ListItem.Add("Lighting Steady");
                            }
                        }
                    }
                    strRegTemp = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                                         "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center M\\Component\\AI Engine",
                                                         "Audio", out result);
                    if (strRegTemp == "1" || !result)
                    {
                        if (bAudioFlag)
                        {
                            String AudioLable = "";
                            try
                            {
                                AudioLable = (String)TryFindResource("AudioCom");
                                ListItem.Add(AudioLable);

                            }
                            catch
                            {
                                ListItem.Add("Audio: Communication");
                            }
                        }
                    }

                    // The noise cancellation line is added with no registry check, so this
                    // scenario always shows at least one item; with all three flags on it shows
                    // four and plays uxGamingSP.
                    strRegTemp = "";
                    try
                    {
                        strRegTemp = (String)TryFindResource("NoiseCO");
                        ListItem.Add(strRegTemp);
                    }
                    catch
                    {
                        ListItem.Add("AI Noise Cancellation Pro: On");
                    }
                    try
                    {
                        strRegTemp = (String)TryFindResource("IntelligentMeeting");
                        textBlock.Text = strRegTemp;
                    }
                    catch
                    {
                        textBlock.Text = "Intelligent Meeting";
                    }
                    break;
                // Scenario 5: the performance label depends on board and power, lighting is off
                // and audio uses the gaming profile; the title is Intelligent Light Gaming on 1T41
                // and Intelligent Entertainment otherwise.
                case 5:
                    strRegTemp = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                                         "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center M\\Component\\AI Engine",
                                                         "Performance", out result);
                    if (strRegTemp == "1" || !result)
                    {
                        if (bPerformaceFlag)
                        {
                            //1T41
                            if (is1T41)
                            {
                                // Power line status is checked once, when the list is built:
                                // Online gives Balanced, while Offline or Unknown gives Super
                                // Battery.
                                if (System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus == System.Windows.Forms.PowerLineStatus.Online)
                                {
                                    String Balanced = "";
                                    try
                                    {
                                        Balanced = (String)TryFindResource("Str_Scenario_Balanced");
                                        ListItem.Add(Balanced);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Balanced");
                                    }
                                }
                                else
                                {
                                    String SuperBattery = "";
                                    try
                                    {
                                        SuperBattery = (String)TryFindResource("Str_Scenario_SuperBattery");
                                        ListItem.Add(SuperBattery);
                                    }
                                    catch
                                    {
                                        ListItem.Add("Super Battery");
                                    }
                                }
                            }
                            else
                            {
                                String Endurance = "";
                                try
                                {
                                    Endurance = (String)TryFindResource("Endurance");
                                    ListItem.Add(Endurance);
                                }
                                catch
                                {
                                    ListItem.Add("Endurance");
                                }
                            }
                        }
                    }

                    strRegTemp = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                                         "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center M\\Component\\AI Engine",
                                                         "Lighting", out result);
                    if (strRegTemp == "1" || !result)
                    {
                        if (bLightingFlag)
                        {
                            String LightingText = "";
                            try
                            {
                                LightingText = (String)TryFindResource("LightingOff");   //Lighting : Off
                                ListItem.Add(LightingText);
                            }
                            catch
                            {
                                ListItem.Add("Lighting: Off");
                            }
                        }
                    }

                    strRegTemp = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.LocalMachine,
                                                         "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center M\\Component\\AI Engine",
                                                         "Audio", out result);
                    if (strRegTemp == "1" || !result)
                    {
                        if (bAudioFlag)
                        {
                            String AudioLable = "";
                            try
                            {
                                AudioLable = (String)TryFindResource("AudioGP");  //Audio : Gaming Profile
                                ListItem.Add(AudioLable);

                            }
                            catch
                            {
                                ListItem.Add("Audio : Gaming Profile");
                            }
                        }
                    }
                    strRegTemp = "";
                    if (is1T41)
                    {
                        try
                        {
                            strRegTemp = (String)TryFindResource("IntelligentLG");
                            textBlock.Text = strRegTemp;
                        }
                        catch
                        {
                            textBlock.Text = "Intelligent Light Gaming";
                        }
                    }
                    else
                    {
                        try
                        {
                            strRegTemp = (String)TryFindResource("IntelligentEntertainmentPRC");
                            textBlock.Text = strRegTemp;
                        }
                        catch
                        {
                            textBlock.Text = "Intelligent Entertainment";
                        }
                    }
                    break;
            }
            // An empty list is passed on too, and then the uxItem0SP storyboard starts, whose
            // completion closes the window.
            showStoryboardCount(ListItem);
        }
        /// <summary>
        /// Copies the list items into textBlock1 to textBlock6 in order, picks the storyboard by
        /// item count, and starts it; the storyboard's Completed event closes the window. Text
        /// blocks past the count keep whatever text they had.
        /// </summary>
        private void showStoryboardCount(List<String> ListItem )
        {
            List<String> templist = ListItem;
            int count = templist.Count();
            // The loop runs from 0 to count inclusive and maps step i to textBlock i and list
            // index i - 1, with step 0 falling to default. With three items, steps 1 to 3 fill
            // textBlock1 to textBlock3 and nothing else is touched.
            for (int i = 0; i <= count; i++) 
            {
                switch (i)
                {
                    case 1:
                        textBlock1.Text = templist[0];
                        break;
                    case 2:
                        textBlock2.Text = templist[1];
                        break;
                    case 3:
                        textBlock3.Text = templist[2];
                        break;
                    case 4:
                        textBlock4.Text = templist[3];
                        break;
                    case 5:
                        textBlock5.Text = templist[4];
                        break;
                    case 6:
                        textBlock6.Text = templist[5];
                        break;
                    default:
                        break;
                }
            }

            // Counts 0 to 6 each name a storyboard, and the names do not match the scenario: a
            // four-item meeting list plays uxGamingSP and a three-item list plays uxCreationSP.
            // FindResource throws if the named resource is absent.
            switch (count)
            {
                case 0:
                    uxMeetingSP = this.FindResource("uxItem0SP") as Storyboard;
                    break;
                case 1:
                    uxMeetingSP = this.FindResource("uxItem1SP") as Storyboard;
                    break;
                case 2:
                    uxMeetingSP = this.FindResource("uxItem2SP") as Storyboard;
                    break;
                case 3:
                    uxMeetingSP = this.FindResource("uxCreationSP") as Storyboard;
                    break;
                case 4:
                    uxMeetingSP = this.FindResource("uxGamingSP") as Storyboard;
                    break;
                case 5:
                    uxMeetingSP = this.FindResource("uxItem5SP") as Storyboard;
                    break;
                case 6:
                    uxMeetingSP = this.FindResource("uxMeetingSP") as Storyboard;
                    break;
                default:
                    break;

            }
            // The close handler is attached before Begin so it is in place when the animation
            // ends.
            uxMeetingSP.Completed += UxMeetingSP_Completed;
            uxMeetingSP.Begin();
        }
        /// <summary>
        /// Plays the four-item storyboard directly without building a list, so the text blocks keep
        /// their current text, and the window closes when it finishes.
        /// </summary>
        public void testOSD()
        {
            uxMeetingSP = this.FindResource("uxGamingSP") as Storyboard;
            uxMeetingSP.Completed += UxMeetingSP_Completed;
            uxMeetingSP.Begin();
        }
        /// <summary>
        /// Closing on completion ties the window's lifetime to a single run of the animation.
        /// </summary>
        private void UxMeetingSP_Completed(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Returns the horizontal device-pixel-per-DIP scale from the composition target, or 1 when
        /// the window has no presentation source yet, such as before it is shown.
        /// </summary>
        private double GetDpiScaleX()
        {
            var source = PresentationSource.FromVisual(this);
            return source?.CompositionTarget.TransformToDevice.M11 ?? 1;
        }
        /// <summary>
        /// Same as GetDpiScaleX but for the vertical scale, M22 of the device transform.
        /// </summary>
        private double GetDpiScaleY()
        {
            var source = PresentationSource.FromVisual(this);
            return source?.CompositionTarget.TransformToDevice.M22 ?? 1;
        }
        /// <summary>
        /// Moves the window to the primary screen's top-left corner and sizes UxVB as a square. The
        /// height is scaled from a 450-unit design at 1080 height, divided by the window-to-screen
        /// width ratio and reduced to 80 percent. Example: a 1920 by 1080 window on a 1920-wide
        /// screen gives factor 1, then 450, then 360, so UxVB becomes 360 by 360; a 960 by 540
        /// window gives factor 0.5, then 225, then 450 and again 360.
        /// </summary>
        void SizeChange()
        {
            double width = ActualWidth;
            double height = ActualHeight;
            this.Top = (double)System.Windows.Forms.Screen.PrimaryScreen.Bounds.Top;
            this.Left = (double)System.Windows.Forms.Screen.PrimaryScreen.Bounds.Left;

            // PrimaryScreenWidth is in WPF units, like ActualWidth, so factor is the share of the
            // primary screen's width that the window covers.
            var screenWidth = System.Windows.SystemParameters.PrimaryScreenWidth;
            var screenHeight = System.Windows.SystemParameters.PrimaryScreenHeight;


            double factor = width / screenWidth; // WPF 自動刷新不會即時更新 光靠這個數值改變還是沒效果，此動作是用來判斷

            double viewHeight = 450 * (height / 1080);   // 目前最大的設計尺寸是 450
            double viewFactorH = viewHeight / factor * 0.8;   // 判斷高度依照下面設計
            double viewWidth = viewFactorH ;             // 保持比例 1:1
            this.UxVB.Width = viewWidth;
            this.UxVB.Height = viewFactorH;
        }
    }
    /// <summary>
    /// Orders two dotted version strings numerically, component by component, through
    /// System.Version.
    /// </summary>
    public class VersionComparer
    {
        /// <summary>
        /// Returns a negative, zero or positive value as versionA is lower than, equal to or higher
        /// than versionB. Each string must parse as a Version of two to four parts, or the
        /// constructor throws. For example "1.2" against "1.10" is negative because 2 is less than
        /// 10, and "1.2" is lower than "1.2.0" because a missing build number counts as lower than
        /// 0.
        /// </summary>
        public static int CompareVersions(string versionA, string versionB)
        {
            System.Version v1 = new System.Version(versionA);
            System.Version v2 = new System.Version(versionB);

            return v1.CompareTo(v2);
        }
    }
}
