/*
 * Shows the machine's Ethernet, Wi-Fi and Bluetooth network adapters as cards, each with name,
 * description, link speed, MAC, IPv4 address, gateway and mask. getInformationData reads the
 * adapters through System.Net.NetworkInformation into lm_InformationData records.
 * InitInformationUI shows one sort button per adapter type found and checks the type of a
 * gateway-connected adapter, then bt_Sort_Switch_Click redraws the canvas with that type's cards.
 * The list is rebuilt when the control becomes visible, when the entry interface raises its update
 * event and when network availability changes; the change events reach the UI thread through the
 * Dispatcher under a shared lock. A separate path keeps a cached adapter array and fills the
 * page's own info text blocks for one adapter chosen by its Guid.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace ALRODEX_Manager
{
    /// <summary>
    /// UC_Information_Page.xaml 的互動邏輯
    /// </summary>
    /// 
    public partial class UC_Information_Page : UserControl
    {

        /// <summary>
        /// Static, so the network-change handlers of every instance of this page take the same lock
        /// and run one at a time.
        /// </summary>
        private static object locker = new object();

        private delegate void TimerDispatcherDelegate();
        /// <summary>
        /// Delegate types for Dispatcher.Invoke: the list one is used to run InitInformationUI and
        /// the content one to run UpdateConnectContentUI with the selected adapter id.
        /// </summary>
        private delegate void UpdateConnectListUIDispatcherDelegate();
        private delegate void UpdateConnectContentUIDispatcherDelegate(Guid guid);
        
        
        //*************************************
        // Local variable 
        //*************************************
        private AlroDexMainWindow ThisMainWindow = null;

        private const int MSI_NOTHING = 0;
        private const int MSI_DOWNLOAD_FAIL = 1;
        private const int MSI_NO_NEW_VERSION = 2;
        private const int MSI_CHECK_VERSION_FAIL = 3;
        private const int MSI_CHECK_NETWORK = 4;

        /// <summary>
        /// Adapter snapshot read only by UpdateConnectContentUI. It stays null until the first
        /// address-change event, so before that event that path shows no adapter details.
        /// </summary>
        private NetworkInterface[] nics = null;
        /// <summary>
        /// Id of the adapter last matched in UpdateConnectContentUI. It starts empty, which makes
        /// the address-change refresh do nothing until an adapter has been selected.
        /// </summary>
        private Guid iSelectNicGuid = Guid.Empty;

        public UC_Information_Page(AlroDexMainWindow _MainWindow)
        {
            InitializeComponent();
            ThisMainWindow = _MainWindow;

            
            // DataCenter.bCFOS decides which of the main window's two entry interfaces drives this
            // page's list events; the same flag picks the interface reset when the page is closed.
            if (DataCenter.bCFOS )
            {
                ThisMainWindow._UC_EntryInterface_cfos.Update_Connection_List_Handler += new EventHandler(Update_Conn_List_Handler);
                ThisMainWindow._UC_EntryInterface_cfos.Disable_Connection_List_Handler += new EventHandler(Disable_Conn_List_Handler);
            }
            else 
            {
                ThisMainWindow._UC_EntryInterface.Update_Connection_List_Handler += new EventHandler(Update_Conn_List_Handler);
                ThisMainWindow._UC_EntryInterface.Disable_Connection_List_Handler += new EventHandler(Disable_Conn_List_Handler);
            }
             
            
            // NetworkChange events are static and raised off the UI thread, which is why both
            // handlers go through Dispatcher.Invoke.
            System.Net.NetworkInformation.NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(NetworkChange_NetworkAddressChanged);
            System.Net.NetworkInformation.NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
        }

        // ------------------------------------------------------------------------------
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // Moves whichever application window is currently active; SingleOrDefault expects at
            // most one active window. DragMove only works while the left mouse button is down, so
            // this must be wired to a mouse-down event.
            Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
        }

        private void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            lock (locker)
            {
                // If reading the adapters throws, the exception is swallowed and the previous
                // snapshot is kept.
                try
                {
                    nics = NetworkInterface.GetAllNetworkInterfaces();
                }
                catch { }

                // Invoke is synchronous, so the lock is held until the UI thread has redrawn the
                // selected adapter. The Guid passed is whatever was selected at this moment.
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateConnectContentUIDispatcherDelegate(UpdateConnectContentUI), iSelectNicGuid);
            }
        }
        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            lock (locker)
            {
                // Availability changes rebuild the whole button set and card list through
                // InitInformationUI, not only the selected adapter.
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateConnectListUIDispatcherDelegate(InitInformationUI));
            }
        }

        /// <summary>
        /// Redraws the cards for the first enabled sort button, checking Ethernet, then Wi-Fi, then
        /// Bluetooth; if none is enabled nothing changes. It tests IsEnabled, not Visibility or
        /// IsChecked.
        /// </summary>
        private void UpdateConnectListUI()
        {

            if (bt_Sort_ethernet.IsEnabled)
            {
                bt_Sort_Switch_Click(bt_Sort_ethernet, null);
                return ;
            }
            else if ( bt_Sort_wifi.IsEnabled )
            {
                bt_Sort_Switch_Click(bt_Sort_wifi, null);
                return ;
            }
            else if ( bt_Sort_bluetoothNet.IsEnabled )
            {
                bt_Sort_Switch_Click(bt_Sort_bluetoothNet, null);
                return;
            }
        }

        /// <summary>
        /// Fills the page's own info text blocks from the cached adapter whose Id parses to the
        /// given Guid, and remembers that Guid as the selection. With a null cache, an empty Guid
        /// or no match, nothing is touched.
        /// </summary>
        private void UpdateConnectContentUI(Guid guid)
        {
            if ((nics != null) && (guid != Guid.Empty))
            {
                foreach (NetworkInterface adapter in nics)
                {
                    if (guid.CompareTo(new Guid(adapter.Id)) == 0)
                    {
                        iSelectNicGuid = guid;
                        tb_Info_Title.Text = adapter.Name;
                        tb_Info_Link_Speed.Text = adapter.Description;
                        long lSpeed = adapter.Speed;
                        // Speed is in bits per second. Each step divides with integer arithmetic
                        // before the cast, so the unit chosen is the largest one whose quotient is
                        // at least 1. A negative speed prints as 100Mbps. Example: 100000000 gives
                        // 100000, then 100, then 0, so it prints 100Mbps; 2500000000 reaches the
                        // last branch and prints 2.5Gbps.
                        if (lSpeed < 0)
                            tb_Info_Link_Speed.Text = (string)FindResource("Str_tb_Info_Link_Speed") + "100Mbps";
                        else if ((double)(lSpeed / 1000) < 1)
                            tb_Info_Link_Speed.Text = (string)FindResource("Str_tb_Info_Link_Speed") + lSpeed.ToString() + "bps";
                        else if ((double)(lSpeed / 1000 / 1000) < 1)
                            tb_Info_Link_Speed.Text = (string)FindResource("Str_tb_Info_Link_Speed") + (lSpeed / 1000).ToString() + "Kbps";
                        else if ((double)(lSpeed / 1000 / 1000 / 1000) < 1 )
                            tb_Info_Link_Speed.Text = (string)FindResource("Str_tb_Info_Link_Speed") + (lSpeed / 1000 / 1000).ToString() + "Mbps";
                        else
                            tb_Info_Link_Speed.Text = (string)FindResource("Str_tb_Info_Link_Speed") + (lSpeed / 1000000000.0).ToString() + "Gbps";

                        PhysicalAddress addr = adapter.GetPhysicalAddress();
                        // Each address byte becomes two uppercase hex digits and the pairs are
                        // joined by colons, so bytes 0x0A, 0x1B print as 0A:1B.
                        tb_Info_MAC_Addr.Text = (string)FindResource("Str_tb_Info_MAC_Addr") + string.Join(":", addr.GetAddressBytes().Select(z => z.ToString("X2")).ToArray());

                        IPInterfaceProperties properties = adapter.GetIPProperties();
                        // The three lines are reset to their bare labels first so that values from
                        // a previously shown adapter do not remain when this one has no IPv4 data.
                        tb_Info_IP_Addr.Text = (string)FindResource("Str_tb_Info_IP_Addr");
                        tb_Info_Net_Mask.Text = (string)FindResource("Str_tb_Info_Net_Mask");
                        tb_Info_Default_Gateway.Text = (string)FindResource("Str_tb_Info_Default_Gateway");

                        // The gateway is shown only for an adapter that is up; with several IPv4
                        // gateways, the last one in the list wins.
                        if(adapter.OperationalStatus == OperationalStatus.Up)
                        {
                            foreach (GatewayIPAddressInformation ipgate in properties.GatewayAddresses)
                            {
                                if (ipgate.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                {
                                    tb_Info_Default_Gateway.Text = (string)FindResource("Str_tb_Info_Default_Gateway") + ipgate.Address.ToString();
                                }

                            }
                        }

                        // The IP address is shown only when the adapter is up, but the mask is
                        // written for any IPv4 unicast address; as with the gateway, the last IPv4
                        // entry wins.
                        foreach (UnicastIPAddressInformation ip in properties.UnicastAddresses)
                        {
                            if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                            {
                                if (adapter.OperationalStatus == OperationalStatus.Up)
                                {
                                    tb_Info_IP_Addr.Text = (string)FindResource("Str_tb_Info_IP_Addr") + ip.Address.ToString();
                                }
                                tb_Info_Net_Mask.Text = (string)FindResource("Str_tb_Info_Net_Mask") + ip.IPv4Mask.ToString();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raised by the entry interface's Update_Connection_List_Handler and also called directly
        /// when the control becomes visible; it rebuilds the buttons and cards.
        /// </summary>
        private void Update_Conn_List_Handler(object sender, EventArgs e)
        {
            InitInformationUI();
        }


        private void Disable_Conn_List_Handler(object sender, EventArgs e)
        {
            System.Net.NetworkInformation.NetworkChange.NetworkAddressChanged -= null;
            System.Net.NetworkInformation.NetworkChange.NetworkAvailabilityChanged -= null;
        }


        /// <summary>
        /// sender must be a boxed Guid; any other object makes the unboxing cast throw.
        /// </summary>
        private void Conn_List_Handler(object sender, EventArgs e)
        {
            UpdateConnectContentUI((Guid)sender);
        }
        
        // ------------------------------------------------------------------------------
        private void bt_Pop_Close_Click(object sender, RoutedEventArgs e)
        {
            // Resets the entry interface reached through DataCenter._LanManager to sub-page 0,
            // following the same bCFOS choice as the constructor, then asks the main UI to hide
            // the pop-up mask.
            if (DataCenter.bCFOS)
            {
                DataCenter._LanManager._UC_EntryInterface_cfos.UpdateSubPage(0);
            }
            else
            {
                DataCenter._LanManager._UC_EntryInterface.UpdateSubPage(0);
            }

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Closing is always cancelled, so the window is never closed from here. Only in bCFOS
            // mode does it also reset the sub-page and hide the mask.
            e.Cancel = true;
            if (DataCenter.bCFOS)
            {
                DataCenter._LanManager._UC_EntryInterface_cfos.UpdateSubPage(0);
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue is the new IsVisible value boxed as bool.
            if ((bool)e.NewValue)
            {
                // Each time the page is shown, the adapter list is read afresh. The close button's
                // automation name is built from two localized resources joined by a space.
                Update_Conn_List_Handler(new object(), new EventArgs());
                bt_Pop_Close.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, (string)FindResource("Str_ti_Exit") + " " + (string)FindResource("Str_bt_Information"));
            }
            else
            {
                Disable_Conn_List_Handler((object)new object(), (EventArgs)new EventArgs());
            }
        }

        /// <summary>
        /// Returns one record per Ethernet or Wi-Fi adapter whose description does not contain the
        /// exact text Virtual Adapter. It returns null if enumeration or any resource lookup
        /// throws. With bConnectedOnly, only adapters that are up and have an IPv4 gateway are
        /// kept, in system order. Otherwise all adapters are kept, and gateway-connected ones are
        /// moved to the front with the later of them ahead of the earlier.
        /// </summary>
        public List<lm_InformationData> getInformationData(bool bConnectedOnly = true)
        {
            try
            {
                
                // This local array shadows the nics field, so the cached snapshot used by
                // UpdateConnectContentUI is not refreshed here.
                NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();

                if (nics != null)
                {
                    List<lm_InformationData> InformationList = new List<lm_InformationData>();

                    for (int i = 0; i < nics.Count(); i++)
                    {
                        // Bluetooth network adapters pass this filter only if they report
                        // Wireless80211; they are told apart later by their description.
                        if ((nics[i].NetworkInterfaceType == NetworkInterfaceType.Wireless80211) || (nics[i].NetworkInterfaceType == NetworkInterfaceType.Ethernet))
                        {
                            if (nics[i].Description.IndexOf("Virtual Adapter") >= 0)
                                continue;

                            Guid ConnectGuid = new Guid(nics[i].Id);
                            PhysicalAddress addr = nics[i].GetPhysicalAddress();

                            // conn becomes non-empty only when an up adapter has an IPv4 gateway,
                            // and it serves solely as the connected flag for filtering and
                            // ordering.
                            string conn = "";
                            lm_InformationData data = new lm_InformationData();
                            data.Mac = string.Join(":", addr.GetAddressBytes().Select(z => z.ToString("X2")).ToArray());
                            data.Name = nics[i].Name;
                            data.Description = nics[i].Description;

                            // Same unit rules as in UpdateConnectContentUI, without the label
                            // prefix.
                            long lSpeed = nics[i].Speed;
                            if (lSpeed < 0)
                                data.Speed = "100Mbps";
                            else if ((double)(lSpeed / 1000) < 1)
                                data.Speed = lSpeed.ToString() + "bps";
                            else if ((double)(lSpeed / 1000 / 1000) < 1)
                                data.Speed = (lSpeed / 1000).ToString() + "Kbps";
                            else if ((double)(lSpeed / 1000 / 1000 / 1000) < 1)
                                data.Speed = (lSpeed / 1000 / 1000).ToString() + "Mbps";
                            else
                                data.Speed = (lSpeed / 1000000000.0).ToString() + "Gbps";

                            // An adapter that is not up keeps Gateway, IPaddr and Mask at their
                            // initial values, so it is never treated as connected.
                            if (nics[i].OperationalStatus == OperationalStatus.Up)
                            {
                                IPInterfaceProperties properties = nics[i].GetIPProperties();

                                foreach (GatewayIPAddressInformation ipgate in properties.GatewayAddresses)
                                {
                                    if (ipgate.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                    {
                                        conn = (string)FindResource("Str_tb_Info_Default_Gateway") + ipgate.Address.ToString();
                                        // Every IPv4 gateway is appended, so the field holds all
                                        // of them one after another.
                                        data.Gateway += ipgate.Address.ToString();
                                    }
                                }

                                foreach (UnicastIPAddressInformation ip in properties.UnicastAddresses)
                                {
                                    if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                    {
                                        if (nics[i].OperationalStatus == OperationalStatus.Up)
                                        {
                                            data.IPaddr += ip.Address.ToString();
                                        }
                                        data.Mask += ip.IPv4Mask.ToString();
                                    }
                                }

                            }

                            // The filter above leaves only these two interface types, so every
                            // record gets one of the three Type strings that InitInformationUI and
                            // bt_Sort_Switch_Click compare against.
                            if (nics[i].NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                                data.Type = "Ethernet";
                            else if ((nics[i].NetworkInterfaceType == NetworkInterfaceType.Wireless80211) && (nics[i].Description.ToLower().IndexOf("bluetooth") < 0))
                                data.Type = "Wireless";
                            else if ((nics[i].NetworkInterfaceType == NetworkInterfaceType.Wireless80211) && (nics[i].Description.ToLower().IndexOf("bluetooth") >= 0))
                                data.Type = "Bluetooth";


                            // In connected-only mode every record is either added or skipped here
                            // and never reaches the ordering below.
                            if (bConnectedOnly)
                            {
                                if (!string.IsNullOrEmpty(conn))
                                {
                                    InformationList.Add(data);
                                    continue;
                                }
                                    
                                continue;
                            }
                                

                            // Example: adapters A (no gateway), B (gateway) and C (gateway), in
                            // system order, end up as C, B, A.
                            if (!string.IsNullOrEmpty(conn))
                                InformationList.Insert(0, data);
                            else
                                InformationList.Add(data);

                        }
                    }
                    return InformationList;
                }
                else
                    return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Shows one sort button per adapter type present, then checks and draws the type of a
        /// connected adapter. connGateway takes the Type of the last listed adapter that has a
        /// gateway. Because getInformationData(false) puts connected adapters first in reverse
        /// order, that is the earliest connected adapter in system order. With a null or empty
        /// list, button visibility is left as it was; with no connected adapter, Ethernet is
        /// chosen.
        /// </summary>
        private void InitInformationUI()
        {
            try
            {
                List<lm_InformationData> nics = getInformationData(false);
                string connGateway = "Ethernet";
                if ((nics != null) && (nics.Count > 0))
                {
                    bt_Sort_ethernet.Visibility = System.Windows.Visibility.Collapsed;
                    bt_Sort_wifi.Visibility = System.Windows.Visibility.Collapsed;
                    bt_Sort_bluetoothNet.Visibility = System.Windows.Visibility.Collapsed;

                    for (int i = 0; i < nics.Count; i++)
                    {
                        lm_InformationData data = (lm_InformationData)nics[i];
                        if (data.Type == "Ethernet")
                        {
                            bt_Sort_ethernet.Visibility = System.Windows.Visibility.Visible;
                        }

                        if (data.Type == "Wireless")
                        {
                            bt_Sort_wifi.Visibility = System.Windows.Visibility.Visible;
                        }

                        if (data.Type == "Bluetooth")
                        {
                            bt_Sort_bluetoothNet.Visibility = System.Windows.Visibility.Visible;
                        }

                        if (!string.IsNullOrEmpty(data.Gateway))
                        {
                            connGateway = data.Type;
                        }
                    }
                }

                // The chosen button is checked and passed as sender, since bt_Sort_Switch_Click
                // picks which cards to draw by the sender's Name.
                switch (connGateway)
                {
                    case "Ethernet":
                        bt_Sort_ethernet.IsChecked = true;
                        bt_Sort_Switch_Click(bt_Sort_ethernet, null);
                        break;
                    case "Wireless":
                        bt_Sort_wifi.IsChecked = true;
                        bt_Sort_Switch_Click(bt_Sort_wifi, null);
                        break;
                    case "Bluetooth":
                        bt_Sort_bluetoothNet.IsChecked = true;
                        bt_Sort_Switch_Click(bt_Sort_bluetoothNet, null);
                        break;
                }

            }
            catch (Exception ex)
            { 
                // Errors are logged, and the UI is left in whatever state it reached before the
                // failure.
                Log.LibLogWriter("InitInformationUI Error: " + ex.Message, false);
            }
        }
        
        /// <summary>
        /// Reads the adapters again and replaces every card on the canvas with one card per adapter
        /// of the type named by the sender. The sender must be a RadioButton named
        /// bt_Sort_ethernet, bt_Sort_wifi or bt_Sort_bluetoothNet, and e is not used, so callers
        /// pass null. y counts the cards added and is passed as the first constructor argument. The
        /// status icon is shown for adapters that have a gateway.
        /// </summary>
        private void bt_Sort_Switch_Click(object sender, RoutedEventArgs e)
        {
            List<lm_InformationData> nics = getInformationData(false);

            // Cleared before the null check, so a failed read leaves the canvas empty.
            Cv_Info_allItem_List.Children.Clear();
            int y = 0;
            if ((nics != null) && (nics.Count > 0))
            {
                for (int i = 0; i < nics.Count; i++)
                {
                    lm_InformationData data = (lm_InformationData)nics[i];
                    if ((((System.Windows.Controls.RadioButton)sender).Name == "bt_Sort_ethernet") && (data.Type == "Ethernet"))
                    {
                        UC_Information_SquzreChild newChild = new UC_Information_SquzreChild(y, 600, 845, "");
                        newChild.tb_Info_Title.Text = data.Name;
                        newChild.tb_Info_Link_Detail.Text = data.Description;

                        // TryFindResource returns null for a missing key, which concatenates as an
                        // empty string, so a missing label does not throw here.
                        newChild.tb_Info_Link_Speed.Text = (string)TryFindResource("Str_tb_Info_Link_Speed") + data.Speed;
                        newChild.tb_Info_MAC_Addr.Text = (string)TryFindResource("Str_tb_Info_MAC_Addr") + data.Mac;
                        newChild.tb_Info_IP_Addr.Text = (string)TryFindResource("Str_tb_Info_IP_Addr") + data.IPaddr;
                        newChild.tb_Info_Default_Gateway.Text = (string)TryFindResource("Str_tb_Info_Default_Gateway") + data.Gateway;
                        newChild.tb_Info_Net_Mask.Text = (string)TryFindResource("Str_tb_Info_Net_Mask") + data.Mask;
                        
                        if (!string.IsNullOrEmpty(data.Gateway))
                        {
                            newChild.ic_Info_Connect_status.Visibility = System.Windows.Visibility.Visible;
                        }

                        Cv_Info_allItem_List.Children.Add(newChild);
                        y++;
                    }
                    else if ((((System.Windows.Controls.RadioButton)sender).Name == "bt_Sort_wifi") && (data.Type == "Wireless"))
                    {
                        UC_Information_SquzreChild newChild = new UC_Information_SquzreChild(y, 600, 845, "");
                        newChild.tb_Info_Title.Text = data.Name;
                        newChild.tb_Info_Link_Detail.Text = data.Description;

                        newChild.tb_Info_Link_Speed.Text = (string)TryFindResource("Str_tb_Info_Link_Speed") + data.Speed;
                        newChild.tb_Info_MAC_Addr.Text = (string)TryFindResource("Str_tb_Info_MAC_Addr") + data.Mac;
                        newChild.tb_Info_IP_Addr.Text = (string)TryFindResource("Str_tb_Info_IP_Addr") + data.IPaddr;
                        newChild.tb_Info_Default_Gateway.Text = (string)TryFindResource("Str_tb_Info_Default_Gateway") + data.Gateway;
                        newChild.tb_Info_Net_Mask.Text = (string)TryFindResource("Str_tb_Info_Net_Mask") + data.Mask;

                        if (!string.IsNullOrEmpty(data.Gateway))
                        {
                            newChild.ic_Info_Connect_status.Visibility = System.Windows.Visibility.Visible;
                        }

                        Cv_Info_allItem_List.Children.Add(newChild);
                        y++;
                    }
                    else if ((((System.Windows.Controls.RadioButton)sender).Name == "bt_Sort_bluetoothNet") && (data.Type == "Bluetooth"))
                    {
                        UC_Information_SquzreChild newChild = new UC_Information_SquzreChild(y, 600, 845, "");
                        newChild.tb_Info_Title.Text = data.Name;
                        newChild.tb_Info_Link_Detail.Text = data.Description;

                        newChild.tb_Info_Link_Speed.Text = (string)TryFindResource("Str_tb_Info_Link_Speed") + data.Speed;
                        newChild.tb_Info_MAC_Addr.Text = (string)TryFindResource("Str_tb_Info_MAC_Addr") + data.Mac;
                        newChild.tb_Info_IP_Addr.Text = (string)TryFindResource("Str_tb_Info_IP_Addr") + data.IPaddr;
                        newChild.tb_Info_Default_Gateway.Text = (string)TryFindResource("Str_tb_Info_Default_Gateway") + data.Gateway;
                        newChild.tb_Info_Net_Mask.Text = (string)TryFindResource("Str_tb_Info_Net_Mask") + data.Mask;

                        if (!string.IsNullOrEmpty(data.Gateway))
                        {
                            newChild.ic_Info_Connect_status.Visibility = System.Windows.Visibility.Visible;
                        }

                        Cv_Info_allItem_List.Children.Add(newChild);
                        y++;
                    }

                }
            }

        }


        /// <summary>
        /// Passes wheel scrolling from an inner ScrollViewer to the nearest outer one once the
        /// inner one has reached its end in the wheel direction; a negative Delta means scrolling
        /// down. Example: one notch up (Delta 120), with the inner viewer at offset 0, moves the
        /// outer offset back by 120 / 3 = 40.
        /// </summary>
        private void sv_info_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {

                ScrollViewer sv = sender as ScrollViewer;
                if (sv != null)
                {
                    double dsc = sv.VerticalOffset;
                    double lsc = sv.ScrollableHeight; ;
                    bool bDown = (e.Delta < 0);
                    bool bUp = (e.Delta > 0);
                    // While the inner viewer can still move that way, the handler returns and the
                    // inner viewer scrolls as usual.
                    if ((bDown && dsc < lsc) || (bUp && dsc > 0))
                        return;

                    ScrollViewer parent = FindParent<ScrollViewer>(sv);
                    if (parent != null)
                    {
                        parent.ScrollToVerticalOffset(parent.VerticalOffset - (e.Delta / 3));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("sv_wifiAnalysis_PreviewMouseWheel:" + ex.StackTrace, false);
            }

        }

        /// <summary>
        /// Walks up the visual tree starting from the child's parent, so the child itself never
        /// matches. Returns the first ancestor of type T, or null if the root is reached. Any
        /// exception is logged and gives null.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            try
            {
                DependencyObject parent = VisualTreeHelper.GetParent(child);

                while ((parent != null) && !(parent is T))
                {
                    parent = VisualTreeHelper.GetParent(parent);
                }

                return parent as T;
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("FindParent:" + ex.StackTrace, true);
                return default(T);
            }
        }

        
    }
}
