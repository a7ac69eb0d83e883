/*
 * Event handlers for a pop-up time-schedule editor and for the WAN tab controls of the main
 * window. Edit_Click stores the sender child's index in TimeSchedule_Child_Edit_index, fills the
 * pop-up with one row per stored schedule_item, and shows the pop-up and mask. Either save handler
 * then reads every row back, checks its HH:mm start and stop text, and builds minutes since
 * midnight plus seven weekday flags. The add save appends the items to the pending new child and
 * stacks that child in the list panel; the edit save replaces the list of the child at the stored
 * index. The WAN handlers switch between two grids, call API_Query_Loading and show info panels
 * while the mouse hovers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;

using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Interop;
using Microsoft.Win32;

using CS_CommonAPI;
using GalreLio;
using System.Windows.Threading;
using System.Data.Common;
using System.Windows.Controls.Ribbon;
using Windows.UI.Popups;
using Windows.Networking.BackgroundTransfer;
using System.CodeDom.Compiler;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;
using System.Net.Http;
using System.Web.UI.WebControls;
using System.Windows.Media.Animation;
using System.Net.Http.Headers;
using System.Web.UI;
using Control = System.Windows.Controls.Control;
using System.Windows.Documents;

#pragma warning disable 1591    // 忽略有關 XML 註釋缺少的警告

namespace NorraNor
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Turns the pop-up rows into schedule_item values and attaches them to the pending child
        /// in tempPCTimeScheduleChild_Add, which is then placed in the list panel. Nothing is
        /// attached until every row passes its checks, so a bad row leaves the pending child's
        /// schedule and the list panel unchanged.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Save_Click(object sender, RoutedEventArgs e)
        {


            bool Flag = true;
            List<schedule_item> addedSchedules = new List<schedule_item>();

            // Every child of the row container is cast to FENRAVIKRouter_Schedule_Child, so the
            // container may hold only those rows; any other element type throws
            // InvalidCastException. With zero rows the loop is skipped and the pending child is
            // still added, with no new schedule items.
            for (int i = 0; i < this.gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Count; i++)
            {
                schedule_item _schedule = new schedule_item();
                FENRAVIKRouter_Schedule_Child _PELRAVELRouter_Schedule_Child = (FENRAVIKRouter_Schedule_Child)gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children[i];

                // The first failing check shows a message and returns at once. The pop-up stays
                // open and the mask stays up, so the user can correct the row and save again.
                if (String.IsNullOrEmpty(_PELRAVELRouter_Schedule_Child.tbx_PELRAVELRouter_Schedule_StartTime.Text))
                {
                    this.InvalidMessageShow("Schedule StartTimes");
                    Flag = false;
                    return;
                }
                if (String.IsNullOrEmpty(_PELRAVELRouter_Schedule_Child.tbx_PELRAVELRouter_Schedule_StopTime.Text))
                {
                    this.InvalidMessageShow("Schedule StopTime");
                    Flag = false;
                    return;
                }


                // The text must contain a colon before it is split; without one the split would
                // give a single part.
                if (_PELRAVELRouter_Schedule_Child.tbx_PELRAVELRouter_Schedule_StartTime.Text.IndexOf(":") == -1)
                {
                    this.InvalidMessageShow("Schedule StartTimes");
                    Flag = false;
                    return;
                }
                if (_PELRAVELRouter_Schedule_Child.tbx_PELRAVELRouter_Schedule_StopTime.Text.IndexOf(":") == -1)
                {
                    this.InvalidMessageShow("Schedule StopTime");
                    Flag = false;
                    return;
                }


                // RemoveEmptyEntries drops empty parts, so ":30" splits into one part and is then
                // rejected by the length test below.
                string[] tempStartTime = _PELRAVELRouter_Schedule_Child.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                string[] tempStopTime = _PELRAVELRouter_Schedule_Child.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);

                // Both parts must be exactly two characters: "09:30" passes and "9:30" fails. Only
                // the first two parts are checked, so "09:30:15" passes with the seconds ignored.
                if (tempStartTime.Length < 2 || tempStopTime.Length < 2 ||
                    tempStartTime[0].Length != 2 || tempStartTime[1].Length != 2 ||
                    tempStopTime[0].Length != 2 || tempStopTime[1].Length != 2)
                {
                    this.InvalidMessageShow("Schedule set Time");
                    Flag = false;
                    return;
                }



                // A part that fails to parse becomes null instead of a number, and the range test
                // below treats it as invalid.
                int? tempStartTimeHour = int.TryParse(tempStartTime[0], out int iStartHour) ? iStartHour : (int?)null;
                int? tempStartTimeMin = int.TryParse(tempStartTime[1], out int iStartMin) ? iStartMin : (int?)null;

                int? tempStopTimeHour = int.TryParse(tempStopTime[0], out int iStopHour) ? iStopHour : (int?)null;
                int? tempStopTimeMin = int.TryParse(tempStopTime[1], out int iStopMin) ? iStopMin : (int?)null;


                // A lifted comparison with a null int? gives false, so any unparsed part sends
                // control to the error branch. The empty true branch means every value is in range
                // (hours 0–23, minutes 0–59) and all four are non-null.
                if (tempStartTimeHour >= 0 && tempStartTimeHour <= 23 &&
                    tempStartTimeMin >= 0 && tempStartTimeMin <= 59 &&
                    tempStopTimeHour >= 0 && tempStopTimeHour <= 23 &&
                    tempStopTimeMin >= 0 && tempStopTimeMin <= 59)
                {
                }
                else
                {
                    this.InvalidMessageShow("Schedule set Time");
                    Flag = false;
                    return;
                }


                // Converts to minutes since midnight, for example "08:30" gives 8*60+30 = 510 and
                // "17:45" gives 1065. The int cast is safe because the range check has proved the
                // values are non-null.
                _schedule.start = (int)(tempStartTimeHour * 60 + tempStartTimeMin);
                _schedule.stop = (int)(tempStopTimeHour * 60 + tempStopTimeMin);



                // The stop time must be at least one minute after the start. "10:00"–"10:00" gives
                // 0 and is rejected, and a span past midnight such as "22:00"–"06:00" gives
                // 360-1320 = -960 and is also rejected.
                if ((_schedule.stop - _schedule.start) < 1)
                {
                    this.InvalidMessageShow("stop Time < start Time");
                    Flag = false;
                    return;
                }


                // .Value on the bool? IsChecked throws if the toggle is in its indeterminate
                // (null) state, so these controls must hold true or false.
                _schedule.enable = _PELRAVELRouter_Schedule_Child.bt_PELRAVELRouter_Schedule_ON.IsChecked.Value;





                // The list is always seven flags in Sunday-to-Saturday order. Edit_Click reads
                // them back by index 0 through 6 in that same order.
                _schedule.weekdays = new List<bool>();
                _schedule.weekdays.Add(_PELRAVELRouter_Schedule_Child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Sunday.IsChecked.Value);
                _schedule.weekdays.Add(_PELRAVELRouter_Schedule_Child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Monday.IsChecked.Value);
                _schedule.weekdays.Add(_PELRAVELRouter_Schedule_Child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Tuesday.IsChecked.Value);
                _schedule.weekdays.Add(_PELRAVELRouter_Schedule_Child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Wednesday.IsChecked.Value);
                _schedule.weekdays.Add(_PELRAVELRouter_Schedule_Child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Thursday.IsChecked.Value);
                _schedule.weekdays.Add(_PELRAVELRouter_Schedule_Child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Friday.IsChecked.Value);
                _schedule.weekdays.Add(_PELRAVELRouter_Schedule_Child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Saturday.IsChecked.Value);


                addedSchedules.Add(_schedule);


            }

            if (Flag)
            {

                // AddRange keeps any items already on the pending child and appends the new ones
                // after them, so the schedule list must already exist.
                _child_ParentalControl_TimeSchedule.tempPCTimeScheduleChild_Add.schedule.AddRange(addedSchedules);

                // The index is the child count before the add, which equals the position the child
                // takes once it is added. For example, with two children already shown, the new
                // child gets index 2.
                _child_ParentalControl_TimeSchedule.tempPCTimeScheduleChild_Add.index = _child_ParentalControl_TimeSchedule.
                    gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Count;



                // Children are stacked by top margin at 105 units each. Continuing the example,
                // the third child gets a top margin of 210, and the panel height below becomes
                // 105*3 = 315.
                _child_ParentalControl_TimeSchedule.tempPCTimeScheduleChild_Add.Margin = new Thickness(
                    0, 105 * _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Count, 0, 0);



                _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Add(
                   _child_ParentalControl_TimeSchedule.tempPCTimeScheduleChild_Add);

                _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Height =
                   105 * _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Count;



                // Resets both combo boxes to their first entry, but only when the box exists and
                // has at least one item; SelectedIndex 0 on an empty box would select nothing.
                if (_child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime != null)
                {
                    if (_child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime.Items.Count > 0)
                        _child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime.SelectedIndex = 0;
                }

                if (_child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName != null)
                {
                    if (_child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.Items.Count > 0)
                        _child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.SelectedIndex = 0;
                }


                //將 新增 Time Schedule 的 Child 的 Panel Visibility 改成 Disable
                {
                    // Closing the pop-up is paired with a CMD_Hide_PopWindow_Mask message to
                    // "MainUI", matching the CMD_Show_PopWindow_Mask sent when the pop-up is
                    // opened in Edit_Click.
                    gr_PELRAVELRouter_PC_AddSchedule.Visibility = Visibility.Collapsed;

                    DataCenter.Transfer_ToUI("MainUI",
                        DataCenter.CMD_Hide_PopWindow_Mask
                         );
                }

            }
            else
                _child_ParentalControl_TimeSchedule.tempPCTimeScheduleChild_Add.schedule.Clear();

        }

        /// <summary>
        /// Discards the pop-up contents without touching any stored schedule, then closes the
        /// pop-up and hides the mask.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // The body runs only when the cancel button field has been assigned.
            if (this.bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Cancel != null)
            {
                this.tb_PELRAVELRouter_PC_AddSchedule_ClientsName.Text = "";
                // Clearing the row container drops the unsaved rows; Edit_Click also clears it
                // before refilling, so the next opening starts fresh in either case.
                this.gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Clear();



                gr_PELRAVELRouter_PC_AddSchedule.Visibility = Visibility.Collapsed;
                DataCenter.Transfer_ToUI("MainUI",
                       DataCenter.CMD_Hide_PopWindow_Mask
                        );

            }


        }



        /// <summary>
        /// Edit counterpart of the add save. It reads and checks the rows the same way, then
        /// replaces the whole schedule list of the child at TimeSchedule_Child_Edit_index. That
        /// index is set by Edit_Click, which must therefore run first.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_PC_EditSchedule_Save_Click(object sender, RoutedEventArgs e)
        {


            if (this.bt_PELRAVELRouter_MainPage_Content_PC_EditSchedule_Save != null)
            {



                #region 暫時顯示的取用作用
                bool Flag = true;



                #region 從Content 中取出每個 Child 記錄的 參數設定 放進 tempScheduleItemArr 中
                // A new list is built, so the edited child receives a fresh list rather than an
                // appended one. With zero rows, the child's schedule becomes empty.
                List<schedule_item> tempScheduleItemArr = new List<schedule_item>();


                for (int i = 0; i < this.gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Count; i++)
                {
                    schedule_item _schedule = new schedule_item();



                    FENRAVIKRouter_Schedule_Child _PELRAVELRouter_Schedule_Child = (FENRAVIKRouter_Schedule_Child)gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children[i];


                    #region 參數安全性判斷


                    // The same checks run as in the add save: both fields must be non-empty,
                    // contain a colon, split into two-digit hour and minute parts that parse into
                    // 0–23 and 0–59, and the stop time must come at least one minute after the
                    // start.
                    if (String.IsNullOrEmpty(_PELRAVELRouter_Schedule_Child.tbx_PELRAVELRouter_Schedule_StartTime.Text))
                    {
                        this.InvalidMessageShow("Schedule StartTimes");
                        Flag = false;
                        return;
                    }
                    if (String.IsNullOrEmpty(_PELRAVELRouter_Schedule_Child.tbx_PELRAVELRouter_Schedule_StopTime.Text))
                    {
                        this.InvalidMessageShow("Schedule StopTime");
                        Flag = false;
                        return;
                    }


                    if (_PELRAVELRouter_Schedule_Child.tbx_PELRAVELRouter_Schedule_StartTime.Text.IndexOf(":") == -1)
                    {
                        this.InvalidMessageShow("Schedule StartTimes");
                        Flag = false;
                        return;
                    }
                    if (_PELRAVELRouter_Schedule_Child.tbx_PELRAVELRouter_Schedule_StopTime.Text.IndexOf(":") == -1)
                    {
                        this.InvalidMessageShow("Schedule StopTime");
                        Flag = false;
                        return;
                    }


                    string[] tempStartTime = _PELRAVELRouter_Schedule_Child.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    string[] tempStopTime = _PELRAVELRouter_Schedule_Child.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);

                    if (tempStartTime.Length < 2 || tempStopTime.Length < 2 ||
                        tempStartTime[0].Length != 2 || tempStartTime[1].Length != 2 ||
                        tempStopTime[0].Length != 2 || tempStopTime[1].Length != 2)
                    {
                        this.InvalidMessageShow("Schedule set Time");
                        Flag = false;
                        return;
                    }



                    int? tempStartTimeHour = int.TryParse(tempStartTime[0], out int iStartHour) ? iStartHour : (int?)null;
                    int? tempStartTimeMin = int.TryParse(tempStartTime[1], out int iStartMin) ? iStartMin : (int?)null;

                    int? tempStopTimeHour = int.TryParse(tempStopTime[0], out int iStopHour) ? iStopHour : (int?)null;
                    int? tempStopTimeMin = int.TryParse(tempStopTime[1], out int iStopMin) ? iStopMin : (int?)null;


                    if (tempStartTimeHour >= 0 && tempStartTimeHour <= 23 &&
                        tempStartTimeMin >= 0 && tempStartTimeMin <= 59 &&
                        tempStopTimeHour >= 0 && tempStopTimeHour <= 23 &&
                        tempStopTimeMin >= 0 && tempStopTimeMin <= 59)
                    {
                    }
                    else
                    {
                        this.InvalidMessageShow("Schedule set Time");
                        Flag = false;
                        return;
                    }


                    // For example, "21:00"–"23:59" gives start 1260 and stop 1439.
                    _schedule.start = (int)(tempStartTimeHour * 60 + tempStartTimeMin);
                    _schedule.stop = (int)(tempStopTimeHour * 60 + tempStopTimeMin);




                    if ((_schedule.stop - _schedule.start) < 1)
                    {
                        this.InvalidMessageShow("stop Time < start Time");
                        Flag = false;
                        return;
                    }


                    #endregion

                    // The enable flag and the Sunday-to-Saturday weekday flags are read the same
                    // way as in the add save; a null IsChecked throws.
                    _schedule.enable = _PELRAVELRouter_Schedule_Child.bt_PELRAVELRouter_Schedule_ON.IsChecked.Value;



                    //Sunday - Saturday
                    _schedule.weekdays = new List<bool>();
                    _schedule.weekdays.Add(_PELRAVELRouter_Schedule_Child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Sunday.IsChecked.Value);
                    _schedule.weekdays.Add(_PELRAVELRouter_Schedule_Child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Monday.IsChecked.Value);
                    _schedule.weekdays.Add(_PELRAVELRouter_Schedule_Child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Tuesday.IsChecked.Value);
                    _schedule.weekdays.Add(_PELRAVELRouter_Schedule_Child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Wednesday.IsChecked.Value);
                    _schedule.weekdays.Add(_PELRAVELRouter_Schedule_Child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Thursday.IsChecked.Value);
                    _schedule.weekdays.Add(_PELRAVELRouter_Schedule_Child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Friday.IsChecked.Value);
                    _schedule.weekdays.Add(_PELRAVELRouter_Schedule_Child.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Saturday.IsChecked.Value);




                    tempScheduleItemArr.Add(_schedule);


                }
                #endregion


                if (Flag)
                {
                    #region 取出被Child的 參數資料 存入父Child DIV中

                    // The child at the stored index is cast to
                    // FENRAVIKRouter_PC_TimeSchedule_Child. If its flag is -1 it is set to 2, and
                    // any other flag value is left as it is. Its schedule reference is then
                    // replaced by the new list.
                    if (((FENRAVIKRouter_PC_TimeSchedule_Child)_child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children[TimeSchedule_Child_Edit_index]).flag == -1)
                        ((FENRAVIKRouter_PC_TimeSchedule_Child)_child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children[TimeSchedule_Child_Edit_index]).flag = 2;
                    ((FENRAVIKRouter_PC_TimeSchedule_Child)_child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children[TimeSchedule_Child_Edit_index]).schedule = tempScheduleItemArr;

                    #endregion





                    // The combo-box reset, pop-up close and mask hide below match the ones in the
                    // add save.
                    if (_child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime != null)
                    {
                        if (_child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime.Items.Count > 0)
                            _child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime.SelectedIndex = 0;
                    }

                    if (_child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName != null)
                    {
                        if (_child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.Items.Count > 0)
                            _child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.SelectedIndex = 0;
                    }


                    this.gr_PELRAVELRouter_PC_AddSchedule.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI",
                        DataCenter.CMD_Hide_PopWindow_Mask
                         );
                }
                else
                    tempScheduleItemArr.Clear();


                #endregion

            }
        }




        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Cancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Apply_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Sort_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }



        public void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Delete_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Opens the pop-up in edit mode for the child that raised the event. The sender must be a
        /// FENRAVIKRouter_PC_TimeSchedule_Child, so it is this method's caller rather than a plain
        /// button.
        /// </summary>
        public void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Edit_Click(object sender, RoutedEventArgs e)
        {

            //將 新增 Time Schedule 的 Child 的 Panel Visibility 改成 Enable
            {
                if (this.gr_PELRAVELRouter_PC_AddSchedule != null)
                {
                    // The index is kept in a field because the edit save handler reads it later to
                    // find the same child in the list panel.
                    TimeSchedule_Child_Edit_index = ((FENRAVIKRouter_PC_TimeSchedule_Child)sender).index;

                    this.gr_PELRAVELRouter_PC_AddSchedule.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI",
                        DataCenter.CMD_Show_PopWindow_Mask
                         );


                    // Existing rows are removed before refilling, so rows from a previous add or
                    // edit never mix with this child's items.
                    this.gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Clear();



                    // Copies the child's client name text into the pop-up's name field.
                    tb_PELRAVELRouter_PC_AddSchedule_ClientsName.Text = ((FENRAVIKRouter_PC_TimeSchedule_Child)sender).tb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.Text;


                    // One row is created per stored schedule_item, in list order. Each item's
                    // weekdays list must have at least seven entries, or the index reads below
                    // throw.
                    for (int i = 0; i < ((FENRAVIKRouter_PC_TimeSchedule_Child)sender).schedule.Count; i++)
                    {
                        schedule_item schedule = ((FENRAVIKRouter_PC_TimeSchedule_Child)sender).schedule[i];

                        FENRAVIKRouter_Schedule_Child tempschedule = new FENRAVIKRouter_Schedule_Child();
                        tempschedule.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Sunday.IsChecked = schedule.weekdays[0];
                        tempschedule.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Monday.IsChecked = schedule.weekdays[1];
                        tempschedule.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Tuesday.IsChecked = schedule.weekdays[2];
                        tempschedule.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Wednesday.IsChecked = schedule.weekdays[3];
                        tempschedule.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Thursday.IsChecked = schedule.weekdays[4];
                        tempschedule.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Friday.IsChecked = schedule.weekdays[5];
                        tempschedule.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Saturday.IsChecked = schedule.weekdays[6];

                        // Out-of-range start minutes are clamped before formatting: a value of 0
                        // or less shows "00:00", and anything above 24*60-2 = 1438 shows "23:58".
                        if (schedule.start <= 0)
                            tempschedule.tbx_PELRAVELRouter_Schedule_StartTime.Text = "00:00";
                        else if (schedule.start > 24 * 60 - 2)
                            tempschedule.tbx_PELRAVELRouter_Schedule_StartTime.Text = "23:58";
                        else
                        {
                            // For example, start 570 gives hour 570/60 = 9 and minute 570%60 = 30,
                            // formatted "09:30". The clamp above keeps the hour at 23 or less, so
                            // the DateTime constructor does not throw.
                            int tempStartTimeHour = Convert.ToInt32(schedule.start / 60);
                            int tempStartTimeMin = Convert.ToInt32(schedule.start % 60);

                            // Today's date only fills the DateTime; the "HH:mm" format prints the
                            // hour and minute alone, with zero padding.
                            DateTime temptime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, tempStartTimeHour, tempStartTimeMin, 0);

                            tempschedule.tbx_PELRAVELRouter_Schedule_StartTime.Text = temptime.ToString("HH:mm");
                        }




                        // Stop minutes are clamped differently: a value below 1 shows "00:01", and
                        // a value of 24*60-1 = 1439 or more shows "23:59".
                        if (schedule.stop < 1)
                            tempschedule.tbx_PELRAVELRouter_Schedule_StopTime.Text = "00:01";
                        else if (schedule.stop >= 24 * 60 - 1)
                            tempschedule.tbx_PELRAVELRouter_Schedule_StopTime.Text = "23:59";
                        else
                        {
                            // For example, stop 1065 gives 17 and 45, formatted "17:45". Values
                            // that reach this branch are at most 1438, so the hour stays at 23 or
                            // less.
                            int tempStopTimeHour = Convert.ToInt32(schedule.stop / 60);
                            int tempStopTimeMin = Convert.ToInt32(schedule.stop % 60);

                            DateTime temptime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, tempStopTimeHour, tempStopTimeMin, 0);

                            tempschedule.tbx_PELRAVELRouter_Schedule_StopTime.Text = temptime.ToString("HH:mm");
                        }


                        tempschedule.bt_PELRAVELRouter_Schedule_ON.IsChecked = schedule.enable;
                        // Assigns the row's removeItem delegate to TimeSchedule_Remove_Child, so
                        // the row can call back into this window.
                        tempschedule.removeItem = new FENRAVIKRouter_Schedule_Child.SetObj(this.TimeSchedule_Remove_Child);
                        this.gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Add(tempschedule);

                    }


                    //Button visible and invisible
                    {
                        // The edit save button is shown in place of the add save button, so saving
                        // from this pop-up replaces the child's list rather than appending a new
                        // child.
                        this.bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Save.Visibility = Visibility.Collapsed;
                        this.bt_PELRAVELRouter_MainPage_Content_PC_EditSchedule_Save.Visibility = Visibility.Visible;
                    }

                }
            }

        }

       

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Cancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Save_Click(object sender, RoutedEventArgs e)
        {
        }



        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_On_Checked(object sender, RoutedEventArgs e)
        {
        }
        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Off_Checked(object sender, RoutedEventArgs e)
        {
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Add_Click(object sender, RoutedEventArgs e)
        {
        }

        public void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Delete_Click(object sender, RoutedEventArgs e)
        {
        }



        /// <summary>
        /// Shows the WAN setting grid, hides the port forwarding grid and passes this radio
        /// button's name to API_Query_Loading. The null check skips everything while either grid
        /// field is still unset.
        /// </summary>
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Checked(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting != null &&
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting.Visibility = Visibility.Visible;
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding.Visibility = Visibility.Collapsed;

                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting");
            }
        }
        /// <summary>
        /// Mirror of the WAN setting handler: shows the port forwarding grid, hides the WAN setting
        /// grid and passes the port forwarding radio button's name to API_Query_Loading.
        /// </summary>
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Checked(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting != null &&
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding.Visibility = Visibility.Visible;

                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding");
            }
        }



        /// <summary>
        /// The info panel is visible only while the mouse is over the info button; MouseLeave
        /// collapses it again.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info != null)
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info.Visibility = Visibility.Visible;
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info != null)
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Info.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// The same hover pairing applies to the port forwarding info panel.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info != null)
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info.Visibility = Visibility.Visible;
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info != null)
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Info.Visibility = Visibility.Collapsed;
        }







        /// <summary>
        /// Cancel changes no visibility; it makes the same API_Query_Loading call as selecting the
        /// WAN setting tab.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting != null &&
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding != null)
            {
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting");
            }
        }
    }
}
