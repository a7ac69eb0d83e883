/*
 * Code-behind for a WPF panel that shows system log text, exports it to a file, and forwards
 * Cancel, Apply and Refresh to the owning NorraNor_MainWindow. Export disables the button and the
 * panel, then a thread-pool task takes a static flag and synchronously runs the folder dialog on
 * the UI thread, releasing the flag once the dialog method returns. The dialog method queues the
 * file write on the dispatcher and re-enables the controls in its finally block. The other
 * handlers pass a key string to MainWindow.API_Query_Loading only when this panel's grid and three
 * sibling panels exist.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Forms;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;

using System.Security.Cryptography.X509Certificates;

////////////////////////////////////////////////////////////////////////////////////////////////////

namespace NorraNor
{
    public partial class FENRAVIKRouter_Administration_SystemLog : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Owning window; it supplies sModel for the export file name, the sibling panels checked
        /// before forwarding, and API_Query_Loading.
        /// </summary>
        public NorraNor_MainWindow MainWindow;

        #region << UI Dispatcher Delegate >>

        /// <summary>
        /// Parameterless signature used to marshal OpenExportSystemLogFileDialog onto the UI thread
        /// through Dispatcher.Invoke.
        /// </summary>
        private delegate void UpdateUIDispatcherDelegate();

        #endregion

        #region << OpenExportSystemLogFileDialog() SpinLock Flag >>

        /// <summary>
        /// 0 when free and 1 while an export dialog is open. Because it is static, every instance
        /// of this panel shares one flag.
        /// </summary>
        private static int _lockFlag;

        #endregion

        #region << OpenExportSystemLogFileDialog() >>

        // OpenExportSystemLogFileDialog
        private void OpenExportSystemLogFileDialog()
        {
            // Runs on the UI thread through the Export handler's Dispatcher.Invoke; ShowDialog
            // blocks until the user closes the folder dialog.
            string Path;

            try
            {
                FolderBrowserDialog Export_SystemLog_File_Path_Dialog = new FolderBrowserDialog();

                if (Export_SystemLog_File_Path_Dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // A cancelled dialog or a blank path writes nothing but still reaches the
                    // finally block.
                    if (!String.IsNullOrWhiteSpace(Export_SystemLog_File_Path_Dialog.SelectedPath))
                    {
                        Path = Export_SystemLog_File_Path_Dialog.SelectedPath;
                        // The write is queued rather than run here, so it happens after this
                        // method returns and the controls are re-enabled. Its errors are caught
                        // inside the lambda because the outer try has already finished by then.
                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            try
                            {
                                // The target path is the selected folder plus MainWindow.sModel
                                // plus ".log"; for example, folder D:\Out with sModel "X" gives
                                // D:\Out\X.log. An existing file is overwritten with the current
                                // result text.
                                File.WriteAllText(Path + "\\" + MainWindow.sModel + ".log", tb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_result.Text);
                            }
                            catch (Exception)
                            {
                                // Do nothing
                            }
                        }));                                
                    }
                }
            }
            catch (Exception)
            {
                // Do nothing
            }
            finally
            {
                // Re-enables what the Export click disabled, whether the dialog succeeded, was
                // cancelled or threw.
                bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Export.IsEnabled = true;
                this.IsEnabled = true;
            }
        }

        #endregion

        #region << FENRAVIKRouter_Administration_SystemLog() >>

        public FENRAVIKRouter_Administration_SystemLog(NorraNor_MainWindow _MainWindow)
        {
            // Assigned before InitializeComponent, so the field is already set if any handler runs
            // while the XAML loads.
            MainWindow = _MainWindow;

            InitializeComponent();
        }

        #endregion

        #region << 运控 - Administration - SystemLog - Info - Mouse Enter >>
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Info_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Shows the info grid while hovering; the leave handler hides it again with Hidden,
            // which keeps its layout space.
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Info.Visibility = Visibility.Visible;
            }
        }
        #endregion
        #region << 运控 - Administration - SystemLog - Info - Mouse Leave >>
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Info_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Info.Visibility = Visibility.Hidden;
            }
        }
        #endregion
        #region << 运控 - Administration - SystemLog - Export >>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Export_Click(object sender, RoutedEventArgs e)
        {
            // Disabled before the task starts, so further clicks cannot start more exports while
            // the dialog is pending.
            bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Export.IsEnabled = false;
            this.IsEnabled = false;

            Task.Factory.StartNew(() =>
            {
                // Only the task that swaps the flag from 0 to 1 opens the dialog; a task that
                // finds it already at 1 does nothing.
                if (Interlocked.CompareExchange(ref _lockFlag, 1, 0) == 0)
                {
                    // Invoke blocks this worker thread until the dialog method finishes on the UI
                    // thread, so the decrement runs only after the dialog closes and returns the
                    // flag to 0.
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(OpenExportSystemLogFileDialog));
                    Interlocked.Decrement(ref _lockFlag);
                }
            });
        }
        #endregion

        #region << 运控 - Administration - SystemLog - Touch Cancel >>

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel and Refresh pass the same radio button key to API_Query_Loading under the
            // same four existence checks, while Apply passes the Apply button's name instead.
            if (MainWindow._child_Administration_OpMode != null && MainWindow._child_Administration_SysManagement != null && MainWindow._child_Administration_RestoreDef != null && gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog != null)
            {

                MainWindow.API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog");
            }
        }

        #endregion

        #region << 运控 - Administration - SystemLog - Touch Apply >>

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow._child_Administration_OpMode != null && MainWindow._child_Administration_SysManagement != null && MainWindow._child_Administration_RestoreDef != null && gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog != null)
            {
                MainWindow.API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Apply");
            }
        }
        #endregion

        #region << 运控 - Administration - SystemLog - Touch Refresh >>

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Refresh_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow._child_Administration_OpMode != null && MainWindow._child_Administration_SysManagement != null && MainWindow._child_Administration_RestoreDef != null && gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog != null)
            {
                MainWindow.API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog");
            }
        }

        #endregion

        #region << >>
        private void tbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                // Puts the caret at the end with no selection; for text "abc" this is Select(3,
                // 0). A non-TextBox sender gives a null cast, and the resulting exception is
                // swallowed.
                try
                {
                    (sender as System.Windows.Controls.TextBox).Select((sender as System.Windows.Controls.TextBox).Text.Length, 0);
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
                    // any failure is swallowed here.
                    PasswordBox curPbx = sender as PasswordBox;
                    SetPbxSelect(curPbx, curPbx.Password.Length, 0);
                }
                catch { }
            }
        }
        private void SetPbxSelect(PasswordBox _pbx, int _startpos, int _length)
        {
            // Calls the non-public instance Select(start, length) through reflection; if the
            // lookup returns null, Invoke throws and the caller's catch absorbs it.
            _pbx.GetType().GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(_pbx, new object[] { _startpos, _length });
        }
        #endregion
            
    }   // 運控 - Administration - SystemLog
}       // NorraNor namespace

////////////////////////////////////////////////////////////////////////////////////////////
