/*
 * Monitors a power-supply unit and edits its rail and fan settings through a WPF page. The
 * constructor loads language and theme resources, builds the dashboard sub-page, then sets the
 * title and layout from the device model. On Loaded, the saved fan profile is read before ScanDev,
 * so that ScanDev takes over the device's own fan state only when no mode is saved. When the
 * device answers, ScanDev starts a background Monitor thread that polls every Interval ms and
 * hands each reading to GetPSUData on the UI thread. Settings go out as JSON through SendCMD and
 * are stored in an INI profile. A one-minute timer reloads the consumption history and redraws the
 * seven-point graph.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Web.Script.Serialization;
using System.Windows.Input;

namespace UC_Power_Supply_Unit
{
    public partial class UC_PSUMainWindow : UserControl
    {
        /// <summary>
        /// Comes from the platform's display LCID and picks the language XAML. The constructor sets
        /// it to 1033 when that file cannot be loaded.
        /// </summary>
        public uint iSystemDefaultLangID = (DataCenter.PlatformInfo.DisplayLCID);
        public static string sStyleKind = "Gaming";
        public ResourceDictionary resLanguageDictionary = new ResourceDictionary();
        public ResourceDictionary resCustomStyleDictionary = new ResourceDictionary();// Custom Style 
        public ResourceDictionary resImageDictionary = new ResourceDictionary();

        /// <summary>
        /// Set by ScanDev. Monitor reads it on every cycle and leaves its loop once it is false.
        /// </summary>
        public bool bConnected;
        public static int iPageIndex = (PAGE_MAIN);
        /// <summary>
        /// Makes ScanDev, ConnectedInit and the timer's Tick subscription run only on the first
        /// Loaded event. Without it, each reload would attach another Tick handler and start
        /// another Monitor thread.
        /// </summary>
        private bool bFirstLoad = true;
        /// <summary>
        /// Fan mode byte: 0 means no saved mode, 1 is performance, 3 is customized. ScanDev takes
        /// the device's fan state only while this is 0.
        /// </summary>
        private byte Mode;
        public const int PAGE_MAIN = 0;
        public const int PAGE_DASHBOARD = 1;
        /// <summary>
        /// Milliseconds Monitor sleeps between polls, including after a reply it skips.
        /// </summary>
        private int Interval = 3000;
        /// <summary>
        /// Lets GetPSUData line up the toggle buttons and applied styles with the loaded state on
        /// the first reading it handles, and only then.
        /// </summary>
        private bool UIfirstload = true;
        /// <summary>
        /// GetPSUData adds 3 for each reading that carries alerts and clears it on a reading
        /// without alerts. Toasts appear once it reaches 180, which takes 60 alerting readings in a
        /// row.
        /// </summary>
        private int alertCount;
        /// <summary>
        /// Registry flag read in CheckFanDisplay only when the SDK version is below the limit;
        /// otherwise it keeps 0. A value of 1 hides the fan panel, skips LoadFanSetting and stops
        /// the fan readout.
        /// </summary>
        private int sByCoolingWizard;

        /// <summary>
        /// GetPSUAlert status bytes are cast to this enum, and the member name is the toast text.
        /// Value 0 is OVP_12V and 17 is AC, so reordering members changes the message shown for
        /// each code.
        /// </summary>
        private enum AlertStatus : byte
        {
            OVP_12V,
            OVP_5V,
            OVP_3_3V,
            UVP_12V,
            UVP_5V,
            UVP_3_3V,
            OCP_12V,
            OCP_5V,
            OCP_3_3V,
            OCP_12V1,
            OCP_12V2,
            OCP_12V3,
            OCP_12V4,
            OCP_12V5,
            OPP,
            OTP,
            Fan,
            AC,
        }
        #region Profile Data
        /// <summary>
        /// Last non-zero temperature reading, in Celsius, since Calculator_Temperature converts it
        /// to Fahrenheit on request. It shows 100 until the first reading arrives.
        /// </summary>
        public double dTempValue_tfr = 100;
        /// <summary>
        /// Last non-zero output wattage and efficiency. GetPSUData keeps the old value when a
        /// reading carries 0.
        /// </summary>
        public double dPowerOut_tfr = 0;
        public double dEff_tfr = 0;
        public DateTime _dateTime = DateTime.Now;

        /// <summary>
        /// The rail choice the user has made (true means multi-rail), which is sent as bOCP. The
        /// _Style flag holds the applied choice; when the two differ, the Apply button shows
        /// instead of the disabled Applied one.
        /// </summary>
        private bool bDCOutput_MultiSingle;
        private bool bDCOutput_MultiSingle_Style;
        /// <summary>
        /// Main 12V, 5V and 3.3V rail voltage and current, rounded and stored by GetPSUData from
        /// data indices 10 to 15 and shown in the total panel.
        /// </summary>
        public double dDCout12V = 0.0;
        private double dDCout12I = 0.0;
        public double dDCout5V = 0.0;
        public double dDCout5I = 0.0;
        public double dDCout3V = 0.0;
        public double dDCout3I = 0.0;
        /// <summary>
        /// The five 12V sub-rail voltage and current pairs, taken from data indices 0 to 9 on
        /// original-layout models only.
        /// </summary>
        public double dDCout12V1V = 0.0;
        public double dDCout12V1I = 0.0;
        public double dDCout12V2V = 0.0;
        public double dDCout12V2I = 0.0;
        public double dDCout12V3V = 0.0;
        public double dDCout12V3I = 0.0;
        public double dDCout12V4V = 0.0;
        public double dDCout12V4I = 0.0;
        public double dDCout12V5V = 0.0;
        public double dDCout12V5I = 0.0;
        /// <summary>
        /// Counts back-to-back readings where wattage, efficiency or temperature is 0. On such runs
        /// the UI is updated only on every fifth reading.
        /// </summary>
        private int CountData;
        /// <summary>
        /// Fan speed from data index 19. The bar width is 335 * value / 2500, so 2500 fills 335 px
        /// and 1000 gives 134 px.
        /// </summary>
        public double dFanSpeed_tfr = 0.0;
        /// <summary>
        /// bFanSpeed_Cus is true when customized mode is chosen or applied. The _Style flag records
        /// which mode is currently shown as applied, and the Apply buttons compare against it.
        /// </summary>
        private bool bFanSpeed_Cus;
        private bool bFanSpeed_Cus_Style;
        /// <summary>
        /// Duty sent as FanSpeed. Convert.ToByte rounds it and throws outside 0 to 255.
        /// </summary>
        private double dFanSpeed_Actual;
        /// <summary>
        /// Slider value put back whenever the user switches the fan-mode toggle.
        /// </summary>
        private double dFanSpeed_Custom = 50;
        private double dFanSpeed_Duty_Calc = 35;

        /// <summary>
        /// Chart view built once and reused. UpdateGraphic clears the canvas and adds it again on
        /// every redraw.
        /// </summary>
        private View_SamrtFAN _View_SamrtFAN = new View_SamrtFAN();

        #region UI Profile
        /// <summary>
        /// History from GetProfileData. The graph reads entries by position (ElementAt), so it
        /// depends on the order the deserialized dictionary yields. The statistics read named keys
        /// such as "Count" and "Wattage_Total".
        /// </summary>
        private Dictionary<string, float> Profile_Data;
        /// <summary>
        /// Runs Tick every minute on the UI dispatcher. It starts on Loaded, stops on Unloaded, and
        /// Monitor also stops it when the device is gone.
        /// </summary>
        public DispatcherTimer _timerProfile = new DispatcherTimer();
        /// <summary>
        /// Profile store for the fan settings. Profile_Load first checks that the profile file
        /// exists in the common application-data folder, then reads through this object.
        /// </summary>
        INI ini = new INI("Profile.cfg");
        #endregion

        #endregion

        /// <summary>
        /// Polling thread. IsBackground is set when it starts, so it does not keep the process
        /// alive at exit.
        /// </summary>
        public System.Threading.Thread Thread_Monitor;


        #region Delegate
        /// <summary>
        /// Parameterless delegates used to queue CheckSkin and UpdateGraphic with
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void UpdateUIDispatcherDelegate();
        private delegate void UpdateDeviceInfoUIDispatcherDelegate();
        
        #endregion

        /// <summary>
        /// Resources are merged before CheckDisplayDeviceType, whose TryFindResource calls need the
        /// language strings. The dashboard page is created first too, because that method switches
        /// its elements on and off.
        /// </summary>
        public UC_PSUMainWindow()
        {
            InitializeComponent();

            #region 載入字串
            try
            {
                // Setting Source loads the dictionary at once, so a missing language file throws
                // here and the catch falls back to 1033. For example, LCID 1041 asks for
                // Langs/1041.xaml.
                resLanguageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Langs/{0}.xaml", iSystemDefaultLangID), UriKind.RelativeOrAbsolute);
                Log.RecordLogWriter("Lang: " + iSystemDefaultLangID.ToString());
            }
            catch (Exception)
            {
                try
                {
                    resLanguageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Langs/1033.xaml"), UriKind.RelativeOrAbsolute);
                    // Recorded so later code and logs show the language actually in use.
                    iSystemDefaultLangID = 1033;
                    Log.RecordLogWriter("Use default Lang: " + iSystemDefaultLangID.ToString());
                }
                catch (Exception)
                {
                    Log.RecordLogWriter("Lang error", true);
                }
            }

            // Merged only if a language dictionary loaded. If both tries failed, string lookups
            // return null and titles lose their prefix.
            if (resLanguageDictionary.Source != null)
            {
                // Add Language Dictionary
                this.Resources.MergedDictionaries.Add(resLanguageDictionary);
            }

            if (resCustomStyleDictionary.Source != null)
            {
                // Add Custom Style Dictionary
                this.Resources.MergedDictionaries.Add(resCustomStyleDictionary);
            }
            #endregion

            #region 載入圖片資源
            try
            {
                // Picks the image theme from the platform number. Several numbers share the Gaming
                // or Prestige sets, and any number not listed gets Prestige.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 1:
                    case 6:
                    case 14:
                    case 16:
                    case 21:
                        resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/GamingImage.xaml", UriKind.RelativeOrAbsolute);
                        break;

                    case 2:
                    case 5:
                    case 9:
                    case 13:
                    case 15:
                    case 22:
                        resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
                        break;

                    case 3: //EVA-dark
                        resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/EVA_Dark.xaml", UriKind.RelativeOrAbsolute);
                        break;

                    case 4: //EVA-light
                        resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/EVA_Light.xaml", UriKind.RelativeOrAbsolute);
                        break;

                    case 7: //high contrast
                        resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/HighContrast.xaml", UriKind.RelativeOrAbsolute);
                        break;

                    case 10: //Monster Hunter
                        resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/MonsterHunter.xaml", UriKind.RelativeOrAbsolute);
                        break;

                    case 11: //Stalker2
                        resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/Stalker2.xaml", UriKind.RelativeOrAbsolute);
                        break;

                    case 12: //ToyStory
                        resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/ToyStory.xaml", UriKind.RelativeOrAbsolute);
                        break;

                    default:
                        resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
                        break;
                }
            }
            catch (Exception)
            {
                // If the chosen theme fails to load, the Prestige set is loaded instead.
                resImageDictionary.Source = new Uri("pack://application:,,,/UC_Power Supply Unit;Component/Resources/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
            }

            if (resImageDictionary.Source != null)
            {
                // Add Image Dictionary
                this.Resources.MergedDictionaries.Add(resImageDictionary);
            }
            #endregion
            // Copies the platform's temperature unit into DataCenter. Calculator_Temperature
            // treats 0 as Celsius and 1 as Fahrenheit.
            DataCenter.PELRAVELTempUnit = DataCenter.PlatformInfo.Degree_Temperature;


            // The dashboard page gets a reference to this control and sits hidden in
            // cv_Dashboard_Page until the dashboard button shows it.
            _UC_Dashboard_Page = new UC_Dashboard_Page(this);
            cv_Dashboard_Page.Children.Add(_UC_Dashboard_Page);

            #region 判斷設備
            CheckDisplayDeviceType();
            #endregion

            Log.RecordLogWriter("Init finish.");

            // Runs last in the constructor. CheckFanDisplay, called on Loaded, compares the
            // version read here.
            GetSDKVersion();
        }

        /// <summary>
        /// Reads the SDK version string from the 32-bit registry view under the platform root. A
        /// value that Version cannot parse throws, is logged, and leaves DataCenter.SDKVersion
        /// unchanged.
        /// </summary>
        private void GetSDKVersion()
        {
            try
            {
                Object _SDKVersion = RegistryReadValue(Microsoft.Win32.RegistryHive.LocalMachine, $@"{DataCenter.PlatformInfo.Path_Reg_Root}\Component\SDK", @"Version", Microsoft.Win32.RegistryView.Registry32);
                if (_SDKVersion != null)
                {
                    DataCenter.SDKVersion = new Version((String)_SDKVersion);
                    Log.RecordLogWriter($@"SDK version is {((String)_SDKVersion)}");
                }
            }
            catch (Exception e)
            {
                Log.RecordLogWriter($@"SDK version get failed! {e.StackTrace}", true);
            }
        }


        /// <summary>
        /// Returns the raw value, or null when the key or value is missing or when any registry
        /// call throws. It never passes an exception to the caller.
        /// </summary>
        public static object RegistryReadValue(Microsoft.Win32.RegistryHive hKey, string sRegPath, string sValueName, Microsoft.Win32.RegistryView hKeyView = Microsoft.Win32.RegistryView.Registry32)
        {
            // 預設值為空
            object retValue = null;
            try
            {
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.RegistryKey.OpenBaseKey(hKey, hKeyView);

                // Opened read-only; OpenSubKey returns null for a missing path, which leaves the
                // result null.
                rk = rk.OpenSubKey(sRegPath, false);
                if (rk != null)
                {
                    retValue = rk.GetValue(sValueName, null);
                }
            }
            catch (Exception )
            {
            }

            return retValue;
        }

        /// <summary>
        /// The title uses the marketing name from DataCenter when there is one, and otherwise a
        /// fixed name per model number. Models 0 and 1 keep the original DC output and fan panels.
        /// Model 2 and above switch to the compact DC grid and hide the CPU and GPU items on the
        /// dashboard.
        /// </summary>
        private void CheckDisplayDeviceType()
        {
            if (!string.IsNullOrEmpty(DataCenter.sMKT_Name))
            {
                // If the resource is missing, "as string" yields null and the concatenation treats
                // it as empty, so the title starts with " - ".
                tb_Title_Name.Text = this.TryFindResource("Str_lb_PSU") as string + " - " + DataCenter.sMKT_Name;
                Log.RecordLogWriter("Display MKT Name by API.");
            }
            else
            {
                switch (DataCenter.deviceModel)
                {
                    case 0:
                        tb_Title_Name.Text = this.TryFindResource("Str_lb_PSU") as string + " - MEG Ai1000P PCIE5";
                        break;
                    case 1:
                        tb_Title_Name.Text = this.TryFindResource("Str_lb_PSU") as string + " - MEG Ai1300P PCIE5";
                        break;
                    default:
                        tb_Title_Name.Text = this.TryFindResource("Str_lb_PSU") as string;
                        break;
                }
                Log.RecordLogWriter("Display MKT Name by checking PID.");
            }

            // Any model number of 2 or more gets the new layout; only 0 and 1 keep the original
            // one.
            if (DataCenter.deviceModel >= 2)//原始型號: 0, 1
            {
                gr_DCOutput.Visibility = Visibility.Collapsed;
                gr_FanSpeed.Visibility = Visibility.Collapsed;
                gr_DCOutput_Apply_Hint.Visibility = Visibility.Collapsed;
                gr_FanSpeed_Apply_Hint.Visibility = Visibility.Collapsed;

                gr_DCOutput_1600t.Visibility = Visibility.Visible;

                _UC_Dashboard_Page.rect_CPU.Visibility = Visibility.Collapsed;
                _UC_Dashboard_Page.tb_Mark_CPU.Visibility = Visibility.Collapsed;
                _UC_Dashboard_Page.rect_GPU.Visibility = Visibility.Collapsed;
                _UC_Dashboard_Page.tb_Mark_GPU.Visibility = Visibility.Collapsed;
                _UC_Dashboard_Page.cb_OutputWattage_CPU.Visibility = Visibility.Collapsed;
                _UC_Dashboard_Page.cb_OutputWattage_GPU.Visibility = Visibility.Collapsed;
                Log.RecordLogWriter("DC Output >> New type.");
            }
            else
            {
                gr_DCOutput.Visibility = Visibility.Visible;
                gr_FanSpeed.Visibility = Visibility.Visible;

                gr_DCOutput_1600t.Visibility = Visibility.Collapsed;

                _UC_Dashboard_Page.rect_CPU.Visibility = Visibility.Visible;
                _UC_Dashboard_Page.tb_Mark_CPU.Visibility = Visibility.Visible;
                _UC_Dashboard_Page.rect_GPU.Visibility = Visibility.Visible;
                _UC_Dashboard_Page.tb_Mark_GPU.Visibility = Visibility.Visible;
                _UC_Dashboard_Page.cb_OutputWattage_CPU.Visibility = Visibility.Visible;
                _UC_Dashboard_Page.cb_OutputWattage_GPU.Visibility = Visibility.Visible;
                Log.RecordLogWriter("DC Output >> Original style.");
            }
        }

        /// <summary>
        /// CheckDisplayDeviceType runs before CheckFanDisplay, so the fan rules can override the
        /// model's fan visibility and widths. LoadFanSetting runs before ScanDev, so a saved Mode
        /// stops ScanDev from replacing the fan state with the device's.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            CheckDisplayDeviceType();
            CheckFanDisplay();

            if (sByCoolingWizard != 1)
            {
                LoadFanSetting();
            }

            if (bFirstLoad == true)
            {
                // ScanDev sets bConnected and may start Monitor. ConnectedInit draws the graph
                // only when bConnected is true.
                ScanDev();
                ConnectedInit();

                // One minute: TimeSpan(days 0, hours 0, minutes 1, seconds 0).
                _timerProfile.Interval = new TimeSpan(0, 0, 1, 0);
                _timerProfile.Tick += _timerProfile_Tick;

                bFirstLoad = false;

            }

            // CheckSkin is queued on the dispatcher of DataCenter._PSU, so it runs after this
            // handler returns rather than inline.
            DataCenter._PSU.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateDeviceInfoUIDispatcherDelegate(DataCenter._PSU.CheckSkin));
            CheckTitleIcon();

            // Shows the current values at once instead of waiting for the first poll or timer
            // tick.
            Calculator_Temperature();
            ProfileRead();
            UpdateCalculateData();
            DataCenter._PSU.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateDeviceInfoUIDispatcherDelegate(UpdateGraphic));
            _View_SamrtFAN.UpdateBallColor();

            Canvas_SmartMode.Visibility = Visibility.Visible;

            // The timer restarts on every Loaded and stops on Unloaded, so the history refreshes
            // only while the page is shown.
            if (_timerProfile != null)
            {
                _timerProfile.Start();
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_timerProfile != null)
            {
                _timerProfile.Stop();
            }
        }

        public UC_Dashboard_Page _UC_Dashboard_Page;
        /// <summary>
        /// Sets the background brush and the content panels' offsets by platform. Platform 10 has
        /// its own offsets. Platforms 5, 6, 9 and 13 to 16 use the pink brush, with the usual
        /// background as a fallback. All others get the usual layout.
        /// </summary>
        void CheckSkin()
        {
            if (DataCenter.PlatformInfo.UI_Platform == 10)
            {
                gr_Main.SetResourceReference(Grid.BackgroundProperty, "gr_PSUMain_Background");
                gr_DCoutput_Content_bg.Margin = new Thickness(0, 186, 0, 0);
                gr_DCoutput_Content_bg.Height = 500;
                gr_FanSpeed_Content_bg.Margin = new Thickness(0, 350, 0, 0);
                gr_FanSpeed_Content_bg.Height = 336;
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 5 || 
                     DataCenter.PlatformInfo.UI_Platform == 6 || 
                     DataCenter.PlatformInfo.UI_Platform == 9 || 
                     DataCenter.PlatformInfo.UI_Platform == 13 || 
                     DataCenter.PlatformInfo.UI_Platform == 14 || 
                     DataCenter.PlatformInfo.UI_Platform == 15 || 
                     DataCenter.PlatformInfo.UI_Platform == 16)
            {
                try
                {
                    gr_Main.SetResourceReference(Grid.BackgroundProperty, "ImageBrush_PNG_DCv2_bg_pink");
                }
                catch
                {
                    gr_Main.SetResourceReference(Grid.BackgroundProperty, "gr_PSUMain_Background");
                }
                gr_DCoutput_Content_bg.Margin = new Thickness(0, 188, 0, 0);
                gr_DCoutput_Content_bg.Height = 498;
                gr_FanSpeed_Content_bg.Margin = new Thickness(0, 354, 0, 0);
                gr_FanSpeed_Content_bg.Height = 334;
            }
            else
            {
                gr_Main.SetResourceReference(Grid.BackgroundProperty, "gr_PSUMain_Background");
                gr_DCoutput_Content_bg.Margin = new Thickness(0, 188, 0, 0);
                gr_DCoutput_Content_bg.Height = 498;
                gr_FanSpeed_Content_bg.Margin = new Thickness(0, 354, 0, 0);
                gr_FanSpeed_Content_bg.Height = 334;
            }
        }
        /// <summary>
        /// The fan panel is hidden and the DC panel widened to 1292 with its content shifted right
        /// when the SDK is at or above the limit, or when the registry flag equals 1. Otherwise the
        /// panel is 624 wide and the fan panel is shown only for models 0 and 1. Versions compare
        /// field by field, and a null SDKVersion takes the registry path.
        /// </summary>
        void CheckFanDisplay()
        {
            Version sdk_package_control_fan_version_limit = new Version("3.2025.0707.01");
            if (DataCenter.SDKVersion != null && DataCenter.SDKVersion >= sdk_package_control_fan_version_limit)
            {
                Log.RecordLogWriter("SDK version (3.2025.0707.01): " + DataCenter.SDKVersion.ToString());
                // SDK內控Fan
                gr_FanSpeed.Visibility = Visibility.Collapsed;
                gr_FanSpeed_Apply_Hint.Visibility = Visibility.Collapsed;
                gr_DCOutput.Width = 1292;
                gr_DCOutput_Apply_Hint.Width = 1292;
                gr_DCoutput_Content_bg.Width = 1292;
                cb_DC_Output.Margin = CalculateMargin(cb_DC_Output.Margin);
                gr_DC_Output_12V.Margin = CalculateMargin(gr_DC_Output_12V.Margin);
            }
            else
            {
                // The flag is read from the registry, under the component's own key, only on this
                // older-SDK path.
                sByCoolingWizard = C_Registry.GetKeyIntValue("Component\\Power Supply Unit", "ByCooling Wizard");
                if (sByCoolingWizard == 1)
                {
                    gr_FanSpeed.Visibility = Visibility.Collapsed;
                    gr_FanSpeed_Apply_Hint.Visibility = Visibility.Collapsed;
                    gr_DCOutput.Width = 1292;
                    gr_DCOutput_Apply_Hint.Width = 1292;
                    gr_DCoutput_Content_bg.Width = 1292;
                    cb_DC_Output.Margin = CalculateMargin(cb_DC_Output.Margin);
                    gr_DC_Output_12V.Margin = CalculateMargin(gr_DC_Output_12V.Margin);
                }
                else
                {
                    if (DataCenter.deviceModel >= 2)
                    {
                        gr_FanSpeed.Visibility = Visibility.Collapsed;
                        gr_FanSpeed_Apply_Hint.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        gr_FanSpeed.Visibility = Visibility.Visible;
                        gr_FanSpeed_Apply_Hint.Visibility = Visibility.Visible;
                    }
                    gr_DCOutput.Width = 624;
                    gr_DCOutput_Apply_Hint.Width = 624;
                    gr_DCoutput_Content_bg.Width = 624;
                    cb_DC_Output.Margin = DefaultMargin(cb_DC_Output.Margin);
                    gr_DC_Output_12V.Margin = DefaultMargin(gr_DC_Output_12V.Margin);
                }
            }
        }
       
        /// <summary>
        /// Sets only the left margin to 398 for the widened layout and keeps the other sides.
        /// Because Left is replaced, not added to, repeated Loaded events give the same result.
        /// </summary>
        private Thickness CalculateMargin(Thickness _margin)
        {
            return new Thickness()
            {
                Left = 398,
                Top = _margin.Top,
                Right = _margin.Right,
                Bottom = _margin.Bottom,
            };
        }
        /// <summary>
        /// Puts the left margin back to the narrow-layout value of 64 and keeps the other sides.
        /// </summary>
        private Thickness DefaultMargin(Thickness _margin)
        {
            return new Thickness()
            {
                Left = 64,
                Top = _margin.Top,
                Right = _margin.Right,
                Bottom = _margin.Bottom,
            };
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void Bt_Dashboard_Click(object sender, RoutedEventArgs e)
        {
            // Asks the main UI to show its modal mask before the dashboard overlay appears.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            cv_Dashboard_Page.Visibility = Visibility.Visible;
        }

        private void Bt_Temperature_Click(object sender, RoutedEventArgs e)
        {
            Calculator_Temperature();
        }

        /// <summary>
        /// Writes the stored Celsius temperature in the chosen unit and shows the dashboard scale
        /// marks for that unit. For Fahrenheit, 45 becomes 45*9/5+32 = 113; 45.5 becomes 113.9,
        /// which rounds to 114. Any other unit value truncates, so 45.9 shows "45", and the marks
        /// are left as they are.
        /// </summary>
        private void Calculator_Temperature()
        {


            if (DataCenter.PELRAVELTempUnit == 0)//C
            {
                // "N0" rounds to a whole number and uses invariant group separators, so 45.6 shows
                // "46".
                tb_content_Value_Temperature.Text = string.Format(CultureInfo.InvariantCulture, "{0:N0}", dTempValue_tfr);
                tb_Temperature_Unit.Text = this.TryFindResource("Str_tb_Unit_Celsius") as string;

                _UC_Dashboard_Page.tb_content_Mark_Temperature_F.Visibility = Visibility.Collapsed;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_F_Upper_Limit.Visibility = Visibility.Collapsed;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_F_Lower_Limit.Visibility = Visibility.Collapsed;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_C.Visibility = Visibility.Visible;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_C_Upper_Limit.Visibility = Visibility.Visible;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_C_Lower_Limit.Visibility = Visibility.Visible;
            }
            else if (DataCenter.PELRAVELTempUnit == 1)//F
            {
                double dFahrenheit = Math.Round(((dTempValue_tfr * 9 / 5) + 32), 0, MidpointRounding.AwayFromZero);
                tb_content_Value_Temperature.Text = string.Format(CultureInfo.InvariantCulture, "{0:N0}", dFahrenheit);
                tb_Temperature_Unit.Text = this.TryFindResource("Str_tb_Unit_Fahrenheit") as string;

                _UC_Dashboard_Page.tb_content_Mark_Temperature_F.Visibility = Visibility.Visible;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_F_Upper_Limit.Visibility = Visibility.Visible;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_F_Lower_Limit.Visibility = Visibility.Visible;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_C.Visibility = Visibility.Collapsed;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_C_Upper_Limit.Visibility = Visibility.Collapsed;
                _UC_Dashboard_Page.tb_content_Mark_Temperature_C_Lower_Limit.Visibility = Visibility.Collapsed;
            }
            else
            {
                tb_content_Value_Temperature.Text = ((int)dTempValue_tfr).ToString();
                tb_Temperature_Unit.Text = this.TryFindResource("Str_tb_Unit_Celsius") as string;
            }


        }

        #region 判斷圖示顯示
        /// <summary>
        /// Shows a themed title icon with a size and offset per platform number. Platforms 9 and 13
        /// to 16 also move the title text down. Every other platform hides the icon.
        /// </summary>
        void CheckTitleIcon()
        {
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 3://EVA-Dark
                    img_PSU_title_icon.Width = 50;
                    img_PSU_title_icon.Height = 50;
                    img_PSU_title_icon.Margin = new Thickness(0, 115, 10, 0);

                    img_PSU_title_icon.Visibility = Visibility.Visible;
                    img_PSU_title_icon.SetResourceReference(Image.SourceProperty, @"PNG_DCv2_title_icon");
                    break;
                case 4://EVA-light
                    img_PSU_title_icon.Width = 50;
                    img_PSU_title_icon.Height = 50;
                    img_PSU_title_icon.Margin = new Thickness(0, 115, 10, 0);

                    img_PSU_title_icon.Visibility = Visibility.Visible;
                    img_PSU_title_icon.SetResourceReference(Image.SourceProperty, @"PNG_DCv2_title_icon");
                    break;
                case 9:
                    img_PSU_title_icon.Width = 145;
                    img_PSU_title_icon.Height = 145;
                    img_PSU_title_icon.Margin = new Thickness(0, 53, 10, 0);

                    img_PSU_title_icon.Visibility = Visibility.Visible;
                    img_PSU_title_icon.SetResourceReference(Image.SourceProperty, @"PNG_DCv2_title_icon");
                    tb_Title_Name.Margin = new Thickness(0, 102, 0, 0);
                    break;
                case 10://MonsterHunter
                    img_PSU_title_icon.Width = 200;
                    img_PSU_title_icon.Height = 180;
                    img_PSU_title_icon.Margin = new Thickness(0, 44, 10, 0);

                    img_PSU_title_icon.Visibility = Visibility.Visible;
                    img_PSU_title_icon.SetResourceReference(Image.SourceProperty, @"PNG_DCv2_title_icon");
                    break;
                case 13:
                case 14:
                case 15:
                case 16:
                    img_PSU_title_icon.Width = 200;
                    img_PSU_title_icon.Height = 200;
                    img_PSU_title_icon.Margin = new Thickness(-50, 5, 10, 0);

                    img_PSU_title_icon.Visibility = Visibility.Visible;
                    img_PSU_title_icon.SetResourceReference(Image.SourceProperty, @"PNG_DCv2_title_icon");
                    tb_Title_Name.Margin = new Thickness(0, 102, 0, 0);
                    break;
                default://Other
                    img_PSU_title_icon.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Shared by both rail toggles and ignored on model 2 and above. Apply is shown only when
        /// the selection differs from the applied _Style. For example, choosing multi-rail while
        /// single is applied shows Apply; choosing it back shows the disabled Applied button.
        /// </summary>
        private void bt_DCOutput_MultiSingleRail_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.deviceModel >= 2)
                return;

            string sIndex = cb_DC_Output.SelectedValue.ToString();
            // Strips the ComboBoxItem type prefix from SelectedValue's text, so
            // "System.Windows.Controls.ComboBoxItem: 12V" becomes "12V".
            sIndex = sIndex.Replace("System.Windows.Controls.ComboBoxItem: ", "");

            if (bt_DCOutput_MultiRail.IsChecked == true)
            {
                bDCOutput_MultiSingle = true;
                if (sIndex == "12V")
                {
                    gr_DC_Output_12V.Visibility = Visibility.Visible;
                    gr_DC_Output_Total.Visibility = Visibility.Hidden;
                }
                else
                {
                    gr_DC_Output_12V.Visibility = Visibility.Hidden;
                    gr_DC_Output_Total.Visibility = Visibility.Visible;
                }

                if (bDCOutput_MultiSingle_Style)
                {
                    bt_DC_Output_Apply.Visibility = Visibility.Hidden;
                    bt_DC_Output_Applied.Visibility = Visibility.Visible;
                    bt_DC_Output_Applied.IsEnabled = false;
                }
                else
                {
                    bt_DC_Output_Apply.Visibility = Visibility.Visible;
                    bt_DC_Output_Applied.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                bDCOutput_MultiSingle = false;
                gr_DC_Output_12V.Visibility = Visibility.Hidden;
                gr_DC_Output_Total.Visibility = Visibility.Visible;

                if (bDCOutput_MultiSingle_Style)
                {
                    bt_DC_Output_Apply.Visibility = Visibility.Visible;
                    bt_DC_Output_Applied.Visibility = Visibility.Hidden;
                }
                else
                {
                    bt_DC_Output_Apply.Visibility = Visibility.Hidden;
                    bt_DC_Output_Applied.Visibility = Visibility.Visible;
                    bt_DC_Output_Applied.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// The item Tag picks the rail: "12", "5" or "3". The per-rail 12V grid appears only for
        /// "12" while multi-rail is checked; every other case fills the total panel from the stored
        /// values. The 3.3V voltage text is the constant 3.3, and the 12V voltage uses "0", so 12.1
        /// shows "12 V".
        /// </summary>
        private void cb_DC_Output_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            object tag = (((ComboBox)sender).SelectedItem as ComboBoxItem).Tag;
            if (tag != null)
            {
                if (tag.ToString() == "12" && bt_DCOutput_MultiRail.IsChecked == true)
                {
                    gr_DC_Output_12V.Visibility = Visibility.Visible;
                    gr_DC_Output_Total.Visibility = Visibility.Hidden;
                }
                else
                {
                    gr_DC_Output_12V.Visibility = Visibility.Hidden;
                    gr_DC_Output_Total.Visibility = Visibility.Visible;

                    if (tag.ToString() == "12")
                    {
                        tb_content_Value_Total_V.Text = string.Format(CultureInfo.InvariantCulture, "{0:0}", dDCout12V) + " V";
                        tb_content_Value_Total_A.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", dDCout12I) + " A";
                    }
                    else if (tag.ToString() == "5")
                    {
                        tb_content_Value_Total_V.Text = string.Format(CultureInfo.InvariantCulture, "{0:0}", dDCout5V) + " V";
                        tb_content_Value_Total_A.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", dDCout5I) + " A";
                    }
                    else if (tag.ToString() == "3")
                    {
                        tb_content_Value_Total_V.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.0}", 3.3) + " V";
                        tb_content_Value_Total_A.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", dDCout3I) + " A";
                    }
                }
            }
        }

        /// <summary>
        /// First makes the applied style match the selection, then sends the choice as JSON whose
        /// bOCP member carries bDCOutput_MultiSingle. The device's reply is ignored.
        /// </summary>
        private void Bt_DC_Output_Apply_Click(object sender, RoutedEventArgs e)
        {
            Change_MultiSingleRail_Style();

            if (bt_DCOutput_MultiRail.IsChecked == true)
            {
                bt_DCOutput_MultiRail.Tag = "1";
                bt_DCOutput_SingleRail.Tag = "0";
            }
            else
            {
                bt_DCOutput_SingleRail.Tag = "1";
                bt_DCOutput_MultiRail.Tag = "0";
            }

            SetOCP _SetOCP = new SetOCP()
            {
                bOCP = bDCOutput_MultiSingle,
            };


            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();

            string send_OCP = serializer.Serialize(_SetOCP);

            SendCMD(send_OCP);
        }

        /// <summary>
        /// Makes the applied state equal the current choice, switches the matching toggle and
        /// panels, and resets the rail list to its first item. Setting SelectedIndex can raise
        /// SelectionChanged. The method ends with the disabled Applied button shown.
        /// </summary>
        private void Change_MultiSingleRail_Style()
        {
            if (bDCOutput_MultiSingle == true)
            {
                bt_DCOutput_MultiRail.Tag = "1";
                bt_DCOutput_SingleRail.Tag = "0";
                bt_DCOutput_MultiRail.IsChecked = true;

                bDCOutput_MultiSingle_Style = true;
                cb_DC_Output.SelectedIndex = 0;
                gr_DC_Output_12V.Visibility = Visibility.Visible;
                tb_content_DC_Output_Hint.Visibility = Visibility.Visible;

                gr_DC_Output_Total.Visibility = Visibility.Hidden;
            }
            else
            {
                bt_DCOutput_MultiRail.Tag = "0";
                bt_DCOutput_SingleRail.Tag = "1";
                bt_DCOutput_SingleRail.IsChecked = true;

                bDCOutput_MultiSingle_Style = false;
                cb_DC_Output.SelectedIndex = 0;
                gr_DC_Output_12V.Visibility = Visibility.Hidden;
                tb_content_DC_Output_Hint.Visibility = Visibility.Hidden;

                gr_DC_Output_Total.Visibility = Visibility.Visible;
            }

            bt_DC_Output_Applied.Visibility = Visibility.Visible;
            bt_DC_Output_Applied.IsEnabled = false;
            bt_DC_Output_Apply.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Shared by both fan toggles. It puts the slider back to the last custom value, then shows
        /// Apply only if the choice differs from the applied fan style. Performance mode swaps the
        /// slider for the read-only speed bar.
        /// </summary>
        private void bt_FanSpeed_PerformanceCustomized_Click(object sender, RoutedEventArgs e)
        {
            Slider_FanSpeed.Value = dFanSpeed_Custom;

            if (bt_FanSpeed_Performance.IsChecked == true)
            {
                if (bFanSpeed_Cus_Style)
                {
                    bt_Fan_Speed_Apply.Visibility = Visibility.Visible;
                    bt_Fan_Speed_Applied.Visibility = Visibility.Hidden;
                }
                else
                {
                    bt_Fan_Speed_Apply.Visibility = Visibility.Hidden;
                    bt_Fan_Speed_Applied.Visibility = Visibility.Visible;
                    bt_Fan_Speed_Applied.IsEnabled = false;
                }

                Slider_FanSpeed.Visibility = Visibility.Hidden;
                Rt_FanSpeed_Background.Visibility = Visibility.Visible;
                Rt_FanSpeed.Width = 335 * (dFanSpeed_tfr / 2500);
                Rt_FanSpeed.Visibility = Visibility.Visible;

                tb_content_Fan_Speed_Hint.Visibility = Visibility.Collapsed;
                tb_content_Fan_Speed_Hint_Auto.Visibility = Visibility.Visible;
            }
            else
            {
                if (bFanSpeed_Cus_Style)
                {
                    bt_Fan_Speed_Apply.Visibility = Visibility.Hidden;
                    bt_Fan_Speed_Applied.Visibility = Visibility.Visible;
                    bt_Fan_Speed_Applied.IsEnabled = false;
                }
                else
                {
                    bt_Fan_Speed_Apply.Visibility = Visibility.Visible;
                    bt_Fan_Speed_Applied.Visibility = Visibility.Hidden;
                }

                Slider_FanSpeed.Visibility = Visibility.Visible;
                Rt_FanSpeed_Background.Visibility = Visibility.Hidden;
                Rt_FanSpeed.Visibility = Visibility.Hidden;

                tb_content_Fan_Speed_Hint.Visibility = Visibility.Visible;
                tb_content_Fan_Speed_Hint_Auto.Visibility = Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Releasing the slider marks the fan setting as changed by showing Apply.
        /// </summary>
        private void Slider_FanSpeed_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            bt_Fan_Speed_Apply.Visibility = Visibility.Visible;
            bt_Fan_Speed_Applied.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Truncates the slider to a whole number. Setting Value raises this event again only when
        /// the value changes, so 47.6 becomes 47 and the next call stops there.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider_FanSpeed.Value = (double)((int)Slider_FanSpeed.Value);
        }

        /// <summary>
        /// Records the chosen mode (1 or 3), and for customized mode the slider duty, before
        /// sending. If neither toggle is checked, the previous Mode is sent again.
        /// </summary>
        private void Bt_Fan_Speed_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (bt_FanSpeed_Performance.IsChecked == true)
            {
                bt_FanSpeed_Performance.Tag = "1";
                bt_FanSpeed_Customized.Tag = "0";

                Mode = (byte)1;
                bFanSpeed_Cus = false;
            }
            else if (bt_FanSpeed_Customized.IsChecked == true)
            {
                bt_FanSpeed_Performance.Tag = "0";
                bt_FanSpeed_Customized.Tag = "1";

                Mode = (byte)3;
                bFanSpeed_Cus = true;
                dFanSpeed_Actual = Slider_FanSpeed.Value;
            }

            SendFanSetting();
        }

        /// <summary>
        /// Saves the slider as the custom value, then draws the applied fan mode. Performance shows
        /// the speed bar and icon; customized shows the slider at dFanSpeed_Actual. Apply is hidden
        /// afterwards.
        /// </summary>
        private void Change_FanMode_Style()
        {
            dFanSpeed_Custom=System.Convert.ToDouble(Slider_FanSpeed.Value);
            if (bFanSpeed_Cus == false)
            {
                bt_FanSpeed_Performance.Tag = "1";
                bt_FanSpeed_Customized.Tag = "0";

                //Change Content
                Slider_FanSpeed.Visibility = Visibility.Hidden;

                Rt_FanSpeed_Background.Visibility = Visibility.Visible;
                Rt_FanSpeed.Width = 335 * (dFanSpeed_tfr / 2500);
                Rt_FanSpeed.Visibility = Visibility.Visible;

                //Change Style
                bFanSpeed_Cus_Style = false;
                bt_FanSpeed_Performance.IsChecked = true;

                icon_FanSpeed_Per.Visibility = Visibility.Visible;
                icon_FanSpeed_Cus.Visibility = Visibility.Hidden;
            }
            else
            {
                bt_FanSpeed_Performance.Tag = "0";
                bt_FanSpeed_Customized.Tag = "1";

                //Change Content
                Slider_FanSpeed.Visibility = this.Visibility = Visibility.Visible;
                Slider_FanSpeed.Value = dFanSpeed_Actual;

                Rt_FanSpeed_Background.Visibility = Visibility.Hidden;
                Rt_FanSpeed.Visibility = Visibility.Hidden;

                //Change Style
                bFanSpeed_Cus_Style = true;
                bt_FanSpeed_Customized.IsChecked = true;

                icon_FanSpeed_Per.Visibility = Visibility.Hidden;
                icon_FanSpeed_Cus.Visibility = Visibility.Visible;
            }

            bt_Fan_Speed_Apply.Visibility = Visibility.Hidden;
            bt_Fan_Speed_Applied.Visibility = Visibility.Visible;
            bt_Fan_Speed_Applied.IsEnabled = false;
        }

        /// <summary>
        /// Reads FanMode and FanModeValue from the profile, with an empty string meaning not saved.
        /// Missing values give Mode 0 and a slider of 50. Modes 1 and 3 are sent to the device
        /// right away; Mode 0 leaves the fan state to ScanDev.
        /// </summary>
        private void LoadFanSetting()
        {
            Log.RecordLogWriter("Load setting profile.");
            if (Profile_Load("Setting", "FanMode") != string.Empty)
            {
                Mode = Convert.ToByte(Profile_Load("Setting", "FanMode"));
                Log.RecordLogWriter("FanMode: " + Mode);
            }
            else
            {
                Log.RecordLogWriter("Not yet setting");
                Mode = (byte)0;
            }

            if (Profile_Load("Setting", "FanModeValue") != string.Empty)
            {
                // The value was written with the current culture's number format in SendFanSetting
                // and is parsed back with the same culture here.
                Slider_FanSpeed.Value = Convert.ToDouble(Profile_Load("Setting", "FanModeValue"));
            } 
            else 
            {
                Slider_FanSpeed.Value = 50;
            }

            if (Mode == (byte)1)
            {
                bFanSpeed_Cus = false;
                bt_FanSpeed_Performance.IsChecked = true;

                SendFanSetting();
            }
            else if (Mode == (byte)3)
            {
                bFanSpeed_Cus = true;
                bt_FanSpeed_Customized.IsChecked = true;
                dFanSpeed_Actual = Slider_FanSpeed.Value;

                SendFanSetting();
            }
        }

        /// <summary>
        /// Sends FanMode and FanSpeed as JSON. Convert.ToByte rounds half to even, so 46.5 sends 46
        /// and 47.5 sends 48. It then redraws the applied style and saves mode and slider to the
        /// profile, with the saves queued on the application dispatcher.
        /// </summary>
        private void SendFanSetting()
        {
            SetFanMode _SetFanMode = new SetFanMode()
            {
                FanMode = Mode,
                FanSpeed = Convert.ToByte(dFanSpeed_Actual)
            };


            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();

            string send_FanMode = serializer.Serialize(_SetFanMode);

            SendCMD(send_FanMode);

            Change_FanMode_Style();

            Profile_Save("Setting", "FanMode", Mode.ToString());
            Profile_Save("Setting", "FanModeValue", Slider_FanSpeed.Value.ToString());
        }

        /// <summary>
        /// Places eight chart points. Points 1 to 7 take the last seven entries at x = i*10+9.75,
        /// and point 0 sits at x 0 with the entry before them. With 14 entries, points 1 to 7 read
        /// positions 7 to 13 and point 0 reads position 6, so at least eight entries are needed.
        /// </summary>
        private void Drow_the_Graphic_Point()
        {
            if (Profile_Data == null)
            {
                Log.RecordLogWriter("Drow_the_Graphic_Point: Profile Data is null. Drow the consumption graphic fail.", true);
                return;
            }

            int kWh_Count = Profile_Data.Count - 1;
            for (int kWh_Date_Count = 0; kWh_Date_Count < 7; kWh_Date_Count++)
            {
                _View_SamrtFAN.SetSmartBall(kWh_Date_Count + 1, (kWh_Date_Count * 10 + 9.75), Profile_Data.ElementAt(kWh_Count - (6 - kWh_Date_Count)).Value);
            }

            _View_SamrtFAN.SetSmartBall(0, 0, Profile_Data.ElementAt(kWh_Count - 7).Value);
        }

        /// <summary>
        /// Adds an invisible 21x21 hover area over each of points 1 to 7. The left edge is
        /// (i*10+9.75)*14.1-14, so i 0 gives 123.475. The top is 594 minus value*11.88
        /// (value/5*59.4) minus 14, so 2.5 gives 550.3. The 14 puts the hit area's centre on the
        /// point.
        /// </summary>
        private void Add_Ball_MouseOver()
        {
            try
            {
                if (Profile_Data == null)
                {
                    Log.RecordLogWriter("Add_Ball_MouseOver: Profile Data is null. Draw the consumption graphic fail.", true);
                    return;
                }

                int kWh_Count = Profile_Data.Count - 1;
                for (int kWh_Date_Count = 0; kWh_Date_Count < 7; kWh_Date_Count++)
                {
                    Thickness t = new Thickness();
                    double a = (kWh_Date_Count * 10 + 9.75) * 14.1 - 14;
                    double b = 594 - Math.Round(Profile_Data.ElementAt(kWh_Count - (6 - kWh_Date_Count)).Value / 5 * 59.4, 2) - 14;
                    t.Left = a;
                    t.Top = b;
                    Grid _grid = new Grid();
                    // 设置宽度
                    _grid.Width = 21;
                    // 设置高度
                    _grid.Height = 21;
                    _grid.Background = Brushes.Transparent;
                    _grid.Margin = t;
                    _grid.MouseEnter += _grid_MouseEnter;
                    _grid.MouseLeave += _grid_MouseLeave;
                    if (DataCenter._PSU != null)
                        DataCenter._PSU.Canvas_SmartMode.Children.Add(_grid);
                    else
                        Log.RecordLogWriter("Add_Ball_MouseOver: DataCenter._PSU is null. Draw Canvas_Smart fail.", true);
                }
            }
            catch (Exception ex) 
            {
                Log.RecordLogWriter("Add_Ball_MouseOver exception: " + ex.ToString(), true);
            }
        }

        /// <summary>
        /// Inverts the hover-area position to get the value back: centre = Top+14, value =
        /// (594-centre)/59.4*5. A Top of 550.3 gives 564.3 and then 2.50. The pop-up is raised by
        /// its height plus 28 and moved left by half its width to sit centred above the point.
        /// </summary>
        private void _grid_MouseEnter(object sender, MouseEventArgs e)
        {
            Grid gr = sender as Grid;
            Thickness temp = new Thickness();
            temp = gr.Margin;
            double a = Math.Round(temp.Top + 14, 2);

            //被執行點並不是標準圓位置，左上角的位置為14*2，藉此算出中間實際有kwh的位置。
            //加上最下方數字與gr_Show_kWh_Value的高度後，Top移位才能不卡圓圈中心
            temp.Top -= (gr_Show_kWh_Value.Height + 28);

            tb_Show_kWh_Value.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", Math.Round(((594 - a) / 59.4 * 5), 2));

            temp.Left -= (gr_Show_kWh_Value.Width / 2);

            gr_Show_kWh_Value.Visibility = Visibility.Visible;
            gr_Show_kWh_Value.Margin = temp;

        }

        private void _grid_MouseLeave(object sender, MouseEventArgs e)
        {
            gr_Show_kWh_Value.Visibility = Visibility.Hidden;
        }

        #region SendCMD
        /// <summary>
        /// Every device request goes through here; it is called from the UI thread and the Monitor
        /// thread alike. The command is encoded as ASCII, so characters outside ASCII become '?'.
        /// The reply bytes are decoded as UTF-8 and returned whole; callers check for text replies
        /// such as "Not connected device".
        /// </summary>
        public string SendCMD(string sCMD)
        {
            byte[] CMD1 = System.Text.Encoding.ASCII.GetBytes(sCMD);
            byte[] bytRet = C_Client.SendData(DataCenter.ComponentID, CMD1);
            return System.Text.Encoding.UTF8.GetString(bytRet);
        }
        #endregion

        /// <summary>
        /// Sends GetPSUSetting. "Not connected device" marks the device disconnected. Any other
        /// reply counts as connected: the settings are applied on the UI thread and then Monitor
        /// starts. Any exception marks it disconnected and resets the fan to performance style with
        /// a custom value of 50.
        /// </summary>
        public void ScanDev()
        {
            try
            {
                string Back_Msg_Scan = SendCMD("GetPSUSetting");

                if (Back_Msg_Scan == "Not connected device")
                {
                    bConnected = false;
                    Log.RecordLogWriter("Scan device >> Device not connected.", true);
                }
                else
                {
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    GetPSUSetting setting = serializer.Deserialize<GetPSUSetting>(Back_Msg_Scan);
                    if (Back_Msg_Scan == "0")
                    {
                        Log.RecordLogWriter("Check tx of word.", true);
                    }
                    else
                    {
                        bConnected = true;

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                // The device's OCP flag becomes the rail choice.
                                // Change_MultiSingleRail_Style applies it to the buttons when the
                                // first reading arrives.
                                bDCOutput_MultiSingle = setting._OCP;

                                //Fan Speed
                                if (Mode == (byte)0)
                                {
                                    dFanSpeed_Duty_Calc = setting._ActualDuty;
                                    dFanSpeed_Actual = setting._ActualDuty;

                                    Log.RecordLogWriter("Fan mod = " +setting._Fan_Mode+" >> ScanDev");

                                    if (setting._Fan_Mode == 1)
                                    {
                                        bFanSpeed_Cus = false;
                                        bt_FanSpeed_Performance.IsChecked = true;
                                    }
                                    else
                                    {
                                        bFanSpeed_Cus = true;
                                        bt_FanSpeed_Customized.IsChecked = true;
                                    }

                                    dFanSpeed_Custom = setting._CustomizeDuty;

                                    Slider_FanSpeed.Value = dFanSpeed_Custom;

                                    Change_FanMode_Style();

                                    Profile_Save("Setting", "FanMode", setting._Fan_Mode.ToString());
                                    Profile_Save("Setting", "FanModeValue", setting._CustomizeDuty.ToString());
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.RecordLogWriter("ScanDev exception: " + ex.ToString(), true);
                            }
                        }));

                        // Invoke above is synchronous, so the fan state is set before polling
                        // starts. Only one thread starts per ScanDev call.
                        Thread_Monitor = new System.Threading.Thread(Monitor);
                        Thread_Monitor.IsBackground = true;
                        Thread_Monitor.Start();


                    }
                }
            }
            catch (Exception)
            {
                bConnected = false;
                Log.RecordLogWriter("Get PSU Setting fail.", true);

                bDCOutput_MultiSingle = false;
                dFanSpeed_Duty_Calc = 0;
                dFanSpeed_Actual = 0;

                bFanSpeed_Cus = false;
                dFanSpeed_Custom = (double)50;
                Slider_FanSpeed.Value = dFanSpeed_Custom;

                Change_FanMode_Style();
            }
        }

        /// <summary>
        /// Each cycle sends GetPSUData before checking bConnected. It skips empty, "\0", "1", "Not
        /// connected device" or "null"-bearing replies, then asks for alerts and pushes both to
        /// GetPSUData on the UI thread. Dispatcher.Invoke waits for the update and passes its
        /// exceptions to the catch here. When bConnected is false, the loop stops the timer and
        /// ends.
        /// </summary>
        private void Monitor()
        {
            while (true)
            {
                string Back_Msg = SendCMD("GetPSUData");

                if (bConnected == true)
                {
                    // client doesn't response的部分先跳過，下次再取資料
                    try
                    {
                        // These replies are treated as "no data yet": the loop waits one interval
                        // and tries again without logging.
                        if (Back_Msg == string.Empty || Back_Msg == "\0" || Back_Msg == "1" || Back_Msg == "Not connected device" || Back_Msg.IndexOf("null") >= 0)
                        {
                            System.Threading.Thread.Sleep(Interval);//3000
                            continue;
                        }

                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        GetPSUData psuInfo = serializer.Deserialize<GetPSUData>(Back_Msg);

                        // An empty data array is logged and the cycle falls through to the normal
                        // sleep.
                        if (psuInfo == null || psuInfo._PSU_Data.Length == 0)
                        {
                            Log.RecordLogWriter("Receive PSU data array is empty.", true);
                        }
                        else
                        {
                            #region Check Alert
                            string Back_Msg_Alert = SendCMD("GetPSUAlert");

                            JavaScriptSerializer serializer2 = new JavaScriptSerializer();
                            GetPSUAlert Msg = serializer2.Deserialize<GetPSUAlert>(Back_Msg_Alert);
                            #endregion

                            // Indices 16 to 18 are wattage, efficiency and temperature. If any is
                            // 0, only the fifth reading in a row updates the UI, and the counter
                            // then resets. For example, four zero-temperature readings change
                            // nothing, and the fifth updates the display while GetPSUData keeps
                            // the last non-zero temperature.
                            if (psuInfo._PSU_Data[16] == 0 || psuInfo._PSU_Data[17] == 0 || psuInfo._PSU_Data[18] == 0)
                            {
                                Log.RecordLogWriter("Receive value is 0.");
                                CountData++;
                                if (CountData >= 5)
                                {
                                    Log.RecordLogWriter("Receive 0 over 5 times. Stop protect info");
                                    CountData = 0;
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        GetPSUData(psuInfo, Msg);
                                    }));
                                }
                            }
                            else
                            {
                                CountData = 0;
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    GetPSUData(psuInfo, Msg);

                                }));
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        Log.RecordLogWriter("Monitor Exception: "+e.ToString(), true);
                    }
                }
                else
                {
                    if (_timerProfile != null)
                    {

                        _timerProfile.Stop();
                    }
                    break;
                }

                System.Threading.Thread.Sleep(Interval);//3000
            }
        }

        /// <summary>
        /// Runs on the UI thread. Data layout: 0 to 9 are the five 12V sub-rail voltage and current
        /// pairs; 10 to 15 are the 12V, 5V and 3.3V pairs; 16 is wattage, 17 efficiency, 18
        /// temperature, 19 fan speed. An array shorter than 20 throws, and the exception reaches
        /// Monitor's catch.
        /// </summary>
        private void GetPSUData(GetPSUData psuInfo, GetPSUAlert Msg)
        {
            #region Output Wattage
            if (psuInfo._PSU_Data[16] != 0)
            {
                dPowerOut_tfr = psuInfo._PSU_Data[16];
            }

            tb_content_Value_OutputWattage.Text = string.Format(CultureInfo.InvariantCulture, "{0:0}", dPowerOut_tfr);
            #endregion

            #region PSU Efficiency
            if (psuInfo._PSU_Data[17] != 0)
            {
                dEff_tfr = psuInfo._PSU_Data[17];
            }

            tb_content_Value_PSUEfficiency.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.0}", Math.Round(dEff_tfr, 1));
            #endregion
            #region Temperature
            if (psuInfo._PSU_Data[18] != 0)
            {
                dTempValue_tfr = psuInfo._PSU_Data[18];
            }
            // Calculator_Temperature rewrites this text in the chosen unit right after.
            tb_content_Value_Temperature.Text = string.Format(CultureInfo.InvariantCulture, "{0:0}", dTempValue_tfr);

            Calculator_Temperature();
            #endregion
            #region +12V~+5VSB
            // Only models 0 and 1 have the sub-rail panel, so the sub-rail values are read just
            // for them.
            if (DataCenter.deviceModel < 2)
            {
                //+12V1
                tb_content_Value_DC_Output_12V1_V.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.0}", Math.Round(psuInfo._PSU_Data[0], 1)) + "V";
                tb_content_Value_DC_Output_12V1_A.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", Math.Round(psuInfo._PSU_Data[1], 2)) + "A";
                //+12V2
                tb_content_Value_DC_Output_12V2_V.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.0}", Math.Round(psuInfo._PSU_Data[2], 1)) + "V";
                tb_content_Value_DC_Output_12V2_A.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", Math.Round(psuInfo._PSU_Data[3], 2)) + "A";
                //+12V3
                tb_content_Value_DC_Output_12V3_V.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.0}", Math.Round(psuInfo._PSU_Data[4], 1)) + "V";
                tb_content_Value_DC_Output_12V3_A.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", Math.Round(psuInfo._PSU_Data[5], 2)) + "A";

                dDCout12V1V = psuInfo._PSU_Data[0];
                dDCout12V1I = psuInfo._PSU_Data[1];
                dDCout12V2V = psuInfo._PSU_Data[2];
                dDCout12V2I = psuInfo._PSU_Data[3];

                //+12V4
                tb_content_Value_DC_Output_12V4_V.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.0}", Math.Round(psuInfo._PSU_Data[6], 1)) + "V";
                tb_content_Value_DC_Output_12V4_A.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", Math.Round(psuInfo._PSU_Data[7], 2)) + "A";

                tb_content_Value_DC_Output_12V5_V.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.0}", Math.Round(psuInfo._PSU_Data[8], 1)) + "V";
                tb_content_Value_DC_Output_12V5_A.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", Math.Round(psuInfo._PSU_Data[9], 2)) + "A";

                dDCout12V3V = psuInfo._PSU_Data[4];
                dDCout12V3I = psuInfo._PSU_Data[5];
                dDCout12V4V = psuInfo._PSU_Data[6];
                dDCout12V4I = psuInfo._PSU_Data[7];
                dDCout12V5V = psuInfo._PSU_Data[8];
                dDCout12V5I = psuInfo._PSU_Data[9];


                if ((cb_DC_Output.SelectedItem as ComboBoxItem).Tag.ToString() == "12")
                {
                    tb_content_Value_Total_V.Text = string.Format(CultureInfo.InvariantCulture, "{0:0}", dDCout12V) + " V";
                    tb_content_Value_Total_A.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", dDCout12I) + " A";
                    tb_content_Value_Total_V.Visibility = Visibility.Visible;
                    tb_content_Value_Total_A.Visibility = Visibility.Visible;
                }

            }
            #endregion

            #region +12V
            // The main rails are rounded as they are stored: 12V to one decimal, the rest to two.
            dDCout12V = Math.Round(psuInfo._PSU_Data[10], 1);
            dDCout12I = Math.Round(psuInfo._PSU_Data[11], 2);
            #endregion

            #region +5V
            dDCout5V = Math.Round(psuInfo._PSU_Data[12], 2);
            dDCout5I = Math.Round(psuInfo._PSU_Data[13], 2);
            #endregion

            #region +3.3V
            dDCout3V = Math.Round(psuInfo._PSU_Data[14], 2);
            dDCout3I = Math.Round(psuInfo._PSU_Data[15], 2);
            #endregion

            #region Speed Fan
            // When the cooling-wizard flag is set, the fan panel is hidden, so the fan readout and
            // bar are left unchanged.
            if (sByCoolingWizard != 1)
            {
                tb_content_Value_FanSpeed.Text = string.Format(CultureInfo.InvariantCulture, "{0:0}", Math.Round(psuInfo._PSU_Data[19], 0));

                dFanSpeed_tfr = psuInfo._PSU_Data[19];

                Rt_FanSpeed.Width = 335 * (dFanSpeed_tfr / 2500);
            }
            #endregion

            #region DC Output (new type)
            // Model 2 and above show the main rails in the compact grid, all with two decimals.
            if (DataCenter.deviceModel >= 2)
            {
                tb_content_DC_Output_12V.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", dDCout12V);
                tb_content_DC_Output_12A.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", dDCout12I);
                tb_content_DC_Output_5V.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", dDCout5V);
                tb_content_DC_Output_5A.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", dDCout5I);
                tb_content_DC_Output_3V.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", dDCout3V);
                tb_content_DC_Output_3A.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", dDCout3I);
            }
            #endregion

            // Each status byte is toasted by its AlertStatus name. Status [0, 15] gives "OVP_12V"
            // and "OTP" once 60 readings in a row carry alerts; any reading without alerts starts
            // the count over.
            if (Msg._NoAlert == true)
            {
                alertCount = 0;
            }
            else
            {
                alertCount += 3;

                if (alertCount >= 180)
                {
                    alertCount = 0;
                    for (int i = 0; i < Msg._Status.Length; i++)
                    {
                        C_Toast.ShowToast(((AlertStatus)Msg._Status[i]).ToString());
                    }
                }
            }

            // On the first reading handled, the toggles and applied styles are set to match what
            // LoadFanSetting or ScanDev chose. The rail style is set only for models 0 and 1.
            if (UIfirstload == true)
            {
                if (bFanSpeed_Cus == false)
                {
                    Log.RecordLogWriter("Set Fan mode = 1");
                    bt_FanSpeed_Performance.IsChecked = true;
                }
                else
                {
                    Log.RecordLogWriter("Set Fan mode = 3");
                    bt_FanSpeed_Customized.IsChecked = true;
                }

                if (DataCenter.deviceModel < 2)
                {
                    Change_MultiSingleRail_Style();
                }

                Change_FanMode_Style();
                Log.RecordLogWriter("GetPSUData end");
                UIfirstload = false;
            }
        }

        /// <summary>
        /// Does nothing unless ScanDev marked the device connected. It loads the history, places
        /// the points, adds the chart view to the canvas and then adds the hover areas above it.
        /// </summary>
        public void ConnectedInit()
        {
            if (bConnected == true)
            {
                try
                {
                    ProfileRead();
                    Drow_the_Graphic_Point();
                    _View_SamrtFAN.HorizontalAlignment = HorizontalAlignment.Left;
                    _View_SamrtFAN.VerticalAlignment = VerticalAlignment.Top;
                    _View_SamrtFAN.ClipToBounds = true;
                    Canvas_SmartMode.Children.Add(_View_SamrtFAN);
                    Add_Ball_MouseOver();
                }
                catch (Exception ex)
                {
                    Log.RecordLogWriter("ConnectedInit() exception: " + ex.ToString(), true);
                }
            }

        }

        /// <summary>
        /// Puts "--" in every readout, disables the controls and resets the stored readings to
        /// fixed values.
        /// </summary>
        private void Default_UI()
        {
            //OutputWattage
            tb_content_Value_OutputWattage.Text = "--";

            //PSU_Efficiency
            tb_content_Value_PSUEfficiency.Text = "--";

            //Temperature
            tb_content_Value_Temperature.Text = "--";

            //+12V1
            tb_content_Value_DC_Output_12V1_V.Text = "--";
            tb_content_Value_DC_Output_12V1_A.Text = "--";

            //+12V2
            tb_content_Value_DC_Output_12V2_V.Text = "--";
            tb_content_Value_DC_Output_12V2_A.Text = "--";

            //+12V3
            tb_content_Value_DC_Output_12V3_V.Text = "--";
            tb_content_Value_DC_Output_12V3_A.Text = "--";

            //+12V4
            tb_content_Value_DC_Output_12V4_V.Text = "--";
            tb_content_Value_DC_Output_12V4_A.Text = "--";

            //Fan Speed
            tb_content_Value_FanSpeed.Text = "--";

            cb_DC_Output.IsEnabled = false;
            tb_content_Value_Total_V.Text = "--";
            tb_content_Value_Total_A.Text = "--";
            tb_content_Value_Total_V.Visibility = Visibility.Visible;
            tb_content_Value_Total_A.Visibility = Visibility.Visible;

            bt_DC_Output_Apply.IsEnabled = false;
            bt_DC_Output_Applied.IsEnabled = false;
            bt_Fan_Speed_Apply.IsEnabled = false;
            bt_Fan_Speed_Applied.IsEnabled = false;

            bt_DCOutput_MultiRail.IsEnabled = false;
            bt_DCOutput_SingleRail.IsEnabled = false;
            bt_FanSpeed_Performance.IsEnabled = false;
            bt_FanSpeed_Customized.IsEnabled = false;

            bt_Dashboard.IsEnabled = false;


            dTempValue_tfr = 0;
            dFanSpeed_tfr = 0;
            dEff_tfr = 0.02;
            dDCout12V = 11;
            dDCout5V = 4;
            dDCout3V = 2;
            dDCout12V2V = 0;
            dDCout12V3V = 0;
            dDCout12V4V = 0;
            dDCout12V5V = 0;

            dPowerOut_tfr = 0;
        }

        /// <summary>
        /// Sends GetProfileData. On a usable reply, Profile_Data is replaced only if the JSON
        /// parses to an object. On an error reply, it becomes 14 zero entries keyed "0" to "13",
        /// enough for the eight chart points. The zero first entry makes UpdateCalculateData use
        /// the live values. An exception leaves Profile_Data unchanged.
        /// </summary>
        private void ProfileRead()
        {
            try
            {
                string Back_Msg = SendCMD("GetProfileData");

                if (Back_Msg != "1" && Back_Msg != "Not connected device" && Back_Msg.IndexOf("null") < 0)
                {
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    GetProfileData Profile = serializer.Deserialize<GetProfileData>(Back_Msg);

                    if (Profile != null)
                    {
                        Profile_Data = Profile._Profile_Data;
                    }
                }
                else
                {
                    Profile_Data = new Dictionary<string, float>();
                    for (int i = 0; i < 7 * 2; i++)
                    {
                        Profile_Data.Add(i.ToString(), (float)0);
                    }
                }
            }
            catch (Exception ex) 
            {
                Log.RecordLogWriter("ProfileRead() exception: " + ex.ToString(), true);
            }
        }

        #region Profile
        public void Profile_Save(string _section, string _key, string _value)
        {
            // The write is queued on the application dispatcher, so it works from any thread but
            // happens after this method returns.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ini.IniWriteValue(_section, _key, _value);
            }));
        }

        /// <summary>
        /// Returns an empty string when the profile file is missing or a read throws. Callers read
        /// an empty string as "not saved".
        /// </summary>
        public string Profile_Load(string _section, string _key)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Power Supply Unit\Profile\";
            string fileName = "Profile.cfg";

            try
            {
                if (!File.Exists(path + fileName))
                {
                    Log.RecordLogWriter("[Profile] Not found the profile", true);
                    return string.Empty;
                }

                return ini.IniReadValue(_section, _key);
            }
            catch (Exception e)
            {
                Log.RecordLogWriter("[Profile] LoadProfile fail." + e, true);
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Every minute: reload the history, recompute the statistics, then redraw the graph from
        /// the new data.
        /// </summary>
        private void _timerProfile_Tick(object sender, EventArgs e)
        {
            ProfileRead();
            UpdateCalculateData();
            UpdateGraphic();
        }

        /// <summary>
        /// With history, average wattage is Wattage_Total/Count and efficiency is
        /// Wattage_Total/Wattage_in_Total; for example 3000/20 gives 150.00 and 3000/3300 gives
        /// 0.91. Times are seconds: 5400 daily shows 1 h 30 min, and 90000 total shows 25 hours.
        /// Without history, it shows live wattage and efficiency, with kWh as watts/1000/60, so 600
        /// W gives 0.01.
        /// </summary>
        private void UpdateCalculateData()
        {
            #region Avg
            if (Profile_Data != null && Profile_Data.ElementAt(0).Value != 0)
            {
                // The division is done in float on the dictionary values before the cast to
                // double.
                tb_content_Value_AVGWattage.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", Math.Round((double)(Profile_Data["Wattage_Total"] / Profile_Data["Count"]), 2));
                tb_content_Value_AVGEfficiency.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", Math.Round((double)(Profile_Data["Wattage_Total"] / Profile_Data["Wattage_in_Total"]), 2));
                

                //Daily Activity
                float _DailyActivity_sec = Profile_Data["Time_Daily"];
                TimeSpan sp = new TimeSpan(0, 0, (int)_DailyActivity_sec);
                // TimeSpan.Hours wraps at 24, so the daily figure shows only the hours within one
                // day.
                tb_content_Value_DailyActivity_Hours.Text = sp.Hours.ToString();
                tb_content_Value_DailyActivity_Minutes.Text = sp.Minutes.ToString();

                //Total Time
                float _totalTimeactivity_sec = Profile_Data["Time_Total"];
                sp = new TimeSpan(0, 0, (int)_totalTimeactivity_sec);
                int totalHours = (int)Math.Floor(sp.TotalHours);
                tb_content_Value_TotalTime.Text = totalHours.ToString();

                //Total kWh
                if ((int)Profile_Data["kWh_Total"] > 1)
                {
                    tb_content_Value_TotalKWH.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.0}", Math.Round((double)Profile_Data["kWh_Total"], 1));

                }
                else
                {
                    tb_content_Value_TotalKWH.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", Math.Round((double)Profile_Data["kWh_Total"], 2));

                }
            }
            else
            {
                tb_content_Value_AVGWattage.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", Math.Round(dPowerOut_tfr, 2));
                tb_content_Value_AVGEfficiency.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", dEff_tfr);

                tb_content_Value_DailyActivity_Hours.Text = "0";
                tb_content_Value_DailyActivity_Minutes.Text = "0";
                tb_content_Value_TotalTime.Text = "0";
                tb_content_Value_TotalKWH.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", Math.Round((dPowerOut_tfr / 1000 / 60), 2));
            }
            #endregion
        }

        /// <summary>
        /// Clearing the canvas also removes the old hover areas and the chart view, so redraws do
        /// not pile up hit areas. The view is then added again before the new hover areas, which
        /// keeps them on top.
        /// </summary>
        private void UpdateGraphic()
        {
            if (Profile_Data != null)
            {
                try
                {
                    Canvas_SmartMode.Children.Clear();
                   
                    Drow_the_Graphic_Point();
                    Canvas_SmartMode.Children.Add(_View_SamrtFAN);
                    Add_Ball_MouseOver();
                    GetDateAndCalculator();
                }
                catch (Exception ex)
                {
                    Log.RecordLogWriter("UpdateGraphic() exception: " + ex.ToString(), true);
                }
            }
        }

        /// <summary>
        /// Fills the seven date labels with two-digit month and day: label 6 is today and label 0
        /// is six days back. It uses the invariant culture so the format does not change with the
        /// system locale.
        /// </summary>
        private void GetDateAndCalculator()
        {
            //Get display of Date (btm).
            DateTime _nowDate = DateTime.Now;
            //7 days are being used.
            tb_Per_Date_6.Text = _nowDate.ToString("MM/dd", CultureInfo.InvariantCulture);
            tb_Per_Date_5.Text = _nowDate.AddDays(-1).ToString("MM/dd", CultureInfo.InvariantCulture);
            tb_Per_Date_4.Text = _nowDate.AddDays(-2).ToString("MM/dd", CultureInfo.InvariantCulture);
            tb_Per_Date_3.Text = _nowDate.AddDays(-3).ToString("MM/dd", CultureInfo.InvariantCulture);
            tb_Per_Date_2.Text = _nowDate.AddDays(-4).ToString("MM/dd", CultureInfo.InvariantCulture);
            tb_Per_Date_1.Text = _nowDate.AddDays(-5).ToString("MM/dd", CultureInfo.InvariantCulture);
            tb_Per_Date_0.Text = _nowDate.AddDays(-6).ToString("MM/dd", CultureInfo.InvariantCulture);

        }
        /// <summary>
        /// Hovering the tips icon shows the info pop-up, and leaving it hides the pop-up again.
        /// </summary>
        private void cv_Tips_icon_MouseEnter(object sender, MouseEventArgs e)
        {
            bd_PopInfo.Visibility = Visibility.Visible;
        }

        private void cv_Tips_icon_MouseLeave(object sender, MouseEventArgs e)
        {
            bd_PopInfo.Visibility = Visibility.Hidden;
        }

        private void cv_Tips_icon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Asks the main UI for its modal mask before showing the port-information pop-up.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            gr_PopPSUPortInfo.Visibility = Visibility.Visible;
        }
    }
}
