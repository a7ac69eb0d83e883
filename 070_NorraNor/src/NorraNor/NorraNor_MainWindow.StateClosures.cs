/*
 * Holds small nested classes of the main window that carry captured values, mostly an owner of
 * type bf plus a result object, string or request, into callbacks. Those callbacks either fill
 * controls under this.owner.oz or this.aqj.oz, or run device commands through galreLio.
 * ChangeApMode and RunPing take an object argument and route every control change through
 * Dispatcher.BeginInvoke, while the remaining helpers touch controls directly and so need to be
 * invoked on the UI thread. Each state object must have its owner and data fields set before its
 * method runs, because the methods read them without null checks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Resources;
using System.Windows.Threading;
using AMD_ID;
using CS_API_Heper;
using GalreLio;
using static PELRAVEL_Central.common;

namespace NorraNor
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        #region === Local Variable Define ===

        #region === Common (alphabetical order) ===

        private sealed partial class dp
        {
            /// <summary>
            /// Refills the traditional QoS page from r_status_obj, which must already hold a status
            /// result. It sets the client picker, the on/off choice, the bandwidth and percentage
            /// boxes, and then rebuilds one child row per rule.
            /// </summary>
            internal void ShowTraditionalQos()
            {
                // Clearing first lets repeated calls replace the client list instead of appending
                // duplicate entries.
                this.aqj.oz._child_TraditonalQos_Setting.cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ClientName.Items.Clear();
                // Items follow the enumeration order of dConnectedClientList, and each shows the
                // client name followed by its MAC in upper case inside parentheses.
                for (int a = 0; a < this.aqj.oz.dConnectedClientList.Count; ++a)
                {
                    this.aqj.oz._child_TraditonalQos_Setting.cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ClientName.Items.Add(this.aqj.oz.dConnectedClientList.ElementAt(a).Value.name + " (" + this.aqj.oz.dConnectedClientList.ElementAt(a).Value.mac.ToUpper() + ")");
                }

                // Only one of the two choices is set, so the On and Off boxes are expected to be
                // mutually exclusive controls that clear each other.
                if (this.r_status_obj.enable)
                {
                    this.aqj.oz._child_TraditonalQos_Setting.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_On.IsChecked = true;
                }
                else
                {
                    this.aqj.oz._child_TraditonalQos_Setting.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Off.IsChecked = true;
                }

                // Upload and download values go in as plain ToString output, with no unit or
                // formatting added.
                this.aqj.oz._child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_UploadBandwidth.Text = this.r_status_obj.upload.ToString();
                this.aqj.oz._child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_DownloadBandwidth.Text = this.r_status_obj.download.ToString();

                // The high, medium and low shares are shown exactly as received, and nothing here
                // checks that they add up to any total.
                this.aqj.oz._child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_High_percentage.Text = this.r_status_obj.high.ToString();
                this.aqj.oz._child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Medium_percentage.Text = this.r_status_obj.medium.ToString();
                this.aqj.oz._child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Low_percentage.Text = this.r_status_obj.low.ToString();

                // A null rule list and an empty one take the same path, leaving the rule area
                // empty.
                if (this.r_status_obj.rule != null && this.r_status_obj.rule.Count > 0)
                {
                    // The pending delete list is cleared along with the rows, so deletions marked
                    // against earlier rows do not carry over into the rebuilt set.
                    this.aqj.oz.TraditionalQoS_Child_Delete_mac.Clear();
                    this.aqj.oz._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Clear();
                    for (int h = 0; h < this.r_status_obj.rule.Count; h++)
                    {
                        // Each row receives this.aqj.oz, the same object whose controls are being
                        // filled here.
                        FENRAVIKRouter_TraditionalQoS_Child our_child = new FENRAVIKRouter_TraditionalQoS_Child(this.aqj.oz);

                        // The index is the child count before the row is added, so rows are
                        // numbered 0, 1, 2 and so on in rule order.
                        our_child.index = this.aqj.oz._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Count;
                        // Rows are stacked 105 units apart. The third rule has index 2, gets a top
                        // margin of 210, and after it is added the parent height becomes 315.
                        our_child.Margin = new Thickness(0, 105 * this.aqj.oz._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Count, 0, 0);
                        // Priority is passed one lower than stored, so a rule with priority 1 is
                        // handed to setValue as 0.
                        our_child.setValue(this.r_status_obj.rule[h].mac, this.r_status_obj.rule[h].name, this.r_status_obj.rule[h].priority - 1);
                        this.aqj.oz._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Add(our_child);
                        this.aqj.oz._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Height = 105 * this.aqj.oz._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Count;

                    }
                }
                else
                {
                    // With no rules, both the delete list and the rows are still cleared, so stale
                    // rows from an earlier call do not remain.
                    this.aqj.oz.TraditionalQoS_Child_Delete_mac.Clear();
                    this.aqj.oz._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Clear();
                }
            }
        }

        #endregion

        #region === Lite_SPEC_ApMode_Setting ===

        /// <summary>
        /// Carries the requested mode and the owner into ChangeApMode, which takes an object
        /// argument that it does not use.
        /// </summary>
        private sealed class ApModeChangeState
        {
            public int iAIMode;
            public bf owner;

            /// <summary>
            /// It shows the loading mask, reads the device status, sends a mode change if one is
            /// needed, and hides the mask on every exit path. Each failed command is raised as an
            /// exception, so all failures end in one catch.
            /// </summary>
            internal void ChangeApMode(object o)
            {
                try
                {
                    // The show request is queued before any device call. Because the hide in
                    // finally is queued later on the same dispatcher, it runs after this one.
                    this.owner.oz.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.owner.oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }));

                    // The status is read first because a failed read aborts the whole change, and
                    // because the mode 0 case needs the current mode.
                    status_result_obj r_status_obj = this.owner.oz.galreLio.cmd_get_status();

                    if (r_status_obj.result == ResultCode.RESULT_CODE_OK)
                    {
                        // A nonzero iAIMode is always sent, even if the device may already be in
                        // that mode.
                        if (iAIMode != 0)
                        {
                            if (this.owner.oz.galreLio.cmd_change_mode(iAIMode).result != ResultCode.RESULT_CODE_OK)
                            {
                                throw new Exception("cmd_change_mode failed!");
                            }
                        }
                        else
                        {
                            // When iAIMode is 0, the change is sent only if the reported mode is
                            // not 5. With a reported mode of 5, nothing is sent and the method
                            // succeeds silently.
                            if (r_status_obj.mode != 5)
                            {
                                if (this.owner.oz.galreLio.cmd_change_mode(iAIMode).result != ResultCode.RESULT_CODE_OK)
                                {
                                    throw new Exception("cmd_change_mode failed!");
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_get_status failed!");
                    }
                }
                catch (Exception e)
                {
                    // Only the message is logged. owner.agp is then queued on the UI thread, and
                    // the finally block still hides the mask.
                    Log.LibLogWriter(e.Message, true);
                    this.owner.oz.Dispatcher.BeginInvoke(new Action(this.owner.agp));
                }
                finally
                {
                    // Runs after success, after a thrown failure, and after the catch, so the
                    // loading grid and mask are always hidden.
                    this.owner.oz.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.owner.oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }));
                }
            }
        }

        #endregion

        #region === Lite_SPEC_APModeAdv_Setting ===

        /// <summary>
        /// Wraps a result object so that its countdown value can be handed to Set_loadingPercent
        /// with bounds 0 and 100 and a true flag. Both methods here pass identical arguments.
        /// </summary>
        private sealed class ApModeAdvCountdownA
        {
            public default_result_obj r_obj;
            public bf owner;

            internal void ShowCountdown()
            {
                this.owner.oz.Set_loadingPercent(this.r_obj.countdown, 0, 100, true);
            }

            internal void ShowNextCountdown()
            {
                this.owner.oz.Set_loadingPercent(this.r_obj.countdown, 0, 100, true);
            }
        }

        /// <summary>
        /// Same pattern as ApModeAdvCountdownA with a single method. Each instance holds its own
        /// r_obj, so the value shown is the one captured when the instance was filled.
        /// </summary>
        private sealed class ApModeAdvCountdownB
        {
            public default_result_obj r_obj;
            public bf owner;

            internal void ShowCountdown()
            {
                this.owner.oz.Set_loadingPercent(this.r_obj.countdown, 0, 100, true);
            }
        }

        private sealed class ApModeAdvCountdownC
        {
            public default_result_obj r_obj;
            public bf owner;

            internal void ShowCountdown()
            {
                this.owner.oz.Set_loadingPercent(this.r_obj.countdown, 0, 100, true);
            }
        }

        private sealed class ApModeAdvCountdownD
        {
            public default_result_obj r_obj;
            public bf owner;

            internal void ShowCountdown()
            {
                this.owner.oz.Set_loadingPercent(this.r_obj.countdown, 0, 100, true);
            }
        }

        #endregion

        #region === Central_Setting ===

        /// <summary>
        /// Unlike the AP mode and administration countdowns, this one passes false as the last
        /// argument to Set_loadingPercent.
        /// </summary>
        private sealed class OpModeCountdown
        {
            public default_result_obj r_obj;
            public bf owner;

            internal void ShowCountdown()
            {
                this.owner.oz.Set_loadingPercent(this.r_obj.countdown, 0, 100, false);
            }
        }

        /// <summary>
        /// Follows the same captured-result pattern with a true flag. Variants B through D differ
        /// only in the r_obj each instance holds.
        /// </summary>
        private sealed class AdministrationCountdownA
        {
            public default_result_obj r_obj;
            public bf owner;

            internal void ShowCountdown()
            {
                this.owner.oz.Set_loadingPercent(this.r_obj.countdown, 0, 100, true);
            }
        }

        private sealed class AdministrationCountdownB
        {
            public default_result_obj r_obj;
            public bf owner;

            internal void ShowCountdown()
            {
                this.owner.oz.Set_loadingPercent(this.r_obj.countdown, 0, 100, true);
            }
        }

        private sealed class AdministrationCountdownC
        {
            public default_result_obj r_obj;
            public bf owner;

            internal void ShowCountdown()
            {
                this.owner.oz.Set_loadingPercent(this.r_obj.countdown, 0, 100, true);
            }
        }

        private sealed class AdministrationCountdownD
        {
            public default_result_obj r_obj;
            public bf owner;

            internal void ShowCountdown()
            {
                this.owner.oz.Set_loadingPercent(this.r_obj.countdown, 0, 100, true);
            }
        }

        /// <summary>
        /// Writes the captured configuration bytes to disk, using the folder typed into the export
        /// path box on the restore page.
        /// </summary>
        private sealed class ConfigExportState
        {
            public byte[] s_config;
            public bf owner;

            internal void SaveConfig()
            {
                // An empty or null path skips the write entirely and leaves s_config unused.
                if (!string.IsNullOrEmpty(this.owner.oz._child_Administration_RestoreDef.tb_export_path.Text))
                {
                    // CreateDirectory succeeds when the folder already exists, so exporting to an
                    // existing folder is allowed.
                    Directory.CreateDirectory(this.owner.oz._child_Administration_RestoreDef.tb_export_path.Text);
                    // The file is always named config.bin, and WriteAllBytes replaces any earlier
                    // export in the same folder.
                    File.WriteAllBytes(this.owner.oz._child_Administration_RestoreDef.tb_export_path.Text + "\\" + "config.bin", this.s_config);
                    // Clearing the box after a successful write means a second call exports
                    // nothing until a new path is entered.
                    this.owner.oz._child_Administration_RestoreDef.tb_export_path.Text = "";
                }
            }
        }

        /// <summary>
        /// Passes a captured system log string into the result box on the UI thread.
        /// </summary>
        private sealed class SystemLogResultState
        {
            public string result;
            public bf owner;

            internal void ShowResult()
            {
                this.owner.oz._child_Administration_SystemLog.tb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_result.Text = this.result;
            }
        }

        #endregion

        #region === pelravelRouterUI_NetworkTool ===

        /// <summary>
        /// Holds the ping request and the owner for RunPing. RunPing sends the argument o as the
        /// request, while the stop test reads count from req.
        /// </summary>
        private sealed class PingState
        {
            public set_ping_obj req;
            public bf owner;

            /// <summary>
            /// Starts a ping on the device and then polls once per second, rebuilding the whole
            /// output text on each poll. It stops when the transmitted count reaches req.count,
            /// when bCancelPing is set, or after repeated empty replies while the status reports no
            /// internet.
            /// </summary>
            internal void RunPing(object o)
            {
                try
                {
                    // The old output is cleared before any device call, so a failed run leaves the
                    // box empty.
                    this.owner.oz.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.owner.oz._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_result.Text = "";
                    }));

                    // This status is read once, and its internet flag is reused on every poll
                    // instead of being refreshed.
                    status_result_obj r_status_obj = this.owner.oz.galreLio.cmd_get_status();

                    if (r_status_obj.result == ResultCode.RESULT_CODE_OK)
                    {
                        if (this.owner.oz.galreLio.cmd_set_ping((set_ping_obj)o).result == ResultCode.RESULT_CODE_OK)
                        {
                            get_ping_object r_obj = new get_ping_object();
                            // Counts polls that returned no ping lines. It is tested before being
                            // incremented, so the unreachable message first appears on the sixth
                            // poll, roughly six seconds in.
                            int send_ping_fail_count = 0;
                            // The cancel flag is reset only once the ping is accepted, so a cancel
                            // set earlier does not stop the new run.
                            this.owner.oz.bCancelPing = false;
                            do
                            {
                                // Sleeping before the first read gives the device a second to
                                // produce results.
                                Thread.Sleep(1000);

                                r_obj = this.owner.oz.galreLio.cmd_get_ping();

                                if (r_obj.result == ResultCode.RESULT_CODE_OK)
                                {
                                    // Both conditions are needed. With internet reported, empty
                                    // replies never end the loop this way.
                                    if (!r_status_obj.internet && send_ping_fail_count >= 5)
                                    {
                                        string r = "PING " + r_obj.hostname + " (" + r_obj.ip + "): " + r_obj.datalen.ToString() + " data bytes" + System.Environment.NewLine;
                                        r = r + "ping: sendto: Network unreachable" + System.Environment.NewLine;

                                        this.owner.oz.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            this.owner.oz._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_result.Text = r;
                                        }));

                                        break;
                                    }
                                    else
                                    {
                                        // Each poll builds the full text from scratch and replaces
                                        // the box contents, so the display always reflects the
                                        // latest result.
                                        string r = "PING " + r_obj.hostname + " (" + r_obj.ip + "): " + r_obj.datalen.ToString() + " data bytes" + System.Environment.NewLine;

                                        for (int i = 0; r_obj.ping != null && i < r_obj.ping.Count; i++)
                                        {
                                            // Time is printed as milliseconds, a dot, and
                                            // microseconds padded to three digits. For example,
                                            // time_ms 12 and time_us 5 give 12.005 ms.
                                            r = r + r_obj.ping[i].bytes.ToString() + " bytes from " + r_obj.ping[i].from + ": seq=" + r_obj.ping[i].seq.ToString() + " ttl=" + r_obj.ping[i].ttl.ToString() + " time=" + r_obj.ping[i].time_ms.ToString() + "." + r_obj.ping[i].time_us.ToString().PadLeft(3, '0') + " ms" + System.Environment.NewLine;
                                        }

                                        // The statistics block is added only once at least one
                                        // packet has been sent or received.
                                        if (r_obj.transmitted != 0 || r_obj.received != 0)
                                        {
                                            r = r + System.Environment.NewLine;
                                            r = r + "--- " + r_obj.ip + " ping statistics ---" + System.Environment.NewLine;
                                            r = r + r_obj.transmitted.ToString() + " packets transmitted, " + r_obj.received.ToString() + " packets received, " + r_obj.loss.ToString() + "% packet loss" + System.Environment.NewLine;
                                            r = r + "round-trip min/avg/max = ";
                                            // Uses the same padding rule as the per-reply times,
                                            // so a min_ms of 3 and a min_us of 40 print as 3.040.
                                            r = r + r_obj.min_ms.ToString() + "." + r_obj.min_us.ToString().PadLeft(3, '0') + "/";
                                            r = r + r_obj.avg_ms.ToString() + "." + r_obj.avg_us.ToString().PadLeft(3, '0') + "/";
                                            r = r + r_obj.max_ms.ToString() + "." + r_obj.max_us.ToString().PadLeft(3, '0') + " ms" + System.Environment.NewLine;
                                        }

                                        this.owner.oz.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            this.owner.oz._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_result.Text = r;
                                        }));
                                    }
                                }
                                else
                                {
                                    throw new Exception("cmd_get_ping failed!");
                                }

                                // A null or empty ping list counts as one failed poll toward the
                                // limit of five.
                                if (r_obj.ping == null || r_obj.ping.Count == 0)
                                {
                                    send_ping_fail_count++;
                                }

                                // A ping list must exist for this exit to apply. For example, with
                                // req.count 4, the loop ends on the poll that reports 4
                                // transmitted.
                                if (r_obj.ping != null && r_obj.transmitted == this.req.count)
                                {
                                    break;
                                }
                            } while (!this.owner.oz.bCancelPing);
                        }
                        else
                        {
                            throw new Exception("cmd_set_ping failed!");
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_get_status failed!");
                    }
                }
                catch (Exception ex)
                {
                    // The stack trace goes to the console and the message goes to the library log.
                    // owner.ajo is then queued on the UI thread.
                    Console.WriteLine("Error : " + ex.StackTrace);

                    Log.LibLogWriter(ex.Message, true);
                    this.owner.oz.Dispatcher.BeginInvoke(new Action(this.owner.ajo));
                }
                finally
                {
                    // Hides the loading grid and mask after every outcome, including cancellation
                    // and the unreachable exit.
                    this.owner.oz.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.owner.oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }));
                }
            }
        }

        /// <summary>
        /// Passes a false flag to Set_loadingPercent, as OpModeCountdown does.
        /// </summary>
        private sealed class NetworkToolsCountdown
        {
            public default_result_obj r_obj;
            public bf owner;

            internal void ShowCountdown()
            {
                this.owner.oz.Set_loadingPercent(this.r_obj.countdown, 0, 100, false);
            }
        }

        /// <summary>
        /// Passes a captured traceroute text into its result box and replaces the previous
        /// contents.
        /// </summary>
        private sealed class TracerouteResultState
        {
            public string r;
            public bf owner;

            internal void ShowResult()
            {
                this.owner.oz._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute_result.Text = this.r;
            }
        }

        /// <summary>
        /// Passes a captured nslookup text into its result box and replaces the previous contents.
        /// </summary>
        private sealed class NslookupResultState
        {
            public string r;
            public bf owner;

            internal void ShowResult()
            {
                this.owner.oz._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Nslookup_result.Text = this.r;
            }
        }

        private sealed partial class en
        {
            /// <summary>
            /// Holds a netstat result together with an owner, for use by the other part of en.
            /// </summary>
            public get_netstat_object r_netstat_obj;
            public bf owner;
        }

        #endregion

        #endregion
    }
}
