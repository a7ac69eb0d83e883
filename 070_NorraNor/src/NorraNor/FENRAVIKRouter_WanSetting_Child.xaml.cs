/*
 * Code-behind for a WPF panel of WAN connection settings that shows or hides input groups as combo
 * box choices change and fills MAC address boxes on request. The owning window is passed into the
 * constructor and kept in MainWindow. The handlers use it to reach the main page's WAN type combo
 * box and its GetMACAddressByHostIp helper. For PPPoE, L2TP and PPTP, each mode combo has two
 * handlers: a SelectionChanged handler that maps index 0 to Collapsed and index 1 to Visible, and
 * a DataContextChanged handler that sends the combo back to index 0. Text boxes and password boxes
 * share GotFocus handlers that put the caret after the last character.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_WanSetting_Child.xaml 的互動邏輯
    /// </summary>
    public partial class FENRAVIKRouter_WanSetting_Child : UserControl
    {
        /// <summary>
        /// Holds the window given to the constructor; the WAN type reset and every MAC copy button
        /// read it, so it must be set before those events fire.
        /// </summary>
        public NorraNor_MainWindow MainWindow = null;
        public FENRAVIKRouter_WanSetting_Child(NorraNor_MainWindow _MainWindow)
        {
            // Assigned before InitializeComponent so that any handler raised while the XAML is
            // loading already finds the owning window.
            MainWindow = _MainWindow;
            InitializeComponent();
        }

        /// <summary>
        /// 如果 WAN Type 改變了，需要 Reset Combo Box 所有選項為預設值。
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Resets the main window's WAN type combo to its first entry only when that combo
            // exists and holds at least one item; otherwise nothing happens. If the index actually
            // changes, that combo raises its own SelectionChanged.
            if (MainWindow.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type != null)
            { if (MainWindow.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.Items.Count > 0) { MainWindow.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex = 0; } }
        }

        #region <-- 讀取 PC 的 Host IP Address 相關事件。 -->

        /// <summary>
        /// Replaces whatever is in the static MAC box with the string returned by
        /// GetMACAddressByHostIp; the text is overwritten, not appended.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MAC_copy_Click(object sender, RoutedEventArgs e) { tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MAC.Text = MainWindow.GetMACAddressByHostIp(); }

        /// <summary>
        /// Same as the static copy button, but for the DHCP MAC box.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MAC_copy_Click(object sender, RoutedEventArgs e) { tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MAC.Text = MainWindow.GetMACAddressByHostIp(); }

        #endregion

        #region <-- PPPOE --> 
        /// <summary>
        /// Shows the PPPoE IP group only for the second address mode entry. Example: picking index
        /// 1 sets it Visible, and going back to index 0 collapses it. Any other index, including -1
        /// when the selection is cleared, leaves the group as it was.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_AddressMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The null check covers the event firing while InitializeComponent is still assigning
            // named fields.
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_AddressMode != null)
            {
                if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_AddressMode.Items.Count > 0)
                {
                    if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_AddressMode.SelectedIndex == 0) { gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_IP.Visibility = Visibility.Collapsed; }
                    else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_AddressMode.SelectedIndex == 1) { gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_IP.Visibility = Visibility.Visible; }
                }
            }
        }

        /// <summary>
        /// Returns the PPPoE address mode to its first entry. If the index moves from 1 to 0, the
        /// handler above then collapses the IP group. If the index is already 0, no selection event
        /// fires and visibility is untouched.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_AddressMode_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_AddressMode != null)
            { if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_AddressMode.Items.Count > 0) { cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_AddressMode.SelectedIndex = 0; } }
        }

        /// <summary>
        /// Same index rule as the address mode handler, applied to the PPPoE on-demand group: index
        /// 0 hides it, index 1 shows it, and other indexes change nothing.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode != null)
            {
                if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode.Items.Count > 0)
                {
                    if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode.SelectedIndex == 0) { gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OnDemand.Visibility = Visibility.Collapsed; }
                    else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode.SelectedIndex == 1) { gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OnDemand.Visibility = Visibility.Visible; }
                }
            }
        }

        /// <summary>
        /// Resets the operation mode to its first entry, which hides the on-demand group through
        /// the SelectionChanged handler when the index changes.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode != null)
            { if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode.Items.Count > 0) { cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode.SelectedIndex = 0; } }
        }

        /// <summary>
        /// Fills the PPPoE MAC box from the main window helper, overwriting its text.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_MAC_copy_Click(object sender, RoutedEventArgs e) { tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_MAC.Text = MainWindow.GetMACAddressByHostIp(); }
        #endregion

        #region <-- L2TP --> 
        /// <summary>
        /// Fills the L2TP MAC box the same way as the other copy buttons.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MAC_copy_Click(object sender, RoutedEventArgs e) { tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MAC.Text = MainWindow.GetMACAddressByHostIp(); }

        /// <summary>
        /// Unlike PPPoE, the L2TP address mode drives two groups, IP and DNS, and this handler
        /// switches them together.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_AddressMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_AddressMode != null)
            {
                if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_AddressMode.Items.Count > 0)
                {
                    // Index 0 collapses both IP and DNS, and index 1 shows both; no index leaves
                    // one shown and the other hidden.
                    if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_AddressMode.SelectedIndex == 0)
                    {
                        gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_IP.Visibility = Visibility.Collapsed;
                        gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNS.Visibility = Visibility.Collapsed;
                    }
                    else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_AddressMode.SelectedIndex == 1)
                    {
                        gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_IP.Visibility = Visibility.Visible;
                        gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNS.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Sends L2TP address mode back to index 0; when that changes the index, both the IP and
        /// DNS groups collapse through the handler above.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_AddressMode_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_AddressMode != null)
            { if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_AddressMode.Items.Count > 0) { cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_AddressMode.SelectedIndex = 0; } }
        }

        /// <summary>
        /// Toggles the L2TP on-demand group: index 0 collapses it, index 1 shows it.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode != null)
            {
                if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode.Items.Count > 0)
                {
                    if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode.SelectedIndex == 0) { gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OnDemand.Visibility = Visibility.Collapsed; }
                    else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode.SelectedIndex == 1) { gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OnDemand.Visibility = Visibility.Visible; }
                }
            }
        }

        /// <summary>
        /// Resets L2TP operation mode to its first entry so the on-demand group is hidden after a
        /// data context change that moves the index.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode != null)
            { if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode.Items.Count > 0) { cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode.SelectedIndex = 0; } }
        }
        #endregion

        #region <-- PPTP --> 
        /// <summary>
        /// Fills the PPTP MAC box from GetMACAddressByHostIp, replacing its contents.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MAC_copy_Click(object sender, RoutedEventArgs e) { tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MAC.Text = MainWindow.GetMACAddressByHostIp(); }

        /// <summary>
        /// Mirrors the L2TP handler: IP and DNS groups for PPTP appear and disappear as one pair.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_AddressMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_AddressMode != null)
            {
                if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_AddressMode.Items.Count > 0)
                {
                    if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_AddressMode.SelectedIndex == 0)
                    {
                        gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_IP.Visibility = Visibility.Collapsed;
                        gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNS.Visibility = Visibility.Collapsed;
                    }
                    else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_AddressMode.SelectedIndex == 1)
                    {
                        gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_IP.Visibility = Visibility.Visible;
                        gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNS.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Returns PPTP address mode to index 0, collapsing both of its groups if the index
        /// changes.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_AddressMode_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_AddressMode != null)
            { if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_AddressMode.Items.Count > 0) { cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_AddressMode.SelectedIndex = 0; } }
        }

        /// <summary>
        /// Shows the PPTP on-demand group only while index 1 is selected.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode != null)
            {
                if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode.Items.Count > 0)
                {
                    if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode.SelectedIndex == 0) { gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OnDemand.Visibility = Visibility.Collapsed; }
                    else if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode.SelectedIndex == 1) { gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OnDemand.Visibility = Visibility.Visible; }
                }
            }
        }

        /// <summary>
        /// Resets PPTP operation mode to its first entry after a data context change.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode != null)
            { if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode.Items.Count > 0) { cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode.SelectedIndex = 0; } }
        }
        #endregion

        #region <-- TextBox GotFocus --> 

        private void tbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            // Select with start equal to the text length and length 0 leaves an empty selection
            // with the caret at the end. Example: for "abc" the call is Select(3, 0). If sender is
            // not a TextBox, the as cast yields null, the call throws, and the empty catch drops
            // it.
            if (sender != null) { try { (sender as TextBox).Select((sender as TextBox).Text.Length, 0); } catch { } } // 游標移到最後方。
        }

        #endregion

        #region <-- PasswordBox GotFocus --> 

        private void pbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            // Uses the helper below because PasswordBox has no public Select. Any exception from
            // the cast or the reflective call is swallowed, and focus then proceeds without moving
            // the caret.
            if (sender != null) { try { PasswordBox _pbx = (sender as PasswordBox); SetPbxSelect(_pbx, _pbx.Password.Length, 0); } catch { } } // 游標移到最後方。
        }

        /// <summary>
        /// Moves the caret or selection inside a PasswordBox through reflection, with the same
        /// start and length meaning as TextBox.Select.
        /// </summary>
        private void SetPbxSelect(PasswordBox _pbx, int _startpos, int _length)
        {
            // Looks up a non-public instance method named Select. If none exists the result is
            // null, and the Invoke call below throws. If several overloads match, GetMethod throws
            // an ambiguity exception instead.
            System.Reflection.MethodInfo method = _pbx.GetType().GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // The two ints are passed as an object array in start, length order, matching the
            // parameter order of the looked-up method.
            method.Invoke(_pbx, new object[] { _startpos, _length });
        }

        #endregion

    }
}
