/*
 * Validates and saves the WAN connection settings in the main window's Advanced section, reloads
 * or saves port-forwarding data, opens the overlay for adding a port-forwarding entry, and
 * switches which connection-type panel is shown. The connection-type combo's index drives two
 * things: which validation branch the WAN Save handler runs, and which panel the selection handler
 * shows. Both must keep the same order: 0 STATIC, 1 DHCP, 2 PPPoE, 3 L2TP, 4 PPTP. Field values
 * are read from the text boxes and combos of the _child_WanSetting control. Checks stop at the
 * first bad field and show its message, and only when every check passes is API_Query_Loading
 * called with a key naming the action. Most handlers first confirm that the XAML elements they use
 * exist, so an event raised before those fields are assigned does nothing.
 */
namespace UC_Dynamic
{
    using CS_UC_API;
    using Microsoft.Win32;
    using System.Management;
    using System.Media;
    using System.Runtime.InteropServices.WindowsRuntime;
    using System.Web.Script.Serialization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Threading;
    using UC_Advance;
    using UC_Products_Function;

    public partial class NorraNor_MainWindow : UserControl
    {
        #region -- 畫面切換區 --

        #region -- Content -> Advenced -> WAN_WANSetting --

        /// <summary>
        /// Checks the fields of the selected connection type in a fixed top-to-bottom order and
        /// only then asks API_Query_Loading to save with the Save button's key. Each failed check
        /// shows InvalidMessageShow with that field's resource string and returns at once, so the
        /// user sees one message per click and no save request is sent. An index outside 0–4
        /// matches no branch, so no field is checked before the save call.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Save_Click(object sender, RoutedEventArgs e)
        {
            // Both the WAN setting grid and the port-forwarding grid must exist, otherwise the
            // click is ignored entirely, including the save.
            if ((gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting != null) && (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding != null))
            {
                // STATIC branch: the IP, mask, gateway and first DNS server are required and must
                // each pass IsIPAddress, so an empty box fails here.
                if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 0)
                {
                    // The resource key passed to FindResource matches the text box name with "tbx"
                    // shortened to "tb", so a renamed box needs its string key renamed too, or
                    // FindResource fails to find it.
                    if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_IP.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_IP").ToString()); return; }
                    if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_Mask.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_Mask").ToString()); return; }
                    if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_Gateway.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_Gateway").ToString()); return; }
                    if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_DNSServer_1.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_DNSServer_1").ToString()); return; }
                    // The second DNS server is optional: the empty-string test short-circuits, so
                    // "" passes and only non-empty text is run through IsIPAddress. Whitespace
                    // alone is not "" and still goes to IsIPAddress.
                    if (!(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_DNSServer_2.Text == "") && !IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_DNSServer_2.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_DNSServer_2").ToString()); return; }
                    // The MTU text must pass IsNumerical with the values 1500 and 1300. PPPoE uses
                    // 1492 and L2TP/PPTP use 1400, each with the same 1300, so changing one type's
                    // pair does not change the others.
                    if (!IsNumerical(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MTUSetting.Text, 1500, 1300)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MTUSetting").ToString()); return; }
                    // An optional MAC override follows the same pattern as the second DNS: empty
                    // is accepted, anything else must pass IsMACAddress. This is the last STATIC
                    // check before the save call.
                    if (!(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MAC.Text == "") && !IsMACAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MAC.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MAC").ToString()); return; }                    
                }
                else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 1)
                {
                    // DHCP branch: no IP, mask or gateway is checked, but the first DNS server is
                    // still required and must pass IsIPAddress.
                    if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_DNSServer_1.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_DNSServer_1").ToString()); return; }
                    if (!(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_DNSServer_2.Text == "") && !IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_DNSServer_2.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_DNSServer_2").ToString()); return; }
                    if (!IsNumerical(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MTUSetting.Text, 1500, 1300)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MTUSetting").ToString()); return; }
                    if (!(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MAC.Text == "") && !IsMACAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MAC.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MAC").ToString()); return; }
                    // The host name is optional; when filled it must pass IsAccountName, the only
                    // place in this handler that uses that check.
                    if (!(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_HostName.Text == "") && !IsAccountName(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_HostName.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_HostName").ToString()); return; }
                }
                else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 2)
                {
                    // PPPoE branch: its own IP is checked only when the address-mode combo is at
                    // index 1. With any other index the IP box is not looked at, even if it holds
                    // text.
                    if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_AddressMode.SelectedIndex == 1) { if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_IP.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_IP").ToString()); return; } }
                    // User name and password must pass IsASCII. Their messages use the shared
                    // STR_User_Name and STR_Password keys rather than PPPoE-specific ones; the
                    // L2TP and PPTP branches use the same keys.
                    if (!IsASCII(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_UserName.Text)) { InvalidMessageShow(FindResource("STR_User_Name").ToString()); return; }
                    if (!IsASCII(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_Password.Text)) { InvalidMessageShow(FindResource("STR_Password").ToString()); return; }
                    // The on-demand value is checked only when the operation-mode combo is at
                    // index 1, with 0 passed for both IsNumerical arguments. Its error uses the
                    // OperationMode string key, not an OnDemand one.
                    if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode.SelectedIndex == 1) { if (!IsNumerical(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OnDemand.Text, 0, 0)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode").ToString()); return; } }
                    if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_DNSServer_1.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_DNSServer_1").ToString()); return; }
                    if (!(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_DNSServer_2.Text == "") && !IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_DNSServer_2.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_DNSServer_2").ToString()); return; }
                    // PPPoE's MTU check passes 1492 and 1300, unlike the 1500 used by STATIC and
                    // DHCP.
                    if (!IsNumerical(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_MTUSetting.Text, 1492, 1300)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_MTUSetting").ToString()); return; }
                    if (!(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_MAC.Text == "") && !IsMACAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_MAC.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_MAC").ToString()); return; }
                }
                else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 3)
                {
                    // L2TP branch: the server IP is always required, whatever the address mode.
                    if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_L2TPServerIP.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_L2TPServerIP").ToString()); return; }
                    if (!IsASCII(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_UserName.Text)) { InvalidMessageShow(FindResource("STR_User_Name").ToString()); return; }
                    if (!IsASCII(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Password.Text)) { InvalidMessageShow(FindResource("STR_Password").ToString()); return; }
                    // With address mode at index 1, the IP, mask, gateway and first DNS become
                    // required and the second DNS optional, mirroring the STATIC branch. Under any
                    // other index none of these five boxes is checked.
                    if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_AddressMode.SelectedIndex == 1)
                    {
                        if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_IP.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_IP").ToString()); return; }
                        if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Mask.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Mask").ToString()); return; }
                        if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Gateway.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Gateway").ToString()); return; }
                        if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNSServer_1.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNSServer_1").ToString()); return; }
                        if (!(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNSServer_2.Text == "") && !IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNSServer_2.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNSServer_2").ToString()); return; }
                    }
                    // Same on-demand rule as PPPoE: checked only at operation-mode index 1, with
                    // both IsNumerical arguments 0.
                    if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode.SelectedIndex == 1) { if (!IsNumerical(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OnDemand.Text, 0, 0)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode").ToString()); return; } }
                    // L2TP's MTU check passes 1400 and 1300, the same pair as PPTP.
                    if (!IsNumerical(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MTUSetting.Text, 1400, 1300)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MTUSetting").ToString()); return; }
                    if (!(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MAC.Text == "") && !IsMACAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MAC.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MAC").ToString()); return; }
                }
                else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 4)
                {
                    // PPTP branch: it repeats the L2TP checks field for field, reading the PPTP
                    // boxes and PPTP resource keys, so a rule changed in one of the two branches
                    // should be checked against the other.
                    if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_PPTPServerIP.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_PPTPServerIP").ToString()); return; }
                    if (!IsASCII(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_UserName.Text)) { InvalidMessageShow(FindResource("STR_User_Name").ToString()); return; }
                    if (!IsASCII(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Password.Text)) { InvalidMessageShow(FindResource("STR_Password").ToString()); return; }
                    // As with L2TP, the address fields are validated only when the address-mode
                    // combo is at index 1.
                    if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_AddressMode.SelectedIndex == 1)
                    {
                        if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_IP.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_IP").ToString()); return; }
                        if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Mask.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Mask").ToString()); return; }
                        if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Gateway.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Gateway").ToString()); return; }
                        if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNSServer_1.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNSServer_1").ToString()); return; }
                        if (!(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNSServer_2.Text == "") && !IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNSServer_2.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNSServer_2").ToString()); return; }
                    }
                    if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode.SelectedIndex == 1) { if (!IsNumerical(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OnDemand.Text, 0, 0)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode").ToString()); return; } }
                    // PPTP's MTU check passes 1400 and 1300. The optional MAC check below is the
                    // last one before the shared save call that follows the whole if/else chain.
                    if (!IsNumerical(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MTUSetting.Text, 1400, 1300)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MTUSetting").ToString()); return; }
                    if (!(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MAC.Text == "") && !IsMACAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MAC.Text)) { InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MAC").ToString()); return; }                    
                }

                // API_Query_Loading                
                API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Save");                
            }
        }

        #endregion

        #region -- Content -> Advenced -> WAN_PortForwarding --        

        /// <summary>
        /// Cancel discards nothing locally. It calls API_Query_Loading with the key of the
        /// port-forwarding radio button rather than a Cancel key, so whatever that key triggers
        /// when the page is selected runs again.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Same two-grid guard as the Save handlers: if either grid is missing, the click does
            // nothing.
            if ((gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting != null) && (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding != null))
            {
                // API_Query_Loading                
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding");
            }
        }

        /// <summary>
        /// Opens the add-entry overlay, creating it on first use and reusing the same instance on
        /// later clicks, so any state it holds carries over between openings.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Add_Click(object sender, RoutedEventArgs e)
        {
            // Lazy creation: the overlay is built only once and receives this window, and
            // _child_WanPortForwarding_Add stays set afterwards, so this block runs a single time.
            if (_child_WanPortForwarding_Add == null)
            {
                _child_WanPortForwarding_Add = new FENRAVIKRouter_WanPortForwarding_Add(this);
                // The overlay is added to the main page grid rather than to the port-forwarding
                // grid, so it can sit over the whole page instead of just that section.
                gr_PELRAVELRouter_MainPage.Children.Add(_child_WanPortForwarding_Add);
                // Column 0 spanning 4 columns and row 0 spanning 2 rows place the overlay over
                // that cell range of gr_PELRAVELRouter_MainPage; if the grid's layout changes,
                // these spans must change with it.
                Grid.SetColumn(_child_WanPortForwarding_Add, 0);
                Grid.SetColumnSpan(_child_WanPortForwarding_Add, 4);
                Grid.SetRow(_child_WanPortForwarding_Add, 0);
                Grid.SetRowSpan(_child_WanPortForwarding_Add, 2);
            }
            if (_child_WanPortForwarding_Add != null)
            {
                // Reopening only makes the overlay's inner grid visible; nothing here clears its
                // fields, so values left from the last opening remain.
                _child_WanPortForwarding_Add.gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Add.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Saves the port-forwarding settings by calling API_Query_Loading with the Save button's
        /// key. No field checks are done here, unlike the WAN Save handler.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Save_Click(object sender, RoutedEventArgs e)
        {
            if ((gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting != null) && (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding != null))
            {
                // API_Query_Loading                
                API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Save");
            }
        }

        #endregion

        #endregion

        #region -- 內容變動區 --

        #region -- Content -> Advenced -> WAN_WANSetting --

        /// <summary>
        /// Shows only the panel for the selected connection type and collapses the other four, so
        /// exactly one panel is visible for indexes 0–4. For example, index 3 makes the L2TP panel
        /// visible and collapses STATIC, DHCP, PPPoE and PPTP.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The guard covers early events: the combo field, its items and _child_WanSetting may
            // not exist yet, and a selection change seen then is dropped without changing any
            // panel.
            if ((cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type != null) && (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.Items.Count > 0) && (_child_WanSetting != null))
            {
                // An index of -1 (no selection) matches no branch and leaves whatever panels were
                // visible unchanged.
                if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 0)
                {
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_STATIC.Visibility = Visibility.Visible;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_DHCP.Visibility = Visibility.Collapsed;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_PPPoE.Visibility = Visibility.Collapsed;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_L2TP.Visibility = Visibility.Collapsed;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_PPTP.Visibility = Visibility.Collapsed;                    
                }
                else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 1)
                {
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_STATIC.Visibility = Visibility.Collapsed;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_DHCP.Visibility = Visibility.Visible;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_PPPoE.Visibility = Visibility.Collapsed;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_L2TP.Visibility = Visibility.Collapsed;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_PPTP.Visibility = Visibility.Collapsed;
                }
                else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 2)
                {
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_STATIC.Visibility = Visibility.Collapsed;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_DHCP.Visibility = Visibility.Collapsed;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_PPPoE.Visibility = Visibility.Visible;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_L2TP.Visibility = Visibility.Collapsed;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_PPTP.Visibility = Visibility.Collapsed;
                }
                else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 3)
                {
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_STATIC.Visibility = Visibility.Collapsed;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_DHCP.Visibility = Visibility.Collapsed;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_PPPoE.Visibility = Visibility.Collapsed;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_L2TP.Visibility = Visibility.Visible;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_PPTP.Visibility = Visibility.Collapsed;
                }
                else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 4)
                {
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_STATIC.Visibility = Visibility.Collapsed;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_DHCP.Visibility = Visibility.Collapsed;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_PPPoE.Visibility = Visibility.Collapsed;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_L2TP.Visibility = Visibility.Collapsed;
                    _child_WanSetting.gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_PPTP.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// When the combo's data context changes and it has items, its selection is reset to the
        /// first entry, STATIC.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type != null) && (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.Items.Count > 0))
            {
                // Setting SelectedIndex raises SelectionChanged only if the index actually
                // changes, so the visible panel is updated through the handler above. If the index
                // is already 0, no event fires and the panels stay as they were.
                cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex = 0;
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MAC_copy_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MAC_copy_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_AddressMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_AddressMode_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_MAC_copy_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MAC_copy_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_AddressMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_AddressMode_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MAC_copy_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_AddressMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_AddressMode_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region -- Content -> Advenced -> WAN_PortForwarding --

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_AddVirtualServer_Close_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Server_Cancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Server_Add_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #endregion
    }
}
