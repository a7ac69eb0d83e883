/*
 * Draws a weekly chart of active Wi-Fi schedules from the schedule rows, routes the 2.4 GHz
 * schedule add, edit and delete buttons, flags per-band wireless settings as changed, and
 * validates and switches the multiple-SSID panels for the 2.4, 5 and 6 GHz bands. The chart view
 * is created lazily in _child_TimeScheduleChart and added to the main grid once. Each time it is
 * opened it is filled again from the rows in _child_WiFi_AddSchedule. Edit and delete first copy
 * the chosen rule from wifischedule_rule into wifischedule_seletItme and only then open the editor
 * or the warning, so those steps see the selection. Check and text-change handlers set the smart
 * and per-band update flags, which nothing in this file clears. Saving multiple SSIDs validates
 * every band's fields in a fixed order and calls API_Query_Loading only when all checks pass; the
 * band combo decides which panel shows and whether Save is enabled.
 */
using System;
using System.Management;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Shapes;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for NorraNor_MainWindow.xaml
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        #region Active_TimeSchedule
        /// <summary>
        /// Builds the chart on first use and shows it. It then walks every schedule row and, for
        /// each row whose ON toggle is checked, adds one rectangle per checked weekday to the
        /// chart's parent grid.
        /// </summary>
        public void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_ActiveSchedule_Click(object sender, RoutedEventArgs e)
        {
            // The chart view is created and placed only once; later clicks reuse the same instance
            // and only make it visible again. It is laid over cell (0,0) of
            // gr_PELRAVELRouter_MainPage and spans 4 columns and 2 rows.
            if (_child_TimeScheduleChart == null)
            {
                _child_TimeScheduleChart = new FENRAVIKRouter_TimeSchedule_Chart(this);
                gr_PELRAVELRouter_MainPage.Children.Add(_child_TimeScheduleChart);
                Grid.SetColumn(_child_TimeScheduleChart, 0);
                Grid.SetRow(_child_TimeScheduleChart, 0);
                Grid.SetColumnSpan(_child_TimeScheduleChart, 4);
                Grid.SetRowSpan(_child_TimeScheduleChart, 2);
            }
            if(_child_TimeScheduleChart != null)
            {
                _child_TimeScheduleChart.Visibility = Visibility.Visible;
                // Focus moves to the chart's close button so that keyboard input goes to the chart
                // rather than to the page behind it.
                _child_TimeScheduleChart.bt_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_Close.Focus();

                // Every child of the schedule content grid is cast to
                // FENRAVIKRouter_Schedule_Child, so that grid must hold only schedule rows or
                // the cast throws.
                for (int i = 0; i < _child_WiFi_AddSchedule.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Count; i++)
                {
                    FENRAVIKRouter_Schedule_Child child = (FENRAVIKRouter_Schedule_Child)_child_WiFi_AddSchedule.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children[i];
                    // IsChecked is a nullable bool, so comparing with true skips a row whose
                    // toggle is unchecked or indeterminate.
                    if(child.bt_PELRAVELRouter_Schedule_ON.IsChecked == true)
                    {
                        // Each checked day adds its own rectangle, so a row enabled for all seven
                        // days yields seven bars at the same height in different columns. The
                        // seven blocks differ only in the Left margin.
                        if (child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Sunday.IsChecked == true)
                        {
                            Rectangle rectangle = new Rectangle();
                            // The shared rectangle style is looked up by key, and FindResource
                            // throws if the key cannot be resolved from this control.
                            rectangle.Style = (Style)FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            // Only the hour before the first ':' is used, so a start of 08:45 is
                            // drawn from 8:00. Text that does not begin with a number makes
                            // Convert.ToInt32 throw.
                            int starttime = Convert.ToInt32(child.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0]);
                            // The vertical position is 50 px plus 50 px per hour, so start hour 8
                            // gives Top = 50 + 400 = 450. Sunday's column starts at Left 180.
                            rectangle.Margin = new Thickness() { Left = 180, Top = 50 + 50 * starttime };
                            // The stop text must have both an hour part and a minute part
                            // separated by ':', because index 1 is read below. A stop of '10'
                            // alone would throw an index error.
                            string[] stoptimearray = child.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                            // The length in hours starts as the stop hour minus the start hour and
                            // is adjusted below.
                            int stoptime = Convert.ToInt32(stoptimearray[0])-starttime;
                            // Any nonzero stop minutes round the bar up to the next full hour. For
                            // 08:00 to 10:30 this gives 10 - 8 = 2, plus 1 = 3 hours, so the
                            // height is 150. A stop of 10:00 stays at 2 hours.
                            if (Convert.ToInt32(stoptimearray[1]) > 0)
                            {
                                stoptime = stoptime + 1;
                            }
                            // A range that crosses midnight is drawn up to the end of the start day.
                            if (stoptime < 0)
                            {
                                // For example, start 22:00 and stop 01:30 give 1 - 22 = -21, which
                                // becomes -20 after the minute round-up. That is replaced with 24
                                // - 22 = 2 hours, so the bar runs from 22:00 to the bottom of the
                                // column.
                                stoptime = 24 - starttime;
                            }
                            // A stop equal to the start with zero minutes yields 0 here, so that
                            // rectangle has no height. The largest value is 24 hours, a height of
                            // 1200.
                            rectangle.Height = 50 * (stoptime);
                            // The position comes only from the margin set above, and the rectangle
                            // joins the chart grid owned by _child_TimeScheduleChart.
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(rectangle);
                        }
                        if (child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Monday.IsChecked == true)
                        {
                            Rectangle rectangle = new Rectangle();
                            rectangle.Style = (Style)FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            int starttime = Convert.ToInt32(child.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0]);
                            // Each day column sits 300 px to the right of the previous one: Sunday
                            // at 180, Monday at 480, and so on up to Saturday at 1980.
                            rectangle.Margin = new Thickness() { Left = 480, Top = 50 + 50 * starttime };
                            string[] stoptimearray = child.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                            int stoptime = Convert.ToInt32(stoptimearray[0]) - starttime;
                            if (Convert.ToInt32(stoptimearray[1]) > 0)
                            {
                                stoptime = stoptime + 1;
                            }
                            if (stoptime < 0)
                            {
                                stoptime = 24 - starttime;
                            }
                            rectangle.Height = 50 * (stoptime);
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(rectangle);
                        }
                        if (child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Tuesday.IsChecked == true)
                        {
                            Rectangle rectangle = new Rectangle();
                            rectangle.Style = (Style)FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            int starttime = Convert.ToInt32(child.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0]);
                            rectangle.Margin = new Thickness() { Left = 780, Top = 50 + 50 * starttime };
                            string[] stoptimearray = child.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                            int stoptime = Convert.ToInt32(stoptimearray[0]) - starttime;
                            if (Convert.ToInt32(stoptimearray[1]) > 0)
                            {
                                stoptime = stoptime + 1;
                            }
                            if (stoptime < 0)
                            {
                                stoptime = 24 - starttime;
                            }
                            rectangle.Height = 50 * (stoptime);
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(rectangle);
                        }
                        // Wednesday follows the same steps as the other days, so a change to the
                        // time arithmetic has to be made alike in all seven copies.
                        if (child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Wednesday.IsChecked == true)
                        {
                            Rectangle rectangle = new Rectangle();
                            rectangle.Style = (Style)FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            int starttime = Convert.ToInt32(child.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0]);
                            rectangle.Margin = new Thickness() { Left = 1080, Top = 50 + 50 * starttime };
                            string[] stoptimearray = child.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                            int stoptime = Convert.ToInt32(stoptimearray[0]) - starttime;
                            if (Convert.ToInt32(stoptimearray[1]) > 0)
                            {
                                stoptime = stoptime + 1;
                            }
                            if (stoptime < 0)
                            {
                                stoptime = 24 - starttime;
                            }
                            rectangle.Height = 50 * (stoptime);
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(rectangle);
                        }
                        if (child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Thursday.IsChecked == true)
                        {
                            Rectangle rectangle = new Rectangle();
                            rectangle.Style = (Style)FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            int starttime = Convert.ToInt32(child.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0]);
                            rectangle.Margin = new Thickness() { Left = 1380, Top = 50 + 50 * starttime };
                            string[] stoptimearray = child.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                            int stoptime = Convert.ToInt32(stoptimearray[0]) - starttime;
                            if (Convert.ToInt32(stoptimearray[1]) > 0)
                            {
                                stoptime = stoptime + 1;
                            }
                            if (stoptime < 0)
                            {
                                stoptime = 24 - starttime;
                            }
                            rectangle.Height = 50 * (stoptime);
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(rectangle);
                        }
                        if (child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Friday.IsChecked == true)
                        {
                            Rectangle rectangle = new Rectangle();
                            rectangle.Style = (Style)FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            int starttime = Convert.ToInt32(child.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0]);
                            rectangle.Margin = new Thickness() { Left = 1680, Top = 50 + 50 * starttime };
                            string[] stoptimearray = child.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                            int stoptime = Convert.ToInt32(stoptimearray[0]) - starttime;
                            if (Convert.ToInt32(stoptimearray[1]) > 0)
                            {
                                stoptime = stoptime + 1;
                            }
                            if (stoptime < 0)
                            {
                                stoptime = 24 - starttime;
                            }
                            rectangle.Height = 50 * (stoptime);
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(rectangle);
                        }
                        if (child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Saturday.IsChecked == true)
                        {
                            Rectangle rectangle = new Rectangle();
                            rectangle.Style = (Style)FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            int starttime = Convert.ToInt32(child.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0]);
                            // Saturday is the last column, at Left 1980; its height calculation is
                            // the same as above.
                            rectangle.Margin = new Thickness() { Left = 1980, Top = 50 + 50 * starttime };
                            string[] stoptimearray = child.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                            int stoptime = Convert.ToInt32(stoptimearray[0]) - starttime;
                            if (Convert.ToInt32(stoptimearray[1]) > 0)
                            {
                                stoptime = stoptime + 1;
                            }
                            if (stoptime < 0)
                            {
                                stoptime = 24 - starttime;
                            }
                            rectangle.Height = 50 * (stoptime);
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(rectangle);
                        }
                    }
                }
            }
        }       
        #endregion Active_TimeSchedule

        #region Wifi_Schedule
        /// <summary>
        /// Delete acts only when the 2.4 GHz rule combo exists and has a selection. A SelectedIndex
        /// of -1 means nothing is chosen, and the click is then ignored.
        /// </summary>
        private void bt_PELRAVELRouter_Content_WiFiSetting_Wireless_24_Radio_delete_Click(object sender, RoutedEventArgs e)
        {
            if (_child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto != null)
            {
                if (_child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex != -1)
                {
                    // The combo index is used directly as an index into wifischedule_rule, so the
                    // list and the combo items must keep the same order and length. An index past
                    // the end of the list throws.
                    wifischedule_seletItme = wifischedule_rule[_child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex];
                    // The chosen rule is stored before the delete warning is shown, and a
                    // button-name string is passed as the key for this message.
                    InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MSG_Wireless_Schedule_Delete_Warning_Content"), "bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete");
                }
            }
        }
        private void bt_PELRAVELRouter_Content_WiFiSetting_Wireless_24_Radio_edit_Click(object sender, RoutedEventArgs e)
        {
            if (_child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto != null)
            {
                if (_child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex != -1)
                {
                    wifischedule_seletItme = wifischedule_rule[_child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex];
                    // Schedule_Edit_Open runs only after wifischedule_seletItme is set, so the
                    // editor opens on the rule picked in the combo.
                    Schedule_Edit_Open();
                }
            }
        }
        private void bt_PELRAVELRouter_Content_WiFiSetting_Wireless_24_Radio_add_Click(object sender, RoutedEventArgs e)
        {

            // Adding needs no selection and opens the same add view that the 5 and 6 GHz add
            // buttons use.
            Schedule_Add_Open();
        }

        private void bt_PELRAVELRouter_Content_WiFiSetting_Wireless_5_Radio_delete_Click(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_Content_WiFiSetting_Wireless_5_Radio_edit_Click(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_Content_WiFiSetting_Wireless_5_Radio_add_Click(object sender, RoutedEventArgs e)
        {
            // The 5 GHz add button shares the add view with the other bands, and nothing here
            // records which band the request came from.
            Schedule_Add_Open();
        }

        private void bt_PELRAVELRouter_Content_WiFiSetting_Wireless_6_Radio_delete_Click(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_Content_WiFiSetting_Wireless_6_Radio_edit_Click(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_Content_WiFiSetting_Wireless_6_Radio_add_Click(object sender, RoutedEventArgs e)
        {
            Schedule_Add_Open();
        }

        private void ch_PELRAVELRouter_Content_WiFiSetting_Wireless_24_Setting_Radio_Auto_Checked(object sender, RoutedEventArgs e)
        {

        }
        #endregion Wifi_Schedule

        #region Wireless_Update
        /// <summary>
        /// Ticking the smart-settings box marks those settings as changed. This file only ever sets
        /// the flag to true.
        /// </summary>
        private void ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Update_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                bWirelessSmartUpdate = true;
            }
        }
        /// <summary>
        /// The 2.4, 5 and 6 GHz handlers follow the same pattern, and each one touches only its own
        /// band's flag.
        /// </summary>
        private void ch_PELRAVELRouter_Content_WiFiSetting_Wireless_24_Setting_Update_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                bWireless2GUpdate = true;
            }
        }
        private void ch_PELRAVELRouter_Content_WiFiSetting_Wireless_5_Setting_Update_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                bWireless5GUpdate = true;
            }
        }

        private void ch_PELRAVELRouter_Content_WiFiSetting_Wireless_6_Setting_Update_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                bWireless6GUpdate = true;
            }
        }

        /// <summary>
        /// TextChanged is raised when code assigns Text as well as when the user types, so filling
        /// these boxes from code also sets the flag.
        /// </summary>
        private void Tbx_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Update_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != null)
            {
                bWirelessSmartUpdate = true;
            }
        }
        /// <summary>
        /// This handler sets only the 2.4 GHz flag; the 5 and 6 GHz text handlers below mirror it
        /// for their own bands.
        /// </summary>
        private void Tbx_PELRAVELRouter_Content_WiFiSetting_Wireless_2G_Setting_Update_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != null)
            {
                bWireless2GUpdate = true;
            }
        }
        private void Tbx_PELRAVELRouter_Content_WiFiSetting_Wireless_5G_Setting_Update_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != null)
            {
                bWireless5GUpdate = true;
            }
        }
        private void Tbx_PELRAVELRouter_Content_WiFiSetting_Wireless_6G_Setting_Update_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != null)
            {
                bWireless6GUpdate = true;
            }
        }
        #endregion Wireless_Update

        #region Game - NightLight
        private async void Bt_PELRAVELRouter_MainPage_Content_GameLight_Description_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_GameLight_Info_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_GameLight_Info_MouseLeave(object sender, MouseEventArgs e)
        {
        }
        #endregion Game - NightLight

        private void Bt_PELRAVELRouter_MainPage_Content_GameBoost_Info_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_GameBoost_Info_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_GameBoost_Info_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        #region MultipleSSID
        /// <summary>
        /// The info panel is shown only while the pointer is over the info button, and it is
        /// collapsed again on leave.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info.Visibility = Visibility.Visible;
            }            
        }

        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Cancel does no local reset of the fields. It passes the submenu key to API_Query_Loading
        /// instead of the save key.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Cancel_Click(object sender, RoutedEventArgs e)
        {
            API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_MultipleSSID");
        }

        /// <summary>
        /// The checks run in a fixed order and stop at the first failure, which is the only one
        /// reported. All six SSID names come first. Then, for 2.4, 5 and 6 GHz in turn, SSID 1 and
        /// then SSID 2 each have their key checked, followed by their update interval. All three
        /// bands are checked whichever band is currently shown.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save_Click(object sender, RoutedEventArgs e)
        {            
            if (!IsSSIDName(_child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_NameSSID.Text)
                || !IsSSIDName(_child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_NameSSID.Text)
                || !IsSSIDName(_child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_NameSSID.Text)
                || !IsSSIDName(_child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_NameSSID.Text)
                || !IsSSIDName(_child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_NameSSID.Text)
                || !IsSSIDName(_child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_NameSSID.Text))
            {
                // One shared message covers any bad SSID name, so it does not say which band or
                // SSID failed.
                InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_WirelessNetworkNameSSID"), 2, "");
            }
            else if ((_child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex != 0)
                && (!IsPreSharedKey(_child_MultipSSID_2G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password)))
            {
                // The key checks apply only when the security mode combo is not at index 0. At
                // index 0, neither the key nor the interval of that SSID is checked.
                InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 2, "");
            }
            else if ((_child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex != 0)
                && (string.IsNullOrEmpty(_child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text) || !Int32.TryParse(_child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text, out int iKeyInterval2G_1) || iKeyInterval2G_1 < 60))
            {
                // The interval must be non-empty, parse as an Int32 and be at least 60, so '59' or
                // 'abc' fail and '60' passes. A number beyond the Int32 range also fails TryParse.
                // The third argument passes the minimum to the message.
                InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval"), 3, "60");
            }
            else if ((_child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex != 0)
                && (!IsPreSharedKey(_child_MultipSSID_2G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password)))
            {
                // SSID 2 repeats the same key and interval checks using its own controls.
                InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 2, "");
            }
            else if ((_child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex != 0)
                && (string.IsNullOrEmpty(_child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text) || !Int32.TryParse(_child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text, out int iKeyInterval2G_2) || iKeyInterval2G_2 < 60))
            {
                InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval"), 3, "60");
            }
            else if ((_child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex != 0)
                && (!IsPreSharedKey(_child_MultipSSID_5G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password)))
            {
                // The 5 GHz panel and then the 6 GHz panel go through the same key and interval
                // checks as the 2.4 GHz panel, SSID 1 before SSID 2.
                InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 2, "");
            }
            else if ((_child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex != 0)
                && (string.IsNullOrEmpty(_child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text) || !Int32.TryParse(_child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text, out int iKeyInterval5G_1) || iKeyInterval5G_1 < 60))
            {
                InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval"), 3, "60");
            }
            else if ((_child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex != 0)
                && (!IsPreSharedKey(_child_MultipSSID_5G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password)))
            {
                InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 2, "");
            }
            else if ((_child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex != 0)
                && (string.IsNullOrEmpty(_child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text) || !Int32.TryParse(_child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text, out int iKeyInterval5G_2) || iKeyInterval5G_2 < 60))
            {
                InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval"), 3, "60");
            }
            else if ((_child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex != 0)
                && (!IsPreSharedKey(_child_MultipSSID_6G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password)))
            {
                InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 2, "");
            }
            else if ((_child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex != 0)
                && (string.IsNullOrEmpty(_child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text) || !Int32.TryParse(_child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text, out int iKeyInterval6G_1) || iKeyInterval6G_1 < 60))
            {
                InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval"), 3, "60");
            }
            else if ((_child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex != 0)
                && (!IsPreSharedKey(_child_MultipSSID_6G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password)))
            {
                InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 2, "");
            }
            else if ((_child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex != 0)
                && (string.IsNullOrEmpty(_child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text) || !Int32.TryParse(_child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text, out int iKeyInterval6G_2) || iKeyInterval6G_2 < 60))
            {
                InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval"), 3, "60");
            }
            else
            {
                // This is reached only when every check above passes, and the save key is handed
                // to API_Query_Loading.
                API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save");
            }
        }

        /// <summary>
        /// Shows the panel for the selected band and hides the other two. Index 0 is the 2.4 GHz
        /// panel, 1 the 5 GHz panel and 2 the 6 GHz panel. Any other index, such as -1, changes
        /// nothing.
        /// </summary>
        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The null and item-count checks let the handler return without effect if it runs
            // before the combo is assigned or while it holds no items.
            if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band != null)
            {
                if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band.Items.Count > 0)
                {
                    if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band.SelectedIndex == 0)
                    {
                        // If this band's panel is null, the overlay and Save keep whatever state
                        // the previous selection left them in.
                        if (_child_MultipSSID_2G != null)
                        {
                            _child_MultipSSID_2G.Visibility = Visibility.Visible;
                            // The radio-off overlay and Save follow only the band being shown. If
                            // that panel's gr_MultipSSID_item is collapsed, the overlay appears
                            // and Save is disabled; otherwise the overlay is hidden and Save is
                            // enabled.
                            if (_child_MultipSSID_2G.gr_MultipSSID_item.Visibility == Visibility.Collapsed)
                            {
                                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off.Visibility = Visibility.Visible;
                                bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save.IsEnabled = false;
                            }
                            else
                            {
                                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off.Visibility = Visibility.Collapsed;
                                bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save.IsEnabled = true;
                            }
                        }
                        if (_child_MultipSSID_5G != null)
                        {
                            _child_MultipSSID_5G.Visibility = Visibility.Collapsed;
                        }
                        if (_child_MultipSSID_6G != null)
                        {
                            _child_MultipSSID_6G.Visibility = Visibility.Collapsed;
                        }
                    }
                    else if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band.SelectedIndex == 1)
                    {
                        if (_child_MultipSSID_2G != null)
                        {
                            _child_MultipSSID_2G.Visibility = Visibility.Collapsed;
                        }
                        if (_child_MultipSSID_5G != null)
                        {
                            _child_MultipSSID_5G.Visibility = Visibility.Visible;
                            // Switching bands re-evaluates Save, so moving from a band with items
                            // shown to one without them disables Save again.
                            if(_child_MultipSSID_5G.gr_MultipSSID_item.Visibility == Visibility.Collapsed)
                            {
                                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off.Visibility = Visibility.Visible;
                                bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save.IsEnabled = false;
                            }
                            else
                            {
                                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off.Visibility = Visibility.Collapsed;
                                bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save.IsEnabled = true;
                            }
                        }
                        if (_child_MultipSSID_6G != null)
                        {
                            _child_MultipSSID_6G.Visibility = Visibility.Collapsed;
                        }
                    }
                    else if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Bandselect_Band.SelectedIndex == 2)
                    {
                        if (_child_MultipSSID_2G != null)
                        {
                            _child_MultipSSID_2G.Visibility = Visibility.Collapsed;
                        }
                        if (_child_MultipSSID_5G != null)
                        {
                            _child_MultipSSID_5G.Visibility = Visibility.Collapsed;
                        }
                        if (_child_MultipSSID_6G != null)
                        {
                            _child_MultipSSID_6G.Visibility = Visibility.Visible;
                            // The 6 GHz panel uses the same item-grid test to set the overlay and
                            // Save.
                            if (_child_MultipSSID_6G.gr_MultipSSID_item.Visibility == Visibility.Collapsed)
                            {
                                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off.Visibility = Visibility.Visible;
                                bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save.IsEnabled = false;
                            }
                            else
                            {
                                gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Radio_off.Visibility = Visibility.Collapsed;
                                bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save.IsEnabled = true;
                            }
                        }
                    }
                }
            }            
        }

        #region MultipleSSID1_2.4G
        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_24_Wireless_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_24_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_24_Pre_Shared_Key_Hidden_UnChecked(object sender, RoutedEventArgs e)
        {
        }

        private void tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_24_Pre_Shared_Key_LostFocus(object sender, RoutedEventArgs e)
        {
        }
        #endregion MultipleSSID1_2.4G

        #region MultipleSSID2_2.4G
        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_24_Wireless_SecurityMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
        }

        private void bt_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_24_Pre_Shared_Key_Hidden_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void bt_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_24_Pre_Shared_Key_Hidden_Unchecked(object sender, RoutedEventArgs e)
        {
        }
        #endregion MultipleSSID2_2.4G

        #endregion MultipleSSID
    }
}
