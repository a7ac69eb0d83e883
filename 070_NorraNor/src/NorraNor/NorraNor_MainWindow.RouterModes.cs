/*
 * Switches the router between operating modes, reads its status and traditional QoS settings, and
 * turns off the PELRAVEL first feature, showing a loading overlay and a pop-window mask while each
 * request runs. Each worker method follows one pattern. It queues the overlay on the dispatcher,
 * calls galreLio synchronously and blocks with Thread.Sleep for any countdown the router returns.
 * Mode changes then record the new mode in mode_index, and the finally block queues the overlay's
 * removal. A failed router result, except a failed QoS read, becomes an exception that is logged
 * and answered by a queued Logout(false). All UI work from these methods goes through
 * Dispatcher.BeginInvoke, so it runs later on the UI thread in the order it was queued.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;

namespace NorraNor
{
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Puts the dashboard into its wired-clients view. It selects the wired radio button, shows
        /// only the wired list of the three device lists, hides both status panels and disables
        /// their radio buttons so they cannot be picked. It sets controls directly rather than
        /// through the dispatcher, so it must run on the UI thread.
        /// </summary>
        private void Show_Dashboard_Wired_Clients_List()
        {
            _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients.IsChecked = true;
            _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wired_Clients_list.Visibility = Visibility.Visible;
            _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients_list.Visibility = Visibility.Collapsed;
            _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_USB_Device_list.Visibility = Visibility.Collapsed;

            _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Status.Visibility = Visibility.Collapsed;
            _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Internet_Status.Visibility = Visibility.Collapsed;
            _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status.IsEnabled = false;
            _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Device_Status.IsEnabled = false;
            // The wired and wireless subtitles get the same resource string. TryFindResource
            // returns null when the key is missing, so a missing key leaves Text null instead of
            // throwing.
            _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Device_Wired_Clients_list_subTitle_Block.Text = (string)TryFindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Block");
            _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Device_Wireless_Clients_list_subTitle_Block.Text = (string)TryFindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Block");
        }

        /// <summary>
        /// Logs out with false, the same argument that every failure path in this file passes to
        /// Logout.
        /// </summary>
        private void Logout_After_Query()
        {
            Logout(false);
        }

        /// <summary>
        /// Unlike the workers below, this collapses the overlay and hides the mask directly instead
        /// of through the dispatcher. It therefore has to be called on the UI thread, because WPF
        /// controls throw InvalidOperationException when touched from another thread.
        /// </summary>
        private void Hide_Loading()
        {
            gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Reads the router status and then the PELRAVEL first settings, handing each successful
        /// result to its Apply method on the UI thread. Both reads run synchronously on the calling
        /// thread and together take two full round trips to the router.
        /// </summary>
        private void Query_Router_Status()
        {
            try
            {
                // The show is queued, not run inline. If this method ran on the UI thread itself,
                // the show would run only after the method returned, right before the hide that
                // finally queues, so the overlay would never be seen.
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                // The status is applied only if the PELRAVEL first query is also reached; a failure
                // in the second query still logs the user out, even though the status was already
                // queued for the UI.
                var r_status_obj = galreLio.cmd_get_status();
                // A result of 0 counts as success. Any other value throws straight into the catch,
                // so the PELRAVEL first read is never attempted.
                if (r_status_obj.result == 0)
                {
                    // The lambda captures r_status_obj, so Apply_Router_Status gets this response
                    // even though it runs later on the UI thread.
                    Dispatcher.BeginInvoke((Action)(() => Apply_Router_Status(r_status_obj)));
                }
                else
                {
                    throw new Exception("cmd_get_status failed!");
                }

                // Reached only after the status read succeeded. An exception thrown by the
                // galreLio call itself lands in the same catch as a nonzero result.
                var r_obj = galreLio.cmd_get_pelravel_first();
                if (r_obj.result == 0)
                {
                    Dispatcher.BeginInvoke((Action)(() => Apply_PELRAVEL_First(r_obj)));
                }
                else
                {
                    throw new Exception("cmd_get_pelravel_first failed!");
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is written, not ex.Message, so text such as "cmd_get_status
                // failed!" does not appear in the log.
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                // Logout is queued rather than called because the catch runs on the calling
                // thread. An exception thrown inside any queued lambda is raised on the UI thread
                // and is not caught by this try.
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    Logout(false);
                }));
            }
            finally
            {
                // The finally runs on success and failure alike. On failure, this hide is queued
                // after the Logout above, so the dispatcher runs Logout first.
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }));
            }
        }

        /// <summary>
        /// Asks the router to switch to mode 1 and waits out the countdown it returns before
        /// recording mode_index = 1. Change_Mode_2, 3 and 4 repeat this body with only the mode
        /// number changed.
        /// </summary>
        private void Change_Mode_1()
        {
            try
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    // Set_loadingEnable runs in the same queued action as the overlay show and
                    // just before it.
                    Set_loadingEnable();
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                // This call blocks the calling thread. The result carries a status code and a
                // countdown, which the code below treats as seconds.
                GalreLio.default_result_obj r_obj = galreLio.cmd_change_mode(1);
                if (r_obj.result == 0)
                {
                    // A nonzero countdown goes to Set_loadingPercent with 0, 100 and false, and
                    // then the thread sleeps that many seconds. For example, a countdown of 20
                    // gives Thread.Sleep(20000), a 20-second block. A countdown of 0 skips both
                    // the progress call and the sleep.
                    if (r_obj.countdown != 0)
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            Set_loadingPercent(r_obj.countdown, 0, 100, false);
                        }));
                        // The sleep holds this thread only. The queued progress update can run on
                        // the UI thread meanwhile, as long as this method is not on the UI thread.
                        Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_change_mode failed!");
                }
                // Set only after a successful change. Any failure enters the catch before this
                // line, so mode_index keeps its previous value.
                mode_index = 1;
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    Logout(false);
                }));
            }
            finally
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    // Init_loadingPercent follows the hide in the same queued action, so it runs
                    // on the UI thread after the overlay is collapsed.
                    Init_loadingPercent();
                }));
            }
        }

        /// <summary>
        /// Same sequence as Change_Mode_1 but sends mode 2. On success mode_index becomes 2.
        /// </summary>
        private void Change_Mode_2()
        {
            try
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    Set_loadingEnable();
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                GalreLio.default_result_obj r_obj = galreLio.cmd_change_mode(2);
                if (r_obj.result == 0)
                {
                    if (r_obj.countdown != 0)
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            Set_loadingPercent(r_obj.countdown, 0, 100, false);
                        }));
                        Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_change_mode failed!");
                }
                // Reached only when the router returned 0 and any countdown has elapsed.
                mode_index = 2;
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    Logout(false);
                }));
            }
            finally
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Init_loadingPercent();
                }));
            }
        }

        /// <summary>
        /// Same sequence as Change_Mode_1 but sends mode 3. On success mode_index becomes 3.
        /// </summary>
        private void Change_Mode_3()
        {
            try
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    Set_loadingEnable();
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                GalreLio.default_result_obj r_obj = galreLio.cmd_change_mode(3);
                if (r_obj.result == 0)
                {
                    if (r_obj.countdown != 0)
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            Set_loadingPercent(r_obj.countdown, 0, 100, false);
                        }));
                        Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_change_mode failed!");
                }
                // Reached only when the router returned 0 and any countdown has elapsed.
                mode_index = 3;
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    Logout(false);
                }));
            }
            finally
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Init_loadingPercent();
                }));
            }
        }

        /// <summary>
        /// Same sequence as Change_Mode_1 but sends mode 4. On success mode_index becomes 4.
        /// </summary>
        private void Change_Mode_4()
        {
            try
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    Set_loadingEnable();
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                GalreLio.default_result_obj r_obj = galreLio.cmd_change_mode(4);
                if (r_obj.result == 0)
                {
                    if (r_obj.countdown != 0)
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            Set_loadingPercent(r_obj.countdown, 0, 100, false);
                        }));
                        Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_change_mode failed!");
                }
                // Reached only when the router returned 0 and any countdown has elapsed.
                mode_index = 4;
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    Logout(false);
                }));
            }
            finally
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Init_loadingPercent();
                }));
            }
        }

        /// <summary>
        /// Reads the traditional QoS bandwidth and branches on it. When upload and download are
        /// both 0, it opens the Game Boost page with the QoS settings popup. Otherwise it switches
        /// the router to mode 5, but only when s_action_name is the dashboard QoS checkbox name. A
        /// nonzero qos_obj.result takes neither branch and does not log out.
        /// </summary>
        private void Query_Traditional_QoS(string s_action_name)
        {
            try
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    Set_loadingEnable();
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                GalreLio.get_traditional_qos_obj qos_obj = galreLio.cmd_get_traditional_qos();
                if (qos_obj.result == 0)
                {
                    // Only the case where both values are 0 opens the popup. A 0 in just one of
                    // them falls through to the mode-5 branch.
                    if (qos_obj.upload == 0 && qos_obj.download == 0)
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            // Checks the Game Center menu and the Game Boost submenu.
                            // MenuDisplayLogic and CollapsedAllMainPageContent then run before the
                            // Game Boost page is made visible.
                            ch_PELRAVELRouter_MainPage_Menu_GameCenter.IsChecked = true;
                            ch_PELRAVELRouter_MainPage_Sub_Menu_GameBoost.IsChecked = true;

                            MenuDisplayLogic();
                            CollapsedAllMainPageContent();

                            // The Game Boost page is created and added to the content area on the
                            // first call only, and later calls reuse the same instance.
                            if (_child_GameBoost == null)
                            {
                                _child_GameBoost = new FENRAVIKRouter_GameCenter_GameBoost(this);
                                gr_PELRAVELRouter_MainPage_Content_area.Children.Add(_child_GameBoost);
                            }
                            _child_GameBoost.gr_PELRAVELRouter_MainPage_Content_GameBoost.Visibility = Visibility.Visible;

                            // Both status timers are stopped before the popup is shown. Nothing in
                            // this method restarts them.
                            t_RouterStatus.Stop();
                            t_DeviceConnectionStatus.Stop();

                            // The popup is created once and added to the main page grid at row 0,
                            // column 0, spanning 4 columns and 2 rows.
                            if (_child_TraditonalQos_Setting == null)
                            {
                                _child_TraditonalQos_Setting = new FENRAVIKRouter_TraditonalQos_Setting_Popup(this);
                                gr_PELRAVELRouter_MainPage.Children.Add(_child_TraditonalQos_Setting);
                                Grid.SetColumn(_child_TraditonalQos_Setting, 0);
                                Grid.SetRow(_child_TraditonalQos_Setting, 0);
                                Grid.SetColumnSpan(_child_TraditonalQos_Setting, 4);
                                Grid.SetRowSpan(_child_TraditonalQos_Setting, 2);
                            }

                            // FindResource throws if a key is missing. Because this runs inside a
                            // queued lambda, that exception surfaces on the UI thread, not in this
                            // method's catch.
                            _child_TraditonalQos_Setting.tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_sub_content_title_UploadBandwidth.Text = (string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_UploadBandwidth");
                            _child_TraditonalQos_Setting.tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_sub_content_title_DownloadBandwidth.Text = (string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_DownloadBandwidth");
                            _child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_TraditionalQos_Setting_Popup.Visibility = Visibility.Visible;
                            // This show is queued before the hide in finally, so the dispatcher
                            // runs this show first and the finally's hide after it.
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        }));
                        // Called on the calling thread right after the popup action is queued,
                        // possibly before that action has run.
                        API_Query_Loading("ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS_Check");
                    }
                    else if (s_action_name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS")
                    {
                        // Mode 5 gets the same countdown handling as the Change_Mode methods:
                        // progress with 0, 100 and false, then a sleep of countdown seconds.
                        GalreLio.default_result_obj r_obj = galreLio.cmd_change_mode(5);
                        if (r_obj.result == 0)
                        {
                            if (r_obj.countdown != 0)
                            {
                                Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    Set_loadingPercent(r_obj.countdown, 0, 100, false);
                                }));
                                Thread.Sleep(1000 * r_obj.countdown);
                            }
                        }
                        else
                        {
                            throw new Exception("cmd_change_mode failed!");
                        }
                        // Reached only when the mode change succeeded. Any failure leaves
                        // mode_index unchanged and logs out.
                        mode_index = 5;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    Logout(false);
                }));
            }
            finally
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Init_loadingPercent();
                }));
            }
        }

        /// <summary>
        /// Switches to mode 0 with the same pattern as Change_Mode_1. The countdown is tested with
        /// &gt; 0, so both zero and negative values skip the progress call and the sleep.
        /// </summary>
        private void Change_Mode_0()
        {
            try
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    Set_loadingEnable();
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                GalreLio.default_result_obj r_obj = galreLio.cmd_change_mode(0);
                if (r_obj.result == 0)
                {
                    if (r_obj.countdown > 0)
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            Set_loadingPercent(r_obj.countdown, 0, 100, false);
                        }));
                        Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_change_mode failed!");
                }
                // Set only after the router accepted mode 0 and any countdown has elapsed.
                mode_index = 0;
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    Logout(false);
                }));
            }
            finally
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Init_loadingPercent();
                }));
            }
        }

        /// <summary>
        /// The argument must be a GalreLio.get_pelravel_first_obj; any other type makes the
        /// cast throw, and the user is logged out.
        /// </summary>
        private void Disable_PELRAVEL_First_Mode_0(object o)
        {
            // Turns off PELRAVEL first in three router stages: switch to mode 0, disable the
            // feature, then delete each stored rule one at a time. Each stage waits out its own
            // countdown before the next starts, and any failed stage stops the rest.
            try
            {
                GalreLio.get_pelravel_first_obj pelravel_first_obj = (GalreLio.get_pelravel_first_obj)o;
                // One plus one per rule. A rule list of 3 gives step_count 4, and a null list
                // leaves it at 1. Set_loadingPercentAutoEnable is called here on the calling
                // thread, not through the dispatcher.
                int step_count = 1;
                if (pelravel_first_obj.rule != null)
                {
                    step_count += pelravel_first_obj.rule.Count;
                }
                Set_loadingPercentAutoEnable(step_count);

                GalreLio.default_result_obj r_obj = galreLio.cmd_change_mode(0);
                if (r_obj.result == 0)
                {
                    if (r_obj.countdown > 0)
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            // The progress calls in this method pass true as the last argument,
                            // where the Change_Mode methods pass false.
                            Set_loadingPercent(r_obj.countdown, 0, 100, true);
                        }));
                        Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_change_mode failed!");
                }
                // mode_index is set to 0 here, matching the mode sent to the router.
                mode_index = 0;

                // Sent with false, and only after the mode change succeeded and its countdown
                // elapsed.
                GalreLio.default_result_obj r_msifirst_obj = galreLio.cmd_enable_pelravel_first(false);
                if (r_msifirst_obj.result == 0)
                {
                    if (r_msifirst_obj.countdown > 0)
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            Set_loadingPercent(r_msifirst_obj.countdown, 0, 100, true);
                        }));
                        Thread.Sleep(1000 * r_msifirst_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_enable_pelravel_first failed!");
                }

                // Deletions run in list order, each blocking for its own countdown. The first
                // failed deletion throws, so the rules before it stay deleted and the ones after
                // it are left alone.
                if (pelravel_first_obj.rule != null)
                {
                    for (int i = 0; i < pelravel_first_obj.rule.Count; i++)
                    {
                        GalreLio.default_result_obj r_msifirst_dele_obj = galreLio.cmd_delete_pelravel_first(pelravel_first_obj.rule[i]);
                        if (r_msifirst_dele_obj.result == 0)
                        {
                            // This test is != 0, while the two earlier stages test > 0.
                            if (r_msifirst_dele_obj.countdown != 0)
                            {
                                Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    Set_loadingPercent(r_msifirst_dele_obj.countdown, 0, 100, true);
                                }));
                                Thread.Sleep(1000 * r_msifirst_dele_obj.countdown);
                            }
                        }
                        else
                        {
                            throw new Exception("cmd_delete_pelravel_first failed!");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    Logout(false);
                }));
            }
            finally
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Init_loadingPercent();
                }));
            }
        }

        /// <summary>
        /// Same three stages as Disable_PELRAVEL_First_Mode_0, but switches to mode 1, and it first
        /// queues Set_loadingEnable, the overlay and the mask.
        /// </summary>
        private void Disable_PELRAVEL_First_Mode_1(object o)
        {
            try
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    Set_loadingEnable();
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                // The cast runs inside the try, so an argument of the wrong type is logged and
                // leads to Logout.
                GalreLio.get_pelravel_first_obj pelravel_first_obj = (GalreLio.get_pelravel_first_obj)o;
                int step_count = 1;
                if (pelravel_first_obj.rule != null)
                {
                    step_count += pelravel_first_obj.rule.Count;
                }
                Set_loadingPercentAutoEnable(step_count);

                GalreLio.default_result_obj r_obj = galreLio.cmd_change_mode(1);
                if (r_obj.result == 0)
                {
                    if (r_obj.countdown > 0)
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            // The mode-change progress call here passes 0, 50 and false. The later
                            // stages in this method pass 0, 100 and true.
                            Set_loadingPercent(r_obj.countdown, 0, 50, false);
                        }));
                        Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_change_mode failed!");
                }
                // Recorded before the feature is disabled. If a later stage fails, mode_index
                // stays 1 even though the method logs out.
                mode_index = 1;

                GalreLio.default_result_obj r_msifirst_obj = galreLio.cmd_enable_pelravel_first(false);
                if (r_msifirst_obj.result == 0)
                {
                    if (r_msifirst_obj.countdown > 0)
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            Set_loadingPercent(r_msifirst_obj.countdown, 0, 100, true);
                        }));
                        Thread.Sleep(1000 * r_msifirst_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_enable_pelravel_first failed!");
                }

                List<Task> tasks = new List<Task>();
                if (pelravel_first_obj.rule != null)
                {
                    for (int i = 0; i < pelravel_first_obj.rule.Count; i++)
                    {
                        // Each rule is sent exactly as stored in the list. A null or empty list
                        // sends no deletion.
                        GalreLio.default_result_obj r_msifirst_dele_obj = galreLio.cmd_delete_pelravel_first(pelravel_first_obj.rule[i]);
                        if (r_msifirst_dele_obj.result == 0)
                        {
                            if (r_msifirst_dele_obj.countdown != 0)
                            {
                                Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    Set_loadingPercent(r_msifirst_dele_obj.countdown, 0, 100, true);
                                }));
                                Thread.Sleep(1000 * r_msifirst_dele_obj.countdown);
                            }
                        }
                        else
                        {
                            throw new Exception("cmd_delete_pelravel_first failed!");
                        }
                    }
                }

                Task.Factory.StartNew((object xo) =>
                {
                    Task.WhenAll((Task[])xo).Wait();
                }, tasks.ToArray());
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    Logout(false);
                }));
            }
            finally
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Init_loadingPercent();
                }));
            }
        }

        /// <summary>
        /// Same three stages as Disable_PELRAVEL_First_Mode_1, but switches to mode 2. Every
        /// progress call here passes 0, 100 and true.
        /// </summary>
        private void Disable_PELRAVEL_First_Mode_2(object o)
        {
            try
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    Set_loadingEnable();
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                GalreLio.get_pelravel_first_obj pelravel_first_obj = (GalreLio.get_pelravel_first_obj)o;
                int step_count = 1;
                if (pelravel_first_obj.rule != null)
                {
                    step_count += pelravel_first_obj.rule.Count;
                }
                // Step count is one plus the rule count. For example, 2 rules give 3.
                Set_loadingPercentAutoEnable(step_count);

                GalreLio.default_result_obj r_obj = galreLio.cmd_change_mode(2);
                if (r_obj.result == 0)
                {
                    if (r_obj.countdown > 0)
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            Set_loadingPercent(r_obj.countdown, 0, 100, true);
                        }));
                        Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_change_mode failed!");
                }
                // Recorded before the feature is disabled. If a later stage fails, mode_index
                // stays 2 even though the method logs out.
                mode_index = 2;

                GalreLio.default_result_obj r_msifirst_obj = galreLio.cmd_enable_pelravel_first(false);
                if (r_msifirst_obj.result == 0)
                {
                    if (r_msifirst_obj.countdown > 0)
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            Set_loadingPercent(r_msifirst_obj.countdown, 0, 100, true);
                        }));
                        Thread.Sleep(1000 * r_msifirst_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_enable_pelravel_first failed!");
                }

                List<Task> tasks = new List<Task>();
                if (pelravel_first_obj.rule != null)
                {
                    for (int i = 0; i < pelravel_first_obj.rule.Count; i++)
                    {
                        // The first failed deletion throws and ends the loop, so the rules before
                        // it stay deleted.
                        GalreLio.default_result_obj r_msifirst_dele_obj = galreLio.cmd_delete_pelravel_first(pelravel_first_obj.rule[i]);
                        if (r_msifirst_dele_obj.result == 0)
                        {
                            if (r_msifirst_dele_obj.countdown != 0)
                            {
                                Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    Set_loadingPercent(r_msifirst_dele_obj.countdown, 0, 100, true);
                                }));
                                Thread.Sleep(1000 * r_msifirst_dele_obj.countdown);
                            }
                        }
                        else
                        {
                            throw new Exception("cmd_delete_pelravel_first failed!");
                        }
                    }
                }

                Task.Factory.StartNew((object xo) =>
                {
                    Task.WhenAll((Task[])xo).Wait();
                }, tasks.ToArray());
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    Logout(false);
                }));
            }
            finally
            {
                // As in the other methods here, this cleanup collapses the loading grid and hides
                // the pop-window mask shown when the method began.
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Init_loadingPercent();
                }));
            }
        }
    }
}
