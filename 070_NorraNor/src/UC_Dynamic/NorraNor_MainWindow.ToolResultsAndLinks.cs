/*
 * Turns results from network tools, firmware and QoS queries into text and controls on the main
 * window, and opens web pages in the default browser. Each gui_ handler except the OTA one first
 * parses the Tag of processing_switchPage and compares it with a switchPage_tag value, so a result
 * that arrives after the user has left that page is dropped. Each handler then queues its UI work
 * with Dispatcher.BeginInvoke, so callers on any thread return at once and the controls are
 * touched only on the UI thread. The OTA handler compares against the version text that the
 * firmware-version handler wrote earlier, so it does nothing until that text is set. The launcher
 * methods are async void and swallow every exception, so a failed launch gives no feedback and
 * callers cannot await them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GARROLIN;
using System.Windows.Media.Animation;
using System.Runtime.CompilerServices;
using System.Windows.Controls.Primitives;
using System.Management;
using System.Net.NetworkInformation;
using Windows.System;
using System.ServiceProcess;
using System.Security.Cryptography;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Net.Sockets;
using System.Windows.Documents.Serialization;
using System.Windows.Xps.Serialization;
using System.Windows.Xps;
using System.Windows.Media.Effects;
using GalreLio;
using System.Net.Security;
using Microsoft.Win32;
using Windows.ApplicationModel.Activation;

namespace UC_Dynamic
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {

        #region --- private void gui_get_netstat_result_set(get_netstat_object r_netstat_obj) ---
        /// <summary>
        /// Formats a netstat result in the fixed-width layout of the Unix netstat command and fills
        /// the seven result text boxes of the network-tools child control.
        /// </summary>
        private void gui_get_netstat_result_set(get_netstat_object r_netstat_obj)
        {
            // The page Tag is stored as a string and parsed here; if it is not the netstat page,
            // the result is discarded without touching the UI.
            if (Convert.ToInt32((string)processing_switchPage.Tag) == (int)switchPage_tag.NETWORKTOOLS_NETSTAT)
            {
                // The lambda reads r_netstat_obj later, on the UI thread, not at the time of this
                // call.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // tmp_msg_all holds only the two Internet header lines and each protocol gets
                    // its own body, so the All tab can join everything while each protocol tab
                    // puts the same header before just one body.
                    string tmp_msg_all = "", tmp_msg_tcp = "", tmp_msg_udp = "", tmp_msg_raw = "", tmp_msg_unix = "", tmp_msg_unix_item = "";

                    // With a null result every string stays empty, so all seven tabs end up
                    // cleared.
                    if (r_netstat_obj.netstat_result != null)
                    {
                        if (r_netstat_obj.netstat_result.internet_connections != null && r_netstat_obj.netstat_result.internet_connections.Count > 0)
                        {
                            tmp_msg_all += "Active Internet connections (servers and established)" + System.Environment.NewLine;
                            tmp_msg_all += "Proto Recv-Q Send-Q Local Address           Foreign Address         State" + System.Environment.NewLine;
                            // Rows are sorted by exact, lowercase protocol text; a row whose
                            // protocol is not exactly tcp, udp or raw appears in no tab.
                            for (int i = 0; i < r_netstat_obj.netstat_result.internet_connections.Count; i++)
                            {
                                if (r_netstat_obj.netstat_result.internet_connections[i].protocol == "tcp")
                                {
                                    // Widths 5, 6, 6, 23 and 23, each followed by one space, line
                                    // up with the header: "Proto " is 6 characters, and tcp padded
                                    // to 5 plus a space also fills 6. PadRight never truncates, so
                                    // a longer address pushes the later columns right.
                                    tmp_msg_tcp += r_netstat_obj.netstat_result.internet_connections[i].protocol.PadRight(5, ' ') + " ";
                                    tmp_msg_tcp += r_netstat_obj.netstat_result.internet_connections[i].receive_queue.ToString().PadRight(6, ' ') + " ";
                                    tmp_msg_tcp += r_netstat_obj.netstat_result.internet_connections[i].send_queue.ToString().PadRight(6, ' ') + " ";
                                    tmp_msg_tcp += r_netstat_obj.netstat_result.internet_connections[i].local_address.PadRight(23, ' ') + " ";
                                    tmp_msg_tcp += r_netstat_obj.netstat_result.internet_connections[i].foreign_address.PadRight(23, ' ') + " ";
                                    tmp_msg_tcp += r_netstat_obj.netstat_result.internet_connections[i].state + System.Environment.NewLine;
                                }
                                else if (r_netstat_obj.netstat_result.internet_connections[i].protocol == "udp")
                                {
                                    tmp_msg_udp += r_netstat_obj.netstat_result.internet_connections[i].protocol.PadRight(5, ' ') + " ";
                                    tmp_msg_udp += r_netstat_obj.netstat_result.internet_connections[i].receive_queue.ToString().PadRight(6, ' ') + " ";
                                    tmp_msg_udp += r_netstat_obj.netstat_result.internet_connections[i].send_queue.ToString().PadRight(6, ' ') + " ";
                                    tmp_msg_udp += r_netstat_obj.netstat_result.internet_connections[i].local_address.PadRight(23, ' ') + " ";
                                    tmp_msg_udp += r_netstat_obj.netstat_result.internet_connections[i].foreign_address.PadRight(23, ' ') + " ";
                                    tmp_msg_udp += r_netstat_obj.netstat_result.internet_connections[i].state + System.Environment.NewLine;
                                }
                                else if (r_netstat_obj.netstat_result.internet_connections[i].protocol == "raw")
                                {
                                    tmp_msg_raw += r_netstat_obj.netstat_result.internet_connections[i].protocol.PadRight(5, ' ') + " ";
                                    tmp_msg_raw += r_netstat_obj.netstat_result.internet_connections[i].receive_queue.ToString().PadRight(6, ' ') + " ";
                                    tmp_msg_raw += r_netstat_obj.netstat_result.internet_connections[i].send_queue.ToString().PadRight(6, ' ') + " ";
                                    tmp_msg_raw += r_netstat_obj.netstat_result.internet_connections[i].local_address.PadRight(23, ' ') + " ";
                                    tmp_msg_raw += r_netstat_obj.netstat_result.internet_connections[i].foreign_address.PadRight(23, ' ') + " ";
                                    tmp_msg_raw += r_netstat_obj.netstat_result.internet_connections[i].state + System.Environment.NewLine;
                                }                            
                            }
                        }
                        // The Unix section is built separately from the Internet section, so
                        // either can be present without the other.
                        if (r_netstat_obj.netstat_result.unix_domain_sockets != null && r_netstat_obj.netstat_result.unix_domain_sockets.Count > 0)
                        {
                            tmp_msg_unix += "Active UNIX domain sockets (servers and established)" + System.Environment.NewLine;
                            tmp_msg_unix += "Proto RefCnt Flags       Type       State         I-Node" + System.Environment.NewLine;
                            for (int i = 0; i < r_netstat_obj.netstat_result.unix_domain_sockets.Count; i++)
                            {
                                // Reference count is padded to 6 to match "RefCnt". In the flags
                                // column only the first set flag is shown, checked in the order
                                // ACC, W, N, and the label is padded to 11 to fill the "Flags"
                                // column.
                                tmp_msg_unix_item += r_netstat_obj.netstat_result.unix_domain_sockets[i].protocol.PadRight(5, ' ') + " ";
                                tmp_msg_unix_item += r_netstat_obj.netstat_result.unix_domain_sockets[i].reference_count.ToString().PadRight(6, ' ') + " ";
                                if (r_netstat_obj.netstat_result.unix_domain_sockets[i].acceptcon) tmp_msg_unix_item += "[ ACC ]".PadRight(11, ' ') + " ";
                                else if (r_netstat_obj.netstat_result.unix_domain_sockets[i].waitdata) tmp_msg_unix_item += "[ W ]".PadRight(11, ' ') + " ";
                                else if (r_netstat_obj.netstat_result.unix_domain_sockets[i].nospace) tmp_msg_unix_item += "[ N ]".PadRight(11, ' ') + " ";

                                // Type codes 1 to 5 become STREAM, DGRAM, RAW, RDM and SEQPACKET,
                                // the order of the standard socket type numbers, each padded to 10
                                // to fill the "Type" column.
                                if (r_netstat_obj.netstat_result.unix_domain_sockets[i].type == 1) tmp_msg_unix_item += "STREAM".PadRight(10, ' ') + " ";
                                else if (r_netstat_obj.netstat_result.unix_domain_sockets[i].type == 2) tmp_msg_unix_item += "DGRAM".PadRight(10, ' ') + " ";
                                else if (r_netstat_obj.netstat_result.unix_domain_sockets[i].type == 3) tmp_msg_unix_item += "RAW".PadRight(10, ' ') + " ";
                                else if (r_netstat_obj.netstat_result.unix_domain_sockets[i].type == 4) tmp_msg_unix_item += "RDM".PadRight(10, ' ') + " ";
                                else if (r_netstat_obj.netstat_result.unix_domain_sockets[i].type == 5) tmp_msg_unix_item +="SEQPACKET".PadRight(10, ' ') + " ";
                                // The inode, padded to 6, ends the row with a newline.
                                tmp_msg_unix_item += r_netstat_obj.netstat_result.unix_domain_sockets[i].inode.ToString().PadRight(6, ' ') + System.Environment.NewLine;
                            }
                        }
                    }

                    // The All tab joins the Internet header, the TCP, UDP and RAW bodies, and then
                    // the Unix header and rows, in that order.
                    this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_All.Text = tmp_msg_all + tmp_msg_tcp + tmp_msg_udp + tmp_msg_raw + tmp_msg_unix + tmp_msg_unix_item;
                    // Each protocol tab repeats the shared Internet header above its own rows, so
                    // a tab with no matching rows still shows the header whenever any connection
                    // exists.
                    this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_TCP.Text = tmp_msg_all + tmp_msg_tcp;
                    this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UDP.Text = tmp_msg_all + tmp_msg_udp;
                    this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_RAW.Text = tmp_msg_all + tmp_msg_raw;
                    // The UNIX tab gets only the Unix header and rows, without the Internet
                    // header.
                    this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UNIX.Text = tmp_msg_unix + tmp_msg_unix_item;
                    // This handler never fills the LISTEN or ROUTING tabs; it clears them on every
                    // call.
                    this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_LISTEN.Text = "";
                    this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_ROUTING.Text = "";
                }));
            }
        }
        #endregion

        #region --- gui_get_traceroute_result_set ---
        /// <summary>
        /// Shows the traceroute text exactly as received, but only while the traceroute page is
        /// current.
        /// </summary>
        private void gui_get_traceroute_result_set(string r)
        {
            if (Convert.ToInt32((string)processing_switchPage.Tag) == (int)switchPage_tag.NETWORKTOOLS_TRACEROUTE)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute_result.Text = r;
                }));
            }
        }
        #endregion

        #region --- private void gui_get_nslookup_result_set(string r) ---
        /// <summary>
        /// Shows the nslookup text exactly as received, but only while the nslookup page is
        /// current.
        /// </summary>
        private void gui_get_nslookup_result_set(string r)
        {
            if (Convert.ToInt32((string)processing_switchPage.Tag) == (int)switchPage_tag.NETWORKTOOLS_NSLOOKUP)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Nslookup_result.Text = r;
                }));
            }
        }
        #endregion

        #region --- private void gui_get_fw_upgrade_version_check(status_result_obj r_status_obj) ---
        /// <summary>
        /// Writes the device firmware version into the version text box, which
        /// gui_check_ota_result_set later reads for its comparison.
        /// </summary>
        private void gui_get_fw_upgrade_version_check(status_result_obj r_status_obj)
        {
            if (Convert.ToInt32((string)processing_switchPage.Tag) == (int)switchPage_tag.ADVENCED_FIRMWAREUPGRADE)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_version.Text = r_status_obj.version;
                }));
            }
        }
        #endregion

        #region --- private void gui_check_ota_result_set(check_ota_obj r_obj) ---
        /// <summary>
        /// Unlike the other handlers, this one does not check the current page, so it updates the
        /// firmware message whichever page is shown.
        /// </summary>
        private void gui_check_ota_result_set(check_ota_obj r_obj)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // If no version has been shown yet, the message is left as it was.
                if (!string.IsNullOrEmpty(this.tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_version.Text))
                {
                    // Compares the first six characters of both versions as integers. For example,
                    // a shown version starting 210512 against an OTA version starting 220103 gives
                    // 210512 < 220103, so the new-version message appears; equal prefixes count as
                    // up to date. Both strings need at least six leading digits, or Substring or
                    // Convert.ToInt32 throws inside the dispatcher callback.
                    if (Convert.ToInt32(this.tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_version.Text.Substring(0, 6)) < Convert.ToInt32(r_obj.version.Substring(0, 6)))
                    {
                        // The message comes from a resource key, so it follows whichever language
                        // dictionary is loaded; FindResource throws if the key is missing.
                        this.tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg_new");
                    }
                    else
                    {
                        this.tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg_updated");
                    }
                }
            }));
        }
        #endregion

        #region --- public void check_firmware_upgrade_request --
        public void check_firmware_upgrade_request(bool b_lang_change)
        {
        }
        #endregion

        #region --- private void gui_traditonal_QoS_settings(get_traditional_qos_obj r_status_obj) ---       
        /// <summary>
        /// Loads traditional QoS settings into the QoS child control: client choices, on/off state,
        /// bandwidths, priority percentages and one row control per client rule.
        /// </summary>
        private void gui_traditonal_QoS_settings(get_traditional_qos_obj r_status_obj)
        {
            // Here Tag is passed to Convert.ToInt32 directly instead of being cast to string
            // first; the page check is otherwise the same as in the other handlers.
            if (Convert.ToInt32(processing_switchPage.Tag) == (int)switchPage_tag.ADVENCED_TRADITIONALQOS)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Scrolls to the top so each reload of the settings starts at the first field.
                    this._child_TraditonalQos_Setting.sv_PELRAVELRouter_MainPage_Content_QoS_TraditionalQoS_Parent.ScrollToTop();

                    // The combo box is cleared first so repeated loads do not add duplicates; each
                    // entry reads "name (mac)" in the enumeration order of dConnectedClientList.
                    this._child_TraditonalQos_Setting.cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ClientName.Items.Clear();
                    for (int i = 0; i < dConnectedClientList.Count; i++)
                    {
                        this._child_TraditonalQos_Setting.cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ClientName.Items.Add(dConnectedClientList.ElementAt(i).Value.name + " (" + dConnectedClientList.ElementAt(i).Value.mac + ")");
                    }

                    // Only the control matching the state is set to true; the other one is not
                    // touched here.
                    if (r_status_obj.enable) this._child_TraditonalQos_Setting.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_On.IsChecked = true;
                    else this._child_TraditonalQos_Setting.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Off.IsChecked = true;

                    // Upload and download bandwidth and the high, medium and low percentages are
                    // shown as plain numbers with no unit or range check.
                    this._child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_UploadBandwidth.Text = r_status_obj.upload.ToString();
                    this._child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_DownloadBandwidth.Text = r_status_obj.download.ToString();
                    this._child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_High_percentage.Text = r_status_obj.high.ToString();
                    this._child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Medium_percentage.Text = r_status_obj.medium.ToString();
                    this._child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Low_percentage.Text = r_status_obj.low.ToString();

                    if (r_status_obj.rule != null && r_status_obj.rule.Count > 0)
                    {
                        // Both branches clear TraditionalQoS_Child_Delete_mac and the row grid, so
                        // every reload starts with no rows and an empty list.
                        TraditionalQoS_Child_Delete_mac.Clear();

                        this._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Clear();
                        for (int i = 0; i < r_status_obj.rule.Count; i++)
                        {
                            // Each row gets this window as its constructor argument.
                            FENRAVIKRouter_TraditionalQoS_Child _ucChild_TraditionalQoS = new FENRAVIKRouter_TraditionalQoS_Child(this);
                            // index equals the number of rows already added, so rules are numbered
                            // 0, 1, 2 and so on in list order.
                            _ucChild_TraditionalQoS.index = this._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Count;
                            // Rows are stacked in the grid by top margin, 105 pixels per row
                            // already present; the third rule sits at top 210.
                            _ucChild_TraditionalQoS.Margin = new Thickness(0, 105 * this._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Count, 0, 0);
                            // Priority is passed minus one: a rule with priority 1 is passed to
                            // setValue as 0.
                            _ucChild_TraditionalQoS.setValue(r_status_obj.rule.ElementAt(i).mac, r_status_obj.rule.ElementAt(i).name, r_status_obj.rule.ElementAt(i).priority - 1);
                            
                            this._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Add(_ucChild_TraditionalQoS);
                            // The grid height grows to 105 times the row count after each add,
                            // e.g. 315 for three rules, so the surrounding scroll viewer can reach
                            // the last row.
                            this._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Height =  105 * this._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Count;
                        }
                    }
                    else
                    {
                        TraditionalQoS_Child_Delete_mac.Clear();
                        this._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Clear();
                    }
                }));
            }
        }
        #endregion

        #region --- public void get_setup_wizard_request() ---
        /// <summary>
        /// Opens the router login page in the default browser, using sHostIpAddress when it is set
        /// and a fixed default address otherwise.
        /// </summary>
        public async void get_setup_wizard_request()
        {
            try
            {
                if (!string.IsNullOrEmpty(this.sHostIpAddress))
                {
                    // sHostIpAddress is inserted into the URI as it stands; a value that does not
                    // form a valid URI makes the Uri constructor throw, and the empty catch
                    // ignores it.
                    await Windows.System.Launcher.LaunchUriAsync(new Uri("http://" + this.sHostIpAddress + "/login.html"));
                }
                else
                {
                    //Router預設IP：192.168.10.1
                    await Windows.System.Launcher.LaunchUriAsync(new Uri("http://" + "192.168.10.1" + "/login.html"));
                }
            }
            catch
            {
            }
        }
        #endregion

        #region --- public void open_google_speedtest_requst () ---
        /// <summary>
        /// Opens a public speed test site; as with every launcher here, any exception is swallowed
        /// and nothing is returned to the caller.
        /// </summary>
        public async void open_google_speedtest_requst()
        {
            try
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri(@"https://speedtest.net"));
            }
            catch
            {
            }
        }
        #endregion

        #region --- public void open_pelravel_mfg_website_register_requst () ---
        /// <summary>
        /// Opens the product registration page in the default browser; a failed launch is ignored.
        /// </summary>
        public async void open_pelravel_mfg_website_register_requst()
        {
            try
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri(@"https://register.vendor.example/"));
            }
            catch
            {
            }
        }
        #endregion

        #region --- public void open_pelravel_website_web_request () ---
        /// <summary>
        /// Opens the technical support form in the default browser; a failed launch is ignored.
        /// </summary>
        public async void open_pelravel_website_web_request()
        {
            try
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri(@"https://service.vendor-support.example/user/support/ts_form.aspx"));
            }
            catch
            {
            }
        }
        #endregion

        #region --- public void open_123_pelravel_comt_requst () ---
        /// <summary>
        /// Follows the same launch-and-ignore pattern as the other launchers.
        /// </summary>
        public async void open_123_pelravel_comt_requst()
        {
            try
            {
                // Opens the same support form as open_pelravel_website_web_request.
                await Windows.System.Launcher.LaunchUriAsync(new Uri(@"https://service.vendor-support.example/user/support/ts_form.aspx"));
            }
            catch
            {
            }
        }
        #endregion

        #region --- public void open_account_pelravel_requst () ---
        /// <summary>
        /// Opens the service ticket page in the default browser; a failed launch is ignored.
        /// </summary>
        public async void open_account_pelravel_requst()
        {
            try
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri(@"https://account.vendor.example/services/tickets"));
            }
            catch
            {
            }
        }
        #endregion

        #region --- public void open_pelravel_america_requst () ---
        /// <summary>
        /// Follows the same launch-and-ignore pattern as the other launchers.
        /// </summary>
        public async void open_pelravel_america_requst()
        {
            try
            {
                // Opens the same tickets page as open_account_pelravel_requst and
                // open_msicomputer_requst.
                await Windows.System.Launcher.LaunchUriAsync(new Uri(@"https://account.vendor.example/services/tickets"));
            }
            catch
            {
            }
        }
        #endregion

        #region --- public void open_pelravel_europe_support_requst () ---
        /// <summary>
        /// Opens a regional support form in the default browser; a failed launch is ignored.
        /// </summary>
        public async void open_pelravel_europe_support_requst()
        {
            try
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri(@"https://de.vendor.example/page/formular"));
            }
            catch
            {
            }
        }
        #endregion

        #region --- public void open_msicomputer_requst () ---
        /// <summary>
        /// Opens the same service ticket page as open_account_pelravel_requst; a failed launch is
        /// ignored.
        /// </summary>
        public async void open_msicomputer_requst()
        {
            try
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri(@"https://account.vendor.example/services/tickets"));
            }
            catch
            {
            }
        }
        #endregion
    }
}
