/*
 * Runs router commands for the main window's pages as blocking calls on the galreLio client and
 * moves each outcome onto the WPF controls. Most methods follow one shape: queue the loading
 * overlay to visible, call one or more cmd_* methods, check for an ACK result code, queue the
 * control updates, and in finally queue the overlay back to collapsed. Control access happens only
 * through the Dispatcher, and the methods block with Thread.Sleep, so they are built to run on a
 * worker thread. A failure is reported and then leads to Logout. Commands that change the device
 * wait out its reported countdown, and some of them then log out.
 */
using System;
using System.Linq;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace UC_Dynamic
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        #region Async_Functions
        
        /// <summary>
        /// Reads the operating mode. When the device reports router mode, the Router radio button
        /// on the WAN setting child page is ticked; otherwise the AccessPoint one is. A non-ACK
        /// result is turned into an exception so that the shared catch logs it and logs the user
        /// out.
        /// </summary>
        public void Async_get_opmode()
        {
            try
            {
                // BeginInvoke only queues the work, so the overlay appears when the UI thread gets
                // to it. Delegates queued at the same priority run in order, which keeps this step
                // ahead of the collapse queued in finally.
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                }));

                var r_status_obj = this.galreLio.cmd_get_opmode();

                if (r_status_obj.result == GalreLio.result_code.ACK)
                {
                    // The response is captured by the closure and read only when the UI thread
                    // runs the delegate. An exception thrown inside a queued delegate surfaces on
                    // the UI thread, not in this method's catch.
                    this.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        switch (r_status_obj.router)
                        {
                            case true:
                                this._child_GeneralNetworkSetup_WANSetting.rb_PELRAVELRouter_MainPage_Content_GeneralNetworkSetup_Setting_Router.IsChecked = true;
                                break;
                            case false:
                            default:
                                this._child_GeneralNetworkSetup_WANSetting.rb_PELRAVELRouter_MainPage_Content_GeneralNetworkSetup_Setting_AccessPoint.IsChecked = true;
                                break;
                        }
                    }));
                }
                else
                {
                    throw new Exception("cmd_get_opmode failed!");
                }
            }
            catch (Exception e)
            {
                Log.LibLogWriter(e.Message, true);
                // Logout is queued behind any UI updates already queued, and the finally then
                // queues the overlay collapse after it.
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    this.Logout();
                }));
            }
            finally
            {
                // Queued on success and failure alike, so the overlay is hidden again whether the
                // command returned or threw.
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                }));
            }
        }

        /// <summary>
        /// Fetches the status record and fills the system status fields. The device name is written
        /// both to the top bar label and to the status text box.
        /// </summary>
        public void Async_get_status()
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                }));

                var r_status_obj = this.galreLio.cmd_get_status();

                if (r_status_obj.result == GalreLio.result_code.ACK)
                {
                    this.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        this.labl_PELRAVELRouter_MainPage_TopBar_DeviceName.Text = r_status_obj.devicename;

                        this.tb_PELRAVELRouter_MainPage_SystemStatus_Setting_DeviceName.Text = r_status_obj.devicename;
                        this.tb_PELRAVELRouter_MainPage_SystemStatus_Setting_FWVersion.Text = r_status_obj.fwversion;
                        this.tb_PELRAVELRouter_MainPage_SystemStatus_Setting_HWVersion.Text = r_status_obj.hwversion;
                        this.tb_PELRAVELRouter_MainPage_SystemStatus_Setting_MacAddress.Text = r_status_obj.macaddr;
                        this.tb_PELRAVELRouter_MainPage_SystemStatus_Setting_Uptime.Text = r_status_obj.uptime;

                        // The dhcpclient flag drives the IsChecked state of the WAN DHCP toggle,
                        // not a text field.
                        this.tb_PELRAVELRouter_MainPage_GeneralNetworkSetup_WAN_DHCPServer.IsChecked = r_status_obj.dhcpclient;
                        this.tb_PELRAVELRouter_MainPage_SystemStatus_Setting_IPAddress.Text = r_status_obj.ipaddress;
                    }));
                }
                else
                {
                    throw new Exception("cmd_get_status failed!");
                }
            }
            catch (Exception e)
            {
                Log.LibLogWriter(e.Message, true);
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                }));
            }
        }

        /// <summary>
        /// Loads the auto-reboot schedule: the active flag, the configured reboot times into the
        /// combo box, and the selectable time options as the picker's item source. Unlike the other
        /// getters there is no else branch, so a non-ACK result leaves the controls as they were
        /// and does not log out.
        /// </summary>
        public void Async_get_rebootschedule()
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                }));

                var r_obj = this.galreLio.cmd_get_rebootschedule();

                if (r_obj.result == GalreLio.result_code.ACK)
                {
                    this.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        this.tb_PELRAVELRouter_MainPage_SystemStatus_Reboot_AutoRebootSchedule_Active.IsChecked = r_obj.active;

                        // Items are cleared first so that repeated loads do not append to earlier
                        // ones. The loop then adds each time in the order received; with three
                        // times, indices 0 to 2 are filled and SelectedIndex 0 shows the first.
                        this.cb_PELRAVELRouter_MainPage_SystemStatus_Reboot_AutoRebootSchedule_RebootTime.Items.Clear();

                        for(int i = 0; i < r_obj.rebooting_times.Length; i++)
                        {
                            this.cb_PELRAVELRouter_MainPage_SystemStatus_Reboot_AutoRebootSchedule_RebootTime.Items.Add(r_obj.rebooting_times[i]);
                        }

                        this.cb_PELRAVELRouter_MainPage_SystemStatus_Reboot_AutoRebootSchedule_RebootTime.SelectedIndex = 0;

                        // Assigning ItemsSource replaces the whole options list rather than adding
                        // to it.
                        this.tres_PELRAVELRouter_MainPage_SystemStatus_Reboot_SelectAutoRebootSchedule.ItemsSource = r_obj.time_options;
                    }));
                }
            }
            catch (Exception e)
            {
                Log.LibLogWriter(e.Message, true);
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                }));
            }
        }

        /// <summary>
        /// Performs two separate reads. The syslog settings are applied only on ACK. The collected
        /// log text is then fetched and shown whatever the first result code was.
        /// </summary>
        public void Async_get_syslog()
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                }));

                var r_obj = this.galreLio.cmd_get_syslog();

                if (r_obj.result == GalreLio.result_code.ACK)
                {
                    this.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        this.tb_PELRAVELRouter_MainPage_SystemStatus_Logs_Setting_Active.IsChecked = r_obj.active;
                        this.tb_PELRAVELRouter_MainPage_SystemStatus_Logs_Setting_Server.Text = r_obj.server;
                        this.tb_PELRAVELRouter_MainPage_SystemStatus_Logs_Setting_Port.Value = r_obj.port;
                    }));
                }

                var result = this.galreLio.cmd_get_syslog_result();

                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    // A null or empty log is shown as the placeholder <Empty>. The view is then
                    // scrolled to the end so the last lines are visible.
                    if (string.IsNullOrEmpty(result))
                        this.tb_PELRAVELRouter_MainPage_SystemStatus_Logs_Text.Text = "<Empty>";
                    else
                        this.tb_PELRAVELRouter_MainPage_SystemStatus_Logs_Text.Text = result;

                    this.tb_PELRAVELRouter_MainPage_SystemStatus_Logs_Scroll.ScrollToEnd();
                }));
            }
            catch (Exception e)
            {
                Log.LibLogWriter(e.Message, true);
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                }));
            }
        }

        /// <summary>
        /// o must be a boxed bool: true asks for router mode, false for access point mode, matching
        /// how Async_get_opmode maps the router flag. The current mode is read first, and the set
        /// command is sent only when it differs, so choosing the mode already active does nothing
        /// and keeps the session. After a successful change, the countdown is waited out and the
        /// user is logged out.
        /// </summary>
        public void Async_set_opmode(object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                }));

                var r_status_obj_ = this.galreLio.cmd_get_opmode();

                if (r_status_obj_.result == GalreLio.result_code.ACK)
                {
                    // The cast is inside the try. A null or non-bool argument throws here, and the
                    // catch logs the error and logs the user out.
                    bool b = (bool)o;

                    if (r_status_obj_.router != b)
                    {
                        if (galreLio.cmd_set_opmode(b).result == GalreLio.result_code.ACK)
                        {
                            // countdown is in seconds and comes from the get response read above,
                            // not from the set response; a countdown of 5 blocks this thread for
                            // 5000 ms.
                            if (r_status_obj_.countdown > 0)
                            {
                                Thread.Sleep(r_status_obj_.countdown * 1000);
                            }

                            this.Dispatcher.BeginInvoke(new Action(delegate
                            {
                                this.Logout();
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
            catch (Exception e)
            {
                Log.LibLogWriter(e.Message, true);
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                }));
            }
        }

        /// <summary>
        /// Applies up to four account and device settings parsed from one string, and logs out
        /// afterwards when the credential flags were set. Steps run strictly in sequence (device
        /// name, username, password, idle timeout), and each waits out its own countdown before the
        /// next starts. The first non-ACK result skips the remaining steps through the catch, and
        /// the steps already sent stay applied.
        /// </summary>
        public void Async_set_deviceInfo(object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                }));

                string username_ = "", password_ = "", devicename_ = "";
                int idletimeout_ = 0;

                bool isusername = false, ispassword = false;

                // o is split on "$$" with empty entries dropped, and each part has its key text
                // removed, so "acc=admin$$pass=pw1$$name=AP1$$timeout=30" yields admin, pw1, AP1
                // and 30. Because empty entries are dropped, a missing field shifts later fields
                // one slot forward. Replace also strips the key text wherever it occurs in the
                // value, not only at the start.
                string[] ss = ((string)o).Split(new string[] { "$$" }, System.StringSplitOptions.RemoveEmptyEntries);
                // With fewer than three parts, no command is sent and the method only toggles the
                // overlay.
                if (ss.Count() >= 3)
                {
                    username_ = ss[0].Replace("acc=", "");
                    password_ = ss[1].Replace("pass=", "");
                    devicename_ = ss[2].Replace("name=", "");

                    // A missing fourth part (index out of range) and a non-integer value both fall
                    // back to 0, which skips the timeout step.
                    try
                    {
                        idletimeout_ = Convert.ToInt32(ss[3].Replace("timeout=", ""));
                    }
                    catch
                    {
                        idletimeout_ = 0;
                    }

                    // totalJobs counts the steps that will run:
                    // "acc=$$pass=$$name=AP1$$timeout=30" leaves username and password empty and
                    // counts 2. The count is handed to Set_loadingPercentAutoEnable before any
                    // command is sent.
                    var totalJobs = 0;

                    if (!string.IsNullOrEmpty(username_)) totalJobs++;
                    if (!string.IsNullOrEmpty(password_)) totalJobs++;
                    if (!string.IsNullOrEmpty(devicename_)) totalJobs++;
                    if (idletimeout_ > 0) totalJobs++;

                    this.Set_loadingPercentAutoEnable(totalJobs);

                    if (!string.IsNullOrEmpty(devicename_))
                    {
                        var r_obj_ = this.galreLio.cmd_change_device_name(devicename_);

                        if (r_obj_.result == GalreLio.result_code.ACK)
                        {
                            if (r_obj_.countdown > 0)
                            {
                                this.Dispatcher.BeginInvoke(new Action(delegate
                                {
                                    // Progress advances only when a step reports a countdown. The
                                    // value is computed when the UI thread runs the delegate,
                                    // using Get_loadingPercent and Get_loadingTotalJobs at that
                                    // moment; a percent of 0 with 3 total jobs gives (0 + 1.0) /
                                    // (3 + 1) = 0.25.
                                    this.Set_loading((this.Get_loadingPercent() + 1.0) / (this.Get_loadingTotalJobs() + 1));
                                }));

                                // Blocks the worker for the step's countdown before the next
                                // command is sent; a countdown of 3 gives 3000 ms.
                                Thread.Sleep(r_obj_.countdown * 1000);
                            }
                        }
                        else
                        {
                            throw new Exception("cmd_change_device_name failed!");
                        }
                    }

                    if (!string.IsNullOrEmpty(username_))
                    {
                        var r_obj_ = this.galreLio.cmd_set_username(username_, false);

                        if (r_obj_.result == GalreLio.result_code.ACK)
                        {
                            if (r_obj_.countdown > 0)
                            {
                                this.Dispatcher.BeginInvoke(new Action(delegate
                                {
                                    this.Set_loading((this.Get_loadingPercent() + 1.0) / (this.Get_loadingTotalJobs() + 1));
                                }));

                                Thread.Sleep(r_obj_.countdown * 1000);
                            }

                            // The flag set here is what later queues the logout once all steps are
                            // done.
                            isusername = true;
                        }
                        else
                        {
                            throw new Exception("cmd_set_username failed!");
                        }
                    }

                    if (!string.IsNullOrEmpty(password_))
                    {
                        // The new password is passed as both of the first two arguments of
                        // cmd_change_password.
                        var r_obj_ = this.galreLio.cmd_change_password(password_, password_, false);

                        if (r_obj_.result == GalreLio.result_code.ACK)
                        {
                            if (r_obj_.countdown > 0)
                            {
                                this.Dispatcher.BeginInvoke(new Action(delegate
                                {
                                    this.Set_loading((this.Get_loadingPercent() + 1.0) / (this.Get_loadingTotalJobs() + 1));
                                }));

                                Thread.Sleep(r_obj_.countdown * 1000);
                            }

                            ispassword = true;
                        }
                        else
                        {
                            throw new Exception("cmd_change_password failed!");
                        }
                    }

                    if (idletimeout_ > 0)
                    {
                        var r_obj_ = this.galreLio.cmd_set_idletimeout(idletimeout_);

                        if (r_obj_.result == GalreLio.result_code.ACK)
                        {
                            if (r_obj_.countdown > 0)
                            {
                                this.Dispatcher.BeginInvoke(new Action(delegate
                                {
                                    this.Set_loading((this.Get_loadingPercent() + 1.0) / (this.Get_loadingTotalJobs() + 1));
                                }));

                                Thread.Sleep(r_obj_.countdown * 1000);
                            }

                            // This step sets ispassword too, so an idle-timeout change on its own
                            // also ends in a logout.
                            ispassword = true;
                        }
                        else
                        {
                            throw new Exception("cmd_change_password failed!");
                        }
                    }

                    // Non-short-circuit OR of the two flags. When only the device name changed,
                    // the session is kept and the overlay simply closes.
                    if (isusername | ispassword)
                    {
                        this.Dispatcher.BeginInvoke(new Action(delegate
                        {
                            this.Logout();
                        }));
                    }
                }
            }
            catch (Exception e)
            {
                Log.LibLogWriter(e.Message, true);
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                }));
            }
        }

        /// <summary>
        /// Asks the device to reset to defaults, then waits out its countdown plus a fixed 30
        /// seconds before logging out. With a countdown of 10, the worker blocks for 10000 + 30000
        /// = 40000 ms while the overlay stays visible.
        /// </summary>
        public void Async_set_default()
        {
            GalreLio.default_result_obj r_obj;

            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                }));

                r_obj = this.galreLio.cmd_set_default();

                if (r_obj.result == GalreLio.result_code.ACK)
                {
                    if (r_obj.countdown > 0)
                    {
                        Thread.Sleep(r_obj.countdown * 1000);
                    }

                    Thread.Sleep(30000);

                    // Logout is queued only after both waits end, so the overlay covers the whole
                    // wait.
                    this.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        this.Logout();
                    }));
                }
                else
                {
                    throw new Exception("cmd_set_default failed!");
                }
            }
            catch (Exception e)
            {
                Log.LibLogWriter(e.Message, true);
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                }));
            }
        }

        /// <summary>
        /// Follows the same sequence as Async_set_default but with the reboot command: on ACK, wait
        /// countdown seconds, then 30 s more, then log out. A non-ACK result logs and logs out at
        /// once without any wait.
        /// </summary>
        public void Async_set_reboot()
        {
            GalreLio.default_result_obj r_obj;

            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                }));

                r_obj = this.galreLio.cmd_set_reboot();

                if (r_obj.result == GalreLio.result_code.ACK)
                {
                    if (r_obj.countdown > 0)
                    {
                        Thread.Sleep(r_obj.countdown * 1000);
                    }

                    Thread.Sleep(30000);

                    this.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        this.Logout();
                    }));
                }
                else
                {
                    throw new Exception("cmd_set_reboot failed!");
                }
            }
            catch (Exception e)
            {
                Log.LibLogWriter(e.Message, true);
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                }));
            }
        }

        /// <summary>
        /// o must be a GalreLio.get_rebootschedule_object, or the cast throws into the catch. On
        /// ACK the method only waits out the countdown; it neither reloads the schedule nor logs
        /// out, so the session stays open.
        /// </summary>
        public void Async_set_rebootschedule(object o)
        {
            GalreLio.default_result_obj r_obj;

            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                }));

                r_obj = this.galreLio.cmd_set_rebootschedule((GalreLio.get_rebootschedule_object)o);

                if (r_obj.result == GalreLio.result_code.ACK)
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
            catch (Exception e)
            {
                Log.LibLogWriter(e.Message, true);
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                }));
            }
        }

        /// <summary>
        /// Fetches the configuration as text, puts it in the backup editor and enables that box.
        /// Success is judged by string length rather than a result code: an empty string throws and
        /// leads to logout, and a null return throws on Length, which the catch handles the same
        /// way.
        /// </summary>
        public void Async_get_config()
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                }));

                var s_config = this.galreLio.cmd_get_config();

                if (s_config.Length > 0)
                {
                    this.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        this.tb_PELRAVELRouter_MainPage_SystemStatus_Backup_Setting_Content_Edit.IsEnabled = true;

                        this.tb_PELRAVELRouter_MainPage_SystemStatus_Backup_Setting_Content_Edit.Text = s_config;
                    }));
                }
                else
                {
                    throw new Exception("cmd_get_config failed!");
                }
            }
            catch (Exception e)
            {
                Log.LibLogWriter(e.Message, true);
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                }));
            }
        }

        /// <summary>
        /// o must be the configuration text, which is sent unchanged. On ACK the method waits the
        /// countdown plus 30 seconds before logging out, as the reset and reboot commands do.
        /// </summary>
        public void Async_set_config(object o)
        {
            GalreLio.default_result_obj r_obj;

            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                }));

                r_obj = this.galreLio.cmd_set_config((string)o);

                if (r_obj.result == GalreLio.result_code.ACK)
                {
                    if (r_obj.countdown > 0)
                    {
                        Thread.Sleep(r_obj.countdown * 1000);
                    }

                    Thread.Sleep(30000);

                    this.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        this.Logout();
                    }));
                }
                else
                {
                    throw new Exception("cmd_set_config failed!");
                }
            }
            catch (Exception e)
            {
                Log.LibLogWriter(e.Message, true);
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                }));
            }
        }

        /// <summary>
        /// o must be a GalreLio.get_syslog_object. The set command's result is stored but its
        /// result code is not inspected. The log text is fetched and shown in every case, with the
        /// same &lt;Empty&gt; placeholder and scroll as Async_get_syslog.
        /// </summary>
        public void Async_set_syslog(object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                }));

                var result_cmd_set_syslog = this.galreLio.cmd_set_syslog((GalreLio.get_syslog_object)o);

                var result = this.galreLio.cmd_get_syslog_result();

                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    if (string.IsNullOrEmpty(result))
                        this.tb_PELRAVELRouter_MainPage_SystemStatus_Logs_Text.Text = "<Empty>";
                    else
                        this.tb_PELRAVELRouter_MainPage_SystemStatus_Logs_Text.Text = result;

                    this.tb_PELRAVELRouter_MainPage_SystemStatus_Logs_Scroll.ScrollToEnd();
                }));
            }
            catch (Exception e)
            {
                // Failures here show a message box with the stack trace instead of writing to Log,
                // then log out like the other methods.
                MessageBox.Show("Error : " + e.StackTrace);
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                }));
            }
        }

        /// <summary>
        /// o must be a boxed int, which is passed to cmd_get_survey. Zero or a negative value skips
        /// the request and only toggles the overlay. An ACK with a null survey_result draws nothing
        /// and keeps the session.
        /// </summary>
        public void Async_get_survey(object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                }));

                if ((int)o > 0)
                {
                    var r_obj = galreLio.cmd_get_survey(((int)o));

                    if (r_obj.result == GalreLio.result_code.ACK)
                    {
                        if (r_obj.survey_result != null)
                        {
                            // Dispatcher.Invoke is synchronous, unlike the BeginInvoke calls
                            // elsewhere, so the worker waits until
                            // DrawWirelessSignalQualityGraphicData has run. The overlay collapse
                            // in finally is therefore queued only after the drawing.
                            this.Dispatcher.Invoke(DispatcherPriority.Normal, new DrawWirelessSignalQualityGraphicDataDelegate(DrawWirelessSignalQualityGraphicData), r_obj);
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_get_survey failed!");
                    }
                }
            }
            catch (Exception e)
            {
                Log.LibLogWriter(e.Message, true);
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                }));
            }
        }

        /// <summary>
        /// Fetches the ping state and renders it as text in the ping result box of the network
        /// tools child page. Unlike the other methods, it never makes the overlay visible, though
        /// its finally still queues the collapse.
        /// </summary>
        public void Async_get_Ping_result()
        {
            try
            {
                var r_obj = this.galreLio.cmd_get_ping();

                if (r_obj.result == GalreLio.result_code.ACK)
                {
                    // On ACK the fetched result is shown as the ping polling shows it: a header, one
                    // line per reply and, once packets are counted, the statistics.
                    string r = "PING " + r_obj.hostname + " (" + r_obj.ip + "): " + r_obj.datalen.ToString() + " data bytes" + System.Environment.NewLine;
                    // The null check is part of the loop condition, so a missing ping list yields
                    // just the header. Each time joins milliseconds with a microsecond part padded
                    // to three digits: time_ms 12 with time_us 5 prints 12.005 ms, and time_us 250
                    // prints 12.250 ms.
                    for (int i = 0; r_obj.ping != null && i < r_obj.ping.Count; i++)
                    {
                        r = r + r_obj.ping[i].bytes.ToString() + " bytes from " + r_obj.ping[i].from + ": seq=" + r_obj.ping[i].seq.ToString() + " ttl=" + r_obj.ping[i].ttl.ToString() + " time=" + r_obj.ping[i].time_ms.ToString() + "." + r_obj.ping[i].time_us.ToString().PadLeft(3, '0') + " ms" + System.Environment.NewLine;
                    }
                    // With transmitted and received both 0, the text ends after the reply lines.
                    // Min, avg and max use the same milliseconds-plus-padded-microseconds form, so
                    // min_ms 1 with min_us 42 prints 1.042.
                    if (r_obj.transmitted != 0 || r_obj.received != 0)
                    {
                        r = r + System.Environment.NewLine;
                        r = r + "--- " + r_obj.ip + " ping statistics ---" + System.Environment.NewLine;
                        r = r + r_obj.transmitted.ToString() + " packets transmitted, " + r_obj.received.ToString() + " packets received, " + r_obj.loss.ToString() + "% packet loss" + System.Environment.NewLine;
                        r = r + "round-trip min/avg/max = ";
                        r = r + r_obj.min_ms.ToString() + "." + r_obj.min_us.ToString().PadLeft(3, '0') + "/";
                        r = r + r_obj.avg_ms.ToString() + "." + r_obj.avg_us.ToString().PadLeft(3, '0') + "/";
                        r = r + r_obj.max_ms.ToString() + "." + r_obj.max_us.ToString().PadLeft(3, '0') + " ms" + System.Environment.NewLine;
                    }
                    this.Dispatcher.BeginInvoke(new Action(delegate
                    {
                       // The string r is built entirely on the worker thread; only the assignment
                       // to the text box runs on the UI thread.
                       this._child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_result.Text = r;
                    }));
                }
                else
                {
                    throw new Exception("cmd_get_survey failed!");
                }
            }
            catch (Exception e)
            {
                Log.LibLogWriter(e.Message, true);
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                }));
            }
        }

        #endregion Async_Functions
    }
}
