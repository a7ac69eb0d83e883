/*
 * Moves extra-SSID and guest wireless settings between GalreLio data objects and three per-band
 * child panels (2G, 5G, 6G) on this control. Get_childMultiple_Wifi_Init copies six extra-SSID
 * entries into the panels, two per band, then clears each panel's bMultipNetworkUpdate flag.
 * set_childMultipleWifi_ReslutData later reads those flags and the panel controls to build a
 * six-entry object for its caller. Get_childGuest_Wifi_Init loads the three guest panels, one
 * entry per band, but queues its work on the control's dispatcher. The load and save paths share
 * the order 2G, 2G, 5G, 5G, 6G, 6G and must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace NorraNor
{
    /// <summary>
    /// Interaction logic for NorraNor_MainWindow.xaml
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Entries are read by fixed position 0 to 5, so _data.wifi must hold at least six non-null
        /// items. Otherwise the indexing or member access throws partway through, leaving some
        /// panels filled and others still showing older values. The method runs synchronously and
        /// writes WPF controls directly, so it has to be called on the thread that owns this
        /// control.
        /// </summary>
        private void Get_childMultiple_Wifi_Init(GalreLio.get_multiple_wifi_obj _data)
        {
            // Resets the view to the first band: the band selector goes to index 0, the page
            // scrolls to the top, and only the 2G panel is shown. 5G and 6G are Hidden, which in
            // WPF keeps their layout space, unlike Collapsed.
            cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band.SelectedIndex = 0;
            sv_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID.ScrollToTop();
            _child_MultipSSID_2G.Visibility = Visibility.Visible;

            _child_MultipSSID_5G.Visibility = Visibility.Hidden;
            _child_MultipSSID_6G.Visibility = Visibility.Hidden;

            // Entries 0 and 1 fill slots 1 and 2 of the 2G panel.
            GalreLio.multiple_wifi_item_obj _d1 = _data.wifi[0];
            // radio is nullable. Combo index 0 means on and 1 means off, and a missing value is
            // shown as off: radio == true gives index 0, while false or null gives index 1.
            if (_d1.radio != null)
            {
                if (_d1.radio.Value == true)
                {
                    _child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex = 0;
                }
                else
                {
                    _child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex = 1;
                }
            }
            else
            {
                _child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex = 1;
            }
            _child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_NameSSID.Text = _d1.ssid;
            // security is used directly as the combo's SelectedIndex, so its numbering must match
            // the order of the combo's items.
            _child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex = _d1.security;
            // Only a secured entry has cipher, key and interval values to show; security 0 takes
            // the branch below.
            if (_d1.security != 0)
            {
                // Encryption 0 checks AES and any other value checks TKIP. The two are radio
                // buttons of one group, so checking one clears the other.
                if (_d1.encryption == 0)
                {
                    _child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.IsChecked = true;
                }
                else
                {
                    _child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_TKIP.IsChecked = true;
                }

                // The key goes into a PasswordBox, so it is masked on screen. keyinterval is shown
                // as decimal text, which the save path turns back into a number with int.Parse.
                _child_MultipSSID_2G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password = _d1.key;
                _child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text = _d1.keyinterval.ToString();
            }
            else
            {
                // With no security, the router's key and interval are not shown. The key box is
                // left empty and the interval gets a fixed value, so the user must enter a key if
                // they later turn security on.
                _child_MultipSSID_2G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password = string.Empty;
                _child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text = "86400";
            }

            // Same mapping as entry 0, aimed at the slot-2 controls of the 2G panel.
            GalreLio.multiple_wifi_item_obj _d2 = _data.wifi[1];
            if (_d2.radio != null)
            {
                if (_d2.radio.Value == true)
                {
                    _child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex = 0;
                }
                else
                {
                    _child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex = 1;
                }
            }
            else
            {
                _child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex = 1;
            }
            _child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_NameSSID.Text = _d2.ssid;
            _child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex = _d2.security;
            if (_d2.security != 0)
            {
                if (_d2.encryption == 0)
                {
                    _child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.IsChecked = true;
                }
                else
                {
                    _child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_TKIP.IsChecked = true;
                }

                _child_MultipSSID_2G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password = _d2.key;
                _child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text = _d2.keyinterval.ToString();
            }
            else
            {
                _child_MultipSSID_2G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password = string.Empty;
                _child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text = "86400";
            }


            // Entries 2 and 3 fill slots 1 and 2 of the 5G panel, which uses the same control
            // names as the 2G panel.
            GalreLio.multiple_wifi_item_obj _d3 = _data.wifi[2];
            if (_d3.radio != null)
            {
                if (_d3.radio.Value == true)
                {
                    _child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex = 0;
                }
                else
                {
                    _child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex = 1;
                }
            }
            else
            {
                _child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex = 1;
            }
            _child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_NameSSID.Text = _d3.ssid;
            _child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex = _d3.security;
            if (_d3.security != 0)
            {
                if (_d3.encryption == 0)
                {
                    _child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.IsChecked = true;
                }
                else
                {
                    _child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_TKIP.IsChecked = true;
                }

                _child_MultipSSID_5G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password = _d3.key;
                _child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text = _d3.keyinterval.ToString();
            }
            else
            {
                _child_MultipSSID_5G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password = string.Empty;
                _child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text = "86400";
            }

            // Entry 3 is the 5G panel's second slot.
            GalreLio.multiple_wifi_item_obj _d4 = _data.wifi[3];
            if(_d4.radio != null)
            {
                if (_d4.radio.Value == true)
                {
                    _child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex = 0;
                }
                else
                {
                    _child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex = 1;
                }
            }
            else
            {
                _child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex = 1;
            }
            _child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_NameSSID.Text = _d4.ssid;
            _child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex = _d4.security;
            if (_d4.security != 0)
            {
                if (_d4.encryption == 0)
                {
                    _child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.IsChecked = true;
                }
                else
                {
                    _child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_TKIP.IsChecked = true;
                }

                _child_MultipSSID_5G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password = _d4.key;
                _child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text = _d4.keyinterval.ToString();
            }
            else
            {
                _child_MultipSSID_5G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password = string.Empty;
                _child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text = "86400";
            }


            // Entries 4 and 5 fill the 6G panel. The load shows whatever security and cipher the
            // data holds, but the save path overwrites 6G security and encryption whenever
            // security is non-zero.
            GalreLio.multiple_wifi_item_obj _d5 = _data.wifi[4];
            if (_d5.radio != null)
            {
                if (_d5.radio.Value == true)
                {
                    _child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex = 0;
                }
                else
                {
                    _child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex = 1;
                }
            }
            else
            {
                _child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex = 1;
            }
            _child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_NameSSID.Text = _d5.ssid;
            _child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex = _d5.security;
            if (_d5.security != 0)
            {
                if (_d5.encryption == 0)
                {
                    _child_MultipSSID_6G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.IsChecked = true;
                }
                else
                {
                    _child_MultipSSID_6G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_TKIP.IsChecked = true;
                }

                _child_MultipSSID_6G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password = _d5.key;
                _child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text = _d5.keyinterval.ToString();
            }
            else
            {
                _child_MultipSSID_6G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password = string.Empty;
                _child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text = "86400";
            }

            // Entry 5, the 6G panel's second slot, is the last of the six fixed positions.
            GalreLio.multiple_wifi_item_obj _d6 = _data.wifi[5];
            if (_d6.radio != null)
            {
                if (_d6.radio.Value == true)
                {
                    _child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex = 0;
                }
                else
                {
                    _child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex = 1;
                }
            }
            else
            {
                _child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex = 1;
            }
            _child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_NameSSID.Text = _d6.ssid;
            _child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex = _d6.security;
            if (_d6.security != 0)
            {
                if (_d6.encryption == 0)
                {
                    _child_MultipSSID_6G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.IsChecked = true;
                }
                else
                {
                    _child_MultipSSID_6G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_TKIP.IsChecked = true;
                }

                _child_MultipSSID_6G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password = _d6.key;
                _child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text = _d6.keyinterval.ToString();
            }
            else
            {
                _child_MultipSSID_6G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password = string.Empty;
                _child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text = "86400";
            }

            // The flags are cleared only after every control has been written, so each panel
            // starts out marked unchanged for the values just loaded. The save method builds
            // entries only for panels whose flag is true when it runs.
            _child_MultipSSID_2G.bMultipNetworkUpdate = false;
            _child_MultipSSID_5G.bMultipNetworkUpdate = false;
            _child_MultipSSID_6G.bMultipNetworkUpdate = false;
        }

        /// <summary>
        /// Builds the outgoing object from the current panel state. The result always has exactly
        /// six wifi entries, in the load order: two 2G, two 5G, two 6G. A band whose
        /// bMultipNetworkUpdate is false contributes two null entries, which keeps the positions
        /// fixed. Both slots of a band share one flag, so when either slot is marked changed, both
        /// are sent in full.
        /// </summary>
        private GalreLio.set_multiple_wifi_obj set_childMultipleWifi_ReslutData()
        {
            GalreLio.set_multiple_wifi_obj _data = new GalreLio.set_multiple_wifi_obj();
            // A new list; nothing from the loaded data is reused, so fields the panels do not hold
            // keep their type defaults in each new item.
            _data.wifi = new List<GalreLio.multiple_wifi_item_obj>();
            // Stays null unless the 2G panel is marked changed. The null is still added below as a
            // placeholder.
            GalreLio.multiple_wifi_item_obj _di1 = null;
            if (_child_MultipSSID_2G.bMultipNetworkUpdate)
            {
                _di1 = new GalreLio.multiple_wifi_item_obj();
                // Reverses the load mapping: index 0 becomes radio true, and any other index,
                // including -1 for no selection, becomes false.
                if (_child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex == 0)
                {
                    _di1.radio = true;
                }
                else
                {
                    _di1.radio = false;
                }
                _di1.ssid = _child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_NameSSID.Text;
                // The combo index is sent back unchanged as the security value.
                _di1.security = _child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex;
                // With security 0 the cipher, key and interval controls are not read, so
                // encryption, key and keyinterval keep their defaults in the new item.
                if (_child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex != 0)
                {
                    // IsChecked is a nullable bool, and .Value throws if it is null. AES checked
                    // gives encryption 0. Otherwise the result is 1 whether or not TKIP is
                    // checked, which matches the load rule that any non-zero encryption checks
                    // TKIP.
                    if (_child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.IsChecked.Value)
                    {
                        _di1.encryption = 0;
                    }
                    else if (!_child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.IsChecked.Value)
                    {
                        _di1.encryption = 1;
                    }
                    _di1.key = _child_MultipSSID_2G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password;
                    // int.Parse throws FormatException on empty or non-numeric text and
                    // OverflowException outside the int range. Either one stops the whole object
                    // from being built. The "86400" that the load path writes for unsecured
                    // entries parses without error.
                    _di1.keyinterval = int.Parse(_child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text);
                }
            }
            // Added even when null, so the 2G slot-1 entry stays at index 0.
            _data.wifi.Add(_di1);

            GalreLio.multiple_wifi_item_obj _di2 = null;
            // Uses the same 2G flag as the slot-1 entry above, so the two 2G entries are either
            // both built or both null.
            if (_child_MultipSSID_2G.bMultipNetworkUpdate)
            {
                _di2 = new GalreLio.multiple_wifi_item_obj();
                if (_child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex == 0)
                {
                    _di2.radio = true;
                }
                else
                {
                    _di2.radio = false;
                }
                _di2.ssid = _child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_NameSSID.Text;
                _di2.security = _child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex;
                if (_child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex != 0)
                {
                    if (_child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.IsChecked.Value)
                    {
                        _di2.encryption = 0;
                    }
                    else if (!_child_MultipSSID_2G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.IsChecked.Value)
                    {
                        _di2.encryption = 1;
                    }
                    _di2.key = _child_MultipSSID_2G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password;
                    _di2.keyinterval = int.Parse(_child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text);
                }
            }
            _data.wifi.Add(_di2);


            // The 5G entries go to indices 2 and 3 and follow the same rules as the 2G ones.
            GalreLio.multiple_wifi_item_obj _di3 = null;
            if (_child_MultipSSID_5G.bMultipNetworkUpdate)
            {
                _di3 = new GalreLio.multiple_wifi_item_obj();
                if (_child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex == 0)
                {
                    _di3.radio = true;
                }
                else
                {
                    _di3.radio = false;
                }
                _di3.ssid = _child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_NameSSID.Text;
                _di3.security = _child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex;
                if (_child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex != 0)
                {
                    if (_child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.IsChecked.Value)
                    {
                        _di3.encryption = 0;
                    }
                    else if (!_child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_WPA_Cipher_AES.IsChecked.Value)
                    {
                        _di3.encryption = 1;
                    }
                    _di3.key = _child_MultipSSID_5G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password;
                    _di3.keyinterval = int.Parse(_child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text);
                }
            }
            _data.wifi.Add(_di3);

            GalreLio.multiple_wifi_item_obj _di4 = null;
            if (_child_MultipSSID_5G.bMultipNetworkUpdate)
            {
                _di4 = new GalreLio.multiple_wifi_item_obj();
                if (_child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex == 0)
                {
                    _di4.radio = true;
                }
                else
                {
                    _di4.radio = false;
                }
                _di4.ssid = _child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_NameSSID.Text;
                _di4.security = _child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex;
                if (_child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex != 0)
                {
                    if (_child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.IsChecked.Value)
                    {
                        _di4.encryption = 0;
                    }
                    else if (!_child_MultipSSID_5G.ch_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_WPA_Cipher_AES.IsChecked.Value)
                    {
                        _di4.encryption = 1;
                    }
                    _di4.key = _child_MultipSSID_5G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password;
                    _di4.keyinterval = int.Parse(_child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text);
                }
            }
            _data.wifi.Add(_di4);


            // The 6G entries follow the same pattern except for what they send when security is
            // on.
            GalreLio.multiple_wifi_item_obj _di5 = null;
            if (_child_MultipSSID_6G.bMultipNetworkUpdate)
            {
                _di5 = new GalreLio.multiple_wifi_item_obj();
                if (_child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_RadioOnOff.SelectedIndex == 0)
                {
                    _di5.radio = true;
                }
                else
                {
                    _di5.radio = false;
                }
                _di5.ssid = _child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_NameSSID.Text;
                _di5.security = _child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex;
                // When any security other than 0 is selected, the combo index is not sent as it
                // is. Security is forced to 3 and encryption to 0, and the cipher radio buttons
                // are not read. For example, combo index 1 on the 6G panel is sent as security 3
                // with encryption 0.
                if (_child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex != 0)
                {
                    _di5.encryption = 0;
                    // Overwrites the combo index assigned a few lines above.
                    _di5.security = 3;
                    _di5.key = _child_MultipSSID_6G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password;
                    _di5.keyinterval = int.Parse(_child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text);
                }
            }
            // Index 4 in the result.
            _data.wifi.Add(_di5);

            GalreLio.multiple_wifi_item_obj _di6 = null;
            if (_child_MultipSSID_6G.bMultipNetworkUpdate)
            {
                _di6 = new GalreLio.multiple_wifi_item_obj();
                if (_child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_RadioOnOff.SelectedIndex == 0)
                {
                    _di6.radio = true;
                }
                else
                {
                    _di6.radio = false;
                }
                _di6.ssid = _child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_NameSSID.Text;
                _di6.security = _child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex;
                if (_child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex != 0)
                {
                    // Same forced values as the 6G slot-1 entry: encryption 0 and security 3,
                    // whatever non-zero index the combo holds.
                    _di6.encryption = 0;
                    _di6.security = 3;
                    _di6.key = _child_MultipSSID_6G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password;
                    _di6.keyinterval = int.Parse(_child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text);
                }
            }
            // Index 5, the last of the six.
            _data.wifi.Add(_di6);           
            // The caller gets a list of six, where null marks an entry whose band was not marked
            // changed.
            return _data;
        }

        /// <summary>
        /// Loads the three guest networks into the guest panels, one per band: index 0 is 2G, 1 is
        /// 5G and 2 is 6G. _data.wifi must hold at least three items. Each panel is filled by
        /// get_guest_wifi_item_obj_data, always with null as its third argument.
        /// </summary>
        private void Get_childGuest_Wifi_Init(GalreLio.get_guest_wifi_obj _data)
        {
            // BeginInvoke queues the work on this control's dispatcher and returns at once, so the
            // panels are filled later on the UI thread. This lets the method be called from
            // another thread. The caller cannot assume the controls are filled on return, and
            // _data is read only when the queued action runs.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Same reset as the extra-SSID page: first band selected, page scrolled to the
                // top, only the 2G guest panel visible.
                cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band.SelectedIndex = 0;
                sv_PELRAVELRouter_MainPage_Content_GuestNetwork.ScrollToTop();
                _child_GuestNetwork_2G.Visibility = Visibility.Visible;

                _child_GuestNetwork_5G.Visibility = Visibility.Hidden;
                _child_GuestNetwork_6G.Visibility = Visibility.Hidden;

                GalreLio.guest_wifi_item_obj _d1 = _data.wifi[0];
                get_guest_wifi_item_obj_data(_child_GuestNetwork_2G, _d1, null);

                GalreLio.guest_wifi_item_obj _d2 = _data.wifi[1];
                get_guest_wifi_item_obj_data(_child_GuestNetwork_5G, _d2, null);


                GalreLio.guest_wifi_item_obj _d3 = _data.wifi[2];
                // Any non-zero 6G guest security is reduced to 1 before display; for example 3
                // becomes 1, and 0 stays 0. This writes into the item inside _data, so the
                // caller's object changes as well.
                if (_d3.security != 0)
                {
                    _d3.security = 1;
                }
                get_guest_wifi_item_obj_data(_child_GuestNetwork_6G, _d3, null);

                // Cleared after all three panels are filled, so they start marked unchanged.
                // Because this runs inside the queued action, the flags keep their old values
                // until the dispatcher reaches it.
                _child_GuestNetwork_2G.bGuestNetworkUpdate = false;
                _child_GuestNetwork_5G.bGuestNetworkUpdate = false;
                _child_GuestNetwork_6G.bGuestNetworkUpdate = false;
            }), null);
        }
    }
}
