/*
 * Builds the Wi-Fi settings request object from the current state of the wireless settings
 * controls. The smart-connect radio buttons on the main window choose the path. With smart connect
 * on, the result holds one network read from the smart child panel. With it off, the result holds
 * three per-band entries read from the 2G, 5G and 6G child panels. Combo box indexes and check
 * boxes become mode strings, bandwidth codes and channel numbers, and schedule, model and firmware
 * lookups come from wifischedule_rule, sModel and GalreLio.GalreLio.device_list[SN]. Any exception
 * is logged and null is returned, which is also the result when neither smart-connect option is
 * checked.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Web.Script.Serialization;
using GalreLio;
using System.Management;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Security.Cryptography;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for NorraNor_MainWindow.xaml
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Returns a set_wifi_obj with a smart flag and a list of wifi_item_obj, or null. In the
        /// per-band path, each item's list position identifies its band: 0 is 2G, 1 is 5G, 2 is 6G.
        /// </summary>
        private set_wifi_obj set_childWifi_ReslutData()
        {
            try
            {
                // The list is created before branching so both paths add to the same collection.
                set_wifi_obj set_wifi_ReslutData = new set_wifi_obj();
                set_wifi_ReslutData.wifi = new List<wifi_item_obj>();
                // The null check skips a control that does not exist yet, and comparing IsChecked
                // with true treats an indeterminate (null) state as unchecked.
                if (ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_On != null && ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_On.IsChecked == true)
                {
                    // In smart mode only ssid, security, encryption and key are filled; bandwidth,
                    // mode, channel and radio keep the defaults of a new wifi_item_obj.
                    set_wifi_ReslutData.smart = true;
                    wifi_item_obj wifi = new wifi_item_obj();
                    wifi.ssid = _child_Wireless_Smart.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_NameSSID.Text;
                    // The security combo box index is sent as-is; index 0 is the one case where no
                    // cipher or key is attached.
                    wifi.security = _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_SecurityMode.SelectedIndex;
                    if (_child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_SecurityMode.SelectedIndex != 0)
                    {
                        // IsChecked.Value throws on a null (indeterminate) check box; the
                        // exception reaches the catch below and the method returns null.
                        if (_child_Wireless_Smart.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_WPA_Cipher_AES.IsChecked.Value)
                        {
                            // AES checked gives encryption 0 and unchecked gives 1; because Value
                            // is a plain bool, the following else-if covers every remaining case.
                            wifi.encryption = 0;
                        }
                        else if (_child_Wireless_Smart.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_WPA_Cipher_AES.IsChecked.Value == false)
                        {
                            wifi.encryption = 1;
                        }
                        // The key comes from a PasswordBox, so Password is read rather than Text.
                        wifi.key = _child_Wireless_Smart.pbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key.Password;
                    }
                    set_wifi_ReslutData.wifi.Add(wifi);
                    // Returning here keeps the band panels from being read at all when smart
                    // connect is on.
                    return set_wifi_ReslutData;
                }
                else if (ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_Off != null && ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_Off.IsChecked == true)
                {
                    // In per-band mode each band's entry starts as null and is only built when
                    // that band's panel reports changes.
                    set_wifi_ReslutData.smart = false;

                    // The null is still added to the list below, so the 5G and 6G entries keep
                    // positions 1 and 2 even when 2G is unchanged.
                    wifi_item_obj _2G = null;
                    // bWifitNetworkUpdate on the child panel decides whether this band is sent;
                    // when false, the band contributes a null entry.
                    if (_child_Wireless_2G.bWifitNetworkUpdate)
                    {
                        _2G = new wifi_item_obj();

                        // 2G width codes: 20 MHz is 0, 40 MHz is 1, auto 20/40 is 2. If no width
                        // box is checked, bandwidth keeps its default.
                        if (_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked.Value)
                        {
                            _2G.bandwidth = 0;
                        }
                        else if (_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.IsChecked.Value)
                        {
                            _2G.bandwidth = 1;
                        }
                        else if (_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2040.IsChecked.Value)
                        {
                            _2G.bandwidth = 2;
                        }

                        // The mode index maps to a comma-separated 802.11 list, for example index
                        // 2 becomes "b,g,n". An index outside 0–3 leaves mode at its default.
                        if (_child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 0)
                        {
                            _2G.mode = "b,g";
                        }
                        else if (_child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 1)
                        {
                            _2G.mode = "n";
                        }
                        else if (_child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 2)
                        {
                            _2G.mode = "b,g,n";
                        }
                        else if (_child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 3)
                        {
                            _2G.mode = "b,g,n,ax";
                        }

                        // Radio on sends radio true with an empty schedule; auto also sends true
                        // but attaches a schedule rule uuid; off sends false with an empty
                        // schedule.
                        if (_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked.Value)
                        {
                            _2G.radio = true;
                            _2G.schedule_uuid = "";
                        }
                        else if (_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked.Value)
                        {
                            _2G.radio = true;
                            // The schedule combo box's SelectedIndex is used directly as the
                            // position in wifischedule_rule, so both must list rules in the same
                            // order.
                            _2G.schedule_uuid = wifischedule_rule[_child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex].uuid;
                        }
                        else if (_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.IsChecked.Value)
                        {
                            _2G.radio = false;
                            _2G.schedule_uuid = "";
                        }
                        _2G.ssid = _child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text;
                        // Broadcast is taken only from the On box, so anything other than On
                        // checked sends false.
                        _2G.broadcast_ssid = _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.IsChecked.Value;

                        // Combo entry 0 sends channel 0, the selected index itself; any other
                        // entry is parsed from its display text.
                        if (_child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex == 0)
                        {
                            _2G.channel = _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex;
                        }
                        else
                        {
                            int nChannel;
                            // Removing "CH " turns an entry such as "CH 6" into 6. If parsing
                            // fails, channel keeps its default; a null SelectedValue throws and
                            // ends in the catch.
                            if (Int32.TryParse(_child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedValue.ToString().Replace("CH ", ""), out nChannel))
                            {
                                _2G.channel = nChannel;
                            }
                        }
                        // As in smart mode, the combo index is stored as the security value, and
                        // index 0 skips the cipher and key fields.
                        _2G.security = _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex;
                        if (_child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex != 0)
                        {
                            if (_child_Wireless_2G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.IsChecked.Value)
                            {
                                _2G.encryption = 0;
                            }
                            else if (_child_Wireless_2G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.IsChecked.Value == false)
                            {
                                _2G.encryption = 1;
                            }
                            _2G.key = _child_Wireless_2G.pbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key.Password;
                            // int.Parse throws on empty or non-numeric interval text, and the
                            // catch then makes the whole method return null, not just this band.
                            _2G.keyinterval = int.Parse(_child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text);
                        }
                    }
                    // Added even when null, to keep the fixed band order in the list.
                    set_wifi_ReslutData.wifi.Add(_2G);

                    wifi_item_obj _5G = null;
                    // 5G follows the same flag rule as 2G: unchanged panels produce a null entry
                    // at position 1.
                    if (_child_Wireless_5G.bWifitNetworkUpdate)
                    {
                        _5G = new wifi_item_obj();

                        // 5G width codes: 20 MHz is 0, 40 MHz is 1, 80 MHz is 2, auto 20/80 is 3.
                        if (_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked.Value)
                        {
                            _5G.bandwidth = 0;
                        }
                        else if (_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.IsChecked.Value)
                        {
                            _5G.bandwidth = 1;
                        }
                        else if (_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.IsChecked.Value)
                        {
                            _5G.bandwidth = 2;
                        }
                        else if (_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2080.IsChecked.Value)
                        {
                            _5G.bandwidth = 3;
                        }

                        // The 5G mode list has five entries, for example index 3 becomes "a,n,ac".
                        // Any other index leaves mode at its default.
                        if (_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 0)
                        {
                            _5G.mode = "a";
                        }
                        else if (_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 1)
                        {
                            _5G.mode = "n";
                        }
                        else if (_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 2)
                        {
                            _5G.mode = "a,n";
                        }
                        else if (_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 3)
                        {
                            _5G.mode = "a,n,ac";
                        }
                        else if (_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 4)
                        {
                            _5G.mode = "a,n,ac,ax";
                        }

                        if (_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked.Value)
                        {
                            _5G.radio = true;
                            _5G.schedule_uuid = "";
                        }
                        else if (_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked.Value)
                        {
                            _5G.radio = true;
                            // Same schedule lookup as 2G, indexed by the 5G panel's own schedule
                            // combo box.
                            _5G.schedule_uuid = wifischedule_rule[_child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex].uuid;
                        }
                        else if (_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.IsChecked.Value)
                        {
                            _5G.radio = false;
                            _5G.schedule_uuid = "";
                        }
                        _5G.ssid = _child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text;
                        _5G.broadcast_ssid = _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.IsChecked.Value;

                        // Same channel rule as 2G: entry 0 sends 0, other entries are parsed from
                        // "CH n" text.
                        if (_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex == 0)
                        {
                            _5G.channel = _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex;
                        }
                        else
                        {
                            int nChannel;
                            if (Int32.TryParse(_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedValue.ToString().Replace("CH ", ""), out nChannel))
                            {
                                _5G.channel = nChannel;
                            }
                        }
                        _5G.security = _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex;
                        if (_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex != 0)
                        {
                            if (_child_Wireless_5G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.IsChecked.Value)
                            {
                                _5G.encryption = 0;
                            }
                            else if (_child_Wireless_5G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.IsChecked.Value == false)
                            {
                                _5G.encryption = 1;
                            }
                            _5G.key = _child_Wireless_5G.pbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key.Password;
                            // A bad interval text here also aborts the whole result through the
                            // catch.
                            _5G.keyinterval = int.Parse(_child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text);
                        }
                    }
                    // Position 1 of the list, null when the 5G panel reported no changes.
                    set_wifi_ReslutData.wifi.Add(_5G);


                    wifi_item_obj _6G = null;
                    // The 6G entry follows the same flag rule and lands at position 2.
                    if (_child_Wireless_6G.bWifitNetworkUpdate)
                    {
                        _6G = new wifi_item_obj();

                        // 6G width codes: 20 MHz is 0, 40 MHz is 1, 80 MHz is 2, 160 MHz is 3, and
                        // auto 20/160 is normally 4.
                        if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked.Value)
                        {
                            _6G.bandwidth = 0;
                        }
                        else if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.IsChecked.Value)
                        {
                            _6G.bandwidth = 1;
                        }
                        else if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.IsChecked.Value)
                        {
                            _6G.bandwidth = 2;
                        }
                        else if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.IsChecked.Value)
                        {
                            _6G.bandwidth = 3;
                        }
                        else if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto20160.IsChecked.Value)
                        {
                            // For sModel "GRAX66" with fw_ver "663648", auto 20/160 sends 3, the
                            // same code as 160 MHz. A device_list lookup with an unknown SN throws
                            // and ends in the catch.
                            if ((sModel == "GRAX66") && (GalreLio.GalreLio.device_list[this.SN].fw_ver == "663648"))
                            {
                                _6G.bandwidth = 3;
                            }
                            else
                            {
                                _6G.bandwidth = 4;
                            }
                        }

                        // Radio and schedule handling match the other bands, using the 6G panel's
                        // controls.
                        if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked.Value)
                        {
                            _6G.radio = true;
                            _6G.schedule_uuid = "";
                        }
                        else if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked.Value)
                        {
                            _6G.radio = true;
                            _6G.schedule_uuid = wifischedule_rule[_child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex].uuid;
                        }
                        else if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.IsChecked.Value)
                        {
                            _6G.radio = false;
                            _6G.schedule_uuid = "";
                        }
                        _6G.ssid = _child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text;
                        _6G.broadcast_ssid = _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.IsChecked.Value;

                        // For "GRAX66" the 6G mode combo box uses the same five-entry mapping as
                        // 5G, and psc is never set, so it keeps its default.
                        if (sModel == "GRAX66")
                        {
                            if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 0)
                            {
                                _6G.mode = "a";
                            }
                            else if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 1)
                            {
                                _6G.mode = "n";
                            }
                            else if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 2)
                            {
                                _6G.mode = "a,n";
                            }
                            else if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 3)
                            {
                                _6G.mode = "a,n,ac";
                            }
                            else if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 4)
                            {
                                _6G.mode = "a,n,ac,ax";
                            }
                        }
                        else
                        {
                            // For every other model, only index 0 is mapped, to "ax"; any other
                            // index leaves mode at its default. The PSC on/off choice is sent only
                            // in this branch.
                            if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 0)
                            {
                                _6G.mode = "ax";
                            }
                            // PSC On gives true and Off gives false; if neither is checked, psc
                            // keeps its default.
                            if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC_On.IsChecked.Value)
                            {
                                _6G.psc = true;
                            }
                            else if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC_Off.IsChecked.Value)
                            {
                                _6G.psc = false;
                            }
                        }

                        // Same channel rule as the other bands: entry 0 sends 0, other entries are
                        // parsed from their "CH n" text.
                        if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex == 0)
                        {
                            _6G.channel = _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex;
                        }
                        else
                        {
                            int nChannel;
                            if (Int32.TryParse(_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedValue.ToString().Replace("CH ", ""), out nChannel))
                            {
                                _6G.channel = nChannel;
                            }
                        }

                        // For sModel "GRAXE66", a string distinct from "GRAX66" above, 6G security
                        // does not follow the combo index beyond zero versus non-zero.
                        if (sModel == "GRAXE66")
                        {
                            if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex != 0)
                            {
                                // Any non-zero selection sends security 3 and encryption 0,
                                // ignoring both the actual combo index and the AES check box.
                                _6G.security = 3;
                                _6G.encryption = 0;

                                _6G.key = _child_Wireless_6G.pbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key.Password;
                                _6G.keyinterval = int.Parse(_child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text);
                            }
                            else
                            {
                                // Index 0 is passed through unchanged, and no key or interval is
                                // attached.
                                _6G.security = _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex;
                            }
                        }
                        else
                        {
                            // All other models use the same index-based security, cipher and key
                            // rules as 2G and 5G.
                            _6G.security = _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex;
                            if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex != 0)
                            {
                                if (_child_Wireless_6G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.IsChecked.Value)
                                {
                                    _6G.encryption = 0;
                                }
                                else if (_child_Wireless_6G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.IsChecked.Value == false)
                                {
                                    _6G.encryption = 1;
                                }
                                _6G.key = _child_Wireless_6G.pbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key.Password;
                                _6G.keyinterval = int.Parse(_child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text);
                            }
                        }
                    }
                    // Position 2 of the list, null when the 6G panel reported no changes.
                    set_wifi_ReslutData.wifi.Add(_6G);

                    // The per-band result always carries exactly three list entries, and any of
                    // them may be null.
                    return set_wifi_ReslutData;
                }
                else
                {
                    // Reached when neither smart-connect radio button is checked or the controls
                    // are null; callers get null, as in the failure case.
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is written to the log. Because null is returned here too,
                // callers cannot tell a failure from the no-selection case.
                Log.LibLogWriter(ex.StackTrace, true);
                return null;
            }
        }
    }
}
