/*
 * Code-behind for a network-tools panel that offers four tools: ping, traceroute, nslookup and
 * netstat. A method combo box shows one of four sub-panels and collapses the other three. Each
 * tool's button checks its inputs and then hands the work to the main window by passing the
 * button's name as a string key. A separate combo box picks which one of seven netstat result
 * blocks is visible. When a tool panel collapses, this control sets cancel flags on the main
 * window, so all shared state lives in the MainWindow reference given to the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_NetworkTools_Network_Child.xaml 的互動邏輯
    /// </summary>
    public partial class FENRAVIKRouter_NetworkTools_Network_Child : UserControl
    {
        /// <summary>
        /// Takes the owning main window, which every button handler and visibility handler in this
        /// control calls into.
        /// </summary>
        public FENRAVIKRouter_NetworkTools_Network_Child(NorraNor_MainWindow _MainWindow)
        {
            // Assigned before InitializeComponent so that any handler raised while the XAML loads,
            // and that reads MainWindow, already finds it set.
            MainWindow = _MainWindow;
            InitializeComponent();



        }

        /// <summary>
        /// The shared main window. Handlers read its cancel flags and call its validation, loading
        /// and message methods, so a null argument to the constructor would make those handlers
        /// throw NullReferenceException.
        /// </summary>
        public NorraNor_MainWindow MainWindow;

        /// <summary>
        /// Hover help: the info grid is shown while the pointer is over the info button and hidden
        /// again on leave.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Info_Network_MouseEnter(object sender, MouseEventArgs e)
        {
            // The null check keeps the handler from failing if the event arrives before the named
            // grid field has been connected.
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Info.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Uses Hidden rather than Collapsed, so the info grid keeps its layout space and the panel
        /// does not shift as the pointer moves in and out.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Info_Network_MouseLeave(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Info.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// This runs only when IsVisible changes, but it branches on Visibility. If a parent hides
        /// the grid, IsVisible turns false while Visibility stays Visible, so nothing is cancelled.
        /// </summary>
        private void Gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network != null)
            {
                // Only Collapsed does anything. Going Visible to Hidden fires this handler but
                // hits the empty Hidden case. A later Hidden to Collapsed change leaves IsVisible
                // false, so it raises no event and sets no flags.
                switch (gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network.Visibility)
                {
                    case Visibility.Visible:
                        break;
                    case Visibility.Hidden:
                        break;
                    case Visibility.Collapsed:
                        // Collapsing the whole network panel asks the main window to stop both a
                        // running ping and a running traceroute. This control only ever sets these
                        // flags to true.
                        MainWindow.bCancelPing = true;
                        MainWindow.bCancelTraceroute = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Same pattern as the outer panel, limited to ping: collapsing the ping sub-panel sets
        /// only the ping cancel flag.
        /// </summary>
        private void Gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Ping_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Ping != null)
            {

                switch (gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Ping.Visibility)
                {
                    case Visibility.Visible:
                        break;
                    case Visibility.Hidden:
                        break;
                    case Visibility.Collapsed:
                        // Reached when the method combo box switches away from ping, because that
                        // handler collapses the ping grid.
                        MainWindow.bCancelPing = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Traceroute counterpart. Collapsing the traceroute sub-panel sets only the traceroute
        /// cancel flag on the main window.
        /// </summary>
        private void Gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Traceroute_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Traceroute != null)
            {

                switch (gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Traceroute.Visibility)
                {
                    case Visibility.Visible:
                        break;
                    case Visibility.Hidden:
                        break;
                    case Visibility.Collapsed:
                        // For example, choosing nslookup while a traceroute runs collapses this
                        // grid, and the flag lands here.
                        MainWindow.bCancelTraceroute = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Maps the method combo index to one visible sub-panel: 0 is ping, 1 is traceroute, 2 is
        /// nslookup and 3 is netstat. Each branch writes all four visibilities, so no earlier state
        /// carries over.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Guards against the event firing while the XAML is still loading and the combo box
            // field is not yet assigned.
            if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method != null)
            {
                // With no items there is nothing to map. A SelectedIndex of -1, or any index above
                // 3, matches no branch, and the panels keep whatever visibility they had.
                if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method.Items.Count > 0)
                {
                    // Collapsing the other panels here is what triggers the traceroute
                    // IsVisibleChanged handler above when a traceroute panel was showing.
                    if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method.SelectedIndex == 0)
                    {
                        gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Ping.Visibility = Visibility.Visible;
                        gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Traceroute.Visibility = Visibility.Collapsed;
                        gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Nslookup.Visibility = Visibility.Collapsed;
                        gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Netstat.Visibility = Visibility.Collapsed;
                    }
                    else if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method.SelectedIndex == 1)
                    {
                        gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Ping.Visibility = Visibility.Collapsed;
                        gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Traceroute.Visibility = Visibility.Visible;
                        gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Nslookup.Visibility = Visibility.Collapsed;
                        gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Netstat.Visibility = Visibility.Collapsed;
                    }
                    else if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method.SelectedIndex == 2)
                    {
                        gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Ping.Visibility = Visibility.Collapsed;
                        gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Traceroute.Visibility = Visibility.Collapsed;
                        gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Nslookup.Visibility = Visibility.Visible;
                        gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Netstat.Visibility = Visibility.Collapsed;
                    }
                    else if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method.SelectedIndex == 3)
                    {
                        gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Ping.Visibility = Visibility.Collapsed;
                        gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Traceroute.Visibility = Visibility.Collapsed;
                        gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Nslookup.Visibility = Visibility.Collapsed;
                        gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Netstat.Visibility = Visibility.Visible;
                    }

                }
            }
        }

        // Initial
        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs when the data context changes. Selecting index 0 shows the ping panel through
            // SelectionChanged, but only if the index was not already 0, since an unchanged index
            // raises no event.
            if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method != null)
            {
                if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method.Items.Count > 0)
                {
                    cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method.SelectedIndex = 0;
                }

            }
        }

        /// <summary>
        /// Validates in a fixed order: IP address, then packet size, then count. Only the first
        /// failing check shows its message, and the query starts only if all three pass.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_Click(object sender, RoutedEventArgs e)
        {
            // IsIPAddress on the main window decides whether the target text is accepted; a
            // failure shows the IP message from the else branch at the bottom.
            if (MainWindow.IsIPAddress(tbx_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_IP.Text))
            {
                // The packet-size text is checked by IsNumerical with the limits 65500 and 1.
                if (MainWindow.IsNumerical(tbx_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_PKG.Text, 65500, 1))
                {
                    // The ping count is checked the same way with the limits 100 and 1.
                    if (MainWindow.IsNumerical(tbx_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_Num.Text, 100, 1))
                    {
                        // The string key is this button's own name. The main window starts the
                        // query from it, so renaming the button in XAML does not change this key.
                        MainWindow.API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_NetworkTools_Ping");
                    }
                    else
                    {
                        // FindResource throws if the key is missing from the resources. The "as
                        // string" cast gives null if the resource is not a string, and that null
                        // goes to InvalidMessageShow.
                        MainWindow.InvalidMessageShow(FindResource("STR_bt_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_Num") as string);
                    }
                }
                else
                {
                    MainWindow.InvalidMessageShow(FindResource("STR_bt_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_PKG") as string);
                }
            }
            else
            {
                MainWindow.InvalidMessageShow(FindResource("STR_bt_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_IP") as string);
            }
        }

        /// <summary>
        /// Traceroute only requires the target to be non-empty; no address format check is made
        /// here.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute_Click(object sender, RoutedEventArgs e)
        {
            // Only an exactly empty string fails. A target of a single space passes and is handed
            // to the main window as is.
            if (tbx_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute_Target.Text != "")
            {
                MainWindow.API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute");
            }
            else
            {
                MainWindow.InvalidMessageShow(FindResource("STR_bt_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute_Target") as string);
            }
        }

        /// <summary>
        /// Nslookup follows the same rule as traceroute: any non-empty option text starts the
        /// query.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Nslookup_Click(object sender, RoutedEventArgs e)
        {
            // Compared against the empty string only, so whitespace-only text passes here as well.
            if (tbx_PELRAVELRouter_MainPage_Content_NetworkTools_Nslookup_Option.Text != "")
            {
                MainWindow.API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_NetworkTools_Nslookup");
            }
            else
            {
                MainWindow.InvalidMessageShow(FindResource("STR_bt_PELRAVELRouter_MainPage_Content_NetworkTools_Nslookup_Option") as string);
            }
        }

        /// <summary>
        /// Netstat has no inputs to validate in this handler, so the click always starts the query.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Click(object sender, RoutedEventArgs e)
        {
            // Its option and rename combo boxes are not read here. Any use of them happens in the
            // main window, behind this key.
            MainWindow.API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat");
        }

        /// <summary>
        /// Maps the netstat option index 0 to 6 onto seven result text blocks in this order: All,
        /// TCP, UDP, RAW, UNIX, LISTEN, ROUTING. Exactly one is visible and the rest are collapsed.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Option_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Option != null)
            {
                if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Option.Items.Count > 0)
                {
                    // As with the method combo, an index of -1 or above 6 matches no branch and
                    // leaves the result blocks unchanged.
                    if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Option.SelectedIndex == 0)
                    {
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_All.Visibility = Visibility.Visible;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_TCP.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UDP.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_RAW.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UNIX.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_LISTEN.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_ROUTING.Visibility = Visibility.Collapsed;
                    }
                    else if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Option.SelectedIndex == 1)
                    {
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_All.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_TCP.Visibility = Visibility.Visible;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UDP.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_RAW.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UNIX.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_LISTEN.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_ROUTING.Visibility = Visibility.Collapsed;
                    }
                    else if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Option.SelectedIndex == 2)
                    {
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_All.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_TCP.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UDP.Visibility = Visibility.Visible;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_RAW.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UNIX.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_LISTEN.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_ROUTING.Visibility = Visibility.Collapsed;
                    }
                    else if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Option.SelectedIndex == 3)
                    {
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_All.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_TCP.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UDP.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_RAW.Visibility = Visibility.Visible;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UNIX.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_LISTEN.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_ROUTING.Visibility = Visibility.Collapsed;
                    }
                    else if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Option.SelectedIndex == 4)
                    {
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_All.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_TCP.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UDP.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_RAW.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UNIX.Visibility = Visibility.Visible;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_LISTEN.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_ROUTING.Visibility = Visibility.Collapsed;
                    }
                    else if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Option.SelectedIndex == 5)
                    {
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_All.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_TCP.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UDP.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_RAW.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UNIX.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_LISTEN.Visibility = Visibility.Visible;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_ROUTING.Visibility = Visibility.Collapsed;
                    }
                    else if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Option.SelectedIndex == 6)
                    {
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_All.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_TCP.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UDP.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_RAW.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_UNIX.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_LISTEN.Visibility = Visibility.Collapsed;
                        tb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_result_ROUTING.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        // Initial
        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Option_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Option != null)
            {
                if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Option.Items.Count > 0)
                {
                    // Defaults the netstat filter to index 0. If the index changes,
                    // SelectionChanged then shows only the All result block.
                    cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Option.SelectedIndex = 0;
                }

            }
        }

        // Initial
        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_ReName_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_ReName != null)
            {
                if (cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_ReName.Items.Count > 0)
                {
                    // Defaults the rename combo to its first item. Its SelectionChanged handler
                    // below is empty, so selecting here has no effect inside this control.
                    cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_ReName.SelectedIndex = 0;
                }

            }
        }

        /// <summary>
        /// Wired in XAML but does nothing. Changing the selection has no effect in this file.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_ReName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
        /// <summary>
        /// Shared focus handler for text boxes. It moves the caret to the end of the existing text
        /// with no selection, for example position 5 for "hello".
        /// </summary>
        private void tbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            // Any sender that is not a TextBox makes the "as" cast yield null. The catch below
            // then swallows the resulting NullReferenceException.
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
        /// PasswordBox counterpart of the text box handler. It places the caret after the last
        /// masked character.
        /// </summary>
        private void pbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    // A sender that is not a PasswordBox gives null here. The Password access then
                    // throws, and the empty catch below absorbs it.
                    PasswordBox _temp = (sender as PasswordBox);
                    // PasswordBox exposes no public Select method, so SetPbxSelect is used.
                    // Position Password.Length with length 0 puts the caret at the end.
                    SetPbxSelect(_temp, _temp.Password.Length, 0);
                }
                catch { }
            }
        }
        //另一種設置pbx.select方法
        private void SetPbxSelect(PasswordBox _pbx, int _startpos, int _length)
        {
            // Looks up a non-public instance method named Select by reflection and invokes it with
            // a start position and a length. If the lookup returns null, Invoke throws; that is
            // caught only because the caller wraps this call in try.
            _pbx.GetType().GetMethod("Select",
               System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(_pbx, new object[] { _startpos, _length });
        }
    }
}
