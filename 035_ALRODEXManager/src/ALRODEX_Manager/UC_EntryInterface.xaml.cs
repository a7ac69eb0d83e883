/*
 * Runs the network dashboard. It checks whether any real adapter is carrying traffic, shows the
 * first adapter's details, and moves between four sub-pages held in canvases, tracked by the
 * shared static iPageIndex. It also talks to a local WebSocket service that supplies per-app and
 * total throughput. The constructor sets the first enabled state and starts the socket connection
 * in the background. UserControl_Loaded creates the Information and Performance pages, fills the
 * dashboard, and waits off the UI thread for the session before showing either the admin warning
 * or the normal grid. Button clicks go through UpdateSubPage to StartContent or StopContent, and
 * socket replies are decrypted and handed to whichever page iPageIndex names.
 */
namespace ALRODEX_Manager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using System.Windows.Threading;
    using WebSocketSharp;

    /// <summary>
    /// Interaction logic for UC_EntryInterface.xaml
    /// </summary>
    public partial class UC_EntryInterface : UserControl
    {
        #region - Private member-

        /// <summary>
        /// Passed in by the constructor and used for three things: building each sub-page, looking
        /// up the path stroke brushes in showTotalUsageData, and reaching _DataTrans through its
        /// _UC_EntryInterface.
        /// </summary>
        private AlroDexMainWindow ThisMainWindow;

        /// <summary>
        /// The four sub-pages stay null until UserControl_Loaded or UpdateSubPage first needs them.
        /// Each is then added once to its canvas, and the null checks stop a second copy from being
        /// added.
        /// </summary>
        public UC_Performance_nor_Page _UC_Performance_nor_Page;
        public UC_Information_Page _UC_Information_Page;
        public UC_WlanAnalysis_Page _UC_WlanAnalysis_Page;
        public UC_Application_nor_Page _UC_Application_nor_Page;

        // 與每個UC連結的按鈕
        private Button bt_Application = new Button();
        /// <summary>
        /// These start as plain buttons so that the constructor, UpdateStatus and StartContent can
        /// still set IsEnabled and Focusable when DisplayAppBtn leaves them alone, which happens
        /// when no version value is found or the version is below the required one.
        /// </summary>
        private Button bt_Performance = new Button();

        /// <summary>
        /// DisplayAppBtn replaces both of these whenever a version value is found, and gives each
        /// replacement its own Click handler.
        /// </summary>
        private Button bt_Information = new Button();
        private Button bt_WiFiAnalysis = new Button();

        // 紀錄 網路是否可用
        private bool bConnectionsAvailable = true;

        /// <summary>
        /// These values are stored in the static iPageIndex. StartContent reads any value above
        /// PAGE_MAIN as "a sub-page is open".
        /// </summary>
        public const int PAGE_MAIN = 0;
        public const int PAGE_PERFORMANCE = 1;
        public const int PAGE_INFORMATION = 2;
        public const int PAGE_WLANANALYSIS = 3;
        public const int PAGE_APPLICATION = 4;

        /// <summary>
        /// Once enabled, it raises Elapsed every 5000 ms on a thread-pool thread, which is why
        /// OnTimedEvent_CheckConnections hands the UI work to the dispatcher.
        /// </summary>
        public System.Timers.Timer AppTimer;

        // 紀錄 SDK version
        public Version SDKVersion;

        // Lan Manager 對於 TP server 互動所需參數
        private byte[] CMD_ActionData = new byte[] { 5, 3, 1, 8, 0, 0, 8, 1 };
        private byte[] Bytes_SendAction = System.Text.Encoding.UTF8.GetBytes("Lan Manager_On");
        /// <summary>
        /// The same key is passed to StringEncryptDecrypt for every outgoing request and every
        /// incoming message.
        /// </summary>
        public static string pw = "YOUR_ENCRYPTION_KEY";

        /// <summary>
        /// The port and origin are read each time a socket is built, in both
        /// StartConnectToThroughputTool and SendToWebServer, so both paths reach the same loopback
        /// endpoint.
        /// </summary>
        private string sPortNumber = "55699";
        private string sOrigin = "msiws-dramledctrl://5E7EFB96-6632-40D5-882F-51CE1E62CA3F";

        /// <summary>
        /// SendToWebServer can replace this reference, so every new instance has to get the four
        /// event handlers attached again.
        /// </summary>
        public WebSocket ws;
        /// <summary>
        /// Counts reconnect attempts after abnormal closes. Ws_OnOpen sets it back to 0 on a
        /// successful open, and Ws_OnClose sets it back to 0 once it reaches
        /// iConnectRetryLimitationCount (10).
        /// </summary>
        private int iConnectRetryCount;
        private int iConnectRetryLimitationCount = 10;

        /// <summary>
        /// These hold the last parsed replies from the service. _DataTrans is later read by
        /// showTotalUsageData through the main window.
        /// </summary>
        public DataObj _DataObj;
        public DataThroughput _DataTrans;

        /// <summary>
        /// The constructor fills this with one endless rotation of LCD_Loading.
        /// </summary>
        public Storyboard story = new Storyboard();

        /// <summary>
        /// 判斷是否是在首頁(首頁就是dashboard)
        /// </summary>
        public bool isInDashboard = true;

        /// <summary>
        /// Has the same signature as UpdateStatus, so UpdateStatus can be passed to
        /// Dispatcher.Invoke.
        /// </summary>
        private delegate void TimerDispatcherDelegate();
        #endregion

        #region - Event Handler -
        public event EventHandler Animation_Handler;
        public event EventHandler Initialize_Handler;
        public event EventHandler Update_Connection_List_Handler;
        public event EventHandler Disable_Connection_List_Handler;
        public event EventHandler Update_Wlan_Analysis_Enable_Handler;
        public event EventHandler Update_Wlan_Analysis_Disable_Handler;
        #endregion

        /// <summary>
        /// Static, so every instance shares it. Ws_OnMessage reads it on the socket's thread to
        /// decide which page gets incoming data.
        /// </summary>
        public static int iPageIndex = 0;

        #region - Constructor -
        /// <summary>
        /// The order matters. InitializeComponent must run first so the named elements exist.
        /// DisplayAppBtn runs before the availability check, so IsEnabled is set on the buttons
        /// that are actually in use.
        /// </summary>
        public UC_EntryInterface(AlroDexMainWindow _MainWindow)
        {
            InitializeComponent();
            this.ThisMainWindow = _MainWindow;
            DisplayAppBtn();

            // AutoReset keeps its default of true, so the timer repeats every 5 s rather than
            // firing once. Nothing here enables it.
            AppTimer = new System.Timers.Timer(5000);
            AppTimer.Elapsed += OnTimedEvent_CheckConnections;
            AppTimer.Interval = 5000;

            // This mirrors the offline and online branches of UpdateStatus but skips the dashboard
            // refresh, because that needs _UC_Information_Page, which is only created in
            // UserControl_Loaded.
            bConnectionsAvailable = CheckNetworkAdapterAvailable();
            if (bConnectionsAvailable)
            {
                tb_message_for_network.Visibility = Visibility.Collapsed;
                bt_NewPriority_page.IsEnabled = true;
                bt_AppUsage_page.IsEnabled = true;
                ic_lm_dashboard_network_status.Background = (ImageBrush)TryFindResource("ic_lm_dashboard_network_on");
                br__lm_dashboard_networkStatus_line1.BorderBrush = (SolidColorBrush)TryFindResource("tb_entryinterface_font_foreground");
                br__lm_dashboard_networkStatus_line2.BorderBrush = (SolidColorBrush)TryFindResource("tb_entryinterface_font_foreground");
            }
            else
            {
                tb_message_for_network.Visibility = Visibility.Visible;
                bt_Performance.IsEnabled = false;
                bt_Application.IsEnabled = false;
                bt_NewPriority_page.IsEnabled = false;
                bt_AppUsage_page.IsEnabled = false;
                ic_lm_dashboard_network_status.Background = (ImageBrush)TryFindResource("ic_lm_dashboard_network_off");
                br__lm_dashboard_networkStatus_line1.BorderBrush = (SolidColorBrush)TryFindResource("ch_App_Show_All_Foreground_nor");
                br__lm_dashboard_networkStatus_line2.BorderBrush = (SolidColorBrush)TryFindResource("ch_App_Show_All_Foreground_nor");
            }

            // Must run before any SendToWebServer call, because that method reads ws.ReadyState
            // straight away.
            StartConnectToThroughputTool(); // ws 要做初始化，後面才能拿來用

            // Turns from 0 to 3600 degrees over 20 s, which is ten full turns at 180 degrees per
            // second, repeating forever. The RotateTransform is assigned before the target is set
            // so that the property path RenderTransform.Angle resolves.
            DoubleAnimation da = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            RotateTransform rt = new RotateTransform();
            this.LCD_Loading.RenderTransform = rt;
            Storyboard.SetTarget(da, this.LCD_Loading);
            Storyboard.SetTargetProperty(da, new PropertyPath("RenderTransform.Angle"));
            da.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(da);
        }
        #endregion

        #region - UC Event -
        /// <summary>
        /// loaded時觸發
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Shows the loading page. The background task below sends the matching "off" command
            // once the session wait is over.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_LanManager_CallDCv2_LoadingPage_On);

            // Delete Loading Page when user authentication is completed
            Task tt_WaitForSuperUser = Task.Factory.StartNew(() =>
            {
                #region - Handshake with Dashbaord Framework -
                // Waits while the session-change flag is set, for at most 30 rounds. The SpinUntil
                // condition always returns false, so each round is simply a 1000 ms wait, giving
                // about 30 s at most. The loop ends early once the flag clears.
                for (int i = 30; (DataCenter.PlatformInfo.IsWTSSESSION_CHANGE) && i > 0; i--)
                {
                    CS_CommonAPI.C_Log.Print("Waiting for WTSSESSION_CHANGE");
                    SpinWait.SpinUntil(() =>
                    {
                        return false;
                    }, 1000);
                }
                #endregion

                // This task runs off the UI thread, so both branches post their element changes
                // through Dispatcher.BeginInvoke.
                if (!DataCenter.PlatformInfo.CurUserIsAdmin)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        string tmpmsg = (string)this.TryFindResource("Str_msg_notSystemAccount_msg1") + "\n" + (string)this.TryFindResource("Str_msg_notSystemAccount_msg2") + "\n" + (string)this.TryFindResource("Str_msg_notSystemAccount_msg3");
                        tb_entrtInterface_NotSystemAccount_MSG.Text = tmpmsg;
                        tb_entrtInterface_NotSystemAccount_MSG.Visibility = Visibility.Visible;
                        newGridforNewVer.Visibility = Visibility.Collapsed;
                    }));
                }
                else
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        tb_entrtInterface_NotSystemAccount_MSG.Visibility = Visibility.Collapsed;
                        newGridforNewVer.Visibility = Visibility.Visible;
                        // 在網路卡有變動、有新年安裝到的時候能夠刷新
                        DisplayAppBtn();
                        // Called directly with null arguments. Because this runs on the UI thread,
                        // the Dispatcher.Invoke inside runs UpdateStatus at once. It also resets
                        // the enabled state of the buttons DisplayAppBtn has just replaced.
                        OnTimedEvent_CheckConnections(null, null);
                    }));
                }

                // Remove loading page after waiting for the session.
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_LanManager_CallDCv2_LoadingPage_Off);
            });


            #region read network status information
            // The dashboard details come from this page, so it is created here if missing.
            // UpdateSubPage checks for null the same way, so it is never added twice.
            if (this._UC_Information_Page == null)
            {
                _UC_Information_Page = new UC_Information_Page(this.ThisMainWindow);
                cv_Information_Page.Children.Add(this._UC_Information_Page);
            }

            // Update network information
            List<lm_InformationData> datas = null;
            // A null result leaves the dashboard unchanged, an empty list clears it, and otherwise
            // only the first entry is shown.
            datas = _UC_Information_Page.getInformationData(true);

            if (datas != null)
            {
                if (datas.Count > 0)
                {
                    showNetworkStatus(datas[0]);
                    showSampleInformation(datas[0]);
                }
                else
                {
                    showNetworkStatus(null);
                    showSampleInformation(null);
                }
            }
            #endregion

            #region read priority app
            if (this._UC_Performance_nor_Page == null)
            {
                this._UC_Performance_nor_Page = new UC_Performance_nor_Page(this.ThisMainWindow);
                cv_Performance_Page.Children.Add(this._UC_Performance_nor_Page);
            }

            // Clears any traffic paths drawn earlier, then enables the performance page's own
            // timer.
            this.Cv_Total_Graphic.Children.Clear();
            this._UC_Performance_nor_Page.AppTimer.Enabled = true;
            #endregion

            #region server gui setting flag
            // Sets the NetTraffic registry flag to "1". The clicks set it to "1" again, and
            // StartConnectToThroughputTool sets it to "0".
            DataCenter.SetRegKey("NetTraffic", "1");
            #endregion
        }
        #endregion

        #region - UI Event -

        #region check Application button display setting
        public void DisplayAppBtn()
        {
            object _sdkversion = null;
            Version RequiredSDKVersion = new Version("3.0.0.8");

            _sdkversion = DataCenter.RegistryReadValue(Microsoft.Win32.RegistryHive.LocalMachine, "SOFTWARE\\PELRAVEL\\PELRAVEL Center\\Component\\LAN Manager", "Version", Microsoft.Win32.RegistryView.Registry32);
            if (_sdkversion != null)
            {
                SDKVersion = new Version((string)_sdkversion);
                Log.LibLogWriter("SDK Ver: " + SDKVersion?.ToString(), false);

                if (SDKVersion.CompareTo(RequiredSDKVersion) >= 0)
                {
                    #region 需要SDK的 button
                    this.bt_Application = new Button();
                    this.bt_Application.Style = TryFindResource("bt_Application") as Style;
                    this.bt_Application.Click += bt_Application_Click;

                    this.bt_Performance = new Button();
                    this.bt_Performance.Style = TryFindResource("bt_Performance_nor") as Style;
                    this.bt_Performance.Click += bt_Performance_Click;

                    this.bt_Information = new Button();
                    this.bt_Information.Style = TryFindResource("bt_Information_nor") as Style;
                    this.bt_Information.Click += bt_Information_Click;

                    this.bt_WiFiAnalysis = new Button();
                    this.bt_WiFiAnalysis.Style = TryFindResource("bt_WlanAnalysis_nor") as Style;
                    this.bt_WiFiAnalysis.Click += bt_WiFiAnalysis_Click;

                    Log.LibLogWriter("Display Application btn", false);
                    #endregion
                }
                else
                {
                    #region 無SDK的btn
                    this.bt_Information = new Button();
                    this.bt_Information.Style = TryFindResource("bt_Information_nor") as Style;
                    this.bt_Information.Click += bt_Information_Click;

                    this.bt_WiFiAnalysis = new Button();
                    this.bt_WiFiAnalysis.Style = TryFindResource("bt_WlanAnalysis_nor") as Style;
                    this.bt_WiFiAnalysis.Click += bt_WiFiAnalysis_Click;
                    #endregion
                    Log.LibLogWriter("Hide Application btn and Performance btn", false);
                }

            }
        }
        #endregion

        #region check the connection available
        /// <summary>
        /// Public so that UserControl_Loaded can call it directly. Dispatcher.Invoke blocks the
        /// timer thread until UpdateStatus has finished on the UI thread.
        /// </summary>
        public void OnTimedEvent_CheckConnections(object sender, EventArgs e)
        {
            bConnectionsAvailable = CheckNetworkAdapterAvailable();
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new TimerDispatcherDelegate(this.UpdateStatus));
        }
        #endregion

        #region check whether network adapter is available to use
        /// <summary>
        /// Returns true only when the OS reports a network and at least one adapter is Up, is
        /// neither loopback nor tunnel, and does not have either excluded phrase in its
        /// description. That adapter must also show more than zero bytes both received and sent,
        /// checked in the IPv4 statistics first and then the general IP statistics. An adapter that
        /// is up but has sent 0 bytes is skipped. Any exception makes the result false.
        /// </summary>
        public bool CheckNetworkAdapterAvailable()
        {
            try
            {
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    NetworkInterface[] n1 = NetworkInterface.GetAllNetworkInterfaces();
                    if (n1 != null)
                    {
                        for (int i = 0; i < n1.Count(); i++)
                        {
                            if (n1[i].OperationalStatus == OperationalStatus.Up &&
                                n1[i].NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                                n1[i].NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                                n1[i].Description.IndexOf("Virtual Adapter", StringComparison.OrdinalIgnoreCase) < 0 &&
                                n1[i].Description.IndexOf("Microsoft Loopback Adapter", StringComparison.OrdinalIgnoreCase) < 0
                                )
                            {
                                IPv4InterfaceStatistics n2_v4 = n1[i].GetIPv4Statistics();
                                if (n2_v4 != null)
                                {
                                    if (n2_v4.BytesReceived > 0 && n2_v4.BytesSent > 0)
                                    { return true; }
                                }

                                IPInterfaceStatistics n2 = n1[i].GetIPStatistics();
                                if (n2 != null)
                                {
                                    if (n2.BytesReceived > 0 && n2.BytesSent > 0)
                                    { return true; }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }
        #endregion

        #region check connection status before enter other page
        /// <summary>
        /// When online, it enables every button, including Information and WlanAnalysis, which the
        /// constructor does not, and then refreshes the dashboard. When offline, only the
        /// traffic-related buttons are disabled, so Information and WlanAnalysis stay usable.
        /// </summary>
        private void UpdateStatus()
        {
            if (bConnectionsAvailable)
            {
                tb_message_for_network.Visibility = Visibility.Collapsed;
                bt_Performance.IsEnabled = true;
                bt_Application.IsEnabled = true;
                bt_Information.IsEnabled = true;
                bt_WiFiAnalysis.IsEnabled = true;
                bt_NewPriority_page.IsEnabled = true;
                bt_AppUsage_page.IsEnabled = true;
                ic_lm_dashboard_network_status.Background = (ImageBrush)TryFindResource("ic_lm_dashboard_network_on");
                br__lm_dashboard_networkStatus_line1.BorderBrush = (SolidColorBrush)TryFindResource("tb_entryinterface_font_foreground");
                br__lm_dashboard_networkStatus_line2.BorderBrush = (SolidColorBrush)TryFindResource("tb_entryinterface_font_foreground");

                // Relies on _UC_Information_Page, which UserControl_Loaded creates.
                updateDashbaordInfomation();
            }
            else
            {
                tb_message_for_network.Visibility = Visibility.Visible;
                bt_Performance.IsEnabled = false;
                bt_Application.IsEnabled = false;
                bt_NewPriority_page.IsEnabled = false;
                bt_AppUsage_page.IsEnabled = false;
                ic_lm_dashboard_network_status.Background = (ImageBrush)TryFindResource("ic_lm_dashboard_network_off");
                br__lm_dashboard_networkStatus_line1.BorderBrush = (SolidColorBrush)TryFindResource("ch_App_Show_All_Foreground_nor");
                br__lm_dashboard_networkStatus_line2.BorderBrush = (SolidColorBrush)TryFindResource("ch_App_Show_All_Foreground_nor");

                // The Information and WlanAnalysis pages can stay open offline. Any other sub-page
                // is closed by going back to PAGE_MAIN, which goes through StopContent and hides
                // every canvas.
                if (iPageIndex != UC_EntryInterface.PAGE_INFORMATION
                    && iPageIndex != UC_EntryInterface.PAGE_WLANANALYSIS)
                {
                    UpdateSubPage(PAGE_MAIN);
                }

                showNetworkStatus(null);
                showSampleInformation(null);
            }
        }

        /// <summary>
        /// Uses the same rule as UserControl_Loaded: null keeps the current text, an empty list
        /// clears the fields, and otherwise the first entry is used.
        /// </summary>
        private void updateDashbaordInfomation()
        {

            List<lm_InformationData> datas = null;
            datas = _UC_Information_Page.getInformationData(true);

            if (datas != null)
            {
                if (datas.Count > 0)
                {
                    showNetworkStatus(datas[0]);
                    showSampleInformation(datas[0]);
                }
                else
                {
                    showNetworkStatus(null);
                    showSampleInformation(null);
                }
            }
        }
        #endregion

        // 按 Priority btn 事件
        private void bt_Application_Click(object sender, RoutedEventArgs e)
        {
            #region  判斷是否開啟 AI Engine 't Performace' 'App PowerManagement' 
            // Which two registry values are read depends on IsNB_SupportAIEngine. When both read
            // as 1, a message and the pop-up mask are shown and the method returns without
            // changing page. A value that is not a boxed int makes the cast throw; that exception
            // is logged and the page change still goes ahead.
            try
            {
                object OAI_EngineDetectOn = null;
                object Services_On = null;

                if (DataCenter.PlatformInfo.IsNB_SupportAIEngine)
                {
                    OAI_EngineDetectOn = DataCenter.RegistryReadValue(Microsoft.Win32.RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Performance", Microsoft.Win32.RegistryView.Registry32);
                    Services_On = DataCenter.RegistryReadValue(Microsoft.Win32.RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Engine", Microsoft.Win32.RegistryView.Registry32);
                }
                else
                {
                    OAI_EngineDetectOn = DataCenter.RegistryReadValue(Microsoft.Win32.RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Switch_Performance", Microsoft.Win32.RegistryView.Registry32);
                    Services_On = DataCenter.RegistryReadValue(Microsoft.Win32.RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\AI Engine", "Switch_Master", Microsoft.Win32.RegistryView.Registry32);
                }

                if ((OAI_EngineDetectOn != null) && (Services_On != null))
                {
                    if (((int)OAI_EngineDetectOn == 1) && ((int)Services_On == 1))
                    {
                        this.cv_EntryInterface_Message.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("check AI Engine status fail.\n" + ex.ToString(), true);
            }
            #endregion

            // The page changes first, then the click is reported, the flag is set and data is
            // requested. If the request fails, it is only logged and the Application page stays
            // open.
            UpdateSubPage(PAGE_APPLICATION);

            DataCenter.SendToActionData("Lan Manager_Priority_Click");
            DataCenter.SetRegKey("NetTraffic", "1");
            try
            {
                SendToWebServer("get_Data");
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("WebSocket get data fail.\n" + ex.ToString(), true);
            }
        }
        // 按 Performance btn 事件
        private void bt_Performance_Click(object sender, RoutedEventArgs e)
        {
            // UpdateSubPage comes after the request inside the same try, so an exception that
            // escapes SendToWebServer leaves the current page unchanged.
            DataCenter.SetRegKey("NetTraffic", "1");

            DataCenter.SendToActionData("Lan Manager_Usage_Click");
            try
            {


                SendToWebServer("get_Data");

                UpdateSubPage(PAGE_PERFORMANCE);
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("WebSocket get data fail.\n" + ex.ToString(), true);
            }
        }

        // 按 informationn btn 事件
        private void bt_Information_Click(object sender, RoutedEventArgs e)
        {
            // There is no network check here, so the Information page opens even while offline.
            DataCenter.SendToActionData("Lan Manager_Information_Click");
            UpdateSubPage(PAGE_INFORMATION);
        }

        // 按 Wlan Analysis btn 事件
        private void bt_WiFiAnalysis_Click(object sender, RoutedEventArgs e)
        {
            // Like Information, this page opens whatever the network state.
            DataCenter.SendToActionData("Lan Manager_WiFiAnalysis_Click");
            UpdateSubPage(PAGE_WLANANALYSIS);
        }
        #endregion

        /// <summary>
        /// While the main page is current, all four sub-pages are created first, so later code can
        /// use them. A new index is stored and then opened with StartContent, or closed with
        /// StopContent for PAGE_MAIN. Asking again for the current index shows its canvas and mask
        /// again. For example, clicking Information twice from the dashboard first moves 0 to 2 and
        /// then shows cv_Information_Page again. Asking for PAGE_MAIN while already on it does
        /// nothing.
        /// </summary>
        public void UpdateSubPage(int _iPageIndex)
        {
            // 第一次read the panel 初始化
            if (iPageIndex == PAGE_MAIN)
            {
                if (this._UC_Performance_nor_Page == null)
                {
                    this._UC_Performance_nor_Page = new UC_Performance_nor_Page(this.ThisMainWindow);
                    cv_Performance_Page.Children.Add(this._UC_Performance_nor_Page);
                }
                if (this._UC_Information_Page == null)
                {
                    _UC_Information_Page = new UC_Information_Page(this.ThisMainWindow);
                    cv_Information_Page.Children.Add(this._UC_Information_Page);
                }
                if (this._UC_WlanAnalysis_Page == null)
                {
                    _UC_WlanAnalysis_Page = new UC_WlanAnalysis_Page(this.ThisMainWindow);
                    cv_WiFiAnalysis_Page.Children.Add(this._UC_WlanAnalysis_Page);
                }
                if (this._UC_Application_nor_Page == null)
                {
                    _UC_Application_nor_Page = new UC_Application_nor_Page(this.ThisMainWindow);
                    cv_Application_Page.Children.Add(this._UC_Application_nor_Page);
                }
            }

            if (iPageIndex != _iPageIndex)
            {  // 進入該page動畫
                iPageIndex = _iPageIndex;

                // 進入的 子頁面
                if (iPageIndex != UC_EntryInterface.PAGE_MAIN)
                {
                    this.StartContent();
                }
                else
                {
                    this.StopContent();
                }
            }
            else
            { // 再進入 目前所在的 子頁面
                if (iPageIndex == UC_EntryInterface.PAGE_PERFORMANCE)
                {
                    this.cv_Performance_Page.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }
                else if (iPageIndex == UC_EntryInterface.PAGE_INFORMATION)
                {
                    this.cv_Information_Page.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }
                else if (iPageIndex == UC_EntryInterface.PAGE_WLANANALYSIS)
                {
                    this.cv_WiFiAnalysis_Page.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }
                else if (iPageIndex == UC_EntryInterface.PAGE_APPLICATION)
                {
                    this.cv_Application_Page.Visibility = Visibility.Visible;
                    this._UC_Application_nor_Page.AppTimer.Enabled = true;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }
            }

        }

        #region enter and stop page
        /// <summary>
        /// Expects iPageIndex to be set already. Performance and Application are shown only while
        /// bConnectionsAvailable is true, so offline the index can change with nothing shown.
        /// Information and WlanAnalysis are shown in any case.
        /// </summary>
        public void StartContent()
        {
            if (bConnectionsAvailable)
            {
                if (iPageIndex == UC_EntryInterface.PAGE_PERFORMANCE)
                {
                    this.cv_Performance_Page.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }
                else if (iPageIndex == UC_EntryInterface.PAGE_APPLICATION)
                {
                    this.cv_Application_Page.Visibility = Visibility.Visible;
                    this._UC_Application_nor_Page.AppTimer.Enabled = true;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }
            }

            if (iPageIndex == UC_EntryInterface.PAGE_INFORMATION)
            {
                this.cv_Information_Page.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }
            else if (iPageIndex == UC_EntryInterface.PAGE_WLANANALYSIS)
            {
                this.cv_WiFiAnalysis_Page.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }

            // For any sub-page, the four dashboard buttons are made unable to take keyboard focus.
            if (iPageIndex > 0)
            {
                bt_Performance.Focusable = false;
                bt_Information.Focusable = false;
                bt_WiFiAnalysis.Focusable = false;
                bt_Application.Focusable = false;
            }
        }

        /// <summary>
        /// Hides all four canvases whichever one was open.
        /// </summary>
        public void StopContent()
        {
            this.cv_Performance_Page.Visibility = Visibility.Collapsed;
            this.cv_Information_Page.Visibility = Visibility.Collapsed;
            this.cv_WiFiAnalysis_Page.Visibility = Visibility.Collapsed;
            this.cv_Application_Page.Visibility = Visibility.Collapsed;
            bt_Information.Focusable = true;
            bt_WiFiAnalysis.Focusable = true;
        }
        #endregion

        #region - webSocket server -
        /// <summary>
        /// 開啟ws server
        /// </summary>
        private void StartConnectToThroughputTool()
        {
            // define server url
            ws = new WebSocket($"ws://127.0.0.1:{sPortNumber}/");
            // define fix value for ws connect
            ws.Origin += sOrigin;
            // event for receive server response value
            ws.OnMessage += Ws_OnMessage;
            // event for connect success
            ws.OnOpen += Ws_OnOpen;
            // event for connect close
            ws.OnClose += Ws_OnClose;
            // event for connect error
            ws.OnError += Ws_OnError;

            // for connect to ws with asyn Task
            Task.Factory.StartNew(() =>
            {
                try
                {
                    ws.Connect();
                    Log.LibLogWriter("Connect to WebSocket success.", false);
                }
                catch (Exception)
                {
                    Log.LibLogWriter("Connect to WebSocket faill.", true);
                }
            });

            // Sets the flag to "0" straight away, without waiting for the connection attempt to
            // finish.
            DataCenter.SetRegKey("NetTraffic", "0");
        }
        /// <summary>
        /// Resets the retry counter only when the socket really reports Open.
        /// </summary>
        private void Ws_OnOpen(object sender, EventArgs e)
        {
            if (((WebSocket)sender).ReadyState == WebSocketState.Open)
            {
                iConnectRetryCount = 0;
            }
        }
        /// <summary>
        /// Only close codes 1006 (abnormal closure) and 1005 (no status received) cause a retry;
        /// any other code, such as a normal 1000 close, does not. Each retry waits 3 s off the
        /// event thread, then starts ConnectAsync on the same ws and counts the attempt. On the
        /// eleventh abnormal close, when the count has reached 10, the counter goes back to 0
        /// without reconnecting, so the next abnormal close starts a new series.
        /// </summary>
        private async void Ws_OnClose(object sender, CloseEventArgs e)
        {
            try
            {
                if (e.Code == 1006 || e.Code == 1005)
                {
                    if (iConnectRetryCount < iConnectRetryLimitationCount)
                    {
                        CancellationTokenSource source = new CancellationTokenSource();
                        await Task.Run(() =>
                        {
                            Thread.Sleep(3000);
                        });
                        source.Cancel();
                        ws.ConnectAsync();

                        iConnectRetryCount++;
                    }
                    else
                    {
                        iConnectRetryCount = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("ws onclose fail. " + ex.Message, true);
            }
        }
        private void Ws_OnError(object sender, ErrorEventArgs e)
        {
        }

        /// <summary>
        /// Runs on the socket library's thread, not the UI thread. The decrypted text is sorted by
        /// keyword, and "ReceivedSpeed" is checked first, so a message that contains both keywords
        /// is parsed as DataObj.
        /// </summary>
        private async void Ws_OnMessage(object senderr, MessageEventArgs e)
        {
            string sReceveResponse = StringEncryptDecrypt.Decrypt(e.Data, pw);


            sReceveResponse.IndexOf("ReceivedSpeed", StringComparison.InvariantCultureIgnoreCase);

            if (sReceveResponse.IndexOf("ReceivedSpeed", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                try
                {
                    _DataObj = new DataObj();
                    // A non-empty per-app list goes only to the page that iPageIndex names:
                    // Performance or Application. On any other page it is kept in _DataObj but not
                    // passed on.
                    _DataObj = (DataObj)JsonClass.JavaScriptDeserialize<DataObj>(sReceveResponse);

                    if (_DataObj != null)
                    {
                        if (_DataObj.data.Count > 0)
                        {
                            if (iPageIndex == PAGE_PERFORMANCE)
                            {
                                _UC_Performance_nor_Page.tempApp = _DataObj.data;
                            }
                            else if (iPageIndex == PAGE_APPLICATION)
                            {
                                _UC_Application_nor_Page.throughputApp = _DataObj.data;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter("ws response fail. " + ex.Message, true);
                }
            }

            else if (sReceveResponse.IndexOf("Total_Rx", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                try
                {
                    _DataTrans = new DataThroughput();
                    _DataTrans = (DataThroughput)JsonClass.JavaScriptDeserialize<DataThroughput>(sReceveResponse);
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter("ws response fail. " + ex.Message, true);
                }
            }
        }
        #endregion

        #region - send to webSocket Server -
        /// <summary>
        /// Null or empty requests are ignored. If the socket is not open, a new one is built and,
        /// on a background task, connected and then sent the request, so the method can return
        /// before anything is sent. If it is open, the encrypted request is sent directly.
        /// </summary>
        public void SendToWebServer(string sRequestContent)
        {
            if (!string.IsNullOrEmpty(sRequestContent))
            {

                try
                {
                    if (ws.ReadyState != WebSocketState.Open)
                    {
                        Log.LibLogWriter("WebSocket not open. Reset initialization.", true);
                        ws = null;
                        ws = new WebSocket($"ws://127.0.0.1:{sPortNumber}/");

                        ws.Origin += sOrigin;
                        ws.OnMessage += Ws_OnMessage;
                        ws.OnOpen += Ws_OnOpen;
                        ws.OnClose += Ws_OnClose;
                        ws.OnError += Ws_OnError;

                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                ws.Connect();
                                Log.LibLogWriter("Connect to WebSocket success.", false);
                                ws.Send(StringEncryptDecrypt.Encrypt(sRequestContent, pw));
                            }
                            catch (Exception)
                            {
                                Log.LibLogWriter("Connect to WebSocket faill.", true);
                            }
                        });
                    }
                    else
                    {
                        ws.Send(StringEncryptDecrypt.Encrypt(sRequestContent, pw));
                    }
                }
                catch (Exception ex)
                {
                    // After an exception, a "Relaunch" command goes to the component given by
                    // DataCenter.ComponentID. Only a reply of "1" leads to a new connection and
                    // one more send. An exception from that send is ignored, and the flag is set
                    // to "0" only when the send returns normally.
                    Log.LibLogWriter("Send CMD to WebSocket fail." + ex.ToString(), true);

                    byte[] cmd_Relaunch = System.Text.Encoding.ASCII.GetBytes("Relaunch");
                    byte[] _result = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, cmd_Relaunch);

                    if (System.Text.Encoding.UTF8.GetString(_result) == "1")
                    {
                        ws = null;
                        Thread.Sleep(200);
                        StartConnectToThroughputTool();
                        try
                        {
                            ws.Send(StringEncryptDecrypt.Encrypt(sRequestContent, pw));
                            DataCenter.SetRegKey("NetTraffic", "0");
                        }
                        catch
                        {

                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Closes the message and mask that bt_Application_Click shows when it refuses to change
        /// page.
        /// </summary>
        private void bt_EntryInterface_Message_Close_Click(object sender, RoutedEventArgs e)
        {
            this.cv_EntryInterface_Message.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        #region Update network ittraffic info

        /// <summary>
        /// Takes path-markup strings for upload (Tx) and download (Rx) and draws them with a 5 px
        /// stroke, shifted 5 px left. Both parses share one try, so a bad Tx string leaves both
        /// paths empty. The upload and download figures are updated only once a total-throughput
        /// reply has arrived.
        /// </summary>
        public void showTotalUsageData(string sPath_tx, string sPath_rx)
        {
            Cv_Total_Graphic.Children.Clear();

            Path Path_Total = new Path();
            Path Path_Tx = new Path();
            Path Path_Rx = new Path();

            Path_Rx.Stroke = (SolidColorBrush)this.ThisMainWindow.FindResource("pt_Total_Color");
            Path_Tx.Stroke = (SolidColorBrush)this.ThisMainWindow.FindResource("pt_Total_Upload_Color");

            Path_Total.StrokeThickness = 5;
            Path_Tx.StrokeThickness = 5;
            Path_Rx.StrokeThickness = 5;
            try
            {
                Path_Tx.Data = Geometry.Parse(sPath_tx);
                Path_Rx.Data = Geometry.Parse(sPath_rx);
            }
            catch { }
            Path_Total.Margin = new Thickness(-5, 0, 0, 0);
            Path_Tx.Margin = new Thickness(-5, 0, 0, 0);
            Path_Rx.Margin = new Thickness(-5, 0, 0, 0);

            Cv_Total_Graphic.Children.Add(Path_Tx);
            Cv_Total_Graphic.Children.Add(Path_Rx);

            if (this.ThisMainWindow._UC_EntryInterface._DataTrans != null)
            {
                this.showRealTimeTraffic(this.ThisMainWindow._UC_EntryInterface._DataTrans.Total_Tx, this.tb_traffic_upload_value, this.tb_traffic_upload_unit);
                this.showRealTimeTraffic(this.ThisMainWindow._UC_EntryInterface._DataTrans.Total_Rx, this.tb_traffic_download_value, this.tb_traffic_download_unit);
            }
        }
        /// <summary>
        /// Reads the value as bits per second and picks the unit by range, with one decimal place.
        /// For example, 1,500,000 is above the Kbps limit of 1,000,000, so it becomes 1.5 Mbps, and
        /// 999 becomes 0.999, which rounds to "1" Kbps. A value of 0 or less shows 0 and keeps
        /// whatever unit text was there before.
        /// </summary>
        public void showRealTimeTraffic(long l_traffic, TextBlock _tb_Output, TextBlock _tb_unit)
        {
            if (_tb_Output == null || _tb_unit == null)
            {
                return;
            }

            long l_bit = l_traffic;
            double l_show_value = l_traffic;

            if (l_bit <= 0)
            {
                l_show_value = 0;
            }
            else if (0 < l_bit && l_bit <= 1000000)
            {
                _tb_unit.Text = "Kbps";
                l_show_value = Math.Round(l_show_value / 1000, 1);
            }
            else if (1000000 < l_bit && l_bit <= 1000000000)
            {
                _tb_unit.Text = "Mbps";
                l_show_value = Math.Round(l_show_value / 1000000, 1);
            }
            else
            {
                _tb_unit.Text = "Gbps";
                l_show_value = Math.Round(l_show_value / 1000000000, 1);
            }

            _tb_Output.Text = l_show_value.ToString();
        }

        /// <summary>
        /// Picks the axis unit from dCurrent_Level: up to 2 the labels are scaled by 1000 and shown
        /// as Kbps (for example 1.5 gives 1500, 1200, 900, 600, 300, 0); above 2 and up to 1000 the
        /// value is used as is in Mbps; above 1000 it is divided by 1000 and shown in Gbps. The six
        /// labels are the top value and its 4/5, 3/5, 2/5, 1/5 and zero steps, rounded to whole
        /// numbers (to one decimal in Gbps).
        /// </summary>
        public void showUsageAllUnit(double dCurrent_Level)
        {
            if (dCurrent_Level <= 2)
            {
                this.tk_Per_Total_Level_0.Text = (dCurrent_Level * 1000).ToString();
                this.tk_Per_Total_Level_1.Text = Math.Round((dCurrent_Level * 1000 / 5) * 4).ToString();
                this.tk_Per_Total_Level_2.Text = Math.Round((dCurrent_Level * 1000 / 5) * 3).ToString();
                this.tk_Per_Total_Level_3.Text = Math.Round((dCurrent_Level * 1000 / 5) * 2).ToString();
                this.tk_Per_Total_Level_4.Text = Math.Round((dCurrent_Level * 1000 / 5) * 1).ToString();
                this.tk_Per_Total_Level_5.Text = 0.ToString();
                this.tk_Total_Unit.Text = "Kbps";
            }
            else if (2 < dCurrent_Level && dCurrent_Level <= 1000)
            {
                // Neither the top label here nor the Gbps one is rounded. Math.Round rounds halves
                // to even, so 2.5 gives "2.5", "2", "2", "1" and "0" above the zero.
                this.tk_Per_Total_Level_0.Text = dCurrent_Level.ToString();
                this.tk_Per_Total_Level_1.Text = Math.Round(dCurrent_Level / 5 * 4).ToString();
                this.tk_Per_Total_Level_2.Text = Math.Round(dCurrent_Level / 5 * 3).ToString();
                this.tk_Per_Total_Level_3.Text = Math.Round(dCurrent_Level / 5 * 2).ToString();
                this.tk_Per_Total_Level_4.Text = Math.Round(dCurrent_Level / 5 * 1).ToString();
                this.tk_Per_Total_Level_5.Text = 0.ToString();
                this.tk_Total_Unit.Text = "Mbps";
            }
            else
            {
                // For example, 1500 gives "1.5", 1.2, 0.9, 0.6, 0.3 and 0, while 1234 shows
                // "1.234" at the top.
                this.tk_Per_Total_Level_0.Text = (dCurrent_Level / 1000).ToString();
                this.tk_Per_Total_Level_1.Text = Math.Round(dCurrent_Level / 1000 / 5 * 4, 1).ToString();
                this.tk_Per_Total_Level_2.Text = Math.Round(dCurrent_Level / 1000 / 5 * 3, 1).ToString();
                this.tk_Per_Total_Level_3.Text = Math.Round(dCurrent_Level / 1000 / 5 * 2, 1).ToString();
                this.tk_Per_Total_Level_4.Text = Math.Round(dCurrent_Level / 1000 / 5 * 1, 1).ToString();
                this.tk_Per_Total_Level_5.Text = 0.ToString();
                this.tk_Total_Unit.Text = "Gbps";
            }
        }
        #endregion

        #region update dashboard network/physical information
        /// <summary>
        /// With data, the status icon follows the gateway: no gateway means the "off" icon. The
        /// adapter icon follows Type, and any unknown type falls back to the wired icon. Null data
        /// resets both icons and clears the name. Exceptions are logged instead of being thrown.
        /// </summary>
        private void showNetworkStatus(lm_InformationData _data)
        {
            if (_data != null)
            {
                try
                {
                    if (string.IsNullOrEmpty(_data.Gateway))
                    {
                        ic_lm_dashboard_network_status.Background = (ImageBrush)TryFindResource("ic_lm_dashboard_network_off");
                    }
                    else
                    {
                        ic_lm_dashboard_network_status.Background = (ImageBrush)TryFindResource("ic_lm_dashboard_network_on");
                    }

                    tb_NIC_name.Text = _data.Name;

                    switch (_data.Type)
                    {
                        case "Ethernet":
                            ic_NIC_pic.Background = (ImageBrush)TryFindResource("ic_lm_dashboard_wired");
                            break;
                        case "Wireless":
                            ic_NIC_pic.Background = (ImageBrush)TryFindResource("ic_lm_dashboard_wifi");
                            break;
                        case "Bluetooth":
                            ic_NIC_pic.Background = (ImageBrush)TryFindResource("ic_lm_dashboard_bluetooth");
                            break;
                        default:
                            ic_NIC_pic.Background = (ImageBrush)TryFindResource("ic_lm_dashboard_wired");
                            break;
                    }

                }
                catch (Exception ex)
                {
                    Log.WiFiListLogWriter("showNetworkStatus Error - " + ex.StackTrace, false);
                }
            }
            else
            {
                ic_lm_dashboard_network_status.Background = (ImageBrush)TryFindResource("ic_lm_dashboard_network_off");
                ic_NIC_pic.Background = (ImageBrush)TryFindResource("ic_lm_dashboard_wired");
                tb_NIC_name.Text = "";
            }
        }

        /// <summary>
        /// Each field is a localized label followed by the value. FindResource throws if a label
        /// key is missing, and that is not caught here. Null data blanks all six fields.
        /// </summary>
        private void showSampleInformation(lm_InformationData _data)
        {
            if (_data != null)
            {
                tb_Dashboard_information_name.Text = _data.Name;
                tb_Dashboard_information_PhysicalAddr.Text = (string)this.FindResource("Str_tb_Info_MAC_Addr") + _data.Mac;
                tb_Dashboard_information_ipAddr.Text = (string)this.FindResource("Str_tb_Info_IP_Addr") + _data.IPaddr;
                tb_Dashboard_information_SubnetMask.Text = (string)this.FindResource("Str_tb_Info_Net_Mask") + _data.Mask;
                tb_Dashboard_information_Gateway.Text = (string)this.FindResource("Str_tb_Info_Default_Gateway") + _data.Gateway;
                tb_Dashboard_information_speed.Text = (string)this.FindResource("Str_tb_Info_Link_Speed") + _data.Speed;
            }
            else
            {
                tb_Dashboard_information_name.Text = "";
                tb_Dashboard_information_PhysicalAddr.Text = "";
                tb_Dashboard_information_ipAddr.Text = "";
                tb_Dashboard_information_SubnetMask.Text = "";
                tb_Dashboard_information_Gateway.Text = "";
                tb_Dashboard_information_speed.Text = "";

            }
        }
        #endregion
    }
}
