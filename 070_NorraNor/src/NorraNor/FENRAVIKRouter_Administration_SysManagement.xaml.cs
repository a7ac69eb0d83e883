/*
 * Code-behind for a system management settings panel, holding a reference to the main window and
 * handling its buttons and input boxes. Hovering the info button shows a help grid, and leaving it
 * collapses that grid. Save and Cancel act only once the main window's sibling administration
 * pages and this panel's grid exist; each then passes a control-name string to the main window's
 * API_Query_Loading. Focus handlers put the caret at the end of text and password boxes, using
 * reflection for password boxes.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Management;
using NorraNor;

namespace NorraNor
{
    public partial class FENRAVIKRouter_Administration_SysManagement : UserControl
    {
        public NorraNor_MainWindow MainWindow;

        /// <summary>
        /// The main window reference is stored before InitializeComponent, so it is already set by
        /// the time the XAML content is built.
        /// </summary>
        public FENRAVIKRouter_Administration_SysManagement(NorraNor_MainWindow _MainWindow)
        {
            this.MainWindow = _MainWindow;
            this.InitializeComponent();
        }

        /// <summary>
        /// The grid field is null-checked because the handler can run before the named element
        /// exists. Collapsed, unlike Hidden, also frees the grid's layout space when the mouse
        /// leaves.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement_Info != null)
            {
                this.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement_Info.Visibility = Visibility.Visible;
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement_Info != null)
            {
                this.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement_Info.Visibility = Visibility.Collapsed;
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Save_Click(object sender, RoutedEventArgs e)
        {
            // All four objects must be non-null or the click does nothing; the string passed is
            // the save button's name.
            if (MainWindow._child_Administration_OpMode != null &&
                this.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement != null &&
                MainWindow._child_Administration_RestoreDef != null &&
                MainWindow._child_Administration_SystemLog != null)
            {
                MainWindow.API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Save");
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow._child_Administration_OpMode != null &&
                this.gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement != null &&
                MainWindow._child_Administration_RestoreDef != null &&
                MainWindow._child_Administration_SystemLog != null)
            {
                // Cancel first empties the account and both password fields, so nothing typed
                // survives. It then requests the page again, keyed by its radio-button name.
                this.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Account.Text = "";
                this.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Password.Password = "";
                this.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_VerifyPassword.Password = "";

                MainWindow.API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SysManagement");
            }
        }


        /// <summary>
        /// A zero-length selection at Text.Length places the caret after the last character. If
        /// sender is not a TextBox, the as-cast gives null, and the catch absorbs the resulting
        /// exception.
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

        private void pbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    // PasswordBox exposes no text, so its Password length is used as the caret
                    // position.
                    var pbx = sender as PasswordBox;
                    SetPbxSelect(pbx, pbx.Password.Length, 0);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// PasswordBox has no public Select method, so reflection looks up a non-public instance
        /// method of that name. It invokes it with start and length. If the lookup fails, Invoke
        /// throws, and the calling handler's catch absorbs it.
        /// </summary>
        private void SetPbxSelect(PasswordBox _pbx, int _startpos, int _length)
        {
            _pbx.GetType().GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(_pbx, new object[] { _startpos, _length });
        }
    }
}
