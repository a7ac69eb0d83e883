/*
 * Handles user actions on the dashboard, GameBoost, GameLight and Wi-Fi settings pages of this
 * control, mostly by switching the Visibility of child panels and passing a named key to
 * API_Query_Loading. Panel switching always sets one panel Visible and the rest Hidden rather than
 * Collapsed, so hidden panels keep their layout space. The Wi-Fi save path checks either the
 * smart-connect panel or all three band panels (_child_Wireless_2G, _child_Wireless_5G,
 * _child_Wireless_6G). It stops at the first invalid field with InvalidMessageShow and calls
 * API_Query_Loading with the save key only when every check passes. The smart-connect on and off
 * check boxes decide which of those panels is visible and raise update flags on them before any
 * save.
 */
using Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Dynamic
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Shows exactly one of the dashboard's three connection lists (wired, wireless, USB),
        /// picked by the Name of the radio button that raised the click. Clicks are ignored while
        /// bInitialize is set. The handler expects sender to be a RadioButton, because the as-cast
        /// yields null for anything else. A Name that matches none of the three strings leaves
        /// every list as it was.
        /// </summary>
        private void Rb_PELRAVELRouter_MainPage_Dashboard_Connection_List_Click(object sender, RoutedEventArgs e)
        {
            if (bInitialize) return;
            string status = (sender as RadioButton).Name;
            // The three branches differ only in which grid is Visible. Example: clicking
            // rb_PELRAVELRouter_MainPage_Dashboard_USB_Device hides the wired and wireless grids
            // and shows gr_PELRAVELRouter_MainPage_Dashboard_USB_Device_list.
            if (status == "rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients")
            {
                _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wired_Clients_list.Visibility = Visibility.Visible;
                _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients_list.Visibility = Visibility.Hidden;
                _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_USB_Device_list.Visibility = Visibility.Hidden;
            }
            else if (status == "rb_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients")
            {
                _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wired_Clients_list.Visibility = Visibility.Hidden;
                _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients_list.Visibility = Visibility.Visible;
                _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_USB_Device_list.Visibility = Visibility.Hidden;
            }
            else if (status == "rb_PELRAVELRouter_MainPage_Dashboard_USB_Device")
            {
                _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wired_Clients_list.Visibility = Visibility.Hidden;
                _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients_list.Visibility = Visibility.Hidden;
                _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_USB_Device_list.Visibility = Visibility.Visible;
            }
        }

        private void Ch_PELRAVELRouter_MainPage_GameBoost_Mode_Checked(object sender, RoutedEventArgs e)
        {

        }

        
        /// <summary>
        /// Opens the traditional QoS settings popup. The popup is built on the first click only and
        /// kept in _child_TraditonalQos_Setting, so later clicks reuse the same instance and
        /// whatever state it holds. It is created with this control as its owner and added once to
        /// gr_PELRAVELRouter_MainPage. Adding it again on every click would put a second copy into
        /// the grid.
        /// </summary>
        public void bt_PELRAVELRouter_MainPage_GameBoost_QoS_Setting_Click(object sender, RoutedEventArgs e)
        {
            if (_child_TraditonalQos_Setting == null)
            {
                _child_TraditonalQos_Setting = new FENRAVIKRouter_TraditonalQos_Setting_Popup(this);
                gr_PELRAVELRouter_MainPage.Children.Add(_child_TraditonalQos_Setting);
                // Placed at row 0, column 0 and spanning 4 columns by 2 rows, so it overlays that
                // region of gr_PELRAVELRouter_MainPage instead of taking a single cell.
                Grid.SetColumn(_child_TraditonalQos_Setting, 0);
                Grid.SetRow(_child_TraditonalQos_Setting, 0);
                Grid.SetColumnSpan(_child_TraditonalQos_Setting, 4);
                Grid.SetRowSpan(_child_TraditonalQos_Setting, 2);
            }
            // On every click, including the first, the popup's inner grid is made visible and
            // focus goes to its subtitle text box. The QoS check key is then handed to
            // API_Query_Loading.
            _child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_TraditionalQos_Setting_Popup.Visibility = Visibility.Visible;
            _child_TraditonalQos_Setting.tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Sub_Title.Focus();
            API_Query_Loading("ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS_Check");
        }
        private void Bt_PELRAVELRouter_MainPage_Content_GameBoost_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel replays the menu click for the GameBoost sub-menu item with null event args,
            // so Rb_PELRAVELRouter_MainPage_Menu_Click must not read e.
            Rb_PELRAVELRouter_MainPage_Menu_Click(ch_PELRAVELRouter_MainPage_Sub_Menu_GameBoost, null);
        }
        private void Bt_PELRAVELRouter_MainPage_Content_GameBoost_Save_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Passes the GameLight cancel key to API_Query_Loading with no checks of its own.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_GameLight_Cancel_Click(object sender, RoutedEventArgs e)
        {
            API_Query_Loading("Bt_PELRAVELRouter_MainPage_Content_GameLight_Cancel");
        }

        /// <summary>
        /// Nothing is validated on this page before the save key goes to API_Query_Loading, unlike
        /// the Wi-Fi save below.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_GameLight_Save_Click(object sender, RoutedEventArgs e)
        {
            API_Query_Loading("Bt_PELRAVELRouter_MainPage_Content_GameLight_Save");
        }

        /// <summary>
        /// Cancel passes the Wireless sub-menu key rather than a cancel key of its own, so it goes
        /// through the same API_Query_Loading path as choosing that sub-menu.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Cancel_Click(object sender, RoutedEventArgs e)
        {
            API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_Wireless");
        }

        /// <summary>
        /// Validates the Wi-Fi form and, if every check passes, passes the save key to
        /// API_Query_Loading. When smart connect is on, only the _child_Wireless_Smart panel is
        /// checked. Otherwise all three band panels are checked. The first invalid field shows a
        /// message and returns, so later fields are not checked and nothing is saved.
        /// IsChecked.Value needs the check box to hold true or false, because a null IsChecked
        /// makes .Value throw InvalidOperationException.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Save_Click(object sender, RoutedEventArgs e)
        {
            if (ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_On.IsChecked.Value)
            {
                // The SSID must pass IsSSIDName. A failed SSID picks message kind 2 when the text
                // is null or empty and kind 1 otherwise. Both kinds use the same resource string,
                // so the kind number alone tells the two cases apart.
                if (IsSSIDName(_child_Wireless_Smart.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_NameSSID.Text) == false)
                {
                    if (string.IsNullOrEmpty(_child_Wireless_Smart.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_NameSSID.Text))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID"), 2, "");
                        return;
                    }
                    else
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID"), 1, "");
                        return;
                    }
                }                
                // The key must pass IsPreSharedKey only when the smart security mode index is not
                // 0. IsPreSharedKey is still called first, because the && evaluates its left side
                // first. An empty key gives kind 2 and any other rejected key gives kind 1. This
                // branch has no key update interval check.
                if (IsPreSharedKey(_child_Wireless_Smart.pbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key.Password) == false
                    && _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_SecurityMode.SelectedIndex != 0)
                {
                    if (string.IsNullOrEmpty(_child_Wireless_Smart.pbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key.Password))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 2, "");
                        return;
                    }
                    else
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 1, "");
                        return;
                    }
                }
                // Reached only when the smart SSID passed and the key either passed or was not
                // required.
                API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Save");
            }
            else
            {
                // All three band SSIDs must pass together before any key is looked at. On failure
                // the message does not name the band. Kind 2 is chosen if any of the three is
                // empty, even when another band fails for a different reason. Example: 2G valid,
                // 5G empty, 6G rejected gives kind 2.
                if ((IsSSIDName(_child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text) == false)
                    || (IsSSIDName(_child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text) == false)
                    || (IsSSIDName(_child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text) == false))
                {
                    if ((string.IsNullOrEmpty(_child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text))
                        || (string.IsNullOrEmpty(_child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text))
                        || (string.IsNullOrEmpty(_child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text)))
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID"), 2, "");
                        return;
                    }
                    else
                    {
                        InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID"), 1, "");
                        return;
                    }
                }
                
                // Bands are checked in the order 2G, 5G, 6G, each with the same rules. A band
                // whose security mode index is 0 skips both the key and the interval check.
                if (_child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex != 0)
                {
                    if (IsPreSharedKey(_child_Wireless_2G.pbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key.Password) == false)
                    {
                        // A rejected key gives kind 2 when it is empty and kind 1 otherwise, as in
                        // the smart branch.
                        if (string.IsNullOrEmpty(_child_Wireless_2G.pbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key.Password))
                        {
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 2, "");
                            return;
                        }
                        else
                        {
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 1, "");
                            return;
                        }
                    }
                    else
                    {
                        // The interval is checked only after the key is accepted. Empty, non-numeric
                        // and too large text is rejected, and so is anything under 60: "59" is
                        // rejected and "60" passes.
                        // Kind 3 passes "60" as the value shown in the message.
                        if (string.IsNullOrEmpty(_child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text) ||
                            !int.TryParse(_child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text, out int iKeyInterval2G) || iKeyInterval2G < 60)
                        {
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval"), 3, "60");
                            return;
                        }
                    }

                }
                // Same key and interval rules as the 2G band, applied to the 5G panel's own
                // controls. It is reached only if the 2G band passed or had security mode index 0.
                if (_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex != 0)
                {
                    if (IsPreSharedKey(_child_Wireless_5G.pbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key.Password) == false)
                    {
                        if (string.IsNullOrEmpty(_child_Wireless_5G.pbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key.Password))
                        {
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 2, "");
                            return;
                        }
                        else
                        {
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 1, "");
                            return;
                        }
                    }
                    else
                    {
                        // int.TryParse also rejects text that overflows an int. Text such as "-5"
                        // parses but fails the under-60 test.
                        if (string.IsNullOrEmpty(_child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text) ||
                            !int.TryParse(_child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text, out int iKeyInterval5G) || iKeyInterval5G < 60)
                        {
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval"), 3, "60");
                            return;
                        }
                    }
                }
                // Same rules again for the 6G panel. It is the last check before the save call.
                if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex != 0)
                {
                    if (IsPreSharedKey(_child_Wireless_6G.pbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key.Password) == false)
                    {
                        if (string.IsNullOrEmpty(_child_Wireless_6G.pbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key.Password))
                        {
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 2, "");
                            return;
                        }
                        else
                        {
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 1, "");
                            return;
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(_child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text) ||
                            !int.TryParse(_child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text, out int iKeyInterval6G) || iKeyInterval6G < 60)
                        {
                            // 60.ToString() gives the same "60" text that the 2G and 5G branches
                            // pass as a literal.
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval"), 3, 60.ToString());
                            return;
                        }
                    }

                }
                // Reached only when all three SSIDs passed and every band with a non-zero security
                // mode index has an accepted key and an interval of 60 or more.
                API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Save");
            }
        }
        /// <summary>
        /// Shows the wireless info grid while the pointer is over the info button. The null check
        /// makes the hover do nothing while that named grid is not yet set.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info != null)
                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info.Visibility = Visibility.Visible;
        }
        
        /// <summary>
        /// Hides the info grid again when the pointer leaves. It uses Hidden, matching the rest of
        /// the file, so the grid keeps its layout space.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info != null)
                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Switches the Wi-Fi page to smart-connect mode. The panel is shown and
        /// bWifiSmartNetworkUpdate is set only when the band selector grid and the inner grids of
        /// all four child panels are set. The check reads each child's inner grid, so the
        /// _child_Wireless_* fields themselves must already be set when this runs.
        /// </summary>
        private void ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_On_Checked(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band != null
                && _child_Wireless_Smart.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart != null
                && _child_Wireless_2G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless != null
                && _child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless != null
                && _child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless != null)
            {
                _child_Wireless_Smart.bWifiSmartNetworkUpdate = true;
                // The band selector is hidden because in smart mode one panel covers every band,
                // and the three band panels are hidden with it.
                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.Visibility = Visibility.Hidden;
                _child_Wireless_Smart.Visibility = Visibility.Visible;
                _child_Wireless_2G.Visibility = Visibility.Hidden;
                _child_Wireless_5G.Visibility = Visibility.Hidden;
                _child_Wireless_6G.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Switches to per-band mode. It sets bWifitNetworkUpdate on all three band panels, shows
        /// the band selector and resets it to the first band, under the same five-element null
        /// check as the handler above.
        /// </summary>
        private void ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_Off_Checked(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band != null
                && _child_Wireless_Smart.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart != null
                && _child_Wireless_2G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless != null
                && _child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless != null
                && _child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless != null)
            {
                _child_Wireless_2G.bWifitNetworkUpdate = true;
                _child_Wireless_5G.bWifitNetworkUpdate = true;
                _child_Wireless_6G.bWifitNetworkUpdate = true;
                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.Visibility = Visibility.Visible;
                cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.SelectedIndex = 0;
                // The handler is called directly because setting SelectedIndex to 0 raises no
                // SelectionChanged when the index is already 0. Without this call the smart panel
                // would stay visible and the 2G panel hidden. When the index did change, the
                // handler runs twice, which gives the same result since it only sets Visibility.
                // Passing null is possible because the handler does not read e.
                cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band_SelectionChanged(cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band, null);
            }
        }
        /// <summary>
        /// Shows the band panel that matches the selected index (0 for 2G, 1 for 5G, 2 for 6G) and
        /// hides the other two and the smart panel. It acts only when the combo box exists and has
        /// items. Any other index, such as -1 with no selection, leaves all panels as they were.
        /// </summary>
        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band != null && cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.Items.Count > 0)
            {
                // Each child is null-checked on its own, so a panel that is not yet set is skipped
                // while the others are still switched.
                if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.SelectedIndex == 0)
                {
                    if (_child_Wireless_2G != null)
                    {
                        _child_Wireless_2G.Visibility = Visibility.Visible;
                    }
                    if (_child_Wireless_5G != null)
                    {
                        _child_Wireless_5G.Visibility = Visibility.Hidden;
                    }
                    if (_child_Wireless_6G != null)
                    {
                        _child_Wireless_6G.Visibility = Visibility.Hidden;
                    }
                    if (_child_Wireless_Smart != null)
                    {
                        _child_Wireless_Smart.Visibility = Visibility.Hidden;
                    }
                }
                else if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.SelectedIndex == 1)
                {
                    if (_child_Wireless_2G != null)
                    {
                        _child_Wireless_2G.Visibility = Visibility.Hidden;
                    }
                    if (_child_Wireless_5G != null)
                    {
                        _child_Wireless_5G.Visibility = Visibility.Visible;
                    }
                    if (_child_Wireless_6G != null)
                    {
                        _child_Wireless_6G.Visibility = Visibility.Hidden;
                    }
                    if (_child_Wireless_Smart != null)
                    {
                        _child_Wireless_Smart.Visibility = Visibility.Hidden;
                    }
                }
                else if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.SelectedIndex == 2)
                {
                    if (_child_Wireless_2G != null)
                    {
                        _child_Wireless_2G.Visibility = Visibility.Hidden;
                    }
                    if (_child_Wireless_5G != null)
                    {
                        _child_Wireless_5G.Visibility = Visibility.Hidden;
                    }
                    if (_child_Wireless_6G != null)
                    {
                        _child_Wireless_6G.Visibility = Visibility.Visible;
                    }
                    if (_child_Wireless_Smart != null)
                    {
                        _child_Wireless_Smart.Visibility = Visibility.Hidden;
                    }
                }
            }
        }
        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
        
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {

        }
        private void tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {

        }
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_TKIP_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_TKIP_Unchecked(object sender, RoutedEventArgs e)
        {

        }
        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_24_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }
        /// <summary>
        /// Marking the preview wheel event handled stops the mouse wheel from reaching the 2.4
        /// security mode combo box. Turning the wheel over it therefore neither changes the
        /// selection nor passes an unhandled wheel event on to its ancestors.
        /// </summary>
        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_24_SecurityMode_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
        }
        private void cb_PELRAVELRouter_Content_WiFiSetting_Wireless_24_Setting_Radio_Auto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
          
        }
        private void cb_PELRAVELRouter_Content_WiFiSetting_Wireless_5_Setting_Radio_Auto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }
        private void cb_PELRAVELRouter_Content_WiFiSetting_Wireless_6_Setting_Radio_Auto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }
        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_24_WirelessMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }
        
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_24_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {
           
        }

        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_24_Pre_Shared_Key_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
           
        }
        private void tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_24_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {
            
        }
        
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_24_TKIP_Checked(object sender, RoutedEventArgs e)
        {
           
        }

        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_24_TKIP_Unchecked(object sender, RoutedEventArgs e)
        {
           
        }
        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_5_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
        }
        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_5_WirelessMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
        }
                
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_5_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {
           
        }

        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_5_Pre_Shared_Key_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            
        }
        private void tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_5_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {
            
        }
        
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_5_TKIP_Checked(object sender, RoutedEventArgs e)
        {
            
        }

        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_5_TKIP_Unchecked(object sender, RoutedEventArgs e)
        {
            
        }
        
        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_6_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
             
        }
        
                
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_6_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            
        }

        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_6_Pre_Shared_Key_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
           
        }

        private void tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_6_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {
            
        }
                
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Add_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Save_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Cancel_Click(object sender, RoutedEventArgs e)
        {
            
        }
                        
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_EditSchedule_Save_Click(object sender, RoutedEventArgs e)
        {
            
        }  
    }
}
