/*
 * Loads router settings and pushes the results into the child pages of this window: Wi-Fi
 * schedules, dashboard device status, the Internet wizard, Game Light and Game Boost, and it also
 * sends a few settings back. Every method follows the same path. It builds a new GalreLio client
 * from Get_IP() and calls one of its get or set methods on the caller's thread. When the result is
 * non-null, and for most calls when its error field is 0, it applies the UI changes through a
 * synchronous App.Current.Dispatcher.Invoke. The methods share the window's child pages and the
 * flags isphase2Support, isFirstWizrad, phaseNumber and bRoutermode. The setters hand the returned
 * countdown to Set_loadingPercent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
namespace NorraNor
{
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Reads the Wi-Fi schedule and, if the call returns error 0, passes it to the Wi-Fi
        /// schedule page. The Radio_Auto combobox selections of the 2.4G, 5G, 6G and (with
        /// isphase2Support) Smart wireless pages are saved first and written back afterwards.
        /// Whatever childWifiSchedule_Init does to them, those pages keep the selection they had
        /// before the refresh.
        /// </summary>
        public void child_WifiSchedule_Init()
        {
            GalreLio API = new GalreLio(Get_IP());
            var r_wifischedule_obj = API.get_wifischedule();

            if (r_wifischedule_obj != null)
            {
                if (r_wifischedule_obj.error == 0)
                {
                    // Invoke blocks the calling thread until the delegate has run on the UI
                    // thread, so the control reads, schedule init and write-backs happen as one
                    // ordered batch with respect to this caller.
                    App.Current.Dispatcher.Invoke((Action)delegate
                    {
                        // _Smart starts at 0 only for the case where isphase2Support is false. In
                        // that case it is neither read nor written back, so the Smart page is left
                        // untouched.
                        int _2G, _5G, _6G, _Smart = 0;
                        _2G = _child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex;
                        _5G = _child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex;
                        _6G = _child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex;
                        if (isphase2Support)
                            _Smart = _child_Wireless_Smart.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.SelectedIndex;
                        // Must stay between the capture above and the restore below, or the saved
                        // indices would not undo the effect of this call.
                        _child_Wifischedule.childWifiSchedule_Init(r_wifischedule_obj);
                        _child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = _2G;
                        _child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = _5G;
                        _child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = _6G;
                        if (isphase2Support)
                            _child_Wireless_Smart.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.SelectedIndex = _Smart;
                    });
                }

            }
        }

        /// <summary>
        /// Does the same as the Wi-Fi schedule refresh, but for the three guest network pages. The
        /// same schedule object is passed to get_GuestNetwork_Schedule_init once per band. Each
        /// page's Radio_Auto selection is saved before and restored after. There is no Smart band
        /// here.
        /// </summary>
        public void child_GuestNetwork_Schedule_Init()
        {
            GalreLio API = new GalreLio(Get_IP());
            var r_wifischedule_obj = API.get_wifischedule();

            if (r_wifischedule_obj != null)
            {
                if (r_wifischedule_obj.error == 0)
                {
                    App.Current.Dispatcher.Invoke((Action)delegate
                    {
                        int _2G, _5G, _6G = 0;
                        _2G = _child_GuestNetwork_2G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex;
                        _5G = _child_GuestNetwork_5G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex;
                        _6G = _child_GuestNetwork_6G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex;
                        // All three bands receive the same r_wifischedule_obj instance; any
                        // per-band selection happens inside get_GuestNetwork_Schedule_init.
                        get_GuestNetwork_Schedule_init(_child_GuestNetwork_2G, r_wifischedule_obj);
                        get_GuestNetwork_Schedule_init(_child_GuestNetwork_5G, r_wifischedule_obj);
                        get_GuestNetwork_Schedule_init(_child_GuestNetwork_6G, r_wifischedule_obj);
                        _child_GuestNetwork_2G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex = _2G;
                        _child_GuestNetwork_5G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex = _5G;
                        _child_GuestNetwork_6G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex = _6G;
                    });
                }

            }
        }

        /// <summary>
        /// Switches the dashboard to its device status view and fills it from get_devicestatus.
        /// Only a null result is checked here; no error code is tested before the data is shown.
        /// </summary>
        public void Dashboard_Device_Internet_Status_Initi()
        {

            GalreLio API = new GalreLio(Get_IP());
            var r_obj = API.get_devicestatus();
            if (r_obj != null)
            {
                App.Current.Dispatcher.Invoke((Action)delegate
                {
                    // The wired, wireless, USB and Internet status panels are collapsed so that
                    // Device_Status is the only one of these five panels left visible.
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wired_Clients_list.Visibility
                     = System.Windows.Visibility.Collapsed;

                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients_list.Visibility
                    = System.Windows.Visibility.Collapsed;

                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_USB_Device_list.Visibility
                    = System.Windows.Visibility.Collapsed;

                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Status.Visibility
                    = System.Windows.Visibility.Visible;

                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Internet_Status.Visibility
                    = System.Windows.Visibility.Collapsed;

                    // Both view radio buttons are enabled, and Device_Status is checked to match
                    // the panel that was just made visible.
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status.IsEnabled = true;

                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Device_Status.IsEnabled = true;

                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Device_Status.IsChecked = true;

                    // Called last, after the panel is visible, so the data lands in the view the
                    // user is looking at.
                    _child_Dashboard.Set_Dashboard_Device_Status_Data(r_obj);
                });


            }

        }

        /// <summary>
        /// Sets the Internet wizard's connection type page from the check_wan status. Status 1
        /// checks Obtain IP, 2 checks PPPoE and 3 checks Fixed IP; each of these hides the
        /// Reconnect grid and shows the connection type grid. Any other value, 0 included, shows
        /// Reconnect and hides the connection type grid. For example, status 3 leaves Reconnect
        /// collapsed and checks Fixed_IP.
        /// </summary>
        public void NorraNor_InternetWizard_Cionnection_Type_Initiz_()
        {

            GalreLio API = new GalreLio(Get_IP());
            var r_obj = API.check_wan();
            if (r_obj != null)
            {
                App.Current.Dispatcher.Invoke((Action)delegate
                {
                    // This status mapping is repeated in the wireless setting initializer below; a
                    // change to one should be made in both.
                    if (r_obj.status == 1)
                    {
                        gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = System.Windows.Visibility.Collapsed;
                        _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility =
                        System.Windows.Visibility.Visible;
                        _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_Obtain_IP.IsChecked = true;
                    }
                    else if (r_obj.status == 2)
                    {
                        gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = System.Windows.Visibility.Collapsed;
                        _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility =
                        System.Windows.Visibility.Visible;
                        _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE.IsChecked = true;
                    }
                    else if (r_obj.status == 3)
                    {
                        gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = System.Windows.Visibility.Collapsed;
                        _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility =
                        System.Windows.Visibility.Visible;
                        _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_Fixed_IP.IsChecked = true;

                    }
                    else if (r_obj.status == 0)
                    {
                        gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = System.Windows.Visibility.Visible;
                        _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility =
                        System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = System.Windows.Visibility.Visible;
                        _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility =
                        System.Windows.Visibility.Collapsed;
                    }


                });


            }

        }

        /// <summary>
        /// Fills the wizard's wireless page from get_wifi(phaseNumber). It then runs the same
        /// check_wan status mapping as the connection type initializer and also sets bWizard and
        /// shows the Close button. The WAN step is nested inside the non-null check, so a null
        /// Wi-Fi result skips it entirely.
        /// </summary>
        public void NorraNor_InternetWizard_Wireless_Setting_Initial_()
        {
            GalreLio API = new GalreLio(Get_IP());
            var r_wifi_obj = API.get_wifi(phaseNumber);
            if (r_wifi_obj != null)
            {
                App.Current.Dispatcher.Invoke((Action)delegate
                {
                    // With smart on, only wifi[0] is read. With smart off, wifi[0], wifi[1] and
                    // wifi[2] are read in turn as 2.4G, 5G and 6G, so that branch needs at least
                    // three entries or the indexing throws inside the dispatcher call.
                    if (r_wifi_obj.smart)
                    {
                        // The smart SSID and password fields show the first Wi-Fi entry. All three
                        // band toggles are then forced on regardless of each entry's own radio
                        // flag.
                        _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On.IsChecked = true;
                        _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_Smart.Text = r_wifi_obj.wifi[0].ssid;
                        _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Text = r_wifi_obj.wifi[0].key;

                        _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off.Visibility =
                        System.Windows.Visibility.Collapsed;
                        _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On.Visibility =
                        System.Windows.Visibility.Visible;

                        _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_24_ON.IsChecked = true;
                        // In the first wizard run, each band's SSID comes from
                        // set_Wifi_defualt_SSID(1), (2) and (3) for 2.4G, 5G and 6G. Every band
                        // reuses wifi[0].key as its password.
                        if (isFirstWizrad)
                        {
                            _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_24G.Text = set_Wifi_defualt_SSID(1);
                            _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Text = r_wifi_obj.wifi[0].key;
                            _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_5G_ON.IsChecked = true;
                            _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_5G.Text = set_Wifi_defualt_SSID(2);
                            _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Text = r_wifi_obj.wifi[0].key;
                            _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_6G_ON.IsChecked = true;
                            _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_6G.Text = set_Wifi_defualt_SSID(3);
                            _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Text = r_wifi_obj.wifi[0].key;
                        }
                        else
                        {
                            // Outside the first wizard run, every band copies both the SSID and
                            // the key of wifi[0], so the three bands start out identical to the
                            // smart settings.
                            _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_24G.Text = r_wifi_obj.wifi[0].ssid;
                            _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Text = r_wifi_obj.wifi[0].key;
                            _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_5G_ON.IsChecked = true;
                            _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_5G.Text = r_wifi_obj.wifi[0].ssid;
                            _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Text = r_wifi_obj.wifi[0].key;
                            _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_6G_ON.IsChecked = true;
                            _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_6G.Text = r_wifi_obj.wifi[0].ssid;
                            _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Text = r_wifi_obj.wifi[0].key;
                        }
                    }
                    else
                    {
                        // With smart off, the smart SSID box gets set_Wifi_defualt_SSID(0) rather
                        // than a value from the router, but the smart password box still takes
                        // wifi[0].key.
                        _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off.IsChecked = true;
                        _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_Smart.Text = set_Wifi_defualt_SSID(0);
                        _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off.Visibility =
                        System.Windows.Visibility.Visible;
                        _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On.Visibility =
                        System.Windows.Visibility.Collapsed;
                        _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Text = r_wifi_obj.wifi[0].key;

                        // Each band toggle follows its own entry's radio flag here, unlike the
                        // smart branch, which turns them all on.
                        _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_24_ON.IsChecked = r_wifi_obj.wifi[0].radio;
                        _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_24G.Text = r_wifi_obj.wifi[0].ssid;
                        _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Text = r_wifi_obj.wifi[0].key;
                        _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_5G_ON.IsChecked = r_wifi_obj.wifi[1].radio;
                        _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_5G.Text = r_wifi_obj.wifi[1].ssid;
                        _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Text = r_wifi_obj.wifi[1].key;
                        _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_6G_ON.IsChecked = r_wifi_obj.wifi[2].radio;
                        _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_6G.Text = r_wifi_obj.wifi[2].ssid;
                        _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Text = r_wifi_obj.wifi[2].key;
                    }
                });

                // Reuses the same API instance for a second call. The UI from the first Invoke has
                // already been applied before this request is made.
                var r_obj = API.check_wan();
                if (r_obj != null)
                {
                    App.Current.Dispatcher.Invoke((Action)delegate
                    {
                        // bWizard is handed the current isFirstWizrad value on each run, before
                        // the status mapping runs.
                        _child_InternetWizard.bWizard = isFirstWizrad;

                        bt_PELRAVELRouter_InternetWizard_Close.Visibility = System.Windows.Visibility.Visible;

                        if (r_obj.status == 1)
                        {
                            gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = System.Windows.Visibility.Collapsed;
                            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility =
                            System.Windows.Visibility.Visible;
                            _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_Obtain_IP.IsChecked = true;
                        }
                        else if (r_obj.status == 2)
                        {
                            gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = System.Windows.Visibility.Collapsed;
                            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility =
                            System.Windows.Visibility.Visible;
                            _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE.IsChecked = true;
                        }
                        else if (r_obj.status == 3)
                        {
                            gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = System.Windows.Visibility.Collapsed;
                            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility =
                            System.Windows.Visibility.Visible;
                            _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_Fixed_IP.IsChecked = true;

                        }
                        else if (r_obj.status == 0)
                        {
                            gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = System.Windows.Visibility.Visible;
                            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility =
                            System.Windows.Visibility.Collapsed;
                        }
                        else
                        {
                            gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = System.Windows.Visibility.Visible;
                            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility =
                            System.Windows.Visibility.Collapsed;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Reads the Game Light state from get_ml and checks the On or Off radio button to match
        /// enable. No error code is tested.
        /// </summary>
        public void NorraNor_Game_Light()
        {
            GalreLio API = new GalreLio(Get_IP());
            var result_Obj = API.get_ml();

            if (result_Obj != null)
            {
                App.Current.Dispatcher.Invoke((Action)delegate
                {
                    if (result_Obj.enable)
                    {
                        _child_GameLight.ch_PELRAVELRouter_MainPage_Content_GameLight_On.IsChecked = true;
                    }
                    else if (!result_Obj.enable)
                    {
                        _child_GameLight.ch_PELRAVELRouter_MainPage_Content_GameLight_Off.IsChecked = true;
                    }
                });
            }


        }

        /// <summary>
        /// Sends the Game Light value and starts the loading display with the returned countdown.
        /// Only null is checked, and the second argument is 0, whereas every other setter in this
        /// file passes 51.
        /// </summary>
        public void NorraNor_Game_Light_Set_ml(int value)
        {
            GalreLio API = new GalreLio(Get_IP());
            var set_ml_Obj = API.set_ml(value);

            if (set_ml_Obj != null)
            {
                App.Current.Dispatcher.Invoke((Action)delegate
                {
                    Set_loadingPercent(set_ml_Obj.countdown, 0, 100, false);
                });
            }

        }

        /// <summary>
        /// Fills the Game Boost page. Both get_pelravel_first and get_game_status are requested
        /// before either result is checked. The game status is applied only when the first result
        /// is non-null with error 0, so a failed first call discards a valid status.
        /// </summary>
        public void NorraNor_Game_Boost_Inti()
        {
            GalreLio API = new GalreLio(Get_IP());
            var result_Obj = API.get_pelravel_first();
            var r_status_obj = API.get_game_status();

            if (result_Obj != null)
            {
                if (result_Obj.error == 0)
                {
                    App.Current.Dispatcher.Invoke((Action)delegate
                    {

                        // The enable flag picks the GameFirst On or Off button.
                        if (result_Obj.enable)
                        {
                            _child_GameBoost.ch_PELRAVELRouter_MainPage_Content_GameBoost_GameFirst_On.IsChecked = true;
                        }
                        else
                        {
                            _child_GameBoost.ch_PELRAVELRouter_MainPage_Content_GameBoost_GameFirst_Off.IsChecked = true;
                        }

                        // Cleared before the loop, so a repeated init rebuilds the list rather
                        // than appending duplicates.
                        _child_GameBoost.sp_PELRAVELRouter_MainPage_GameCenter_Content_PELRAVEL_First_Child.Children.Clear();

                        // One child row per rule string, with the string shown in tb_mac. An empty
                        // rule list leaves the panel empty.
                        for (int i = 0; i < result_Obj.rule.Count; i++)
                        {
                            FENRAVIKRouter_GameCenter_PELRAVELFirst_Child child = new FENRAVIKRouter_GameCenter_PELRAVELFirst_Child(_child_GameBoost);

                            child.tb_mac.Text = result_Obj.rule[i];

                            _child_GameBoost.sp_PELRAVELRouter_MainPage_GameCenter_Content_PELRAVEL_First_Child.Children.Add(child);
                        }
                        // Runs after every row has been added, with the same count that sizes the
                        // panel below.
                        _child_GameBoost.set_PELRAVELFirst_Init(result_Obj.rule.Count);


                        // Each row is given 105 units of height: three rules give 315 and zero
                        // rules give 0.
                        _child_GameBoost.sp_PELRAVELRouter_MainPage_GameCenter_Content_PELRAVEL_First_Child.Height = 105 * result_Obj.rule.Count;
                    });

                    // Uses a second Invoke after the rule list has been applied. This block is
                    // still inside the first-call success check.
                    if (r_status_obj != null && r_status_obj.error == 0)
                    {
                        App.Current.Dispatcher.Invoke((Action)delegate
                        {
                            // Runs before the mode mapping, and bRoutermode is read at the end of
                            // this delegate, after this call has run.
                            Router_Mode_Initialize(r_status_obj);
                            // Mode 1 selects ai, 2 selects gaming and 5 selects QoS, each with
                            // Game Boost on. Any other mode turns Game Boost off but still checks
                            // ai, so the mode group always has a selection.
                            if (r_status_obj.mode == 1)
                            {
                                _child_GameBoost.ch_PELRAVELRouter_MainPage_Content_GameBoost_On.IsChecked = true;
                                _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_ai.IsChecked = true;
                            }
                            else if (r_status_obj.mode == 2)
                            {
                                _child_GameBoost.ch_PELRAVELRouter_MainPage_Content_GameBoost_On.IsChecked = true;
                                _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_gaming.IsChecked = true;
                            }
                            else if (r_status_obj.mode == 5)
                            {
                                _child_GameBoost.ch_PELRAVELRouter_MainPage_Content_GameBoost_On.IsChecked = true;
                                _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS.IsChecked = true;
                            }
                            else
                            {
                                _child_GameBoost.ch_PELRAVELRouter_MainPage_Content_GameBoost_Off.IsChecked = true;
                                _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_ai.IsChecked = true;
                            }

                            // Save and the QoS setting button are enabled together from the same
                            // bRoutermode value.
                            _child_GameBoost.bt_PELRAVELRouter_MainPage_Content_GameBoost_Save.IsEnabled = bRoutermode;
                            _child_GameBoost.bt_PELRAVELRouter_MainPage_GameBoost_QoS_Setting.IsEnabled = bRoutermode;
                        });
                    }
                }

            }


        }

        /// <summary>
        /// Sends the GameFirst value (0 when omitted). On error 0 it starts the loading display
        /// from the returned countdown with the range 51 to 100. A non-zero error or a null result
        /// leaves the UI unchanged.
        /// </summary>
        public void Set_PELRAVEL_First_Value(int value = 0)
        {
            GalreLio API = new GalreLio(Get_IP());
            var r_obj = API.set_pelravel_first(value);

            if (r_obj != null)
            {
                if (r_obj.error == 0)
                {

                    App.Current.Dispatcher.Invoke((Action)delegate
                    {
                        Set_loadingPercent(r_obj.countdown, 51, 100, false);
                    });
                }

            }
        }

        /// <summary>
        /// Works like the GameFirst setter, but calls set_QOS. The loading display runs only on a
        /// non-null result with error 0.
        /// </summary>
        public void Set_PELRAVEL_QoS(int value = 0)
        {
            GalreLio API = new GalreLio(Get_IP());
            var r_obj = API.set_QOS(value);
            if (r_obj != null)
            {
                if (r_obj.error == 0)
                {

                    App.Current.Dispatcher.Invoke((Action)delegate
                    {
                        Set_loadingPercent(r_obj.countdown, 51, 100, false);
                    });
                }

            }
        }

        /// <summary>
        /// Converts each entry of parameter.qos_app_list into an app_qos_object, with Api as appid
        /// and isPriority as level, keeping the list order. It sends them with the qos_bool flag in
        /// one set_qos_app call. An empty list is still sent, as an empty collection.
        /// </summary>
        public void Set_PELRAVELRouter_MainPage_QoS_Save(QoS_obj parameter)
        {
            GalreLio API = new GalreLio(Get_IP());
            List<GalreLio.app_qos_object> _object_ = new List<GalreLio.app_qos_object>();

            for (int i = 0; i < parameter.qos_app_list.Count; i++)
            {
                GalreLio.app_qos_object _obj = new GalreLio.app_qos_object();
                _obj.appid = parameter.qos_app_list[i].Api;
                _obj.level = parameter.qos_app_list[i].isPriority;
                _object_.Add(_obj);
            }

            // The request is made only after the whole list is built; nothing is sent per entry.
            var r_obj = API.set_qos_app(parameter.qos_bool, _object_);

            if (r_obj != null)
            {
                if (r_obj.error == 0)
                {

                    App.Current.Dispatcher.Invoke((Action)delegate
                    {
                        Set_loadingPercent(r_obj.countdown, 51, 100, false);
                    });
                }

            }
        }

        /// <summary>
        /// Asks the router to delete port forwarding. On error 0 it starts the loading display,
        /// then resets the local port forwarding state on the Game Boost page.
        /// </summary>
        public void Get_PELRAVELRouter_GameBoost_PortForwarding_Del_Save()
        {

            GalreLio API = new GalreLio(Get_IP());
            var r_obj = API.del_portforwarding();

            if (r_obj != null)
            {
                if (r_obj.error == 0)
                {

                    App.Current.Dispatcher.Invoke((Action)delegate
                    {
                        Set_loadingPercent(r_obj.countdown, 51, 100, false);
                        // List and the port panel are both cleared before set_Init_condition runs,
                        // so that method sees an empty list and no rows.
                        _child_GameBoost.List.Clear();

                        _child_GameBoost.sp_PELRAVELRouter_MainPage_GameCenter_Content_Port.Children.Clear();

                        _child_GameBoost.set_Init_condition();
                        // isReboot is set and the port forward save button is disabled once the
                        // reset is done; nothing here turns the button back on.
                        _child_GameBoost.isReboot = true;
                        _child_GameBoost.bt_PELRAVELRouter_GameCenter_save_PELRAVELRouter_portforward.IsEnabled = false;
                    });
                }

            }
        }
    }
}
