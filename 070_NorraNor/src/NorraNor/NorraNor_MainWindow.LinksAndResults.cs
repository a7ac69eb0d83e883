/*
 * Opens web pages with the system's default handler and turns router replies into the contents of
 * this control's views. The Launch methods are async void and wrap the Windows launcher in an
 * empty catch, so callers get no completion signal and no error. The netstat, firmware, countdown
 * and device status handlers copy reply fields into text boxes or child views. The traditional QoS
 * handler rebuilds its settings page from scratch on each call: the client picker from
 * dConnectedClientList, the on/off choice, the bandwidth and percentage fields, and one stacked
 * row control per rule. The firmware check relies on Show_Firmware_Version having filled the
 * version text first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Windows.System;

namespace NorraNor
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
 
        /// <summary>
        /// Returns at the first await. A launch failure is caught and ignored, so the user sees no
        /// error.
        /// </summary>
        public async void LaunchSpeedTest()
        {
            try
            {
                // The URI to launch
                var uriBing = new Uri(@"https://speedtest.net");

                await Windows.System.Launcher.LaunchUriAsync(uriBing);
            }
            catch { }
        }

        /// <summary>
        /// sHostIpAddress only decides which branch runs. The URL itself comes from
        /// galreLio.s_Host.
        /// </summary>
        public async void LaunchRouterLoginPage()
        {
            try
            {
                if (!string.IsNullOrEmpty(sHostIpAddress))
                {
                    string sLoginUrl = galreLio.s_Host;
                    // When both tails could match, s_host_tailby66 takes precedence. The matched
                    // tail becomes "/login.html". A host containing neither tail is opened as it
                    // stands.
                    if (galreLio.s_Host.Contains(galreLio.s_host_tailby66))
                    {
                        sLoginUrl = sLoginUrl.Replace(galreLio.s_host_tailby66, "/login.html");
                    }
                    else if (galreLio.s_Host.Contains(galreLio.s_host_tailby54))
                    {
                        sLoginUrl = sLoginUrl.Replace(galreLio.s_host_tailby54, "/login.html");
                    }

                    // A malformed string makes new Uri throw, which ends up in the empty catch.
                    await Windows.System.Launcher.LaunchUriAsync(new Uri(sLoginUrl));
                }
                else
                {
                    await Windows.System.Launcher.LaunchUriAsync(new Uri(@"http://192.168.10.1/login.html"));
                }
            }
            catch { }
        }

        public async void LaunchSupportForm()
        {
            try
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri(@"https://service.vendor-support.example/user/support/ts_form.aspx"));
            }
            catch { }
        }

        /// <summary>
        /// This address is shared with LaunchServiceRequest and LaunchSupportTickets, so all three
        /// need the same edit to change it.
        /// </summary>
        public async void LaunchTechnicalSupport()
        {
            try
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri(@"https://account.vendor.example/services/tickets"));
            }
            catch { }
        }

        public async void LaunchServiceRequest()
        {
            try
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri(@"https://account.vendor.example/services/tickets"));
            }
            catch { }
        }

        public async void LaunchSupportFormDE()
        {
            try
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri(@"https://de.vendor.example/page/formular"));
            }
            catch { }
        }

        public async void LaunchProductRegister()
        {
            try
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri(@"https://register.vendor.example/"));
            }
            catch { }
        }

        public async void LaunchSupportTickets()
        {
            try
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri(@"https://account.vendor.example/services/tickets"));
            }
            catch { }
        }

        /// <summary>
        /// Builds netstat-style text in fixed-width columns. Lines are grouped by protocol, then
        /// each tab of the network tools view is filled.
        /// </summary>
        private void Show_Netstat_Result(GalreLio.get_netstat_object r_netstat_obj)
        {
            string sInternetHeader = "";
            string sTcp = "";
            string sUdp = "";
            string sRaw = "";
            string sUnixHeader = "";
            string sUnix = "";

            // When the reply has no result, no section is built and every tab is emptied.
            var result = r_netstat_obj.netstat_result;
            if (result != null)
            {
                if (result.internet_connections != null && result.internet_connections.Count > 0)
                {
                    sInternetHeader += "Active Internet connections (servers and established)" + Environment.NewLine;
                    sInternetHeader += "Proto Recv-Q Send-Q Local Address           Foreign Address         State" + Environment.NewLine;

                    // Rows are kept in reply order within each protocol bucket.
                    foreach (var connection in result.internet_connections)
                    {
                        // Protocols other than exact lowercase tcp, udp or raw are skipped
                        // entirely.
                        if (connection.protocol != "tcp" && connection.protocol != "udp" && connection.protocol != "raw")
                            continue;

                        // Column widths are 5, 6, 6, 23 and 23 characters, each followed by one
                        // space; longer values overflow rather than being cut. The state is
                        // appended last, without padding.
                        string sLine = connection.protocol.PadRight(5, ' ') + " "
                            + connection.receive_queue.ToString().PadRight(6, ' ') + " "
                            + connection.send_queue.ToString().PadRight(6, ' ') + " "
                            + connection.local_address.PadRight(23, ' ') + " "
                            + connection.foreign_address.PadRight(23, ' ') + " "
                            + connection.state + Environment.NewLine;

                        if (connection.protocol == "tcp")
                            sTcp += sLine;
                        else if (connection.protocol == "udp")
                            sUdp += sLine;
                        else
                            sRaw += sLine;
                    }
                }

                if (result.unix_domain_sockets != null && result.unix_domain_sockets.Count > 0)
                {
                    sUnixHeader += "Active UNIX domain sockets (servers and established)" + Environment.NewLine;
                    sUnixHeader += "Proto RefCnt Flags       Type       State         I-Node" + Environment.NewLine;

                    foreach (var unixSocket in result.unix_domain_sockets)
                    {
                        sUnix += unixSocket.protocol.PadRight(5, ' ') + " ";
                        sUnix += unixSocket.reference_count.ToString().PadRight(6, ' ') + " ";

                        // Only one flag label is written, with ACC taking priority over W and W
                        // over N. With no flag set, this column is left out of the line.
                        if (unixSocket.acceptcon)
                            sUnix += "[ ACC ]".PadRight(11, ' ') + " ";
                        else if (unixSocket.waitdata)
                            sUnix += "[ W ]".PadRight(11, ' ') + " ";
                        else if (unixSocket.nospace)
                            sUnix += "[ N ]".PadRight(11, ' ') + " ";

                        // Unknown type codes outside 1–5 leave the type column out.
                        switch (unixSocket.type)
                        {
                            case 1:
                                sUnix += "STREAM".PadRight(10, ' ') + " ";
                                break;
                            case 2:
                                sUnix += "DGRAM".PadRight(10, ' ') + " ";
                                break;
                            case 3:
                                sUnix += "RAW".PadRight(10, ' ') + " ";
                                break;
                            case 4:
                                sUnix += "RDM".PadRight(10, ' ') + " ";
                                break;
                            case 5:
                                sUnix += "SEQPACKET".PadRight(10, ' ') + " ";
                                break;
                        }

                        sUnix += unixSocket.inode.ToString().PadRight(6, ' ') + Environment.NewLine;
                    }
                }
            }

            // The per-protocol tabs reuse the internet header, and the UNIX tab gets its own
            // header. LISTEN and ROUTING are reset to empty on every call.
            var networks = _child_NetworkTools_Networks;
            networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_All.Text = sInternetHeader + sTcp + sUdp + sRaw + sUnixHeader + sUnix;
            networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_TCP.Text = sInternetHeader + sTcp;
            networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UDP.Text = sInternetHeader + sUdp;
            networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_RAW.Text = sInternetHeader + sRaw;
            networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UNIX.Text = sUnixHeader + sUnix;
            networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_LISTEN.Text = "";
            networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_ROUTING.Text = "";
        }

        private void Show_Firmware_Version(GalreLio.status_result_obj r_status_obj)
        {
            tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_version.Text = r_status_obj.version;
        }

        private void Show_Firmware_Check_Result(GalreLio.check_ota_obj r_obj)
        {
            // An empty version box means no current version is known yet, so the check result is
            // ignored.
            if (string.IsNullOrEmpty(tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_version.Text))
                return;

            // The comparison uses the first six characters of each version read as an integer. For
            // example, 123456 against an OTA value of 123460 means an update is available. Short
            // or non-numeric prefixes throw.
            int iCurrentVersion = Convert.ToInt32(tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_version.Text.Substring(0, 6));
            int iOtaVersion = Convert.ToInt32(r_obj.version.Substring(0, 6));

            if (iCurrentVersion < iOtaVersion)
                tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg.Text = (string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg_new");
            else
                tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg.Text = (string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg_updated");
        }

        private void Show_TraditionalQoS_Setting(GalreLio.get_traditional_qos_obj r_status_obj)
        {
            // Each call resets the page: it scrolls to the top and rebuilds the client list and
            // rule rows, so earlier on-screen edits are replaced.
            var setting = _child_TraditonalQos_Setting;

            setting.sv_PELRAVELRouter_MainPage_Content_QoS_TraditionalQoS_Parent.ScrollToTop();
            setting.cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ClientName.Items.Clear();
            // Each connected client appears as "name (mac)", in dictionary enumeration order.
            foreach (KeyValuePair<int, ClientInfo> client in dConnectedClientList)
            {
                setting.cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ClientName.Items.Add(client.Value.name + " (" + client.Value.mac + ")");
            }

            // Only one of the two check boxes is set here. The other is not explicitly cleared.
            if (r_status_obj.enable)
                setting.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_On.IsChecked = true;
            else
                setting.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Off.IsChecked = true;

            setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_UploadBandwidth.Text = r_status_obj.upload.ToString();
            setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_DownloadBandwidth.Text = r_status_obj.download.ToString();
            setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_High_percentage.Text = r_status_obj.high.ToString();
            setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Medium_percentage.Text = r_status_obj.medium.ToString();
            setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Low_percentage.Text = r_status_obj.low.ToString();

            // The pending-delete MAC list is emptied together with the rows, so it only tracks
            // deletions made after this rebuild.
            TraditionalQoS_Child_Delete_mac.Clear();
            var parent = setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent;
            parent.Children.Clear();

            if (r_status_obj.rule != null && r_status_obj.rule.Count > 0)
            {
                foreach (var rule in r_status_obj.rule)
                {
                    // Each row's index is its position at the time it is added: 0, 1, 2 and so on.
                    // Its top margin is 105 times that index. The reply's priority is passed minus
                    // one, so priority 1 becomes 0. The parent's height grows to 105 per row. For
                    // example, the third rule gets index 2, a top margin of 210 and a parent
                    // height of 315.
                    FENRAVIKRouter_TraditionalQoS_Child child = new FENRAVIKRouter_TraditionalQoS_Child(this);
                    child.index = parent.Children.Count;
                    child.Margin = new Thickness(0, 105 * parent.Children.Count, 0, 0);
                    child.setValue(rule.mac, rule.name, rule.priority - 1);
                    parent.Children.Add(child);
                    parent.Height = 105 * parent.Children.Count;
                }
            }
        }

        private void Show_Countdown_Loading(GalreLio.default_result_obj r_obj, bool bEnable)
        {
            // Hands the countdown, the 0–100 range and the enable flag to Set_loadingPercent.
            Set_loadingPercent(r_obj.countdown, 0, 100, bEnable);
        }

        private void Show_Device_Status(GalreLio.get_devicestatus r_obj)
        {
            // Passes the reply straight to the dashboard child.
            _child_Dashboard.Set_Dashboard_Device_Status_Data(r_obj);
        }
    }
}
