/*
 * Handles input for the router login page and the guest network pages of the main window, plus
 * shared string validators. For login, a PasswordBox and a plain TextBox hold the same password so
 * a show-password toggle can swap them, and Enter validates the credentials, creates the GalreLio
 * object for SN if needed, and passes a key string to API_Query_Loading. For guest networks, it
 * checks SSID, pre-shared key and key interval on the 2.4G, 5G and 6G child panels before a save,
 * shows one band panel at a time, and raises per-band update flags on edits. A registry reader
 * returns null rather than throwing.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using static UC_Dynamic.UC_Device_UI_Information;
using static UC_Dynamic.NorraNor_MainWindow;
using static UC_Dynamic.UC_NBDevice_MainWindow;
using static UC_Dynamic.UC_NBDevice_UI_Information;




namespace UC_Dynamic
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow
    {
        

        #region PELRAVEL_Router_LoginPage
        #region
        /* Login Page Control */

        private void bt_PELRAVELRouter_Login_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            // Show-password on: the masked box is collapsed and the plain TextBox takes its place,
            // seeded with the current password so nothing typed so far is lost.
            pbx_PELRAVELRouter_Login_Password.Visibility = Visibility.Collapsed;
            tbx_PELRAVELRouter_Login_Password.Visibility = Visibility.Visible;
            tbx_PELRAVELRouter_Login_Password.Text = pbx_PELRAVELRouter_Login_Password.Password;
        }

        /// <summary>
        /// Show-password off reverses the swap and copies the TextBox text back, so edits made
        /// while the password was visible reach the PasswordBox that the sign-in code reads.
        /// </summary>
        private void bt_PELRAVELRouter_Login_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_Login_Password.Visibility = Visibility.Visible;
            tbx_PELRAVELRouter_Login_Password.Visibility = Visibility.Collapsed;
            pbx_PELRAVELRouter_Login_Password.Password = tbx_PELRAVELRouter_Login_Password.Text;
        }

        /// <summary>
        /// Keeps the PasswordBox in step whenever the plain TextBox loses focus, because validation
        /// and sign-in read only pbx_PELRAVELRouter_Login_Password.Password.
        /// </summary>
        private void tbx_PELRAVELRouter_Login_Password_LostFocus(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_Login_Password.Password = tbx_PELRAVELRouter_Login_Password.Text;
        }

        /// <summary>
        /// The null check matters because PasswordChanged can fire while the XAML is still loading,
        /// before the field is assigned. The watermark shows only when the password is empty.
        /// </summary>
        private void pbx_PELRAVELRouter_Login_Password_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (pbx_PELRAVELRouter_Login_Password != null)
            {
                if (pbx_PELRAVELRouter_Login_Password.Password.Length > 0)
                {
                    tb_PELRAVELRouter_Login_Password_WaterMask.Visibility = Visibility.Collapsed;
                }
                else if (pbx_PELRAVELRouter_Login_Password.Password.Length == 0)
                {
                    tb_PELRAVELRouter_Login_Password_WaterMask.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Enter starts sign-in only while iLoginCountDown is zero or less; a positive value makes
        /// the key press do nothing.
        /// </summary>
        private void pbx_PELRAVELRouter_Login_Password_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && iLoginCountDown <= 0)
            {
                // If the plain TextBox is visible, its text may be newer than the PasswordBox, so
                // it is copied over before the empty check below reads Password.
                if (bt_PELRAVELRouter_Login_Hidden.IsChecked == true)
                {
                    pbx_PELRAVELRouter_Login_Password.Password = tbx_PELRAVELRouter_Login_Password.Text;
                }

                // Username is checked before password, so when both are empty only the username
                // message is shown.
                if (string.IsNullOrEmpty(tbx_PELRAVELRouter_Login_Username.Text))
                {
                    InvalidMessageShow(FindResource("STR_Username").ToString());
                    return;
                }
                else if (string.IsNullOrEmpty(pbx_PELRAVELRouter_Login_Password.Password))
                {
                    InvalidMessageShow(FindResource("STR_Password").ToString());
                    return;
                }

                // The GalreLio object is created once, on the first sign-in with a non-empty SN;
                // later sign-ins reuse it and keep the model, host IP and vendor read here. The
                // three lookups index the static device_list by SN, so that entry must already
                // exist.
                if (galreLio == null && !string.IsNullOrEmpty(SN))
                {
                    galreLio = new GalreLio.GalreLio(SN, false);
                    sModel = GalreLio.GalreLio.device_list[SN].model;
                    sHostIpAddress = GalreLio.GalreLio.device_list[SN].ip;
                    sVendor = GalreLio.GalreLio.device_list[SN].vender;
                }

                // Validation has passed; the sign-in request goes through the shared loader under
                // the sign-in button's key string.
                API_Query_Loading("bt_PELRAVELRouter_Login_Signin");
            }
        }

        /// <summary>
        /// The login tooltip grid is visible only while the pointer is over the tooltip button.
        /// </summary>
        private void Bt_PELRAVELRouter_Login_Tooltip_MouseEnter(object sender, MouseEventArgs e)
        {
            gr_PELRAVELRouter_LoginPage_Tooltip.Visibility = Visibility.Visible;
        }

        private void Bt_PELRAVELRouter_Login_Tooltip_MouseLeave(object sender, MouseEventArgs e)
        {
            gr_PELRAVELRouter_LoginPage_Tooltip.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Puts the caret after the last character on focus. A sender that is not a TextBox makes
        /// the cast yield null, and the resulting exception is swallowed by the empty catch.
        /// </summary>
        private void tbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    (sender as TextBox).Select((sender as TextBox).Text.Length, 0);  //將游標設定放在輸入字串的最後面
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Same caret placement for a PasswordBox, done through SetPbxSelect. If the sender is not
        /// a PasswordBox or the reflected call fails, the exception is swallowed here.
        /// </summary>
        private void pbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    PasswordBox pPasswordBox = sender as PasswordBox;
                    SetPbxSelect(pPasswordBox, pPasswordBox.Password.Length, 0); //將游標設定放在輸入字串的最後面
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// PasswordBox has no public Select, so its non-public instance method of that name is
        /// found and invoked by reflection. If GetMethod finds nothing it returns null and Invoke
        /// throws, which the calling handler's catch absorbs.
        /// </summary>
        private void SetPbxSelect(PasswordBox _pbx, int _startpos, int _length)
        {
            // Arguments are passed in the order start position, then length; a length of 0 gives a
            // caret with no selection.
            var selectMethod =
                _pbx.GetType().GetMethod("Select", BindingFlags.NonPublic | BindingFlags.Instance);
            selectMethod.Invoke(_pbx, new object[] { _startpos, _length });
        }
        #endregion
        #endregion

        #region PELRAVEL_Router_MENU
        #region WiFi Setting Multiple SSID
        private void tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_24_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_5_Wireless_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void bt_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_5_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void bt_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_5_Pre_Shared_Key_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        private void tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_5_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_5_Wireless_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void bt_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_5_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void bt_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_5_Pre_Shared_Key_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        private void tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_5_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_6_Wireless_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void bt_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_6_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void bt_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_6_Pre_Shared_Key_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        private void tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_6_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_6_Wireless_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void bt_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_6_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void bt_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_6_Pre_Shared_Key_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        private void tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_6_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        #region Guest Network
        /// <summary>
        /// The null checks guard against mouse events that arrive before the XAML field is
        /// assigned; the info grid is visible only while the pointer is over the info button.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info.Visibility = Visibility.Visible;
            }
        }

        private void bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Info.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Cancel discards edits by loading the guest network page again through the same key as
        /// its menu entry.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Cancel_Click(object sender, RoutedEventArgs e)
        {
            API_Query_Loading("ch_PELRAVELRouter_MainPage_Menu_GuestNetwork");
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, so the user sees one message
        /// at a time. All three bands are checked even when only one band panel is visible.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save_Click(object sender, RoutedEventArgs e)
        {
            // Empty SSIDs are reported before malformed ones: an empty name on any band gets code
            // 2 here, and a non-empty name that fails IsSSIDName gets code 1 below.
            if (string.IsNullOrEmpty(_child_GuestNetwork_2G.tbx_PELRAVELRouter_MainPage_GuestNetwork_NameSSID.Text) ||
                    string.IsNullOrEmpty(_child_GuestNetwork_5G.tbx_PELRAVELRouter_MainPage_GuestNetwork_NameSSID.Text) ||
                    string.IsNullOrEmpty(_child_GuestNetwork_6G.tbx_PELRAVELRouter_MainPage_GuestNetwork_NameSSID.Text))
            {
                InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_WirelessNetworkNameSSID").ToString(), 2);
                return;
            }
            else if (!IsSSIDName(_child_GuestNetwork_2G.tbx_PELRAVELRouter_MainPage_GuestNetwork_NameSSID.Text)
                || !IsSSIDName(_child_GuestNetwork_5G.tbx_PELRAVELRouter_MainPage_GuestNetwork_NameSSID.Text)
                || !IsSSIDName(_child_GuestNetwork_6G.tbx_PELRAVELRouter_MainPage_GuestNetwork_NameSSID.Text))
            {
                InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_WirelessNetworkNameSSID").ToString(), 1);
                return;
            }
            //2.4G
            if (_child_GuestNetwork_2G.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.SelectedIndex != 0)
            {
                if (string.IsNullOrEmpty(_child_GuestNetwork_2G.pbx_PELRAVELRouter_MainPage_GuestNetwork_Pre_Shared_Key.Password))
                {
                    InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey").ToString(), 2);
                    return;
                }
                else if (!IsPreSharedKey(_child_GuestNetwork_2G.pbx_PELRAVELRouter_MainPage_GuestNetwork_Pre_Shared_Key.Password))
                {
                    InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey").ToString(), 1);
                    return;
                }

                // The interval must parse as an int and be at least 60. For example "45" fails and
                // so does "abc" or an empty field, each with code 3 and "60" as the extra
                // argument; "60" and "3600" pass.
                if (string.IsNullOrEmpty(_child_GuestNetwork_2G.tbx_PELRAVELRouter_MainPage_GuestNetwork_Key_Update_Interval.Text) ||
                    !int.TryParse(_child_GuestNetwork_2G.tbx_PELRAVELRouter_MainPage_GuestNetwork_Key_Update_Interval.Text, out int iKeyInterval2G) || iKeyInterval2G < 60)
                {
                    InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval").ToString(), 3, "60");
                    return;
                }
            }
            //5G
            if (_child_GuestNetwork_5G.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.SelectedIndex != 0)
            {
                if (string.IsNullOrEmpty(_child_GuestNetwork_5G.pbx_PELRAVELRouter_MainPage_GuestNetwork_Pre_Shared_Key.Password))
                {
                    InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey").ToString(), 2);
                    return;
                }
                else if (!IsPreSharedKey(_child_GuestNetwork_5G.pbx_PELRAVELRouter_MainPage_GuestNetwork_Pre_Shared_Key.Password))
                {
                    InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey").ToString(), 1);
                    return;
                }

                if (string.IsNullOrEmpty(_child_GuestNetwork_5G.tbx_PELRAVELRouter_MainPage_GuestNetwork_Key_Update_Interval.Text) ||
                    !int.TryParse(_child_GuestNetwork_5G.tbx_PELRAVELRouter_MainPage_GuestNetwork_Key_Update_Interval.Text, out int iKeyInterval5G) || iKeyInterval5G < 60)
                {
                    InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval").ToString(), 3, "60");
                    return;
                }
            }

            //6G
            if (_child_GuestNetwork_6G.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.SelectedIndex != 0)
            {
                if (string.IsNullOrEmpty(_child_GuestNetwork_6G.pbx_PELRAVELRouter_MainPage_GuestNetwork_Pre_Shared_Key.Password))
                {
                    InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey").ToString(), 2);
                    return;
                }
                else if (!IsPreSharedKey(_child_GuestNetwork_6G.pbx_PELRAVELRouter_MainPage_GuestNetwork_Pre_Shared_Key.Password))
                {
                    InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey").ToString(), 1);
                    return;
                }

                if (string.IsNullOrEmpty(_child_GuestNetwork_6G.tbx_PELRAVELRouter_MainPage_GuestNetwork_Key_Update_Interval.Text) ||
                    !int.TryParse(_child_GuestNetwork_6G.tbx_PELRAVELRouter_MainPage_GuestNetwork_Key_Update_Interval.Text, out int iKeyInterval6G) || iKeyInterval6G < 60)
                {
                    InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval").ToString(), 3, "60");
                    return;
                }
            }
            // Reached only after every band passes, so the save request never starts with a
            // known-invalid field.
            API_Query_Loading("Bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save");
        }

        #region 2.4G
        //--2.4G SECURITY MODE SELECT--
        private void cb_PELRAVELRouter_MainPage_Content_GuestNetwork_24_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        // Pre-Shared Key input
        private void tbx_PELRAVELRouter_MainPage_GuestNetwork_24_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {
           
        }

        // Pre-Shared Key hidden
        private void bt_PELRAVELRouter_MainPage_GuestNetwork_24_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {
           
        }

        private void bt_PELRAVELRouter_MainPage_GuestNetwork_24_Pre_Shared_Key_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            
        }

        // TKIP-AES GROUP radio button
        private void bt_PELRAVELRouter_MainPage_Content_GuestNetwork_24_TKIP_Checked(object sender, RoutedEventArgs e)
        {
           
        }

        private void bt_PELRAVELRouter_MainPage_Content_GuestNetwork_24_TKIP_Unchecked(object sender, RoutedEventArgs e)
        {
            
        }
        #endregion

        #region 5G

        //--5G SECURITY MODE SELECT--
        private void cb_PELRAVELRouter_MainPage_Content_GuestNetwork_5_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        // Pre-Shared Key input
        private void tbx_PELRAVELRouter_MainPage_GuestNetwork_5_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {
            
        }

        // Pre-Shared Key hidden
        private void bt_PELRAVELRouter_MainPage_GuestNetwork_5_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {
           
        }

        private void bt_PELRAVELRouter_MainPage_GuestNetwork_5_Pre_Shared_Key_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            
        }

        // TKIP-AES GROUP radio button
        private void bt_PELRAVELRouter_MainPage_Content_GuestNetwork_5_TKIP_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void bt_PELRAVELRouter_MainPage_Content_GuestNetwork_5_TKIP_Unchecked(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        #region 6G

        //--6G SECURITY MODE SELECT--
        private void cb_PELRAVELRouter_MainPage_Content_GuestNetwork_6_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        // Pre-Shared Key input
        private void tbx_PELRAVELRouter_MainPage_GuestNetwork_6_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {
            
        }

        // Pre-Shared Key hidden
        private void bt_PELRAVELRouter_MainPage_GuestNetwork_6_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            
        }

        private void bt_PELRAVELRouter_MainPage_GuestNetwork_6_Pre_Shared_Key_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            
        }
        #endregion

        #region Band select
        /// <summary>
        /// SelectionChanged can fire while items are loading or before the XAML fields exist, hence
        /// the null and Items.Count guards. Indexes 0, 1 and 2 show the 2.4G, 5G and 6G panel and
        /// hide the other two; any other index, including -1, changes nothing.
        /// </summary>
        private void cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band != null && cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band.Items.Count > 0)
            {
                if (cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band.SelectedIndex == 0)
                {
                    if (_child_GuestNetwork_2G != null)
                    {
                        _child_GuestNetwork_2G.Visibility = Visibility.Visible;
                        // A collapsed item grid in the selected panel means that band has no
                        // settings to edit. The radio-off overlay is shown and Save is disabled,
                        // so Save's state always follows the band last selected.
                        if (_child_GuestNetwork_2G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility==Visibility.Collapsed)
                        {
                            gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off.Visibility = Visibility.Visible;
                            bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = false;
                        }
                        else
                        {
                            gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off.Visibility = Visibility.Collapsed;
                            bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = true;
                        }
                        
                    }
                    if (_child_GuestNetwork_5G != null)
                    {
                        _child_GuestNetwork_5G.Visibility = Visibility.Collapsed;
                    }
                    if (_child_GuestNetwork_6G != null)
                    {
                        _child_GuestNetwork_6G.Visibility = Visibility.Collapsed;
                    }
                }
                else if (cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band.SelectedIndex == 1)
                {
                    if (_child_GuestNetwork_2G != null)
                    {
                        _child_GuestNetwork_2G.Visibility = Visibility.Collapsed;
                    }
                    if (_child_GuestNetwork_5G != null)
                    {
                        _child_GuestNetwork_5G.Visibility = Visibility.Visible;
                        // Same overlay and Save rule, applied to the 5G panel.
                        if (_child_GuestNetwork_5G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility == Visibility.Collapsed)
                        {
                            gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off.Visibility = Visibility.Visible;
                            bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = false;
                        }
                        else
                        {
                            gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off.Visibility = Visibility.Collapsed;
                            bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = true;
                        }
                    }
                    if (_child_GuestNetwork_6G != null)
                    {
                        _child_GuestNetwork_6G.Visibility = Visibility.Collapsed;
                    }
                }
                else if (cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Bandselect_Band.SelectedIndex == 2)
                {
                    if (_child_GuestNetwork_2G != null)
                    {
                        _child_GuestNetwork_2G.Visibility = Visibility.Collapsed;
                    }
                    if (_child_GuestNetwork_5G != null)
                    {
                        _child_GuestNetwork_5G.Visibility = Visibility.Collapsed;
                    }
                    if (_child_GuestNetwork_6G != null)
                    {
                        _child_GuestNetwork_6G.Visibility = Visibility.Visible;
                        // Same overlay and Save rule, applied to the 6G panel.
                        if (_child_GuestNetwork_6G.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_item.Visibility == Visibility.Collapsed)
                        {
                            gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off.Visibility = Visibility.Visible;
                            bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = false;
                        }
                        else
                        {
                            gr_PELRAVELRouter_MainPage_Content_GuestNetwork_Radio_off.Visibility = Visibility.Collapsed;
                            bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = true;
                        }
                    }
                }
            }
        }
        #endregion

        #region Event
        /// <summary>
        /// The checkbox, text and combo handlers below set only the flag for their own band. This
        /// file only ever sets these flags to true.
        /// </summary>
        private void ch_PELRAVELRouter_Content_GuestNetwork_2G_Setting_Update_Checked(object sender, RoutedEventArgs e)
        {
            if (sender!=null)
            {
                bGuestNetwork2GUpdate = true;
            }
        }
        private void ch_PELRAVELRouter_Content_GuestNetwork_5G_Setting_Update_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                bGuestNetwork5GUpdate = true;
            }
        }
        private void ch_PELRAVELRouter_Content_GuestNetwork_6G_Setting_Update_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                bGuestNetwork6GUpdate = true;
            }
        }

        /// <summary>
        /// Any text change marks the 2.4G settings as edited, including changes made by code,
        /// because TextChanged does not distinguish user input.
        /// </summary>
        private void Tbx_PELRAVELRouter_Content_GuestNetwork_2G_Setting_Update_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != null)
            {
                bGuestNetwork2GUpdate = true;
            }
        }
        private void Tbx_PELRAVELRouter_Content_GuestNetwork_5G_Setting_Update_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != null)
            {
                bGuestNetwork5GUpdate = true;
            }
        }
        private void Tbx_PELRAVELRouter_Content_GuestNetwork_6G_Setting_Update_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != null)
            {
                bGuestNetwork6GUpdate = true;
            }
        }

        /// <summary>
        /// A selection change in the 2.4G radio combo box also marks that band as edited, including
        /// one made while the form is filled in.
        /// </summary>
        private void cb_PELRAVELRouter_Content_GuestNetwork_2G_Setting_Radio_Auto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender != null)
            {
                bGuestNetwork2GUpdate = true;
            }
        }

        private void cb_PELRAVELRouter_Content_GuestNetwork_5G_Setting_Radio_Auto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender != null)
            {
                bGuestNetwork5GUpdate = true;
            }
        }

        private void cb_PELRAVELRouter_Content_GuestNetwork_6G_Setting_Radio_Auto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender != null)
            {
                bGuestNetwork6GUpdate = true;
            }
        }

        #endregion
        #endregion

        #region GameBoost
        private void Ch_PELRAVELRouter_MainPage_Content_GameBoost_On_Checked(object sender, RoutedEventArgs e)
        {
           
        }

        private void Ch_PELRAVELRouter_MainPage_Content_GameBoost_Off_Checked(object sender, RoutedEventArgs e)
        {
           
        }




        #endregion
        #endregion

        /// <summary>
        /// Opens the chosen hive in the given registry view, 32-bit by default, so on a 64-bit
        /// system the redirected 32-bit view is read unless Registry64 is passed.
        /// </summary>
        public static object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                var valueResult = RegistryKey.OpenBaseKey(hKey, hKeyView);
                // The subkey is opened read-only. A missing subkey leaves null and the method
                // falls through to return null.
                valueResult = valueResult.OpenSubKey(sRegPath, false);
                // GetValue with a null default returns null when the value name is absent, so
                // callers get null for a missing key, a missing value and any exception alike.
                if (valueResult != null)
                    return valueResult.GetValue(sValueName, null);
            }
            catch (Exception)
            {
            }

            return null;
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging moves whichever application window is currently active, not necessarily the
            // one containing this control; if none is active, nothing happens.
            var window = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            window?.DragMove();
        }

        #region REGEX
        /// <summary>
        /// Accepts a non-blank name that neither starts nor ends with whitespace and is made only
        /// of printable ASCII, space through tilde. For example "My Home" passes, while " Home" and
        /// "Home " fail. Length is not limited here.
        /// </summary>
        public bool IsSSIDName(string username)
        {
            //for SSID name
            //not allow start and end with space
            if (!string.IsNullOrEmpty(username)
                && !string.IsNullOrWhiteSpace(username)
                && !Char.IsWhiteSpace(username[0])
                && !Char.IsWhiteSpace(username[username.Length - 1])
                && Regex.IsMatch(username, "^[\x20-\x7E]+$"))
                return true;
            // Reached for null, empty or whitespace-only input, an edge space, or any character
            // outside printable ASCII such as an accented letter.
            return false;
        }

        /// <summary>
        /// The pattern needs at least two characters. The first may be any character except '-' or
        /// '_', and the rest must be letters, digits, '-' or '_'. For example "ab-1" passes, while
        /// "_ab" and "a" fail. Because the first character is not limited to letters and digits,
        /// "#ab" also passes.
        /// </summary>
        public bool IsAccountName(string username)
        {//for account name
            //not allow start and end with space
            if (!string.IsNullOrEmpty(username)
                && !string.IsNullOrWhiteSpace(username)
                && !Char.IsWhiteSpace(username[0])
                && !Char.IsWhiteSpace(username[username.Length - 1])
                && Regex.IsMatch(username, "^[^-_]{1}[A-Za-z0-9-_]+$"))
                return true;
            return false;
        }

        /// <summary>
        /// Accepts two forms once the key has at least 8 characters: exactly 64 lowercase hex
        /// digits, or 8 to 63 printable ASCII characters. For example "password" passes and a
        /// 64-character lowercase hex string passes. The same string with uppercase hex fails, and
        /// any key longer than 64 characters fails. Unlike IsSSIDName, leading and trailing spaces
        /// are allowed.
        /// </summary>
        public bool IsPreSharedKey(string username)// for pre-shared key
        {
            Regex rBlank = new Regex(@"^[^ ]$");
            //for pre-shared key
            if (!string.IsNullOrEmpty(username)
                && !string.IsNullOrWhiteSpace(username)
                && username.Length >= 8)
            {
                // At length 64 only the hex form is accepted; a 64-character passphrase that is
                // not lowercase hex reaches the final return false.
                if (username.Length == 64 && Regex.IsMatch(username, "^[0-9a-f]+$"))
                {
                    return true;
                }
                else if (username.Length < 64 && Regex.IsMatch(username, "^[\x20-\x7E]{1,63}$"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Accepts any non-blank string of printable ASCII, with spaces allowed anywhere, including
        /// at the ends.
        /// </summary>
        public bool IsASCII(string _Str)// for SSID / Pre-Shared Key
        {
            Regex rBlank = new Regex(@"^[^ ]$");
            //for SSID name / pre-shared key
            if (!string.IsNullOrEmpty(_Str)
                && !string.IsNullOrWhiteSpace(_Str)
                && Regex.IsMatch(_Str, "^[\x20-\x7E]+$"))
                return true;
            return false;
        }

        /// <summary>
        /// Applies the same checks as IsSSIDName: printable ASCII only, not blank, and no
        /// whitespace at either end.
        /// </summary>
        public bool IsASCIIwithFirstLastUnSpace(string _Str)// for SSID / Pre-Shared Key
        {
            Regex rBlank = new Regex(@"^[^ ]$");
            //for SSID name / pre-shared key
            //not allow start and end with space
            if (!string.IsNullOrEmpty(_Str)
                && !string.IsNullOrWhiteSpace(_Str)
                && !Char.IsWhiteSpace(_Str[0])
                && !Char.IsWhiteSpace(_Str[_Str.Length - 1])
                && Regex.IsMatch(_Str, "^[\x20-\x7E]+$"))
                return true;
            return false;
        }

        /// <summary>
        /// Ex. "08:30" or "09:40", So the parameter must be string
        /// </summary>
        /// <param name="_Str"></param>
        /// <returns></returns>
        public bool IsTime(string _Str)
        {
            //for Time visibility
            if (!string.IsNullOrEmpty(_Str)
                && !string.IsNullOrWhiteSpace(_Str)
                && Regex.IsMatch(_Str, @"[0-2][0-9]:[0-5][0-9]"))
            {
                return true;
            }
            return false;
        }

        public bool IsIPAddress(string sIP)
        {
            //IP regex checke, like "192.168.3.1"
            if (!string.IsNullOrEmpty(sIP)
                && !string.IsNullOrWhiteSpace(sIP)
                && Regex.IsMatch(sIP, @"^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// MAC check, with 17 characters, separated by '/', whitespace or ':'
        /// </summary>
        /// <returns></returns>
        public bool IsMACAddress(string sMAC)
        {
            //MAC value checke, like "00:11:22:33:44:55"
            if (!string.IsNullOrEmpty(sMAC)
                && !string.IsNullOrWhiteSpace(sMAC)
                && sMAC.Length==17 //provisional requirement
                && Regex.IsMatch(sMAC, @"^([0-9a-fA-F]{2})(([/\s:][0-9a-fA-F]{2}){5})$"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only Interger and more than number-Zero(0)
        /// </summary>
        /// <returns></returns>
        public bool IsNumerical(string sNM, int max = 0, int min = 0)
        {
            if (!string.IsNullOrEmpty(sNM)
                && !string.IsNullOrWhiteSpace(sNM)
                && Regex.IsMatch(sNM, @"^[0-9]*[1-9][0-9]*$"))
            {
                try
                {
                    // A value too large for int makes Convert.ToInt32 throw OverflowException,
                    // which the empty catch turns into false.
                    int nChangeValue = Convert.ToInt32(sNM);
                    // The range applies only when max or min is non-zero, and both ends are
                    // inclusive. For example ("15", 20, 10) passes and ("25", 20, 10) fails. With
                    // min set and max left at 0, no positive value can pass.
                    if (max != 0 || min != 0)
                    {
                        if (nChangeValue <= max && nChangeValue >= min)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                catch (Exception)
                {

                }

            }
            return false;
        }

        /// <summary>
        /// Only Interger and Negative
        /// </summary>
        /// <returns></returns>
        public bool IsNumericalNegative(string sNM, int max = 0, int min = 0)
        {
            if (!string.IsNullOrEmpty(sNM)
                && !string.IsNullOrWhiteSpace(sNM)
                && Regex.IsMatch(sNM, @"^-[0-9]*[1-9][0-9]*$"))
            {
                // There is no try here, so a value below int.MinValue makes Convert.ToInt32 throw
                // OverflowException out of this method, unlike IsNumerical.
                int nChangeValue = Convert.ToInt32(sNM);
                if (max != 0 || min != 0)
                {
                    if (nChangeValue >= max && nChangeValue <= min)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs all three password rules, not stopping at the first failure, and only makes the
        /// TextBlock of each failed rule visible. It never hides them, so the caller must reset
        /// them before calling again. The method returns nothing; the result shows only in the UI.
        /// </summary>
        public void PW_allRule_Pass(string sPW, string sID, TextBlock tbRule1, TextBlock tbRule2, TextBlock tbRule3, Grid grRuleUI = null)
        {
            bool bfinalCheck = true;
            // Uses an ordinal string comparison, so a password differing from the ID only in
            // letter case does not trigger rule 3.
            if (sPW == sID)
            {
                tbRule3.Visibility = Visibility.Visible;
                bfinalCheck = false;
            }

            // Rule 1 is shown whenever IsPWincludeNumCapitalLowSpecialChar returns false for the
            // password.
            if (!IsPWincludeNumCapitalLowSpecialChar(sPW))
            {
                tbRule1.Visibility = Visibility.Visible;
                bfinalCheck = false;
            }

            // Rule 2 is shown when IsDuplicateChar returns false, which is the opposite sense from
            // what its name suggests, so its return value must be read that way.
            if (!IsDuplicateChar(sPW))
            {
                tbRule2.Visibility = Visibility.Visible;
                bfinalCheck = false;
            }

            // The optional grid that holds the rule texts is shown only when at least one rule
            // failed and a grid was passed in.
            if (!bfinalCheck && grRuleUI != null)
            {
                grRuleUI.Visibility = Visibility.Visible;
            }
        }
        #endregion
    }
}
