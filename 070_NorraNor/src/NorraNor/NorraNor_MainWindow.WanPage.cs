/*
 * Handles the WAN area of the router control panel: the WAN settings form, and the port-forwarding
 * list with its add dialog. Saving WAN settings picks a validation chain from the connection-type
 * combo box. It stops at the first bad field with a message, and only when every check passes does
 * it hand the save key to API_Query_Loading. The same combo index decides which one of five panels
 * in _child_WanSetting is visible. Port-forwarding rules are typed into a dialog that is created
 * once, kept in the page grid, and then only shown or collapsed. Adding a rule builds a row
 * control, stacks it 105 units below the previous row in the list grid, and closes the dialog,
 * which clears its fields.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.ServiceProcess;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Runtime.InteropServices; // DLL support

using CS_CommonAPI;

namespace NorraNor
{
	/// <summary>
	/// Interaction logic for NorraNor_MainWindow.xaml
	/// </summary>
	public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
	{
        /// <summary>
        /// Validates the WAN form for the selected connection type, then requests the save through
        /// API_Query_Loading using this button's name as the key. Each failing check calls
        /// InvalidMessageShow with a field-specific resource string and returns. The user therefore
        /// sees one problem at a time, in the order the checks are written.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Save_Click(object sender, RoutedEventArgs e)
        {
            // Both page grids must exist. Until they are built, the click does nothing: it neither
            // validates nor saves.
            if ((gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting != null) && (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding != null))
            {
                // Index 0 is the static panel: address, mask, gateway and first DNS server must
                // all pass IsIPAddress. If the index matches none of 0 to 4, for example -1 with
                // nothing selected, no branch runs and the save is requested without any
                // validation.
                if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 0)
                {

                    // Every value checked in this handler is read from _child_WanSetting, the
                    // control that hosts the per-type panels, not from this control.
                    if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_IP.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_IP"));
                        // Returning ends the whole handler, so no save request is made while any
                        // field is invalid.
                        return;
                    }
                    else if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_Mask.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_Mask"));
                        return;
                    }
                    else if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_Gateway.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_Gateway"));
                        return;
                    }
                    else if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_DNSServer_1.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_DNSServer_1"));
                        return;
                    }
                    else if ((_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_DNSServer_2.Text != "") && !IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_DNSServer_2.Text))
                    {
                        // Reached only when the optional second DNS server is non-empty and fails
                        // IsIPAddress. An empty string skips the check, but a value of only spaces
                        // is not equal to "" and still goes through it.
                        InvalidMessageShow((string)this.FindResource("tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_DNSServer_2"));
                        return;
                    }
                    else if (!IsNumerical(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MTUSetting.Text, 1500, 1300))
                    {
                        // The MTU arguments differ by type: 1500 and 1300 here and for DHCP, 1492
                        // and 1300 for PPPoE, and 1400 and 1300 for L2TP and PPTP. Changing one
                        // type's limits means editing only its own branch.
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MTUSetting"));
                        return;
                    }
                    else if ((_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MAC.Text != "") && !IsMACAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MAC.Text))
                    {
                        // The MAC box is optional: IsMACAddress runs only when the text is not
                        // exactly "".
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MAC"));
                        return;
                    }
                }
                else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 1)
                {
                    // The DHCP branch checks no IP, mask or gateway, but the first DNS server is
                    // still required and must pass IsIPAddress.
                    if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_DNSServer_1.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_DNSServer_1"));
                        return;
                    }
                    else if ((_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_DNSServer_2.Text != "") && !IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_DNSServer_2.Text))
                    {
                        // Same optional rule as the other second DNS servers: an empty box passes,
                        // anything else must be an IP address.
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_DNSServer_2"));
                        return;
                    }
                    else if (!IsNumerical(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MTUSetting.Text, 1500, 1300))
                    {
                        // DHCP uses the same MTU arguments as the static branch, 1500 and 1300.
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MTUSetting"));
                        return;
                    }
                    else if ((_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MAC.Text != "") && !IsMACAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MAC.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MAC"));
                        return;
                    }
                    else if ((_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_HostName.Text != "") && !IsAccountName(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_HostName.Text))
                    {
                        // The host name is optional; a non-empty value must pass IsAccountName
                        // before the save goes ahead.
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_HostName"));
                        return;
                    }
                }
                else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 2)
                {
                    // For PPPoE, the IP box is checked only when the address-mode combo is at
                    // index 1; at any other index its content is ignored. Unlike L2TP and PPTP,
                    // the first PPPoE DNS server is checked in every address mode.
                    if ((_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_AddressMode.SelectedIndex == 1) && !IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_IP.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_IP"));
                        return;
                    }
                    else if (!IsASCII(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_UserName.Text))
                    {
                        // User name and password only have to pass IsASCII. No separate emptiness
                        // or length check is made in this handler. Both fields share the generic
                        // STR_User_Name and STR_Password messages used by all three tunnel types.
                        InvalidMessageShow((string)this.FindResource("STR_User_Name"));
                        return;
                    }
                    else if (!IsASCII(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_Password.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_Password"));
                        return;
                    }
                    else if ((_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode.SelectedIndex == 1) && !IsNumerical(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OnDemand.Text, 0, 0))
                    {
                        // The on-demand value is checked only when the operation-mode combo is at
                        // index 1. It uses 0 and 0 as the IsNumerical arguments rather than an MTU
                        // pair.
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode"));
                        return;
                    }
                    else if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_DNSServer_1.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_DNSServer_1"));
                        return;
                    }
                    else if ((_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_DNSServer_2.Text != "") && !IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_DNSServer_2.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_DNSServer_2"));
                        return;
                    }
                    else if (!IsNumerical(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_MTUSetting.Text, 1492, 1300))
                    {
                        // PPPoE passes 1492 as the first MTU argument, where static and DHCP pass
                        // 1500.
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_MTUSetting"));
                        return;
                    }
                    else if ((_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_MAC.Text != "") && !IsMACAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_MAC.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_MAC"));
                        return;
                    }
                }
                else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 3)
                {
                    // The L2TP server IP is required in every address and operation mode, and it
                    // is checked first.
                    if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_L2TPServerIP.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_L2TPServerIP"));
                        return;
                    }
                    else if (!IsASCII(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_UserName.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_User_Name"));
                        return;
                    }
                    else if (!IsASCII(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Password.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_Password"));
                        return;
                    }
                    else if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_AddressMode.SelectedIndex == 1)
                    {
                        // This block is reached only when the address mode is index 1 and user
                        // name and password have passed, since it is the last link of the else-if
                        // chain. It checks IP, mask, gateway, first DNS and optional second DNS;
                        // in any other address mode no L2TP DNS server is checked at all.
                        if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_IP.Text))
                        {
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_IP"));
                            return;
                        }
                        else if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Mask.Text))
                        {
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Mask"));
                            return;
                        }
                        else if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Gateway.Text))
                        {
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Gateway"));
                            return;
                        }
                        else if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNSServer_1.Text))
                        {
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNSServer_1"));
                            return;
                        }
                        else if ((_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNSServer_2.Text != "") && !IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNSServer_2.Text))
                        {
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNSServer_2"));
                            return;
                        }
                    }

                    // A new if chain starts here, so operation mode, MTU and MAC are checked in
                    // every address mode. Chained with else-if onto the address-mode test, they
                    // would be skipped whenever the address mode is 1.
                    if((_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode.SelectedIndex == 1) && !IsNumerical(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OnDemand.Text, 0, 0))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode"));
                        return;
                    }
                    else if (!IsNumerical(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MTUSetting.Text, 1400, 1300))
                    {
                        // L2TP passes 1400 and 1300 to IsNumerical, the same pair the PPTP branch
                        // uses.
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MTUSetting"));
                        return;
                    }
                    else if ((_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MAC.Text != "") && !IsMACAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MAC.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MAC"));
                        return;
                    }
                }
                else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 4)
                {
                    // PPTP follows the L2TP rules step for step, with its own fields and message
                    // keys: server IP first, then ASCII user name and password, then the static
                    // block for address mode 1.
                    if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_PPTPServerIP.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_PPTPServerIP"));
                        return;
                    }
                    else if (!IsASCII(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_UserName.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_User_Name"));
                        return;
                    }
                    else if (!IsASCII(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Password.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_Password"));
                        return;
                    }
                    else if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_AddressMode.SelectedIndex == 1)
                    {
                        // Reached only for address mode 1. The checks run in the same order as the
                        // L2TP static block, so the first invalid field reported is the one
                        // nearest the top of that list.
                        if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_IP.Text))
                        {
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_IP"));
                            return;
                        }
                        else if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Mask.Text))
                        {
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Mask"));
                            return;
                        }
                        else if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Gateway.Text))
                        {
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Gateway"));
                            return;
                        }
                        else if (!IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNSServer_1.Text))
                        {
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNSServer_1"));
                            return;
                        }
                        else if ((_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNSServer_2.Text != "") && !IsIPAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNSServer_2.Text))
                        {
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNSServer_2"));
                            return;
                        }
                    }

                    // Again a fresh if chain, so on-demand, MTU and MAC are validated whether or
                    // not the static block above ran.
                    if ((_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode.SelectedIndex == 1) && !IsNumerical(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OnDemand.Text, 0, 0))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode"));
                        return;
                    }
                    else if (!IsNumerical(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MTUSetting.Text, 1400, 1300))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MTUSetting"));
                        return;
                    }
                    else if ((_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MAC.Text != "") && !IsMACAddress(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MAC.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MAC"));
                        return;
                    }
                }

                // Reached once every check for the chosen type passes, or when no type branch
                // applied.
                API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Save");
            }
        }
        /// <summary>
        /// Cancel leaves the rows alone. It calls API_Query_Loading keyed by the port-forwarding
        /// radio button's name instead of a save key, behind the same grid guard as the saves.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if ((gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting != null) && (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding != null))
            {
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding");
            }
        }
        /// <summary>
        /// Opens the add-rule dialog, building it the first time it is needed.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Add_Click(object sender, RoutedEventArgs e)
        {
            if (_child_WanPortForwarding_Add == null)
            {
                // Built once, with this control passed as owner. It is placed in the main page
                // grid at row 0, column 0, spanning 4 columns and 2 rows. Later clicks reuse this
                // instance, and closing only collapses its inner grid, so it stays in the tree.
                _child_WanPortForwarding_Add = new FENRAVIKRouter_WanPortForwarding_Add(this);
                gr_PELRAVELRouter_MainPage.Children.Add(_child_WanPortForwarding_Add);
                Grid.SetColumn(_child_WanPortForwarding_Add, 0);
                Grid.SetColumnSpan(_child_WanPortForwarding_Add, 4);
                Grid.SetRow(_child_WanPortForwarding_Add, 0);
                Grid.SetRowSpan(_child_WanPortForwarding_Add, 2);
            }
            // After the block above this is always true. Setting the inner grid visible is also
            // how a dialog collapsed by its close handler is reopened.
            if (_child_WanPortForwarding_Add != null)
            {
                _child_WanPortForwarding_Add.gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Add.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Saves the port-forwarding list by calling API_Query_Loading with this button's name,
        /// behind the same two-grid guard as the WAN save; no field validation happens here.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Save_Click(object sender, RoutedEventArgs e)
        {
            if ((gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting != null) && (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding != null))
            {
                API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Save");
            }
        }
        /// <summary>
        /// Shows exactly one of the five connection-type panels in _child_WanSetting and collapses
        /// the other four. The indices match the branches of the save validation, so reordering the
        /// combo items means changing both handlers.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The guard covers events raised before the combo has items or before
            // _child_WanSetting is assigned; in those cases nothing changes. An index outside 0 to
            // 4 also leaves all five panels as they were.
            if ((cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type != null) && (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.Items.Count > 0) && (_child_WanSetting != null))
            {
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
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type != null) && (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.Items.Count > 0))
            {
                // Resets the selection to the first type whenever the combo's data context changes
                // and it has items. If this changes SelectedIndex, WPF raises SelectionChanged,
                // and the handler above shows the index 0 panel.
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
        /// <summary>
        /// Closes the add dialog with its form emptied, as the edit dialog's close does.
        /// </summary>
        internal void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_AddVirtualServer_Close_Click(object sender, RoutedEventArgs e)
        {
            // Clearing before collapsing means the next open starts with empty boxes and both
            // combos on their first item, whichever button closed it. If the dialog was never
            // created, there is nothing to reset and nothing happens.
            if (_child_WanPortForwarding_Add != null)
            {
                _child_WanPortForwarding_Add.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_RuleName.Text = "";
                _child_WanPortForwarding_Add.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_IP.Text = "";
                _child_WanPortForwarding_Add.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Protocol.SelectedIndex = 0;
                _child_WanPortForwarding_Add.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_PublicPort.Text = "";
                _child_WanPortForwarding_Add.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_PrivatePort.Text = "";
                _child_WanPortForwarding_Add.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_InboundFilter.SelectedIndex = 0;
                _child_WanPortForwarding_Add.gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Add.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Cancel drops the rule being written: the dialog closes as with its close button.
        /// </summary>
        internal void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Server_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Passes its sender and event arguments straight through; the close handler does not
            // read them.
            Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_AddVirtualServer_Close_Click(sender, e);
        }
        /// <summary>
        /// Appends the form's rule to the list as a new row (flag 1), filled as the edit dialog's
        /// Update fills a row; the page's save sends it to the router. Port text that is not a
        /// whole number adds no row, and the dialog stays open.
        /// </summary>
        internal void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Server_Add_Click(object sender, RoutedEventArgs e)
        {
            // The form is the dialog instance stored when the add button first created it. Its
            // boxes are read here before the close call at the end clears them.
            FENRAVIKRouter_WanPortForwarding_Add form = _child_WanPortForwarding_Add;
            int publicPort, privatePort;
            // int.TryParse with its default style accepts surrounding spaces and a leading sign,
            // so " 80 " gives 80 and "-1" gives -1, while "80a" or "" fails. No port range is
            // applied, and the rule name and IP are copied without any check.
            if (!int.TryParse(form.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_PublicPort.Text, out publicPort) ||
                !int.TryParse(form.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_PrivatePort.Text, out privatePort))
            {
                // Returning here skips the close call, so the dialog stays open with the user's
                // text untouched and no message is shown.
                return;
            }
            FENRAVIKRouter_PortForwarding_Child child = new FENRAVIKRouter_PortForwarding_Child(this);
            child.flag = 1;
            // index is the child count before the add, so rows are numbered from 0 in the order
            // they were appended.
            child.index = gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Count;
            // Each row sits 105 units below the previous one. With two rows already present, the
            // new row gets index 2 and a top margin of 210. After the add, the list grid height
            // becomes 3 × 105 = 315, which covers the last row.
            child.Margin = new Thickness(0, 105 * gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Count, 0, 0);
            child.tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_RuleName.Text = form.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_RuleName.Text;
            child.tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_IP.Text = form.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_IP.Text;
            // Protocol and inbound filter are passed as the combos' selected indices, and the
            // ports as the parsed numbers rather than their text.
            child.setValue(form.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Protocol.SelectedIndex,
                           publicPort,
                           privatePort,
                           form.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_InboundFilter.SelectedIndex);
            gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Add(child);
            gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Height = 105 * gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Count;
            // The list shows in place of the empty-list message.
            sv_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Visibility = Visibility.Visible;
            gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_MSG.Visibility = Visibility.Collapsed;
            // Closing last resets the dialog fields, so every value must be copied into the row
            // before this call.
            Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_AddVirtualServer_Close_Click(sender, e);
        }
    }
}
