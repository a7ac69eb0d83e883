/*
 * Builds schedule request objects from the add-schedule panel, keeps the per-band schedule
 * selectors in step with a rule list, and switches this control between its main page and a
 * multi-step wizard. set_Add_WifiSchedule_ReslutData and set_Edit_WifiSchedule_ReslutData both
 * read the name box and each row of the _child_WiFi_AddSchedule row grid. Each row's weekday boxes
 * and HH:MM texts become a schedule_item, and the edit version also needs the uuid of
 * wifischedule_seletItme. childWifiSchedule_Init applies one rule list to the 2G, 5G and 6G
 * panels. The wizard open handler creates _child_InternetWizard, so it must run before the close
 * and ignore handlers that read it; opening stops t_RouterStatus and t_DeviceConnectionStatus, and
 * closing restarts them only when the dashboard is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Web;
using System.Windows.Media.Animation;
using CommonAPI;

namespace UC_Dynamic
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Returns a new add request built from the form, or null after showing an error message.
        /// Any exception in the body is caught here: an empty name, a row that is not a
        /// FENRAVIKRouter_Schedule_Child, a check box in the null state, or a time text that does
        /// not split into two integers. Its message goes to InvalidMessageShow with the extra
        /// arguments 2 and an empty string, so callers must test the result for null before sending
        /// it.
        /// </summary>
        private GalreLio.add_wifischedule_obj set_Add_WifiSchedule_ReslutData()
        {
            try
            {
                GalreLio.add_wifischedule_obj add_wifischedule_v26 = new GalreLio.add_wifischedule_obj();
                // The schedule list is created before any check, so a returned object never
                // carries a null list.
                add_wifischedule_v26.schedule = new List<GalreLio.schedule_item>();
                // An empty name stops the build before any row is read. The thrown message is the
                // localized resource text, which the catch block shows.
                if (string.IsNullOrEmpty(_child_WiFi_AddSchedule.tbx_PELRAVELRouter_WiFiSetting_AddSchedule_ClientsName.Text))
                {
                    throw new Exception(this.FindResource("STR_cr_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_ClientsName").ToString());
                }
                else
                {
                    // The name is taken as typed. Only null or empty text is rejected, so a name
                    // made only of spaces passes.
                    add_wifischedule_v26.name = _child_WiFi_AddSchedule.tbx_PELRAVELRouter_WiFiSetting_AddSchedule_ClientsName.Text;
                }
                // Rows are read in the grid's child order, so the schedule list keeps the order
                // shown on screen. With zero rows the request still returns, with an empty list.
                for (int i = 0; i < _child_WiFi_AddSchedule.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Count; i++)
                {
                    GalreLio.schedule_item item_add = new GalreLio.schedule_item();
                    FENRAVIKRouter_Schedule_Child item = (FENRAVIKRouter_Schedule_Child)_child_WiFi_AddSchedule.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children[i];
                    // Weekdays go in Sunday-first order, index 0 for Sunday through index 6 for
                    // Saturday. IsChecked.Value throws when a box is in the indeterminate null
                    // state, and that throw lands in the catch block.
                    item_add.weekdays = new List<bool>() { item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Sunday.IsChecked.Value,
                                                           item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Monday.IsChecked.Value,
                                                           item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Tuesday.IsChecked.Value,
                                                           item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Wednesday.IsChecked.Value,
                                                           item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Thursday.IsChecked.Value,
                                                           item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Friday.IsChecked.Value,
                                                           item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Saturday.IsChecked.Value};
                    string tmp_data = item.tbx_PELRAVELRouter_Schedule_StartTime.Text;
                    // Times become minutes since midnight: "07:30" splits to ["07","30"] and gives
                    // 7*60+30 = 450. RemoveEmptyEntries drops empty pieces, so "07::30" also gives
                    // 450. A text with no colon leaves one element, so arr[1] throws and the whole
                    // build returns null.
                    string[] arr = tmp_data.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    item_add.start = Convert.ToInt32(arr[0]) * 60 + Convert.ToInt32(arr[1]);
                    tmp_data = item.tbx_PELRAVELRouter_Schedule_StopTime.Text;
                    arr = tmp_data.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    // The stop time is parsed from its own text box with the same
                    // minutes-since-midnight conversion as the start time, so "23:59" gives 1439.
                    item_add.stop = Convert.ToInt32(arr[0]) * 60 + Convert.ToInt32(arr[1]);
                    // The row's on toggle sets enable for that row alone, whatever the other rows
                    // hold.
                    item_add.enable = item.bt_PELRAVELRouter_Schedule_ON.IsChecked.Value;
                    add_wifischedule_v26.schedule.Add(item_add);
                }
                return add_wifischedule_v26;
            }
            catch (Exception ex)
            {
                InvalidMessageShow(ex.Message, 2, "");
                return null;
            }
        }
        /// <summary>
        /// Same build as set_Add_WifiSchedule_ReslutData, plus the uuid of the schedule being
        /// edited, read from wifischedule_seletItme. The name is checked before the uuid, so when
        /// both are missing only the name message is shown. Errors go to the one-argument
        /// InvalidMessageShow overload, and null is returned.
        /// </summary>
        private GalreLio.edit_wifischedule_obj set_Edit_WifiSchedule_ReslutData()
        {
            try
            {
                GalreLio.edit_wifischedule_obj edit_wifischedule_v26 = new GalreLio.edit_wifischedule_obj();
                edit_wifischedule_v26.schedule = new List<GalreLio.schedule_item>();
                if (string.IsNullOrEmpty(_child_WiFi_AddSchedule.tbx_PELRAVELRouter_WiFiSetting_AddSchedule_ClientsName.Text))
                {
                    throw new Exception(this.FindResource("STR_cr_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_ClientsName").ToString());
                }
                else
                {
                    edit_wifischedule_v26.name = _child_WiFi_AddSchedule.tbx_PELRAVELRouter_WiFiSetting_AddSchedule_ClientsName.Text;
                }
                // A null or empty uuid stops the build, with the title resource text as the
                // message. If wifischedule_seletItme itself is null, the NullReferenceException is
                // caught by the same handler and its own message is shown instead.
                if (string.IsNullOrEmpty(wifischedule_seletItme.uuid))
                {
                    throw new Exception(this.FindResource("STR_cr_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Title").ToString());
                }
                else
                {
                    edit_wifischedule_v26.uuid = wifischedule_seletItme.uuid;
                }
                // Rows become schedule_item entries exactly as in set_Add_WifiSchedule_ReslutData,
                // so a change to the row format has to be made in both methods.
                for (int i = 0; i < _child_WiFi_AddSchedule.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Count; i++)
                {
                    GalreLio.schedule_item item_add = new GalreLio.schedule_item();
                    FENRAVIKRouter_Schedule_Child item = (FENRAVIKRouter_Schedule_Child)_child_WiFi_AddSchedule.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children[i];
                    item_add.weekdays = new List<bool>() { item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Sunday.IsChecked.Value,
                                                           item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Monday.IsChecked.Value,
                                                           item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Tuesday.IsChecked.Value,
                                                           item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Wednesday.IsChecked.Value,
                                                           item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Thursday.IsChecked.Value,
                                                           item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Friday.IsChecked.Value,
                                                           item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Saturday.IsChecked.Value};
                    string tmp_data = item.tbx_PELRAVELRouter_Schedule_StartTime.Text;
                    string[] arr = tmp_data.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    item_add.start = Convert.ToInt32(arr[0]) * 60 + Convert.ToInt32(arr[1]);
                    tmp_data = item.tbx_PELRAVELRouter_Schedule_StopTime.Text;
                    arr = tmp_data.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    item_add.stop = Convert.ToInt32(arr[0]) * 60 + Convert.ToInt32(arr[1]);
                    item_add.enable = item.bt_PELRAVELRouter_Schedule_ON.IsChecked.Value;
                    edit_wifischedule_v26.schedule.Add(item_add);
                }
                return edit_wifischedule_v26;
            }
            catch (Exception ex)
            {
                InvalidMessageShow(ex.Message);
                return null;
            }
        }

        private void WifiSchedule_Init(GalreLio.get_wifischedule_obj r_wifischedule_obj)
        {
        }

        /// <summary>
        /// Applies the given rule list to the 2G, 5G and 6G wireless panels. Each panel's rule
        /// combo box is cleared first, so repeated calls do not pile up names. r_wifischedule_obj
        /// and its rule list must be non-null; this method has no try block, so a null reaches the
        /// caller as an exception.
        /// </summary>
        private void childWifiSchedule_Init(GalreLio.get_wifischedule_obj r_wifischedule_obj)
        {
            _child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.Items.Clear();
            _child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.Items.Clear();
            _child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.Items.Clear();
            // With at least one rule, the delete and edit buttons, the auto check box and the
            // combo box are enabled on all three panels.
            if (r_wifischedule_obj.rule.Count > 0)
            {
                _child_Wireless_2G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete.IsEnabled = true;
                _child_Wireless_2G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_edit.IsEnabled = true;
                _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = true;
                _child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = true;
                _child_Wireless_5G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete.IsEnabled = true;
                _child_Wireless_5G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_edit.IsEnabled = true;
                _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = true;
                _child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = true;

                _child_Wireless_6G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete.IsEnabled = true;
                _child_Wireless_6G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_edit.IsEnabled = true;
                _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = true;
                _child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = true;
                // Names are added in list order to every combo box, so index i in any panel's
                // combo box matches rule[i]. For example, rules named A, B and C leave each of the
                // three combo boxes holding A, B, C.
                for (int i = 0; i < r_wifischedule_obj.rule.Count; i++)
                {
                    _child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.Items.Add(r_wifischedule_obj.rule[i].name);
                    _child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.Items.Add(r_wifischedule_obj.rule[i].name);
                    _child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.Items.Add(r_wifischedule_obj.rule[i].name);
                }
            }
            else
            {
                // With no rules, a panel whose auto box is checked gets its on box checked. This
                // happens before the auto controls are disabled below, while the auto box state
                // can still be read.
                if (_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked.Value)
                {
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;
                }
                if (_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked.Value)
                {
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;
                }
                if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked.Value)
                {
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;
                }
                // All four schedule controls of each panel are then disabled, and their combo
                // boxes stay empty from the clear at the top.
                _child_Wireless_2G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete.IsEnabled = false;
                _child_Wireless_2G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_edit.IsEnabled = false;
                _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = false;
                _child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = false;

                _child_Wireless_5G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete.IsEnabled = false;
                _child_Wireless_5G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_edit.IsEnabled = false;
                _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = false;
                _child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = false;

                _child_Wireless_6G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete.IsEnabled = false;
                _child_Wireless_6G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_edit.IsEnabled = false;
                _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = false;
                _child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = false;
            }
        }

        private void get_GuestNetwork_Schedule_init(FENRAVIKRouter_GuestNetwork oUC_item, GalreLio.get_wifischedule_obj r_wifischedule_obj)
        {
        }

        private void Internet_Wizard_Init()
        {
            
        }
        /// <summary>
        /// Opens the wizard over the main page. The child control is created only on the first
        /// click, with this control passed to its constructor, and added to
        /// gr_PELRAVELRouter_InternerWizard_child; later clicks reuse the same instance.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Internet_Wizard_Click(object sender, RoutedEventArgs e)
        {
            if (_child_InternetWizard == null)
            {
                _child_InternetWizard = new FENRAVIKRouter_InternetWizard(this);
                gr_PELRAVELRouter_InternerWizard_child.Children.Add(_child_InternetWizard);
            }
            // Every step panel is collapsed, including the reconnect and WAN-check panels that
            // belong to this control rather than to the child. The wizard therefore starts with no
            // step shown until later code reveals one.
            this.gr_PELRAVELRouter_MainPage.Visibility = System.Windows.Visibility.Collapsed;
            this.gr_PELRAVELRouter_InternetWizard.Visibility = System.Windows.Visibility.Visible;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Create_Account.Visibility = System.Windows.Visibility.Collapsed;
            gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = System.Windows.Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = System.Windows.Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Dynamic_IP.Visibility = System.Windows.Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Fixed_IP.Visibility = System.Windows.Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_PPPoE.Visibility = System.Windows.Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_PPTP.Visibility = System.Windows.Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_L2TP.Visibility = System.Windows.Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Wireless_Setting.Visibility = System.Windows.Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Summary.Visibility = System.Windows.Visibility.Collapsed;
            gr_PELRAVELRouter_InternetWizard_Checking_WAN.Visibility = System.Windows.Visibility.Collapsed;

            // The child resets its own state. The two status timers are then stopped for as long
            // as the wizard is open, and Bt_PELRAVELRouter_InternetWizard_Close_Click is where
            // they can start again.
            _child_InternetWizard.Internet_Wizard_Init();
            t_RouterStatus.Stop();
            t_DeviceConnectionStatus.Stop();
            tb_PELRAVELRouter_InternetWizard_title.Focus();

            // The key string passed to API_Query_Loading names this click. The reconnect, back and
            // apply handlers pass their own keys the same way.
            API_Query_Loading("Bt_PELRAVELRouter_MainPage_Internet_Wizard");
        }
        /// <summary>
        /// Returns to the main page and collapses every wizard step, so the next open starts from
        /// the same hidden state. It reads _child_InternetWizard with no null check and relies on
        /// the open handler having created it.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Close_Click(object sender, RoutedEventArgs e)
        {
            this.gr_PELRAVELRouter_MainPage.Visibility = System.Windows.Visibility.Visible;
            this.gr_PELRAVELRouter_InternetWizard.Visibility = System.Windows.Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Create_Account.Visibility = System.Windows.Visibility.Collapsed;
            gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = System.Windows.Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = System.Windows.Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Dynamic_IP.Visibility = System.Windows.Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Fixed_IP.Visibility = System.Windows.Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_PPPoE.Visibility = System.Windows.Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_PPTP.Visibility = System.Windows.Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_L2TP.Visibility = System.Windows.Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Wireless_Setting.Visibility = System.Windows.Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Summary.Visibility = System.Windows.Visibility.Collapsed;
            gr_PELRAVELRouter_InternetWizard_Checking_WAN.Visibility = System.Windows.Visibility.Collapsed;
            // The timers restart only when the dashboard viewer is visible. If another page was
            // showing before the wizard opened, they stay stopped.
            if (sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.Visibility == Visibility.Visible)
            {
                t_RouterStatus.Start();
                t_DeviceConnectionStatus.Start();
            }
        }
        private void Bt_PELRAVELRouter_InternetWizard_Create_Account_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Reconnecting changes no panel here and is handed to API_Query_Loading under its own key.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Reconnect_reconnect_Click(object sender, RoutedEventArgs e)
        {
            API_Query_Loading("Bt_PELRAVELRouter_InternetWizard_Reconnect_reconnect");
        }

        /// <summary>
        /// Ignoring reconnect moves straight to the connection type step by swapping which of the
        /// two panels is visible.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Reconnect_ignore_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = System.Windows.Visibility.Collapsed;
            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = System.Windows.Visibility.Visible;
        }

        private void Bt_PELRAVELRouter_InternetWizard_Connection_Type_Back_Click(object sender, RoutedEventArgs e)
        {
            // Going back from the connection type step is handed to API_Query_Loading under its
            // own key rather than changing panels here.
            API_Query_Loading("Bt_PELRAVELRouter_InternetWizard_Connection_Type_Back");
        }

        private void Bt_PELRAVELRouter_InternetWizard_Connection_Type_Next_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_InternetWizard_Set_WAN_Back_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_InternetWizard_Set_WAN_Next_Click(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_InternetWizard_PPPoE_Password_Hidden_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_InternetWizard_PPPoE_Password_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void tbx_PELRAVELRouter_InternetWizard_PPPoE_Password_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_InternetWizard_PPTP_Password_Hidden_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_InternetWizard_PPTP_Password_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void tbx_PELRAVELRouter_InternetWizard_PPTP_Password_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_InternetWizard_L2TP_Password_Hidden_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_InternetWizard_L2TP_Password_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void tbx_PELRAVELRouter_InternetWizard_L2TP_Password_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Back_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Next_Click(object sender, RoutedEventArgs e)
        {

        }

        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G_Hidden_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G_Hidden_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G_Hidden_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart_Hidden_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_InternetWizard_Summary_Back_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Applying the summary is handed to API_Query_Loading under its own key, and no panel is
        /// changed in this handler.
        /// </summary>
        private void Bt_PELRAVELRouter_InternetWizard_Summary_Apply_Click(object sender, RoutedEventArgs e)
        {
            API_Query_Loading("Bt_PELRAVELRouter_InternetWizard_Summary_Apply");
        }
        private void ch_PELRAVELRouter_InternetWizard_PPTP_DynamicIP_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void ch_PELRAVELRouter_InternetWizard_PPTP_StaticIP_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void ch_PELRAVELRouter_InternetWizard_L2TP_DynamicIP_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void ch_PELRAVELRouter_InternetWizard_L2TP_StaticIP_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_InternetWizard_hide_password_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_InternetWizard_hide_password_Unchecked(object sender, RoutedEventArgs e)
        {
        }



        private void tbx_PELRAVELRouter_InternetWizard_Password_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void pbx_PELRAVELRouter_InternetWizard_Password_PasswordChanged(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_InternetWizard_hide_password_verify_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_InternetWizard_hide_password_verify_Unchecked(object sender, RoutedEventArgs e)
        {
        }



        private void tbx_PELRAVELRouter_InternetWizard_Password_Verify_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void pbx_PELRAVELRouter_InternetWizard_Password_Verify_PasswordChanged(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_InternetWizard_Dynamic_IP_Clone_MAC_Click(object sender, RoutedEventArgs e)
        {
        }



        /// <summary>
        /// Lets the user drag the hosting window by pressing the left button on this control. The
        /// active window is looked up among the application's windows; SingleOrDefault returns null
        /// when none is active, and DragMove is then skipped. DragMove needs the left button to be
        /// held, which this MouseLeftButtonDown handler provides.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Window parent = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            if (parent != null)
            {
                parent.DragMove();
            }
        }
    }
}
