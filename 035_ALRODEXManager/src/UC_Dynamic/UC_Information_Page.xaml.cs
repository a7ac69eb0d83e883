/*
 * Shows network adapter details. UpdateConnectListUI takes a snapshot of all adapters into nics
 * and builds one child button per Ethernet or Wi-Fi adapter, skipping those whose description
 * contains "Virtual Adapter". For the chosen adapter, UpdateConnectContentUI fills in the title,
 * link speed, MAC, IPv4 address, mask and gateway. The list is rebuilt when the page becomes
 * visible, when the entry interface raises its update event, and when network availability
 * changes. An address change only re-reads nics and refreshes the currently selected adapter. The
 * system network events are marshalled to the UI thread through Dispatcher.Invoke under a static
 * lock.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Net; //IP setting
using System.Net.NetworkInformation;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Information_Page.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Information_Page : UserControl
    {
        private AlroDexMainWindow ThisMainWindow;      
        const int PELRAVEL_NOTHING = 0;
        const int PELRAVEL_DOWNLOAD_FAIL = 1;
        const int PELRAVEL_NO_NEW_VERSION = 2;
        const int PELRAVEL_CHECK_VERSION_FAIL = 3;
        const int PELRAVEL_CHECK_NETWORK = 4;

        /// <summary>
        /// The latest adapter snapshot, shared by list building and detail display. A failed
        /// refresh keeps the previous array.
        /// </summary>
        private NetworkInterface[] nics = null;
        /// <summary>
        /// Identifies the adapter whose details are shown. It stays Guid.Empty until a list is
        /// built, and UpdateConnectContentUI does nothing for Guid.Empty.
        /// </summary>
        private Guid iSelectNicGuid = Guid.Empty;

        public UC_Information_Page(AlroDexMainWindow _MainWindow)
        {
            InitializeComponent();

            ThisMainWindow = _MainWindow; 

            // Relies on the main window having already created the entry interface that matches
            // DataCenter.bCFOS, because only that field is dereferenced here.
            if (DataCenter.bCFOS)
            {
                ThisMainWindow._UC_EntryInterface_cfos.Update_Connection_List_Handler += Update_Conn_List_Handler;
                ThisMainWindow._UC_EntryInterface_cfos.Disable_Connection_List_Handler += Disable_Conn_List_Handler;
            }
            else
            {
                ThisMainWindow._UC_EnterInterface.Update_Connection_List_Handler += Update_Conn_List_Handler;
                ThisMainWindow._UC_EnterInterface.Disable_Connection_List_Handler += Disable_Conn_List_Handler;
            }

            NetworkChange.NetworkAddressChanged += NetworkChange_NetworkAddressChanged;
            NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
        }


        /// <summary>
        /// Static, so it is shared by every instance. Dispatcher.Invoke is synchronous, so the lock
        /// is held until the UI update finishes, which keeps the two network handlers from
        /// interleaving.
        /// </summary>
        private static readonly object locker = new object();

        /// <summary>
        /// Keeps the current selection and updates only its details. If the selected adapter has
        /// disappeared from the new snapshot, the detail labels are left unchanged.
        /// </summary>
        private void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            lock (locker)
            {
                try
                {
                    nics = NetworkInterface.GetAllNetworkInterfaces();
                }
                catch { }

                this.Dispatcher.Invoke(DispatcherPriority.Normal,
                            new UpdateConnectContentUIDispatcherDelegate(UpdateConnectContentUI), iSelectNicGuid);
            }
        }

        /// <summary>
        /// Availability changes rebuild the whole list, which can also change the selection.
        /// </summary>
        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            lock (locker)
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal,
                            new UpdateConnectListUIDispatcherDelegate(UpdateConnectListUI));
            }
        }

        /// <summary>
        /// The first matching adapter is always checked and displayed. Any later adapter that is Up
        /// and has sent and received bytes is also checked and displayed, so the last such adapter
        /// ends up as iSelectNicGuid and on screen.
        /// </summary>
        private void UpdateConnectListUI()
        {
            try
            {
                nics = NetworkInterface.GetAllNetworkInterfaces();
            }
            catch { }

            // The list is cleared even if the snapshot call failed, and is then rebuilt from the
            // old nics.
            Cv_Info_Conn_List.Children.Clear();

            if (nics != null)
            {
                int iCount = 0;

                for (int i = 0; i < nics.Count(); i++)
                {
                    //LAN and WLAN only
                    if (nics[i].NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || nics[i].NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    {
                        //Exclude Virtual Adaptor
                        if (nics[i].Description.IndexOf("Virtual Adapter") < 0)
                        {
                            // Passes the adapter's Guid and Conn_List_Handler to the child so that
                            // clicks come back here. The value 110 is the same row pitch used in
                            // the height calculation below.
                            UC_Information_Child cUCInformationChild = new UC_Information_Child(iCount, new Guid(nics[i].Id), 110, new EventHandler(Conn_List_Handler), "Conn_Item", ThisMainWindow);
                            cUCInformationChild.bt_Conn_Item.Content = nics[i].Name;

                            // Exposes the adapter name to UI Automation clients, such as screen
                            // readers.
                            cUCInformationChild.bt_Conn_Item.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, nics[i].Name);
                            
                            if (iCount == 0)
                            {
                                cUCInformationChild.bt_Conn_Item.IsChecked = true;
                                iSelectNicGuid = new Guid(nics[i].Id);
                                UpdateConnectContentUI(new Guid(nics[i].Id));
                            }
                            else if (nics[i].OperationalStatus == OperationalStatus.Up)
                            {
                                IPv4InterfaceStatistics cIPv4InterfaceStatistics = nics[i].GetIPv4Statistics();
                                if (cIPv4InterfaceStatistics != null)
                                {
                                    if (cIPv4InterfaceStatistics.BytesReceived > 0 && cIPv4InterfaceStatistics.BytesSent > 0)
                                    {
                                        cUCInformationChild.bt_Conn_Item.IsChecked = true;
                                        iSelectNicGuid = new Guid(nics[i].Id);
                                        UpdateConnectContentUI(new Guid(nics[i].Id));
                                    }
                                }
                            }

                            iCount = iCount + 1;

                            Cv_Info_Conn_List.Children.Add(cUCInformationChild);
                        }
                    }
                }

                if (iCount > 0)
                {                    
                    // Each row takes 110, minus 10 for the last one: 3 adapters give 320. The
                    // scroll viewer is capped at 1090, which is exactly 10 rows, so 11 or more
                    // rows scroll.
                    Cv_Info_Conn_List.Height = iCount * 110 - 10;

                    Sv_Info_Conn.Height = iCount * 110 - 10;

                    if (Sv_Info_Conn.Height >= 1090)
                    {
                        Sv_Info_Conn.Height = 1090;
                    }
                }
                else
                {
                    // With no adapters, only the list height is reset, and the scroll viewer keeps
                    // its previous height.
                    Cv_Info_Conn_List.Height = 0;
                }
            }
        }


        /// <summary>
        /// Looks up the Guid by a linear search of the nics snapshot. A null snapshot, Guid.Empty
        /// or an unknown Guid leaves every label as it was.
        /// </summary>
        private void UpdateConnectContentUI(Guid guid)
        {
            if (nics != null && guid != Guid.Empty)
            {
                for (int i = 0; i < nics.Count(); i++)
                {
                    if (guid.CompareTo(new Guid(nics[i].Id)) == 0)
                    {
                        iSelectNicGuid = guid;

                        tb_Info_Title.Text = nics[i].Description;

                        long iLinkSpeed = nics[i].Speed;


                        // A negative speed is shown as a fixed 100Mbps. Kbps and Mbps use integer
                        // division, so 866,700,000 shows as 866Mbps. Gbps uses floating point, so
                        // 2,500,000,000 shows as 2.5Gbps.
                        if (iLinkSpeed < 0)
                        {
                            tb_Info_Link_Speed.Text = (string)FindResource("Str_tb_Info_Link_Speed") + "100Mbps";
                        }
                        else if (iLinkSpeed / 1000.0 < 1.0)
                        {
                            tb_Info_Link_Speed.Text = (string)FindResource("Str_tb_Info_Link_Speed") + iLinkSpeed.ToString() + "bps";
                        }
                        else if (iLinkSpeed / 1000000.0 < 1.0)
                        {
                            tb_Info_Link_Speed.Text = (string)FindResource("Str_tb_Info_Link_Speed") + (iLinkSpeed / 1000).ToString() + "Kbps";
                        }
                        else if (iLinkSpeed / 1000000000.0 < 1.0)
                        {
                            tb_Info_Link_Speed.Text = (string)FindResource("Str_tb_Info_Link_Speed") + (iLinkSpeed / 1000000).ToString() + "Mbps";
                        }
                        else
                        {
                            tb_Info_Link_Speed.Text = (string)FindResource("Str_tb_Info_Link_Speed") + (iLinkSpeed / 1000000000.0).ToString() + "Gbps";
                        }

                        PhysicalAddress cPhysicalAddress = nics[i].GetPhysicalAddress();
                        // Each byte is written as two uppercase hex digits joined by colons, for
                        // example bytes 0x00, 0x1A give "00:1A".
                        tb_Info_MAC_Addr.Text = (string)FindResource("Str_tb_Info_MAC_Addr") + String.Join(":", (from z in cPhysicalAddress.GetAddressBytes() select z.ToString("X2")).ToArray());


                        IPInterfaceProperties cIPInterfaceProperties = nics[i].GetIPProperties();

                        // The labels are reset to their bare captions first, so an adapter with no
                        // IPv4 address does not keep the previous adapter's values.
                        tb_Info_IP_Addr.Text = (string)FindResource("Str_tb_Info_IP_Addr");
                        tb_Info_Net_Mask.Text = (string)FindResource("Str_tb_Info_Net_Mask");

                        // If there are several IPv4 unicast addresses, the last one wins. The same
                        // applies to gateways below.
                        foreach (UnicastIPAddressInformation IP in cIPInterfaceProperties.UnicastAddresses)
                        {
                            if (IP.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                            {
                                tb_Info_IP_Addr.Text = (string)FindResource("Str_tb_Info_IP_Addr") + IP.Address.ToString();
                                tb_Info_Net_Mask.Text = (string)FindResource("Str_tb_Info_Net_Mask") + IP.IPv4Mask.ToString();
                            }
                        }

                        tb_Info_Default_Gateway.Text = (string)FindResource("Str_tb_Info_Default_Gateway");

                        foreach (GatewayIPAddressInformation IP in cIPInterfaceProperties.GatewayAddresses)
                        {
                            if (IP.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                            {
                                tb_Info_Default_Gateway.Text = (string)FindResource("Str_tb_Info_Default_Gateway") + IP.Address.ToString();
                            }
                        }
                    }
                }
            }
        }


        private void Update_Conn_List_Handler(object sender, EventArgs e)
        {
            UpdateConnectListUI();
        }

        private void Disable_Conn_List_Handler(object sender, EventArgs e)
        {
            NetworkChange.NetworkAddressChanged += null;
            NetworkChange.NetworkAvailabilityChanged += null;
        }

        /// <summary>
        /// Expects sender to be a boxed Guid. The child is created with the adapter's Guid and this
        /// handler.
        /// </summary>
        private void Conn_List_Handler(object sender, EventArgs e)
        {
            UpdateConnectContentUI((Guid)sender);
        }


        private delegate void TimerDispatcherDelegate();
        private delegate void UpdateConnectContentUIDispatcherDelegate(Guid guid);
        private delegate void UpdateConnectListUIDispatcherDelegate();


        #region "Layout Control"

        /// <summary>
        /// Both modes return to sub page 0, reached through DataCenter._LanManager rather than
        /// ThisMainWindow.
        /// </summary>
        private void bt_Pop_Close_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.bCFOS)
            {
                DataCenter._LanManager._UC_EntryInterface_cfos.UpdateSubPage(0);
            }
            else
            {
                DataCenter._LanManager._UC_EnterInterface.UpdateSubPage(0);
            }
        }

        /// <summary>
        /// Closing is always cancelled. Only the cfos variant also switches to sub page 0.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;

            if (DataCenter.bCFOS)
            {
                DataCenter._LanManager._UC_EntryInterface_cfos.UpdateSubPage(0);
            }
        }

        /// <summary>
        /// On becoming visible, the page rebuilds the adapter list and sets the close button's
        /// accessible name from the exit and information strings. On becoming hidden, it calls
        /// Disable_Conn_List_Handler.
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == true)
            {
                Update_Conn_List_Handler(new Object(), new EventArgs());

                bt_Pop_Close.SetValue(System.Windows.Automation.AutomationProperties.NameProperty,
                   (string)FindResource("Str_ti_Exit") + " " + (string)FindResource("Str_bt_Information"));
            }
            else
            {
                Disable_Conn_List_Handler(new Object(), new EventArgs());
            }
        }

        #endregion
    }
}
