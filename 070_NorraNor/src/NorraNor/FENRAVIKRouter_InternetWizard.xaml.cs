/*
 * Drives a multi-page WPF setup wizard for a router: an account page, a connection-type page, one
 * WAN page per connection type, a Wi-Fi page and a summary. It moves between pages by collapsing
 * one Grid and showing the next, and hands server work to the main window through
 * API_Query_Loading with a string key. Each Next handler validates its page with the main window's
 * checkers and reports the first failure through InvalidMessageShow. Password-style TextBoxes keep
 * their real value in per-box string fields while the box shows either that value or asterisks,
 * and a separately drawn Border serves as their caret. When the phase-2 flags are set, password
 * rules are checked as the user types and enable or disable the Create Account and Wi-Fi Next
 * buttons.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Web.Script.Serialization;

namespace NorraNor
{
    public partial class FENRAVIKRouter_InternetWizard : UserControl
    {
        /// <summary>
        /// Codes cast to int and passed to MainWindow.InvalidMessageShow as its second argument.
        /// Only Invalid and Blank are passed by these handlers, and some calls pass no code at all.
        /// </summary>
        public enum MsgStatus
        {
            None = 0,
            Invalid = 1,
            Blank = 2,
            ValueMustOver = 3,
            CountMax = 4,
            TwoLine = 98,
            Other = 99,
        }
        /// <summary>
        /// Owning window that supplies the validators (IsIPAddress, IsASCII, IsMACAddress,
        /// IsSSIDName, IsPreSharedKey, IsAccountName, PW_allRule_Pass), the message popup and
        /// API_Query_Loading. It is set once, in the constructor.
        /// </summary>
        public NorraNor_MainWindow MainWindow;
        /// <summary>
        /// When true, Wireless Next fills and shows the account block of the summary; when false
        /// that block is collapsed.
        /// </summary>
        public bool bWizard = false;
        /// <summary>
        /// Rule results read by SetBTWiFiNextStatus to enable Wi-Fi Next: Smart for the
        /// single-network password, the other three for the band passwords. All start true, so Next
        /// stays enabled until a rule check reports a failure.
        /// </summary>
        bool bWifiRule_Smart = true, bWifiRule_2G = true, bWifiRule_5G = true, bWifiRule_6G = true;

        /// <summary>
        /// Caret rectangle from GetRectFromCharacterIndex, in the coordinates of the box being
        /// edited.
        /// </summary>
        private Rect Rect_Caret = new Rect();
        /// <summary>
        /// Top-left corner of the edited box translated into the container that holds the caret
        /// border.
        /// </summary>
        private Point Point_Caret = new Point();
        /// <summary>
        /// Set when a box gains focus and cleared when it loses it; ChangeCaretPos makes the caret
        /// border visible only while this is true.
        /// </summary>
        private bool GetTextBoxFocus = false;
        /// <summary>
        /// Caret element in use, one of four borders chosen by setCaretPosObj. It is null until the
        /// first focus or selection event picks one.
        /// </summary>
        private Border Border_Caret;
        /// <summary>
        /// Mask source: a box in asterisk mode shows the first N characters of this string, where N
        /// is its current text length, so a masked value cannot grow longer than this string.
        /// </summary>
        private string StrHideSymbol = "****************************************************************";
        /// <summary>
        /// One-shot flag set by the show/hide toggles. The SelectionChanged raised when a toggle
        /// rewrites the box would otherwise move and refocus the caret; ChangeCaretPos clears the
        /// flag when it skips.
        /// </summary>
        private bool PassFocusOnce = false;
        /// <summary>
        /// Characters inserted by the edit being processed, cut from the box text at the change
        /// offset before the box is rewritten.
        /// </summary>
        private string StrPassword_TextBox = "";
        /// <summary>
        /// Working copy of the stored password for the box being edited; it is loaded from one of
        /// the StrPassword_for fields and written back to the same one.
        /// </summary>
        private string StrPassword = "";
        /// <summary>
        /// The StrPassword_for fields hold the real value of each password box, because the box
        /// itself may show only asterisks. Validation and the summary read these fields rather than
        /// the box text, apart from the emptiness checks on the Wi-Fi boxes.
        /// </summary>
        private string StrPassword_forAccount = "";
        private string StrPassword_forAccountVerify = "";
        private string StrPassword_forWanPPPoE = "";
        private string StrPassword_forWanPPTP = "";
        private string StrPassword_forWanL2TP = "";
        /// <summary>
        /// The three band strings follow the Wi-Fi page order: band1 is 2.4 GHz, band2 is 5 GHz,
        /// and band3 is the third band, which is labelled 6 GHz or a second 5 GHz.
        /// </summary>
        private string StrPassword_forWiFismart = "";
        private string StrPassword_forWiFiband1 = "";
        private string StrPassword_forWiFiband2 = "";
        private string StrPassword_forWiFiband3 = "";
        /// <summary>
        /// Re-entry guard. Password_TextChanged sets it before rewriting the box text, so the
        /// TextChanged event raised by that rewrite returns without doing anything.
        /// </summary>
        private bool ChangeHidden = false;
        /// <summary>
        /// First entry of the current TextChangedEventArgs.Changes; only that one change is applied
        /// to the stored password.
        /// </summary>
        private TextChange TextChangeBuffer;
        /// <summary>
        /// Display mode of the box being edited: true when its toggle is checked and the real
        /// characters are shown, false when asterisks are shown.
        /// </summary>
        private bool initpw_textbox;
        public FENRAVIKRouter_InternetWizard(NorraNor_MainWindow _MainWindow)
        {
            // Assigned before InitializeComponent so the field is already set for any handler that
            // runs while the XAML is loading.
            MainWindow = _MainWindow;
            InitializeComponent();
        }
        /// <summary>
        /// Resets every wizard field to its start state each time the wizard opens. The Wi-Fi
        /// password boxes are cleared through Text, which raises Password_TextChanged; that
        /// clears the stored band strings the same way as deleting would, so keys must be chosen.
        /// </summary>
        public void Internet_Wizard_Init()
        {
            // Clearing the account password boxes through Text also passes through
            // Password_TextChanged. There the whole text is removed, so StrPassword_forAccount and
            // StrPassword_forAccountVerify are emptied as well.
            tbx_PELRAVELRouter_InternetWizard_Username.Text = "";
            tbx_PELRAVELRouter_InternetWizard_Password.Text = "";
            // Unchecked toggles mean every password box opens in asterisk mode.
            bt_PELRAVELRouter_InternetWizard_hide_password.IsChecked = false;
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
            
            tbx_PELRAVELRouter_InternetWizard_PPPoE_UserName.Text = "";
            bt_PELRAVELRouter_InternetWizard_PPPoE_Password_Hidden.IsChecked = false;

            // If this changes the radio, its Checked handler also clears and disables the static
            // address boxes; their Text is cleared on the next lines as well.
            ch_PELRAVELRouter_InternetWizard_PPTP_DynamicIP.IsChecked = true;
            tbx_PELRAVELRouter_InternetWizard_PPTP_My_IP.Text = "";
            tbx_PELRAVELRouter_InternetWizard_PPTP_Subnet_Mask.Text = "";
            tbx_PELRAVELRouter_InternetWizard_PPTP_Gateway.Text = "";
            tbx_PELRAVELRouter_InternetWizard_PPTP_ServerIP.Text = "";
            tbx_PELRAVELRouter_InternetWizard_PPTP_Account.Text = "";
            bt_PELRAVELRouter_InternetWizard_PPTP_Password_Hidden.IsChecked = false;

            ch_PELRAVELRouter_InternetWizard_L2TP_DynamicIP.IsChecked = true;
            tbx_PELRAVELRouter_InternetWizard_L2TP_My_IP.Text = "";
            tbx_PELRAVELRouter_InternetWizard_L2TP_Subnet_Mask.Text = "";
            tbx_PELRAVELRouter_InternetWizard_L2TP_Gateway.Text = "";
            tbx_PELRAVELRouter_InternetWizard_L2TP_ServerIP.Text = "";
            tbx_PELRAVELRouter_InternetWizard_L2TP_Account.Text = "";
            bt_PELRAVELRouter_InternetWizard_L2TP_Password_Hidden.IsChecked = false;

            // Each band starts switched on with a fixed default SSID. The summary later reads ON
            // or OFF from these toggles.
            bt_PELRAVELRouter_InternetWizard_Wireless_Setting_24_ON.IsChecked = true;
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_24G.Text = "PELRAVEL_24_00";
            // Besides emptying the band string, each clear re-runs that band's rule check when the
            // phase-2 and IMDA flags are set. The Next button state then follows the empty values
            // through SetBTWiFiNextStatus.
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Text = "";
            
            bt_PELRAVELRouter_InternetWizard_Wireless_Setting_5G_ON.IsChecked = true;
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_5G.Text = "PELRAVEL_5_00";
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Text = "";
            
            bt_PELRAVELRouter_InternetWizard_Wireless_Setting_6G_ON.IsChecked = true;
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_6G.Text = "PELRAVEL_6_00";
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Text = "";
            
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_Smart.Text = "PELRAVEL_00";
            tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Text = "";

            bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G_Hidden.IsChecked = false;
            bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G_Hidden.IsChecked = false;
            bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G_Hidden.IsChecked = false;
            bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart_Hidden.IsChecked = false;

            // Without 6 GHz support, the third band's page title and summary labels become a
            // second 5 GHz band. The same controls and StrPassword_forWiFiband3 carry its values.
            // The else-if test is the exact complement of the if, so one branch always runs.
            if (NorraNor_MainWindow.is6GBandSupport)
            {
                tb_PELRAVELRouter_InternetWizard_Summary_6_title.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless6");
                tb__PELRAVELRouter_InternetWizard_Wireless_Setting_6G_title.Text = "6 GHz";
                tb_PELRAVELRouter_InternetWizard_Summary_6_type.Text = "6 GHz";
            }
            else if(NorraNor_MainWindow.is6GBandSupport == false)
            {
                tb_PELRAVELRouter_InternetWizard_Summary_6_title.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless5_2");
                tb__PELRAVELRouter_InternetWizard_Wireless_Setting_6G_title.Text = "5 GHz-2";
                tb_PELRAVELRouter_InternetWizard_Summary_6_type.Text = "5 GHz-2";
            }

            // All rule indicator text blocks start collapsed. They are passed to
            // MainWindow.PW_allRule_Pass with each rule check, and AccountName_TextChanged sets
            // rule 4 itself when the name equals the password.
            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_1.Visibility = Visibility.Collapsed;
            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_2.Visibility = Visibility.Collapsed;
            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_3.Visibility = Visibility.Collapsed;
            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_4.Visibility = Visibility.Collapsed;

            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless2G_Pre_Shared_Key_Rule_1.Visibility = Visibility.Collapsed;
            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless2G_Pre_Shared_Key_Rule_2.Visibility = Visibility.Collapsed;
            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless2G_Pre_Shared_Key_Rule_3.Visibility = Visibility.Collapsed;
            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless2G_Pre_Shared_Key_Rule_4.Visibility = Visibility.Collapsed;

            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless5G_Pre_Shared_Key_Rule_1.Visibility = Visibility.Collapsed;
            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless5G_Pre_Shared_Key_Rule_2.Visibility = Visibility.Collapsed;
            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless5G_Pre_Shared_Key_Rule_3.Visibility = Visibility.Collapsed;
            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless5G_Pre_Shared_Key_Rule_4.Visibility = Visibility.Collapsed;

            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless6G_Pre_Shared_Key_Rule_1.Visibility = Visibility.Collapsed;
            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless6G_Pre_Shared_Key_Rule_2.Visibility = Visibility.Collapsed;
            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless6G_Pre_Shared_Key_Rule_3.Visibility = Visibility.Collapsed;
            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless6G_Pre_Shared_Key_Rule_4.Visibility = Visibility.Collapsed;

            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key_Rule_1.Visibility = Visibility.Collapsed;
            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key_Rule_2.Visibility = Visibility.Collapsed;
            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key_Rule_3.Visibility = Visibility.Collapsed;
            tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key_Rule_4.Visibility = Visibility.Collapsed;
            // The rule popup icon for the account password appears only with phase-2 support. The
            // per-band icons also need the IMDA country flag, which is the same condition under
            // which the live Wi-Fi rule checks run.
            if (NorraNor_MainWindow.isphase2Support)
            {
                bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule.Visibility = Visibility.Visible;
                if (NorraNor_MainWindow.isIMDAusingCountry)
                {
                    bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_24G.Visibility = Visibility.Visible;
                    bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_5G.Visibility = Visibility.Visible;
                    bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_6G.Visibility = Visibility.Visible;
                    bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_Smart.Visibility = Visibility.Visible;
                }
                else
                {
                    bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_24G.Visibility = Visibility.Collapsed;
                    bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_5G.Visibility = Visibility.Collapsed;
                    bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_6G.Visibility = Visibility.Collapsed;
                    bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_Smart.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule.Visibility = Visibility.Collapsed;

                bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_24G.Visibility = Visibility.Collapsed;
                bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_5G.Visibility = Visibility.Collapsed;
                bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_6G.Visibility = Visibility.Collapsed;
                bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_Smart.Visibility = Visibility.Collapsed;
            }
        }

        #region Wizard - Account
        /// <summary>
        /// Validates the account page in a fixed order: username present, no leading or trailing
        /// whitespace, IsAccountName, both stored passwords present, and both equal. The first
        /// failure shows one message and returns.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Create_Account_Click(object sender, RoutedEventArgs e)
        {
            // The doubled negation reduces to IsNullOrEmpty, so an empty username is reported with
            // the Blank status.
            if (!string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Username.Text) == false)
            {
                MainWindow.InvalidMessageShow((string)this.FindResource("STR_Username"), (int)MsgStatus.Blank);
                return;
            }
            else if(!string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Username.Text) && char.IsWhiteSpace(tbx_PELRAVELRouter_InternetWizard_Username.Text, 0))
            {
                // Reached only when the first character is whitespace, which this test also
                // accepts, so such a name is always rejected here; for example " admin" stops at
                // this point. The message is shown without a MsgStatus.
                if(char.IsWhiteSpace(tbx_PELRAVELRouter_InternetWizard_Username.Text, 0) == true || char.IsWhiteSpace(tbx_PELRAVELRouter_InternetWizard_Username.Text, tbx_PELRAVELRouter_InternetWizard_Username.Text.Length - 1) == true)
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_Username"));
                    return;
                }
            }
            else if (!string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Username.Text) && char.IsWhiteSpace(tbx_PELRAVELRouter_InternetWizard_Username.Text, tbx_PELRAVELRouter_InternetWizard_Username.Text.Length - 1))
            {
                // A trailing space, as in "admin ", is rejected here. A name with whitespace only
                // in the middle, such as "my admin", goes on to IsAccountName.
                MainWindow.InvalidMessageShow((string)this.FindResource("STR_Username"));
                return;
            }
            else if (!MainWindow.IsAccountName(tbx_PELRAVELRouter_InternetWizard_Username.Text))
            {
                MainWindow.InvalidMessageShow((string)this.FindResource("STR_Username"), (int)MsgStatus.Invalid);
                return;
            }
            else if (!string.IsNullOrEmpty(StrPassword_forAccount) == false)
            {
                // Emptiness is tested on the stored strings, not on the boxes, because the boxes
                // may hold asterisks instead of the real text.
                MainWindow.InvalidMessageShow((string)this.FindResource("STR_Password"), (int)MsgStatus.Blank);
                return;
            }
            else if (!string.IsNullOrEmpty(StrPassword_forAccountVerify) == false)
            {
                MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_Password_Verify"), (int)MsgStatus.Blank);
                return;
            }
            else if (StrPassword_forAccount != StrPassword_forAccountVerify)
            {
                // The compare is ordinal and case-sensitive, so "Secret" and "secret" do not
                // match.
                MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_Password_Verify"));
                return;
            }    
            // The account page closes only after every check has passed. The main window then
            // continues under the same key that the Reconnect button uses.
            gr_PELRAVELRouter_InternetWizard_Create_Account.Visibility = Visibility.Collapsed;
            MainWindow.API_Query_Loading("Bt_PELRAVELRouter_InternetWizard_Reconnect_reconnect");
        }

        /// <summary>
        /// Repeats the step that follows account creation, using the same API_Query_Loading key as
        /// a successful Create Account click.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Reconnect_reconnect_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.API_Query_Loading("Bt_PELRAVELRouter_InternetWizard_Reconnect_reconnect");
        }
        #endregion

        #region Wizard - Connection type 
        /// <summary>
        /// Leaves the connection-type page backwards; the main window decides what to load for this
        /// key.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Connection_Type_Back_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Collapsed;
            MainWindow.API_Query_Loading("Bt_PELRAVELRouter_InternetWizard_Connection_Type_Back");
        }

        /// <summary>
        /// Opens the WAN page for the selected connection type. The radios are tested in the order
        /// dynamic IP, fixed IP, PPPoE, PPTP, L2TP, and the first checked one wins. If none is
        /// checked, the type page is hidden and no page replaces it.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Connection_Type_Next_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Collapsed;
            if (ch_PELRAVELRouter_InternetWizard_Connection_Type_Obtain_IP.IsChecked == true)
            {
                gr_PELRAVELRouter_InternetWizard_Dynamic_IP.Visibility = Visibility.Visible;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_Fixed_IP.IsChecked == true)
            {
                gr_PELRAVELRouter_InternetWizard_Fixed_IP.Visibility = Visibility.Visible;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE.IsChecked == true)
            {
                gr_PELRAVELRouter_InternetWizard_PPPoE.Visibility = Visibility.Visible;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_PPTP.IsChecked == true)
            {
                gr_PELRAVELRouter_InternetWizard_PPTP.Visibility = Visibility.Visible;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_L2TP.IsChecked == true)
            {
                gr_PELRAVELRouter_InternetWizard_L2TP.Visibility = Visibility.Visible;
            }
        }
        #endregion

        #region Wizard - WAN Setting
        /// <summary>
        /// Returns to the connection-type page by collapsing all five WAN pages, so it does not
        /// need to know which one is open.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Set_WAN_Back_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Visible;
            gr_PELRAVELRouter_InternetWizard_Dynamic_IP.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_InternetWizard_Fixed_IP.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_InternetWizard_PPPoE.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_InternetWizard_PPTP.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_InternetWizard_L2TP.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Validates the WAN page of the selected type and moves on to the Wi-Fi page only when
        /// every check passes. Each failing check shows one message and returns, so only the first
        /// problem is reported.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Set_WAN_Next_Click(object sender, RoutedEventArgs e)
        {
            // Fixed IP: the address, mask, gateway and first DNS server must all pass IsIPAddress.
            // The second DNS server is optional and is checked only when it is not empty.
            if (ch_PELRAVELRouter_InternetWizard_Connection_Type_Fixed_IP.IsChecked == true)
            {
                if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_IP.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_IP"), (int)MsgStatus.Invalid);
                    return;
                }
                else if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_Subnet_Mask.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_Subnet_Mask"), (int)MsgStatus.Invalid);
                    return;
                }
                else if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_Gateway.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_Gateway"), (int)MsgStatus.Invalid);
                    return;
                }
                else if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_DNS_1.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_DNS_1"), (int)MsgStatus.Invalid);
                    return;
                }
                else if (tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_DNS_2.Text != "")
                {
                    if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_DNS_2.Text))
                    {
                        MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_DNS_2"), (int)MsgStatus.Invalid);
                        return;
                    }
                }
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE.IsChecked == true)
            {
                // PPPoE: the user name and the stored password must pass MainWindow.IsASCII. A
                // failure is reported with the Blank status.
                if (!MainWindow.IsASCII(tbx_PELRAVELRouter_InternetWizard_PPPoE_UserName.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_User_Name"), (int)MsgStatus.Blank);
                    return;
                }
                else if (!MainWindow.IsASCII(StrPassword_forWanPPPoE))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_Password"), (int)MsgStatus.Blank);
                    return;
                }
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_PPTP.IsChecked == true)
            {
                // PPTP with a static address also needs its own IP, mask and gateway. The server
                // IP, account and password are checked in both modes.
                if(ch_PELRAVELRouter_InternetWizard_PPTP_StaticIP.IsChecked == true)
                {
                    if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_PPTP_My_IP.Text))
                    {
                        MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_PPTP_My_IP"), (int)MsgStatus.Invalid);
                        return;
                    }
                    else if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_PPTP_Subnet_Mask.Text))
                    {
                        MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_PPTP_Subnet_Mask"), (int)MsgStatus.Invalid);
                        return;
                    }
                    else if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_PPTP_Gateway.Text))
                    {
                        MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_PPTP_Gateway"), (int)MsgStatus.Invalid);
                        return;
                    }
                }
                // Reached from both address modes, so the server IP is always validated, followed
                // by the account and the stored password.
                if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_PPTP_ServerIP.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_PPTP_ServerIP"), (int)MsgStatus.Invalid);
                    return;
                }
                else if (!MainWindow.IsASCII(tbx_PELRAVELRouter_InternetWizard_PPTP_Account.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_PPTP_Account"), (int)MsgStatus.Blank);
                    return;
                }
                else if (!MainWindow.IsASCII(StrPassword_forWanPPTP))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_PPTP_Password"), (int)MsgStatus.Blank);
                    return;
                }
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_L2TP.IsChecked == true)
            {
                // L2TP follows the same order as PPTP: the static fields first when static is
                // chosen, then the server IP, the account and the stored password.
                if (ch_PELRAVELRouter_InternetWizard_L2TP_StaticIP.IsChecked == true)
                {
                    if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_L2TP_My_IP.Text))
                    {
                        MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_L2TP_My_IP"), (int)MsgStatus.Invalid);
                        return;
                    }
                    else if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_L2TP_Subnet_Mask.Text))
                    {
                        MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_L2TP_Subnet_Mask"), (int)MsgStatus.Invalid);
                        return;
                    }
                    else if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_L2TP_Gateway.Text))
                    {
                        MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_L2TP_Gateway"), (int)MsgStatus.Invalid);
                        return;
                    }
                }
                if (!MainWindow.IsIPAddress(tbx_PELRAVELRouter_InternetWizard_L2TP_ServerIP.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_L2TP_ServerIP"), (int)MsgStatus.Invalid);
                    return;
                }
                else if (!MainWindow.IsASCII(tbx_PELRAVELRouter_InternetWizard_L2TP_Account.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_L2TP_Account"), (int)MsgStatus.Blank);
                    return;
                }
                else if (!MainWindow.IsASCII(StrPassword_forWanL2TP))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_L2TP_Password"), (int)MsgStatus.Blank);
                    return;
                }
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_Obtain_IP.IsChecked == true)
            {
                // The cloned MAC address is optional. If all six parts are empty the check is
                // skipped, but filling any one part requires the whole address to be valid.
                if (tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_0.Text != "" || tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_1.Text != "" || tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_2.Text != "" ||
                    tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_3.Text != "" || tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_4.Text != "" || tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_5.Text != "")
                {
                    // The parts are joined with colons before validation. For example, 00, 11, 22,
                    // 33, 44, 55 becomes "00:11:22:33:44:55"; with only the first two filled,
                    // IsMACAddress receives "00:11::::".
                    if (!MainWindow.IsMACAddress(tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_0.Text + ":" + tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_1.Text + ":" + tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_2.Text + ":" +
                        tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_3.Text + ":" + tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_4.Text + ":" + tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_5.Text))
                    {
                        MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC"), (int)MsgStatus.Invalid);
                        return;
                    }
                }
                // The condition holds for any non-empty text, including whitespace only. An empty
                // host name is therefore the only one that skips IsAccountName.
                if (!string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_Host_Name.Text) || !string.IsNullOrWhiteSpace(tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_Host_Name.Text))
                {
                    if (!MainWindow.IsAccountName(tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_Host_Name.Text))
                    {
                        MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_Dynamic_IP_Host_Name"), (int)MsgStatus.Invalid);
                        return;
                    }
                }
            }
            // Every WAN page is collapsed, whatever the type, before the Wi-Fi page is shown.
            gr_PELRAVELRouter_InternetWizard_Dynamic_IP.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_InternetWizard_Fixed_IP.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_InternetWizard_PPPoE.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_InternetWizard_PPTP.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_InternetWizard_L2TP.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_InternetWizard_Wireless_Setting.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Redraws the PPPoE password box in the new mode. Calling Password_TextChanged with null
        /// event args skips the edit splice and rewrites the box from StrPassword_forWanPPPoE,
        /// either in plain text or as asterisks. PassFocusOnce stops the SelectionChanged caused by
        /// that rewrite from moving and refocusing the caret, and the caret border is hidden.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_PPPoE_Password_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_InternetWizard_PPPoE_Password, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Same as the Checked handler. Password_TextChanged reads the toggle's current IsChecked
        /// value, so one path serves both directions.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_PPPoE_Password_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_InternetWizard_PPPoE_Password, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Hides the custom caret when the PPPoE password box loses focus.
        /// </summary>
        private void tbx_PELRAVELRouter_InternetWizard_PPPoE_Password_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox_LostFocus(sender, e);
        }

        /// <summary>
        /// PPTP version of the PPPoE toggle handler: it redraws the box from StrPassword_forWanPPTP
        /// in the toggle's current mode.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_PPTP_Password_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_InternetWizard_PPTP_Password, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Uses the same redraw as the Checked handler; the mode comes from the toggle's new state.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_PPTP_Password_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_InternetWizard_PPTP_Password, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Hides the custom caret when the PPTP password box loses focus.
        /// </summary>
        private void tbx_PELRAVELRouter_InternetWizard_PPTP_Password_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox_LostFocus(sender, e);
        }

        /// <summary>
        /// L2TP version of the toggle redraw; it uses StrPassword_forWanL2TP.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_L2TP_Password_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_InternetWizard_L2TP_Password, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Uses the same redraw as the Checked handler, in the toggle's new mode.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_L2TP_Password_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_InternetWizard_L2TP_Password, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Hides the custom caret when the L2TP password box loses focus.
        /// </summary>
        private void tbx_PELRAVELRouter_InternetWizard_L2TP_Password_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox_LostFocus(sender, e);
        }
        #endregion

        #region Wizard - Wireless Setting
        /// <summary>
        /// Returns to the WAN page of the selected connection type. The radios are tested in the
        /// same order as in the connection-type Next handler.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Back_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_InternetWizard_Wireless_Setting.Visibility = Visibility.Collapsed;
            if (ch_PELRAVELRouter_InternetWizard_Connection_Type_Obtain_IP.IsChecked == true)
            {
                gr_PELRAVELRouter_InternetWizard_Dynamic_IP.Visibility = Visibility.Visible;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_Fixed_IP.IsChecked == true)
            {
                gr_PELRAVELRouter_InternetWizard_Fixed_IP.Visibility = Visibility.Visible;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE.IsChecked == true)
            {
                gr_PELRAVELRouter_InternetWizard_PPPoE.Visibility = Visibility.Visible;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_PPTP.IsChecked == true)
            {
                gr_PELRAVELRouter_InternetWizard_PPTP.Visibility = Visibility.Visible;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_L2TP.IsChecked == true)
            {
                gr_PELRAVELRouter_InternetWizard_L2TP.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Builds the summary and switches to it only when the Wi-Fi page passes validation. The
        /// account and WAN blocks are filled before the Wi-Fi checks run, so a failed Wi-Fi check
        /// leaves those blocks updated but the summary still hidden.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Next_Click(object sender, RoutedEventArgs e)
        {
            // When bWizard is set, the account block is shown with the stored account password in
            // plain text.
            if (bWizard)
            {
                gr_PELRAVELRouter_InternetWizard_Summary_SystemManagement.Visibility = Visibility.Visible;

                tb_PELRAVELRouter_InternetWizard_Summary_Username.Text = tbx_PELRAVELRouter_InternetWizard_Username.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_Password.Text = StrPassword_forAccount;
            }
            else
            { 
                gr_PELRAVELRouter_InternetWizard_Summary_SystemManagement.Visibility = Visibility.Collapsed;
            }
            // All four WAN detail blocks are collapsed first, so at most one is visible
            // afterwards. The summary border height is set to fit the block: 100 for dynamic IP,
            // 400 for fixed IP, and 300 for PPPoE, PPTP and L2TP.
            gr_Summary_Wan_Type_Static.Visibility = Visibility.Collapsed;
            gr_Summary_Wan_Type_PPTP.Visibility = Visibility.Collapsed;
            gr_Summary_Wan_Type_L2TP.Visibility = Visibility.Collapsed;
            gr_Summary_Wan_Type_PPPoe.Visibility = Visibility.Collapsed;
            if (ch_PELRAVELRouter_InternetWizard_Connection_Type_Obtain_IP.IsChecked == true)
            {
                br_PELRAVELRouter_InternetWizard_Summary_Wan.Height = 100;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_WanType.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP");
            }
            else if(ch_PELRAVELRouter_InternetWizard_Connection_Type_Fixed_IP.IsChecked == true)
            {
                // The fixed-IP summary shows the address, mask and gateway; the DNS fields are not
                // copied into it.
                br_PELRAVELRouter_InternetWizard_Summary_Wan.Height = 400;
                gr_Summary_Wan_Type_Static.Visibility = Visibility.Visible;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_WanType.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC");
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_IPAddress.Text = tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_IP.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_SubnetMask.Text = tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_Subnet_Mask.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_Gateway.Text = tbx_PELRAVELRouter_InternetWizard_Fixed_IP_WAN_Gateway.Text;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE.IsChecked == true)
            {
                br_PELRAVELRouter_InternetWizard_Summary_Wan.Height = 300;
                gr_Summary_Wan_Type_PPPoe.Visibility = Visibility.Visible;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_WanType.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE");
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_Username.Text = tbx_PELRAVELRouter_InternetWizard_PPPoE_UserName.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_Password.Text = StrPassword_forWanPPPoE;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_PPTP.IsChecked == true)
            {
                br_PELRAVELRouter_InternetWizard_Summary_Wan.Height = 300;
                gr_Summary_Wan_Type_PPTP.Visibility = Visibility.Visible;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_WanType.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP");
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_PPTPAccount.Text = tbx_PELRAVELRouter_InternetWizard_PPTP_Account.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_PPTPPassword.Text = StrPassword_forWanPPTP;
            }
            else if (ch_PELRAVELRouter_InternetWizard_Connection_Type_L2TP.IsChecked == true)
            {
                br_PELRAVELRouter_InternetWizard_Summary_Wan.Height = 300;
                gr_Summary_Wan_Type_L2TP.Visibility = Visibility.Visible;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_WanType.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP");
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_L2TPAccount.Text = tbx_PELRAVELRouter_InternetWizard_L2TP_Account.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_Wan_L2TPPassword.Text = StrPassword_forWanL2TP;
            }

            //判斷 - 是否為 1組/組 wifi
            if (ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On.IsChecked == true)
            {
                // Single-network mode: the SSID must be non-empty and pass IsSSIDName. The
                // password box text is tested for emptiness, which works in either display mode
                // because asterisks keep the same length. The stored StrPassword_forWiFismart must
                // pass IsPreSharedKey.
                if(string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_Smart.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID"), (int)MsgStatus.Blank);
                    return;
                }
                else if(!MainWindow.IsSSIDName(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_Smart.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID"), (int)MsgStatus.Invalid);
                    return;
                }
                else if (string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_Password"), (int)MsgStatus.Blank);
                    return;
                }
                else if (!MainWindow.IsPreSharedKey(StrPassword_forWiFismart))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_Password"), (int)MsgStatus.Invalid);
                    return;
                }

                // Only the single-network block of the summary is shown; the per-band block is
                // hidden.
                gr_PELRAVELRouter_InternetWizard_Summary_SmartConnect_On.Visibility = Visibility.Visible;
                gr_PELRAVELRouter_InternetWizard_Summary_SmartConnect_Off.Visibility = Visibility.Collapsed;
                tb_PELRAVELRouter_InternetWizard_Summary_SmartConnect_SSID.Text = tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_Smart.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_SmartConnect_Password.Text = StrPassword_forWiFismart;
            }
            //判斷 - 是否為 多組wifi
            if (ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off.IsChecked == true)
            {
                // Separate-network mode checks 2.4 GHz, then 5 GHz, then the third band, each with
                // the same four checks as single-network mode. A band switched off is validated
                // like any other.
                if (string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_24G.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID"), (int)MsgStatus.Blank);
                    return;
                }
                else if (!MainWindow.IsSSIDName(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_24G.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID"), (int)MsgStatus.Invalid);
                    return;
                }
                else if (string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_Password"), (int)MsgStatus.Blank);
                    return;
                }
                else if (!MainWindow.IsPreSharedKey(StrPassword_forWiFiband1))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_Password"), (int)MsgStatus.Invalid);
                    return;
                }
                if (string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_5G.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID"), (int)MsgStatus.Blank);
                    return;
                }
                else if (!MainWindow.IsSSIDName(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_5G.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID"), (int)MsgStatus.Invalid);
                    return;
                }
                else if (string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_Password"), (int)MsgStatus.Blank);
                    return;
                }
                else if (!MainWindow.IsPreSharedKey(StrPassword_forWiFiband2))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_Password"), (int)MsgStatus.Invalid);
                    return;
                }
                if (string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_6G.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID"), (int)MsgStatus.Blank);
                    return;
                }
                else if (!MainWindow.IsSSIDName(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_6G.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID"), (int)MsgStatus.Invalid);
                    return;
                }
                else if (string.IsNullOrEmpty(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Text))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_Password"), (int)MsgStatus.Blank);
                    return;
                }
                else if (!MainWindow.IsPreSharedKey(StrPassword_forWiFiband3))
                {
                    MainWindow.InvalidMessageShow((string)this.FindResource("STR_Password"), (int)MsgStatus.Invalid);
                    return;
                }

                gr_PELRAVELRouter_InternetWizard_Summary_SmartConnect_On.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_InternetWizard_Summary_SmartConnect_Off.Visibility = Visibility.Visible;
                // ON or OFF comes from each band's toggle. A null IsChecked matches neither branch
                // and leaves the previous text in place.
                if (bt_PELRAVELRouter_InternetWizard_Wireless_Setting_24_ON.IsChecked == true)
                {
                    tb_PELRAVELRouter_InternetWizard_Summary_24_OnOff.Text = "ON";
                }
                else if (bt_PELRAVELRouter_InternetWizard_Wireless_Setting_24_ON.IsChecked == false)
                {
                    tb_PELRAVELRouter_InternetWizard_Summary_24_OnOff.Text = "OFF";
                }
                tb_PELRAVELRouter_InternetWizard_Summary_24_SSID.Text = tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_24G.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_24_Password.Text = StrPassword_forWiFiband1;

                if (bt_PELRAVELRouter_InternetWizard_Wireless_Setting_5G_ON.IsChecked == true)
                {
                    tb_PELRAVELRouter_InternetWizard_Summary_5_OnOff.Text = "ON";
                }
                else if (bt_PELRAVELRouter_InternetWizard_Wireless_Setting_5G_ON.IsChecked == false)
                {
                    tb_PELRAVELRouter_InternetWizard_Summary_5_OnOff.Text = "OFF";
                }
                tb_PELRAVELRouter_InternetWizard_Summary_5_SSID.Text = tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_5G.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_5_Password.Text = StrPassword_forWiFiband2;

                if (bt_PELRAVELRouter_InternetWizard_Wireless_Setting_6G_ON.IsChecked == true)
                {
                    tb_PELRAVELRouter_InternetWizard_Summary_6_OnOff.Text = "ON";
                }
                else if (bt_PELRAVELRouter_InternetWizard_Wireless_Setting_6G_ON.IsChecked == false)
                {
                    tb_PELRAVELRouter_InternetWizard_Summary_6_OnOff.Text = "OFF";
                }
                tb_PELRAVELRouter_InternetWizard_Summary_6_SSID.Text = tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_6G.Text;
                tb_PELRAVELRouter_InternetWizard_Summary_6_Password.Text = StrPassword_forWiFiband3;
            }
            // Reached when Smart Connect is on and valid, when it is off and every band is valid,
            // or when neither radio is checked. The summary then opens scrolled to the top.
            gr_PELRAVELRouter_InternetWizard_Wireless_Setting.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_InternetWizard_Summary.Visibility = Visibility.Visible;

            sv_PELRAVELRouter_InternetWizard_Summary.ScrollToTop();
        }

        /// <summary>
        /// Redraws the 2.4 GHz password box from StrPassword_forWiFiband1 in the toggle's mode; see
        /// the PPPoE toggle for why PassFocusOnce is set. No rule check runs on this path, because
        /// those run only for real edits.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Uses the same redraw for the opposite toggle direction.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Hides the custom caret when the 2.4 GHz password box loses focus.
        /// </summary>
        private void tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox_LostFocus(sender, e);
        }

        /// <summary>
        /// Redraws the 5 GHz password box from StrPassword_forWiFiband2 in the toggle's mode,
        /// without repeating the rule check.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Uses the same redraw for the opposite toggle direction.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Hides the custom caret when the 5 GHz password box loses focus.
        /// </summary>
        private void tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox_LostFocus(sender, e);
        }

        /// <summary>
        /// Redraws the third-band password box from StrPassword_forWiFiband3 in the toggle's mode,
        /// without repeating the rule check.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Uses the same redraw for the opposite toggle direction.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Hides the custom caret when the third-band password box loses focus.
        /// </summary>
        private void tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox_LostFocus(sender, e);
        }

        /// <summary>
        /// Redraws the single-network password box from StrPassword_forWiFismart in the toggle's
        /// mode, without repeating the rule check.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart_Hidden_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Uses the same redraw for the opposite toggle direction.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Hides the custom caret when the single-network password box loses focus.
        /// </summary>
        private void tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox_LostFocus(sender, e);
        }
        #endregion

        #region Wizard - Summary
        /// <summary>
        /// Returns to the Wi-Fi page. The entered values remain in the controls and in the stored
        /// strings.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Summary_Back_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_InternetWizard_Wireless_Setting.Visibility = Visibility.Visible;
            gr_PELRAVELRouter_InternetWizard_Summary.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The apply is done by the main window under this key; nothing is validated again here.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Summary_Apply_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.API_Query_Loading("Bt_PELRAVELRouter_InternetWizard_Summary_Apply");
        }
        #endregion

        /// <summary>
        /// Switching PPTP to a dynamic address empties and disables the three static fields, which
        /// Set_WAN_Next does not check in this mode. The null checks cover a Checked event raised
        /// while InitializeComponent is still assigning fields, before these boxes exist.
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
        /// Re-enables the static fields without restoring earlier text, so the user starts from
        /// empty boxes.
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
        /// L2TP version of the dynamic-address switch: it empties and disables the static fields,
        /// with the same null checks.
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
        /// Re-enables the L2TP static fields; their earlier text is not restored.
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

        /// <summary>
        /// Shows the single-network fields. When the phase-2 and IMDA rule checks are active,
        /// SetBTWiFiNextStatus is called with band -1, which matches no case, so no flag changes
        /// and Next is recomputed from bWifiRule_Smart alone. The null check allows for the event
        /// firing before both grids are assigned.
        /// </summary>
        private void ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On_Checked(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off != null && gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On != null)
            {
                gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On.Visibility = Visibility.Visible;
                if (NorraNor_MainWindow.isphase2Support && NorraNor_MainWindow.isIMDAusingCountry)
                {
                    SetBTWiFiNextStatus(true, -1);
                }
            }
        }

        /// <summary>
        /// Same early Checked call during InitializeComponent as above. Next is re-evaluated here
        /// from the stored band flags.
        /// </summary>
        private void ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off_Checked(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off != null && gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On != null)
            {
                gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off.Visibility = Visibility.Visible;
                if (NorraNor_MainWindow.isphase2Support && NorraNor_MainWindow.isIMDAusingCountry)
                {
                    SetBTWiFiNextStatus(true, -1);
                }
            }
        }

        /// <summary>
        /// Redraws the account password box in the new mode from StrPassword_forAccount; the live
        /// rule check is not repeated on this path.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_hide_password_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_InternetWizard_Password, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Uses the same redraw for the opposite toggle direction.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_hide_password_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_InternetWizard_Password, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Hides the custom caret when the account password box loses focus.
        /// </summary>
        private void tbx_PELRAVELRouter_InternetWizard_Password_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox_LostFocus(sender, e);
        }

        /// <summary>
        /// Redraws the verify box from StrPassword_forAccountVerify in the toggle's mode.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_hide_password_verify_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_InternetWizard_Password_Verify, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Uses the same redraw for the opposite toggle direction.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_hide_password_verify_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                PassFocusOnce = true;
                Password_TextChanged(tbx_PELRAVELRouter_InternetWizard_Password_Verify, null);
                if (Border_Caret != null)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Hides the custom caret when the verify box loses focus.
        /// </summary>
        private void tbx_PELRAVELRouter_InternetWizard_Password_Verify_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox_LostFocus(sender, e);
        }

        /// <summary>
        /// Fills the six MAC part boxes from the main window's MAC address for the host IP; the
        /// lookup is called again for each use. The result is split on colons with empty entries
        /// dropped, so "AA:BB:CC:DD:EE:FF" puts AA in box 0 through FF in box 5. At least six parts
        /// are expected, because indexes 0 to 5 are read.
        /// </summary>
        private void bt_PELRAVELRouter_InternetWizard_Dynamic_IP_Clone_MAC_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.GetMACAddressByHostIp() != "" && MainWindow.GetMACAddressByHostIp() != null)
            {
                string[] _sAry = MainWindow.GetMACAddressByHostIp().Split(new[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_0.Text = _sAry[0];
                tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_1.Text = _sAry[1];
                tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_2.Text = _sAry[2];
                tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_3.Text = _sAry[3];
                tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_4.Text = _sAry[4];
                tbx_PELRAVELRouter_InternetWizard_Dynamic_IP_MAC_5.Text = _sAry[5];
            }
        }

        /// <summary>
        /// Shows the rule popup for the icon under the mouse, chosen by the Grid's Name: the three
        /// band icons share one popup, while the Smart icon and the account icon each have their
        /// own. If the sender is not a Grid, the cast gives null and reading Name throws; the catch
        /// then collapses all three popups. An unknown name changes nothing.
        /// </summary>
        private void WPA_PWRule_Popup_Show(object sender, MouseEventArgs e)
        {
            try
            {
                switch ((sender as Grid).Name)
                {
                    case "bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_24G":
                    case "bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_5G":
                    case "bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_6G":
                        gr_WPA_PWRule_Popup_ByWiFi.Visibility = Visibility.Visible;
                        break;
                    case "bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_Smart":
                        gr_WPA_PWRule_Popup_BySmartWiFi.Visibility = Visibility.Visible;
                        break;
                    case "bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule":
                        gr_WPA_PWRule_Popup.Visibility = Visibility.Visible;
                        break;
                }
            }
            catch
            {
                gr_WPA_PWRule_Popup.Visibility = Visibility.Collapsed;
                gr_WPA_PWRule_Popup_BySmartWiFi.Visibility = Visibility.Collapsed;
                gr_WPA_PWRule_Popup_ByWiFi.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Counterpart of WPA_PWRule_Popup_Show: it collapses the popup for the icon the mouse
        /// left, using the same name mapping and the same catch.
        /// </summary>
        private void WPA_PWRule_Popup_Hide(object sender, MouseEventArgs e)
        {
            try
            {
                switch ((sender as Grid).Name)
                {
                    case "bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_24G":
                    case "bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_5G":
                    case "bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_6G":
                        gr_WPA_PWRule_Popup_ByWiFi.Visibility = Visibility.Collapsed;
                        break;
                    case "bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule_Smart":
                        gr_WPA_PWRule_Popup_BySmartWiFi.Visibility = Visibility.Collapsed;
                        break;
                    case "bt_PELRAVELRouter_InternetWizard_hide_password_PSK_PSKRule":
                        gr_WPA_PWRule_Popup.Visibility = Visibility.Collapsed;
                        break;
                }
            }
            catch
            {
                gr_WPA_PWRule_Popup.Visibility = Visibility.Collapsed;
                gr_WPA_PWRule_Popup_BySmartWiFi.Visibility = Visibility.Collapsed;
                gr_WPA_PWRule_Popup_ByWiFi.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Records one section's rule result and recomputes whether Wi-Fi Next is enabled. _band 0
        /// is Smart Connect and 1 to 3 are the bands; any other value, such as the -1 from the
        /// Smart Connect radios, only recomputes. With Smart Connect on, only the Smart flag
        /// counts. Otherwise all three band flags must be true, so 2.4 GHz true, 5 GHz false and
        /// third band true leaves Next disabled.
        /// </summary>
        private void SetBTWiFiNextStatus(bool _bo, int _band)
        {
            switch (_band)
            {
                case 0://Smart Connect
                    bWifiRule_Smart = _bo;
                    break;
                case 1://2G
                    bWifiRule_2G = _bo;
                    break;
                case 2://5G
                    bWifiRule_5G = _bo;
                    break;
                case 3://6G
                    bWifiRule_6G = _bo;
                    break;
            }

            if (ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On.IsChecked == true)//smart wifi(Password)
            {
                bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Next.IsEnabled = bWifiRule_Smart;
            }
            else//2g,5g & 6g
            {
                bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Next.IsEnabled = (bWifiRule_2G && bWifiRule_5G && bWifiRule_6G);
            }
        }

        #region 產生光標
        /// <summary>
        /// On focus, places the text cursor after the last character. The try swallows the
        /// exception raised when the sender is not a TextBox.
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
                catch { }
            }
        }
        /// <summary>
        /// PasswordBox version: puts the cursor after the last character through SetPbxSelect, and
        /// swallows any exception.
        /// </summary>
        private void pbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    PasswordBox _pbx = (sender as PasswordBox);
                    SetPbxSelect(_pbx, _pbx.Password.Length, 0);
                }
                catch { }
            }
        }
        /// <summary>
        /// PasswordBox has no public Select, so its non-public instance Select(int, int) is invoked
        /// by reflection with a start and a length. If that method cannot be found, GetMethod
        /// returns null and Invoke throws NullReferenceException, which pbx_PELRAVELRouter_GotFocus
        /// swallows.
        /// </summary>
        private void SetPbxSelect(PasswordBox _pbx, int _startpos, int _length)
        {
            _pbx.GetType().GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke
                               (_pbx, new object[] { _startpos, _length });
        }
        /// <summary>
        /// Picks the general caret border, then moves it to the new caret index.
        /// </summary>
        public void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            setCaretPosObj(false);
            ChangeCaretPos(sender as TextBox);
        }
        /// <summary>
        /// Same as TextBox_SelectionChanged, but for boxes on the Wi-Fi page, which use the byWiFi
        /// caret borders.
        /// </summary>
        public void TextBox_SelectionChanged_ByWiFi(object sender, RoutedEventArgs e)
        {
            setCaretPosObj(true);
            ChangeCaretPos(sender as TextBox);
        }
        /// <summary>
        /// Draws the custom caret. It takes the caret's rectangle inside the box, translates the
        /// box origin into the container that holds the caret border, and places the border there.
        /// It returns early once after a show/hide toggle, and whenever there is no box or no caret
        /// border. Errors are logged, not thrown.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // Uses up the one-shot skip set by the toggle handlers, so their text rewrite does not
            // move the caret or refocus the box.
            if (PassFocusOnce)
            {
                PassFocusOnce = false;
                return;
            }
            if (TextBoxBuffer == null || Border_Caret == null)
            {
                return;
            }
            try
            {
                Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
                // An infinite coordinate, as in Rect.Empty, means no laid-out position is
                // available for that index, so nothing is moved.
                if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
                {
                    // The border is made visible only while a box has focus; after
                    // TextBox_LostFocus it stays hidden even if the selection changes.
                    if (GetTextBoxFocus)
                    {
                        if (Border_Caret.Visibility != Visibility.Visible)
                            Border_Caret.Visibility = Visibility.Visible;
                    }
                    #region WIFI SETTING (SMART) /(24G ,5G ,6G)
                    Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), gr_PELRAVELRouter_InternetWizard_Create_Account);
                    // Boxes on the Wi-Fi page are measured against the Wi-Fi page's parent grid,
                    // and every other box against the account grid. The margin computed below is
                    // relative to that container.
                    switch (TextBoxBuffer.Name)
                    {
                        case "tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_Smart":
                        case "tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart":
                        case "tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_24G":
                        case "tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_5G":
                        case "tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_6G":
                        case "tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G":
                        case "tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G":
                        case "tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G":
                            Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), gr_PELRAVELRouter_InternetWizard_Wireless_Setting_parents);
                            break;
                        default:
                            Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), gr_PELRAVELRouter_InternetWizard_Create_Account);
                            break;
                    }

                    // The caret is drawn 8 units shorter than the character rectangle and 4 units
                    // lower, and a rectangle under 8 units tall gives a zero-height caret. For
                    // example, a rectangle at X 30, Y 2 with height 24, in a box whose origin is
                    // at 100, 50, gives a caret 16 tall with left margin 130 and top margin 56.
                    if (Rect_Caret.Height < 8)
                    {
                        Border_Caret.Height = 0;
                    }
                    else
                    {
                        Border_Caret.Height = Rect_Caret.Height - 8;
                    }
                    #endregion
                    Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
                    // Focus is returned to the box after the caret moves; PassFocusOnce exists to
                    // skip this step after a toggle.
                    TextBoxBuffer.Focus();
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Wizard CaretPos:" + ex.StackTrace, false);
            }
        }
        /// <summary>
        /// Chooses one of four caret borders, white or black, in the Wi-Fi or the general variant,
        /// from DataCenter.PlatformInfo.UI_Platform. White is used for 1, 3, 6, 8, 11, 13 and 15;
        /// every other value, including unlisted ones, gets black. Exceptions are logged and leave
        /// Border_Caret unchanged.
        /// </summary>
        private void setCaretPosObj(bool _isByWifi)
        {
            try
            {
                if (_isByWifi)/* ALL WIFI 選擇*/
                {
                    if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 15)
                    { Border_Caret = Border_Caret_white_byWiFi; }
                    else
                    if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 4 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 16)
                    { Border_Caret = Border_Caret_black_byWiFi; }
                    else
                    if (DataCenter.PlatformInfo.UI_Platform == 7)
                    { Border_Caret = Border_Caret_black_byWiFi; }
                    else
                    if (DataCenter.PlatformInfo.UI_Platform == 8)
                    { Border_Caret = Border_Caret_white_byWiFi; }
                    else
                    if (DataCenter.PlatformInfo.UI_Platform == 9)
                    { Border_Caret = Border_Caret_black_byWiFi; }
                    else
                    if (DataCenter.PlatformInfo.UI_Platform == 10)
                    { Border_Caret = Border_Caret_black_byWiFi; }
                    else
                    if (DataCenter.PlatformInfo.UI_Platform == 11)
                    { Border_Caret = Border_Caret_white_byWiFi; }
                    else
                    { Border_Caret = Border_Caret_black_byWiFi; }
                }
                else/* ALL 其它選擇*/
                {
                    if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 13 || DataCenter.PlatformInfo.UI_Platform == 15)
                    { Border_Caret = Border_Caret_white; }
                    else
                    if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 4 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 14 || DataCenter.PlatformInfo.UI_Platform == 16)
                    { Border_Caret = Border_Caret_black; }
                    else
                    if (DataCenter.PlatformInfo.UI_Platform == 7)
                    { Border_Caret = Border_Caret_black; }
                    else
                    if (DataCenter.PlatformInfo.UI_Platform == 8)
                    { Border_Caret = Border_Caret_white; }
                    else
                    if (DataCenter.PlatformInfo.UI_Platform == 9)
                    { Border_Caret = Border_Caret_black; }
                    else
                    if (DataCenter.PlatformInfo.UI_Platform == 10)
                    { Border_Caret = Border_Caret_black; }
                    else
                    if (DataCenter.PlatformInfo.UI_Platform == 11)
                    { Border_Caret = Border_Caret_white; }
                    else
                    { Border_Caret = Border_Caret_black; }
                }

            }
            catch (Exception e)
            {
                Log.LibLogWriter(e.StackTrace, false);
            }
        }
        /// <summary>
        /// Marks a box as focused, selects the general caret border and positions it.
        /// </summary>
        public void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            try
            {
                setCaretPosObj(false);
                ChangeCaretPos(sender as TextBox);
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(ex.StackTrace, false);
            }
        }
        /// <summary>
        /// Same as TextBox_GotFocus, but for Wi-Fi page boxes, which use the byWiFi caret borders.
        /// </summary>
        public void TextBox_GotFocus_ByWiFi(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            try
            {
                setCaretPosObj(true);
                ChangeCaretPos(sender as TextBox);
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(ex.StackTrace, false);
            }
        }
        /// <summary>
        /// Clears the focus flag and hides the active caret and all four caret borders, so no caret
        /// appears again until a box regains focus. If no caret has been chosen yet, the first
        /// assignment throws on the null Border_Caret, the catch logs it, and the other four
        /// borders are left as they were.
        /// </summary>
        public void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    GetTextBoxFocus = false;
                    Border_Caret.Visibility = Visibility.Hidden;
                    Border_Caret_white_byWiFi.Visibility = Visibility.Hidden;
                    Border_Caret_white.Visibility = Visibility.Hidden;
                    Border_Caret_black_byWiFi.Visibility = Visibility.Hidden;
                    Border_Caret_black.Visibility = Visibility.Hidden;
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.StackTrace, false);
                }
            }
        }
        #endregion

        /// <summary>
        /// Compares the account name with the stored account password on every edit. When both are
        /// non-empty and equal, rule indicator 4 is shown and Create Account is disabled; for
        /// example, name "admin" with password "admin". When they differ and phase-2 is supported,
        /// PW_allRule_Pass decides the button state. If either value is empty, nothing changes.
        /// </summary>
        private void AccountName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != null)
            {
                //"Account name_cannot same as the password"
                TextBox _box = sender as TextBox;
                if (!string.IsNullOrEmpty(_box.Text) && !string.IsNullOrEmpty(StrPassword_forAccount))
                {
                    Visibility _bo = (_box.Text == StrPassword_forAccount) ? Visibility.Visible : Visibility.Collapsed;
                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_4.Visibility = _bo;
                    bool _bEnable = !(_bo== Visibility.Visible);
                    if (_bEnable && NorraNor_MainWindow.isphase2Support)
                    {
                        try
                        {
                            // If the rule check throws, _bEnable stays true, so the button ends up
                            // enabled.
                            _bEnable = MainWindow.PW_allRule_Pass(StrPassword_forAccount,
                                                                  _box.Text,
                                                                  tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_1,
                                                                  tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_2,
                                                                  tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_3,
                                                                  tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_4,
                                                                  null);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    bt_PELRAVELRouter_InternetWizard_Create_Account.IsEnabled = _bEnable;
                }
            }
        }

        /// <summary>
        /// Keeps each password box's real value in its own field while the box shows that value or
        /// asterisks. For a real edit it loads the box's stored string, applies the first change
        /// from the event, rewrites the box in its current mode, moves the caret after the edit,
        /// stores the result back, and runs any live rule check. When called with null event args
        /// by the toggles, it only redraws the box.
        /// </summary>
        private void Password_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox _box = sender as TextBox;
            if (_box != null)
            {
                try
                {
                    // Each rewrite of _box.Text below raises TextChanged again, synchronously;
                    // with ChangeHidden set, those nested calls do nothing.
                    if (!ChangeHidden)//拖拉時提防遞迴
                    {
                        if (_box == tbx_PELRAVELRouter_InternetWizard_Password)
                        {
                            initpw_textbox = bt_PELRAVELRouter_InternetWizard_hide_password.IsChecked.Value;
                            StrPassword = StrPassword_forAccount;
                        }
                        else if (_box == tbx_PELRAVELRouter_InternetWizard_Password_Verify)
                        {
                            initpw_textbox = bt_PELRAVELRouter_InternetWizard_hide_password_verify.IsChecked.Value;
                            StrPassword = StrPassword_forAccountVerify;
                        }
                        else if (_box == tbx_PELRAVELRouter_InternetWizard_PPPoE_Password)
                        {
                            initpw_textbox = bt_PELRAVELRouter_InternetWizard_PPPoE_Password_Hidden.IsChecked.Value;
                            StrPassword = StrPassword_forWanPPPoE;
                        }
                        else if (_box == tbx_PELRAVELRouter_InternetWizard_PPTP_Password)
                        {
                            initpw_textbox = bt_PELRAVELRouter_InternetWizard_PPTP_Password_Hidden.IsChecked.Value;
                            StrPassword = StrPassword_forWanPPTP;
                        }
                        else if (_box == tbx_PELRAVELRouter_InternetWizard_L2TP_Password)
                        {
                            initpw_textbox = bt_PELRAVELRouter_InternetWizard_L2TP_Password_Hidden.IsChecked.Value;
                            StrPassword = StrPassword_forWanL2TP;
                        }
                        else if (_box == tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart)
                        {
                            initpw_textbox = bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart_Hidden.IsChecked.Value;
                            StrPassword = StrPassword_forWiFismart;
                        }
                        else if (_box == tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G)
                        {
                            initpw_textbox = bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G_Hidden.IsChecked.Value;
                            StrPassword = StrPassword_forWiFiband1;
                        }
                        else if (_box == tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G)
                        {
                            initpw_textbox = bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G_Hidden.IsChecked.Value;
                            StrPassword = StrPassword_forWiFiband2;
                        }
                        else if (_box == tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G)
                        {
                            initpw_textbox = bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G_Hidden.IsChecked.Value;
                            StrPassword = StrPassword_forWiFiband3;
                        }
                        // The guard is raised before any rewrite, so it already covers the first
                        // nested event.
                        ChangeHidden = true;
                        // e is null only when a show/hide toggle calls in. That path skips the
                        // splice and just redraws the box from the stored string.
                        if (e != null)
                        {
                            TextChangeBuffer = e.Changes.FirstOrDefault();
                            // The newly typed or pasted characters are read from the box before it
                            // is rewritten. In asterisk mode these are the only real characters in
                            // the box; everything else is mask.
                            StrPassword_TextBox = _box.Text.Substring(TextChangeBuffer.Offset, TextChangeBuffer.AddedLength);
                            // Handles deletion, and the removed part of a replacement, by cutting
                            // the same range from the stored string. For example, stored "abcd"
                            // shown as "****": deleting the second character gives Offset 1 and
                            // RemovedLength 1, so the stored value becomes "acd", the box "***",
                            // and the caret 1.
                            if (TextChangeBuffer.RemovedLength > 0)
                            {
                                // An empty box after the change means everything was removed, so
                                // the stored string is reset rather than spliced.
                                if (string.IsNullOrEmpty(_box.Text))
                                {
                                    StrPassword = "";
                                }
                                else
                                {
                                    StrPassword = StrPassword.Substring(0, TextChangeBuffer.Offset) + StrPassword.Substring(TextChangeBuffer.Offset + TextChangeBuffer.RemovedLength);
                                }

                                if (initpw_textbox)
                                    _box.Text = StrPassword;
                                else
                                    _box.Text = StrHideSymbol.Substring(0, _box.Text.Length);
                                _box.CaretIndex = TextChangeBuffer.Offset;
                            }
                            // Handles insertion, and the second half of a replacement, by
                            // inserting the new text at the same offset. For example, stored "abc"
                            // shown as "***": typing "d" at the end gives Offset 3 and AddedLength
                            // 1, so the value becomes "abcd", the box "****", and the caret 4.
                            // Selecting "b" and typing "x" runs both steps: "ac" after the cut,
                            // then "axc".
                            if (TextChangeBuffer.AddedLength > 0)
                            {
                                if (string.IsNullOrEmpty(StrPassword))
                                {
                                    StrPassword = StrPassword_TextBox;
                                }
                                else
                                {
                                    StrPassword = StrPassword.Substring(0, TextChangeBuffer.Offset) + StrPassword_TextBox + StrPassword.Substring(TextChangeBuffer.Offset);
                                }

                                if (initpw_textbox)
                                    _box.Text = StrPassword;
                                else
                                    _box.Text = StrHideSymbol.Substring(0, _box.Text.Length);
                                // The caret goes after the inserted text, so typing continues from
                                // the right place once the box has been rewritten.
                                _box.CaretIndex = TextChangeBuffer.Offset + TextChangeBuffer.AddedLength;
                            }


                            // Writes the spliced value back to the field that belongs to this box,
                            // then runs that box's rule check. The account password is checked
                            // against the username when phase-2 is supported. The Wi-Fi passwords
                            // are checked against their SSID only with phase-2 and IMDA, reporting
                            // to SetBTWiFiNextStatus with band 0 for Smart and 1 to 3 for the
                            // bands. Exceptions from PW_allRule_Pass are swallowed, leaving the
                            // button unchanged.
                            if (_box == tbx_PELRAVELRouter_InternetWizard_Password)
                            {
                                StrPassword_forAccount = StrPassword;
                                if (NorraNor_MainWindow.isphase2Support)
                                {
                                    try
                                    {
                                        bool _bRuleReg = MainWindow.PW_allRule_Pass(StrPassword,
                                                                                    tbx_PELRAVELRouter_InternetWizard_Username.Text,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_1,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_2,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_3,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Rule_4,
                                                                                    null);
                                        bt_PELRAVELRouter_InternetWizard_Create_Account.IsEnabled = _bRuleReg;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                            else if (_box == tbx_PELRAVELRouter_InternetWizard_Password_Verify)
                            {
                                StrPassword_forAccountVerify = StrPassword;
                            }
                            else if (_box == tbx_PELRAVELRouter_InternetWizard_PPPoE_Password)
                            {
                                StrPassword_forWanPPPoE = StrPassword;
                            }
                            else if (_box == tbx_PELRAVELRouter_InternetWizard_PPTP_Password)
                            {
                                StrPassword_forWanPPTP = StrPassword;
                            }
                            else if (_box == tbx_PELRAVELRouter_InternetWizard_L2TP_Password)
                            {
                                StrPassword_forWanL2TP = StrPassword;
                            }
                            else if (_box == tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart)
                            {
                                StrPassword_forWiFismart = StrPassword;
                                if (NorraNor_MainWindow.isphase2Support && NorraNor_MainWindow.isIMDAusingCountry)
                                {
                                    try
                                    {
                                        bool _bRuleReg = MainWindow.PW_allRule_Pass(StrPassword,
                                                                                    tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_Smart.Text,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key_Rule_1,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key_Rule_2,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key_Rule_3,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key_Rule_4,
                                                                                    null);
                                        SetBTWiFiNextStatus(_bRuleReg, 0);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                            else if (_box == tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G)
                            {
                                StrPassword_forWiFiband1 = StrPassword;
                                if (NorraNor_MainWindow.isphase2Support && NorraNor_MainWindow.isIMDAusingCountry)
                                {
                                    try
                                    {
                                        bool _bRuleReg = MainWindow.PW_allRule_Pass(StrPassword,
                                                                                    tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_24G.Text,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless2G_Pre_Shared_Key_Rule_1,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless2G_Pre_Shared_Key_Rule_2,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless2G_Pre_Shared_Key_Rule_3,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless2G_Pre_Shared_Key_Rule_4,
                                                                                    null);
                                        SetBTWiFiNextStatus(_bRuleReg, 1);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                            else if (_box == tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G)
                            {
                                StrPassword_forWiFiband2 = StrPassword;
                                if (NorraNor_MainWindow.isphase2Support && NorraNor_MainWindow.isIMDAusingCountry)
                                {
                                    try
                                    {
                                        bool _bRuleReg = MainWindow.PW_allRule_Pass(StrPassword,
                                                                                    tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_5G.Text,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless5G_Pre_Shared_Key_Rule_1,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless5G_Pre_Shared_Key_Rule_2,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless5G_Pre_Shared_Key_Rule_3,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless5G_Pre_Shared_Key_Rule_4,
                                                                                    null);
                                        SetBTWiFiNextStatus(_bRuleReg, 2);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                            else if (_box == tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G)
                            {
                                StrPassword_forWiFiband3 = StrPassword;
                                if (NorraNor_MainWindow.isphase2Support && NorraNor_MainWindow.isIMDAusingCountry)
                                {
                                    try
                                    {
                                        bool _bRuleReg = MainWindow.PW_allRule_Pass(StrPassword,
                                                                                    tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_6G.Text,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless6G_Pre_Shared_Key_Rule_1,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless6G_Pre_Shared_Key_Rule_2,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless6G_Pre_Shared_Key_Rule_3,
                                                                                    tb__PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless6G_Pre_Shared_Key_Rule_4,
                                                                                    null);
                                        SetBTWiFiNextStatus(_bRuleReg, 3);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        else if (initpw_textbox)
                            _box.Text = StrPassword;
                        else
                            _box.Text = StrHideSymbol.Substring(0, _box.Text.Length);
                        // The guard is cleared only after all rewrites, because their nested
                        // TextChanged events must still be ignored.
                        ChangeHidden = false;
                    }
                }
                catch (Exception ee)
                {
                    // Any failure, such as masking more characters than StrHideSymbol holds, is
                    // logged and the guard reset. The stored field then keeps its value from
                    // before this edit.
                    Log.LibLogWriter(ee.StackTrace, false);
                    ChangeHidden = false;
                }
            }
        }

        /// <summary>
        /// Passes mouse-wheel scrolling over the wizard to the main window's scroll handler.
        /// </summary>
        private void sv_internetwizard_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            MainWindow.SV_Main_PreviewMouseWheel(sender, e);
        }
    }
}
