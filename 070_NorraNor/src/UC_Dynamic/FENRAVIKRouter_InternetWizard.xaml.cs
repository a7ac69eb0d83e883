/*
 * Runs a multi-page router setup wizard inside a WPF UserControl: a Create Account page, a WAN
 * connection-type chooser, one detail page for each of five connection types, a wireless page and
 * a summary page. Each page is a Grid, and the Back and Next handlers move between pages by
 * switching Grid Visibility. Next handlers check the visible inputs with the host window's
 * validators, report the first failure through InvalidMessageShow and stop there. Steps that leave
 * this control (account done, reconnect, back from the type chooser, apply) go to
 * MainWindow.API_Query_Loading by string key. The checked connection-type radio is the shared
 * state that decides which detail page Next, Back and the summary use.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Dynamic
{
    /// <summary>
    /// FENRAVIKRouter_InternetWizard.xaml 的互動邏輯
    /// </summary>
    public partial class FENRAVIKRouter_InternetWizard : UserControl
    {
        /// <summary>
        /// Host window that supplies every validator used here (IsIPAddress, IsASCII,
        /// IsAccountName, IsMACAddress, IsSSIDName, IsPreSharedKey), the error popup, the model
        /// string and API_Query_Loading. Almost every handler dereferences it, so it must be
        /// non-null.
        /// </summary>
        public NorraNor_MainWindow MainWindow;

        /// <summary>
        /// Read only by the wireless page's Next handler. When true, the summary also shows the
        /// account name and password typed on the Create Account page; when false, that block is
        /// hidden. No code in this control sets it, so the owner must set it before the user
        /// reaches the wireless page.
        /// </summary>
        public bool bWizard;

        /// <summary>
        /// Codes that are cast to int and passed as the second argument of
        /// MainWindow.InvalidMessageShow. In this control only Invalid and Blank are sent. The
        /// receiver gets the raw number, so renumbering a member changes what it is sent.
        /// </summary>
        public enum MsgStatus
        {
            None            = 0,
            Invalid         = 1,
            Blank           = 2,
            ValueMustOver   = 3,
            CountMax        = 4,
            TwoLine         = 98,
            Other           = 99
        }

        /// <summary>
        /// MainWindow is stored before InitializeComponent, so it is already set if an event raised
        /// while the XAML loads reaches a handler.
        /// </summary>
        public FENRAVIKRouter_InternetWizard(NorraNor_MainWindow _MainWindow)
        {
            MainWindow = _MainWindow;
            InitializeComponent();
        }

        /// <summary>
        /// Resets every wizard field to its starting state. Wi-Fi names are prefilled rather than
        /// cleared, so a user who accepts them still passes the SSID checks on the wireless page;
        /// keys are cleared and must be chosen. Show/hide toggles are unchecked again so each
        /// PasswordBox is the visible editor.
        /// </summary>
        public void Internet_Wizard_Init()
        {
            // The PasswordBox is cleared, then its reveal text box, and only then is the toggle
            // unchecked. The Unchecked handler copies the text box into the PasswordBox, so
            // clearing the text box first keeps an old password from being copied back.
            pbx_PELRAVELRouter_InternetWizard_Password.Password = "";
            tbx_PELRAVELRouter_InternetWizard_Password.Text = "";
            bt_PELRAVELRouter_InternetWizard_hide_password.IsChecked = false;
            pbx_PELRAVELRouter_InternetWizard_Password_Verify.Password = "";
            tbx_PELRAVELRouter_InternetWizard_Password_Verify.Text = "";
            bt_PELRAVELRouter_InternetWizard_hide_password_verify.IsChecked = false;

            tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_Host_Name.Text = "";
            tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_0.Text = "";
            tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_1.Text = "";
            tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_2.Text = "";
            tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_3.Text = "";
            tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_4.Text = "";
            tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_5.Text = "";

            tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_IP.Text = "";
            tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_Subnet_Mask.Text = "";
            tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_Gateway.Text = "";
            tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_DNS_1.Text = "";
            tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_DNS_2.Text = "";

            // The PPPoE toggle is unchecked before its PasswordBox is cleared. Whatever the
            // Unchecked handler copies in from the reveal text box is then overwritten by the
            // empty string on the next line.
            tbx_PELRAVELRouter_InternetWizard_PPPoE_UserName.Text = "";
            bt_PELRAVELRouter_InternetWizard_PPPoE_Password_Hidden.IsChecked = false;
            pbx_PELRAVELRouter_InternetWizard_PPPoE_Password.Password = "";

            // If this radio was unchecked, setting it raises its Checked handler, which clears and
            // disables the PPTP own-IP, mask and gateway boxes. The L2TP block below relies on the
            // same behaviour.
            ch_PELRAVELRouter_InternetWizard_PPTP_DynamicIP.IsChecked = true;
            tbx_PELRAVELRouter_InternetWizard_PPTP_My_IP.Text = "";
            tbx_PELRAVELRouter_InternetWizard_PPTP_Subnet_Mask.Text = "";
            tbx_PELRAVELRouter_InternetWizard_PPTP_Gateway.Text = "";
            tbx_PELRAVELRouter_InternetWizard_PPTP_ServerIP.Text = "";
            tbx_PELRAVELRouter_InternetWizard_PPTP_Account.Text = "";
            bt_PELRAVELRouter_InternetWizard_PPTP_Password_Hidden.IsChecked = false;
            pbx_PELRAVELRouter_InternetWizard_PPTP_Password.Password = "";

            ch_PELRAVELRouter_InternetWizard_L2TP_DynamicIP.IsChecked = true;
            tbx_PELRAVELRouter_InternetWizard_L2TP_My_IP.Text = "";
            tbx_PELRAVELRouter_InternetWizard_L2TP_Subnet_Mask.Text = "";
            tbx_PELRAVELRouter_InternetWizard_L2TP_Gateway.Text = "";
            tbx_PELRAVELRouter_InternetWizard_L2TP_ServerIP.Text = "";
            tbx_PELRAVELRouter_InternetWizard_L2TP_Account.Text = "";
            bt_PELRAVELRouter_InternetWizard_L2TP_Password_Hidden.IsChecked = false;
            pbx_PELRAVELRouter_InternetWizard_L2TP_Password.Password = "";

            bt_PELRAVELRouter_InternetWizard_Wireless_Setting_24_ON.IsChecked = true;
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_24G.Text = "PELRAVEL_24_00";
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Password = "";
            
            bt_PELRAVELRouter_InternetWizard_Wireless_Setting_5G_ON.IsChecked = true;
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_5G.Text = "PELRAVEL_5_00";
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Password = "";
            
            bt_PELRAVELRouter_InternetWizard_Wireless_Setting_6G_ON.IsChecked = true;
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_6G.Text = "PELRAVEL_6_00";
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Password = "";

            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_Smart.Text = "PELRAVEL_00";
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Password = "";

            bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G_Hidden.IsChecked = false;
            bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G_Hidden.IsChecked = false;
            bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G_Hidden.IsChecked = false;
            bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart_Hidden.IsChecked = false;

            // The third band's labels depend on the model string. "GRAXE66" names it 6 GHz, and
            // "GRAX66" names it 5 GHz-2 with a different resource for the summary title. Any other
            // model leaves these three text blocks as the XAML or an earlier call set them.
            if (MainWindow.sModel == "GRAXE66")
            {
                tb_PELRAVELRouter_InternetWizard_Summary_6_title.Text = FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless6").ToString();
                // The wireless-page title and the summary type label get literal text. Only the
                // summary title is looked up from resources.
                tb__PELRAVELRouter_InternetWizard_Wireless_Setting_6G_title.Text = "6 GHz";
                tb_PELRAVELRouter_InternetWizard_Summary_6_type.Text = "6 GHz";
            }
            else if(MainWindow.sModel== "GRAX66")
            {
                tb_PELRAVELRouter_InternetWizard_Summary_6_title.Text = FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless5_2").ToString();
                tb__PELRAVELRouter_InternetWizard_Wireless_Setting_6G_title.Text = "5 GHz-2";
                tb_PELRAVELRouter_InternetWizard_Summary_6_type.Text = "5 GHz-2";
            }
        }

        #region CreateAccount
        /// <summary>
        /// Checks the account fields in a fixed order and stops at the first failure. The order is:
        /// username non-empty, no leading whitespace, no trailing whitespace, accepted by
        /// IsAccountName, password non-empty, confirmation non-empty, then password equals
        /// confirmation. Only when every check passes does the page close.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Create_Account_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Username.Text))
            {
                MainWindow.InvalidMessageShow(FindResource("STR_tbx_PELRAVELRouter_InternetWizard_Username").ToString());
                return;
            }
            // The empty case already returned above, so the null test here always passes and index
            // 0 is in range. For example, " admin" stops here and "admin " stops at the next
            // check.
            if (!string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Username.Text) && char.IsWhiteSpace(tbx_PELRAVELRouter_InternetWizard_Username.Text, 0))
            {
                MainWindow.InvalidMessageShow(FindResource("STR_tbx_PELRAVELRouter_InternetWizard_Username").ToString());
                return;
            }
            // Text.Length - 1 is the last character. The string is known to be non-empty at this
            // point, so the index is at least 0.
            if (!string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Username.Text) && char.IsWhiteSpace(tbx_PELRAVELRouter_InternetWizard_Username.Text, tbx_PELRAVELRouter_InternetWizard_Username.Text.Length - 1))
            {
                MainWindow.InvalidMessageShow(FindResource("STR_tbx_PELRAVELRouter_InternetWizard_Username").ToString());
                return;
            }
            // Unlike the whitespace checks, this failure uses the three-argument form with
            // MsgStatus.Invalid and a different resource key for the message.
            if (!MainWindow.IsAccountName(tbx_PELRAVELRouter_InternetWizard_Username.Text))
            {
                MainWindow.InvalidMessageShow(FindResource("STR_Username").ToString(), (int)MsgStatus.Invalid, "");
                return;
            }
            // The checks read the PasswordBox, not the reveal text box. The LostFocus handlers
            // push revealed edits into the PasswordBox, so a value typed while revealed counts
            // once focus has left the text box.
            if (string.IsNullOrEmpty(pbx_PELRAVELRouter_InternetWizard_Password.Password))
            {
                MainWindow.InvalidMessageShow(FindResource("STR_tbx_PELRAVELRouter_InternetWizard_Password").ToString());
                return;
            }
            if (string.IsNullOrEmpty(pbx_PELRAVELRouter_InternetWizard_Password_Verify.Password))
            {
                MainWindow.InvalidMessageShow(FindResource("STR_tbx_PELRAVELRouter_InternetWizard_Password_Verify").ToString());
                return;
            }
            // Both values are already known to be non-empty, so this ordinal string comparison
            // only has to catch a real mismatch. For example, "abc1" against "abc2" shows the
            // confirmation message.
            if (pbx_PELRAVELRouter_InternetWizard_Password.Password != pbx_PELRAVELRouter_InternetWizard_Password_Verify.Password)
            {
                MainWindow.InvalidMessageShow(FindResource("STR_tbx_PELRAVELRouter_InternetWizard_Password_Verify").ToString());
                return;
            }
            // The account page is hidden here. The next step is chosen by API_Query_Loading from
            // the key, and it is the same key the Reconnect button sends, so both paths continue
            // the same way.
            gr_PELRAVELRouter_InternetWizard_Create_Account.Visibility = Visibility.Hidden;
            MainWindow.API_Query_Loading("Bt_PELRAVELRouter_InternetWizard_Reconnect_reconnect");
        }

        /// <summary>
        /// Sends the same key as a successful account creation, so a reconnect repeats the work
        /// that follows account creation without rechecking the account fields.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Reconnect_reconnect_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.API_Query_Loading("Bt_PELRAVELRouter_InternetWizard_Reconnect_reconnect");
        }

        #endregion CreateAccount

        #region Wanager

        #region Set WAN

        /// <summary>
        /// Only hides the type chooser. What shows next is decided by MainWindow from the key, not
        /// by this control.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Connection_Type_Back_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Hidden;
            MainWindow.API_Query_Loading("Bt_PELRAVELRouter_InternetWizard_Connection_Type_Back");
        }

        /// <summary>
        /// Moves from the type chooser to the detail page of the checked connection type. Nothing
        /// here validates input, because each detail page is checked by its own Next.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Connection_Type_Next_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Hidden;
            // The radios are tested in the order DHCP, static, PPPoE, PPTP, L2TP, and only the
            // first checked one opens a page. If none is checked, the chooser is still hidden and
            // no page is shown.
            if (ch_PELRAVELRouter_InternetWizard_Connection_Type_Obtain_IP.IsChecked.Value)
            {
                gr_PELRAVELRouter_InternetWizard_Dynamic_IP.Visibility = Visibility.Visible;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_Fixed_IP.IsChecked.Value)
            {
                gr_PELRAVELRouter_InternetWizard_Fixed_IP.Visibility = Visibility.Visible;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE.IsChecked.Value)
            {
                gr_PELRAVELRouter_InternetWizard_PPPoE.Visibility = Visibility.Visible;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_PPTP.IsChecked.Value)
            {
                gr_PELRAVELRouter_InternetWizard_PPTP.Visibility = Visibility.Visible;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_L2TP.IsChecked.Value)
            {
                gr_PELRAVELRouter_InternetWizard_L2TP.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Hides all five detail pages instead of tracking which one is open, so it works from any
        /// of them. Values already typed stay in their boxes.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Set_WAN_Back_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Visible;
            gr_PELRAVELRouter_InternetWizard_Dynamic_IP.Visibility = Visibility.Hidden;
            gr_PELRAVELRouter_InternetWizard_Fixed_IP.Visibility = Visibility.Hidden;
            gr_PELRAVELRouter_InternetWizard_PPPoE.Visibility = Visibility.Hidden;
            gr_PELRAVELRouter_InternetWizard_PPTP.Visibility = Visibility.Hidden;
            gr_PELRAVELRouter_InternetWizard_L2TP.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Validates only the detail page of the checked connection type, using the same radio
        /// order as the pages. Each check returns on the first failure, leaving the user on the
        /// current page with an error message. Only if every check for that type passes are the
        /// detail pages hidden and the wireless page shown.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Set_WAN_Next_Click(object sender, RoutedEventArgs e)
        {
            // Static WAN needs four valid addresses, checked in the order address, subnet mask,
            // gateway, primary DNS. Each uses IsIPAddress, including the mask, so the mask is
            // judged by the same rule as an address.
            if (ch_PELRAVELRouter_InternetWizard_Connection_Type_Fixed_IP.IsChecked.Value)
            {
                if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_IP.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_IP").ToString(), (int)MsgStatus.Invalid, "");
                    return;
                }
                if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_Subnet_Mask.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_Subnet_Mask").ToString(), (int)MsgStatus.Invalid, "");
                    return;
                }
                if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_Gateway.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_Gateway").ToString(), (int)MsgStatus.Invalid, "");
                    return;
                }
                if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_DNS_1.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_DNS_1").ToString(), (int)MsgStatus.Invalid, "");
                    return;
                }
                // Secondary DNS is optional. An empty box skips the check, and any other text must
                // pass IsIPAddress. For example, "" passes and "8.8.8" is handed to IsIPAddress.
                if (tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_DNS_2.Text != "" && !MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_DNS_2.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_DNS_2").ToString(), (int)MsgStatus.Invalid, "");
                    return;
                }
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE.IsChecked.Value)
            {
                // PPPoE name and password are judged only by IsASCII. A failure is reported with
                // MsgStatus.Blank rather than Invalid.
                if (!MainWindow.IsASCII(tbx_PELRAVELRouter_InternetWizard_PPPoE_UserName.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_User_Name").ToString(), (int)MsgStatus.Blank, "");
                    return;
                }
                if (!MainWindow.IsASCII(pbx_PELRAVELRouter_InternetWizard_PPPoE_Password.Password))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_Password").ToString(), (int)MsgStatus.Blank, "");
                    return;
                }
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_PPTP.IsChecked.Value)
            {
                // Own address, mask and gateway are checked only when the static radio is on. With
                // the dynamic radio on, they are skipped, and its Checked handler has already
                // cleared and disabled them.
                if (ch_PELRAVELRouter_InternetWizard_PPTP_StaticIP.IsChecked.Value)
                {
                    if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_PPTP_My_IP.Text))
                    {
                        MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_PPTP_My_IP").ToString(), (int)MsgStatus.Invalid, "");
                        return;
                    }
                    if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_PPTP_Subnet_Mask.Text))
                    {
                        MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_PPTP_Subnet_Mask").ToString(), (int)MsgStatus.Invalid, "");
                        return;
                    }
                    if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_PPTP_Gateway.Text))
                    {
                        MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_PPTP_Gateway").ToString(), (int)MsgStatus.Invalid, "");
                        return;
                    }
                }
                // The server address is required whichever PPTP addressing mode is chosen, and it
                // is checked after the optional static block.
                if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_PPTP_ServerIP.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_PPTP_ServerIP").ToString(), (int)MsgStatus.Invalid, "");
                    return;
                }
                // Account and password go through IsASCII and report MsgStatus.Blank on failure,
                // the same rule as PPPoE.
                if (!MainWindow.IsASCII(tbx_PELRAVELRouter_InternetWizard_PPTP_Account.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_PPTP_Account").ToString(), (int)MsgStatus.Blank, "");
                    return;
                }
                if (!MainWindow.IsASCII(pbx_PELRAVELRouter_InternetWizard_PPTP_Password.Password))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_PPTP_Password").ToString(), (int)MsgStatus.Blank, "");
                    return;
                }
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_L2TP.IsChecked.Value)
            {
                // Same rules and order as PPTP: static addresses only in static mode, then server
                // address, account and password.
                if (ch_PELRAVELRouter_InternetWizard_L2TP_StaticIP.IsChecked.Value)
                {
                    if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_L2TP_My_IP.Text))
                    {
                        MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_L2TP_My_IP").ToString(), (int)MsgStatus.Invalid, "");
                        return;
                    }
                    if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_L2TP_Subnet_Mask.Text))
                    {
                        MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_L2TP_Subnet_Mask").ToString(), (int)MsgStatus.Invalid, "");
                        return;
                    }
                    if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_L2TP_Gateway.Text))
                    {
                        MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_L2TP_Gateway").ToString(), (int)MsgStatus.Invalid, "");
                        return;
                    }
                }
                if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_L2TP_ServerIP.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_L2TP_ServerIP").ToString(), (int)MsgStatus.Invalid, "");
                    return;
                }
                if (!MainWindow.IsASCII(tbx_PELRAVELRouter_InternetWizard_L2TP_Account.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_L2TP_Account").ToString(), (int)MsgStatus.Blank, "");
                    return;
                }
                if (!MainWindow.IsASCII(pbx_PELRAVELRouter_InternetWizard_L2TP_Password.Password))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_L2TP_Password").ToString(), (int)MsgStatus.Blank, "");
                    return;
                }
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_Obtain_IP.IsChecked.Value)
            {
                // The MAC is optional. If all six boxes are empty the check is skipped; otherwise
                // the parts are joined with colons and passed to IsMACAddress. For example,
                // 00,1A,2B,3C,4D,5E becomes "00:1A:2B:3C:4D:5E", while only the first box filled
                // with "00" gives "00:::::".
                if (!(string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_0.Text) && string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_1.Text) && string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_2.Text) && string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_3.Text) && string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_4.Text) && string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_5.Text)) && !MainWindow.IsMACAddress(tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_0.Text + ":" + tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_1.Text + ":" + tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_2.Text + ":" + tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_3.Text + ":" + tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_4.Text + ":" + tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_5.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC").ToString(), (int)MsgStatus.Invalid, "");
                    return;
                }
                // Because an empty string is also null-or-whitespace, the condition in parentheses
                // is true only for null or empty text. So only an empty host name skips
                // IsAccountName; a name made only of spaces is still passed to it.
                if (!(string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_Host_Name.Text) && string.IsNullOrWhiteSpace(tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_Host_Name.Text)) && !MainWindow.IsAccountName(tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_Host_Name.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_Dynamic_IP_Host_Name").ToString(), (int)MsgStatus.Invalid, "");
                    return;
                }
            }
            // Hides every detail page so the wireless page replaces whichever one was open.
            gr_PELRAVELRouter_InternetWizard_Dynamic_IP.Visibility = Visibility.Hidden;
            gr_PELRAVELRouter_InternetWizard_Fixed_IP.Visibility = Visibility.Hidden;
            gr_PELRAVELRouter_InternetWizard_PPPoE.Visibility = Visibility.Hidden;
            gr_PELRAVELRouter_InternetWizard_PPTP.Visibility = Visibility.Hidden;
            gr_PELRAVELRouter_InternetWizard_L2TP.Visibility = Visibility.Hidden;
            gr_PELRAVELRouter_InternetWizard_Wireless_Setting.Visibility = Visibility.Visible;
        }

        #region PPPoE

        /// <summary>
        /// Reveals the PPPoE password by swapping the PasswordBox for the text box and copying the
        /// current value across, so the visible text matches what was typed.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_PPPoE_Password_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_InternetWizard_PPPoE_Password.Visibility = Visibility.Hidden;
            tbx_PELRAVELRouter_InternetWizard_PPPoE_Password.Visibility = Visibility.Visible;
            tbx_PELRAVELRouter_InternetWizard_PPPoE_Password.Text = pbx_PELRAVELRouter_InternetWizard_PPPoE_Password.Password;
        }

        /// <summary>
        /// Hides the password again, copying the text box value back so edits made while revealed
        /// are kept.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_PPPoE_Password_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            tbx_PELRAVELRouter_InternetWizard_PPPoE_Password.Visibility = Visibility.Hidden;
            pbx_PELRAVELRouter_InternetWizard_PPPoE_Password.Visibility = Visibility.Visible;
            pbx_PELRAVELRouter_InternetWizard_PPPoE_Password.Password = tbx_PELRAVELRouter_InternetWizard_PPPoE_Password.Text;
        }

        /// <summary>
        /// Keeps the PasswordBox current while the text box is visible. Validation and the summary
        /// read only PasswordBox.Password, so without this the revealed edits would be ignored
        /// until the toggle is unchecked.
        /// </summary>
        private void tbx_PELRAVELRouter_InternetWizard_PPPoE_Password_LostFocus(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_InternetWizard_PPPoE_Password.Password = tbx_PELRAVELRouter_InternetWizard_PPPoE_Password.Text;
        }

        #endregion PPPoE

        #region PPTP

        /// <summary>
        /// PPTP copy of the reveal pattern: hide the PasswordBox, show the text box, copy the value
        /// into it.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_PPTP_Password_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_InternetWizard_PPTP_Password.Visibility = Visibility.Hidden;
            tbx_PELRAVELRouter_InternetWizard_PPTP_Password.Visibility = Visibility.Visible;
            tbx_PELRAVELRouter_InternetWizard_PPTP_Password.Text = pbx_PELRAVELRouter_InternetWizard_PPTP_Password.Password;
        }

        /// <summary>
        /// Reverses the reveal and copies the text back into the PasswordBox, which stays the value
        /// the checks read.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_PPTP_Password_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            tbx_PELRAVELRouter_InternetWizard_PPTP_Password.Visibility = Visibility.Hidden;
            pbx_PELRAVELRouter_InternetWizard_PPTP_Password.Visibility = Visibility.Visible;
            pbx_PELRAVELRouter_InternetWizard_PPTP_Password.Password = tbx_PELRAVELRouter_InternetWizard_PPTP_Password.Text;
        }

        /// <summary>
        /// Pushes revealed PPTP edits into the PasswordBox when focus leaves the text box.
        /// </summary>
        private void tbx_PELRAVELRouter_InternetWizard_PPTP_Password_LostFocus(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_InternetWizard_PPTP_Password.Password = tbx_PELRAVELRouter_InternetWizard_PPTP_Password.Text;
        }

        #endregion PPTP

        #region L2TP

        /// <summary>
        /// L2TP copy of the reveal pattern, with the value copied into the text box as it becomes
        /// visible.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_L2TP_Password_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_InternetWizard_L2TP_Password.Visibility = Visibility.Hidden;
            tbx_PELRAVELRouter_InternetWizard_L2TP_Password.Visibility = Visibility.Visible;
            tbx_PELRAVELRouter_InternetWizard_L2TP_Password.Text = pbx_PELRAVELRouter_InternetWizard_L2TP_Password.Password;
        }

        /// <summary>
        /// Puts the PasswordBox back in view with the text box value copied in.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_L2TP_Password_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            tbx_PELRAVELRouter_InternetWizard_L2TP_Password.Visibility = Visibility.Hidden;
            pbx_PELRAVELRouter_InternetWizard_L2TP_Password.Visibility = Visibility.Visible;
            pbx_PELRAVELRouter_InternetWizard_L2TP_Password.Password = tbx_PELRAVELRouter_InternetWizard_L2TP_Password.Text;
        }

        /// <summary>
        /// Pushes revealed L2TP edits into the PasswordBox when focus leaves the text box.
        /// </summary>
        private void tbx_PELRAVELRouter_InternetWizard_L2TP_Password_LostFocus(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_InternetWizard_L2TP_Password.Password = tbx_PELRAVELRouter_InternetWizard_L2TP_Password.Text;
        }
        #endregion L2TP

        #endregion Set WAN

        #region Set Wireless

        /// <summary>
        /// Returns to the detail page of the checked connection type, using the same radio order as
        /// the forward navigation. If no radio is checked, the wireless page is hidden and nothing
        /// is shown.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Back_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_InternetWizard_Wireless_Setting.Visibility = Visibility.Hidden;
            if (ch_PELRAVELRouter_InternetWizard_Connection_Type_Obtain_IP.IsChecked.Value)
            {
                gr_PELRAVELRouter_InternetWizard_Dynamic_IP.Visibility = Visibility.Visible;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_Fixed_IP.IsChecked.Value)
            {
                gr_PELRAVELRouter_InternetWizard_Fixed_IP.Visibility = Visibility.Visible;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE.IsChecked.Value)
            {
                gr_PELRAVELRouter_InternetWizard_PPPoE.Visibility = Visibility.Visible;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_PPTP.IsChecked.Value)
            {
                gr_PELRAVELRouter_InternetWizard_PPTP.Visibility = Visibility.Visible;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_L2TP.IsChecked.Value)
            {
                gr_PELRAVELRouter_InternetWizard_L2TP.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Fills the summary page, validates the wireless inputs and then switches to the summary.
        /// The WAN part of the summary is written before the wireless checks run, so a failed check
        /// leaves those writes in place; the next successful pass overwrites them anyway. On any
        /// failure the method returns and the wireless page stays visible.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Next_Click(object sender, RoutedEventArgs e)
        {
            // Account details reach the summary only in wizard mode. The password is copied in
            // plain text into a TextBlock.
            if (bWizard)
            {
                gr_PELRAVELRouter_InternetWizard_Summary_SystemManagement.Visibility = Visibility.Visible;
                tb_PELRAVELRouter_InternetWizard_Summary_Username.Text = tbx_PELRAVELRouter_InternetWizard_Username.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_Password.Text = pbx_PELRAVELRouter_InternetWizard_Password.Password;
            }
            else
            {
                gr_PELRAVELRouter_InternetWizard_Summary_SystemManagement.Visibility = Visibility.Hidden;
            }

            // All four type-specific summary blocks are hidden first, so only the one for the
            // current type is visible afterwards, even after the user went back and changed the
            // type.
            gr_Summary_Wan_Type_Static.Visibility = Visibility.Hidden;
            gr_Summary_Wan_Type_PPTP.Visibility = Visibility.Hidden;
            gr_Summary_Wan_Type_L2TP.Visibility = Visibility.Hidden;
            gr_Summary_Wan_Type_PPPoe.Visibility = Visibility.Hidden;

            // Each type sets the summary border height together with the block it shows: DHCP
            // shows only the type name and uses 100, static shows three addresses and uses 400,
            // and PPPoE, PPTP and L2TP each show two credential lines and use 300.
            if (ch_PELRAVELRouter_InternetWizard_Connection_Type_Obtain_IP.IsChecked.Value)
            {
                br_PELRAVELRouter_InternetWizard_Summary_Wan.Height = 100;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_WanType.Text = FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP").ToString();
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_Fixed_IP.IsChecked.Value)
            {
                // The static summary copies address, mask and gateway straight from the detail
                // page, which the Set WAN check has already passed through IsIPAddress.
                br_PELRAVELRouter_InternetWizard_Summary_Wan.Height = 400;
                gr_Summary_Wan_Type_Static.Visibility = Visibility.Visible;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_WanType.Text = FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC").ToString();
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_IPAddress.Text = tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_IP.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_SubnetMask.Text = tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_Subnet_Mask.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_Gateway.Text = tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_Gateway.Text;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE.IsChecked.Value)
            {
                // PPPoE, PPTP and L2TP each copy the account name and the PasswordBox value. The
                // PasswordBox is current because each reveal text box writes into it on LostFocus.
                br_PELRAVELRouter_InternetWizard_Summary_Wan.Height = 300;
                gr_Summary_Wan_Type_PPPoe.Visibility = Visibility.Visible;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_WanType.Text = FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE").ToString();
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_Username.Text = tbx_PELRAVELRouter_InternetWizard_PPPoE_UserName.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_Password.Text = pbx_PELRAVELRouter_InternetWizard_PPPoE_Password.Password;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_PPTP.IsChecked.Value)
            {
                br_PELRAVELRouter_InternetWizard_Summary_Wan.Height = 300;
                gr_Summary_Wan_Type_PPTP.Visibility = Visibility.Visible;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_WanType.Text = FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP").ToString();
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_PPTPAccount.Text = tbx_PELRAVELRouter_InternetWizard_PPTP_Account.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_PPTPPassword.Text = pbx_PELRAVELRouter_InternetWizard_PPTP_Password.Password;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_L2TP.IsChecked.Value)
            {
                br_PELRAVELRouter_InternetWizard_Summary_Wan.Height = 300;
                gr_Summary_Wan_Type_L2TP.Visibility = Visibility.Visible;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_WanType.Text = FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP").ToString();
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_L2TPAccount.Text = tbx_PELRAVELRouter_InternetWizard_L2TP_Account.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_L2TPPassword.Text = pbx_PELRAVELRouter_InternetWizard_L2TP_Password.Password;
            }
            // With smart connect on, one shared SSID and key are checked, first for emptiness
            // (Blank), then by IsSSIDName or IsPreSharedKey (Invalid). Only then is the
            // single-SSID summary block shown.
            if (ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On.IsChecked == true)
            {
                if (string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_Smart.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID").ToString(), (int)MsgStatus.Blank, "");
                    return;
                }
                if (!MainWindow.IsSSIDName(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_Smart.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID").ToString(), (int)MsgStatus.Invalid, "");
                    return;
                }
                // The empty check comes before IsPreSharedKey, so an empty key gets the Blank
                // message rather than the Invalid one.
                if (string.IsNullOrEmpty(pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Password))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_Password").ToString(), (int)MsgStatus.Blank, "");
                    return;
                }
                if (!MainWindow.IsPreSharedKey(pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Password))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_Password").ToString(), (int)MsgStatus.Invalid, "");
                    return;
                }
                // Shows the smart-connect summary block and hides the per-band block, then copies
                // the shared SSID and key into it.
                gr_PELRAVELRouter_InternetWizard_Summary_SmartConnect_On.Visibility = Visibility.Visible;
                gr_PELRAVELRouter_InternetWizard_Summary_SmartConnect_Off.Visibility = Visibility.Hidden;
                tb_PELRAVELRouter_InternetWizard_Summary_SmartConnect_SSID.Text = tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_Smart.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_SmartConnect_Password.Text = pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Password;
            }
            // With smart connect off, each of the three bands must have a valid SSID and key,
            // whether or not that band's ON toggle is set. Bands are checked in the order 2.4 GHz,
            // 5 GHz, then the third band, stopping at the first failure.
            if (ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off.IsChecked == true)
            {
                if (string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_24G.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID").ToString(), (int)MsgStatus.Blank, "");
                    return;
                }
                if (!MainWindow.IsSSIDName(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_24G.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID").ToString(), (int)MsgStatus.Invalid, "");
                    return;
                }
                if (string.IsNullOrEmpty(pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Password))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_Password").ToString(), (int)MsgStatus.Blank, "");
                    return;
                }
                if (!MainWindow.IsPreSharedKey(pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Password))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_Password").ToString(), (int)MsgStatus.Invalid, "");
                    return;
                }

                // The 5 GHz band uses the same four checks and the same messages as 2.4 GHz, so
                // the message alone does not say which band failed.
                if (string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_5G.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID").ToString(), (int)MsgStatus.Blank, "");
                    return;
                }
                if (!MainWindow.IsSSIDName(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_5G.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID").ToString(), (int)MsgStatus.Invalid, "");
                    return;
                }
                if (string.IsNullOrEmpty(pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Password))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_Password").ToString(), (int)MsgStatus.Blank, "");
                    return;
                }
                if (!MainWindow.IsPreSharedKey(pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Password))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_Password").ToString(), (int)MsgStatus.Invalid, "");
                    return;
                }

                // The third band is checked the same way, whether it is labelled 6 GHz or 5 GHz-2
                // by the model switch in Internet_Wizard_Init.
                if (string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_6G.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID").ToString(), (int)MsgStatus.Blank, "");
                    return;
                }
                if (!MainWindow.IsSSIDName(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_6G.Text))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_tb_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID").ToString(), (int)MsgStatus.Invalid, "");
                    return;
                }
                if (string.IsNullOrEmpty(pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Password))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_Password").ToString(), (int)MsgStatus.Blank, "");
                    return;
                }
                if (!MainWindow.IsPreSharedKey(pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Password))
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_Password").ToString(), (int)MsgStatus.Invalid, "");
                    return;
                }
                // If neither smart-connect radio is checked, neither branch runs, no wireless
                // check happens, and the summary still opens with its earlier wireless values.
                gr_PELRAVELRouter_InternetWizard_Summary_SmartConnect_On.Visibility = Visibility.Hidden;
                gr_PELRAVELRouter_InternetWizard_Summary_SmartConnect_Off.Visibility = Visibility.Visible;
                // The else-if tests the negation of the if, so it acts as a plain else: the
                // summary shows ON when the toggle is checked and OFF otherwise.
                if (bt_PELRAVELRouter_InternetWizard_Wireless_Setting_24_ON.IsChecked.Value)
                {
                    tb_PELRAVELRouter_InternetWizard_Summary_24_OnOff.Text = "ON";
                }
                else if (!bt_PELRAVELRouter_InternetWizard_Wireless_Setting_24_ON.IsChecked.Value)
                {
                    tb_PELRAVELRouter_InternetWizard_Summary_24_OnOff.Text = "OFF";
                }
                tb_PELRAVELRouter_InternetWizard_Summary_24_SSID.Text = tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_24G.Text;
                // When the key is revealed, the text box may hold typing that has not yet reached
                // the PasswordBox, so it is copied in first. The summary then reads the
                // PasswordBox in both modes.
                if (bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G_Hidden.IsChecked.Value)
                    pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Password = tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_24_Password.Text = pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Password;
                if (bt_PELRAVELRouter_InternetWizard_Wireless_Setting_5G_ON.IsChecked.Value)
                {
                    tb_PELRAVELRouter_InternetWizard_Summary_5_OnOff.Text = "ON";
                }
                else if (!bt_PELRAVELRouter_InternetWizard_Wireless_Setting_5G_ON.IsChecked.Value)
                {
                    tb_PELRAVELRouter_InternetWizard_Summary_5_OnOff.Text = "OFF";
                }
                tb_PELRAVELRouter_InternetWizard_Summary_5_SSID.Text = tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_5G.Text;
                // Same revealed-text copy for the 5 GHz key before its summary line is filled.
                if (bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G_Hidden.IsChecked.Value)
                    pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Password = tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_5_Password.Text = pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Password;
                if (bt_PELRAVELRouter_InternetWizard_Wireless_Setting_6G_ON.IsChecked.Value)
                {
                    tb_PELRAVELRouter_InternetWizard_Summary_6_OnOff.Text = "ON";
                }
                else if (!bt_PELRAVELRouter_InternetWizard_Wireless_Setting_6G_ON.IsChecked.Value)
                {
                    tb_PELRAVELRouter_InternetWizard_Summary_6_OnOff.Text = "OFF";
                }
                tb_PELRAVELRouter_InternetWizard_Summary_6_SSID.Text = tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_6G.Text;
                // Same revealed-text copy for the third band's key.
                if (bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G_Hidden.IsChecked.Value)
                    pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Password = tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_6_Password.Text = pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Password;
            }
            // Reached only when every applicable check passed. The wireless page is swapped for
            // the summary.
            gr_PELRAVELRouter_InternetWizard_Wireless_Setting.Visibility = Visibility.Hidden;
            gr_PELRAVELRouter_InternetWizard_Summary.Visibility = Visibility.Visible;
            // Scrolls the summary back to the top, so a previous visit's scroll position does not
            // carry over.
            sv_PELRAVELRouter_InternetWizard_Summary.ScrollToTop();
        }

        /// <summary>
        /// Reveals the 2.4 GHz key by swapping in the text box and copying the current PasswordBox
        /// value into it.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Visibility = Visibility.Hidden;
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Visibility = Visibility.Visible;
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Text = pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Password;
        }

        /// <summary>
        /// Hides the 2.4 GHz key again, copying the text back so edits made while revealed are
        /// kept.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Visibility = Visibility.Hidden;
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Visibility = Visibility.Visible;
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Password = tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Text;
        }

        /// <summary>
        /// Pushes revealed 2.4 GHz edits into the PasswordBox, which the wireless checks read.
        /// </summary>
        private void tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G_LostFocus(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Password = tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Text;
        }


        /// <summary>
        /// Same reveal pattern for the 5 GHz key.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Visibility = Visibility.Hidden;
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Visibility = Visibility.Visible;
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Text = pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Password;
        }

        /// <summary>
        /// Restores the 5 GHz PasswordBox with the revealed text copied in.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Visibility = Visibility.Hidden;
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Visibility = Visibility.Visible;
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Password = tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Text;
        }

        /// <summary>
        /// Pushes revealed 5 GHz edits into the PasswordBox when focus leaves the text box.
        /// </summary>
        private void tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G_LostFocus(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Password = tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Text;
        }


        /// <summary>
        /// Same reveal pattern for the third band's key.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Visibility = Visibility.Hidden;
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Visibility = Visibility.Visible;
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Text = pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Password;
        }

        /// <summary>
        /// Restores the third band's PasswordBox with the revealed text.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Visibility = Visibility.Hidden;
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Visibility = Visibility.Visible;
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Password = tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Text;
        }

        /// <summary>
        /// Pushes revealed third-band edits into its PasswordBox.
        /// </summary>
        private void tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G_LostFocus(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Password = tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Text;
        }

        /// <summary>
        /// Same reveal pattern for the shared smart-connect key. The smart-connect path never
        /// copies from this text box itself, so it relies on this pair and the LostFocus handler
        /// below.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Visibility = Visibility.Hidden;
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Visibility = Visibility.Visible;
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Text = pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Password;
        }

        /// <summary>
        /// Restores the smart-connect PasswordBox with the revealed text copied in.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Visibility = Visibility.Hidden;
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Visibility = Visibility.Visible;
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Password = tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Text;
        }

        /// <summary>
        /// Pushes revealed smart-connect edits into the PasswordBox, which the smart-connect checks
        /// and the summary read.
        /// </summary>
        private void tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart_LostFocus(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Password = tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Text;
        }
        #endregion Set Wireless

        #region Summary

        /// <summary>
        /// Only switches pages back. The summary is rebuilt from scratch on the next successful
        /// Next, so nothing needs clearing here.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Summary_Back_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_InternetWizard_Wireless_Setting.Visibility = Visibility.Visible;
            gr_PELRAVELRouter_InternetWizard_Summary.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Applying the settings is left to MainWindow under this key. This control does not pass
        /// the collected values along, so the receiver has to read them from this control's fields.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Summary_Apply_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.API_Query_Loading("Bt_PELRAVELRouter_InternetWizard_Summary_Apply");
        }

        #endregion Summary

        #endregion Wanager

        #region Set WAN

        /// <summary>
        /// Choosing dynamic PPTP addressing clears and disables the three static fields, so stale
        /// addresses are neither shown nor checked. The null checks let the handler run before
        /// InitializeComponent has assigned these fields, for example when a Checked event is
        /// raised while the XAML loads.
        /// </summary>
        private void ch_PELRAVELRouter_InternetWizard_PPTP_DynamicIP_Checked(object sender, RoutedEventArgs e)
        {
            if (tbx_PELRAVELRouter_InternetWizard_PPTP_Subnet_Mask != null)
            {
                tbx_PELRAVELRouter_InternetWizard_PPTP_Subnet_Mask.Text = "";
                tbx_PELRAVELRouter_InternetWizard_PPTP_Subnet_Mask.IsEnabled = false;
            }
            if (tbx_PELRAVELRouter_InternetWizard_PPTP_My_IP != null)
            {
                tbx_PELRAVELRouter_InternetWizard_PPTP_My_IP.Text = "";
                tbx_PELRAVELRouter_InternetWizard_PPTP_My_IP.IsEnabled = false;
            }
            if (tbx_PELRAVELRouter_InternetWizard_PPTP_Gateway != null)
            {
                tbx_PELRAVELRouter_InternetWizard_PPTP_Gateway.Text = "";
                tbx_PELRAVELRouter_InternetWizard_PPTP_Gateway.IsEnabled = false;
            }
        }

        /// <summary>
        /// Switching to static only re-enables the fields. Their text stays empty, so the user has
        /// to retype the addresses before Set WAN Next accepts them.
        /// </summary>
        private void ch_PELRAVELRouter_InternetWizard_PPTP_StaticIP_Checked(object sender, RoutedEventArgs e)
        {
            if (tbx_PELRAVELRouter_InternetWizard_PPTP_Subnet_Mask != null)
            {
                tbx_PELRAVELRouter_InternetWizard_PPTP_Subnet_Mask.IsEnabled = true;
            }
            if (tbx_PELRAVELRouter_InternetWizard_PPTP_My_IP != null)
            {
                tbx_PELRAVELRouter_InternetWizard_PPTP_My_IP.IsEnabled = true;
            }
            if (tbx_PELRAVELRouter_InternetWizard_PPTP_Gateway != null)
            {
                tbx_PELRAVELRouter_InternetWizard_PPTP_Gateway.IsEnabled = true;
            }
        }

        /// <summary>
        /// L2TP copy of the dynamic-address handler: clear and disable own IP, mask and gateway,
        /// with the same null guards.
        /// </summary>
        private void ch_PELRAVELRouter_InternetWizard_L2TP_DynamicIP_Checked(object sender, RoutedEventArgs e)
        {
            if (tbx_PELRAVELRouter_InternetWizard_L2TP_My_IP != null)
            {
                tbx_PELRAVELRouter_InternetWizard_L2TP_My_IP.Text = "";
                tbx_PELRAVELRouter_InternetWizard_L2TP_My_IP.IsEnabled = false;
            }
            if (tbx_PELRAVELRouter_InternetWizard_L2TP_Subnet_Mask != null)
            {
                tbx_PELRAVELRouter_InternetWizard_L2TP_Subnet_Mask.Text = "";
                tbx_PELRAVELRouter_InternetWizard_L2TP_Subnet_Mask.IsEnabled = false;
            }
            if (tbx_PELRAVELRouter_InternetWizard_L2TP_Gateway != null)
            {
                tbx_PELRAVELRouter_InternetWizard_L2TP_Gateway.Text = "";
                tbx_PELRAVELRouter_InternetWizard_L2TP_Gateway.IsEnabled = false;
            }
        }

        /// <summary>
        /// Re-enables the L2TP static fields without restoring any earlier text.
        /// </summary>
        private void ch_PELRAVELRouter_InternetWizard_L2TP_StaticIP_Checked(object sender, RoutedEventArgs e)
        {
            if (tbx_PELRAVELRouter_InternetWizard_L2TP_My_IP != null)
            {
                tbx_PELRAVELRouter_InternetWizard_L2TP_My_IP.IsEnabled = true;
            }
            if (tbx_PELRAVELRouter_InternetWizard_L2TP_Subnet_Mask != null)
            {
                tbx_PELRAVELRouter_InternetWizard_L2TP_Subnet_Mask.IsEnabled = true;
            }
            if (tbx_PELRAVELRouter_InternetWizard_L2TP_Gateway != null)
            {
                tbx_PELRAVELRouter_InternetWizard_L2TP_Gateway.IsEnabled = true;
            }
        }

        #endregion Set WAN

        #region Set Wireless

        /// <summary>
        /// Swaps the wireless editor to the single shared SSID panel. The null guard is needed
        /// because both grids must already exist before either can be toggled.
        /// </summary>
        private void ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On_Checked(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off != null && gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On != null)
            {
                gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off.Visibility = Visibility.Hidden;
                gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Swaps back to the per-band panel. The values typed in each panel stay in place, and only
        /// the radio's state decides which set Next validates.
        /// </summary>
        private void ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off_Checked(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off != null && gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On != null)
            {
                gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On.Visibility = Visibility.Hidden;
                gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off.Visibility = Visibility.Visible;
            }
        }

        #endregion Set Wireless

        #region Create Account

        /// <summary>
        /// Reveals the account password by showing the text box holding a copy of the PasswordBox
        /// value.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_hide_password_Checked(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_InternetWizard_Password.Visibility = Visibility.Hidden;
            tbx_PELRAVELRouter_InternetWizard_Password.Visibility = Visibility.Visible;
            tbx_PELRAVELRouter_InternetWizard_Password.Text = pbx_PELRAVELRouter_InternetWizard_Password.Password;
        }
        /// <summary>
        /// Hides the account password again, copying the text box back so edits made while revealed
        /// survive.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_hide_password_Unchecked(object sender, RoutedEventArgs e)
        {
            tbx_PELRAVELRouter_InternetWizard_Password.Visibility = Visibility.Hidden;
            pbx_PELRAVELRouter_InternetWizard_Password.Visibility = Visibility.Visible;
            pbx_PELRAVELRouter_InternetWizard_Password.Password = tbx_PELRAVELRouter_InternetWizard_Password.Text;
        }
        /// <summary>
        /// Keeps the account PasswordBox current while revealed, because the Create Account checks
        /// compare PasswordBox values only.
        /// </summary>
        private void tbx_PELRAVELRouter_InternetWizard_Password_LostFocus(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_InternetWizard_Password.Password = tbx_PELRAVELRouter_InternetWizard_Password.Text;
        }

        /// <summary>
        /// Shows the placeholder text only while the box is empty. The null guard covers the event
        /// being raised before InitializeComponent has assigned the field. For example, clearing it
        /// in Internet_Wizard_Init brings the placeholder back.
        /// </summary>
        private void pbx_PELRAVELRouter_InternetWizard_Password_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (pbx_PELRAVELRouter_InternetWizard_Password != null)
            {
                if (pbx_PELRAVELRouter_InternetWizard_Password.Password.Length == 0)
                {
                    tb_PELRAVELRouter_InternetWizard_Password_WaterMark.Visibility = Visibility.Visible;
                }
                else if (pbx_PELRAVELRouter_InternetWizard_Password.Password.Length > 0)
                {
                    tb_PELRAVELRouter_InternetWizard_Password_WaterMark.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Reveal for the confirmation password, same swap-and-copy as the main password.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_hide_password_verify_Checked(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_InternetWizard_Password_Verify.Visibility = Visibility.Hidden;
            tbx_PELRAVELRouter_InternetWizard_Password_Verify.Visibility = Visibility.Visible;
            tbx_PELRAVELRouter_InternetWizard_Password_Verify.Text = pbx_PELRAVELRouter_InternetWizard_Password_Verify.Password;
        }

        /// <summary>
        /// Restores the confirmation PasswordBox with the revealed text copied in.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_hide_password_verify_Unchecked(object sender, RoutedEventArgs e)
        {
            tbx_PELRAVELRouter_InternetWizard_Password_Verify.Visibility = Visibility.Hidden;
            pbx_PELRAVELRouter_InternetWizard_Password_Verify.Visibility = Visibility.Visible;
            pbx_PELRAVELRouter_InternetWizard_Password_Verify.Password = tbx_PELRAVELRouter_InternetWizard_Password_Verify.Text;
        }

        /// <summary>
        /// Pushes revealed confirmation edits into the PasswordBox, which the match check reads.
        /// </summary>
        private void tbx_PELRAVELRouter_InternetWizard_Password_Verify_LostFocus(object sender, RoutedEventArgs e)
        {
            pbx_PELRAVELRouter_InternetWizard_Password_Verify.Password = tbx_PELRAVELRouter_InternetWizard_Password_Verify.Text;
        }

        /// <summary>
        /// Placeholder handling for the confirmation box: visible at length 0, hidden otherwise.
        /// </summary>
        private void pbx_PELRAVELRouter_InternetWizard_Password_Verify_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (pbx_PELRAVELRouter_InternetWizard_Password_Verify != null)
            {
                if (pbx_PELRAVELRouter_InternetWizard_Password_Verify.Password.Length == 0)
                {
                    tb_PELRAVELRouter_InternetWizard_Password_Verify_WaterMark.Visibility = Visibility.Visible;
                }
                else if (pbx_PELRAVELRouter_InternetWizard_Password_Verify.Password.Length > 0)
                {
                    tb_PELRAVELRouter_InternetWizard_Password_Verify_WaterMark.Visibility = Visibility.Hidden;
                }
            }
        }

        #endregion

        #region Set WAN

        /// <summary>
        /// Fills the six MAC boxes from the address MainWindow reports for the host.
        /// GetMACAddressByHostIp is called twice, once to test for empty and once to split. An
        /// empty or null result leaves the boxes unchanged.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_Dynamic_IP_Clone_MAC_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(MainWindow.GetMACAddressByHostIp()))
            {
                // The split drops empty parts, and the six boxes are then filled from array[0] to
                // array[5]. So the value must yield at least six parts. For example,
                // "00:1A:2B:3C:4D:5E" fills the boxes with 00, 1A, 2B, 3C, 4D, 5E in order.
                string[] array = MainWindow.GetMACAddressByHostIp().Split(new string[1]
                {
                    ":"
                }, StringSplitOptions.RemoveEmptyEntries);
                tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_0.Text = array[0];
                tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_1.Text = array[1];
                tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_2.Text = array[2];
                tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_3.Text = array[3];
                tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_4.Text = array[4];
                tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_5.Text = array[5];
            }
        }
        #endregion

        /// <summary>
        /// Shows the key-rule popup on a mouse event, and any error from setting Visibility is
        /// swallowed.
        /// </summary>
        private void WPA_PWRule_Popup_Show(object sender, MouseEventArgs e)
        {
            try { gr_WPA_PWRule_Popup.Visibility = Visibility.Visible; }
            catch { }
        }

        /// <summary>
        /// Hides the key-rule popup again, with the same empty catch.
        /// </summary>
        private void WPA_PWRule_Popup_Hide(object sender, MouseEventArgs e)
        {
            try { gr_WPA_PWRule_Popup.Visibility = Visibility.Hidden; }
            catch { }
        }

        #region textbox control
        /// <summary>
        /// Puts the caret at the end of the text with nothing selected when a text box gets focus.
        /// If the sender is not a TextBox, the cast gives null and the exception is swallowed, so
        /// focus still works.
        /// </summary>
        private void tbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if(sender != null)
            {
                try { (sender as TextBox).Select((sender as TextBox).Text.Length, 0); }
                catch { } 
            }
        }

        /// <summary>
        /// Same caret-at-end behaviour for PasswordBoxes. Any failure, including in the reflection
        /// call, is swallowed here, so focus still moves but the caret stays where WPF put it.
        /// </summary>
        private void pbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try 
                {
                    PasswordBox _pbx = sender as PasswordBox;
                    SetPbxSelect(_pbx, _pbx.Password.Length, 0);
                }
                catch { }
            }
        }

        /// <summary>
        /// PasswordBox has no public Select, so the non-public instance method named Select is
        /// found by reflection and invoked with a start position and a length. A length of 0 puts
        /// the caret at the start position without selecting anything.
        /// </summary>
        private void SetPbxSelect(PasswordBox _pbx, int _startpos, int _length)
        {
            _pbx.GetType().GetMethod("Select",BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(_pbx, new object[] { _startpos, _length });
        }
        #endregion textbox
    }
}
