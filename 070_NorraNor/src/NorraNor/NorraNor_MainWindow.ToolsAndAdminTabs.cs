/*
 * Switches the visible sub-panels of the Network Tools and Administration tabs. Each radio Checked
 * handler sets one grid Visible and its siblings Collapsed, and all of them except the Network
 * radio then pass the radio's name to API_Query_Loading. Visibility-change handlers on two network
 * tools grids set the shared bCancelPing and bCancelTraceroute flags when their grid is collapsed.
 * A pair of mouse handlers shows the SystemLog help grid only while its info button is hovered.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace NorraNor
{
    public partial class NorraNor_MainWindow : UserControl
    {
        #region 3.Network Tools Event

        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Checked(object sender, RoutedEventArgs e)
        {
            // Both child views are required because the handler writes to each; the Network panel
            // is shown and Wireless collapsed, and unlike the Wireless radio no request is sent.
            if ((_child_NetworkTools_Networks != null) && (_child_NetworkTools_Wireless != null))
            {
                _child_NetworkTools_Networks.gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network.Visibility = System.Windows.Visibility.Visible;
                _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless_Checked(object sender, RoutedEventArgs e)
        {
            if ((_child_NetworkTools_Networks != null) && (_child_NetworkTools_Wireless != null))
            {
                _child_NetworkTools_Networks.gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network.Visibility = System.Windows.Visibility.Collapsed;
                _child_NetworkTools_Wireless.gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless.Visibility = System.Windows.Visibility.Visible;
                // The request is sent after the panels are swapped, so the Wireless panel is
                // already visible when API_Query_Loading runs.
                API_Query_Loading(nameof(rb_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Wireless));
            }

        }

        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Info_Network_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Info_Network_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void Gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // IsVisibleChanged fires when IsVisible changes, but the test reads this grid's own
            // Visibility; only when that is Collapsed are both cancel flags set. Becoming hidden
            // through an ancestor, or via Hidden, leaves the flags as they were.
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools != null)
            {
                if (gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools.Visibility == System.Windows.Visibility.Collapsed)
                {
                    bCancelPing = true;
                    // Becoming visible again does not clear either flag; they stay true until some
                    // other code resets them.
                    bCancelTraceroute = true;
                }
            }
        }

        private void Gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_child_NetworkTools_Networks != null)
            {
                // Same rule for the Network sub-panel. For example, checking the Wireless radio
                // collapses this grid, which raises this handler and sets both cancel flags.
                if (_child_NetworkTools_Networks.gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network.Visibility == System.Windows.Visibility.Collapsed)
                {
                    bCancelPing = true;
                    bCancelTraceroute = true;
                }
            }
        }

        private void Gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Ping_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void Gr_PELRAVELRouter_MainPage_Content_Advenced_NetworkTools_Network_Traceroute_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Ping_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Traceroute_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Nslookup_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Click(object sender, RoutedEventArgs e)
        {
            // Netstat sends its button's identifier without checking any child view.
            API_Query_Loading(nameof(bt_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat));
        }

        private void Bt_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Refesh_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Method_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Option_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_Option_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_ReName_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Netstat_ReName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_NetworkTools_Wireless_Band_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion
        #region 4.Administration OpMode Event

        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_Checked(object sender, RoutedEventArgs e)
        {
            // All four Administration child views must exist because each of their grids is
            // written; afterwards exactly one grid, OpMode, is Visible.
            if ((_child_Administration_OpMode != null) &&
                (_child_Administration_SysManagement != null) &&
                (_child_Administration_RestoreDef != null) &&
                (_child_Administration_SystemLog != null))
            {
                this._child_Administration_OpMode.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode.Visibility = System.Windows.Visibility.Visible;
                this._child_Administration_SysManagement.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement.Visibility = System.Windows.Visibility.Collapsed;
                this._child_Administration_RestoreDef.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef.Visibility = System.Windows.Visibility.Collapsed;
                this._child_Administration_SystemLog.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog.Visibility = System.Windows.Visibility.Collapsed;
                // The request is sent only after the other three grids are collapsed, keying it by
                // the OpMode radio's name.
                API_Query_Loading(nameof(rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode));
            }

        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_OpMode_Info_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_OpMode_Info_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_RouterMode_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_APMode_Checked(object sender, RoutedEventArgs e)
        {

        }
        #endregion
        #region 5.Administration SysManagement Event

        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement_Checked(object sender, RoutedEventArgs e)
        {
            // Same four-way switch with SysManagement as the visible grid, then a request keyed by
            // its radio's name.
            if ((_child_Administration_OpMode != null) &&
                (_child_Administration_SysManagement != null) &&
                (_child_Administration_RestoreDef != null) &&
                (_child_Administration_SystemLog != null))
            {
                this._child_Administration_OpMode.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode.Visibility = System.Windows.Visibility.Collapsed;
                this._child_Administration_SysManagement.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement.Visibility = System.Windows.Visibility.Visible;
                this._child_Administration_RestoreDef.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef.Visibility = System.Windows.Visibility.Collapsed;
                this._child_Administration_SystemLog.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog.Visibility = System.Windows.Visibility.Collapsed;
                API_Query_Loading(nameof(rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement));
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Info_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Info_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Checked(object sender, RoutedEventArgs e)
        {
            // The null-conditional also requires the SystemLog child's grid itself to be non-null,
            // a stricter check than the OpMode and SysManagement handlers make.
            if ((_child_Administration_OpMode != null) &&
                (_child_Administration_SysManagement != null) &&
                (_child_Administration_RestoreDef != null) &&
                (_child_Administration_SystemLog?.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog != null))
            {
                this._child_Administration_OpMode.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode.Visibility = System.Windows.Visibility.Collapsed;
                this._child_Administration_SysManagement.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement.Visibility = System.Windows.Visibility.Collapsed;
                this._child_Administration_RestoreDef.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef.Visibility = System.Windows.Visibility.Visible;
                this._child_Administration_SystemLog.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog.Visibility = System.Windows.Visibility.Collapsed;
                API_Query_Loading(nameof(rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef));
            }
        }

        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Checked(object sender, RoutedEventArgs e)
        {
            // Same stricter guard; here SystemLog is the one grid left visible before its radio's
            // name is sent.
            if ((_child_Administration_OpMode != null) &&
                (_child_Administration_SysManagement != null) &&
                (_child_Administration_RestoreDef != null) &&
                (_child_Administration_SystemLog?.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog != null))
            {
                this._child_Administration_OpMode.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode.Visibility = System.Windows.Visibility.Collapsed;
                this._child_Administration_SysManagement.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement.Visibility = System.Windows.Visibility.Collapsed;
                this._child_Administration_RestoreDef.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef.Visibility = System.Windows.Visibility.Collapsed;
                this._child_Administration_SystemLog.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog.Visibility = System.Windows.Visibility.Visible;
                API_Query_Loading(nameof(rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog));
            }
        }
        #endregion
        #region 6.Administration RestoreDef Event

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Info_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Info_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        #endregion
        #region 7.Administration SystemLog Event

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            // The SystemLog info grid is shown while the pointer is over its info button, and the
            // MouseLeave handler below collapses it again.
            if (this._child_Administration_SystemLog.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Info != null)
            {
                this._child_Administration_SystemLog.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Info.Visibility = System.Windows.Visibility.Visible;

            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this._child_Administration_SystemLog.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Info != null)
            {
                this._child_Administration_SystemLog.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Info.Visibility = System.Windows.Visibility.Collapsed;

            }
        }
        #endregion
    }
}
