/*
 * Loads guest-network settings for three bands into three child controls and reads them back into
 * a request object. Get_childGuest_Wifi_Init queues work on the dispatcher that resets the band
 * selector, shows only the first child, fills each child from wifi[0], wifi[1] and wifi[2] through
 * get_guest_wifi_item_obj_data, and then clears every child's bGuestNetworkUpdate flag.
 * set_childGuestWifi_ReslutData builds three entries in the same order through
 * set_guest_wifi_item_obj_data. An entry is null for any child whose flag is still false. Access
 * time travels as a count of minutes, with -1 meaning unlimited, and is split into day, hour and
 * minute combo indexes for display.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MphCommonAPI;

namespace UC_Dynamic
{
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// One child control per band, created with the window. The 2G, 5G and 6G children always
        /// pair with positions 0, 1 and 2 of the wifi list, on load and on save.
        /// </summary>
        FENRAVIKRouter_GuestNetwork _child_GuestNetwork_2G = new FENRAVIKRouter_GuestNetwork();
        FENRAVIKRouter_GuestNetwork _child_GuestNetwork_5G = new FENRAVIKRouter_GuestNetwork();
        FENRAVIKRouter_GuestNetwork _child_GuestNetwork_6G = new FENRAVIKRouter_GuestNetwork();

        private void Get_childGuest_Wifi_Init(GalreLio.get_guest_wifi_obj _data)
        {
            // BeginInvoke queues the body on the control's UI thread, so the method returns before
            // any control is filled. A save issued before the queued work runs still sees the
            // previous values and flags.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band.SelectedIndex = 0;
                this.sv_PELRAVELRouter_MainPage_Content_GuestNetwork.ScrollToTop();

                _child_GuestNetwork_2G.Visibility = Visibility.Visible;
                _child_GuestNetwork_5G.Visibility = Visibility.Collapsed;
                _child_GuestNetwork_6G.Visibility = Visibility.Collapsed;

                // The data must hold at least three items. With fewer, indexing throws inside the
                // queued action rather than in the caller.
                var _WLAN_2_4 = _data.wifi[0];
                get_guest_wifi_item_obj_data(_child_GuestNetwork_2G, _data.wifi[0]);
                var _WLAN_5 = _data.wifi[1];
                get_guest_wifi_item_obj_data(_child_GuestNetwork_5G, _data.wifi[1]);
                var _WLAN_6 = _data.wifi[2];
                get_guest_wifi_item_obj_data(_child_GuestNetwork_6G, _data.wifi[2]);

                // The flags are cleared only after all three children are filled. A save right
                // after a load therefore returns null for each band until a flag is set true
                // again.
                _child_GuestNetwork_2G.bGuestNetworkUpdate = false;
                _child_GuestNetwork_5G.bGuestNetworkUpdate = false;
                _child_GuestNetwork_6G.bGuestNetworkUpdate = false;
            }));
        }

        /// <summary>
        /// Copies one guest item into one child. A radio value of true selects index 0 and false
        /// selects index 1, which is the reverse of what the save side reads back.
        /// </summary>
        private void get_guest_wifi_item_obj_data(FENRAVIKRouter_GuestNetwork oUC_item, GalreLio.guest_wifi_item_obj oGuest_data, string sGuest_band = null)
        {
            if (oGuest_data.radio)
            {
                oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_RadioOnOff.SelectedIndex = 0;
            }
            else
            {
                oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_RadioOnOff.SelectedIndex = 1;
            }

            oUC_item.tbx_PELRAVELRouter_MainPage_GuestNetwork_NameSSID.Text = oGuest_data.ssid;
            // An access time of -1 checks Unlimited_On and loads fixed defaults into the hidden
            // limit boxes: 0 days, 0 hours and minute index 30.
            if (oGuest_data.accesstime == -1)
            {
                oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_On.IsChecked = true;

                oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Days.SelectedIndex = 0;
                oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Hours.SelectedIndex = 0;
                oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Minutes.SelectedIndex = 30;
            }
            else
            {
                oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_Off.IsChecked = true;

                // The division is integer division, so the result is floored before the float
                // cast. For example, 1530 minutes gives day 1; the remainder 90 gives hour 1; and
                // 1530 % 60 gives minute 30.
                int _day = Convert.ToInt32(Math.Floor((float)(oGuest_data.accesstime / (60 * 24))));
                oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Days.SelectedIndex = _day;

                int _time_remain = oGuest_data.accesstime % (60 * 24);
                int _hour = Convert.ToInt32(Math.Floor((float)_time_remain / 60f));
                oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Hours.SelectedIndex = _hour;

                // Taking the total modulo 60 gives the same minutes as taking the day remainder
                // modulo 60.
                int _time_remain_2 = oGuest_data.accesstime % (60);
                int _minute = Convert.ToInt32(Math.Floor((float)_time_remain_2 / 1f));
                oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Minutes.SelectedIndex = _minute;
            }

            oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_InternetAccessOnly.IsChecked = oGuest_data.internetonly;
            oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_ClientIsolation.IsChecked = oGuest_data.isolation;

            // The security value is used directly as the combo index. Zero means no cipher, key or
            // interval is taken from the data.
            oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.SelectedIndex = oGuest_data.security;

            // The TKIP warning is hidden first, so it becomes visible only when a nonzero
            // encryption is loaded, and a stale warning from an earlier band load does not remain.
            oUC_item.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_TKIP_Warning.Visibility = Visibility.Collapsed;
            if (oGuest_data.security != 0)
            {
                if (oGuest_data.encryption == 0)
                {
                    oUC_item.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_AES.IsChecked = true;
                }
                else
                {
                    oUC_item.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_TKIP.IsChecked = true;
                    oUC_item.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_TKIP_Warning.Visibility = Visibility.Visible;
                }
                oUC_item.pbx_PELRAVELRouter_MainPage_GuestNetwork_Pre_Shared_Key.Password = oGuest_data.key;
                oUC_item.tbx_PELRAVELRouter_MainPage_GuestNetwork_Key_Update_Interval.Text = oGuest_data.keyinterval.ToString();
            }
            else
            {
                // With security 0 the key field is emptied, and the interval box gets 86400, the
                // same fallback the save side uses.
                oUC_item.pbx_PELRAVELRouter_MainPage_GuestNetwork_Pre_Shared_Key.Password = "";
                oUC_item.tbx_PELRAVELRouter_MainPage_GuestNetwork_Key_Update_Interval.Text = "86400";
            }
        }

        /// <summary>
        /// Builds the request in the fixed order 2G, 5G, 6G. Entries for unflagged children are
        /// null, but they are still added, so positions never shift.
        /// </summary>
        private GalreLio.set_guest_wifi_obj set_childGuestWifi_ReslutData()
        {

            GalreLio.set_guest_wifi_obj oResultData = new GalreLio.set_guest_wifi_obj();
            oResultData.wifi = new List<GalreLio.guest_wifi_item_obj>();

            var _WLAN_2_4 = set_guest_wifi_item_obj_data(_child_GuestNetwork_2G);
            oResultData.wifi.Add(_WLAN_2_4);

            var _WLAN_5 = set_guest_wifi_item_obj_data(_child_GuestNetwork_5G);
            oResultData.wifi.Add(_WLAN_5);

            var _WLAN_6 = set_guest_wifi_item_obj_data(_child_GuestNetwork_6G);
            oResultData.wifi.Add(_WLAN_6);

            return oResultData;
        }

        private GalreLio.guest_wifi_item_obj set_guest_wifi_item_obj_data(FENRAVIKRouter_GuestNetwork oUC_item, string sGuest_band = null)
        {
            // The entry stays null, and is returned as null, when the child's update flag is
            // false.
            GalreLio.guest_wifi_item_obj _WLAN_2_4_1 = null;
            if (oUC_item.bGuestNetworkUpdate)
            {
                _WLAN_2_4_1 = new GalreLio.guest_wifi_item_obj();

                if (oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_RadioOnOff.SelectedIndex == 0)
                {
                    _WLAN_2_4_1.radio = true;
                }
                else
                {
                    _WLAN_2_4_1.radio = false;
                }

                _WLAN_2_4_1.ssid = oUC_item.tbx_PELRAVELRouter_MainPage_GuestNetwork_NameSSID.Text;
                _WLAN_2_4_1.isolation = oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_ClientIsolation.IsChecked.Value;
                _WLAN_2_4_1.internetonly = oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_InternetAccessOnly.IsChecked.Value;

                // If neither Unlimited button is checked, accesstime is never assigned here.
                if (oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_On.IsChecked.Value)
                {
                    _WLAN_2_4_1.accesstime = -1;
                }
                else if (oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_Off.IsChecked.Value)
                {
                    // For example, day index 1, hour index 2 and minute index 15 give 1440 + 120 +
                    // 15 = 1575 minutes.
                    int _Day = oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Days.SelectedIndex * 24 * 60;
                    int _Hour = oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Hours.SelectedIndex * 60;
                    int _Min = oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Minutes.SelectedIndex;
                    _WLAN_2_4_1.accesstime = _Day + _Hour + _Min;

                    // A limited time that adds up to zero is raised to 1. This keeps 0 from being
                    // sent, and -1 stays reserved for unlimited.
                    if (_WLAN_2_4_1.accesstime == 0)
                    {
                        _WLAN_2_4_1.accesstime = 1;
                    }
                }
                _WLAN_2_4_1.security = oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.SelectedIndex;
                if (oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.SelectedIndex != 0)
                {
                    // A checked AES box maps to encryption 0. Anything else maps to 1, which the
                    // load side shows as TKIP.
                    if (oUC_item.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_AES.IsChecked.Value == true)
                    {
                        _WLAN_2_4_1.encryption = 0;
                    }
                    else if (oUC_item.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_AES.IsChecked.Value == false)
                    {
                        _WLAN_2_4_1.encryption = 1;
                    }
                    _WLAN_2_4_1.key = oUC_item.pbx_PELRAVELRouter_MainPage_GuestNetwork_Pre_Shared_Key.Password;
                    int _keyinterval;
                    // Text that does not parse as an int, such as an empty box or "abc", falls
                    // back to 86400 instead of throwing.
                    _WLAN_2_4_1.keyinterval = int.TryParse(oUC_item.tbx_PELRAVELRouter_MainPage_GuestNetwork_Key_Update_Interval.Text, out _keyinterval) ? _keyinterval : 86400;
                }
                else
                {
                    // With security 0, an empty key and an interval of 86400 are always sent,
                    // whatever the boxes hold.
                    _WLAN_2_4_1.key = "";
                    _WLAN_2_4_1.keyinterval = 86400;
                }
            }

            return _WLAN_2_4_1;
        }

    }
}
