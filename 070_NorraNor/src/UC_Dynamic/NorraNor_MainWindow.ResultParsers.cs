/*
 * Handles the results of router API calls and builds the requests sent back to the router, all
 * within one partial of the main window. Each paser_ handler logs the call and moves its UI work
 * onto the dispatcher thread. Most handlers only pass the returned countdown to
 * Set_loadingPercent, while the get handlers fill channel lists, schedule combo boxes, the
 * multiple-SSID and guest-network panels, the WAN connection type and the DDNS fields. The copy_
 * helpers work the other way: they read the 2G, 5G and 6G child controls and main-page controls
 * into request objects, which the button handlers send through GalreLios.getThis() with
 * PELRAVELRouterResponseCallBack. The shared wifischedule_rule list connects both directions,
 * because schedule combo box indexes are used as positions in it, both when selections are
 * restored after a schedule change and when a schedule uuid is written into a request.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Management.Instrumentation;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xaml;
using UC_Dynamic;

namespace UC_Dynamic
{
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Logs the returned status and countdown, then queues the progress update with BeginInvoke
        /// so the calling thread does not wait for the UI. The logged Func name comes from
        /// ReflectedType, so it is the class name rather than the method name; the status and
        /// countdown values are what tell entries apart.
        /// </summary>
        private void paser_pelravel_router_first_setup(GalreLio.default_result_obj r_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name + " , status : " + r_obj.status.ToString() + " , countdown : " + r_obj.countdown.ToString(), false);

            base.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The countdown is shown against a fixed range of 0 to 100. Every progress update
                // in this file uses that range except the login handler, which computes its own
                // upper bound.
                this.Set_loadingPercent(r_obj.countdown, 0, 100, false);
            }));
        }

        private void paser_pelravel_router_wizard_start(GalreLio.default_result_obj r_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name + " , status : " + r_obj.status.ToString() + " , countdown : " + r_obj.countdown.ToString(), false);
            base.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Set_loadingPercent(r_obj.countdown, 0, 100, false);
            }));
        }

        /// <summary>
        /// Runs on a login result. It switches the window from the login page to the main layout,
        /// records the system language, then posts the progress update. The visibility changes and
        /// the language read happen directly rather than through the dispatcher, so this handler
        /// must be called on the UI thread or WPF throws InvalidOperationException.
        /// </summary>
        private void paser_pelravel_router_login(GalreLio.login_result_obj r_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name + " , status : " + r_obj.status.ToString() + " , err_code : " + r_obj.err_code.ToString() + " , firmware_ver : " + r_obj.firmware_ver, false);

            status_component_item.Visibility = Visibility.Visible;
            method_func_component_item.Visibility = Visibility.Visible;
            foot_bar.Visibility = Visibility.Visible;
            _gr_PELRAVELRouter_LoginPage.Visibility = Visibility.Hidden;
            _SupportCharaterLimt.system_lang = titleManagement.getSystemLanguage();

            base.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The upper bound is the product of three configured strings. For example,
                // interval "5", try count "12" and begin count "2" give 5 × 12 × 2 = 120. Each
                // string is parsed as UInt16, so text that is not a whole number from 0 to 65535
                // throws inside the queued delegate rather than in this method. The product itself
                // is computed as int.
                Set_loadingPercent(r_obj.countdown, 0, UInt16.Parse(RouterPollingInterval) * UInt16.Parse(RouterPollintTryCount) * UInt16.Parse(RouterBeginToPollintTryCount), false);

            }));
        }

        private void paser_pelravel_router_internetwizard_complete(GalreLio.default_result_obj r_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name + " , status : " + r_obj.status.ToString() + " , countdown : " + r_obj.countdown.ToString(), false);

            base.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Set_loadingPercent(r_obj.countdown, 0, 100, false);
            }));
        }

        /// <summary>
        /// Finishing the wireless wizard updates the progress, then leaves both wizard success
        /// panels and returns to the main page title.
        /// </summary>
        private void paser_pelravel_router_wirelesswizard_complete_setting(GalreLio.default_result_obj r_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name + " , status : " + r_obj.status.ToString() + " , countdown : " + r_obj.countdown.ToString(), false);

            base.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Set_loadingPercent(r_obj.countdown, 0, 100, false);
            }));

            // This second BeginInvoke, at the same priority, is queued after the first, so the
            // progress update runs before the panels are hidden and the main title is restored.
            base.Dispatcher.BeginInvoke(new Action(() =>
            {
                gr_PELRAVELRouter_InternetWizard_Success.Visibility = Visibility.Hidden;
                gr_PELRAVELRouter_WirelessWizard_Success.Visibility = Visibility.Hidden;
                tb_PELRAVELRouter_MainPage_Title.Text = _PELRAVELRouter_MainPage_Title;
                title_sp.Visibility = Visibility.Visible;
            }));
        }

        private void paser_pelravel_router_save_wifi_setting(GalreLio.default_result_obj r_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name + " , status : " + r_obj.status.ToString() + " , countdown : " + r_obj.countdown.ToString(), false);

            base.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Set_loadingPercent(r_obj.countdown, 0, 100, false);

            }));
        }

        /// <summary>
        /// Builds the channel choices for the 2G, 5G and 6G wireless children from the router
        /// status. Each list starts with the localized Auto entry at index 0, followed by one "CH
        /// n" entry per channel, so a null channel list leaves only Auto. copy_obj_to_child_wifi
        /// relies on this layout: it sends index 0 as channel 0 and parses any other item back from
        /// the text after the space. Controls are set directly, so the caller must be on the UI
        /// thread.
        /// </summary>
        private void init_childWiFiChannelList(GalreLio.status_result_obj r_status_obj)
        {
            try
            {
                // FindResource throws if the key is missing. That lands in the catch below, like
                // any other failure while the lists are being built.
                List<string> ch_list_2 = new List<string> { (string)this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Channel_Auto") };

                if(r_status_obj.channel_list_2 != null)
                {
                    for (int i = 0; i < r_status_obj.channel_list_2.Count; i++)
                    {
                        // For example, channel 36 becomes "CH 36", which Split(' ')[1] later turns
                        // back into 36.
                        string temp = "CH " + r_status_obj.channel_list_2[i].ToString();
                        ch_list_2.Add(temp);
                    }
                }

                List<string> ch_list_5 = new List<string> { (string)this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Channel_Auto") };

                if(r_status_obj.channel_list_5 != null)
                {
                    for (int i = 0; i < r_status_obj.channel_list_5.Count; i++)
                    {
                        string temp = "CH " + r_status_obj.channel_list_5[i].ToString();
                        ch_list_5.Add(temp);
                    }
                }

                List<string> ch_list_6 = new List<string> { (string)this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Channel_Auto") };

                if(r_status_obj.channel_list_6 != null)
                {
                    for (int i = 0; i < r_status_obj.channel_list_6.Count; i++)
                    {
                        string temp = "CH " + r_status_obj.channel_list_6[i].ToString();
                        ch_list_6.Add(temp);
                    }
                }

                // The PSC list is built the same way but is not bound to a combo box here. It is
                // only handed to the 6G child, together with the full 6G list.
                List<string> ch_list_6_psc = new List<string>{ (string)this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Channel_Auto") };

                if (r_status_obj.Channel_list_6_psc != null)
                {
                    for (int i = 0; i < r_status_obj.Channel_list_6_psc.Count; i++)
                    {
                        string temp = "CH " + r_status_obj.Channel_list_6_psc[i].ToString();
                        ch_list_6_psc.Add(temp);
                    }
                }
                _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = ch_list_2;
                _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = ch_list_5;
                _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = ch_list_6;
                // The 6G child keeps its own references to both lists, alongside the one bound as
                // ItemsSource.
                _child_Wireless_6G.channel6_list = ch_list_6;
                _child_Wireless_6G.channel6PSC_list = ch_list_6_psc;
            }
            catch (Exception ex)
            {
                // On any exception, the message and stack trace are logged and
                // Init_childWiFi_FirmWare4_0 is queued on the dispatcher instead of finishing the
                // setup. Any ItemsSource already assigned before the failure stays in place.
                Log.LibLogWriter("Error : " + ex.Message + ex.StackTrace, false);
                base.Dispatcher.BeginInvoke(new Action(Init_childWiFi_FirmWare4_0));
            }
        }

        /// <summary>
        /// Uses Invoke rather than BeginInvoke, so the calling thread blocks until
        /// childWifiSchedule_Init has finished on the UI thread.
        /// </summary>
        private void paser_pelravel_router_get_wifi_schedule(GalreLio.get_wifischedule_obj r_wifischedule_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name, false);
            base.Dispatcher.Invoke(new Action(() => { this.childWifiSchedule_Init(r_wifischedule_obj); }));
        }

        /// <summary>
        /// Handles the schedule list returned after a delete. Deleting a rule shifts the positions
        /// of later rules, so each band's selection is remembered by uuid rather than by index; the
        /// list is then replaced and each selection is found again by uuid. Example: rules A, B, C,
        /// D with 5G on index 2 (C). After B is deleted the new list is A, C, D, so the loop finds
        /// C at index 1 and sets 5G to 1.
        /// </summary>
        private void paser_pelravel_router_delete_wifi_schedule(GalreLio.get_wifischedule_obj r_wifischedule_obj)
        {
            base.Dispatcher.BeginInvoke(new Action(() =>
            {
                string uuid_2G = "";
                string uuid_5G = "";
                string uuid_6G = "";

                // Index 0 is skipped and leaves the uuid empty. A selected index is used directly
                // as a position in the current wifischedule_rule, so the combo items must line up
                // with that list. These lookups must run before the list is replaced below,
                // because they need the old positions.
                if (_child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex > 0)
                {
                    uuid_2G = wifischedule_rule[_child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex].uuid;
                }
                if (_child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex > 0)
                {
                    uuid_5G = wifischedule_rule[_child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex].uuid;
                }
                if (_child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex > 0)
                {
                    uuid_6G = wifischedule_rule[_child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex].uuid;
                }

                // From here on, wifischedule_rule is the list the router sent, and
                // childWifiSchedule_Init rebuilds the schedule controls from the same object.
                wifischedule_rule = r_wifischedule_obj.rule;
                this.childWifiSchedule_Init(r_wifischedule_obj);

                for (int i = 0; i < wifischedule_rule.Count; i++)
                {
                    // The empty check keeps a band with no remembered rule from matching anything.
                    // A band whose rule no longer exists in the new list is not reassigned by this
                    // loop.
                    if (wifischedule_rule[i].uuid == uuid_2G && !string.IsNullOrEmpty(uuid_2G))
                    {
                        _child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = i;
                    }
                    if (wifischedule_rule[i].uuid == uuid_5G && !string.IsNullOrEmpty(uuid_5G))
                    {
                        _child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = i;
                    }
                    if (wifischedule_rule[i].uuid == uuid_6G && !string.IsNullOrEmpty(uuid_6G))
                    {
                        _child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = i;
                    }
                }

                // These comparisons use the uuids captured before the list was replaced, so a band
                // that pointed at wifischedule_seletItme keeps its radio On box checked after the
                // rebuild.
                if (uuid_2G == wifischedule_seletItme.uuid)
                {
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;
                }
                if (uuid_5G == wifischedule_seletItme.uuid)
                {
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;
                }
                if (uuid_6G == wifischedule_seletItme.uuid)
                {
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;
                }
            }));
        }

        /// <summary>
        /// Handles the schedule list returned after an add. All three band selections are saved
        /// first, then the list is replaced and the controls rebuilt. The band chosen in the main
        /// band selector gets the new rule, and the other two get their old indexes back. The new
        /// rule is taken to be the last one in the returned list.
        /// </summary>
        private void paser_pelravel_router_add_wifi_schedule(GalreLio.get_wifischedule_obj r_wifischedule_obj)
        {
            base.Dispatcher.BeginInvoke(new Action(() =>
            {
                int index_2G = _child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex;
                int index_5G = _child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex;
                int index_6G = _child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex;

                wifischedule_rule = r_wifischedule_obj.rule;
                // For example, four returned rules give new_index 3. An empty list gives -1, which
                // clears the selection of that band's combo box.
                int new_index = wifischedule_rule.Count - 1;
                this.childWifiSchedule_Init(r_wifischedule_obj);

                // Band selector indexes 0, 1 and 2 map to the 2G, 5G and 6G children. Any other
                // index, such as -1 with nothing selected, matches none of the three blocks, so no
                // combo box is reassigned after the rebuild.
                if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.SelectedIndex == 0)
                {
                    _child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = new_index;
                    _child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = index_5G;
                    _child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = index_6G;
                }
                if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.SelectedIndex == 1)
                {
                    _child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = index_2G;
                    _child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = new_index;
                    _child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = index_6G;
                }
                if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.SelectedIndex == 2)
                {
                    _child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = index_2G;
                    _child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = index_5G;
                    _child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = new_index;
                }
            }));
        }

        /// <summary>
        /// Handles the schedule list returned after an edit. All three saved indexes are put back
        /// unchanged after the list is replaced and the controls rebuilt, so each band keeps its
        /// position in the new list.
        /// </summary>
        private void paser_pelravel_router_edit_wifi_schedule(GalreLio.get_wifischedule_obj r_wifischedule_obj)
        {
            base.Dispatcher.BeginInvoke(new Action(() =>
            {
                int index_2G = _child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex;
                int index_5G = _child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex;
                int index_6G = _child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex;

                wifischedule_rule = r_wifischedule_obj.rule;
                this.childWifiSchedule_Init(r_wifischedule_obj);

                _child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = index_2G;
                _child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = index_5G;
                _child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = index_6G;
            }));
        }

        /// <summary>
        /// Invoke blocks the caller until Get_childWifi_Init has filled the wireless children on
        /// the UI thread.
        /// </summary>
        private void paser_pelravel_router_get_wifi_setting(GalreLio.get_wifi_obj r_wifi_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name, false);
            base.Dispatcher.Invoke(new Action(() => { this.Get_childWifi_Init(r_wifi_obj); }));
        }

        /// <summary>
        /// Result of a wireless settings save. The status and countdown are logged, and only the
        /// progress display changes.
        /// </summary>
        private void paser_pelravel_router_set_wifi_setting(GalreLio.default_result_obj r_setwifi_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name + " status : " + r_setwifi_obj.status.ToString() + ", countdown : " + r_setwifi_obj.countdown.ToString(), false);
            base.Dispatcher.BeginInvoke(new Action(() => { this.Set_loadingPercent(r_setwifi_obj.countdown, 0, 100, false); }));
        }

        /// <summary>
        /// Fills the multiple-SSID children, then decides which of them to show from the radio
        /// states in r_wifi_obj. wifi[0], wifi[1] and wifi[2] are read as the 2G, 5G and 6G radios,
        /// so when smart is false, wifi must hold at least three entries or the delegate throws an
        /// index exception.
        /// </summary>
        private void paser_pelravel_router_get_multiple_wifi(GalreLio.get_wifi_obj r_wifi_obj, GalreLio.get_multiple_wifi_obj r_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name, false);
            base.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Get_childMultiple_Wifi_Init(r_obj);

                // Without smart mode, each band's panel follows its own radio. Only the 2G radio
                // controls the shared radio-off panel and the Save button, so with 2G off, Save
                // stays disabled even if 5G or 6G is on.
                if (!r_wifi_obj.smart)
                {
                    if (r_wifi_obj.wifi[0].radio)
                    {
                        _child_MultipSSID_2G.gr_MultipSSID_item.Visibility = Visibility.Visible;
                        gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off.Visibility = Visibility.Hidden;
                        bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save.IsEnabled = true;
                    }
                    else
                    {
                        _child_MultipSSID_2G.gr_MultipSSID_item.Visibility = Visibility.Hidden;
                        gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off.Visibility = Visibility.Visible;
                        bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save.IsEnabled = false;
                    }

                    if (r_wifi_obj.wifi[1].radio)
                    {
                        _child_MultipSSID_5G.gr_MultipSSID_item.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        _child_MultipSSID_5G.gr_MultipSSID_item.Visibility = Visibility.Hidden;
                    }
                    if (r_wifi_obj.wifi[2].radio)
                    {
                        _child_MultipSSID_6G.gr_MultipSSID_item.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        _child_MultipSSID_6G.gr_MultipSSID_item.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    // In smart mode all three panels are shown, and the radio-off panel and Save
                    // button are left as they were. The guest network handler differs here: it
                    // also hides its radio-off panel.
                    _child_MultipSSID_2G.gr_MultipSSID_item.Visibility = Visibility.Visible;
                    _child_MultipSSID_5G.gr_MultipSSID_item.Visibility = Visibility.Visible;
                    _child_MultipSSID_6G.gr_MultipSSID_item.Visibility = Visibility.Visible;
                }
            }));
        }

        /// <summary>
        /// Unlike the other set results, this one writes no log line before updating the progress.
        /// </summary>
        private void paser_pelravel_router_set_multiple_wifi(GalreLio.default_result_obj r_setwifi_obj)
        {
            base.Dispatcher.BeginInvoke(new Action(() => { this.Set_loadingPercent(r_setwifi_obj.countdown, 0, 100, false); }));
        }

        /// <summary>
        /// Same structure as the multiple-SSID handler, applied to the guest network children.
        /// Get_childGuest_Wifi_Init runs first, then visibility follows the radio states, and the
        /// 2G radio alone controls the radio-off panel and the guest Save button.
        /// </summary>
        private void paser_pelravel_router_get_guest_network(GalreLio.get_wifi_obj r_wifi_obj, GalreLio.get_guest_wifi_obj r_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name, false);
            base.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Get_childGuest_Wifi_Init(r_obj);

                if (!r_wifi_obj.smart)
                {
                    if (r_wifi_obj.wifi[0].radio)
                    {
                        _child_GuestNetwork_2G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Visible;
                        gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off.Visibility = Visibility.Hidden;
                        bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = true;

                    }
                    else
                    {
                        _child_GuestNetwork_2G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Hidden;
                        gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off.Visibility = Visibility.Visible;
                        bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = false;
                    }

                    if (r_wifi_obj.wifi[1].radio)
                    {
                        _child_GuestNetwork_5G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        _child_GuestNetwork_5G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Hidden;
                    }
                    if (r_wifi_obj.wifi[2].radio)
                    {
                        _child_GuestNetwork_6G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        _child_GuestNetwork_6G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Hidden;
                    }

                }
                else
                {
                    // Smart mode shows all three guest panels and hides the radio-off panel. The
                    // Save button keeps whatever state it had.
                    _child_GuestNetwork_2G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Visible;
                    _child_GuestNetwork_5G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Visible;
                    _child_GuestNetwork_6G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Visible;
                    gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off.Visibility = Visibility.Hidden;
                }
            }));
        }

        /// <summary>
        /// The same schedule object is applied to each of the three guest children in turn, so they
        /// all receive the same rule list.
        /// </summary>
        private void paser_pelravel_router_get_guest_network_schedule(GalreLio.get_wifischedule_obj r_wifischedule_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name, false);
            base.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.get_GuestNetwork_Schedule_init(_child_GuestNetwork_2G, r_wifischedule_obj);
                this.get_GuestNetwork_Schedule_init(_child_GuestNetwork_5G, r_wifischedule_obj);
                this.get_GuestNetwork_Schedule_init(_child_GuestNetwork_6G, r_wifischedule_obj);

            }));
        }

        private void paser_pelravel_router_set_guest_network(GalreLio.default_result_obj r_setwifi_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name + " status : " + r_setwifi_obj.status.ToString() + ", countdown : " + r_setwifi_obj.countdown.ToString(), false);
            base.Dispatcher.BeginInvoke(new Action(() => { this.Set_loadingPercent(r_setwifi_obj.countdown, 0, 100, false); }));
        }

        /// <summary>
        /// The WAN, language, time and restart results below all work the same way: they log the
        /// class name and show the returned countdown on the 0 to 100 progress range.
        /// </summary>
        private void paser_pelravel_router_set_wan(GalreLio.default_result_obj r_setwifi_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name, false);
            base.Dispatcher.BeginInvoke(new Action(() => { this.Set_loadingPercent(r_setwifi_obj.countdown, 0, 100, false); }));
        }

        private void paser_pelravel_router_set_language(GalreLio.default_result_obj r_setwifi_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name, false);
            base.Dispatcher.BeginInvoke(new Action(() => { this.Set_loadingPercent(r_setwifi_obj.countdown, 0, 100, false); }));
        }

        private void paser_pelravel_router_set_time(GalreLio.default_result_obj r_setwifi_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name, false);
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name, false);
            base.Dispatcher.BeginInvoke(new Action(() => { this.Set_loadingPercent(r_setwifi_obj.countdown, 0, 100, false); }));
        }

        private void paser_pelravel_set_restart(GalreLio.default_result_obj r_setwifi_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name, false);
            base.Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_setwifi_obj.countdown, 0, 100, false); }));
        }

        /// <summary>
        /// Maps the WAN check status onto the Internet wizard. Statuses 1, 2 and 3 hide the
        /// reconnect panel, show the connection type panel and preselect obtain-IP, PPPoE or fixed
        /// IP; copy_child_to_obj_wan_setting later sends those three as "dhcp", "pppoe" and
        /// "static". Each branch returns, so only one branch runs.
        /// </summary>
        private void paser_pelravel_router_check_wan(GalreLio.check_wan_object r_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name, false);

            base.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (r_obj.status == 1)
                {
                    gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Hidden;
                    _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Visible;
                    _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_Obtain_IP.IsChecked = true;
                    return;
                }

                if (r_obj.status == 2)
                {
                    gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Hidden;
                    _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Visible;
                    _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE.IsChecked = true;
                    return;
                }
                if (r_obj.status == 3)
                {
                    gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Hidden;
                    _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Visible;
                    _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_Fixed_IP.IsChecked = true;
                    return;
                }
                // Status 0 and the final else do the same thing. For example, a status of 7 also
                // shows the reconnect panel and hides the connection type choice.
                if (r_obj.status == 0)
                {

                    gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Visible;
                    _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Hidden;
                    return;
                }
                else
                {
                    gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Visible;
                    _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Hidden;

                    return;
                }
            }));
        }

        /// <summary>
        /// Copies the DDNS settings into the WAN page. It sets controls without the dispatcher, so
        /// the caller must be on the UI thread. The enable flag drives both the checkbox and the
        /// content panel. The id, password, provider and domain are written whether or not DDNS is
        /// enabled, so the hidden panel still holds the router's values.
        /// </summary>
        private void paser_pelravel_get_wan_ddns_setting(GalreLio.get_wan_ddns_object r_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name, false);
            if (r_obj.enable)
            {
                ch_PELRAVELRouter_WAN_DDNS.IsChecked = true;
                gr_PELRAVELRouter_WAN_DDNS_Content.Visibility = Visibility.Visible;
            }
            else
            {
                ch_PELRAVELRouter_WAN_DDNS.IsChecked = false;
                gr_PELRAVELRouter_WAN_DDNS_Content.Visibility = Visibility.Hidden;
            }
            tb_PELRAVELRouter_WAN_DDNS_ID.Text = r_obj.id;
            pb_PELRAVELRouter_WAN_DDNS_Password.Password = r_obj.password;
            // The provider is matched through SelectedValue, so it has to equal an item's
            // selected-value form for a selection to appear.
            cb_PELRAVELRouter_WAN_DDNS_Provider.SelectedValue = r_obj.provider;
            tb_PELRAVELRouter_WAN_DDNS_Domain.Text = r_obj.domain;

        }

        #region save setting
        /// <summary>
        /// Reads one wireless child's controls into r_obj for a Set_Wifi request. With the On radio
        /// checked it fills radio, channel, rate, power, bandwidth and schedule. With Off checked
        /// it writes only radio "off", and with neither checked r_obj is left unchanged. IsChecked
        /// is a nullable bool, which is why it is compared with true.
        /// </summary>
        private void copy_obj_to_child_wifi(ref GalreLio.get_wifi_obj r_obj, ref FENRAVIKRouter_MainWindow_Wireless child)
        {
            if (child.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Radio.IsChecked == true)
            {
                int temp_ch = child.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex;
                int temp_schedule = child.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex;

                r_obj.radio = "on";
                // Channel index 0 is the Auto entry added by init_childWiFiChannelList and is sent
                // as 0. Any other item is text like "CH 149", whose second space-separated part
                // gives 149. An index of -1 reaches the else branch, where a null SelectedItem
                // throws before the split.
                if (temp_ch == 0)
                {
                    r_obj.channel = 0;
                }
                else
                {
                    r_obj.channel = Convert.ToInt32( child.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem.ToString().Split(' ')[1]);
                }


                // Rate and bandwidth are looked up from WiFiRateList and WiFiBandwidthList at the
                // combo index, so those lists must match the combo items in order and length.
                // Power is sent as the raw index.
                r_obj.rate = (UInt32)WiFiRateList[child.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_TransmissionRate.SelectedIndex];
                r_obj.power = child.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_TransmissionPower.SelectedIndex;
                r_obj.bandwidth = WiFiBandwidthList[child.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_RfBandwidth.SelectedIndex];
                

                // Schedule index 0 is sent as "always", the last index of wifischedule_rule as an
                // empty uuid, and any other index as that rule's uuid. Example with five rules:
                // index 0 gives "always", index 4 gives "", and index 2 gives
                // wifischedule_rule[2].uuid.
                if (temp_schedule == 0 )
                {
                    r_obj.radio_schedule.uuid = "always";
                }
                else if(temp_schedule == wifischedule_rule.Count -1)
                {
                    r_obj.radio_schedule.uuid = "";
                }
                else
                {
                    r_obj.radio_schedule.uuid = this.wifischedule_rule[temp_schedule].uuid;
                }

               
            }
            else if (child.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Radio_off.IsChecked == true)
            {
                r_obj.radio = "off";
            }
        }

        /// <summary>
        /// Reads the multiple-SSID controls of one child into the first entry of r_obj.ssid.
        /// ssid[0] and its del_uuid[0] are written in place, so both must already exist in r_obj.
        /// Broadcast and isolate are always sent as "on" and "off", and the displayed security text
        /// is converted through Security_Method_Format_To_Interface.
        /// </summary>
        private void copy_obj_to_child_multiple_wifi(ref GalreLio.get_multiple_wifi_obj r_obj, ref FENRAVIKRouter_MainWindow_Wireless child)
        {
            if (child.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio.IsChecked == true)
            {
                r_obj.ssid[0].radio = "on";
                r_obj.ssid[0].name = child.txb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_NetworkName.Text;
                r_obj.ssid[0].broadcast = "on";
                r_obj.ssid[0].isolate = "off";
                r_obj.ssid[0].security = GalreLios.getThis().Security_Method_Format_To_Interface(child.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_NetworkAuthentication.SelectedItem.ToString());
                r_obj.ssid[0].del_uuid[0] = "";
                r_obj.ssid[0].key = child.txb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_NetworkKey.Text;
                // The smart-connect band flags are only written when GalreLio reports
                // smart-connect support. sc_band1 follows the 5G dual-band box, sc_band2 follows
                // the 6G one, and sc_band3 is always false. Without support, they keep whatever
                // r_obj already held.
                if (GalreLio.getSmartConnectSupport())
                {
                    if (child.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_5GDualBand.IsChecked == true)
                    {
                        r_obj.ssid[0].sc_band1 = true;
                    }
                    else
                    {
                        r_obj.ssid[0].sc_band1 = false;
                    }
                    if (child.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_6GDualBand.IsChecked == true)
                    {
                        r_obj.ssid[0].sc_band2 = true;
                    }
                    else
                    {
                        r_obj.ssid[0].sc_band2 = false;
                    }
                    r_obj.ssid[0].sc_band3 = false;
                }

            }
            else if (child.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Off.IsChecked == true)
            {
                r_obj.ssid[0].radio = "off";
            }
        }

        /// <summary>
        /// Reads one guest network child into r_obj.ssid[0]. With On checked it fills radio, name,
        /// security, key and schedule. With Off checked it writes only radio "off", and otherwise
        /// nothing changes.
        /// </summary>
        private void copy_obj_to_child_guest_network(ref GalreLio.get_guest_wifi_obj r_obj, ref FENRAVIKRouter_MainWindow_Wireless child)
        {
            int temp_schedule = 0;

            if (child.ch_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio.IsChecked == true)
            {
                temp_schedule = 0;
                r_obj.ssid[0].radio = "on";
                r_obj.ssid[0].name = child.txb_PELRAVELRouter_MainPage_Content_GuestNetwork_NetworkName.Text;
                // A null security selection leaves security untouched. Otherwise the displayed
                // text must be a key of GuestNetwork_Security_Dictionary, or the lookup throws
                // KeyNotFoundException.
                if (child.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_NetworkAuthentication.SelectedItem != null)
                {
                    r_obj.ssid[0].security = GuestNetwork_Security_Dictionary[child.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_NetworkAuthentication.SelectedItem.ToString()];
                }

                r_obj.ssid[0].key = child.txb_PELRAVELRouter_MainPage_Content_GuestNetwork_NetworkKey.Text;

                // Unlike the main wireless settings, the schedule index is used directly as a
                // position in wifischedule_rule, with no "always" or empty mapping. Index 0
                // therefore sends the first rule's uuid, and an index of -1 with nothing selected
                // throws ArgumentOutOfRangeException.
                temp_schedule = child.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex;
                r_obj.ssid[0].radio_schedule.uuid = wifischedule_rule[temp_schedule].uuid;
            }
            else if (child.ch_PELRAVELRouter_MainPage_Content_GuestNetwork_Off.IsChecked == true)
            {
                r_obj.ssid[0].radio = "off";
            }
        }

        #endregion save setting

        #region wan setting
        /// <summary>
        /// Fills a WAN request from the Internet wizard's connection type. The checks run in the
        /// order obtain IP, PPPoE, fixed IP, and the first checked one sets mode to "dhcp", "pppoe"
        /// or "static". With none checked, r_obj is left as created. Only the fields of the chosen
        /// mode are written.
        /// </summary>
        private void copy_child_to_obj_wan_setting(ref GalreLio.set_wan_obj r_obj)
        {
            if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_Obtain_IP.IsChecked == true)
            {
                r_obj.mode = "dhcp";
            }
            else if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE.IsChecked == true)
            {
                r_obj.mode = "pppoe";
                r_obj.account = _child_InternetWizard.txb_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE_Account.Text;
                r_obj.password = _child_InternetWizard.pb_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE_Password.Password;
            }
            else if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_Fixed_IP.IsChecked == true)
            {
                r_obj.mode = "static";
                r_obj.ip = _child_InternetWizard.txb_PELRAVELRouter_InternetWizard_Connection_Type_FixedIP_Addr.Text;
                r_obj.netmask = _child_InternetWizard.txb_PELRAVELRouter_InternetWizard_Connection_Type_FixedIP_NetMask.Text;
                r_obj.gateway = _child_InternetWizard.txb_PELRAVELRouter_InternetWizard_Connection_Type_FixedIP_ISP_Gateway_Address.Text;

                // DNS settings come from the main WAN settings page, not the wizard child. The
                // chosen method is mapped from its displayed text through
                // WAN_Fixed_IP_DNS_Server_Method_dict and written with the index to the
                // PELRAVELRouter setting log before being sent.
                int tmp_idx = cb_PELRAVELRouter_MainPage_Setting_WAN_Settings_FixedIP_DNS_Server.SelectedIndex;
                // This lookup and the one for auto_dns both use the combo's displayed text as the
                // key. An item missing from WAN_Fixed_IP_DNS_Server_Method_dict throws
                // KeyNotFoundException, and a null SelectedItem throws before the lookup.
                string temp_t = WAN_Fixed_IP_DNS_Server_Method_dict[cb_PELRAVELRouter_MainPage_Setting_WAN_Settings_FixedIP_DNS_Server.SelectedItem.ToString()];
                GalreLio.ControlAPIs.write_Log(tmp_idx + "\r\n" + temp_t, System.IO.Path.Combine("Log", "PELRAVELRouter", "PELRAVELRouter_setting.log"), MethodBase.GetCurrentMethod().ReflectedType.Name + "->" + MethodBase.GetCurrentMethod().Name);

                r_obj.auto_dns = WAN_Fixed_IP_DNS_Server_Method_dict[cb_PELRAVELRouter_MainPage_Setting_WAN_Settings_FixedIP_DNS_Server.SelectedItem.ToString()];

                // dns1 and dns2 are sent as typed, whichever DNS method was chosen.
                r_obj.dns1 = txb_PELRAVELRouter_MainPage_Setting_WAN_Settings_FixedIP_DNS_Server1.Text;
                r_obj.dns2 = txb_PELRAVELRouter_MainPage_Setting_WAN_Settings_FixedIP_DNS_Server2.Text;
            }
        }
        #endregion wan setting

        #region system setting
        /// <summary>
        /// Fills a time request from the main time settings. With Automatically checked, the zone
        /// comes from TimeZone_List at the combo index and the date and time fields are sent as the
        /// fixed values below. With Manually checked, the date comes from the date picker, hours
        /// and minutes come from the colon-separated text box, and seconds are always "00". With
        /// neither checked, obj is unchanged.
        /// </summary>
        private void copy_child_to_obj_setting_time(ref GalreLio.set_time_obj obj)
        {
            if (ch_PELRAVELRouter_MainPage_Setting_Time_Settings_Automatically_Radio.IsChecked == true)
            {
                obj.method = "Auto";
                obj.time_zone = TimeZone_List[cb_PELRAVELRouter_MainPage_Setting_Time_Settings_Time_Zone.SelectedIndex];
                obj.year = "0";
                obj.month = "1";
                obj.day = "1";
                obj.hrs = "0";
                obj.min = "00";
                obj.sec = "00";
            }
            else if (ch_PELRAVELRouter_MainPage_Setting_Time_Settings_Manually_Locale_Radio.IsChecked == true)
            {
                obj.method = "Manually";
                // SelectedDate.Value throws InvalidOperationException when no date is picked. Day
                // and month are not zero-padded; for example, 5 March gives day "5" and month "3".
                obj.day = dp_PELRAVELRouter_MainPage_Setting_Time_Settings_Manually_Day.SelectedDate.Value.Day.ToString();
                // The manual branch does not read the zone combo box. It always sends the entry at
                // index 35 of TimeZone_List, which therefore needs at least 36 entries.
                obj.time_zone = TimeZone_List[35];
                obj.year = dp_PELRAVELRouter_MainPage_Setting_Time_Settings_Manually_Day.SelectedDate.Value.Year.ToString();
                obj.month = dp_PELRAVELRouter_MainPage_Setting_Time_Settings_Manually_Day.SelectedDate.Value.Month.ToString();


                string[] temp_array;

                // For example, "14:30" gives hrs "14" and min "30". Text without a colon leaves
                // one element, and temp_array[1] throws IndexOutOfRangeException. Anything after a
                // second colon is ignored.
                temp_array = txb_PELRAVELRouter_MainPage_Setting_Time_Settings_Manually_Local_Hours.Text.Split(':');
                obj.hrs = temp_array[0];
                obj.min = temp_array[1];
                obj.sec = "00";
            }
        }
        #endregion system setting

        #region button event
        /// <summary>
        /// Handles Next in the Internet wizard. It clears both success panels and the reconnect
        /// panel, restores the main title and normalizes the fixed IP boxes, then either sends the
        /// WAN request or reports the validation error.
        /// </summary>
        private void button_PELRAVELRouter_InternetWizard_Next_Click(object sender, RoutedEventArgs e)
        {
            Log.LibLogWriter("Click go to Internet set up", false);
            gr_PELRAVELRouter_InternetWizard_Success.Visibility = Visibility.Hidden;
            gr_PELRAVELRouter_WirelessWizard_Success.Visibility = Visibility.Hidden;
            gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Hidden;
            tb_PELRAVELRouter_MainPage_Title.Text = _PELRAVELRouter_MainPage_Title;
            title_sp.Visibility = Visibility.Visible;


            // In each fixed IP box, every run of digits loses its leading zeros before
            // validation, e.g. "192.168.001.010" becomes "192.168.1.10". Empty boxes stay empty.
            string DropLeadingZeros(string s) => System.Text.RegularExpressions.Regex.Replace(s, @"\d+", m => m.Value.TrimStart('0').PadLeft(1, '0'));

            _child_InternetWizard.txb_PELRAVELRouter_InternetWizard_Connection_Type_FixedIP_Addr.Text = DropLeadingZeros(_child_InternetWizard.txb_PELRAVELRouter_InternetWizard_Connection_Type_FixedIP_Addr.Text);

            _child_InternetWizard.txb_PELRAVELRouter_InternetWizard_Connection_Type_FixedIP_NetMask.Text = DropLeadingZeros(_child_InternetWizard.txb_PELRAVELRouter_InternetWizard_Connection_Type_FixedIP_NetMask.Text);

            _child_InternetWizard.txb_PELRAVELRouter_InternetWizard_Connection_Type_FixedIP_ISP_Gateway_Address.Text = DropLeadingZeros(_child_InternetWizard.txb_PELRAVELRouter_InternetWizard_Connection_Type_FixedIP_ISP_Gateway_Address.Text);

            {
                // On success, the request is built from the current controls and sent
                // asynchronously. The reply goes to PELRAVELRouterResponseCallBack, and nothing
                // else in this method waits for it.
                if (_child_InternetWizard.ValidationCheck() == true)
                {
                    GalreLio.set_wan_obj t_obj = new GalreLio.set_wan_obj();
                    copy_child_to_obj_wan_setting(ref t_obj);
                    GalreLios.getThis().InternetWAN_Setting_Asyn(t_obj, PELRAVELRouterResponseCallBack);
                }

                else
                {
                    // On failure, the detail panels are set to match the checked connection type.
                    // The PPPoE panel follows its box, and the fixed IP panels are hidden unless
                    // fixed IP is checked, in which case their visibility is left as is.
                    if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE.IsChecked == true)
                    {
                        _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE_item.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE_item.Visibility = Visibility.Hidden;
                    }

                    if (_child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_Fixed_IP.IsChecked == true)
                    {

                    }
                    else
                    {
                        _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type_Fixed_IP_item.Visibility = Visibility.Hidden;
                        _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type_Fixed_IP_DNS_Server.Visibility = Visibility.Hidden;
                    }
                    Log.LibLogWriter("Validation Check : False", false);
                    // An empty title is replaced with "Error", so the error frame always gets a
                    // title.
                    if (_child_InternetWizard.lb_Err_Title.Text == "")
                    {
                        _child_InternetWizard.lb_Err_Title.Text = "Error";
                    }

                    pelravel_childFrame_Open(_child_InternetWizard.Title, _child_InternetWizard.lb_Err_Title.Text, _child_InternetWizard.lb_Err_Message.Text, "err");
                    // Both labels are cleared after the frame is opened, so the next failed check
                    // starts from empty labels.
                    _child_InternetWizard.lb_Err_Message.Text = "";
                    _child_InternetWizard.lb_Err_Title.Text = "";
                }

            }

        }

        /// <summary>
        /// Leaves the Internet wizard success panel for the wireless wizard. It clears
        /// b_Initial_Page, points browser_Address at resource_WirelessWizard and restores the main
        /// title.
        /// </summary>
        private void button_PELRAVELRouter_InternetWizard_Success_Click(object sender, RoutedEventArgs e)
        {
            Log.LibLogWriter("Click go to  Wireless", false);
            b_Initial_Page = false;
            browser_Address = resource_WirelessWizard;
            gr_PELRAVELRouter_InternetWizard_Success.Visibility = Visibility.Hidden;
            gr_PELRAVELRouter_WirelessWizard_Success.Visibility = Visibility.Hidden;
            tb_PELRAVELRouter_MainPage_Title.Text = _PELRAVELRouter_MainPage_Title;
            title_sp.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Builds one wifi request from the three wireless children and sends it asynchronously.
        /// The three copy calls share one t_obj and run in 2G, 5G, 6G order.
        /// </summary>
        private void button_PELRAVELRouter_WirelessWizard_Next_Click(object sender, RoutedEventArgs e)
        {
            Log.LibLogWriter("Click go to  Wireless Save", false);

            if (true == true)
            {
                GalreLio.get_wifi_obj t_obj = new GalreLio.get_wifi_obj();

                copy_obj_to_child_wifi(ref t_obj, ref _child_Wireless_2G);

                copy_obj_to_child_wifi(ref t_obj, ref _child_Wireless_5G);

                copy_obj_to_child_wifi(ref t_obj, ref _child_Wireless_6G);

                GalreLios.getThis().Set_Wifi_Asyn(t_obj, PELRAVELRouterResponseCallBack);
            }
        }

        /// <summary>
        /// Finishes the wireless wizard. If GalreLio reports the router is no longer connected, it
        /// logs out synchronously and returns before any panel or address change. Otherwise it
        /// moves to the main page by setting browser_Address to resource_MainPage and hiding the
        /// wizard panels.
        /// </summary>
        private void button_PELRAVELRouter_WirelessWizard_Success_Click(object sender, RoutedEventArgs e)
        {
            Log.LibLogWriter("Click go to  Setup Success", false);

            if (!GalreLio.check_PELRAVELRouter_Connected())
            {
                GalreLios.getThis().logout_Sync();
                return;
            }
            b_Initial_Page = false;
            browser_Address = resource_MainPage;
            gr_PELRAVELRouter_InternetWizard_Success.Visibility = Visibility.Hidden;
            gr_PELRAVELRouter_WirelessWizard_Success.Visibility = Visibility.Hidden;

            gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Hidden;
            tb_PELRAVELRouter_MainPage_Title.Text = _PELRAVELRouter_MainPage_Title;
            title_sp.Visibility = Visibility.Visible;

            // The multiple wifi request is sent only when all three conditions hold:
            // get_multiple_support is false, GalreLio reports multiple-SSID support, and
            // firmwareVersion_compare against "4.0.0" is zero or more. If get_multiple_support is
            // already true, the request is skipped.
            if(!get_multiple_support && GalreLio.getMultipleSupport() && firmwareVersion_compare("4.0.0") >= 0)
            {
                GalreLios.getThis().Get_Multiple_Wifi_Asyn(PELRAVELRouterResponseCallBack);
            }
        }
        #endregion Button Event
        /// <summary>
        /// Wireless Settings - WiFi 2.0
        /// </summary>
        /// <param name="r_obj"></param>
        private void paser_pelravel_router_get_WiFi(GalreLio.get_wifi_obj r_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name, false);
            base.Dispatcher.BeginInvoke(new Action(() =>
            {
            }));
        }

        /// <summary>
        /// Reacts to a channel result by queuing, on the UI thread, a non-blocking request for the
        /// full wifi settings with the same response callback. r_obj itself is not read.
        /// </summary>
        private void paser_pelravel_router_channel_getWiFi_2(GalreLio.channel_getWifi_obj r_obj)
        {
            Log.LibLogWriter("Func : " + MethodBase.GetCurrentMethod().ReflectedType.Name, false);
            base.Dispatcher.BeginInvoke(new Action(() =>
            {
                GalreLios.getThis().Get_Wifi_Asyn_nonblocking(PELRAVELRouterResponseCallBack);
            }));
        }
    }
}
