/*
 * Sends router-setting commands for the advanced pages (port forwarding, parental control, time
 * schedule, traditional QoS and bandwidth limiter) as blocking calls on the galreLio client, with
 * each feature serialized by its own lock object. Write handlers send one command. When the reply
 * is OK with a positive countdown, they sleep that many seconds while still holding the lock, so a
 * following call for the same feature waits until the router is done. Most refresh calls show the
 * loading overlay, fetch the feature's settings, rebuild dConnectedClientList from a status scan
 * and queue page setup on the UI thread. In every method with a catch block, an exception is
 * logged or shown and ends in a queued Logout. Overlay, progress and page updates are queued with
 * Dispatcher.BeginInvoke while the calling thread blocks, so a call from the UI thread would
 * freeze the window and defer those updates until it returns.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;

namespace UC_Dynamic
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        //======================== UI 事件Start ========================

        private void Set_bt_PortForwarding_Save_Click(GalreLio.port_forwarding_item_obj o)
        {
            // Holds PortForwardingLocker across both the command and the countdown sleep, so
            // another port-forwarding call that takes the same lock on another thread waits until
            // the router's reported wait is over.
            lock (PortForwardingLocker)
            {
                try
                {
                    // A non-OK result is not raised as an error: the method returns without
                    // waiting and without logging out. Only an exception thrown by the call itself
                    // leads to logging and Logout.
                    GalreLio.default_result_obj r_obj = galreLio.cmd_add_port_forwarding(o);

                    if (r_obj.result == GalreLio.RESULT.OK)
                    {
                        // countdown is in seconds, and zero or a negative value means no wait.
                        // Example: countdown 5 queues the progress display with 5 and then sleeps
                        // 5 × 1000 = 5000 ms.
                        if (r_obj.countdown > 0)
                        {
                            // Queued rather than invoked, so the progress display starts on the UI
                            // thread while this thread goes straight on into the sleep.
                            Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_obj.countdown, 0, 100, true); }));
                            System.Threading.Thread.Sleep(r_obj.countdown * 1000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged, not the stack. Logout is then queued
                    // on the UI thread, so any exception during the request ends the session.
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }

        /// <summary>
        /// Same flow as the add handler, but it sends cmd_edit_port_forwarding under the same lock,
        /// with the same countdown and error handling.
        /// </summary>
        private void Set_bt_PortForwarding_Edit_Click(GalreLio.port_forwarding_item_obj o)
        {
            lock (PortForwardingLocker)
            {
                try
                {
                    GalreLio.default_result_obj r_obj = galreLio.cmd_edit_port_forwarding(o);

                    if (r_obj.result == GalreLio.RESULT.OK)
                    {
                        if (r_obj.countdown > 0)
                        {
                            Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_obj.countdown, 0, 100, true); }));
                            System.Threading.Thread.Sleep(r_obj.countdown * 1000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }

        /// <summary>
        /// Deletes by index rather than by item. The index is passed unchanged to
        /// cmd_delete_port_forwarding.
        /// </summary>
        private void Set_bt_PortForwarding_delete_Click(int index)
        {
            lock (PortForwardingLocker)
            {
                try
                {
                    GalreLio.default_result_obj r_obj = galreLio.cmd_delete_port_forwarding(index);

                    if (r_obj.result == GalreLio.RESULT.OK)
                    {
                        if (r_obj.countdown > 0)
                        {
                            Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_obj.countdown, 0, 100, true); }));
                            System.Threading.Thread.Sleep(r_obj.countdown * 1000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors here are shown in a modal MessageBox with the stack trace instead of
                    // being logged. MessageBox.Show runs directly on the calling thread and blocks
                    // until the box is closed, so Logout is queued only after that and the lock is
                    // held meanwhile.
                    System.Windows.MessageBox.Show("Error : " + ex.StackTrace);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }

        /// <summary>
        /// Sends the on/off switch directly, without first reading the current state as the
        /// parental, time-schedule and bandwidth enable handlers do, so an unchanged value still
        /// costs a command and its countdown.
        /// </summary>
        private void Set_chk_PortForwarding_Checked_Check(bool enable)
        {
            lock (PortForwardingLocker)
            {
                try
                {
                    GalreLio.default_result_obj r_obj = galreLio.cmd_enable_port_forwarding(enable);

                    if (r_obj.result == GalreLio.RESULT.OK)
                    {
                        if (r_obj.countdown > 0)
                        {
                            Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_obj.countdown, 0, 100, true); }));
                            System.Threading.Thread.Sleep(r_obj.countdown * 1000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }

        //-----Parental control-----//

        private void Set_ParentalControlPage_RefreshData()
        {
            // Holds ParentalControlLocker for the whole fetch, so a parental write on another
            // thread waits until the settings and client list have been read.
            lock (ParentalControlLocker)
            {
                try
                {
                    // The overlay is shown through a queued call and the finally block queues the
                    // hide. Both use the default dispatcher priority, which runs items in the
                    // order they were queued, so the hide always follows the show.
                    Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible; }));

                    GalreLio.get_parental_obj r_obj = galreLio.cmd_get_parental();

                    if (r_obj.result == GalreLio.RESULT.OK)
                    {
                        // This second request is made only after the parental settings came back
                        // OK. If it fails, no exception is thrown: the client list keeps its
                        // previous contents and the page is still set up.
                        GalreLio.status_with_scan_result_obj d_obj = galreLio.cmd_get_status_with_scan();
                        if (d_obj.result == GalreLio.RESULT.OK)
                        {
                            // The list is rebuilt from scratch. Each entry is keyed by the list's
                            // count at the moment of insertion, which gives keys 0..n-1 with wired
                            // clients first. Example: 2 wired and 1 wireless client yield keys 0
                            // and 1 for wired and 2 for wireless.
                            dConnectedClientList.Clear();
                            for (int i = 0; i < d_obj.wired.Count; i++)
                            {
                                dConnectedClientList.Add(dConnectedClientList.Count, new ClientInfo(d_obj.wired[i].mac, d_obj.wired[i].name));
                            }
                            for (int i = 0; i < d_obj.wireless.Count; i++)
                            {
                                dConnectedClientList.Add(dConnectedClientList.Count, new ClientInfo(d_obj.wireless[i].mac, d_obj.wireless[i].name));
                            }
                        }

                        // r_obj is captured by the closure and handed to
                        // SetupParentalControlPageWithData on the UI thread, possibly after this
                        // method has already returned.
                        Dispatcher.BeginInvoke(new Action(() => SetupParentalControlPageWithData(r_obj)));
                    }
                    else
                    {
                        // Thrown into the catch below, so a failed fetch takes the same
                        // MessageBox-and-Logout path as an exception from the network call.
                        throw new Exception("cmd_get_parental failed!");
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show("Error : " + ex.StackTrace);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
                finally
                {
                    // Runs on success and on failure. This is the only refresh here whose finally
                    // block also resets the loading percentage through Init_loadingPercent.
                    Dispatcher.BeginInvoke(new Action(() => {
                        gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                        Init_loadingPercent();
                    }));
                }
            }
        }

        /// <summary>
        /// Same sequence as the parental refresh, but it runs under TimeScheduleLocker and uses the
        /// time-schedule settings. Its finally block hides the overlay without resetting the
        /// loading percentage.
        /// </summary>
        private void Set_TimeSchedulePage_RefreshData()
        {
            lock (TimeScheduleLocker)
            {
                try
                {
                    Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible; }));

                    GalreLio.get_timeschedule_obj r_obj = galreLio.cmd_get_timeschedule();

                    if (r_obj.result == GalreLio.RESULT.OK)
                    {
                        GalreLio.status_with_scan_result_obj d_obj = galreLio.cmd_get_status_with_scan();
                        if (d_obj.result == GalreLio.RESULT.OK)
                        {
                            // Rebuilt with the same sequential keys as in the parental refresh, so
                            // whichever refresh ran last decides the list's contents.
                            dConnectedClientList.Clear();
                            for (int i = 0; i < d_obj.wired.Count; i++)
                            {
                                dConnectedClientList.Add(dConnectedClientList.Count, new ClientInfo(d_obj.wired[i].mac, d_obj.wired[i].name));
                            }
                            for (int i = 0; i < d_obj.wireless.Count; i++)
                            {
                                dConnectedClientList.Add(dConnectedClientList.Count, new ClientInfo(d_obj.wireless[i].mac, d_obj.wireless[i].name));
                            }
                        }

                        // The time-schedule object is captured and applied on the UI thread, after
                        // the client list above has been filled.
                        Dispatcher.BeginInvoke(new Action(() => SetupTimeSchedulePageWithData(r_obj)));
                    }
                    else
                    {
                        throw new Exception("cmd_get_timeschedule failed!");
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show("Error : " + ex.StackTrace);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
                finally
                {
                    Dispatcher.BeginInvoke(new Action(() => {
                        gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                    }));
                }
            }
        }

        /// <summary>
        /// Reads the current parental state first and sends cmd_enable_parental only when it
        /// differs from the requested value. Requesting the state the router already has costs no
        /// command and no countdown wait.
        /// </summary>
        private void Set_chk_ParentalControl_Enable_Check_Checked_Click(bool enable)
        {
            lock (ParentalControlLocker)
            {
                try
                {
                    GalreLio.get_parental_obj r_obj = galreLio.cmd_get_parental();

                    if (r_obj.result == GalreLio.RESULT.OK)
                    {
                        if (r_obj.enable != enable)
                        {
                            // The reply's countdown is honoured only if this command returns OK.
                            // Any other result throws below and ends in Logout.
                            GalreLio.default_result_obj h_obj = galreLio.cmd_enable_parental(enable);

                            if (h_obj.result == GalreLio.RESULT.OK)
                            {
                                if (h_obj.countdown > 0)
                                {
                                    // No progress display is queued here. The thread just sleeps
                                    // countdown seconds while still holding ParentalControlLocker,
                                    // so other parental calls wait as well.
                                    System.Threading.Thread.Sleep(h_obj.countdown * 1000);
                                }
                            }
                            else
                            {
                                // Unlike the add, edit and delete handlers, a non-OK reply from
                                // the enable command is turned into an exception, so it ends in
                                // Logout.
                                throw new Exception("cmd_enable_parental failed!");
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_get_parental failed!");
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }

        /// <summary>
        /// Adds one parental rule. A non-OK reply returns silently; only an exception leads to
        /// logging and Logout.
        /// </summary>
        private void Set_userControlPopupBt_ParentControl_Check_Click(GalreLio.parental_item_obj item)
        {
            lock (ParentalControlLocker)
            {
                try
                {
                    GalreLio.default_result_obj h_obj = galreLio.cmd_add_parental(item);

                    if (h_obj.result == GalreLio.RESULT.OK)
                    {
                        if (h_obj.countdown > 0)
                        {
                            System.Threading.Thread.Sleep(h_obj.countdown * 1000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }

        /// <summary>
        /// Same as the add handler but sends cmd_edit_parental, under the same lock.
        /// </summary>
        private void Set_userControlPopupBt_ParentControl_Edit_Click(GalreLio.parental_item_obj item)
        {
            lock (ParentalControlLocker)
            {
                try
                {
                    GalreLio.default_result_obj h_obj = galreLio.cmd_edit_parental(item);

                    if (h_obj.result == GalreLio.RESULT.OK)
                    {
                        if (h_obj.countdown > 0)
                        {
                            System.Threading.Thread.Sleep(h_obj.countdown * 1000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }

        /// <summary>
        /// Parental rules are deleted by a MAC string, which is passed through unchanged.
        /// </summary>
        private void Set_ParentControl_Parental_Delete_Check(string mac)
        {
            lock (ParentalControlLocker)
            {
                try
                {
                    GalreLio.default_result_obj h_obj = galreLio.cmd_delete_parental(mac);

                    if (h_obj.result == GalreLio.RESULT.OK)
                    {
                        if (h_obj.countdown > 0)
                        {
                            System.Threading.Thread.Sleep(h_obj.countdown * 1000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }

        /// <summary>
        /// Does the same for the time schedule as the parental enable handler: read, compare, then
        /// enable only on a change, all under TimeScheduleLocker. A non-OK read or enable throws
        /// and leads to Logout.
        /// </summary>
        private void Set_ParentControl_TimeSchedule_Enable_Check(bool enable)
        {
            lock (TimeScheduleLocker)
            {
                try
                {
                    GalreLio.get_timeschedule_obj r_obj = galreLio.cmd_get_timeschedule();

                    if (r_obj.result == GalreLio.RESULT.OK)
                    {
                        if (r_obj.enable != enable)
                        {
                            GalreLio.default_result_obj h_obj = galreLio.cmd_enable_timeschedule(enable);

                            if (h_obj.result == GalreLio.RESULT.OK)
                            {
                                if (h_obj.countdown > 0)
                                {
                                    System.Threading.Thread.Sleep(h_obj.countdown * 1000);
                                }
                            }
                            else
                            {
                                throw new Exception("cmd_enable_timeschedule failed!");
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_get_timeschedule failed!");
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }

        /// <summary>
        /// Adds a time-schedule device entry. The countdown is also written to the console before
        /// the sleep.
        /// </summary>
        private void Set_userControlPopupBt_TimeSchedule_Add_Click(GalreLio.add_timeschedule_obj item)
        {
            lock (TimeScheduleLocker)
            {
                try
                {
                    GalreLio.default_result_obj h_obj = galreLio.cmd_add_timeschedule_device(item);

                    if (h_obj.result == GalreLio.RESULT.OK)
                    {
                        if (h_obj.countdown > 0)
                        {
                            System.Console.WriteLine("r_obj.countdown:" + h_obj.countdown);
                            System.Threading.Thread.Sleep(h_obj.countdown * 1000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }

        /// <summary>
        /// Edits a time-schedule device entry with the same add_timeschedule_obj type that the add
        /// handler uses.
        /// </summary>
        private void Set_userControlPopupBt_TimeSchedule_Edit_Click(GalreLio.add_timeschedule_obj item)
        {
            lock (TimeScheduleLocker)
            {
                try
                {
                    GalreLio.default_result_obj h_obj = galreLio.cmd_edit_timeschedule_device(item);

                    if (h_obj.result == GalreLio.RESULT.OK)
                    {
                        if (h_obj.countdown > 0)
                        {
                            System.Console.WriteLine("r_obj.countdown:" + h_obj.countdown);
                            System.Threading.Thread.Sleep(h_obj.countdown * 1000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }

        /// <summary>
        /// Removes a time-schedule device by MAC string. A non-OK reply returns without error or
        /// wait.
        /// </summary>
        private void Set_ParentControl_TimeSchedule_Delete_Check(string mac)
        {
            lock (TimeScheduleLocker)
            {
                try
                {
                    GalreLio.default_result_obj h_obj = galreLio.cmd_delete_timeschedule_device(mac);

                    if (h_obj.result == GalreLio.RESULT.OK)
                    {
                        if (h_obj.countdown > 0)
                        {
                            System.Console.WriteLine("r_obj.countdown:" + h_obj.countdown);
                            System.Threading.Thread.Sleep(h_obj.countdown * 1000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }

        /// <summary>
        /// Takes no lock, unlike the other refreshes, so it can run alongside calls that hold any
        /// of the feature locks. It fetches only cmd_get_status and does not touch
        /// dConnectedClientList.
        /// </summary>
        private void Set_PELRAVELRouterPage_RefreshData()
        {
            try
            {
                Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible; }));

                GalreLio.status_obj r_status_obj = galreLio.cmd_get_status();

                if (r_status_obj.result == GalreLio.RESULT.OK)
                {
                    // r_status_obj is captured by the closure and applied to the router page on
                    // the UI thread.
                    Dispatcher.BeginInvoke(new Action(() => SetPELRAVELRouterPageWithData(r_status_obj)));
                }
                else
                {
                    throw new Exception("cmd_get_status failed!");
                }
            }
            catch (Exception ex)
            {
                // Errors here are logged rather than shown in a MessageBox, and then Logout is
                // queued.
                Log.LibLogWriter(ex.Message, true);
                Dispatcher.BeginInvoke(new Action(Logout));
            }
            finally
            {
                Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed; }));
            }
        }

        /// <summary>
        /// Under TraditionalQosLocker, fetches the traditional QoS settings, rebuilds the client
        /// list when the status scan succeeds, then queues SetupTraditionalQosPageWithData. Errors
        /// are logged and end in Logout.
        /// </summary>
        private void Set_TraditionalQosPage_RefreshData()
        {
            lock (TraditionalQosLocker)
            {
                try
                {
                    Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible; }));

                    GalreLio.get_traditional_qos_obj r_obj = galreLio.cmd_get_traditional_qos();

                    if (r_obj.result == GalreLio.RESULT.OK)
                    {
                        GalreLio.status_with_scan_result_obj d_obj = galreLio.cmd_get_status_with_scan();
                        if (d_obj.result == GalreLio.RESULT.OK)
                        {
                            dConnectedClientList.Clear();
                            for (int i = 0; i < d_obj.wired.Count; i++)
                            {
                                dConnectedClientList.Add(dConnectedClientList.Count, new ClientInfo(d_obj.wired[i].mac, d_obj.wired[i].name));
                            }
                            for (int i = 0; i < d_obj.wireless.Count; i++)
                            {
                                dConnectedClientList.Add(dConnectedClientList.Count, new ClientInfo(d_obj.wireless[i].mac, d_obj.wireless[i].name));
                            }
                        }

                        Dispatcher.BeginInvoke(new Action(() => SetupTraditionalQosPageWithData(r_obj)));
                    }
                    else
                    {
                        throw new Exception("cmd_get_traditional_qos failed!");
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
                finally
                {
                    Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed; }));
                }
            }
        }

        /// <summary>
        /// Uses BandwidthLimiterLocker, because it reads the bandwidth limiter and so must wait for
        /// bandwidth writes rather than QoS writes.
        /// </summary>
        private void Set_TraditionalQosPage_BandwidthLimit_RefreshData()
        {
            lock (BandwidthLimiterLocker)
            {
                try
                {
                    Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible; }));

                    GalreLio.get_bandwidth_limiter_obj r_obj = galreLio.cmd_get_bandwidth_limiter();

                    if (r_obj.result == GalreLio.RESULT.OK)
                    {
                        GalreLio.status_with_scan_result_obj d_obj = galreLio.cmd_get_status_with_scan();
                        if (d_obj.result == GalreLio.RESULT.OK)
                        {
                            dConnectedClientList.Clear();
                            for (int i = 0; i < d_obj.wired.Count; i++)
                            {
                                dConnectedClientList.Add(dConnectedClientList.Count, new ClientInfo(d_obj.wired[i].mac, d_obj.wired[i].name));
                            }
                            for (int i = 0; i < d_obj.wireless.Count; i++)
                            {
                                dConnectedClientList.Add(dConnectedClientList.Count, new ClientInfo(d_obj.wireless[i].mac, d_obj.wireless[i].name));
                            }
                        }

                        // Resolves to the SetupTraditionalQosPageWithData overload that takes
                        // get_bandwidth_limiter_obj, chosen by the argument's type.
                        Dispatcher.BeginInvoke(new Action(() => SetupTraditionalQosPageWithData(r_obj)));
                    }
                    else
                    {
                        throw new Exception("cmd_get_bandwidth_limiter failed!");
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
                finally
                {
                    Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed; }));
                }
            }
        }

        /// <summary>
        /// Two commands in sequence under one lock: first the enable flag from m, then the full
        /// settings in m. The second is sent only after the first reply is OK and its countdown has
        /// elapsed, and either non-OK reply throws and ends in Logout.
        /// </summary>
        private void Set_chk_TraditionalQoS_Enable_Check_Checked_Click(GalreLio.set_traditional_qos_obj m)
        {
            lock (TraditionalQosLocker)
            {
                try
                {
                    GalreLio.default_result_obj r_obj = galreLio.cmd_enable_traditional_qos(m.enable);
                    if (r_obj.result == GalreLio.RESULT.OK)
                    {
                        // Any non-zero countdown triggers the wait here, unlike the > 0 check used
                        // for the second reply and by the port-forwarding, parental, time-schedule
                        // and bandwidth handlers.
                        if (r_obj.countdown != 0)
                        {
                            Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_obj.countdown, 0, 100, true); }));
                            // Example: countdown 3 sleeps 3000 ms before cmd_set_traditional_qos
                            // is sent.
                            System.Threading.Thread.Sleep(1000 * r_obj.countdown);
                        }

                        // r_obj is reused for the second reply, so the checks below refer to the
                        // result of cmd_set_traditional_qos.
                        r_obj = galreLio.cmd_set_traditional_qos(m);
                        if (r_obj.result == GalreLio.RESULT.OK)
                        {
                            if (r_obj.countdown > 0)
                            {
                                Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_obj.countdown, 0, 100, true); }));
                                System.Threading.Thread.Sleep(1000 * r_obj.countdown);
                            }
                        }
                        else
                        {
                            throw new Exception("cmd_set_traditional_qos failed!");
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_enable_traditional_qos failed!");
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }

        /// <summary>
        /// Adds a QoS entry. It uses the same non-zero countdown rule as the enable handler, and a
        /// non-OK reply returns without error.
        /// </summary>
        private void Set_userControlPopupBt_TraditionalQos_Add_Click(GalreLio.qos_obj obj)
        {
            lock (TraditionalQosLocker)
            {
                try
                {
                    GalreLio.default_result_obj r_obj = galreLio.cmd_add_traditional_qos(obj);

                    if (r_obj.result == GalreLio.RESULT.OK)
                    {
                        if (r_obj.countdown != 0)
                        {
                            Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_obj.countdown, 0, 100, true); }));
                            System.Threading.Thread.Sleep(1000 * r_obj.countdown);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }

        /// <summary>
        /// Edits a QoS entry with the same qos_obj type and countdown rule as the add handler.
        /// </summary>
        private void Set_userControlPopupBt_TraditionalQos_Edit_Click(GalreLio.qos_obj obj)
        {
            lock (TraditionalQosLocker)
            {
                try
                {
                    GalreLio.default_result_obj r_obj = galreLio.cmd_edit_traditional_qos(obj);

                    if (r_obj.result == GalreLio.RESULT.OK)
                    {
                        if (r_obj.countdown != 0)
                        {
                            Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_obj.countdown, 0, 100, true); }));
                            System.Threading.Thread.Sleep(1000 * r_obj.countdown);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }

        /// <summary>
        /// Deletes a QoS entry by MAC string, sleeping the reported countdown while still holding
        /// TraditionalQosLocker.
        /// </summary>
        private void Set_userControlPopupBt_TraditionalQos_Delete_Check(string mac)
        {
            lock (TraditionalQosLocker)
            {
                try
                {
                    GalreLio.default_result_obj r_obj = galreLio.cmd_delete_traditional_qos(mac);

                    if (r_obj.result == GalreLio.RESULT.OK)
                    {
                        if (r_obj.countdown != 0)
                        {
                            Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_obj.countdown, 0, 100, true); }));
                            System.Threading.Thread.Sleep(1000 * r_obj.countdown);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }

        //======================== UI 事件End ========================

        private void Set_ckGamers_Check_Click(object[] obj)
        {
            // The cast succeeds only if the runtime array really is a Task array or an array of a
            // Task subtype; any other array type throws InvalidCastException. Wait blocks this
            // thread until every task ends and rethrows failures as an AggregateException, which
            // is not caught here. An empty array completes at once.
            System.Threading.Tasks.Task.WhenAll((System.Threading.Tasks.Task[])obj).Wait();
            // Reached only after every task has completed without fault, because a fault makes
            // Wait throw first. The string is passed as-is.
            API_Query_Loading("ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS_Check");
        }

        /// <summary>
        /// Read, compare, then enable under BandwidthLimiterLocker, like the parental and
        /// time-schedule switches. A matching state sends nothing, and a non-OK read or enable
        /// throws and leads to Logout.
        /// </summary>
        private void Set_chk_BandwidthLimit_Enable_Check_Checked_Click(bool enable)
        {
            lock (BandwidthLimiterLocker)
            {
                try
                {
                    GalreLio.get_bandwidth_limiter_obj r_obj = galreLio.cmd_get_bandwidth_limiter();

                    if (r_obj.result == GalreLio.RESULT.OK)
                    {
                        if (r_obj.enable != enable)
                        {
                            GalreLio.default_result_obj h_obj = galreLio.cmd_enable_bandwidth_limiter(enable);

                            if (h_obj.result == GalreLio.RESULT.OK)
                            {
                                if (h_obj.countdown > 0)
                                {
                                    // Sleeps without queuing a progress display, so the UI shows
                                    // no countdown for this wait.
                                    System.Threading.Thread.Sleep(h_obj.countdown * 1000);
                                }
                            }
                            else
                            {
                                throw new Exception("cmd_enable_bandwidth_limiter failed!");
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_get_bandwidth_limiter failed!");
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }

        /// <summary>
        /// Adds a bandwidth limit entry. A non-OK reply returns silently; only an exception leads
        /// to logging and Logout.
        /// </summary>
        private void Set_userControlPopupBt_Bandwidth_Add_Click(GalreLio.add_bandwidth_limiter_obj item)
        {
            lock (BandwidthLimiterLocker)
            {
                try
                {
                    GalreLio.default_result_obj h_obj = galreLio.cmd_add_bandwidth_limiter(item);

                    if (h_obj.result == GalreLio.RESULT.OK)
                    {
                        if (h_obj.countdown > 0)
                        {
                            System.Threading.Thread.Sleep(h_obj.countdown * 1000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }

        /// <summary>
        /// Edits take an edit_bandwidth_limiter_obj, a different type from the
        /// add_bandwidth_limiter_obj used by the add handler.
        /// </summary>
        private void Set_userControlPopupBt_Bandwidth_Edit_Click(GalreLio.edit_bandwidth_limiter_obj item)
        {
            lock (BandwidthLimiterLocker)
            {
                try
                {
                    GalreLio.default_result_obj h_obj = galreLio.cmd_edit_bandwidth_limiter(item);

                    if (h_obj.result == GalreLio.RESULT.OK)
                    {
                        if (h_obj.countdown > 0)
                        {
                            System.Threading.Thread.Sleep(h_obj.countdown * 1000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }

        /// <summary>
        /// Deletes a bandwidth limit by MAC string and sleeps the reported countdown under the lock
        /// before another bandwidth call can start.
        /// </summary>
        private void Set_userControlPopupBt_Bandwidth_Delete_Check(string mac)
        {
            lock (BandwidthLimiterLocker)
            {
                try
                {
                    GalreLio.default_result_obj h_obj = galreLio.cmd_delete_bandwidth_limiter(mac);

                    if (h_obj.result == GalreLio.RESULT.OK)
                    {
                        if (h_obj.countdown > 0)
                        {
                            System.Threading.Thread.Sleep(h_obj.countdown * 1000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke(new Action(Logout));
                }
            }
        }
    }
}
