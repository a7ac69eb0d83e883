/*
 * Handlers for the router main page's menus, dashboard mode buttons, feedback, logout, QoS popup
 * and Wi-Fi settings, kept in one part of the NorraNor_MainWindow partial class. Most handlers
 * change only Visibility, Background or Text on child controls held in fields such as
 * _child_Dashboard, _child_PrivacyPopoup and the _child_Wireless_* pages. Work that needs the
 * router is handed to API_Query_Loading as a string key, usually the name of the control that
 * started it. Popups and pages are created on first use, added to a grid and then reused. Shared
 * flags such as bRoutermode, bInitialize, isModeInit and bPrivacy decide whether a handler acts,
 * only redraws, or stops early.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Timers;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Net.NetworkInformation;
using CS_CommonAPI;

using System.Management;
using System.Windows.Markup;
using Button = System.Windows.Controls.Button;
using System.Windows.Media.Animation;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using System.Runtime.CompilerServices;

namespace NorraNor
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Collapses the three submenu grids, then shows the one passed in, so at most that one
        /// stays visible afterwards. Passing null just collapses all three.
        /// </summary>
        private void ShowSubMenuItem(Grid _SubMenuItem)
        {
            // The collapse runs only when all three grids exist; if any is still null, none of
            // them is collapsed, and the requested grid is still made visible.
            if (gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter != null
              && gr_PELRAVELRouter_MainPage_Sub_Menu_WiFiSetting != null
              && gr_PELRAVELRouter_MainPage_Sub_Menu_Advenced != null
              )
            {
                this.gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter.Visibility = Visibility.Collapsed;
                this.gr_PELRAVELRouter_MainPage_Sub_Menu_WiFiSetting.Visibility = Visibility.Collapsed;
                this.gr_PELRAVELRouter_MainPage_Sub_Menu_Advenced.Visibility = Visibility.Collapsed;
            }
            // A null argument is allowed and leaves every submenu hidden.
            if (_SubMenuItem != null)
            {
                _SubMenuItem.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Shared Click handler for the five dashboard mode radio buttons. The sender's Name picks
        /// a mode number (ai 1, gaming 2, streaming 3, WFH 4, QoS 5), which is compared with
        /// mode_index. Trace: clicking gaming while mode_index is 1, checked, isModeInit false and
        /// bPrivacy false loads the *_gaming brushes, opens the consent popup and sets
        /// seleted_Mode_index to 2.
        /// </summary>
        public void Ch_PELRAVELRouter_MainPage_Dashboard_Mode_Click(object sender, RoutedEventArgs e)
        {
            // When bRoutermode is false the click is ignored completely, with no background change
            // and no query.
            if (!bRoutermode)
            {
                return;
            }
            // The privacy popup is created before any branch runs, because the ai, gaming,
            // streaming and WFH branches dereference _child_PrivacyPopoup without a null check.
            if (_child_PrivacyPopoup == null)
            {
                createPrivacyPopup();
            }
            // The sender is cast to RadioButton without a check, so this handler must only be
            // wired to RadioButtons. A Name that matches none of the five branches does nothing.
            if (((System.Windows.Controls.RadioButton)sender).Name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai")
            {
                // Clicking the mode whose number already equals mode_index makes no change.
                if (mode_index != 1)
                {
                    // IsChecked.Value is read directly, so the button is expected to have a
                    // non-null checked state here.
                    if (((System.Windows.Controls.RadioButton)sender).IsChecked.Value == true)
                    {
                        // The three dashboard backgrounds come from resources whose keys end in
                        // the mode's suffix. Each FindResource result is cast to its exact brush
                        // type, so each resource must be of that type.
                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)FindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_ai");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_ai");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_ai");
                        // While isModeInit is true only the visuals change; no consent prompt or
                        // router query is started.
                        if (isModeInit == false)
                        {
                            // Without consent (bPrivacy false) the mode is not applied yet. The
                            // consent grid and the page mask are shown, the general Agree button
                            // is shown instead of the AIQos-specific one, and focus moves to the
                            // consent grid.
                            if (bPrivacy == false)
                            {
                                _child_PrivacyPopoup.gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Visibility = Visibility.Visible;
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                _child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree.Visibility = Visibility.Visible;
                                _child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree_ForAIQos.Visibility = Visibility.Collapsed;
                                _child_PrivacyPopoup.gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Focus();
                                // The requested mode number is stored in seleted_Mode_index in
                                // place of running a query, so it can be read once the consent
                                // dialog has been handled.
                                seleted_Mode_index = 1;
                            }
                            else
                            {
                                // With consent already given, the query key is the clicked
                                // button's own name.
                                API_Query_Loading("ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai");
                            }
                        }
                    }
                }
            }
            else if (((System.Windows.Controls.RadioButton)sender).Name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming")
            {
                // Same steps as the ai branch, using the gaming resources and mode number 2.
                if (mode_index != 2)
                {
                    if (((System.Windows.Controls.RadioButton)sender).IsChecked.Value == true)
                    {
                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)FindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_gaming");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_gaming");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_gaming");
                        if (isModeInit == false)
                        {
                            if (bPrivacy == false)
                            {
                                _child_PrivacyPopoup.gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Visibility = Visibility.Visible;
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                _child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree.Visibility = Visibility.Visible;
                                _child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree_ForAIQos.Visibility = Visibility.Collapsed;
                                _child_PrivacyPopoup.gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Focus();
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
            else if (((System.Windows.Controls.RadioButton)sender).Name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming")
            {
                if (mode_index != 3)
                {
                    if (((System.Windows.Controls.RadioButton)sender).IsChecked.Value == true)
                    {
                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)FindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_streaming");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_streaming");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_streaming");
                        if (isModeInit == false)
                        {
                            if (bPrivacy == false)
                            {
                                _child_PrivacyPopoup.gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Visibility = Visibility.Visible;
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                _child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree.Visibility = Visibility.Visible;
                                _child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree_ForAIQos.Visibility = Visibility.Collapsed;
                                _child_PrivacyPopoup.gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Focus();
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
            else if (((System.Windows.Controls.RadioButton)sender).Name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH")
            {
                if (mode_index != 4)
                {
                    if (((System.Windows.Controls.RadioButton)sender).IsChecked.Value == true)
                    {
                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)FindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_WFH");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_WFH");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_WFH");
                        if (isModeInit == false)
                        {
                            if (bPrivacy == false)
                            {
                                _child_PrivacyPopoup.gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Visibility = Visibility.Visible;
                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                _child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree.Visibility = Visibility.Visible;
                                _child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree_ForAIQos.Visibility = Visibility.Collapsed;
                                _child_PrivacyPopoup.gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Focus();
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
            else if (((System.Windows.Controls.RadioButton)sender).Name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS")
            {
                // The QoS branch has no privacy check: when isModeInit is false it always queries,
                // whatever bPrivacy holds.
                if (mode_index != 5)
                {
                    if (((System.Windows.Controls.RadioButton)sender).IsChecked.Value == true)
                    {
                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)FindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_QoS");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_QoS");
                        _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_QoS");
                        if (isModeInit == false)
                        {
                            API_Query_Loading("ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the feedback page in the shared content area. CollapsedAllMainPageContent runs
        /// first so the feedback page is the only content shown.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Sub_Menu_Feedback_Click(object sender, RoutedEventArgs e)
        {
            CollapsedAllMainPageContent();
            // The feedback control is created and added to gr_PELRAVELRouter_MainPage_Content_area
            // only once. Later clicks reuse the same instance, which keeps it from being added to
            // Children a second time.
            if (_child_Feedback == null)
            {
                _child_Feedback = new FENRAVIKRputer_Feedback(this);
                gr_PELRAVELRouter_MainPage_Content_area.Children.Add(_child_Feedback);
            }
            _child_Feedback.gr_PELRAVELRouter_MainPage_Content_Advenced_Feedback.Visibility = Visibility.Visible;

            // Both status timers are stopped while the feedback page is open; nothing in this
            // handler starts them again.
            t_RouterStatus.Stop();
            t_DeviceConnectionStatus.Stop();
        }

        /// <summary>
        /// Sends a logout command for SN only when SN is non-empty and is a key in
        /// GalreLio.GalreLio.device_list. Logout(false) runs in every case, so the local logout
        /// happens even when no command is sent.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Menu_Logout_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(SN) == false && GalreLio.GalreLio.device_list.ContainsKey(SN) == true)
            {

                galreLio.cmd_logout(SN);
            }
            Logout(false);
        }

        /// <summary>
        /// Switches the dashboard between the wired, wireless and USB device lists so exactly one
        /// of them is visible.
        /// </summary>
        private void Rb_PELRAVELRouter_MainPage_Dashboard_Connection_List_Click(object sender, RoutedEventArgs e)
        {
            // Clicks are ignored while bInitialize is true, so setting the radio buttons during
            // initialization does not change the lists.
            if (bInitialize == true)
            {
                return;
            }
            // An unrecognized sender Name matches no case and leaves the lists as they were.
            switch (((System.Windows.Controls.RadioButton)sender).Name)
            {
                case "rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients":
                    this._child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wired_Clients_list.Visibility = Visibility.Visible;
                    this._child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients_list.Visibility = Visibility.Collapsed;
                    this._child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_USB_Device_list.Visibility = Visibility.Collapsed;
                    break;
                case "rb_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients":
                    this._child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wired_Clients_list.Visibility = Visibility.Collapsed;
                    this._child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients_list.Visibility = Visibility.Visible;
                    this._child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_USB_Device_list.Visibility = Visibility.Collapsed;
                    break;
                case "rb_PELRAVELRouter_MainPage_Dashboard_USB_Device":
                    this._child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wired_Clients_list.Visibility = Visibility.Collapsed;
                    this._child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients_list.Visibility = Visibility.Collapsed;
                    this._child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_USB_Device_list.Visibility = Visibility.Visible;
                    break;
            }
        }

        private void Ch_PELRAVELRouter_MainPage_GameBoost_Mode_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Opens the traditional QoS settings popup over the main page and starts loading its data.
        /// </summary>
        public void bt_PELRAVELRouter_MainPage_GameBoost_QoS_Setting_Click(object sender, RoutedEventArgs e)
        {
            // The popup is created and placed once, then reused on later clicks.
            if (_child_TraditonalQos_Setting == null)
            {
                // add Qos setting popup page

                _child_TraditonalQos_Setting = new FENRAVIKRouter_TraditonalQos_Setting_Popup(this);

                // It is added to gr_PELRAVELRouter_MainPage, not the content area, at column 0,
                // row 0, spanning 4 columns and 2 rows, so it covers that whole region of the
                // page.
                gr_PELRAVELRouter_MainPage.Children.Add(_child_TraditonalQos_Setting);
                Grid.SetColumn(_child_TraditonalQos_Setting, 0);
                Grid.SetRow(_child_TraditonalQos_Setting, 0);

                Grid.SetColumnSpan(_child_TraditonalQos_Setting, 4);
                Grid.SetRowSpan(_child_TraditonalQos_Setting, 2);
            }

            // Both bandwidth titles are reset from the string resources on every open, not just
            // when the popup is first created.
            _child_TraditonalQos_Setting.tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_sub_content_title_UploadBandwidth.Text =
                (string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_UploadBandwidth");
            _child_TraditonalQos_Setting.tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_sub_content_title_DownloadBandwidth.Text =
                (string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_DownloadBandwidth");

            // The popup and the page mask are shown before focus moves and before the query
            // starts.
            _child_TraditonalQos_Setting.gr_PELRAVELRouter_MainPage_Content_TraditionalQos_Setting_Popup.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

            _child_TraditonalQos_Setting.tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Sub_Title.Focus();

            // Loading runs after the popup is visible, under its own key that differs from the
            // GameBoost mode button names.
            API_Query_Loading("ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS_Check");
        }
        private void Bt_PELRAVELRouter_MainPage_Content_GameBoost_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel reuses the menu click handler, passing the GameBoost submenu item as sender
            // and null event args.
            Rb_PELRAVELRouter_MainPage_Menu_Click(ch_PELRAVELRouter_MainPage_Sub_Menu_GameBoost, null);
        }

        private void Bt_PELRAVELRouter_MainPage_Content_GameBoost_Save_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Cancel and Save for the light settings differ only in the key passed to
        /// API_Query_Loading.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_GameLight_Cancel_Click(object sender, RoutedEventArgs e)
        {
            API_Query_Loading("Bt_PELRAVELRouter_MainPage_Content_GameLight_Cancel");
        }

        private void Bt_PELRAVELRouter_MainPage_Content_GameLight_Save_Click(object sender, RoutedEventArgs e)
        {
            API_Query_Loading("Bt_PELRAVELRouter_MainPage_Content_GameLight_Save");
        }

        private void Bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel passes the key ch_PELRAVELRouter_MainPage_Sub_Menu_Wireless, which matches
            // that submenu control's name, not a key of its own.
            API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_Wireless");
        }

        /// <summary>
        /// Checks the wireless form before saving, stopping at the first problem with a single
        /// InvalidMessageShow call and a return. API_Query_Loading runs only if every check passes.
        /// Each message uses code 2 when the field is empty and 1 when it is filled but rejected.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Save_Click(object sender, RoutedEventArgs e)
        {
            // Smart Connect on means only the single _child_Wireless_Smart page is checked; off
            // means the 2G, 5G and 6G pages are checked.
            if (ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_On.IsChecked.Value == true)
            {
                // The SSID is checked before the key, so a form with both fields wrong reports
                // only the SSID.
                if (IsSSIDName(_child_Wireless_Smart.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_NameSSID.Text) == false)
                {
                    if (string.IsNullOrEmpty(_child_Wireless_Smart.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_NameSSID.Text))
                    {
                        InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID"),
                            2,
                            "");
                    }
                    else
                    {
                        InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID"),
                             1,
                             "");
                    }

                    return;
                }

                // The key is checked only when the security mode index is not 0, so index 0
                // accepts any password, even an empty one. This branch does not check the key
                // update interval.
                if (IsPreSharedKey(_child_Wireless_Smart.StrPassword) == false && _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_SecurityMode.SelectedIndex != 0)
                {
                    if (string.IsNullOrEmpty(_child_Wireless_Smart.StrPassword))
                    {
                        InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"),
                        2,
                        "");
                    }
                    else
                    {
                        InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"),
                            1,
                            "");
                    }
                    return;
                }

                // Same save key as the per-band branch; the Smart Connect checkbox state tells the
                // two cases apart, not the key.
                API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Save");
            }
            else
            {
                // The three SSIDs are checked together, and one rejected SSID is enough to stop
                // the save.
                if (IsSSIDName(_child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text) == false
                    || IsSSIDName(_child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text) == false
                    || IsSSIDName(_child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text) == false)
                {
                    // The empty test also covers all three bands, not just the rejected one.
                    // Example: 2G holds a rejected non-empty name and 6G is empty, so code 2 is
                    // shown even though the 2G name was not empty.
                    if (string.IsNullOrEmpty(_child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text)
                      || string.IsNullOrEmpty(_child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text)
                      || string.IsNullOrEmpty(_child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text))
                    {
                        InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID"),
                            2,
                            "");
                    }
                    else
                    {
                        InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID"),
                             1,
                             "");
                    }

                    return;
                }

                // 2.4G

                if (_child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex != 0)
                {
                    // Each band is checked in the order 2.4G, 5G, 6G, and only when its security
                    // mode index is not 0. The key must pass IsPreSharedKey before the interval is
                    // examined.
                    if (IsPreSharedKey(_child_Wireless_2G.StrPassword) == false)
                    {
                        if (string.IsNullOrEmpty(_child_Wireless_2G.StrPassword))
                        {

                            InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 2, "");
                        }
                        else
                        {
                            InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 1, "");
                        }

                        return;
                    }
                    else
                    {
                        // The key update interval must parse as an int of at least 60. "45" and
                        // "abc" are rejected, "60" is accepted. The empty test is listed
                        // separately, though TryParse also fails on an empty string.
                        if (string.IsNullOrEmpty(_child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text)
                            || !int.TryParse(_child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text, out int iKeyInterval) || iKeyInterval < 60)
                        {

                            // The interval message uses code 3 with "60" as its extra argument,
                            // the same minimum checked above.
                            InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval"),
                                3,
                                "60");
                            return;
                        }
                    }
                }

                // 5G
                if (_child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex != 0)
                {
                    // Same key and interval checks as the 2.4G block, applied to the 5G page.
                    if (IsPreSharedKey(_child_Wireless_5G.StrPassword) == false)
                    {
                        if (string.IsNullOrEmpty(_child_Wireless_5G.StrPassword))
                        {

                            InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 2, "");
                        }
                        else
                        {
                            InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 1, "");
                        }
                        return;
                    }
                    else
                    {


                        // iKeyInterval is declared again here; each out variable is scoped to its
                        // own else block, so the names do not clash.
                        if (string.IsNullOrEmpty(_child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text)
                            || !int.TryParse(_child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text, out int iKeyInterval) || iKeyInterval < 60)
                        {

                            InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval"),
                                3,
                                "60");
                            return;
                        }
                    }
                }
                // 6G repeats the same checks as 2.4G and 5G.
                if (_child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex != 0)
                {
                    if (IsPreSharedKey(_child_Wireless_6G.StrPassword) == false)
                    {
                        if (string.IsNullOrEmpty(_child_Wireless_6G.StrPassword))
                        {

                            InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 2, "");
                        }
                        else
                        {
                            InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 1, "");
                        }
                        return;
                    }
                    else
                    {


                        if (string.IsNullOrEmpty(_child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text)
                            || !int.TryParse(_child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text, out int iKeyInterval) || iKeyInterval < 60)
                        {

                            // 60.ToString() produces the same "60" argument the other two bands
                            // pass as a literal.
                            InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval"),
                                3,
                                60.ToString());
                            return;
                        }
                    }
                }
                // Reached only after all three SSIDs and every secured band's key and interval
                // have passed.
                API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Save");
            }
        }

        /// <summary>
        /// The info grid is visible only while the pointer is over the info button; MouseLeave
        /// below collapses it again. Both handlers skip the change if the grid is null.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info.Visibility = Visibility.Visible;
            }
        }

        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Info.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Switching Smart Connect on shows the single smart page and hides the band selector and
        /// the three per-band pages.
        /// </summary>
        private void ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_On_Checked(object sender, RoutedEventArgs e)
        {
            // Only the inner grids are checked for null; the _child_Wireless_* objects themselves
            // are dereferenced as they are. If any inner grid is null, nothing changes.
            if (gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band != null
              && _child_Wireless_Smart.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart != null
              && _child_Wireless_2G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless != null
              && _child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless != null
              && _child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless != null
              )
            {
                // Sets the smart page's bWifiSmartNetworkUpdate flag before the page is shown.
                _child_Wireless_Smart.bWifiSmartNetworkUpdate = true;
                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.Visibility = Visibility.Collapsed;
                _child_Wireless_Smart.Visibility = Visibility.Visible;
                _child_Wireless_2G.Visibility = Visibility.Collapsed;
                _child_Wireless_5G.Visibility = Visibility.Collapsed;
                _child_Wireless_6G.Visibility = Visibility.Collapsed;
                // The save button state is recalculated only when both isphase2Support and
                // isIMDAusingCountry are true.
                if (isphase2Support && isIMDAusingCountry)
                {
                    setWifiSavebtnEnable();
                }
            }
        }

        /// <summary>
        /// Switching Smart Connect off sets the update flag on all three band pages, shows the band
        /// selector and hides the smart page through the band selection logic.
        /// </summary>
        private void ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_Off_Checked(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band != null
              && _child_Wireless_Smart.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart != null
              && _child_Wireless_2G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless != null
              && _child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless != null
              && _child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless != null
              )
            {
                _child_Wireless_2G.bWifitNetworkUpdate = true;
                _child_Wireless_5G.bWifitNetworkUpdate = true;
                _child_Wireless_6G.bWifitNetworkUpdate = true;
                // The band selector is shown first so the selection reset below happens on a
                // visible control.
                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.Visibility = Visibility.Visible;
                // The selector always returns to index 0 when Smart Connect is turned off,
                // whatever band was chosen before.
                cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.SelectedIndex = 0;
                // The selection handler is also called directly with null args. WPF raises
                // SelectionChanged only when the index actually changes, so without this call
                // nothing would switch pages if index 0 was already selected. When the index did
                // change, the handler runs twice.
                cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band_SelectionChanged(cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band, null);
                if (isphase2Support && isIMDAusingCountry)
                {
                    setWifiSavebtnEnable();
                }
            }
        }
    }
}
