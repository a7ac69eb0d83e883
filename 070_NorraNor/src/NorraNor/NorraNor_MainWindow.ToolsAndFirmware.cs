/*
 * Click handlers for the signal strength, network tools and firmware upgrade screens. Each handler
 * runs its device call on a pool thread through Task.Factory.StartNew and sends every UI change
 * back with the Dispatcher, because the calls and the sleeps block. Most handlers first show the
 * loading grid and the pop-up mask. Any failure logs and calls Logout(false), and the finally
 * block always queues hiding of the grid and the mask. The config, firmware and OTA upgrade
 * handlers sleep through a device-given countdown and then log out. Ping and traceroute poll once
 * a second and share the bCancelPing and bCancelTraceroute flags with whatever sets them.
 */
using System;
using CommonAPI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Diagnostics;
using GalreLio;
using System.Security;
using System.Web;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using return_code = GalreLio.GalreLio.return_code;

namespace NorraNor
{
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// The field pelraVelRouter_SignalStrengthPage.cfgobj is read once, on the UI thread, when
        /// StartNew is called, and the task gets it as its state o. Changing the field while the
        /// task runs does not change what is sent. The task sends the value with cmd_set_config,
        /// waits for the device and then ends the session with Logout(false), whether or not the
        /// call succeeds.
        /// </summary>
        private void btn_SigalStrength_Refresh_Click(object sender, RoutedEventArgs e) {
            Task.Factory.StartNew((o) =>
            {
                try
                {
                    // BeginInvoke only queues the work and does not wait for it, so the device
                    // call below can start before the loading grid and the mask have appeared.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }));

                    // The state must be a string or null; any other type throws
                    // InvalidCastException here, and the catch block turns that into a log entry
                    // and a logout.
                    default_result_obj r = galreLio.cmd_set_config((string)o);
                    if (r.result == return_code.NO_ERROR)
                    {
                        // The total wait is the countdown plus a fixed 30 seconds, all on the pool
                        // thread. For example, countdown 10 gives 10 s and then 30 s, which is 40
                        // s. A countdown of zero or less skips the first sleep and leaves only the
                        // 30 s.
                        if (r.countdown > 0)
                            Thread.Sleep(r.countdown * 1000);
                        Thread.Sleep(30000);
                        // On success the session still ends, after the wait; the catch path below
                        // also logs out, so every outcome of this handler ends in Logout(false).
                        Dispatcher.BeginInvoke(new Action(() => {
                            Logout(false);
                        }));
                    }
                    else
                    {
                        // Any code other than NO_ERROR is turned into an exception, so failure
                        // takes the same log-and-logout path as a thrown error.
                        throw new Exception("cmd_set_config failed!");
                    }
                }
                catch (Exception err)
                {
                    Log.LibLogWriter(err.Message, true);

                    // Dispatcher items at the same priority run in order, so this Logout runs on
                    // the UI thread before the hide queued in finally.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Logout(false);
                    }));
                }
                finally
                {
                    // The finally block runs on success and on failure, so the grid and the mask
                    // are always queued for hiding after whatever Logout was queued above.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }));
                }
            }, pelraVelRouter_SignalStrengthPage.cfgobj);
        }

        /// <summary>
        /// Sends the page's cfgobj2 as a get_syslog_object, then reads the syslog settings back
        /// from the device and hands them to the page before OKCancel_Save runs. The page therefore
        /// saves the values the device reports, not the ones that were sent.
        /// </summary>
        private void btn_PELRAVELRouter_Configuration_SideBar_Save_Click(object sender, RoutedEventArgs e) {
            Task.Factory.StartNew((o) =>
            {
                try
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }));

                    // The result code of the set call is read and discarded, so the flow goes on
                    // to the read-back whatever that code is; only a thrown exception stops it
                    // here.
                    _ = galreLio.cmd_set_syslog((get_syslog_object)o).result;
                    // The read-back result is not checked against NO_ERROR; its syslog_obj is used
                    // as returned.
                    get_syslog_result_obj r = galreLio.cmd_get_syslog_result();

                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Assigning cfg_obj inside the same queued action, before OKCancel_Save,
                        // makes sure the save sees the values just read from the device.
                        pelraVelRouter_SignalStrengthPage.cfg_obj = r.syslog_obj;
                        pelraVelRouter_SignalStrengthPage.OKCancel_Save();
                    }));

                }
                catch (Exception err)
                {
                    // MessageBox.Show is modal and is called on the pool thread here. The task
                    // blocks until the user closes the box, and only then are the Logout and the
                    // hide in finally queued.
                    MessageBox.Show("Error : " + err.StackTrace);

                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Logout(false);
                    }));
                }
                finally
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }));
                }
            }, pelraVelRouter_SignalStrengthPage.cfgobj2);
        }

        /// <summary>
        /// The sender must be a RadioButton whose Tag holds integer text. The conversion runs on
        /// the UI thread before any task starts, so a missing or non-numeric Tag throws in the
        /// handler itself and not in the task's catch. The parsed id is passed as the task state.
        /// </summary>
        private void tb_PELRAVELRouter_MainPage_Content_SignalStrength_wifi_list_radio_selected(object sender, RoutedEventArgs e) {
            RadioButton rb = (RadioButton)sender;
            int id = Convert.ToInt32(rb.Tag.ToString());

            Task.Factory.StartNew((o) =>
            {
                try
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }));

                    // Only ids above zero are queried. For 0 or a negative id the mask is shown
                    // and then hidden again in finally, and nothing else happens.
                    if ((int)o > 0)
                    {
                        get_survey_object r = galreLio.cmd_get_survey((int)o);
                        if (r.result == return_code.NO_ERROR)
                        {
                            if (r.survey_result != null)
                            {
                                // Dispatcher.Invoke is synchronous, so the task waits until the
                                // graph is drawn before finally hides the loading grid. A null
                                // survey_result draws nothing and is not treated as an error.
                                Dispatcher.Invoke(DispatcherPriority.Normal, new DrawWirelessSignalQualityGraphicDataDelegate(DrawWirelessSignalQualityGraphicData), r);
                            }
                        }
                        else
                        {
                            // A non-NO_ERROR survey result is thrown so that it is logged and the
                            // session is logged out, the same as the other handlers.
                            throw new Exception("cmd_get_survey failed!");
                        }
                    }
                }
                catch (Exception err)
                {
                    Log.LibLogWriter(err.Message, true);

                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Logout(false);
                    }));
                }
                finally
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }));
                }
            }, id);
        }

        /// <summary>
        /// Starts a ping to oTempNetworkTools.IP_Hostname, captured when the task is created, and
        /// then polls the device once a second until a result with a new sequence number arrives.
        /// That result becomes one line on top of the ping text box. This handler does not show the
        /// loading grid, but its finally block still queues hiding it.
        /// </summary>
        private void btn_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_Start_Click(object sender, RoutedEventArgs e) {
            Task.Factory.StartNew((o) =>
            {
                try
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_result.Text = "";
                    }));

                    get_ping_result_obj r = galreLio.cmd_set_ping((string)o);
                    if (r.result == return_code.NO_ERROR)
                    {
                        get_ping_obj p;
                        // The device's countdown is waited out before the first read; a countdown
                        // of 0 reads at once.
                        Thread.Sleep(r.countdown * 1000);
                        // This first read is only a baseline. Its sequence number marks the stale
                        // result that the loop must see change before it reports anything.
                        p = galreLio.cmd_get_ping_result().ping;
                        // The flag is reset before polling, so a cancel left over from an earlier
                        // run does not end this one. Setting bCancelPing to true stops the loop at
                        // its next check.
                        bCancelPing = false;
                        while (!bCancelPing)
                        {
                            Thread.Sleep(1000);
                            get_ping_result_obj r_result = galreLio.cmd_get_ping_result();
                            if (r_result.result == return_code.NO_ERROR)
                            {
                                get_ping_obj new_p = r_result.ping;
                                // An unchanged sequence means no new reply yet. The loop sleeps
                                // another second and reads again, with no upper limit other than
                                // the cancel flag.
                                if (p.sequence == new_p.sequence)
                                    continue;
                                if (new_p.state)
                                {
                                    // The bytes count shown is the length of the array that
                                    // SecurityAPI.Base64DecryptBinary returns for the target
                                    // string o, not a value from the ping reply. The TTL in the
                                    // line is the fixed text 0.
                                    byte[] ret = SecurityAPI.Base64DecryptBinary((string)o);
                                    Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        // The new line is put in front of the old text, so the
                                        // newest result is on top. For example, old text "Ping x
                                        // fail" becomes "Reply from …" followed by a newline and
                                        // then "Ping x fail".
                                        _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_result.Text = "Reply from " + new_p.ip.ToString() + ": bytes=" + ret.Length.ToString() + " time=" + new_p.rtt.ToString() + "ms TTL=0" + System.Environment.NewLine + _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_result.Text;
                                    }));
                                }
                                else
                                {
                                    Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_result.Text = "Ping " + new_p.ip.ToString() + " fail" + System.Environment.NewLine + _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_result.Text;
                                    }));
                                }
                                // The loop stops after the first changed result, so each click
                                // adds exactly one reply line or one fail line.
                                break;
                            }
                            else
                            {
                                // A failed read ends polling through the catch block, which logs
                                // the message and logs out.
                                throw new Exception("cmd_get_ping_result failed!");
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_set_ping failed!");
                    }
                }
                catch (Exception err)
                {
                    Log.LibLogWriter(err.Message);

                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Logout(false);
                    }));
                }
                finally
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }));
                }
            }, oTempNetworkTools.IP_Hostname);
        }

        /// <summary>
        /// Checks the device status, starts a traceroute to the captured host name and then polls
        /// once a second. Each poll rebuilds the full traceroute text and replaces the text box
        /// contents with it. Polling stops on cancel, when 30 or more hops are present, or after
        /// five polls in a row with unchanged data.
        /// </summary>
        private void btn_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute_Start_Click(object sender, RoutedEventArgs e) {
            Task.Factory.StartNew((o) =>
            {
                try
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute_result.Text = "";
                    }));

                    // The status is read once before the traceroute starts, and its internet flag
                    // is used unchanged for every poll in the loop.
                    status_result_obj r_status_obj = galreLio.cmd_get_status();
                    if (r_status_obj.result == return_code.NO_ERROR)
                    {
                        set_traceroute_result_obj r = galreLio.cmd_set_traceroute((string)o);
                        if (r.result == return_code.NO_ERROR)
                        {
                            get_traceroute_object p = new get_traceroute_object();

                            // indent counts how many polls in a row had the same data, compared by
                            // ToString(); old_data holds the last string that differed.
                            int indent = 0;
                            string old_data = "";
                            // The cancel flag is reset before the loop starts, so a cancel from an
                            // earlier run does not stop this one.
                            bCancelTraceroute = false;
                            while (!bCancelTraceroute)
                            {
                                Thread.Sleep(1000);
                                get_traceroute_object new_p = galreLio.cmd_get_traceroute();
                                if (new_p.result == return_code.NO_ERROR)
                                {
                                    // This check comes before indent is updated for the current
                                    // poll, so it sees the count from earlier polls. With no
                                    // internet, five unchanged polls clear the text and end the
                                    // loop without showing the last result.
                                    if (r_status_obj.internet == false && indent >= 5)
                                    {
                                        Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute_result.Text = "";
                                        }));
                                        break;
                                    }

                                    // The header is rebuilt on every poll. "30 hops max, 38 byte
                                    // packets" is fixed text and does not come from the device.
                                    string strtraceroute = "traceroute to " + new_p.target + " (" + new_p.ip + "), 30 hops max, 38 byte packets" + Environment.NewLine;
                                    // ttl holds one entry per hop, and each entry holds that hop's
                                    // probes. A hop that is null or has no probes writes no line
                                    // at all, so hop numbers in the output can skip.
                                    if (new_p.ttl != null)
                                        for (int i = 0; i < new_p.ttl.Count; i++)
                                        {
                                            if (new_p.ttl[i] != null)
                                                if (new_p.ttl[i].Count > 0)
                                                {
                                                    if (new_p.ttl[i][0] != null)
                                                    {
                                                        // When the first probe is present, its name and
                                                        // address head the line, and then every non-null
                                                        // probe time follows. For example, probes [A 1.2,
                                                        // null, A 1.5] at index 0 give "1   name (address)
                                                        // 1.2 ms 1.5 ms"; the null probe is left out and not
                                                        // printed as "*".
                                                        strtraceroute += (i + 1).ToString().PadRight(3) + " " + new_p.ttl[i][0].name.ToString() + " (" + new_p.ttl[i][0].address.ToString() + ")";
                                                        for (int j = 0; j < new_p.ttl[i].Count; j++)
                                                        {
                                                            if (new_p.ttl[i][j] != null)
                                                                strtraceroute += " " + new_p.ttl[i][j].time.ToString() + " ms";
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // When the first probe is null, the line has no name
                                                        // and shows each probe as its time or "*". For
                                                        // example, [null, B 3, null] at index 1 gives "2
                                                        // * 3 ms *".
                                                        strtraceroute += (i + 1).ToString().PadRight(3);
                                                        for (int j = 0; j < new_p.ttl[i].Count; j++)
                                                        {
                                                            if (new_p.ttl[i][j] != null)
                                                                strtraceroute += " " + new_p.ttl[i][j].time.ToString() + " ms";
                                                            else
                                                                strtraceroute += " *";
                                                        }
                                                    }
                                                    strtraceroute += Environment.NewLine;
                                                }
                                        }

                                    // Each poll builds a new string, so the closure shows the text
                                    // of that poll even if the next poll has already started
                                    // building its own.
                                    Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute_result.Text = strtraceroute;
                                    }));
                                }
                                else
                                {
                                    throw new Exception("cmd_get_traceroute failed!");
                                }

                                // Change is detected by comparing ToString() of successive
                                // results. Any difference resets the count to zero.
                                if (old_data == new_p.ToString())
                                {
                                    indent++;
                                }
                                else
                                {
                                    old_data = new_p.ToString();
                                    indent = 0;
                                }

                                // The first clause reduces to "ttl is non-null and has at least 30
                                // hops", which matches the 30-hop header. The second clause stops
                                // the loop after five unchanged polls in a row, whatever the
                                // internet flag says.
                                if ((new_p.ttl != null) && (new_p.ttl == null || new_p.ttl.Count >= 30) || indent >= 5)
                                    break;
                            }
                        }
                        else
                        {
                            throw new Exception("cmd_set_traceroute failed!");
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_get_status failed!");
                    }
                }
                catch (Exception err)
                {
                    // The stack trace goes to the console and the message goes to the log; after
                    // that the session is logged out.
                    Console.WriteLine("Error : " + err.StackTrace);
                    Log.LibLogWriter(err.Message, true);

                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Logout(false);
                    }));
                }
                finally
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }));
                }
            }, oTempNetworkTools.IP_Hostname);
        }

        /// <summary>
        /// A single nslookup request for the captured host name, made after a status check. The
        /// answer is formatted into one text block, with a canonical-name line or Name/Address
        /// pairs for each answer, and shown in the nslookup text box.
        /// </summary>
        private void btn_PELRAVELRouter_MainPage_Content_NetworkTools_Nslookup_Start_Click(object sender, RoutedEventArgs e) {
            Task.Factory.StartNew((o) =>
            {
                try
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Nslookup_result.Text = "";
                    }));

                    status_result_obj r_status_obj = galreLio.cmd_get_status();
                    if (r_status_obj.result == return_code.NO_ERROR)
                    {
                        get_nslookup_object r = new get_nslookup_object();
                        // The object created on the line above is replaced by the call result at
                        // once; only the returned object is used.
                        r = galreLio.cmd_get_nslookup((string)o);
                        if (r.result == return_code.NO_ERROR)
                        {
                            string nslookup_result = "";
                            // A null nslookup_result leaves the text empty, so the box is cleared
                            // without an error.
                            if (r.nslookup_result != null)
                            {
                                nslookup_result += "Server      : " + r.nslookup_result.server + Environment.NewLine;
                                nslookup_result += "Address     : " + r.nslookup_result.address + Environment.NewLine;
                                nslookup_result += Environment.NewLine;
                                // The "Non-authoritative answer:" heading appears only when at
                                // least one answer is present.
                                if (r.nslookup_result.answer != null && r.nslookup_result.answer.Count > 0)
                                {
                                    nslookup_result += "Non-authoritative answer:" + Environment.NewLine;
                                    for (int i = 0; i < r.nslookup_result.answer.Count; i++)
                                    {
                                        // An answer with both a name and a cname gives one
                                        // canonical-name line. One with a name and a non-empty
                                        // address list gives a Name/Address pair for each address.
                                        // An answer matching neither case is left out.
                                        if (r.nslookup_result.answer[i].name != null && r.nslookup_result.answer[i].cname != null)
                                        {
                                            nslookup_result += r.nslookup_result.answer[i].name + " canonical name = " + r.nslookup_result.answer[i].cname + Environment.NewLine;
                                        }
                                        else if (r.nslookup_result.answer[i].name != null && r.nslookup_result.answer[i].address != null && r.nslookup_result.answer[i].address.Count > 0)
                                        {
                                            for (int j = 0; j < r.nslookup_result.answer[i].address.Count; j++)
                                            {
                                                // "Name" plus seven spaces and "Address" plus four
                                                // spaces are both 11 characters, so the colons of
                                                // each pair line up. For example, name "a" with
                                                // addresses 1 and 2 gives four lines: Name, Address
                                                // 1, Name, Address 2.
                                                nslookup_result += "Name";
                                                nslookup_result += "       ";
                                                nslookup_result += ": " + r.nslookup_result.answer[i].name + Environment.NewLine;
                                                nslookup_result += "Address";
                                                nslookup_result += "    ";
                                                nslookup_result += ": " + r.nslookup_result.answer[i].address[j] + Environment.NewLine;
                                            }
                                        }
                                    }
                                }
                            }

                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Nslookup_result.Text = nslookup_result;
                            }));
                        }
                        else
                        {
                            throw new Exception("cmd_get_nslookup failed!");
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_get_status failed!");
                    }
                }
                catch (Exception err)
                {
                    Console.WriteLine("Error : " + err.StackTrace);
                    Log.LibLogWriter(err.Message, true);

                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Logout(false);
                    }));
                }
                finally
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }));
                }
            }, oTempNetworkTools.IP_Hostname);
        }

        /// <summary>
        /// Takes no state. It clears the seven netstat text boxes, checks the device status,
        /// fetches the netstat data and hands the whole list to DrawNetstatDataList on the UI
        /// thread, which fills the boxes.
        /// </summary>
        private void btn_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Refresh_Click(object sender, RoutedEventArgs e) {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_All.Text = "";
                        _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_TCP.Text = "";
                        _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UDP.Text = "";
                        _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_RAW.Text = "";
                        _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UNIX.Text = "";
                        _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_LISTEN.Text = "";
                        _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_ROUTING.Text = "";
                    }));

                    // The status result is only checked for success; none of its fields are used
                    // by this handler.
                    status_result_obj r_status_obj = galreLio.cmd_get_status();
                    if (r_status_obj.result == return_code.NO_ERROR)
                    {
                        get_netstat_object r_netstat_obj = new get_netstat_object();
                        r_netstat_obj = galreLio.cmd_get_netstat();
                        if (r_netstat_obj.result == return_code.NO_ERROR)
                        {
                            // The list is handed to the UI thread exactly as returned; drawing,
                            // including any null handling, is left to DrawNetstatDataList.
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                _child_NetworkTools_Networks.DrawNetstatDataList(r_netstat_obj.netstat_result_list);
                            }));
                        }
                        else
                        {
                            throw new Exception("cmd_get_status failed!");
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_get_status failed!");
                    }
                }
                catch (Exception err)
                {
                    Console.WriteLine("Error : " + err.StackTrace);
                    Log.LibLogWriter(err.Message, true);

                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Logout(false);
                    }));
                }
                finally
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }));
                }
            });
        }

        /// <summary>
        /// Reads the device status and passes its sn field to UpgradeFWPage.DrawStep1. Any status
        /// failure logs out.
        /// </summary>
        private void btn_Refresh_UpgradeFW_Step1_Click(object sender, RoutedEventArgs e) {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }));

                    status_result_obj r_status_obj = galreLio.cmd_get_status();
                    if (r_status_obj.result == return_code.NO_ERROR)
                    {
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            UpgradeFWPage.DrawStep1(r_status_obj.sn);
                        }));
                    }
                    else
                    {
                        throw new Exception("cmd_get_status failed!");
                    }
                }
                catch (Exception err)
                {
                    // Both the stack trace and the message are logged, with different second
                    // arguments to LibLogWriter.
                    Log.LibLogWriter("Error : " + err.StackTrace, false);
                    Log.LibLogWriter(err.Message, true);

                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Logout(false);
                    }));
                }
                finally
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }));
                }
            });
        }

        /// <summary>
        /// Sends UpgradeFWPage.cfgobj_step2, captured at click time, with cmd_set_firmware. It then
        /// waits for the device and logs out, whatever the outcome.
        /// </summary>
        private void btn_Refresh_UpgradeFW_Step2_Click(object sender, RoutedEventArgs e) {
            Task.Factory.StartNew((o) =>
            {
                try
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }));

                    default_result_obj r = galreLio.cmd_set_firmware((string)o);
                    if (r.result == return_code.NO_ERROR)
                    {
                        // The two sleeps together wait at least 60 seconds. For example, countdown
                        // 20 waits 20 s and then 40 s, which is 60 s. Countdown 90 waits 90 s and
                        // skips the second sleep. Countdown 0 waits only the second sleep of 60 s.
                        if (r.countdown > 0)
                            Thread.Sleep(r.countdown * 1000);
                        if (r.countdown < 60)
                            Thread.Sleep((60 - r.countdown) * 1000);
                        // After the wait the session always ends, as it does for the other upgrade
                        // and config calls.
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Logout(false);
                        }));
                    }
                    else
                    {
                        throw new Exception("cmd_set_firmware failed!");
                    }
                }
                catch (Exception err)
                {
                    Log.LibLogWriter(err.Message, true);

                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Logout(false);
                    }));
                }
                finally
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }));
                }
            }, UpgradeFWPage.cfgobj_step2);
        }

        /// <summary>
        /// Asks the device to check for a newer firmware. On success it waits out the countdown and
        /// shows the latest version and the release notes. Four known error codes show a message
        /// from the resources and leave the session open. Any other code throws and logs out.
        /// </summary>
        private void btn_Check_UpgradeFW_Click(object sender, RoutedEventArgs e) {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }));

                    check_ota_obj r_obj = galreLio.cmd_chk_ota();
                    if (r_obj.result == return_code.NO_ERROR)
                    {
                        // The countdown is waited before the check result is drawn. A countdown of
                        // zero or less shows it at once.
                        if (r_obj.countdown > 0)
                            Thread.Sleep(r_obj.countdown * 1000);

                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            UpgradeFWPage.DrawCheck(r_obj.latest_version, r_obj.release_note_cn, r_obj.release_note_en);
                        }));
                    }
                    else if (r_obj.result == return_code.MALFORMED_REQUEST)
                    {
                        // FindResource and MessageBox run on the UI thread, queued through
                        // the Dispatcher.
                        Dispatcher.BeginInvoke(new Action(() => MessageBox.Show((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg_url_not_found"))));
                    }
                    else if (r_obj.result == return_code.TOKEN_INVALID)
                    {
                        // TOKEN_INVALID shows the fail-to-download text.
                        Dispatcher.BeginInvoke(new Action(() => MessageBox.Show((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg_fail_to_download"))));
                    }
                    else if (r_obj.result == return_code.TOKEN_EXPIRED)
                    {
                        // TOKEN_EXPIRED and CONFIG_ERROR show the same cfg_error resource text.
                        Dispatcher.BeginInvoke(new Action(() => MessageBox.Show((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg_cfg_error"))));
                    }
                    else if (r_obj.result == return_code.CONFIG_ERROR)
                    {
                        Dispatcher.BeginInvoke(new Action(() => MessageBox.Show((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg_cfg_error"))));
                    }
                    else
                    {
                        // Codes not listed above become an exception, so they log out instead of
                        // showing a message.
                        throw new Exception("cmd_get_status failed!");
                    }
                }
                catch (Exception err)
                {
                    // Only the stack trace is written here; unlike the other handlers, the
                    // exception message is not logged separately.
                    Log.LibLogWriter("Error : " + err.StackTrace, false);

                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Logout(false);
                    }));
                }
                finally
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }));
                }
            });
        }

        /// <summary>
        /// Starts the OTA upgrade on the device. On success it waits at least 60 seconds, using the
        /// same countdown rule as the step 2 handler, and then logs out. The three known error
        /// codes each show a resource message and keep the session open, and any other code logs
        /// out through the catch block.
        /// </summary>
        private void btn_Start_UpgradeFW_Click(object sender, RoutedEventArgs e) {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }));

                    check_ota_obj r = galreLio.cmd_upg_ota();
                    if (r.result == return_code.NO_ERROR)
                    {
                        // Same rule as the step 2 handler. For example, countdown 45 waits 45 s
                        // and then 15 s; a countdown of 60 or more waits the countdown only.
                        if (r.countdown > 0)
                            Thread.Sleep(r.countdown * 1000);
                        if (r.countdown < 60)
                            Thread.Sleep((60 - r.countdown) * 1000);
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Logout(false);
                        }));
                    }
                    else if (r.result == return_code.MALFORMED_REQUEST)
                    {
                        // On the upgrade path, MALFORMED_REQUEST shows the check-version text, not
                        // the url-not-found text used by the check handler.
                        Dispatcher.BeginInvoke(new Action(() => MessageBox.Show((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg_check_version"))));
                    }
                    else if (r.result == return_code.TOKEN_INVALID)
                    {
                        Dispatcher.BeginInvoke(new Action(() => MessageBox.Show((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg_fail_to_download"))));
                    }
                    else if (r.result == return_code.TOKEN_EXPIRED)
                    {
                        // TOKEN_EXPIRED here shows the fw_invalid text.
                        Dispatcher.BeginInvoke(new Action(() => MessageBox.Show((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg_fw_invalid"))));
                    }
                    else
                    {
                        // Any other code is thrown, so it is logged with its stack trace and the
                        // session is logged out.
                        throw new Exception("cmd_get_status failed!");
                    }
                }
                catch (Exception err)
                {
                    Log.LibLogWriter("Error : " + err.StackTrace, false);

                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Logout(false);
                    }));
                }
                finally
                {
                    // The finally block hides the grid and the mask after a message box is queued
                    // as well, so the screen is usable again while the message is shown.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }));
                }
            });
        }
    }
}
