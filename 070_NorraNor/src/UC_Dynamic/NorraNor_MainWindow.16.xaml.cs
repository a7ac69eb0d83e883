using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using UserControl = System.Windows.Controls.UserControl;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for NorraNor_MainWindow.xaml
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        private void pt_PELRAVELRouter_InternetWizard_Wireless_Setting_Wireless_Changed(GalreLio.get_wifi_obj r_wifi_obj)
        {
            // With smart connect on, the network from wifi[0] is shown as the shared SSID. Every
            // band switch is forced on and gets a default SSID from set_Wifi_defualt_SSID, using
            // 1, 2 and 3 for the 2.4G, 5G and 6G bands, and all bands reuse the wifi[0] key. Only
            // wifi[0] is read on this path.
            if (r_wifi_obj.smart)
            {
                _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On.IsChecked = true;
                _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_Smart.Text = r_wifi_obj.wifi[0].ssid;
                _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Password = r_wifi_obj.wifi[0].key;

                _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_24_ON.IsChecked = true;
                _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_24G.Text = set_Wifi_defualt_SSID(1);
                _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Password = r_wifi_obj.wifi[0].key;

                _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_5G_ON.IsChecked = true;
                _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_5G.Text = set_Wifi_defualt_SSID(2);
                _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Password = r_wifi_obj.wifi[0].key;

                _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_6G_ON.IsChecked = true;
                _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_6G.Text = set_Wifi_defualt_SSID(3);
                _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Password = r_wifi_obj.wifi[0].key;
            }
            else
            {
                // With smart connect off, each band is read from its own entry: 0 for 2.4G, 1 for
                // 5G and 2 for 6G. This means wifi must have at least three entries here, while
                // the shared SSID box gets the default SSID for index 0.
                _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off.IsChecked = true;

                _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_Smart.Text = set_Wifi_defualt_SSID(0);
                _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Password = r_wifi_obj.wifi[0].key;

                _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_24_ON.IsChecked = r_wifi_obj.wifi[0].radio;
                _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_24G.Text = r_wifi_obj.wifi[0].ssid;
                _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Password = r_wifi_obj.wifi[0].key;

                _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_5G_ON.IsChecked = r_wifi_obj.wifi[1].radio;
                _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_5G.Text = r_wifi_obj.wifi[1].ssid;
                _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Password = r_wifi_obj.wifi[1].key;

                _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_6G_ON.IsChecked = r_wifi_obj.wifi[2].radio;
                _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_6G.Text = r_wifi_obj.wifi[2].ssid;
                _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Password = r_wifi_obj.wifi[2].key;
            }
        }

        //Internet Wizard_WAN
        private void pt_PELRAVELRouter_Main_CheckWAN(GalreLio.check_wan_object r_obj)
        {
            // The close button is always shown and the first-wizard flag is always passed on,
            // whatever status the check returns.
            _child_InternetWizard.bWizard = isFirstWizrad;
            bt_PELRAVELRouter_InternetWizard_Close.Visibility = Visibility.Visible;

            // Status 1, 2 and 3 preselect Obtain IP, PPPoE and Fixed IP respectively and hide the
            // reconnect panel. Status 0 and any unknown value both show the reconnect panel and
            // hide the connection-type choice.
            if (r_obj.status == 1)
            {
                gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Collapsed;
                _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Visible;
                _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_Obtain_IP.IsChecked = true;
            }
            else if (r_obj.status == 2)
            {
                gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Collapsed;
                _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Visible;
                _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE.IsChecked = true;
            }
            else if (r_obj.status == 3)
            {
                gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Collapsed;
                _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Visible;
                _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_Fixed_IP.IsChecked = true;
            }
            else if (r_obj.status == 0)
            {
                gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Visible;
                _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Collapsed;
            }
            else
            {
                gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Visible;
                _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Collapsed;
            }
        }

        private void pt_PELRAVELRouter_GameLight_Block(GalreLio.default_result_obj r_setblock_obj)
        {
            Set_loadingPercent(r_setblock_obj.countdown, 0, 100, false);
        }

        private void pt_PELRAVELRouter_GameLight_Unblock(GalreLio.default_result_obj r_setblock_obj)
        {
            Set_loadingPercent(r_setblock_obj.countdown, 0, 100, false);
        }

        private void pt_PELRAVELRouter_GameLight_GetInfo(GalreLio.get_ml_obj result_Obj)
        {
            // enable is a bool, so the else-if test always holds when reached, and exactly one of
            // the two options gets checked.
            if (result_Obj.enable)
            {
                _child_GameLight.ch_PELRAVELRouter_MainPage_Content_GameLight_On.IsChecked = true;
            }
            else if (!result_Obj.enable)
            {
                _child_GameLight.ch_PELRAVELRouter_MainPage_Content_GameLight_Off.IsChecked = true;
            }
        }

        private void pt_PELRAVELRouter_MainPage_Content_GameLight_SetML(GalreLio.default_result_obj set_ml_Obj)
        {
            Set_loadingPercent(set_ml_Obj.countdown, 0, 100, false);
        }

        /// <summary>
        /// A change applied in two steps splits the progress bar: the first reply covers 0 to 50
        /// and the second covers 51 to 100.
        /// </summary>
        private void pt_PELRAVELRouter_Progress_FirstHalf(GalreLio.default_result_obj result_Obj)
        {
            Set_loadingPercent(result_Obj.countdown, 0, 50, false);
        }

        private void pt_PELRAVELRouter_Progress_SecondHalf(GalreLio.default_result_obj r_obj)
        {
            Set_loadingPercent(r_obj.countdown, 51, 100, false);
        }

        private void pt_PELRAVELRouter_MainPage_Content_Advenced_WAN_TraySetting_Get(GalreLio.get_wan_obj r_obj)
        {
            // The type selector index comes straight from wantype, so the order of items in the
            // combo box has to match the numbering the router reports.
            cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex = r_obj.wantype;
            // Every field below is read by fixed position in wantypes, so these writes run only
            // when the list has at least five entries; with fewer, the WAN boxes keep whatever
            // they showed before and only the type selector changes.
            if (r_obj.wantypes.Count >= 5)
            {
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_IP.Text = r_obj.wantypes[0].ip;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_Mask.Text = r_obj.wantypes[0].mask;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_Gateway.Text = r_obj.wantypes[0].gw;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_DNSServer_1.Text = r_obj.dns1;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_DNSServer_2.Text = r_obj.dns2;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MTUSetting.Text = r_obj.wantypes[0].mtu.ToString();
                // An all-zero clone MAC is shown as an empty box rather than as the zero address;
                // any other value is shown as received. The same rule is used for every connection
                // type below.
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MAC.Text = r_obj.clonemac != "00:00:00:00:00:00" ? r_obj.clonemac : "";

                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_HostName.Text = r_obj.wantypes[1].hostname;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_DNSServer_1.Text = r_obj.dns1;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_DNSServer_2.Text = r_obj.dns2;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MTUSetting.Text = r_obj.wantypes[1].mtu.ToString();
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MAC.Text = r_obj.clonemac != "00:00:00:00:00:00" ? r_obj.clonemac : "";

                // A true addressmode selects the second entry of the address-mode box and false
                // selects the first; the L2TP and PPTP sections below map it the same way.
                _child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_AddressMode.SelectedIndex = r_obj.wantypes[2].addressmode == true ? 1 : 0;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_IP.Text = r_obj.wantypes[2].ip;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_UserName.Text = r_obj.wantypes[2].username;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_Password.Text = r_obj.wantypes[2].password;
                _child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode.SelectedIndex = r_obj.wantypes[2].connectiontrigger;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OnDemand.Text = r_obj.wantypes[2].idletime.ToString();
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_DNSServer_1.Text = r_obj.dns1;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_DNSServer_2.Text = r_obj.dns2;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_MTUSetting.Text = r_obj.wantypes[2].mtu.ToString();
                // This line writes the DHCP MAC box a second time with the same clone MAC value,
                // and no PPPoE MAC box is set anywhere in this method.
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MAC.Text = r_obj.clonemac != "00:00:00:00:00:00" ? r_obj.clonemac : "";

                // The L2TP server IP box and the L2TP IP box below are both filled from the same
                // ip field of this entry. The PPTP section does the same with its entry.
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_L2TPServerIP.Text = r_obj.wantypes[3].ip;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_UserName.Text = r_obj.wantypes[3].username;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Password.Text = r_obj.wantypes[3].password;
                _child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_AddressMode.SelectedIndex = r_obj.wantypes[3].addressmode == true ? 1 : 0;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_IP.Text = r_obj.wantypes[3].ip;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Mask.Text = r_obj.wantypes[3].mask;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Gateway.Text = r_obj.wantypes[3].gw;
                _child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode.SelectedIndex = r_obj.wantypes[3].connectiontrigger;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OnDemand.Text = r_obj.wantypes[3].idletime.ToString();
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNSServer_1.Text = r_obj.dns1;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNSServer_2.Text = r_obj.dns2;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MTUSetting.Text = r_obj.wantypes[3].mtu.ToString();
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MAC.Text = r_obj.clonemac != "00:00:00:00:00:00" ? r_obj.clonemac : "";

                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_PPTPServerIP.Text = r_obj.wantypes[4].ip;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_UserName.Text = r_obj.wantypes[4].username;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Password.Text = r_obj.wantypes[4].password;
                _child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_AddressMode.SelectedIndex = r_obj.wantypes[4].addressmode == true ? 1 : 0;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_IP.Text = r_obj.wantypes[4].ip;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Mask.Text = r_obj.wantypes[4].mask;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Gateway.Text = r_obj.wantypes[4].gw;
                _child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode.SelectedIndex = r_obj.wantypes[4].connectiontrigger;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OnDemand.Text = r_obj.wantypes[4].idletime.ToString();
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNSServer_1.Text = r_obj.dns1;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNSServer_2.Text = r_obj.dns2;
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MTUSetting.Text = r_obj.wantypes[4].mtu.ToString();
                _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MAC.Text = r_obj.clonemac != "00:00:00:00:00:00" ? r_obj.clonemac : "";
            }
        }

        private void pt_PELRAVELRouter_MainPage_Content_Advenced_WAN_Port_Forwarding_Set(GalreLio.default_result_obj r_obj)
        {
            Set_loadingPercent(r_obj.countdown, 0, 100, false);
        }

        private void pt_PELRAVELRouter_MainPage_Content_Advenced_WAN_Port_Forwarding_Get(GalreLio.get_port_forwarding_obj r_obj)
        {
            // If the scroll viewer is null, control falls to the else branch, and that branch sets
            // the same viewer's Visibility.
            if ((r_obj.rule.Count > 0) && sv_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent != null)
            {
                sv_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Visibility = Visibility.Visible;
                gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_MSG.Visibility = Visibility.Collapsed;

                // The pending-delete ids are cleared together with the rows, so an id can never
                // point at a row that has been rebuilt from fresh router data.
                PortForwarding_Child_Delete_id.Clear();
                gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Clear();

                for (int i = 0; i < r_obj.rule.Count; i++)
                {
                    FENRAVIKRouter_PortForwarding_Child child = new FENRAVIKRouter_PortForwarding_Child(this);
                    // index and the top margin are both taken from the child count before this row
                    // is added, so rows stack every 105 units. For example, the third rule gets
                    // index 2 and a top margin of 210, and after it is added the parent height
                    // becomes 315.
                    child.index = gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Count;
                    child.Margin = new Thickness(0, 105 * gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Count, 0, 0);
                    child.ch_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_OnOff.IsChecked = r_obj.rule[i].enable;
                    child.id = r_obj.rule[i].id;
                    child.tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_RuleName.Text = r_obj.rule[i].name;
                    child.tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_IP.Text = r_obj.rule[i].ip;

                    int iAction = -1;

                    if (r_obj.rule[i].target == "ACCEPT")
                    {
                        iAction = 0;
                    }
                    else if (r_obj.rule[i].target == "DROP")
                    {
                        iAction = 1;
                    }

                    // The router's protocol value is shifted down by one to use as a zero-based
                    // list index, so a protocol of 1 maps to index 0. iAction is 0 for ACCEPT and
                    // 1 for DROP; any other target leaves it at -1, so a new target string needs a
                    // branch added here.
                    child.setValue(r_obj.rule[i].protocol - 1, r_obj.rule[i].external_port, r_obj.rule[i].internal_port, iAction);
                    gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Add(child);
                    gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Height = 105 * gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Count;
                }
            }
            else
            {
                // With no rules, the list is emptied and hidden, and the empty-list message is
                // shown in its place.
                PortForwarding_Child_Delete_id.Clear();
                gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Clear();

                sv_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_MSG.Visibility = Visibility.Visible;
            }
        }

        #region >>> Menu Dialog <<<
        /// <summary>
        /// The login and access replies pass true as the last argument to Set_loadingPercent, while
        /// every other countdown in this file passes false.
        /// </summary>
        private void pt_PELRAVELRouter_MainPage_Content_LoginAuthentication_Access_SetParse(GalreLio.default_result_obj r_obj)
        {
            Set_loadingPercent(r_obj.countdown, 0, 100, true);
        }

        private void pt_PELRAVELRouter_MainPage_Content_LoginAuthentication_Access_SetOn(GalreLio.default_result_obj r_obj)
        {
            Set_loadingPercent(r_obj.countdown, 0, 100, true);
        }

        private void pt_PELRAVELRouter_MainPage_Content_LoginAuthentication_Access_SetOff(GalreLio.default_result_obj r_obj)
        {
            Set_loadingPercent(r_obj.countdown, 0, 100, true);
        }

        private void pt_PELRAVELRouter_MainPage_Content_LoginAuthentication_Access_UnBlockSSHSet(GalreLio.default_result_obj r_obj)
        {
            Set_loadingPercent(r_obj.countdown, 0, 100, true);
        }

        //Parental Control
        private void pt_PELRAVELRouter_MainPage_Content_Advenced_Parental_Control_Filters_Get(GalreLio.get_parental_obj r_obj)
        {
            // The client dropdown is rebuilt from the current connected-client list on every
            // refresh, with each entry shown as "name (mac)". Entries therefore follow the
            // dictionary's enumeration order.
            _child_ParentalControl_Filters.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_ClientName.Items.Clear();
            for (int i = 0; i < dConnectedClientList.Count; i++)
            {
                _child_ParentalControl_Filters.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_ClientName.Items.Add(dConnectedClientList.ElementAt(i).Value.name + " (" + dConnectedClientList.ElementAt(i).Value.mac + ")");
            }

            if (r_obj.enable)
            {
                _child_ParentalControl_Filters.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_On.IsChecked = true;
            }
            else
            {
                _child_ParentalControl_Filters.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Off.IsChecked = true;
            }

            // A null rule list is handled the same way as an empty one: the rows are cleared and
            // the height is reset to 0.
            if(r_obj.rule != null)
            { 
                if ((r_obj.rule.Count > 0) && _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Content != null)
                {
                    _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Content.Visibility = Visibility.Visible;
                    _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Clear();

                    for (int i = 0; i < r_obj.rule.Count; i++)
                    {

                        FENRAVIKRouter_ParentControlFilter_Child child = new FENRAVIKRouter_ParentControlFilter_Child(_child_ParentalControl_Filters);
                        child.index = _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Count;
                        // Filter rows stack every 425 units, using the same count-before-add rule
                        // as the port-forwarding list. The parent height is set once, after the
                        // loop, to 425 times the number of rows.
                        child.Margin = new Thickness(0, 425 * _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Count, 0, 0);
                        child.setValue(r_obj.rule[i].mac, r_obj.rule[i].name);
                        child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Adult_OnOff.IsChecked = r_obj.rule[i].adult;
                        child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Illegal_OnOff.IsChecked = r_obj.rule[i].illegal;
                        child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Gamble_OnOff.IsChecked = r_obj.rule[i].gamble;
                        child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Malicious_OnOff.IsChecked = r_obj.rule[i].malicious;
                        child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Violence_OnOff.IsChecked = r_obj.rule[i].violence;
                        child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Game_OnOff.IsChecked = r_obj.rule[i].game;

                        _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Add(child);
                    }
                    _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Height = 425 * _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Count;
                }
                else
                {
                    _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Clear();
                    _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Height = 0;

                    // When there are no rules, the content area is hidden only if filtering is
                    // off. When filtering is on, the empty area stays visible, presumably so rules
                    // can still be added.
                    if (!r_obj.enable)
                        _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Content.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Clear();
                _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Height = 0;

                if (!r_obj.enable)
                    _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Content.Visibility = Visibility.Collapsed;
            }
        }
        //Parental Control
        #endregion // >>> Menu Dialog <<<
    }
}
