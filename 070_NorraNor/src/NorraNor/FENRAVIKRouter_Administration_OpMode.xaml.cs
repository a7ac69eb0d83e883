/*
 * Code-behind for a WPF panel that switches between two mode grids by radio button, shows an info
 * grid while the pointer is over an info button, and hands Cancel and Save to the owning
 * NorraNor_MainWindow. Cancel passes a key string to MainWindow.API_Query_Loading, while Save
 * passes localized warning text and the Save button's name to MainWindow.InvalidMessageShow. Both
 * run only when this panel's grid and three sibling panels held by MainWindow exist. Focus
 * handlers place the caret at the end of text and password boxes.
 */
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;

namespace NorraNor
{
    public partial class FENRAVIKRouter_Administration_OpMode : UserControl
    {
        /// <summary>
        /// Owning window, set once by the constructor and read by the Cancel and Save handlers both
        /// to check the sibling panels and to forward their calls.
        /// </summary>
        public NorraNor_MainWindow MainWindow;

        #region << FENRAVIKRouter_Administration_OpMode() >>

        public FENRAVIKRouter_Administration_OpMode(NorraNor_MainWindow _MainWindow)
        {
            // Assigned before InitializeComponent, so the field is already set if any handler runs
            // while the XAML loads.
            MainWindow = _MainWindow;

            InitializeComponent();
        }

        #endregion

        #region << Administration - OpMode - Info >>

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_OpMode_Info_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The null check keeps the handler from throwing if the event arrives before the info
            // grid has been created.
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_Info.Visibility = Visibility.Visible;
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_OpMode_Info_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_Info != null)
            {
                // Hidden rather than Collapsed keeps the grid's layout space, so the surrounding
                // content does not shift as the pointer enters and leaves.
                gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_Info.Visibility = Visibility.Hidden;
            }
        }

        #endregion

        #region << Administration - OpMode - OpMode - Radio Button Checked >>

        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_RouterMode_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Both grids must exist, because Checked can fire during InitializeComponent before
            // later named elements are assigned.
            if(gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_RouterMode != null && gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_APMode != null)
            {
                // After either radio handler, exactly one of the two mode grids is visible.
                gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_RouterMode.Visibility = Visibility.Visible;
                gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_APMode.Visibility = Visibility.Hidden;
            }

        }

        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_APMode_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_RouterMode != null && gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_APMode != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_RouterMode.Visibility = Visibility.Hidden;
                gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode_APMode.Visibility = Visibility.Visible;
            }
        }

        #endregion

        #region << Administration - OpMode - Touch Cancel >>

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_OpMode_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Forwards only when this panel's grid and the three sibling panels on MainWindow all
            // exist; the key passed is this panel's radio button name.
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode != null && MainWindow._child_Administration_SysManagement != null && MainWindow._child_Administration_RestoreDef != null && MainWindow._child_Administration_SystemLog != null)
            {
                MainWindow.API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode");
            }
        }

        #endregion

        #region << Administration - OpMode - Touch Save >>

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_OpMode_Save_Click(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode != null && MainWindow._child_Administration_SysManagement != null && MainWindow._child_Administration_RestoreDef != null && MainWindow._child_Administration_SystemLog != null)
            {
                // Save only raises a message here: the resource text and the Save button's name go
                // to InvalidMessageShow, and nothing else is sent from this handler. FindResource
                // throws if the key is missing, so the key must exist in the resources.
                MainWindow.InvalidMessageShow(this.FindResource("STR_tb_PELRAVELRouter_MSG_Administration_OperationMode_OpMode_Warning_Content").ToString(), "bt_PELRAVELRouter_MainPage_Content_Administration_OpMode_Save");
            }
        }

        #endregion

        #region << >>

        private void tbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                // Puts the caret at the end with a zero-length selection; for example, text "abc"
                // gives Select(3, 0). A sender that is not a TextBox makes the cast null, and the
                // resulting exception is swallowed.
                try
                {
                    (sender as TextBox).Select((sender as TextBox).Text.Length, 0);
                }
                catch { }
            }
        }

        private void pbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    // PasswordBox has no public Select, so the reflection helper below is used;
                    // any failure is swallowed the same way.
                    PasswordBox curPbx = sender as PasswordBox;
                    SetPbxSelect(curPbx, curPbx.Password.Length, 0);
                }
                catch { }
            }
        }

        private void SetPbxSelect(PasswordBox _pbx, int _startpos, int _length)
        {
            // Finds the non-public instance Select method by reflection and calls it with start
            // and length; if no such method exists, GetMethod returns null and Invoke throws,
            // which the caller's catch absorbs.
            _pbx.GetType().GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(_pbx, new object[] { _startpos, _length });
        }
        #endregion
            
    }   // FENRAVIKRouter_Administration_OpMode
}       // NorraNor namespace

////////////////////////////////////////////////////////////////////////////////////////////
