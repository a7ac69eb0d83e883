/*
 * Fills the wireless settings page from one Wi-Fi reading: a smart panel and three band panels
 * (2G, 5G, 6G) get their radio, mode, channel, width, broadcast, security and key controls. The
 * reading's smart flag first decides which list entry feeds each band. Each panel is then filled
 * in a fixed order, and later steps can override earlier ones, such as forcing Auto width or
 * re-selecting a channel. Class fields such as isphase2Support, isChannelSupport,
 * isIMDAusingCountry, sModel and wifischedule_rule decide which groups are shown. An exception is
 * logged by its stack trace and stops the remaining steps.
 */
using System;
using System.Linq;
using System.Security.Policy;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Web.Script.Serialization;
using System.Management;
using System.Net.NetworkInformation;
using System.Windows.Markup;
using Application = System.Windows.Application;

namespace NorraNor
{
    /// <summary>
    /// Interaction logic for NorraNor_MainWindow.xaml
    /// </summary>
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Copies a get_wifi_obj into the controls of _child_Wireless_Smart, _child_Wireless_2G,
        /// _child_Wireless_5G and _child_Wireless_6G, then clears their update flags. It expects
        /// _data.wifi to hold at least one entry when smart is on and three when it is off. It also
        /// expects _data.channel_array to hold three entries whenever isChannelSupport is set.
        /// </summary>
        private void Get_childWifi_Init(GalreLio.get_wifi_obj _data)
        {
            // The four locals start as fresh empty items, so if an index lookup below throws, any
            // band not yet assigned is filled from an item's default values rather than from the
            // reading.
            GalreLio.wifi_item_obj inputdata = new GalreLio.wifi_item_obj();
            GalreLio.wifi_item_obj ch_2g_data = new GalreLio.wifi_item_obj();
            GalreLio.wifi_item_obj ch_5g_data = new GalreLio.wifi_item_obj();
            GalreLio.wifi_item_obj ch_6g_data = new GalreLio.wifi_item_obj();
            // With smart off, each band reads its own entry: index 0 for 2G, 1 for 5G and 2 for
            // 6G, with inputdata taking entry 0 as well. With smart on, every band reads entry 0.
            if (_data.smart == false)
            {
                #region child Smart Wireless
                try
                {
                    // Checks the smart-off option and selects the first item of the band selector
                    // before the entries are read.
                    ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_Off.IsChecked = true;
                    cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.SelectedIndex = 0;
                    // A list with fewer than three entries throws partway through these
                    // assignments. For example, with two entries, inputdata, 2G and 5G are set
                    // while 6G keeps its empty item, and the exception is only logged.
                    inputdata = _data.wifi[0];
                    ch_2g_data = _data.wifi[0];
                    ch_5g_data = _data.wifi[1];
                    ch_6g_data = _data.wifi[2];
                }
                catch (Exception e)
                {
                    // Only the stack trace is written; the method carries on with whichever locals
                    // were assigned before the failure.
                    Log.LibLogWriter(e.StackTrace,true);
                }
                #endregion
            }
            else
            {
                #region child Wireless(2G/5G/6G)
                try
                {
                    // All four locals take the first list entry, so the three band panels start
                    // from the same settings when smart is on.
                    ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_On.IsChecked = true;
                    inputdata = _data.wifi[0];
                    ch_2g_data = _data.wifi[0];
                    ch_5g_data = _data.wifi[0];
                    ch_6g_data = _data.wifi[0];
                }
                catch (Exception e)
                {
                    // A missing first entry is logged here, and the method continues with the four
                    // empty items.
                    Log.LibLogWriter(e.StackTrace,true);
                }
                #endregion
            }

            #region Wireless SSID and Security Setting
            // This single try covers every panel below, so the first exception skips all later
            // steps, including the flag resets at its end.
            try
            {
                // The four key hidden toggles are set back to unchecked before any key text is
                // written into the panels.
                _child_Wireless_Smart.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key_Hidden.IsChecked = false;
                _child_Wireless_2G.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Hidden.IsChecked = false;
                _child_Wireless_5G.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Hidden.IsChecked = false;
                _child_Wireless_6G.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Hidden.IsChecked = false;

                // The page is scrolled back to its top on each reload, before any panel content
                // changes.
                this.sv_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless.ScrollToTop();
                #region Wifi Smart SSID Network

                // With smart off, the smart panel's SSID box shows set_Wifi_defualt_SSID(0)
                // instead of any stored name. With smart on, it shows the SSID of entry 0.
                if (_data.smart == false)
                {
                    _child_Wireless_Smart.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_NameSSID.Text = set_Wifi_defualt_SSID(0);
                }
                else
                {
                    _child_Wireless_Smart.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_NameSSID.Text = inputdata.ssid;
                }
                
               
               
                
                #endregion
                #region Wifi Smart Security Mode
                // security is used directly as the combo index, so its value has to be a valid
                // position in the security mode list.
                _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_SecurityMode.SelectedIndex = inputdata.security;

                // The TKIP warning is hidden first and made visible again only when both security
                // and encryption are non-zero. With security 0, neither cipher option is touched
                // and each keeps its earlier state.
                _child_Wireless_Smart.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_TKIP_Warning.Visibility = Visibility.Hidden;
                if (inputdata.security != 0)
                {
                    // encryption 0 picks AES; any other value, for example 1 or 2, picks TKIP and
                    // shows the warning.
                    if (inputdata.encryption == 0)
                    {
                        _child_Wireless_Smart.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_WPA_Cipher_AES.IsChecked = true;
                    }
                    else
                    {
                        _child_Wireless_Smart.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_WPA_Cipher_TKIP.IsChecked = true;
                        _child_Wireless_Smart.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_TKIP_Warning.Visibility = Visibility.Visible;
                    }
                }
                _child_Wireless_Smart.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key.Text = inputdata.key;

                // bSGPWRule is cleared first. It is set back to true, and the PSK rule button
                // shown, only when both isphase2Support and isIMDAusingCountry hold.
                _child_Wireless_Smart.bSGPWRule = false;
                if (isphase2Support)
                {
                    if (isIMDAusingCountry)
                    {
                        _child_Wireless_Smart.bSGPWRule = true;
                        _child_Wireless_Smart.bt__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_PSK_PSKRule.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        _child_Wireless_Smart.bt__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_PSK_PSKRule.Visibility = Visibility.Hidden;
                    }
                    #region Smart Wifi On/Auto/Off Quarters时间段开启关闭

                    // Inside the phase 2 branch the radio On/Auto/Off group is shown; the else
                    // branch further down hides it.
                    _child_Wireless_Smart.gr_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio.Visibility = Visibility.Visible;

                    #endregion
                    #region Smart Wireless Channel Setting.

                    // Selectors Band1, Band2 and Band3 take channel_array entries 0, 1 and 2. A
                    // null channel_array throws here and jumps to the outer catch, which skips
                    // every later panel.
                    if (isChannelSupport)
                    {
                        _child_Wireless_Smart.sp_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Channel_Setting.Visibility = Visibility.Visible;
                        // A channel of 0 selects the first item. Any other channel selects the
                        // first item whose text contains the channel number.
                        if (_data.channel_array[0] == 0)
                        {
                            _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band1.SelectedIndex = 0;
                        }
                        else
                        {
                            bool bTemp = false;
                            // The match is a substring test on each item's text. For channel 1,
                            // whichever of items such as "CH 1" or "CH 11" comes first in list
                            // order is taken.
                            for (int i = 0; i < _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band1.Items.Count; i++)
                            {
                                string temp = _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band1.Items[i].ToString();
                                if (temp.Contains(_data.channel_array[0].ToString()))
                                {
                                    _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band1.SelectedIndex = i;
                                    bTemp = true;
                                    break;
                                }

                                // Because this check sits inside the loop, the selection goes to
                                // index 0 after each item that does not match. The final result is
                                // the matching index, or 0 if no item matches.
                                if (!bTemp)
                                {
                                    _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band1.SelectedIndex = 0;
                                }
                            }
                        }
                        // The same lookup for the second selector, but here the fallback to index
                        // 0 is applied once, after the loop ends.
                        if (_data.channel_array[1] == 0)
                        {
                            _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band2.SelectedIndex = 0;
                        }
                        else
                        {
                            bool bTemp = false;
                            for (int i = 0; i < _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band2.Items.Count; i++)
                            {
                                string temp = _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band2.Items[i].ToString();
                                if (temp.Contains(_data.channel_array[1].ToString()))
                                {
                                    _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band2.SelectedIndex = i;
                                    bTemp = true;
                                    break;
                                }
                            }

                            if (!bTemp)
                            {
                                _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band2.SelectedIndex = 0;
                            }

                        }
                        // The same lookup for the third selector, using channel_array[2] and a
                        // single fallback after the loop.
                        if (_data.channel_array[2] == 0)
                        {
                            _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band3.SelectedIndex = 0;
                        }
                        else
                        {
                            bool bTemp = false;
                            for (int i = 0; i < _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band3.Items.Count; i++)
                            {
                                string temp = _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band3.Items[i].ToString();
                                if (temp.Contains(_data.channel_array[2].ToString()))
                                {
                                    _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band3.SelectedIndex = i;
                                    bTemp = true;
                                    break;
                                }
                            }

                            if (!bTemp)
                            {
                                _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band3.SelectedIndex = 0;
                            }
                        }
                    }
                    else
                    {
                        // With phase 2 support but no channel support, only the channel group is
                        // hidden; the radio group stays shown.
                        _child_Wireless_Smart.sp_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Channel_Setting.Visibility = Visibility.Hidden;
                    }

                    #endregion
                    #region Smart WiFi Phy Power
                    // A null radio leaves the smart radio options untouched. radio true with no
                    // schedule_uuid checks On, and radio true with a uuid searches
                    // wifischedule_rule. radio false sets nothing on this panel.
                    if (inputdata.radio != null)
                    {
                        if ((bool)inputdata.radio && String.IsNullOrEmpty(inputdata.schedule_uuid))
                        {
                            _child_Wireless_Smart.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_On.IsChecked = true;
                        }
                        else if ((bool)inputdata.radio && !String.IsNullOrEmpty(inputdata.schedule_uuid))
                        {
                            // listnumber stays -1 unless a rule's uuid matches. The loop does not
                            // stop at a match, so with several matches the last one wins. For
                            // example, a match at position 2 checks Auto and sets the combo index
                            // to 2.
                            int listnumber = -1;
                            for (int j = 0; j < wifischedule_rule.Count; j++)
                            {
                                if (wifischedule_rule[j].uuid == inputdata.schedule_uuid)
                                {
                                    listnumber = j;
                                    _child_Wireless_Smart.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.IsChecked = true;
                                    _child_Wireless_Smart.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.SelectedIndex = listnumber;
                                }
                            }
                            // When no rule matches, On is checked and the schedule combo is
                            // cleared with index -1.
                            if (listnumber == -1)
                            {
                                _child_Wireless_Smart.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_On.IsChecked = true;
                                _child_Wireless_Smart.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.SelectedIndex = -1;
                            }
                        }
                    }
                    #endregion
                }
                else
                {
                    // Without phase 2 support, the smart panel's PSK rule button, radio group and
                    // channel group are all hidden.
                    _child_Wireless_Smart.bt__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_PSK_PSKRule.Visibility = Visibility.Hidden;
                    #region Smart Wifi Off時間段開啟關閉
                    _child_Wireless_Smart.gr_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio.Visibility = Visibility.Hidden;

                    #endregion
                    #region Smart Wireless Channel Setting
                    _child_Wireless_Smart.sp_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Channel_Setting.Visibility = Visibility.Hidden;
                    #endregion
                }
                #endregion
                #region 2G SSID Network

                // On the 2G panel, radio true follows the same On or schedule lookup as the smart
                // panel. radio false checks On when smart is on and Off when smart is off. A null
                // radio checks On only when smart is on.
                if (ch_2g_data.radio != null)
                {
                    if ((bool)ch_2g_data.radio && String.IsNullOrEmpty(ch_2g_data.schedule_uuid))
                    {
                        _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;
                    }
                    else if ((bool)ch_2g_data.radio && !String.IsNullOrEmpty(ch_2g_data.schedule_uuid))
                    {
                        int listnumber = -1;
                        // The rule's position j in wifischedule_rule is used as the combo index,
                        // so the combo must list the rules in that same order to show the right
                        // entry.
                        for (int j = 0; j < wifischedule_rule.Count; j++)
                        {
                            if (wifischedule_rule[j].uuid == ch_2g_data.schedule_uuid)
                            {
                                listnumber = j;
                                _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked = true;
                                _child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = listnumber;
                            }
                        }
                        if (listnumber == -1)
                        {
                            _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;
                            _child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = -1;
                        }

                    }
                    else if (((bool)ch_2g_data.radio == false) && _data.smart == true)
                    {
                        _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;
                    }
                    else if (((bool)ch_2g_data.radio == false) && _data.smart == false)
                    {
                        _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.IsChecked = true;
                    }
                }
                else if (_data.smart == true)
                {
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;
                }

                // Mode strings map to combo indexes 0 to 3. Any other string, including null,
                // falls to the default and selects index 3, the same as "b,g,n,ax".
                switch (ch_2g_data.mode)
                {
                    case "b,g":
                        _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 0;
                        break;
                    case "n":
                        _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 1;
                        break;
                    case "b,g,n":
                        _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 2;
                        break;
                    case "b,g,n,ax":
                        _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 3;
                        break;
                    default:
                        _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 3;
                        break;
                }

                int Mode2G = _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex;

                // The 2G channel comes from channel_array[0] when the array exists, otherwise from
                // entry 0 when smart is off, otherwise 0. The result is written back into
                // ch_2g_data.channel.
                if (_data.channel_array != null)
                {
                    ch_2g_data.channel = _data.channel_array[0];
                }
                else if(_data.smart == false)
                {
                    ch_2g_data.channel = _data.wifi[0].channel;
                }
                else
                {
                    ch_2g_data.channel = 0;
                }
                // 0 selects the first item. Any other value selects the item equal to "CH " plus
                // the number; for example, 6 gives "CH 6".
                if (ch_2g_data.channel == 0)
                {
                    _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex = 0;
                }
                else
                {
                    string Temp_channel2G = "CH " + ch_2g_data.channel;
                    _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem = Temp_channel2G;
                }



                // Bandwidth 0, 1 and 2 check Auto, 20 and 40. Any other value leaves the width
                // options as they were.
                if (ch_2g_data.bandwidth == 0)
                {
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                }
                else if (ch_2g_data.bandwidth == 1)
                {
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked = true;
                }
                else if (ch_2g_data.bandwidth == 2)
                {
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.IsChecked = true;
                }

                // Broadcast is checked On when broadcast_ssid is true or when smart is on. Only a
                // non-true value with smart off checks Off.
                if (ch_2g_data.broadcast_ssid == true)
                {
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.IsChecked = true;
                }
                else if ((ch_2g_data.broadcast_ssid == false) && _data.smart == true)
                {
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.IsChecked = true;
                }
                else
                {
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_Off.IsChecked = true;
                }

                #endregion
                #region 2G Security Mode
                // As on the smart panel, security is taken directly as the combo index, and a
                // non-zero encryption picks TKIP and shows the warning.
                _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex = ch_2g_data.security;

                _child_Wireless_2G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_TKIP_Warning.Visibility = Visibility.Hidden;
                if (ch_2g_data.security != 0)
                {
                    if (ch_2g_data.encryption == 0)
                    {
                        _child_Wireless_2G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.IsChecked = true;
                    }
                    else
                    {
                        _child_Wireless_2G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_TKIP.IsChecked = true;
                        _child_Wireless_2G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_TKIP_Warning.Visibility = Visibility.Visible;
                    }
                }
                _child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key.Text = ch_2g_data.key;
                // Intervals under 60 show "86400" instead of the stored value. For example, 0
                // shows 86400, while 60 and 3600 show as they are.
                if (ch_2g_data.keyinterval < 60)
                {
                    string get_inteval = "86400";
                    _child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text = get_inteval;
                }
                else
                {
                    _child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text = ch_2g_data.keyinterval.ToString();
                }
                #endregion
                #region Smart Wifi SSID Network

                // With smart on, the 2G SSID is entry 0's shared SSID and Auto width is checked.
                // This runs after the bandwidth step and overrides the width chosen there.
                if (_data.smart == false)
                {
                    _child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text = ch_2g_data.ssid;
                }
                else
                {
                    _child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text = inputdata.ssid;
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                }
                #endregion
                #region 2G SGP Rules
                // The same SGP rule handling as the smart panel: bSGPWRule and the PSK rule button
                // are on only when both isphase2Support and isIMDAusingCountry hold.
                _child_Wireless_2G.bSGPWRule = false;

                if (isphase2Support)
                {
                    if (isIMDAusingCountry)
                    {
                        _child_Wireless_2G.bSGPWRule = true;
                        _child_Wireless_2G.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_PSKRule.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        _child_Wireless_2G.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_PSKRule.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    _child_Wireless_2G.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_PSKRule.Visibility = Visibility.Hidden;
                }
                #endregion
                #region 2G Wifi Channel Setting

                // With channel support, the width and channel groups are shown and PSC_On is
                // unchecked. The channel combo is then chosen again from channel_array[0],
                // replacing the "CH n" selection made above.
                if (isChannelSupport)
                {
                    _child_Wireless_2G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Visibility = Visibility.Visible;
                    _child_Wireless_2G.gr_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_FrequencyChannel.Visibility = Visibility.Visible;
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC_On.IsChecked = false;
                    if (_data.channel_array[0] == 0)
                    {
                        _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex = 0;
                    }
                    else
                    {
                        // The same substring lookup as on the smart panel, but with no fallback:
                        // if nothing matches, the earlier selection stays.
                        for (int i = 0; i < _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.Items.Count; i++)
                        {
                            string temp = _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.Items[i].ToString();
                            if (temp.Contains(_data.channel_array[0].ToString()))
                            {
                                _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex = i;
                                break;
                            }
                        }
                    }

                    // Called only after the channel combo holds its final selection for this
                    // panel.
                    _child_Wireless_2G.Set_ChannelAndBandwitdh_Init();
                }
                else
                {
                    // Without channel support, both groups are hidden and
                    // Set_ChannelAndBandwitdh_Init is not called.
                    _child_Wireless_2G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Visibility = Visibility.Hidden;
                    _child_Wireless_2G.gr_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_FrequencyChannel.Visibility = Visibility.Hidden;
                }
                #endregion
                #region 5G SSID Network

                // 5G radio handling matches 2G, except that a null radio changes nothing, even
                // when smart is on.
                if (ch_5g_data.radio != null)
                {
                    if ((bool)ch_5g_data.radio && String.IsNullOrEmpty(ch_5g_data.schedule_uuid))
                    {
                        _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;
                    }
                    else if ((bool)ch_5g_data.radio && !String.IsNullOrEmpty(ch_5g_data.schedule_uuid))
                    {
                        int listnumber = -1;
                        for (int j = 0; j < wifischedule_rule.Count; j++)
                        {
                            if (wifischedule_rule[j].uuid == ch_5g_data.schedule_uuid)
                            {
                                listnumber = j;
                                _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked = true;
                                _child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = listnumber;
                            }
                        }
                        if (listnumber == -1)
                        {
                            _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;
                            _child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = -1;
                        }
                    }
                    else if (((bool)ch_5g_data.radio == false) && _data.smart == true)
                    {
                        _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;
                    }
                    else if (((bool)ch_5g_data.radio == false) && _data.smart == false)
                    {
                        _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.IsChecked = true;
                    }
                }

                // Mode strings map to indexes 0 to 4. An unknown or null mode selects 4, the same
                // as "a,n,ac,ax".
                switch (ch_5g_data.mode)
                {
                    case "a":
                        _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 0;
                        break;
                    case "n":
                        _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 1;
                        break;
                    case "a,n":
                        _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 2;
                        break;
                    case "a,n,ac":
                        _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 3;
                        break;
                    case "a,n,ac,ax":
                        _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 4;
                        break;
                    default:
                        _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 4;
                        break;
                }



                // The channel source follows the same order as for 2G, but uses channel_array[1]
                // or entry 1.
                if (_data.channel_array != null)
                {
                    ch_5g_data.channel = _data.channel_array[1];
                }
                else if(_data.smart == false)
                {
                    ch_5g_data.channel = _data.wifi[1].channel;
                }
                else
                {
                    ch_5g_data.channel = 0;
                }
                // The text is built before the zero check, so a channel of 0 gives "CH 0", which
                // never equals "CH 165" in the width rules below.
                string Temp_channel5G = "CH " + ch_5g_data.channel;

                if (ch_5g_data.channel == 0)
                {
                    _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex = 0;
                }
                else
                {
                    _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem = Temp_channel5G;
                }

                // Width option visibility depends on the mode index and the channel, and mode
                // index 0 ("a") changes nothing. At "CH 165", the 40, 80 and Auto options are
                // hidden and heights become 105 and 100. Otherwise 40 and Auto are shown with
                // heights 205 and 200.
                if (_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex != 0)
                {
                    // Mode indexes 1 and 2 ("n" and "a,n") keep the 80 option hidden even away
                    // from "CH 165". Indexes 3 and 4 show it there.
                    if (_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 1 || _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 2)
                    {
                        if (Temp_channel5G == "CH 165")
                        {
                            _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Hidden;
                            _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Hidden;
                            _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Hidden;
                            _child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;
                            _child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;
                        }
                        else
                        {
                            _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Visible;
                            _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Hidden;
                            _child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;
                            _child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;
                            _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        if (Temp_channel5G == "CH 165")
                        {
                            _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Hidden;
                            _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Hidden;
                            _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Hidden;
                            _child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;
                            _child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;
                        }
                        else
                        {
                            _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = Visibility.Visible;
                            _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = Visibility.Visible;
                            _child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;
                            _child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;
                            _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.Visibility = Visibility.Visible;
                        }
                    }

                }

                // Bandwidth values 0 to 3 check Auto, 20, 40 and 80, and other values leave the
                // options unchanged. An option hidden above can still be checked here, for example
                // bandwidth 3 together with "CH 165".
                if (ch_5g_data.bandwidth == 0)
                {
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                }
                else if (ch_5g_data.bandwidth == 1)
                {
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked = true;
                }
                else if (ch_5g_data.bandwidth == 2)
                {
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.IsChecked = true;
                }
                else if (ch_5g_data.bandwidth == 3)
                {
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.IsChecked = true;
                }

                // The same broadcast rule as 2G: a non-true value checks Off only when smart is
                // off.
                if (ch_5g_data.broadcast_ssid == true)
                {
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.IsChecked = true;
                }
                else if ((ch_5g_data.broadcast_ssid == false) && _data.smart == true)
                {
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.IsChecked = true;
                }
                else
                {
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_Off.IsChecked = true;
                }
                #endregion
                #region 5G Security Mode
                // The same security index and TKIP warning handling as the 2G panel.
                _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex = ch_5g_data.security;

                _child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_TKIP_Warning.Visibility = Visibility.Hidden;
                if (ch_5g_data.security != 0)
                {
                    if (ch_5g_data.encryption == 0)
                    {
                        _child_Wireless_5G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.IsChecked = true;
                    }
                    else
                    {
                        _child_Wireless_5G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_TKIP.IsChecked = true;
                        _child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_TKIP_Warning.Visibility = Visibility.Visible;
                    }
                }
                _child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key.Text = ch_5g_data.key;
                // The same interval floor as 2G: values under 60 are shown as 86400.
                if (ch_5g_data.keyinterval < 60)
                {
                    string get_inteval = "86400";
                    _child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text = get_inteval;
                }
                else
                {
                    _child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text = ch_5g_data.keyinterval.ToString();
                }
                #endregion
                #region 5G SSID Network

                // With smart on, the 5G SSID is entry 0's SSID and Auto width is checked,
                // overriding the bandwidth step above.
                if (_data.smart == false)
                {
                    _child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text = ch_5g_data.ssid;
                }
                else
                {
                    _child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text = inputdata.ssid;
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                }

                #endregion
                #region 5G SGP Rules
                // The same SGP rule handling as the other panels, gated on isphase2Support and
                // isIMDAusingCountry.
                _child_Wireless_5G.bSGPWRule = false;

                if (isphase2Support)
                {
                    if (isIMDAusingCountry)
                    {
                        _child_Wireless_5G.bSGPWRule = true;
                        _child_Wireless_5G.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_PSKRule.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        _child_Wireless_5G.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_PSKRule.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    _child_Wireless_5G.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_PSKRule.Visibility = Visibility.Hidden;
                }
                #endregion
                #region 5G Channel Setting

                // The same as the 2G channel group, but the channel is re-selected from
                // channel_array[1], again with no fallback when nothing matches.
                if (isChannelSupport)
                {
                    _child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Visibility = Visibility.Visible;
                    _child_Wireless_5G.gr_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_FrequencyChannel.Visibility = Visibility.Visible;
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC_On.IsChecked = false;
                    if (_data.channel_array[1] == 0)
                    {
                        _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex = 0;
                    }
                    else
                    {
                        for (int i = 0; i < _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.Items.Count; i++)
                        {
                            string temp = _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.Items[i].ToString();
                            if (temp.Contains(_data.channel_array[1].ToString()))
                            {
                                _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                    // Called once the 5G channel combo holds its final selection.
                    _child_Wireless_5G.Set_ChannelAndBandwitdh_Init();
                }
                else
                {
                    _child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Visibility = Visibility.Hidden;
                    _child_Wireless_5G.gr_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_FrequencyChannel.Visibility = Visibility.Hidden;
                }
                #endregion
                #region 6G SSID Network

                // 6G radio handling matches 5G, and a null radio changes nothing.
                if (ch_6g_data.radio != null)
                {
                    if ((bool)ch_6g_data.radio && String.IsNullOrEmpty(ch_6g_data.schedule_uuid))
                    {
                        _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;
                    }
                    else if ((bool)ch_6g_data.radio && !String.IsNullOrEmpty(ch_6g_data.schedule_uuid))
                    {
                        // Set scheduled option
                        _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked = true;

                        // Auto is already checked before this search, so a failed search checks
                        // Auto and then On before clearing the combo with -1.
                        int listnumber = -1;
                        for (int j = 0; j < wifischedule_rule.Count; j++)
                        {
                            if (wifischedule_rule[j].uuid == ch_6g_data.schedule_uuid)
                            {
                                listnumber = j;
                                _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked = true;
                                _child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = listnumber;
                            }
                        }
                        if (listnumber == -1)
                        {
                            _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;
                            _child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = -1;
                        }
                    }
                    else if (((bool)ch_6g_data.radio == false) && _data.smart == true)
                    {
                        _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;
                    }
                    else if (((bool)ch_6g_data.radio == false) && _data.smart == false)
                    {
                        _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.IsChecked = true;
                    }
                }

                #endregion

                // Unlike 2G and 5G, the 6G channel is not first replaced from channel_array. This
                // text uses the entry's own channel, which is entry 0's channel when smart is on.
                string Temp_channel6G = "CH " + ch_6g_data.channel;

                #region 6G Security Mode

               

                #region 6G mode select

                // For the two model strings listed, the PSC group is hidden, the 5G mode mapping
                // is used, security is taken directly as the index and PSC Off is checked. Every
                // other model selects mode index 0, shows the PSC group and picks the channel list
                // from psc.
                if (sModel == "GRAX66" || sModel == "GRAX66S")
                {
                    _child_Wireless_6G.gr_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC.Visibility = Visibility.Hidden;
                    switch (ch_6g_data.mode)
                    {
                        case "a":
                            _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 0;
                            break;
                        case "n":
                            _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 1;
                            break;
                        case "a,n":
                            _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 2;
                            break;
                        case "a,n,ac":
                            _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 3;
                            break;
                        case "a,n,ac,ax":
                            _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 4;
                            break;
                        default:
                            _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 4;
                            break;

                    }
                    // In this branch the frequency combo's item list is not replaced, so the
                    // channel lookup below uses whatever list it already holds.
                    _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex = ch_6g_data.security;
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC_Off.IsChecked = true;
                }
                else
                {
                    _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 0;
                    _child_Wireless_6G.gr_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC.Visibility = Visibility.Visible;
                    // psc true or null checks PSC On and loads channel6PSC_list. psc false checks
                    // Off and loads channel6_list, whichever way smart is set.
                    if (ch_6g_data.psc != null)
                    {
                        if ((bool)ch_6g_data.psc)
                        {
                            _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC_On.IsChecked = true;
                            _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = _child_Wireless_6G.channel6PSC_list;
                        }
                        else if (((bool)ch_6g_data.psc == false) && _data.smart == true)
                        {
                            _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC_Off.IsChecked = true;
                            _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = _child_Wireless_6G.channel6_list;
                        }
                        else if (((bool)ch_6g_data.psc == false) && _data.smart == false)
                        {
                            _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC_Off.IsChecked = true;
                            _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = _child_Wireless_6G.channel6_list;
                        }
                    }
                    else
                    {
                        _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC_On.IsChecked = true;
                        _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = _child_Wireless_6G.channel6PSC_list;
                    }


                    // Security above 1 is held at index 1. For example, 3 selects 1, while 0 and 1
                    // are used as they are.
                    if (ch_6g_data.security > 1)
                    {
                        _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex = 1;
                    }
                    else
                    {
                        _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex = ch_6g_data.security;
                    }
                }
                #endregion


                #endregion

                #region Wireless Channel

                // This runs after the item list may have been swapped, so "CH n" is looked up in
                // the list just loaded, and 0 picks its first item. A channel missing from the
                // loaded list, for example a non-PSC channel with the PSC list, finds no equal
                // item.
                if (ch_6g_data.channel == 0)
                {
                    _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex = 0;
                }
                else
                {
                    _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem = Temp_channel6G;
                }

                #endregion

                #region Wireless BandWidth

                // Bandwidth values 0 to 4 check Auto, 20, 40, 80 and 160. Any other value leaves
                // the width options unchanged.
                if (ch_6g_data.bandwidth == 0)
                {
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                }
                else if (ch_6g_data.bandwidth == 1)
                {
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked = true;
                }
                else if (ch_6g_data.bandwidth == 2)
                {
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.IsChecked = true;
                }
                else if (ch_6g_data.bandwidth == 3)
                {
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.IsChecked = true;
                }
                else if (ch_6g_data.bandwidth == 4)
                {
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.IsChecked = true;
                }
                #endregion

                #region Wireless Broadcast SSID
                // The same broadcast rule as the other bands: Off is checked only for a non-true
                // value with smart off.
                if (ch_6g_data.broadcast_ssid == true)
                {
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.IsChecked = true;
                }
                else if ((ch_6g_data.broadcast_ssid == false) && _data.smart == true)
                {
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.IsChecked = true;
                }
                else
                {
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_Off.IsChecked = true;
                }
                #endregion

                #region Wireless Password
                _child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key.Text = ch_6g_data.key;
                // The same interval floor as the other bands: values under 60 show 86400.
                if (ch_6g_data.keyinterval < 60)
                {
                    string get_inteval = "86400";
                    _child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text = get_inteval;
                }
                else
                {
                    _child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text = ch_6g_data.keyinterval.ToString();
                }
                #endregion

                #region Wireless Secure Network Name (SSID)
                // With smart on, the 6G SSID is entry 0's SSID and Auto width is checked,
                // overriding the bandwidth step above.
                if (_data.smart == false)
                {
                    _child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text = ch_6g_data.ssid;
                }
                else
                {
                    _child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text = inputdata.ssid;
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked = true;
                }
                #endregion

                #region SGP Rules
                // The same SGP rule handling as the other panels.
                _child_Wireless_6G.bSGPWRule = false;

                if (isphase2Support)
                {
                    if (isIMDAusingCountry)
                    {
                        _child_Wireless_6G.bSGPWRule = true;
                        _child_Wireless_6G.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_PSKRule.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        _child_Wireless_6G.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_PSKRule.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    _child_Wireless_6G.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_PSKRule.Visibility = Visibility.Hidden;
                }
                #endregion

                #region Auto/20/40/80/160 Mhz

                // Shows the groups and re-selects the channel from channel_array[2] by substring,
                // with no fallback. PSC_On is not cleared here, so the PSC choice made above
                // stands.
                if (isChannelSupport)
                {
                    _child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Visibility = Visibility.Visible;
                    _child_Wireless_6G.gr_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_FrequencyChannel.Visibility = Visibility.Visible;

                    if (_data.channel_array[2] == 0)
                    {
                        _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex = 0;
                    }
                    else
                    {
                        for (int i = 0; i < _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.Items.Count; i++)
                        {
                            string temp = _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.Items[i].ToString();
                            if (temp.Contains(_data.channel_array[2].ToString()))
                            {
                                _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                    // Called once the 6G channel combo holds its final selection.
                    _child_Wireless_6G.Set_ChannelAndBandwitdh_Init();
                }
                else
                {
                    _child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Visibility = Visibility.Hidden;
                    _child_Wireless_6G.gr_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_FrequencyChannel.Visibility = Visibility.Hidden;
                }
                #endregion


                // These resets come after every control write above. If an exception stopped the
                // try earlier, they are skipped and the flags keep their previous values.
                _child_Wireless_2G.bWifitNetworkUpdate = false;
                _child_Wireless_5G.bWifitNetworkUpdate = false;
                _child_Wireless_6G.bWifitNetworkUpdate = false;
                _child_Wireless_Smart.bWifiSmartNetworkUpdate = false;
                // bInitData is cleared only on the 6G panel.
                _child_Wireless_6G.bInitData = false;
            }
            catch (Exception e)
            {
                // Only the stack trace is logged. Controls set before the failure keep their new
                // values, and the rest keep their old ones.
                Log.LibLogWriter(e.StackTrace,true);
            }
            #endregion
        }
    }
}
