using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using GalreLio;
using static GalreLio.GalreLio;

namespace NorraNor
{
    /// <summary>
    /// The settings pages' fillers: API_Query_Loading hands each page's router reply to its
    /// filler on the UI thread. Moved here from the files that stay out of the build.
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        private void paser_pelravel_router_get_WiFi_2(GalreLio.get_wifi_obj r_getwifi_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name, false);

            base.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Get_childWifi_Init(r_getwifi_obj);
            }));
        }

        private void paser_pelravel_router_get_multiple_wifi_2(GalreLio.get_multiple_wifi_obj r_obj)
        {
            base.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Get_childMultiple_Wifi_Init(r_obj);
            }));
        }

        private void paser_pelravel_router_get_guest_network_2(GalreLio.get_guest_wifi_obj r_getwifi_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name, false);
            base.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Get_childGuest_Wifi_Init(r_getwifi_obj);
            }));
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

        /// <summary>
        /// Rebuilds the time-schedule page from r_obj. It touches controls directly, so it must
        /// run on the UI thread.
        /// </summary>
        private void pt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Get(GalreLio.get_timeschedule_obj r_obj)
        {
            // The combo box is cleared first so repeated refreshes do not duplicate entries.
            // Items read "name (mac)" in the dictionary's enumeration order.
            _child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.Items.Clear();
            for (int i = 0; i < dConnectedClientList.Count; i++)
            {
                _child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.Items.Add(System.Linq.Enumerable.ElementAt(dConnectedClientList, i).Value.name + " (" + System.Linq.Enumerable.ElementAt(dConnectedClientList, i).Value.mac + ")");
            }
            // Exactly one of the On/Off radio buttons is set from enable.
            if (r_obj.enable)
            {
                _child_ParentalControl_TimeSchedule.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_On.IsChecked = true;
            }
            else
            {
                _child_ParentalControl_TimeSchedule.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Off.IsChecked = true;
            }
            // Rows are rebuilt only when the device returned at least one rule.
            if (r_obj.rule != null && r_obj.rule.Count > 0 && _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Content != null)
            {
                _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Content.Visibility = System.Windows.Visibility.Visible;
                _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Clear();
                for (int i = 0; i < r_obj.rule.Count; i++)
                {
                    FENRAVIKRouter_PC_TimeSchedule_Child child = new FENRAVIKRouter_PC_TimeSchedule_Child(this);
                    // Index and top margin are taken from the child count before Add. The i-th
                    // rule gets index i and sits 105 px below the previous one, so the third
                    // rule has index 2 and margin 210.
                    child.index = _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Count;
                    child.Margin = new System.Windows.Thickness(0.0, 105.0 * _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Count, 0.0, 0.0);
                    child.setValue(r_obj.rule[i].mac, r_obj.rule[i].name);
                    child.setBlockTime(r_obj.rule[i].enable);
                    child.schedule = r_obj.rule[i].schedule;
                    _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Add(child);
                }
                // The panel height fits all rows: 4 rules give 420.
                _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Height = 105.0 * _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Count;
            }
            else
            {
                // With no rules the rows are removed, and the content grid's visibility is
                // left as it was.
                _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Clear();
            }
        }

        /// <summary>
        /// Modes 1 to 4 turn AI QoS on and select one sub-mode. Any other value, including 0
        /// and 5, shows Off.
        /// </summary>
        private void pt_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Get(GalreLio.status_result_obj r_status_obj)
        {
            if ((r_status_obj.mode >= 1 && r_status_obj.mode <= 4))
            {
                _child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_On.IsChecked = true;
                if (r_status_obj.mode == 1)
                {
                    _child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Advenced_QoS_AIQoS_Mode_ai.IsChecked = true;
                    return;
                }
                if (r_status_obj.mode == 2)
                {
                    _child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Advenced_QoS_AIQoS_Mode_gaming.IsChecked = true;
                    return;
                }
                if (r_status_obj.mode == 3)
                {
                    _child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Advenced_QoS_AIQoS_Mode_streaming.IsChecked = true;
                    return;
                }
                if (r_status_obj.mode == 4)
                {
                    _child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Advenced_QoS_AIQoS_Mode_WFH.IsChecked = true;
                    return;
                }
            }
            else
            {
                _child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Off.IsChecked = true;
            }
        }

        private void Show_TraditionalQoS_Setting(GalreLio.get_traditional_qos_obj r_status_obj)
        {
            var setting = _child_TraditonalQos_Setting;

            setting.sv_PELRAVELRouter_MainPage_Content_QoS_TraditionalQoS_Parent.ScrollToTop();
            setting.cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ClientName.Items.Clear();
            // The client dropdown is rebuilt from the current connected-client list each time the
            // QoS settings are shown.
            foreach (KeyValuePair<int, ClientInfo> client in dConnectedClientList)
            {
                setting.cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ClientName.Items.Add(client.Value.name + " (" + client.Value.mac + ")");
            }

            if (r_status_obj.enable)
                setting.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_On.IsChecked = true;
            else
                setting.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Off.IsChecked = true;

            setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_UploadBandwidth.Text = r_status_obj.upload.ToString();
            setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_DownloadBandwidth.Text = r_status_obj.download.ToString();
            setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_High_percentage.Text = r_status_obj.high.ToString();
            setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Medium_percentage.Text = r_status_obj.medium.ToString();
            setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Low_percentage.Text = r_status_obj.low.ToString();

            // Pending deletions are cleared together with the rows, so a refresh discards deletes
            // that were not saved.
            TraditionalQoS_Child_Delete_mac.Clear();
            var parent = setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent;
            parent.Children.Clear();

            if (r_status_obj.rule != null && r_status_obj.rule.Count > 0)
            {
                foreach (var rule in r_status_obj.rule)
                {
                    FENRAVIKRouter_TraditionalQoS_Child child = new FENRAVIKRouter_TraditionalQoS_Child(this);
                    // Each row takes its position as its index and sits 105 units below the
                    // previous one; for the third rule the index is 2, the top margin is 210, and
                    // the parent height becomes 315.
                    child.index = parent.Children.Count;
                    child.Margin = new Thickness(0, 105 * parent.Children.Count, 0, 0);
                    // Priority is passed as priority minus 1, so a router priority of 1 becomes 0.
                    child.setValue(rule.mac, rule.name, rule.priority - 1);
                    parent.Children.Add(child);
                    parent.Height = 105 * parent.Children.Count;
                }
            }
        }

        /// <summary>
        /// Fills the bandwidth limiter page from one reply. It touches WPF controls, so it must run
        /// on the UI thread.
        /// </summary>
        private void Show_BandwidthLimiter_Setting(GalreLio.get_bandwidth_limiter_obj r_status_obj)
        {
            _child_Qos_BandwidthLimiter.cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.Items.Clear();
            for (int a = 0; a < dConnectedClientList.Count; ++a)
            {
                _child_Qos_BandwidthLimiter.cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.Items.Add(dConnectedClientList.ElementAt(a).Value.name + " (" + dConnectedClientList.ElementAt(a).Value.mac + ")");
            }

            if (r_status_obj.enable)
            {
                _child_Qos_BandwidthLimiter.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_On.IsChecked = true;
            }
            else
            {
                _child_Qos_BandwidthLimiter.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Off.IsChecked = true;
            }

            // The entry fields start at "0" on every load; each saved rule's upload and
            // download go to its own row through setBandwidth.
            _child_Qos_BandwidthLimiter.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_UploadBandwidth.Text = "0";
            _child_Qos_BandwidthLimiter.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_DownloadBandwidth.Text = "0";

            if (r_status_obj.rule != null && r_status_obj.rule.Count > 0)
            {
                // Old rows are removed only when the reply has rules. With a null or empty
                // list, the rows already shown are left as they are.
                _child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Clear();
                for (int h = 0; h < r_status_obj.rule.Count; h++)
                {
                    FENRAVIKRouter_BandwidthLimiter_Child our_child = new FENRAVIKRouter_BandwidthLimiter_Child(this);

                    our_child.index = _child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count;
                    our_child.Margin = new Thickness(0, 105 * _child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count, 0, 0);
                    our_child.setValue(r_status_obj.rule[h].mac, r_status_obj.rule[h].name);
                    our_child.setBandwidth(r_status_obj.rule[h].upload, r_status_obj.rule[h].download);
                    _child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Add(our_child);

                }
                // Height is set once after the loop at 105 per row, so 4 rows give 420.
                _child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Height = 105 * _child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count;

                // At 32 or more rows the Add button is collapsed.
                if (_child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count >= 32)
                {
                    _child_Qos_BandwidthLimiter.bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Add.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Reads the device mode and checks the Operation Mode page's router or AP choice to match;
        /// a failed read logs out.
        /// </summary>
        private void API_Refresh_OpMode(object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                get_opmode_object r_status_obj = galreLio.cmd_get_opmode();

                if (r_status_obj.result == return_code.NO_ERROR)
                {
                    this.Dispatcher.BeginInvoke(new Action(delegate ()
                    {
                        // Only one of the two radio buttons is set, so a false router flag selects
                        // AP mode.
                        if (r_status_obj.router)
                        {
                            _child_Administration_OpMode.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_RouterMode.IsChecked = true;
                        }
                        else
                        {
                            _child_Administration_OpMode.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_APMode.IsChecked = true;
                        }
                    }));
                }
                else
                {
                    throw new Exception("cmd_get_opmode failed!");
                }
            }
            catch (Exception exc)
            {
                CS_CommonAPI.Log.LibLogWriter(exc.Message);
                this.Dispatcher.BeginInvoke(new Action(delegate () { Logout(false); }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }));
            }
        }

        /// <summary>
        /// Reads the router's status into the System Management page (its device name); a failed
        /// read logs out.
        /// </summary>
        private void API_Refresh_AccountInfo(object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate () 
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }
                ));

                status_result_obj obj = galreLio.cmd_get_status();

                if (obj.result == return_code.NO_ERROR)
                {
                    this.Dispatcher.BeginInvoke(new Action(delegate ()
                    {
                        _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_DeviceName.Text = obj.devicename;
                    }));
                }
                else
                {
                    throw new Exception("cmd_get_status failed!");
                }
            }
            catch (Exception e)
            {
                CS_CommonAPI.Log.LibLogWriter(e.Message);
                this.Dispatcher.BeginInvoke(new Action(delegate () { Logout(false); }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }
                ));
            }
        }

        /// <summary>
        /// Loads the reboot schedule into the page; an unsuccessful result is ignored and leaves
        /// the page unchanged rather than logging out.
        /// </summary>
        private void API_Refresh_RebootSchedule(object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate () 
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                get_rebootschedule_object r_obj = galreLio.iapi_get_restore_default();

                if (r_obj.result == return_code.NO_ERROR)
                {
                    this.Dispatcher.BeginInvoke(new Action(delegate () 
                    {
                        if (r_obj.enable)
                        {
                            _child_Administration_RestoreDef.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_ScheduleReboot_On.IsChecked = true;
                        }
                        else
                        {
                            _child_Administration_RestoreDef.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_ScheduleReboot_Off.IsChecked = true;
                        }

                        // The router hour runs from 0 to 23. Hours 0 to 11 select AM with the same
                        // index, and 12 to 23 select PM minus 12: 15 becomes PM index 3, and 12
                        // becomes PM index 0.
                        if (r_obj.hour < 12)
                        {
                            _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_AMPM.SelectedIndex = 0;
                            _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_HH.SelectedIndex = r_obj.hour;
                        }
                        else
                        {
                            _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_AMPM.SelectedIndex = 1;
                            _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_HH.SelectedIndex = r_obj.hour - 12;
                        }

                        // Minute and weekday are used directly as indexes, so the combo item order
                        // must match the router's values.
                        _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_mm.SelectedIndex = r_obj.minute;
                        // Repeat mode and month day come 1-based from the router and are shifted
                        // to 0-based indexes, so month day 15 selects index 14. Values of 0 or less
                        // fall back to index 0.
                        _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_Repeat.SelectedIndex = (r_obj.mode > 0) ? r_obj.mode - 1 : 0;
                        _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_WeekDay.SelectedIndex = r_obj.weekday;
                        _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_MounthDay.SelectedIndex = (r_obj.monthday > 0) ? r_obj.monthday - 1 : 0;
                    }));
                }
            }
            catch (Exception exc)
            {
                CS_CommonAPI.Log.LibLogWriter(exc.Message);
                this.Dispatcher.BeginInvoke(new Action(delegate () { Logout(false); }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }
                ));
            }
        }

        /// <summary>
        /// Reads the system log setting and the log itself into the System Log page; only exceptions
        /// log out, not an unsuccessful result.
        /// </summary>
        private void API_Cmd_Get_Syslog(object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate () 
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }
                ));

                get_syslog_object r_obj = galreLio.iapi_get_syslog_setting();

                if (r_obj.result == return_code.NO_ERROR)
                {
                    this.Dispatcher.BeginInvoke(new Action(delegate () 
                    {
                        if (r_obj.enable)
                        {
                            _child_Administration_SystemLog.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_On.IsChecked = true;
                        }
                        else
                        {
                            _child_Administration_SystemLog.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Off.IsChecked = true;
                        }

                        _child_Administration_SystemLog.tbx_PELRAVELRouter_MainPage_Content_Administration_SystemLog_SysLogIp.Text = r_obj.ip;
                    }));
                }

                // The log itself is fetched even when the setting could not be read.
                string sResult = galreLio.cmd_get_syslog_result();
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                        _child_Administration_SystemLog.tb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_result.Text = sResult;
                }
                ));
            }
            catch (Exception e)
            {
                CS_CommonAPI.Log.LibLogWriter(e.Message);
                this.Dispatcher.BeginInvoke(new Action(delegate () { Logout(false); }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }
                ));
            }
        }

        /// <summary>
        /// Factory reset; on success the session ends with a reset notice.
        /// </summary>
        private void API_Query_Load_Default(object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                default_result_obj r_obj = galreLio.iapi_set_restore_default_load_def();

                if (r_obj.result == return_code.NO_ERROR)
                {
                    // Loading defaults is followed by an explicit reboot, 50 ms apart, so the
                    // defaults are applied by a restart.
                    Thread.Sleep(50);
                    galreLio.iapi_set_restore_default_reboot();
                    if (r_obj.countdown > 0)
                    {
                        Thread.Sleep(r_obj.countdown * 1000);
                    }

                    // A fixed extra 30 s after the device countdown gives the device time to come
                    // back before returning to login.
                    Thread.Sleep(30000);

                    this.Dispatcher.BeginInvoke(new Action(delegate () 
                    {
                        Logout(false);
                        InvalidMessageShow((string)FindResource("ch_PELRAVELRouter_MainPage_Info_TopBtn_FactResetBtn_Result"), 0);
                    }));
                }
                else
                {
                    throw new Exception("cmd_set_default failed!");
                }
            }
            catch (Exception exc)
            {
                CS_CommonAPI.Log.LibLogWriter(exc.Message);
                this.Dispatcher.BeginInvoke(new Action(delegate () { Logout(false); }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }));
            }
        }

        /// <summary>
        /// Restarts the device; on success the session ends with a reboot notice.
        /// </summary>
        private void API_Cmd_SystemReboot(object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                default_result_obj r_obj = galreLio.iapi_set_restore_default_reboot();
                if (r_obj.result == return_code.NO_ERROR)
                {
                    if (r_obj.countdown > 0)
                    {
                        Thread.Sleep(r_obj.countdown * 1000);
                    }

                    // Same fixed 30 s wait as the factory reset before logging out.
                    Thread.Sleep(30000);

                    this.Dispatcher.BeginInvoke(new Action(delegate ()
                    {
                        Logout(false);
                        InvalidMessageShow((string)FindResource("ch_PELRAVELRouter_MainPage_Info_TopBtn_RebootBtn_Result"), 0);
                    }));
                }
                else
                {
                    throw new Exception("cmd_set_reboot failed!");
                }
            }
            catch (Exception exc)
            {
                CS_CommonAPI.Log.LibLogWriter(exc.Message);
                this.Dispatcher.BeginInvoke(new Action(delegate () { Logout(false); }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }));
            }
        }
    }
}
