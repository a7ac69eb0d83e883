/*
 * Drives a popup for editing traditional QoS settings: upload and download bandwidth, the
 * percentage split across high, medium and low priority, and a list of per-client priority rows.
 * Digit-only text boxes feed TextChanged handlers that keep per-tier bandwidth labels current,
 * while Add and Delete keep the client rows stacked in a grid at fixed 105-unit steps. Save,
 * Cancel and Close check what they need and then hand control to the owning main window through
 * API_Query_Loading with a string key; this control never talks to the router itself. A single
 * marquee timer and a custom caret Border are shared state reused by whichever TextBlock or
 * TextBox is active at the moment.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Threading;
using System.Reflection;
using CS_CommonAPI;
using static CS_CommonAPI.CommonAPI;
using System.Runtime.CompilerServices;
using System.Windows.Controls.Primitives;
using System.Web.Script.Serialization;
using Windows.System;

namespace NorraNor
{
    public partial class FENRAVIKRouter_TraditonalQos_Setting_Popup : UserControl
    {
        /// <summary>
        /// Owning window, injected through the constructor; every save, cancel, close, validation
        /// message, client lookup and deletion list goes through it.
        /// </summary>
        public NorraNor_MainWindow MainWindow;
        /// <summary>
        /// One timer shared by all marquee TextBlocks; being a DispatcherTimer, its Tick runs on
        /// the UI thread, so it may write TextBlock.Text directly.
        /// </summary>
        DispatcherTimer readDataTimer = new DispatcherTimer();

        /// <summary>
        /// The window must be assigned before InitializeComponent so that any handler raised while
        /// the XAML loads can already reach MainWindow.
        /// </summary>
        public FENRAVIKRouter_TraditonalQos_Setting_Popup(NorraNor_MainWindow _MainWindow)
        {
            MainWindow = _MainWindow;
            InitializeComponent();
        }

        /// <summary>
        /// Shows the info panel while the pointer is over the info button, and the MouseLeave
        /// handler below collapses it again; the null check covers events raised before the named
        /// element exists.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Info.Visibility = Visibility.Visible;
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Info.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Cancel does not hide the popup here; it only asks the main window to run the query
        /// registered under the given key and leaves the rest to that query.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_TraditionalQos_Setting_Popup != null)
            {
                MainWindow.API_Query_Loading("ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS_Check");
            }
        }

        /// <summary>
        /// Validates the form before asking the main window to save. Zero bandwidth is rejected
        /// only while the enable box is ticked, and the three percentages must total exactly 100 in
        /// non-increasing order. For example 50/30/20 saves, 30/50/20 fails because high is less
        /// than medium, and 50/20/30 fails because medium is less than low.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Save_Click(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_TraditionalQos_Setting_Popup != null)
            {
                // Convert.ToInt32 parses the raw box text; the TextChanged handlers put "0" back
                // into an emptied box, which is what lets these boxes be parsed here.
                Int32 upload = Convert.ToInt32(tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_UploadBandwidth.Text);
                Int32 download = Convert.ToInt32(tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_DownloadBandwidth.Text);

                Int32 high = Convert.ToInt32(tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_High_percentage.Text);
                Int32 medium = Convert.ToInt32(tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Medium_percentage.Text);
                Int32 low = Convert.ToInt32(tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Low_percentage.Text);

                // Upload and download are checked separately but show the same message, and both
                // checks are skipped when QoS is turned off, so a zero bandwidth can be saved in
                // the off state.
                if (upload == 0)
                {
                    if (ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_On.IsChecked.Value)
                    {
                        MainWindow.InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MSG_TraditionalQos_Bandwidth_null").ToString(), 0);
                        return;
                    }
                }
                if (download == 0)
                {
                    if (ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_On.IsChecked.Value)
                    {
                        MainWindow.InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MSG_TraditionalQos_Bandwidth_null").ToString(), 0);
                        return;
                    }
                }
                // A wrong total and a wrong order show the same reserve message, so the user is
                // not told which of the two rules failed.
                if ((high + medium + low) != 100)
                {
                    MainWindow.InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Reserve").ToString());
                    return;
                }
                if ((high + medium + low) == 100 && high < medium)
                {
                    MainWindow.InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Reserve").ToString());
                    return;
                }
                // Reaching the else branch means every check above has passed; the save itself is
                // carried out by whatever the main window binds to this key.
                if ((high + medium + low) == 100 && medium < low)
                {
                    MainWindow.InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Reserve").ToString());
                    return;
                }
                else
                {
                    //save
                    MainWindow.API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Save");
                }
            }
        }

        /// <summary>
        /// Opens a fixed web address with Windows.System.Launcher; any exception from the launch is
        /// caught and dropped, so a failure shows nothing to the user.
        /// </summary>
        private async void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Link_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                await Launcher.LaunchUriAsync(new Uri("https://speedtest.net"));
            }
            catch
            {
            }
            
        }
        /// <summary>
        /// Adds a row for the client chosen in the combo box, as long as a client is selected. The
        /// combo box position is mapped to the entry at the same position of
        /// MainWindow.dConnectedClientList, so the combo items must be listed in the same order
        /// that the dictionary enumerates.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Add_Click(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent != null && cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ClientName.SelectedIndex >= 0)
            {
                for (int i = 0; i < gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Count; i++)
                {
                    // Rejects duplicates by comparing MAC strings without regard to case, so
                    // "AA:BB" and "aa:bb" count as the same client and no row is added.
                    if (String.Compare(((FENRAVIKRouter_TraditionalQoS_Child)gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children[i]).getMac(), MainWindow.dConnectedClientList.ElementAt(cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ClientName.SelectedIndex).Value.mac, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        MainWindow.InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MSG_TraditionalQoS_Add_Error").ToString(), 0);
                        return;
                    }
                }

                FENRAVIKRouter_TraditionalQoS_Child child = new FENRAVIKRouter_TraditionalQoS_Child(MainWindow);

                // A row's index is its position in the grid's Children; Delete relies on this to
                // call RemoveAt, so the index must match the child's real position at all times.
                child.index = gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Count;
                // Rows sit in one grid and are placed only by their top margin, each 105 units
                // below the one before; the row at index 2 gets a top margin of 210.
                child.Margin = new Thickness(0, 105 * gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Count, 0, 0);
                // Flag 1 marks a row created by this Add handler. Delete uses it to skip recording
                // that row's MAC in the main window's deletion list.
                child.flag = 1;
                // The third argument is the priority combo's SelectedIndex, which is passed as a
                // number and not as the item text.
                child.setValue(MainWindow.dConnectedClientList.ElementAt(cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ClientName.SelectedIndex).Value.mac, MainWindow.dConnectedClientList.ElementAt(cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ClientName.SelectedIndex).Value.name, cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Priority.SelectedIndex);

                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Add(child);
                // The grid height is set by hand to count × 105, for example 315 for three rows,
                // so that the enclosing ScrollViewer has the full height to scroll through before
                // it jumps to the new last row.
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Height = 105 * gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Count;
                sv_PELRAVELRouter_MainPage_Content_QoS_TraditionalQoS_Parent.ScrollToBottom();
            }
        }
        /// <summary>
        /// Public so that a child row can call it with itself as sender; the sender must therefore
        /// be a FENRAVIKRouter_TraditionalQoS_Child, or the casts throw.
        /// </summary>
        public void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Delete_Click(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent != null)
            {
                int index = ((FENRAVIKRouter_TraditionalQoS_Child)sender).index;

                // Only rows that did not come from Add have their MAC queued in
                // MainWindow.TraditionalQoS_Child_Delete_mac, which the main window keeps after
                // this popup's rows are gone.
                if (((FENRAVIKRouter_TraditionalQoS_Child)sender).flag != 1)
                {
                    MainWindow.TraditionalQoS_Child_Delete_mac.Add(((FENRAVIKRouter_TraditionalQoS_Child)sender).getMac());
                }

                // Removes the row by the index it stored, which is valid only because every Add
                // and Delete keeps the indices dense and in order.
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.RemoveAt(index);

                // Reindexes and moves up every remaining row so that indices stay 0..n-1 with no
                // gaps. Deleting index 1 of three rows moves the old index 2 to index 1 with a top
                // margin of 105, and the height falls to 210.
                index = 0;
                foreach (FENRAVIKRouter_TraditionalQoS_Child child in gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children)
                {
                    child.index = index;
                    child.Margin = new Thickness(0, 105 * index, 0, 0);
                    index++;
                }
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Height = 105 * gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_parent.Children.Count;
            }
        }
        /// <summary>
        /// Selects the first priority whenever the combo's DataContext changes, so that Add never
        /// reads a SelectedIndex of -1 for the priority; an empty combo is left as it is.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Priority_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Priority != null)
            {
                if (cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Priority.Items.Count > 0)
                {
                    cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Priority.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Closing needs three steps in this order: collapse this popup, ask the main UI through
        /// DataCenter to hide the shared mask behind popups, then have the main window run the
        /// query for its GameBoost submenu key.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_TraditionalQos_Setting_Popup_Close_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_MainPage_Content_TraditionalQos_Setting_Popup.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

            MainWindow.API_Query_Loading("ch_PELRAVELRouter_MainPage_Sub_Menu_GameBoost");
        }
        #region Textbox_PreviewTextInput  && textBox_PreviewExecuted
        /// <summary>
        /// Keystroke filter that keeps the numeric boxes digit-only and stops a leading zero. Input
        /// longer than one character or outside '0'..'9' is blocked. Enter ("\r") moves focus to
        /// the previous control, and any other rejected character is also stripped from text
        /// already in the box.
        /// </summary>
        private void textBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text != "")
            {
                // Length is tested first, so char.Parse only ever sees a single character and
                // cannot throw on longer input.
                if (e.Text.Length > 1 || char.Parse(e.Text) < '0' || char.Parse(e.Text) > '9')
                {
                    e.Handled = true;

                    TextBox tbox_TBoxBuffer = sender as TextBox;
                    // 在 Textbox 内 Enter Key
                    if (e.Text == "\r")
                    {
                        tbox_TBoxBuffer.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    }
                    else
                    {
                        tbox_TBoxBuffer.Text = tbox_TBoxBuffer.Text.Replace(e.Text, "");
                    }
                    return;
                }
            }

            TextBox tbox_TBoxBuffer1 = sender as TextBox;
            // A box that holds just "0" is replaced by the typed digit rather than appended to, so
            // typing 5 into "0" gives "5" and not "05". The caret then goes to the end because the
            // text was set by code.
            if (tbox_TBoxBuffer1.Text == "0")
            {
                e.Handled = true;
                tbox_TBoxBuffer1.Text = e.Text;
                tbox_TBoxBuffer1.SelectionStart = tbox_TBoxBuffer1.Text.Length;
            }

        }
        /// <summary>
        /// Blocks Paste on these boxes, because pasted text does not pass through the keystroke
        /// filter above and could bring in non-digits.
        /// </summary>
        private void textBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }
        #endregion
        #region TextBox_TextChanged
        /// <summary>
        /// Recomputes each tier's upload share as bandwidth × percent / 100 and adds a space and
        /// the localized unit; 200 with a high of 40 shows "80" plus the unit. A tier label is
        /// skipped while its percentage box is empty.
        /// </summary>
        private void Tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_UploadBandwidth_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // An emptied box is reset to "0". Setting Text raises TextChanged again, and that
                // second pass computes every share from zero.
                if (!string.IsNullOrEmpty(((TextBox)sender).Text) && ((TextBox)sender).Text != "")
                {
                    if (tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_High_percentage.Text != "")
                    {
                        // Any parse failure lands in the empty catch below, so a label keeps its
                        // last value instead of showing an error.
                        tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_High_UploadBandwidth.Text = (Convert.ToDouble(((TextBox)sender).Text) * (Convert.ToDouble(tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_High_percentage.Text) / 100.0)).ToString() + " " + this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_BandwidthUnit").ToString();
                    }
                    if (tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Medium_percentage.Text != "")
                    {
                        tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Medium_UploadBandwidth.Text = (Convert.ToDouble(((TextBox)sender).Text) * (Convert.ToDouble(tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Medium_percentage.Text) / 100.0)).ToString() + " " + this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_BandwidthUnit").ToString();
                    }
                    if (tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Low_percentage.Text != "")
                    {
                        tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Low_UploadBandwidth.Text = (Convert.ToDouble(((TextBox)sender).Text) * (Convert.ToDouble(tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Low_percentage.Text) / 100.0)).ToString() + " " + this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_BandwidthUnit").ToString();
                    }
                }
                else
                {
                    ((TextBox)sender).Text = "0";
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Does the same as the upload handler, but writes the three download-share labels from the
        /// download bandwidth box.
        /// </summary>
        private void Tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_DownloadBandwidth_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(((TextBox)sender).Text) && ((TextBox)sender).Text != "")
                {
                    if (tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_High_percentage.Text != "")
                    {
                        tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_High_DownloadBandwidth.Text = (Convert.ToDouble(((TextBox)sender).Text) * (Convert.ToDouble(tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_High_percentage.Text) / 100.0)).ToString() + " " + this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_BandwidthUnit").ToString();
                    }
                    if (tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Medium_percentage.Text != "")
                    {
                        tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Medium_DownloadBandwidth.Text = (Convert.ToDouble(((TextBox)sender).Text) * (Convert.ToDouble(tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Medium_percentage.Text) / 100.0)).ToString() + " " + this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_BandwidthUnit").ToString();
                    }
                    if (tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Low_percentage.Text != "")
                    {
                        tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Low_DownloadBandwidth.Text = (Convert.ToDouble(((TextBox)sender).Text) * (Convert.ToDouble(tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Low_percentage.Text) / 100.0)).ToString() + " " + this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_BandwidthUnit").ToString();
                    }
                }
                else
                {
                    ((TextBox)sender).Text = "0";
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Changing one tier's percentage updates only that tier's upload and download labels, each
        /// skipped while its bandwidth box is empty; the medium and low handlers below follow the
        /// same pattern.
        /// </summary>
        private void Tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_High_percentage_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(((TextBox)sender).Text) && ((TextBox)sender).Text != "")
                {
                    if (tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_UploadBandwidth.Text != "")
                    {
                        tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_High_UploadBandwidth.Text = (Convert.ToDouble(tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_UploadBandwidth.Text) * (Convert.ToDouble(((TextBox)sender).Text) / 100.0)).ToString() + " " + this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_BandwidthUnit").ToString();
                    }
                    if (tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_DownloadBandwidth.Text != "")
                    {
                        tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_High_DownloadBandwidth.Text = (Convert.ToDouble(tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_DownloadBandwidth.Text) * (Convert.ToDouble(((TextBox)sender).Text) / 100.0)).ToString() + " " + this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_BandwidthUnit").ToString();
                    }
                }
                else
                {
                    ((TextBox)sender).Text = "0";
                }
            }
            catch (Exception) { }
        }
        private void Tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Medium_percentage_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(((TextBox)sender).Text) && ((TextBox)sender).Text != "")
                {
                    if (tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_UploadBandwidth.Text != "")
                    {
                        tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Medium_UploadBandwidth.Text = (Convert.ToDouble(tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_UploadBandwidth.Text) * (Convert.ToDouble(((TextBox)sender).Text) / 100.0)).ToString() + " " + this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_BandwidthUnit").ToString();
                    }
                    if (tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_DownloadBandwidth.Text != "")
                    {
                        tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Medium_DownloadBandwidth.Text = (Convert.ToDouble(tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_DownloadBandwidth.Text) * (Convert.ToDouble(((TextBox)sender).Text) / 100.0)).ToString() + " " + this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_BandwidthUnit").ToString();
                    }
                }
                else
                {
                    ((TextBox)sender).Text = "0";
                }
            }
            catch (Exception) { }
        }
        private void Tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Low_percentage_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(((TextBox)sender).Text) && ((TextBox)sender).Text != "")
                {
                    if (tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_UploadBandwidth.Text != "")
                    {
                        tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Low_UploadBandwidth.Text = (Convert.ToDouble(tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_UploadBandwidth.Text) * (Convert.ToDouble(((TextBox)sender).Text) / 100.0)).ToString() + " " + this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_BandwidthUnit").ToString();
                    }
                    if (tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_DownloadBandwidth.Text != "")
                    {
                        tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Low_DownloadBandwidth.Text = (Convert.ToDouble(tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_DownloadBandwidth.Text) * (Convert.ToDouble(((TextBox)sender).Text) / 100.0)).ToString() + " " + this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_BandwidthUnit").ToString();
                    }
                }
                else
                {
                    ((TextBox)sender).Text = "0";
                }
            }
            catch (Exception) { }
        }
        #endregion

        #region enable height
        /// <summary>
        /// Moves the enable caption according to its rendered height. At 120 or more it sits at the
        /// top, and below that it is pushed down 29 units; a height of 0, before layout, leaves the
        /// margin unchanged.
        /// </summary>
        private void tb_STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Enable_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender != null)
            {
                TextBlock tb_Buffer = sender as TextBlock;

                if (tb_Buffer.ActualHeight >= 120)
                {
                    tb_Buffer.Margin = new Thickness(350, 0, 0, 0);
                }
                else if (tb_Buffer.ActualHeight > 0 && tb_Buffer.ActualHeight < 120)
                {
                    tb_Buffer.Margin = new Thickness(350, 29, 0, 0);
                }
            }
        }
        #endregion

        #region Marquee
        /// <summary>
        /// Marquee state shared by the enter and leave handlers: the TextBlock being scrolled, its
        /// original text to restore, and the text as rotated so far.
        /// </summary>
        private TextBlock _tbTarget;
        string tborig;
        string tbMarquee;

        /// <summary>
        /// Members without a value are numbered 0 through 4 in order, while TwoLine and Other are
        /// pinned to 98 and 99.
        /// </summary>
        public enum MsgStatus
        {
            None,
            Invalid,
            Blank,
            ValueMustOver,
            CountMax,
            TwoLine = 98,
            Other = 99,
        }
        /// <summary>
        /// Each tick moves the first character to the end, so "abcd" becomes "bcda" and then
        /// "cdab". The full text cycles once every Length ticks, which is about 1.8 seconds for 10
        /// characters at 180 ms per tick.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            string stmp = tbMarquee.Substring(0, 1);
            tbMarquee = tbMarquee.Substring(1, tbMarquee.Length - 1) + stmp;
            _tbTarget.Text = tbMarquee;

        }
        /// <summary>
        /// Starts scrolling only for TextBlocks at least 500 units wide; narrower ones are left
        /// still, and _tbTarget then points at them without any scrolling.
        /// </summary>
        private void tb_Marquee_MouseEnter(object sender, MouseEventArgs e)
        {
            if (sender != null)
            {
                _tbTarget = sender as TextBlock;

                if (_tbTarget.ActualWidth >= 500)
                {
                    tbMarquee = _tbTarget.Text;
                    tborig = _tbTarget.Text;

                    // Removing the handler before adding it keeps exactly one Tick subscription,
                    // so entering again does not make the text rotate faster.
                    readDataTimer.Tick -= new EventHandler(timer1_Tick);
                    readDataTimer.Tick += new EventHandler(timer1_Tick);
                    readDataTimer.Interval = new TimeSpan(0, 0, 0, 0, 180);
                    readDataTimer.Start();
                }

            }
        }

        /// <summary>
        /// Stops the shared timer, restores the saved text and clears the target, so the next
        /// MouseEnter starts again from the original string.
        /// </summary>
        private void tb_Marquee_MouseLeave(object sender, MouseEventArgs e)
        {
            if (sender != null)
            {
                if (_tbTarget.ActualWidth >= 500)
                {
                    readDataTimer.Stop();
                    if (_tbTarget != null)
                    {
                        _tbTarget.Text = tborig;
                    }

                    tbMarquee = tborig;
                    _tbTarget = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// Places the caret after the last character with nothing selected, so the focused box is
        /// ready to append.
        /// </summary>
        private void tbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    (sender as TextBox).Select((sender as TextBox).Text.Length, 0);
                }
                catch { }
            }
        }

        /// <summary>
        /// Does for a PasswordBox what the TextBox handler above does, putting the caret at the end
        /// of the password.
        /// </summary>
        private void pbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    PasswordBox pbx_Buffer = sender as PasswordBox;

                    SetPbxSelect(pbx_Buffer, pbx_Buffer.Password.Length, 0);
                }
                catch { }
            }
        }

        /// <summary>
        /// The Select method is looked up with BindingFlags.NonPublic and invoked by reflection
        /// with (start, length); any exception it raises reaches the caller's empty catch.
        /// </summary>
        private void SetPbxSelect(PasswordBox _pbx, int _startpos, int _length)
        {
            _pbx.GetType().GetMethod("Select", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_pbx, new object[] { _startpos, _length });
        }

        #region Caret
        /// <summary>
        /// A custom caret Border is drawn over the form in place of the TextBox's own caret; these
        /// fields hold its last computed rectangle, its position and the Border chosen for the
        /// platform theme.
        /// </summary>
        private Rect Rect_Caret;
        private Point Point_Caret;
        private Border Border_Caret;
        public void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Returns at once until TextBox_GotFocus has chosen a Border, so selection changes before
        /// the first focus do nothing.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            if (TextBoxBuffer == null || Border_Caret == null)
                return;

            try
            {
                // The rectangle is relative to the TextBox. A box that has not been laid out yet
                // yields infinite coordinates, which the next check skips.
                Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

                if (!Double.IsInfinity(Rect_Caret.X) && !Double.IsInfinity(Rect_Caret.Y))
                {
                    // The Border is only made visible while GetTextBoxFocus is set, so selection
                    // events that arrive after LostFocus cannot show it again.
                    if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                        Border_Caret.Visibility = System.Windows.Visibility.Visible;

                    // Converts the TextBox origin into the coordinates of the parent grid that
                    // hosts the Border, then adds the character offset within the box.
                    Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), gr_PELRAVELRouter_MainPage_Content_QoS_TraditionalQoS_Parent);

                    // The Border is 8 shorter than the character rectangle and starts 4 lower, so
                    // it is trimmed by 4 at top and bottom; a 30-high rectangle gives a 22-high
                    // caret.
                    Border_Caret.Height = Rect_Caret.Height - 8;
                    Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
                    TextBoxBuffer.Focus();
                }
            }
            catch (Exception e)
            {
                Log.LibLogWriter("Qos CaretPos:" + e.StackTrace, false);
            }
        }

        /// <summary>
        /// True between TextBox_GotFocus and TextBox_LostFocus; ChangeCaretPos reads it before it
        /// shows the Border.
        /// </summary>
        bool GetTextBoxFocus;

        /// <summary>
        /// The flag must be set before ChangeCaretPos runs, or the Border would be positioned but
        /// left hidden.
        /// </summary>
        public void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;

            try
            {
                // Picks the white Border for UI_Platform 1, 3, 6, 8 and 11 and the black one for
                // 2, 4, 5, 7, 9 and 10; any other value also gets black.
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 6)
                    Border_Caret = Border_Caret_white;
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 4 || DataCenter.PlatformInfo.UI_Platform == 5)
                    Border_Caret = Border_Caret_black;
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                    Border_Caret = Border_Caret_black;
                else if (DataCenter.PlatformInfo.UI_Platform == 8)
                    Border_Caret = Border_Caret_white;
                else if (DataCenter.PlatformInfo.UI_Platform == 9)
                    Border_Caret = Border_Caret_black;
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                    Border_Caret = Border_Caret_black;
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                    Border_Caret = Border_Caret_white;
                else
                    Border_Caret = Border_Caret_black;

                ChangeCaretPos(sender as TextBox);
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(ex.StackTrace, false);
            }
        }

        /// <summary>
        /// Clears the focus flag and hides the Border. Unlike the other handlers, this one logs an
        /// exception and then rethrows it.
        /// </summary>
        public void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    GetTextBoxFocus = false;

                    Border_Caret.Visibility = System.Windows.Visibility.Collapsed;
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.StackTrace, false);
                    throw;
                }
            }
        }
        #endregion

        #region Scorllviewer

        /// <summary>
        /// Passes mouse-wheel events to the main window's handler, so scrolling over this popup
        /// goes through the main window's logic and not straight to this ScrollViewer alone.
        /// </summary>
        private void sv_TQosSetting_popup_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            MainWindow.SV_Main_PreviewMouseWheel(sender, e);
        }
        #endregion
    }
}
