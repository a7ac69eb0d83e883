/*
 * Keeps an editable list of per-client upload and download limits, each shown as a child row
 * stacked in a parent grid. Add builds a row from the client chosen in the combo box and the two
 * bandwidth boxes. A row's edit click loads its values into the form and switches the form into
 * edit mode, and the form's Edit button writes them back. Row positions come from index times 105,
 * so Delete renumbers and moves every remaining row, and Add is hidden once 32 rows exist. Save
 * and Cancel pass a control name to MainWindow.API_Query_Loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Net.NetworkInformation;
using System.Reflection;
using static NorraNor.NorraNor_MainWindow;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_Qos_BandwidthLimiter.xaml 的互動邏輯
    /// </summary>
    public partial class FENRAVIKRouter_Qos_BandwidthLimiter : UserControl
    {
        /// <summary>
        /// Owner window; it supplies the connected client list, the QoS elements checked by Save
        /// and Cancel, and API_Query_Loading.
        /// </summary>
        public NorraNor_MainWindow MainWindow;
        public FENRAVIKRouter_Qos_BandwidthLimiter(NorraNor_MainWindow _MainWindow)
        {
            MainWindow = _MainWindow;
            InitializeComponent();
        }
        #region FENRAVIKRouter_Qos_BandwidthLimiter
        /// <summary>
        /// Shows the info panel while the pointer is over the info button; the MouseLeave handler
        /// below hides it again.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Info != null) 
            { gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Info.Visibility = Visibility.Visible; }
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Info != null) 
            { gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Info.Visibility = Visibility.Hidden; }
        }
        /// <summary>
        /// The null checks here and in the Off handler let the handler do nothing if it runs before
        /// the content grid field is set, since Checked can fire while InitializeComponent is still
        /// building the tree.
        /// </summary>
        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_On_Checked(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Content != null)
            { gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Content.Visibility = Visibility.Visible; }
        }
        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Off_Checked(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Content != null)
            { gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Content.Visibility = Visibility.Hidden; }
        }
        /// <summary>
        /// Reads the upload and then the download box as whole numbers. If either is not one, the
        /// user is told and false is returned; Add and Edit then change nothing.
        /// </summary>
        private bool TryReadBandwidths(out int upload, out int download)
        {
            // The out parameter has to be assigned on every path, and the && short-circuits, so
            // download stays 0 when the upload text fails to parse. Negative text such as "-5"
            // parses and passes.
            download = 0;
            if (int.TryParse(tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_UploadBandwidth.Text, out upload) &&
                int.TryParse(tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_DownloadBandwidth.Text, out download))
            {
                return true;
            }
            MessageBox.Show("Please enter a whole number for both bandwidths.");
            return false;
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Add_Click(object sender, RoutedEventArgs e)
        {
            // Runs only when a client is selected and the grid holds at most 32 rows; otherwise
            // the click does nothing. The combo box index is used with ElementAt on
            // MainWindow.dConnectedClientList, so its items must be in the same order as that
            // list.
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent != null && gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count <= 32 && cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.SelectedIndex > -1)
            {
                // Compares MACs ignoring case, so "AA:BB" and "aa:bb" count as the same client.
                // The cast assumes every child of the grid is a row control.
                for (int i = 0; i < gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count; i++)
                {
                    if (string.Compare(((FENRAVIKRouter_BandwidthLimiter_Child)gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children[i]).getMac(),
                        MainWindow.dConnectedClientList.ElementAt(cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.SelectedIndex).Value.mac, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        MessageBox.Show("This client is already added.");
                        return;
                    }
                }
                FENRAVIKRouter_BandwidthLimiter_Child _child_BandwidthLimiter = new FENRAVIKRouter_BandwidthLimiter_Child(MainWindow);
                // The new row's index equals the current count, which puts it at the end. With two
                // rows present it gets index 2 and a top margin of 210.
                _child_BandwidthLimiter.index = gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count;
                _child_BandwidthLimiter.Margin = new Thickness(0, 105 * gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count, 0, 0);
                // Delete reads flag 1 and, for such rows, leaves the MAC out of
                // BandwidthLimiter_Child_Delete_mac.
                _child_BandwidthLimiter.flag = 1;
                _child_BandwidthLimiter.setValue(MainWindow.dConnectedClientList.ElementAt(cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.SelectedIndex).Value.mac, 
                    MainWindow.dConnectedClientList.ElementAt(cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.SelectedIndex).Value.name);
                // Both boxes must hold integer text, otherwise nothing is added.
                if (!TryReadBandwidths(out int _upload, out int _download))
                {
                    return;
                }
                // The row is built before the bandwidths are checked; if parsing fails, it is
                // dropped without ever joining the grid.
                _child_BandwidthLimiter.setBandwidth(_upload, _download);
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Add(_child_BandwidthLimiter);
                // The grid grows to fit its rows, so three rows give a height of 315.
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Height = 105 * gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count;

                if (gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count >= 32)
                {
                    bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Add.Visibility = Visibility.Hidden;
                }
            }
        }
        #region Edit edit click
        /// <summary>
        /// Index of the row whose values are loaded into the form; -1 means no row has been picked.
        /// The form's Edit button range-checks it before use.
        /// </summary>
        int BandwidthLimiter_Child_Edit_index = -1;
        /// <summary>
        /// The sender is cast to the row itself, so a row must raise this handler with itself as
        /// the sender. The combo box is replaced by a fixed target text, so the client of an
        /// existing row cannot be changed.
        /// </summary>
        public void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Edit_Click_Child(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent != null)
            {
                bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Add.Visibility = Visibility.Hidden;
                bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Edit.Visibility = Visibility.Visible;

                cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.Visibility = Visibility.Hidden;
                tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.Visibility = Visibility.Visible;
                BandwidthLimiter_Child_Edit_index = ((FENRAVIKRouter_BandwidthLimiter_Child)sender).index;
                tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.Text = ((FENRAVIKRouter_BandwidthLimiter_Child)sender).tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.Text;
                tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_UploadBandwidth.Text = ((FENRAVIKRouter_BandwidthLimiter_Child)sender).getUploadBandwidth().ToString();
                tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_DownloadBandwidth.Text = ((FENRAVIKRouter_BandwidthLimiter_Child)sender).getDownloadBandwidth().ToString();
            }
        }
        #endregion

        #region Edit delete click
        /// <summary>
        /// Collects the MACs of deleted rows whose flag is not 1.
        /// </summary>
        public List<String> BandwidthLimiter_Child_Delete_mac = new List<string>();
        public void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Delete_Click(object sender, RoutedEventArgs e)
        {
            if(gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent != null)
            {
                // The index is read before removal because it is both the position passed to
                // RemoveAt and the value the renumbering below rewrites.
                int index = ((FENRAVIKRouter_BandwidthLimiter_Child)sender).index;
                if (((FENRAVIKRouter_BandwidthLimiter_Child)sender).flag != 1)
                {
                    BandwidthLimiter_Child_Delete_mac.Add(((FENRAVIKRouter_BandwidthLimiter_Child)sender).getMac());
                }

                // RemoveAt relies on each row's index matching its position in Children. The loop
                // below keeps that true after every delete.
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.RemoveAt(index);
                int i = 0;
                // Renumbers the remaining rows in order and moves them up. Deleting index 1 of
                // three rows leaves indexes 0 and 1 with top margins 0 and 105.
                foreach (FENRAVIKRouter_BandwidthLimiter_Child _child_BandwidthLimiter in gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children)
                {
                    _child_BandwidthLimiter.index = i;
                    _child_BandwidthLimiter.Margin = new Thickness(0, 105 * i, 0, 0);
                    i++;
                }
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Height = 105 * gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count;
                // Add is shown again once a delete drops the count below 32.
                if (gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count >= 32)
                {
                    bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Add.Visibility = Visibility.Hidden;
                }
                else
                {
                    bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Add.Visibility = Visibility.Visible;
                }


                // Puts the form back into add mode: Edit button and fixed target hidden, combo box
                // shown with its first client selected, and both boxes reset to "0".
                bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Edit.Visibility = Visibility.Hidden;
                tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.Visibility = Visibility.Hidden;
                cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.Visibility = Visibility.Visible;
                if(cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.Items.Count > 0)
                {
                    cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.SelectedIndex = 0;
                }
                tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_UploadBandwidth.Text = "0";
                tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_DownloadBandwidth.Text = "0";
            }
        }
        #endregion
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Edit_Click(object sender, RoutedEventArgs e)
        {
            // Applies the form only when a row was picked and its index is still inside the grid.
            if (BandwidthLimiter_Child_Edit_index >= 0 && gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count > BandwidthLimiter_Child_Edit_index)
            {
                // A parse failure returns before the reset further down, so the form stays in edit
                // mode with the user's text still in it.
                if (!TryReadBandwidths(out int _upload, out int _download))
                {
                    return;
                }
                // Only a flag of -1 becomes 2. A row added in this session keeps flag 1, and its
                // new bandwidths are still applied.
                if (((FENRAVIKRouter_BandwidthLimiter_Child)gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children[BandwidthLimiter_Child_Edit_index]).flag == -1)
                {
                    ((FENRAVIKRouter_BandwidthLimiter_Child)gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children[BandwidthLimiter_Child_Edit_index]).flag = 2;
                }
                ((FENRAVIKRouter_BandwidthLimiter_Child)gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children[BandwidthLimiter_Child_Edit_index]).setBandwidth(_upload, _download);
            }
            // This reset to add mode runs whether or not a row was updated above.
            if(gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_parent.Children.Count >= 32)
            {
                bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Add.Visibility = Visibility.Hidden;
            }
            else
            {
                bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Add.Visibility = Visibility.Visible;
            }
            bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Edit.Visibility = Visibility.Hidden;
            tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.Visibility = Visibility.Hidden;
            cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.Visibility = Visibility.Visible;
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.Items.Count > 0)
            {
                cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.SelectedIndex = 0;
            }
            tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_UploadBandwidth.Text = "0";
            tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_DownloadBandwidth.Text = "0";
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Hands the reload to MainWindow, keyed by the bandwidth limiter radio button's name,
            // and only when the three QoS elements exist.
            if (MainWindow._child_Qos_AIQos != null && MainWindow.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS != null && 
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter != null)
            {
                MainWindow.API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter");
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Save_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow._child_Qos_AIQos != null && MainWindow.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS != null && 
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter != null)
            {
                // Same guard as Cancel, but keyed by the Save button's name, so MainWindow takes
                // the save path.
                MainWindow.API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Save");
            }
        }

        /// <summary>
        /// Puts the caret at the end of the text on focus, with nothing selected. If the sender is
        /// not a TextBox, the cast yields null and the exception is swallowed.
        /// </summary>
        private void tbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    (sender as TextBox).Select((sender as TextBox).Text.Length, 0);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Same caret move for a PasswordBox. Errors from the cast or the reflective call are
        /// swallowed here.
        /// </summary>
        private void pbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    PasswordBox pbx = sender as PasswordBox;
                    SetPbxSelect(pbx, pbx.Password.Length, 0);
                }
                catch
                {
                }
            }
        }
        private void SetPbxSelect(PasswordBox _pbx, int _startpos, int _length)
        {
            // PasswordBox exposes no public Select, so the non-public instance method is found by
            // reflection and called with start and length. If the method is missing, GetMethod
            // returns null and Invoke throws, which the caller's catch absorbs.
            _pbx.GetType().GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(_pbx, new object[] { _startpos, _length });
        }
        #endregion
    }
}
