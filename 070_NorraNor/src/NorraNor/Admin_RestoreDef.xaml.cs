/*
 * Code-behind for a WPF administration page that restores defaults, reboots, uploads, and exports
 * or imports a settings file, plus a few system-log buttons. Almost every action runs only when
 * all of MainWindow's OpMode, SysManagement and SystemLog child pages and this page's RestoreDef
 * grid exist. It then either shows a localized warning through MainWindow.InvalidMessageShow or
 * passes a control-name key to MainWindow.API_Query_Loading. Export and import disable the page
 * and start a background task that takes the static _lockFlag. The task marshals the file or
 * folder dialog back onto the UI thread, and the dialog method re-enables the page when it
 * finishes. The reboot-schedule combo boxes default to their first item and show or hide the
 * week-day and month-day pickers to match the repeat mode.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_Administration_RestoreDef.xaml 的互動邏輯
    /// </summary>
    public partial class FENRAVIKRouter_Administration_RestoreDef : UserControl
    {
        /// <summary>
        /// Owning window, used as the hub for reaching sibling child pages, the timer and the API
        /// and message helpers. Every handler below dereferences it without a null check, so the
        /// constructor argument must not be null.
        /// </summary>
        public NorraNor_MainWindow MainWindow;

        /// <summary>
        /// MainWindow is assigned before InitializeComponent, so any handler raised while the XAML
        /// loads already finds it set.
        /// </summary>
        public FENRAVIKRouter_Administration_RestoreDef(NorraNor_MainWindow _MainWindow)
        {
            this.MainWindow = _MainWindow;
            InitializeComponent();
        }

        private void Gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The sender is cast with "as" and used at once, so this handler must be attached to a
            // Grid; while the grid is visible MainWindow.t_SystemTime runs, and otherwise it is
            // stopped, so it ticks only while this page is on screen.
            if ((sender as Grid).Visibility == Visibility.Visible)
            {
                MainWindow.t_SystemTime.Start();
            }
            else
            {
                MainWindow.t_SystemTime.Stop();
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Info != null)
            {
                // The null check covers the case where the mouse event arrives before the named
                // grid field has been assigned during XAML loading.
                gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Info.Visibility = Visibility.Visible;
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Info != null)
            {
                // Hidden rather than Collapsed keeps the info panel's layout space, so
                // neighbouring controls do not shift as the mouse moves on and off the button.
                gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Info.Visibility = Visibility.Hidden;
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // All four references must be non-null; if any one is missing, the click does nothing
            // at all.
            if (MainWindow._child_Administration_OpMode != null
            &&  MainWindow._child_Administration_SysManagement != null
            &&  gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef != null
            &&  MainWindow._child_Administration_SystemLog != null) 
            {
                // Clears the account, password and verify-password inputs on the sibling
                // SysManagement page before leaving this page.
                MainWindow._child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Account.Text = "";
                MainWindow._child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Password.Password = "";
                MainWindow._child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_VerifyPassword.Password = "";
                
                // Hands the RestoreDef radio-button key to API_Query_Loading, the same entry point
                // every other action here uses.
                MainWindow.API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef");
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Upload_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow._child_Administration_OpMode != null
            && MainWindow._child_Administration_SysManagement != null
            && gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef != null
            && MainWindow._child_Administration_SystemLog != null)
            {
                // Clears the SysManagement credentials as the Cancel handler does, but then shows
                // a warning instead of calling the API directly.
                MainWindow._child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Account.Text = "";
                MainWindow._child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_Password.Password = "";
                MainWindow._child_Administration_SysManagement.tbx_PELRAVELRouter_MainPage_Content_Administration_SysManagement_VerifyPassword.Password = "";

                // FindResource throws if the key is missing from the resource dictionaries; the
                // second argument names the button whose action the warning message is tied to.
                MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MSG_Administration_RestoreDef_Upload_Warning_Content"), "bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Upload");
            }
        }

        /// <summary>
        /// Handles a SystemLog button although it sits in this control, and it is guarded by the
        /// same four-way null check.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow._child_Administration_OpMode != null
            &&  MainWindow._child_Administration_SysManagement != null
            &&  gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef != null
            &&  MainWindow._child_Administration_SystemLog != null)
            {
                // Sends the same SystemLog key as the Refresh handler, so Cancel and Refresh
                // currently lead to the same call.
                MainWindow.API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog");
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow._child_Administration_OpMode != null
            &&  MainWindow._child_Administration_SysManagement != null
            &&  gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef != null
            &&  MainWindow._child_Administration_SystemLog != null)
            {
                // Unlike Cancel and Refresh, this passes the Apply button's own key.
                MainWindow.API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Apply");
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Administration_SystemLog_Refresh_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow._child_Administration_OpMode != null
            && MainWindow._child_Administration_SysManagement != null
            && gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef != null
            && MainWindow._child_Administration_SystemLog != null)
            {
                // Same key as the SystemLog Cancel handler.
                MainWindow.API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog");
            }
        }

        /// <summary>
        /// Nothing is reset here; the only effect is the warning, keyed to the LoadDef button.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_LoadDef_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow._child_Administration_OpMode != null
            && MainWindow._child_Administration_SysManagement != null
            && gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef != null
            && MainWindow._child_Administration_SystemLog != null)
            {
                //按下load default button，先跳提示訊息
                MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MSG_Administration_RestoreDef_LoadDef_Warning_Content"), "bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_LoadDef");
            }
        }

        /// <summary>
        /// Shows the reboot warning keyed to the Reboot button, in the same way as LoadDef.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Reboot_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow._child_Administration_OpMode != null
            && MainWindow._child_Administration_SysManagement != null
            && gr_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef != null
            && MainWindow._child_Administration_SystemLog != null)
            {
                //按下reboot，先跳提示訊息
                MainWindow.InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MSG_Administration_RestoreDef_Reboot_Warning_Content"), "bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Reboot");
            }
        }

        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_ScheduleReboot_On_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_HH_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_mm_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_AMPM_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Runs whenever the combo box's DataContext changes, which resets the hour back to the
        /// first item each time.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_HH_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //預設選項
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_HH != null
            &&  cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_HH.Items.Count > 0)
            {
                // The Items.Count guard skips the reset on an empty list, where index 0 would not
                // exist.
                cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_HH.SelectedIndex = 0;
            }
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_mm_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //預設選項
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_mm != null
            &&  cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_mm.Items.Count > 0)
            {
                cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_mm.SelectedIndex = 0;
            }
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_AMPM_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //預設選項
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_AMPM != null
            &&  cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_AMPM.Items.Count > 0)
            {
                cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_AMPM.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// All three combo boxes must be assigned, because SelectionChanged can fire while the XAML
        /// is still loading, before the later-named fields are set.
        /// </summary>
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_Repeat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_Repeat != null
            &&  cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_WeekDay != null
            &&  cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_MounthDay != null)
            {
                // Index 0 hides both day pickers; for example, after the DataContext reset sets
                // Repeat to 0, neither the week-day nor the month-day combo box is shown.
                if (cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_Repeat.SelectedIndex == 0)//daily
                {
                    cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_WeekDay.Visibility = Visibility.Hidden;
                    cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_MounthDay.Visibility = Visibility.Hidden;
                }
                else if (cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_Repeat.SelectedIndex == 1)//weekly
                {
                    cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_WeekDay.Visibility = Visibility.Visible;
                    cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_MounthDay.Visibility = Visibility.Hidden;
                }
                else if (cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_Repeat.SelectedIndex == 2)//monthly
                {
                    // Any index other than 0, 1 or 2, such as -1 when nothing is selected, matches
                    // no branch and leaves both visibilities as they were.
                    cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_WeekDay.Visibility = Visibility.Hidden;
                    cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_MounthDay.Visibility = Visibility.Visible;
                }
            }
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_Repeat_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //預設選項
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_Repeat != null
            &&  cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_Repeat.Items.Count > 0)
            {
                // Setting index 0 here raises SelectionChanged when the index actually changes,
                // which then hides both day pickers through the handler above.
                cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_Repeat.SelectedIndex = 0;
            }
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_WeekDay_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //預設選項
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_WeekDay != null
            &&  cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_WeekDay.Items.Count > 0)
            {
                // Defaults the week-day picker to its first entry whether or not it is currently
                // visible.
                cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_WeekDay.SelectedIndex = 0;
            }
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_MounthDay_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //預設選項
            if (cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_MounthDay != null
            &&  cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_MounthDay.Items.Count > 0)
            {
                // Defaults the month-day picker to its first entry on the same terms as the
                // week-day picker.
                cb_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_RebootTime_MounthDay.SelectedIndex = 0;
            }
        }


        /// <summary>
        /// Static, so it is shared by every instance of this control: 0 means free and 1 means a
        /// dialog task holds it; export and import both use it, so at most one of their dialogs is
        /// open at a time.
        /// </summary>
        static int _lockFlag;

        /// <summary>
        /// Parameterless delegate that wraps OpenExportFileDialog or OpenImportFileDialog for
        /// Dispatcher.Invoke.
        /// </summary>
        private delegate void UpdateUIDispatcherDelegate();

        /// <summary>
        /// The UI is disabled here on the UI thread, and only the dialog method's finally block
        /// enables it again.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Export_Click(object sender, RoutedEventArgs e)
        {
            // 禁用按鈕和用戶交互，防止在異步操作期間被觸發或操作
            this.bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Export.IsEnabled = false;
            // Disabling the whole UserControl also blocks every other button on the page while the
            // dialog is pending.
            this.IsEnabled = false;

            // 初始化並啟動異步操作
            Task.Factory.StartNew(() =>
            {
                // 使用原子操作來確保只有一個執行緒可以進入下面的區塊，實現鎖的機制
                if (Interlocked.CompareExchange(ref _lockFlag, 1, 0) == 0)
                {
                    // 將UI更新操作排程到正確的線程上執行
                    Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(this.OpenExportFileDialog));

                    // 釋放鎖
                    Interlocked.Decrement(ref _lockFlag);
                }
                // Because Dispatcher.Invoke is synchronous, the worker thread waits until the
                // dialog method finishes, so the flag is held for the dialog's whole lifetime and
                // the decrement returns it from 1 to 0. If CompareExchange found 1, the block is
                // skipped and no dialog opens.
                return;
            });
        }

        /// <summary>
        /// Mirrors the export handler but opens the import file dialog instead.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Select_Click(object sender, RoutedEventArgs e)
        {
            // 禁用按鈕和用戶交互，防止在異步操作期間被觸發或操作
            this.bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Select.IsEnabled = false;
            // As with export, the page is enabled again only by OpenImportFileDialog's finally
            // block.
            this.IsEnabled = false;

            // 初始化並啟動異步操作
            Task.Factory.StartNew(() =>
            {
                // 使用原子操作來確保只有一個執行緒可以進入下面的區塊，實現鎖的機制
                if (Interlocked.CompareExchange(ref _lockFlag, 1, 0) == 0)
                {
                    // 將UI更新操作排程到正確的線程上執行
                    Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(this.OpenImportFileDialog));

                    // 釋放鎖
                    Interlocked.Decrement(ref _lockFlag);
                }
                return;
            });
        }

        /// <summary>
        /// Runs on the UI thread through the dispatcher, and uses the Windows Forms folder picker
        /// because WPF has no folder dialog of its own.
        /// </summary>
        private void OpenExportFileDialog()
        {
            try
            {
                // 初始化並打開保存文件對話框
                var fbd = new System.Windows.Forms.FolderBrowserDialog();
                // ShowDialog blocks until the user closes the picker.
                System.Windows.Forms.DialogResult result = fbd.ShowDialog();

                // 檢查用戶是否已選擇保存位置
                if (result == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(fbd.SelectedPath))
                {
                    // 獲取完整的保存文件路徑
                    string directory = fbd.SelectedPath;

                    // 將在UI上顯示選定的路徑
                    tb_export_path.Text = directory;

                    // Called only after a non-blank folder has been chosen and written to
                    // tb_export_path; a cancelled dialog or an empty path skips both steps.
                    MainWindow.API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Export");

                }
                return;
            }
            catch (Exception ex)
            {
                // Any exception from the dialog or the API call ends the method quietly; the
                // finally block still runs.
                return;
            }
            finally
            {
                // 結束方法後確保UI交互被正確地重新啟用
                this.bt_PELRAVELRouter_MainPage_Content_Administration_RestoreDef_Export.IsEnabled = true;
                // Runs on every exit path, whether OK, cancel or exception, so the button and the
                // page are always enabled again after a dialog has been shown.
                this.IsEnabled = true;
            }
        }

        /// <summary>
        /// Runs on the UI thread through the dispatcher and lets the user pick one .bin file to
        /// import.
        /// </summary>
        private void OpenImportFileDialog()
        {
            try
            {
                // 初始化並打開打開文件對話框
                var openFileDialog = new Microsoft.Win32.OpenFileDialog();
                // The filter limits the list to files ending in .bin; DefaultExt only adds the
                // extension when the user types a name without one.
                openFileDialog.DefaultExt = ".bin";
                openFileDialog.Filter = "BIN files(*.bin)|*.bin";

                // 檢查用戶是否選擇了文件
                if (openFileDialog.ShowDialog() == true)
                {
                    // 獲取完整的文件路徑
                    string filePath = openFileDialog.FileName;

                    // UI上顯示完整的文件路徑
                    tb_import_path.Text = filePath;

                    // Reached only when ShowDialog returns true; since it returns bool?, comparing
                    // with true treats both false and null as cancel.
                    MainWindow.API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Select");
                }
                return;
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                // 結束方法後確保UI交互被正確地重新啟用
                this.bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Select.IsEnabled = true;
                // As in the export method, this re-enables the control on every exit path.
                this.IsEnabled = true;
            }
        }

        private void tbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            // Puts the caret after the last character with an empty selection, so focusing a text
            // box does not select its contents. A sender that is not a TextBox becomes null
            // through "as", and the resulting exception is swallowed.
            if (sender != null)
            {
                try
                {
                    (sender as System.Windows.Controls.TextBox).Select((sender as System.Windows.Controls.TextBox).Text.Length, 0);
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
                    // If the sender is not a PasswordBox, pb is null, reading Password throws, and
                    // the empty catch ignores it.
                    var pb = sender as PasswordBox;
                    SetPbxSelect(pb, pb.Password.Length, 0);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Called here with _startpos equal to the password length and _length 0, which places the
        /// caret at the end with nothing selected; for example, with a 6-character password the
        /// call is Select(6, 0).
        /// </summary>
        private void SetPbxSelect(PasswordBox _pbx, int _startpos, int _length)
        {
            // PasswordBox has no public Select method, so its non-public instance Select(int, int)
            // is found and invoked by reflection. If that method cannot be found, GetMethod
            // returns null and the Invoke call throws; the catch in pbx_PELRAVELRouter_GotFocus
            // swallows that exception.
            _pbx.GetType().GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).
                Invoke(_pbx, new object[] { _startpos, _length });
        }
    }
}
