/*
 * Drives a WPF control panel's internet wizard and main-page menu by switching which grids are
 * visible and by starting or stopping two status timers. Opening the wizard creates its child
 * control on first use, hides the main page, collapses every wizard step, runs the child's
 * initialiser, stops the timers and starts a query keyed by a string. Closing reverses the
 * visibility and restarts the timers only if the dashboard is the visible content. The menu
 * handler routes on the clicked RadioButton's Name. For a content page it records the selection,
 * hides all content through CollapsedAllMainPageContent, shows one panel (building its child
 * controls on first visit), sets the timers and queries. The Game Center and Advanced parent items
 * only toggle their sub-menus through MenuDisplayLogic.
 */
using System.Windows;
using System.Windows.Controls;
using static NorraNor.DataCenter;

namespace NorraNor
{
    public partial class NorraNor_MainWindow : UserControl
    {
        //++ for Internet Wizard
        private void Bt_PELRAVELRouter_MainPage_Internet_Wizard_Click(object sender, RoutedEventArgs e)
        {
            // The wizard child is built and attached only on the first open; later opens reuse the
            // same instance. The null check also keeps it from being added to the host grid a
            // second time, which WPF rejects because an element can have only one logical parent.
            if (_child_InternetWizard == null)
            {
                _child_InternetWizard = new FENRAVIKRouter_InternetWizard(this);
                gr_PELRAVELRouter_InternerWizard_child.Children.Add(_child_InternetWizard);
            }

            // Swaps the main page for the wizard. It then sends the show-mask command to "MainUI".
            // The close handler sends the matching hide command, so the two calls must stay
            // paired.
            gr_PELRAVELRouter_MainPage.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_InternetWizard.Visibility = Visibility.Visible;
            Transfer_ToUI("MainUI", CMD_Show_PopWindow_Mask);

            //UI Initialzie
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Create_Account.Visibility = Visibility.Collapsed;
            // Every wizard step is collapsed so that the wizard reopens with no step showing. The
            // reconnect and WAN-checking grids belong to this window rather than to the child,
            // which is why they carry no _child_InternetWizard prefix. The close handler repeats
            // the same list, so a new step grid must be added to both.
            gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Dynamic_IP.Visibility = Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Fixed_IP.Visibility = Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_PPPoE.Visibility = Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_PPTP.Visibility = Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_L2TP.Visibility = Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Wireless_Setting.Visibility = Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Summary.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_InternetWizard_Checking_WAN.Visibility = Visibility.Collapsed;

            //Internet Wizard Get Data
            _child_InternetWizard.Internet_Wizard_Init();

            // The two status timers are paused while the wizard is open. The close handler
            // restarts them only if the dashboard is showing.
            t_RouterStatus.Stop();
            t_DeviceConnectionStatus.Stop();

            // Keyboard focus is moved onto the wizard title, because the main-page control that
            // raised the click has just been collapsed.
            tb_PELRAVELRouter_InternetWizard_title.Focus();
            // No step is made visible here, so which step appears first depends on this query. The
            // key is the clicked button's name without the _Click suffix, the same convention used
            // by every query call in this file.
            API_Query_Loading("Bt_PELRAVELRouter_MainPage_Internet_Wizard");

        }
        /// <summary>
        /// Assumes the wizard has been opened at least once, because _child_InternetWizard is
        /// dereferenced without a null check. If it is still null, the first child access throws
        /// NullReferenceException.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Close_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_MainPage.Visibility = Visibility.Visible;
            gr_PELRAVELRouter_InternetWizard.Visibility = Visibility.Collapsed;
            Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);

            //UI Initialzie
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Create_Account.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Dynamic_IP.Visibility = Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Fixed_IP.Visibility = Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_PPPoE.Visibility = Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_PPTP.Visibility = Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_L2TP.Visibility = Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Wireless_Setting.Visibility = Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Summary.Visibility = Visibility.Collapsed;
            gr_PELRAVELRouter_InternetWizard_Checking_WAN.Visibility = Visibility.Collapsed;

            // Only the dashboard branch of the menu handler starts the timers, and every other
            // content page stops them. For example, opening the wizard from the WAN page and then
            // closing it leaves both timers stopped. Opening it from the dashboard and closing it
            // restarts them.
            if (sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.Visibility == Visibility.Visible)
            {
                t_RouterStatus.Start();
                t_DeviceConnectionStatus.Start();
            }
        }

        private void Bt_PELRAVELRouter_InternetWizard_Create_Account_Click(object sender, RoutedEventArgs e)
        { }

        /// <summary>
        /// Retrying the connection goes through the query with this button's key. No visibility is
        /// changed here.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Reconnect_reconnect_Click(object sender, RoutedEventArgs e)
        {
            API_Query_Loading("Bt_PELRAVELRouter_InternetWizard_Reconnect_reconnect");
        }

        /// <summary>
        /// Skipping the reconnect prompt moves straight to the connection-type step locally,
        /// without issuing any query.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Reconnect_ignore_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Going back from the connection-type step is left to the query. This handler changes no
        /// visibility itself, unlike the ignore handler above.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Connection_Type_Back_Click(object sender, RoutedEventArgs e)
        {
            API_Query_Loading("Bt_PELRAVELRouter_InternetWizard_Connection_Type_Back");
        }
        private void Bt_PELRAVELRouter_InternetWizard_Connection_Type_Next_Click(object sender, RoutedEventArgs e)
        { }

        private void Bt_PELRAVELRouter_InternetWizard_Set_WAN_Back_Click(object sender, RoutedEventArgs e)
        { }
        private void Bt_PELRAVELRouter_InternetWizard_Set_WAN_Next_Click(object sender, RoutedEventArgs e)
        { }

        private void bt_PELRAVELRouter_InternetWizard_PPPoE_Password_Hidden_Checked(object sender, RoutedEventArgs e)
        { }
        private void bt_PELRAVELRouter_InternetWizard_PPPoE_Password_Hidden_Unchecked(object sender, RoutedEventArgs e)
        { }
        private void tbx_PELRAVELRouter_InternetWizard_PPPoE_Password_LostFocus(object sender, RoutedEventArgs e)
        { }
        private void bt_PELRAVELRouter_InternetWizard_PPTP_Password_Hidden_Checked(object sender, RoutedEventArgs e)
        { }
        private void bt_PELRAVELRouter_InternetWizard_PPTP_Password_Hidden_Unchecked(object sender, RoutedEventArgs e)
        { }
        private void tbx_PELRAVELRouter_InternetWizard_PPTP_Password_LostFocus(object sender, RoutedEventArgs e)
        { }
        private void bt_PELRAVELRouter_InternetWizard_L2TP_Password_Hidden_Checked(object sender, RoutedEventArgs e)
        { }
        private void bt_PELRAVELRouter_InternetWizard_L2TP_Password_Hidden_Unchecked(object sender, RoutedEventArgs e)
        { }
        private void tbx_PELRAVELRouter_InternetWizard_L2TP_Password_LostFocus(object sender, RoutedEventArgs e)
        { }

        private void Bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Back_Click(object sender, RoutedEventArgs e)
        { }
        private void Bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Next_Click(object sender, RoutedEventArgs e)
        { }
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G_Hidden_Checked(object sender, RoutedEventArgs e)
        { }
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G_Hidden_Unchecked(object sender, RoutedEventArgs e)
        { }
        private void tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G_LostFocus(object sender, RoutedEventArgs e)
        { }
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G_Hidden_Checked(object sender, RoutedEventArgs e)
        { }
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G_Hidden_Unchecked(object sender, RoutedEventArgs e)
        { }
        private void tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G_LostFocus(object sender, RoutedEventArgs e)
        { }
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G_Hidden_Checked(object sender, RoutedEventArgs e)
        { }
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G_Hidden_Unchecked(object sender, RoutedEventArgs e)
        { }
        private void tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G_LostFocus(object sender, RoutedEventArgs e)
        { }
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart_Hidden_Checked(object sender, RoutedEventArgs e)
        { }
        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart_Hidden_Unchecked(object sender, RoutedEventArgs e)
        { }
        private void tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart_LostFocus(object sender, RoutedEventArgs e)
        { }

        private void Bt_PELRAVELRouter_InternetWizard_Summary_Back_Click(object sender, RoutedEventArgs e)
        { }
        /// <summary>
        /// Applying the summary only starts the query keyed by this button's name. Nothing on
        /// screen is changed here.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Summary_Apply_Click(object sender, RoutedEventArgs e)
        {
            API_Query_Loading("Bt_PELRAVELRouter_InternetWizard_Summary_Apply");
        }

        private void ch_PELRAVELRouter_InternetWizard_PPTP_DynamicIP_Checked(object sender, RoutedEventArgs e)
        { }
        private void ch_PELRAVELRouter_InternetWizard_PPTP_StaticIP_Checked(object sender, RoutedEventArgs e)
        { }
        private void ch_PELRAVELRouter_InternetWizard_L2TP_DynamicIP_Checked(object sender, RoutedEventArgs e)
        { }
        private void ch_PELRAVELRouter_InternetWizard_L2TP_StaticIP_Checked(object sender, RoutedEventArgs e)
        { }

        private void ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On_Checked(object sender, RoutedEventArgs e)
        { }
        private void ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off_Checked(object sender, RoutedEventArgs e)
        { }

        private void bt_PELRAVELRouter_InternetWizard_hide_password_Checked(object sender, RoutedEventArgs e)
        { }
        private void bt_PELRAVELRouter_InternetWizard_hide_password_Unchecked(object sender, RoutedEventArgs e)
        { }
        private void tbx_PELRAVELRouter_InternetWizard_Password_LostFocus(object sender, RoutedEventArgs e)
        { }
        private void pbx_PELRAVELRouter_InternetWizard_Password_PasswordChanged(object sender, RoutedEventArgs e)
        { }
        private void bt_PELRAVELRouter_InternetWizard_hide_password_verify_Checked(object sender, RoutedEventArgs e)
        { }
        private void bt_PELRAVELRouter_InternetWizard_hide_password_verify_Unchecked(object sender, RoutedEventArgs e)
        { }
        private void tbx_PELRAVELRouter_InternetWizard_Password_Verify_LostFocus(object sender, RoutedEventArgs e)
        { }
        private void pbx_PELRAVELRouter_InternetWizard_Password_Verify_PasswordChanged(object sender, RoutedEventArgs e)
        { }

        private void bt_PELRAVELRouter_InternetWizard_Dynamic_IP_Clone_MAC_Click(object sender, RoutedEventArgs e)
        { }
        //-- for Internet Wizard

        //++ for Main Page UI
        private void Rb_PELRAVELRouter_MainPage_Menu_Click(object sender, RoutedEventArgs e)
        {
            // While bInitialize is true, every menu click is ignored before the sender is even
            // looked at.
            if (bInitialize)
                return;

            // The sender's XAML Name is the only routing key. Renaming a menu RadioButton makes
            // its clicks fall through every branch and do nothing. If this handler is attached to
            // anything other than a RadioButton, the as cast yields null and reading Name throws.
            string sMenu = (sender as RadioButton).Name;
            if (sMenu == "ch_PELRAVELRouter_MainPage_Menu_Dashboard")
            {
                // Dashboard is the only branch that starts the two timers. It also calls
                // MenuDisplayLogic, which closes any open sub-menu and unchecks every sub-menu
                // item.
                MenuSelectedUI = sMenu;
                MenuDisplayLogic();
                CollapsedAllMainPageContent();
                sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.Visibility = Visibility.Visible;

                t_RouterStatus.Start();
                t_DeviceConnectionStatus.Start();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Menu_Dashboard");
            }
            else if (sMenu == "ch_PELRAVELRouter_MainPage_Menu_GameCenter")
            {
                // The Game Center parent item only toggles its sub-menu. MenuSelectedUI and the
                // visible content are left unchanged, so the previous page stays on screen.
                MenuDisplayLogic();
            }
            else if (sMenu == "ch_PELRAVELRouter_MainPage_Sub_Menu_GameBoost")
            {
                // Sub-menu items skip MenuDisplayLogic, so the sub-menu they belong to stays open.
                MenuSelectedUI = sMenu;
                CollapsedAllMainPageContent();
                // The Game Boost child is created and added to the content area only on first
                // visit. What gets shown or hidden is its inner grid, not the child itself. This
                // is why CollapsedAllMainPageContent null-checks the child before touching that
                // grid.
                if (_child_GameBoost == null)
                {
                    _child_GameBoost = new FENRAVIKRouter_GameCenter_GameBoost(this);
                    gr_PELRAVELRouter_MainPage_Content_area.Children.Add(_child_GameBoost);
                }
                _child_GameBoost.gr_PELRAVELRouter_MainPage_Content_GameBoost.Visibility = Visibility.Visible;

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_GameBoost");
            }
            else if (sMenu == "ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight")
            {
                MenuSelectedUI = sMenu;
                CollapsedAllMainPageContent();
                if (_child_GameLight == null)
                {
                    // Same first-visit pattern as Game Boost, using the Game Light child and its
                    // inner content grid.
                    _child_GameLight = new FENRAVIKRouter_GameCenter_GameLight(this);
                    gr_PELRAVELRouter_MainPage_Content_area.Children.Add(_child_GameLight);
                }
                _child_GameLight.gr_PELRAVELRouter_MainPage_Content_GameLight.Visibility = Visibility.Visible;

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight");
            }
            else if (sMenu == "ch_PELRAVELRouter_MainPage_Menu_WiFiSetting")
            {
                // The Wi-Fi Setting top item has no sub-menu of its own. It opens the Wireless
                // page, records the Wireless sub-item as the selection and issues the Wireless
                // query key, exactly as the Wireless sub-item does. The difference is that it also
                // runs MenuDisplayLogic first, which closes sub-menus and unchecks the sub-items.
                MenuSelectedUI = "ch_PELRAVELRouter_MainPage_Sub_Menu_Wireless";
                MenuDisplayLogic();
                CollapsedAllMainPageContent();
                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless.Visibility = Visibility.Visible;

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_Wireless");
            }
            else if (sMenu == "ch_PELRAVELRouter_MainPage_Sub_Menu_Wireless")
            {
                // Same page as the Wi-Fi Setting top item, but MenuDisplayLogic is not run, so the
                // open sub-menu and its checked item are kept.
                MenuSelectedUI = sMenu;
                CollapsedAllMainPageContent();
                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless.Visibility = Visibility.Visible;

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_Wireless");
            }
            else if (sMenu == "ch_PELRAVELRouter_MainPage_Sub_Menu_MultipleSSID")
            {
                // The Multiple SSID page is a XAML grid with no child control to create. Only its
                // visibility is switched.
                MenuSelectedUI = sMenu;
                CollapsedAllMainPageContent();
                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID.Visibility = Visibility.Visible;

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_MultipleSSID");
            }
            else if (sMenu == "ch_PELRAVELRouter_MainPage_Menu_GuestNetwork")
            {
                // Guest Network is a top item, so it runs MenuDisplayLogic, which closes any open
                // sub-menu and unchecks all sub-items.
                MenuSelectedUI = sMenu;
                MenuDisplayLogic();
                CollapsedAllMainPageContent();
                gr_PELRAVELRouter_MainPage_Content_GuestNetwork.Visibility = Visibility.Visible;

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Menu_GuestNetwork");
            }
            else if (sMenu == "ch_PELRAVELRouter_MainPage_Menu_Advenced")
            {
                // The Advanced parent behaves like Game Center: its sub-menu is toggled and the
                // current page is left as it is.
                MenuDisplayLogic();
            }
            else if (sMenu == "ch_PELRAVELRouter_MainPage_Sub_Menu_WAN")
            {
                MenuSelectedUI = sMenu;
                CollapsedAllMainPageContent();
                // The panel is made visible before its child may be created. The order does not
                // matter, because the child is added into that same panel.
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN.Visibility = Visibility.Visible;
                if (_child_WanSetting == null)
                {
                    // Created once and placed at column 0, row 4 of the WAN parent grid. The Grid
                    // attached properties take effect even though they are set after Add.
                    _child_WanSetting = new FENRAVIKRouter_WanSetting_Child(this);
                    gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_Parent.Children.Add(_child_WanSetting);
                    Grid.SetColumn(_child_WanSetting, 0);
                    Grid.SetRow(_child_WanSetting, 4);
                }

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_WAN");
            }
            else if (sMenu == "ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl")
            {
                MenuSelectedUI = sMenu;
                CollapsedAllMainPageContent();

                // Both Parental Control children are placed in the same cell (row 2, column 0), so
                // they overlap. Where both are visible, the one added later draws on top,
                // following child order.
                if (_child_ParentalControl_Filters == null)
                {
                    _child_ParentalControl_Filters = new FENRAVIKRouter_ParentalControl_Filters(this);
                    gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl.Children.Add(_child_ParentalControl_Filters);
                    Grid.SetColumn(_child_ParentalControl_Filters, 0);
                    Grid.SetRow(_child_ParentalControl_Filters, 2);
                }
                // Each child is checked separately, so only the missing one is created. Both
                // normally appear on the first visit.
                if (_child_ParentalControl_TimeSchedule == null)
                {
                    _child_ParentalControl_TimeSchedule = new FENRAVIKRouter_ParentalControl_TimeSchedule(this);
                    gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl.Children.Add(_child_ParentalControl_TimeSchedule);
                    Grid.SetColumn(_child_ParentalControl_TimeSchedule, 0);
                    Grid.SetRow(_child_ParentalControl_TimeSchedule, 2);
                }

                gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl.Visibility = Visibility.Visible;

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl");
            }
            else if (sMenu == "ch_PELRAVELRouter_MainPage_Sub_Menu_QoS")
            {
                MenuSelectedUI = sMenu;
                CollapsedAllMainPageContent();

                if (_child_TraditonalQos_Setting == null)
                {
                    // Unlike the other children, the QoS popup is added to the main page grid
                    // rather than to a content panel. It spans 4 columns and 2 rows from the
                    // top-left cell. CollapsedAllMainPageContent does not touch it.
                    _child_TraditonalQos_Setting = new FENRAVIKRouter_TraditonalQos_Setting_Popup(this);
                    gr_PELRAVELRouter_MainPage.Children.Add(_child_TraditonalQos_Setting);
                    Grid.SetColumn(_child_TraditonalQos_Setting, 0);
                    Grid.SetRow(_child_TraditonalQos_Setting, 0);
                    Grid.SetColumnSpan(_child_TraditonalQos_Setting, 4);
                    Grid.SetRowSpan(_child_TraditonalQos_Setting, 2);
                }

                // The bandwidth limiter and the AI QoS child share row 2, column 0 of the QoS
                // panel. The AI QoS child is added second, so it sits above the limiter wherever
                // both are visible.
                if (_child_Qos_BandwidthLimiter == null)
                {
                    _child_Qos_BandwidthLimiter = new FENRAVIKRouter_Qos_BandwidthLimiter(this);
                    gr_PELRAVELRouter_MainPage_Content_Advenced_QoS.Children.Add(_child_Qos_BandwidthLimiter);
                    Grid.SetColumn(_child_Qos_BandwidthLimiter, 0);
                    Grid.SetRow(_child_Qos_BandwidthLimiter, 2);
                }
                if (_child_Qos_AIQos == null)
                {
                    _child_Qos_AIQos = new FENRAVIKRouter_Qos_AIQos(this);
                    gr_PELRAVELRouter_MainPage_Content_Advenced_QoS.Children.Add(_child_Qos_AIQos);
                    Grid.SetColumn(_child_Qos_AIQos, 0);
                    Grid.SetRow(_child_Qos_AIQos, 2);
                }

                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS.Visibility = Visibility.Visible;

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_QoS");
            }
            else if (sMenu == "ch_PELRAVELRouter_MainPage_Sub_Menu_Administration")
            {
                MenuSelectedUI = sMenu;
                CollapsedAllMainPageContent();

                // All four Administration children go into row 2, column 0 of the same panel.
                // Their stacking order is the order of these blocks: SystemLog at the bottom and
                // OpMode on top.
                if (_child_Administration_SystemLog == null)
                {
                    _child_Administration_SystemLog = new FENRAVIKRouter_Administration_SystemLog(this);
                    gr_PELRAVELRouter_MainPage_Content_Advenced_Administration.Children.Add(_child_Administration_SystemLog);
                    Grid.SetColumn(_child_Administration_SystemLog, 0);
                    Grid.SetRow(_child_Administration_SystemLog, 2);
                }
                if (_child_Administration_RestoreDef == null)
                {
                    _child_Administration_RestoreDef = new FENRAVIKRouter_Administration_RestoreDef(this);
                    gr_PELRAVELRouter_MainPage_Content_Advenced_Administration.Children.Add(_child_Administration_RestoreDef);
                    Grid.SetColumn(_child_Administration_RestoreDef, 0);
                    Grid.SetRow(_child_Administration_RestoreDef, 2);
                }
                if (_child_Administration_SysManagement == null)
                {
                    _child_Administration_SysManagement = new FENRAVIKRouter_Administration_SysManagement(this);
                    gr_PELRAVELRouter_MainPage_Content_Advenced_Administration.Children.Add(_child_Administration_SysManagement);
                    Grid.SetColumn(_child_Administration_SysManagement, 0);
                    Grid.SetRow(_child_Administration_SysManagement, 2);
                }
                if (_child_Administration_OpMode == null)
                {
                    _child_Administration_OpMode = new FENRAVIKRouter_Administration_OpMode(this);
                    gr_PELRAVELRouter_MainPage_Content_Advenced_Administration.Children.Add(_child_Administration_OpMode);
                    Grid.SetColumn(_child_Administration_OpMode, 0);
                    Grid.SetRow(_child_Administration_OpMode, 2);
                }

                gr_PELRAVELRouter_MainPage_Content_Advenced_Administration.Visibility = Visibility.Visible;

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_Administration");
            }
            else if (sMenu == "ch_PELRAVELRouter_MainPage_Sub_Menu_NetworkTools")
            {
                MenuSelectedUI = sMenu;
                CollapsedAllMainPageContent();
                // The panel is shown before its two children are created on first visit. Both
                // share row 2, column 0, with the Wireless child above the Networks child.
                gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools.Visibility = Visibility.Visible;

                if (_child_NetworkTools_Networks == null)
                {
                    _child_NetworkTools_Networks = new FENRAVIKRouter_NetworkTools_Network_Child(this);
                    gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools.Children.Add(_child_NetworkTools_Networks);
                    Grid.SetColumn(_child_NetworkTools_Networks, 0);
                    Grid.SetRow(_child_NetworkTools_Networks, 2);
                }
                if (_child_NetworkTools_Wireless == null)
                {
                    _child_NetworkTools_Wireless = new FENRAVIKRouter_NetworkTools_Wireless_Child(this);
                    gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools.Children.Add(_child_NetworkTools_Wireless);
                    Grid.SetColumn(_child_NetworkTools_Wireless, 0);
                    Grid.SetRow(_child_NetworkTools_Wireless, 2);
                }

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_NetworkTools");
            }
            else if (sMenu == "ch_PELRAVELRouter_MainPage_Sub_Menu_FirmwareUpgrade")
            {
                // Firmware Upgrade is a XAML grid with no child control. Only its visibility
                // changes before the query.
                MenuSelectedUI = sMenu;
                CollapsedAllMainPageContent();
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade.Visibility = Visibility.Visible;

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_FirmwareUpgrade");
            }
        }

        /// <summary>
        /// Reads the top-level radio buttons in a fixed order and acts on the first one that is
        /// checked. If none is checked, nothing happens. IsChecked.Value throws
        /// InvalidOperationException when IsChecked is null, so these buttons must not be left in
        /// an indeterminate state.
        /// </summary>
        private void MenuDisplayLogic()
        {
            //Sub menu logic
            if (ch_PELRAVELRouter_MainPage_Menu_Dashboard.IsChecked.Value == true)
            {
                ShowSubMenuItem(null);
                UncheckAllSubMenuItem();
            }
            else if (ch_PELRAVELRouter_MainPage_Menu_GameCenter.IsChecked.Value == true)
            {
                // Game Center and Advanced toggle their sub-menu. For example, a first click on
                // Advanced while its grid is collapsed passes that grid to ShowSubMenuItem. A
                // second click, with the grid now visible, passes null to close it.
                if (gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter.Visibility != Visibility.Visible)
                    ShowSubMenuItem(gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter);
                else
                    ShowSubMenuItem(null);
            }
            else if (ch_PELRAVELRouter_MainPage_Menu_WiFiSetting.IsChecked.Value == true)
            {
                // Top items without a sub-menu close whichever sub-menu is open and clear every
                // sub-item, so no stale sub-item stays checked.
                ShowSubMenuItem(null);
                UncheckAllSubMenuItem();
            }
            else if (ch_PELRAVELRouter_MainPage_Menu_GuestNetwork.IsChecked.Value == true)
            {
                ShowSubMenuItem(null);
                UncheckAllSubMenuItem();
            }
            else if (ch_PELRAVELRouter_MainPage_Menu_Advenced.IsChecked.Value == true)
            {
                if (gr_PELRAVELRouter_MainPage_Sub_Menu_Advenced.Visibility != Visibility.Visible)
                    ShowSubMenuItem(gr_PELRAVELRouter_MainPage_Sub_Menu_Advenced);
                else
                    ShowSubMenuItem(null);
            }
        }
        private void UncheckAllSubMenuItem()
        {
            // Unchecks each sub-menu RadioButton one after another. Any exception is swallowed, so
            // if one assignment fails, the items after it keep their previous state.
            try
            {
                ch_PELRAVELRouter_MainPage_Sub_Menu_GameBoost.IsChecked = false;
                ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight.IsChecked = false;
                ch_PELRAVELRouter_MainPage_Sub_Menu_Wireless.IsChecked = false;
                ch_PELRAVELRouter_MainPage_Sub_Menu_MultipleSSID.IsChecked = false;
                ch_PELRAVELRouter_MainPage_Sub_Menu_WAN.IsChecked = false;
                ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl.IsChecked = false;
                ch_PELRAVELRouter_MainPage_Sub_Menu_QoS.IsChecked = false;
                ch_PELRAVELRouter_MainPage_Sub_Menu_Administration.IsChecked = false;
                ch_PELRAVELRouter_MainPage_Sub_Menu_NetworkTools.IsChecked = false;
                ch_PELRAVELRouter_MainPage_Sub_Menu_FirmwareUpgrade.IsChecked = false;
            }
            catch { }
        }
        /// <summary>
        /// Hides every main-page content panel before a menu branch shows exactly one of them.
        /// </summary>
        private void CollapsedAllMainPageContent()
        {
            try
            {
                // The dashboard is collapsed here too. The wizard close handler checks this
                // visibility to decide whether to restart the timers.
                sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.Visibility = Visibility.Collapsed;

                // Lazily created children are null-checked because they exist only after their
                // page has been visited once. The panels below are declared in XAML and are
                // collapsed unconditionally.
                if (_child_GameBoost != null)
                    _child_GameBoost.gr_PELRAVELRouter_MainPage_Content_GameBoost.Visibility = Visibility.Collapsed;
                if (_child_GameLight != null)
                    _child_GameLight.gr_PELRAVELRouter_MainPage_Content_GameLight.Visibility = Visibility.Collapsed;

                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_GuestNetwork.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_Advenced_Administration.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade.Visibility = Visibility.Collapsed;

                //feedback
                if (_child_Feedback != null)
                    _child_Feedback.gr_PELRAVELRouter_MainPage_Content_Advenced_Feedback.Visibility = Visibility.Collapsed;
            }
            catch { }
        }
        //-- for Main Page UI

    }
}
