/*
 * Routes clicks on the router window's main-menu and sub-menu radio buttons to matching content
 * panels. Each switch collapses every panel, shows the chosen one and records the choice in
 * MenuSelectedUI. It then starts or stops the two status timers and asks API_Query_Loading to load
 * data under a string key. Child pages are built on first visit, added to a grid once, and after
 * that only shown or hidden. Dashboard mode buttons swap the dashboard's brushes and either open
 * the privacy consent popup or query the API. Logout sends a command to the client before logging
 * out, and the web UI button opens a login URL.
 */
namespace UC_Dynamic
{
    using System;
    using System.Data;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Web.Script.Serialization;
    using DebugLogFunc;
    using CS_CommonAPI;
    using System.Collections.Concurrent;

    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// One handler serves every menu and sub-menu radio button, and it picks a branch by the
        /// control's Name string. A name that matches no branch does nothing at all: no panel
        /// change, no timer change and no query.
        /// </summary>
        private void Rb_PELRAVELRouter_MainPage_Menu_Click(object sender, RoutedEventArgs e)
        {
            // While bInitialize is true, every click is ignored, so no page switch, timer change
            // or API query can happen.
            if (bInitialize == true)
                return;

            // The cast assumes the sender is a RadioButton; any other sender type throws
            // InvalidCastException.
            string sender_name = ((RadioButton)sender).Name;

            // The Dashboard branch is the only one that starts the status timers.
            if (sender_name == "ch_PELRAVELRouter_MainPage_Menu_Dashboard")
            {
                MenuSelectedUI = sender_name;
                MenuDisplayLogic();

                // Every panel is collapsed first, then one is made visible, so only the chosen
                // page shows.
                CollapsedAllMainPageContent();
                sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.Visibility = Visibility.Visible;

                // Both timers restart on each Dashboard visit, and every other branch and the
                // Feedback button stops them, so status polling runs only while the Dashboard is
                // shown.
                t_RouterStatus.Start();
                t_DeviceConnectionStatus.Start();
                // The key passed to API_Query_Loading is the sender's own name, the same string
                // stored in MenuSelectedUI.
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Menu_Dashboard");
            }
            else if (sender_name == "ch_PELRAVELRouter_MainPage_Menu_GameCenter")
            {
                // GameCenter only opens or closes its sub-menu. MenuSelectedUI, the visible panel
                // and the timers are left as they were, so the previous page stays on screen.
                MenuDisplayLogic();
            }
            else if (sender_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_GameBoost")
            {
                MenuSelectedUI = sender_name;

                CollapsedAllMainPageContent();
                // The GameBoost child is created on the first visit and added once to the shared
                // content area. Later visits only toggle its inner grid, which is why
                // CollapsedAllMainPageContent checks it for null.
                if (_child_GameBoost == null)
                {
                    _child_GameBoost = new FENRAVIKRouter_GameCenter_GameBoost(this);
                    gr_PELRAVELRouter_MainPage_Content_area.Children.Add(_child_GameBoost);
                }
                // The inner grid of the child is made visible, not the child control itself;
                // CollapsedAllMainPageContent collapses that same inner grid.
                _child_GameBoost.gr_PELRAVELRouter_MainPage_Content_GameBoost.Visibility = Visibility.Visible;

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_GameBoost");
            }
            else if (sender_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight")
            {
                MenuSelectedUI = sender_name;

                CollapsedAllMainPageContent();
                // GameLight follows the same pattern as GameBoost: it is created once into the
                // content area and then shown through its inner grid.
                if (_child_GameLight == null)
                {
                    _child_GameLight = new FENRAVIKRouter_GameCenter_GameLight(this);
                    gr_PELRAVELRouter_MainPage_Content_area.Children.Add(_child_GameLight);
                }
                _child_GameLight.gr_PELRAVELRouter_MainPage_Content_GameLight.Visibility = Visibility.Visible;

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight");
            }
            else if (sender_name == "ch_PELRAVELRouter_MainPage_Menu_WiFiSetting")
            {
                // The WiFiSetting top-level button maps onto the Wireless sub page. MenuSelectedUI
                // and the query key are the Wireless ones, so both buttons lead to the same state.
                MenuSelectedUI = "ch_PELRAVELRouter_MainPage_Sub_Menu_Wireless";
                // With WiFiSetting checked, MenuDisplayLogic closes all sub-menus and unchecks
                // every sub-item, including Wireless.
                MenuDisplayLogic();

                CollapsedAllMainPageContent();
                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless.Visibility = Visibility.Visible;

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_Wireless");
            }
            else if (sender_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_Wireless")
            {
                // This branch matches the WiFiSetting branch except that it skips
                // MenuDisplayLogic, so the open sub-menu and the checked sub-item stay as they
                // are.
                MenuSelectedUI = sender_name;

                CollapsedAllMainPageContent();
                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless.Visibility = System.Windows.Visibility.Visible;
   
                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_Wireless");
            }
            else if (sender_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_MultipleSSID")
            {
                MenuSelectedUI = sender_name;

                CollapsedAllMainPageContent();
                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID.Visibility = Visibility.Visible;

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_MultipleSSID");
            }
            else if (sender_name == "ch_PELRAVELRouter_MainPage_Menu_GuestNetwork")
            {
                // GuestNetwork is a top-level page with no sub-menu. MenuDisplayLogic therefore
                // closes any open sub-menu and clears the sub-item checks.
                MenuSelectedUI = sender_name;
                MenuDisplayLogic();

                CollapsedAllMainPageContent();
                gr_PELRAVELRouter_MainPage_Content_GuestNetwork.Visibility = Visibility.Visible;

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Menu_GuestNetwork");
            }
            else if (sender_name == "ch_PELRAVELRouter_MainPage_Menu_Advenced")
            {
                // Advenced, like GameCenter, only toggles its sub-menu and leaves the current page
                // showing.
                MenuDisplayLogic();
            }
            else if (sender_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_WAN")
            {
                MenuSelectedUI = sender_name;

                CollapsedAllMainPageContent();
                // The WAN grid is made visible before its child is created; the child is added to
                // a separate parent grid inside it.
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN.Visibility = Visibility.Visible;
                // On the first visit the WAN child is placed at column 0, row 4 of its parent
                // grid. Later visits reuse it.
                if (_child_WanSetting == null)
                {
                    _child_WanSetting = new FENRAVIKRouter_WanSetting_Child(this);
                    gr_PELRAVELRouter_MainPage_Content_WAN_WANSetting_Parent.Children.Add(_child_WanSetting);
                    System.Windows.Controls.Grid.SetColumn(_child_WanSetting, 0);
                    System.Windows.Controls.Grid.SetRow(_child_WanSetting, 4);
                }

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_WAN");
            }
            else if (sender_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl")
            {
                MenuSelectedUI = sender_name;

                CollapsedAllMainPageContent();
                // The Filters and TimeSchedule children share column 0, row 2 of the same grid.
                // With equal ZIndex, WPF draws the one added later on top.
                if (_child_ParentalControl_Filters == null)
                {
                    _child_ParentalControl_Filters = new FENRAVIKRouter_ParentalControl_Filters(this);
                    gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl.Children.Add(_child_ParentalControl_Filters);
                    Grid.SetColumn(_child_ParentalControl_Filters, 0);
                    Grid.SetRow(_child_ParentalControl_Filters, 2);
                }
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
            else if (sender_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_QoS")
            {
                MenuSelectedUI = sender_name;

                CollapsedAllMainPageContent();
                // The QoS setting popup is added to the whole main-page grid, spanning 4 columns
                // and 2 rows, not to the QoS content grid. CollapsedAllMainPageContent does not
                // touch it, so its visibility is managed elsewhere.
                if(_child_TraditonalQos_Setting == null)
                {
                    _child_TraditonalQos_Setting = new FENRAVIKRouter_TraditonalQos_Setting_Popup(this);
                    gr_PELRAVELRouter_MainPage.Children.Add(_child_TraditonalQos_Setting);
                    Grid.SetColumn(_child_TraditonalQos_Setting, 0);
                    Grid.SetRow(_child_TraditonalQos_Setting, 0);
                    Grid.SetColumnSpan(_child_TraditonalQos_Setting, 4);
                    Grid.SetRowSpan(_child_TraditonalQos_Setting, 2);
                }
                // The BandwidthLimiter and AIQos children share row 2 of the QoS grid and overlap
                // in the same cell.
                if (_child_Qos_BandwidthLimiter == null)
                {
                    _child_Qos_BandwidthLimiter = new FENRAVIKRouter_Qos_BandwidthLimiter(this);
                    gr_PELRAVELRouter_MainPage_Content_Advenced_QoS.Children.Add(_child_Qos_BandwidthLimiter);
                    Grid.SetColumn(_child_Qos_BandwidthLimiter, 0);
                    Grid.SetRow(_child_Qos_BandwidthLimiter, 2);
                }
                if(_child_Qos_AIQos == null)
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
            else if (sender_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_Administration")
            {
                MenuSelectedUI = sender_name;

                CollapsedAllMainPageContent();
                // All four Administration children go into column 0, row 2 of one grid, each
                // created only if still null. Adding them in this order puts OpMode on top by
                // default.
                if(_child_Administration_SystemLog == null)
                {
                    _child_Administration_SystemLog = new FENRAVIKRouter_Administration_SystemLog(this);
                    gr_PELRAVELRouter_MainPage_Content_Advenced_Administration.Children.Add(_child_Administration_SystemLog);
                    Grid.SetColumn(_child_Administration_SystemLog, 0);
                    Grid.SetRow(_child_Administration_SystemLog, 2);
                }
                if(_child_Administration_RestoreDef == null)
                {
                    _child_Administration_RestoreDef = new FENRAVIKRouter_Administration_RestoreDef(this);
                    gr_PELRAVELRouter_MainPage_Content_Advenced_Administration.Children.Add(_child_Administration_RestoreDef);
                    Grid.SetColumn(_child_Administration_RestoreDef, 0);
                    Grid.SetRow(_child_Administration_RestoreDef, 2);
                }
                if(_child_Administration_SysManagement == null)
                {
                    _child_Administration_SysManagement = new FENRAVIKRouter_Administration_SysManagement(this);
                    gr_PELRAVELRouter_MainPage_Content_Advenced_Administration.Children.Add(_child_Administration_SysManagement);
                    Grid.SetColumn(_child_Administration_SysManagement, 0);
                    Grid.SetRow(_child_Administration_SysManagement, 2);
                }
                if(_child_Administration_OpMode == null)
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
            else if (sender_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_NetworkTools")
            {
                MenuSelectedUI = sender_name;

                CollapsedAllMainPageContent();
                // NetworkTools shows its grid before creating its two children, which then share
                // row 2.
                gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools.Visibility = Visibility.Visible;

                if(_child_NetworkTools_Networks == null)
                {
                    _child_NetworkTools_Networks = new FENRAVIKRouter_NetworkTools_Network_Child(this);
                    gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools.Children.Add(_child_NetworkTools_Networks);
                    Grid.SetColumn(_child_NetworkTools_Networks, 0);
                    Grid.SetRow(_child_NetworkTools_Networks, 2);
                }
                if(_child_NetworkTools_Wireless == null)
                {
                    _child_NetworkTools_Wireless= new FENRAVIKRouter_NetworkTools_Wireless_Child(this);
                    gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools.Children.Add(_child_NetworkTools_Wireless);
                    Grid.SetColumn(_child_NetworkTools_Wireless, 0);
                    Grid.SetRow(_child_NetworkTools_Wireless, 2);
                }

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_NetworkTools");
            }
            else if (sender_name == "ch_PELRAVELRouter_MainPage_Sub_Menu_FirmwareUpgrade")
            {
                MenuSelectedUI = sender_name;

                CollapsedAllMainPageContent();
                // FirmwareUpgrade has no child to create; its grid is shown directly.
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade.Visibility = Visibility.Visible;

                t_RouterStatus.Stop();
                t_DeviceConnectionStatus.Stop();
                API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_FirmwareUpgrade");
            }
        }

        /// <summary>
        /// Opens or closes sub-menu groups based on which top-level radio button is checked. The
        /// checks run in a fixed order and the first checked button wins. Each IsChecked must be
        /// non-null, because .Value on a null bool? throws InvalidOperationException.
        /// </summary>
        private void MenuDisplayLogic()
        {
            if (ch_PELRAVELRouter_MainPage_Menu_Dashboard.IsChecked.Value)
            {
                ShowSubMenuItem(null);
                UncheckAllSubMenuItem();
            }
            else if (ch_PELRAVELRouter_MainPage_Menu_GameCenter.IsChecked.Value)
            {
                // This acts as a toggle. If GameCenter's group is already visible, passing null
                // closes every group; otherwise this group opens. For example, with Advenced open,
                // a GameCenter click collapses Advenced and shows GameCenter, because
                // ShowSubMenuItem collapses all three groups first.
                if (gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter.Visibility != Visibility.Visible)
                {
                    ShowSubMenuItem(gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter);
                }
                else
                {
                    ShowSubMenuItem(null);
                }
            }
            else if (ch_PELRAVELRouter_MainPage_Menu_WiFiSetting.IsChecked.Value)
            {
                // Pages without sub-menus close every group and clear the sub-item checks, so no
                // sub-item stays highlighted.
                ShowSubMenuItem(null);
                UncheckAllSubMenuItem();
            }
            else if (ch_PELRAVELRouter_MainPage_Menu_GuestNetwork.IsChecked.Value)
            {
                ShowSubMenuItem(null);
                UncheckAllSubMenuItem();
            }
            else if (ch_PELRAVELRouter_MainPage_Menu_Advenced.IsChecked.Value)
            {
                // Advenced uses the same open/close toggle as GameCenter.
                if (gr_PELRAVELRouter_MainPage_Sub_Menu_Advenced.Visibility != Visibility.Visible)
                {
                    ShowSubMenuItem(gr_PELRAVELRouter_MainPage_Sub_Menu_Advenced);
                }
                else
                {
                    ShowSubMenuItem(null);
                }
            }
        }

        /// <summary>
        /// Sets every sub-menu radio button to unchecked. Any exception is caught and ignored, so a
        /// failure leaves the later buttons unchanged.
        /// </summary>
        private void UncheckAllSubMenuItem()
        {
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
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Collapses every content panel. Children created on demand are collapsed only once they
        /// exist. The QoS popup on the main grid is not included. Exceptions are caught and
        /// ignored, so a failure midway leaves the remaining panels as they were.
        /// </summary>
        private void CollapsedAllMainPageContent()
        {
            try
            {
                sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.Visibility = Visibility.Collapsed;

                if (_child_GameBoost != null)
                {
                    _child_GameBoost.gr_PELRAVELRouter_MainPage_Content_GameBoost.Visibility = Visibility.Collapsed;
                }

                if (_child_GameLight != null)
                {
                    _child_GameLight.gr_PELRAVELRouter_MainPage_Content_GameLight.Visibility = Visibility.Collapsed;
                }

                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_GuestNetwork.Visibility = Visibility.Collapsed;

                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_Advenced_Administration.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_Advenced_FirmwareUpgrade.Visibility = Visibility.Collapsed;
                // Feedback is created by its own button rather than by the menu handler, so it can
                // be null here until that button is used.
                if (_child_Feedback != null)
                {
                    _child_Feedback.gr_PELRAVELRouter_MainPage_Content_Advenced_Feedback.Visibility = Visibility.Collapsed;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Collapses all three sub-menu groups, then shows the given one; passing null just closes
        /// them all. The collapse runs only when all three group fields are non-null.
        /// </summary>
        private void ShowSubMenuItem(Grid _SubMenuItem)
        {
            if ((gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter != null) && (gr_PELRAVELRouter_MainPage_Sub_Menu_WiFiSetting != null) && (gr_PELRAVELRouter_MainPage_Sub_Menu_Advenced != null))
            {
                gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Sub_Menu_WiFiSetting.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Sub_Menu_Advenced.Visibility = Visibility.Collapsed;
            }

            if (_SubMenuItem != null)
            {
                _SubMenuItem.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Handles the five dashboard mode buttons, which map to mode_index 1 to 5: ai, gaming,
        /// streaming, WFH and QoS. Nothing runs unless bRoutermode is true. A mode acts only if it
        /// is not already current and its button is now checked. Acting means swapping three
        /// dashboard brushes and then, unless isModeInit is set, opening the consent popup or
        /// querying the API.
        /// </summary>
        public void Ch_PELRAVELRouter_MainPage_Dashboard_Mode_Click(object sender, RoutedEventArgs e)
        {
            if(bRoutermode == false)
                return;

            // The privacy popup is created before any branch runs, so the consent branches can use
            // it without a null check.
            if(_child_PrivacyPopoup == null)
                createPrivacyPopup();

            if (((RadioButton)sender).Name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai")
            {
                // Worked case: with mode_index 2 (gaming), clicking ai passes because 1 != 2, but
                // clicking gaming again stops here and does nothing.
                if (mode_index != 1)
                {
                    // A click that leaves the button unchecked changes nothing.
                    if (((RadioButton)sender).IsChecked.Value == true)
                    {
                        // FindResource throws if a key is missing, and each cast needs the
                        // matching brush type. _child_Dashboard must already exist, because
                        // nothing in this method creates it.
                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)FindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_ai");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_ai");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_ai");

                        // When isModeInit is true, only the brushes change; no consent popup is
                        // shown and no API query is sent.
                        if (isModeInit == false)
                        {
                            // Until bPrivacy is true, modes 1 to 4 open the consent popup instead
                            // of sending a query.
                            if (bPrivacy == false)
                            {
                                // The consent grid shows the general Agree button and hides the
                                // AIQos-specific one, then moves keyboard focus to the description
                                // text.
                                _child_PrivacyPopoup.gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Visibility = Visibility.Visible;
                                _child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree.Visibility = Visibility.Visible;
                                _child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree_ForAIQos.Visibility = Visibility.Collapsed;
                                _child_PrivacyPopoup.tb_PELRAVELRouter_PopUP_Consent_Description.Focus();
                                // seleted_Mode_index keeps the requested mode while consent is
                                // pending, since no query is sent from this path; mode_index is
                                // not changed here.
                                seleted_Mode_index = 1;
                            }
                            else
                            {
                                // Once privacy has been accepted, the mode is requested directly,
                                // keyed by the button's name.
                                API_Query_Loading("ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai");
                            }
                        }
                    }
                }
            }
            else if (((RadioButton)sender).Name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming")
            {
                // Gaming repeats the ai sequence with index 2 and its own brush keys.
                if (mode_index != 2)
                {
                    if (((RadioButton)sender).IsChecked.Value == true)
                    {
                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)FindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_gaming");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_gaming");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_gaming");

                        if (isModeInit == false)
                        {
                            if (bPrivacy == false)
                            {
                                _child_PrivacyPopoup.gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Visibility = Visibility.Visible;
                                _child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree.Visibility = Visibility.Visible;
                                _child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree_ForAIQos.Visibility = Visibility.Collapsed;
                                _child_PrivacyPopoup.tb_PELRAVELRouter_PopUP_Consent_Description.Focus();
                                seleted_Mode_index = 2;
                            }
                            else
                            {
                                API_Query_Loading("ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming");
                            }
                        }
                    }
                }
            }
            else if (((RadioButton)sender).Name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming")
            {
                // Streaming repeats it with index 3.
                if (mode_index != 3)
                {
                    if (((RadioButton)sender).IsChecked.Value == true)
                    {
                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)FindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_streaming");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_streaming");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_streaming");

                        if (isModeInit == false)
                        {
                            if (bPrivacy == false)
                            {
                                _child_PrivacyPopoup.gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Visibility = Visibility.Visible;
                                _child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree.Visibility = Visibility.Visible;
                                _child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree_ForAIQos.Visibility = Visibility.Collapsed;
                                _child_PrivacyPopoup.tb_PELRAVELRouter_PopUP_Consent_Description.Focus();
                                seleted_Mode_index = 3;
                            }
                            else
                            {
                                API_Query_Loading("ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming");
                            }
                        }
                    }
                }
            }
            else if (((RadioButton)sender).Name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH")
            {
                // WFH repeats it with index 4.
                if (mode_index != 4)
                {
                    if (((RadioButton)sender).IsChecked.Value == true)
                    {
                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)FindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_WFH");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_WFH");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_WFH");

                        if (isModeInit == false)
                        {
                            if (bPrivacy == false)
                            {
                                _child_PrivacyPopoup.gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Visibility = Visibility.Visible;
                                _child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree.Visibility = Visibility.Visible;
                                _child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree_ForAIQos.Visibility = Visibility.Collapsed;
                                _child_PrivacyPopoup.tb_PELRAVELRouter_PopUP_Consent_Description.Focus();
                                seleted_Mode_index = 4;
                            }
                            else
                            {
                                API_Query_Loading("ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH");
                            }
                        }
                    }
                }
            }
            else if (((RadioButton)sender).Name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS")
            {
                // QoS (index 5) differs from the other four modes in one way: it never checks
                // bPrivacy or shows the consent popup.
                if (mode_index != 5)
                {
                    if (((RadioButton)sender).IsChecked.Value == true)
                    {
                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)FindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_QoS");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_QoS");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_QoS");

                        if (isModeInit == false)
                        {
                            // The QoS query is sent whenever isModeInit is false, whatever the
                            // privacy state.
                            API_Query_Loading("ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Feedback is a plain button, not part of the radio group. It does not set MenuSelectedUI,
        /// run MenuDisplayLogic or send a query; it only switches the panel and stops both timers.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Sub_Menu_Feedback_Click(object sender, RoutedEventArgs e)
        {
            CollapsedAllMainPageContent();
            if (_child_Feedback == null)
            {
                // Built once into the shared content area. Its inner grid is what
                // CollapsedAllMainPageContent hides on later page switches.
                _child_Feedback = new FENRAVIKRputer_Feedback(this);
                gr_PELRAVELRouter_MainPage_Content_area.Children.Add(_child_Feedback);
            }
            _child_Feedback.gr_PELRAVELRouter_MainPage_Content_Advenced_Feedback.Visibility = Visibility.Visible;

            t_RouterStatus.Stop();
            t_DeviceConnectionStatus.Stop();
        }

        /// <summary>
        /// Sends a fixed ASCII command through C_Client under DataCenter.ComponentID, then calls
        /// Logout. The send comes first, so it goes out before logout runs.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Menu_Logout_Click(object sender, RoutedEventArgs e)
        {
            string sceneCmd = "";

            sceneCmd += "$$SendsLoginSN";

            byte[] buf;
            // ASCII encoding turns any non-ASCII character into '?'. This command string is plain
            // ASCII, so every character is sent as written.
            buf = System.Text.Encoding.ASCII.GetBytes(sceneCmd);

            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, buf);
            Logout();
        }
        /// <summary>
        /// An async void event handler. Failures from building the Uri or launching it are caught
        /// and ignored, so the user sees no error.
        /// </summary>
        async private void Bt_PELRAVELRouter_MainPage_Menu_GotoWebUI_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Global.szBasicUrl is joined to the path with no separator added, so it must end
                // with one. For example, with szLanguage "en" the URL ends with
                // "login.cgi?lang=en&url=Overview". A relative or malformed result makes the Uri
                // constructor throw UriFormatException, which the catch absorbs.
                String szUrl=(Global.szBasicUrl+ "login.cgi?lang="+Global.szLanguage+"&url=Overview");
                await MSDKWrapper.LaunchUri(new Uri(szUrl));
            }
            catch (Exception ex)
            {
            }
        }
    }
}
