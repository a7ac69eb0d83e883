/*
 * Event handlers and input validators behind a router-settings UserControl: band pickers,
 * guest-network save checks, login-password box behaviour and window dragging. The multiple-SSID
 * and guest-network band pickers each switch among three child panels stored in fields. Both
 * pickers write to a radio-off overlay and a Save button that are shared across their bands.
 * Guest-network edit handlers raise per-band change flags. The save handler runs the regex
 * validators in a fixed order and stops at the first failure. Only when every band passes does it
 * hand control to API_Query_Loading.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using static NorraNor.NorraNor_MainWindow;
using System.Windows.Interop;

namespace NorraNor
{
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Shows the multiple-SSID panel for the picked band and hides the other two. Index 0, 1
        /// and 2 select _child_MultipSSID_2G, _5G and _6G. Any other index, including -1 when
        /// nothing is selected, changes nothing. The overlay and Save button are shared by all
        /// three bands, so they reflect only the panel just shown. If that panel's item grid is
        /// Collapsed, the overlay appears and Save is disabled. For example, picking index 1 while
        /// the 5G item grid is Collapsed leaves Save disabled until another band is chosen.
        /// </summary>
        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The null and item-count checks let the handler return quietly if it fires before the
            // combo box or its items exist.
            if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band != null)
            {
                if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band.Items.Count > 0)
                {
                    if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band.SelectedIndex == 0)
                    {
                        // Each child panel is null-checked on its own, so a missing panel is
                        // skipped while the others are still shown or hidden.
                        if (_child_MultipSSID_2G != null)
                        {
                            _child_MultipSSID_2G.Visibility = Visibility.Visible;

                            // Collapsed on the child's item grid is the only signal used to decide
                            // between showing the overlay and enabling Save.
                            if (_child_MultipSSID_2G.gr_MultipSSID_item.Visibility == Visibility.Collapsed)
                            {
                                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off.Visibility = Visibility.Visible;
                                bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save.IsEnabled = false;
                            }
                            else
                            {
                                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off.Visibility = Visibility.Hidden;
                                bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save.IsEnabled = true;
                            }
                        }

                        if (_child_MultipSSID_5G != null)
                            _child_MultipSSID_5G.Visibility = Visibility.Hidden;

                        if (_child_MultipSSID_6G != null)
                            _child_MultipSSID_6G.Visibility = Visibility.Hidden;
                    }
                    else if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band.SelectedIndex == 1)
                    {
                        // Unlike index 0, the 5G branch hides 2G first, then shows 5G, then hides
                        // 6G. The order does not matter because each panel is set independently.
                        if (_child_MultipSSID_2G != null)
                            _child_MultipSSID_2G.Visibility = Visibility.Hidden;

                        if (_child_MultipSSID_5G != null)
                        {
                            _child_MultipSSID_5G.Visibility = Visibility.Visible;

                            if (_child_MultipSSID_5G.gr_MultipSSID_item.Visibility == Visibility.Collapsed)
                            {
                                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off.Visibility = Visibility.Visible;
                                bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save.IsEnabled = false;
                            }
                            else
                            {
                                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off.Visibility = Visibility.Hidden;
                                bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save.IsEnabled = true;
                            }
                        }

                        if (_child_MultipSSID_6G != null)
                            _child_MultipSSID_6G.Visibility = Visibility.Hidden;
                    }
                    else if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band.SelectedIndex == 2)
                    {
                        if (_child_MultipSSID_2G != null)
                            _child_MultipSSID_2G.Visibility = Visibility.Hidden;

                        if (_child_MultipSSID_5G != null)
                            _child_MultipSSID_5G.Visibility = Visibility.Hidden;

                        if (_child_MultipSSID_6G != null)
                        {
                            _child_MultipSSID_6G.Visibility = Visibility.Visible;

                            if (_child_MultipSSID_6G.gr_MultipSSID_item.Visibility == Visibility.Collapsed)
                            {
                                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off.Visibility = Visibility.Visible;
                                bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save.IsEnabled = false;
                            }
                            else
                            {
                                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off.Visibility = Visibility.Hidden;
                                bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save.IsEnabled = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the guest-network info panel while the pointer is over the button. The MouseLeave
        /// handler below hides it again, giving hover-tooltip behaviour.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info != null)
                gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info.Visibility = Visibility.Visible;
        }

        private void bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info != null)
                gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Cancelling saves nothing. It passes the guest-network menu key to API_Query_Loading, the
        /// same routine that Save uses with its own key.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Cancel_Click(object sender, RoutedEventArgs e)
        {
            API_Query_Loading("ch_PELRAVELRouter_MainPage_Menu_GuestNetwork");
        }

        /// <summary>
        /// Validates all three guest-network panels before saving, whichever band is currently
        /// visible. Checks run in stages: every SSID must be non-empty, then every SSID must pass
        /// IsSSIDName, then each secured band is checked in turn. The first failure shows one
        /// message through InvalidMessageShow and returns, so later problems surface only on the
        /// next click. When every check passes, API_Query_Loading receives the save key.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save_Click(object sender, RoutedEventArgs e)
        {
            // Emptiness is checked for all three SSIDs before any format check. A blank SSID
            // therefore reports Blank rather than Invalid, even if another band's SSID is also
            // malformed.
            if (String.IsNullOrEmpty(_child_GuestNetwork_2G.tbx_PELRAVELRouter_MainPage_GuestNetwork_NameSSID.Text)
                || String.IsNullOrEmpty(_child_GuestNetwork_5G.tbx_PELRAVELRouter_MainPage_GuestNetwork_NameSSID.Text)
                || String.IsNullOrEmpty(_child_GuestNetwork_6G.tbx_PELRAVELRouter_MainPage_GuestNetwork_NameSSID.Text)) // chk empty or not
            {
                InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_WirelessNetworkNameSSID") as string, (int)MsgStatus.Blank, "");
                return;
            }

            if (!IsSSIDName(_child_GuestNetwork_2G.tbx_PELRAVELRouter_MainPage_GuestNetwork_NameSSID.Text)
                || !IsSSIDName(_child_GuestNetwork_5G.tbx_PELRAVELRouter_MainPage_GuestNetwork_NameSSID.Text)
                || !IsSSIDName(_child_GuestNetwork_6G.tbx_PELRAVELRouter_MainPage_GuestNetwork_NameSSID.Text)) // chk [\x20-\x7E]
            {
                InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_WirelessNetworkNameSSID") as string, (int)MsgStatus.Invalid, "");
                return;
            }

            // A security-mode index other than 0 requires a key. Each band is checked fully (blank
            // key, key format, then interval) before the next band is looked at.
            if (_child_GuestNetwork_2G.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.SelectedIndex != 0)
            {
                if (String.IsNullOrEmpty(_child_GuestNetwork_2G.StrPassword))
                {
                    InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey") as string, (int)MsgStatus.Blank, "");
                    return;
                }

                if (!IsPreSharedKey(_child_GuestNetwork_2G.StrPassword))
                {
                    InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey") as string, (int)MsgStatus.Invalid, "");
                    return;
                }

                // The interval must be present, parse as an int and be at least 60. "59", "abc"
                // and "99999999999" (int overflow in TryParse) all fail, while "60" passes. The
                // "60" passed to InvalidMessageShow is the text filled into the ValueMustOver
                // message.
                if (String.IsNullOrEmpty(_child_GuestNetwork_2G.tbx_PELRAVELRouter_MainPage_GuestNetwork_Key_Update_Interval.Text) || !int.TryParse(_child_GuestNetwork_2G.tbx_PELRAVELRouter_MainPage_GuestNetwork_Key_Update_Interval.Text, out int iKeyInterval) || iKeyInterval < 60)
                {
                    InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval") as string, (int)MsgStatus.ValueMustOver, "60");
                    return;
                }
            }

            // The 5G block repeats the 2G rules. Its out variable iKeyInterval is declared inside
            // this if-block's condition, so reusing the name here does not clash with the 2G
            // block.
            if (_child_GuestNetwork_5G.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.SelectedIndex != 0)
            {
                if (String.IsNullOrEmpty(_child_GuestNetwork_5G.StrPassword))
                {
                    InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey") as string, (int)MsgStatus.Blank, "");
                    return;
                }

                if (!IsPreSharedKey(_child_GuestNetwork_5G.StrPassword))
                {
                    InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey") as string, (int)MsgStatus.Invalid, "");
                    return;
                }

                if (String.IsNullOrEmpty(_child_GuestNetwork_5G.tbx_PELRAVELRouter_MainPage_GuestNetwork_Key_Update_Interval.Text) || !int.TryParse(_child_GuestNetwork_5G.tbx_PELRAVELRouter_MainPage_GuestNetwork_Key_Update_Interval.Text, out int iKeyInterval) || iKeyInterval < 60)
                {
                    InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval") as string, (int)MsgStatus.ValueMustOver, "60");
                    return;
                }
            }

            if (_child_GuestNetwork_6G.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.SelectedIndex != 0)
            {
                if (String.IsNullOrEmpty(_child_GuestNetwork_6G.StrPassword))
                {
                    InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey") as string, (int)MsgStatus.Blank, "");
                    return;
                }

                if (!IsPreSharedKey(_child_GuestNetwork_6G.StrPassword))
                {
                    InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey") as string, (int)MsgStatus.Invalid, "");
                    return;
                }

                if (String.IsNullOrEmpty(_child_GuestNetwork_6G.tbx_PELRAVELRouter_MainPage_GuestNetwork_Key_Update_Interval.Text) || !int.TryParse(_child_GuestNetwork_6G.tbx_PELRAVELRouter_MainPage_GuestNetwork_Key_Update_Interval.Text, out int iKeyInterval) || iKeyInterval < 60)
                {
                    InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval") as string, (int)MsgStatus.ValueMustOver, "60");
                    return;
                }
            }

            // This line is reached only after every band has passed every applicable check.
            API_Query_Loading("Bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save");
        }

        private void cb_PELRAVELRouter_MainPage_Content_GuestNetwork_24_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void tbx_PELRAVELRouter_MainPage_GuestNetwork_24_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_MainPage_GuestNetwork_24_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_MainPage_GuestNetwork_24_Pre_Shared_Key_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_MainPage_Content_GuestNetwork_24_TKIP_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_MainPage_Content_GuestNetwork_24_TKIP_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void cb_PELRAVELRouter_MainPage_Content_GuestNetwork_5_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void tbx_PELRAVELRouter_MainPage_GuestNetwork_5_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_MainPage_GuestNetwork_5_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_MainPage_GuestNetwork_5_Pre_Shared_Key_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_MainPage_Content_GuestNetwork_5_TKIP_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_MainPage_Content_GuestNetwork_5_TKIP_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void cb_PELRAVELRouter_MainPage_Content_GuestNetwork_6_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void tbx_PELRAVELRouter_MainPage_GuestNetwork_6_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_MainPage_GuestNetwork_6_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_MainPage_GuestNetwork_6_Pre_Shared_Key_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Same band-switching scheme as the multiple-SSID picker, applied to the three
        /// guest-network panels and the guest-network overlay and Save button. The guest Save
        /// button enabled here is the one whose click handler above validates all three bands.
        /// </summary>
        private void cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band != null)
            {
                if (cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band.Items.Count > 0)
                {
                    if (cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band.SelectedIndex == 0)
                    {
                        if (_child_GuestNetwork_2G != null)
                        {
                            _child_GuestNetwork_2G.Visibility = Visibility.Visible;

                            if (_child_GuestNetwork_2G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility == Visibility.Collapsed)
                            {
                                gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off.Visibility = Visibility.Visible;
                                bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = false;
                            }
                            else
                            {
                                gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off.Visibility = Visibility.Hidden;
                                bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = true;
                            }
                        }

                        if (_child_GuestNetwork_5G != null)
                            _child_GuestNetwork_5G.Visibility = Visibility.Hidden;

                        if (_child_GuestNetwork_6G != null)
                            _child_GuestNetwork_6G.Visibility = Visibility.Hidden;
                    }
                    else if (cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band.SelectedIndex == 1)
                    {
                        if (_child_GuestNetwork_2G != null)
                            _child_GuestNetwork_2G.Visibility = Visibility.Hidden;

                        if (_child_GuestNetwork_5G != null)
                        {
                            _child_GuestNetwork_5G.Visibility = Visibility.Visible;

                            if (_child_GuestNetwork_5G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility == Visibility.Collapsed)
                            {
                                gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off.Visibility = Visibility.Visible;
                                bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = false;
                            }
                            else
                            {
                                gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off.Visibility = Visibility.Hidden;
                                bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = true;
                            }
                        }

                        if (_child_GuestNetwork_6G != null)
                            _child_GuestNetwork_6G.Visibility = Visibility.Hidden;
                    }
                    else if (cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band.SelectedIndex == 2)
                    {
                        if (_child_GuestNetwork_2G != null)
                            _child_GuestNetwork_2G.Visibility = Visibility.Hidden;

                        if (_child_GuestNetwork_5G != null)
                            _child_GuestNetwork_5G.Visibility = Visibility.Hidden;

                        if (_child_GuestNetwork_6G != null)
                        {
                            _child_GuestNetwork_6G.Visibility = Visibility.Visible;

                            if (_child_GuestNetwork_6G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility == Visibility.Collapsed)
                            {
                                gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off.Visibility = Visibility.Visible;
                                bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = false;
                            }
                            else
                            {
                                gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off.Visibility = Visibility.Hidden;
                                bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the 2G guest settings as changed whenever the checkbox is checked. These flag
        /// handlers only ever set their flag to true, never back to false.
        /// </summary>
        private void ch_PELRAVELRouter_Content_GuestNetwork_2G_Setting_Update_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
                bGuestNetwork2GUpdate = true;
        }

        private void ch_PELRAVELRouter_Content_GuestNetwork_5G_Setting_Update_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
                bGuestNetwork5GUpdate = true;
        }

        private void ch_PELRAVELRouter_Content_GuestNetwork_6G_Setting_Update_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
                bGuestNetwork6GUpdate = true;
        }

        /// <summary>
        /// Any text change in a 2G guest field counts as an edit, even one that restores the
        /// original text.
        /// </summary>
        private void Tbx_PELRAVELRouter_Content_GuestNetwork_2G_Setting_Update_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != null)
                bGuestNetwork2GUpdate = true;
        }

        private void Tbx_PELRAVELRouter_Content_GuestNetwork_5G_Setting_Update_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != null)
                bGuestNetwork5GUpdate = true;
        }

        private void Tbx_PELRAVELRouter_Content_GuestNetwork_6G_Setting_Update_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != null)
                bGuestNetwork6GUpdate = true;
        }

        /// <summary>
        /// Changing the 2G auto selection also sets the 2G change flag. The 5G and 6G variants
        /// below do the same for their own flags.
        /// </summary>
        private void cb_PELRAVELRouter_Content_GuestNetwork_2G_Setting_Radio_Auto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender != null)
                bGuestNetwork2GUpdate = true;
        }

        private void cb_PELRAVELRouter_Content_GuestNetwork_5G_Setting_Radio_Auto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender != null)
                bGuestNetwork5GUpdate = true;
        }

        private void cb_PELRAVELRouter_Content_GuestNetwork_6G_Setting_Radio_Auto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender != null)
                bGuestNetwork6GUpdate = true;
        }

        /// <summary>
        /// Toggling the login show/hide button sets initpw_textbox (true when checked, false when
        /// unchecked) and PassFocusOnce. It then calls Password_TextChanged directly, with null
        /// event args, so the password display is refreshed for the new mode without waiting for a
        /// keystroke. The custom caret border is hidden afterwards in both cases.
        /// </summary>
        private void bt_PELRAVELRouter_Login_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                initpw_textbox = true;
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_Login_Password, null);
                if (Border_Caret != null)
                    Border_Caret.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Mirror of the Checked handler; the only difference is that initpw_textbox is cleared.
        /// </summary>
        private void bt_PELRAVELRouter_Login_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                initpw_textbox = false;
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_Login_Password, null);
                if (Border_Caret != null)
                    Border_Caret.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Clears the GetTextBoxFocus flag that tbx_PELRAVELRouter_GotFocus sets, and hides the
        /// custom caret. Exceptions are logged with their message and otherwise swallowed.
        /// </summary>
        private void tbx_PELRAVELRouter_Login_Password_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    GetTextBoxFocus = false;
                    if (Border_Caret != null)
                        Border_Caret.Visibility = Visibility.Hidden;
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.Message);
                    return;
                }
            }
        }
        /// <summary>
        /// Enter submits the login on key release, but only while iLoginCountDown is zero or below.
        /// While the countdown is positive, Enter does nothing. The KeyEventArgs is passed on as
        /// the sign-in click's RoutedEventArgs, which it derives from.
        /// </summary>
        private void pbx_PELRAVELRouter_Login_Password_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && iLoginCountDown <= 0)
            {
                Bt_PELRAVELRouter_Login_Signin_Click(sender, e);
            }
        }
        private void pbx_PELRAVELRouter_Login_Password_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void Bt_PELRAVELRouter_Login_Tooltip_MouseEnter(object sender, MouseEventArgs e)
        {
            gr_PELRAVELRouter_LoginPage_Tooltip.Visibility = Visibility.Visible;
        }

        private void Bt_PELRAVELRouter_Login_Tooltip_MouseLeave(object sender, MouseEventArgs e)
        {
            gr_PELRAVELRouter_LoginPage_Tooltip.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Sets GetTextBoxFocus and puts the caret after the last character with a zero-length
        /// selection. For text "abc" that is Select(3, 0). If sender is not a TextBox, the cast
        /// yields null and the resulting exception is swallowed.
        /// </summary>
        private void tbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                GetTextBoxFocus = true;
                try
                {
                    (sender as TextBox).Select((sender as TextBox).Text.Length, 0);
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// PasswordBox has no public Select method, so caret placement goes through SetPbxSelect.
        /// For a 5-character password, that call is SetPbxSelect(box, 5, 0). Any failure, such as a
        /// non-PasswordBox sender, is swallowed.
        /// </summary>
        private void pbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    PasswordBox pwboxControl = (sender as PasswordBox);
                    SetPbxSelect(pwboxControl, pwboxControl.Password.Length, 0);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Calls PasswordBox's non-public instance Select(start, length) through reflection. If no
        /// such method is found, GetMethod returns null and Invoke throws. The pbx GotFocus handler
        /// above catches that.
        /// </summary>
        void SetPbxSelect(PasswordBox _pbx, int _startpos, int _length)
        {
            _pbx.GetType().GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(_pbx, new object[] { _startpos, _length });
        }


        private void Ch_PELRAVELRouter_MainPage_Content_GameBoost_On_Checked(object sender, RoutedEventArgs e)
        {
        }
        private void Ch_PELRAVELRouter_MainPage_Content_GameBoost_Off_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Returns the named value from a subkey opened read-only under the given hive, using the
        /// 32-bit registry view unless another is passed. Null comes back when the subkey is
        /// missing, the value is missing, or any exception occurs, so callers cannot tell these
        /// cases apart. Both keys are disposed by the using blocks before returning.
        /// </summary>
        public static object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                using (RegistryKey RegKeyHKCU = RegistryKey.OpenBaseKey(hKey, hKeyView))
                {
                    using (RegistryKey RegKeyRead = RegKeyHKCU.OpenSubKey(sRegPath, false))
                    {
                        if (RegKeyRead != null)
                        {
                            return RegKeyRead.GetValue(sValueName, null);
                        }
                    }
                }

            }
            catch (Exception) { }
            return null;
        }


        #region regex

        /// <summary>
        /// Lets the user drag the hosting window by pressing the left button anywhere on this
        /// control. SingleOrDefault throws if more than one window reports IsActive. DragMove
        /// throws if the left button is no longer down. Both cases end in the catch, which logs the
        /// stack trace.
        /// </summary>
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Window result = System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                if (result != null)
                    result.DragMove();
            }
            catch (Exception _e) { Log.LibLogWriter(_e.StackTrace); }
        }

        /// <summary>
        /// SSID check for printable ASCII charecter [\x20-\x7E]
        /// </summary>
        /// <param name="username"> SSID </param>
        /// <returns> bool isMatch </returns>
        public bool IsSSIDName(string username)
        {
            // Accepts a non-empty string of printable ASCII (0x20 to 0x7E) with no whitespace at
            // either end. "a b" passes, " ab" and "ab " fail, and "café" fails on the é. The
            // function sets no length limit, and the first and last index checks are safe because
            // emptiness is ruled out first.
            if (!string.IsNullOrEmpty(username) && !string.IsNullOrWhiteSpace(username)
            && !char.IsWhiteSpace(username[0]) && !char.IsWhiteSpace(username[username.Length - 1])
            && Regex.IsMatch(username, @"^[\x20-\x7E]+$"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Account name check for English letter or numbers ^[^-_]{1}[A-Za-z0-9-_]+$
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public bool IsAccountName(string username)
        {
            // After the same whitespace-edge checks as IsSSIDName, the regex needs at least two
            // characters. The first may be anything except '-' or '_', and the rest come from
            // letters, digits, '-' and '_'. "a" fails on length, "ab_1" passes and "_ab" fails.
            if (!string.IsNullOrEmpty(username) && !string.IsNullOrWhiteSpace(username)
            && !char.IsWhiteSpace(username[0]) && !char.IsWhiteSpace(username[username.Length - 1])
            && Regex.IsMatch(username, "^[^-_]{1}[A-Za-z0-9-_]+$"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// SSID passphrase check for printable ASCII charecter [\x20-\x7E]{8,63}, or 64 hex digits ^[0-9a-f]+$
        /// </summary>
        /// <param name="username"> passphrase </param>
        /// <returns> bool isMatch </returns>
        public bool IsPreSharedKey(string username)
        {
            // Accepts either exactly 64 lowercase hex digits, or 8 to 63 printable ASCII
            // characters. Text made only of whitespace is rejected before either test. A
            // 64-character string with uppercase hex, or any string longer than 64 characters,
            // returns false. The {1,63} lower bound never decides anything, because length 8 is
            // already required. Unlike SSIDs, leading and trailing spaces are allowed here.
            if (!string.IsNullOrEmpty(username) && !string.IsNullOrWhiteSpace(username) && username.Length >= 8)
            {
                if (username.Length == 64 && Regex.IsMatch(username, "^[0-9a-f]+$"))
                { return true; }

                if (username.Length < 64 && Regex.IsMatch(username, @"^[\x20-\x7E]{1,63}$"))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsASCII(string _Str)
        {
            // Printable ASCII only, not blank and not all whitespace. Unlike
            // IsASCIIwithFirstLastUnSpace below, spaces at either end are allowed, so " ab" passes
            // here.
            if (!string.IsNullOrEmpty(_Str) && !string.IsNullOrWhiteSpace(_Str) && Regex.IsMatch(_Str, @"^[\x20-\x7E]+$"))
            {
                return true;
            }
            return false;
        }

        public bool IsASCIIwithFirstLastUnSpace(string _Str)
        {
            if (!string.IsNullOrEmpty(_Str) && !string.IsNullOrWhiteSpace(_Str) && !char.IsWhiteSpace(_Str[0]) && !char.IsWhiteSpace(_Str[_Str.Length - 1]) && Regex.IsMatch(_Str, @"^[\x20-\x7E]+$"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Time check HH:mm (24hour basis)
        /// </summary>
        /// <param name="_Str"></param> 
        /// <returns> true or false </returns>
        public bool IsTime(string _Str)
        {
            // Requires two-digit hours and minutes from 00:00 to 23:59. "9:05" fails for lacking a
            // leading zero, and "24:00" fails on the hour.
            if (!string.IsNullOrEmpty(_Str) && !string.IsNullOrWhiteSpace(_Str) && Regex.IsMatch(_Str, "^([01][0-9]|2[0-3]):[0-5][0-9]$"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// IPv4 check
        /// </summary>
        /// <param name="sIP"></param> 
        /// <returns> true or false </returns>
        public bool IsIPAddress(string sIP)
        {
            if (!string.IsNullOrEmpty(sIP) && !string.IsNullOrWhiteSpace(sIP) && Regex.IsMatch(sIP, "^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// MAC check
        /// </summary>
        /// <param name="sMAC"></param> 
        /// <returns> true or false </returns>
        public bool IsMACAddress(string sMAC)
        {
            // Six hex pairs, either case, joined by single separators that may each be ':', '/' or
            // a whitespace character, and may be mixed. "AA:bb/CC DD:EE:FF" passes, while '-'
            // separators fail. The 17-character check agrees with the regex, since 12 hex digits
            // plus 5 separators make 17.
            if (!string.IsNullOrEmpty(sMAC) && !string.IsNullOrWhiteSpace(sMAC) && sMAC.Length == 17 && Regex.IsMatch(sMAC, "^([0-9a-fA-F]{2})(([/\\s:][0-9a-fA-F]{2}){5})$"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// positive numerical
        /// </summary>
        /// <param name="sNM"></param> 
        /// <returns> true or false </returns>
        public bool IsNumerical(string sNM, int max = 0, int min = 0)
        {
            // The regex needs at least one non-zero digit, so "0" and "000" fail while "007"
            // passes as 7. Convert.ToInt32 overflows on "3000000000"; the catch turns that into
            // false. With max and min both 0 there is no range check. Otherwise the value must
            // satisfy min <= n <= max. For example, max=100 and min=1 give true for "50" and false
            // for "150".
            if (!string.IsNullOrEmpty(sNM) && !string.IsNullOrWhiteSpace(sNM) && Regex.IsMatch(sNM, "^[0-9]*[1-9][0-9]*$"))
            {
                try
                {
                    int iNum = Convert.ToInt32(sNM);
                    if ((max != 0 || min != 0) && (iNum <= max && iNum >= min))
                        return true;
                    else if (max == 0 && min == 0)
                        return true;
                }
                catch (Exception)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// negative numerical
        /// </summary>
        /// <param name="sNM"></param> 
        /// <returns> true or false </returns>
        public bool IsNumericalNegative(string sNM, int max = 0, int min = 0)
        {
            // Needs a leading '-' and at least one non-zero digit, so "-0" fails and "-05" is read
            // as -5. The range test is n >= max and n <= min, so max acts as the lower bound and
            // min as the upper. With max=-100 and min=-1, "-50" passes and "-150" fails. Values
            // that overflow int make TryParse return false.
            if (!string.IsNullOrEmpty(sNM) && !string.IsNullOrWhiteSpace(sNM) && Regex.IsMatch(sNM, @"^-[0-9]*[1-9][0-9]*$"))
            {
                int iNum;
                if (!int.TryParse(sNM, out iNum))
                    return false;
                if ((max != 0 || min != 0) && (iNum >= max && iNum <= min))
                    return true;
                else if (max == 0 && min == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// check PW rule (length >= 10, duplicated char, denied user name)
        /// </summary>
        /// <param name="sPW"></param> 
        /// <returns> return false when does not set rules </returns>
        public bool PW_allRule_Pass(string sPW, string sID, TextBlock tbRule1, TextBlock tbRule2, TextBlock tbRule3, TextBlock tbRule4, Grid grRuleUI = null)
        {
            // All four rules are evaluated without short-circuiting, so each rule TextBlock is
            // shown or hidden on every call. The method returns true only if none of them failed.
            Boolean bRulePassed = true;

            //deny userName as password Keyword
            if (sPW == sID)
            {
                tbRule4.Visibility = Visibility.Visible;
                bRulePassed = false;
            }
            else
            {
                tbRule4.Visibility = Visibility.Hidden;
            }

            //Mixed character should be at least two of Number, Capital, Lower, Special_Character
            if (!IsPWincludeNumCapitalLowSpecialChar(sPW))
            {
                tbRule2.Visibility = Visibility.Visible;
                bRulePassed = false;
            }
            else
            {
                tbRule2.Visibility = Visibility.Hidden;
            }

            //Duplicated check
            if (!IsDuplicateChar(sPW))
            {
                tbRule3.Visibility = Visibility.Visible;
                bRulePassed = false;
            }
            else
            {
                tbRule3.Visibility = Visibility.Hidden;
            }

            //Length smaller than 10 Characters.
            if (sPW.Length < 10)
            {
                tbRule1.Visibility = Visibility.Visible;
                bRulePassed = false;
            }
            else
            {
                tbRule1.Visibility = Visibility.Hidden;
            }
            // grRuleUI is only ever made visible here, on failure. A passing call leaves it in
            // whatever state it already had.
            if (!bRulePassed && grRuleUI != null)
            {
                grRuleUI.Visibility = Visibility.Visible;
            }

            return bRulePassed;
        }

        /// <summary>
        /// check PW rule (Mixture two of below things : number, capital letter, lowercase letter, special character)
        /// </summary>
        /// <param name="str"></param> 
        /// <returns> </returns>
        public bool IsPWincludeNumCapitalLowSpecialChar(string str)
        {
            if (!string.IsNullOrEmpty(str) && !string.IsNullOrWhiteSpace(str))
            {
                // Counts how many of four groups occur at least once: digits, uppercase,
                // lowercase, and punctuation in 0x20–0x2F, 0x3A–0x40 or 0x7B–0x7E (space
                // included). Two or more groups pass. "abcdef" scores 1 and fails, "abc123" scores
                // 2, and "Ab1!" scores 4. Characters 0x5B–0x60, such as '_' and '[', count toward
                // no group, so "abc_" still scores 1.
                int iRule = 0;
                if (Regex.IsMatch(str, @"[0-9]+")) { iRule++; }
                if (Regex.IsMatch(str, @"[A-Z]+")) { iRule++; }
                if (Regex.IsMatch(str, @"[a-z]+")) { iRule++; }
                if (Regex.IsMatch(str, @"[\x20-\x2F]+|[\x3A-\x40]+|[\x7B-\x7E]+")) { iRule++; }

                if (iRule >= 2)
                { return true; }
            }
            return false;
        }

        #endregion
    }
}
