/*
 * Builds the request object that carries the router's Wi-Fi settings, reading them from the
 * current state of the wireless setting controls. set_childWifi_ReslutData picks one of two
 * layouts by which Smart Connect radio is checked: either one combined item from the
 * _child_Wireless_Smart panel, or three per-band items taken in 2G, 5G, 6G order from the matching
 * child panels. Next to the items it fills channel_array through getChannelValue, which turns a
 * channel combo-box label into a number. In the smart phase-2 case it also fills bandwidth_array
 * through getChannelMaxmumBandwidth, which decodes a per-channel bitmask into a width code. The
 * builder also reads state shared across the partial class: sModel, isphase2Support,
 * wifischedule_rule and SN. Any exception inside the builder is logged and becomes a null result,
 * the same value returned when neither Smart Connect option is checked.
 */
using GalreLio;
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using Windows.UI.Notifications;
using System.Management;
using MessageBox = System.Windows.MessageBox;

namespace NorraNor
{
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        #region Router
        /// <summary>
        /// Returns null when neither Smart Connect radio is checked or when any step throws, and
        /// the caller cannot tell these two cases apart. A checked On button wins, because its
        /// branch returns before the Off button is looked at. Any of these throws and ends in the
        /// catch at the bottom: reading IsChecked.Value on a checkbox whose IsChecked is null,
        /// using a SelectedIndex of -1 as a list index, or parsing key-interval text that is not
        /// numeric.
        /// </summary>
        private set_wifi_obj set_childWifi_ReslutData()
        {
            try
            {
                // Both lists start empty so later Add calls never meet null. In the smart path
                // without phase 2, channel_array stays empty and is returned that way.
                set_wifi_obj _ReslutData = new set_wifi_obj();
                _ReslutData.wifi = new List<wifi_item_obj>();
                _ReslutData.channel_array = new List<int>();

                // The null check lets this run before the control exists. In that case the Off
                // branch is tried, and if that one is also null or unchecked the method falls
                // through to return null.
                if (ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_On != null)
                {
                    if (ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_On.IsChecked == true)
                    {
                        _ReslutData.smart = true;
                        // Smart mode sends exactly one item, built from the _child_Wireless_Smart
                        // panel, in place of three per-band items.
                        wifi_item_obj _wifi_item = new wifi_item_obj();
                        _wifi_item.ssid = _child_Wireless_Smart.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_NameSSID.Text;
                        // security is the raw combo-box index. Index 0 is the case that carries no
                        // key, so encryption and key are filled only for other indexes.
                        _wifi_item.security = _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_SecurityMode.SelectedIndex;

                        if (_child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_SecurityMode.SelectedIndex != 0)
                        {
                            // The cipher checkbox gives a two-value code: checked maps to 0 and
                            // unchecked maps to 1. The else-if tests the same value again, so
                            // exactly one of the two assignments runs.
                            if (_child_Wireless_Smart.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_WPA_Cipher_AES.IsChecked.Value)
                            {
                                _wifi_item.encryption = 0;
                            }
                            else if (!_child_Wireless_Smart.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_WPA_Cipher_AES.IsChecked.Value)
                            {
                                _wifi_item.encryption = 1;
                            }
                            _wifi_item.key = _child_Wireless_Smart.StrPassword;
                        }

                        // isphase2Support turns on the extra fields on the item (radio scheduling,
                        // psc and a fixed bandwidth of -1) and also the channel and bandwidth
                        // arrays filled further down.
                        if (isphase2Support)
                        {
                            // Only the first checked button among On, Auto and Off is used. If
                            // none of them is checked, radio and schedule_uuid keep whatever
                            // defaults wifi_item_obj gives them.
                            if (_child_Wireless_Smart.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_On.IsChecked.Value)
                            {
                                _wifi_item.radio = true;
                                // An empty schedule_uuid goes with an always-on or always-off
                                // radio. Only Auto sends a rule id.
                                _wifi_item.schedule_uuid = "";
                            }
                            else if (_child_Wireless_Smart.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.IsChecked.Value)
                            {
                                _wifi_item.radio = true;
                                // The Auto combo box's SelectedIndex is used directly as the index
                                // into wifischedule_rule, so both must list the rules in the same
                                // order. For example, index 2 sends wifischedule_rule[2].uuid. An
                                // index of -1 or one past the end throws, and the whole call
                                // returns null.
                                _wifi_item.schedule_uuid = wifischedule_rule[_child_Wireless_Smart.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.SelectedIndex].uuid;
                            }
                            else if (_child_Wireless_Smart.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Off.IsChecked.Value)
                            {
                                _wifi_item.radio = false;
                                _wifi_item.schedule_uuid = "";
                            }

                            // bPSC is copied from the smart panel as it stands. The same flag also
                            // decides which 6G width list is used below.
                            _wifi_item.psc = _child_Wireless_Smart.bPSC;
                            // -1 means the item carries no width of its own; with phase 2 the
                            // per-band widths travel in bandwidth_array.
                            _wifi_item.bandwidth = -1;
                        }
                        else
                        {
                            // Without phase 2 the radio is always on and no schedule is sent.
                            _wifi_item.schedule_uuid = "";
                            _wifi_item.radio = true;
                        }
                        // The item is added before the arrays are built. Those arrays describe the
                        // bands, not the single smart item.
                        _ReslutData.wifi.Add(_wifi_item);

                        if (isphase2Support)
                        {
                            // Three channel slots are added in Band1, Band2, Band3 order. This
                            // matches the 2G, 5G and 6G bandwidth lists paired with them below.
                            _ReslutData.channel_array.Add(getChannelValue(_child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band1));
                            _ReslutData.channel_array.Add(getChannelValue(_child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band2));
                            _ReslutData.channel_array.Add(getChannelValue(_child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band3));

                            // bandwidth_array is built only when all three per-band panels exist,
                            // because the allowed-width lists come from them. Otherwise it is left
                            // as set_wifi_obj initialises it.
                            if (_child_Wireless_2G != null &&
                                _child_Wireless_5G != null &&
                                _child_Wireless_6G != null)
                            {
                                _ReslutData.bandwidth_array = new List<int>();
                                // Each entry is the widest width allowed for the channel chosen in
                                // the smart panel. It is found by looking up the same combo-box
                                // index in that band's bandwidth_list, so the combo box and the
                                // list must share their ordering.
                                _ReslutData.bandwidth_array.Add(this.getChannelMaxmumBandwidth(_child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band1, _child_Wireless_2G.bandwidth_list));
                                _ReslutData.bandwidth_array.Add(this.getChannelMaxmumBandwidth(_child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band2, _child_Wireless_5G.bandwidth_list));
                                // For this sModel value with PSC turned on, the Band3 index is
                                // read against bandwidthPSC_list in place of bandwidth_list.
                                if (sModel == "GRAXE66" && _child_Wireless_Smart.bPSC == true)
                                {
                                    _ReslutData.bandwidth_array.Add(getChannelMaxmumBandwidth(_child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band3, _child_Wireless_6G.bandwidthPSC_list));
                                }
                                else
                                {
                                    _ReslutData.bandwidth_array.Add(getChannelMaxmumBandwidth(_child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band3, _child_Wireless_6G.bandwidth_list));
                                }                                
                            }
                        }
                        // The smart branch returns here, so the separate-band code below never
                        // runs when On is checked.
                        return _ReslutData;
                    }
                }

                if (ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_Off != null)
                {
                    if (ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_Off.IsChecked == true)
                    {
                        // Separate mode always adds three items and three channel values in 2G,
                        // 5G, 6G order, so the position in each list tells which band an entry
                        // belongs to.
                        _ReslutData.smart = false;

                        // The item stays null when the panel's bWifitNetworkUpdate is false. The
                        // null is still added below, so the 5G and 6G entries keep their
                        // positions.
                        wifi_item_obj _wifi_item_24G = null;
                        if (_child_Wireless_2G.bWifitNetworkUpdate)
                        {
                            _wifi_item_24G = new wifi_item_obj();

                            // Width codes are Auto 0, 20 1 and 40 2, and the 5G and 6G panels add
                            // 80 3 and 160 4. These are the same codes getChannelMaxmumBandwidth
                            // returns. If no width button is checked, bandwidth keeps its default.
                            if (_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked.Value)
                            {
                                _wifi_item_24G.bandwidth = 0;
                            }
                            else if (_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked.Value)
                            {
                                _wifi_item_24G.bandwidth = 1;
                            }
                            else if (_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.IsChecked.Value)
                            {
                                _wifi_item_24G.bandwidth = 2;
                            }

                            // The mode index maps to a comma-separated string of standards; for
                            // example, index 2 sends "b,g,n". An index outside 0 to 3 leaves mode
                            // unset.
                            if (_child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 0)
                            {
                                _wifi_item_24G.mode = "b,g";
                            }
                            else if (_child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 1)
                            {
                                _wifi_item_24G.mode = "n";
                            }
                            else if (_child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 2)
                            {
                                _wifi_item_24G.mode = "b,g,n";
                            }
                            else if (_child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 3)
                            {
                                _wifi_item_24G.mode = "b,g,n,ax";
                            }

                            // The radio and schedule rules are the same as in the smart branch,
                            // but this panel has its own Auto combo box, which indexes the shared
                            // wifischedule_rule list.
                            if (_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked.Value)
                            {
                                _wifi_item_24G.radio = true;
                                _wifi_item_24G.schedule_uuid = "";
                            }
                            else if (_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked.Value)
                            {
                                _wifi_item_24G.radio = true;
                                _wifi_item_24G.schedule_uuid = wifischedule_rule[_child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex].uuid;
                            }
                            else if (_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.IsChecked.Value)
                            {
                                _wifi_item_24G.radio = false;
                                _wifi_item_24G.schedule_uuid = "";
                            }

                            _wifi_item_24G.ssid = _child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text;
                            // broadcast_ssid mirrors only the On button, so any state other than
                            // checked is sent as false.
                            _wifi_item_24G.broadcast_ssid = _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.IsChecked.Value;

                            // Index 0 sends channel 0, which is the index itself. Any other entry
                            // is parsed from its label after the "CH " prefix is removed; for
                            // example, "CH 6" becomes 6. If the parse fails, channel keeps its
                            // default and nothing is thrown.
                            if(_child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex == 0)
                            {
                                _wifi_item_24G.channel = _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex;
                            }
                            else
                            {
                                int tempChannel;
                                if (int.TryParse(_child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedValue.ToString().Replace("CH ", ""), out tempChannel))
                                {
                                    _wifi_item_24G.channel = tempChannel;
                                }
                            }                            
                            // As in smart mode, security is the raw index, and only non-zero
                            // indexes bring encryption, key and keyinterval.
                            _wifi_item_24G.security = _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex;

                            if (_child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex != 0)
                            {
                                if (_child_Wireless_2G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.IsChecked.Value)
                                {
                                    _wifi_item_24G.encryption = 0;
                                }
                                else if (!_child_Wireless_2G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.IsChecked.Value)
                                {
                                    _wifi_item_24G.encryption = 1;
                                }
                                _wifi_item_24G.key = _child_Wireless_2G.StrPassword;
                                // int.Parse throws on empty or non-numeric text. That sends the
                                // whole call to the catch, and the result is null.
                                _wifi_item_24G.keyinterval = int.Parse(_child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text);
                            }
                        }
                        // channel_array is filled from the same combo box even when the item
                        // itself is null. It uses getChannelValue, which also removes the width
                        // notes some labels carry before it parses.
                        _ReslutData.wifi.Add(_wifi_item_24G);
                        _ReslutData.channel_array.Add(getChannelValue(_child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel));

                        // This block follows the same steps as the 2G block, with an extra 80
                        // width button and a five-entry mode list.
                        wifi_item_obj _wifi_item_5G = null;
                        if (_child_Wireless_5G.bWifitNetworkUpdate)
                        {
                            _wifi_item_5G = new wifi_item_obj();

                            if (_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked.Value)
                            {
                                _wifi_item_5G.bandwidth = 0;
                            }
                            else if (_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked.Value)
                            {
                                _wifi_item_5G.bandwidth = 1;
                            }
                            else if (_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.IsChecked.Value)
                            {
                                _wifi_item_5G.bandwidth = 2;
                            }
                            else if (_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.IsChecked.Value)
                            {
                                _wifi_item_5G.bandwidth = 3;
                            }

                            // Indexes 0 to 4 map to "a", "n", "a,n", "a,n,ac" and "a,n,ac,ax". Any
                            // other index leaves mode unset.
                            if (_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 0)
                            {
                                _wifi_item_5G.mode = "a";
                            }
                            else if (_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 1)
                            {
                                _wifi_item_5G.mode = "n";
                            }
                            else if (_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 2)
                            {
                                _wifi_item_5G.mode = "a,n";
                            }
                            else if (_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 3)
                            {
                                _wifi_item_5G.mode = "a,n,ac";
                            }
                            else if (_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 4)
                            {
                                _wifi_item_5G.mode = "a,n,ac,ax";
                            }

                            if (_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked.Value)
                            {
                                _wifi_item_5G.radio = true;
                                _wifi_item_5G.schedule_uuid = "";
                            }
                            else if (_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked.Value)
                            {
                                _wifi_item_5G.radio = true;
                                // The 5G panel's own Auto combo box indexes the same shared
                                // wifischedule_rule list, so its entries must follow that list's
                                // order too.
                                _wifi_item_5G.schedule_uuid = wifischedule_rule[_child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex].uuid;
                            }
                            else if (_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.IsChecked.Value)
                            {
                                _wifi_item_5G.radio = false;
                                _wifi_item_5G.schedule_uuid = "";
                            }

                            _wifi_item_5G.ssid = _child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text;
                            _wifi_item_5G.broadcast_ssid = _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.IsChecked.Value;

                            if (_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex == 0)
                            {
                                _wifi_item_5G.channel = _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex;
                            }
                            else
                            {
                                int tempChannel;
                                // Only "CH " is removed before this parse, so a label with any
                                // other text in it leaves channel at its default.
                                if (int.TryParse(_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedValue.ToString().Replace("CH ", ""), out tempChannel))
                                {
                                    _wifi_item_5G.channel = tempChannel;
                                }
                            }
                            _wifi_item_5G.security = _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex;

                            if (_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex != 0)
                            {
                                if (_child_Wireless_5G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.IsChecked.Value)
                                {
                                    _wifi_item_5G.encryption = 0;
                                }
                                else if (!_child_Wireless_5G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.IsChecked.Value)
                                {
                                    _wifi_item_5G.encryption = 1;
                                }
                                _wifi_item_5G.key = _child_Wireless_5G.StrPassword;
                                // This parse has the same failure rule as in the 2G block: bad
                                // text in the interval box makes the whole request null.
                                _wifi_item_5G.keyinterval = int.Parse(_child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text);
                            }
                        }
                        _ReslutData.wifi.Add(_wifi_item_5G);
                        _ReslutData.channel_array.Add(getChannelValue(_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel));

                        // The 6G block depends on the model: a 160 choice can be sent as code 3,
                        // and mode, PSC and security are filled according to sModel.
                        wifi_item_obj _wifi_item_6G = null;
                        if (_child_Wireless_6G.bWifitNetworkUpdate)
                        {
                            _wifi_item_6G = new wifi_item_obj();

                            if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto.IsChecked.Value)
                            {
                                _wifi_item_6G.bandwidth = 0;
                            }
                            else if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked.Value)
                            {
                                _wifi_item_6G.bandwidth = 1;
                            }
                            else if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.IsChecked.Value)
                            {
                                _wifi_item_6G.bandwidth = 2;
                            }
                            else if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.IsChecked.Value)
                            {
                                _wifi_item_6G.bandwidth = 3;
                            }
                            else if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.IsChecked.Value)
                            {                                
                                // For this sModel value, when the fw_ver stored in
                                // GalreLio.device_list for SN equals this exact string, a 160
                                // choice is sent as code 3 instead of 4. Because && stops early,
                                // device_list is read only when the model matches.
                                if (sModel == "GRAX66" && GalreLio.GalreLio.device_list[SN].fw_ver == "663648")
                                {
                                    _wifi_item_6G.bandwidth = 3;
                                }
                                else
                                {
                                    _wifi_item_6G.bandwidth = 4;
                                }
                            }

                            if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked.Value)
                            {
                                _wifi_item_6G.radio = true;
                                _wifi_item_6G.schedule_uuid = "";
                            }
                            else if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked.Value)
                            {
                                _wifi_item_6G.radio = true;
                                _wifi_item_6G.schedule_uuid = wifischedule_rule[_child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex].uuid;
                            }
                            else if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.IsChecked.Value)
                            {
                                _wifi_item_6G.radio = false;
                                _wifi_item_6G.schedule_uuid = "";
                            }

                            _wifi_item_6G.ssid = _child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text;
                            _wifi_item_6G.broadcast_ssid = _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.IsChecked.Value;

                            // For these two models the 6G mode list has the same five entries as
                            // 5G. For every other model only index 0 sets mode (to "ax"), and the
                            // PSC radios are read in its place.
                            if (sModel == "GRAX66" || sModel == "GRAX66S")
                            {
                                if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 0)
                                {
                                    _wifi_item_6G.mode = "a";
                                }
                                else if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 1)
                                {
                                    _wifi_item_6G.mode = "n";
                                }
                                else if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 2)
                                {
                                    _wifi_item_6G.mode = "a,n";
                                }
                                else if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 3)
                                {
                                    _wifi_item_6G.mode = "a,n,ac";
                                }
                                else if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 4)
                                {
                                    _wifi_item_6G.mode = "a,n,ac,ax";
                                }
                            }
                            else
                            {
                                if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 0)
                                {
                                    _wifi_item_6G.mode = "ax";
                                }

                                // psc is set only in this branch. For the two models above it
                                // stays at its default.
                                if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC_On.IsChecked.Value)
                                {
                                    _wifi_item_6G.psc = true;
                                }
                                else if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC_Off.IsChecked.Value)
                                {
                                    _wifi_item_6G.psc = false;
                                }
                            }                            

                            // Channel handling is the same as in the 2G and 5G blocks: index 0
                            // sends 0, and other labels are parsed after "CH " is removed.
                            if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex == 0)
                            {
                                _wifi_item_6G.channel = _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex;
                            }
                            else
                            {
                                int tempChannel;
                                if (int.TryParse(_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedValue.ToString().Replace("CH ", ""), out tempChannel))
                                {
                                    _wifi_item_6G.channel = tempChannel;
                                }
                            }

                            // For this model any non-zero security choice is sent as security 3
                            // with encryption 0, whatever the cipher checkbox shows. Index 0 sends
                            // 0 with no key.
                            if (sModel == "GRAXE66")
                            {
                                if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex != 0)
                                {
                                    _wifi_item_6G.security = 3;
                                    _wifi_item_6G.encryption = 0;
                                    _wifi_item_6G.key = _child_Wireless_6G.StrPassword;
                                    // The key interval is parsed here as well, so bad text still
                                    // ends in a null result on this path.
                                    _wifi_item_6G.keyinterval = int.Parse(_child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text);
                                }
                                else
                                {
                                    _wifi_item_6G.security = _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex;
                                }

                            }
                            else if (sModel == "GRAX66" || sModel == "GRAX66S")
                            {
                                _wifi_item_6G.security = _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex;

                                if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex != 0)
                                {
                                    if (_child_Wireless_6G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.IsChecked.Value)
                                    {
                                        _wifi_item_6G.encryption = 0;
                                    }
                                    else if (!_child_Wireless_6G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.IsChecked.Value)
                                    {
                                        _wifi_item_6G.encryption = 1;
                                    }
                                    _wifi_item_6G.key = _child_Wireless_6G.StrPassword;
                                    _wifi_item_6G.keyinterval = int.Parse(_child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text);
                                }
                            }
                        }
                        // As with the other bands, a null item and a channel value are still
                        // added, which keeps all three list positions filled.
                        _ReslutData.wifi.Add(_wifi_item_6G);
                        _ReslutData.channel_array.Add(getChannelValue(_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel));

                        // This return is reached only when Off is checked; the earlier return
                        // covers On.
                        return _ReslutData;
                    }
                }

                // Reached when neither Smart Connect radio both exists and is checked.
                return null;
            }
            catch (Exception ee)
            {
                // Only the stack trace is logged. The caller gets null either way.
                Log.LibLogWriter(ee.StackTrace, true);

                return null;
            }
        }

        /// <summary>
        /// Decodes the allowed-width bitmask for the selected channel into a width code. It returns
        /// 0 when index 0 is chosen or bit 0 is set, 4 when the value is 16 or more, 3 when bit 3
        /// is set, 2 when bit 2 is set, and 1 otherwise. Bit 1 does not affect the result.
        /// </summary>
        private int getChannelMaxmumBandwidth(ComboBox _cb, List<int> bandwidth_list)
        {
            // Index 0 returns 0 before the list is read.
            if (_cb.SelectedIndex == 0) return 0;

            try
            {
                // The combo-box index is used directly as an index into bandwidth_list, so the
                // list must hold one entry for each combo entry, including the one at position 0.
                int index = _cb.SelectedIndex;

                // Worked examples: 12 (binary 1100) has bit 0 clear; 12>>3 is 1 and 1/2 is 0, so
                // the next test fails; 1 % 2 is 1, giving 3. For 20, 20>>3 is 2 and 2/2 is 1,
                // giving 4. For 6, both >>3 tests give 0 and 6>>2 is 1, giving 2. 2 falls through
                // to 1.
                if ((bandwidth_list[index] % 2) > 0)
                    return 0;
                // (v >> 3) / 2 > 0 holds for any v of 16 or more, so any higher bit outranks bits
                // 2 and 3.
                if ((bandwidth_list[index] >> 3) / 2 > 0)
                    return 4;
                if ((bandwidth_list[index] >> 3) % 2 > 0)
                    return 3;
                if ((bandwidth_list[index] >> 2) % 2 > 0)
                    return 2;

                return 1;
            }
            catch(Exception ex)
            {
                // A negative or out-of-range index, such as -1 when nothing is selected, throws
                // inside the try. It is logged and answered with 0, the same code as Auto.
                Log.LibLogWriter("getChannelMaxmumBandwidth Error :" + ex.Message, false);
                return 0;
            }
        }

        /// <summary>
        /// Turns a channel combo-box label into its number. Index 0, and any label that still fails
        /// to parse, give 0.
        /// </summary>
        private int getChannelValue(ComboBox _cb)
        {
            if (_cb.SelectedIndex == 0) return 0;
            int _value = 0;
            // Example: "CH 36 (80MHz not support)" loses "CH ", then "(80MHz", then "not
            // support)", which leaves "36" with spaces around it. int.TryParse accepts surrounding
            // whitespace, so 36 is returned. A null SelectedValue throws here, and since this
            // method has no catch, the caller's try handles it.
            if (int.TryParse(_cb.SelectedValue.ToString()
                                .Replace("CH ", "")
                                .Replace("(40/80/160MHz ", "")
                                .Replace("(80/160MHz","")
                                .Replace("(160MHz", "")
                                .Replace("(80MHz", "")
                                .Replace("(40MHz", "")
                                .Replace("not support)",""), out _value))
                return _value;
            // A label that still holds other text after the removals, or one that is not numeric,
            // falls back to 0, which looks the same as index 0.
            return 0;
        }
        #endregion
    }
}
