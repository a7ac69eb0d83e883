/*
 * Reads and writes router settings through the galreLio command client. UI work is marshalled onto
 * the window's dispatcher with BeginInvoke. Each method issues its device commands in a fixed
 * order and turns any non-Success result into a thrown exception; the catch logs the stack trace
 * and queues Logout(false). When a command returns a nonzero countdown, the method blocks for that
 * many seconds before the next command, often after queueing Set_loadingPercent so progress is
 * shown meanwhile. Every finally block queues hiding of the loading overlay and the pop-window
 * mask, so the screen is restored on success and failure alike. Because of the blocking sleeps,
 * calling these methods on the UI thread would freeze the window for the whole sequence.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO.Pipes;
using System.Security;
using System.Security.Principal;

namespace NorraNor
{
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Applies the advanced-setting object in three stages: it switches the device to mode 5,
        /// sets the feature's enable flag, then deletes each listed rule. Any failure stops the
        /// sequence at that point, and steps already completed on the device are not undone.
        /// </summary>
        private void Apply_AdvanceSetting(object o)
        {
            try
            {
                // The argument must be a get_pelravel_first_obj. Any other type throws
                // InvalidCastException, which the catch turns into a logout.
                GalreLio.get_pelravel_first_obj m_first_obj = (GalreLio.get_pelravel_first_obj)o;

                // Sizes the progress display as one step plus one per rule. For example, a rule
                // list of 3 entries gives total_count 4, and a null list leaves it at 1.
                int total_count = 1;

                // A null rule list is allowed. It only affects the count here and skips the
                // deletion loop further down.
                if (m_first_obj.rule != null)
                {
                    total_count += m_first_obj.rule.Count;
                }

                // Called directly on the current thread rather than through the dispatcher, unlike
                // the other progress calls in this file.
                Set_loadingPercentAutoEnable(total_count);


                // The mode change has to succeed before anything else runs. On failure the
                // exception is thrown before mode_index is assigned, so the field keeps its
                // previous value.
                GalreLio.default_result_obj r_obj = galreLio.cmd_change_mode(5);
                if (r_obj.result == GalreLio.enResult.Success)
                {
                    // A countdown of 0 means no wait. A countdown of 5, for example, queues the
                    // progress update and then sleeps 5 × 1000 = 5000 ms.
                    if (r_obj.countdown != 0)
                    {
                        // BeginInvoke returns at once, so the progress call is only queued to the
                        // UI thread before this thread goes to sleep. It does not wait for the UI
                        // to update.
                        Dispatcher.BeginInvoke(new Action(delegate
                        {
                            Set_loadingPercent(r_obj.countdown, 0, 100);

                        }));
                        System.Threading.Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_change_mode failed!");
                }

                // Records mode 5 locally only after the device has accepted the mode change.
                mode_index = 5;

                // Both branches send the same command and differ only in the boolean passed.
                // Either failure throws with the same message.
                if (m_first_obj.enable)
                {
                    GalreLio.default_result_obj r_msifirst_obj = galreLio.cmd_enable_pelravel_first(true);
                    if (r_msifirst_obj.result == GalreLio.enResult.Success)
                    {
                        if (r_msifirst_obj.countdown != 0)
                        {
                            Dispatcher.BeginInvoke(new Action(delegate
                            {
                                Set_loadingPercent(r_msifirst_obj.countdown, 0, 100);

                            }));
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
                    GalreLio.default_result_obj r_msifirst_obj = galreLio.cmd_enable_pelravel_first(false);
                    if (r_msifirst_obj.result == GalreLio.enResult.Success)
                    {
                        if (r_msifirst_obj.countdown != 0)
                        {
                            Dispatcher.BeginInvoke(new Action(delegate
                            {
                                Set_loadingPercent(r_msifirst_obj.countdown, 0, 100);

                            }));
                            System.Threading.Thread.Sleep(1000 * r_msifirst_obj.countdown);
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_enable_pelravel_first failed!");
                    }
                }

                List<Task> s_black_txt_task = new List<Task>();

                if (m_first_obj.rule != null)
                {
                    // Rules are deleted in list order, one command each. The first failure throws,
                    // so later rules stay and earlier deletions remain applied.
                    for (int i = 0; i < m_first_obj.rule.Count; i++)
                    {
                        // r_msifirst_obj is declared inside the loop, so each queued progress
                        // delegate captures that iteration's result rather than the last one.
                        GalreLio.default_result_obj r_msifirst_obj = galreLio.cmd_delete_pelravel_first(m_first_obj.rule[i]);
                        if (r_msifirst_obj.result == GalreLio.enResult.Success)
                        {
                            if (r_msifirst_obj.countdown != 0)
                            {
                                Dispatcher.BeginInvoke(new Action(delegate
                                {
                                    Set_loadingPercent(r_msifirst_obj.countdown, 0, 100);
                                }));
                                System.Threading.Thread.Sleep(1000 * r_msifirst_obj.countdown);
                            }

                        }
                        else
                        {
                            throw new Exception("cmd_delete_pelravel_first failed!");

                        }
                    }

                }

                Task.Factory.StartNew(delegate (object xo)
                {
                    Task.WhenAll((Task[])xo).Wait();

                }, s_black_txt_task.ToArray());

            }
            catch (Exception ex)
            {
                // Only the stack trace is written here, not the exception message.
                // Read_MainUI_Data is the one method in this file that logs both.
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                // Logout is queued before the finally block's cleanup, so on the UI thread the
                // logout runs first and the overlay is hidden afterwards.
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    Logout(false);

                }));

            }
            finally
            {
                // Runs on every exit path, including an invalid cast of the argument.
                // Init_loadingPercent resets the progress state that Set_loadingPercentAutoEnable
                // set up.
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    // 關閉畫面open
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Init_loadingPercent();

                }));
            }
        }
        /// <summary>
        /// Sends a new device name and, on success, reloads the displayed name. The argument must
        /// be a string; any other type throws InvalidCastException and leads to logout.
        /// </summary>
        private void UpDate_Router_Name(object o)
        {
            try
            {

                // The overlay is shown before the argument is cast. A bad argument still gets the
                // overlay hidden again by the finally block.
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    // 開啟畫面open
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                }));

                string name = (string)o;


                // Only the result field of the rename response is checked. No countdown is
                // honoured for this command.
                if (galreLio.cmd_change_device_name(name).result == GalreLio.enResult.Success)
                {

                    // Load_RouterName is queued ahead of the finally block's hide, so the name
                    // refresh is dispatched before the overlay closes.
                    this.Dispatcher.BeginInvoke(new Action(Load_RouterName));
                }
                else
                {
                    // Any non-Success rename result ends in the catch, which logs and queues
                    // Logout(false).
                    throw new Exception("cmd_get_status failed!");
                }


            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    Logout(false);

                }));

            }
            finally
            {
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    // 關閉畫面open
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

                }));
            }
        }

        /// <summary>
        /// Runs the account and WAN wizard. On the first run it sets the username, the password,
        /// the WAN, the Wi-Fi and the wizard flag in that order; otherwise it skips the username
        /// and password. Both successful paths and the failure path end with Logout(false) and the
        /// main page shown in place of the wizard.
        /// </summary>
        private void UpDateAccount_WanSetting(object o)
        {

            try
            {

                // Set_loadingEnable is queued together with the overlay. The finally block later
                // hides the overlay and its content text and resets the percentage.
                Dispatcher.BeginInvoke(new Action(delegate
                {

                    // 開啟畫面open
                    Set_loadingEnable();
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                }));

                // The argument must be a create_account_obj; any other type throws
                // InvalidCastException. It supplies username, password, wan and set_wifi to the
                // commands below.
                GalreLio.create_account_obj acc_obj = (GalreLio.create_account_obj)o;

                // The status request acts only as a gate: its data is not read, but a non-Success
                // result aborts the whole wizard before any setting is written.
                GalreLio.default_result_obj r_status_obj = galreLio.cmd_get_status();
                if (r_status_obj.result == GalreLio.enResult.Success)
                {

                    // Chooses between the two paths. The flag is cleared only after cmd_set_Wizard
                    // succeeds, so a failure at any earlier step leaves the first-run path in
                    // place for the next attempt.
                    if (isFirstWizrad)
                    {
                        GalreLio.default_result_obj r_setusername_obj = galreLio.cmd_set_username(acc_obj.username, true);
                        if (r_setusername_obj.result == GalreLio.enResult.Success)
                        {
                            // acc_obj.password is passed as both password arguments of the
                            // change-password command.
                            GalreLio.default_result_obj r_setpassword_obj = galreLio.cmd_change_password(acc_obj.password, acc_obj.password, true);
                            if (r_setpassword_obj.result == GalreLio.enResult.Success)
                            {
                                GalreLio.default_result_obj r_setdynamic_ip_obj = galreLio.cmd_set_wan(acc_obj.wan, true);
                                if (r_setdynamic_ip_obj.result == GalreLio.enResult.Success)
                                {
                                    // The WAN and Wi-Fi countdowns block silently with no progress
                                    // update. Only the wizard command's countdown is shown through
                                    // Set_loadingPercent.
                                    if (r_setdynamic_ip_obj.countdown != 0)
                                    {
                                        System.Threading.Thread.Sleep(1000 * r_setdynamic_ip_obj.countdown);

                                    }

                                    GalreLio.default_result_obj r_setwifi_obj = galreLio.cmd_set_wifi(acc_obj.set_wifi, true);
                                    if (r_setwifi_obj.result == GalreLio.enResult.Success)
                                    {
                                        if (r_setwifi_obj.countdown != 0)
                                        {
                                            System.Threading.Thread.Sleep(1000 * r_setwifi_obj.countdown);
                                        }


                                        GalreLio.default_result_obj r_wizard_obj = galreLio.cmd_set_Wizard();
                                        if (r_wizard_obj.result == GalreLio.enResult.Success)
                                        {
                                            // Cleared as soon as the wizard command succeeds,
                                            // before its countdown wait. A later call therefore
                                            // takes the shorter path even if this one is still
                                            // sleeping.
                                            isFirstWizrad = false;

                                            if (r_wizard_obj.countdown != 0)
                                            {

                                                Dispatcher.BeginInvoke(new Action(delegate
                                                {

                                                    Set_loadingPercent(r_wizard_obj.countdown, 0, 100, false);

                                                }));
                                                System.Threading.Thread.Sleep(1000 * r_wizard_obj.countdown);
                                            }

                                            // On this path Logout is queued before the page switch
                                            // inside the same delegate. The second path below does
                                            // the page switch first and then logs out.
                                            Dispatcher.BeginInvoke(new Action(delegate
                                            {
                                                Logout(false);

                                                gr_PELRAVELRouter_InternetWizard.Visibility = Visibility.Collapsed;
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
                        // The repeat path applies only WAN, Wi-Fi and the wizard flag. It reuses
                        // the same countdown handling and leaves isFirstWizrad untouched.
                        GalreLio.default_result_obj r_setdynamic_ip_obj = galreLio.cmd_set_wan(acc_obj.wan, true);
                        if (r_setdynamic_ip_obj.result == GalreLio.enResult.Success)
                        {
                            if (r_setdynamic_ip_obj.countdown != 0)
                            {
                                System.Threading.Thread.Sleep(1000 * r_setdynamic_ip_obj.countdown);

                            }

                            GalreLio.default_result_obj r_setwifi_obj = galreLio.cmd_set_wifi(acc_obj.set_wifi, true);
                            if (r_setwifi_obj.result == GalreLio.enResult.Success)
                            {
                                if (r_setwifi_obj.countdown != 0)
                                {
                                    System.Threading.Thread.Sleep(1000 * r_setwifi_obj.countdown);

                                }


                                GalreLio.default_result_obj r_wizard_obj = galreLio.cmd_set_Wizard();
                                if (r_wizard_obj.result == GalreLio.enResult.Success)
                                {
                                    if (r_wizard_obj.countdown != 0)
                                    {

                                        Dispatcher.BeginInvoke(new Action(delegate
                                        {

                                            Set_loadingPercent(r_wizard_obj.countdown, 0, 100, false);
                                        }));
                                        System.Threading.Thread.Sleep(1000 * r_wizard_obj.countdown);
                                    }

                                    // After the wizard countdown, the wizard grid is collapsed,
                                    // the main page is shown, and the session is logged out.
                                    Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        // 開啟畫面open
                                        gr_PELRAVELRouter_InternetWizard.Visibility = Visibility.Collapsed;
                                        gr_PELRAVELRouter_MainPage.Visibility = Visibility.Visible;

                                        Logout(false);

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
                // A failure at any step also leaves the wizard: it switches to the main page
                // before queueing the logout, matching the success paths' end state.
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    gr_PELRAVELRouter_InternetWizard.Visibility = Visibility.Collapsed;
                    gr_PELRAVELRouter_MainPage.Visibility = Visibility.Visible;

                    Logout(false);
                }));

            }
            finally
            {
                // Unlike the other methods in this file, this cleanup also collapses the loading
                // content text in addition to the overlay.
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    // 關閉畫面open
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    tb_PELRAVELRouter_Main_Loading_content.Visibility = Visibility.Collapsed;

                    Init_loadingPercent();

                }));
            }
        }
        /// <summary>
        /// Loads the main page data. It requests status, then the Wi-Fi schedule, then the Wi-Fi
        /// settings, and then, if both static support flags are set, the channel table for each
        /// band. Each failure except the channel request aborts and logs out.
        /// </summary>
        private void Read_MainUI_Data()
        {
            try
            {

                Dispatcher.BeginInvoke(new Action(delegate
                {
                    // 開啟畫面open
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                }));


                // Like the other reads, the status response is used only as a success gate before
                // the real data requests.
                GalreLio.default_result_obj r_status_obj = galreLio.cmd_get_status();
                if (r_status_obj.result == GalreLio.enResult.Success)
                {
                    GalreLio.default_result_obj r_wifischedule_obj = galreLio.cmd_get_wifiSchedule();
                    if (r_wifischedule_obj.result == GalreLio.enResult.Success)
                    {
                        // The schedule is stored in the shared wifischedule_rule field before
                        // HR_filter.Init is queued. The delegate reads the field when it runs, not
                        // when it is queued.
                        wifischedule_rule = r_wifischedule_obj.rule;
                        Dispatcher.BeginInvoke(new Action(delegate
                        {
                            HR_filter.Init(wifischedule_rule);

                        }));

                        GalreLio.get_wifi_obj r_wifi_obj = galreLio.cmd_get_wifi();
                        if (r_wifi_obj.result == GalreLio.enResult.Success)
                        {
                            // Both flags must be true to build per-band channel lists from the
                            // device; otherwise Init_DefaultChannel is queued instead.
                            if (NorraNor_MainWindow.isphase2Support && NorraNor_MainWindow.isChannelSupport)
                            {
                                GalreLio.get_wifichannel_object r_wifichannel_obj = galreLio.cmd_get_wifichannel();
                                // A non-Success channel response does not throw. The method then
                                // skips the channel lists entirely but still goes on to queue
                                // Get_childWifi_Init.
                                if (r_wifichannel_obj.result == GalreLio.enResult.Success)
                                {

                                    // Each band's channel list starts with the localized Auto
                                    // entry at index 0, and its bandwidth list starts with a fixed
                                    // seed value. Device values are appended after these first
                                    // entries.
                                    List<string> channel24_list = new List<string> { (string)FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Channel_Auto") };
                                    List<int> channel24_bandwidth_list = new List<int> { 7 };
                                    List<string> channel5_list = new List<string> { (string)FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Channel_Auto") };
                                    List<int> channel5_bandwidth_list = new List<int> { 15 };
                                    List<string> channel5_2_list = new List<string> { (string)FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Channel_Auto") };
                                    List<int> channel5_2_bandwidth_list = new List<int> { 31 };
                                    List<string> channel6_list = new List<string> { (string)FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Channel_Auto") };
                                    List<int> channel6_bandwidth_list = new List<int> { 31 };
                                    List<string> channel6_psc_list = new List<string> { (string)FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Channel_Auto") };
                                    List<int> channel6_psc_bandwidth_list = new List<int> { 31 };

                                    int index = 0;
                                    // FindIndex returns the first matching band or -1. If a band
                                    // is absent, its lists keep only the Auto entry and the seed
                                    // value. If a band appears twice, only the first match is
                                    // used.
                                    index = r_wifichannel_obj.channel_list.FindIndex(data2 => data2.freq == GalreLio.enChannelFreq.Freq_24);
                                    if (index != -1)
                                    {
                                        for (int i = 0; i < r_wifichannel_obj.channel_list[index].channel.Length; i++)
                                        {
                                            // Each channel number becomes a display string such as
                                            // "CH 36" for channel 36, appended after Auto in
                                            // device order.
                                            string str = "CH " + r_wifichannel_obj.channel_list[index].channel[i].ToString();
                                            channel24_list.Add(str);
                                        }
                                        // The device's bandwidth values are appended as a block.
                                        // Their count is not tied to the number of channels added
                                        // above.
                                        channel24_bandwidth_list.AddRange(r_wifichannel_obj.channel_list[index].bandwidth);
                                    }

                                    index = r_wifichannel_obj.channel_list.FindIndex(data2 => data2.freq == GalreLio.enChannelFreq.Freq_5);
                                    if (index != -1)
                                    {
                                        for (int i = 0; i < r_wifichannel_obj.channel_list[index].channel.Length; i++)
                                        {
                                            string str = "CH " + r_wifichannel_obj.channel_list[index].channel[i].ToString();
                                            channel5_list.Add(str);
                                        }
                                        channel5_bandwidth_list.AddRange(r_wifichannel_obj.channel_list[index].bandwidth);
                                    }

                                    index = r_wifichannel_obj.channel_list.FindIndex(data2 => data2.freq == GalreLio.enChannelFreq.Freq_5_2);
                                    if (index != -1)
                                    {
                                        for (int i = 0; i < r_wifichannel_obj.channel_list[index].channel.Length; i++)
                                        {
                                            string str = "CH " + r_wifichannel_obj.channel_list[index].channel[i].ToString();
                                            channel5_2_list.Add(str);
                                        }
                                        channel5_2_bandwidth_list.AddRange(r_wifichannel_obj.channel_list[index].bandwidth);
                                    }

                                    index = r_wifichannel_obj.channel_list.FindIndex(data2 => data2.freq == GalreLio.enChannelFreq.Freq_6);
                                    if (index != -1)
                                    {
                                        for (int i = 0; i < r_wifichannel_obj.channel_list[index].channel.Length; i++)
                                        {
                                            string str = "CH " + r_wifichannel_obj.channel_list[index].channel[i].ToString();
                                            channel6_list.Add(str);
                                        }
                                        channel6_bandwidth_list.AddRange(r_wifichannel_obj.channel_list[index].bandwidth);
                                    }

                                    index = r_wifichannel_obj.channel_list.FindIndex(data2 => data2.freq == GalreLio.enChannelFreq.Freq_6_PSC);
                                    if (index != -1)
                                    {
                                        for (int i = 0; i < r_wifichannel_obj.channel_list[index].channel.Length; i++)
                                        {
                                            string str = "CH " + r_wifichannel_obj.channel_list[index].channel[i].ToString();
                                            channel6_psc_list.Add(str);
                                        }
                                        channel6_psc_bandwidth_list.AddRange(r_wifichannel_obj.channel_list[index].bandwidth);
                                    }

                                    // The five combo boxes are filled and set to index 0, which
                                    // selects Auto. The same list objects are stored in
                                    // mainpage_ssid_list, so the box and the band entry share one
                                    // instance.
                                    Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        cb_mixed_channel.ItemsSource = channel24_list;
                                        cb_mixed_channel.SelectedIndex = 0;

                                        // Band slots are addressed by casting the band enum to an
                                        // int, so mainpage_ssid_list must already hold an entry at
                                        // each of these five indices.
                                        mainpage_ssid_list[(int)Enum.enbandType.enband_24G].band_channel_list = channel24_list;
                                        mainpage_ssid_list[(int)Enum.enbandType.enband_24G].band_bandwidth_list = channel24_bandwidth_list;

                                        cb_5G_channel.ItemsSource = channel5_list;
                                        cb_5G_channel.SelectedIndex = 0;

                                        mainpage_ssid_list[(int)Enum.enbandType.enband_5G].band_channel_list = channel5_list;
                                        mainpage_ssid_list[(int)Enum.enbandType.enband_5G].band_bandwidth_list = channel5_bandwidth_list;

                                        cb_5G_2_channel.ItemsSource = channel5_2_list;
                                        cb_5G_2_channel.SelectedIndex = 0;
                                        mainpage_ssid_list[(int)Enum.enbandType.enband_5G_2].band_channel_list = channel5_2_list;
                                        mainpage_ssid_list[(int)Enum.enbandType.enband_5G_2].band_bandwidth_list = channel5_2_bandwidth_list;

                                        cb_6G_channel.ItemsSource = channel6_list;
                                        cb_6G_channel.SelectedIndex = 0;
                                        mainpage_ssid_list[(int)Enum.enbandType.enband_6G].band_channel_list = channel6_list;
                                        mainpage_ssid_list[(int)Enum.enbandType.enband_6G].band_bandwidth_list = channel6_bandwidth_list;

                                        cb_6G_psc_channel.ItemsSource = channel6_psc_list;
                                        cb_6G_psc_channel.SelectedIndex = 0;
                                        mainpage_ssid_list[(int)Enum.enbandType.enband_6G_PSC].band_channel_list = channel6_psc_list;
                                        mainpage_ssid_list[(int)Enum.enbandType.enband_6G_PSC].band_bandwidth_list = channel6_psc_bandwidth_list;

                                    }));



                                }

                            }
                            else
                            {

                                Dispatcher.BeginInvoke(new Action(Init_DefaultChannel));
                            }



                            // Queued after the channel delegate or Init_DefaultChannel, so the
                            // dispatcher runs the Wi-Fi init once the channel lists are in place.
                            Dispatcher.BeginInvoke(new Action(delegate
                            {
                                Get_childWifi_Init(r_wifi_obj);
                            }));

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
                // Logs the exception message together with the stack trace.
                Log.LibLogWriter("Error : " + ex.Message + ex.StackTrace, false);
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    Logout(false);

                }));

            }
            finally
            {
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    // 關閉畫面open
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                }));
            }
        }

        /// <summary>
        /// Reads the Wi-Fi settings as a gate, then the multiple-Wi-Fi settings, and hands only the
        /// latter to Get_childMultiple_Wifi_Init on the UI thread.
        /// </summary>
        private void Read_GUI_Data()
        {
            try
            {

                Dispatcher.BeginInvoke(new Action(delegate
                {
                    // 開啟畫面open
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                }));


                // The returned Wi-Fi object is not passed on; only its success decides whether the
                // multiple-Wi-Fi request is made.
                GalreLio.get_wifi_obj r_wifi_obj = galreLio.cmd_get_wifi();
                if (r_wifi_obj.result == GalreLio.enResult.Success)
                {
                    GalreLio.get_multiple_wifi_obj r_obj = galreLio.cmd_get_multiple_wifi();
                    if (r_obj.result == GalreLio.enResult.Success)
                    {
                        Dispatcher.BeginInvoke(new Action(delegate
                        {
                            Get_childMultiple_Wifi_Init(r_obj);
                        }));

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
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    Logout(false);

                }));

            }
            finally
            {
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    // 關閉畫面open
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

                }));
            }
        }

        /// <summary>
        /// Loads guest Wi-Fi data. It reads the Wi-Fi settings as a gate, then the guest Wi-Fi,
        /// then the Wi-Fi schedule, and queues the guest UI init only after all three succeed.
        /// </summary>
        private void Read_GuestSetting_Data()
        {
            try
            {

                Dispatcher.BeginInvoke(new Action(delegate
                {
                    // 開啟畫面open
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                }));


                GalreLio.get_wifi_obj r_wifi_obj = galreLio.cmd_get_wifi();
                if (r_wifi_obj.result == GalreLio.enResult.Success)
                {
                    GalreLio.get_guest_wifi_obj r_obj = galreLio.cmd_get_guest_wifi();
                    if (r_obj.result == GalreLio.enResult.Success)
                    {
                        GalreLio.default_result_obj r_wifischedule_obj = galreLio.cmd_get_wifiSchedule();
                        if (r_wifischedule_obj.result == GalreLio.enResult.Success)
                        {
                            // Overwrites the same wifischedule_rule field that Read_MainUI_Data
                            // fills, so whichever read ran last determines the stored schedule.
                            wifischedule_rule = r_wifischedule_obj.rule;

                            // Only the phase-2 flag is checked here; the guest schedule filter is
                            // not initialised when it is false, while the guest Wi-Fi init still
                            // runs.
                            if (NorraNor_MainWindow.isphase2Support)
                            {
                                Dispatcher.BeginInvoke(new Action(delegate
                                {
                                    HR_guest_filter.Init(wifischedule_rule);

                                }));
                            }

                            Dispatcher.BeginInvoke(new Action(delegate
                            {
                                Get_childGuest_Wifi_Init(r_obj);
                            }));

                        }
                        else
                        {
                            throw new Exception("cmd_get_wifiSchedule failed!");
                        }


                    }
                    else
                    {
                        // A failed guest Wi-Fi request and a failed Wi-Fi request both end in the
                        // same catch, logging and logging out.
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
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    Logout(false);

                }));

            }
            finally
            {
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    // 關閉畫面open
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

                }));
            }
        }

        /// <summary>
        /// Writes a single Wi-Fi configuration, waits out the device countdown, then reads the
        /// settings back and refreshes the UI from the read-back rather than from the object that
        /// was sent.
        /// </summary>
        private void UpDateWifiSetting(object o)
        {
            try
            {

                Dispatcher.BeginInvoke(new Action(delegate
                {
                    // 開啟畫面open
                    Set_loadingEnable();
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                }));

                // A non-set_wifi_obj argument throws InvalidCastException. A null argument casts
                // without error, sends nothing, and just reaches the finally cleanup.
                GalreLio.set_wifi_obj set_wifi_obj = (GalreLio.set_wifi_obj)o;


                if (set_wifi_obj != null)
                {
                    // Called with false, whereas the wizard passes true for the same command.
                    GalreLio.default_result_obj r_setwifi_obj = galreLio.cmd_set_wifi(set_wifi_obj, false);
                    if (r_setwifi_obj.result == GalreLio.enResult.Success)
                    {
                        if (r_setwifi_obj.countdown != 0)
                        {
                            Dispatcher.BeginInvoke(new Action(delegate
                            {
                                Set_loadingPercent(r_setwifi_obj.countdown, 0, 100, false);

                            }));

                            // Blocks for the countdown, for example 3 × 1000 = 3000 ms, so the
                            // read-back below is issued only after that wait.
                            System.Threading.Thread.Sleep(1000 * r_setwifi_obj.countdown);

                        }
                        // get wifi
                        GalreLio.get_wifi_obj r_getwifi_obj = galreLio.cmd_get_wifi();
                        // If the write succeeds but the read-back fails, the new settings stay
                        // applied on the device while the session is still logged out.
                        if (r_getwifi_obj.result == GalreLio.enResult.Success)
                        {
                            Dispatcher.BeginInvoke(new Action(delegate
                            {
                                Get_childWifi_Init(r_getwifi_obj);

                            }));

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
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    Logout(false);

                }));

            }
            finally
            {
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    // 關閉畫面open
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Init_loadingPercent();
                }));
            }
        }

        /// <summary>
        /// Same write, wait and read-back sequence as UpDateWifiSetting, but for the multiple-Wi-Fi
        /// configuration, refreshing through Get_childMultiple_Wifi_Init.
        /// </summary>
        private void UpDateMutiplieWifiSetting(object o)
        {
            try
            {

                Dispatcher.BeginInvoke(new Action(delegate
                {
                    // 開啟畫面open
                    Set_loadingEnable();
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                }));

                // The argument must be a set_multiple_wifi_obj or null. Null skips all commands,
                // and the finally block still hides the overlay and resets progress.
                GalreLio.set_multiple_wifi_obj set_wifi_obj = (GalreLio.set_multiple_wifi_obj)o;


                if (set_wifi_obj != null)
                {
                    GalreLio.default_result_obj r_setwifi_obj = galreLio.cmd_set_multiple_wifi(set_wifi_obj);
                    if (r_setwifi_obj.result == GalreLio.enResult.Success)
                    {
                        if (r_setwifi_obj.countdown != 0)
                        {
                            Dispatcher.BeginInvoke(new Action(delegate
                            {
                                Set_loadingPercent(r_setwifi_obj.countdown, 0, 100, false);

                            }));

                            // The countdown sleep runs after the progress delegate is queued, so
                            // the UI can show progress while this thread waits before reading
                            // back.
                            System.Threading.Thread.Sleep(1000 * r_setwifi_obj.countdown);

                        }
                        // get wifi
                        GalreLio.get_multiple_wifi_obj r_obj = galreLio.cmd_get_multiple_wifi();
                        if (r_obj.result == GalreLio.enResult.Success)
                        {
                            Dispatcher.BeginInvoke(new Action(delegate
                            {
                                Get_childMultiple_Wifi_Init(r_obj);

                            }));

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
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    Logout(false);

                }));

            }
            finally
            {
                // Resets the progress state set by Set_loadingEnable and Set_loadingPercent, so
                // the next operation starts from a cleared display.
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    // 關閉畫面open
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Init_loadingPercent();

                }));
            }
        }
    }
}
