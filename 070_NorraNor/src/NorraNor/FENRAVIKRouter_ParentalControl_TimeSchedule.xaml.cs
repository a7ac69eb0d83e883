/*
 * Backs the parental-control time-schedule page: while its grid is visible the main window's
 * system-time timer runs, and the on/off buttons show or hide the content area. Add rejects a
 * client whose MAC is already listed, builds a pending row with flag 1 and the chosen block time,
 * then opens the main window's add-schedule popup with one fresh schedule entry and the Add save
 * button. Delete removes a row, records the MAC of rows not marked 1, and restacks the rest at
 * 105-unit steps. Cancel and Apply both call MainWindow.API_Query_Loading, each with its own key
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule.xaml 的互動邏輯
    /// </summary>
    public partial class FENRAVIKRouter_ParentalControl_TimeSchedule : UserControl
    {
        /// <summary>
        /// Shared back-reference used for the timer, the connected-client list, the popup controls
        /// and the query calls.
        /// </summary>
        public NorraNor_MainWindow MainWindow;

        /// <summary>
        /// Row built by Add and kept here while the add-schedule popup is open; the code here does
        /// not put it into the parent grid.
        /// </summary>
        public FENRAVIKRouter_PC_TimeSchedule_Child tempPCTimeScheduleChild_Add;
        /// <summary>
        /// MACs of deleted rows whose flag was not 1; entries are only added here.
        /// </summary>
        public List<string> TimeSchedule_Child_Delete_mac = new List<string>();

        public FENRAVIKRouter_ParentalControl_TimeSchedule(NorraNor_MainWindow _MainWindow)
        {
            this.MainWindow = _MainWindow;

            this.InitializeComponent();
        }

        /// <summary>
        /// Ties the timer to this grid, so it runs only while the page is visible.
        /// </summary>
        private void Gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (((Grid)sender).Visibility == Visibility.Visible)
            {
                this.MainWindow.t_SystemTime.Start();
            }
            else
            {
                this.MainWindow.t_SystemTime.Stop();
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Info != null)
            {
                this.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Info.Visibility = Visibility.Visible;
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Info != null)
            {
                // Hidden rather than Collapsed keeps the info panel's layout space reserved.
                this.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Info.Visibility = Visibility.Hidden;
            }
        }

        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_On_Checked(object sender, RoutedEventArgs e)
        {
            // The null check covers Checked events raised while InitializeComponent is still
            // building the tree, before the named field is assigned.
            if (this.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Content != null)
            {
                this.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Content.Visibility = Visibility.Visible;
            }
        }

        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Off_Checked(object sender, RoutedEventArgs e)
        {
            if (this.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Content != null)
            {
                this.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Content.Visibility = Visibility.Hidden;
            }
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Sort_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Whenever the data context changes, selection resets to the first item; an empty list
            // keeps its current selection.
            if (this.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Sort != null)
            {
                if (this.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Sort.Items.Count > 0)
                {
                    this.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Sort.SelectedIndex = 0;
                }
            }
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime != null)
            {
                if (this.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime.Items.Count > 0)
                {
                    this.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime.SelectedIndex = 0;
                }
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Add_Click(object sender, RoutedEventArgs e)
        {
            if (this.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent != null)
            {
                // Add proceeds while 32 or fewer rows exist, so a popup can still open with 32
                // rows present.
                if (this.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Count <= 32)
                {
                    // SelectedIndex -1 (no client chosen) ends the click silently.
                    if (this.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.SelectedIndex >= 0)
                    {
                        // The combo's SelectedIndex is used as a position into
                        // dConnectedClientList via ElementAt, so both must list clients in the
                        // same order; each grid child is cast, so every child must be a
                        // time-schedule row.
                        for(int i = 0; i < gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Count; i++)
                        {
                            // Case-insensitive invariant comparison, so "AA:bb" and "aa:BB" count
                            // as the same client and the add stops.
                            if(string.Compare(((FENRAVIKRouter_PC_TimeSchedule_Child)gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children[i]).getMac(),
                                MainWindow.dConnectedClientList.ElementAt(this.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.SelectedIndex).Value.mac,
                                StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                MessageBox.Show("This client is already added.");

                                return;
                            }
                        }
                        this.tempPCTimeScheduleChild_Add = new FENRAVIKRouter_PC_TimeSchedule_Child(this.MainWindow);
                        // Flag 1 marks the row as newly added; Delete relies on it to skip
                        // recording the MAC.
                        this.tempPCTimeScheduleChild_Add.flag = 1;
                        this.tempPCTimeScheduleChild_Add.setValue(MainWindow.dConnectedClientList.ElementAt(this.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.SelectedIndex).Value.mac,
                            MainWindow.dConnectedClientList.ElementAt(this.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.SelectedIndex).Value.name);
                        // The combo index becomes the mode: 0 shows "Disable", 1 "Block Time", 2
                        // "Block All".
                        this.tempPCTimeScheduleChild_Add.setBlockTime(this.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime.SelectedIndex);

                        this.MainWindow.gr_PELRAVELRouter_PC_AddSchedule.Visibility = Visibility.Visible;

                        // Asks the main UI, through DataCenter, to show the pop-window mask behind
                        // the popup.
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                        // Clears entries left from an earlier popup, then adds one fresh entry
                        // whose remove action points back to TimeSchedule_Remove_Child.
                        this.MainWindow.gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Clear();

                        var rI = new FENRAVIKRouter_Schedule_Child();
                        rI.removeItem = this.TimeSchedule_Remove_Child;
                        this.MainWindow.gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Add(rI);

                        // Reuses the "name (mac)" label that setValue just built.
                        this.MainWindow.tb_PELRAVELRouter_PC_AddSchedule_ClientsName.Text = this.tempPCTimeScheduleChild_Add.tb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.Text;

                        // Showing only the Add save button lets the popup's save act on the
                        // pending add rather than an edit.
                        this.MainWindow.bt_PELRAVELRouter_MainPage_Content_PC_EditSchedule_Save.Visibility = Visibility.Hidden;
                        this.MainWindow.bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Save.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// sender must be a FENRAVIKRouter_PC_TimeSchedule_Child whose index matches its position
        /// in the parent grid; otherwise the cast throws or RemoveAt removes the wrong row.
        /// </summary>
        public void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Delete_Click(object sender, RoutedEventArgs e)
        {
            if (this.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent != null)
            {
                // Read before removal, because the remaining rows are renumbered afterwards.
                var index = ((FENRAVIKRouter_PC_TimeSchedule_Child)sender).index;

                if (((FENRAVIKRouter_PC_TimeSchedule_Child)sender).flag != 1)
                    this.TimeSchedule_Child_Delete_mac.Add(((FENRAVIKRouter_PC_TimeSchedule_Child)sender).getMac());

                this.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.RemoveAt(index);

                // Renumbers from zero: removing index 1 of three rows leaves indexes 0 and 1 with
                // top margins 0 and 105.
                index = 0;
                foreach (FENRAVIKRouter_PC_TimeSchedule_Child child in this.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children)
                {
                    child.index = index;
                    child.Margin = new Thickness(0, 35 * 3 * index, 0, 0);
                    index += 1;
                }

                // 105 units per remaining row, e.g. two rows give height 210.
                this.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Height = 35 * 3 * this.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Count;
            }
        }

        private void TimeSchedule_Remove_Child(FENRAVIKRouter_Schedule_Child obj)
        {
            // Drops the entry from the popup, then recomputes the popup height.
            this.MainWindow.gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Remove(obj);

            // Multiplies the removed entry's Height by the number of client rows in this page's
            // grid and adds 60, e.g. 40 × 3 + 60 = 180.
            this.MainWindow.gr_PELRAVELRouter_PC_Connection_AddSchedule_Child.Height = (obj.Height * this.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Count) + 60;
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Runs only once the main window has its filters child and this page's grid exists;
            // Apply below has the same guard.
            if (this.MainWindow._child_ParentalControl_Filters != null)
            {
                if (this.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule != null)
                {
                    // Cancel passes the page's radio-button key, while Apply passes its own button
                    // key.
                    this.MainWindow.API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule");
                }
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (this.MainWindow._child_ParentalControl_Filters != null)
            {
                if (this.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule != null)
                {
                    this.MainWindow.API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Apply");
                }
            }
        }
    }
}
