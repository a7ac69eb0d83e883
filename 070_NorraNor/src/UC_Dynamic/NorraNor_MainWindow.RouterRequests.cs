/*
 * Drives the router through the galreLio command client and shows the results in this control's
 * panels. The two Initialize methods touch controls directly. The Run_, Refresh_, Write_ and
 * Case_Play_ methods send their control updates through Dispatcher.BeginInvoke, and traceroute and
 * the upgrade paths block on Thread.Sleep. Most commands are preceded by cmd_get_status, which
 * acts as a session check. In the worker methods, a failed status or command becomes an exception
 * that is logged and answered with a queued Logout. Each worker queues hiding of the loading
 * overlay in its finally block, so the spinner is cleared on every path.
 */
using System;
using System.Threading;
using System.Windows.Controls;

namespace UC_Dynamic
{
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Builds the main page after login from cmd_get_status and cmd_get_opmode, called in that
        /// order. It returns SUCCESS, ACCESS_FORBIDDEN (after calling Logout) or the failing
        /// command's code. bIsLogined is set as soon as status succeeds, so it stays true even if
        /// opmode then fails. The loading overlay is made visible here and is not hidden by this
        /// method.
        /// </summary>
        private GalreLio.GalreLio.return_code Router_First_Initialize()
        {
            this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;

            GalreLio.status_result_obj r_status_obj = this.galreLio.cmd_get_status();
            if (r_status_obj.result == GalreLio.GalreLio.return_code.SUCCESS)
            {
                this.bIsLogined = true;

                GalreLio.get_opmode_object r_opmode_obj = this.galreLio.cmd_get_opmode();
                if (r_opmode_obj.result == GalreLio.GalreLio.return_code.SUCCESS)
                {
                    this.gr_PELRAVELRouter_MainPage_Menu.Visibility = System.Windows.Visibility.Visible;
                    this.gr_PELRAVELRouter_MainPage_Content_area.Visibility = System.Windows.Visibility.Visible;
                    // Only model "GRAX66" hides the GameLight sub-menu. Without that entry, the
                    // GameCenter group height is halved from 223 to 111.5.
                    if (!String.IsNullOrEmpty(this.sModel) && this.sModel == "GRAX66")
                    {
                        this.ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight.Visibility = System.Windows.Visibility.Collapsed;
                        this.gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter.Height = 111.5;
                    }
                    else
                    {
                        this.ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight.Visibility = System.Windows.Visibility.Visible;
                        this.gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter.Height = 223;
                    }

                    // In router operation mode, the WAN, ParentalControl and QoS entries are shown
                    // and the Advanced group is 600 tall. In the other mode those three are
                    // collapsed and the group shrinks to 350.
                    if (r_opmode_obj.router)
                    {
                        this.ch_PELRAVELRouter_MainPage_Sub_Menu_WAN.Visibility = System.Windows.Visibility.Visible;
                        this.ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl.Visibility = System.Windows.Visibility.Visible;
                        this.ch_PELRAVELRouter_MainPage_Sub_Menu_QoS.Visibility = System.Windows.Visibility.Visible;
                        this.gr_PELRAVELRouter_MainPage_Sub_Menu_Advenced.Height = 600;
                    }
                    else
                    {
                        this.ch_PELRAVELRouter_MainPage_Sub_Menu_WAN.Visibility = System.Windows.Visibility.Collapsed;
                        this.ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl.Visibility = System.Windows.Visibility.Collapsed;
                        this.ch_PELRAVELRouter_MainPage_Sub_Menu_QoS.Visibility = System.Windows.Visibility.Collapsed;
                        this.gr_PELRAVELRouter_MainPage_Sub_Menu_Advenced.Height = 350;
                    }
                    // Dashboard data is loaded only if the dashboard panel is the visible content.
                    // Otherwise the menu is shown but no status is applied and no timers start.
                    if (this.sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.Visibility == System.Windows.Visibility.Visible)
                    {
                        this.sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.ScrollToTop();
                        this.Router_Mode_Initialize(r_status_obj);
                        this.Router_Status_Initialize(r_status_obj);
                        // When the router reports its setup wizard as not done, isFirstWizrad is
                        // set and the wizard button handler is invoked directly, with this control
                        // as sender and null event args. In that case the two polling timers are
                        // not started here.
                        if (r_status_obj.wizard == false)
                        {
                            this.isFirstWizrad = true;
                            Bt_PELRAVELRouter_MainPage_Internet_Wizard_Click(this, null);
                        }
                        else
                        {
                            // Periodic status and device-connection polling begins only once the
                            // wizard is already complete.
                            this.t_RouterStatus.Start();
                            this.t_DeviceConnectionStatus.Start();
                        }
                    }
                    // Every path that reaches here has had both commands succeed, so this returns
                    // SUCCESS.
                    return r_status_obj.result;
                }
                else if (r_opmode_obj.result == GalreLio.GalreLio.return_code.ACCESS_FORBIDDEN)
                {
                    this.Logout();
                    return GalreLio.GalreLio.return_code.ACCESS_FORBIDDEN;
                }
                else
                {
                    Log.LibLogWriter("cmd_get_opmode failed!", true);
                    return r_opmode_obj.result;
                }
            }
            else if (r_status_obj.result == GalreLio.GalreLio.return_code.ACCESS_FORBIDDEN)
            {
                this.Logout();
                return GalreLio.GalreLio.return_code.ACCESS_FORBIDDEN;
            }
            else
            {
                Log.LibLogWriter("cmd_get_status failed!", true);
                return r_status_obj.result;
            }
        }
        /// <summary>
        /// Fills the GameBoost child panel from two requests, both sent before either result is
        /// examined. The status supplies the boost mode and button state, and
        /// cmd_get_pelravel_first supplies the first-priority switch and its MAC rule list. A
        /// status failure other than ACCESS_FORBIDDEN is only logged, and the first-priority result
        /// is still applied. The return value is the first-priority command's code, unless status
        /// was forbidden.
        /// </summary>
        private GalreLio.GalreLio.return_code Router_GameFirst_Initialize()
        {
            GalreLio.get_pelravel_first_obj r_obj = this.galreLio.cmd_get_pelravel_first();
            GalreLio.status_result_obj r_status_obj = this.galreLio.cmd_get_status();
            if (r_status_obj.result == GalreLio.GalreLio.return_code.SUCCESS)
            {
                this.Router_Mode_Initialize(r_status_obj);
                // Maps mode to radio buttons: 1 checks On plus AI, 2 checks On plus Gaming, and 5
                // checks On plus QoS. Any other value, for example 0 or 3, checks Off and
                // preselects AI so that one mode radio is always set.
                if (r_status_obj.mode == 1)
                {
                    this._child_GameBoost.ch_PELRAVELRouter_MainPage_Content_GameBoost_On.IsChecked = true;
                    this._child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_ai.IsChecked = true;
                }
                else if (r_status_obj.mode == 2)
                {
                    this._child_GameBoost.ch_PELRAVELRouter_MainPage_Content_GameBoost_On.IsChecked = true;
                    this._child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_gaming.IsChecked = true;
                }
                else if (r_status_obj.mode == 5)
                {
                    this._child_GameBoost.ch_PELRAVELRouter_MainPage_Content_GameBoost_On.IsChecked = true;
                    this._child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS.IsChecked = true;
                }
                else
                {
                    this._child_GameBoost.ch_PELRAVELRouter_MainPage_Content_GameBoost_Off.IsChecked = true;
                    this._child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_ai.IsChecked = true;
                }
                // Save and QoS-setting buttons follow bRoutermode as it stands after the
                // Router_Mode_Initialize call above.
                this._child_GameBoost.bt_PELRAVELRouter_MainPage_Content_GameBoost_Save.IsEnabled = this.bRoutermode;
                this._child_GameBoost.bt_PELRAVELRouter_MainPage_GameBoost_QoS_Setting.IsEnabled = this.bRoutermode;
            }
            else if (r_status_obj.result == GalreLio.GalreLio.return_code.ACCESS_FORBIDDEN)
            {
                // Returns at once without calling Logout and without applying the first-priority
                // result fetched earlier.
                return GalreLio.GalreLio.return_code.ACCESS_FORBIDDEN;
            }
            else
            {
                Log.LibLogWriter("cmd_get_status failed!", true);
            }

            if (r_obj.result == GalreLio.GalreLio.return_code.SUCCESS)
            {
                if (r_obj.enable)
                {
                    this._child_GameBoost.ch_PELRAVELRouter_MainPage_Content_GameBoost_GameFirst_On.IsChecked = true;
                }
                else
                {
                    this._child_GameBoost.ch_PELRAVELRouter_MainPage_Content_GameBoost_GameFirst_Off.IsChecked = true;
                }
                // Existing rule rows are cleared first, so repeated calls rebuild the list rather
                // than appending duplicates.
                this._child_GameBoost.sp_PELRAVELRouter_MainPage_GameCenter_Content_PELRAVEL_First_Child.Children.Clear();
                for (int i = 0; i < r_obj.rule.Count; i++)
                {
                    // One child control is created per MAC rule, in the router's order. Each is
                    // given the GameBoost panel so the row can refer back to it.
                    FENRAVIKRouter_GameCenter_PELRAVELFirst_Child _child = new FENRAVIKRouter_GameCenter_PELRAVELFirst_Child(this._child_GameBoost);
                    _child.tb_mac.Text = r_obj.rule[i];
                    this._child_GameBoost.sp_PELRAVELRouter_MainPage_GameCenter_Content_PELRAVEL_First_Child.Children.Add(_child);
                }
                // The child panel is told the rule count after the rows are added. The stack
                // height is fixed at 105 per row, so 3 rules give 315 and an empty list gives 0.
                this._child_GameBoost.set_PELRAVELFirst_Init(r_obj.rule.Count);
                this._child_GameBoost.sp_PELRAVELRouter_MainPage_GameCenter_Content_PELRAVEL_First_Child.Height = 105 * r_obj.rule.Count;
                return r_obj.result;
            }
            else if (r_obj.result == GalreLio.GalreLio.return_code.ACCESS_FORBIDDEN)
            {
                this.Logout();
                return GalreLio.GalreLio.return_code.ACCESS_FORBIDDEN;
            }
            else
            {
                Log.LibLogWriter("cmd_get_pelravel_first failed!", true);
                return r_obj.result;
            }
        }
        /// <summary>
        /// Starts a traceroute on the router and polls its progress once per second, redrawing the
        /// full text each time. The parameter is typed Object and is cast to string. Polling ends
        /// when the router reports 30 or more hops, when five polls in a row look the same, or when
        /// bCancelTraceroute is set. Any failed command throws into the catch, which logs out.
        /// Unlike the other workers, this one never shows the loading overlay; it only hides it at
        /// the end.
        /// </summary>
        public void Run_TraceRoute(Object ip_addr)
        {
            GalreLio.status_result_obj r_status_obj;
            try
            {
                // The clear is only queued to the UI thread. Because the dispatcher runs queued
                // actions in order, it lands before any result text queued later by this method.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute_result.Text = "";
                }));
                r_status_obj = this.galreLio.cmd_get_status();
                if (r_status_obj.result == GalreLio.GalreLio.return_code.SUCCESS)
                {
                    // cmd_set_traceroute only starts the trace. The results are fetched by the
                    // cmd_get_traceroute loop below.
                    GalreLio.set_traceroute_object r_obj = this.galreLio.cmd_set_traceroute((string)ip_addr);
                    if (r_obj.result == GalreLio.GalreLio.return_code.SUCCESS)
                    {
                        GalreLio.get_traceroute_object r_get_obj = new GalreLio.get_traceroute_object();
                        // same_time counts consecutive polls whose string form equals the previous
                        // poll's, and sTempCommp holds that previous string.
                        int same_time = 0;
                        String sTempCommp = "";
                        // The cancel flag is reset just before polling, so a cancel issued before
                        // this point has no effect on this run.
                        this.bCancelTraceroute = false;
                        do
                        {
                            // The one-second sleep comes before each fetch, so the first result
                            // appears about a second after the trace starts.
                            Thread.Sleep(1000);
                            r_get_obj = this.galreLio.cmd_get_traceroute();
                            if (r_get_obj.result == GalreLio.GalreLio.return_code.SUCCESS)
                            {
                                if (r_status_obj.internet == false && same_time >= 5)
                                {
                                    this.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute_result.Text = "";
                                    }));
                                    break;
                                }

                                String sShowResult = "";
                                // Each poll rebuilds the whole text from the header and all hops
                                // so far, rather than appending only new hops.
                                sShowResult = "traceroute to "
                                            + r_get_obj.target + " (" + r_get_obj.ip
                                            + "), 30 hops max, 38 byte packets"
                                            + Environment.NewLine;

                                // ttl holds one list per hop, and each list holds one entry per
                                // probe. Hop lists that are null or empty add no line at all, so
                                // later hop numbers are still taken from the list index.
                                if (r_get_obj.ttl != null)
                                {
                                    for (int i = 0; i < r_get_obj.ttl.Count; i++)
                                    {
                                        if (r_get_obj.ttl[i] != null && r_get_obj.ttl[i].Count > 0)
                                        {
                                            if (r_get_obj.ttl[i][0] != null)
                                            {
                                                // When the first probe answered, the line is the hop
                                                // number padded to three characters, then name
                                                // (address), then each non-null probe time. For
                                                // example, "1   name (addr) 1 ms 2 ms 1 ms". In this
                                                // branch, probes that did not answer are skipped
                                                // silently.
                                                sShowResult = sShowResult + (i + 1).ToString().PadRight(3, ' ') + " " + r_get_obj.ttl[i][0].name.ToString() + " (" + r_get_obj.ttl[i][0].address.ToString() + ")";
                                                for (int j = 0; j < r_get_obj.ttl[i].Count; j++)
                                                {
                                                    if (r_get_obj.ttl[i][j] != null)
                                                    {
                                                        sShowResult = sShowResult + " " + r_get_obj.ttl[i][j].time.ToString() + " ms";
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // When the first probe is null, no name or address
                                                // is known. Each probe then prints either its time
                                                // or " *", so probes [null, 5, null] on hop 2 give
                                                // "2    * 5 ms *".
                                                sShowResult = sShowResult + (i + 1).ToString().PadRight(3, ' ');
                                                for (int j = 0; j < r_get_obj.ttl[i].Count; j++)
                                                {
                                                    if (r_get_obj.ttl[i][j] != null)
                                                    {
                                                        sShowResult = sShowResult + " " + r_get_obj.ttl[i][j].time.ToString() + " ms";
                                                    }
                                                    else
                                                    {
                                                        sShowResult = sShowResult + " *";
                                                    }
                                                }
                                            }
                                            sShowResult = sShowResult + Environment.NewLine;
                                        }
                                    }
                                }
                                // sShowResult is a fresh local on each pass, so each queued action
                                // shows the snapshot from its own poll.
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute_result.Text = sShowResult;
                                }));
                            }
                            else
                            {
                                throw new Exception("cmd_get_traceroute failed!");
                            }

                            // Comparison uses the whole result object's string form. A new hop or
                            // any changed field resets the count to 0, and an unchanged poll adds
                            // 1.
                            if (sTempCommp == r_get_obj.ToString())
                            {
                                same_time = same_time + 1;
                            }
                            else
                            {
                                sTempCommp = r_get_obj.ToString();
                                same_time = 0;
                            }
                            // The loop stops once ttl is present with 30 or more hop lists, or
                            // after five unchanged polls in a row (about five seconds without
                            // change). The cancel flag is checked only after the current poll has
                            // been drawn.
                            if (r_get_obj.ttl != null && (r_get_obj.ttl == null || r_get_obj.ttl.Count >= 30) || same_time >= 5)
                            {
                                break;
                            }
                            if (this.bCancelTraceroute)
                            {
                                break;
                            }
                        } while (true);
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
            catch (Exception e)
            {
                // Any exception, including a failed cast of the parameter, is logged and ends the
                // session through a Logout queued on the UI thread.
                Console.WriteLine("Error : " + e.StackTrace);
                Log.LibLogWriter(e.Message, true);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Logout();
                }));
            }
            finally
            {
                // The overlay hide is queued even on success and after the Logout on failure, so
                // it runs last.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                }));
            }
        }
        /// <summary>
        /// Runs nslookup on the router for the domain passed as Object (cast to string) and shows
        /// the result as text. The overlay is shown and the result box cleared first. A failed
        /// status check or lookup throws and leads to Logout.
        /// </summary>
        public void Run_Nslookup(Object domain_name)
        {
            GalreLio.get_nslookup_object r_obj = new GalreLio.get_nslookup_object();
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                    this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Nslookup_result.Text = "";
                }));
                if (this.galreLio.cmd_get_status().result == GalreLio.GalreLio.return_code.SUCCESS)
                {
                    r_obj = this.galreLio.cmd_get_nslookup((string)domain_name);
                    if (r_obj.result == GalreLio.GalreLio.return_code.SUCCESS)
                    {
                        String sShowText = "";
                        // A successful reply with a null nslookup_result still replaces the box
                        // with an empty string.
                        if (r_obj.nslookup_result != null)
                        {
                            sShowText = sShowText + "Server      : " + r_obj.nslookup_result.server + Environment.NewLine;
                            sShowText = sShowText + "Address     : " + r_obj.nslookup_result.address + Environment.NewLine;

                            sShowText = sShowText + Environment.NewLine;
                            // The "Non-authoritative answer:" header and its records appear only
                            // when at least one answer exists.
                            if (r_obj.nslookup_result.answer != null && r_obj.nslookup_result.answer.Count > 0)
                            {
                                sShowText = sShowText + "Non-authoritative answer:" + Environment.NewLine;
                                for (int i = 0; i < r_obj.nslookup_result.answer.Count; i++)
                                {
                                    // An answer with both name and cname prints one canonical-name
                                    // line, and its addresses are not printed. An answer with a
                                    // name and no cname prints one Name/Address pair per address,
                                    // so two addresses give four lines. Answers with neither are
                                    // skipped.
                                    if (r_obj.nslookup_result.answer[i].name != null && r_obj.nslookup_result.answer[i].cname != null)
                                    {
                                        sShowText = sShowText + r_obj.nslookup_result.answer[i].name + " canonical name = " + r_obj.nslookup_result.answer[i].cname + Environment.NewLine;
                                    }
                                    else if (r_obj.nslookup_result.answer[i].name != null && r_obj.nslookup_result.answer[i].address != null && r_obj.nslookup_result.answer[i].address.Count > 0)
                                    {
                                        for (int j = 0; j < r_obj.nslookup_result.answer[i].address.Count; j++)
                                        {
                                            sShowText = sShowText + "Name       : " + r_obj.nslookup_result.answer[i].name + Environment.NewLine;
                                            sShowText = sShowText + "Address    : " + r_obj.nslookup_result.answer[i].address[j] + Environment.NewLine;
                                        }
                                    }
                                }
                            }
                        }
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Nslookup_result.Text = sShowText;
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
            catch (Exception e)
            {
                Console.WriteLine("Error : " + e.StackTrace);
                Log.LibLogWriter(e.Message, true);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                }));
            }
        }
        /// <summary>
        /// Fetches the router's netstat output and copies seven prepared text fields into seven
        /// matching text boxes: all, TCP, UDP, RAW, UNIX, LISTEN and routing. All seven boxes are
        /// cleared first, so a failure leaves them empty. The status check runs before the netstat
        /// command.
        /// </summary>
        public void Run_Netstat()
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                    this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_All.Text = "";
                    this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_TCP.Text = "";
                    this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UDP.Text = "";
                    this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_RAW.Text = "";
                    this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UNIX.Text = "";
                    this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_LISTEN.Text = "";
                    this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_ROUTING.Text = "";
                }));

                if (this.galreLio.cmd_get_status().result == GalreLio.GalreLio.return_code.SUCCESS)
                {
                    GalreLio.get_netstat_object r_netstat_obj = new GalreLio.get_netstat_object();
                    r_netstat_obj = this.galreLio.cmd_get_netstat();
                    if (r_netstat_obj.result == GalreLio.GalreLio.return_code.SUCCESS)
                    {
                        // The field values are placed into the boxes unchanged; this method does
                        // no formatting.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_All.Text = r_netstat_obj.result_all;
                            this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_TCP.Text = r_netstat_obj.result_tcp;
                            this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UDP.Text = r_netstat_obj.result_udp;
                            this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_RAW.Text = r_netstat_obj.result_raw;
                            this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UNIX.Text = r_netstat_obj.result_unix;
                            this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_LISTEN.Text = r_netstat_obj.result_listen;
                            this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_ROUTING.Text = r_netstat_obj.result_routing;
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
            catch (Exception e)
            {
                Console.WriteLine("Error : " + e.StackTrace);
                Log.LibLogWriter(e.Message, true);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                }));
            }
        }
        /// <summary>
        /// Re-reads router status and reapplies it through Router_Mode_Initialize and
        /// Router_Status_Initialize. Both calls are queued to the UI thread, so they may run after
        /// this method has returned. Queue order is show overlay, apply status, hide overlay. A
        /// failed status is logged with its stack trace and message, then leads to Logout.
        /// </summary>
        public void Refresh_Router_Status()
        {
            GalreLio.status_result_obj r_status_obj;
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));
                r_status_obj = this.galreLio.cmd_get_status();
                if (r_status_obj.result == GalreLio.GalreLio.return_code.SUCCESS)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.Router_Mode_Initialize(r_status_obj);
                        this.Router_Status_Initialize(r_status_obj);
                    }));
                }
                else
                {
                    throw new Exception("cmd_get_status failed!");
                }
            }
            catch (Exception e)
            {
                Log.LibLogWriter("Error : " + e.StackTrace, false);
                Log.LibLogWriter(e.Message, true);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                }));
            }
        }
        /// <summary>
        /// Sends a firmware file to the router with cmd_set_firmware, taking the path as Object
        /// cast to string. It then blocks this thread before logging out, since the session is
        /// ended after the upload either way.
        /// </summary>
        public void Write_Upgrade_File(Object file_name)
        {
            GalreLio.default_result_obj r_obj;
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));
                r_obj = this.galreLio.cmd_set_firmware((string)file_name);
                if (r_obj.result == GalreLio.GalreLio.return_code.SUCCESS)
                {
                    // The total wait is the larger of countdown and 60 seconds, counted whole.
                    // countdown 20 sleeps 20 then 40 for 60 s, countdown 90 sleeps 90 s, and
                    // countdown 0 sleeps 60 s. A negative value skips the first sleep and sleeps
                    // 60 minus it, so -5 gives 65 s.
                    if (r_obj.countdown > 0)
                    {
                        Thread.Sleep(r_obj.countdown * 1000);
                    }
                    if (r_obj.countdown < 60)
                    {
                        Thread.Sleep((60 - r_obj.countdown) * 1000);
                    }
                    // On success Logout is queued after the wait, so the user must sign in again
                    // once the router has had the time above.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.Logout();
                    }));
                }
                else
                {
                    throw new Exception("cmd_set_firmware failed!");
                }
            }
            catch (Exception e)
            {
                Log.LibLogWriter(e.Message, true);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                }));
            }
        }
        /// <summary>
        /// Asks the router to check for new firmware online. After any countdown, it shows the
        /// found version and release date and decides whether an upgrade is available. Some failure
        /// codes get a localized message box instead of a logout. Other codes throw and end in
        /// Logout, with only the stack trace logged.
        /// </summary>
        public void Case_Play_Chk_Ota()
        {
            GalreLio.check_ota_obj r_obj;
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));
                r_obj = this.galreLio.cmd_chk_ota();
                if (r_obj.result == GalreLio.GalreLio.return_code.SUCCESS)
                {
                    // Unlike the upgrade paths, the wait here is just countdown seconds, with no
                    // 60-second minimum.
                    if (r_obj.countdown > 0)
                    {
                        Thread.Sleep(r_obj.countdown * 1000);
                    }
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_NewVerFounded.Text = "Firmware version: " + r_obj.firmwareVer;
                        // The release date is shown in parentheses only when the current-version
                        // box already has text and the router returned a date. Otherwise the date
                        // line is cleared.
                        if (String.IsNullOrEmpty(tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_CurrentVer.Text) || String.IsNullOrEmpty(r_obj.releaseDate))
                        {
                            tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_CurrentVer_UploadDate.Text = "";
                        }
                        else
                        {
                            tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_CurrentVer_UploadDate.Text = "(" + r_obj.releaseDate + ")";
                        }
                        // bIsNeedUpgrade becomes true only when both a base URL and a file name
                        // are present. The URL box is then extended in place, so base "x" and file
                        // "f.bin" leave "x/f.bin".
                        if (String.IsNullOrEmpty(Upgrade_Direct_Dir_Url.Text) || String.IsNullOrEmpty(r_obj.fileName))
                        {
                            this.bIsNeedUpgrade = false;
                        }
                        else
                        {
                            Upgrade_Direct_Dir_Url.Text = Upgrade_Direct_Dir_Url.Text + "/" + r_obj.fileName;
                            this.bIsNeedUpgrade = true;
                        }
                    }));
                }
                else if (r_obj.result == GalreLio.GalreLio.return_code.MALFORMED_REQUEST)
                {
                    // Message boxes are shown from this method's own thread, not through the
                    // dispatcher. The resource keys map codes to messages: MALFORMED_REQUEST gives
                    // url_not_found, TOKEN_INVALID gives fail_to_download, and both TOKEN_EXPIRED
                    // and CONFIG_ERROR give cfg_error.
                    System.Windows.MessageBox.Show(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg_url_not_found").ToString());
                }
                else if (r_obj.result == GalreLio.GalreLio.return_code.TOKEN_INVALID)
                {
                    System.Windows.MessageBox.Show(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg_fail_to_download").ToString());
                }
                else if (r_obj.result == GalreLio.GalreLio.return_code.TOKEN_EXPIRED)
                {
                    System.Windows.MessageBox.Show(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg_cfg_error").ToString());
                }
                else if (r_obj.result == GalreLio.GalreLio.return_code.CONFIG_ERROR)
                {
                    System.Windows.MessageBox.Show(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg_cfg_error").ToString());
                }
                else
                {
                    throw new Exception("cmd_get_status failed!");
                }
            }
            catch (Exception e)
            {
                Log.LibLogWriter("Error : " + e.StackTrace, false);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                }));
            }
        }
        /// <summary>
        /// Starts the router's online firmware upgrade. On success it waits the same max(countdown,
        /// 60) seconds as Write_Upgrade_File, then logs out. MALFORMED_REQUEST shows the
        /// check_version message and TOKEN_INVALID shows fail_to_download, and neither logs out.
        /// Any other code throws and ends in Logout.
        /// </summary>
        public void Case_Play_Upg_Ota()
        {
            GalreLio.check_ota_obj r_obj;
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));
                r_obj = this.galreLio.cmd_upg_ota();
                if (r_obj.result == GalreLio.GalreLio.return_code.SUCCESS)
                {
                    if (r_obj.countdown > 0)
                    {
                        Thread.Sleep(r_obj.countdown * 1000);
                    }
                    if (r_obj.countdown < 60)
                    {
                        Thread.Sleep((60 - r_obj.countdown) * 1000);
                    }
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.Logout();
                    }));
                }
                else if (r_obj.result == GalreLio.GalreLio.return_code.MALFORMED_REQUEST)
                {
                    System.Windows.MessageBox.Show(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg_check_version").ToString());
                }
                else if (r_obj.result == GalreLio.GalreLio.return_code.TOKEN_INVALID)
                {
                    System.Windows.MessageBox.Show(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check_msg_fail_to_download").ToString());
                }
                else
                {
                    throw new Exception("cmd_get_status failed!");
                }
            }
            catch (Exception e)
            {
                Log.LibLogWriter("Error : " + e.StackTrace, false);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                }));
            }
        }
        /// <summary>
        /// Loads traditional QoS settings and refreshes the connected-client table that the QoS
        /// page uses, then hands the settings to TraditionalQos_Content_Initialize on the UI
        /// thread. The static TraditionalQosLocker lets only one call run at a time across all
        /// instances. Because the dispatcher work is only queued inside the lock, the UI updates
        /// may run after the lock is released.
        /// </summary>
        public void Run_Get_TraditionalQos()
        {
            lock (NorraNor_MainWindow.TraditionalQosLocker)
            {
                try
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                    }));
                    var r_status_obj = this.galreLio.cmd_get_traditional_qos();
                    if (r_status_obj.result == GalreLio.GalreLio.return_code.SUCCESS)
                    {
                        // The client scan runs only after the QoS read succeeds. If the scan
                        // fails, the client table keeps its previous contents and the QoS content
                        // is still initialized.
                        GalreLio.status_with_scan_result_obj r_obj = this.galreLio.cmd_get_status_with_scan();
                        if (r_obj.result == GalreLio.GalreLio.return_code.SUCCESS)
                        {
                            // Keys are assigned from the running count after the clear, wired
                            // clients first and then wireless. With 2 wired and 1 wireless the
                            // keys are 0 and 1 for wired and 2 for wireless, which keeps keys
                            // unique and dense.
                            this.dConnectedClientList.Clear();
                            for (int i = 0; i < r_obj.wired.Count; i++)
                            {
                                this.dConnectedClientList.Add(this.dConnectedClientList.Count, new ClientInfo(r_obj.wired[i].mac, r_obj.wired[i].name));
                            }
                            for (int i = 0; i < r_obj.wireless.Count; i++)
                            {
                                this.dConnectedClientList.Add(this.dConnectedClientList.Count, new ClientInfo(r_obj.wireless[i].mac, r_obj.wireless[i].name));
                            }
                        }
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.TraditionalQos_Content_Initialize(r_status_obj);
                        }));
                    }
                    else
                    {
                        throw new Exception("cmd_get_traditional_qos failed!");
                    }
                }
                catch (Exception e)
                {
                    Log.LibLogWriter(e.Message, true);
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.Logout();
                    }));
                }
                finally
                {
                    // Besides hiding the overlay, the finally block resets the loading percentage
                    // through Init_loadingPercent, on both success and failure.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                        this.Init_loadingPercent();
                    }));
                }
            }
        }
    }
}
