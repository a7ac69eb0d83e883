/*
 * A WPF user control that edits one port forwarding rule from the list shown in the main window.
 * Clicking edit on a row copies that row's values into this control's fields and remembers the
 * row's position. Cancel reloads the fields from that same row. Update writes the fields back to
 * the row and hides the panel. Until the edit handler has run, the stored position is -1, so
 * Cancel and Update do nothing. Close clears the fields of the main window's edit instance, and
 * the focus handlers put the caret at the end of text and password boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_WanPortForwarding_Edit.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FENRAVIKRouter_WanPortForwarding_Edit : UserControl
    {
        /// <summary>
        /// Used to reach the parent list panel, whose Children hold the rule rows, and the main
        /// window's _child_WanPortForwarding_Edit instance, which the Close handler clears.
        /// </summary>
        public NorraNor_MainWindow MainWindow;
        public FENRAVIKRouter_WanPortForwarding_Edit(NorraNor_MainWindow _MainWindow)
        {
            MainWindow = _MainWindow;
            InitializeComponent();
        }

        /// <summary>
        /// Position in
        /// MainWindow.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children of the
        /// row being edited. -1 means no row has been chosen. Cancel and Update require 0 &lt;=
        /// index &lt; Children.Count, so with three rows an index of 3 is ignored.
        /// </summary>
        int PortForwarding_Child_Edit_index = -1;
        List<int> PortForwarding_Child_Delete_id = new List<int>();
        /// <summary>
        /// Shows the edit panel and loads the clicked row's values into it. The child's index is
        /// later used directly as a position in the parent's Children, so it has to match where
        /// that row sits.
        /// </summary>
        public void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Edit_Click_Child(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Edit.Visibility = Visibility.Visible;
            // sender must be a FENRAVIKRouter_PortForwarding_Child, or the cast throws. Its
            // index is kept so Cancel and Update reach the same rule.
            PortForwarding_Child_Edit_index = ((FENRAVIKRouter_PortForwarding_Child)sender).index;
            // Text fields are copied as they are. Ports come back as numbers and are turned into
            // text, so a public port of 8080 shows as "8080". The two combo boxes take the row's
            // protocol and filter values as item positions.
            tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_RuleName_Edit.Text = ((FENRAVIKRouter_PortForwarding_Child)sender).tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_RuleName.Text;
            tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_IP_Edit.Text = ((FENRAVIKRouter_PortForwarding_Child)sender).tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_IP.Text;
            cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Protocol_Edit.SelectedIndex = ((FENRAVIKRouter_PortForwarding_Child)sender).getProtocol();
            tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_PublicPort_Edit.Text = ((FENRAVIKRouter_PortForwarding_Child)sender).getPublicPort().ToString();
            tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_PrivatePort_Edit.Text = ((FENRAVIKRouter_PortForwarding_Child)sender).getPrivatePort().ToString();
            cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_InboundFilter_Edit.SelectedIndex = ((FENRAVIKRouter_PortForwarding_Child)sender).getInboundFilter();
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_AddVirtualServer_Edit_Close_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is cleared or hidden when the main window holds no edit instance. The fields
            // reset are those of that instance, while the panel collapsed below is this control's
            // own. PortForwarding_Child_Edit_index is not reset, so a later Cancel or Update still
            // targets the last edited row.
            if (MainWindow._child_WanPortForwarding_Edit != null)
            {
                MainWindow._child_WanPortForwarding_Edit.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_RuleName_Edit.Text = "";
                MainWindow._child_WanPortForwarding_Edit.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_IP_Edit.Text = "";
                // The protocol box goes back to its first item only when it has items, because an
                // empty list has no index 0.
                if (MainWindow._child_WanPortForwarding_Edit.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Protocol_Edit != null &&
                    MainWindow._child_WanPortForwarding_Edit.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Protocol_Edit.Items.Count > 0)
                {
                    MainWindow._child_WanPortForwarding_Edit.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Protocol_Edit.SelectedIndex = 0;
                }

                MainWindow._child_WanPortForwarding_Edit.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_PublicPort_Edit.Text = "";
                MainWindow._child_WanPortForwarding_Edit.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_PrivatePort_Edit.Text = "";
                // The same guard applies to the inbound filter box: it is reset to the first item
                // only when items exist.
                if (MainWindow._child_WanPortForwarding_Edit.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_InboundFilter_Edit != null &&
                    MainWindow._child_WanPortForwarding_Edit.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_InboundFilter_Edit.Items.Count > 0)
                {
                    MainWindow._child_WanPortForwarding_Edit.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_InboundFilter_Edit.SelectedIndex = 0;
                }

                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Edit.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Whenever the data context changes, the protocol box drops back to its first item, if it
        /// has any.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Protocol_Edit_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Protocol_Edit != null &&
                cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Protocol_Edit.Items.Count > 0)
            {
                cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Protocol_Edit.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Like the protocol box, the inbound filter box is reset to its first item when its data
        /// context changes and it has items.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_InboundFilter_Edit_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_InboundFilter_Edit != null &&
                cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_InboundFilter_Edit.Items.Count > 0)
            {
                cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_InboundFilter_Edit.SelectedIndex = 0;
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Server_Edit_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // The row's values are read back again rather than kept from the edit click, so the
            // fields show whatever the row holds now. Each element of Children is cast to
            // FENRAVIKRouter_PortForwarding_Child, so every element must be that type. The panel
            // stays open after a cancel.
            if (PortForwarding_Child_Edit_index >= 0 && MainWindow.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent != null &&
                MainWindow.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Count > PortForwarding_Child_Edit_index)
            {
                tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_RuleName_Edit.Text = ((FENRAVIKRouter_PortForwarding_Child)MainWindow.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children[PortForwarding_Child_Edit_index]).tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_RuleName.Text;
                tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_IP_Edit.Text = ((FENRAVIKRouter_PortForwarding_Child)MainWindow.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children[PortForwarding_Child_Edit_index]).tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_IP.Text;
                cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Protocol_Edit.SelectedIndex = ((FENRAVIKRouter_PortForwarding_Child)MainWindow.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children[PortForwarding_Child_Edit_index]).getProtocol();
                tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_PublicPort_Edit.Text = ((FENRAVIKRouter_PortForwarding_Child)MainWindow.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children[PortForwarding_Child_Edit_index]).getPublicPort().ToString();
                tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_PrivatePort_Edit.Text = ((FENRAVIKRouter_PortForwarding_Child)MainWindow.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children[PortForwarding_Child_Edit_index]).getPrivatePort().ToString();
                cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_InboundFilter_Edit.SelectedIndex = ((FENRAVIKRouter_PortForwarding_Child)MainWindow.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children[PortForwarding_Child_Edit_index]).getInboundFilter();
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Server_Update_Click(object sender, RoutedEventArgs e)
        {
            // This is the same guard Cancel uses. With no row chosen, or a position past the end
            // of Children, the click does nothing.
            if (PortForwarding_Child_Edit_index >= 0 && MainWindow.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent != null &&
                MainWindow.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Count > PortForwarding_Child_Edit_index)
            {
                int publicPort, privatePort;
                // Both ports must parse as whole numbers before anything is changed. With "8080a",
                // the method returns before the flag, the texts or setValue are touched.
                // int.TryParse also accepts negative and large values, for example "-5" and
                // "70000". Rule name and IP are not parsed and are copied as typed.
                if (!int.TryParse(tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_PublicPort_Edit.Text, out publicPort) ||
                    !int.TryParse(tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_PrivatePort_Edit.Text, out privatePort))
                {
                    return;
                }
                // A row whose flag is -1 is set to 2 before its values are written. A row with any
                // other flag keeps it, so repeated updates do not change the flag again.
                if (((FENRAVIKRouter_PortForwarding_Child)MainWindow.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children[PortForwarding_Child_Edit_index]).flag == -1)
                {
                    ((FENRAVIKRouter_PortForwarding_Child)MainWindow.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children[PortForwarding_Child_Edit_index]).flag = 2;
                }
                ((FENRAVIKRouter_PortForwarding_Child)MainWindow.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children[PortForwarding_Child_Edit_index]).tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_RuleName.Text = tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_RuleName_Edit.Text;
                ((FENRAVIKRouter_PortForwarding_Child)MainWindow.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children[PortForwarding_Child_Edit_index]).tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_IP.Text = tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_IP_Edit.Text;
                ((FENRAVIKRouter_PortForwarding_Child)MainWindow.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children[PortForwarding_Child_Edit_index]).setValue(cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Protocol_Edit.SelectedIndex,
                                                                                                                                                                        publicPort,
                                                                                                                                                                        privatePort,
                                                                                                                                                                        cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_InboundFilter_Edit.SelectedIndex);
                // The panel is hidden only after setValue has run; ports that are not whole numbers
                // return above and leave it open for correction.
                gr_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Edit.Visibility = Visibility.Collapsed;
            }
        }

        #region TextBox Focus박스 내용 맨뒤로
        /// <summary>
        /// Puts the caret after the last character with a zero-length selection, so for "8080" the
        /// caret goes to position 4. A sender that is not a TextBox becomes null through "as", and
        /// the resulting exception is swallowed by the empty catch.
        /// </summary>
        private void tbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    (sender as TextBox).Select((sender as TextBox).Text.Length, 0);
                }
                catch { };
            }
        }

        /// <summary>
        /// Does the same for password boxes, using the length of Password as the caret position.
        /// Any failure here, including one from the reflection call, is swallowed.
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
                catch { };
            }
        }

        /// <summary>
        /// PasswordBox offers no public Select, so this looks up a non-public instance method named
        /// Select through reflection and invokes it with start and length. If no such method is
        /// found, GetMethod returns null and Invoke throws. The only caller in this file catches
        /// that exception.
        /// </summary>
        void SetPbxSelect(PasswordBox _pbx, int _startpos, int _length)
        {
            _pbx.GetType().GetMethod("Select",
                            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .Invoke(_pbx, new object[] { _startpos, _length });
        }
        #endregion
    }
}
