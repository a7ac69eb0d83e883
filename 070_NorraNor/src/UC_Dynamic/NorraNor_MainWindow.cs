/*
 * Hosts the router management screen: it loads language and theme resources, restores the last
 * logged-in device from the registry, and either logs in automatically or shows the login page.
 * The constructor builds every timer but starts none of them. StartContent and the auto-login path
 * start the status timers, StopContent stops them, and Release disposes them all. Timer callbacks
 * run on thread-pool threads, query the device through galreLio, and send UI changes back through
 * the Dispatcher. A registry watcher reloads the device list whenever it changes, and a one-shot
 * timer batches bursts of those changes into one callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Globalization;
using System.Threading;
using CS_CommonAPI;
using CS_CommonAPI.ControlExtension;
using CS_CommonAPI.Component_Related;
using System.Threading.Tasks;
using Microsoft.Win32;
using System.Net.NetworkInformation;
using System.Net;
using System.Windows.Threading;
using System.Timers;
using CS_CommonAPI.ColorSchema;
using System.Web.Script.Serialization;
using System.ComponentModel;
using System.Windows.Media.Animation;
using CS_CommonAPI.Third_Party;
using System.Management;


namespace UC_Dynamic
{
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Starts as the platform display LCID and picks the language resource file. The
        /// constructor resets it to 1033 when that file cannot be loaded.
        /// </summary>
        public uint iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
        public ResourceDictionary resLanguageDictionary = new ResourceDictionary();
        public ResourceDictionary resCustomStyleDictionary = new ResourceDictionary();
        public ResourceDictionary resImageDictionary = new ResourceDictionary();

        /// <summary>
        /// Set by Set_loadingTime to the requested countdown plus a buffer. The loading-wait timer
        /// reads it.
        /// </summary>
        private int t_countdown = 10;
        private int i_loadingEnd = 100;
        public List<GalreLio.wifichedule_item_object> wifischedule_rule = new List<GalreLio.wifichedule_item_object>();
        public GalreLio.wifichedule_item_object wifischedule_seletItme = new GalreLio.wifichedule_item_object();

        public bool bInitialize = true;

        /// <summary>
        /// Defaults used until a stored login is found. The constructor then overwrites these three
        /// fields from the matching device_list entry.
        /// </summary>
        private string sHostIpAddress = "192.168.10.1";
        private string sVendor = "PELRAVEL";
        public string sModel = "GRAXE66";
        private string SN = "";

        private string selectedMac = "";

        private List<long> lTotal_up = new List<long>();
        private List<long> lTotal_dw = new List<long>();

        /// <summary>
        /// Keyed by an integer index.
        /// </summary>
        public Dictionary<int, ClientInfo> dConnectedClientList = new Dictionary<int, ClientInfo>();

        private string ApiName = "";
        private object PortForwardingItem = "";

        /// <summary>
        /// Updated from the opmode reply during auto-login. It also decides whether the WAN,
        /// parental control and QoS menus are shown.
        /// </summary>
        public bool bRoutermode = true;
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

        /// <summary>
        /// Loads resources first so that FindResource works. It then picks the device from the
        /// stored login, starts the registry watcher and builds the timers. Three background tasks
        /// run next: auto-login, dashboard creation and hiding the loading panel.
        /// </summary>
        public NorraNor_MainWindow()
        {
            InitializeComponent();
            try
            {
                // Assigning a Source that names a missing pack resource throws. That makes the
                // catch below switch to the 1033 file.
                resLanguageDictionary.Source = new System.Uri(string.Format("pack://application:,,,/FENRAVIK Router;Component/Resources/Langs/{0}.xaml", iSystemDefaultLangID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                // If the fallback also fails, Source stays null and no language dictionary is
                // merged.
                try
                {
                    resLanguageDictionary.Source = new System.Uri("pack://application:,,,/FENRAVIK Router;Component/Resources/Langs/1033.xaml", UriKind.RelativeOrAbsolute);
                    iSystemDefaultLangID = 1033;
                }
                catch (Exception) { }
            }
            // Merging happens only after a Source was set, so a failed load never adds an empty
            // dictionary.
            if (resLanguageDictionary.Source != null) this.Resources.MergedDictionaries.Add(resLanguageDictionary);

            try
            {
                // Platforms 1 and 3 use the dark image set and 2 and 4 use the light one. Any
                // other value leaves Source null, so nothing is merged below.
                if (DataCenter.PlatformInfo.UI_Platform == 1)
                {
                    resImageDictionary.Source = new System.Uri("pack://application:,,,/FENRAVIK Router;Component/Resources/Image/DarkImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2)
                {
                    resImageDictionary.Source = new System.Uri("pack://application:,,,/FENRAVIK Router;Component/Resources/Image/LightImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    resImageDictionary.Source = new System.Uri("pack://application:,,,/FENRAVIK Router;Component/Resources/Image/DarkImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    resImageDictionary.Source = new System.Uri("pack://application:,,,/FENRAVIK Router;Component/Resources/Image/LightImage.xaml", UriKind.RelativeOrAbsolute);
                }
            }
            catch (Exception)
            {
                // Any failure while loading the image dictionary falls back to the dark image set.
                resImageDictionary.Source = new System.Uri("pack://application:,,,/FENRAVIK Router;Component/Resources/Image/DarkImage.xaml", System.UriKind.RelativeOrAbsolute);
            }
            if (resImageDictionary.Source != null) this.Resources.MergedDictionaries.Add(resImageDictionary);

            // The loading panel is shown while the device list is refreshed and the last login is
            // matched against it. Any exception here is only logged, and galreLio stays null.
            try
            {
                this.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                GalreLio.GalreLio.UpdateFromMyDevicePlace();
                string lastestLoginData = getLastestLoginDataReg();
                // With no stored login, or a stored serial that is no longer in device_list,
                // galreLio stays null. The auto-login task then shows the login UI.
                if (!string.IsNullOrEmpty(lastestLoginData))
                {
                    if (GalreLio.GalreLio.device_list.ContainsKey(lastestLoginData))
                    {
                        // Counts the device_list entries that share the stored device's IP and are
                        // still marked available. The stored device itself is included when it is
                        // available.
                        int availableCount = 0;
                        string checkIP = GalreLio.GalreLio.device_list[lastestLoginData].ip;
                        for (int i = 0; i < GalreLio.GalreLio.device_list.Count; i++)
                        {
                            if (GalreLio.GalreLio.device_list.ElementAt(i).Value.ip == checkIP)
                            {
                                if (GalreLio.GalreLio.device_list.ElementAt(i).Value.available)
                                {
                                    availableCount++;
                                }
                            }
                        }
                        SN = lastestLoginData;
                        // The second argument is true only when exactly one available entry uses
                        // that IP. For example, two available entries on the same IP give a count
                        // of 2, which passes false and writes the log line below.
                        this.galreLio = new GalreLio.GalreLio(SN, (availableCount == 1));
                        sModel = GalreLio.GalreLio.device_list[SN].model;
                        sHostIpAddress = GalreLio.GalreLio.device_list[SN].ip;
                        sVendor = GalreLio.GalreLio.device_list[SN].vender;
                        // A count of 0 also passes false but is not logged.
                        if (availableCount >= 2)
                        {
                            Log.LibLogWriter("GalreLio.device_list has more than 2 datas use same IP and still available", false);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.LibLogWriter(ex.Message + "\n" + ex.StackTrace, false);
            }
            // WQL string literals need backslashes escaped. The registry root path has each
            // backslash doubled, and the fixed key path is written with doubled backslashes for
            // the same reason. The query fires only when the device_list value changes.
            WqlEventQuery EventQuery = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='"+ DataCenter.PlatformInfo.Path_Reg_Root.Replace("\\", "\\\\") + "\\\\Component\\\\My Device' AND ValueName='device_list'");
            EventRegistryDataWatcher = new ManagementEventWatcher(EventQuery);
            EventRegistryDataWatcher.EventArrived += EventRegistryDataWatcher_EventArrived;
            // The watcher starts before the timers exist. An event arriving this early would reach
            // a buffer timer that has not been created yet.
            EventRegistryDataWatcher.Start();

            // System.Timers timers raise Elapsed on thread-pool threads. Every handler below must
            // therefore use the Dispatcher for any UI change.
            t_RouterStatus = new System.Timers.Timer(1000);
            t_RouterStatus = new System.Timers.Timer(1000);
            t_RouterStatus.AutoReset = true;
            t_RouterStatus.Elapsed += new System.Timers.ElapsedEventHandler(T_RouterStatus_Elapsed);

            t_DeviceConnectionStatus = new System.Timers.Timer(5000);
            t_DeviceConnectionStatus.AutoReset = true;
            t_DeviceConnectionStatus.Elapsed += new System.Timers.ElapsedEventHandler(T_DeviceConnectionStatus_Elapsed);

            t_LoadingWaitStatus = new System.Timers.Timer(1000);
            t_LoadingWaitStatus.AutoReset = true;
            t_LoadingWaitStatus.Elapsed += new System.Timers.ElapsedEventHandler(T_LoadingWait_Elapsed);

            t_SystemTime = new System.Timers.Timer(1000);
            t_SystemTime.AutoReset = true;
            t_SystemTime.Elapsed += new System.Timers.ElapsedEventHandler(T_SystemTime_Elapsed);

            t_lockTime = new System.Timers.Timer(1000);
            t_lockTime.AutoReset = true;
            t_lockTime.Elapsed += new System.Timers.ElapsedEventHandler(T_LockCountDown_Elapsed);

            // This one-shot 3.5-second timer debounces registry events.
            // EventRegistryDataWatcher_EventArrived restarts it on each event, so only the last
            // event in a burst reaches T_RegistryWatchBuffer_Elapsed.
            t_EventRegistryDataWatcherBuffer = new System.Timers.Timer(3500);
            t_EventRegistryDataWatcherBuffer.AutoReset = false;
            t_EventRegistryDataWatcherBuffer.Elapsed += new System.Timers.ElapsedEventHandler(T_RegistryWatchBuffer_Elapsed);

            // The auto-login task and the loading-hide task both lock locker_MainEntry. Whichever
            // takes the lock first finishes before the other runs. When auto-login runs first, the
            // hide is queued only after all of its device calls have completed.
            Task.Factory.StartNew(() =>
            {
                lock (locker_MainEntry)
                {
                    // Auto-login happens only when a stored device was matched and it reports
                    // bAutoLogin. Otherwise the login UI is built on the UI thread.
                    if(galreLio != null && galreLio.bAutoLogin)
                    {
                        try
                        {
                            // Shows the loading panel over the login page while the blocking
                            // device calls below run on this background thread.
                            this.Dispatcher.BeginInvoke(new Action(delegate ()
                            {
                                this.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                                this.gr_PELRAVELRouter_LoginPage.Visibility = Visibility.Hidden;
                            }));

                            // Status is queried first and opmode second. A non-OK result from
                            // either throws, which leads to Logout in the catch.
                            GalreLio.status_result_obj r_status_obj = galreLio.cmd_get_status();
                            
                            if (r_status_obj.result == UC_Dynamic.GalreLio.API_constant.Status_OK)
                            {
                                GalreLio.get_opmode_object r_opmode_obj = this.galreLio.cmd_get_opmode();
                                if(r_opmode_obj.result == UC_Dynamic.GalreLio.API_constant.Status_OK)
                                {
                                    // Stored before the UI dispatch so that other code can read
                                    // the mode right away.
                                    bRoutermode = r_opmode_obj.router;
                                    this.Dispatcher.BeginInvoke(new Action(delegate ()
                                    {
                                        this.gr_PELRAVELRouter_MainPage_Menu.Visibility = Visibility.Visible;
                                        this.gr_PELRAVELRouter_MainPage_Content_area.Visibility = Visibility.Visible;
                                        // The model named here gets a shorter game-center submenu
                                        // (111.5 instead of 223) with the light entry collapsed.
                                        // Every other model shows the light entry at full height.
                                        if (!string.IsNullOrEmpty(sModel) && (sModel == "GRAX66"))
                                        {
                                            ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight.Visibility = Visibility.Collapsed;
                                            gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter.Height = 111.5;
                                        }
                                        else
                                        {
                                            ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight.Visibility = Visibility.Visible;
                                            gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter.Height = 223;
                                        }

                                        // Bridge or access-point mode, where router is false,
                                        // collapses the WAN, parental control and QoS entries.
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

                                        // Status polling starts only while the dashboard is
                                        // visible. It also needs bRouterFouse, so an unloaded
                                        // control does not start polling.
                                        if (this.sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.Visibility == Visibility.Visible)
                                        {
                                            this.sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.ScrollToTop();

                                            this.Router_Mode_Initialize(r_status_obj);
                                            this.Router_Status_Initialize(r_status_obj);
                                            // StartContent may already have run before the login
                                            // finished. This check lets the login path start the
                                            // timers in that case.
                                            if (bRouterFouse)
                                            {
                                                this.t_RouterStatus.Start();
                                                this.t_DeviceConnectionStatus.Start();
                                            }
                                            Log.LibLogWriter("NorraNor_MainWindow AutoLogin t_RouterStatus.Start", false);
                                        }

                                        // A device that reports its setup wizard as not done opens
                                        // the internet wizard at once, with isFirstWizrad set.
                                        if (!r_status_obj.wizard) {
                                            isFirstWizrad = true;
                                            this.Bt_PELRAVELRouter_MainPage_Internet_Wizard_Click(this, null);
                                        }
                                    }));

                                }
                                else
                                {
                                    throw new Exception("cmd_get_opmode failed!");
                                }
                            }
                            else
                            {
                                throw new Exception("cmd_get_status failed!");
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // Any failure during auto-login is logged, and the user is logged out
                            // on the UI thread.
                            Log.LibLogWriter("NorraNor_MainWindow" + ex.StackTrace, false);
                            this.Dispatcher.BeginInvoke(new Action(delegate ()
                            {
                                Logout();
                            }));
                        }
                        finally
                        {
                            // Runs on success and on failure, so the loading panel never stays up
                            // after an auto-login attempt.
                            this.Dispatcher.BeginInvoke(new Action(delegate ()
                            {
                                this.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                            }));
                        }
                        return;
                    }
                    else
                    {
                        // No usable stored device, or auto-login turned off, leads to the login
                        // page.
                        this.Dispatcher.BeginInvoke(new Action(delegate ()
                        {
                            InitLoginUI();
                        }));
                    }
                }
            });

            // The dashboard child is created at most once, on the UI thread. bInitialize becomes
            // false only after it has been added to the visual tree.
            Task.Factory.StartNew(() =>
            {
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    if (_child_Dashboard == null)
                    {
                        _child_Dashboard = new FENRAVIKRouter_Dashboard(this);
                        gr_PELRAVELRouter_MainPage_Content_Dashboard_background.Children.Add(_child_Dashboard);
                    }
                    bInitialize = false;
                }));
            });

            // Takes the shared lock only to order itself relative to the auto-login task. It then
            // hides the loading panel.
            Task.Factory.StartNew(() =>
            {
                lock (locker_MainEntry)
                {
                    this.Dispatcher.BeginInvoke(new Action(delegate ()
                    {
                        this.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                    }));
                }
            });
        }

        /// <summary>
        /// Returns the serial saved under the LastestLogin value in the 32-bit registry view. It
        /// returns null when the value is absent or on any exception, including a value that is not
        /// a string and fails the cast.
        /// </summary>
        public string getLastestLoginDataReg()
        {
            try
            {
                object r_Lastind_Data;
                r_Lastind_Data = RegistryReadValue(RegistryHive.LocalMachine, s_Root_Path + @"\Component\PELRAVEL Router\", "LastestLogin", RegistryView.Registry32);
                if (r_Lastind_Data != null)
                {
                    string r_Android_Debug_port_value = (string)r_Lastind_Data;
                    if (r_Android_Debug_port_value != null)
                    {
                        return r_Android_Debug_port_value;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Re-queries the page of the currently selected menu, if any, so its content is rebuilt.
        /// The login texts are then refreshed with the current model name.
        /// </summary>
        public void Transfer_Lang()
        {
            if (!string.IsNullOrEmpty(MenuSelectedUI))
            {
                API_Query_Loading(MenuSelectedUI);
            }


            // Runs on the UI thread because it sets text blocks. A missing resource, or an SN not
            // found in device_list, throws here and is swallowed, which leaves the old texts in
            // place.
            Task.Factory.StartNew(() =>
            {
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    try
                    {
                        tb_PELRAVELRouter_Login_title.Text = this.FindResource("STR_tb_PELRAVELRouter_Login_title").ToString().Replace("GRAXE66", sModel);
                        string TempStr = (string)this.FindResource("STR_tb_PELRAVELRouter_Login_description_2");
                        TempStr = TempStr.Replace("GRAX66", GalreLio.GalreLio.device_list[SN].model);
                        tb_PELRAVELRouter_Login_model_Child_selected_sub_title.Text = TempStr;
                    }
                    catch (System.Exception) { }
                }));


            });
        }


        /// <summary>
        /// Elapsed handler of t_SystemTime. It refreshes router status and writes the device clock
        /// into whichever of the two child pages exist.
        /// </summary>
        private void T_SystemTime_Elapsed(object sender, ElapsedEventArgs e)
        {
            IFormatProvider culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            GalreLio.status_result_obj r_status_obj = galreLio.cmd_get_status();
            if (r_status_obj.result == UC_Dynamic.GalreLio.API_constant.Status_OK)
            {
                Router_Status_Initialize(r_status_obj);
                DateTime dt = DateTime.Parse(r_status_obj.currenttime);
                // The "t" specifier gives only the first letter of the AM/PM designator, so "M" is
                // appended. With the en-US culture, a time of 14:05:09 renders as "2:05:09 PM".
                string r_DateTime_Str = dt.ToString("MMMM dd yyyy, h:mm:ss t", culture) + "M";
                // The child pages may not have been created yet, so each is null-checked before
                // its text is set.
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    if (_child_ParentalControl_TimeSchedule != null)
                    {
                        _child_ParentalControl_TimeSchedule.tb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_SysTime.Text = r_DateTime_Str;
                    }

                    if (_child_Administration_RestoreDef != null)
                    {
                        _child_Administration_RestoreDef.tb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_CurrentTime.Text = r_DateTime_Str;
                    }
                }));
            }
        }

        /// <summary>
        /// Reloads the device list right away on every registry change. The buffer timer is then
        /// restarted, not just started, so only the last event in a burst triggers follow-up work.
        /// </summary>
        private void EventRegistryDataWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            GalreLio.GalreLio.UpdateFromMyDevicePlace();
            t_EventRegistryDataWatcherBuffer.Stop();
            t_EventRegistryDataWatcherBuffer.Start();
        }

        /// <summary>
        /// Returns the MAC address of a non-virtual Ethernet or Wi-Fi adapter whose DNS server list
        /// contains sIP. It returns an empty string when none does. When several adapters match,
        /// the last one in enumeration order wins.
        /// </summary>
        public string GetMACAddress(string sIP)
        {
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            string sMacAddress = "";

            for (int i = 0; i < nics.Count(); i++)
            {

                // Adapters whose description contains "Virtual Adapter" are skipped. The match is
                // made on configured DNS server addresses, not on the adapter's own IP.
                if (nics[i].NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || nics[i].NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {

                    if (nics[i].Description.IndexOf("Virtual Adapter") < 0)
                    {
                        IPAddressCollection IPArrary = nics[i].GetIPProperties().DnsAddresses;
                        foreach (IPAddress address in IPArrary)
                        {
                            if (address.ToString() == sIP)
                            {
                                PhysicalAddress address2 = nics[i].GetPhysicalAddress();
                                // Each address byte becomes two uppercase hex digits joined by
                                // colons, so a six-byte address yields six groups.
                                sMacAddress = string.Join(":", (from z in address2.GetAddressBytes() select z.ToString("X2")).ToArray());
                            }

                        }

                    }
                }
            }
            return sMacAddress;
        }

        /// <summary>
        /// Looks up the adapter whose DNS server list contains sHostIpAddress. A matching
        /// non-virtual Ethernet adapter wins over Wi-Fi. Otherwise the first matching Wi-Fi adapter
        /// is used. The result is an empty string when nothing matches.
        /// </summary>
        public string GetMACAddressByHostIp()
        {
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            string sMacAddress = "";

            List<string> NicLists = new List<string>();
            string check_by_Ethernet_Mac = "";

            for (int i = 0; i < nics.Count(); i++)
            {
                // Ethernet matches are stored in sMacAddress. The last matching Ethernet adapter
                // is kept.
                if (nics[i].NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    if (nics[i].Description.IndexOf("Virtual Adapter") < 0)
                    {
                        IPAddressCollection IPArrary = nics[i].GetIPProperties().DnsAddresses;
                        foreach (IPAddress address in IPArrary)
                        {
                            if (address.ToString() == sHostIpAddress)
                            {
                                PhysicalAddress address2 = nics[i].GetPhysicalAddress();
                                check_by_Ethernet_Mac = string.Join(":", (from z in address2.GetAddressBytes() select z.ToString("X2")).ToArray());
                                sMacAddress = string.Join(":", (from z in address2.GetAddressBytes() select z.ToString("X2")).ToArray());
                            }
                        }
                    }
                }
                else if (nics[i].NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                {
                    // Wi-Fi adapters are not filtered for virtual descriptions. Every match is
                    // collected in order and written to the console.
                    IPAddressCollection IPArrary = nics[i].GetIPProperties().DnsAddresses;
                    foreach (IPAddress address in IPArrary)
                    {
                        if (address.ToString() == sHostIpAddress)
                        {
                            PhysicalAddress address2 = nics[i].GetPhysicalAddress();
                            check_by_Ethernet_Mac = string.Join(":", (from z in address2.GetAddressBytes() select z.ToString("X2")).ToArray());
                            NicLists.Add(check_by_Ethernet_Mac);
                            Console.WriteLine(String.Format("MAC ={0},NIC[{1}],NetworkInterfaceType ={2} .", check_by_Ethernet_Mac, i, nics[i].NetworkInterfaceType));
                        }
                    }
                }
            }

            // The loop can overwrite check_by_Ethernet_Mac with a Wi-Fi address, so this block
            // restores the Ethernet result or picks the first Wi-Fi entry.
            if (!string.IsNullOrEmpty(sMacAddress))
            {
                check_by_Ethernet_Mac = sMacAddress;
            }
            else if (string.IsNullOrEmpty(sMacAddress) && NicLists.Count > 0)
            {
                check_by_Ethernet_Mac = NicLists[0];
            }

            return check_by_Ethernet_Mac;
        }

        /// <summary>
        /// A call with one string argument binds to this overload, not to the one with defaults. It
        /// always appends the "invalid" text.
        /// </summary>
        public void InvalidMessageShow(string sMSG)
        {
            this.gr_PELRAVELRouter_MainPage_Content_MessageBox_Confirm.Visibility = Visibility.Visible;
            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = sMSG + " " + (string)this.FindResource("STR_tb_PELRAVELRouter_MSG_XXX_Invalid");
            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text);
            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Focus();
        }

        /// <summary>
        /// Builds the confirm-box text from the status code. 0 shows the message alone, 1 appends
        /// the invalid text, 2 the cannot-be-blank text, 3 the must-exceed text plus sMsg_Other,
        /// and 4 the count-max text. 98 puts sMsg_Other in the second text block, and 99 appends
        /// sMsg_Other directly.
        /// </summary>
        public void InvalidMessageShow(string sMSG, int _status = 1, string sMsg_Other = "")
        {
            if (this.gr_PELRAVELRouter_MainPage_Content_MessageBox_Confirm != null)
            {
                this.gr_PELRAVELRouter_MainPage_Content_MessageBox_Confirm.Visibility = Visibility.Visible;
                
                // Any other status code leaves whatever text the box already held.
                switch (_status)
                {
                    case 0:
                        {
                            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = sMSG;
                            break;
                        }
                    case 1:
                        {
                            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = sMSG + " " + (string)this.FindResource("STR_tb_PELRAVELRouter_MSG_XXX_Invalid");
                            break;
                        }
                    case 2:
                        {
                            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = sMSG + " " + (string)this.FindResource("STR_tb_PELRAVELRouter_MSG_XXX_CanNotBeBlank");
                            break;
                        }
                    case 3:
                        {
                            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = sMSG + " " + (string)this.FindResource("STR_tb_PELRAVELRouter_MSG_XXX_ValueMustOver_XXX") + " " + sMsg_Other;
                            break;
                        }
                    case 4:
                        {
                            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = sMSG + " " + (string)this.FindResource("STR_tb_PELRAVELRouter_MSG_XXX_ CountMax");
                            break;
                        }
                    case 98:
                        {
                            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = sMSG;
                            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content2.Text = sMsg_Other;
                            break;
                        }
                    case 99:
                        {
                            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = sMSG + " "+sMsg_Other;
                            break;
                        }
                }

                // The localized strings hold an "XXX" placeholder. It is removed after
                // concatenation, for example "Port XXX is invalid" becomes "Port  is invalid".
                tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text.Replace("XXX", "");
                tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text);
                tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Focus();
            }
        }

        /// <summary>
        /// Opens the two-button box and remembers API_Name. The confirm handler then runs that
        /// query, and cancel discards it.
        /// </summary>
        public void InvalidMessageShow(string sMSG, string API_Name)
        {
            this.gr_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton.Visibility = Visibility.Visible;
            tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.Text = sMSG;
            tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.Text);
            tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.Focus();
            ApiName = API_Name;
        }

        /// <summary>
        /// Swaps in the port-forwarding delete confirm button and stores the item to delete. The
        /// confirm and cancel handlers swap the buttons back.
        /// </summary>
        public void InvalidMessageShow_For_DelePortForwarding(string sMSG, object Obj)
        {
            this.gr_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton.Visibility = Visibility.Visible;
            this.bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_For_DelePortForwarding_confirm.Visibility = Visibility.Visible;
            this.bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_confirm.Visibility = Visibility.Collapsed;
            tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.Text = sMSG;
            tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.Text);
            tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.Focus();
            PortForwardingItem = Obj;
        }

        /// <summary>
        /// Clears both text blocks so that a later status-98 message does not show stale
        /// second-line text.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_confirm_Click(object sender, RoutedEventArgs e)
        {
            this.gr_PELRAVELRouter_MainPage_Content_MessageBox_Confirm.Visibility = Visibility.Collapsed;
            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = "";
            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content2.Text = "";
        }

        /// <summary>
        /// The query runs only when an API name was stored by the two-argument overload. The name
        /// is cleared afterwards, so a second confirm does nothing.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_confirm_Click(object sender, RoutedEventArgs e)
        {
            this.gr_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton.Visibility = Visibility.Collapsed;
            tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.Text = "";

            if (!string.IsNullOrEmpty(ApiName) && (!string.IsNullOrWhiteSpace(ApiName)))
            {
                API_Query_Loading(ApiName);
                ApiName = "";
            }
        }

        /// <summary>
        /// Restores the normal confirm button before running the delete, so the shared dialog is in
        /// its default state for the next caller.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_For_DelePortForwarding_confirm_Click(object sender, RoutedEventArgs e)
        {
            this.gr_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton.Visibility = Visibility.Collapsed;
            this.bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_For_DelePortForwarding_confirm.Visibility = Visibility.Collapsed;
            this.bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_confirm.Visibility = Visibility.Visible;
            tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.Text = "";

            if (PortForwardingItem != null)
            {
                // Passes the stored item as the sender. The delete handler receives it in place of
                // a clicked control, with null event args.
                Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Delete_Click(PortForwardingItem, null);
                PortForwardingItem = null;
            }
        }

        /// <summary>
        /// Resets both the port-forwarding button swap and any pending API name, so neither one
        /// carries over to the next dialog.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_cancel_Click(object sender, RoutedEventArgs e)
        {
            this.gr_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton.Visibility = Visibility.Collapsed;
            this.bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_For_DelePortForwarding_confirm.Visibility = Visibility.Collapsed;
            this.bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_confirm.Visibility = Visibility.Visible;
            tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.Text = "";
            ApiName = "";
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            StartContent();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            StopContent();
        }

        /// <summary>
        /// Marks the control as in view. Polling restarts only when the user is logged in, meaning
        /// the login page is collapsed, and the dashboard is showing.
        /// </summary>
        public void StartContent()
        {
            bRouterFouse = true;
            if ((this.gr_PELRAVELRouter_LoginPage.Visibility == Visibility.Collapsed) &&
                (this.sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.Visibility == Visibility.Visible))
            {
                this.t_RouterStatus.Start();
                this.t_DeviceConnectionStatus.Start();
            }
        }

        /// <summary>
        /// Clears the in-view flag, which also keeps a pending auto-login from starting the timers.
        /// </summary>
        public void StopContent()
        {
            bRouterFouse = false;
            this.t_RouterStatus.Stop();
            this.t_DeviceConnectionStatus.Stop();
        }

        /// <summary>
        /// Stops and disposes every timer and the registry watcher, then notifies the component
        /// client with an ASCII message. After this call, StartContent can no longer restart the
        /// disposed timers.
        /// </summary>
        public void Release()
        {
            t_RouterStatus.Stop();
            t_RouterStatus.Dispose();
            t_DeviceConnectionStatus.Stop();
            t_DeviceConnectionStatus.Dispose();
            t_LoadingWaitStatus.Stop();
            t_LoadingWaitStatus.Dispose();
            t_SystemTime.Stop();
            t_SystemTime.Dispose();
            t_lockTime.Stop();
            t_lockTime.Dispose();
            t_LoadingPercentStatus.Stop();
            t_LoadingPercentStatus.Dispose();
            t_EventRegistryDataWatcherBuffer.Stop();
            t_EventRegistryDataWatcherBuffer.Dispose();

            if (EventRegistryDataWatcher != null)
            {
                EventRegistryDataWatcher.Stop();
                EventRegistryDataWatcher.Dispose();
            }

            string message = "EventRegistryDataWatcher Release";
            byte[] data = System.Text.Encoding.ASCII.GetBytes(message);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, data);
        }

        /// <summary>
        /// Runs every 5 seconds on a pool thread. A scan result that is not OK is ignored until the
        /// next tick.
        /// </summary>
        void T_DeviceConnectionStatus_Elapsed(object sender, ElapsedEventArgs e)
        {
            GalreLio.status_with_scan_result_obj r_status_with_scan_obj = galreLio.cmd_get_status_with_scan();
            if (r_status_with_scan_obj.result == UC_Dynamic.GalreLio.API_constant.Status_OK)
            {
                Device_Connection_Status_Initialize(r_status_with_scan_obj);
            }
        }

        /// <summary>
        /// Runs every second. Only OK status results update the dashboard, and failures are skipped
        /// silently.
        /// </summary>
        void T_RouterStatus_Elapsed(object sender, ElapsedEventArgs e)
        {
            GalreLio.status_result_obj r_status_obj = galreLio.cmd_get_status();
            if (r_status_obj.result == UC_Dynamic.GalreLio.API_constant.Status_OK)
            {
                Router_Status_Initialize(r_status_obj);
            }
        }

        /// <summary>
        /// Sets the countdown to countdown plus buffer, for example Set_loadingTime(10) gives 15
        /// with the default buffer. It shows the countdown text and starts the wait timer through
        /// the Dispatcher.
        /// </summary>
        private void Set_loadingTime(int countdown, int buffer = 5)
        {
            t_countdown = countdown + buffer;
            this.tb_PELRAVELRouter_Main_Loading_content.Visibility = Visibility.Visible;
            this.Dispatcher.BeginInvoke(new Action(delegate ()
            {
                t_LoadingWaitStatus.Start();
            }));
        }

        /// <summary>
        /// Resets the percent display to "0 %" and the progress range to 0 through 100, ready for a
        /// new loading run.
        /// </summary>
        private void Set_loadingEnable()
        {
            this.tb_PELRAVELRouter_Main_Loading_content_Percent.Visibility = Visibility.Visible;
            this.tb_PELRAVELRouter_Main_Loading_content_Percent.Text = "0 %";
            i_loadingBegin = 0;
            i_loadingEnd = 100;
        }
    }
}
