/*
 * Nested classes that carry captured values into callbacks for NorraNor_MainWindow. Each class
 * pairs one or two data fields with a back-reference, and its methods read those fields. Most of
 * the methods copy a router response into the settings controls: traditional QoS, bandwidth
 * limiter, operating mode, device name, reboot schedule and syslog. Others pass a countdown to
 * Set_loadingPercent or write a result string into a text block. dd and dt make blocking GalreLio
 * calls and send every UI change through Dispatcher.BeginInvoke. dt also polls ping results until
 * the shared bCancelPing flag stops it. Set the fields before a method runs, because the methods
 * dereference them directly.
 */
#pragma warning disable 1591

namespace UC_Dynamic
{
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Holds a traditional QoS status result; aks rebuilds the whole traditional QoS page from
        /// it.
        /// </summary>
        private sealed class db
        {
            /// <summary>
            /// aks reads this field, so it must be assigned first; a null or empty rule list is
            /// handled inside aks.
            /// </summary>
            public GalreLio.get_traditional_qos_obj r_status_obj;
            public NorraNor_MainWindow.aw akr;

            public db()
            {
            }

            /// <summary>
            /// Refills the client combo, sets the on/off option, and fills the bandwidth and
            /// high/medium/low percentage boxes. It then replaces the rule rows with one row per
            /// returned rule.
            /// </summary>
            internal void aks()
            {
                akr.le._child_TraditonalQos_Setting.cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ClientName.Items.Clear();
                // Each entry is shown as "name (mac)"; for example, name pc1 and mac aa:bb gives
                // "pc1 (aa:bb)". Entries follow the enumeration order of dConnectedClientList at
                // this moment, so a client's combo index is its position there.
                for (int i = 0; i < akr.le.dConnectedClientList.Count; i++)
                {
                    akr.le._child_TraditonalQos_Setting.cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ClientName.Items.Add(System.Linq.Enumerable.ElementAt(akr.le.dConnectedClientList, i).Value.name + " (" + System.Linq.Enumerable.ElementAt(akr.le.dConnectedClientList, i).Value.mac + ")");
                }
                // Only the matching option is set to checked; the other is not touched here.
                if (r_status_obj.enable)
                {
                    akr.le._child_TraditonalQos_Setting.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_On.IsChecked = true;
                }
                else
                {
                    akr.le._child_TraditonalQos_Setting.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Off.IsChecked = true;
                }
                akr.le._child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_UploadBandwidth.Text = r_status_obj.upload.ToString();
                akr.le._child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_DownloadBandwidth.Text = r_status_obj.download.ToString();
                akr.le._child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_High_percentage.Text = r_status_obj.high.ToString();
                akr.le._child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Medium_percentage.Text = r_status_obj.medium.ToString();
                akr.le._child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Low_percentage.Text = r_status_obj.low.ToString();
                // When rules come back, the existing rows and the pending-delete MAC list are both
                // discarded before rebuilding, so rows never pile up across refreshes.
                if (r_status_obj.rule != null && r_status_obj.rule.Count > 0)
                {
                    akr.le.TraditionalQoS_Child_Delete_mac.Clear();
                    akr.le._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Clear();
                    for (int i = 0; i < r_status_obj.rule.Count; i++)
                    {
                        FENRAVIKRouter_TraditionalQoS_Child child = new FENRAVIKRouter_TraditionalQoS_Child(akr.le);
                        // The child count is read before the Add below, so rows get index 0, 1, 2…
                        // in rule order.
                        child.index = akr.le._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Count;
                        // Each row sits 105 units below the previous one; the third row (count 2)
                        // gets a top margin of 210.
                        child.Margin = new System.Windows.Thickness(0.0, 105.0 * akr.le._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Count, 0.0, 0.0);
                        // The priority is passed as one less than the router value, so a router
                        // priority of 1 becomes 0.
                        child.setValue(r_status_obj.rule[i].mac, r_status_obj.rule[i].name, r_status_obj.rule[i].priority - 1);
                        akr.le._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Add(child);
                        // The container grows 105 units per row; with three rules it ends at 315.
                        akr.le._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Height = 105.0 * akr.le._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Count;
                    }
                    // The return skips the clearing below, which would otherwise remove the rows
                    // just built.
                    return;
                }
                // With a null or empty rule list, the page ends with no rows and no pending
                // deletions.
                akr.le.TraditionalQoS_Child_Delete_mac.Clear();
                akr.le._child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Clear();
            }
        }

        /// <summary>
        /// Holds a bandwidth limiter status result; aku rebuilds the bandwidth limiter page from
        /// it.
        /// </summary>
        private sealed class dc
        {
            public GalreLio.get_bandwidth_limiter_obj r_status_obj;
            public NorraNor_MainWindow.aw akt;

            public dc()
            {
            }

            /// <summary>
            /// Refills the target combo with "name (mac)" entries, sets the on/off option, resets
            /// the two entry boxes and rebuilds one row per returned rule.
            /// </summary>
            internal void aku()
            {
                akt.le._child_Qos_BandwidthLimiter.cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.Items.Clear();
                for (int i = 0; i < akt.le.dConnectedClientList.Count; i++)
                {
                    akt.le._child_Qos_BandwidthLimiter.cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.Items.Add(System.Linq.Enumerable.ElementAt(akt.le.dConnectedClientList, i).Value.name + " (" + System.Linq.Enumerable.ElementAt(akt.le.dConnectedClientList, i).Value.mac + ")");
                }
                if (r_status_obj.enable)
                {
                    akt.le._child_Qos_BandwidthLimiter.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_On.IsChecked = true;
                }
                else
                {
                    akt.le._child_Qos_BandwidthLimiter.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Off.IsChecked = true;
                }
                // The entry boxes are reset to "0" rather than filled from the status. Per-rule
                // upload and download values go into each row through setBandwidth.
                akt.le._child_Qos_BandwidthLimiter.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_UploadBandwidth.Text = "0";
                akt.le._child_Qos_BandwidthLimiter.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_DownloadBandwidth.Text = "0";
                if (r_status_obj.rule != null && r_status_obj.rule.Count > 0)
                {
                    // The existing rows are removed first, so a refresh replaces the rows instead
                    // of appending to them.
                    akt.le._child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Clear();
                    for (int i = 0; i < r_status_obj.rule.Count; i++)
                    {
                        FENRAVIKRouter_BandwidthLimiter_Child child = new FENRAVIKRouter_BandwidthLimiter_Child(akt.le);
                        // As in aks, the index and the top margin come from the child count before
                        // the Add: 0, 105, 210… units.
                        child.index = akt.le._child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count;
                        child.Margin = new System.Windows.Thickness(0.0, 105.0 * akt.le._child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count, 0.0, 0.0);
                        child.setValue(r_status_obj.rule[i].mac, r_status_obj.rule[i].name);
                        child.setBandwidth(r_status_obj.rule[i].upload, r_status_obj.rule[i].download);
                        akt.le._child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Add(child);
                    }
                    // The height is set once after the loop, at 105 per row; five rules give 525.
                    akt.le._child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Height = 105.0 * akt.le._child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count;
                    // At 32 or more rows the Add button is collapsed. This method only ever hides
                    // it, so a later call with fewer rules leaves it as it was.
                    if (akt.le._child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count >= 32)
                    {
                        akt.le._child_Qos_BandwidthLimiter.bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Add.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
                else
                {
                    // With no rules, the rows are removed but the container Height keeps its
                    // previous value.
                    akt.le._child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Clear();
                }
            }
        }

        /// <summary>
        /// Carries a requested mode for akw, which checks router status and then asks for a mode
        /// change.
        /// </summary>
        private sealed class dd
        {
            /// <summary>
            /// The value 0 gets its own branch in akw, which depends on the current mode.
            /// </summary>
            public int iAIMode;
            public NorraNor_MainWindow.aw akv;

            public dd()
            {
            }

            /// <summary>
            /// Shows the loading overlay, reads status, then requests the mode change; status or
            /// change failures are thrown so one catch handles them. Example: iAIMode 0 with
            /// status.mode 5 makes no call; iAIMode 0 with mode 3 calls cmd_change_mode(0); iAIMode
            /// 2 always calls cmd_change_mode(2). The overlay is hidden in finally whatever
            /// happens.
            /// </summary>
            internal void akw(object o)
            {
                GalreLio.status_result_obj status;
                try
                {
                    System.Windows.Threading.Dispatcher loadingDispatcher = akv.le.Dispatcher;
                    // The delegate is built once and stored in akv.qz, so later runs reuse the
                    // same Action instead of allocating a new one.
                    System.Action showLoading = akv.qz;
                    if (showLoading == null)
                    {
                        akv.qz = new System.Action(() => { akv.le.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible; });
                        showLoading = akv.qz;
                    }
                    // BeginInvoke only queues the action, so the status request below can start
                    // before the overlay actually appears.
                    loadingDispatcher.BeginInvoke(showLoading);
                    // This call runs on the current thread and blocks it until the router answers.
                    status = akv.le.galreLio.cmd_get_status();
                    if (status.result == GalreLio.API_RESULT.SUCCESS)
                    {
                        // Any non-zero mode is requested without looking at the current mode.
                        if (iAIMode != 0)
                        {
                            if (akv.le.galreLio.cmd_change_mode(iAIMode).result != GalreLio.API_RESULT.SUCCESS)
                            {
                                System.Exception exception = new System.Exception("cmd_change_mode failed!");
                                throw exception;
                            }
                        }
                        else if (status.mode != 5)
                        {
                            if (akv.le.galreLio.cmd_change_mode(iAIMode).result != GalreLio.API_RESULT.SUCCESS)
                            {
                                System.Exception exception1 = new System.Exception("cmd_change_mode failed!");
                                throw exception1;
                            }
                        }
                    }
                    else
                    {
                        System.Exception exception2 = new System.Exception("cmd_get_status failed!");
                        throw exception2;
                    }
                }
                catch (System.Exception ex)
                {
                    // Only the message is logged; control then continues to the dispatched action
                    // below.
                    Log.LibLogWriter(ex.Message, true);
                    System.Windows.Threading.Dispatcher dispatcher = akv.le.Dispatcher;
                    System.Action action = akv.ra;
                    if (action == null)
                    {
                        // akv.aby is wrapped once and cached in akv.ra for reuse on later
                        // failures.
                        System.Action action2 = new System.Action(akv.aby);
                        action = action2;
                        akv.ra = action2;
                    }
                    dispatcher.BeginInvoke(action);
                }
                finally
                {
                    // finally runs after success and after the catch, so the hide action is queued
                    // after any failure action on the same dispatcher.
                    System.Windows.Threading.Dispatcher dispatcher = akv.le.Dispatcher;
                    System.Action action = akv.rb;
                    if (action == null)
                    {
                        System.Action action2 = new System.Action(() => { akv.le.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed; });
                        action = action2;
                        akv.rb = action2;
                    }
                    dispatcher.BeginInvoke(action);
                }
            }
        }

        /// <summary>
        /// Both methods forward the same captured countdown to Set_loadingPercent with the fixed
        /// arguments 0, 100 and true.
        /// </summary>
        private sealed class de
        {
            public GalreLio.default_result_obj r_obj;
            public NorraNor_MainWindow.aw akx;

            public de()
            {
            }

            internal void aky()
            {
                akx.le.Set_loadingPercent(r_obj.countdown, 0, 100, true);
            }

            internal void akz()
            {
                akx.le.Set_loadingPercent(r_obj.countdown, 0, 100, true);
            }
        }

        /// <summary>
        /// Forwards r_obj.countdown to Set_loadingPercent; r_obj must be assigned before alb runs.
        /// </summary>
        private sealed class df
        {
            public GalreLio.default_result_obj r_obj;
            public NorraNor_MainWindow.aw ala;

            public df()
            {
            }

            internal void alb()
            {
                ala.le.Set_loadingPercent(r_obj.countdown, 0, 100, true);
            }
        }

        /// <summary>
        /// Same countdown forwarding as df, using its own captured result in r_obj.
        /// </summary>
        private sealed class dg
        {
            public GalreLio.default_result_obj r_obj;
            public NorraNor_MainWindow.aw alc;

            public dg()
            {
            }

            internal void ald()
            {
                alc.le.Set_loadingPercent(r_obj.countdown, 0, 100, true);
            }
        }

        /// <summary>
        /// Same countdown forwarding as df, using its own captured result in r_obj.
        /// </summary>
        private sealed class dh
        {
            public GalreLio.default_result_obj r_obj;
            public NorraNor_MainWindow.aw ale;

            public dh()
            {
            }

            internal void alf()
            {
                ale.le.Set_loadingPercent(r_obj.countdown, 0, 100, true);
            }
        }

        /// <summary>
        /// Holds an operating mode result; alh checks the matching mode option.
        /// </summary>
        private sealed class di
        {
            public GalreLio.get_opmode_object r_status_obj;
            public NorraNor_MainWindow.aw alg;

            public di()
            {
            }

            internal void alh()
            {
                // A true router flag checks the router option and returns; any other value checks
                // the AP option.
                if (r_status_obj.router)
                {
                    alg.le._child_Administration_OpMode.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_RouterMode.IsChecked = true;
                    return;
                }
                alg.le._child_Administration_OpMode.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_APMode.IsChecked = true;
            }
        }

        /// <summary>
        /// Holds a status result; alj copies devicename into the system management name box.
        /// </summary>
        private sealed class dj
        {
            public GalreLio.status_result_obj r_status_obj;
            public NorraNor_MainWindow.aw ali;

            public dj()
            {
            }

            internal void alj()
            {
                ali.le._child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_DeviceName.Text = r_status_obj.devicename;
            }
        }

        /// <summary>
        /// Holds a reboot schedule result; all maps it onto the switch and the time, repeat and day
        /// combos.
        /// </summary>
        private sealed class dk
        {
            public GalreLio.get_rebootschedule_object r_obj;
            public NorraNor_MainWindow.aw alk;

            public dk()
            {
            }

            internal void all()
            {
                if (r_obj.enable)
                {
                    alk.le._child_Administration_RestoreDef.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_ScheduleReboot_On.IsChecked = true;
                }
                else
                {
                    alk.le._child_Administration_RestoreDef.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_ScheduleReboot_Off.IsChecked = true;
                }
                // A 24-hour value is split into an AM/PM index and a 0–11 hour index: hour 15
                // gives PM (1) and 3; hour 0 gives AM (0) and 0.
                if (r_obj.hour < 12)
                {
                    alk.le._child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_AMPM.SelectedIndex = 0;
                    alk.le._child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_HH.SelectedIndex = r_obj.hour;
                }
                else
                {
                    alk.le._child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_AMPM.SelectedIndex = 1;
                    alk.le._child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_HH.SelectedIndex = r_obj.hour - 12;
                }
                // The minute is used as the index unchanged, so 30 selects item 30.
                alk.le._child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_mm.SelectedIndex = r_obj.minute;
                // Mode is shifted down by one, and 0 or below falls back to index 0: mode 2 gives
                // 1, mode 0 gives 0.
                alk.le._child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_Repeat.SelectedIndex = (r_obj.mode > 0 ? r_obj.mode - 1 : 0);
                // The weekday value is used as the index unchanged.
                alk.le._child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_WeekDay.SelectedIndex = r_obj.weekday;
                // The day of the month is shifted to a zero-based index: 15 gives 14; 0 or below
                // gives 0.
                alk.le._child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_MounthDay.SelectedIndex = (r_obj.monthday > 0 ? r_obj.monthday - 1 : 0);
            }
        }

        /// <summary>
        /// Holds a syslog result and a result string. aln uses only r_obj and alo uses only result,
        /// so each callback needs only its own field set.
        /// </summary>
        private sealed class dl
        {
            public GalreLio.get_syslog_object r_obj;
            public string result;
            public NorraNor_MainWindow.aw alm;

            public dl()
            {
            }

            internal void aln()
            {
                if (r_obj.enable)
                {
                    alm.le._child_Administration_SystemLog.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_On.IsChecked = true;
                }
                else
                {
                    alm.le._child_Administration_SystemLog.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Off.IsChecked = true;
                }
                // The IP is copied as returned; a null ip sets the text box to null.
                alm.le._child_Administration_SystemLog.tbx_PELRAVELRouter_MainPage_Content_Administration_SystemLog_SysLogIp.Text = r_obj.ip;
            }

            internal void alo()
            {
                alm.le._child_Administration_SystemLog.tb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_result.Text = result;
            }
        }

        /// <summary>
        /// Forwards r_obj.countdown to Set_loadingPercent like the other countdown holders; r_obj
        /// must be set first.
        /// </summary>
        private sealed class dm
        {
            public GalreLio.default_result_obj r_obj;
            public NorraNor_MainWindow.aw alp;

            public dm()
            {
            }

            internal void alq()
            {
                alp.le.Set_loadingPercent(r_obj.countdown, 0, 100, true);
            }
        }

        /// <summary>
        /// Same countdown forwarding, with its own captured r_obj.
        /// </summary>
        private sealed class dn
        {
            public GalreLio.default_result_obj r_obj;
            public NorraNor_MainWindow.aw alr;

            public dn()
            {
            }

            internal void als()
            {
                alr.le.Set_loadingPercent(r_obj.countdown, 0, 100, true);
            }
        }

        /// <summary>
        /// Same countdown forwarding, with its own captured r_obj.
        /// </summary>
        private sealed class dp
        {
            public GalreLio.default_result_obj r_obj;
            public NorraNor_MainWindow.aw alt;

            public dp()
            {
            }

            internal void alu()
            {
                alt.le.Set_loadingPercent(r_obj.countdown, 0, 100, true);
            }
        }

        /// <summary>
        /// Same countdown forwarding, with its own captured r_obj.
        /// </summary>
        private sealed class dq
        {
            public GalreLio.default_result_obj r_obj;
            public NorraNor_MainWindow.aw alv;

            public dq()
            {
            }

            internal void alw()
            {
                alv.le.Set_loadingPercent(r_obj.countdown, 0, 100, true);
            }
        }

        /// <summary>
        /// Holds exported configuration bytes; aly saves them under the folder typed into
        /// tb_export_path.
        /// </summary>
        private sealed class dr
        {
            public byte[] s_config;
            public NorraNor_MainWindow.aw alx;

            public dr()
            {
            }

            internal void aly()
            {
                // An empty path means nothing is written and s_config is ignored.
                if (!string.IsNullOrEmpty(alx.le._child_Administration_RestoreDef.tb_export_path.Text))
                {
                    // CreateDirectory also creates any missing parent folders and does nothing if
                    // the folder already exists.
                    System.IO.Directory.CreateDirectory(alx.le._child_Administration_RestoreDef.tb_export_path.Text);
                    // The file is always named config.bin and WriteAllBytes replaces an existing
                    // file of that name. If this throws, the path text is not cleared.
                    System.IO.File.WriteAllBytes(alx.le._child_Administration_RestoreDef.tb_export_path.Text + "\\config.bin", s_config);
                    // Clearing the path means a second call without a new path writes nothing.
                    alx.le._child_Administration_RestoreDef.tb_export_path.Text = "";
                }
            }
        }

        /// <summary>
        /// Holds a result string; ama writes it into the same system log result block that dl.alo
        /// uses.
        /// </summary>
        private sealed class ds
        {
            public string result;
            public NorraNor_MainWindow.aw alz;

            public ds()
            {
            }

            internal void ama()
            {
                alz.le._child_Administration_SystemLog.tb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_result.Text = result;
            }
        }

        /// <summary>
        /// Holds a ping request; amc starts the ping and then streams its output into the ping
        /// result block.
        /// </summary>
        private sealed class dt
        {
            /// <summary>
            /// amc sends the request passed as o and compares the transmitted count only against
            /// req.count.
            /// </summary>
            public GalreLio.set_ping_obj req;
            public NorraNor_MainWindow.aw amb;

            public dt()
            {
            }

            /// <summary>
            /// Clears the result, reads status, starts the ping with o and then polls once a
            /// second, rebuilding the output each time. The loop ends on cancel, on transmitted
            /// reaching req.count, or on the offline case after five empty polls. Failures are
            /// logged and the tk action is dispatched; finally always queues hiding the loading
            /// overlay, although amc never shows it itself.
            /// </summary>
            internal void amc(object o)
            {
                GalreLio.status_result_obj status;
                try
                {
                    System.Windows.Threading.Dispatcher clearDispatcher = amb.le.Dispatcher;
                    System.Action clearResult = amb.tj;
                    if (clearResult == null)
                    {
                        amb.tj = new System.Action(() => { amb.le._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_result.Text = ""; });
                        clearResult = amb.tj;
                    }
                    clearDispatcher.BeginInvoke(clearResult);
                    status = amb.le.galreLio.cmd_get_status();
                    if (status.result == GalreLio.API_RESULT.SUCCESS)
                    {
                        // If o is not a set_ping_obj, the cast throws InvalidCastException, which
                        // the catch below handles.
                        if (amb.le.galreLio.cmd_set_ping((GalreLio.set_ping_obj)o).result == GalreLio.API_RESULT.SUCCESS)
                        {
                            GalreLio.get_ping_object pingResult = new GalreLio.get_ping_object();
                            int emptyCount = 0;
                            // The flag is reset so an earlier cancel does not stop this run. It is
                            // checked only at the end of each pass, so a cancel takes effect after
                            // the current sleep and poll finish.
                            amb.le.bCancelPing = false;
                            do
                            {
                                // Sleeping first means the first poll comes at least one second
                                // after the ping starts.
                                System.Threading.Thread.Sleep(1000);
                                pingResult = amb.le.galreLio.cmd_get_ping();
                                if (pingResult.result == GalreLio.API_RESULT.SUCCESS)
                                {
                                    // status comes from the single read before the loop. The
                                    // counter is checked before this poll is counted and is never
                                    // reset: after five empty polls, the sixth successful poll
                                    // shows the unreachable text and stops. The empty polls need
                                    // not be consecutive.
                                    if (!status.internet && emptyCount >= 5)
                                    {
                                        string unreachableText = string.Concat(new string[]
                                        {
                                            "PING ",
                                            pingResult.hostname,
                                            " (",
                                            pingResult.ip,
                                            "): ",
                                            pingResult.datalen.ToString(),
                                            " data bytes",
                                            System.Environment.NewLine
                                        });
                                        unreachableText = unreachableText + "ping: sendto: Network unreachable" + System.Environment.NewLine;
                                        // The unreachable text replaces everything shown so far.
                                        amb.le.Dispatcher.BeginInvoke(new System.Action(() => { amb.le._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_result.Text = unreachableText; }));
                                        break;
                                    }
                                    // The text is rebuilt from scratch on every poll, so each
                                    // update shows only what this response contains.
                                    string text = string.Concat(new string[]
                                    {
                                        "PING ",
                                        pingResult.hostname,
                                        " (",
                                        pingResult.ip,
                                        "): ",
                                        pingResult.datalen.ToString(),
                                        " data bytes",
                                        System.Environment.NewLine
                                    });
                                    // A null ping list leaves just the header line.
                                    for (int i = 0; pingResult.ping != null && i < pingResult.ping.Count; i++)
                                    {
                                        text = string.Concat(new string[]
                                        {
                                            text,
                                            pingResult.ping[i].bytes.ToString(),
                                            " bytes from ",
                                            pingResult.ping[i].from,
                                            ": seq=",
                                            pingResult.ping[i].seq.ToString(),
                                            " ttl=",
                                            pingResult.ping[i].ttl.ToString(),
                                            " time=",
                                            pingResult.ping[i].time_ms.ToString(),
                                            ".",
                                            pingResult.ping[i].time_us.ToString().PadLeft(3, '0'),
                                            " ms",
                                            System.Environment.NewLine
                                        });
                                    }
                                    // The statistics block appears only once the router reports at
                                    // least one packet transmitted or received.
                                    if (pingResult.transmitted != 0 || pingResult.received != 0)
                                    {
                                        text += System.Environment.NewLine;
                                        text = string.Concat(new string[]
                                        {
                                            text,
                                            "--- ",
                                            pingResult.ip,
                                            " ping statistics ---",
                                            System.Environment.NewLine
                                        });
                                        text = string.Concat(new string[]
                                        {
                                            text,
                                            pingResult.transmitted.ToString(),
                                            " packets transmitted, ",
                                            pingResult.received.ToString(),
                                            " packets received, ",
                                            pingResult.loss.ToString(),
                                            "% packet loss",
                                            System.Environment.NewLine
                                        });
                                        // Each part is ms.us with a three-digit fraction: min
                                        // 1/20, avg 2/300, max 10/7 give "1.020/2.300/10.007 ms".
                                        text += "round-trip min/avg/max = ";
                                        text = string.Concat(new string[]
                                        {
                                            text,
                                            pingResult.min_ms.ToString(),
                                            ".",
                                            pingResult.min_us.ToString().PadLeft(3, '0'),
                                            "/"
                                        });
                                        text = string.Concat(new string[]
                                        {
                                            text,
                                            pingResult.avg_ms.ToString(),
                                            ".",
                                            pingResult.avg_us.ToString().PadLeft(3, '0'),
                                            "/"
                                        });
                                        text = string.Concat(new string[]
                                        {
                                            text,
                                            pingResult.max_ms.ToString(),
                                            ".",
                                            pingResult.max_us.ToString().PadLeft(3, '0'),
                                            " ms",
                                            System.Environment.NewLine
                                        });
                                    }
                                    // text is declared inside the loop body, so each queued update
                                    // captures that poll's own string.
                                    amb.le.Dispatcher.BeginInvoke(new System.Action(() => { amb.le._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_result.Text = text; }));
                                }
                                else
                                {
                                    // A failed poll ends the loop through the catch, leaving the
                                    // last shown text in place.
                                    System.Exception exception = new System.Exception("cmd_get_ping failed!");
                                    throw exception;
                                }
                                // Polls with no reply entries feed the offline check above.
                                if (pingResult.ping == null || pingResult.ping.Count == 0)
                                {
                                    emptyCount++;
                                }
                                // For example, with req.count 4 the loop stops after the poll that
                                // reports 4 transmitted. If that count is never reached, only a
                                // cancel or the offline case ends the loop.
                                if (pingResult.ping != null && pingResult.transmitted == req.count)
                                {
                                    break;
                                }
                            }
                            while (!amb.le.bCancelPing);
                        }
                        else
                        {
                            System.Exception exception1 = new System.Exception("cmd_set_ping failed!");
                            throw exception1;
                        }
                    }
                    else
                    {
                        System.Exception exception2 = new System.Exception("cmd_get_status failed!");
                        throw exception2;
                    }
                }
                catch (System.Exception ex)
                {
                    // The stack trace goes to the console and the message goes to the log.
                    System.Console.WriteLine("Error : " + ex.StackTrace);
                    Log.LibLogWriter(ex.Message, true);
                    System.Windows.Threading.Dispatcher dispatcher = amb.le.Dispatcher;
                    System.Action action = amb.tk;
                    if (action == null)
                    {
                        // amb.aey is wrapped once and cached in amb.tk for reuse on later
                        // failures.
                        System.Action action2 = new System.Action(amb.aey);
                        action = action2;
                        amb.tk = action2;
                    }
                    dispatcher.BeginInvoke(action);
                }
                finally
                {
                    System.Windows.Threading.Dispatcher dispatcher = amb.le.Dispatcher;
                    System.Action action = amb.tl;
                    if (action == null)
                    {
                        System.Action action2 = new System.Action(() => { amb.le.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed; });
                        action = action2;
                        amb.tl = action2;
                    }
                    dispatcher.BeginInvoke(action);
                }
            }
        }

        /// <summary>
        /// Holds a string and a dt reference; ame shows r in the ping result block reached through
        /// amd.amb.le.
        /// </summary>
        private sealed class du
        {
            public string r;
            public NorraNor_MainWindow.dt amd;

            public du()
            {
            }

            internal void ame()
            {
                amd.amb.le._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_result.Text = r;
            }
        }

        /// <summary>
        /// Same as du: nordevex writes r into the ping result block through amf.amb.le.
        /// </summary>
        private sealed class dv
        {
            public string r;
            public NorraNor_MainWindow.dt amf;

            public dv()
            {
            }

            internal void nordevex()
            {
                amf.amb.le._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_result.Text = r;
            }
        }

        /// <summary>
        /// Holds only a string and a back-reference; no methods are declared on it.
        /// </summary>
        private sealed class dw
        {
            public string r;
            public NorraNor_MainWindow.aw amh;

            public dw()
            {
            }
        }
    }
}

#pragma warning restore 1591
