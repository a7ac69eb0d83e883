/*
 * Opens web pages with the system's default handler and writes router replies into this control's
 * text boxes and child views. Each Launch method passes a fixed or host-derived URI to the Windows
 * launcher from an async void method. Callers therefore cannot await it, and any exception inside
 * its try block is silently dropped. The Show methods take GalreLio result objects and copy their
 * fields into named controls or child views. The firmware check reads the version text that
 * Show_Firmware_Version wrote, so the current version must be displayed before a check result is
 * handled.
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
        /// The method returns to the caller at the first await. Because the catch is empty, a
        /// failed launch shows nothing on screen.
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
        /// The login URL is built from galreLio.s_Host only when sHostIpAddress is non-empty.
        /// Otherwise a fixed address is opened.
        /// </summary>
        public async void LaunchRouterLoginPage()
        {
            try
            {
                if (!string.IsNullOrEmpty(sHostIpAddress))
                {
                    string sLoginUrl = galreLio.s_Host;
                    // The first matching tail wins: s_host_tailby66 is tested before
                    // s_host_tailby54. Replace swaps every occurrence of that tail for
                    // "/login.html". If neither tail is present, the host string is launched
                    // unchanged.
                    if (galreLio.s_Host.Contains(galreLio.s_host_tailby66))
                    {
                        sLoginUrl = sLoginUrl.Replace(galreLio.s_host_tailby66, "/login.html");
                    }
                    else if (galreLio.s_Host.Contains(galreLio.s_host_tailby54))
                    {
                        sLoginUrl = sLoginUrl.Replace(galreLio.s_host_tailby54, "/login.html");
                    }

                    // new Uri throws on a string that is not an absolute URI. The catch below
                    // swallows that, so nothing opens.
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
        /// LaunchTechnicalSupport, LaunchServiceRequest and LaunchSupportTickets open the same
        /// address. Changing it in one leaves the others as they were.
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
        /// Renders a netstat reply as fixed-width text in the style of the Unix netstat command.
        /// Lines are sorted into TCP, UDP, RAW and UNIX buckets, then every pane of the network
        /// tools view is filled from those buckets.
        /// </summary>
        private void Show_Netstat_Result(GalreLio.get_netstat_object r_netstat_obj)
        {
            string sInternetHeader = "";
            string sTcp = "";
            string sUdp = "";
            string sRaw = "";
            string sUnixHeader = "";
            string sUnix = "";

            // A null netstat_result skips both sections, so every pane below ends up as an empty
            // string.
            var result = r_netstat_obj.netstat_result;
            if (result != null)
            {
                // A header is added only when its list is non-empty. An empty list therefore
                // leaves both its header and its lines blank.
                if (result.internet_connections != null && result.internet_connections.Count > 0)
                {
                    sInternetHeader += "Active Internet connections (servers and established)" + Environment.NewLine;
                    sInternetHeader += "Proto Recv-Q Send-Q Local Address           Foreign Address         State" + Environment.NewLine;

                    foreach (var connection in result.internet_connections)
                    {
                        // Only the exact lowercase values "tcp", "udp" and "raw" are kept. Any
                        // other protocol value, including a different case, appears in no pane.
                        if (connection.protocol != "tcp" && connection.protocol != "udp" && connection.protocol != "raw")
                            continue;

                        // PadRight pads but never truncates. For example, protocol "udp" with both
                        // queues 0 starts the line as "udp   0      0      ". A local address
                        // longer than 23 characters pushes the later columns to the right.
                        string sLine = connection.protocol.PadRight(5, ' ') + " "
                            + connection.receive_queue.ToString().PadRight(6, ' ') + " "
                            + connection.send_queue.ToString().PadRight(6, ' ') + " "
                            + connection.local_address.PadRight(23, ' ') + " "
                            + connection.foreign_address.PadRight(23, ' ') + " "
                            + connection.state + Environment.NewLine;

                        // Every connection reaching this point is one of the three kept protocols,
                        // so the else branch collects only raw.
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

                        // Only the first set flag is shown, checked in the order ACC, W, N. When
                        // none is set, nothing is written for this column.
                        if (unixSocket.acceptcon)
                            sUnix += "[ ACC ]".PadRight(11, ' ') + " ";
                        else if (unixSocket.waitdata)
                            sUnix += "[ W ]".PadRight(11, ' ') + " ";
                        else if (unixSocket.nospace)
                            sUnix += "[ N ]".PadRight(11, ' ') + " ";

                        // Type codes 1 to 5 map to socket type names. Any other code writes
                        // nothing for the column.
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

            // The All pane concatenates every section in order. The TCP, UDP and RAW panes each
            // repeat the internet header above their own lines. LISTEN and ROUTING are always
            // cleared.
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
            // Without a displayed current version there is nothing to compare against, so the
            // check message stays as it was.
            if (string.IsNullOrEmpty(tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_version.Text))
                return;

            // Only the first six characters of each version are compared, as integers. For
            // example, current "123456…" against OTA "123460…" gives 123456 < 123460, which
            // selects the "new" message; an equal or higher value selects "updated". Substring
            // throws on strings shorter than six characters, and Convert.ToInt32 throws on
            // non-digits.
            int iCurrentVersion = Convert.ToInt32(tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_version.Text.Substring(0, 6));
            int iOtaVersion = Convert.ToInt32(r_obj.version.Substring(0, 6));

            if (iCurrentVersion < iOtaVersion)
                tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg.Text = (string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg_new");
            else
                tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg.Text = (string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg_updated");
        }

        /// <summary>
        /// Forwards the countdown, together with a range of 0 to 100 and the enable flag, to
        /// Set_loadingPercent.
        /// </summary>
        private void Show_Countdown_Loading(GalreLio.default_result_obj r_obj, bool bEnable)
        {
            Set_loadingPercent(r_obj.countdown, 0, 100, bEnable);
        }

        /// <summary>
        /// The reply object is handed unchanged to the dashboard child, which fills its own fields.
        /// </summary>
        private void Show_Device_Status(GalreLio.get_devicestatus r_obj)
        {
            _child_Dashboard.Set_Dashboard_Device_Status_Data(r_obj);
        }
    }
}
