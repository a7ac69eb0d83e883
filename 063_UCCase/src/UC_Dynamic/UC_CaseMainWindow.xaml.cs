/*
 * Drives the settings page for a case's LCD panel and its fans, talking to a background service
 * through C_Client.SendData command buffers from MainData and persisting choices in the registry.
 * The constructor merges language and image resource dictionaries, and UserControl_Loaded runs
 * InitLCDAndFan once to restore the LCD page, weather, screensaver video and four custom fan
 * curves from the registry. Once the fan page is shown, a one-second timer polls the service and
 * moves the live point on whichever curve chart matches MainData.sFanMode. Bt_LCDApply_Click sends
 * the current LCD page setting, or, on the fan page, the fan mode and curves from a background
 * task. Weather data comes from two HTTP requests keyed by the machine's geolocation and is cached
 * in the registry with a three-hour lifetime.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Threading;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Globalization;
using Windows.Devices.Geolocation;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Xml.Linq;
using System.Web.Script.Serialization;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
using static DalbeNix.DalbeNix;

namespace UC_Case
{
    public partial class UC_CaseMainWindow : UserControl
    { 
        /// <summary>
        /// Delegate used by _timer_Tick to run SetStartPoint through Dispatcher.Invoke.
        /// </summary>
        private delegate void Update_Curve_UI_DispatcherDelegate();
        private delegate void CheckConnectedStatus();
       /// <summary>
       /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the chart update is
       /// marshalled to the UI dispatcher; Invoke is synchronous, so the timer thread waits until
       /// SetStartPoint has finished touching the WPF views.
       /// </summary>
       private void _timer_Tick(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Update_Curve_UI_DispatcherDelegate(SetStartPoint));
        }
        /// <summary>
        /// Fan mode code that Bt_LCDApply_Click switches on: 0 for Silent, 2 for GameMode, 3 for
        /// Customize; no code here assigns 1.
        /// </summary>
        private int FanModeIndex = 0;

        /// <summary>
        /// Polls the service's monitor command and moves the live point on the visible fan chart.
        /// The reply is UTF-8 text split on ';' and must give at least 12 fields, read as four
        /// pairs (4,5), (6,7), (8,9), (10,11); for each pair the even field is passed as the third
        /// argument and the odd field as the second. For example, fields 4 to 7 of "0;0;1200;45"
        /// give SetRealBallPoint(100, 45, 1200), because pair (4,5) is skipped for its "0".
        /// </summary>
        private void SetStartPoint()
        {
            byte[] monitor = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_GetMonitor);
            // Replies of ten bytes or fewer are ignored, so the charts keep their last position
            // until a full sample arrives.
            if (monitor.Length > 10)
            {
                string[] data = Encoding.UTF8.GetString(monitor).Split(';');
                // With fewer than 12 fields the indexing below would run off the array, so such
                // replies are dropped as well.
                if (data.Length >= 12) {
                    // The exact strings compared here are the ones InitLCDAndFan and
                    // Bt_RadioButton_FanMode_Checked store in MainData.sFanMode.
                    if (MainData.sFanMode == "GameMode")
                    {
                        // bRestart is raised whenever a fan mode is shown, so the first tick
                        // afterwards places the start point from the same sample that places the
                        // moving point.
                        if (bRestart) {
                            // The preset chart shows one fan: the first pair whose even field is
                            // not "0" is used, checked in the order 4, 6, 8, 10.
                            if (data[4] != "0")
                            {
                                // Convert.ToInt32 throws FormatException if a field is not an
                                // integer, so the monitor reply has to hold plain integers in
                                // fields 4 to 11.
                                _View_SamrtFAN.SetRealBallStartPoint(100, Convert.ToInt32(data[5]), Convert.ToInt32(data[4]));
                            }
                            else if (data[6] != "0")
                            {
                                _View_SamrtFAN.SetRealBallStartPoint(100, Convert.ToInt32(data[7]), Convert.ToInt32(data[6]));
                            }
                            else if (data[8] != "0")
                            {
                                _View_SamrtFAN.SetRealBallStartPoint(100, Convert.ToInt32(data[9]), Convert.ToInt32(data[8]));
                            }
                            else if (data[10] != "0")
                            {
                                _View_SamrtFAN.SetRealBallStartPoint(100, Convert.ToInt32(data[11]), Convert.ToInt32(data[10]));
                            }
                            else
                            {
                                // When all four even fields are "0" the point is put at zero for
                                // both values.
                                _View_SamrtFAN.SetRealBallStartPoint(100, 0, 0);
                            }
                            
                            // Cleared so that later ticks move only the live point and leave the
                            // start point where it was placed.
                            bRestart = false;
                        }

                        // The moving point follows the same first-non-zero rule on every tick, so
                        // it can jump to another pair when the earlier one drops to "0".
                        if (data[4] != "0")
                        {
                            _View_SamrtFAN.SetRealBallPoint(100, Convert.ToInt32(data[5]), Convert.ToInt32(data[4]));
                        }
                        else if (data[6] != "0")
                        {
                            _View_SamrtFAN.SetRealBallPoint(100, Convert.ToInt32(data[7]), Convert.ToInt32(data[6]));
                        }
                        else if (data[8] != "0")
                        {
                            _View_SamrtFAN.SetRealBallPoint(100, Convert.ToInt32(data[9]), Convert.ToInt32(data[8]));
                        }
                        else if (data[10] != "0")
                        {
                            _View_SamrtFAN.SetRealBallPoint(100, Convert.ToInt32(data[11]), Convert.ToInt32(data[10]));
                        }
                        else
                        {
                            _View_SamrtFAN.SetRealBallPoint(100, 0, 0);
                        }
                        
                    }
                    else if (MainData.sFanMode == "Silent")
                        {
                            if (bRestart)
                            {
                                if (data[4] != "0")
                                {
                                    _View_SamrtFAN_Silent.SetRealBallStartPoint(100, Convert.ToInt32(data[5]), Convert.ToInt32(data[4]));
                                }
                                else if (data[6] != "0")
                                {
                                    _View_SamrtFAN_Silent.SetRealBallStartPoint(100, Convert.ToInt32(data[7]), Convert.ToInt32(data[6]));
                                }
                                else if (data[8] != "0")
                                {
                                    _View_SamrtFAN_Silent.SetRealBallStartPoint(100, Convert.ToInt32(data[9]), Convert.ToInt32(data[8]));
                                }
                                else if (data[10] != "0")
                                {
                                    _View_SamrtFAN_Silent.SetRealBallStartPoint(100, Convert.ToInt32(data[11]), Convert.ToInt32(data[10]));
                                }
                                else
                                {
                                    _View_SamrtFAN_Silent.SetRealBallStartPoint(100, 0, 0);
                                }
                                
                                bRestart = false;
                            }

                            if (data[4] != "0")
                            {
                                _View_SamrtFAN_Silent.SetRealBallPoint(100, Convert.ToInt32(data[5]), Convert.ToInt32(data[4]));
                            }
                            else if (data[6] != "0")
                            {
                                _View_SamrtFAN_Silent.SetRealBallPoint(100, Convert.ToInt32(data[7]), Convert.ToInt32(data[6]));
                            }
                            else if (data[8] != "0")
                            {
                                _View_SamrtFAN_Silent.SetRealBallPoint(100, Convert.ToInt32(data[9]), Convert.ToInt32(data[8]));
                            }
                            else if (data[10] != "0")
                            {
                                _View_SamrtFAN_Silent.SetRealBallPoint(100, Convert.ToInt32(data[11]), Convert.ToInt32(data[10]));
                            }
                            else
                            {
                                _View_SamrtFAN_Silent.SetRealBallPoint(100, 0, 0);
                            }
                        }
                        else if (MainData.sFanMode == "Customize")
                        {
                            if (bRestart)
                            {
                            // Chart 0 takes pair (4,5), chart 1 pair (6,7), chart 2 pair (8,9) and
                            // chart 3 pair (10,11).
                            _View_SamrtFAN_Customize[0].SetRealBallStartPoint(100, Convert.ToInt32(data[5]), Convert.ToInt32(data[4]));
                            _View_SamrtFAN_Customize[1].SetRealBallStartPoint(100, Convert.ToInt32(data[7]), Convert.ToInt32(data[6]));
                            _View_SamrtFAN_Customize[2].SetRealBallStartPoint(100, Convert.ToInt32(data[9]), Convert.ToInt32(data[8]));
                            _View_SamrtFAN_Customize[3].SetRealBallStartPoint(100, Convert.ToInt32(data[11]), Convert.ToInt32(data[10]));
                            // Reset after all four start points are placed, so every custom chart
                            // restarts together.
                            bRestart = false;
                        }
                            // The live points are set on every tick, including the one that just
                            // placed the start points.
                            _View_SamrtFAN_Customize[0].SetRealBallPoint(100, Convert.ToInt32(data[5]), Convert.ToInt32(data[4]));
                            _View_SamrtFAN_Customize[1].SetRealBallPoint(100, Convert.ToInt32(data[7]), Convert.ToInt32(data[6]));
                            _View_SamrtFAN_Customize[2].SetRealBallPoint(100, Convert.ToInt32(data[9]), Convert.ToInt32(data[8]));
                            _View_SamrtFAN_Customize[3].SetRealBallPoint(100, Convert.ToInt32(data[11]), Convert.ToInt32(data[10]));
                        }
                    }
                }
        }
        public int tempBall = -1;
        /// <summary>
        /// Index of the custom curve that ApplyFanControl serializes; it starts at -1, and
        /// Bt_LCDApply_Click sets it to 0 through 3 before each call.
        /// </summary>
        public int tempCureve = -1;

        /// <summary>
        /// Locale ID used to pick the language file Resources/Langs/{id}.xaml; the constructor
        /// switches it to 1033 when that file cannot be loaded.
        /// </summary>
        public uint iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
        public ResourceDictionary resLanguageDictionary = new ResourceDictionary();
        public ResourceDictionary resCustomStyleDictionary = new ResourceDictionary();
        public ResourceDictionary resImageDictionary = new ResourceDictionary();
        public static string sStyleKind = "Gaming";
        /// <summary>
        /// Set at the end of the constructor; the checked handlers test it so that state changes
        /// raised while InitializeComponent builds the tree do not run their logic.
        /// </summary>
        public bool bInitial = false;
        #region BtnClick Event
        /// <summary>
        /// LCD temperature unit chosen on the temperature page: 0 for °C and 1 for °F, as the radio
        /// buttons map it.
        /// </summary>
        public int CurrentTempUint = 0;
        private bool bUpdateWeather = false;
        public UC_Panel_WeatherAlarm _UC_Panel_WeatherAlarm;
        private View_SamrtFAN _View_SamrtFAN; private View_SamrtFAN_Silent _View_SamrtFAN_Silent;
        /// <summary>
        /// One chart view per custom fan curve, index-aligned with _Struct_Coreliquid[0] and with
        /// the bt_Reset1 to bt_Reset4 buttons.
        /// </summary>
        private View_SamrtFAN_Customize[] _View_SamrtFAN_Customize = new View_SamrtFAN_Customize[4];
        private bool networkUp;
        private float _temp;
        private float _uv;
        private short _humidity;
        private float _probabilityPrecipitation;
        private short _weather;
        private short _PelravelCenterStatus;
        private short PelravelCenterStatus;
        public int PelravelCenterSatus = 1;
        /// <summary>
        /// Created in InitLCDAndFan and started only while the fan page is visible;
        /// UserControl_Unloaded and the USB removal path stop it.
        /// </summary>
        public System.Timers.Timer _timer;
        /// <summary>
        /// Set whenever a fan mode is shown and cleared by SetStartPoint after it places the start
        /// points.
        /// </summary>
        private bool bRestart;
        public double tempDuty;
        public double tempTemp;
        public Thickness tempThickness;
        private byte[] JSON_Bytes;
        private byte[] ByteBuffer;
        public int CurrentVideoIndex;
        private int selectedRGBType;
        private HttpClient client;
        private DateTime lastDateTime = new DateTime(2022, 1, 1, 0, 0, 1);
        private List<WeatherForecast> FifteenHourForecast = new List<WeatherForecast>();
        private List<WeatherForecast> FiveDayForecast = new List<WeatherForecast>();
        private double[][][] CurBorderPoint = new double[3][][];
        /// <summary>
        /// Four rows of four curve structs; the code here uses only row 0, one struct per custom
        /// fan, whose Level_T and Level_D arrays hold the four points' values at indices 0 to 3.
        /// </summary>
        public CS_CommonAPI.Struct_Info_SmartFAN[][] _Struct_Coreliquid = new CS_CommonAPI.Struct_Info_SmartFAN[4][] {
            new CS_CommonAPI.Struct_Info_SmartFAN[4],new CS_CommonAPI.Struct_Info_SmartFAN[4],
            new CS_CommonAPI.Struct_Info_SmartFAN[4],new CS_CommonAPI.Struct_Info_SmartFAN[4] };
        /// <summary>
        /// Scratch text used by ApplyFanControl to build the "T;D;" list for one curve.
        /// </summary>
        private string StrBuffer = "";
        /// <summary>
        /// Three-second fallback that hides the loading spinner if nothing else has done so.
        /// </summary>
        public DispatcherTimer LoadingTimer = new DispatcherTimer();
        /// <summary>
        /// One-shot: the tick hides the spinner, halts its rotation and stops the timer itself, so
        /// the timer fires again only after another Start.
        /// </summary>
        private void _LoadingTimerTick(object sender, EventArgs e)
        {
            Canvas_Loading.Visibility = Visibility.Hidden;
            story.Stop();
            LoadingTimer.Stop();
        }
        #endregion
        /// <summary>
        /// Rotation storyboard for the loading spinner; InitLCDAndFan fills it, and it is begun and
        /// stopped around weather queries, uploads and fan applies.
        /// </summary>
        public Storyboard story = new Storyboard();
        
        /// <summary>
        /// Plays the weather preview GIF; Weather_Switch_On replaces it with a new instance each
        /// time.
        /// </summary>
        private CGIFParse _CGIFParse = new CGIFParse();
        public string thumbnailPath = "";
        public string videoPath = "";
        /// <summary>
        /// Screensaver settings read from the device info JSON; Bt_ScreenSaver_Click maps them onto
        /// the upload panel's toggle and combo box.
        /// </summary>
        public int SCREENSAVER_TURNOFF = 1;
        public int SCREENSAVER_TIME = 0;
        /// <summary>
        /// Status byte sent to the main UI in CMD_Show_Case: 1 when the service reports the device
        /// connected, 2 otherwise; the initial 9999 stands until MainEntry runs.
        /// </summary>
        public int InitFeatures = 9999;
        /// <summary>
        /// WPF raises Loaded again each time the control is re-added to a visual tree, so this flag
        /// limits InitLCDAndFan to the first load.
        /// </summary>
        private bool bFirstLoad = true;
        public UC_CaseMainWindow()
        {
            InitializeComponent();
            try
            {
                // The locale ID picks the file, for example 1041 gives Langs/1041.xaml; setting
                // Source loads it at once, so a missing file throws and the catch below falls back
                // to 1033.
                resLanguageDictionary.Source = new Uri(string.Format("pack://application:,,,/UC_Case;Component/Resources/Langs/{0}.xaml", iSystemDefaultLangID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                try
                {
                    resLanguageDictionary.Source = new Uri("pack://application:,,,/UC_Case;Component/Resources/Langs/1033.xaml", UriKind.RelativeOrAbsolute);
                    iSystemDefaultLangID = 1033;
                }
                catch (Exception) { }
            }
            // A dictionary is merged only when a source was assigned, so a double load failure
            // leaves the control without localized strings.
            if (resLanguageDictionary.Source != null)
            {
                Resources.MergedDictionaries.Add(resLanguageDictionary);
            }
            if (resCustomStyleDictionary.Source != null)
            {
                Resources.MergedDictionaries.Add(resCustomStyleDictionary);
            }
            try
            {
                // UI_Platform values 1 to 4 select one of four image sets; any other value assigns
                // no source, so no image dictionary is merged, and a load failure falls back to
                // the PrestigeImage set.
                if (DataCenter.PlatformInfo.UI_Platform == 1)
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Case;Component/Resources/Img/Gaming.xaml", UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == 2)
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Case;Component/Resources/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Case;Component/Resources/Img/EVA_Dark.xaml", UriKind.RelativeOrAbsolute);
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                    resImageDictionary.Source = new Uri("pack://application:,,,/UC_Case;Component/Resources/Img/EVA_Light.xaml", UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                resImageDictionary.Source = new Uri("pack://application:,,,/UC_Case;Component/Resources/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
            }
            if (resImageDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(resImageDictionary);
            }

            // Registering this instance in MainData.main_window lets other code reach the page;
            // bInitial is raised last so the checked handlers stay inert until the resources are
            // in place.
            MainData.PELRAVELTempUnit = DataCenter.PlatformInfo.Degree_Temperature;
            MainData.main_window = this;
            bInitial = true;
        }
        /// <summary>
        /// Reports the connection state to the main UI and returns it: 1 when the service says the
        /// device is connected, 2 otherwise.
        /// </summary>
        public int MainEntry()
        {
            InitFeatures = 1;
            ProcessLoading();
            return InitFeatures;
        }
        private void ProcessLoading()
        {
            // Only the first reply byte is checked; 1 means connected, and any other value is
            // treated as not connected.
            if (C_Client.SendData(DataCenter.ComponentID, MainData.CMD_IsConnected)[0] == 1)
            {
                Log.RecordLogWriter("Initialized");
                InitFeatures = 1;
            }
            else
            {
                Log.RecordLogWriter("Don't need to initialized");
                InitFeatures = 2;
            }
            // CMD_Show_Case is resized to nine bytes: Array.Resize keeps the existing first eight
            // bytes and byte 8 receives the status, so status 2 ends the buffer with 0x02.
            byte[] InitFunBuffer = { Convert.ToByte(InitFeatures) };
            // Array.Resize replaces the shared MainData array with a new one, so anything holding
            // the old reference will not see the status byte.
            Array.Resize<byte>(ref MainData.CMD_Show_Case, 8 + InitFunBuffer.Length);
            Array.Copy(InitFunBuffer, 0, MainData.CMD_Show_Case, 8, InitFunBuffer.Length);
            DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Case);
        }
        
        /// <summary>
        /// Loaded runs on every attach, but the heavy initialization runs only on the first.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (bFirstLoad) {
                InitLCDAndFan();
                bFirstLoad = false;
            }
            // The localized title gets a fixed model suffix; if the string resource is missing,
            // only the suffix remains.
            tb_Title_Name.Text = (TryFindResource("Str_lb_Title") as string) + " - MEG PROSPECT 700R";
            // The platform temperature unit is re-read on each load and pushed to the device and
            // the chart backgrounds through ChangeTemperatureUnit.
            MainData.PELRAVELTempUnit = DataCenter.PlatformInfo.Degree_Temperature;
            ChangeTemperatureUnit();
            // Checking the temperature button in CheckCurrentPage launches the settings URI
            // instead of showing a panel, so on load the selection is moved to the clock page.
            if (bt_RadioButton_Temperature.IsChecked == true)
                bt_RadioButton_Clock.IsChecked = true;
        }

        /// <summary>
        /// Stops the one-second monitor polling while the control is detached.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            _timer.Stop();
        }

        #region Initial
        /// <summary>
        /// "For the control initialized, and provided for the external"
        /// </summary>
        private void InitLCDAndFan()
        {
            // Rotates the spinner from 0 to 3600 degrees over 20 seconds, that is ten turns at 180
            // degrees per second, and repeats forever until the storyboard is stopped.
            DoubleAnimation myDoubleAnimation = new DoubleAnimation(0.0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            RotateTransform AngleTransform = new RotateTransform();
            LCD_Loading.RenderTransform = AngleTransform;
            Storyboard.SetTarget(myDoubleAnimation, LCD_Loading);
            Storyboard.SetTargetProperty(myDoubleAnimation, new PropertyPath("RenderTransform.Angle"));
            myDoubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(myDoubleAnimation);
            
            // Three-second interval for the spinner fallback timer; the handler is attached once
            // because this method runs once.
            LoadingTimer.Interval = new TimeSpan(0, 0, 0, 3);
            LoadingTimer.Tick += new EventHandler(_LoadingTimerTick);
            _View_SamrtFAN = new View_SamrtFAN(this);
            _View_SamrtFAN_Silent = new View_SamrtFAN_Silent(this);
            // A reply of "1" means the service answered the info request; the device details are
            // then read back from the service's Output registry value.
            if (SendCMD("GetLCDInfo") == "1")
            {
                Thread.Sleep(100);
                // The path is under HKLM in the 32-bit registry view, as RegistryReadValue
                // defaults.
                object Val = RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\Case\Service", "Output", RegistryView.Registry32);
                if (Val != null)
                {
                    string v_str = ((string)Val) as string;

                    // Only text containing "fwVer" is taken as device info; JavaScriptSerializer
                    // fills DeviceInfo by matching property names in the JSON.
                    if (v_str != "" && v_str.IndexOf("fwVer") >= 0)
                    {
                        try
                        {
                            string aa = v_str;
                            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                            DeviceInfo info = jsonSerializer.Deserialize<DeviceInfo>(aa);
                            CurrentTempUint = info.Temp_status;
                            CurrentClockType = info.CLOCK_STYLE;
                            CurrentVideoIndex = info.SCREENSAVER_VIDEO;
                            SCREENSAVER_TURNOFF = info.SCREENSAVER_TURNOFF;
                            SCREENSAVER_TIME = info.SCREENSAVER_TIME;
                            
                            #region Temperature Unit
                            // Temp_status 0 selects °C; any other value selects °F.
                            if (CurrentTempUint == 0)
                                bt_RadioButton_Temp_C.IsChecked = true;
                            else
                                bt_RadioButton_Temp_F.IsChecked = true;

                            #endregion Temperature Unit

                            #region Clock Type
                            // CLOCK_STYLE 0 and 1 pick the first two clock buttons; every other
                            // value picks the third.
                            if (CurrentClockType == 0)
                                bt_RadioButton_Clock_1.IsChecked = true;
                            else if (CurrentClockType == 1)
                                bt_RadioButton_Clock_2.IsChecked = true;
                            else
                                bt_RadioButton_Clock_3.IsChecked = true;
                            #endregion Clock Type

                            #region Screensaver
                            // Indices 0 to 2 show a built-in screensaver preview; index 3 is
                            // handled in the video section below once the saved file has been
                            // checked, and other values show none.
                            if (CurrentVideoIndex == 0)
                                UploadVideo.bd_Preview_ScreenSaver1.Visibility = Visibility.Visible;
                            else if (CurrentVideoIndex == 1)
                                UploadVideo.bd_Preview_ScreenSaver2.Visibility = Visibility.Visible;
                            else if (CurrentVideoIndex == 2)
                                UploadVideo.bd_Preview_ScreenSaver3.Visibility = Visibility.Visible;
                            #endregion Screensaver
                        }
                        catch (Exception ex)
                        {
                            // A parse failure is written to the console; fields assigned before
                            // the exception keep their new values.
                            Console.WriteLine(ex);
                        }
                    }
                }
            }
            // WeatherSwitch holds the text of a bool?, as written by Bt_LCDApply_Click, so only
            // the exact string "True" turns weather on.
            Object wVal = RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\Case\LCD", "WeatherSwitch", RegistryView.Registry32);
            if (wVal != null)
            {
                if ((string)wVal == "True")
                {
                    // Runs before the network check because it may refresh the weather itself when
                    // the cached data is three hours old or missing.
                    CheckDifferentTime();
                    networkUp = NetworkInterface.GetIsNetworkAvailable();
                    if (networkUp)
                    {
                        // bInitial is already true here, so if the box was unchecked, checking it
                        // also runs Bt_CheckBox_Weather_Checked.
                        bt_CheckBox_Weather.IsChecked = true;
                        Weather_Switch_On();
                    }
                    else
                    {
                        bt_CheckBox_Weather.IsChecked = false;
                        Weather_Switch_Off();
                    }
                }
                else
                {
                    Weather_Switch_Off();
                }
            }
            else
            {
                Weather_Switch_Off();
            }

            #region Video
            // A saved path is used only when it contains ".mp4" and the file still exists; a
            // missing file clears the registry value, and a path without ".mp4" is left as it is.
            Object vVal = RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\Case\LCD", "VideoPath", RegistryView.Registry32);
            if (vVal != null)
            {
                string aa = ((string)vVal) as string;
                if (aa.IndexOf(".mp4") >= 0)
                {
                    if (File.Exists(aa))
                    {
                        videoPath = aa;
                        UploadVideo.AddVideoToUI("Video", videoPath);
                        // The preview image source is built from thumbnailPath as a relative URI.
                        BitmapImage bi3 = new BitmapImage();
                        bi3.BeginInit();
                        bi3.UriSource = (new Uri(thumbnailPath, UriKind.Relative));
                        bi3.EndInit();
                        UploadVideo.LCD_previewH.Source = bi3;
                        // Index 3 is the user's uploaded video, shown only when its file exists.
                        if (CurrentVideoIndex == 3)
                        {
                            UploadVideo.bd_Preview_ScreenSaver4.Visibility = Visibility.Visible;
                            UploadVideo.updateFlag = 1;
                        }
                    }
                    else
                    {
                        MainData.SetRegKey_LCD("VideoPath", "");
                    }
                }
            }
            #endregion Video

            #region CurrentPage
            // The saved page string matches the LCDPage names; an unrecognized string leaves the
            // radio selection as it is.
            Object cVal = RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\Case\LCD", "CurrentLCDPage", RegistryView.Registry32);

            if (cVal != null)
            {
                switch (cVal as string)
                    {
                        case "Temperature":
                            bt_RadioButton_Temperature.IsChecked = true;
                            break;
                        case "Clock":
                            bt_RadioButton_Clock.IsChecked = true;
                            break;
                        case "Weather":
                            bt_RadioButton_Weather.IsChecked = true;
                            break;
                        default:
                            break;
                    }
            }
            else
            {
                // A missing value falls back to the clock page.
                Log.RecordLogWriter("Read currentpage fail. Set default page/");
                bt_RadioButton_Clock.IsChecked = true;
            }
            #endregion CurrentPage
            #region Fan
            // Both preset views are created again here, so the points set below land on the
            // instances that are added to the canvases further down.
            _View_SamrtFAN = new View_SamrtFAN(this); _View_SamrtFAN_Silent = new View_SamrtFAN_Silent(this); 
            // Three points per preset chart: GameMode gets (65,40), (80,60), (90,100) and Silent
            // gets (85,25), (95,35), (100,50), numbered 1 to 3.
            for (int i = 0; i < 3; i++) {
                if (i == 0)
                {
                    _View_SamrtFAN.SetSmartBall(i + 1, 65, 40);
                    _View_SamrtFAN_Silent.SetSmartBall(i + 1, 85, 25);
                }
                else if (i == 1)
                {
                    _View_SamrtFAN.SetSmartBall(i + 1, 80, 60);
                    _View_SamrtFAN_Silent.SetSmartBall(i + 1, 95, 35);
                }
                else if (i == 2)
                {
                    _View_SamrtFAN.SetSmartBall(i + 1, 90, 100);
                    _View_SamrtFAN_Silent.SetSmartBall(i + 1, 100, 50);
                }
            }
            // Each custom view keeps its curve index 0 to 3 in cv_Main.Tag and is laid out from
            // the top left with clipping, like the preset views.
            for (int i = 0;i< 4; i++)
            {
                _View_SamrtFAN_Customize[i] = new View_SamrtFAN_Customize(this);
                _View_SamrtFAN_Customize[i].HorizontalAlignment = HorizontalAlignment.Left;
                _View_SamrtFAN_Customize[i].VerticalAlignment = VerticalAlignment.Top;
                _View_SamrtFAN_Customize[i].ClipToBounds = true;
                _View_SamrtFAN_Customize[i].cv_Main.Tag = i;
            }
            #region Initial FanCure
            // Each custom curve gets fresh 10-byte arrays, of which only indices 0 to 3 are
            // filled.
            for (int i = 0; i < 4; i++)
            {
                _Struct_Coreliquid[0][i] = new CS_CommonAPI.Struct_Info_SmartFAN
                {
                    Level_D = new byte[10],
                    Level_T = new byte[10],
                };
                // C_Registry takes paths relative to its own root, unlike RegistryReadValue above,
                // which takes full paths.
                if (C_Registry.IsKeyExist(string.Format(@"Component\Case\Fan\Fan{0}", i)))
                {
                    for (int t = 0; t < 4; t++)
                    {
                        // Values T1 to T4 and D1 to D4 are read per fan; the explicit byte cast
                        // keeps only the low eight bits, so 300 would become 44.
                        _Struct_Coreliquid[0][i].Level_T[t] = (byte)C_Registry.GetKeyIntValue(string.Format(@"Component\Case\Fan\Fan{0}", i), "T" + (t + 1));
                        _Struct_Coreliquid[0][i].Level_D[t] = (byte)C_Registry.GetKeyIntValue(string.Format(@"Component\Case\Fan\Fan{0}", i), "D" + (t + 1));
                        _View_SamrtFAN_Customize[i].SetSmartBall(t + 1, _Struct_Coreliquid[0][i].Level_T[t], _Struct_Coreliquid[0][i].Level_D[t]);
                    }
                }
                else
                {
                    // Without a saved key the curve takes the Silent preset for points 1 to 3, and
                    // point 4 repeats point 3 without a ball being drawn for it.
                    for (int t = 0; t < 4; t++)
                    {
                        if (t == 0)
                        {
                            _View_SamrtFAN_Customize[i].SetSmartBall(t + 1, 85, 25);
                            _Struct_Coreliquid[0][i].Level_T[t] = Convert.ToByte(85);
                            _Struct_Coreliquid[0][i].Level_D[t] = Convert.ToByte(25);
                        }
                        else if (t == 1)
                        {
                            _View_SamrtFAN_Customize[i].SetSmartBall(t + 1, 95, 35);
                            _Struct_Coreliquid[0][i].Level_T[t] = Convert.ToByte(95);
                            _Struct_Coreliquid[0][i].Level_D[t] = Convert.ToByte(35);
                        }
                        else if (t == 2)
                        {
                            _View_SamrtFAN_Customize[i].SetSmartBall(t + 1, 100, 50);
                            _Struct_Coreliquid[0][i].Level_T[t] = Convert.ToByte(100);
                            _Struct_Coreliquid[0][i].Level_D[t] = Convert.ToByte(50);
                        }
                        else if (t == 3)
                        {
                            _Struct_Coreliquid[0][i].Level_T[t] = Convert.ToByte(100);
                            _Struct_Coreliquid[0][i].Level_D[t] = Convert.ToByte(50);
                        }
                    }
                }
            }
            // Runs after every curve is loaded, so a reset button appears for each curve that
            // differs from the defaults.
            CheckResetBtShow();
            // The canvases are emptied before the views are added, so no chart ends up holding two
            // views.
            cv_CurveChart_Performance.Children.Clear();
            cv_CurveChart_Silent.Children.Clear();
            cv_CurveChart_Cust0.Children.Clear();
            cv_CurveChart_Cust1.Children.Clear();
            cv_CurveChart_Cust2.Children.Clear();
            cv_CurveChart_Cust3.Children.Clear();
            _View_SamrtFAN.HorizontalAlignment = HorizontalAlignment.Left;
            _View_SamrtFAN.VerticalAlignment = VerticalAlignment.Top;
            _View_SamrtFAN.ClipToBounds = true;
            cv_CurveChart_Performance.Children.Add(_View_SamrtFAN);
            _View_SamrtFAN_Silent.HorizontalAlignment = HorizontalAlignment.Left;
            _View_SamrtFAN_Silent.VerticalAlignment = VerticalAlignment.Top;
            _View_SamrtFAN_Silent.ClipToBounds = true;
            cv_CurveChart_Silent.Children.Add(_View_SamrtFAN_Silent);
            cv_CurveChart_Cust0.Children.Add(_View_SamrtFAN_Customize[0]);
            cv_CurveChart_Cust1.Children.Add(_View_SamrtFAN_Customize[1]);
            cv_CurveChart_Cust2.Children.Add(_View_SamrtFAN_Customize[2]);
            cv_CurveChart_Cust3.Children.Add(_View_SamrtFAN_Customize[3]);

            // The mode is matched with Contains, in the order Customize, GameMode, Silent; the
            // preset modes also send their command to the service, while Customize sends nothing
            // until Apply.
            if (C_Registry.IsKeyExist(@"Component\Case\Fan"))
            {
                MainData.sFanMode = C_Registry.GetKeyValue(@"Component\Case\Fan", "Mode");
                if (MainData.sFanMode.Contains("Customize"))
                {
                    FanModeIndex = 3;
                    bt_RadioButton_Customize.IsChecked = true;
                }
                else if (MainData.sFanMode.Contains("GameMode"))
                {
                    FanModeIndex = 2;
                    bt_RadioButton_Performance.IsChecked = true;
                    C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetGameMode);
                }
                else if (MainData.sFanMode.Contains("Silent"))
                {
                    FanModeIndex = 0;
                    bt_RadioButton_Silent.IsChecked = true;
                    C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSilent);
                }
                else
                {
                    // An unrecognized saved mode falls back to Silent and the service is switched
                    // to it.
                    MainData.sFanMode = "Silent";
                    FanModeIndex = 0;
                    bt_RadioButton_Silent.IsChecked = true;
                    C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSilent);
                }
            }
            else
            {
                MainData.sFanMode = "Silent";
                FanModeIndex = 0;
                bt_RadioButton_Silent.IsChecked = true;
                C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSilent);
            }

            #endregion
            // One-second interval; the timer is not started here, and AutoReset stays at its
            // default so it keeps firing once started.
            _timer = new System.Timers.Timer(1000);
            _timer.Elapsed += _timer_Tick;
            _timer.Interval = 1000;
            #endregion
        }
        #endregion
        /// <summary>
        /// "This method for station temp unit change of LCD temp unit"
        /// </summary>
        private  void ChangeTemperatureUnit()
        {
            // Stores the unit, updates MainData's style setting and sends "TempUint_0" or
            // "TempUint_1", the same text Bt_LCDApply_Click builds on the temperature page.
            MainData.SetRegKey_LCD("TempUint", MainData.PELRAVELTempUnit);
            MainData.SetSClockStyle(MainData.PELRAVELTempUnit);
            string cmd = "";
            cmd = "TempUint_" + MainData.PELRAVELTempUnit.ToString();
            SendCMD(cmd); 
            // Chooses the °C or °F variants of the chart background styles; units other than 0 and
            // 1 leave the current styles.
            if (MainData.PELRAVELTempUnit == 0)  // C
            {
                img_FanCurve_Performance_bg.Style = (TryFindResource("img_FanCurve_bg")) as Style;
                img_FanCurve_cust0.Style = (TryFindResource("img_FanCurve_small_bg")) as Style;
                img_FanCurve_cust1.Style = (TryFindResource("img_FanCurve_small_bg")) as Style;
                img_FanCurve_cust2.Style = (TryFindResource("img_FanCurve_small_bg")) as Style;
                img_FanCurve_cust3.Style = (TryFindResource("img_FanCurve_small_bg")) as Style;
            }
            else if (MainData.PELRAVELTempUnit == 1)  // F
            {
                img_FanCurve_Performance_bg.Style = (TryFindResource("img_FanCurve_bg_F")) as Style;
                img_FanCurve_cust0.Style = (TryFindResource("img_FanCurve_small_bg_F")) as Style;
                img_FanCurve_cust1.Style = (TryFindResource("img_FanCurve_small_bg_F")) as Style;
                img_FanCurve_cust2.Style = (TryFindResource("img_FanCurve_small_bg_F")) as Style;
                img_FanCurve_cust3.Style = (TryFindResource("img_FanCurve_small_bg_F")) as Style;

            }
            // When the fan page is already selected, this repeats the setup from
            // Bt_RadioButton_FanSetting_Checked: read the saved mode, start polling and flag a
            // restart.
            if (bt_RadioButton_FanSetting.IsChecked == true && bInitial)
            {
                gr_LCDDisplay.Visibility = Visibility.Collapsed;
                gr_FanSetting.Visibility = Visibility.Visible;
                Object Val2 = RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\Case\Fan", "Mode", RegistryView.Registry32);
                if (Val2 != null)
                {
                    string Reg_Value = (string)Val2;
                    // An empty value leaves the radio selection alone, and an unknown non-empty
                    // value selects Silent.
                    if (Reg_Value != "" && Reg_Value != string.Empty)
                    {
                        switch (Val2 as string)
                        {
                            case "Customize":
                                FanModeIndex = 3;
                                bt_RadioButton_Customize.IsChecked = true;
                                break;
                            case "GameMode":
                                FanModeIndex = 2;
                                bt_RadioButton_Performance.IsChecked = true;
                                break;
                            case "Silent":
                                FanModeIndex = 0;
                                bt_RadioButton_Silent.IsChecked = true;
                                break;
                            default:
                                FanModeIndex = 0;
                                bt_RadioButton_Silent.IsChecked = true;
                                break;
                        }
                    }
                }

                // bRestart is set in this same call, well before the first tick arrives a second
                // later.
                _timer.Start();
                if (bt_RadioButton_Performance.IsChecked == true)
                {
                    gr_Fan_Introduction_Bg.Visibility = Visibility.Visible;
                    gr_Fan_Performance.Visibility = Visibility.Visible;
                    bRestart = true;
                    cv_CurveChart_Performance.Visibility = Visibility.Visible;
                }
                else if (bt_RadioButton_Silent.IsChecked == true)
                {
                    gr_Fan_Introduction_Bg.Visibility = Visibility.Visible;

                    cv_CurveChart_Silent.Visibility = Visibility.Visible;
                    bRestart = true;
                    cv_CurveChart_Silent.Visibility = Visibility.Visible;
                }
                else if (bt_RadioButton_Customize.IsChecked == true)
                {
                    gr_Fan_Introduction_Bg.Visibility = Visibility.Collapsed;
                    gr_Fan_Customize.Visibility = Visibility.Visible;
                    bRestart = true;
                }
            }
        }
        /// <summary>
        /// Reacts to WMI instance creation and deletion events for devices whose ID contains "EAC8"
        /// and tells the main UI whether to show the case page.
        /// </summary>
        public void USBEventWatcher_EventArrived(string action, string ID)
        {
            
            byte[] InitFunBuffer;
            if (ID.IndexOf("EAC8") > -1)
            {
                if (action == "__InstanceCreationEvent")
                {
                    // The connection reply only decides whether this instance is re-registered in
                    // MainData; the status sent below is 1 either way.
                    if (C_Client.SendData(DataCenter.ComponentID, MainData.CMD_IsConnected)[0] == 1)
                    {
                        if (MainData.main_window == null)
                        {
                            // The assignment is queued on the application dispatcher rather than
                            // made on the event's thread.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                MainData.main_window = this;
                            }));
                        }
                    }
                    // Same nine-byte CMD_Show_Case layout as in ProcessLoading, with status 1.
                    InitFeatures = 1;
                    InitFunBuffer = new byte[] { Convert.ToByte(InitFeatures) };
                    Array.Resize<byte>(ref MainData.CMD_Show_Case, 8 + InitFunBuffer.Length);
                    Array.Copy(InitFunBuffer, 0, MainData.CMD_Show_Case, 8, InitFunBuffer.Length);
                    DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Case);

                }
                else if (action == "__InstanceDeletionEvent")
                {
                    // On removal, polling stops first so the timer no longer queries the service,
                    // and then status 2 is sent.
                    if (_timer != null) _timer.Stop();
                    InitFeatures = 2;
                    InitFunBuffer = new byte[] { Convert.ToByte(InitFeatures) };
                    Array.Resize<byte>(ref MainData.CMD_Show_Case, 8 + InitFunBuffer.Length);
                    Array.Copy(InitFunBuffer, 0, MainData.CMD_Show_Case, 8, InitFunBuffer.Length);
                    DataCenter.Transfer_ToUI("MainUI", MainData.CMD_Show_Case);
                }
            }

        }
        /// <summary>
        /// Showing the LCD settings stops the fan polling.
        /// </summary>
        private void Bt_RadioButton_LCDDisplay_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                gr_LCDDisplay.Visibility = Visibility.Visible;
                gr_FanSetting.Visibility = Visibility.Collapsed;
                _timer.Stop();
            }              
        }
        /// <summary>
        /// Shows the fan page, syncs the mode radio buttons with the saved Mode value, starts
        /// polling and flags a restart so SetStartPoint re-anchors the chart.
        /// </summary>
        private void Bt_RadioButton_FanSetting_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                gr_LCDDisplay.Visibility = Visibility.Collapsed;
                gr_FanSetting.Visibility = Visibility.Visible;
                // The Mode value is read straight from HKLM's 32-bit view, the same value
                // Bt_LCDApply_Click writes through the service.
                Object Val2 = RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\Case\Fan", "Mode", RegistryView.Registry32);
                if (Val2 != null)
                {
                    string Reg_Value = (string)Val2;
                    if (Reg_Value != "" && Reg_Value != string.Empty)
                    {
                        switch (Val2 as string)
                        {
                            case "Customize":
                                FanModeIndex = 3;
                                bt_RadioButton_Customize.IsChecked = true;
                                break;
                            case "GameMode":
                                FanModeIndex = 2;
                                bt_RadioButton_Performance.IsChecked = true;
                                break;
                            case "Silent":
                                FanModeIndex = 0;
                                bt_RadioButton_Silent.IsChecked = true;
                                break;
                            default:
                                FanModeIndex = 0;
                                bt_RadioButton_Silent.IsChecked = true;
                                break;
                        }
                    }
                }

                // Polling runs only while the fan page is visible;
                // Bt_RadioButton_LCDDisplay_Checked and UserControl_Unloaded stop it.
                _timer.Start();
                if (bt_RadioButton_Performance.IsChecked == true)
                {
                    gr_Fan_Introduction_Bg.Visibility = Visibility.Visible;
                    gr_Fan_Performance.Visibility = Visibility.Visible;
                    bRestart = true;
                    cv_CurveChart_Performance.Visibility = Visibility.Visible;
                }
                else if (bt_RadioButton_Silent.IsChecked == true)
                {
                    gr_Fan_Introduction_Bg.Visibility = Visibility.Visible;

                    cv_CurveChart_Silent.Visibility = Visibility.Visible;
                    bRestart = true;
                    cv_CurveChart_Silent.Visibility = Visibility.Visible;
                }
                else if (bt_RadioButton_Customize.IsChecked == true)
                {
                    gr_Fan_Introduction_Bg.Visibility = Visibility.Collapsed;
                    gr_Fan_Customize.Visibility = Visibility.Visible;
                    bRestart = true;
                }
            }
        }
        /// <summary>
        /// SCREENSAVER_TIME 0 selects combo entry 3; any other value n selects entry n-1, so 2
        /// selects entry 1. SCREENSAVER_TURNOFF 0 sets the toggle off and any other value sets it
        /// on.
        /// </summary>
        private void Bt_ScreenSaver_Click(object sender, RoutedEventArgs e)
        {
            if (SCREENSAVER_TIME == 0)
                UploadVideo.cb_Second_Choose.SelectedIndex = 3;
            else
                UploadVideo.cb_Second_Choose.SelectedIndex = SCREENSAVER_TIME - 1;
            if (SCREENSAVER_TURNOFF == 0)
                UploadVideo.bt_OnOff.IsChecked = false;
            else
                UploadVideo.bt_OnOff.IsChecked = true;
            gr_UploadVideo.Visibility = Visibility.Visible;
        }
        #region SubPage
        /// <summary>
        /// The button name picks the page, and the resulting LCDPage name is saved as
        /// CurrentLCDPage for InitLCDAndFan to restore.
        /// </summary>
        private void Bt_RadioButton_SubLCD_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                string _pn = (sender as RadioButton).Name;
                CheckCurrentPage(_pn);
                MainData.SetRegKey_LCD("CurrentLCDPage", CurrentLCDPage.ToString());
            }
        }
        enum LCDPage { Temperature,Clock,Weather }
        /// <summary>
        /// Page that Bt_LCDApply_Click acts on; Clock by default.
        /// </summary>
        private LCDPage CurrentLCDPage = LCDPage.Clock;
        /// <summary>
        /// The Function of change current page.
        /// </summary>
        /// <param name="_cp"></param>
        private void CheckCurrentPage(string _cp)
        {
            // Accepts either the radio button name or the bare page name, so the saved registry
            // string could be passed here too.
            if(_cp=="bt_RadioButton_Temperature" || _cp== "Temperature")
            {
                tb_Introduction_Tittle.Text = TryFindResource("Str_Temp_Introduction") as string;
                gr_Clock.Visibility = Visibility.Collapsed;
                gr_Weather.Visibility = Visibility.Collapsed;
                gr_Weather_On.Visibility = Visibility.Collapsed;
                gr_Weather_Off.Visibility = Visibility.Collapsed;
                // The temperature option hands off to the settings app through a URI launch
                // instead of showing a preview panel.
                Goto_Setting();
            }
            else if (_cp == "bt_RadioButton_Clock" || _cp == "Clock")
            {
                CurrentLCDPage = LCDPage.Clock;
                tb_Introduction_Tittle.Text = TryFindResource("Str_Clock_Introduction") as string;
                gr_Temperature.Visibility = Visibility.Collapsed;
                gr_Clock.Visibility = Visibility.Visible;
                gr_Weather.Visibility = Visibility.Collapsed;
                gr_Weather_On.Visibility = Visibility.Collapsed;
                gr_Weather_Off.Visibility = Visibility.Collapsed;
            }
            else if (_cp == "bt_RadioButton_Weather" || _cp == "Weather")
            {
                CurrentLCDPage = LCDPage.Weather;
                tb_Introduction_Tittle.Text = TryFindResource("Str_Weather") as string;
                gr_Temperature.Visibility = Visibility.Collapsed;
                gr_Clock.Visibility = Visibility.Collapsed;
                gr_Weather.Visibility = Visibility.Visible;
                // The weather panel follows the checkbox: checked shows the live preview,
                // unchecked shows the off panel and its prompt.
                if (bt_CheckBox_Weather.IsChecked == true)
                {
                    tb_Weather_Off_Provide.Visibility = Visibility.Collapsed;
                    Weather_Switch_On();
                }
                else
                {
                    tb_Weather_Off_Provide.Visibility = Visibility.Visible;
                    gr_Weather_Off.Visibility = Visibility.Visible;
                    Weather_Switch_Off();
                }
            }

        }

        
        /// <summary>
        /// async void, so callers do not wait for the launch; LaunchUriAsync's result is ignored.
        /// </summary>
        private async void Goto_Setting()
        {
            await Windows.System.Launcher.LaunchUriAsync(new Uri("pelravel-mc:setting"));
            return;
        }

        /// <summary>
        /// Temperature Page
        /// </summary>
        #region TemperatureMode
        private void Img_Tips_icon_MouseEnter(object sender, MouseEventArgs e)
        {
            Popup_Menu.gridBannerTextInfo.Visibility = Visibility.Visible;
        }

        private void Img_Tips_icon_MouseLeave(object sender, MouseEventArgs e)
        {
            Popup_Menu.gridBannerTextInfo.Visibility = Visibility.Collapsed;
        }
        #endregion TemperatureMode

        #region ClockMode
        /// <summary>
        /// Temperature Unit
        /// </summary>
        private void Bt_RadioButton_Temp_Checked(object sender, RoutedEventArgs e)
        {
            // The unit is reset to 0 first; only while the temperature page is selected does the
            // chosen button set the unit and preview, and otherwise both previews are hidden and
            // the unit stays 0.
            CurrentTempUint = 0;
            if (bt_RadioButton_Temperature.IsChecked == true)
            {
                if (bt_RadioButton_Temp_C.IsChecked == true) {
                    img_Preview_Temp_C.Visibility = Visibility.Visible;
                    img_Preview_Temp_F.Visibility = Visibility.Collapsed;
                    CurrentTempUint = 0;
                } else
                {
                    img_Preview_Temp_C.Visibility = Visibility.Collapsed;
                    img_Preview_Temp_F.Visibility = Visibility.Visible;
                    CurrentTempUint = 1;
                }
            }
            else
            {
                img_Preview_Temp_C.Visibility = Visibility.Collapsed;
                img_Preview_Temp_F.Visibility = Visibility.Collapsed;

            }
        }
        #region Clock Type
        /// <summary>
        /// Clock style sent by Bt_LCDApply_Click: button 1 sets 0, button 2 sets 1, button 3 sets
        /// 2.
        /// </summary>
        public int CurrentClockType = 1;              
        public int TempClockType = 1;
        private void Bt_RadioButton_Clock_Banner_Checked(object sender, RoutedEventArgs e)
        {

            // Preview images pair with the buttons as the code sets them: button 1 shows preview
            // 3, button 2 shows preview 1 and button 3 shows preview 2.
            if (bt_RadioButton_Clock_1.IsChecked == true)
            {
                CurrentClockType = 0;
                img_Preview_Clock_3.Visibility = Visibility.Visible;
                img_Preview_Clock_1.Visibility = Visibility.Collapsed;
                img_Preview_Clock_2.Visibility = Visibility.Collapsed;
            }
            else if (bt_RadioButton_Clock_2.IsChecked == true)
            {
                CurrentClockType = 1;
                img_Preview_Clock_3.Visibility = Visibility.Collapsed;
                img_Preview_Clock_1.Visibility = Visibility.Visible;
                img_Preview_Clock_2.Visibility = Visibility.Collapsed;
            }
            else if (bt_RadioButton_Clock_3.IsChecked == true)
            {
                CurrentClockType = 2;
                img_Preview_Clock_3.Visibility = Visibility.Collapsed;
                img_Preview_Clock_1.Visibility = Visibility.Collapsed;
                img_Preview_Clock_2.Visibility = Visibility.Visible;
            }
                

        }
        #endregion Clock Type
        #endregion ClockMode

        #region WeatherMode
        /// <summary>
        /// Check if this is a different day
        /// </summary>
        private void CheckDifferentTime()
        {
            // Decides between the cached weather and a fresh query. If LastUpdateTime is missing
            // or empty, or at least three hours old, it refreshes; otherwise it loads the cached
            // values from TempWeatherInfo and the location, refreshing if either is missing.
            Object Val = RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\Case\LCD", "LastUpdateTime", RegistryView.Registry32);
            if (Val != null)
            {
                string Reg_Value = (string)Val;
                if (Reg_Value != "" && Reg_Value != string.Empty)
                {
                    LCD_Weather_LastUpdateTime.Text = Reg_Value;
                    // The time is parsed as en-US, matching how it is written; a value that does
                    // not parse makes DateTime.Parse throw here.
                    DateTime dt1 = DateTime.Parse(Reg_Value, CultureInfo.CreateSpecificCulture("en-US"));
                    DateTime t2 = DateTime.Now;
                    // Example: last update 09:00 and now 12:30 gives 3.5 hours, so
                    // UpdateWeatherInfo runs and the method returns.
                    TimeSpan sp = t2.ToLocalTime() - dt1;
                    if (sp.TotalHours >= 3)
                    {
                        UpdateWeatherInfo();
                        return;
                    }
                    else
                    {
                        Log.RecordLogWriter("No update required.");
                    }
                    Object cVal = RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\Case\LCD", "TempWeatherInfo", RegistryView.Registry32);
                    if (cVal != null)
                    {
                        // The cache has the WeatherData command's layout, so
                        // "WeatherData_21.5_3_60_20_0_2" gives temperature 21.5, UV 3, humidity
                        // 60, precipitation 20 and weather 0; field 6 is not read.
                        string[] _cp = ((string)cVal).Split('_');
                        if (_cp.Length >= 7)
                        {
                            _temp = (float)Convert.ToDouble(_cp[1]);
                            _uv = (float)Convert.ToDouble(_cp[2]);
                            _humidity = Convert.ToInt16(_cp[3]);
                            _probabilityPrecipitation = (float)Convert.ToDouble(_cp[4]);
                            _weather = Convert.ToInt16(_cp[5]);
                            Log.RecordLogWriter("Read weather info from Reg finished.");
                        }
                        else
                        {
                            Log.RecordLogWriter("Read weather info from Reg fail. Retrieve weather information."); UpdateWeatherInfo();
                        }
                    }
                    else
                    {
                        Log.RecordLogWriter("Can't find the key value of TempWeatherInfo. Retrieve weather information.");
                        UpdateWeatherInfo();
                    }
                    Object pVal = RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\Case\LCD", "Location", RegistryView.Registry32);
                    if (pVal != null)
                    {
                        string Location = (string)pVal;
                        if (Location != "" && Location != string.Empty)
                        {
                            tb_Weather_Location.Text = Location;
                            Log.RecordLogWriter("Read location info from Reg finished.");
                            // A cached location ends the method without touching the network.
                            return;
                        }
                        else
                        {
                            Log.RecordLogWriter("The location is stringEmpty. Retrieve weather information.");
                            UpdateWeatherInfo(); return;
                        }
                    }
                    else
                    {
                        Log.RecordLogWriter("Read location info from Reg fail. Retrieve weather information.");
                        UpdateWeatherInfo(); return;
                    }

                }
                else
                {
                    Log.RecordLogWriter("Can't find the key value of LastUpdateTime. Retrieve weather information.");
                    UpdateWeatherInfo();
                    return;
                }
            }
            // Reached when the LastUpdateTime value does not exist at all.
            UpdateWeatherInfo();
            return;
        }

        /// <summary>
        /// Update weather info if finished 3 hours
        /// </summary>
        private void UpdateWeatherInfo()
        {
            // QueryPrivacy is started without being awaited, so the log line below is written
            // before the location prompt or the download has finished.
            networkUp = NetworkInterface.GetIsNetworkAvailable();
            if (networkUp)
            {
                QueryPrivacy();
                Log.RecordLogWriter("Update weather info.");
            }
            else
            {
                // Offline, the weather checkbox is cleared, which raises its Unchecked event.
                bt_CheckBox_Weather.IsChecked = false;
                Log.RecordLogWriter("Update weather fail. Check the network connections.");
            }
        }

        /// <summary>
        /// Records the value for Registry
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private string RecordRegValue(string key)
        {
            // Only the "Weather" key is handled: it saves the location and the current en-US time,
            // then builds the WeatherData command with 2 as the last field; any other key returns
            // an empty string.
            string CMD = "";
            if (key == "Weather")
            {
                MainData.SetRegKey_LCD("Location", tb_Weather_Location.Text);
                IFormatProvider enUsFormatter = CultureInfo.CreateSpecificCulture("en-US");
                MainData.SetRegKey_LCD("LastUpdateTime", DateTime.Now.ToLocalTime().ToString(enUsFormatter));
                // Example result: "WeatherData_21.5_3_60_20_0_2", with the numbers formatted in
                // the current culture.
                CMD = "WeatherData" + "_" +
                    _temp + "_" +
                    _uv + "_" +
                    _humidity + "_" +
                    _probabilityPrecipitation + "_" +
                    _weather + "_" +
                    2 ;
            }
            return CMD;
        }


        private void Bt_CheckBox_Weather_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;
            
            // The network is checked again when the box is ticked; offline, the tick is undone and
            // a message asks the user to check the connection.
            networkUp = NetworkInterface.GetIsNetworkAvailable();
            if (networkUp)
            {
                UpdateWeatherInfo();
                Weather_Switch_On();
            }
            else
            {
                bt_CheckBox_Weather.IsChecked = false;
                gr_MessageBox.Visibility = Visibility.Visible;
                PopMessage.tb_Message.Text = TryFindResource("Str_CheckNetwork") as string;
            }
        }
        private void Bt_CheckBox_Weather_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;
            Weather_Switch_Off();
        }
        private void Weather_Switch_On()
        {
            bUpdateWeather = true;
            // PelravelCenterSatus becomes the last field of the WeatherData command: 2 when weather
            // is on and 1 when it is off.
            PelravelCenterSatus = 2;
            gr_Weather_On.Visibility = Visibility.Visible;
            img_Weather_Location_icon.Visibility = Visibility.Visible;
            tb_Weather_Location.Visibility = Visibility.Visible;
            gr_Weather_Off.Visibility = Visibility.Collapsed;
            // The old GIF player is stopped and its canvas emptied before a new player starts, so
            // only one animation draws into cv_CGIFParse.
            _CGIFParse.Stop();
            cv_CGIFParse.Children.Clear();
            cv_CGIFParse.Background = Brushes.Transparent;
            _CGIFParse = new CGIFParse();
            _CGIFParse.SetGIFAnimation("pack://application:,,,/UC_Case;Component/Images/preview on device/3. Weather/weather_sunny_demo.gif", cv_CGIFParse, false, true, 10);
            _CGIFParse.Start();
        }
        /// <summary>
        /// Clears the GIF canvas, shows the off panel and sets the status field of the WeatherData
        /// command to 1.
        /// </summary>
        private void Weather_Switch_Off()
        {
            bUpdateWeather = false;
            PelravelCenterSatus = 1;
            _CGIFParse.Stop();
            cv_CGIFParse.Children.Clear();
            cv_CGIFParse.Background = Brushes.Transparent;
            gr_Weather_On.Visibility = Visibility.Collapsed;
            img_Weather_Location_icon.Visibility = Visibility.Collapsed;
            tb_Weather_Location.Visibility = Visibility.Collapsed;
            gr_Weather_Off.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Asks Windows for location access. When allowed, it shows the spinner with its 3-second
        /// fallback and starts GetWeather without awaiting it; when denied, it adds a new alarm
        /// panel on each call; Unspecified is only logged.
        /// </summary>
        public async System.Threading.Tasks.Task QueryPrivacy()
        {
            GeolocationAccessStatus access = await Geolocator.RequestAccessAsync();
            switch (access)
            {
                case GeolocationAccessStatus.Allowed:
                    Console.WriteLine("It's allow apps to access your location.");
                    Canvas_Loading.Visibility = Visibility.Visible;
                    story.Begin();
                    LoadingTimer.Start();
                    // Not awaited, so the fallback timer can hide the spinner while the download
                    // is still running.
                    GetWeather();
                    break;
                case GeolocationAccessStatus.Denied:
                    Console.WriteLine("Access to location is denied");
                    _UC_Panel_WeatherAlarm = new UC_Panel_WeatherAlarm(this);
                    cv_WeatherAlarm.Children.Add(_UC_Panel_WeatherAlarm);
                    cv_WeatherAlarm.Visibility = Visibility.Visible;
                    break;
                case GeolocationAccessStatus.Unspecified:
                    Console.WriteLine("Unspecificed error!");
                    break;
            }
        }
        /// <summary>
        /// Fetches the forecast for the current position and fills the weather fields. It first
        /// retries every second until a location string is returned, then tries the forecast,
        /// retrying every 60 seconds after a failure unless a previous list of at least 30 entries
        /// is already stored.
        /// </summary>
        public async System.Threading.Tasks.Task GetWeather()
        {
            try { 
            string Location;
            while (true)
            {
                    // Both lists are emptied on each attempt; nothing in this method fills them
                    // again.
                    if (FifteenHourForecast.Count > 0)
                    FifteenHourForecast.Clear();
                    if (FiveDayForecast.Count > 0)
                    FiveDayForecast.Clear();
                    Location = await GetCurrentLocation();
                if (!string.IsNullOrEmpty(Location))
                    break;
                else
                    await Task.Delay(1000);
            }
            while (true)
            {
                try
                {
                    // The method is called with 3 days, and any exception in the two HTTP calls or
                    // the XML parsing lands in the catch below.
                    var result = (await GetForecastAsync(Location, 3)).ToList();
                    if (result != null && result.Count() >= 0)
                    {
                        Forecast = result;
                        // Forecast[0] throws on an empty list, which the inner catch turns into a
                        // 60-second retry.
                        tb_Weather_Location.Text = Forecast[0].location;
                        _temp = (float)Forecast[0].DayTemperature;
                        _humidity = Convert.ToInt16(Forecast[0].Humidity);
                        // The API gives probability as a fraction, so 0.35 becomes 35.
                        _probabilityPrecipitation = (float)Forecast[0].PrecipitationProbability * 100;
                        short _w_info = 1;
                        // Condition IDs 200 to 599 map to 2, 600 to 699 to 3, exactly 800 to 0,
                        // and everything else, such as 701 or 803, to 1.
                        if (Forecast[0].ID >= 200 && Forecast[0].ID < 600)
                        {
                            _w_info = 2;
                        }
                        else if (Forecast[0].ID >= 600 && Forecast[0].ID < 700)
                        {
                            _w_info = 3;
                        }
                        else if (Forecast[0].ID == 800)
                        {
                            _w_info = 0;
                        }
                        _weather = _w_info;
                        IFormatProvider enUsFormatter = CultureInfo.CreateSpecificCulture("en-US");
                            // The displayed time uses en-US formatting so CheckDifferentTime can
                            // parse it back after Apply saves it.
                            LCD_Weather_LastUpdateTime.Text = DateTime.Now.ToLocalTime().ToString(enUsFormatter);
                            lastDateTime = DateTime.Now.ToLocalTime();
                    }
                        // On success the spinner and its fallback timer stop and the method ends;
                        // the loop only repeats after an exception.
                        Canvas_Loading.Visibility = Visibility.Hidden;
                        story.Stop();
                        LoadingTimer.Stop();
                        return;
                }
                catch
                {
                }
                // After a failure, Forecast still holds the last successful list or null, so 30 or
                // more old entries end the retries without updating.
                if (Forecast != null && Forecast.Count() >= 30)
                {
                    break;
                }
                else
                {
                    await Task.Delay(60 * 1000);
                }
            }
            }
            catch { }
        }
        /// <summary>
        /// Returns "lat=…&amp;lon=…" with invariant formatting, so the decimal point is always '.',
        /// for example "lat=10.5&amp;lon=-20.25"; any failure in the location lookup returns an
        /// empty string.
        /// </summary>
        public async Task<string> GetCurrentLocation()
        {
            string strLocation = string.Empty;
            try
            {
                var locator = new Geolocator();
                var position = await locator.GetGeopositionAsync();
                var latLon = position.Coordinate.Point.Position;
                strLocation = string.Format(
                            CultureInfo.InvariantCulture,
                            "lat={0}&lon={1}",
                            latLon.Latitude,
                            latLon.Longitude);
            }
            catch (Exception)
            {

            }
            return strLocation;
        }
        /// <summary>
        /// Last forecast list that GetWeather received; read by GetWeather's retry test.
        /// </summary>
        List<WeatherForecast> Forecast;
        /// <summary>
        /// Downloads the XML forecast and turns each &lt;time&gt; element into a WeatherForecast,
        /// then makes a second request and scans it for the UV index. A location without "lat="
        /// leaves the query empty, so the GET goes to the base address. A missing element or
        /// attribute throws NullReferenceException out to the caller.
        /// </summary>
        public async Task<IEnumerable<WeatherForecast>> GetForecastAsync(string location, int days)
        {
            // A new HttpClient with the same base address is created on every call and stored in
            // the field.
            client = new HttpClient();
            client.BaseAddress = new System.Uri("http://api.openweathermap.org/data/2.5/");
            //query for place where location is format "lat=YourLat&lon=YourLon
            string query = string.Empty;
            if (location.Contains("lat="))
            {
                //query string must be in the format of a URI
                query = "forecast?" + location + "&type=accurate&mode=xml&units=metric" + "&appid=YOUR_OPENWEATHERMAP_APP_ID";
            }

            HttpResponseMessage response = await client.GetAsync(query);
            string resultXML = await response.Content.ReadAsStringAsync();
            StringReader stringReader = new StringReader(resultXML);

            //and load it in the variable result
            var result = XElement.Load(stringReader);

            //here we get all the descendants of the specific node ("time")
            IEnumerable<XElement> times = result.Descendants("time");

            //prepare a list of weatherforecasts per - what ever time is, probably 3hours
            List<WeatherForecast> forecastlist = new List<WeatherForecast>();
            foreach (XElement time in times)
            {
                //prepare a new weatherforecast
                WeatherForecast newForecast = new WeatherForecast();

                //get the location ElementTag element on one particular path
                XElement location2 = result.Element("location");

                //get all the informations, we want
                newForecast.timezone = location2.Element("timezone").Value;
                // Location name and timezone come from the root <location> element and are the
                // same for every entry.
                newForecast.location = location2.Element("name").Value;
                newForecast.Description = time.Element("symbol").Attribute("name").Value;
                newForecast.ID = int.Parse(time.Element("symbol").Attribute("number").Value);
                newForecast.IconID = time.Element("symbol").Attribute("var").Value;
                // Dates are parsed with the current culture, while the numeric fields below use
                // InvariantCulture.
                newForecast.Date = DateTime.Parse(time.Attribute("from").Value);

                newForecast.WindType = time.Element("windSpeed").Attribute("name").Value;
                newForecast.WindSpeed = double.Parse(time.Element("windSpeed").Attribute("mps").Value,
                                                     CultureInfo.InvariantCulture);
                newForecast.WindDirection = time.Element("windDirection").Attribute("code").Value;
                newForecast.DayTemperature = double.Parse(time.Element("temperature").Attribute("value").Value,
                                                          CultureInfo.InvariantCulture);
                newForecast.MaxTemperature = double.Parse(time.Element("temperature").Attribute("max").Value,
                                                          CultureInfo.InvariantCulture);
                newForecast.MinTemperature = double.Parse(time.Element("temperature").Attribute("min").Value,
                                                          CultureInfo.InvariantCulture);
                newForecast.Pressure = double.Parse(time.Element("pressure").Attribute("value").Value,
                                                    CultureInfo.InvariantCulture);
                newForecast.Humidity = double.Parse(time.Element("humidity").Attribute("value").Value,
                                                    CultureInfo.InvariantCulture);
                newForecast.PrecipitationProbability = double.Parse(
                    time.Element("precipitation").Attribute("probability").Value,
                    CultureInfo.InvariantCulture);
                //and add it to the list
                forecastlist.Add(newForecast);
            }
            // Thread.Sleep blocks the thread the method resumed on for one second between the two
            // requests; when started from the UI, that is the UI thread.
            Thread.Sleep(1000);
            if (location.Contains("lat="))
            {
                //query string must be in the format of a URI
                query = "onecall?" + location + "&exclude=hourly,daily" + "&appid=YOUR_OPENWEATHERMAP_APP_ID";
            }

            response = await client.GetAsync(query);
            var requestresult = await response.Content.ReadAsStringAsync();
            // The reply is not parsed as JSON: it is split on commas, and any piece containing
            // "uvi" gives the text after its first ':', so "\"uvi\":4.2" sets _uv to 4.2 and the
            // last match wins.
            string[] strings = requestresult.Split(',');
            foreach (string s in strings)
            {
                if (s.IndexOf("\"uvi\"") > -1)
                {
                    string[] s1 = s.Split(':');
                    _uv = (float)Convert.ToDouble(s1[1], CultureInfo.InvariantCulture);
                }
            }
            // _uv is set as a side effect; the returned list holds only the XML entries.
            return forecastlist;
        }
        /// <summary>
        /// Saves the current video path; InitLCDAndFan reads it back and clears it if the file is
        /// gone.
        /// </summary>
        public void RecordVideoInfo()
        {
            MainData.SetRegKey_LCD("VideoPath", videoPath);
        }
        #endregion WeatherMode
        #endregion SubPage

        #region Fan
        /// <summary>
        /// Switching modes only updates MainData.sFanMode, FanModeIndex and the visible charts;
        /// nothing is sent to the service until Apply.
        /// </summary>
        private void Bt_RadioButton_FanMode_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                string _pn = (sender as RadioButton).Name;
                switch (_pn)
                {
                    case "bt_RadioButton_Performance":
                        MainData.sFanMode = "GameMode";
                        FanModeIndex = 2;
                        gr_Fan_Introduction_Bg.Visibility = Visibility.Visible;
                        gr_Fan_Performance.Visibility = Visibility.Visible;
                        // Setting bRestart makes the next timer tick re-anchor the start point on
                        // the chart that was just shown.
                        bRestart = true;
                        cv_CurveChart_Performance.Visibility = Visibility.Visible;
                        cv_CurveChart_Silent.Visibility = Visibility.Collapsed;
                        gr_Fan_Customize.Visibility = Visibility.Collapsed;
                        break;
                    case "bt_RadioButton_Silent":
                        MainData.sFanMode = "Silent";
                        FanModeIndex = 0;
                        gr_Fan_Performance.Visibility = Visibility.Collapsed;
                        cv_CurveChart_Performance.Visibility = Visibility.Collapsed;
                        gr_Fan_Introduction_Bg.Visibility = Visibility.Visible;
                        cv_CurveChart_Silent.Visibility = Visibility.Visible;
                        bRestart = true;
                        gr_Fan_Customize.Visibility = Visibility.Collapsed;
                        break;
                    case "bt_RadioButton_Customize":
                        MainData.sFanMode = "Customize";
                        FanModeIndex = 3;
                        gr_Fan_Introduction_Bg.Visibility = Visibility.Collapsed;
                        gr_Fan_Performance.Visibility = Visibility.Collapsed;
                        cv_CurveChart_Performance.Visibility = Visibility.Collapsed;
                        cv_CurveChart_Silent.Visibility = Visibility.Collapsed;
                        gr_Fan_Customize.Visibility = Visibility.Visible;
                        cv_CurveChart_Cust0.Visibility = Visibility.Visible;
                        cv_CurveChart_Cust1.Visibility = Visibility.Visible;
                        cv_CurveChart_Cust2.Visibility = Visibility.Visible;
                        cv_CurveChart_Cust3.Visibility = Visibility.Visible;
                        bRestart = true;
                        break;
                    default:
                        break;
                }
            }
        }
        private void Img_Fan_Tips_icon_MouseEnter(object sender, MouseEventArgs e)
        {
            bd_Fan_Tips_Pop.Visibility = Visibility.Visible;
        }

        private void Img_FAN_Tips_icon_MouseLeave(object sender, MouseEventArgs e)
        {
            bd_Fan_Tips_Pop.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Puts one custom curve back to its default points, in the view and in _Struct_Coreliquid,
        /// and hides the pressed reset button. Button names bt_Reset1 to bt_Reset4 map to curves 0
        /// to 3, and an unknown name resets curve 0. The change stays local until Bt_LCDApply_Click
        /// sends the curves.
        /// </summary>
        private void Bt_Reset_Click(object sender, RoutedEventArgs e)
        {
            Button button = (sender as Button);
            int iReset = 0;
            if (button.Name == "bt_Reset1") { button.Visibility = Visibility.Collapsed; iReset = 0; }
            else if (button.Name == "bt_Reset2") { button.Visibility = Visibility.Collapsed; iReset = 1; }
            else if (button.Name == "bt_Reset3") { button.Visibility = Visibility.Collapsed; iReset = 2; }
            else if (button.Name == "bt_Reset4") { button.Visibility = Visibility.Collapsed; iReset = 3; }
            // The three balls are reset to 85/25, 95/35 and 100/50, and the fourth point, which
            // repeats the third, to 100/50. bReset is set on the view just before the first point
            // is placed.
            for (int i = 3; i>0;i--)
            { 
                // The loop runs i = 3, 2, 1, so point 3 is placed first and point 1 last.
                if (i == 1)
                {
                    _View_SamrtFAN_Customize[iReset].bReset = true;
                    _View_SamrtFAN_Customize[iReset].SetSmartBall(i, 85, 25);
                    _Struct_Coreliquid[0][iReset].Level_T[i - 1] = Convert.ToByte(85);
                    _Struct_Coreliquid[0][iReset].Level_D[i - 1] = Convert.ToByte(25);
                }
                else if (i == 2)
                {
                    _View_SamrtFAN_Customize[iReset].SetSmartBall(i, 95, 35);
                    _Struct_Coreliquid[0][iReset].Level_T[i - 1] = Convert.ToByte(95);
                    _Struct_Coreliquid[0][iReset].Level_D[i - 1] = Convert.ToByte(35);
                }
                else if (i == 3)
                {
                    _View_SamrtFAN_Customize[iReset].SetSmartBall(i, 100, 50);
                    _Struct_Coreliquid[0][iReset].Level_T[i - 1] = Convert.ToByte(100);
                    _Struct_Coreliquid[0][iReset].Level_D[i - 1] = Convert.ToByte(50);
                    _Struct_Coreliquid[0][iReset].Level_T[i] = Convert.ToByte(100);
                    _Struct_Coreliquid[0][iReset].Level_D[i] = Convert.ToByte(50);
                }
            }
        }
        /// <summary>
        /// Sends the curve at tempCureve as "index;T1;D1;T2;D2;T3;D3;T4;D4;", so default curve 1
        /// gives "1;85;25;95;35;100;50;100;50;".
        /// </summary>
        public void ApplyFanControl()
        {
            StrBuffer = "";
            for(int j=0;j<4;j++)
                StrBuffer = StrBuffer + _Struct_Coreliquid[0][tempCureve].Level_T[j].ToString() + ";" +
                                        _Struct_Coreliquid[0][tempCureve].Level_D[j].ToString() + ";";

            JSON_Bytes = Encoding.UTF8.GetBytes(String.Format("{0};{1}",
                    tempCureve,
                    StrBuffer
                ));
            // The text replaces everything after the first two bytes of the shared
            // CMD_SetSmartFanValue buffer, and the reply is kept in ByteBuffer.
            Array.Resize<byte>(ref MainData.CMD_SetSmartFanValue, 2 + JSON_Bytes.Length);
            Array.Copy(JSON_Bytes, 0, MainData.CMD_SetSmartFanValue, 2, JSON_Bytes.Length);
            ByteBuffer = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSmartFanValue);
        }
        /// <summary>
        /// Compares every point of the four custom curves with the defaults (85,25), (95,35),
        /// (100,50), (100,50) and shows a curve's reset button on any difference; this method only
        /// makes buttons visible, and Bt_Reset_Click hides them.
        /// </summary>
        private void CheckResetBtShow()
        {
            List<int> _Level_T = new List<int> { 85, 95, 100, 100 };
            List<int> _Level_D = new List<int> { 25, 35, 50, 50 };
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (_Struct_Coreliquid[0][i].Level_T[j] != Convert.ToByte(_Level_T.ElementAt(j)))
                    {
                        if (i == 0)
                            bt_Reset1.Visibility = Visibility.Visible;
                        else if (i == 1)
                            bt_Reset2.Visibility = Visibility.Visible;
                        else if (i == 2)
                            bt_Reset3.Visibility = Visibility.Visible;
                        else if (i == 3)
                            bt_Reset4.Visibility = Visibility.Visible;
                    }
                    else if (_Struct_Coreliquid[0][i].Level_D[j] != Convert.ToByte(_Level_D.ElementAt(j)))
                    {
                        if (i == 0)
                            bt_Reset1.Visibility = Visibility.Visible;
                        else if (i == 1)
                            bt_Reset2.Visibility = Visibility.Visible;
                        else if (i == 2)
                            bt_Reset3.Visibility = Visibility.Visible;
                        else if (i == 3)
                            bt_Reset4.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Effect of finish.
        /// </summary>
        private void Bt_LCDApply_Click(object sender, RoutedEventArgs e)
        {
            // On the LCD tab, only the page in CurrentLCDPage is applied; on the fan tab, the mode
            // and curves are sent from a background task.
            if (bt_RadioButton_LCDDisplay.IsChecked == true)
            {
                string CMD = "";
                if (bt_RadioButton_LCDDisplay.IsChecked == true)
                {
                    switch (CurrentLCDPage)
                    {
                        case LCDPage.Temperature:
                            // Saves the unit, updates MainData's style setting with it and sends
                            // "TempUint_0" or "TempUint_1".
                            MainData.SetRegKey_LCD("TempUint", CurrentTempUint);
                            MainData.SetSClockStyle(CurrentTempUint);
                            CMD = "TempUint" + "_" + CurrentTempUint.ToString();
                            SendCMD(CMD);
                            break;
                        case LCDPage.Clock:
                            // Saves the clock style and sends "ClockType_0", "ClockType_1" or
                            // "ClockType_2".
                            MainData.SetRegKey_LCD("ClockType", CurrentClockType);
                            MainData.SetSClockStyle(CurrentClockType);
                            CMD = "ClockType" + "_" + CurrentClockType.ToString();
                            SendCMD(CMD);
                            break;
                        case LCDPage.Weather:
                            // IsChecked is a bool?, so the stored text is "True" or "False", the
                            // form InitLCDAndFan compares against.
                            MainData.SetRegKey_LCD("WeatherSwitch", bt_CheckBox_Weather.IsChecked.ToString());
                            IFormatProvider enUsFormatter = CultureInfo.CreateSpecificCulture("en-US");
                            MainData.SetRegKey_LCD("Location", tb_Weather_Location.Text);
                            MainData.SetRegKey_LCD("LastUpdateTime", LCD_Weather_LastUpdateTime.Text);
                            MainData.SetSWeather(bt_CheckBox_Weather.IsChecked == true);
                            // The last field is 2 when weather is switched on and 1 when it is
                            // off.
                            CMD = "WeatherData" + "_" +
                                _temp + "_" +
                                _uv + "_" +
                                _humidity + "_" +
                                _probabilityPrecipitation + "_" +
                                _weather + "_" +
                                PelravelCenterSatus;
                            // The same string is cached as TempWeatherInfo, which
                            // CheckDifferentTime splits on '_' to restore the values without a new
                            // download.
                            MainData.SetRegKey_LCD("TempWeatherInfo", CMD);
                            SendCMD(CMD);
                            break;
                        default:
                            break;
                    }

                }
            }
            else if (bt_RadioButton_FanSetting.IsChecked == true)
            {
                // The service calls block, so they run on a pool thread; only the spinner update
                // at the end is posted back to the UI thread.
                Task.Factory.StartNew(() => {
                    switch (FanModeIndex)
                    {
                        case 2:
                            C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetGameMode);
                            break;
                        case 0:
                            C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSilent);
                            break;
                        case 3:
                            // Customize sends all four curves, one per ApplyFanControl call with
                            // tempCureve set to 0 through 3, before switching the service to
                            // customize mode.
                            for (int i = 0; i < 4; i++)
                            {
                                tempCureve = i;
                                ApplyFanControl();
                            }
                            C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetCustomize);
                            break;
                    }
                    // The mode is persisted through the service: the payload
                    // "Component\Case\Fan,Mode,<mode>" follows the 8-byte header of
                    // CMD_REG_SetKeyValue and is sent with component ID 9999.
                    JSON_Bytes = Encoding.UTF8.GetBytes(string.Format(@"Component\Case\Fan" + "," +
                        "Mode" + "," +
                        "{0}", MainData.sFanMode));
                    Array.Resize<byte>(ref MainData.CMD_REG_SetKeyValue, 8 + JSON_Bytes.Length);
                    Array.Copy(JSON_Bytes, 0, MainData.CMD_REG_SetKeyValue, 8, JSON_Bytes.Length);
                    ByteBuffer = C_Client.SendData(9999, MainData.CMD_REG_SetKeyValue);
                    // Newer SDKs, with minor version above 2021 or 2021 with build 502 or later,
                    // also get an action record "<FeatureName[0]>_<mode>".
                    if (DataCenter.sSDK_Version.Minor > 2021 || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >=502))
                    {
                        JSON_Bytes = Encoding.UTF8.GetBytes(string.Format("{0}_{1}", DataCenter.FeatureName[0],MainData.sFanMode ));
                        Array.Resize<byte>(ref DataCenter.CMD_ActionData, 8 + JSON_Bytes.Length);
                        Array.Copy(JSON_Bytes, 0, DataCenter.CMD_ActionData, 8, JSON_Bytes.Length);
                        ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_ActionData);
                    }

                    // The spinner is touched through the application dispatcher because this code
                    // runs on a pool thread.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        story.Stop();
                        Canvas_Loading.Visibility = Visibility.Collapsed;
                    }));
                    
                    return;
                });

            }
        }

        /// <summary>
        /// Check upload video 
        /// </summary>
        public void CheckUpload()
        {            
            // Shows the spinner and, on a pool thread, checks the service's Output value up to 40
            // times, 3 seconds apart, for "VedioUpload". When found, Output is cleared and the
            // spinner hidden at once; otherwise the spinner is hidden after the 40th wait, about
            // 120 seconds in.
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();
            Task.Factory.StartNew(() => {
                for (int i = 0; i < 40; i++)
                {
                    Object Val = RegistryReadValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\Case\Service", "Output", RegistryView.Registry32);
                    if (Val != null)
                    {
                        string Reg_Value = (string)Val;
                        if (Reg_Value != "" && Reg_Value.IndexOf("VedioUpload") >= 0)
                        {
                            MainData.SetRegKey_Service("Output", "");
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                story.Stop();
                                Canvas_Loading.Visibility = Visibility.Collapsed;
                            }));
                            break;
                        }
                    }
                    System.Threading.Thread.Sleep(3000);
                    // On the last pass the spinner is hidden after the final 3-second wait,
                    // whether or not the upload marker appeared.
                    if (i >= 39)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            story.Stop();
                            Canvas_Loading.Visibility = Visibility.Collapsed;
                        }));
                    }
                        
                }
                return;
            });
        }

        /// <summary>
        /// The command is encoded as ASCII, so any non-ASCII character becomes '?'; the reply is
        /// decoded as UTF-8 and returned, such as "1" for GetLCDInfo.
        /// </summary>
        public string SendCMD(string sCMD)
        {
            byte[] send_buffer = Encoding.ASCII.GetBytes(sCMD);
            byte[] ByteBuffer = C_Client.SendData(DataCenter.ComponentID, send_buffer);
            string _Name1 = Encoding.UTF8.GetString(ByteBuffer);
            return _Name1;
        }
        /// <summary>
        /// Opens the hive in the given view, which defaults to the 32-bit view (WOW6432Node on
        /// 64-bit Windows), and returns the raw value. A missing subkey, a missing value or any
        /// exception gives null.
        /// </summary>
        public static object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey rkey = RegistryKey.OpenBaseKey(hKey, hKeyView);
                rkey = rkey.OpenSubKey(sRegPath, false);
                if (rkey != null)
                {
                    return rkey.GetValue(sValueName);
                }
            }
            catch (Exception e)
            {

            }
            return null;
        }

        /// <summary>
        /// Case firmware version as the SDK plug-in reports it (7G15 GetFWVersion), read when the
        /// page is built.
        /// </summary>
        public string sFWVersion = "";

        /// <summary>
        /// Asks the service for the firmware version; a null or empty reply leaves sFWVersion
        /// unchanged, and the result is logged either way.
        /// </summary>
        public void CheckFWVer()
        {
            byte[] _result = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_GetFWVersion);
            if (_result != null && _result.Length > 0)
            {
                sFWVersion = Encoding.UTF8.GetString(_result);
            }
            Log.RecordLogWriter("Case FW version: " + sFWVersion);
        }

        /// <summary>
        /// Whether the power supply and the liquid cooler are connected, as their SDK plug-ins record
        /// it: 079's IsConnected is the supply's model 1 to 5 (0 none, 99 not yet connected), 072
        /// counts the coolers whose init succeeded. Re-read when one of them is plugged in or removed.
        /// </summary>
        public bool bPSUConnected = false;
        public bool bCoreliquidConnected = false;

        /// <summary>
        /// Reads both connection states from the registry through C_Registry: a power supply value
        /// of 3 gives true and 99 gives false, while the cooler counts as connected when
        /// DeviceCounts is above zero.
        /// </summary>
        public void CheckDeviceConnectedStatus()
        {
            int psu = C_Registry.GetKeyIntValue(@"Component\Power Supply Unit", "IsConnected");
            bPSUConnected = psu >= 1 && psu <= 5;
            bCoreliquidConnected = C_Registry.GetKeyIntValue(@"Component\Coreliquid\Fan", "DeviceCounts") > 0;
            Log.RecordLogWriter("PSU connected: " + bPSUConnected + ", Coreliquid connected: " + bCoreliquidConnected);
        }
    }

}
