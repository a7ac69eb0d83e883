/*
 * Fills the Wi-Fi settings panels with channel and bandwidth choices, and refreshes the wireless,
 * multiple-SSID, guest-network and schedule panels from response objects that have already been
 * parsed. Wifi_Config_init builds the channel lists on each call and hands the same list instances
 * to several combo boxes and child panels. It picks the third-band lists by oz.sModel and, for
 * "GRAXE66", by the psc flags in the r_wifi_obj field. Each of the other methods does its control
 * work inside oz.Dispatcher.Invoke, so it can be called from another thread and blocks until the
 * UI thread has run that work. The batch-edit and close-batch-edit methods share
 * oz.wifischedule_rule: each reads the schedule combos' current selections while that list still
 * holds the old rules, and only then replaces it with the new one.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Windows.Media.Effects;
using static GalreLio;

namespace NorraNor
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Unlike the other methods here, it sets control properties without oz.Dispatcher.Invoke,
        /// so it has to run on the thread that owns those controls. Any exception is caught below
        /// and followed by oz.Logout(). That includes a null r_wifi_obj, or a wifi array with fewer
        /// than three entries when smart connect is off on the "GRAXE66" path.
        /// </summary>
        private void Wifi_Config_init()
        {
            try
            {
                // channel24_list holds "Auto" plus channels 1 to 11, 12 items in all. Every
                // channel list here puts "Auto" first, so a channel's combo index is one more than
                // its position among the real channels.
                List<string> channel24_list = new List<string>() { "Auto", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11"};
                List<string> channel5_list = new List<string>() { "Auto"};
                // Bandwidths are kept as ints, not strings, and go to the children's bandwidth
                // fields rather than straight to a combo. Only channel5_2_bandwidth_list includes
                // 320, and the PSC set further down leaves out 40.
                List<int> channel24_bandwidth_list = new List<int>() { 20, 40 };
                List<int> channel5_bandwidth_list = new List<int>() { 20, 40, 80, 160 };
                List<string> channel6_list = new List<string>() { "Auto" };
                List<int> channel6_bandwidth_list = new List<int>() { 20, 40, 80, 160};
                List<string> channel6_psc_list = new List<string>() { "Auto"};
                List<string> channel5_2_list = new List<string>() { "Auto"};
                List<int> channel5_2_bandwidth_list = new List<int>() { 20, 40, 80, 160, 320};
                List<int> channel6_psc_bandwidth_list = new List<int>() { 20, 80, 160};

                // After "Auto", channel5_list is grouped by label rather than sorted by number. It
                // holds the four Indoor channels, the five Outdoor ones from 149 to 165, then the
                // DFS groups 52–64 and 100–140, 25 items in all. The label is part of each item,
                // so a selected item reads as, for example, "52 (DFS / Indoor)", not as a bare
                // number.
                channel5_list.Add("36 (Indoor)");
                channel5_list.Add("40 (Indoor)");
                channel5_list.Add("44 (Indoor)");
                channel5_list.Add("48 (Indoor)");
                channel5_list.Add("149 (Outdoor)");
                channel5_list.Add("153 (Outdoor)");
                channel5_list.Add("157 (Outdoor)");
                channel5_list.Add("161 (Outdoor)");
                channel5_list.Add("165 (Outdoor)");
                channel5_list.Add("52 (DFS / Indoor)");
                channel5_list.Add("56 (DFS / Indoor)");
                channel5_list.Add("60 (DFS / Indoor)");
                channel5_list.Add("64 (DFS / Indoor)");
                channel5_list.Add("100 (DFS / Outdoor)");
                channel5_list.Add("104 (DFS / Outdoor)");
                channel5_list.Add("108 (DFS / Outdoor)");
                channel5_list.Add("112 (DFS / Outdoor)");
                channel5_list.Add("116 (DFS / Outdoor)");
                channel5_list.Add("120 (DFS / Outdoor)");
                channel5_list.Add("124 (DFS / Outdoor)");
                channel5_list.Add("128 (DFS / Outdoor)");
                channel5_list.Add("132 (DFS / Outdoor)");
                channel5_list.Add("136 (DFS / Outdoor)");
                channel5_list.Add("140 (DFS / Outdoor)");

                // channel6_list adds 59 channels from 1 to 233 in steps of 4 (1, 5, 9, …, 233),
                // giving 60 items with "Auto".
                channel6_list.Add("1");
                channel6_list.Add("5");
                channel6_list.Add("9");
                channel6_list.Add("13");
                channel6_list.Add("17");
                channel6_list.Add("21");
                channel6_list.Add("25");
                channel6_list.Add("29");
                channel6_list.Add("33");
                channel6_list.Add("37");
                channel6_list.Add("41");
                channel6_list.Add("45");
                channel6_list.Add("49");
                channel6_list.Add("53");
                channel6_list.Add("57");
                channel6_list.Add("61");
                channel6_list.Add("65");
                channel6_list.Add("69");
                channel6_list.Add("73");
                channel6_list.Add("77");
                channel6_list.Add("81");
                channel6_list.Add("85");
                channel6_list.Add("89");
                channel6_list.Add("93");
                channel6_list.Add("97");
                channel6_list.Add("101");
                channel6_list.Add("105");
                channel6_list.Add("109");
                channel6_list.Add("113");
                channel6_list.Add("117");
                channel6_list.Add("121");
                channel6_list.Add("125");
                channel6_list.Add("129");
                channel6_list.Add("133");
                channel6_list.Add("137");
                channel6_list.Add("141");
                channel6_list.Add("145");
                channel6_list.Add("149");
                channel6_list.Add("153");
                channel6_list.Add("157");
                channel6_list.Add("161");
                channel6_list.Add("165");
                channel6_list.Add("169");
                channel6_list.Add("173");
                channel6_list.Add("177");
                channel6_list.Add("181");
                channel6_list.Add("185");
                channel6_list.Add("189");
                channel6_list.Add("193");
                channel6_list.Add("197");
                channel6_list.Add("201");
                channel6_list.Add("205");
                channel6_list.Add("209");
                channel6_list.Add("213");
                channel6_list.Add("217");
                channel6_list.Add("221");
                channel6_list.Add("225");
                channel6_list.Add("229");
                channel6_list.Add("233");

                // channel6_psc_list is a subset of channel6_list, taking every fourth of its
                // channels: 5, then steps of 16 up to 229. That makes 15 channels plus "Auto".
                channel6_psc_list.Add("5");
                channel6_psc_list.Add("21");
                channel6_psc_list.Add("37");
                channel6_psc_list.Add("53");
                channel6_psc_list.Add("69");
                channel6_psc_list.Add("85");
                channel6_psc_list.Add("101");
                channel6_psc_list.Add("117");
                channel6_psc_list.Add("133");
                channel6_psc_list.Add("149");
                channel6_psc_list.Add("165");
                channel6_psc_list.Add("181");
                channel6_psc_list.Add("197");
                channel6_psc_list.Add("213");
                channel6_psc_list.Add("229");


                // channel5_2_list steps by 2 instead of 4 and marks DFS with a bare "(DFS)"
                // suffix. It holds 36–50, 52–62 (DFS), 64–70, 100–140 (DFS), 142–144 and 149–165:
                // 50 channels plus "Auto", 51 items. It is used only on the "GRAX66"/"GRAX66S"
                // path below.
                channel5_2_list.Add("36");
                channel5_2_list.Add("38");
                channel5_2_list.Add("40");
                channel5_2_list.Add("42");
                channel5_2_list.Add("44");
                channel5_2_list.Add("46");
                channel5_2_list.Add("48");
                channel5_2_list.Add("50");
                channel5_2_list.Add("52 (DFS)");
                channel5_2_list.Add("54 (DFS)");
                channel5_2_list.Add("56 (DFS)");
                channel5_2_list.Add("58 (DFS)");
                channel5_2_list.Add("60 (DFS)");
                channel5_2_list.Add("62 (DFS)");
                channel5_2_list.Add("64");
                channel5_2_list.Add("66");
                channel5_2_list.Add("68");
                channel5_2_list.Add("70");
                channel5_2_list.Add("100 (DFS)");
                channel5_2_list.Add("102 (DFS)");
                channel5_2_list.Add("104 (DFS)");
                channel5_2_list.Add("106 (DFS)");
                channel5_2_list.Add("108 (DFS)");
                channel5_2_list.Add("110 (DFS)");
                channel5_2_list.Add("112 (DFS)");
                channel5_2_list.Add("114 (DFS)");
                channel5_2_list.Add("116 (DFS)");
                channel5_2_list.Add("118 (DFS)");
                channel5_2_list.Add("120 (DFS)");
                channel5_2_list.Add("122 (DFS)");
                channel5_2_list.Add("124 (DFS)");
                channel5_2_list.Add("126 (DFS)");
                channel5_2_list.Add("128 (DFS)");
                channel5_2_list.Add("130 (DFS)");
                channel5_2_list.Add("132 (DFS)");
                channel5_2_list.Add("134 (DFS)");
                channel5_2_list.Add("136 (DFS)");
                channel5_2_list.Add("138 (DFS)");
                channel5_2_list.Add("140 (DFS)");
                channel5_2_list.Add("142");
                channel5_2_list.Add("144");
                channel5_2_list.Add("149");
                channel5_2_list.Add("151");
                channel5_2_list.Add("153");
                channel5_2_list.Add("155");
                channel5_2_list.Add("157");
                channel5_2_list.Add("159");
                channel5_2_list.Add("161");
                channel5_2_list.Add("163");
                channel5_2_list.Add("165");

                // The same List instance backs more than one control. channel24_list is the source
                // of both the smart panel's Band1 combo and the 2G combo, and channel5_list of
                // both Band2 and the 5G combo. Any later change to one of these lists is therefore
                // a change to the source of both controls.
                oz._child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band1.ItemsSource = channel24_list;
                oz._child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band2.ItemsSource = channel5_list;

                oz._child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = channel24_list;

                oz._child_Wireless_2G.bandwidth_list = channel24_bandwidth_list;

                oz._child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = channel5_list;

                oz._child_Wireless_5G.bandwidth_list = channel5_bandwidth_list;

                // The third band depends on an exact, case-sensitive match of oz.sModel. "GRAXE66"
                // gets channel6_list with a PSC choice for Band3, and "GRAX66"/"GRAX66S" get
                // channel5_2_list. Any other value, null included, falls to the final else with
                // channel6_list.
                if (oz.sModel == "GRAXE66")
                {
                    // For "GRAXE66" the 6G child's own combo always gets the full channel6_list.
                    // Only the smart panel's Band3 combo switches between the full and PSC lists
                    // below.
                    oz._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = channel6_list;
                    oz._child_Wireless_6G.bandwidth_list = channel6_bandwidth_list;

                    // Together with channel6PSC_list, set after the branches, this leaves the 6G
                    // child holding both the full and the PSC channel lists.
                    oz._child_Wireless_6G.channel6_list = channel6_list;
                    // Uses the r_wifi_obj field, not a parameter. When smart connect is off, the
                    // third radio's psc flag decides the list. If that flag is null, the final
                    // else branch picks the PSC list.
                    if (!r_wifi_obj.smart && r_wifi_obj.wifi[2].psc == true)
                    {
                        // psc == true is a lifted comparison that is false when psc is null, so
                        // reaching here means psc has a value and the .Value read below cannot
                        // throw. The same holds for the == false branch.
                        oz._child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band3.ItemsSource = channel6_psc_list;
                       
                        oz._child_Wireless_Smart.bPSC = r_wifi_obj.wifi[2].psc.Value;
                    }
                    else if (!r_wifi_obj.smart && r_wifi_obj.wifi[2].psc == false)
                    {
                        // For psc false, Band3 gets the full 60-item list and bPSC becomes false.
                        oz._child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band3.ItemsSource = channel6_list;
                        
                        oz._child_Wireless_Smart.bPSC = r_wifi_obj.wifi[2].psc.Value;
                    }
                    else if(r_wifi_obj.smart && r_wifi_obj.wifi[0].psc.HasValue)
                    {
                        // With smart connect on, the first radio's psc flag decides instead of the
                        // third's. Because of && short-circuiting, wifi[2] is not read at all in
                        // this case. Example: smart true and wifi[0].psc false → Band3 shows
                        // channel6_list and bPSC becomes false, whatever wifi[2].psc holds.
                        oz._child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band3.ItemsSource = r_wifi_obj.wifi[0].psc.Value?channel6_psc_list:channel6_list;

                        // The final else below does not assign bPSC, so there it keeps the value
                        // it had before this call.
                        oz._child_Wireless_Smart.bPSC = r_wifi_obj.wifi[0].psc.Value;
                    }
                    else
                        oz._child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band3.ItemsSource = channel6_psc_list;
                }
                else if(oz.sModel == "GRAX66" || oz.sModel == "GRAX66S")
                {
                    // For "GRAX66" and "GRAX66S", the 6G child and Band3 show channel5_2_list with
                    // the bandwidth list that includes 320. The child's channel6_list field is
                    // pointed at channel5_2_list too, so on these models that field holds the
                    // 2-step channels. bPSC is not touched on this path.
                    oz._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = channel5_2_list;
                    oz._child_Wireless_6G.bandwidth_list = channel5_2_bandwidth_list;
                    oz._child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band3.ItemsSource = channel5_2_list;

                    oz._child_Wireless_6G.channel6_list = channel5_2_list;
                }
                else
                {
                    // Any other model gets the full channel6_list for both the 6G child and Band3,
                    // with no PSC switch, and bPSC is left as it was.
                    oz._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = channel6_list;
                    oz._child_Wireless_6G.bandwidth_list = channel6_bandwidth_list;

                    oz._child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band3.ItemsSource = channel6_list;

                    oz._child_Wireless_6G.channel6_list = channel6_list;
                }

                // These are set for every model after the branch, so even the "GRAX66" children
                // hold the PSC channel list and its 20/80/160 bandwidths.
                oz._child_Wireless_6G.channel6PSC_list = channel6_psc_list;
                oz._child_Wireless_6G.bandwidthPSC_list = channel6_psc_bandwidth_list;
                

            }
            catch (Exception err)
            {
                // The catch covers the whole method, so a failure part-way leaves earlier controls
                // filled and later ones unchanged before oz.Logout() runs.
                Log.LibLogWriter("Init WiFi:" + err.StackTrace);
                oz.Logout();
            }
        }

        /// <summary>
        /// The two Invoke calls run one after the other. Dispatcher.Invoke blocks until its
        /// delegate finishes, so the loading value from r_setwifi_obj.countdown is applied before
        /// oz.Get_childWifi_Init starts. Other queued UI work may still run between the two calls.
        /// </summary>
        private void Wifi_Config_Refresh_init(get_wifi_obj r_getwifi_obj, default_result_obj r_setwifi_obj)
        {
            oz.Dispatcher.Invoke(() =>
            {
                oz.Set_loadingPercent(r_setwifi_obj.countdown, 0, 100);
            }
             );

            oz.Dispatcher.Invoke(() =>
            {
                oz.Get_childWifi_Init(r_getwifi_obj);
            }
             );
          
        }

        /// <summary>
        /// Both calls sit in one Invoke delegate and run back to back, mode initialisation before
        /// status initialisation, on the same r_status_obj.
        /// </summary>
        private void Router_Mode_Refresh_init(status_result_obj r_status_obj, default_result_obj r_default_obj)
        {
            oz.Dispatcher.Invoke(() =>
            {
                oz.Router_Mode_Initialize(r_status_obj);
                oz.Router_Status_Initialize(r_status_obj);
            }
            );

        }


        //---------------------------------------------------
        private void Multiple_Wifi_Config_init(get_wifi_obj r_wifi_obj, get_multiple_wifi_obj r_obj)
        {
            oz.Dispatcher.Invoke(() =>
            {
                oz.Get_childMultiple_Wifi_Init(r_obj);

                // With smart connect on, all three band panels are shown whatever the radio flags
                // say, the radio-off notice is hidden and the Save button is enabled.
                if (r_wifi_obj.smart == true)
                {
                    oz._child_MultipSSID_2G.gr_MultipSSID_item.Visibility = Visibility.Visible;
                    oz._child_MultipSSID_5G.gr_MultipSSID_item.Visibility = Visibility.Visible;
                    oz._child_MultipSSID_6G.gr_MultipSSID_item.Visibility = Visibility.Visible;
                    oz.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off.Visibility = Visibility.Hidden;
                    oz.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save.IsEnabled = true;
                    return;
                }
                else
                {
                    // Only the first radio controls the radio-off notice and the Save button, and
                    // a null flag counts as off. Example: flags (false, true, true) give a hidden
                    // 2G panel, a visible notice and a disabled Save, while the 5G and 6G panels
                    // are still shown.
                    if (r_wifi_obj.wifi[0].radio.HasValue == true)
                    {
                        if (r_wifi_obj.wifi[0].radio.Value == true)
                        {
                            oz._child_MultipSSID_2G.gr_MultipSSID_item.Visibility = Visibility.Visible;
                            oz.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off.Visibility = Visibility.Hidden;
                            oz.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save.IsEnabled = true;
                        }
                        else
                        {
                            oz._child_MultipSSID_2G.gr_MultipSSID_item.Visibility = Visibility.Hidden;
                            oz.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off.Visibility = Visibility.Visible;
                            oz.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save.IsEnabled = false;
                        }
                    }
                    else
                    {
                        oz._child_MultipSSID_2G.gr_MultipSSID_item.Visibility = Visibility.Hidden;
                        oz.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off.Visibility = Visibility.Visible;
                        oz.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save.IsEnabled = false;
                    }

                    // The 5G and 6G flags change only their own panels, and a missing value hides
                    // the panel just as false does. Example: (true, null, false) shows only the 2G
                    // panel, hides the notice and enables Save.
                    if (r_wifi_obj.wifi[1].radio.HasValue == true)
                    {
                        if (r_wifi_obj.wifi[1].radio.Value == true)
                            oz._child_MultipSSID_5G.gr_MultipSSID_item.Visibility = Visibility.Visible;
                        else
                            oz._child_MultipSSID_5G.gr_MultipSSID_item.Visibility = Visibility.Hidden;
                    }
                    else
                        oz._child_MultipSSID_5G.gr_MultipSSID_item.Visibility = Visibility.Hidden;

                    if (r_wifi_obj.wifi[2].radio.HasValue == true)
                    {
                        if (r_wifi_obj.wifi[2].radio.Value == true)
                            oz._child_MultipSSID_6G.gr_MultipSSID_item.Visibility = Visibility.Visible;
                        else
                            oz._child_MultipSSID_6G.gr_MultipSSID_item.Visibility = Visibility.Hidden;
                    }
                    else
                        oz._child_MultipSSID_6G.gr_MultipSSID_item.Visibility = Visibility.Hidden;
                }
            }
            );
        }


        /// <summary>
        /// Uses the same two-step pattern as Wifi_Config_Refresh_init. It does not touch panel
        /// visibility, so the visibility from the last Multiple_Wifi_Config_init call stays in
        /// place.
        /// </summary>
        private void Multiple_Wifi_Config_Refresh_init(default_result_obj r_setwifi_obj, get_multiple_wifi_obj r_obj)
        {
            oz.Dispatcher.Invoke(() =>
            {
                oz.Set_loadingPercent(r_setwifi_obj.countdown, 0, 100);
            }
             );

            oz.Dispatcher.Invoke(() =>
            {
                oz.Get_childMultiple_Wifi_Init(r_obj);
            }
             );
        }
        //---------------------------------------------------


        //---------------------------------------------------
        private void Guest_Wifi_Config_init(get_wifi_obj r_wifi_obj, get_guest_wifi_obj r_obj)
        {
            oz.Dispatcher.Invoke(() =>
            {
                oz.Get_childGuest_Wifi_Init(r_obj);

                if (r_wifi_obj.smart == true)
                {
                    oz._child_GuestNetwork_2G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Visible;
                    oz._child_GuestNetwork_5G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Visible;
                    oz._child_GuestNetwork_6G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Visible;
                    oz.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off.Visibility = Visibility.Hidden;
                }
                else
                {
                    // As in the multiple-SSID case, only wifi[0].radio drives the radio-off notice
                    // and the guest Save button, with null treated as off.
                    if (r_wifi_obj.wifi[0].radio.HasValue == true)
                    {
                        if (r_wifi_obj.wifi[0].radio.Value == true)
                        {
                            oz._child_GuestNetwork_2G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Visible;
                            oz.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off.Visibility = Visibility.Hidden;
                            oz.bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = true;
                        }
                        else
                        {
                            oz._child_GuestNetwork_2G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Hidden;
                            oz.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off.Visibility = Visibility.Visible;
                            oz.bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = false;
                        }
                    }
                    else
                    {
                        oz._child_GuestNetwork_2G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Hidden;
                        oz.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off.Visibility = Visibility.Visible;
                        oz.bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = false;
                    }

                    // wifi[1] and wifi[2] only show or hide their own guest panel, each hiding it
                    // on false or null.
                    if (r_wifi_obj.wifi[1].radio.HasValue == true)
                    { if (r_wifi_obj.wifi[1].radio.Value == true)
                            oz._child_GuestNetwork_5G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Visible;
                        else
                            oz._child_GuestNetwork_5G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Hidden;
                    }
                    else
                        oz._child_GuestNetwork_5G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Hidden;

                    if (r_wifi_obj.wifi[2].radio.HasValue == true)
                    {
                        if (r_wifi_obj.wifi[2].radio.Value == true)
                            oz._child_GuestNetwork_6G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Visible;
                        else
                            oz._child_GuestNetwork_6G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Hidden;
                        
                    }
                    else
                        oz._child_GuestNetwork_6G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility = Visibility.Hidden;
                }
            }
            );
        }

        /// <summary>
        /// Hands the same schedule response to each guest child in one Invoke, in 2G, 5G, 6G order.
        /// Unlike the batch-edit methods, it neither replaces oz.wifischedule_rule nor keeps the
        /// current selections.
        /// </summary>
        private void Guest_Wifi_Schedule_init(get_wifischedule_obj r_wifischedule_obj)
        {
            oz.Dispatcher.Invoke(() =>
           {
               oz.get_GuestNetwork_Schedule_init(oz._child_GuestNetwork_2G, r_wifischedule_obj);
               oz.get_GuestNetwork_Schedule_init(oz._child_GuestNetwork_5G, r_wifischedule_obj);
               oz.get_GuestNetwork_Schedule_init(oz._child_GuestNetwork_6G, r_wifischedule_obj);
           }
            );
        }

        /// <summary>
        /// Uses the same two-step pattern with oz.Get_childGuest_Wifi_Init, and leaves guest panel
        /// visibility as it was.
        /// </summary>
        private void Guest_Wifi_Config_Refresh_init(default_result_obj r_setwifi_obj, get_guest_wifi_obj r_obj)
        {
            oz.Dispatcher.Invoke(() =>
            {
                oz.Set_loadingPercent(r_setwifi_obj.countdown, 0, 100);
            }
             );

            oz.Dispatcher.Invoke(() =>
            {
                oz.Get_childGuest_Wifi_Init(r_obj);
            }
             );
        }
        //-------------------------------------------------------

        private void batch_edit_Schedule_init(get_wifischedule_obj r_wifischedule_obj)
        {
            // Keeps each schedule combo on the same rule across a reload of the rule list. It
            // reads each combo's selected uuid from the current oz.wifischedule_rule, stores
            // r_wifischedule_obj.rule, rebuilds the combos, then looks each saved uuid up in the
            // new list. The reads must come before the new list is stored, because SelectedIndex
            // is a position in the old list.
            oz.Dispatcher.Invoke(() =>
            {
                string strAllChannel_uuid = "";
                string str5_uuid = "";
                string str6G_uuid = "";

                string str_smart_21_uuid = "";


                // SelectedIndex > 0 skips both no selection (-1) and index 0. A combo on its first
                // entry therefore saves an empty uuid and is not reselected below. The index is
                // used directly on oz.wifischedule_rule, so the combo's items and that list must
                // line up position for position.
                if (oz._child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex > 0)
                    strAllChannel_uuid = oz.wifischedule_rule[oz._child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex].uuid;

                if (oz._child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex > 0)
                    str5_uuid = oz.wifischedule_rule[oz._child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex].uuid;

                if (oz._child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex > 0)
                    str6G_uuid = oz.wifischedule_rule[oz._child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex].uuid;

                // The smart panel's combo is saved, and later restored, only when isphase2Support
                // is true.
                if (isphase2Support == true)
                {
                    if (oz._child_Wireless_Smart.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.SelectedIndex > 0)
                        str_smart_21_uuid = oz.wifischedule_rule[oz._child_Wireless_Smart.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.SelectedIndex].uuid;
                }

                oz.wifischedule_rule = r_wifischedule_obj.rule;



                // The rebuild runs after the new rules are stored and before the restore loop, so
                // the loop's SelectedIndex writes take precedence over whatever selection the
                // combos have after the rebuild.
                oz.childWifiSchedule_Init(r_wifischedule_obj);

                // Matching is by uuid, not by position. Example: old rules [A, B, C] with the 5G
                // combo on C (index 2), and new rules [A, X, B, C]: the loop finds C at index 3
                // and selects 3. If a uuid appears more than once, the last match wins; if it is
                // gone, the combo keeps its post-rebuild selection. An empty saved uuid never
                // matches.
                for (int index = 0; index < oz.wifischedule_rule.Count; index++)
                {
                    if (oz.wifischedule_rule[index].uuid == strAllChannel_uuid && !string.IsNullOrEmpty(strAllChannel_uuid))
                        oz._child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = index;

                    if (oz.wifischedule_rule[index].uuid == str5_uuid && !string.IsNullOrEmpty(str5_uuid))
                        oz._child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = index;

                    if (oz.wifischedule_rule[index].uuid == str6G_uuid && !string.IsNullOrEmpty(str6G_uuid))
                        oz._child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = index;

                    if (isphase2Support == true)
                    {
                        if (oz.wifischedule_rule[index].uuid == str_smart_21_uuid && !string.IsNullOrEmpty(str_smart_21_uuid))
                            oz._child_Wireless_Smart.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.SelectedIndex = index;
                    }
                }

                // A combo whose saved uuid equals oz.wifischedule_seletItme.uuid also gets its
                // Radio_On box checked, and nothing here unchecks a box. For the smart panel, the
                // saved uuid must also be non-empty.
                if (strAllChannel_uuid == oz.wifischedule_seletItme.uuid)
                    oz._child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;

                if (str5_uuid == oz.wifischedule_seletItme.uuid)
                    oz._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;

                if (str6G_uuid == oz.wifischedule_seletItme.uuid)
                    oz._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;

                if (isphase2Support == true)
                {
                    if (str_smart_21_uuid == oz.wifischedule_seletItme.uuid && !string.IsNullOrEmpty(str_smart_21_uuid))
                        oz._child_Wireless_Smart.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_On.IsChecked = true;
                }
            });
        }

        /// <summary>
        /// Guest-network version of batch_edit_Schedule_init, with no smart-panel step. It saves
        /// the guest combos' selected uuids from the old list, stores the new list and rebuilds
        /// each child with get_GuestNetwork_Schedule_init. It then reselects by uuid and checks
        /// Radio_On where the uuid equals oz.wifischedule_seletItme.uuid.
        /// </summary>
        private void batch_edit_GuestNetwork_Schedule_init(get_wifischedule_obj r_wifischedule_obj)
        {
            oz.Dispatcher.Invoke(() =>
            {
                string strAllChannel_uuid = "";
                string str5_uuid = "";
                string str6G_uuid = "";

                // The same SelectedIndex > 0 rule applies: index 0, or no selection, saves an
                // empty uuid that is never matched.
                if (oz._child_GuestNetwork_2G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex > 0)
                    strAllChannel_uuid = oz.wifischedule_rule[oz._child_GuestNetwork_2G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex].uuid;

                if (oz._child_GuestNetwork_5G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex > 0)
                    str5_uuid = oz.wifischedule_rule[oz._child_GuestNetwork_5G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex].uuid;

                if (oz._child_GuestNetwork_6G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex > 0)
                    str6G_uuid = oz.wifischedule_rule[oz._child_GuestNetwork_6G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex].uuid;

                oz.wifischedule_rule = r_wifischedule_obj.rule;

                oz.get_GuestNetwork_Schedule_init(oz._child_GuestNetwork_2G, r_wifischedule_obj);
                oz.get_GuestNetwork_Schedule_init(oz._child_GuestNetwork_5G, r_wifischedule_obj);
                oz.get_GuestNetwork_Schedule_init(oz._child_GuestNetwork_6G, r_wifischedule_obj);

                // The last match wins for duplicate uuids, and a uuid missing from the new list
                // leaves that combo with its post-rebuild selection.
                for (int index = 0; index < oz.wifischedule_rule.Count; index++)
                {
                    if (oz.wifischedule_rule[index].uuid == strAllChannel_uuid && !string.IsNullOrEmpty(strAllChannel_uuid))
                        oz._child_GuestNetwork_2G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex = index;

                    if (oz.wifischedule_rule[index].uuid == str5_uuid && !string.IsNullOrEmpty(str5_uuid))
                        oz._child_GuestNetwork_5G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex = index;

                    if (oz.wifischedule_rule[index].uuid == str6G_uuid && !string.IsNullOrEmpty(str6G_uuid))
                        oz._child_GuestNetwork_6G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex = index;
                }

                if (strAllChannel_uuid == oz.wifischedule_seletItme.uuid)
                    oz._child_GuestNetwork_2G.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_On.IsChecked = true;

                if (str5_uuid == oz.wifischedule_seletItme.uuid)
                    oz._child_GuestNetwork_5G.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_On.IsChecked = true;

                if (str6G_uuid == oz.wifischedule_seletItme.uuid)
                    oz._child_GuestNetwork_6G.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_On.IsChecked = true;
            });
        }

        /// <summary>
        /// Restores the schedule combos by position after a reload and points the band being edited
        /// at the last rule of the new list. Unlike batch_edit_Schedule_init, it saves raw
        /// SelectedIndex values. An old index of 2 is put back as 2 even if the new list holds a
        /// different rule there.
        /// </summary>
        private void close_batch_edit_Schedule_init(get_wifischedule_obj r_wifischedule_obj)
        {
            oz.Dispatcher.Invoke(() =>
            {
                // The initial 0 is always overwritten, and a saved -1 (no selection) is restored
                // as -1.
                int oldwifistation_21_index = 0;
                oldwifistation_21_index = oz._child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex;

                int oldwifistation_5_index = 0;
                oldwifistation_5_index = oz._child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex;

                int oldwifistation_6G_index = 0;
                oldwifistation_6G_index = oz._child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex;

                int oldwifistation_smart_21_index = 0;
                if (isphase2Support == true)
                    oldwifistation_smart_21_index = oz._child_Wireless_Smart.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.SelectedIndex;

                // last_index comes from the new list. With 4 new rules it is 3; with an empty list
                // it is -1, which clears the selection when assigned to SelectedIndex.
                oz.wifischedule_rule = r_wifischedule_obj.rule;

                int last_index = oz.wifischedule_rule.Count - 1;


                oz.childWifiSchedule_Init(r_wifischedule_obj);

                // The band selector decides which per-band combo gets last_index: 0 the 2G combo,
                // 1 the 5G combo, 2 the 6G combo; the other two get their saved indices. Example:
                // selector 1, saved (2, 0, 1), 5 new rules → 2G 2, 5G 4, 6G 1. Any other selector
                // value sets none of the three.
                if (oz.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.SelectedIndex == 0)
                {
                    oz._child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = last_index;

                    oz._child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = oldwifistation_5_index;

                    oz._child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = oldwifistation_6G_index;
                }

                else if (oz.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.SelectedIndex == 1)
                {
                    oz._child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = oldwifistation_21_index;

                    oz._child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = last_index;

                    oz._child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = oldwifistation_6G_index;

                }
                else if (oz.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.SelectedIndex == 2)
                {
                    oz._child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = oldwifistation_21_index;

                    oz._child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = oldwifistation_5_index;

                    oz._child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = last_index;
                }

                // With isphase2Support and smart connect checked, the smart combo takes last_index
                // and all three per-band combos go back to their saved indices, undoing the
                // band-selector step above. IsChecked is read through .Value, so it must hold true
                // or false here. With smart connect unchecked, only the smart combo is restored.
                if (isphase2Support == true)
                {
                    if (oz.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_On.IsChecked.Value == true)
                    {
                        oz._child_Wireless_Smart.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.SelectedIndex = last_index;

                        oz._child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = oldwifistation_21_index;
                        oz._child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = oldwifistation_5_index;
                        oz._child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = oldwifistation_6G_index;
                    }
                    else
                        oz._child_Wireless_Smart.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.SelectedIndex = oldwifistation_smart_21_index;
                }

                return;

            });
        }

        /// <summary>
        /// Guest-network version of close_batch_edit_Schedule_init. It saves the three guest
        /// combos' indices, stores the new rules and rebuilds each guest child. It then gives
        /// last_index to the combo chosen by the guest band selector and restores the others by
        /// position; with no smart step, that choice is final.
        /// </summary>
        private void close_batch_edit_GuestNetwork_Schedule_init(get_wifischedule_obj r_wifischedule_obj)
        {
            oz.Dispatcher.Invoke(() =>
            {
                int oldwifistation_21_index = 0;
                oldwifistation_21_index = oz._child_GuestNetwork_2G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex;

                int oldwifistation_5_index = 0;
                oldwifistation_5_index = oz._child_GuestNetwork_5G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex;

                int oldwifistation_6G_index = 0;
                oldwifistation_6G_index = oz._child_GuestNetwork_6G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex;

                oz.wifischedule_rule = r_wifischedule_obj.rule;

                // This is Count - 1 of the new list, and -1 when the new list is empty.
                int last_index = oz.wifischedule_rule.Count - 1;

                oz.get_GuestNetwork_Schedule_init(oz._child_GuestNetwork_2G, r_wifischedule_obj);
                oz.get_GuestNetwork_Schedule_init(oz._child_GuestNetwork_5G, r_wifischedule_obj);
                oz.get_GuestNetwork_Schedule_init(oz._child_GuestNetwork_6G, r_wifischedule_obj);

                // Selector values 0, 1 and 2 map to the 2G, 5G and 6G combos. Any other value
                // leaves all three with whatever selection they have after the rebuild.
                if (oz.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band.SelectedIndex == 0)
                {
                    oz._child_GuestNetwork_2G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex = last_index;

                    oz._child_GuestNetwork_5G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex = oldwifistation_5_index;

                    oz._child_GuestNetwork_6G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex = oldwifistation_6G_index;
                }

                else if (oz.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band.SelectedIndex == 1)
                {
                    oz._child_GuestNetwork_2G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex = oldwifistation_21_index;

                    oz._child_GuestNetwork_5G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex = last_index;

                    oz._child_GuestNetwork_6G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex = oldwifistation_6G_index;

                }
                else if (oz.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band.SelectedIndex == 2)
                {
                    oz._child_GuestNetwork_2G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex = oldwifistation_21_index;

                    oz._child_GuestNetwork_5G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex = oldwifistation_5_index;

                    oz._child_GuestNetwork_6G.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex = last_index;
                }

            });
        }

    }

}
