/*
 * Handles events for part of a WPF user control: the WAN settings and port-forwarding tabs, their
 * hover help panels, and a shared schedule dialog used to add or edit parental-control
 * time-schedule entries. Each tab switch shows one grid, collapses the other, and passes the radio
 * button's name to API_Query_Loading. Both dialog Save handlers read every row in
 * gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content, check each row's "HH:MM" start and
 * stop text, and convert the times to minutes since midnight. The add path appends the rows to a
 * pending child and places that child in the parent list. The edit path overwrites the schedule of
 * the child whose position Edit_Click saved in TimeSchedule_Child_Edit_index, so Edit_Click must
 * run before that Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENRAVIKRouter.Panel_Edit;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        #region 基本設定

        #region RadioButton Event

        #region rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting
        /// <summary>
        /// Checked can be raised while the XAML is still loading, before both grids are assigned.
        /// The null check skips that call instead of throwing.
        /// </summary>
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Checked(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting != null && gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding != null)
            {
                // Only one of the two WAN grids is visible at a time. The PortForwarding handler
                // does the reverse.
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting.Visibility = Visibility.Visible;
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding.Visibility = Visibility.Collapsed;
                // The radio button's name is the string key passed to API_Query_Loading, so it
                // must match whatever that method compares against.
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting");
            }
        }
        #endregion rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting

        #region rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding
        /// <summary>
        /// Mirror of the WAN-setting handler. It shows the port-forwarding grid, collapses the WAN
        /// grid, and passes its own radio button name as the key.
        /// </summary>
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Checked(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting != null && gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding.Visibility = Visibility.Visible;
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding");
            }
        }
        #endregion rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding

        #endregion RadioButton Event

        #region 說明顯示

        #region bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info
        /// <summary>
        /// Hover help: entering the info button shows its explanation grid, and leaving collapses
        /// it again.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info.Visibility = Visibility.Visible;
            }
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info.Visibility = Visibility.Collapsed;
            }
        }
        #endregion bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info

        #region bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info
        /// <summary>
        /// Same hover pattern as the WAN info button, applied to the port-forwarding help grid.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info.Visibility = Visibility.Visible;
            }
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info.Visibility = Visibility.Collapsed;
            }
        }
        #endregion bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info

        #endregion 說明顯示

        #region Button Event

        #region bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Cancel
        /// <summary>
        /// Cancel does not restore the fields one by one. It calls API_Query_Loading with the same
        /// key the WAN tab uses, and the grid visibility is left as it is.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting != null && gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding != null)
            {
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting");
            }
        }
        #endregion bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Cancel

        #endregion Button Event

        #endregion 基本設定

        #region 家長監控

        #region Child TimeSchedule

        /// <summary>
        /// Builds one schedule_item per row in the dialog and commits only if every row passes. The
        /// first bad row shows a message and returns, so the pending child is not touched and the
        /// dialog stays open.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Save_Click(object sender, RoutedEventArgs e)
        {
            bool flag_Time = true;
            // Rows are collected here first, so an error on a later row leaves nothing half-added
            // to the pending child.
            List<GalreLio.schedule_item> addedSchedules = new List<GalreLio.schedule_item>();
            for (int _item = 0; _item < gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Count; _item++)
            {
                GalreLio.schedule_item _child_schedule = new GalreLio.schedule_item();
                // Every child of the row container is cast to FENRAVIKRouter_Schedule_Child. Any
                // other element placed there throws InvalidCastException.
                FENRAVIKRouter_Schedule_Child _child = (FENRAVIKRouter_Schedule_Child)gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children[_item];

                // An empty start or stop box is rejected before parsing is tried.
                if (String.IsNullOrEmpty(_child.tbx_PELRAVELRouter_Schedule_StartTime.Text))
                {
                    InvalidMessageShow("Schedule StartTimes");
                    flag_Time = false;
                    return;
                }
                if (String.IsNullOrEmpty(_child.tbx_PELRAVELRouter_Schedule_StopTime.Text))
                {
                    InvalidMessageShow("Schedule StopTime");
                    flag_Time = false;
                    return;
                }

                // A value with no colon, such as "0830", is rejected here, before it reaches
                // Split.
                if (_child.tbx_PELRAVELRouter_Schedule_StartTime.Text.IndexOf(":") == -1)
                {
                    InvalidMessageShow("Schedule StartTimes");
                    flag_Time = false;
                    return;
                }
                if (_child.tbx_PELRAVELRouter_Schedule_StopTime.Text.IndexOf(":") == -1)
                {
                    InvalidMessageShow("Schedule StopTime");
                    flag_Time = false;
                    return;
                }

                // RemoveEmptyEntries drops empty pieces. "08::30" splits to ["08","30"] and
                // passes, while ":30" gives ["30"] and fails the length check below.
                string[] _child_Text_StartTime = _child.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                string[] _child_Text_StopTime = _child.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);

                // Each hour and minute part must be exactly two ASCII digits, which keeps
                // Convert.ToInt32 from throwing a FormatException. Pieces after the second, as in
                // "08:30:15", are not checked and are ignored.
                if (_child_Text_StartTime.Length < 2 || _child_Text_StopTime.Length < 2 || _child_Text_StartTime[0].Length != 2 || _child_Text_StartTime[1].Length != 2 || _child_Text_StopTime[0].Length != 2 || _child_Text_StopTime[1].Length != 2
                    || !(_child_Text_StartTime[0] + _child_Text_StartTime[1] + _child_Text_StopTime[0] + _child_Text_StopTime[1]).All(c => c >= '0' && c <= '9'))
                {
                    InvalidMessageShow("Schedule set Time");
                    flag_Time = false;
                    return;
                }

                // The parts are two digits, so these values fall between 0 and 99 and are never
                // null.
                int? hour_StarTime = Convert.ToInt32(_child_Text_StartTime[0]);
                int? minute_StarTime = Convert.ToInt32(_child_Text_StartTime[1]);

                int? hour_StopTime = Convert.ToInt32(_child_Text_StopTime[0]);
                int? minute_StopTime = Convert.ToInt32(_child_Text_StopTime[1]);

                // Hours 24 to 99 and minutes 60 to 99 are rejected here. For example, "24:00"
                // fails, while "23:59" passes.
                if (hour_StarTime < 0 || hour_StarTime > 23 || minute_StarTime < 0 || minute_StarTime > 59 || hour_StopTime < 0 || hour_StopTime > 23 || minute_StopTime < 0 || minute_StopTime > 59)
                {
                    InvalidMessageShow("Schedule set Time");
                    flag_Time = false;
                    return;
                }

                // Times are stored as minutes since midnight, from 0 to 1439. For example, 08:30
                // gives 8*60+30 = 510, and 17:45 gives 1065.
                _child_schedule.start = hour_StarTime.Value * 60 + minute_StarTime.Value;
                _child_schedule.stop = hour_StopTime.Value * 60 + minute_StopTime.Value;

                // The stop time must be at least one minute after the start on the same day. 09:00
                // to 09:00 gives 0 and is rejected, and 22:00 to 06:00 is negative and also
                // rejected.
                if ((_child_schedule.stop - _child_schedule.start) < 1)
                {
                    InvalidMessageShow("stop Time < start Time");
                    flag_Time = false;
                    return;
                }

                // IsChecked.Value throws InvalidOperationException if a toggle is in the null
                // (indeterminate) state.
                _child_schedule.enable = _child.bt_PELRAVELRouter_Schedule_ON.IsChecked.Value;
                // weekdays always holds seven flags, Sunday first at index 0 and Saturday at 6.
                // Edit_Click reads them back in this same order.
                _child_schedule.weekdays = new List<bool>();
                _child_schedule.weekdays.Add(_child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Sunday.IsChecked.Value);
                _child_schedule.weekdays.Add(_child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Monday.IsChecked.Value);
                _child_schedule.weekdays.Add(_child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Tuesday.IsChecked.Value);
                _child_schedule.weekdays.Add(_child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Wednesday.IsChecked.Value);
                _child_schedule.weekdays.Add(_child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Thursday.IsChecked.Value);
                _child_schedule.weekdays.Add(_child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Friday.IsChecked.Value);
                _child_schedule.weekdays.Add(_child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Saturday.IsChecked.Value);

                addedSchedules.Add(_child_schedule);
            }

            if (flag_Time)
            {
                // AddRange keeps any items already in the pending child's schedule and adds the
                // new rows after them.
                _child_ParentalControl_TimeSchedule.tempPCTimeScheduleChild_Add.schedule.AddRange(addedSchedules);
                // The index is the child count before the Add, so the first child gets 0. The top
                // margin stacks children 105 units apart: index 2 gets a top margin of 210.
                _child_ParentalControl_TimeSchedule.tempPCTimeScheduleChild_Add.index = _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Count;
                _child_ParentalControl_TimeSchedule.tempPCTimeScheduleChild_Add.Margin = new System.Windows.Thickness(0, 105 * _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Count, 0, 0);
                _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Add(_child_ParentalControl_TimeSchedule.tempPCTimeScheduleChild_Add);
                // The height is recomputed after the Add. With three children it becomes 105*3 =
                // 315, enough for the last child's 210 offset plus one 105 slot.
                _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Height = 105 * _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Count;
                // The filter combo boxes return to their first item, but only when they exist and
                // have items.
                if (_child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime != null && _child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime.Items.Count > 0)
                {
                    _child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime.SelectedIndex = 0;
                }

                if (_child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName != null && _child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.Items.Count > 0)
                {
                    _child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.SelectedIndex = 0;
                }

                // Only the dialog is hidden. Its rows stay in the container until Cancel or
                // Edit_Click clears them.
                gr_PELRAVELRouter_PC_AddSchedule.Visibility = Visibility.Collapsed;
            }
            else
            {
                _child_ParentalControl_TimeSchedule.tempPCTimeScheduleChild_Add.schedule.Clear();
            }
        }

        /// <summary>
        /// Cancel throws away the dialog's input by clearing the client name and every row, then
        /// hides it. No schedule data is changed.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Cancel != null)
            {
                tb_PELRAVELRouter_PC_AddSchedule_ClientsName.Text = "";
                gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Clear();
                gr_PELRAVELRouter_PC_AddSchedule.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Uses the same row checks as the add Save. On success it replaces the schedule of the
        /// child at TimeSchedule_Child_Edit_index instead of adding a new child.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_PC_EditSchedule_Save_Click(object sender, RoutedEventArgs e)
        {
            if (bt_PELRAVELRouter_MainPage_Content_PC_EditSchedule_Save != null)
            {
                bool flag_Time = true;
                List<GalreLio.schedule_item> tmpschedule = new List<GalreLio.schedule_item>();
                // Rows are read from the same shared container that Edit_Click filled from the
                // selected child.
                for (int _item = 0; _item < gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Count; _item++)
                {
                    GalreLio.schedule_item _child_schedule = new GalreLio.schedule_item();
                    FENRAVIKRouter_Schedule_Child _child = (FENRAVIKRouter_Schedule_Child)gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children[_item];

                    if (String.IsNullOrEmpty(_child.tbx_PELRAVELRouter_Schedule_StartTime.Text))
                    {
                        InvalidMessageShow("Schedule StartTimes");
                        flag_Time = false;
                        return;
                    }
                    if (String.IsNullOrEmpty(_child.tbx_PELRAVELRouter_Schedule_StopTime.Text))
                    {
                        InvalidMessageShow("Schedule StopTime");
                        flag_Time = false;
                        return;
                    }

                    if (_child.tbx_PELRAVELRouter_Schedule_StartTime.Text.IndexOf(":") == -1)
                    {
                        InvalidMessageShow("Schedule StartTimes");
                        flag_Time = false;
                        return;
                    }
                    if (_child.tbx_PELRAVELRouter_Schedule_StopTime.Text.IndexOf(":") == -1)
                    {
                        InvalidMessageShow("Schedule StopTime");
                        flag_Time = false;
                        return;
                    }

                    string[] _child_Text_StartTime = _child.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    string[] _child_Text_StopTime = _child.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);

                    // The same two-digit check as the add path, which lets Convert.ToInt32 below
                    // succeed.
                    if (_child_Text_StartTime.Length < 2 || _child_Text_StopTime.Length < 2 || _child_Text_StartTime[0].Length != 2 || _child_Text_StartTime[1].Length != 2 || _child_Text_StopTime[0].Length != 2 || _child_Text_StopTime[1].Length != 2
                        || !(_child_Text_StartTime[0] + _child_Text_StartTime[1] + _child_Text_StopTime[0] + _child_Text_StopTime[1]).All(c => c >= '0' && c <= '9'))
                    {
                        InvalidMessageShow("Schedule set Time");
                        flag_Time = false;
                        return;
                    }

                    int? hour_StarTime = Convert.ToInt32(_child_Text_StartTime[0]);
                    int? minute_StarTime = Convert.ToInt32(_child_Text_StartTime[1]);

                    int? hour_StopTime = Convert.ToInt32(_child_Text_StopTime[0]);
                    int? minute_StopTime = Convert.ToInt32(_child_Text_StopTime[1]);

                    if (hour_StarTime < 0 || hour_StarTime > 23 || minute_StarTime < 0 || minute_StarTime > 59 || hour_StopTime < 0 || hour_StopTime > 23 || minute_StopTime < 0 || minute_StopTime > 59)
                    {
                        InvalidMessageShow("Schedule set Time");
                        flag_Time = false;
                        return;
                    }

                    // Minutes since midnight. For example, 17:45 gives 17*60+45 = 1065.
                    _child_schedule.start = hour_StarTime.Value * 60 + minute_StarTime.Value;
                    _child_schedule.stop = hour_StopTime.Value * 60 + minute_StopTime.Value;

                    // Zero-length and overnight ranges are refused here, just as in the add path.
                    if ((_child_schedule.stop - _child_schedule.start) < 1)
                    {
                        InvalidMessageShow("stop Time < start Time");
                        flag_Time = false;
                        return;
                    }

                    _child_schedule.enable = _child.bt_PELRAVELRouter_Schedule_ON.IsChecked.Value;
                    _child_schedule.weekdays = new List<bool>();
                    // Sunday is index 0, matching the order Edit_Click uses to fill the
                    // checkboxes.
                    _child_schedule.weekdays.Add(_child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Sunday.IsChecked.Value);
                    _child_schedule.weekdays.Add(_child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Monday.IsChecked.Value);
                    _child_schedule.weekdays.Add(_child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Tuesday.IsChecked.Value);
                    _child_schedule.weekdays.Add(_child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Wednesday.IsChecked.Value);
                    _child_schedule.weekdays.Add(_child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Thursday.IsChecked.Value);
                    _child_schedule.weekdays.Add(_child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Friday.IsChecked.Value);
                    _child_schedule.weekdays.Add(_child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Saturday.IsChecked.Value);

                    tmpschedule.Add(_child_schedule);
                }

                if (flag_Time)
                {
                    // TimeSchedule_Child_Edit_index is used as a position in the parent's
                    // Children, and the element there must be a
                    // FENRAVIKRouter_PC_TimeSchedule_Child. A flag of -1 becomes 2, and other flag
                    // values are kept. The schedule list is then replaced whole, so rows deleted
                    // in the dialog are dropped.
                    if (((FENRAVIKRouter_PC_TimeSchedule_Child)_child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children[TimeSchedule_Child_Edit_index]).flag == -1)
                        ((FENRAVIKRouter_PC_TimeSchedule_Child)_child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children[TimeSchedule_Child_Edit_index]).flag = 2;

                    ((FENRAVIKRouter_PC_TimeSchedule_Child)_child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children[TimeSchedule_Child_Edit_index]).schedule = tmpschedule;
                    // The combo boxes are reset the same way as after an add, again only when they
                    // exist and are populated.
                    if (_child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime != null && _child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime.Items.Count > 0)
                    {
                        _child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime.SelectedIndex = 0;
                    }
                    if (_child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName != null && _child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.Items.Count > 0)
                    {
                        _child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.SelectedIndex = 0;
                    }
                    // This hides the dialog but does not swap the Save buttons back. The
                    // EditSchedule Save button stays the visible one until something changes them.
                    gr_PELRAVELRouter_PC_AddSchedule.Visibility = Visibility.Collapsed;
                }
                else
                {
                    tmpschedule.Clear();
                }
            }
        }

        /// <summary>
        /// Has no body, so the click changes nothing.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Has no body, so the click changes nothing.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Apply_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Has no body, so a DataContext change has no effect.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Sort_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Public but has no body, so the click changes nothing.
        /// </summary>
        public void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Delete_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The sender must be the FENRAVIKRouter_PC_TimeSchedule_Child being edited, not a button
        /// inside it, because its index, name and schedule are read through that cast.
        /// </summary>
        public void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Edit_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing if the dialog grid is not yet assigned.
            if (gr_PELRAVELRouter_PC_AddSchedule != null)
            {
                // The saved index is read later by the EditSchedule Save handler to find which
                // child to overwrite.
                TimeSchedule_Child_Edit_index = ((FENRAVIKRouter_PC_TimeSchedule_Child)sender).index;
                gr_PELRAVELRouter_PC_AddSchedule.Visibility = Visibility.Visible;
                // Rows from an earlier add or edit are removed before this child's schedule is
                // loaded.
                gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Clear();
                tb_PELRAVELRouter_PC_AddSchedule_ClientsName.Text = ((FENRAVIKRouter_PC_TimeSchedule_Child)sender).tb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.Text;
                // Builds one editable row per schedule_item, in list order, so saving back keeps
                // the same order.
                for (int i = 0; i < ((FENRAVIKRouter_PC_TimeSchedule_Child)sender).schedule.Count; i++)
                {
                    GalreLio.schedule_item scheduleItem = ((FENRAVIKRouter_PC_TimeSchedule_Child)sender).schedule[i];
                    FENRAVIKRouter_Schedule_Child tmpAddTimescheduleChild = new FENRAVIKRouter_Schedule_Child();
                    // Each item's weekdays must hold at least seven entries, or the indexing here
                    // throws ArgumentOutOfRangeException.
                    tmpAddTimescheduleChild.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Sunday.IsChecked = scheduleItem.weekdays[0];
                    tmpAddTimescheduleChild.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Monday.IsChecked = scheduleItem.weekdays[1];
                    tmpAddTimescheduleChild.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Tuesday.IsChecked = scheduleItem.weekdays[2];
                    tmpAddTimescheduleChild.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Wednesday.IsChecked = scheduleItem.weekdays[3];
                    tmpAddTimescheduleChild.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Thursday.IsChecked = scheduleItem.weekdays[4];
                    tmpAddTimescheduleChild.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Friday.IsChecked = scheduleItem.weekdays[5];
                    tmpAddTimescheduleChild.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Saturday.IsChecked = scheduleItem.weekdays[6];

                    // Start values outside the editable range are clamped: 0 or less shows
                    // "00:00", and above 1438 shows "23:58". This keeps the hour passed to
                    // DateTime between 0 and 23.
                    if (scheduleItem.start <= 0)
                    {
                        tmpAddTimescheduleChild.tbx_PELRAVELRouter_Schedule_StartTime.Text = "00:00";
                    }
                    else if (scheduleItem.start > (24 * 60 - 2))
                    {
                        tmpAddTimescheduleChild.tbx_PELRAVELRouter_Schedule_StartTime.Text = "23:58";
                    }
                    else
                    {
                        // For example, a start of 510 gives hour 8 and minute 30.
                        int tmp_StartTime = Convert.ToInt32(scheduleItem.start / 60);
                        int tmp_StartTime_Minute = Convert.ToInt32(scheduleItem.start % 60);
                        // Today's date serves only as a carrier so the time can be formatted.
                        // "HH:mm" yields the zero-padded 24-hour text that Save expects, such as
                        // "08:30".
                        DateTime time_StartTime = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, tmp_StartTime, tmp_StartTime_Minute, 0);
                        tmpAddTimescheduleChild.tbx_PELRAVELRouter_Schedule_StartTime.Text = time_StartTime.ToString("HH:mm");
                    }


                    // Stop values are clamped too: below 1 shows "00:01", and 1439 or more shows
                    // "23:59". The bounds leave room for a one-minute span at either end of the
                    // day.
                    if (scheduleItem.stop < 1)
                    {
                        tmpAddTimescheduleChild.tbx_PELRAVELRouter_Schedule_StopTime.Text = "00:01";
                    }
                    else if (scheduleItem.stop >= (24 * 60 - 1))
                    {
                        tmpAddTimescheduleChild.tbx_PELRAVELRouter_Schedule_StopTime.Text = "23:59";
                    }
                    else
                    {
                        // For example, a stop of 1065 gives hour 17 and minute 45, shown as
                        // "17:45".
                        int tmp_StopTime = Convert.ToInt32(scheduleItem.stop / 60);
                        int tmp_StopTime_Minute = Convert.ToInt32(scheduleItem.stop % 60);
                        DateTime time_StopTime = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, tmp_StopTime, tmp_StopTime_Minute, 0);
                        tmpAddTimescheduleChild.tbx_PELRAVELRouter_Schedule_StopTime.Text = time_StopTime.ToString("HH:mm");
                    }
                    tmpAddTimescheduleChild.bt_PELRAVELRouter_Schedule_ON.IsChecked = scheduleItem.enable;

                    // Assigns TimeSchedule_Remove_Child as the row's removeItem delegate, linking
                    // the row's removal back to this control.
                    tmpAddTimescheduleChild.removeItem = new FENRAVIKRouter_Schedule_Child.SetObj(TimeSchedule_Remove_Child);

                    // Rows are added in schedule order, and both Save handlers later walk the
                    // container in that same order.
                    gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Add(tmpAddTimescheduleChild);
                }
                // The add and edit flows share one dialog. Showing only the edit Save button
                // routes the click to the handler that overwrites the child at the saved index.
                bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Save.Visibility = Visibility.Collapsed;
                bt_PELRAVELRouter_MainPage_Content_PC_EditSchedule_Save.Visibility = Visibility.Visible;
            }
        }

        #endregion Child TimeSchedule

        #region Child Filters

        /// <summary>
        /// Has no body, so the click changes nothing.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Has no body, so the click changes nothing.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Save_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Has no body, so checking this box changes nothing.
        /// </summary>
        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_On_Checked(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Has no body, so checking this box changes nothing.
        /// </summary>
        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Off_Checked(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Has no body, so the click changes nothing.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Add_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Public but has no body, so the click changes nothing.
        /// </summary>
        public void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Delete_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        #endregion Child Filters
        #endregion 家長監控
    }
}
