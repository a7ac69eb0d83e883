/*
 * Builds the initial state of the scenario-selection control from registry values, hardware
 * identifiers and platform settings. The constructor reads feature flags and levels from the
 * registry and picks the manual-mode layout from the locale id, writing registry values back
 * through a named-pipe client. It then decides battery-hybrid and surge visibility from the board
 * name and marketing model. It wires two timers, six background workers and WMI registry-change
 * watchers, and finally swaps the last frames of each mode's animation frame list between light
 * and dark image sets. InitializeComponent has to run before any named element is touched, and the
 * frame lists are trimmed at fixed indices only after InitList has run.
 */
namespace UC_Base_Module
{
    #region using
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using Microsoft.Win32;
    using CS_CommonAPI.GlobalHotkeyClasses;
    using CS_CommonAPI;
    using System.Threading;
    using System.Management;
    using Timer = System.Windows.Forms.Timer;
    using Application = System.Windows.Forms.Application;
#endregion

    /// <summary>
    /// UC_User_P_ScenarioIntelligent.xaml 的互動邏輯
    /// </summary>
    public partial class UC_User_P_ScenarioIntelligent : UserControl, INotifyPropertyChanged
    {
        #region Event
        /// <summary>
        /// Starts with an empty handler so the event can be raised without a null check, even when
        /// nothing has subscribed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        #endregion
        #region ShellCommand
        /// <summary>
        /// Command payloads marked readonly, so the array reference cannot be replaced, though the
        /// bytes inside it can still be written.
        /// </summary>
        readonly byte[] CMD_GetGameData = new byte[] { 0x00, 0x01 };
        readonly byte[] CMD_SetGameData = new byte[] { 0x00, 0x02 };
        #endregion
        #region Property
        /// <summary>
        /// One worker per mode. The constructor replaces each instance with a new worker that has
        /// progress reporting, cancellation and its three event handlers attached.
        /// </summary>
        BackgroundWorker Battery_bw = new BackgroundWorker();
        BackgroundWorker Performance_bw = new BackgroundWorker();
        BackgroundWorker Silent_bw = new BackgroundWorker();
        BackgroundWorker Balanced_bw = new BackgroundWorker();
        BackgroundWorker smart_bw = new BackgroundWorker();
        BackgroundWorker aca_bw = new BackgroundWorker();

        /// <summary>
        /// Full registry paths that include the hive name, which is the form Registry.GetValue and
        /// Registry.SetValue expect.
        /// </summary>
        string str_OnePELRAVEL_GeneralSetting_registry = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\GeneralSetting";
        string str_ACA_registry = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\IntelAudioService\Parameters";

        /// <summary>
        /// A Windows Forms timer, per the using alias, so its Tick is raised through the UI
        /// thread's message loop. The constructor gives it a 12-second interval and leaves it
        /// stopped.
        /// </summary>
        Timer ACA_Error_Timer = new Timer();

        /// <summary>
        /// Ambient images kept as three light variants followed by the matching three dark
        /// variants.
        /// </summary>
        BitmapImage acaImgQuite = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Ambient_47_3Light.png", UriKind.RelativeOrAbsolute));
        BitmapImage acaImgSilent = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Ambient_46Light.png", UriKind.RelativeOrAbsolute));
        BitmapImage acaImg = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Ambient_46_2Light.png", UriKind.RelativeOrAbsolute));
        BitmapImage acaImgQuiteDark = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Ambient_46_3Dark.png", UriKind.RelativeOrAbsolute));
        BitmapImage acaImgSilentDark = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Ambient_46_Dark.png", UriKind.RelativeOrAbsolute));
        BitmapImage acaImgDark = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Ambient_46_2Dark.png", UriKind.RelativeOrAbsolute));

        /// <summary>
        /// Locale id kept as text. The constructor fills it from the registry or from the current
        /// UI culture and compares it with the string "2052", so a value with padding or leading
        /// zeros would not match.
        /// </summary>
        string LCID = "";
        /// <summary>
        /// These visibility backing fields default to Collapsed, which also removes the element
        /// from layout. The two OC fields start Hidden instead, which keeps their space reserved
        /// while the element is invisible.
        /// </summary>
        private Visibility isSupportOC = Visibility.Collapsed;
        private Visibility visualQuite = Visibility.Collapsed;
        private Visibility isBatteryHybridModeSurge = Visibility.Collapsed;
        private Visibility isBatteryHybridModeSurgeText = Visibility.Collapsed;
        private Visibility isQuietModeVisual = Visibility.Collapsed;
        private Visibility isGPU_SupportOC = Visibility.Hidden;
        private Visibility isCPU_SupportOC = Visibility.Hidden;
        private Visibility surgVisiblity = Visibility.Collapsed;
        private bool isAC_mode = true;
        /// <summary>
        /// Stays 30 when the IntelligentPower registry value lies outside 0 to 4.
        /// </summary>
        private int powerValue = 30;
        /// <summary>
        /// Starts true, so the theme step at the end of the constructor enters its first branch and
        /// compares against DataCenter.IsDark.
        /// </summary>
        private bool uc_isDark = true;
        #endregion
        #region Constructor
        /// <summary>
        /// Steps run in a fixed order: registry flags, InitializeComponent, locale-dependent
        /// layout, hardware checks, timers and workers, per-platform frame adjustment, watchers,
        /// then the light or dark frame swap. That last step relies on flags set earlier, such as
        /// supportAi and supportManual.
        /// </summary>
        public UC_User_P_ScenarioIntelligent()
        {
            // Only a stored value of exactly 1 sets notShowOSD. Any other value, including -1,
            // leaves it as it was.
            if (1 == C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "IntelligentOSD"))
                this.notShowOSD = true;

            // Maps registry levels 0 to 4 onto 10 to 50 in steps of ten, that is (level + 1) * 10;
            // for example, level 3 gives 40. Values outside that range, such as -1, match no case
            // and keep the default of 30.
            int power = C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "IntelligentPower");
            switch(power)
            {
                case 0: 
                    this.powerValue =10; 
                    break;
                case 1: 
                    this.powerValue = 20;
                    break;
                case 2:
                    this.powerValue = 30;
                    break;
                case 3:
                    this.powerValue = 40;
                    break;
                case 4:
                    this.powerValue = 50;
                    break;
            }
            // Named elements such as Smart_Auto, uxManualTip and GameList_SP are created here, so
            // every access to them has to come after this call.
            this.InitializeComponent();
            // A non-blank version value switches both smart buttons to the AIEngine_Style resource
            // and label. It also sets supportAi, which later makes Smart_bmList use the AI frame
            // images instead of the smart ones.
            if(!String.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\AI Engine", "Version")))
            {
                // FindResource throws when the key cannot be found. The as-cast yields null when
                // the resource is not a Style, which would clear the buttons' style.
                Style style = this.FindResource("AIEngine_Style") as Style;
                this.Smart_Auto.Style = style;
                this.Smart_Auto.Content = "AI Engine";

                this.Smart_Auto1.Style = style;
                this.Smart_Auto1.Content = "AI Engine";
                supportAi = true;
            }

            int i = C_Registry.GetKeyIntValue(@"Component\Base Module\Manual", "PL1");
            string tmpData = i.ToString();

            bool lcidExists = false;
            // Reads the locale id through the named-pipe client. When the value is missing or
            // blank it falls back to the current UI culture; for example, a culture whose LCID is
            // 1033 yields the text "1033".
            this.LCID = NamedPipeClientLib.NativeNamedPipeClient.ReadRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\NB", "LCID_System", out lcidExists);
            if (string.IsNullOrWhiteSpace( this.LCID))
                LCID = System.Globalization.CultureInfo.CurrentUICulture.LCID.ToString();
            // Manual-mode handling runs only when PL1 exists, and the locale then chooses between
            // the manual layout and the alternative game list. Both non-manual paths write IsPRC
            // as "0".
            if (-1 != C_Registry.GetKeyIntValue(@"Component\Base Module\Manual", "PL1"))
            {
                if (LCID == "2052")
                {
                    // When Menu_Fan is blank, it is seeded with the current Default_Temp value. In
                    // this branch the pipe connection call comes before the write.
                    if(String.IsNullOrWhiteSpace(C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "Menu_Fan")))
                    {
                        string tmpData1 = C_Registry.GetKeyValue(@"Component\Base Module\Scenario\", "Default_Temp");
                        NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                        NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\Base Module\Scenario", "Menu_Fan", tmpData1);
                    }
                    // The Dynamic value only has to exist to set isSpciaManaul; its content is not
                    // checked.
                    if (-1 != C_Registry.GetKeyIntValue(@"Component\Base Module\Manual", "Dynamic"))
                    {
                        isSpciaManaul = true;
                    }
                    // supportManual is set only on this path. It later decides whether
                    // Silent_bmList is trimmed, refilled and shown in UxSilentImage; without it
                    // that list is left untouched.
                    supportManual = true;
                    this.uxBatteryTip.Visibility = Visibility.Collapsed;
                    this.uxManualTip.Visibility = Visibility.Visible;
                    // Sends the manual-on command under this component's id. The opposite branch
                    // sends the manual-off command, and the branch for a missing PL1 sends
                    // neither.
                    C_Client.SendData(DataCenter.ComponentID, CMD_ManualONCommand);
                    this.GameList_SP.Visibility = Visibility.Visible;
                    this.GameList_SP_Copy1.Visibility = Visibility.Collapsed;
                    
                }
                else
                {
                    // Hides the manual tip and shows the second game list in place of the first.
                    this.uxManualTip.Visibility = Visibility.Collapsed;
                    C_Client.SendData(DataCenter.ComponentID, CMD_ManualOFCommand);
                    this.GameList_SP.Visibility = Visibility.Collapsed;
                    this.GameList_SP_Copy1.Visibility = Visibility.Visible;
                    NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\NB", "IsPRC", "0");
                }
            }
            else
            {
                // With no PL1 value the layout matches the non-manual branch above, but no command
                // is sent.
                this.uxManualTip.Visibility = Visibility.Collapsed;
                this.GameList_SP.Visibility = Visibility.Collapsed;
                this.GameList_SP_Copy1.Visibility = Visibility.Visible;
                NamedPipeClientLib.NativeNamedPipeClient.WriteRegistry(NamedPipeClientLib.NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\NB", "IsPRC", "0");
            }

            // Takes the text after the last dot of the BIOS version and shows the quiet visual
            // when it parses to more than 112. For example, "X.113" gives 113 and shows it, while
            // "X.112" does not. A version with no dot uses the whole string, and an empty value
            // fails to parse and leaves the visual collapsed.
            string bios_number = Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS" , "BIOSVersion", "").ToString();
            string[] array = bios_number.Split('.');
            string temp_bios = array.Last<string>();
            int num;
           
            if (int.TryParse(temp_bios, out num))
            {
                if (num > 112)
                {
                    this.VisualQuite = Visibility.Visible;
                }
            }
            // powerSurgeLevel is read once and used both by the 182K board check and by the surge
            // visibility block further down.
            int intValue = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "powerSurgeLevel");
            string mb_name = Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS", "BaseBoardProduct", "").ToString();

            // A substring match, so any board name containing 15M3 selects the alternate language
            // resource.
            this.is15M3_Mode = mb_name.Contains("15M3");

            if(this.is15M3_Mode)
            {
                C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName_Quite(), this);
            }
            else
            {
                C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            }

            #region Check Battery Hybrid Mode Support
            // Board checks run in order and the first match wins, so a name containing both 182K
            // and 15M3 takes only the 182K branch. On 182K boards the condition holds exactly when
            // powerSurgeLevel is 1, and only then are the three surge flags set.
            if (mb_name.Contains("182K"))
            {
                if ((intValue != -1) && (intValue == 1))
                {
                    PowerSurgeEx = true;
                    IsBatteryHybridMode_Special_Ex = true;
                    IsBatteryHybridMode_Special_182L = true;
                }
            }
            else if (mb_name.Contains("15M3"))
            {
                // 15M3 and 17S3 boards set IsBatteryHybridMode_Special without further checks.
                // They show the quiet visual only for a positive IsQuietMode; -1 and 0 keep it
                // collapsed.
                IsBatteryHybridMode_Special = true;
                if(C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "IsQuietMode") > 0)
                {
                    IsQuietModeVisual = Visibility.Visible;
                }
            }
            else if (mb_name.Contains("17S3"))
            {
                IsBatteryHybridMode_Special = true;
                if (C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "IsQuietMode") > 0)
                {
                    IsQuietModeVisual = Visibility.Visible;
                }
            }
            else
            {
                // Models that enable IsBatteryHybridMode_Special_Ex. Matching is by substring, so
                // an entry matches any longer name that contains it; a short numeric entry matches
                // any name with those digits anywhere.
                List<string> support_batteryHybridBIOSList = new List<string>()
                {
                    "Cyborg 15 B13WGG", "Cyborg 15 B13WGKG", "Cyborg 15 B2RWGG", "Cyborg 15 B2RWGKG", "Cyborg 17 B13WGG", "Cyborg 17 B13WGKG", "Cyborg 17 B2RWGG",
                    "Cyborg 17 B2RWGKG", "Cyborg A17 AI B2HWGKG", "Cyborg A17 AI+ B3HWGKG", "Cyborg A17 AI+ B3XWGKG", "Cyborg A17 AI B2HWGG", "Cyborg A17 AI+ B3HWGG", "Cyborg A17 AI+ B3XWGG",
                    "Cyborg A15 AI B2HWGKG", "Cyborg A15 AI+ B3HWGKG", "Cyborg A15 AI+ B3XWGKG", "Cyborg A15 AI B2HWGG", "Cyborg A15 AI+ B3HWGG", "Cyborg A15 AI+ B3XWGG", "2632", "2631",
                    "Titan 18 HX A2WJ", "Titan 18 HX A2WI", "Titan 18 HX A2WH", "Titan 18 HX Dragon Edition Draco Epic A2WJ", "Titan 18 HX Dragon Edition Draco Epic A2WI", "Titan 18 HX Dragon Edition Draco Epic A2WH",
                    "Raider 18 Max HX A2WJ", "Raider 18 Max HX A2WI", "Raider 18 Max HX A2WH", "Raider 18 HX A2WJ", "Raider 18 HX A2WI", "Raider 18 HX A2WH",
                    "Raider 16 Max HX B2WJ", "Raider 16 Max HX B2WI", "Raider 16 Max HX B2WH", "Raider 16 HX B2WJ", "Raider 16 HX B2WI", "Raider 16 HX B2WH", "Raider 16 HX B2WG", "Raider 16 HX B2WGX", "Raider 16 HX B2WF", "Raider 16 HX B2WE",
                    "Raider A16 HX B9WJ", "Raider A16 HX B9WI", "Raider A16 HX B9WH", "Raider A16 HX B8WJ", "Raider A16 HX B8WI", "Raider A16 HX B8WH",
                    "Stealth 18 HX A2WJ", "Stealth 18 HX A2WI", "Stealth 18 HX A2WH",
                    "Stealth 16 AI+ B3WJ", "Stealth 16 AI+ B3WI", "Stealth 16 AI+ B3WH", "Stealth 16 AI+ B3WG", "Stealth 16 AI+ B3WGX", "Stealth 16 AI+ B3WF", "Stealth 16 AI+ B3WE",
                    "Crosshair 18 HX A2WG", "Crosshair 18 HX A2WGK", "Crosshair 18 HX A2WGXK", "Crosshair 18 HX A2WF", "Crosshair 18 HX A2WFK", "Crosshair 18 HX A2WE", "Crosshair 18 HX A2WEK",
                    "Crosshair 16 Max HX E2WGK", "Crosshair 16 Max HX E2WGXK", "Crosshair 16 Max HX E2WFK", "Crosshair 16 Max HX E2WEK",
                    "Crosshair 16 HX E14WG", "Crosshair 16 HX E14WGK", "Crosshair 16 HX E14WGX", "Crosshair 16 HX E14WGXK", "Crosshair 16 HX E14WF", "Crosshair 16 HX E14WFK", "Crosshair 16 HX E14WE", "Crosshair 16 HX E14WEK",
                    "Crosshair A16 HX E9WGK", "Crosshair A16 HX E9WGXK", "Crosshair A16 HX E9WFK", "Crosshair A16 HX E9WEK", "Crosshair A16 HX E8WGK", "Crosshair A16 HX E8WGXK", "Crosshair A16 HX E8WFK", "Crosshair A16 HX E8WEK",
                    "Cyborg 16 AI+ B3WG", "Cyborg 16 AI+ B3WGK", "Cyborg 16 AI+ B3WGT", "Cyborg 16 AI+ B3WGX", "Cyborg 16 AI+ B3WGXK", "Cyborg 16 AI+ B3WGXT",
                    "Cyborg 16 AI+ B3WF", "Cyborg 16 AI+ B3WFK", "Cyborg 16 AI+ B3WFT", "Cyborg 16 AI+ B3WE", "Cyborg 16 AI+ B3WEK", "Cyborg 16 AI+ B3WET",
                    "Cyborg 15 Max C2WG", "Cyborg 15 Max C2WGX", "Cyborg 15 Max C2WF", "Cyborg 15 Max C2WE",
                    "Cyborg 15 C2WG", "Cyborg 15 C2WGX", "Cyborg 15 C2WF", "Cyborg 15 C2WE",
                    "Cyborg A15 Max C1WG", "Cyborg A15 Max C1WGX", "Cyborg A15 Max C1WF", "Cyborg A15 Max C1WE",
                    "Cyborg A15 C1WG", "Cyborg A15 C1WGX", "Cyborg A15 C1WF", "Cyborg A15 C1WE",
                    "Cyborg 15 Max C13WG", "Cyborg 15 Max C13WF", "Cyborg 15 Max C13WE",
                    "Cyborg 15 C13WF", "Cyborg 15 C13WE",
                    "Cyborg 15 Max C2WGO", "Cyborg 15 Max C2WFO", "Cyborg 15 Max C2WEO",
                    "Cyborg 15 C2WFO", "Cyborg 15 C2WEO",
                    "Cyborg 15 Max C13WGO", "Cyborg 15 Max C13WFO", "Cyborg 15 Max C13WEO",
                    "Cyborg 15 C13WFO", "Cyborg 15 C13WEO",
                    "Crosshair 16 HX MLG Edition E14WGK", "Crosshair 16 HX MLG Edition E14WFK", "Crosshair 16 HX MLG Edition E14WEK",
                    "Cyborg 15 Toy Story Edition C13WE",
                    "Katana 15 HX C14WGK", "Katana 15 HX C14WGXK", "Katana 15 HX C14WFK", "Katana 15 HX C14WEK", "Katana 15 HX C14WGOK", "Katana 15 HX C14WGXOK", "Katana 15 HX C14WFOK", "Katana 15 HX C14WEOK",
                    "Crosshair 18 Max HX B14WG", "Crosshair 18 Max HX B14WGX", "Crosshair 18 Max HX B14WF", "Crosshair 18 Max HX B14WE",
                    "Crosshair 18 Max HX B2WG", "Crosshair 18 Max HX B2WGX", "Crosshair 18 Max HX B2WF", "Crosshair 18 Max HX B2WE",
                    "Katana 18 HX A14WGK", "Katana 18 HX A14WGXK", "Katana 18 HX A14WFK", "Katana 18 HX A14WEK",
                    "Katana 18 HX A2WGK", "Katana 18 HX A2WGXK", "Katana 18 HX A2WFK", "Katana 18 HX A2WEK",
                    "Crosshair 18 Max HX B14WGO", "Crosshair 18 Max HX B14WGXO", "Crosshair 18 Max HX B14WFO", "Crosshair 18 Max HX B14WEO",
                    "Crosshair 18 Max HX B2WGO", "Crosshair 18 Max HX B2WGXO", "Crosshair 18 Max HX B2WFO", "Crosshair 18 Max HX B2WEO",
                    "Katana 18 HX A14WGOK", "Katana 18 HX A14WGXOK", "Katana 18 HX A14WFOK", "Katana 18 HX A14WEOK",
                    "Katana 18 HX A2WGOK", "Katana 18 HX A2WGXOK", "Katana 18 HX A2WFOK", "Katana 18 HX A2WEOK",

                    "Titan 18 HX B4WJ", "Titan 18 HX B4WI", "Titan 18 HX B4WH",
                    "Raider 18 Max HX B4WJ", "Raider 18 Max HX B4WI", "Raider 18 Max HX B4WH",
                    "Raider 16 Max HX B4WJ", "Raider 16 Max HX B4WI", "Raider 16 Max HX B4WH",
                    "Raider 16 HX B4WJ", "Raider 16 HX B4WI", "Raider 16 HX B4WH",
                    "Crosshair 16 Max HX E4WGK", "Crosshair 16 Max HX E4WGXK", "Crosshair 16 Max HX E4WFK", "Crosshair 16 Max HX E4WEK",
                    "Crosshair A16 HX MLG Edition E8WGK", "Crosshair A16 HX MLG Edition E8WGXK", "Crosshair A16 HX MLG Edition E8WFK", "Crosshair A16 HX MLG Edition E8WEK",
                    "Cyborg A15 Max C1PWG", "Cyborg A15 Max C1PWF", "Cyborg A15 Max C1PWE", "Cyborg A15 C1PWE",
                    "Raider 16 HX B4WG", "Raider 16 HX B4WGX", "Raider 16 HX B4WF", "Raider 16 HX B4WE", 
                    "Raider 16 HX B14WJ", "Raider 16 HX B14WI", "Raider 16 HX B14WH",
                    "Stealth 16 AI+ B4WJ", "Stealth 16 AI+ B4WI", "Stealth 16 AI+ B4WH", "Stealth 16 AI+ B4WG", "Stealth 16 AI+ B4WGX", "Stealth 16 AI+ B4WF", "Stealth 16 AI+ B4WE",
                    "Crosshair 16 HX MLG Edition E14WGXK",
                    "Crosshair 18 Max HX E4WG", "Crosshair 18 Max HX E4WGX", "Crosshair 18 Max HX E4WF", "Crosshair 18 Max HX E4WE", "Katana 15 HX C14WEK"
                };
                // The marketing model string is checked first, and the board name is checked only
                // when no entry occurs in it. A match in either one sets the same flag.
                if(support_batteryHybridBIOSList.Exists(model => DataCenter.PlatformInfo.MKT.Contains(model)))
                {
                    IsBatteryHybridMode_Special_Ex = true;
                }
                else
                {
                    if (support_batteryHybridBIOSList.Exists(model => mb_name.Contains(model)))
                    {
                        IsBatteryHybridMode_Special_Ex = true;
                    }
                }
            }
            #endregion

            // Both surge visibilities are reset to collapsed before the decision block, so a path
            // that sets nothing leaves them hidden.
            this.IsBatteryHybridModeSurgeText = Visibility.Collapsed;

            this.SurgVisiblity = Visibility.Collapsed;

            // Entry needs either DisplayLCID 2052 or one of the special flags. Inside, the text
            // LCID field is tested again. So when only DisplayLCID matches, LCID differs and no
            // special flag is set, the path ends in the branch that collapses both visibilities.
            if ((DataCenter.PlatformInfo.DisplayLCID == 2052) || PowerSurgeEx || IsBatteryHybridMode_Special_Ex)
            {
                if (intValue != -1)
                {
                    if (intValue == 1)
                    {
                        // Inside this block, isBatteryHybridMode becomes true only when
                        // powerSurgeLevel is exactly 1.
                        this.isBatteryHybridMode = true;
                        if ((LCID == "2052") || PowerSurgeEx || IsBatteryHybridMode_Special_Ex)
                        {
                            // The surge text is hidden when PowerSurgeEx is set and shown in the
                            // other qualifying cases. The surge control itself is shown in both.
                            if (PowerSurgeEx)
                            {
                                this.IsBatteryHybridModeSurgeText = Visibility.Collapsed;
                            }
                            else
                            {
                                this.IsBatteryHybridModeSurgeText = Visibility.Visible;
                            }

                            this.SurgVisiblity = Visibility.Visible;
                            // SurgeControl ends true only for a stored value of exactly 1; -1 or
                            // any other number gives false.
                            int value = C_Registry.GetKeyIntValue(@"Component\Base Module\GeneralSetting\", "SurgeControl");
                            if (value != -1)
                            {
                                if (value == 1)
                                {
                                    SurgeControl = true;
                                }
                                else
                                {
                                    SurgeControl = false;
                                }
                            }
                            else
                            {
                                SurgeControl = false;
                            }
                        }
                        else
                        {
                            this.IsBatteryHybridModeSurgeText = Visibility.Collapsed;
                            this.SurgVisiblity = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        this.SurgVisiblity = Visibility.Collapsed;
                    }
                }
                else
                {
                    this.SurgVisiblity = Visibility.Collapsed;
                }
            }
            else
            {
                // Outside the qualifying cases, a set isBatteryHybridMode flag collapses both
                // surge visibilities, and the surge control stays hidden either way.
                if (this.isBatteryHybridMode)
                {
                    this.IsBatteryHybridModeSurgeText = Visibility.Collapsed;
                    this.IsBatteryHybridModeSurge = Visibility.Collapsed;
                }
                this.SurgVisiblity = Visibility.Collapsed;
            }

            // Battery boost support is switched off for this control whatever the hardware.
            this.IsSupported_BatteryBoost = false;

            // Starting and then stopping leaves the 500 ms timer idle with its Tick handler
            // attached, so it fires only after it is started again.
            shiftTimer = new Timer();
            shiftTimer.Interval = 500;
            shiftTimer.Tick += ShiftTimer_Tick;
            shiftTimer.Start();
            shiftTimer.Stop();
            

            // Same idle setup, with a 1500 ms interval.
            KB_Timer = new Timer();
            KB_Timer.Interval = 1500;
            KB_Timer.Tick += KB_Timer_Tick;
            KB_Timer.Start();
            KB_Timer.Stop();

            // InitList runs before any frame list is trimmed below, because the trimming removes
            // fixed positions up to index 55.
            this.InitList();

            // Every worker gets progress reporting and cancellation enabled, plus its DoWork,
            // ProgressChanged and RunWorkerCompleted handlers. RunWorkerAsync is not called here,
            // so none of them runs yet.
            Battery_bw = new BackgroundWorker();

            Battery_bw.WorkerReportsProgress = true;
            Battery_bw.WorkerSupportsCancellation = true;
            Battery_bw.DoWork += Battery_bw_DoWork;
            Battery_bw.ProgressChanged += new ProgressChangedEventHandler(Battery_Bw_ProgressChanged);
            Battery_bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Battery_Bw_RunWorkerCompleted);

            Performance_bw = new BackgroundWorker();

            Performance_bw.WorkerReportsProgress = true;
            Performance_bw.WorkerSupportsCancellation = true;
            Performance_bw.DoWork += Performance_bw_DoWork;
            Performance_bw.ProgressChanged += new ProgressChangedEventHandler(Performance_Bw_ProgressChanged);
            Performance_bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Performance_Bw_RunWorkerCompleted);

            Silent_bw = new BackgroundWorker();

            Silent_bw.WorkerReportsProgress = true;
            Silent_bw.WorkerSupportsCancellation = true;
            Silent_bw.DoWork += Silent_bw_DoWork;
            Silent_bw.ProgressChanged += new ProgressChangedEventHandler(Silent_Bw_ProgressChanged);
            Silent_bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Silent_Bw_RunWorkerCompleted);

            Balanced_bw = new BackgroundWorker();

            Balanced_bw.WorkerReportsProgress = true;
            Balanced_bw.WorkerSupportsCancellation = true;
            // The balanced worker is wired to the User_* handlers, not to handlers named after it.
            Balanced_bw.DoWork += User_bw_DoWork;
            Balanced_bw.ProgressChanged += new ProgressChangedEventHandler(User_Bw_ProgressChanged);
            Balanced_bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(User_Bw_RunWorkerCompleted);

            smart_bw = new BackgroundWorker();

            smart_bw.WorkerReportsProgress = true;
            smart_bw.WorkerSupportsCancellation = true;
            smart_bw.DoWork += Smart_bw_DoWork;
            smart_bw.ProgressChanged += new ProgressChangedEventHandler(Smart_bw_ProgressChanged);
            smart_bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Smart_bw_RunWorkerCompleted);

            aca_bw = new BackgroundWorker();

            aca_bw.WorkerReportsProgress = true;
            aca_bw.WorkerSupportsCancellation = true;
            aca_bw.DoWork += Aca_bw_DoWork;
            aca_bw.ProgressChanged += new ProgressChangedEventHandler(Aca_bw_ProgressChanged);
            aca_bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Aca_bw_RunWorkerCompleted);
            // On UI platforms 1, 6 and 21, the tail frames of each list are replaced with dark
            // variants. Removal goes from the highest index down so that the indices still to be
            // removed do not shift. For a 56-frame list, removing 55 to 51 drops five frames, and
            // the loop over 154 to 158 appends five, restoring 56 frames with index 55 as the new
            // last one.
            if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 21)
            {
                this.Balance_bmList.RemoveAt(55);
                this.Balance_bmList.RemoveAt(54);
                this.Balance_bmList.RemoveAt(53);
                this.Balance_bmList.RemoveAt(52);
                this.Balance_bmList.RemoveAt(51);
                this.Battery_bmList.RemoveAt(55);
                this.Battery_bmList.RemoveAt(54);
                this.Battery_bmList.RemoveAt(53);
                this.Battery_bmList.RemoveAt(52);
                this.Battery_bmList.RemoveAt(51);
                this.Performance_bmList.RemoveAt(55);
                this.Performance_bmList.RemoveAt(54);
                this.Performance_bmList.RemoveAt(53);
                this.Performance_bmList.RemoveAt(52);
                this.Performance_bmList.RemoveAt(51);
                // Silent_bmList is adjusted only when manual mode is supported, matching the
                // manual frames appended in the loop below.
                if (supportManual)
                {
                    this.Silent_bmList.RemoveAt(55);
                    this.Silent_bmList.RemoveAt(54);
                    this.Silent_bmList.RemoveAt(53);
                    this.Silent_bmList.RemoveAt(52);
                    this.Silent_bmList.RemoveAt(51);
                }
                // Smart_bmList loses indices 43 to 41 (three frames) and gets three back from the
                // loop, for index 52, 53 and 54. Aca_bmList loses 43 to 36 (eight frames) and gets
                // one per pass of the eight-pass loop, so both lists return to their earlier
                // length.
                this.Smart_bmList.RemoveAt(43);
                this.Smart_bmList.RemoveAt(42);
                this.Smart_bmList.RemoveAt(41);
                this.Aca_bmList.RemoveAt(43);
                this.Aca_bmList.RemoveAt(42);
                this.Aca_bmList.RemoveAt(41);
                this.Aca_bmList.RemoveAt(40);
                this.Aca_bmList.RemoveAt(39);
                this.Aca_bmList.RemoveAt(38);
                this.Aca_bmList.RemoveAt(37);
                this.Aca_bmList.RemoveAt(36);
                // Each pass adds one ACA frame, always from the same image file. Only passes with
                // an index above 51 add a smart or AI frame.
                for (int index = 47; index < 55; index++)
                {
                    if (index > 51)
                    {
                        BitmapImage bitmapImage;
                        if (supportAi)
                        {
                            bitmapImage = new BitmapImage(new Uri(@"Image/PELRAVELCenter/AI/AI" + index + "_dark.png", UriKind.RelativeOrAbsolute));
                        }
                        else
                        {
                            bitmapImage = new BitmapImage(new Uri(@"Image/PELRAVELCenter/smart/Smart_" + index + "_dark.png", UriKind.RelativeOrAbsolute));
                        }
                        this.Smart_bmList.Add(bitmapImage);
                    }
                    BitmapImage bitmapImage2 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/ACA/Ambient47_dark.png", UriKind.RelativeOrAbsolute));
                    this.Aca_bmList.Add(bitmapImage2);
                }
                // The numbers 154 to 158 name the five appended images, and the same numbers are
                // used for the balanced, manual, battery and performance sets.
                for (int index2 = 154; index2 < 159; index2++)
                {
                    BitmapImage bitmapImage5 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Bananced/balanced_" + index2 + "_dark.png", UriKind.RelativeOrAbsolute));
                    this.Balance_bmList.Add(bitmapImage5);
                    if (supportManual)
                    {
                        BitmapImage bitmapImage6 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Manual/manual_" + index2 + "_dark.png", UriKind.RelativeOrAbsolute));
                        this.Silent_bmList.Add(bitmapImage6);
                    }
                    BitmapImage bitmapImage7 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/NewECO/ECO_" + index2 + "_dark.png", UriKind.RelativeOrAbsolute));
                    this.Battery_bmList.Add(bitmapImage7);
                    BitmapImage bitmapImage8 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Performance/performance_" + index2 + "_dark.png", UriKind.RelativeOrAbsolute));
                    this.Performance_bmList.Add(bitmapImage8);
                }
            }


            // The ACA control and its watcher are set up only when ACA_Test is exactly 1, the CPU
            // type is one of the two listed code names, and ACA_ST exists.
            int value2 = C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "ACA_Test");
            if (value2 != -1 && value2 ==1)
            {
                int sys_type =  C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "ACA_ST");
                var cpuType = NB_Support.Features.GetCpuType("", "");
                if (cpuType == NB_Support.Features.CPU_CodeName.RaptorLake || cpuType == NB_Support.Features.CPU_CodeName.ArrowLake)
                {
                    if (sys_type != -1)
                    {
                        this.ACA.Visibility = Visibility.Visible;

                        // WQL watch on the ACA_ST value. The backslashes in KeyPath are doubled as
                        // WQL string literals require, and the path lies under the 32-bit registry
                        // view. The handler is raised on a thread other than the UI thread.
                        WqlEventQuery wqlEventQuery_1 = new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\User Scenario' AND ValueName='ACA_ST'");

                        ManagementEventWatcher eventWatcher11 = new ManagementEventWatcher(wqlEventQuery_1);
                        eventWatcher11.EventArrived += new EventArrivedEventHandler(this.WatcherWolf_ACA_EventArrived);
                        eventWatcher11.Start();
                    }
                }
            }




            // The 12-second interval and its handler are attached, and the timer is left stopped.
            this.ACA_Error_Timer.Interval = 12000;
            this.ACA_Error_Timer.Tick += ACA_Error_Timer_Tick;
            this.ACA_Error_Timer.Stop();

            Detected = false;
            // Watches the Mode value under the same key as ACA_ST. WatcherWolf_EventArrived1 is
            // raised off the UI thread for each change, and Detected is cleared just before the
            // watcher starts.
            WqlEventQuery wqlEventQuery1 = new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive = 'HKEY_LOCAL_MACHINE'AND KeyPath = 'SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\User Scenario' AND ValueName='Mode'");

            ManagementEventWatcher eventWatcher = new ManagementEventWatcher(wqlEventQuery1);
            eventWatcher.EventArrived += new EventArrivedEventHandler(this.WatcherWolf_EventArrived1);
            eventWatcher.Start();

            // Sets the shared DataCenter.IsDark flag per UI platform. Only platform 11 shows
            // uxStaklerBG, and platforms 15 and 16 also load a light or dark image into uxMLGimg.
            // A platform not listed, such as 6, leaves both IsDark and uxStaklerBG unchanged.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 1:
                    this.uxStaklerBG.Visibility = Visibility.Collapsed;
                    DataCenter.IsDark = true;
                    break;
                case 2:
                    this.uxStaklerBG.Visibility = Visibility.Collapsed;
                    DataCenter.IsDark = false;
                    break;
                case 21:
                    this.uxStaklerBG.Visibility = Visibility.Collapsed;
                    DataCenter.IsDark = true;
                    break;
                case 22:
                    this.uxStaklerBG.Visibility = Visibility.Collapsed;
                    DataCenter.IsDark = false;
                    break;
                case 5:
                    this.uxStaklerBG.Visibility = Visibility.Collapsed;
                    DataCenter.IsDark = true;
                    break;
                case 10:
                    this.uxStaklerBG.Visibility = Visibility.Collapsed;
                    DataCenter.IsDark = false;
                    break;
                case 8:
                    this.uxStaklerBG.Visibility = Visibility.Collapsed;
                    DataCenter.IsDark = true;
                    break;
                case 11:
                    this.uxStaklerBG.Visibility = Visibility.Visible;
                    DataCenter.IsDark = true;
                    break;
                case 15:
                    this.uxStaklerBG.Visibility = Visibility.Collapsed;
                    DataCenter.IsDark = false;
                    BitmapImage mlgLightImage = new BitmapImage(new Uri(@"Image/PELRAVELCenter/MLG/mlg_img_userscenario_nb_light.png", UriKind.RelativeOrAbsolute));
                    this.uxMLGimg.Source = mlgLightImage;
                    break;
                case 16:
                    this.uxStaklerBG.Visibility = Visibility.Collapsed;
                    DataCenter.IsDark = true;
                    BitmapImage mlgDarkImage = new BitmapImage(new Uri(@"Image/PELRAVELCenter/MLG/mlg_img_userscenario_nb_dark.png", UriKind.RelativeOrAbsolute));
                    this.uxMLGimg.Source = mlgDarkImage;
                    break;
            }
            // Colours are applied from uc_isDark, which is still true at this point, before the
            // theme comparison below may change it. Child views, when they exist, get false.
            C_Localization.ChangeUI_Color(this.uc_isDark, this);
            if (null != this.setting)
            {
                this.setting.ChengeUI_Color(false);
            }
            if (null != this.IntelligentDetal)
            {
                this.IntelligentDetal.ChengeUI_Color(false);
            }

            // Brings the frame lists in line with the theme. Starting dark, the control switches
            // to light frames when DataCenter.IsDark is false or this is not the first load.
            // Starting light, it switches to dark frames when DataCenter.IsDark is true.
            if (this.uc_isDark == true)
            {
                if ((DataCenter.IsDark == false) || (isFirstLoad == false))
                {
                    this.uc_isDark = false;
                    // On a later load it waits until the four main lists hold 56 frames each.
                    // SpinWait.SpinUntil with a condition that never becomes true blocks the
                    // calling thread for the full 1000 ms, so each check pauses one second, and
                    // one extra second follows the checks.
                    if (isFirstLoad == false)
                    {
                        while(Balance_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }

                        while (Battery_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }

                        while (Performance_bmList.Count() != 56)
                        {
                            SpinWait.SpinUntil(() => false, 1000);
                        }
                        if (supportManual)
                        {
                            while (Silent_bmList.Count() != 56)
                            {
                                SpinWait.SpinUntil(() => false, 1000);
                            }
                        }
                        SpinWait.SpinUntil(() => false, 1000);
                    }
                    // The same trim-and-append as the platform step, but with file names lacking
                    // the _dark suffix. Whatever frames sit in the tail are removed, so on
                    // platform 1 with isFirstLoad false, the dark tail frames added earlier end up
                    // replaced by light ones.
                    this.Balance_bmList.RemoveAt(55);
                    this.Balance_bmList.RemoveAt(54);
                    this.Balance_bmList.RemoveAt(53);
                    this.Balance_bmList.RemoveAt(52);
                    this.Balance_bmList.RemoveAt(51);
                    this.Battery_bmList.RemoveAt(55);
                    this.Battery_bmList.RemoveAt(54);
                    this.Battery_bmList.RemoveAt(53);
                    this.Battery_bmList.RemoveAt(52);
                    this.Battery_bmList.RemoveAt(51);
                    this.Performance_bmList.RemoveAt(55);
                    this.Performance_bmList.RemoveAt(54);
                    this.Performance_bmList.RemoveAt(53);
                    this.Performance_bmList.RemoveAt(52);
                    this.Performance_bmList.RemoveAt(51);
                    if (supportManual)
                    {
                        this.Silent_bmList.RemoveAt(55);
                        this.Silent_bmList.RemoveAt(54);
                        this.Silent_bmList.RemoveAt(53);
                        this.Silent_bmList.RemoveAt(52);
                        this.Silent_bmList.RemoveAt(51);
                    }
                    this.Smart_bmList.RemoveAt(43);
                    this.Smart_bmList.RemoveAt(42);
                    this.Smart_bmList.RemoveAt(41);
                    this.Aca_bmList.RemoveAt(43);
                    this.Aca_bmList.RemoveAt(42);
                    this.Aca_bmList.RemoveAt(41);
                    this.Aca_bmList.RemoveAt(40);
                    this.Aca_bmList.RemoveAt(39);
                    this.Aca_bmList.RemoveAt(38);
                    this.Aca_bmList.RemoveAt(37);
                    this.Aca_bmList.RemoveAt(36);
                    for (int index = 47; index < 55; index++)
                    {
                        if (index > 51)
                        {
                            BitmapImage bitmapImage;
                            if (supportAi)
                            {
                                bitmapImage = new BitmapImage(new Uri(@"Image/PELRAVELCenter/AI/AI" + index + ".png", UriKind.RelativeOrAbsolute));
                            }
                            else
                            {
                                bitmapImage = new BitmapImage(new Uri(@"Image/PELRAVELCenter/smart/Smart_" + index + ".png", UriKind.RelativeOrAbsolute));
                            }
                            this.Smart_bmList.Add(bitmapImage);
                        }
                        BitmapImage bitmapImage2 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/ACA/Ambient47.png", UriKind.RelativeOrAbsolute));
                        this.Aca_bmList.Add(bitmapImage2);
                    }
                    for (int index2 = 154; index2 < 159; index2++)
                    {
                        BitmapImage bitmapImage5 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Bananced/balanced_" + index2 + ".png", UriKind.RelativeOrAbsolute));
                        this.Balance_bmList.Add(bitmapImage5);
                        if (supportManual)
                        {
                            BitmapImage bitmapImage6 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Manual/manual_" + index2 + ".png", UriKind.RelativeOrAbsolute));
                            this.Silent_bmList.Add(bitmapImage6);
                        }
                        BitmapImage bitmapImage7 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/NewECO/ECO_" + index2 + ".png", UriKind.RelativeOrAbsolute));
                        this.Battery_bmList.Add(bitmapImage7);
                        BitmapImage bitmapImage8 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Performance/performance_" + index2 + ".png", UriKind.RelativeOrAbsolute));
                        this.Performance_bmList.Add(bitmapImage8);
                        BitmapImage bitmapImage9 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/User/user_" + index2 + ".png", UriKind.RelativeOrAbsolute));
                    }

                    // Each image assignment sits in its own empty catch. A missing element or a
                    // list shorter than the index skips only that one assignment, and the rest
                    // still run.
                    try
                    {
                        if (this.UxIsPer != null)
                        {
                            this.UxIsPer.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_light.png", UriKind.RelativeOrAbsolute));
                        }
                    }

                    catch
                    {
                    }
                    try
                    {
                        if (this.UxisBattery != null)
                        {
                            this.UxisBattery.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_light.png", UriKind.RelativeOrAbsolute));
                        }
                    }

                    catch
                    {
                    }
                    try
                    {
                        // Index 55 is the last of the five frames just appended, so each mode
                        // image shows the final frame of the new theme. The ACA and smart images
                        // use index 43 for the same reason.
                        this.UxBalancedImage.Source = this.Balance_bmList[55];
                    }

                    catch
                    {
                    }
                    try
                    {
                        this.UxBatteryImage.Source = this.Battery_bmList[55];
                    }

                    catch
                    {
                    }
                    try
                    {
                        this.UxExtremeImage.Source = this.Performance_bmList[55];
                    }

                    catch
                    {
                    }
                    try
                    {
                        // UxSilentImage is set only with manual support, because only then is
                        // Silent_bmList refilled.
                        if (supportManual)
                        {
                            this.UxSilentImage.Source = this.Silent_bmList[55];
                        }
                    }

                    catch
                    {
                    }
                    try
                    {
                        this.UxAcaImage.Source = this.Aca_bmList[43];
                    }

                    catch
                    {
                    }
                    try
                    {
                        this.UxSmartImage.Source = this.Smart_bmList[43];
                    }

                    catch
                    {
                    }

                }
            }
            else
            {
                // Switching from light to dark mirrors the branch above without the wait, using
                // the _dark file names. Afterwards the main lists again hold 56 frames, and the
                // smart and ACA lists are back at their earlier length.
                if (DataCenter.IsDark == true)
                {
                    this.uc_isDark = true;
                    this.Balance_bmList.RemoveAt(55);
                    this.Balance_bmList.RemoveAt(54);
                    this.Balance_bmList.RemoveAt(53);
                    this.Balance_bmList.RemoveAt(52);
                    this.Balance_bmList.RemoveAt(51);
                    this.Battery_bmList.RemoveAt(55);
                    this.Battery_bmList.RemoveAt(54);
                    this.Battery_bmList.RemoveAt(53);
                    this.Battery_bmList.RemoveAt(52);
                    this.Battery_bmList.RemoveAt(51);
                    this.Performance_bmList.RemoveAt(55);
                    this.Performance_bmList.RemoveAt(54);
                    this.Performance_bmList.RemoveAt(53);
                    this.Performance_bmList.RemoveAt(52);
                    this.Performance_bmList.RemoveAt(51);
                    if (supportManual)
                    {
                        this.Silent_bmList.RemoveAt(55);
                        this.Silent_bmList.RemoveAt(54);
                        this.Silent_bmList.RemoveAt(53);
                        this.Silent_bmList.RemoveAt(52);
                        this.Silent_bmList.RemoveAt(51);
                    }
                    this.Smart_bmList.RemoveAt(43);
                    this.Smart_bmList.RemoveAt(42);
                    this.Smart_bmList.RemoveAt(41);
                    this.Aca_bmList.RemoveAt(43);
                    this.Aca_bmList.RemoveAt(42);
                    this.Aca_bmList.RemoveAt(41);
                    this.Aca_bmList.RemoveAt(40);
                    this.Aca_bmList.RemoveAt(39);
                    this.Aca_bmList.RemoveAt(38);
                    this.Aca_bmList.RemoveAt(37);
                    this.Aca_bmList.RemoveAt(36);
                    for (int index = 47; index < 55; index++)
                    {
                        if (index > 51)
                        {
                            BitmapImage bitmapImage;
                            if (supportAi)
                            {
                                bitmapImage = new BitmapImage(new Uri(@"Image/PELRAVELCenter/AI/AI" + index + "_dark.png", UriKind.RelativeOrAbsolute));
                            }
                            else
                            {
                                bitmapImage = new BitmapImage(new Uri(@"Image/PELRAVELCenter/smart/Smart_" + index + "_dark.png", UriKind.RelativeOrAbsolute));
                            }
                            this.Smart_bmList.Add(bitmapImage);
                        }
                        BitmapImage bitmapImage2 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/ACA/Ambient47_dark.png", UriKind.RelativeOrAbsolute));
                        this.Aca_bmList.Add(bitmapImage2);
                    }
                    for (int index2 = 154; index2 < 159; index2++)
                    {
                        BitmapImage bitmapImage5 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Bananced/balanced_" + index2 + "_dark.png", UriKind.RelativeOrAbsolute));
                        this.Balance_bmList.Add(bitmapImage5);
                        if (supportManual)
                        {
                            BitmapImage bitmapImage6 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Manual/manual_" + index2 + "_dark.png", UriKind.RelativeOrAbsolute));
                            this.Silent_bmList.Add(bitmapImage6);
                        }
                        BitmapImage bitmapImage7 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/NewECO/ECO_" + index2 + "_dark.png", UriKind.RelativeOrAbsolute));
                        this.Battery_bmList.Add(bitmapImage7);
                        BitmapImage bitmapImage8 = new BitmapImage(new Uri(@"Image/PELRAVELCenter/Performance/performance_" + index2 + "_dark.png", UriKind.RelativeOrAbsolute));
                        this.Performance_bmList.Add(bitmapImage8);
                    }
                    try
                    {
                        if (this.UxIsPer != null)
                        {
                            this.UxIsPer.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_highperformance_dark.png", UriKind.RelativeOrAbsolute));
                        }
                    }

                    catch
                    {
                    }
                    try
                    {
                        if (this.UxisBattery != null)
                        {
                            this.UxisBattery.Source = new BitmapImage(new Uri("Image/PELRAVELCenter/performance_btn_smartauto_select_superbattery_dark.png", UriKind.RelativeOrAbsolute));
                        }
                    }

                    catch
                    {
                    }
                    try
                    {
                        this.UxBalancedImage.Source = this.Balance_bmList[55];
                    }

                    catch
                    {
                    }
                    try
                    {
                        this.UxBatteryImage.Source = this.Battery_bmList[55];
                    }

                    catch
                    {
                    }
                    try
                    {
                        this.UxExtremeImage.Source = this.Performance_bmList[55];
                    }

                    catch
                    {
                    }
                    try
                    {
                        if (supportManual)
                        {
                            this.UxSilentImage.Source = this.Silent_bmList[55];
                        }
                    }

                    catch
                    {
                    }
                    try
                    {
                        this.UxAcaImage.Source = this.Aca_bmList[43];
                    }

                    catch
                    {
                    }
                    try
                    {
                        this.UxSmartImage.Source = this.Smart_bmList[43];
                    }

                    catch
                    {
                    }
                }
            }
        }
        #endregion
    }
}
