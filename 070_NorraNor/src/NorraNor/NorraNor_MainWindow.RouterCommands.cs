/*
 * Sends device commands through galreLio on background threads (a new Thread or a Task) so the UI
 * thread is never blocked while waiting on the device. Each command method follows the same path:
 * show the loading grid and pop-window mask through the Dispatcher, call a galreLio command, check
 * its result, sleep for the returned countdown in seconds, and hide the overlay again. Any
 * exception is written to the library log and leads to Logout(false) on the UI thread.
 * Bandwidth-limiter commands and traditional-QoS commands each take their own static lock, so
 * commands of one kind run one at a time.
 */
using CS_CommonAPI;
using GalreLio;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Windows.Foundation.Metadata;
using Windows.Media.Core;

namespace NorraNor
{
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Click handler that switches the operating mode to match Router_System_Mode_Checkbox. It
        /// returns early with Logout(true) when not logged in and silently when galreLio is null.
        /// </summary>
        private void Flyout_Router_Mode(object sender, RoutedEventArgs e)
        {
            if (IsLogin == false) { Logout(true); return; }

            if (galreLio == null) { return; }

            // The checkbox value is read on the UI thread and passed as the thread's start
            // argument, because the worker thread cannot read WPF controls itself.
            new Thread(delegate (object o)
            {
                try
                {
                    // BeginInvoke queues the overlay change without waiting, so the device query
                    // below starts at once on this worker thread.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }));

                    get_opmode_object obj = galreLio.cmd_get_opmode();
                    if (obj.result == result.Successful)
                    {
                        // The mode is only written when it differs from the device's current mode;
                        // if they already match, nothing is sent and the finally block just hides
                        // the overlay.
                        if (obj.router != (bool)o)
                        {
                            default_result_obj r_obj = galreLio.cmd_set_opmode((bool)o);
                            if (r_obj.result == result.Successful)
                            {
                                if (r_obj.countdown > 0)
                                {
                                    // The countdown is in seconds and blocks only this worker
                                    // thread; a countdown of 5 waits 5000 ms before the restart
                                    // result is shown.
                                    Thread.Sleep(r_obj.countdown * 1000);
                                }
                                this.Dispatcher.BeginInvoke(new Action(delegate ()
                                {
                                    // Runs on the UI thread after the wait, showing the loading
                                    // view with the restart-result resource key.
                                    API_Query_Loading("ch_PELRAVELRouter_MainPage_SystemMode_Restart_Result");
                                }));
                            }
                            else
                            {
                                throw new Exception("cmd_set_opmode failed!");
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_get_opmode failed!");
                    }
                }
                catch (Exception exc)
                {
                    CS_CommonAPI.Log.LibLogWriter(exc.Message);
                    // Logout touches the UI, so it is queued on the Dispatcher rather than called
                    // from the worker thread.
                    this.Dispatcher.BeginInvoke(new Action(delegate () { Logout(false); }));
                }
                finally
                {
                    // Runs on success, on an unchanged mode and after a failure, so the overlay is
                    // always cleared; after a failure it is queued behind the Logout call.
                    this.Dispatcher.BeginInvoke(new Action(delegate ()
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }));
                }
            }).Start((bool)Router_System_Mode_Checkbox.IsChecked);
        }

        /// <summary>
        /// Applies account, password, device-name and idle-timeout changes from one packed string,
        /// one device command per non-empty field. Each command must succeed before the next is
        /// sent; the first failure aborts the rest and logs out.
        /// </summary>
        private void API_Change_Account(object o)
        {
            try
            {
                //Check account/password/device name are all enable  for changing.
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }
                ));

                string account = "";
                string password = "";
                string deviceName = "";
                int time = 0;

                bool change_account = false;
                bool change_recu_time = false;

                // Fields are split on "$$"; only fully empty pieces are dropped, so "pass=" with
                // no value still keeps its slot. For "acc=admin$$pass=$$name=dev$$timeout=30" the
                // result is account "admin", empty password, device name "dev" and time 30.
                string[] obj = ((string)o).Split(new string[] { "$$" }, StringSplitOptions.RemoveEmptyEntries);

                // Fewer than three fields means nothing is changed and no logout happens; only the
                // overlay is shown and hidden.
                if (obj.Count() >= 3)
                {
                    // Replace removes the prefix wherever it appears, not only at the start, so a
                    // value that itself contains "acc=" loses that text too.
                    account = obj[0].Replace("acc=", "");
                    password = obj[1].Replace("pass=", "");
                    deviceName = obj[2].Replace("name=", "");

                    try
                    {
                        // With exactly three fields obj[3] throws, and this catch turns that, like
                        // any non-numeric timeout text, into 0, which skips the timeout step.
                        time = Convert.ToInt32(obj[3].Replace("timeout=", ""));
                    }
                    catch
                    {
                        time = 0;
                    }

                    // Counts how many of the four steps will run, from 0 to 4; the example above
                    // gives 3 (account, device name, timeout). The count is passed to
                    // Set_loadingPercentAutoEnable before any command is sent.
                    int count = 0;

                    if (string.IsNullOrEmpty(account) == false) { count++; }
                    if (string.IsNullOrEmpty(password) == false) { count++; }
                    if (string.IsNullOrEmpty(deviceName) == false) { count++; }
                    if (time > 0) { count++; }

                    Set_loadingPercentAutoEnable(count);


                    // Order of steps: device name, then username, then password, then idle
                    // timeout. Set_Loading_Device receives step numbers 1 to 4 in that order, and
                    // only when the device returns a positive countdown.
                    if (string.IsNullOrEmpty(deviceName) == false)
                    {
                        default_result_obj r_obj = galreLio.cmd_change_device_name(deviceName);

                        if (r_obj.result == result.Successful)
                        {
                            if (r_obj.countdown > 0)
                            {
                                this.Dispatcher.BeginInvoke(new Action(delegate () { Set_Loading_Device(1); }));
                                Thread.Sleep(r_obj.countdown * 1000);
                            }
                        }
                        else
                        {
                            throw new Exception("cmd_change_device_name failed!");
                        }
                    }

                    if (string.IsNullOrEmpty(account) == false)
                    {
                        default_result_obj r_obj = galreLio.cmd_set_username(account);

                        if (r_obj.result == result.Successful)
                        {
                            if (r_obj.countdown > 0)
                            {
                                this.Dispatcher.BeginInvoke(new Action(delegate () { Set_Loading_Device(2); }));
                                Thread.Sleep(r_obj.countdown * 1000);
                            }

                            // A username change marks the session for logout at the end, since the
                            // credentials used to log in have changed.
                            change_account = true;
                        }
                        else
                        {
                            throw new Exception("cmd_set_username failed!");
                        }
                    }

                    if (string.IsNullOrEmpty(password) == false)
                    {
                        default_result_obj r_obj = galreLio.cmd_change_password(password, password);

                        if (r_obj.result == result.Successful)
                        {
                            if (r_obj.countdown > 0)
                            {
                                this.Dispatcher.BeginInvoke(new Action(delegate () { Set_Loading_Device(3); }));
                                Thread.Sleep(r_obj.countdown * 1000);
                            }

                            // A successful password change sets change_recu_time, which triggers
                            // the same logout at the end as a username change.
                            change_recu_time = true;
                        }
                        else
                        {
                            throw new Exception("cmd_change_password failed!");
                        }
                    }

                    if (time > 0)
                    {
                        default_result_obj r_obj = galreLio.cmd_set_idletimeout(time);

                        if (r_obj.result == result.Successful)
                        {
                            if (r_obj.countdown > 0)
                            {
                                this.Dispatcher.BeginInvoke(new Action(delegate () { Set_Loading_Device(4); }));
                                Thread.Sleep(r_obj.countdown * 1000);
                            }

                            // A successful idle-timeout change also sets change_recu_time, so any
                            // of account, password or timeout changes ends in a logout; a
                            // device-name change alone does not.
                            change_recu_time = true;
                        }
                        else
                        {
                            throw new Exception("cmd_change_password failed!");
                        }
                    }

                    // Runs only after every requested step has succeeded, logging out with the
                    // username-edit result message taken from resEx.
                    if (change_account || change_recu_time)
                    {
                        this.Dispatcher.BeginInvoke(new Action(delegate ()
                        {
                            Logout(false, resEx.GetString("ch_PELRAVELRouter_MainPage_Info_Edit_Username_Result"));
                        }
                        ));
                    }
                }
            }
            catch (Exception e)
            {
                CS_CommonAPI.Log.LibLogWriter(e.Message);
                this.Dispatcher.BeginInvoke(new Action(delegate () { Logout(false); }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }
                ));
            }
        }

        /// <summary>
        /// Sends the reboot schedule passed in as a get_rebootschedule_object, waits out the device
        /// countdown, and logs out on failure. The argument must be that type, or the cast throws
        /// and is handled as a failure.
        /// </summary>
        private void API_Cmd_SystemReboot_RebootSchedule(object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                default_result_obj r_obj = galreLio.cmd_set_rebootschedule((get_rebootschedule_object)o);

                if (r_obj.result == result.Successful)
                {
                    if (r_obj.countdown > 0)
                    {
                        Thread.Sleep(r_obj.countdown * 1000);
                    }
                }
                else
                {
                    throw new Exception("cmd_set_rebootschedule failed!");
                }
            }
            catch (Exception exc)
            {
                CS_CommonAPI.Log.LibLogWriter(exc.Message);
                this.Dispatcher.BeginInvoke(new Action(delegate () { Logout(false); }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }));
            }
        }


        /// <summary>
        /// Downloads the configuration from the device and hands the bytes to Save_Config_Bin_File
        /// on the UI thread.
        /// </summary>
        private void API_Get_Config_Action(object o)
        {
            byte[] config_data = null;

            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                config_data = galreLio.cmd_get_config();
                // An empty array counts as failure and leads to logout; a null return also ends in
                // the catch block, via the NullReferenceException from reading Length.
                if (config_data.Length > 0)
                {
                    this.Dispatcher.BeginInvoke(new Action(delegate ()
                    {
                        // config_data is captured by the queued delegate, so the saved bytes are
                        // those returned by this call.
                        Save_Config_Bin_File(config_data);
                    }));
                }
                else
                {
                    throw new Exception("cmd_get_config failed!");
                }
            }
            catch (Exception exc)
            {
                CS_CommonAPI.Log.LibLogWriter(exc.Message);
                this.Dispatcher.BeginInvoke(new Action(delegate () { Logout(false); }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }));
            }
        }



        /// <summary>
        /// Holds the running bandwidth-limiter toggle task; non-null means a toggle is still in
        /// progress and further clicks are ignored.
        /// </summary>
        private Task BandwidthLimiterTask = null;
        /// <summary>
        /// Static, so one lock is shared by every instance of this window; the toggle and the add,
        /// edit and delete methods below all take it, so they never run against the device at the
        /// same time.
        /// </summary>
        private static readonly object BandwidthLimiterLocker = new object();
        /// <summary>
        /// Click handler that turns the bandwidth limiter on or off to match
        /// Bandwidth_Limiter_checkbox.
        /// </summary>
        private void Checkbox_Checked(object sender, RoutedEventArgs e)
        {
            if (BandwidthLimiterTask != null) { return; }
            if (IsLogin == false) { Logout(true); return; }
            if (galreLio == null) { return; }

            // Set_Logout_Timestamp and the loading view are called on the UI thread before the
            // background work starts.
            Set_Logout_Timestamp();

            Set_Loading_Ex(true, "ch_PELRAVELRouter_MainPage_Info_Edit_Username_Result");

            // The checkbox value is passed as the task state so the task works from the value seen
            // at click time, not a later one.
            BandwidthLimiterTask = Task.Factory.StartNew((object o)=> {
                lock (BandwidthLimiterLocker)
                {
                    try
                    {
                        get_bandwidth_limiter_obj get_obj = galreLio.cmd_get_bandwidth_limiter();
                        if (get_obj.result == result.Successful)
                        {
                            // The enable command is only sent when the device's current state
                            // differs from the requested one.
                            if (get_obj.enable != (bool)o)
                            {
                                default_result_obj r_obj = galreLio.cmd_enable_bandwidth_limiter((bool)o);
                                if (r_obj.result == result.Successful)
                                {
                                    if (r_obj.countdown > 0)
                                    {
                                        Thread.Sleep(r_obj.countdown * 1000);
                                    }
                                }
                                else
                                {
                                    // Thrown inside the lock, so the lock is released as the catch
                                    // block runs; the Logout is queued to the UI thread.
                                    throw new Exception("cmd_enable_bandwidth_limiter failed!");
                                }
                            }
                        }
                        else
                        {
                            throw new Exception("cmd_get_bandwidth_limiter failed!");
                        }
                    }
                    catch (Exception exc)
                    {
                        CS_CommonAPI.Log.LibLogWriter(exc.Message);
                        this.Dispatcher.BeginInvoke(new Action(delegate () { Logout(false); }));
                    }
                }
            }, (bool)Bandwidth_Limiter_checkbox.IsChecked);

            // Clears the field once the task finishes, whether it succeeded or failed, so the next
            // click can start a new toggle.
            BandwidthLimiterTask.ContinueWith((t)=> { BandwidthLimiterTask = null; });
        }

        /// <summary>
        /// Adds a bandwidth-limiter entry from an add_bandwidth_limiter_obj, waiting out the device
        /// countdown while holding the lock. A non-successful result is neither thrown nor logged;
        /// only an exception, such as a failed cast, leads to logout.
        /// </summary>
        private void API_Change_Bandwidth_Limiter_Add(object o)
        {
            lock (BandwidthLimiterLocker)
            {
                try
                {
                    default_result_obj r_obj = galreLio.cmd_add_bandwidth_limiter((add_bandwidth_limiter_obj)o);

                    if (r_obj.result == result.Successful)
                    {
                        if (r_obj.countdown > 0)
                        {
                            Thread.Sleep(r_obj.countdown * 1000);
                        }
                    }
                }
                catch (Exception e)
                {
                    CS_CommonAPI.Log.LibLogWriter(e.Message);
                    this.Dispatcher.BeginInvoke(new Action(delegate () { Logout(false); }));
                }
            }
        }

        /// <summary>
        /// Edits a bandwidth-limiter entry from an edit_bandwidth_limiter_obj, with the same
        /// locking, countdown wait and error handling as the add command.
        /// </summary>
        private void API_Change_Bandwidth_Limiter_Edit(object o)
        {
            lock (BandwidthLimiterLocker)
            {
                try
                {
                    default_result_obj r_obj = galreLio.cmd_edit_bandwidth_limiter((edit_bandwidth_limiter_obj)o);

                    if (r_obj.result == result.Successful)
                    {
                        if (r_obj.countdown > 0)
                        {
                            Thread.Sleep(r_obj.countdown * 1000);
                        }
                    }
                }
                catch (Exception e)
                {
                    CS_CommonAPI.Log.LibLogWriter(e.Message);
                    this.Dispatcher.BeginInvoke(new Action(delegate () { Logout(false); }));
                }
            }
        }

        /// <summary>
        /// Deletes a bandwidth-limiter entry identified by the string argument, under the same lock
        /// and with the same error handling as add and edit.
        /// </summary>
        private void API_Change_Bandwidth_Limiter_Delete(object o)
        {
            lock (BandwidthLimiterLocker)
            {
                try
                {
                    default_result_obj r_obj = galreLio.cmd_delete_bandwidth_limiter((string)o);

                    if (r_obj.result == result.Successful)
                    {
                        if (r_obj.countdown > 0)
                        {
                            Thread.Sleep(r_obj.countdown * 1000);
                        }
                    }
                }
                catch (Exception e)
                {
                    CS_CommonAPI.Log.LibLogWriter(e.Message);
                    this.Dispatcher.BeginInvoke(new Action(delegate () { Logout(false); }));
                }
            }
        }




        private Task TraditionalQoSTask = null;
        /// <summary>
        /// Static lock that serializes the traditional-QoS add, edit and delete commands across all
        /// instances of this window.
        /// </summary>
        private static readonly object TraditionalQosLocker = new object();

        /// <summary>
        /// Takes a resource key as object so it can be used as a thread or task callback; it shows
        /// the loading view with that key.
        /// </summary>
        private void API_Query_Loading(object o)
        {
            Set_Loading_Ex(true, (string)o);
        }

        /// <summary>
        /// Adds a traditional-QoS rule from a qos_obj. While the lock is held, the countdown is
        /// passed to Set_loadingPercent on the UI thread before this thread sleeps for the same
        /// number of seconds.
        /// </summary>
        private void API_Change_Traditional_QoS_Add(object o)
        {
            lock (TraditionalQosLocker)
            {
                try
                {
                    // A non-successful result is not turned into an exception here, so it neither
                    // logs nor logs out.
                    default_result_obj r_obj = galreLio.cmd_add_traditional_qos((qos_obj)o);

                    if (r_obj.result == result.Successful)
                    {
                        if (r_obj.countdown > 0)
                        {
                            this.Dispatcher.BeginInvoke(new Action(delegate () { Set_loadingPercent(r_obj.countdown); }));
                            Thread.Sleep(r_obj.countdown * 1000);
                        }
                    }
                }
                catch (Exception e)
                {
                    CS_CommonAPI.Log.LibLogWriter(e.Message);
                    this.Dispatcher.BeginInvoke(new Action(delegate () { Logout(false); }));
                }
            }
        }

        /// <summary>
        /// Edits a traditional-QoS rule from a qos_obj, with the same lock, progress update and
        /// countdown wait as the add command.
        /// </summary>
        private void API_Change_Traditional_QoS_Edit(object o)
        {
            lock (TraditionalQosLocker)
            {
                try
                {
                    default_result_obj r_obj = galreLio.cmd_edit_traditional_qos((qos_obj)o);

                    if (r_obj.result == result.Successful)
                    {
                        if (r_obj.countdown > 0)
                        {
                            this.Dispatcher.BeginInvoke(new Action(delegate () { Set_loadingPercent(r_obj.countdown); }));
                            Thread.Sleep(r_obj.countdown * 1000);
                        }
                    }
                }
                catch (Exception e)
                {
                    CS_CommonAPI.Log.LibLogWriter(e.Message);
                    this.Dispatcher.BeginInvoke(new Action(delegate () { Logout(false); }));
                }
            }
        }

        /// <summary>
        /// Deletes the traditional-QoS rule named by the string argument, with the same lock,
        /// progress update and countdown wait as add and edit.
        /// </summary>
        private void API_Change_Traditional_QoS_Delete(object o)
        {
            lock (TraditionalQosLocker)
            {
                try
                {
                    default_result_obj r_obj = galreLio.cmd_delete_traditional_qos((string)o);

                    if (r_obj.result == result.Successful)
                    {
                        if (r_obj.countdown > 0)
                        {
                            this.Dispatcher.BeginInvoke(new Action(delegate () { Set_loadingPercent(r_obj.countdown); }));
                            Thread.Sleep(r_obj.countdown * 1000);
                        }
                    }
                }
                catch (Exception e)
                {
                    CS_CommonAPI.Log.LibLogWriter(e.Message);
                    this.Dispatcher.BeginInvoke(new Action(delegate () { Logout(false); }));
                }
            }
        }

        /// <summary>
        /// Expects a Task array, blocks the calling thread until all of those tasks have finished,
        /// then shows the QoS check loading view. A faulted task makes Wait throw an
        /// AggregateException, which is not caught here, so the loading view is not shown.
        /// </summary>
        private void API_Query_Load_Result(object o)
        {
            Task.WhenAll((Task [])o).Wait();
            API_Query_Loading("ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS_Check");
        }
    }
}
