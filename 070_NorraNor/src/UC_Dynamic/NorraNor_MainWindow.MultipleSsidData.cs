/*
 * Loads six multiple-SSID entries, two per band, into three child controls and reads them back
 * into a request object. Get_childMultiple_Wifi_Init writes the controls directly, without the
 * dispatcher. It maps wifi[0] to wifi[5] onto the SSID1 and SSID2 panels of the 2G, 5G and 6G
 * children in pairs, then clears each child's bMultipNetworkUpdate flag.
 * set_childMultipleWifi_ReslutData returns six entries in the same order, and each band's pair is
 * null while that band's flag is false. On save, 6 GHz entries with any nonzero security are
 * forced to security 3 and encryption 0, and the key interval is parsed with int.Parse, which
 * throws on non-numeric text.
 */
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
        /// Each child holds two SSID panels, SSID1 and SSID2, for its band. The pair shares one
        /// bMultipNetworkUpdate flag, which decides whether both entries are sent or neither.
        /// </summary>
        FENRAVIKRouter_MultipSSID _child_MultipSSID_2G = new FENRAVIKRouter_MultipSSID();
        FENRAVIKRouter_MultipSSID _child_MultipSSID_5G = new FENRAVIKRouter_MultipSSID();
        FENRAVIKRouter_MultipSSID _child_MultipSSID_6G = new FENRAVIKRouter_MultipSSID();

        /// <summary>
        /// Touches WPF controls directly, so it must run on the UI thread. Nothing here queues the
        /// work onto the dispatcher.
        /// </summary>
        private void Get_childMultiple_Wifi_Init(GalreLio.get_multiple_wifi_obj _data)
        {
            // The band selector is reset to index 0 and the page scrolled to the top. This keeps
            // the view consistent with the child made visible next.
            this.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band.SelectedIndex = 0;
            this.sv_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID.ScrollToTop();

            // Only the 2G child is shown, matching selector index 0. The other two children are
            // collapsed but are still filled below.
            _child_MultipSSID_2G.Visibility = Visibility.Visible;
            _child_MultipSSID_5G.Visibility = Visibility.Collapsed;
            _child_MultipSSID_6G.Visibility = Visibility.Collapsed;


            // Positions are fixed: 0 and 1 are 2.4 GHz, 2 and 3 are 5 GHz, and 4 and 5 are 6 GHz.
            // The list must hold at least six items, or indexing throws before any control is
            // touched.
            GalreLio.multiple_wifi_item_obj _WLAN_2_4_2 = _data.wifi[0];
            GalreLio.multiple_wifi_item_obj _WLAN_2_4_3 = _data.wifi[1];
            GalreLio.multiple_wifi_item_obj _WLAN_5_2 = _data.wifi[2];
            GalreLio.multiple_wifi_item_obj _WLAN_5_3 = _data.wifi[3];
            GalreLio.multiple_wifi_item_obj _WLAN_6_2 = _data.wifi[4];
            GalreLio.multiple_wifi_item_obj _WLAN_6_3 = _data.wifi[5];

            // Radio true selects index 0 and false selects index 1. The save side reads index 0
            // back as true, so the mapping round-trips.
            if (_WLAN_2_4_2.radio)
            {
                _child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex = 0;
            }
            else
            {
                _child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex = 1;
            }
            _child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_NameSSID.Text = _WLAN_2_4_2.ssid;
            // The stored security value is used as the combo index. Zero is treated as open, with
            // no cipher or key to load.
            _child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex = _WLAN_2_4_2.security;
            if (_WLAN_2_4_2.security != 0)
            {
                // Encryption 0 checks the AES box, and any other value checks TKIP. Unlike the
                // guest page, no TKIP warning is shown here.
                if (_WLAN_2_4_2.encryption == 0)
                {
                    _child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.IsChecked = true;
                }
                else
                {
                    _child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_TKIP.IsChecked = true;
                }
                _child_MultipSSID_2G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password = _WLAN_2_4_2.key;
                _child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text = _WLAN_2_4_2.keyinterval.ToString();
            }
            else
            {
                // With no security the router's key and interval are not shown. The key field is
                // cleared and the interval gets a fixed placeholder if the user switches security on.
                _child_MultipSSID_2G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password = "";
                _child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text = "86400";
            }

            // The second 2.4 GHz entry, wifi[1], goes into the SSID2 panel of the same 2G child.
            if (_WLAN_2_4_3.radio)
            {
                _child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex = 0;
            }
            else
            {
                _child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex = 1;
            }
            _child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_NameSSID.Text = _WLAN_2_4_3.ssid;
            _child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex = _WLAN_2_4_3.security;
            if (_WLAN_2_4_3.security != 0)
            {
                if (_WLAN_2_4_3.encryption == 0)
                {
                    _child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.IsChecked = true;
                }
                else
                {
                    _child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_TKIP.IsChecked = true;
                }
                _child_MultipSSID_2G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password = _WLAN_2_4_3.key;
                _child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text = _WLAN_2_4_3.keyinterval.ToString();
            }
            else
            {
                _child_MultipSSID_2G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password = "";
                _child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text = "86400";
            }

            // The first 5 GHz entry, wifi[2], fills the SSID1 panel of the 5G child, using the
            // same radio, security and cipher mapping as 2.4 GHz.
            if (_WLAN_5_2.radio)
            {
                _child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex = 0;
            }
            else
            {
                _child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex = 1;
            }
            _child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_NameSSID.Text = _WLAN_5_2.ssid;
            _child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex = _WLAN_5_2.security;
            if (_WLAN_5_2.security != 0)
            {
                if (_WLAN_5_2.encryption == 0)
                {
                    _child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.IsChecked = true;
                }
                else
                {
                    _child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_TKIP.IsChecked = true;
                }
                _child_MultipSSID_5G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password = _WLAN_5_2.key;
                _child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text = _WLAN_5_2.keyinterval.ToString();
            }
            else
            {
                _child_MultipSSID_5G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password = "";
                _child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text = "86400";
            }

            // The second 5 GHz entry, wifi[3], fills the SSID2 panel of the 5G child.
            if (_WLAN_5_3.radio)
            {
                _child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex = 0;
            }
            else
            {
                _child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex = 1;
            }
            _child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_NameSSID.Text = _WLAN_5_3.ssid;
            _child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex = _WLAN_5_3.security;
            if (_WLAN_5_3.security != 0)
            {
                if (_WLAN_5_3.encryption == 0)
                {
                    _child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.IsChecked = true;
                }
                else
                {
                    _child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_TKIP.IsChecked = true;
                }
                _child_MultipSSID_5G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password = _WLAN_5_3.key;
                _child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text = _WLAN_5_3.keyinterval.ToString();
            }
            else
            {
                _child_MultipSSID_5G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password = "";
                _child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text = "86400";
            }

            // The first 6 GHz entry, wifi[4], fills the SSID1 panel of the 6G child. The cipher
            // boxes are set from encryption here, although the save side does not read them for 6
            // GHz.
            if (_WLAN_6_2.radio)
            {
                _child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex = 0;
            }
            else
            {
                _child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex = 1;
            }
            _child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_NameSSID.Text = _WLAN_6_2.ssid;
            _child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex = _WLAN_6_2.security;
            if (_WLAN_6_2.security != 0)
            {
                if (_WLAN_6_2.encryption == 0)
                {
                    _child_MultipSSID_6G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.IsChecked = true;
                }
                else
                {
                    _child_MultipSSID_6G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_TKIP.IsChecked = true;
                }
                _child_MultipSSID_6G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password = _WLAN_6_2.key;
                _child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text = _WLAN_6_2.keyinterval.ToString();
            }
            else
            {
                _child_MultipSSID_6G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password = "";
                _child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text = "86400";
            }

            // The second 6 GHz entry, wifi[5], fills the SSID2 panel of the 6G child.
            if (_WLAN_6_3.radio)
            {
                _child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex = 0;
            }
            else
            {
                _child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex = 1;
            }
            _child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_NameSSID.Text = _WLAN_6_3.ssid;
            _child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex = _WLAN_6_3.security;
            if (_WLAN_6_3.security != 0)
            {
                if (_WLAN_6_3.encryption == 0)
                {
                    _child_MultipSSID_6G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.IsChecked = true;
                }
                else
                {
                    _child_MultipSSID_6G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_TKIP.IsChecked = true;
                }
                _child_MultipSSID_6G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password = _WLAN_6_3.key;
                _child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text = _WLAN_6_3.keyinterval.ToString();
            }
            else
            {
                _child_MultipSSID_6G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password = "";
                _child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text = "86400";
            }

            // The flags are cleared only after every panel is filled. An immediate save then
            // yields six null entries until a flag is set true again.
            _child_MultipSSID_2G.bMultipNetworkUpdate = false;
            _child_MultipSSID_5G.bMultipNetworkUpdate = false;
            _child_MultipSSID_6G.bMultipNetworkUpdate = false;
        }


        /// <summary>
        /// Reads all six panels back in the load order, one entry per position. Each entry is
        /// either a fully built object or null, depending on its band's flag.
        /// </summary>
        private GalreLio.set_multiple_wifi_obj set_childMultipleWifi_ReslutData()
        {

            GalreLio.set_multiple_wifi_obj oResultData = new GalreLio.set_multiple_wifi_obj()
            {
                wifi = new List<GalreLio.multiple_wifi_item_obj>(),
            };
            // The entry stays null when the 2G flag is false.
            GalreLio.multiple_wifi_item_obj _WLAN_2_4_1 = null;
            if (_child_MultipSSID_2G.bMultipNetworkUpdate)
            {
                _WLAN_2_4_1 = new GalreLio.multiple_wifi_item_obj();
                // Index 0 reads back as radio on, and any other index as off.
                if (_child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex == 0)
                {
                    _WLAN_2_4_1.radio = true;
                }
                else
                {
                    _WLAN_2_4_1.radio = false;
                }
                _WLAN_2_4_1.ssid = _child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_NameSSID.Text;
                _WLAN_2_4_1.security = _child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex;
                // With security index 0, encryption, key and keyinterval are not assigned at all.
                // This differs from the guest page, which sends an empty key and 86400.
                if (_child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex != 0)
                {
                    // The else-if covers the false case, so a non-null IsChecked always sets
                    // encryption 0 for AES or 1 otherwise. If IsChecked is null, .Value throws.
                    if (_child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.IsChecked.Value == true)
                    {
                        _WLAN_2_4_1.encryption = 0;
                    }
                    else if (_child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.IsChecked.Value == false)
                    {
                        _WLAN_2_4_1.encryption = 1;
                    }
                    _WLAN_2_4_1.key = _child_MultipSSID_2G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password;
                    // int.Parse throws a FormatException on an empty or non-numeric box. The
                    // exception escapes the whole method, so none of the six entries is returned.
                    _WLAN_2_4_1.keyinterval = int.Parse(_child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text);
                }
            }
            // Null entries are added too, so the list always has six items in fixed positions.
            oResultData.wifi.Add(_WLAN_2_4_1);

            // The second 2.4 GHz entry is gated by the same 2G flag, so both entries are present
            // or both are null.
            GalreLio.multiple_wifi_item_obj _WLAN_2_4_2 = null;
            if (_child_MultipSSID_2G.bMultipNetworkUpdate)
            {
                _WLAN_2_4_2 = new GalreLio.multiple_wifi_item_obj();
                if (_child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex == 0)
                {
                    _WLAN_2_4_2.radio = true;
                }
                else
                {
                    _WLAN_2_4_2.radio = false;
                }
                _WLAN_2_4_2.ssid = _child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_NameSSID.Text;
                _WLAN_2_4_2.security = _child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex;
                if (_child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex != 0)
                {
                    if (_child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.IsChecked.Value == true)
                    {
                        _WLAN_2_4_2.encryption = 0;
                    }
                    else if (_child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.IsChecked.Value == false)
                    {
                        _WLAN_2_4_2.encryption = 1;
                    }
                    _WLAN_2_4_2.key = _child_MultipSSID_2G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password;
                    _WLAN_2_4_2.keyinterval = int.Parse(_child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text);
                }
            }
            oResultData.wifi.Add(_WLAN_2_4_2);

            // The first 5 GHz entry fills position 2 from the 5G child's SSID1 panel. It uses the
            // same rules as 2.4 GHz, including the cipher check and int.Parse.
            GalreLio.multiple_wifi_item_obj _WLAN_5_1 = null;
            if (_child_MultipSSID_5G.bMultipNetworkUpdate)
            {
                _WLAN_5_1 = new GalreLio.multiple_wifi_item_obj();
                if (_child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex == 0)
                {
                    _WLAN_5_1.radio = true;
                }
                else
                {
                    _WLAN_5_1.radio = false;
                }
                _WLAN_5_1.ssid = _child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_NameSSID.Text;
                _WLAN_5_1.security = _child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex;
                if (_child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex != 0)
                {
                    if (_child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.IsChecked.Value == true)
                    {
                        _WLAN_5_1.encryption = 0;
                    }
                    else if (_child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.IsChecked.Value == false)
                    {
                        _WLAN_5_1.encryption = 1;
                    }
                    _WLAN_5_1.key = _child_MultipSSID_5G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password;
                    _WLAN_5_1.keyinterval = int.Parse(_child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text);
                }
            }
            oResultData.wifi.Add(_WLAN_5_1);

            // The second 5 GHz entry fills position 3 from the SSID2 panel, under the same 5G
            // flag.
            GalreLio.multiple_wifi_item_obj _WLAN_5_2 = null;
            if (_child_MultipSSID_5G.bMultipNetworkUpdate)
            {
                _WLAN_5_2 = new GalreLio.multiple_wifi_item_obj();
                if (_child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex == 0)
                {
                    _WLAN_5_2.radio = true;
                }
                else
                {
                    _WLAN_5_2.radio = false;
                }
                _WLAN_5_2.ssid = _child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_NameSSID.Text;
                _WLAN_5_2.security = _child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex;
                if (_child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex != 0)
                {
                    if (_child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.IsChecked.Value == true)
                    {
                        _WLAN_5_2.encryption = 0;
                    }
                    else if (_child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.IsChecked.Value == false)
                    {
                        _WLAN_5_2.encryption = 1;
                    }
                    _WLAN_5_2.key = _child_MultipSSID_5G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password;
                    _WLAN_5_2.keyinterval = int.Parse(_child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text);
                }
            }
            oResultData.wifi.Add(_WLAN_5_2);

            // The first 6 GHz entry fills position 4 from the 6G child's SSID1 panel.
            GalreLio.multiple_wifi_item_obj _WLAN_6_1 = null;
            if (_child_MultipSSID_6G.bMultipNetworkUpdate)
            {
                _WLAN_6_1 = new GalreLio.multiple_wifi_item_obj();
                if (_child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex == 0)
                {
                    _WLAN_6_1.radio = true;
                }
                else
                {
                    _WLAN_6_1.radio = false;
                }
                _WLAN_6_1.ssid = _child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_NameSSID.Text;
                _WLAN_6_1.security = _child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex;
                if (_child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex != 0)
                {
                    // For 6 GHz, any nonzero security index is overwritten. Encryption is fixed at
                    // 0 and security at 3, whatever cipher or mode is selected, so an index of 1
                    // is still sent as 3.
                    _WLAN_6_1.encryption = 0;
                    _WLAN_6_1.security = 3;
                    _WLAN_6_1.key = _child_MultipSSID_6G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password;
                    _WLAN_6_1.keyinterval = int.Parse(_child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text);
                }
            }
            oResultData.wifi.Add(_WLAN_6_1);

            // The second 6 GHz entry fills position 5 from the SSID2 panel, under the same 6G
            // flag.
            GalreLio.multiple_wifi_item_obj _WLAN_6_2 = null;
            if (_child_MultipSSID_6G.bMultipNetworkUpdate)
            {
                _WLAN_6_2 = new GalreLio.multiple_wifi_item_obj();
                if (_child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex == 0)
                {
                    _WLAN_6_2.radio = true;
                }
                else
                {
                    _WLAN_6_2.radio = false;
                }
                _WLAN_6_2.ssid = _child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_NameSSID.Text;
                _WLAN_6_2.security = _child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex;
                if (_child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex != 0)
                {
                    // The same 6 GHz override applies: a nonzero security index is sent as 3 with
                    // encryption 0, and the cipher boxes are not read.
                    _WLAN_6_2.encryption = 0;
                    _WLAN_6_2.security = 3;
                    _WLAN_6_2.key = _child_MultipSSID_6G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password;
                    _WLAN_6_2.keyinterval = int.Parse(_child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text);
                }
            }
            oResultData.wifi.Add(_WLAN_6_2);

            // The result always holds six entries, ordered to match the indexes read by
            // Get_childMultiple_Wifi_Init.
            return oResultData;
        }




    }
}
