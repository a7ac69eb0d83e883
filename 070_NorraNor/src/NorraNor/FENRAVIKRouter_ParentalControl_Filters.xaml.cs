/*
 * Manages a list of per-client content filter rows. A client picked from the main window's
 * connected client list is added as a row with six category switches, and rows are stacked at a
 * fixed 445 pixel pitch. When a row that did not come from Add is removed, its MAC is recorded for
 * deletion. Save and Cancel hand a key string to the main window's API_Query_Loading, and the
 * remaining handlers only toggle the visibility of an info panel and of the filter content. Each
 * row keeps its position in an index field, which Delete uses to remove it and then renumbers so
 * index and position stay equal.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace NorraNor
{
    public partial class FENRAVIKRouter_ParentalControl_Filters : UserControl
    {
        public NorraNor_MainWindow MainWindow;

        /// <summary>
        /// Collects the MACs of deleted rows whose flag is not 1. Add sets flag 1 on the rows it
        /// creates, so removing one of those leaves no entry here.
        /// </summary>
        public List<String> ParentalControl_Filters_Child_Delete_mac = new List<String>();

        public FENRAVIKRouter_ParentalControl_Filters(NorraNor_MainWindow _MainWindow)
        {
            // Set before InitializeComponent so handlers raised while the XAML loads can already
            // reach the main window.
            MainWindow = _MainWindow;
            InitializeComponent();
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Info.Visibility = Visibility.Visible;
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Info.Visibility = Visibility.Hidden;
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel passes the filters page key, while Save below passes the save button's own
            // name, so API_Query_Loading tells the two requests apart by that string.
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters != null && MainWindow._child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule != null)
            {
                MainWindow.API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters");
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Save_Click(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters != null && MainWindow._child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule != null)
            {
                MainWindow.API_Query_Loading(nameof(bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Save));
            }
        }

        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_On_Checked(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Content != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Content.Visibility = Visibility.Visible;
            }
        }

        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Off_Checked(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Content != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Content.Visibility = Visibility.Hidden;
            }
        }


        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Add_Click(object sender, RoutedEventArgs e)
        {
            // Add goes ahead while the panel holds 32 or fewer rows, so the panel can reach 33
            // rows. With no client selected, SelectedIndex is -1 and nothing happens.
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent != null && gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Count <= 32)
            {
                if (cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_ClientName.SelectedIndex >= 0)
                {
                    // The combo box's selected index is used as a position in
                    // MainWindow.dConnectedClientList via ElementAt, so the combo box items must
                    // follow the order in which that collection enumerates. Each existing row's
                    // MAC is compared ignoring case, so the same address in upper and lower case
                    // counts as one client.
                    for (int index = 0; index < gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Count; index++)
                    {
                        // The cast expects every child of the panel to be a filter row; any other
                        // element there would throw InvalidCastException.
                        if (string.Compare(((FENRAVIKRouter_ParentControlFilter_Child)gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children[index]).getMac(), (System.Linq.Enumerable.ElementAt(MainWindow.dConnectedClientList, cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_ClientName.SelectedIndex)).Value.mac, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            MessageBox.Show("This client is already added.");
                            return;
                        }
                    }
                    var _child = new FENRAVIKRouter_ParentControlFilter_Child(this);
                    // The new row's index equals its position, and its top margin places it below
                    // the rows already there. With two rows present it gets index 2 and a top
                    // margin of 890.
                    _child.index = gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Count;
                    _child.Margin = new Thickness(0, 445 * gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Count, 0, 0);
                    _child.flag = 1;                //來自APP已存的rule設為0
                    _child.setValue((System.Linq.Enumerable.ElementAt(MainWindow.dConnectedClientList, cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_ClientName.SelectedIndex)).Value.mac, (System.Linq.Enumerable.ElementAt(MainWindow.dConnectedClientList, cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_ClientName.SelectedIndex)).Value.name);
                    // The six category switches on the page act as a template that is copied into
                    // the new row and then cleared, so the next added client starts with every
                    // category off.
                    _child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Adult_OnOff.IsChecked = ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Adult_OnOff.IsChecked;
                    _child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Illegal_OnOff.IsChecked = ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Illegal_OnOff.IsChecked;
                    _child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Gamble_OnOff.IsChecked = ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Gamble_OnOff.IsChecked;
                    _child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Malicious_OnOff.IsChecked = ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Malicious_OnOff.IsChecked;
                    _child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Violence_OnOff.IsChecked = ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Violence_OnOff.IsChecked;
                    _child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Game_OnOff.IsChecked = ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Game_OnOff.IsChecked;

                    gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Add(_child);
                    // The panel height grows to fit every row; with three rows it becomes 1335.
                    gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Height = 445 * (double)gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Count;

                    ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Adult_OnOff.IsChecked = false;
                    ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Illegal_OnOff.IsChecked = false;
                    ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Gamble_OnOff.IsChecked = false;
                    ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Malicious_OnOff.IsChecked = false;
                    ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Violence_OnOff.IsChecked = false;
                    ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Game_OnOff.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// The sender must be the filter row itself, because it is cast to
        /// FENRAVIKRouter_ParentControlFilter_Child to read its index, flag and MAC.
        /// </summary>
        public void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Delete_Click(Object sender , RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent != null)
            {
                int index = ( (FENRAVIKRouter_ParentControlFilter_Child)sender ).index;
                if (((FENRAVIKRouter_ParentControlFilter_Child)sender).flag != 1)
                {
                    ParentalControl_Filters_Child_Delete_mac.Add(((FENRAVIKRouter_ParentControlFilter_Child)sender).getMac());
                }
                // Removal uses the row's stored index, which is only correct while indexes match
                // positions. The loop below restores that match after the remaining rows shift.
                gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.RemoveAt(index);
                index = 0;
                // Renumbers and repositions the remaining rows. For example, deleting row 1 of
                // three gives the old row 2 index 1 and a top margin of 445, and the panel height
                // becomes 890.
                foreach (FENRAVIKRouter_ParentControlFilter_Child child in gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children)
                {
                    child.index = index;
                    child.Margin = new Thickness(0, 445 * index, 0, 0);
                    index++;
                }
                gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Height = 445 * gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Count;
            }
        }
    }
}
