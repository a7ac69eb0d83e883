/*
 * Hosts the main router-management view. The constructor loads a language dictionary chosen by the
 * display LCID and an image dictionary chosen by UI_Platform, builds the polling and one-shot
 * timers, then starts two background tasks. One task, under locker_MainEntry, picks a usable entry
 * from GalreLio.device_list, builds the galreLio API object for it and passes the auto-login
 * outcome to Check_Login_Status; the other creates the dashboard child on the UI thread. API calls
 * and timer callbacks run off the UI thread, so every control change is queued through the
 * Dispatcher. Shared state such as galreLio, SN, MenuSelectedUI and bRoutermode is written on
 * those background threads and read by the queued UI lambdas and timer handlers.
 */
#pragma warning disable CS8618, CS1591, CS8625
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Principal;
using System.Diagnostics;
using System.Net.Sockets;
using System.Management;
using System.Windows.Threading;
using Microsoft.Win32;

using System.Management.Instrumentation;
using GalreLio;
using Windows.Media.Protection.PlayReady;
using static GalreLio.GalreLio;
using Windows.System;
using Windows.Media;



namespace NorraNor
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Stays null until the constructor's task finds a qualifying device entry, and
        /// Check_Login_Status resets it to null when called without a sign-in; handlers that call
        /// it, such as T_SystemTime_Elapsed, assume it is set.
        /// </summary>
        private GalreLio.GalreLio galreLio = null;
        /// <summary>
        /// The constructor sets each timer's interval, repeat mode and handler but starts none;
        /// Check_Login_Status starts t_RouterStatus and t_DeviceConnectionStatus only when
        /// bRouterFouse is true.
        /// </summary>
        private System.Timers.Timer t_RouterStatus;
        private System.Timers.Timer t_DeviceConnectionStatus;
        private System.Timers.Timer t_LoadingWaitStatus;
        private System.Timers.Timer t_EventRegistryDataWatcherBuffer;
        private System.Timers.Timer t_loadingHiding;
        /// <summary>
        /// Set to true just before Check_Login_Status invokes the internet wizard handler because
        /// the status result's wizard flag is false.
        /// </summary>
        private bool isFirstWizrad = false;

        /// <summary>
        /// Starts as the platform's display LCID; the constructor overwrites it with 1033 only when
        /// the matching language file fails to load and the English one loads.
        /// </summary>
        public uint iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
        /// <summary>
        /// The language and image dictionaries are merged into this control's Resources only if
        /// their Source was set; resCustomStyleDictionary is not loaded here.
        /// </summary>
        public ResourceDictionary resLanguageDictionary = new ResourceDictionary();
        public ResourceDictionary resCustomStyleDictionary = new ResourceDictionary();
        public ResourceDictionary resImageDictionary = new ResourceDictionary();

        /// <summary>
        /// Fires every second; its handler polls cmd_get_status and pushes the router's formatted
        /// clock to whichever schedule and restore pages exist.
        /// </summary>
        public System.Timers.Timer t_SystemTime;
        private int t_countdown = 10;
        private int i_loadingEnd = 100;

        public List<wifichedule_item_object> wifischedule_rule = new List<wifichedule_item_object>();
        public wifichedule_item_object wifischedule_seletItme = new wifichedule_item_object();

        //********* Child UI creation ****
        public FENRAVIKRouter_Administration_RestoreDef _child_Administration_RestoreDef;
        /// <summary>
        /// Child pages stay null until created, and T_SystemTime_Elapsed checks each for null
        /// before writing to it.
        /// </summary>
        public FENRAVIKRouter_ParentalControl_TimeSchedule _child_ParentalControl_TimeSchedule;
        public FENRAVIKRouter_Dashboard _child_Dashboard;

        /// <summary>
        /// True until the UI-thread lambda that creates the dashboard child has run.
        /// </summary>
        public bool bInitialize = true;


        private string sHostIpAddress = "192.168.10.1";
        private string sVendor = "PELRAVEL";
        /// <summary>
        /// Read by the sign-in UI lambda: an empty value leaves the game-light and advanced menu
        /// entries as the XAML defines them.
        /// </summary>
        public string sModel = "GRAXE66";
        public string sCountry = "";
        public string sFWver = "";
        private string SN = "";

        private string selectedMac="";
        /// <summary>
        /// Gates the start of the status and device-connection polling timers when a sign-in
        /// completes.
        /// </summary>
        private bool bRouterFouse = false;

        // to RoogterQos
        private List<long> lTotal_up = new List<long>();
        private List<long> lTotal_dw = new List<long>();

        public Dictionary<int, ClientInfo> dConnectedClientList = new Dictionary<int, ClientInfo>();

        // for System Log
        private string ApiName = "";
        private object PortForwardingItem = "";
        /// <summary>
        /// Defaults to true and is set from the opmode result's router flag during sign-in; the
        /// same flag decides whether the WAN, parental-control and QoS menu entries are shown.
        /// </summary>
        public bool bRoutermode = true;

        //Lock CountDown
        private System.Timers.Timer t_lockTime;
        private bool bRouterLocked = false;
        /// <summary>
        /// Name of the menu page on show; sign-in sets it to the dashboard entry, and when it is
        /// not empty Transfer_Lang reloads that page through API_Query_Loading.
        /// </summary>
        private string MenuSelectedUI = "";

        private double dCurrent_Level = 0.01;

        public List<string> TraditionalQoS_Child_Delete_mac = new List<string>();
        private int BandwidthLimiter_Child_Edit_index = -1;
        private List<string> BandwidthLimiter_Child_Delete_mac = new List<string>();

        private List<string> TimeSchedule_Child_Delete_mac = new List<string>();
        private int TimeSchedule_Child_Edit_index = -1;
        private List<string> ParentalControl_Filters_Child_Delete_mac = new List<string>();

        private int PortForwarding_Child_Edit_index = -1;
        private List<int> PortForwarding_Child_Delete_id = new List<int>();

        private string StrHideSymbol = "****************************************************************";
        private string StrPassword_TextBox = "";
        private string StrPassword = "";


        #region constructor
        /// <summary>
        /// Sets up resources and timers synchronously, then returns while two tasks continue:
        /// sign-in under locker_MainEntry, and dashboard creation queued to the UI thread, in
        /// either order, which is why Check_Login_Status waits for _child_Dashboard.
        /// </summary>
        public NorraNor_MainWindow()
        {
            InitializeComponent();

            //== Custom Function Render Language Dictionary Source ==
            try
            {
                // Builds a pack URI from the LCID, e.g. an LCID of 1041 gives Langs/1041.xaml;
                // assigning Source loads the file, so a missing or bad file throws here and leads
                // to the English fallback.
                resLanguageDictionary.Source = new Uri(String.Format("pack://application:,,,/FENRAVIK Router;Component/Resources/Langs/{0}.xaml", (int)iSystemDefaultLangID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                //== If not exist or error , Must load xaml English ==
                try
                {
                    resLanguageDictionary.Source = new Uri("pack://application:,,,/FENRAVIK Router;Component/Resources/Langs/1033.xaml", UriKind.RelativeOrAbsolute);
                    // Set only once the English file has loaded; if that load also throws, the
                    // LCID keeps its earlier value and Source may stay null.
                    iSystemDefaultLangID = 1033;
                }
                catch (Exception)
                {
                }
            }

            // Skips the merge when neither language file could be set, leaving STR_ lookups to
            // whatever other dictionaries supply.
            if (resLanguageDictionary.Source != null)
            {
                //== If loading Language Source is correct , Set to MergedDictionaries and return resLanguageDictionary for APP ==
                this.Resources.MergedDictionaries.Add(resLanguageDictionary);
            }



            // Image Fach, use DLL path to modfiy (Set Resources of this.)
            try
            {
                // Chooses the image set from UI_Platform; several values share a file (1, 3, 6 and
                // 21 use the dark set, 2, 4, 5, 9 and 22 the light set), and a value matching no
                // branch leaves Source null so no image dictionary is merged.
                if (DataCenter.PlatformInfo.UI_Platform == 1 ||
                    DataCenter.PlatformInfo.UI_Platform == 6 ||
                    DataCenter.PlatformInfo.UI_Platform == 21)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/FENRAVIK Router;Component/Resources/Image/DarkImage.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 ||
                    DataCenter.PlatformInfo.UI_Platform == 5 ||
                    DataCenter.PlatformInfo.UI_Platform == 9 ||
                    DataCenter.PlatformInfo.UI_Platform == 22)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/FENRAVIK Router;Component/Resources/Image/LightImage.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/FENRAVIK Router;Component/Resources/Image/DarkImage.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/FENRAVIK Router;Component/Resources/Image/LightImage.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/FENRAVIK Router;Component/Resources/Image/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 8)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/FENRAVIK Router;Component/Resources/Image/NORDEVEXImage.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/FENRAVIK Router;Component/Resources/Image/MHImage.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/FENRAVIK Router;Component/Resources/Image/Stalker2Image.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/FENRAVIK Router;Component/Resources/Image/ToyStory.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 13)
                {
                    // Values 13 and 15 share this file, just as 14 and 16 share the dark variant
                    // below.
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/FENRAVIK Router;Component/Resources/Image/MLG_S_Light.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 14)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/FENRAVIK Router;Component/Resources/Image/MLG_S_Dark.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 15)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/FENRAVIK Router;Component/Resources/Image/MLG_S_Light.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 16)
                {
                    resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/FENRAVIK Router;Component/Resources/Image/MLG_S_Dark.xaml"), UriKind.RelativeOrAbsolute);
                }

            }
            catch (Exception)
            {
                // Any failure while loading the chosen file falls back to the dark set; this
                // assignment sits outside a try, so a failure here leaves the constructor.
                resImageDictionary.Source = new Uri(string.Format("pack://application:,,,/FENRAVIK Router;Component/Resources/Image/DarkImage.xaml"), UriKind.RelativeOrAbsolute);
            }

            if (resImageDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(resImageDictionary);
            }




            #region  Timer Define

            Log.LibLogWriter("Timer create Begin! ");

            t_RouterStatus = new System.Timers.Timer(1000);
            t_RouterStatus = new System.Timers.Timer(1000);
            // Each timer with AutoReset true fires repeatedly at its interval; System.Timers
            // handlers run on thread-pool threads, so any UI they touch must go through the
            // Dispatcher.
            t_RouterStatus.AutoReset = true;
            t_RouterStatus.Elapsed += T_RouterStatus_Elapsed;

            // Polls every 5 seconds, five times slower than the 1-second status timer.
            t_DeviceConnectionStatus = new System.Timers.Timer(5000);
            t_DeviceConnectionStatus.AutoReset = true;
            t_DeviceConnectionStatus.Elapsed += T_DeviceConnectionStatus_Elapsed;
            t_LoadingWaitStatus = new System.Timers.Timer(1000);
            t_LoadingWaitStatus.AutoReset = true;
            t_LoadingWaitStatus.Elapsed += T_LoadingWait_Elapsed;

            t_SystemTime = new System.Timers.Timer(1000);
            t_SystemTime.AutoReset = true;
            t_SystemTime.Elapsed += T_SystemTime_Elapsed;
            t_lockTime = new System.Timers.Timer(1000);
            t_lockTime.AutoReset = true;
            t_lockTime.Elapsed += T_LockCountDown_Elapsed;
            // One-shot 2-second timer: with AutoReset false, each Start gives a single Elapsed
            // unless the timer is started again.
            t_EventRegistryDataWatcherBuffer = new System.Timers.Timer(2000);
            t_EventRegistryDataWatcherBuffer.AutoReset = false;
            t_EventRegistryDataWatcherBuffer.Elapsed += T_RegistryWatchBuffer_Elapsed;

            // One-shot 30-second timer, likewise firing once per Start.
            t_loadingHiding = new System.Timers.Timer(30000);
            t_loadingHiding.AutoReset = false;
            t_loadingHiding.Elapsed += T_loadingHiding_Elapsed;
            Log.LibLogWriter("Timer create Done! ");

            #endregion

            // Runs on the thread pool so the device scan and API calls keep off the UI thread, and
            // holds locker_MainEntry until Check_Login_Status returns, so any other code locked on
            // that object waits.
            Task.Factory.StartNew(() =>
            {
                Log.LibLogWriter("Create PELRAVEL Router MainWindow in Task");
                lock (locker_MainEntry)
                {
                    //API DATA
                    try
                    {
                        // Queued rather than run inline because this thread may not touch WPF
                        // elements; shows the loading overlay and asks the host to mask the window
                        // while sign-in runs.
                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            this.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        }));

                        // Refreshes the static device_list before it is scanned.
                        GalreLio.GalreLio.UpdateFromMyDevicePlace();
                        string sn_chosen = "";
                        // Picks the first entry, in the dictionary's enumeration order, that is
                        // available and has both a non-empty u and p; if none qualifies, sn_chosen
                        // stays empty.
                        for (int i = 0; i < GalreLio.GalreLio.device_list.Count; i++)
                        {
                            if (GalreLio.GalreLio.device_list.ElementAt(i).Value.available)
                            {
                                if (!string.IsNullOrEmpty(GalreLio.GalreLio.device_list.ElementAt(i).Value.u))
                                {
                                    if (!string.IsNullOrEmpty(GalreLio.GalreLio.device_list.ElementAt(i).Value.p))
                                    {
                                        sn_chosen = GalreLio.GalreLio.device_list.ElementAt(i).Value.sn;
                                        break;
                                    }
                                }

                            }
                        }

                        // These checks repeat the loop's conditions so the API is built only for a
                        // chosen, available entry. If nothing qualifies, galreLio stays
                        // null and the login page is shown below.
                        if (!string.IsNullOrEmpty(sn_chosen) && GalreLio.GalreLio.device_list.ContainsKey(sn_chosen) && GalreLio.GalreLio.device_list[sn_chosen].available)
                        {
                            // Counts available entries sharing the chosen entry's ip, the chosen
                            // one included, so the count is at least 1; e.g. two available entries
                            // at one ip give 2, the constructor receives false and the log line
                            // below is written.
                            int counter_availableIP = 0;
                            string str_ipAddress = GalreLio.GalreLio.device_list[sn_chosen].ip;
                            for (int i = 0; i < GalreLio.GalreLio.device_list.Count; i++)
                            {
                                if (GalreLio.GalreLio.device_list.ElementAt(i).Value.ip == str_ipAddress)
                                {
                                    if (GalreLio.GalreLio.device_list.ElementAt(i).Value.available)
                                    { counter_availableIP = counter_availableIP + 1; }
                                }
                            }

                            SN = sn_chosen;
                            // SN is set before setModelStatus reads it; the second argument is
                            // true only when this entry is the sole available one at its ip.
                            galreLio = new GalreLio.GalreLio(SN, counter_availableIP == 1);

                            setModelStatus(SN);
                            if (counter_availableIP >= 2)
                            {
                                Log.LibLogWriter("GalreLio.device_list has more than 2 datas use same IP and still available");
                            }
                        }



                    }
                    catch (Exception exception)
                    {
                        // A failure while scanning or constructing is only logged; sign-in
                        // continues below with whatever galreLio then holds, null or not.
                        Log.LibLogWriter("Create API Fail :" + exception.Message + "\n" + exception.StackTrace);
                    }


                    Log.LibLogWriter("check status start ");
                    // Auto sign-in is attempted only when an API object exists and reports
                    // bAutoLogin; otherwise Check_Login_Status shows the login page.
                    Check_Login_Status(galreLio != null && galreLio.bAutoLogin);
                }
            });

            // Queues creation of the dashboard child onto the UI thread; the null test keeps a
            // second run from adding a second child.
            Task.Factory.StartNew(() =>
            {
                Log.LibLogWriter("Dashboard init start");
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    if (_child_Dashboard == null)
                    {
                        _child_Dashboard = new FENRAVIKRouter_Dashboard(this);
                        gr_PELRAVELRouter_MainPage_Content_Dashboard_background.Children.Add(_child_Dashboard);
                    }

                    // Cleared only after the child exists, so code that checks bInitialize knows
                    // the dashboard is in place.
                    bInitialize = false;
                    Log.LibLogWriter("Dispatcher Dashboard init end");
                }));
                Log.LibLogWriter("Dashboard init end");
            });

        }
        #endregion

        /// <summary>
        /// Ends a sign-in, the automatic one of the constructor or one from the login page
        /// ("API_Login_All"): when bSignedIn, the main page opens from the router's status and
        /// mode, or the session logs out when they cannot be read; otherwise the login page shows.
        /// </summary>
        private void Check_Login_Status(bool bSignedIn)
        {
            if (bSignedIn)
            {
                //查看裝置狀態
                try
                {
                    // Declared outside the lambdas so the main-page lambda queued below captures
                    // the opmode result read on this thread.
                    get_opmode_object r_opmode_obj;
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        this.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                        gr_PELRAVELRouter_LoginPage.Visibility = Visibility.Collapsed;
                        Log.LibLogWriter("Dispatcher check status top end");
                    }));
                    // Runs on the calling background thread; the overlay lambda queued just above
                    // may not have run yet.
                    status_result_obj r_status_obj = galreLio.cmd_get_status();

                    // A failed status read throws into the catch, which logs out; a good one
                    // selects the dashboard menu and goes on to read the operating mode.
                    if (r_status_obj.result == return_code.NO_ERROR)
                    {
                        MenuSelectedUI = "ch_PELRAVELRouter_MainPage_Menu_Dashboard";
                        r_opmode_obj = galreLio.cmd_get_opmode();

                        if (r_opmode_obj.result == return_code.NO_ERROR)
                        {
                            // Passes the WAN type from the status result to SendDataToSDK under a
                            // fixed key before the UI is built.
                            galreLio.SendDataToSDK("PELRAVEL Router_IPV4_", r_status_obj.wanType.ToString());

                            //2023.04.02 Log data and can't with Login String start
                            Log.LibLogWriter("Login Success! Device:" + this.sModel + ", FW:" + this.sFWver + ",, Country:" + this.sCountry + ", Https" + galreLio.s_Host + " ");
                            //2023.04.02 Log data and can't with Login String end 
                            bRoutermode = r_opmode_obj.router;

                            // The dashboard child is created by a separate queued task, and the UI
                            // work queued below uses it, so this waits until that task has run.
                            while (_child_Dashboard == null)
                            {
                                // Sleeps in 100 ms steps on this background thread; since creation
                                // is queued to the Dispatcher, the wait ends once the UI thread
                                // has run that lambda.
                                Thread.Sleep(100);
                            }

                            // All menu and content changes are queued as one lambda, which reads
                            // r_status_obj and r_opmode_obj after both calls on this thread have
                            // completed.
                            this.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                gr_PELRAVELRouter_MainPage_Menu.Visibility = Visibility.Visible;
                                gr_PELRAVELRouter_MainPage_Content_area.Visibility = Visibility.Visible;

                                // Hides the game-light entry and shrinks the submenu to 111.5,
                                // half of the 223 used when the entry is shown; both branches need
                                // a non-empty sModel.
                                if ((!String.IsNullOrEmpty(this.sModel)) && (!isMysticLightSupport))
                                {
                                    ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight.Visibility = Visibility.Collapsed;
                                    gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter.Height = 111.5;
                                }
                                else if ((!String.IsNullOrEmpty(this.sModel)) && (isMysticLightSupport))
                                {
                                    ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight.Visibility = Visibility.Visible;
                                    gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter.Height = 223;
                                }


                                // Shows or hides the advanced menu from isAdvancedSupport the same
                                // way, again only when sModel is set.
                                if ((!String.IsNullOrEmpty(this.sModel)) && (!isAdvancedSupport))
                                {
                                    ch_PELRAVELRouter_MainPage_Menu_Advenced.Visibility = Visibility.Collapsed;
                                }
                                else if ((!String.IsNullOrEmpty(this.sModel)) && (isAdvancedSupport))
                                {
                                    ch_PELRAVELRouter_MainPage_Menu_Advenced.Visibility = Visibility.Visible;
                                }
                                // In non-router mode the WAN, parental-control and QoS entries are
                                // collapsed; router mode shows them.
                                if (r_opmode_obj.router)
                                {
                                    ch_PELRAVELRouter_MainPage_Sub_Menu_WAN.Visibility = Visibility.Visible;
                                    ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl.Visibility = Visibility.Visible;
                                    ch_PELRAVELRouter_MainPage_Sub_Menu_QoS.Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    ch_PELRAVELRouter_MainPage_Sub_Menu_WAN.Visibility = Visibility.Collapsed;
                                    ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl.Visibility = Visibility.Collapsed;
                                    ch_PELRAVELRouter_MainPage_Sub_Menu_QoS.Visibility = Visibility.Collapsed;
                                }
                                // Mode and status initialisation and the polling timers run only
                                // when the dashboard view is the visible content; otherwise this
                                // step is skipped.
                                if (sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.Visibility == Visibility.Visible)
                                {
                                    this.sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.ScrollToTop();
                                    Router_Mode_Initialize(r_status_obj);
                                    Router_Status_Initialize(r_status_obj);

                                    if (bRouterFouse)
                                    {
                                        this.t_RouterStatus.Start();
                                        this.t_DeviceConnectionStatus.Start();
                                    }

                                    // The dashboard child is created by a separate queued
                                    // task, which the wait above has let run.
                                    if (_child_Dashboard != null)
                                    {
                                        // Device and internet status buttons follow
                                        // isphase2Support; both subtitles get the Block text here,
                                        // which a lambda queued later replaces with the Edit text
                                        // when phase 2 is supported.
                                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Device_Status.IsEnabled = isphase2Support;
                                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status.IsEnabled = isphase2Support;
                                        _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Device_Wired_Clients_list_subTitle_Block.Text = (string)this.TryFindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Block");
                                        _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Device_Wireless_Clients_list_subTitle_Block.Text = (string)this.TryFindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Block");
                                    }
                                    Log.LibLogWriter("NorraNor_MainWindow AutoLogin t_RouterStatus.Start");
                                }
                                //2023.09.12 IOTLW-1693 Start
                                if (!r_status_obj.wizard)
                                {
                                    // The flag is set before the wizard click handler is called
                                    // directly, with a null event argument, while the status
                                    // result's wizard flag is false.
                                    isFirstWizrad = true;
                                    Bt_PELRAVELRouter_MainPage_Internet_Wizard_Click(this, null);

                                }
                                //2023.09.12 IOTLW-1693 End

                                Log.LibLogWriter("Dispatcher check status UI end");
                            }));
                        }
                        else throw new Exception("cmd_get_opmode failed!");

                        // This block runs on the background thread and queues its lambdas after
                        // the main-page lambda, so at the same priority they run after it on the
                        // UI thread.
                        if (isphase2Support)
                        {
                            // A failed device-status read is only logged; the subtitle change
                            // below is still queued.
                            get_devicestatus r_dobj = galreLio.cmd_get_devicestatus();

                            if (r_dobj.result == return_code.NO_ERROR)
                            {
                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    // Shows only the device-status panel, with its radio button
                                    // enabled and checked, then fills it from r_dobj.
                                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wired_Clients_list.Visibility = Visibility.Collapsed;
                                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients_list.Visibility = Visibility.Collapsed;
                                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_USB_Device_list.Visibility = Visibility.Collapsed;
                                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Status.Visibility = Visibility.Visible;
                                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Internet_Status.Visibility = Visibility.Collapsed;

                                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status.IsEnabled = true;
                                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Device_Status.IsEnabled = true;
                                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Device_Status.IsChecked = true;

                                    _child_Dashboard.Set_Dashboard_Device_Status_Data(r_dobj);
                                }));
                            }
                            else
                            {
                                Log.LibLogWriter("cmd_get_devicestatus result Fail!");
                            }

                            // Replaces the Block subtitles set by the main-page lambda with the
                            // Edit text whenever phase 2 is supported.
                            this.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Device_Wired_Clients_list_subTitle_Block.Text = (string)this.TryFindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Edit");
                                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Device_Wireless_Clients_list_subTitle_Block.Text = (string)this.TryFindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Edit");
                            }));
                        }
                        else
                        {
                            // Without phase 2 both status panels are hidden and their buttons
                            // disabled and unchecked.
                            this.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Status.Visibility = Visibility.Collapsed;
                                _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Internet_Status.Visibility = Visibility.Collapsed;

                                _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status.IsEnabled = false;
                                _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Device_Status.IsEnabled = false;
                                _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Device_Status.IsChecked = false;
                                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Device_Wired_Clients_list_subTitle_Block.Text = (string)this.TryFindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Block");
                                _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Device_Wireless_Clients_list_subTitle_Block.Text = (string)this.TryFindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Block");
                            }));
                        }
                    }
                    else
                    {
                        // Routes a failed status read to the same catch as a failed opmode read.
                        throw new Exception("cmd_get_status failed!");
                    }
                }
                catch (Exception exception)
                {
                    // Any failure in the sequence, including a status or opmode result other than
                    // NO_ERROR, ends in Logout(false) queued to the UI thread.
                    Log.LibLogWriter("NorraNor_MainWindow" + exception.StackTrace);
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        Logout(false);

                    }));
                }
                finally
                {
                    Log.LibLogWriter("check status end");
                    // Runs on success and failure alike, so the overlay and window mask shown at
                    // the start are removed; it is queued after the lambdas above and so runs
                    // after them.
                    Dispatcher.BeginInvoke((Action)(() =>
                    {
                        this.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        Log.LibLogWriter("Dispatcher check status finally end");
                    }));
                }
            }
            else
            {
                // Clears any API object built by the constructor's task, such as one whose
                // bAutoLogin was false, before the login page is shown.
                galreLio = null;

                Log.LibLogWriter("check status end to InitLoginUI");
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    // InitLoginUI touches controls, so it is queued to the UI thread.
                    InitLoginUI(false);
                }));
            }
        }

        /// <summary>
        /// Returns the LastestLogin value from HKLM under s_Root_Path in the 32-bit registry view,
        /// or null when the read gives null or throws; a stored value of another type fails the
        /// string cast, which the catch also turns into null after logging.
        /// </summary>
        public string getLastestLoginDataReg()
        {
            try
            {
                object data = RegistryReadValue(RegistryHive.LocalMachine, s_Root_Path + "\\Component\\PELRAVEL Router\\", "LastestLogin", RegistryView.Registry32);
                if (data != null)
                {
                    string o = (string)data;
                    if (o != null)
                        return o;
                }
                return null;
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(ex.Message);
                Log.LibLogWriter(ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Reloads the page named by MenuSelectedUI, then, on the UI thread, rewrites the login
        /// title and description by replacing the placeholder model name in the resource text with
        /// the device's model.
        /// </summary>
        public void Transfer_Lang()
        {
            if (!string.IsNullOrEmpty(MenuSelectedUI))
            {
                API_Query_Loading(MenuSelectedUI);
            }
            Task.Factory.StartNew(() =>
            {

                Dispatcher.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        string title = (string)this.FindResource("STR_tb_PELRAVELRouter_Login_title");
                        string description = (string)this.FindResource("STR_tb_PELRAVELRouter_Login_description_2");
                        // One model value maps to a fixed shorter name; any other model is
                        // inserted as stored in device_list. Any exception, such as SN not being a
                        // key or a resource missing, is swallowed and the texts stay as they were.
                        if (GalreLio.GalreLio.device_list[SN].model == "GRAX66S")
                        {
                            description= description.Replace("GRAXE66", "GRAX66");
                            title= title.Replace("GRAXE66", "GRAX66");
                        }
                        else
                        {
                            description = description.Replace("GRAXE66", GalreLio.GalreLio.device_list[SN].model);
                            title = title.Replace("GRAXE66", GalreLio.GalreLio.device_list[SN].model);
                        }
                        tb_PELRAVELRouter_Login_title.Text = title;
                        tb_PELRAVELRouter_Login_model_Child_selected_sub_title.Text = description;
                    }
                    catch (Exception)
                    {
                    }

                }));
            });
        }
        /// <summary>
        /// Runs every second on a thread-pool thread: calls cmd_get_status and, only on NO_ERROR,
        /// refreshes the router status and formats the router's currenttime for display; a failed
        /// read changes nothing.
        /// </summary>
        private void T_SystemTime_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            string str_time;
            IFormatProvider us_culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            status_result_obj r_status_obj = galreLio.cmd_get_status();
            if (r_status_obj.result == return_code.NO_ERROR)
            {
                // Called from this timer thread, not from the UI thread.
                Router_Status_Initialize(r_status_obj);

                // DateTime.Parse reads the string with the current culture, so the router's
                // currenttime must be in a form that culture accepts.
                DateTime currentTime = DateTime.Parse(r_status_obj.currenttime);//2022/8/13/23:15:00//2022/7/26/19:12:09
                // The t specifier yields only the first letter of the AM/PM designator, so "M" is
                // appended: 23:15:00 formats as 11:15:00 with t giving P, ending in PM; en-US also
                // keeps the month name in English.
                str_time = currentTime.ToString("MMMM dd yyyy, h:mm:ss t", us_culture) + "M";
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // Each page's clock is updated only while that child page exists.
                    if (this._child_ParentalControl_TimeSchedule != null)
                    {
                        _child_ParentalControl_TimeSchedule.tb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_SysTime.Text = str_time;
                    }

                    if (this._child_Administration_RestoreDef != null)
                    {
                        _child_Administration_RestoreDef.tb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_CurrentTime.Text = str_time;
                    }
                }));
            }


        }

      

        /// <summary>
        /// Calls the buffer timer's handler directly with null event args, so the handler runs at
        /// once on the WMI event thread rather than through t_EventRegistryDataWatcherBuffer's
        /// 2-second delay.
        /// </summary>
        public void EventRegistryDataWatcher_EventArrived(object sender, System.Management.EventArrivedEventArgs e)
        {
            T_RegistryWatchBuffer_Elapsed(sender, null);
        }

        /// <summary>
        /// Returns the MAC of a Wi-Fi or Ethernet adapter whose DNS server list contains sIP, or an
        /// empty string when none does.
        /// </summary>
        public string GetMACAddress(string sIP)
        {
            NetworkInterface[] nets = NetworkInterface.GetAllNetworkInterfaces();
            string sMAC = "";
            for (int i = 0; i < nets.Count(); i++)
            {
                if ((nets[i].NetworkInterfaceType == NetworkInterfaceType.Wireless80211) ||
                        (nets[i].NetworkInterfaceType == NetworkInterfaceType.Ethernet))
                {
                    //CS 非Virtual Adapter
                    if (nets[i].Description.IndexOf("Virtual Adapter") < 0)
                    {
                        // Compares sIP with the adapter's DNS server addresses, not its own
                        // unicast addresses; adapters whose description contains "Virtual Adapter"
                        // were skipped just above.
                        foreach (var ipa in nets[i].GetIPProperties().DnsAddresses)
                        {
                            if (ipa.ToString() == sIP)
                            {
                                PhysicalAddress address = nets[i].GetPhysicalAddress();

                                // Formats each byte as two uppercase hex digits joined by colons,
                                // e.g. bytes 10 and 255 give 0A:FF; a later matching adapter
                                // overwrites an earlier match.
                                sMAC = string.Join(":", (from z in address.GetAddressBytes() select z.ToString("X2")).ToArray());
                            }
                        }
                    }
                }
            }

            return sMAC;
        }
    }
}
