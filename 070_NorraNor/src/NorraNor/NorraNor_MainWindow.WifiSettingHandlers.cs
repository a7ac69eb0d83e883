/*
 * Drives the WiFi settings page of the main window: it switches which band panel is shown, enables
 * or disables the wireless and guest Save buttons from per-band password results, records which
 * bands were edited, draws the active schedule chart, and checks the multiple-SSID form before
 * saving. The band panels (_child_Wireless_2G, _5G, _6G, _Smart, and the guest and multiple-SSID
 * panels) are fields of this partial class, and every handler reaches into their named controls
 * directly. The pass flags read by the Save gates and the update flags written by the edit
 * handlers are class state shared with the rest of the window. Each validation path stops at its
 * first failing check, shows one message through InvalidMessageShow and returns, so only a form
 * that passes every check reaches API_Query_Loading.
 */
using System;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Web.Script.Serialization;

namespace NorraNor
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Shows exactly one of the 2G, 5G and 6G panels for the chosen index (0, 1 or 2) and
        /// collapses the others, including the smart-connect panel. An index outside 0 to 2, such
        /// as -1 when nothing is selected, leaves every panel as it was.
        /// </summary>
        private void cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while the XAML is still loading, before this combo box or
            // the child panels are assigned, so each reference is checked for null and a missing
            // one is simply skipped.
            if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band != null)
            {
                // With no items the selection carries no band, so nothing is changed.
                if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.Items.Count > 0)
                {
                    // Index 0 shows the 2G panel, index 1 the 5G panel and index 2 the 6G panel;
                    // the three branches differ only in which panel gets Visible.
                    if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.SelectedIndex == 0)
                    {
                        if (_child_Wireless_2G != null)
                        {
                            _child_Wireless_2G.Visibility = Visibility.Visible;
                        }
                        if (_child_Wireless_5G != null)
                        {
                            _child_Wireless_5G.Visibility = Visibility.Collapsed;
                        }
                        if (_child_Wireless_6G != null)
                        {
                            _child_Wireless_6G.Visibility = Visibility.Collapsed;
                        }
                        // The smart-connect panel is collapsed in every branch; this handler never
                        // makes it visible.
                        if (_child_Wireless_Smart != null)
                        {
                            _child_Wireless_Smart.Visibility = Visibility.Collapsed;
                        }
                    }
                    else if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.SelectedIndex == 1)
                    {
                        if (_child_Wireless_2G != null)
                        {
                            _child_Wireless_2G.Visibility = Visibility.Collapsed;
                        }
                        if (_child_Wireless_5G != null)
                        {
                            _child_Wireless_5G.Visibility = Visibility.Visible;
                        }
                        if (_child_Wireless_6G != null)
                        {
                            _child_Wireless_6G.Visibility = Visibility.Collapsed;
                        }
                        if (_child_Wireless_Smart != null)
                        {
                            _child_Wireless_Smart.Visibility = Visibility.Collapsed;
                        }
                    }
                    else if (cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.SelectedIndex == 2)
                    {
                        if (_child_Wireless_2G != null)
                        {
                            _child_Wireless_2G.Visibility = Visibility.Collapsed;
                        }
                        if (_child_Wireless_5G != null)
                        {
                            _child_Wireless_5G.Visibility = Visibility.Collapsed;
                        }
                        if (_child_Wireless_6G != null)
                        {
                            _child_Wireless_6G.Visibility = Visibility.Visible;
                        }
                        if (_child_Wireless_Smart != null)
                        {
                            _child_Wireless_Smart.Visibility = Visibility.Collapsed;
                        }
                    }

                }
            }

        }

        /// <summary>
        /// Enables the wireless Save button unless a panel with a security mode has not passed its
        /// password check. Security mode index 0 is the only mode that skips the check, so a
        /// failing password flag on a panel left at index 0 does not block saving.
        /// </summary>
        public void setWifiSavebtnEnable()
        {
            // With smart connect on, only the smart panel is tested and the per-band panels are
            // ignored. With it off, the else-if chain tries 2G, then 5G, then 6G, and disables the
            // button at the first band that fails; for example, 2G passing and 5G failing disables
            // it at the 5G test. IsChecked.Value needs the checkbox to hold true or false, not
            // null.
            if (ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_On.IsChecked.Value)
            {
                if (!isWifiSmartPWPass && _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_SecurityMode.SelectedIndex != 0)
                {
                    bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Save.IsEnabled = false;
                    return;
                }
            }
            else if (!isWifi2GPWPass && _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex != 0)
            {
                bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Save.IsEnabled = false;
                return;
            }
            else if (!isWifi5GPWPass && _child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex != 0)
            {
                bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Save.IsEnabled = false;
                return;
            }
            else if (!isWifi6GPWPass && _child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex != 0)
            {
                bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Save.IsEnabled = false;
                return;
            }

            // Reached only when no tested panel failed, so a button disabled by an earlier call is
            // enabled again here.
            bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Save.IsEnabled = true;
        }

        /// <summary>
        /// Same gate as setWifiSavebtnEnable, applied to the guest network Save button and without
        /// a smart-connect case. The 2G, 5G and 6G guest panels are tested in that order, and the
        /// first one with a non-zero security mode and a failing password flag disables the button.
        /// </summary>
        public void setGuestWifiSavebtnEnable()
        {
            if (!isGuestWifi2GPWPass && _child_GuestNetwork_2G.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.SelectedIndex != 0)
            {
                bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = false;
                return;
            }
            else if (!isGuestWifi5GPWPass && _child_GuestNetwork_5G.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.SelectedIndex != 0)
            {
                bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = false;
                return;
            }
            else if (!isGuestWifi6GPWPass && _child_GuestNetwork_6G.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.SelectedIndex != 0)
            {
                bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = false;
                return;
            }

            // Every guest band either passed or uses security mode 0.
            bt_PELRAVELRouter_MainPage_Content_GuestNetwork_Save.IsEnabled = true;
        }

        /// <summary>
        /// Rows of a schedule-chart bar (WiFi schedule and parental-control charts): whole hours
        /// from the start hour to the stop hour ("H:MM" split on ':'), one more when the stop has
        /// nonzero minutes, so the bar covers the whole stop hour. A negative count means the range
        /// crosses midnight, so the bar is drawn only up to the end of the start day. The stop must
        /// have both parts, or reading the minutes throws; empty parts are dropped, so "10:" has
        /// only one.
        /// </summary>
        private static int ScheduleChartRows(int startHour, string stopText)
        {
            // Example: start 8 and stop "17:30" split into {"17","30"}; rows = 17 - 8 = 9, and the
            // 30 minutes add one, giving 10.
            string[] stop = stopText.Split(new[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
            // Convert.ToInt32 throws a FormatException on a part that is not a number, such as a
            // stop of "ab:00".
            int rows = Convert.ToInt32(stop[0]) - startHour;
            // Minutes only decide whether the stop hour adds a row, so "17:05" and "17:59" give
            // the same count.
            if (Convert.ToInt32(stop[1]) > 0)
            {
                rows++;
            }
            // Example: start 22 and stop "02:00" give 2 - 22 = -20, so the result is 24 - 22 = 2
            // rows, the last two hours of the start day; the hours after midnight are not drawn.
            return rows < 0 ? 24 - startHour : rows;
        }

        /// <summary>
        /// Opens the active-schedule chart and draws one bar for each checked weekday of each
        /// schedule row that is switched on. The chart control is created on the first click and
        /// reused afterwards, and the bars from each call are added to its parent grid.
        /// </summary>
        public void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_ActiveSchedule_Click(object sender, RoutedEventArgs e)
        {
            // Created once and kept in the field, so later clicks only show it again.
            if (_child_TimeScheduleChart == null)
            {
                _child_TimeScheduleChart = new FENRAVIKRouter_TimeSchedule_Chart(this);
                // The chart is placed at column 0, row 0 of the main grid and spans four columns
                // and two rows, so it covers that whole area.
                this.gr_PELRAVELRouter_MainPage.Children.Add(_child_TimeScheduleChart);
                Grid.SetColumn(_child_TimeScheduleChart, 0);
                Grid.SetRow(_child_TimeScheduleChart, 0);
                Grid.SetColumnSpan(_child_TimeScheduleChart, 4);
                Grid.SetRowSpan(_child_TimeScheduleChart, 2);
            }

            if (_child_TimeScheduleChart != null)
            {
                _child_TimeScheduleChart.Visibility = Visibility.Visible;
                // Focus goes to the chart's Close button, so keyboard input lands inside the
                // opened chart.
                _child_TimeScheduleChart.bt_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_Close.Focus();
                // Every child of the schedule content grid is cast to
                // FENRAVIKRouter_Schedule_Child, so placing any other element in that grid makes
                // the cast throw.
                for (int i = 0; i < _child_WiFi_AddSchedule.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Count; i++)
                {
                    FENRAVIKRouter_Schedule_Child _child_content = (FENRAVIKRouter_Schedule_Child)_child_WiFi_AddSchedule.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children[i];

                    // Rows whose ON toggle is unchecked draw nothing; IsChecked.Value needs a true
                    // or false state here and for each weekday checkbox.
                    if (_child_content.bt_PELRAVELRouter_Schedule_ON.IsChecked.Value)
                    {
                        // Each weekday has its own column: Left is 180 for Sunday and grows by 300
                        // per day, up to 1980 for Saturday. The seven blocks differ only in the
                        // checkbox they read and that Left value.
                        if (_child_content.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Sunday.IsChecked.Value)
                        {
                            Rectangle rectangle = new Rectangle();
                            rectangle.Style = (Style)FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            // Only the hour part of the start time is used, so "08:45" draws from
                            // the top of hour 8.
                            int StarteHour = Convert.ToInt32(_child_content.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new[] { ":" }, System.StringSplitOptions.RemoveEmptyEntries)[0]);
                            // Each hour takes 50 units below a 50-unit offset: start hour 8 gives
                            // Top = 50 + 400 = 450.
                            rectangle.Margin = new Thickness()
                            {
                                Left = 180,
                                Top = 50 + 50 * StarteHour
                            };
                            // Height uses the same 50 units per hour: start 8 and stop "17:30"
                            // give 10 rows, so a height of 500.
                            rectangle.Height = 50 * ScheduleChartRows(StarteHour, _child_content.tbx_PELRAVELRouter_Schedule_StopTime.Text);
                           
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(rectangle);
                        }
                        // Monday column: 180 + 300 = 480.
                        if (_child_content.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Monday.IsChecked.Value)
                        {
                            Rectangle rectangle = new Rectangle();
                            rectangle.Style = (Style)FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            int StarteHour = Convert.ToInt32(_child_content.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new[] { ":" }, System.StringSplitOptions.RemoveEmptyEntries)[0]);
                            rectangle.Margin = new Thickness()
                            {
                                Left = 480,
                                Top = 50 + 50 * StarteHour
                            };
                            rectangle.Height = 50 * ScheduleChartRows(StarteHour, _child_content.tbx_PELRAVELRouter_Schedule_StopTime.Text);
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(rectangle);
                        }
                        if (_child_content.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Tuesday.IsChecked.Value)
                        {
                            Rectangle rectangle = new Rectangle();
                            rectangle.Style = (Style)FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            int StarteHour = Convert.ToInt32(_child_content.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new[] { ":" }, System.StringSplitOptions.RemoveEmptyEntries)[0]);
                            rectangle.Margin = new Thickness()
                            {
                                Left = 780,
                                Top = 50 + 50 * StarteHour
                            };
                            rectangle.Height = 50 * ScheduleChartRows(StarteHour, _child_content.tbx_PELRAVELRouter_Schedule_StopTime.Text);
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(rectangle);
                        }
                        if (_child_content.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Wednesday.IsChecked.Value)
                        {
                            Rectangle rectangle = new Rectangle();
                            rectangle.Style = (Style)FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            int StarteHour = Convert.ToInt32(_child_content.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new[] { ":" }, System.StringSplitOptions.RemoveEmptyEntries)[0]);
                            rectangle.Margin = new Thickness()
                            {
                                Left = 1080,
                                Top = 50 + 50 * StarteHour
                            };
                            rectangle.Height = 50 * ScheduleChartRows(StarteHour, _child_content.tbx_PELRAVELRouter_Schedule_StopTime.Text);
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(rectangle);
                        }
                        if (_child_content.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Thursday.IsChecked.Value)
                        {
                            Rectangle rectangle = new Rectangle();
                            rectangle.Style = (Style)FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            int StarteHour = Convert.ToInt32(_child_content.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new[] { ":" }, System.StringSplitOptions.RemoveEmptyEntries)[0]);
                            rectangle.Margin = new Thickness()
                            {
                                Left = 1380,
                                Top = 50 + 50 * StarteHour
                            };
                            rectangle.Height = 50 * ScheduleChartRows(StarteHour, _child_content.tbx_PELRAVELRouter_Schedule_StopTime.Text);
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(rectangle);
                        }
                        if (_child_content.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Friday.IsChecked.Value)
                        {
                            Rectangle rectangle = new Rectangle();
                            rectangle.Style = (Style)FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            int StarteHour = Convert.ToInt32(_child_content.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new[] { ":" }, System.StringSplitOptions.RemoveEmptyEntries)[0]);
                            rectangle.Margin = new Thickness()
                            {
                                Left = 1680,
                                Top = 50 + 50 * StarteHour
                            };
                            rectangle.Height = 50 * ScheduleChartRows(StarteHour, _child_content.tbx_PELRAVELRouter_Schedule_StopTime.Text);
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(rectangle);
                        }
                        // Saturday is the last column: 180 + 6 × 300 = 1980.
                        if (_child_content.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Saturday.IsChecked.Value)
                        {
                            Rectangle rectangle = new Rectangle();
                            rectangle.Style = (Style)FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            int StarteHour = Convert.ToInt32(_child_content.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new[] { ":" }, System.StringSplitOptions.RemoveEmptyEntries)[0]);
                            rectangle.Margin = new Thickness()
                            {
                                Left = 1980,
                                Top = 50 + 50 * StarteHour
                            };
                            rectangle.Height = 50 * ScheduleChartRows(StarteHour, _child_content.tbx_PELRAVELRouter_Schedule_StopTime.Text);
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(rectangle);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks for confirmation before deleting the selected 2G radio schedule: the selected rule
        /// is stored first, then a warning is shown under the delete button's key. The combo box
        /// index is used directly as an index into wifischedule_rule, so that list and the combo
        /// box items must stay in the same order and count.
        /// </summary>
        private void bt_PELRAVELRouter_Content_WiFiSetting_Wireless_24_Radio_delete_Click(object sender, RoutedEventArgs e)
        {
            // SelectedIndex -1 means no schedule is selected; then nothing is stored and no
            // warning appears. _child_Wireless_2G itself must already exist before this line runs.
            if(_child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto!=null)
                if (_child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex != -1)
                {
                    wifischedule_seletItme = wifischedule_rule[_child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex];
                    // Only strings are passed to the message; the chosen rule stays in
                    // wifischedule_seletItme, set just above.
                    InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MSG_Wireless_Schedule_Delete_Warning_Content"), "bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete");
                }
        }

        /// <summary>
        /// Same selection rule as the delete handler, but the stored rule is followed by
        /// Schedule_Edit_Open instead of a warning.
        /// </summary>
        private void bt_PELRAVELRouter_Content_WiFiSetting_Wireless_24_Radio_edit_Click(object sender, RoutedEventArgs e)
        {
            if (_child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto != null)
                if (_child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex != -1)
                {
                    wifischedule_seletItme = wifischedule_rule[_child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex];
                    Schedule_Edit_Open();
                }
        }

        /// <summary>
        /// Adding needs no selected rule, so the 2G, 5G and 6G add buttons all call
        /// Schedule_Add_Open in the same way.
        /// </summary>
        private void bt_PELRAVELRouter_Content_WiFiSetting_Wireless_24_Radio_add_Click(object sender, RoutedEventArgs e)
        {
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

        /// <summary>
        /// Marks the smart-connect settings as changed when a checkbox in that panel is checked.
        /// This file only ever sets these update flags to true.
        /// </summary>
        private void ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Update_Checked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                bWirelessSmartUpdate = true;
            }
        }

        /// <summary>
        /// Same flag pattern for the 2G settings; the 5G and 6G handlers below do the same for
        /// their own flags.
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
        /// Any text edit in the smart-connect fields also marks them as changed; the text itself is
        /// not read.
        /// </summary>
        private void Tbx_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Update_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != null)
            {
                bWirelessSmartUpdate = true;
            }
        }

        /// <summary>
        /// TextChanged counterpart of the 2G checkbox handler, setting the same bWireless2GUpdate
        /// flag; the 5G and 6G versions follow the same pattern.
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

        

        

        private async void Bt_PELRAVELRouter_MainPage_Content_GameLight_Description_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Shows the multiple-SSID info panel while the pointer is over the info button; the
        /// MouseLeave handler below collapses it again.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if(gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info!=null)
                this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info.Visibility = Visibility.Visible;
        }

        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info != null)
                this.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Info.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Cancel makes no change to the form here; it passes the sub-menu key to
        /// API_Query_Loading, the same routine that Save calls with its own key.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Cancel_Click(object sender, RoutedEventArgs e)
        {
            API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_MultipleSSID");
        }

        /// <summary>
        /// Checks the whole multiple-SSID form in a fixed order before saving: all six names first,
        /// then the key and key interval of each SSID, 2G SSID1 and SSID2, then 5G, then 6G. The
        /// first failure shows its message and returns, so the user sees one message per click even
        /// when several fields are wrong.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save_Click(object sender, RoutedEventArgs e)
        {
            // All six names, two per band, are checked with IsSSIDName before any key, and the
            // same message is shown whichever one fails.
            if (!IsSSIDName(_child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_NameSSID.Text)
                         || !IsSSIDName(_child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_NameSSID.Text)
                         || !IsSSIDName(_child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_NameSSID.Text)
                         || !IsSSIDName(_child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_NameSSID.Text)
                         || !IsSSIDName(_child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Wireless_NameSSID.Text)
                         || !IsSSIDName(_child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Wireless_NameSSID.Text))
            {
                // The name and key messages pass 2 and an empty string; only the interval message
                // below passes 3 with a value.
                InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID_WirelessNetworkNameSSID"), 2, "");
                return;
            }

            // Security mode index 0 skips both key checks for that SSID; any other mode needs a
            // pre-shared key accepted by IsPreSharedKey and an update interval of at least 60.
            if (_child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex != 0)
            {
                // The key is read from the PasswordBox's Password property, and IsPreSharedKey
                // decides what is accepted.
                if (!IsPreSharedKey(_child_MultipSSID_2G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password))
                {
                    InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 2, "");
                    return;
                }

                // The interval must be at least 60. Text that is not a number, or a value that
                // overflows an int, shows the same message.
                // The "60" argument is the minimum inserted into the message.
                if (string.IsNullOrEmpty(_child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text) || !int.TryParse(_child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text, out int iKeyInterval) || iKeyInterval < 60)
                {
                    InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval"), 3, "60");
                    return;
                }
            }

            // SSID2 of 2G repeats the SSID1 checks with its own controls; the 5G and 6G blocks
            // below repeat both checks again.
            if (_child_MultipSSID_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex != 0)
            {
                if (!IsPreSharedKey(_child_MultipSSID_2G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password))
                {
                    InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 2, "");
                    return;
                }
                // Examples: "59" fails, "60" passes, and "" or "abc" fails with the same message.
                if (string.IsNullOrEmpty(_child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text) || !int.TryParse(_child_MultipSSID_2G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text, out int iKeyInterval) || iKeyInterval < 60)
                {
                    InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval"), 3, "60");
                    return;
                }
            }

            if (_child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex != 0)
            {
                if (!IsPreSharedKey(_child_MultipSSID_5G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password))
                {
                    InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 2, "");
                    return;
                }

                if (string.IsNullOrEmpty(_child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text) || !int.TryParse(_child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text, out int iKeyInterval) || iKeyInterval < 60)
                {
                    InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval"), 3, "60");
                    return;
                }
            }
            if (_child_MultipSSID_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex != 0)
            {
                if (!IsPreSharedKey(_child_MultipSSID_5G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password))
                {
                    InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 2, "");
                    return;
                }
                if (string.IsNullOrEmpty(_child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text) || !int.TryParse(_child_MultipSSID_5G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text, out int iKeyInterval) || iKeyInterval < 60)
                {
                    InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval"), 3, "60");
                    return;
                }
            }


            //6 G
            if (_child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID1_Wireless_SecurityMode.SelectedIndex != 0)
            {
                // 6G SSID1 follows the same two checks, key first and then interval.
                if (!IsPreSharedKey(_child_MultipSSID_6G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Pre_Shared_Key.Password))
                {
                    InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 2, "");
                    return;
                }

                if (string.IsNullOrEmpty(_child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text) || !int.TryParse(_child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID1_Key_Update_Interval.Text, out int iKeyInterval) || iKeyInterval < 60)
                {
                    InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval"), 3, "60");
                    return;
                }
            }
            if (_child_MultipSSID_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID2_Wireless_SecurityMode.SelectedIndex != 0)
            {
                if (!IsPreSharedKey(_child_MultipSSID_6G.pbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Pre_Shared_Key.Password))
                {
                    InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_Pre_SharedKey"), 2, "");
                    return;
                }
                if (string.IsNullOrEmpty(_child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text) || !int.TryParse(_child_MultipSSID_6G.tbx_PELRAVELRouter_MainPage_WiFiSetting_MultipleSSID2_Key_Update_Interval.Text, out int iKeyInterval) || iKeyInterval < 60)
                {
                    InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_KeyUpdateInterval"), 3, "60");
                    return;
                }
            }

            // Reached only when every name passed and every SSID with a security mode has a valid
            // key and interval; the save button's key is then passed to API_Query_Loading.
            API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_WiFiSetting_MultipleSSID_Save");
        }
    }
}
