/*
 * Routes the router management window's actions to calls on the shared galreLio client and to the
 * screen updates that follow them. API_Query_Loading is the single entry point. The action name
 * picks a branch, and that branch reads what it needs from the page's controls on the calling
 * thread. It then starts a Task that makes the blocking router call and passes a completion name
 * back into API_Query_Loading. Most completion names match no branch, so the chain ends there;
 * after list saves the completion name is a tab's radio-button name, which runs that tab's fetch
 * again. Replies that change controls are posted to the WPF dispatcher, because the tasks run on
 * pool threads. The wireless, multiple SSID and guest network child pages are created on the first
 * visit, kept in their grids and reused, with their labels and lists refreshed on later visits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using App = System.Windows.Application;
using static GalreLio.GalreLio;

namespace NorraNor
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        #region --- API Query ---

        /// <summary>
        /// s_action_name is tested against exact, case-sensitive literals in one if/else chain, so
        /// only the first equal branch runs, and a control whose name changes no longer reaches its
        /// branch. The method runs on whatever thread calls it. Branches that read or set controls
        /// directly need the UI thread, while re-entries made inside tasks arrive on pool threads,
        /// where WPF controls cannot be touched directly.
        /// </summary>
        public void API_Query_Loading(string s_action_name)
        {
            //type 0 static 1 auto 2 PPPoE 3 L2TP 4 PPTP

            if (s_action_name == "bt_PELRAVELRouter_Login_Signin")
            {
                // Without a galreLio client the whole lock check is skipped, and control goes
                // straight to starting the sign-in task below.
                if (galreLio != null)
                {
                    // The returned DateTime is treated as the moment the lock ends: a future value
                    // can lock the page, while null, like a past value, lets the sign-in task
                    // start.
                    Nullable<DateTime> lockDate = galreLio.getLoginLockDataReg();
                    if (lockDate != null)
                    {
                        Log.LibLogWriter("getLockDateTime" + lockDate.Value.ToString(), false);
                        try
                        {
                            // With t_lockTime stopped, the remaining time is turned into a
                            // countdown and the page is locked. With the timer running, only the
                            // countdown message is refreshed, in the else branch.
                            if (!t_lockTime.Enabled)
                            {
                                // The remaining time is cut to whole seconds before the test.
                                // Example: a lock ending 90.7 s from now gives 90, so the page
                                // locks with a countdown of 90. One ending 0.4 s from now, or
                                // already past, gives 0 or less, and the code falls through to the
                                // sign-in task.
                                TimeSpan ts = lockDate.Value - DateTime.Now;
                                if ((int)ts.TotalSeconds > 0)
                                {
                                    // The same truncated seconds go into iLoginCountDown, which
                                    // the else branch formats into the lock message when the user
                                    // tries again while the timer runs.
                                    iLoginCountDown = (int)ts.TotalSeconds;
                                    // The sign-in button is disabled as well as hidden, and the
                                    // two locking texts take its place on the login page.
                                    bt_PELRAVELRouter_Login_Signin.IsEnabled = false;
                                    bt_PELRAVELRouter_Login_Signin.Visibility = Visibility.Hidden;
                                    tb_PELRAVELRouter_Login_Locking_Content1.Visibility = Visibility.Visible;
                                    tb_PELRAVELRouter_Login_Locking_Content2.Visibility = Visibility.Visible;

                                    // The timer starts before the popup is queued, so a further
                                    // sign-in attempt while it runs takes the else branch instead
                                    // of locking the page again.
                                    t_lockTime.Start();
                                    // The popup work is queued with BeginInvoke and runs after
                                    // this call has returned, so the return below happens before
                                    // the popup reaches the screen.
                                    App.Current.Dispatcher.BeginInvoke((Action)(() =>
                                    {
                                        //LOGIN LOCK~~~~LOCK~~~
                                        if (_child_wait_for_reboot == null)
                                        {
                                            // The wait-for-reboot popup is created only once and
                                            // added to the banner grid. Later lock and offline
                                            // cases reuse the same instance.
                                            _child_wait_for_reboot = new FENRAVIKRouter_Pop_waitforreboot(this);
                                            gr_PELRAVELRouter_Main_Pop_Banner.Children.Add(_child_wait_for_reboot);
                                        }
                                        // Row 4 is set every time, whether the popup was just
                                        // created or reused.
                                        Grid.SetRow(_child_wait_for_reboot, 4);
                                        // For a login lock the popup shows its locking message and
                                        // hides the waiting-for-router one. The offline path in
                                        // the dashboard branch does the reverse.
                                        _child_wait_for_reboot.gr_PELRAVELRouter_MainPage_Popup_WaitForReboot_WaitforTheRouter_Message.Visibility = Visibility.Hidden;
                                        _child_wait_for_reboot.gr_PELRAVELRouter_MainPage_Popup_WaitForReboot_Lockingthe_Message.Visibility = Visibility.Visible;
                                        // LockTimeMessage is read when the queued action runs, so
                                        // the popup shows whatever the field holds at that moment.
                                        _child_wait_for_reboot.tb_PELRAVELRouter_MainPage_Popup_WaitForReboot_Lockingthe_Message.Text = LockTimeMessage;
                                        gr_PELRAVELRouter_Main_Pop_Banner.Visibility = Visibility.Visible;
                                        // Device status polling stops while the lock popup is up.
                                        // The dashboard branch starts it again with a 5000 ms
                                        // interval.
                                        t_DeviceConnectionStatus.Stop();
                                        // The mask covers the page behind the popup, and the
                                        // loading indicator is hidden because no request is made
                                        // during the lock.
                                        gr_PELRAVELRouter_Main_Pop_windowt_mask.Visibility = Visibility.Visible;
                                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                                    }));
                                    // Returning here keeps the sign-in task below from starting
                                    // while the countdown is active.
                                    return;
                                }
                            }
                            else
                            {
                                App.Current.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    // string.Format puts iLoginCountDown into the first
                                    // placeholder of strLockedMessage. Example: with 42 seconds
                                    // left the text carries 42. The same text is kept in
                                    // LockTimeMessage for the popup.
                                    LockTimeMessage = string.Format(strLockedMessage, iLoginCountDown);
                                    tb_PELRAVELRouter_Login_Locking_Content2.Text = LockTimeMessage;
                                }));
                                // Every attempt made while t_lockTime is enabled ends here, so no
                                // login request goes out until the timer is no longer enabled.
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception in the lock handling is only logged with its stack
                            // trace. Execution then leaves the lock check, and the sign-in task
                            // below still starts.
                            Log.LibLogWriter("getLockDateTime exc:" + ex.StackTrace, false);
                        }
                    }
                }

                // The state string is built on the calling thread, so the task signs in with the
                // username box and StrPassword as they were at the click, even if either changes
                // afterwards.
                Task.Factory.StartNew((data_string) =>
                {
                    string sData = (string)data_string;

                    // iapi_login receives one string dictionary: two fields split from the joined
                    // state and five fixed ones.
                    Dictionary<string, string> login_data = new Dictionary<string, string>();
                    // Only the first "$$" splits, so a password that holds "$$" is sent whole, as
                    // the system management save now stores it.
                    login_data.Add("username", sData.Split(new string[] { "$$" }, 2, StringSplitOptions.None)[0]);
                    login_data.Add("password", sData.Split(new string[] { "$$" }, 2, StringSplitOptions.None)[1]);

                    // timeout, port, useHttps, leaseloginenable and lang_idx go out with the same
                    // values on every sign-in, whatever the user entered on the page.
                    login_data.Add("timeout", "5");
                    login_data.Add("port", "80");
                    login_data.Add("useHttps", "0");
                    login_data.Add("leaseloginenable", "1");
                    login_data.Add("lang_idx", "0");

                    // syslock serialises the login call with other users of the same lock, so two
                    // logins never run against galreLio at once.
                    lock (syncLock)
                    {
                        // The call blocks this pool thread until the router answers. Its outcome
                        // reaches the next step only through galreLio.isLogin, which the
                        // API_Login_All branch reads.
                        galreLio.iapi_login(login_data);
                    }
                    // Re-entry with "API_Login_All" ends the sign-in (the branch below).
                    API_Query_Loading("API_Login_All");
                }, tbx_PELRAVELRouter_Login_Username.Text + "$$" + StrPassword);
            }
            else if (s_action_name == "API_Login_All")
            {
                // A sign-in from the login page ends as the automatic one does: with a session,
                // the main page opens from the router's status and mode; without, the login page
                // shows again.
                Check_Login_Status(galreLio != null && galreLio.isLogin);
            }
            //==============================================
            // Dash Board
            //==============================================
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_Menu_Dashboard")
            {
                // The whole dashboard refresh runs on a pool thread. It does nothing unless SN
                // differs from the empty string and galreLio reports a login; in that case no
                // re-entry or timer change happens either.
                Task.Factory.StartNew(() =>
                {
                    if (SN != "" && galreLio.isLogin == true)
                    {
                        // The stored push message is registered as a notification token unless it
                        // equals the LocalizeText failure text.
                        if (push_notification_message != LocalizeText.INSERT_NOTIFY_TOKEN_failed)
                            galreLio.iapi_insert_notification_token(push_notification_message);

                        //Check Device status
                        Log.LibLogWriter("dev list count : " + GalreLio.GalreLio.device_list.Count.ToString(), false);
                        // A device counts as offline when its fw_ver in the shared device_list,
                        // looked up by SN, contains the text "(offline". The count logged just
                        // above is the size of that whole list.
                        if (GalreLio.GalreLio.device_list[SN].fw_ver.Contains("(offline"))
                        {
                            Log.LibLogWriter("dev list count offline : " + GalreLio.GalreLio.device_list[SN].fw_ver, false);
                            // For an offline device, polling stops before the popup is queued. The
                            // method then returns without fetching router data or restarting the
                            // timer.
                            t_DeviceConnectionStatus.Stop();
                            App.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                //LOGIN.SHOW LOADING IN MAIN PAGE~~~~//
                                if (_child_wait_for_reboot == null)
                                {
                                    _child_wait_for_reboot = new FENRAVIKRouter_Pop_waitforreboot(this);
                                    gr_PELRAVELRouter_Main_Pop_Banner.Children.Add(_child_wait_for_reboot);
                                }
                                Grid.SetRow(_child_wait_for_reboot, 4);

                                // Here the popup shows the waiting-for-router message and hides
                                // the locking one, the reverse of the login-lock case.
                                _child_wait_for_reboot.gr_PELRAVELRouter_MainPage_Popup_WaitForReboot_WaitforTheRouter_Message.Visibility = Visibility.Visible;
                                _child_wait_for_reboot.gr_PELRAVELRouter_MainPage_Popup_WaitForReboot_Lockingthe_Message.Visibility = Visibility.Hidden;
                                gr_PELRAVELRouter_Main_Pop_Banner.Visibility = Visibility.Visible;
                                gr_PELRAVELRouter_Main_Pop_windowt_mask.Visibility = Visibility.Visible;
                                gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                            }));

                            // The R_OpenDevice command is handed to MainUI as UTF-8 bytes through
                            // DataCenter.Transfer_ToUI, the same channel the mask commands use.
                            DataCenter.Transfer_ToUI.Invoke("MainUI", System.Text.Encoding.UTF8.GetBytes("R_OpenDevice"));
                            return;
                        }

                        //Get all by Device List
                        galreLio.GetAllPELRAVELRoutersInfo();

                        //Get todo by Auto data
                        galreLio.iapi_get_autoconfig_info();

                        //API Refresh ALL DATA~~~~~//
                        App.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            // The interval is written only when it is not already 5000 ms. Polling
                            // then restarts, and the banner and mask are hidden, which clears a
                            // popup left from an earlier offline or lock state.
                            if (t_DeviceConnectionStatus.Interval != 5000)
                                t_DeviceConnectionStatus.Interval = 5000;

                            t_DeviceConnectionStatus.Start();
                            gr_PELRAVELRouter_Main_Pop_Banner.Visibility = Visibility.Hidden;
                            gr_PELRAVELRouter_Main_Pop_windowt_mask.Visibility = Visibility.Hidden;
                        }));
                    }
                });
            }
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_GameBoost")
            {
                Task.Factory.StartNew(() =>
                {
                    // Opening the GameBoost sub-menu only reloads the auto-config info. There is
                    // no completion re-entry and no loading overlay.
                    galreLio.iapi_get_autoconfig_info();
                });
            }
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai")
            {
                // Mode codes sent by the dashboard branches: ai 1, gaming 2, streaming 3, WFH 4,
                // and 0 for both QoS and None. The AI QoS save further down uses the same 1 to 4
                // for its modes.
                Task.Factory.StartNew(() =>
                {
                    // The loading state and the unchecking are queued and not awaited, so
                    // setAutoConfig below can start before either reaches the screen.
                    App.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        Set_loadingEnable();
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        // Only the first other mode found checked is cleared, tested in the order
                        // streaming, WFH, QoS, gaming. If two were checked, the later one in that
                        // order stays checked.
                        if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming.IsChecked = false;
                        }
                        else if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH.IsChecked = false;
                        }
                        else if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS.IsChecked = false;
                        }
                        else if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming.IsChecked = false;
                        }
                    }));
                    galreLio.setAutoConfig(1);
                    // The completion name "setAutoConfig" matches no branch in this method, so the
                    // chain ends once the request returns.
                    API_Query_Loading("setAutoConfig");
                });
            }
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming")
            {
                Task.Factory.StartNew(() =>
                {
                    App.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        Set_loadingEnable();
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                        // Same steps as the ai branch, testing ai, streaming, WFH and QoS in that
                        // order, and sending mode 2.
                        if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai.IsChecked = false;
                        }
                        else if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming.IsChecked = false;
                        }
                        else if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH.IsChecked = false;
                        }
                        else if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS.IsChecked = false;
                        }
                    }));
                    galreLio.setAutoConfig(2);
                    API_Query_Loading("setAutoConfig");
                });
            }
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming")
            {
                Task.Factory.StartNew(() =>
                {
                    App.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        Set_loadingEnable();
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        // Same steps again for streaming, testing ai, gaming, WFH and QoS in that
                        // order, and sending mode 3.
                        if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai.IsChecked = false;
                        }
                        else if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming.IsChecked = false;
                        }
                        else if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH.IsChecked = false;
                        }
                        else if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS.IsChecked = false;
                        }
                    }));
                    galreLio.setAutoConfig(3);
                    API_Query_Loading("setAutoConfig");
                });
            }
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH")
            {
                Task.Factory.StartNew(() =>
                {
                    App.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        Set_loadingEnable();
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        // For WFH the tested order is ai, gaming, streaming, QoS, and mode 4 is
                        // sent.
                        if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai.IsChecked = false;
                        }
                        else if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming.IsChecked = false;
                        }
                        else if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming.IsChecked = false;
                        }
                        else if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS.IsChecked = false;
                        }
                    }));
                    galreLio.setAutoConfig(4);
                    API_Query_Loading("setAutoConfig");
                });
            }
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS" || s_action_name == "Ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS_Checked")
            {
                // This branch serves two action names and passes its own name through as state.
                // The follow-up re-entry uses "setAutoConfig", like the other modes.
                Task.Factory.StartNew((data_string) =>
                {
                    App.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        Set_loadingEnable();
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        // The QoS branch clears the first checked of ai, gaming, streaming and
                        // WFH, then sends mode 0, the same code the None mode sends.
                        if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai.IsChecked = false;
                        }
                        else if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming.IsChecked = false;
                        }
                        else if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming.IsChecked = false;
                        }
                        else if (_child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH.IsChecked.Value)
                        {
                            _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH.IsChecked = false;
                        }
                    }));
                    galreLio.setAutoConfig(0);
                    // Re-entering with "setAutoConfig" signals that the call has finished.
                    API_Query_Loading("setAutoConfig");
                }, s_action_name);
            }
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_None")
            {
                Task.Factory.StartNew(() =>
                {
                    App.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // Unlike the other dashboard modes, no mode checkbox is cleared here. Only
                        // the loading state and mask are queued before mode 0 is sent.
                        Set_loadingEnable();
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }));
                    galreLio.setAutoConfig(0);
                    // Unlike the other modes, the re-entry is posted to the UI thread. It uses
                    // "setAutoConfig", like the other modes.
                    App.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        API_Query_Loading("setAutoConfig");
                    }));
                });
            }
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_GameBoost_Mode_None")
            {
                // GameBoost None and GameBoost QoS show the loading overlay and mask on the
                // calling thread before starting their task. The ai and gaming branches start
                // their task without them.
                Set_loadingEnable();
                gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                // set_PELRAVELFirst_ReslutData() is called on the calling thread before the task
                // starts, so the object is built from the controls as they are now.
                Task.Factory.StartNew((data_string) =>
                {
                    // The state object is cast back to the type set_PELRAVELFirst_ReslutData
                    // returned and sent in a single setPELRAVELFirst call.
                    GalreLio.get_pelravel_first_obj sPELRAVELFirst = (GalreLio.get_pelravel_first_obj)data_string;
                    galreLio.setPELRAVELFirst(sPELRAVELFirst);

                    // On the GameBoost tab with sub-page 0, re-entry uses "", which matches no
                    // branch and ends the chain. Otherwise it re-enters with "setPELRAVELFirst",
                    // which also matches no branch here.
                    if (_currPage == (int)eu_Device_Sub_Menu.Tab_GameBoost && _currPagePELRAVELGaming == 0)
                        API_Query_Loading("");
                    else
                        API_Query_Loading("setPELRAVELFirst");
                }, set_PELRAVELFirst_ReslutData());
            }
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_GameBoost_Mode_ai")
            {
                // The code matches the None branch apart from the overlay. Which mode reaches the
                // router therefore depends only on the object set_PELRAVELFirst_ReslutData builds
                // from the controls.
                Task.Factory.StartNew((data_string) =>
                {
                    GalreLio.get_pelravel_first_obj sPELRAVELFirst = (GalreLio.get_pelravel_first_obj)data_string;
                    galreLio.setPELRAVELFirst(sPELRAVELFirst);

                    if (_currPage == (int)eu_Device_Sub_Menu.Tab_GameBoost && _currPagePELRAVELGaming == 0)
                        API_Query_Loading("");
                    else
                        API_Query_Loading("setPELRAVELFirst");
                }, set_PELRAVELFirst_ReslutData());
            }
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_GameBoost_Mode_gaming")
            {
                Task.Factory.StartNew((data_string) =>
                {
                    GalreLio.get_pelravel_first_obj sPELRAVELFirst = (GalreLio.get_pelravel_first_obj)data_string;
                    galreLio.setPELRAVELFirst(sPELRAVELFirst);

                    if (_currPage == (int)eu_Device_Sub_Menu.Tab_GameBoost && _currPagePELRAVELGaming == 0)
                        API_Query_Loading("");
                    else
                        API_Query_Loading("setPELRAVELFirst");
                }, set_PELRAVELFirst_ReslutData());
            }
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS")
            {
                Set_loadingEnable();
                gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                Task.Factory.StartNew((data_string) =>
                {
                    GalreLio.get_pelravel_first_obj sPELRAVELFirst = (GalreLio.get_pelravel_first_obj)data_string;
                    galreLio.setPELRAVELFirst(sPELRAVELFirst);

                    if (_currPage == (int)eu_Device_Sub_Menu.Tab_GameBoost && _currPagePELRAVELGaming == 0)
                        API_Query_Loading("");
                    else
                        API_Query_Loading("setPELRAVELFirst");
                }, set_PELRAVELFirst_ReslutData());
            }
            //==============================================
            // Administration
            //==============================================
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Administration_change_device_name")
            {
                Task.Factory.StartNew((data_string) =>
                {
                    API_Query_Loading("iapi_set_device_name");
                }, "");
            }
            //==============================================
            // Router Wizard
            //==============================================
            else if (s_action_name == "Bt_PELRAVELRouter_InternetWizard_Summary_Apply")
            {
                // The wizard's apply puts everything into one create_account_obj and sends it in a
                // single iapi_create_account call. That object holds the account username and
                // password from the summary page, the WAN object and the Wi-Fi object.
                GalreLio.create_account_obj sCreateAccount = new GalreLio.create_account_obj();


                sCreateAccount.username = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_Username.Text;
                sCreateAccount.password = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_Password.Text;

                // Connection types are tested in order, and the first checked one fills sSetWan.
                // With none checked, sSetWan goes out with the default values of its fields.
                GalreLio.set_wan_obj sSetWan = new GalreLio.set_wan_obj();

                if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_Fixed_IP.IsChecked.Value)
                {
                    // The static type takes the address, mask, gateway and both DNS servers from
                    // the page, and fixes MTU at 1500.
                    sSetWan.type = 0;
                    sSetWan.wanport = true;
                    sSetWan.ip = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_IP.Text;
                    sSetWan.mask = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_Subnet_Mask.Text;
                    sSetWan.gw = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_Gateway.Text;
                    sSetWan.dns1 = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_DNS_1.Text;
                    sSetWan.dns2 = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_DNS_2.Text;
                    sSetWan.mtu = 1500;
                    sSetWan.clonemac = ""; //025.03.10  , should not enter value
                }
                else if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_Obtain_IP.IsChecked.Value)
                {
                    sSetWan.type = 1;
                    sSetWan.wanport = true;
                    sSetWan.hostname = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_Host_Name.Text;
                    sSetWan.dns1 = "8.8.8.8";
                    sSetWan.mtu = 1500;
                    // A clone MAC is sent only when all six octet boxes hold text. One empty or
                    // null box makes the whole address fall back to the all-zero string.
                    if (
                        ((_child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_0.Text == string.Empty)
                        || (_child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_0.Text == null))
                        || ((_child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_1.Text == string.Empty)
                        || (_child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_1.Text == null))
                        || ((_child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_2.Text == string.Empty)
                        || (_child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_2.Text == null))
                        || ((_child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_3.Text == string.Empty)
                        || (_child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_3.Text == null))
                        || ((_child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_4.Text == string.Empty)
                        || (_child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_4.Text == null))
                        || ((_child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_5.Text == string.Empty)
                        || (_child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_5.Text == null)))
                    {
                        sSetWan.clonemac = "00:00:00:00:00:00"; //025.03.10 , need to fill value
                    }
                    else
                    {
                        // The octets are joined as typed, with no case or length checks here.
                        // Example: AA, BB, CC, DD, EE and FF give "AA:BB:CC:DD:EE:FF".
                        sSetWan.clonemac = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_0.Text +
                            ":" + _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_1.Text +
                            ":" + _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_2.Text +
                            ":" + _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_3.Text +
                            ":" + _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_4.Text +
                            ":" + _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_5.Text;
                    }
                }
                else if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE.IsChecked.Value)
                {
                    // PPPoE takes the WAN username and password from the summary page and uses
                    // dynamic addressing. Its MTU of 1492 is 8 bytes under Ethernet's 1500, the
                    // size of the PPPoE header.
                    sSetWan.type = 2;
                    sSetWan.wanport = true;
                    sSetWan.addressmode = false;
                    sSetWan.username = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_Wan_Username.Text;
                    sSetWan.password = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_Wan_Password.Text;
                    sSetWan.connectiontrigger = 0; //025.03.10 test must 0 0323 verify idle enter 0
                    sSetWan.dns1 = "8.8.8.8";
                    sSetWan.mtu = 1492;
                }
                else if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_L2TP.IsChecked.Value)
                {
                    // L2TP and PPTP share one layout: server address, WAN credentials, then either
                    // dynamic addressing or a static address, mask and gateway. dns1 and an MTU of
                    // 1400 are fixed.
                    sSetWan.type = 3;
                    sSetWan.wanport = true;
                    sSetWan.serverip = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_L2TP_ServerIP.Text;  //025.03.10 2025.03.19 21:48 change text
                    sSetWan.username = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_Wan_Username.Text;
                    sSetWan.password = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_Wan_Password.Text;
                    // With neither address radio checked, addressmode keeps its default and no
                    // static fields are filled.
                    if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_L2TP_DynamicIP.IsChecked.Value)
                    {
                        sSetWan.addressmode = false;
                    }
                    else if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_L2TP_StaticIP.IsChecked.Value)
                    {
                        sSetWan.addressmode = true;
                        sSetWan.ip = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_L2TP_My_IP.Text;
                        sSetWan.mask = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_L2TP_Subnet_Mask.Text;
                        sSetWan.gw = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_L2TP_Gateway.Text;
                    }
                    sSetWan.connectiontrigger = 0; //025.03.10 test must 0 0323 verify idle enter 0
                    sSetWan.dns1 = "8.8.8.8";
                    sSetWan.mtu = 1400;
                }
                else if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_PPTP.IsChecked.Value)
                {
                    // PPTP repeats the L2TP steps using the PPTP boxes on the wizard page.
                    sSetWan.type = 4;
                    sSetWan.wanport = true;
                    sSetWan.serverip = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_PPTP_ServerIP.Text;  //025.03.10 2025.03.19 21:48 change text
                    sSetWan.username = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_Wan_Username.Text;
                    sSetWan.password = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_Wan_Password.Text;
                    if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_PPTP_DynamicIP.IsChecked.Value)
                    {
                        sSetWan.addressmode = false;
                    }
                    else if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_PPTP_StaticIP.IsChecked.Value)
                    {
                        sSetWan.addressmode = true;
                        sSetWan.ip = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_PPTP_My_IP.Text;
                        sSetWan.mask = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_PPTP_Subnet_Mask.Text;
                        sSetWan.gw = _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_PPTP_Gateway.Text;
                    }
                    sSetWan.connectiontrigger = 0; //025.03.10 test must 0 0323 verify idle enter 0
                    sSetWan.dns1 = "8.8.8.8";
                    sSetWan.mtu = 1400;
                }

                // Attaching the WAN object now is enough, because nothing reads sCreateAccount
                // until the task sends it.
                sCreateAccount.wan = sSetWan;

                GalreLio.set_wifi_obj sSetWiFi = new GalreLio.set_wifi_obj();
                sSetWiFi.wifi = new List<GalreLio.wifi_item_obj>();
                // Three channel entries are sent in every case, even when only two radios are
                // added below.
                sSetWiFi.channel_array = new List<int>{ 0, 0, 0 }; //025.03.20 半app版要求未顯示為auto(0)

                // Smart connect on sends a single SSID entry with security 1 and encryption 0. The
                // null checks and GetValueOrDefault treat a missing button or an unset IsChecked
                // as not checked; if neither button counts as checked, the Wi-Fi list stays empty.
                if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On != null
                    && _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On.IsChecked.GetValueOrDefault())
                {
                    sSetWiFi.smart = true;

                    GalreLio.wifi_item_obj sWiFi0 = new GalreLio.wifi_item_obj();
                    sWiFi0.ssid = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_SmartConnect_SSID.Text;
                    sWiFi0.radio = true;
                    sWiFi0.security = 1;
                    sWiFi0.encryption = 0;
                    sWiFi0.key = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_SmartConnect_Password.Text;
                    sSetWiFi.wifi.Add(sWiFi0);
                }
                else if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off != null
                    && _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off.IsChecked.GetValueOrDefault())
                {
                    // With smart connect off, one entry is sent per band. Each uses channel 0,
                    // broadcast on and a keyinterval of 86400, and its radio value follows that
                    // band's ON button.
                    sSetWiFi.smart = false;

                    GalreLio.wifi_item_obj sWiFi0 = new GalreLio.wifi_item_obj();
                    sWiFi0.radio = _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_24_ON.IsChecked.Value;
                    sWiFi0.ssid = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_24_SSID.Text;
                    sWiFi0.mode = "b,g,n,ax";
                    sWiFi0.schedule_uuid = "";
                    sWiFi0.bandwidth = 2; // 2.4G only support 20/40
                    sWiFi0.broadcast_ssid = true;
                    sWiFi0.channel = 0;
                    sWiFi0.security = 1;
                    sWiFi0.encryption = 0;
                    sWiFi0.key = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_24_Password.Text;
                    sWiFi0.keyinterval = 86400;
                    sSetWiFi.wifi.Add(sWiFi0);

                    GalreLio.wifi_item_obj sWiFi1 = new GalreLio.wifi_item_obj();
                    // The 5G entry differs from the 2.4G one only in its mode list, bandwidth code
                    // 3 and the boxes it reads.
                    sWiFi1.radio = _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_5G_ON.IsChecked.Value;
                    sWiFi1.ssid = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_5_SSID.Text;
                    sWiFi1.mode = "a,n,ac,ax";
                    sWiFi1.schedule_uuid = "";
                    sWiFi1.bandwidth = 3;
                    sWiFi1.broadcast_ssid = true;
                    sWiFi1.channel = 0;
                    sWiFi1.security = 1;
                    sWiFi1.encryption = 0;
                    sWiFi1.key = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_5_Password.Text;
                    sWiFi1.keyinterval = 86400;
                    sSetWiFi.wifi.Add(sWiFi1);

                    // A third entry is added only when sModel is known. On 6G-capable models it is
                    // a 6G entry with mode "ax", security 3 and psc on. Otherwise it is a second 5
                    // GHz radio filled from the same 6G boxes. With sModel empty, only two entries
                    // are sent.
                    if (!string.IsNullOrEmpty(sModel) && is6GBandSupport)
                    {
                        GalreLio.wifi_item_obj sWiFi1_2 = new GalreLio.wifi_item_obj();
                        sWiFi1_2.radio = _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_6G_ON.IsChecked.Value;
                        sWiFi1_2.ssid = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_6_SSID.Text;
                        sWiFi1_2.mode = "ax";
                        sWiFi1_2.schedule_uuid = "";
                        sWiFi1_2.bandwidth = 4;
                        sWiFi1_2.broadcast_ssid = true;
                        sWiFi1_2.channel = 0;
                        sWiFi1_2.security = 3;
                        sWiFi1_2.encryption = 0;
                        sWiFi1_2.psc = true;
                        sWiFi1_2.key = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_6_Password.Text;
                        sWiFi1_2.keyinterval = 86400;
                        sSetWiFi.wifi.Add(sWiFi1_2);
                    }
                    else if (!string.IsNullOrEmpty(sModel) && !is6GBandSupport) //025.03.19 18:36 request to show 5.2 GHz for 6G
                    {
                        GalreLio.wifi_item_obj sWiFi1_2 = new GalreLio.wifi_item_obj();
                        sWiFi1_2.radio = _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_6G_ON.IsChecked.Value;
                        sWiFi1_2.ssid = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_6_SSID.Text;
                        sWiFi1_2.mode = "a,n,ac,ax";
                        sWiFi1_2.schedule_uuid = "";
                        // The bandwidth code for the second 5 GHz radio depends on an exact match
                        // of the device's fw_ver against that string. Any other value gets 4.
                        if (GalreLio.GalreLio.device_list[SN].fw_ver == "663648")
                            sWiFi1_2.bandwidth = 3; //20/40/80
                        else
                            sWiFi1_2.bandwidth = 4; //20/40/80/160 
                        sWiFi1_2.broadcast_ssid = true;
                        sWiFi1_2.channel = 0;
                        sWiFi1_2.security = 3;
                        sWiFi1_2.encryption = 0;
                        sWiFi1_2.key = _child_InternetWizard.tb_PELRAVELRouter_InternetWizard_Summary_6_Password.Text;
                        sWiFi1_2.keyinterval = 86400;
                        sSetWiFi.wifi.Add(sWiFi1_2);
                    }
                }

                sCreateAccount.set_wifi = sSetWiFi;

                // create_account_obj is passed as task state, so every control was read on the
                // calling thread, and the pool thread only sends the finished object.
                Task.Factory.StartNew((data_string) =>
                {
                    galreLio.iapi_create_account((GalreLio.create_account_obj)data_string);
                    API_Query_Loading("iapi_create_account");
                }, sCreateAccount);
            }
            //==============================================
            // Wire and Wireless Network
            //==============================================
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_Wireless")
            {
                //==== smart connect child ====//
                if (_child_Wireless_Smart == null)
                {
                    // The smart-connect child is created hidden, while the 2.4G child below is
                    // created visible, so 2.4G is the page shown first.
                    _child_Wireless_Smart = new FENRAVIKRouter_WiFi_Wireless_Smart(this);
                    gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Child.Children.Add(_child_Wireless_Smart);
                    Grid.SetRow(_child_Wireless_Smart, 4);

                    _child_Wireless_Smart.Visibility = Visibility.Hidden;
                }
                // The three band labels are rebuilt on every visit from the localized channel
                // string. The third reads 6GHz or 5GHz_2, depending on is6GBandSupport.
                _child_Wireless_Smart.STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Channel_Band1.Text = "2.4GHz " + (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_FrequencyChannel");
                _child_Wireless_Smart.STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Channel_Band2.Text = "5GHz " + (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_FrequencyChannel");
                if (is6GBandSupport)
                {
                    _child_Wireless_Smart.STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Channel_Band3.Text = "6GHz " + (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_FrequencyChannel");
                }
                else
                {
                    _child_Wireless_Smart.STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Channel_Band3.Text = "5GHz_2 " + (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_FrequencyChannel");
                }

                //==== wireless child 2.4G ====//
                if (_child_Wireless_2G == null)
                {
                    _child_Wireless_2G = new FENRAVIKRouter_WiFi_Wireless(this, "2.4G");
                    gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Child.Children.Add(_child_Wireless_2G);
                    Grid.SetRow(_child_Wireless_2G, 4);

                    _child_Wireless_2G.Visibility = Visibility.Visible;

                    //====== changes RadioButton.GroupName ======
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.GroupName = "Wireless_24_Setting_Radio";
                    // All band children come from the same control, so their radio buttons start
                    // with identical group names. WPF groups radio buttons by GroupName within a
                    // window, so without a band-specific name a choice in one band would clear the
                    // matching choice in another.
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.GroupName = "Wireless_24_Setting_Radio";
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.GroupName = "Wireless_24_Setting_Radio";
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.GroupName = "Wireless_24_Setting_BroadcastNetworkNameSSID";
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_Off.GroupName = "Wireless_24_Setting_BroadcastNetworkNameSSID";
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.GroupName = "Wireless_24_Setting_ChannelWidth";
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.GroupName = "Wireless_24_Setting_ChannelWidth";
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.GroupName = "Wireless_24_Setting_ChannelWidth";

                    _child_Wireless_2G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.GroupName = "Wireless_24_Wireless_WPA_Cipher";
                    _child_Wireless_2G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_TKIP.GroupName = "Wireless_24_Wireless_WPA_Cipher";

                    // The 2.4G child hides the 80 and 160 width choices and shrinks the width rows
                    // to 105 and 100 to fit the three that remain.
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Hidden;
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Hidden;

                    _child_Wireless_2G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;
                    _child_Wireless_2G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;
                }
                // The title and wireless-mode list are looked up on every visit, not just at
                // creation, so they follow the current resource dictionary.
                _child_Wireless_2G.STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless24");
                _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless24_WirelessMode_Method");

                //==== wireless child 5G ====//
                if (_child_Wireless_5G == null)
                {
                    _child_Wireless_5G = new FENRAVIKRouter_WiFi_Wireless(this, "5G");
                    gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Child.Children.Add(_child_Wireless_5G);
                    Grid.SetRow(_child_Wireless_5G, 4);

                    _child_Wireless_5G.Visibility = Visibility.Hidden;

                    //====== changes RadioButton.GroupName ======
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.GroupName = "Wireless_5_Setting_Radio";
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.GroupName = "Wireless_5_Setting_Radio";
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.GroupName = "Wireless_5_Setting_Radio";
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.GroupName = "Wireless_5_Setting_BroadcastNetworkNameSSID";
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_Off.GroupName = "Wireless_5_Setting_BroadcastNetworkNameSSID";
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.GroupName = "Wireless_5_Setting_ChannelWidth";
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.GroupName = "Wireless_5_Setting_ChannelWidth";
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.GroupName = "Wireless_5_Setting_ChannelWidth";
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.GroupName = "Wireless_5_Setting_ChannelWidth";

                    _child_Wireless_5G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.GroupName = "Wireless_5_Wireless_WPA_Cipher";
                    _child_Wireless_5G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_TKIP.GroupName = "Wireless_5_Wireless_WPA_Cipher";

                    // The 5G child shows the 80 width but not 160, and its width rows are set to
                    // 205 and 200.
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Visible;
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Hidden;

                    _child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;
                    _child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;
                }
                _child_Wireless_5G.STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless5");
                _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless5_WirelessMode_Method");

                //==== wireless child 6G ====//
                if (_child_Wireless_6G == null)
                {
                    _child_Wireless_6G = new FENRAVIKRouter_WiFi_Wireless(this, "6G");
                    gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Child.Children.Add(_child_Wireless_6G);
                    Grid.SetRow(_child_Wireless_6G, 4);

                    _child_Wireless_6G.Visibility = Visibility.Hidden;
                }
                // The 6G child's title, group names and lists are set on every visit, and only
                // when sModel is known. With sModel empty they keep whatever values they last had.
                if (!string.IsNullOrEmpty(sModel) && is6GBandSupport)
                {
                    _child_Wireless_6G.STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless6");

                    //====== changes RadioButton.GroupName ======
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.GroupName = "Wireless_6_Setting_Radio";
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.GroupName = "Wireless_6_Setting_Radio";
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.GroupName = "Wireless_6_Setting_Radio";
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.GroupName = "Wireless_6_Setting_BroadcastNetworkNameSSID";
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_Off.GroupName = "Wireless_6_Setting_BroadcastNetworkNameSSID";
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.GroupName = "Wireless_6_Setting_ChannelWidth";
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.GroupName = "Wireless_6_Setting_ChannelWidth";
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.GroupName = "Wireless_6_Setting_ChannelWidth";
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.GroupName = "Wireless_6_Setting_ChannelWidth";
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.GroupName = "Wireless_6_Setting_ChannelWidth";

                    _child_Wireless_6G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.GroupName = "Wireless_6_Wireless_WPA_Cipher";
                    _child_Wireless_6G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_TKIP.GroupName = "Wireless_6_Wireless_WPA_Cipher";

                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Visible;
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Visible;
                    _child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;
                    _child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;

                    _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless6_WirelessMode_Method");
                    _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless6_SecurityMode_Method");
                    cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Bandselect_Band_Method");
                    // bInitData is set only on the 6G-capable path. The 5.2 GHz path below leaves
                    // it unchanged.
                    _child_Wireless_6G.bInitData = true;
                }
                else if (!string.IsNullOrEmpty(sModel) && !is6GBandSupport) //025.03.19 18:36 request to show 5.2 GHz for 6G
                {
                    _child_Wireless_6G.STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless5_2");

                    //====== changes RadioButton.GroupName ======
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.GroupName = "Wireless_5.2_Setting_Radio";
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.GroupName = "Wireless_5.2_Setting_Radio";
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.GroupName = "Wireless_5.2_Setting_Radio";
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.GroupName = "Wireless_5.2_Setting_BroadcastNetworkNameSSID";
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_Off.GroupName = "Wireless_5.2_Setting_BroadcastNetworkNameSSID";
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.GroupName = "Wireless_5.2_Setting_ChannelWidth";
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.GroupName = "Wireless_5.2_Setting_ChannelWidth";
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.GroupName = "Wireless_5.2_Setting_ChannelWidth";
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.GroupName = "Wireless_5.2_Setting_ChannelWidth";
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.GroupName = "Wireless_5.2_Setting_ChannelWidth";

                    _child_Wireless_6G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.GroupName = "Wireless_5.2_Wireless_WPA_Cipher";
                    _child_Wireless_6G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_TKIP.GroupName = "Wireless_5.2_Wireless_WPA_Cipher";

                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Visible;
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = Visibility.Visible;
                    _child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;
                    _child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;

                    _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless5_WirelessMode_Method");
                    _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode_Method");
                    cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Bandselect_Band_Method_Double5G");
                }

                // All four password-pass flags are cleared before the fetch, so each band's
                // password state starts over on every visit to this page.
                isWifiSmartPWPass = false;
                isWifi2GPWPass = false;
                isWifi5GPWPass = false;
                isWifi6GPWPass = false;

                // The wireless settings are fetched after the children exist, so the reply can
                // fill them in.
                Task.Factory.StartNew(() =>
                {
                    GalreLio.get_wifi_obj r_obj = galreLio.iapi_get_wireless_setting();
                    // The reply fills the children only when it reports NO_ERROR. The completion
                    // re-entry runs either way.
                    if (r_obj.result == return_code.NO_ERROR)
                    {
                        paser_pelravel_router_get_WiFi_2(r_obj);
                    }
                    API_Query_Loading("iapi_get_wireless_setting");
                });
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Save")
            {
                // set_childWifi_ReslutData runs on the calling thread as the state argument, so
                // the children are read before the task starts and never from the pool thread.
                Task.Factory.StartNew((data_string) =>
                {
                    GalreLio.set_wifi_obj sSetWireless = (GalreLio.set_wifi_obj)data_string;

                    galreLio.iapi_set_wireless_setting(sSetWireless);
                    API_Query_Loading("iapi_set_wireless_setting");
                }, set_childWifi_ReslutData());
            }
            //==============================================
            // Multiple SSID
            //==============================================
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_MultipleSSID")
            {
                // Each band's two extra SSIDs get their own cipher group names, because the three
                // children come from the same control.
                if (_child_MultipSSID_2G == null)
                {
                    _child_MultipSSID_2G = new FENRAVIKRouter_MultipSSID(this);
                    gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Child.Children.Add(_child_MultipSSID_2G);
                    Grid.SetRow(_child_MultipSSID_2G, 4);

                    _child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.GroupName = "MultipleSSID1_24_Wireless_WPA_Cipher";
                    _child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_TKIP.GroupName = "MultipleSSID1_24_Wireless_WPA_Cipher";
                    _child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.GroupName = "MultipleSSID2_24_Wireless_WPA_Cipher";
                    _child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_TKIP.GroupName = "MultipleSSID2_24_Wireless_WPA_Cipher";

                    // The 2.4G and 5G titles are set once at creation. Only the third child's
                    // titles depend on the model, and those are set on every visit.
                    _child_MultipSSID_2G.tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID1.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID1_24");
                    _child_MultipSSID_2G.tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID2.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID2_24");
                }
                if (_child_MultipSSID_5G == null)
                {
                    _child_MultipSSID_5G = new FENRAVIKRouter_MultipSSID(this);
                    gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Child.Children.Add(_child_MultipSSID_5G);
                    Grid.SetRow(_child_MultipSSID_5G, 4);

                    _child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.GroupName = "MultipleSSID1_5_Wireless_WPA_Cipher";
                    _child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_TKIP.GroupName = "MultipleSSID1_5_Wireless_WPA_Cipher";
                    _child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.GroupName = "MultipleSSID2_5_Wireless_WPA_Cipher";
                    _child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_TKIP.GroupName = "MultipleSSID2_5_Wireless_WPA_Cipher";

                    _child_MultipSSID_5G.tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID1.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID1_5");
                    _child_MultipSSID_5G.tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID2.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID2_5");

                }
                if (_child_MultipSSID_6G == null)
                {
                    _child_MultipSSID_6G = new FENRAVIKRouter_MultipSSID(this);
                    gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Child.Children.Add(_child_MultipSSID_6G);
                    Grid.SetRow(_child_MultipSSID_6G, 4);

                    _child_MultipSSID_6G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.GroupName = "MultipleSSID1_6_Wireless_WPA_Cipher";
                    _child_MultipSSID_6G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_TKIP.GroupName = "MultipleSSID1_6_Wireless_WPA_Cipher";
                    _child_MultipSSID_6G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.GroupName = "MultipleSSID2_6_Wireless_WPA_Cipher";
                    _child_MultipSSID_6G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_TKIP.GroupName = "MultipleSSID2_6_Wireless_WPA_Cipher";

                }
                // Without 6G support, the band selector and the third child's titles use the 5.2
                // GHz names. With sModel empty, neither is set.
                if (!string.IsNullOrEmpty(sModel) && !is6GBandSupport) //025.03.19 18:36 request to show 5.2 GHz for 6G
                {
                    cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Bandselect_Band_Method_Double5G");
                    _child_MultipSSID_6G.tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID1.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID1_5_2");
                    _child_MultipSSID_6G.tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID2.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID2_5_2");
                }
                else if (!string.IsNullOrEmpty(sModel) && is6GBandSupport)
                {
                    cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Bandselect_Band_Method");
                    _child_MultipSSID_6G.tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID1.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID1_6");
                    _child_MultipSSID_6G.tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID2.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_Sub_Title_Multiple_SSID2_6");

                }

                // Extra SSIDs load through the vacation-setting API call.
                Task.Factory.StartNew(() =>
                {
                    GalreLio.get_multiple_wifi_obj r_obj = galreLio.iapi_get_vacation_setting();
                    if (r_obj.result == return_code.NO_ERROR)
                    {
                        paser_pelravel_router_get_multiple_wifi_2(r_obj);
                    }
                    API_Query_Loading("iapi_get_vacation_setting");
                });
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save")
            {
                Task.Factory.StartNew((data_string) =>
                {
                    // set_childMultipleWifi_ReslutData ran on the calling thread. The pool thread
                    // only casts and sends what it returned.
                    GalreLio.set_multiple_wifi_obj sVacation = (GalreLio.set_multiple_wifi_obj)data_string;
                    galreLio.iapi_set_vacation_setting(sVacation);
                    API_Query_Loading("iapi_set_vacation_setting");
                }, set_childMultipleWifi_ReslutData());
            }
            //==============================================
            // Guest Network
            //==============================================
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_Menu_GuestNetwork")
            {
                if (_child_GuestNetwork_2G == null)
                {
                    _child_GuestNetwork_2G = new FENRAVIKRouter_GuestNetwork(this, "2.4G");
                    gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Child.Children.Add(_child_GuestNetwork_2G);
                    Grid.SetRow(_child_GuestNetwork_2G, 4);

                    // Access-time and cipher groups get fixed per-band names. The radio groups
                    // instead keep their base name and gain a band suffix.
                    _child_GuestNetwork_2G.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_On.GroupName = "GuestNetwork_24_AccessTime";
                    _child_GuestNetwork_2G.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_Off.GroupName = "GuestNetwork_24_AccessTime";

                    _child_GuestNetwork_2G.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_TKIP.GroupName = "GuestNetwork_24_Wireless_WPA_Cipher";
                    _child_GuestNetwork_2G.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_AES.GroupName = "GuestNetwork_24_Wireless_WPA_Cipher";

                    // The += sits inside the creation block, so each suffix is appended once per
                    // child, and later visits do not stack it into "_24_24".
                    _child_GuestNetwork_2G.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.GroupName += "_24";
                    _child_GuestNetwork_2G.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_On.GroupName += "_24";
                    _child_GuestNetwork_2G.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Off.GroupName += "_24";
                }
                _child_GuestNetwork_2G.tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork24");

                if (_child_GuestNetwork_5G == null)
                {
                    _child_GuestNetwork_5G = new FENRAVIKRouter_GuestNetwork(this, "5G");
                    gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Child.Children.Add(_child_GuestNetwork_5G);
                    Grid.SetRow(_child_GuestNetwork_5G, 4);

                    _child_GuestNetwork_5G.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_On.GroupName = "GuestNetwork_5_AccessTime";
                    _child_GuestNetwork_5G.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_Off.GroupName = "GuestNetwork_5_AccessTime";

                    _child_GuestNetwork_5G.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_TKIP.GroupName = "GuestNetwork_5_Wireless_WPA_Cipher";
                    _child_GuestNetwork_5G.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_AES.GroupName = "GuestNetwork_5_Wireless_WPA_Cipher";

                    _child_GuestNetwork_5G.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.GroupName += "_5";
                    _child_GuestNetwork_5G.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_On.GroupName += "_5";
                    _child_GuestNetwork_5G.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Off.GroupName += "_5";
                }
                _child_GuestNetwork_5G.tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork5");

                if (_child_GuestNetwork_6G == null)
                {
                    _child_GuestNetwork_6G = new FENRAVIKRouter_GuestNetwork(this, "6G");
                    gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Child.Children.Add(_child_GuestNetwork_6G);
                    Grid.SetRow(_child_GuestNetwork_6G, 4);

                    _child_GuestNetwork_6G.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_On.GroupName = "GuestNetwork_6_AccessTime";
                    _child_GuestNetwork_6G.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_Off.GroupName = "GuestNetwork_6_AccessTime";

                    _child_GuestNetwork_6G.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_TKIP.GroupName = "GuestNetwork_6_Wireless_WPA_Cipher";
                    _child_GuestNetwork_6G.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_AES.GroupName = "GuestNetwork_6_Wireless_WPA_Cipher";

                    // This creation-time title is overwritten below whenever sModel is known.
                    _child_GuestNetwork_6G.tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork6");

                    _child_GuestNetwork_6G.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.GroupName += "_6";
                    _child_GuestNetwork_6G.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_On.GroupName += "_6";
                    _child_GuestNetwork_6G.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Off.GroupName += "_6";

                }
                // Without 6G support the third guest child is titled 5.2 and uses the standard
                // security list and the double-5G band list. With 6G support the 6G lists are
                // used.
                if (!string.IsNullOrEmpty(sModel) && !is6GBandSupport) //025.03.19 18:36 request to show 5.2 GHz for 6G
                {
                    _child_GuestNetwork_6G.tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork5_2");
                    _child_GuestNetwork_6G.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode_Method");
                    cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Bandselect_Band_Method_Double5G");
                }
                else if (!string.IsNullOrEmpty(sModel) && is6GBandSupport)
                {
                    _child_GuestNetwork_6G.tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_GuestNetwork_Sub_Title_GuestNetwork6");
                    _child_GuestNetwork_6G.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless6_SecurityMode_Method");
                    cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band.ItemsSource = (string[])this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Bandselect_Band_Method");
                }

                Task.Factory.StartNew(() =>
                {
                    GalreLio.get_guest_wifi_obj r_obj = galreLio.cmd_get_guest_wifi();
                    if (r_obj.result == return_code.NO_ERROR)
                    {
                        paser_pelravel_router_get_guest_network_2(r_obj);
                    }
                    API_Query_Loading("cmd_get_guest_wifi");
                });
            }
            else if (s_action_name == "Bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save")
            {
                Task.Factory.StartNew((data_string) =>
                {
                    // The guest settings go through iapi_set_vacation_setting, the method name the
                    // multiple-SSID save uses, here with a set_guest_wifi_obj argument built on
                    // the calling thread.
                    GalreLio.set_guest_wifi_obj sVacation = (GalreLio.set_guest_wifi_obj)data_string;
                    galreLio.iapi_set_vacation_setting(sVacation);
                    API_Query_Loading("iapi_set_vacation_setting");
                }, set_childGuestWifi_ReslutData());
            }
            //==============================================
            // Wires and Wireless Netwokr iQoS Traffic
            //==============================================
            else if (s_action_name == "bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete")
            {
                Task.Factory.StartNew((data_string) =>
                {
                    // wifischedule_seletItme is read when the task is queued, so the schedule
                    // selected at the click is the one deleted.
                    string sScheduleID = (string)data_string;

                    galreLio.iapi_delete_wireless_schedule(sScheduleID);
                    API_Query_Loading("iapi_delete_wireless_schedule");
                }, wifischedule_seletItme);
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Save")
            {
                Task.Factory.StartNew((data_string) =>
                {
                    // set_Add_WifiSchedule_ReslutData ran on the calling thread, so the add
                    // request carries the form as it was at the click.
                    GalreLio.add_wifischedule_obj sWiFiSchedule = (GalreLio.add_wifischedule_obj)data_string;
                    galreLio.iapi_add_wireless_schedule(sWiFiSchedule);

                    API_Query_Loading("iapi_add_wireless_schedule");
                }, set_Add_WifiSchedule_ReslutData());
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_WiFiSetting_EditSchedule_Save")
            {
                Task.Factory.StartNew((data_string) =>
                {
                    GalreLio.edit_wifischedule_obj sWiFiSchedule = (GalreLio.edit_wifischedule_obj)data_string;
                    galreLio.iapi_edit_wireless_schedule(sWiFiSchedule);

                    API_Query_Loading("iapi_edit_wireless_schedule");
                }, set_Edit_WifiSchedule_ReslutData());
            }
            //==============================================
            // Internet Wizard
            //==============================================
            else if (s_action_name == "Bt_PELRAVELRouter_InternetWizard_Reconnect_reconnect")
            {
                Task.Factory.StartNew(() =>
                {
                    // Reconnect is a disconnect, a three-second pause, then a connect, all on one
                    // pool thread. Only the connect's completion is re-entered.
                    galreLio.iapi_disconnect();
                    Thread.Sleep(3000);
                    galreLio.iapi_connect();
                    API_Query_Loading("iapi_connect");
                });
            }
            else if (s_action_name == "Bt_PELRAVELRouter_InternetWizard_Connection_Type_Back" ||
                     s_action_name == "Bt_PELRAVELRouter_MainPage_Internet_Wizard")
            {
                Task.Factory.StartNew(() =>
                {
                    // The wizard's Back button and the main page's wizard entry share this status
                    // fetch.
                    galreLio.iapi_get_status();
                    API_Query_Loading("iapi_get_status");
                });
            }
            //==============================================
            // Wired Clients
            //==============================================
            else if (s_action_name == "Bt_PELRAVELRouter_Dashboard_Wired_Block")
            {
                // A block request needs a MAC with at least one non-space character. An empty or
                // blank selection sends nothing and starts no task.
                if (!string.IsNullOrEmpty(selectedMac) && !string.IsNullOrWhiteSpace(selectedMac))
                {
                    Task.Factory.StartNew(() =>
                    {
                        // selectedMac is read again when the task runs rather than copied at the
                        // check, so a selection change in between sends the newer MAC.
                        galreLio.iapi_add_schedule(selectedMac, "blockMac");
                        API_Query_Loading("iapi_add_schedule");
                    });
                }
            }
            else if (s_action_name == "Bt_PELRAVELRouter_Dashboard_Wired_UnBlock")
            {
                if (!string.IsNullOrEmpty(selectedMac) && !string.IsNullOrWhiteSpace(selectedMac))
                {
                    Task.Factory.StartNew(() =>
                    {
                        // The unblock request has the same guard and reads selectedMac the same
                        // way.
                        galreLio.iapi_delete_schedule(selectedMac);
                        API_Query_Loading("iapi_delete_schedule");
                    });
                }
            }
            //==============================================
            // Game Light
            //==============================================
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight" ||
                     s_action_name == "Bt_PELRAVELRouter_MainPage_Content_GameLight_Cancel")
            {
                Task.Factory.StartNew(() =>
                {
                    // Opening the GameLight page and pressing Cancel share this branch, so Cancel
                    // refills the controls from the router's current values.
                    GalreLio.get_ml_obj r_obj = galreLio.iapi_get_gamelight_info();
                    if (r_obj.result == return_code.NO_ERROR)
                    {
                        // Only the screen update is posted to the dispatcher. The re-entry stays
                        // on the pool thread.
                        Dispatcher.BeginInvoke(new Action(() => pt_PELRAVELRouter_GameLight_GetInfo(r_obj)));
                    }
                    API_Query_Loading("iapi_get_gamelight_info");
                });
            }
            else if (s_action_name == "Bt_PELRAVELRouter_MainPage_Content_GameLight_Save")
            {
                Task.Factory.StartNew((data_string) =>
                {
                    // The switch state is read as IsChecked.Value when the task is queued and
                    // passed in as a boxed bool.
                    galreLio.iapi_set_gamelight_on_off((bool)data_string);
                    API_Query_Loading("iapi_set_gamelight_on_off");
                }, _child_GameLight.ch_PELRAVELRouter_MainPage_Content_GameLight_On.IsChecked.Value);
            }

            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Privacy_Consent_Agree_Click")
            {
                Task.Factory.StartNew(() =>
                {
                    // Agreeing to the privacy consent fetches the security settings. No screen
                    // update is made here.
                    galreLio.iapi_get_security_setting();
                    API_Query_Loading("iapi_get_security_setting");
                });
            }

            //==============================================
            // Advanced WAN
            //==============================================
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_WAN" ||
                     s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting")
            {
                Task.Factory.StartNew(() =>
                {
                    GalreLio.get_wan_obj r_obj = galreLio.iapi_get_wan_info();
                    if (r_obj.result == return_code.NO_ERROR)
                    {
                        // The WAN page is filled on the dispatcher only for a NO_ERROR reply. The
                        // re-entry follows in every case.
                        Dispatcher.BeginInvoke(new Action(() => pt_PELRAVELRouter_MainPage_Content_Advenced_WAN_TraySetting_Get(r_obj)));
                    }

                    API_Query_Loading("iapi_get_wan_info");
                });
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Save")
            {
                GalreLio.set_wan_obj sSetWan = new GalreLio.set_wan_obj();

                // Unlike the wizard, every field here, DNS, MTU and clone MAC included, comes from
                // the page. An index outside 0 to 4 sends sSetWan with its defaults.
                if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 0)//static ip
                {
                    sSetWan.type = 0;
                    sSetWan.wanport = true;
                    sSetWan.ip = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_IP.Text;
                    sSetWan.mask = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_Mask.Text;
                    sSetWan.gw = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_Gateway.Text;
                    sSetWan.dns1 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_DNSServer_1.Text;
                    sSetWan.dns2 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_DNSServer_2.Text;
                    // Convert.ToInt32 throws FormatException on text that is not a whole number.
                    // This branch has no handler, so the exception leaves the method before the
                    // task starts, and nothing is sent.
                    sSetWan.mtu = Convert.ToInt32(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MTUSetting.Text);
                    sSetWan.clonemac = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MAC.Text;
                }
                else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 1)//dhcp
                {
                    sSetWan.type = 1;
                    sSetWan.wanport = true;
                    // DHCP takes the host name, both DNS servers, MTU and clone MAC from its own
                    // boxes. No address, mask or gateway is sent.
                    sSetWan.hostname = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_HostName.Text;
                    sSetWan.dns1 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_DNSServer_1.Text;
                    sSetWan.dns2 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_DNSServer_2.Text;
                    sSetWan.mtu = Convert.ToInt32(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MTUSetting.Text);
                    sSetWan.clonemac = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MAC.Text;
                }
                else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 2)//pppoe
                {
                    sSetWan.type = 2;
                    sSetWan.wanport = true;
                    // For PPPoE, index 1 is static addressing, but it fills only ip. No mask or
                    // gateway is sent for PPPoE.
                    if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_AddressMode.SelectedIndex == 0)
                    {
                        sSetWan.addressmode = false; //auto
                    }
                    else if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_AddressMode.SelectedIndex == 1)
                    {
                        sSetWan.addressmode = true; //static
                        sSetWan.ip = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_IP.Text;
                    }
                    sSetWan.username = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_UserName.Text;
                    sSetWan.password = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_Password.Text;
                    // Idle time is read only in on-demand mode. Example: index 1 with "10" in the
                    // box sends connectiontrigger 1 and idletime 10. Index 0 leaves idletime at
                    // its default.
                    if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode.SelectedIndex == 0)
                    {
                        sSetWan.connectiontrigger = 0; //always on
                    }
                    else if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode.SelectedIndex == 1)
                    {
                        sSetWan.connectiontrigger = 1; //on demand/connect to internet when required
                        sSetWan.idletime = Convert.ToInt32(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OnDemand.Text);
                    }
                    sSetWan.dns1 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_DNSServer_1.Text;
                    sSetWan.dns2 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_DNSServer_2.Text;
                    sSetWan.mtu = Convert.ToInt32(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_MTUSetting.Text);
                    sSetWan.clonemac = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_MAC.Text;
                }
                else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 3)//l2tp
                {
                    sSetWan.type = 3;
                    sSetWan.wanport = true;
                    sSetWan.serverip = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_L2TPServerIP.Text;  //025.03.10
                    sSetWan.username = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_UserName.Text;
                    sSetWan.password = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Password.Text;
                    // L2TP's static address mode also sends mask and gateway, unlike PPPoE.
                    if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_AddressMode.SelectedIndex == 0)
                    {
                        sSetWan.addressmode = false;
                    }
                    else if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_AddressMode.SelectedIndex == 1)
                    {
                        sSetWan.addressmode = true;
                        sSetWan.ip = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_IP.Text;
                        sSetWan.mask = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Mask.Text;
                        sSetWan.gw = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Gateway.Text;
                    }

                    // The operation mode works as it does for PPPoE, with idletime read from the
                    // L2TP on-demand box only for index 1.
                    if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode.SelectedIndex == 0)
                    {
                        sSetWan.connectiontrigger = 0; //always on
                    }
                    else if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode.SelectedIndex == 1)
                    {
                        sSetWan.connectiontrigger = 1; //on demand/connect to internet when required
                        sSetWan.idletime = Convert.ToInt32(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OnDemand.Text);
                    }
                    sSetWan.dns1 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNSServer_1.Text;
                    sSetWan.dns2 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNSServer_2.Text;
                    sSetWan.mtu = Convert.ToInt32(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MTUSetting.Text);
                    sSetWan.clonemac = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MAC.Text;
                }
                else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex == 4)//pptp
                {
                    sSetWan.type = 4;
                    sSetWan.wanport = true;
                    sSetWan.serverip = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_PPTPServerIP.Text;  //025.03.10
                    sSetWan.username = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_UserName.Text;
                    sSetWan.password = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Password.Text;
                    // PPTP repeats the L2TP layout field for field, using the PPTP boxes.
                    if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_AddressMode.SelectedIndex == 0)
                    {
                        sSetWan.addressmode = false;
                    }
                    else if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_AddressMode.SelectedIndex == 1)
                    {
                        sSetWan.addressmode = true;
                        sSetWan.ip = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_IP.Text;
                        sSetWan.mask = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Mask.Text;
                        sSetWan.gw = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Gateway.Text;
                    }

                    if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode.SelectedIndex == 0)
                    {
                        sSetWan.connectiontrigger = 0; //always on
                    }
                    else if (_child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode.SelectedIndex == 1)
                    {
                        sSetWan.connectiontrigger = 1; //on demand/connect to internet when required
                        sSetWan.idletime = Convert.ToInt32(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OnDemand.Text);
                    }
                    sSetWan.dns1 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNSServer_1.Text;
                    sSetWan.dns2 = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNSServer_2.Text;
                    sSetWan.mtu = Convert.ToInt32(_child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MTUSetting.Text);
                    sSetWan.clonemac = _child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MAC.Text;

                }
                // sSetWan is fully built on the calling thread and handed to the task as state.
                Task.Factory.StartNew((data_string) =>
                {
                    galreLio.iapi_set_wan_info((GalreLio.set_wan_obj)data_string);
                    API_Query_Loading("iapi_set_wan_info");
                }, sSetWan);
            }
            else if (s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding")
            {
                Task.Factory.StartNew(() =>
                {
                    GalreLio.get_port_forwarding_obj r_obj = galreLio.iapi_get_portforwarding_rule();
                    if (r_obj.result == return_code.NO_ERROR)
                    {
                        Dispatcher.BeginInvoke(new Action(() => pt_PELRAVELRouter_MainPage_Content_Advenced_WAN_Port_Forwarding_Get(r_obj)));
                    }

                    API_Query_Loading("iapi_get_portforwarding_rule");
                });
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Save")
            {
                if (gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent != null)
                {
                    try
                    {
                        // iChild counts the tasks this save starts, beginning at 1 for the service
                        // request. Example: two new rules, one edited rule and one deletion give 1
                        // + 3 + 1 = 5, matching five tasks.
                        int iChild = 1;
                        bool bServiceSwitch = false;
                        if (gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Count > 0)
                        {
                            // The overlay and mask appear only when the grid holds at least one
                            // rule. The progress count further down is set either way.
                            gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                            // foreach casts each child to FENRAVIKRouter_PortForwarding_Child. A
                            // child of another type throws InvalidCastException, which the catch
                            // below handles; tasks already started keep running.
                            foreach (FENRAVIKRouter_PortForwarding_Child child in gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children)
                            {
                                // The service switch turns on when any rule is enabled, whatever
                                // that rule's flag. With no rule enabled it is sent as off.
                                if (child.ch_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_OnOff.IsChecked.Value)
                                {
                                    bServiceSwitch = true;
                                }

                                // flag 1 marks a new rule and flag 2 an edited one. Any other flag
                                // sends nothing for that rule.
                                if (child.flag == 1)
                                {
                                    iChild++;
                                    GalreLio.port_forwarding_item_obj sPortForwardingNew = new GalreLio.port_forwarding_item_obj();
                                    sPortForwardingNew.enable = child.ch_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_OnOff.IsChecked.Value;
                                    sPortForwardingNew.name = child.tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_RuleName.Text;
                                    sPortForwardingNew.ip = child.tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_IP.Text;
                                    // The protocol index from the row is raised by one. Example:
                                    // index 0 sends 1 and index 2 sends 3.
                                    sPortForwardingNew.protocol = child.getProtocol() + 1; //enum no tcp udp no other
                                    sPortForwardingNew.external_port = child.getPublicPort();
                                    sPortForwardingNew.internal_port = child.getPrivatePort();
                                    // Inbound filter 0 sends "ACCEPT" and 1 sends "DROP". Any
                                    // other value leaves target unset.
                                    if (child.getInboundFilter() == 0)
                                    {
                                        sPortForwardingNew.target = "ACCEPT";
                                    }
                                    else if (child.getInboundFilter() == 1)
                                    {
                                        sPortForwardingNew.target = "DROP";
                                    }
                                    // Each rule is sent in its own task, so adds, edits, deletes
                                    // and the service request can run at the same time and reach
                                    // the router in any order.
                                    Task.Factory.StartNew((data_string) =>
                                    {
                                        galreLio.iapi_set_portforwarding_rule_add((GalreLio.port_forwarding_item_obj)data_string);
                                        API_Query_Loading("iapi_set_portforwarding_rule_add");
                                    }, sPortForwardingNew);
                                }
                                else if (child.flag == 2) //use inside id
                                {
                                    iChild++;
                                    GalreLio.port_forwarding_item_obj sPortForwardingEdit = new GalreLio.port_forwarding_item_obj();
                                    sPortForwardingEdit.id = child.id;
                                    sPortForwardingEdit.enable = child.ch_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_OnOff.IsChecked.Value;
                                    sPortForwardingEdit.name = child.tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_RuleName.Text;
                                    sPortForwardingEdit.ip = child.tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_IP.Text;
                                    sPortForwardingEdit.protocol = child.getProtocol() + 1;//enum no tcp udp no other
                                    sPortForwardingEdit.external_port = child.getPublicPort();
                                    sPortForwardingEdit.internal_port = child.getPrivatePort();
                                    if (child.getInboundFilter() == 0)
                                    {
                                        sPortForwardingEdit.target = "ACCEPT";
                                    }
                                    else if (child.getInboundFilter() == 1)
                                    {
                                        sPortForwardingEdit.target = "DROP";
                                    }
                                    Task.Factory.StartNew((data_string) =>
                                    {
                                        galreLio.iapi_set_portforwarding_rule_edit((GalreLio.port_forwarding_item_obj)data_string);
                                        API_Query_Loading("iapi_set_portforwarding_rule_edit");
                                    }, sPortForwardingEdit);
                                }
                            }
                        }

                        // The id is passed as task state and read at that loop step. A lambda
                        // capturing i instead would read i when it runs, after the loop has moved
                        // on.
                        for (int i = 0; i < PortForwarding_Child_Delete_id.Count; i++)
                        {
                            Task.Factory.StartNew((data_string) =>
                            {
                                int sID = (int)data_string;
                                galreLio.iapi_set_portforwarding_rule_delete(sID);
                                API_Query_Loading("iapi_set_portforwarding_rule_delete");
                            }, PortForwarding_Child_Delete_id[i]);
                        }

                        iChild += PortForwarding_Child_Delete_id.Count; //刪除部分也要加進來
                        Task.Factory.StartNew((data_string) =>
                        {
                            bool sService = (bool)data_string;
                            // The service switch gathered from the rows goes out in its own task,
                            // alongside the rule requests.
                            galreLio.iapi_set_portforwarding_service((bool)data_string);
                            API_Query_Loading("iapi_set_portforwarding_service");
                        }, bServiceSwitch);

                        // The progress is set to iChild only after every task has been started.
                        Set_loadingPercentAutoEnable(iChild);
                        Thread.Sleep(100);
                        // After 100 ms on the calling thread, this re-enters with the tab's name,
                        // which starts the rule fetch. The save tasks are not awaited, so the
                        // fetch can run while they are still in flight.
                        API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding");
                    }
                    catch (System.Exception ex)
                    {
                        // Any exception here hides the overlay and mask. The Sleep and the refresh
                        // re-entry sit inside the try, so they are skipped.
                        Log.LibLogWriter(ex.Message, true);
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }
                }
            }
            //==============================================
            // Advanced Parental control
            //==============================================
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl" ||
                     s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters" ||
                     s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule")
            {
                // The action name only selects this branch. The checked tab radio decides which
                // list is fetched, and with neither checked nothing is fetched.
                if (rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters.IsChecked.Value)
                {
                    Task.Factory.StartNew(() =>
                    {
                        GalreLio.get_parental_obj r_obj = galreLio.iapi_get_parental_devices();
                        if (r_obj.result == return_code.NO_ERROR)
                        {
                            Dispatcher.BeginInvoke(new Action(() => pt_PELRAVELRouter_MainPage_Content_Advenced_Parental_Control_Filters_Get(r_obj)));
                        }
                        API_Query_Loading("iapi_get_parental_devices");
                    });
                }
                else if (rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule.IsChecked.Value)
                {
                    Task.Factory.StartNew(() =>
                    {
                        // The time-schedule list follows the same pattern: a NO_ERROR reply fills
                        // the page through the dispatcher, and the re-entry follows either way.
                        GalreLio.get_timeschedule_obj r_obj = galreLio.iapi_get_timeschedule_devices();
                        if (r_obj.result == return_code.NO_ERROR)
                        {
                            Dispatcher.BeginInvoke(new Action(() => pt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Get(r_obj)));
                        }
                        API_Query_Loading("iapi_get_timeschedule_devices");
                    });
                }
            }

            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Save")
            {
                // The filter save shows the overlay on the calling thread, then sends the switch,
                // each changed row and each deletion in separate tasks.
                gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                // sEnable stays false when neither On nor Off is checked.
                bool sEnable = false;
                if (_child_ParentalControl_Filters.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_On.IsChecked.Value)
                {
                    sEnable = true;
                }
                else if (_child_ParentalControl_Filters.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Off.IsChecked.Value)
                {
                    sEnable = false;
                }
                Task.Factory.StartNew((data_string) =>
                {
                    galreLio.iapi_set_parental_switch((bool)data_string);
                    API_Query_Loading("iapi_set_parental_switch");
                }, sEnable);

                if (_child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent != null)
                {
                    try
                    {
                        if (_child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Count > 0)
                        {
                            // Rows are cast to FENRAVIKRouter_ParentControlFilter_Child. Flag 1
                            // rows are added, flag 2 rows are edited, and others are skipped.
                            foreach (FENRAVIKRouter_ParentControlFilter_Child child in _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children)
                            {
                                if (child.flag == 1)
                                {
                                    GalreLio.parental_item_obj sParental = new GalreLio.parental_item_obj();
                                    // Add and edit requests carry the same fields: the row's MAC,
                                    // its name and its six category switches, read on the calling
                                    // thread.
                                    sParental.mac = child.getMac();
                                    sParental.name = child.getName();
                                    sParental.adult = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Adult_OnOff.IsChecked.Value;
                                    sParental.gamble = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Gamble_OnOff.IsChecked.Value;
                                    sParental.game = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Game_OnOff.IsChecked.Value;
                                    sParental.illegal = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Illegal_OnOff.IsChecked.Value;
                                    sParental.malicious = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Malicious_OnOff.IsChecked.Value;
                                    sParental.violence = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Violence_OnOff.IsChecked.Value;
                                    Task.Factory.StartNew((data_string) =>
                                    {
                                        galreLio.iapi_set_parental_config_add((GalreLio.parental_item_obj)data_string);
                                        API_Query_Loading("iapi_set_parental_config_add");
                                    }, sParental);
                                }
                                else if (child.flag == 2)
                                {
                                    GalreLio.parental_item_obj sParental = new GalreLio.parental_item_obj();
                                    sParental.mac = child.getMac();
                                    sParental.name = child.getName();
                                    sParental.adult = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Adult_OnOff.IsChecked.Value;
                                    sParental.gamble = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Gamble_OnOff.IsChecked.Value;
                                    sParental.game = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Game_OnOff.IsChecked.Value;
                                    sParental.illegal = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Illegal_OnOff.IsChecked.Value;
                                    sParental.malicious = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Malicious_OnOff.IsChecked.Value;
                                    sParental.violence = child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Violence_OnOff.IsChecked.Value;
                                    Task.Factory.StartNew((data_string) =>
                                    {
                                        galreLio.iapi_set_parental_config_edit((GalreLio.parental_item_obj)data_string);
                                        API_Query_Loading("iapi_set_parental_config_edit");
                                    }, sParental);
                                }
                            }
                        }
                        // Deletions come from the child page's MAC list, each MAC passed as task
                        // state at its loop step.
                        for (int i = 0; i < _child_ParentalControl_Filters.ParentalControl_Filters_Child_Delete_mac.Count; i++)
                        {
                            Task.Factory.StartNew((data_string) =>
                            {
                                string sMac = (string)data_string;
                                galreLio.iapi_set_parental_config_delete(sMac);
                                API_Query_Loading("iapi_set_parental_config_delete");
                            }, _child_ParentalControl_Filters.ParentalControl_Filters_Child_Delete_mac[i]);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Unlike the port-forwarding save, a failure here is only logged. The
                        // overlay stays up, and the refresh below still runs because it sits
                        // outside the try.
                        Log.LibLogWriter(ex.Message, true);
                    }
                }
                Thread.Sleep(100);
                // The refresh re-enters with the Filters tab name, which fetches the filter list
                // only if that tab's radio is checked.
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters");
            }

            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Apply")
            {
                // The time-schedule apply follows the filter save: overlay, switch, a per-row add
                // or edit, deletions, then a refresh.
                gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                bool Enable = false;
                if (_child_ParentalControl_TimeSchedule.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_On.IsChecked.Value)
                {
                    Enable = true;
                }
                else if (_child_ParentalControl_TimeSchedule.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Off.IsChecked.Value)
                {
                    Enable = false;
                }
                Task.Factory.StartNew((data_string) =>
                {
                    galreLio.iapi_set_timeschedule_switch((bool)data_string);
                    API_Query_Loading("iapi_set_timeschedule_switch");
                }, Enable);

                if (_child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent != null)
                {
                    try
                    {
                        if (_child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Count > 0)
                        {
                            foreach (FENRAVIKRouter_PC_TimeSchedule_Child child in _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children)
                            {
                                if (child.flag == 1)
                                {
                                    GalreLio.add_timeschedule_obj sTimeSchedule = new GalreLio.add_timeschedule_obj();
                                    sTimeSchedule.mac = child.getMac();
                                    sTimeSchedule.name = child.getName();
                                    // enable comes from getBlockTime, and schedule is copied from
                                    // the row's schedule field.
                                    sTimeSchedule.enable = child.getBlockTime();
                                    sTimeSchedule.schedule = child.schedule;
                                    Task.Factory.StartNew((data_string) =>
                                    {
                                        galreLio.iapi_set_timeschedule_add((GalreLio.add_timeschedule_obj)data_string);
                                        API_Query_Loading("iapi_set_timeschedule_add");
                                    }, sTimeSchedule);
                                }
                                else if (child.flag == 2)
                                {
                                    GalreLio.add_timeschedule_obj sTimeSchedule = new GalreLio.add_timeschedule_obj();
                                    sTimeSchedule.mac = child.getMac();
                                    sTimeSchedule.name = child.getName();
                                    sTimeSchedule.enable = child.getBlockTime();
                                    sTimeSchedule.schedule = child.schedule;
                                    Task.Factory.StartNew((data_string) =>
                                    {
                                        // The edit request reuses the add_timeschedule_obj type;
                                        // only the galreLio method differs.
                                        galreLio.iapi_set_timeschedule_edit((GalreLio.add_timeschedule_obj)data_string);
                                        API_Query_Loading("iapi_set_timeschedule_edit");
                                    }, sTimeSchedule);
                                }
                            }
                        }
                        for (int i = 0; i < _child_ParentalControl_TimeSchedule.TimeSchedule_Child_Delete_mac.Count; i++)
                        {
                            Task.Factory.StartNew((data_string) =>
                            {
                                string sMac = (string)data_string;
                                galreLio.iapi_set_timeschedule_delete(sMac);
                                API_Query_Loading("iapi_set_timeschedule_delete");
                            }, _child_ParentalControl_TimeSchedule.TimeSchedule_Child_Delete_mac[i]);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Log.LibLogWriter(ex.Message, true);
                    }
                }
                Thread.Sleep(100);
                // As with filters, the refresh fetches only if the time-schedule radio is checked.
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule");
            }
            //==============================================
            // Advanced QoS
            //==============================================
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_QoS" ||
                     s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS" ||
                     s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS" ||
                     s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter")
            {
                // The checked QoS tab radio chooses among AI QoS, traditional QoS and bandwidth
                // limiter. The action name only selects the branch.
                if (rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS.IsChecked.Value)
                {
                    Task.Factory.StartNew(() =>
                    {
                        GalreLio.status_result_obj r_obj = galreLio.iapi_get_ai_qos();
                        if (r_obj.result == return_code.NO_ERROR)
                        {
                            // Each QoS fetch posts its screen update only for a NO_ERROR reply,
                            // then re-enters with its own completion name, which matches no
                            // branch.
                            Dispatcher.BeginInvoke(new Action(() => pt_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Get(r_obj)));
                        }
                        API_Query_Loading("iapi_get_ai_qos");
                    });
                }
                else if (rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS.IsChecked.Value)
                {
                    Task.Factory.StartNew(() =>
                    {
                        GalreLio.get_traditional_qos_obj r_obj = galreLio.iapi_get_traditional_qos();
                        if (r_obj.result == return_code.NO_ERROR)
                        {
                            Dispatcher.BeginInvoke(new Action(() => Show_TraditionalQoS_Setting(r_obj)));
                        }
                        API_Query_Loading("iapi_get_traditional_qos");
                    });
                }
                else if (rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter.IsChecked.Value)
                {
                    Task.Factory.StartNew(() =>
                    {
                        GalreLio.get_bandwidth_limiter_obj r_obj = galreLio.iapi_get_bandwidth_limiter();
                        if (r_obj.result == return_code.NO_ERROR)
                        {
                            Dispatcher.BeginInvoke(new Action(() => Show_BandwidthLimiter_Setting(r_obj)));
                        }
                        API_Query_Loading("iapi_get_bandwidth_limiter");
                    });
                }
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Save")
            {
                // iAIMode stays 0 when AI QoS is off or no mode is checked. Otherwise the first
                // checked mode sets a value from 1 to 4.
                int iAIMode = 0;
                if (_child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_On.IsChecked.Value)
                {
                    if (_child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Advenced_QoS_AIQoS_Mode_ai.IsChecked.Value)
                    {
                        iAIMode = 1;
                    }
                    else if (_child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Advenced_QoS_AIQoS_Mode_gaming.IsChecked.Value)
                    {
                        iAIMode = 2;
                    }
                    else if (_child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Advenced_QoS_AIQoS_Mode_streaming.IsChecked.Value)
                    {
                        iAIMode = 3;
                    }
                    else if (_child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Advenced_QoS_AIQoS_Mode_WFH.IsChecked.Value)
                    {
                        iAIMode = 4;
                    }
                }
                Task.Factory.StartNew((data_string) =>
                {
                    galreLio.iapi_set_ai_qos((int)data_string);
                    API_Query_Loading("iapi_set_ai_qos");
                }, iAIMode);
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Save")
            {
                // The traditional QoS save orders its requests. The settings and the per-device
                // changes run as tasks, and activation runs only after all of them have ended.
                gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                Set_loadingEnable();
                GalreLio.set_traditional_qos_obj sTraditionalQoS = new GalreLio.set_traditional_qos_obj();
                if (_child_TraditonalQos_Setting.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_On.IsChecked.Value)
                {
                    sTraditionalQoS.enable = true;
                }
                else if (_child_TraditonalQos_Setting.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Off.IsChecked.Value)
                {
                    sTraditionalQoS.enable = false;
                }
                // The five numbers are converted on the calling thread, outside any try. Text that
                // is not a whole number throws FormatException before any request is sent.
                sTraditionalQoS.upload = Convert.ToInt32(_child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_UploadBandwidth.Text);
                sTraditionalQoS.download = Convert.ToInt32(_child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_DownloadBandwidth.Text);
                sTraditionalQoS.high = Convert.ToInt32(_child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_High_percentage.Text);
                sTraditionalQoS.medium = Convert.ToInt32(_child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Medium_percentage.Text);
                sTraditionalQoS.low = Convert.ToInt32(_child_TraditonalQos_Setting.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Low_percentage.Text);

                // Percent counts the requests for the progress display: 2 for the settings and
                // activation, plus one per new or edited device and one per deletion. Example: one
                // new device, two edited and one deletion give 2 + 3 + 1 = 6.
                int Percent = 2; //qos set 
                if (_child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent != null)
                {
                    try
                    {
                        if (_child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Count > 0)
                        {
                            foreach (FENRAVIKRouter_TraditionalQoS_Child child in _child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children)
                            {
                                if (child.flag == 1 || child.flag == 2)
                                {
                                    Percent++;  //4 add the device setting item
                                }
                            }
                        }
                        Percent = Percent + TraditionalQoS_Child_Delete_mac.Count;
                    }
                    catch (System.Exception ex)
                    {
                        Log.LibLogWriter(ex.Message, true);
                    }
                }
                Set_loadingPercentAutoEnable(Percent);
                // sTasks collects every request task so that the activation task can wait on all
                // of them.
                List<Task> sTasks = new List<Task>();
                sTasks.Add(Task.Factory.StartNew((data_string) =>
                {
                    GalreLio.set_traditional_qos_obj sQoS = (GalreLio.set_traditional_qos_obj)data_string;
                    galreLio.iapi_set_traditional_qos(sQoS);
                    API_Query_Loading("iapi_set_traditional_qos");
                }, sTraditionalQoS));
                // The calling thread is held 100 ms after the settings task starts, before the
                // device tasks are queued.
                Thread.Sleep(100);
                // When the parent grid is null, only the settings request is sent and no
                // activation task starts.
                if (_child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent != null)
                {
                    try
                    {
                        if (_child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Count > 0)
                        {
                            foreach (FENRAVIKRouter_TraditionalQoS_Child child in _child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children)
                            {
                                if (child.flag == 1)
                                {
                                    GalreLio.qos_obj sTraditionadQoS_Child = new GalreLio.qos_obj();
                                    sTraditionadQoS_Child.mac = child.getMac();
                                    sTraditionadQoS_Child.name = child.getName();
                                    // The row's combo index is raised by one. Example: index 0
                                    // sends priority 1 and index 2 sends 3.
                                    sTraditionadQoS_Child.priority = child.getPriority() + 1;//UI cb_index send index + 1
                                    sTasks.Add(Task.Factory.StartNew((data_string) =>
                                    {
                                        galreLio.iapi_set_qos_add((GalreLio.qos_obj)data_string);
                                        API_Query_Loading("iapi_set_qos_add1");
                                    }, sTraditionadQoS_Child));
                                }
                                else if (child.flag == 2)
                                {
                                    GalreLio.qos_obj sTraditionadQoS_Child = new GalreLio.qos_obj();
                                    sTraditionadQoS_Child.mac = child.getMac();
                                    sTraditionadQoS_Child.name = child.getName();
                                    sTraditionadQoS_Child.priority = child.getPriority() + 1;//UI cb_index send index + 1
                                    sTasks.Add(Task.Factory.StartNew((data_string) =>
                                    {
                                        galreLio.iapi_set_qos_update((GalreLio.qos_obj)data_string);
                                        API_Query_Loading("iapi_set_qos_update");
                                    }, sTraditionadQoS_Child));
                                }
                            }
                        }
                        for (int i = 0; i < TraditionalQoS_Child_Delete_mac.Count; i++)
                        {
                            sTasks.Add(Task.Factory.StartNew((data_string) =>
                            {
                                string sMac = (string)data_string;
                                galreLio.iapi_set_qos_delete(sMac);
                                API_Query_Loading("iapi_set_qos_delete");
                            }, TraditionalQoS_Child_Delete_mac[i]));
                        }
                        // The activation task blocks on Task.WaitAll. If any request task ended
                        // with an exception, WaitAll throws AggregateException inside it, and
                        // activation and its re-entry do not run.
                        Task.Factory.StartNew((data_string) =>
                        {
                            Task[] sTaskArray = (Task[])data_string;
                            Task.WaitAll(sTaskArray);
                            galreLio.iapi_set_qos_activation(); //Enable all setting
                            API_Query_Loading("iapi_set_qos_activation");
                        }, sTasks.ToArray());
                    }
                    catch (System.Exception ex)
                    {
                        Log.LibLogWriter(ex.Message, true);
                    }
                }
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Save")
            {
                // The bandwidth limiter save follows the same pattern as the parental saves:
                // overlay, switch, a per-row add or edit, deletions, then a refresh.
                gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                bool Enable = false;
                if (_child_Qos_BandwidthLimiter.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_On.IsChecked.Value)
                {
                    Enable = true;
                }
                else if (_child_Qos_BandwidthLimiter.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_On.IsChecked.Value)
                {
                    Enable = false;
                }
                Task.Factory.StartNew((data_string) =>
                {
                    galreLio.iapi_set_bandwidth_limiter((bool)data_string);
                    API_Query_Loading("iapi_set_bandwidth_limiter");
                }, Enable);

                if (_child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent != null)
                {
                    try
                    {
                        if (_child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count > 0)
                        {
                            foreach (FENRAVIKRouter_BandwidthLimiter_Child child in _child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children)
                            {
                                if (child.flag == 1)
                                {
                                    GalreLio.add_bandwidth_limiter_obj sBandwidthLimiter = new GalreLio.add_bandwidth_limiter_obj();
                                    sBandwidthLimiter.mac = child.getMac();
                                    sBandwidthLimiter.name = child.getName();
                                    // Upload and download limits are sent as the row's getters
                                    // return them, with no conversion here.
                                    sBandwidthLimiter.upload = child.getUploadBandwidth();
                                    sBandwidthLimiter.download = child.getDownloadBandwidth();
                                    Task.Factory.StartNew((data_string) =>
                                    {
                                        galreLio.iapi_set_bandwidth_limiter_add((GalreLio.add_bandwidth_limiter_obj)data_string);
                                        API_Query_Loading("iapi_set_bandwidth_limiter_add");
                                    }, sBandwidthLimiter);
                                }
                                else if (child.flag == 2)
                                {
                                    // Edits use edit_bandwidth_limiter_obj and new rows use
                                    // add_bandwidth_limiter_obj. Both carry the MAC, name, upload
                                    // and download.
                                    GalreLio.edit_bandwidth_limiter_obj sBandwidthLimiter = new GalreLio.edit_bandwidth_limiter_obj();
                                    sBandwidthLimiter.mac = child.getMac();
                                    sBandwidthLimiter.name = child.getName();
                                    sBandwidthLimiter.upload = child.getUploadBandwidth();
                                    sBandwidthLimiter.download = child.getDownloadBandwidth();
                                    Task.Factory.StartNew((data_string) =>
                                    {
                                        galreLio.iapi_set_bandwidth_limiter_edit((GalreLio.edit_bandwidth_limiter_obj)data_string);
                                        API_Query_Loading("iapi_set_bandwidth_limiter_edit");
                                    }, sBandwidthLimiter);
                                }
                            }
                        }
                        for (int i = 0; i < _child_Qos_BandwidthLimiter.BandwidthLimiter_Child_Delete_mac.Count; i++)
                        {
                            Task.Factory.StartNew((data_string) =>
                            {
                                string sMac = (string)data_string;
                                galreLio.iapi_set_bandwidth_limiter_delete(sMac);
                                API_Query_Loading("iapi_set_bandwidth_limiter_delete");
                            }, _child_Qos_BandwidthLimiter.BandwidthLimiter_Child_Delete_mac[i]);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Log.LibLogWriter(ex.Message, true);
                    }
                }
                Thread.Sleep(100);
                // The refresh re-enters the QoS branch, which fetches the limiter only if its tab
                // radio is checked.
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter");
            }
            //==============================================
            // Advanced Administration
            //==============================================
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_Administration" ||
                     s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode" ||
                     s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement" ||
                     s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef" ||
                     s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog")
            {
                // The checked Administration tab radio picks one refresh. Each helper is called
                // with null, and its completion name matches no branch.
                if (rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode.IsChecked.Value)
                {
                    Task.Factory.StartNew(() =>
                    {
                        API_Refresh_OpMode(null);
                        API_Query_Loading("iapi_get_operationmode_setting");
                    });
                }
                else if (rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement.IsChecked.Value)
                {
                    Task.Factory.StartNew(() =>
                    {
                        API_Refresh_AccountInfo(null);
                        API_Query_Loading("iapi_get_system_management_setting");
                    });
                }
                else if (rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef.IsChecked.Value)
                {
                    Task.Factory.StartNew(() =>
                    {
                        API_Refresh_RebootSchedule(null);
                        API_Query_Loading("iapi_get_restore_default");
                    });
                }
                else if (rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog.IsChecked.Value)
                {
                    Task.Factory.StartNew(() =>
                    {
                        API_Cmd_Get_Syslog(null);
                        API_Query_Loading("iapi_get_syslog_setting");
                    });
                }
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Administration_OpMode_Save")
            {
                bool Enable = false;
                // Router mode sends true and AP mode false. With neither checked, false is sent as
                // well.
                if (_child_Administration_OpMode.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_RouterMode.IsChecked.Value)
                {
                    Enable = true;
                }
                else if (_child_Administration_OpMode.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_APMode.IsChecked.Value)
                {
                    Enable = false;
                }
                Task.Factory.StartNew((data_string) =>
                {
                    galreLio.iapi_set_opmode_setting((bool)data_string);
                    API_Query_Loading("iapi_set_operationmode_setting");
                }, Enable);

            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Save")
            {
                // The settings are joined into one "key=value$$" string. Example:
                // "acc=admin$$pass=xyz$$name=Home". The receiving end splits only at a "$$" that
                // starts the next key, so a password holding "$$" is kept whole.
                Task.Factory.StartNew((data_string) =>
                {
                    galreLio.iapi_set_system_management_setting((string)data_string);
                    API_Query_Loading("iapi_set_system_management_setting");
                }, "acc=" + _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Account.Text +
                   "$$pass=" + _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Password.Password +
                   "$$name=" + _child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_DeviceName.Text);
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_LoadDef")
            {
                Task.Factory.StartNew(() =>
                {
                    // The confirmation is requested from the pool thread, and
                    // _child_Popup_ConfirmYesNo is read right after Transfer_ToUI returns. The
                    // default is loaded only if that field holds Yes at that point.
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_Confirm_YesNo);

                    if (_child_Popup_ConfirmYesNo == MessageBoxResult.Yes)
                    {
                        API_Query_Load_Default(null);
                        API_Query_Loading("iapi_set_restore_default");
                        Thread.Sleep(2000);
                    }
                });
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Reboot")
            {
                Task.Factory.StartNew(() =>
                {
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_Confirm_YesNo);
                    // The reboot uses the same confirmation field and re-enters with the
                    // restore-default completion name.
                    if (_child_Popup_ConfirmYesNo == MessageBoxResult.Yes)
                    {
                        API_Cmd_SystemReboot(null);
                        API_Query_Loading("iapi_set_restore_default");
                    }
                });
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Upload")
            {
                GalreLio.get_rebootschedule_object sReboot = new GalreLio.get_rebootschedule_object();

                if (_child_Administration_RestoreDef.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_ScheduleReboot_On.IsChecked.Value)
                {
                    sReboot.enable = true;
                }
                else if (_child_Administration_RestoreDef.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_ScheduleReboot_Off.IsChecked.Value)
                {
                    sReboot.enable = false;
                }

                // The reboot hour is built in 24-hour form from the two combos. Example: AM with
                // HH index 7 gives 7, and PM with HH index 3 gives 15. With neither AM nor PM
                // selected, hour keeps its default.
                if (_child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_AMPM.SelectedIndex == 0)
                {
                    sReboot.hour = _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_HH.SelectedIndex;
                }
                else if (_child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_AMPM.SelectedIndex == 1)
                {
                    sReboot.hour = _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_HH.SelectedIndex + 12;
                }

                sReboot.minute = _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_mm.SelectedIndex;
                // Example: Repeat index 0 sends mode 1 and index 2 sends mode 3. The weekday goes
                // out as the raw index.
                sReboot.mode = _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_Repeat.SelectedIndex + 1; //025.03.10 arr 0:once..... fw sub 1
                sReboot.weekday = _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_WeekDay.SelectedIndex;
                // Example: month-day index 0 sends day 1 and index 30 sends day 31.
                sReboot.monthday = _child_Administration_RestoreDef.cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_MounthDay.SelectedIndex + 1; //pop item 0~30 

                Task.Factory.StartNew((data_string) =>
                {
                    galreLio.iapi_set_schedule_reboot((GalreLio.get_rebootschedule_object)data_string);
                    API_Query_Loading("iapi_set_schedule_reboot");
                }, sReboot);
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Export")
            {
                Task.Factory.StartNew(() =>
                {
                    galreLio.iapi_restore_backup();
                    API_Query_Loading("iapi_restore_backup");
                });
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Select")
            {
                // The restore starts only when the path names an existing file. Otherwise the
                // click does nothing.
                if (File.Exists(_child_Administration_RestoreDef.tb_import_path.Text))
                {
                    Task.Factory.StartNew((data_string) =>
                    {
                        string sPath = (string)data_string;
                        galreLio.iapi_restore_restore(sPath);
                        API_Query_Loading("iapi_restore_restore");

                        Thread.Sleep(1000);
                        if (_child_wait_for_reboot == null)
                        {
                            _child_wait_for_reboot = new FENRAVIKRouter_Pop_waitforreboot(this);
                            gr_PELRAVELRouter_Main_Pop_Banner.Children.Add(_child_wait_for_reboot);
                        }

                    }, _child_Administration_RestoreDef.tb_import_path.Text);
                }
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Apply")
            {
                GalreLio.get_syslog_object sSyslog = new GalreLio.get_syslog_object();

                // Syslog is enabled only when On is checked. The target address is sent as typed.
                if (_child_Administration_SystemLog.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_On.IsChecked.Value)
                {
                    sSyslog.enable = true;
                }
                else if (_child_Administration_SystemLog.ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Off.IsChecked.Value)
                {
                    sSyslog.enable = false;
                }

                sSyslog.ip = _child_Administration_SystemLog.tbx_PELRAVELRouter_MainPage_Content_Administration_SystemLog_SysLogIp.Text;

                Task.Factory.StartNew((data_string) =>
                {
                    galreLio.iapi_set_syslog_setting((GalreLio.get_syslog_object)data_string);
                    API_Query_Loading("iapi_set_syslog_setting");
                }, sSyslog);
            }
            //==============================================
            // Advanced Network Tools
            //==============================================
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_NetworkTools" ||
                     s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network" ||
                     s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless")
            {
                if (rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network.IsChecked.Value)
                {
                    // With the Network tab checked, this branch sets a cancel flag for the
                    // selected tool. Index 0 sets bCancelPing, and index 1 sets bCancelTraceroute,
                    // which the traceroute loop below tests on each pass.
                    if (_child_NetworkTools_Networks.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method.SelectedIndex == 0)
                    {
                        bCancelPing = true;
                    }
                    else if (_child_NetworkTools_Networks.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method.SelectedIndex == 1)
                    {
                        bCancelTraceroute = true;
                    }
                }
                else if (rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless.IsChecked.Value)
                {
                    // The band combo maps to a band number. Example: index 1 sends 5. With no
                    // selection, -1 is sent as it is.
                    int iBand = -1;
                    if (_child_NetworkTools_Wireless.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band.SelectedIndex == 0)
                    {
                        iBand = 2;
                    }
                    else if (_child_NetworkTools_Wireless.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band.SelectedIndex == 1)
                    {
                        iBand = 5;
                    }
                    else if (_child_NetworkTools_Wireless.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band.SelectedIndex == 2) //025.03.19 18:36 request to show 5.2 GHz for 6G
                    {
                        iBand = 6;
                    }

                    Task.Factory.StartNew((data_string) =>
                    {
                        int sBand = (int)data_string;
                        galreLio.iapi_set_networktools_wireless_tools(sBand);
                        API_Query_Loading("iapi_set_networktools_wireless_tools");
                    }, iBand);
                }
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_NetworkTools_Ping")
            {
                if (_child_NetworkTools_Networks.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method.SelectedIndex == 0)
                {
                    // Ping runs only when the method combo is on ping. Size and count are
                    // converted on the calling thread and throw FormatException on text that is
                    // not numeric.
                    GalreLio.set_ping_obj req = new GalreLio.set_ping_obj();
                    req.ip = _child_NetworkTools_Networks.tbx_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_IP.Text;
                    req.size = Convert.ToInt32(_child_NetworkTools_Networks.tbx_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_PKG.Text);
                    req.count = Convert.ToInt32(_child_NetworkTools_Networks.tbx_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_Num.Text);
                    Task.Factory.StartNew((data_string) =>
                    {
                        GalreLio.set_ping_obj sPing = (GalreLio.set_ping_obj)data_string;
                        string ping_result = galreLio.iapi_set_networktools_ping(sPing);

                        ping_result = galreLio.iapi_set_networktools_ping(sPing);

                        // The result text is posted to the dispatcher, because the pool thread
                        // cannot set the result box directly.
                        App.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_result.Text = ping_result;
                        }));
                        API_Query_Loading("iapi_set_networktools_ping");
                    }, req);
                }
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute")
            {
                if (_child_NetworkTools_Networks.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method.SelectedIndex == 1)
                {
                    Task.Factory.StartNew((data_string) =>
                    {
                        int result, hop;
                        // The flag is cleared when the trace starts, so a cancel made before this
                        // point has no effect on the new trace.
                        bCancelTraceroute = false;
                        string sIpAddress = (string)data_string;
                        galreLio.iapi_set_networktools_trace_route_action(sIpAddress, true, out result, out hop);
                        // Polling continues while the router reports result 0, no cancel is set,
                        // and the hop count is below 255. Example: hops 1, 2 and 3 each end in a
                        // 300 ms pause. A non-zero result or hop 255 sends the stop action and
                        // ends the loop.
                        while ((result == 0) && !bCancelTraceroute && hop < 255)
                        {
                            galreLio.iapi_set_networktools_trace_route_action_status(out result);
                            galreLio.iapi_get_networktools_trace_route_action_status(out hop);
                            // The queued action reads hop when it runs, so the box can show a
                            // later hop than the one just polled.
                            App.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_turn1.Text = Convert.ToString(hop);
                            }));
                            if (result == 0)
                            {
                                if (hop == 255)
                                {
                                    galreLio.iapi_set_networktools_stop_trace_action();
                                    bCancelTraceroute = true;
                                }
                                else
                                    Thread.Sleep(300);
                            }
                            else
                            {
                                galreLio.iapi_set_networktools_stop_trace_action();
                                bCancelTraceroute = true;
                            }
                        }
                        // The full trace text is fetched once after the loop, however the loop
                        // ended.
                        string traceResult = galreLio.iapi_get_networktools_trace_route();
                        App.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            _child_NetworkTools_Networks.tb_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute_result.Text = traceResult;
                        }));
                        API_Query_Loading("iapi_get_networktools_trace_route");
                    }, _child_NetworkTools_Networks.tbx_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute_Target.Text);
                }
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_NetworkTools_Nslookup")
            {
                if (_child_NetworkTools_Networks.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method.SelectedIndex == 2)
                {
                    // nslookup runs only with method index 2 and sends the option box's text as
                    // read at the click.
                    Task.Factory.StartNew((data_string) =>
                    {
                        string ipAddress = (string)data_string;
                        galreLio.iapi_set_networktools_nslookup(ipAddress);
                        API_Query_Loading("iapi_set_networktools_nslookup");
                    }, _child_NetworkTools_Networks.tbx_PELRAVELRouter_MainPage_Content_NetworkTools_Nslookup_Option.Text);
                }
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat")
            {
                if (_child_NetworkTools_Networks.cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method.SelectedIndex == 3)
                {
                    // netstat runs only with method index 3 and takes no input from the page.
                    Task.Factory.StartNew(() =>
                    {
                        galreLio.iapi_set_networktools_netstat();
                        API_Query_Loading("iapi_set_networktools_netstat");
                    });
                }
            }
            //==============================================
            // Firmware upgrade
            //==============================================
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_FirmwareUpgrade" ||
                     s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW" ||
                     s_action_name == "rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online")
            {
                // Choosing the FW tab clears the chosen path and shows the no-file text. The
                // Online tab clears the version box and asks the router to check for a new
                // version.
                if (rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_FW.IsChecked.Value)
                {
                    tb_Firmware_path.Text = "";
                    tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_file.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_FirmwareUpgrade_NoFile");
                }
                else if (rb_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade_Online.IsChecked.Value)
                {
                    tb_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_version.Text = "";
                    Task.Factory.StartNew(() =>
                    {
                        // The update choice goes to the router as the string "0".
                        string sUpdatechoice = "0";
                        galreLio.iapi_firmware_upgrade_check_new(sUpdatechoice);
                        API_Query_Loading("iapi_firmware_upgrade_check_new");
                    });
                }
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Upload")
            {
                // Local upload starts only when the path names an existing file.
                if (File.Exists(tb_Firmware_path.Text))
                {
                    Task.Factory.StartNew((data_string) =>
                    {
                        string sFilepath = (string)data_string;
                        galreLio.iapi_firmware_upgrage_upload_local(sFilepath);
                        API_Query_Loading("iapi_firmware_upgrage_upload_local");
                    }, tb_Firmware_path.Text);
                }
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Check")
            {
                Task.Factory.StartNew(() =>
                {
                    // The upgrade process is started with a confirm value of 1.
                    int sConfirm = 1;
                    galreLio.iapi_firmware_upgrade_upgrade_process(sConfirm);
                    API_Query_Loading("iapi_firmware_upgrade_upgrade_process");
                });
            }
            else if (s_action_name == "bt_PELRAVELRouter_MainPage_Content_FirmwareUpgrade_Online_Upload")
            {
                Task.Factory.StartNew((data_string) =>
                {
                    // The online upload passes tb_Firmware_path, read on the calling thread, and
                    // does not check that the file exists.
                    galreLio.iapi_firmware_upgrage_upload_local((string)data_string);
                    API_Query_Loading("iapi_firmware_upgrage_upload_local");
                }, tb_Firmware_path.Text);
            }
            else if (s_action_name == "ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS_Check")
            {
                Task.Factory.StartNew(() =>
                {
                    // With a connected mesh node, the multi-device op mode is set first, and
                    // traffic optimization follows after 500 ms. Otherwise traffic optimization is
                    // set at once. selectedIQOSmode is read when the task runs.
                    if (meshNodeStatus == "Connected")
                    {
                        galreLio.setMultiDevOpmode(0, false);
                        Thread.Sleep(500);
                        galreLio.setTrafficOptimization(false, selectedIQOSmode);
                    }
                    else
                        galreLio.setTrafficOptimization(false, selectedIQOSmode);

                    Thread.Sleep(100);
                    API_Query_Loading("setTrafficOptimization");
                });
            }
            else if (s_action_name == "bt_PELRAVELRouter_StatusScanInfo_Edit_Click")
            {
                Task.Factory.StartNew((data_string) =>
                {
                    // The rename data was built on the calling thread by
                    // set_StatusScanInfo_EditData.
                    GalreLio.StatusScanInfo_EditData sRename = (GalreLio.StatusScanInfo_EditData)data_string;
                    galreLio.setDeviceRename(sRename);
                    API_Query_Loading("setDeviceRename");
                }, set_StatusScanInfo_EditData());
            }
            else if (s_action_name == "rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status")
            {
                Task.Factory.StartNew(() =>
                {
                    galreLio.iapi_get_status();
                    API_Query_Loading("iapi_get_status");
                });
            }
            else if(s_action_name == "rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connect_Click")
            {
                // Both timers stop on the calling thread, and nothing in this branch restarts
                // them.
                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                Task.Factory.StartNew((data_string) =>
                {
                    string sDisConnect = (string)data_string;
                    // The state from getAPIconnectData sets the order. "Yes" disconnects first and
                    // waits five seconds, and any other value connects right away. No completion
                    // re-entry follows.
                    if (sDisConnect == "Yes")
                    {
                        galreLio.iapi_disconnect();
                        Thread.Sleep(5000);
                    }

                    galreLio.iapi_status_connect();
                }, _child_Dashboard.getAPIconnectData());
            }
            else if (s_action_name == "rb_PELRAVELRouter_MainPage_Dashboard_Device_Status")
            {
                Task.Factory.StartNew(() =>
                {
                    // The device-status tab reloads the Wi-Fi device list, then re-enters with a
                    // name that matches no branch.
                    galreLio.getPELRAVELRouterWiFiDeviceList();
                    API_Query_Loading("getPELRAVELRouterWiFiDeviceList");
                });
            }
        }
        #endregion
    }
}
