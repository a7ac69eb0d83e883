/*
 * Applies QoS modes, wireless settings, device renames and first-run wizard answers to the router
 * through galreLio, and loads wireless settings back into child views. Most methods follow the
 * same path. They queue the loading overlay on the dispatcher, send one or more galreLio commands,
 * and throw when a result is not GalreLio.ERROR_NO_ERROR. They then wait out any countdown the
 * router returns and queue UI refreshes. Any exception is logged and queued as Logout(), and
 * finally queues hiding of the overlay. Shared state written here includes mode_index,
 * wifischedule_rule and isFirstWizrad, while just_redirectPage builds and shows the game boost
 * page with the QoS settings popup over it.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace UC_Dynamic
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        #region main just page
        /// <summary>
        /// Switches the view to the game boost page under the game center menu and opens the
        /// traditional QoS settings popup. Each child control is created only on the first call and
        /// kept in its field, so later calls reuse the same instance instead of adding more
        /// children to the grids.
        /// </summary>
        private void just_redirectPage()
        {
            ch_PELRAVELRouter_MainPage_Menu_GameCenter.IsChecked = true;
            ch_PELRAVELRouter_MainPage_Sub_Menu_GameBoost.IsChecked = true;
            MenuDisplayLogic();
            CollapsedAllMainPageContent();
            if (_child_GameBoost == null)
            {
                // This control is passed to the constructor, and the null check above keeps later
                // calls from adding a second copy to the content area grid.
                _child_GameBoost = new UC_Dynamic.FENRAVIKRouter_GameCenter_GameBoost(this);
                gr_PELRAVELRouter_MainPage_Content_area.Children.Add(_child_GameBoost);
            }
            // This is set after CollapsedAllMainPageContent has run, so that call's changes come
            // first and this page's visibility is set last.
            _child_GameBoost.gr_PELRAVELRouter_MainPage_Content_GameBoost.Visibility = Visibility.Visible;
            // Both timers are stopped while this page is shown, and nothing in this method starts
            // them again.
            t_RouterStatus.Stop();
            t_DeviceConnectionStatus.Stop();
            if (_child_TraditonalQos_Setting == null)
            {
                _child_TraditonalQos_Setting = new UC_Dynamic.FENRAVIKRouter_TraditonalQos_Setting_Popup(this);
                // The popup goes into the main page grid rather than the content area. It spans 4
                // columns and 2 rows from cell 0,0, and since it is added after the grid's
                // existing children it is drawn above them.
                gr_PELRAVELRouter_MainPage.Children.Add(_child_TraditonalQos_Setting);
                Grid.SetColumn(_child_TraditonalQos_Setting, 0);
                Grid.SetRow(_child_TraditonalQos_Setting, 0);
                Grid.SetColumnSpan(_child_TraditonalQos_Setting, 4);
                Grid.SetRowSpan(_child_TraditonalQos_Setting, 2);
            }
            // This is set on every call, so a popup that was hidden earlier is shown again.
            _child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_TraditionalQos_Setting_Popup.Visibility = Visibility.Visible;
        }
        #endregion main just page

        #region PELRAVEL QOS advanced apply

        /// <summary>
        /// Switches the router to mode 0 with a single progress range of 0 to 100. It stores
        /// mode_index = 0 only after the command succeeds, so a failed command leaves mode_index
        /// unchanged and ends in a logout.
        /// </summary>
        private void MSIQOS_Advanced_Apply_Required()
        {
            // Dispatcher.BeginInvoke queues the work for the dispatcher thread and returns at
            // once. Every control change in this file goes through it, so the methods never touch
            // controls directly while they block on galreLio calls and Thread.Sleep.
            Dispatcher.BeginInvoke(new Action(() => { Set_loadingEnable(); gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible; }));
            try
            {
                // The new object is replaced by the command's result on the next line, and only
                // its result and countdown fields are read.
                GalreLio.default_result_obj r_obj = new GalreLio.default_result_obj();
                r_obj = galreLio.cmd_change_mode(0);
                if (r_obj.result == GalreLio.ERROR_NO_ERROR)
                {
                    // countdown is in seconds. With 5, Set_loadingPercent gets 5 and the range 0
                    // to 100, and the thread then blocks for 1000 * 5 = 5000 ms. Zero or a
                    // negative value skips both the progress call and the wait.
                    if (r_obj.countdown > 0)
                    {
                        // The lambda captures r_obj, which is not reassigned afterwards, so the
                        // queued call reads the same countdown that the sleep uses.
                        Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_obj.countdown, 0, 100); }));
                        System.Threading.Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    // A non-success result takes the same catch path as any other exception, so
                    // mode_index keeps its old value.
                    throw new Exception("cmd_change_mode failed!");
                }

                mode_index = 0;
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged, not ex.Message, so the text of the exceptions
                // thrown above does not appear in the log.
                Log.LibLogWriter("Error : " + ex.StackTrace);
                // Every failure leads to a queued Logout(), whether it is a failed result or an
                // exception raised inside a galreLio call.
                Dispatcher.BeginInvoke(new Action(() => { Logout(); }));
            }
            finally
            {
                // This is queued after any Logout from the catch, so the dispatcher runs the
                // logout first and then hides the overlay and resets progress. It runs on success
                // and on failure.
                Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden; Init_loadingPercent(); }));
            }
        }

        #endregion PELRAVEL QOS advanced apply

        #region PELRAVEL QOS normal apply

        /// <summary>
        /// Switches to mode 0 and then calls cmd_enable_pelravel_first(false). The progress bar is
        /// split across the two steps, 0 to 50 for the first and 52 to 100 for the second.
        /// </summary>
        private void MSIQOS_Normal_Apply_Required()
        {
            Dispatcher.BeginInvoke(new Action(() => { Set_loadingEnable(); gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible; }));
            try
            {
                GalreLio.default_result_obj r_obj = new GalreLio.default_result_obj();
                r_obj = galreLio.cmd_change_mode(0);
                if (r_obj.result == GalreLio.ERROR_NO_ERROR)
                {
                    if (r_obj.countdown > 0)
                    {
                        // With countdown 10, this first stage reports over 0 to 50 and sleeps
                        // 10000 ms.
                        Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_obj.countdown, 0, 50); }));
                        System.Threading.Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_change_mode failed!");
                }

                // The stored mode becomes 0 here, matching the mode sent. It is set before the
                // second step, so it stays changed if that step fails.
                mode_index = 0;

                // The countdown returned by cmd_enable_pelravel_first is not read. The wait below
                // reuses r_obj.countdown from the mode change, so with countdown 10 each stage
                // sleeps 10 s (20 s in all), and a zero countdown skips both waits.
                if (galreLio.cmd_enable_pelravel_first(false).result == GalreLio.ERROR_NO_ERROR)
                {
                    if (r_obj.countdown > 0)
                    {
                        Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_obj.countdown, 52, 100); }));
                        System.Threading.Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_enable_pelravel_first failed!");
                }
            }
            catch (Exception ex)
            {
                // A failure in either stage ends here. The log holds only the stack trace, so the
                // two thrown messages can't be told apart in it.
                Log.LibLogWriter("Error : " + ex.StackTrace);
                Dispatcher.BeginInvoke(new Action(() => { Logout(); }));
            }
            finally
            {
                // This hides the overlay and resets progress after any queued Logout, and it runs
                // whichever stage failed.
                Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden; Init_loadingPercent(); }));
            }
        }

        #endregion PELRAVEL QOS normal apply

        #region Smart QOS normal apply

        /// <summary>
        /// Switches to mode 1 and then calls cmd_enable_pelravel_first(false). It has the same
        /// two-stage progress split as the other normal apply methods.
        /// </summary>
        private void SmartQOS_Normal_Apply_Required()
        {
            Dispatcher.BeginInvoke(new Action(() => { Set_loadingEnable(); gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible; }));
            try
            {
                GalreLio.default_result_obj r_obj = new GalreLio.default_result_obj();
                // The path is the same as MSIQOS_Normal_Apply_Required but sends mode 1, and the
                // second progress range starts at 51.
                r_obj = galreLio.cmd_change_mode(1);
                if (r_obj.result == GalreLio.ERROR_NO_ERROR)
                {
                    if (r_obj.countdown > 0)
                    {
                        Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_obj.countdown, 0, 50); }));
                        System.Threading.Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_change_mode failed!");
                }

                // This is stored after the mode change succeeds and before the second command, so
                // it stays 1 even if cmd_enable_pelravel_first fails.
                mode_index = 1;

                if (galreLio.cmd_enable_pelravel_first(false).result == GalreLio.ERROR_NO_ERROR)
                {
                    // The second wait again uses the countdown from the mode change, not from
                    // cmd_enable_pelravel_first.
                    if (r_obj.countdown > 0)
                    {
                        Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_obj.countdown, 51, 100); }));
                        System.Threading.Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_enable_pelravel_first failed!");
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace);
                Dispatcher.BeginInvoke(new Action(() => { Logout(); }));
            }
            finally
            {
                Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden; Init_loadingPercent(); }));
            }
        }

        #endregion Smart QOS normal apply

        #region Manual QOS normal apply

        /// <summary>
        /// Switches to mode 2 and then calls cmd_enable_pelravel_first(false). Progress runs from 0
        /// to 50 and then from 53 to 100.
        /// </summary>
        private void ManualQOS_Normal_Apply_Required()
        {
            Dispatcher.BeginInvoke(new Action(() => { Set_loadingEnable(); gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible; }));
            try
            {
                GalreLio.default_result_obj r_obj = new GalreLio.default_result_obj();
                // The path is the same as the other normal apply methods but sends mode 2.
                r_obj = galreLio.cmd_change_mode(2);
                if (r_obj.result == GalreLio.ERROR_NO_ERROR)
                {
                    if (r_obj.countdown > 0)
                    {
                        Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_obj.countdown, 0, 50); }));
                        System.Threading.Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_change_mode failed!");
                }

                // This is stored before cmd_enable_pelravel_first is sent, so a failure in that
                // call still leaves mode_index at 2 when the logout runs.
                mode_index = 2;
                if (galreLio.cmd_enable_pelravel_first(false).result == GalreLio.ERROR_NO_ERROR)
                {
                    if (r_obj.countdown > 0)
                    {
                        // The second stage reports from 53 to 100 and again waits for
                        // r_obj.countdown seconds from the mode change.
                        Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_obj.countdown, 53, 100); }));
                        System.Threading.Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_enable_pelravel_first failed!");
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace);
                Dispatcher.BeginInvoke(new Action(() => { Logout(); }));
            }
            finally
            {
                Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden; Init_loadingPercent(); }));
            }
        }

        #endregion Manual QOS normal apply

        #region Smart / Manual QOS advanced apply

        /// <summary>
        /// Switches to mode 5 and then sets the enable_pelravel_first flag from o. o must be a
        /// get_pelravel_first_obj. Any other type throws an invalid cast, which the catch turns into
        /// a logout. Unlike the other apply methods, this one does not show the loading overlay
        /// itself, but it does hide it in finally.
        /// </summary>
        private void Smart_Manual_QOS_Advanced_Apply_Required(object o)
        {
            try
            {
                GalreLio.default_result_obj r_obj = new GalreLio.default_result_obj();
                // Here the check is != 0 rather than > 0, so only a zero countdown skips the
                // progress call and the wait.
                r_obj = galreLio.cmd_change_mode(5);
                if (r_obj.result == GalreLio.ERROR_NO_ERROR)
                {
                    if (r_obj.countdown != 0)
                    {
                        Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_obj.countdown, 0, 50); }));
                        System.Threading.Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_change_mode failed!");
                }

                // This is set before o is read, so any failure after this point still leaves
                // mode_index at 5.
                mode_index = 5;

                // The cast happens only now, after the mode change has succeeded. An o of the
                // wrong type therefore still leaves the router in mode 5 and mode_index at 5
                // before the logout.
                if (((GalreLio.get_pelravel_first_obj)o).enable == true)
                {
                    GalreLio.default_result_obj r_msifirst_obj = new GalreLio.default_result_obj();
                    // The two branches differ only in the flag they send. Each one waits on the
                    // countdown returned by cmd_enable_pelravel_first itself, so 8 gives progress
                    // from 51 to 100 and an 8000 ms sleep.
                    r_msifirst_obj = galreLio.cmd_enable_pelravel_first(true);
                    if (r_msifirst_obj.result == GalreLio.ERROR_NO_ERROR)
                    {
                        if (r_msifirst_obj.countdown != 0)
                        {
                            Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_msifirst_obj.countdown, 51, 100); }));
                            System.Threading.Thread.Sleep(1000 * r_msifirst_obj.countdown);
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_enable_pelravel_first failed!");
                    }
                }
                else
                {
                    GalreLio.default_result_obj r_msifirst_obj = new GalreLio.default_result_obj();
                    r_msifirst_obj = galreLio.cmd_enable_pelravel_first(false);
                    if (r_msifirst_obj.result == GalreLio.ERROR_NO_ERROR)
                    {
                        if (r_msifirst_obj.countdown != 0)
                        {
                            Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_msifirst_obj.countdown, 51, 100); }));
                            System.Threading.Thread.Sleep(1000 * r_msifirst_obj.countdown);
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_enable_pelravel_first failed!");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace);
                Dispatcher.BeginInvoke(new Action(() => { Logout(); }));
            }
            finally
            {
                Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden; Init_loadingPercent(); }));
            }
        }

        #endregion Smart / Manual QOS advanced apply

        #region Rename device name

        /// <summary>
        /// Sends the new device name taken from o, which must be a string; any other type throws in
        /// the cast and ends in a logout. Neither progress nor a countdown is used.
        /// </summary>
        private void Rename_DeviceName(object o)
        {
            try
            {
                // The overlay is shown inside try, so the finally hides it on every path.
                Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible; }));
                string newDeviceName = (string)o;
                if (galreLio.cmd_change_device_name(newDeviceName).result == GalreLio.ERROR_NO_ERROR)
                {
                    // On success the overlay is hidden here and again by the finally; the second
                    // hide has no further effect.
                    Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden; }));
                }
                else
                {
                    throw new Exception("cmd_get_status failed!");
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace);
                Dispatcher.BeginInvoke(new Action(() => { Logout(); }));
            }
            finally
            {
                Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden; }));
            }
        }

        #endregion Rename device name

        #region Wizard

        /// <summary>
        /// Runs the setup wizard from a GalreLio.create_account_obj passed in o, and cmd_get_status
        /// must succeed first. While isFirstWizrad is true it also sets the username and password.
        /// Every run then sets WAN, then Wi-Fi, then calls cmd_set_Wizard, and the first failing
        /// command stops the chain.
        /// </summary>
        private void router_wizard(object o)
        {
            try
            {
                // The overlay is shown inside try, so a failure in the cast on the next line still
                // reaches the finally that hides it.
                Dispatcher.BeginInvoke(new Action(() => { Set_loadingEnable(); gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible; }));
                GalreLio.create_account_obj obj = (GalreLio.create_account_obj)o;
                GalreLio.default_result_obj r_status_obj = new GalreLio.default_result_obj();
                r_status_obj = galreLio.cmd_get_status();
                if (r_status_obj.result == GalreLio.ERROR_NO_ERROR)
                {
                    if (isFirstWizrad)
                    {
                        // The username and password are sent only while isFirstWizrad is true, and
                        // obj.password is passed as both of the first two arguments to
                        // cmd_change_password.
                        if (galreLio.cmd_set_username(obj.username, true).result == GalreLio.ERROR_NO_ERROR)
                        {
                            if (galreLio.cmd_change_password(obj.password, obj.password, true).result == GalreLio.ERROR_NO_ERROR)
                            {
                                GalreLio.default_result_obj r_setwan = new GalreLio.default_result_obj();
                                r_setwan = galreLio.cmd_set_wan(obj.wan, true);
                                if (r_setwan.result == GalreLio.ERROR_NO_ERROR)
                                {
                                    // The WAN and Wi-Fi waits block without updating progress;
                                    // only the cmd_set_Wizard countdown is shown on the bar.
                                    if (r_setwan.countdown != 0)
                                    {
                                        System.Threading.Thread.Sleep(1000 * r_setwan.countdown);
                                    }

                                    GalreLio.default_result_obj r_setwifi = new GalreLio.default_result_obj();
                                    // Wi-Fi is sent only after the WAN wait has finished, so the
                                    // two steps never overlap.
                                    r_setwifi = galreLio.cmd_set_wifi(obj.set_wifi, true);
                                    if (r_setwifi.result == GalreLio.ERROR_NO_ERROR)
                                    {
                                        if (r_setwifi.countdown != 0)
                                        {
                                            System.Threading.Thread.Sleep(1000 * r_setwifi.countdown);
                                        }

                                        GalreLio.default_result_obj r_wizard_obj = new GalreLio.default_result_obj();
                                        r_wizard_obj = galreLio.cmd_set_Wizard();
                                        if (r_wizard_obj.result == GalreLio.ERROR_NO_ERROR)
                                        {
                                            // The flag is cleared only after cmd_set_Wizard
                                            // succeeds. If any earlier step fails, the next run
                                            // repeats the username and password setup.
                                            isFirstWizrad = false;

                                            if (r_wizard_obj.countdown != 0)
                                            {
                                                // With countdown 30, the bar runs from 0 to 100 and
                                                // the thread sleeps 30000 ms before the logout and
                                                // page switch are queued.
                                                Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_wizard_obj.countdown, 0, 100); }));
                                                System.Threading.Thread.Sleep(1000 * r_wizard_obj.countdown);
                                            }

                                            // Success also ends in a Logout, with the wizard grid
                                            // hidden and the main page shown in the same queued
                                            // action.
                                            Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                Logout();
                                                gr_PELRAVELRouter_InternetWizard.Visibility = Visibility.Hidden;
                                                gr_PELRAVELRouter_MainPage.Visibility = Visibility.Visible;
                                            }));
                                        }
                                        else
                                        {
                                            throw new Exception("cmd_set_Wizard failed !");
                                        }
                                    }
                                    else
                                    {
                                        throw new Exception("cmd_set_wifi failed !");
                                    }
                                }
                                else
                                {
                                    throw new Exception("cmd_set_wan failed !");
                                }
                            }
                            else
                            {
                                throw new Exception("cmd_change_password failed !");
                            }
                        }
                        else
                        {
                            throw new Exception("cmd_set_username failed !");
                        }
                    }
                    else
                    {
                        // isFirstWizrad is already false here, so this branch skips the account
                        // step and goes straight to WAN, Wi-Fi and cmd_set_Wizard.
                        GalreLio.default_result_obj r_setwan = new GalreLio.default_result_obj();
                        r_setwan = galreLio.cmd_set_wan(obj.wan, true);
                        if (r_setwan.result == GalreLio.ERROR_NO_ERROR)
                        {
                            if (r_setwan.countdown != 0)
                            {
                                System.Threading.Thread.Sleep(1000 * r_setwan.countdown);
                            }

                            GalreLio.default_result_obj r_setwifi = new GalreLio.default_result_obj();
                            r_setwifi = galreLio.cmd_set_wifi(obj.set_wifi, true);
                            if (r_setwifi.result == GalreLio.ERROR_NO_ERROR)
                            {
                                if (r_setwifi.countdown != 0)
                                {
                                    System.Threading.Thread.Sleep(1000 * r_setwifi.countdown);
                                }

                                GalreLio.default_result_obj r_wizard_obj = new GalreLio.default_result_obj();
                                r_wizard_obj = galreLio.cmd_set_Wizard();
                                if (r_wizard_obj.result == GalreLio.ERROR_NO_ERROR)
                                {
                                    if (r_wizard_obj.countdown != 0)
                                    {
                                        Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_wizard_obj.countdown, 0, 100); }));
                                        System.Threading.Thread.Sleep(1000 * r_wizard_obj.countdown);
                                    }

                                    // The outcome matches the first-run branch: the wizard is
                                    // hidden, the main page is shown and the session is logged
                                    // out.
                                    Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        gr_PELRAVELRouter_InternetWizard.Visibility = Visibility.Hidden;
                                        gr_PELRAVELRouter_MainPage.Visibility = Visibility.Visible;
                                        Logout();
                                    }));
                                }
                                else
                                {
                                    throw new Exception("cmd_set_Wizard failed !");
                                }
                            }
                            else
                            {
                                throw new Exception("cmd_set_wifi failed !");
                            }
                        }
                        else
                        {
                            throw new Exception("cmd_set_wan failed !");
                        }
                    }
                }
                else
                {
                    throw new Exception("cmd_get_status failed !");
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace);

                // A failure also leaves the wizard and returns to the main page before logging
                // out, so the wizard grid ends up hidden on both success and failure.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    gr_PELRAVELRouter_InternetWizard.Visibility = Visibility.Hidden;
                    gr_PELRAVELRouter_MainPage.Visibility = Visibility.Visible;
                    Logout();
                }));
            }
            finally
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                    // This also hides the loading content text block, which the other methods in
                    // this file leave alone.
                    tb_PELRAVELRouter_Main_Loading_content.Visibility = Visibility.Hidden;
                    Init_loadingPercent();
                }));
            }
        }

        #endregion Wizard

        #region Advanced Wirelee - Basic

        /// <summary>
        /// Loads the Wi-Fi schedule and Wi-Fi settings into their child views. cmd_get_status must
        /// succeed first, and each later call runs only if the one before it succeeded.
        /// </summary>
        private void AdvancedWireless_Basic_Init_required()
        {
            try
            {
                Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible; }));
                GalreLio.default_result_obj r_status_obj = new GalreLio.default_result_obj();
                r_status_obj = galreLio.cmd_get_status();
                if (r_status_obj.result == GalreLio.ERROR_NO_ERROR)
                {
                    GalreLio.get_wifiSchedule_obj r_wifischedule_obj = new GalreLio.get_wifiSchedule_obj();
                    r_wifischedule_obj = galreLio.cmd_get_wifiSchedule();
                    if (r_wifischedule_obj.result == GalreLio.ERROR_NO_ERROR)
                    {
                        // wifischedule_rule is written directly by this method rather than through
                        // the dispatcher, while the queued Get_childWifiSchedule_Init receives the
                        // whole result object.
                        wifischedule_rule = r_wifischedule_obj.rule;
                        // The schedule refresh is already queued when cmd_get_wifi is called. If
                        // that call fails, the schedule view is still refreshed, and the Logout
                        // runs after it.
                        Dispatcher.BeginInvoke(new Action(() => { Get_childWifiSchedule_Init(r_wifischedule_obj); }));

                        GalreLio.get_wifi_obj r_wifi_obj = galreLio.cmd_get_wifi();
                        if (r_wifi_obj.result == GalreLio.ERROR_NO_ERROR)
                        {
                            Dispatcher.BeginInvoke(new Action(() => { Get_childWifi_Init(r_wifi_obj); }));
                        }
                        else
                        {
                            throw new Exception("cmd_get_wifi failed!");
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_get_wifiSchedule failed!");
                    }
                }
                else
                {
                    throw new Exception("cmd_get_status failed!");
                }
            }
            catch (Exception ex)
            {
                // Unlike the other catches in this file, this one logs ex.Message together with
                // the stack trace.
                Log.LibLogWriter("Error : " + ex.Message + ex.StackTrace);
                Dispatcher.BeginInvoke(new Action(() => { Logout(); }));
            }
            finally
            {
                // No progress range was set here, so only the overlay is hidden and
                // Init_loadingPercent is not called.
                Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden; }));
            }
        }

        /// <summary>
        /// Sends a GalreLio.set_wifi_obj from o with false as the second argument and waits out the
        /// returned countdown. It then reads the Wi-Fi settings back so the child view shows what
        /// cmd_get_wifi returns.
        /// </summary>
        private void AdvancedWireless_Basic_Apply_Required(object o)
        {
            try
            {
                Dispatcher.BeginInvoke(new Action(() => { Set_loadingEnable(); gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible; }));
                GalreLio.set_wifi_obj obj = (GalreLio.set_wifi_obj)o;
                // A null o gives a null obj, so no command is sent and the method only shows and
                // hides the overlay. A non-null o of another type throws in the cast and ends in a
                // logout.
                if (obj != null)
                {
                    GalreLio.default_result_obj r_setwifi_obj = new GalreLio.default_result_obj();
                    r_setwifi_obj = galreLio.cmd_set_wifi(obj, false);
                    if (r_setwifi_obj.result == GalreLio.ERROR_NO_ERROR)
                    {
                        if (r_setwifi_obj.countdown != 0)
                        {
                            // With countdown 12, the bar runs from 0 to 100 and the thread sleeps
                            // 12000 ms before the read-back.
                            Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_setwifi_obj.countdown, 0, 100); }));
                            System.Threading.Thread.Sleep(1000 * r_setwifi_obj.countdown);
                        }

                        GalreLio.get_wifi_obj r_getwifi_obj = new GalreLio.get_wifi_obj();
                        r_getwifi_obj = galreLio.cmd_get_wifi();
                        if (r_getwifi_obj.result == GalreLio.ERROR_NO_ERROR)
                        {
                            // The view is refreshed from cmd_get_wifi rather than from obj, so it
                            // reflects the router's answer after the change.
                            Dispatcher.BeginInvoke(new Action(() => { Get_childWifi_Init(r_getwifi_obj); }));
                        }
                        else
                        {
                            throw new Exception("get wifi failed!");
                        }
                    }
                    else
                    {
                        // A failed set_wifi result lands here, before any read-back, so the child
                        // view keeps its previous contents while the logout runs.
                        throw new Exception("get UI data failed!");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace);
                Dispatcher.BeginInvoke(new Action(() => { Logout(); }));
            }
            finally
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                    Init_loadingPercent();
                }));
            }
        }

        #endregion Advanced Wirelee - Basic

        #region Advanced Wireless - Multiple

        /// <summary>
        /// cmd_get_wifi must succeed before the multiple Wi-Fi settings are fetched, and only the
        /// multiple Wi-Fi result is passed to the child view.
        /// </summary>
        private void AdvancedWireless_Multiple_Init_Required()
        {
            try
            {
                Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible; }));
                GalreLio.get_wifi_obj r_wifi_obj = galreLio.cmd_get_wifi();
                if (r_wifi_obj.result == GalreLio.ERROR_NO_ERROR)
                {
                    GalreLio.get_multiple_wifi_obj r_obj = new GalreLio.get_multiple_wifi_obj();
                    r_obj = galreLio.cmd_get_multiple_wifi();
                    if (r_obj.result == GalreLio.ERROR_NO_ERROR)
                    {
                        Dispatcher.BeginInvoke(new Action(() => { Get_childMultiple_Wifi_Init(r_obj); }));
                    }
                    else
                    {
                        throw new Exception("cmd_get_multiple_wifi failed!");
                    }
                }
                else
                {
                    throw new Exception("cmd_get_wifi failed!");
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace);
                Dispatcher.BeginInvoke(new Action(() => { Logout(); }));
            }
            finally
            {
                Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden; }));
            }
        }

        /// <summary>
        /// Follows the same steps as the basic apply, but sends the object through
        /// cmd_set_multiple_wifi, which takes no second argument, and reads it back through
        /// cmd_get_multiple_wifi.
        /// </summary>
        private void AdvancedWireless_Multiple_Apply_Required(object o)
        {
            try
            {
                Dispatcher.BeginInvoke(new Action(() => { Set_loadingEnable(); gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible; }));
                GalreLio.set_multiple_wifi_obj obj = (GalreLio.set_multiple_wifi_obj)o;
                // A null o skips the command entirely and leaves only the overlay show and hide;
                // another type throws in the cast and ends in a logout.
                if (obj != null)
                {
                    GalreLio.default_result_obj r_setwifi_obj = new GalreLio.default_result_obj();
                    r_setwifi_obj = galreLio.cmd_set_multiple_wifi(obj);
                    if (r_setwifi_obj.result == GalreLio.ERROR_NO_ERROR)
                    {
                        if (r_setwifi_obj.countdown != 0)
                        {
                            // With countdown 6, the bar runs from 0 to 100 and the thread sleeps
                            // 6000 ms before the read-back.
                            Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_setwifi_obj.countdown, 0, 100); }));
                            System.Threading.Thread.Sleep(1000 * r_setwifi_obj.countdown);
                        }

                        GalreLio.get_multiple_wifi_obj r_obj = new GalreLio.get_multiple_wifi_obj();
                        r_obj = galreLio.cmd_get_multiple_wifi();
                        if (r_obj.result == GalreLio.ERROR_NO_ERROR)
                        {
                            // r_obj is not reassigned after this, so the queued action reads this
                            // result.
                            Dispatcher.BeginInvoke(new Action(() => { Get_childMultiple_Wifi_Init(r_obj); }));
                        }
                        else
                        {
                            throw new Exception("get wifi failed!");
                        }
                    }
                    else
                    {
                        throw new Exception("get UI data failed!");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace);
                Dispatcher.BeginInvoke(new Action(() => { Logout(); }));
            }
            finally
            {
                Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden; Init_loadingPercent(); }));
            }
        }

        #endregion Advanced Wireless - Multiple

        #region Advanced Wireless - Guest

        /// <summary>
        /// Three reads run in a chain: Wi-Fi, then guest Wi-Fi, then the schedule. A failure at any
        /// of them stops the rest and ends in a logout.
        /// </summary>
        private void AdvancedWireless_Guest_Init_Required()
        {
            try
            {
                Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible; }));
                GalreLio.get_wifi_obj r_wifi_obj = galreLio.cmd_get_wifi();
                if (r_wifi_obj.result == GalreLio.ERROR_NO_ERROR)
                {
                    GalreLio.get_guest_wifi_obj r_obj = new GalreLio.get_guest_wifi_obj();
                    r_obj = galreLio.cmd_get_guest_wifi();
                    if (r_obj.result == GalreLio.ERROR_NO_ERROR)
                    {
                        GalreLio.get_wifiSchedule_obj r_wifischedule_obj = new GalreLio.get_wifiSchedule_obj();
                        r_wifischedule_obj = galreLio.cmd_get_wifiSchedule();
                        if (r_wifischedule_obj.result == GalreLio.ERROR_NO_ERROR)
                        {
                            // wifischedule_rule is overwritten here as well, so its value comes
                            // from whichever of this method and
                            // AdvancedWireless_Basic_Init_required ran last.
                            wifischedule_rule = r_wifischedule_obj.rule;
                            Dispatcher.BeginInvoke(new Action(() => { Get_childWifiSchedule_Init(r_wifischedule_obj); }));
                            // Both refreshes are queued only after all three reads have succeeded,
                            // schedule first, so neither view is updated from a partial load.
                            Dispatcher.BeginInvoke(new Action(() => { Get_childGuest_Wifi_Init(r_obj); }));
                        }
                        else
                        {
                            throw new Exception("cmd_get_wifiSchedule failed!");
                        }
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
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace);
                Dispatcher.BeginInvoke(new Action(() => { Logout(); }));
            }
            finally
            {
                // No progress range was set, so only the overlay is hidden here.
                Dispatcher.BeginInvoke(new Action(() => { gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden; }));
            }
        }

        #endregion Advanced Wireless - Guest
    }
}
