/*
 * Event handlers for the administration, QoS and parental-control pages of this user control, plus
 * a digit-only text box filter and the schedule list with its weekly chart. Tab and radio handlers
 * show one child panel, hide its siblings, and then call API_Query_Loading with a string key
 * naming the control that triggered the load. The import and log-export paths run a file or folder
 * dialog. Their finally blocks re-enable the button and the whole control, which the triggering
 * click disabled. The schedule code keeps schedule rows in one grid and redraws them as rectangles
 * on a chart that is created once and then reused.
 */
#pragma warning disable CS1591

using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace UC_Dynamic
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Lets the user pick a .bin file and puts its full path in the restore panel's import box.
        /// It then calls API_Query_Loading with the select button's key, so the next step reads
        /// that text box. Cancelling the dialog does nothing further.
        /// </summary>
        private void OpenImportFileDialog()
        {
            try
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.DefaultExt = ".bin";
                dlg.Filter = "BIN files(*.bin)|*.bin";

                // ShowDialog returns a nullable bool, so the comparison with true below treats
                // both false (cancel) and null as "no file chosen".
                Nullable<bool> result = dlg.ShowDialog();

                if (result == true)
                {
                    string filename = dlg.FileName;
                    _child_Administration_RestoreDef.tb_import_path.Text = filename;
                    // The path is written to the text box before the query is triggered, so
                    // whatever API_Query_Loading does for this key can read the new path.
                    API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Select");                
                }

                return;
            }
            catch (System.Exception)
            {
                // Any exception from the dialog or the query call is swallowed, so the caller gets
                // no signal. The finally block still runs.
                return;
            }
            finally
            {
                // The finally block runs after success, cancel or an exception. The select button
                // and the whole control are always re-enabled when the dialog path ends, whatever
                // its outcome.
                this._child_Administration_RestoreDef.bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_RestoreDef_Select.IsEnabled = true;
                this.IsEnabled = true;

            }
        }               


        /// <summary>
        /// Disables the export button and the whole control, then starts a task that runs the
        /// folder dialog on the UI thread. The control is re-enabled by the finally block in
        /// OpenExportSystemLogFileDialog, not here.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Export_Click(object sender, RoutedEventArgs e)
        {
            ixleRex.bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Export.IsEnabled = false;
            this.IsEnabled = false;

            // The handler returns right away and the dialog is reached from a pool thread through
            // the dispatcher. The click handler itself therefore never blocks on the dialog.
            Task.Factory.StartNew(() =>
            {
                // _lockFlag works as a 0/1 gate. CompareExchange sets it from 0 to 1 only if it
                // was 0, so only one task at a time can reach the dialog. A task that finds it
                // already at 1 skips the dialog entirely.
                if (Interlocked.CompareExchange(ref _lockFlag, 1, 0) == 0)
                {
                    // Dispatcher.Invoke is synchronous. The pool thread waits here until
                    // OpenExportSystemLogFileDialog has returned on the UI thread, so the flag
                    // stays at 1 for as long as the folder dialog is open.
                    Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(OpenExportSystemLogFileDialog));
                    // Decrement returns the flag from 1 to 0 after the dialog call returns. It
                    // does not wait for the file write queued inside that method.
                    Interlocked.Decrement(ref _lockFlag);
                }
            });
                 
        }

        /// <summary>
        /// Asks for a folder and writes the system-log text box content to a file named after
        /// sModel in it. For example, folder "C:\Temp" with sModel "X" gives "C:\Temp\X.log".
        /// WriteAllText replaces any existing file with that name.
        /// </summary>
        private void OpenExportSystemLogFileDialog()
        {
            string Path;
            try
            {
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
                {
                    // Both checks must pass before anything is written. A cancelled dialog, or a
                    // selected path that is empty or whitespace, skips the write but still reaches
                    // the finally block.
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK
                        && !string.IsNullOrWhiteSpace(dialog.SelectedPath))
                    {
                        Path = dialog.SelectedPath; //  Selected path to export
                        // The write is queued with BeginInvoke instead of being run inline. This
                        // method is itself executing on the UI thread, so the write runs only
                        // after the current dispatcher operation, including the finally block
                        // below, has finished.
                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            // store system log to selected path
                            try
                            {
                                // The separator is joined by hand, so a selected path that already
                                // ends in a backslash, such as a drive root, gives a doubled
                                // separator. Any I/O failure is swallowed by the empty catch, with
                                // no message to the user.
                                System.IO.File.WriteAllText(Path + "\\" + sModel + ".log",
                                    ixleRex.tb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_result.Text);
                            }
                            catch (System.Exception)
                            {
                            }
                            return;
                        }));
                    }
                }
                return;
            }
            catch (System.Exception)
            {
                return;
            }
            finally
            {
                // The button and control are re-enabled as soon as the dialog closes, which
                // happens before the queued file write has run.
                this._child_Administration_SystemLog.bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Export.IsEnabled = true;
                this.IsEnabled = true;

            }


        }

        /// <summary>
        /// Reverts the operation-mode page by reloading it with the same key its radio button uses.
        /// The handler does nothing until all four administration child panels have been assigned.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_OpMode_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (this._child_Administration_OpMode != null && this._child_Administration_SysManagement != null && this._child_Administration_RestoreDef != null && this._child_Administration_SystemLog != null)
            {
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode");
            }
        }

        /// <summary>
        /// Does not save directly. It shows the operation-mode warning text from the resources and
        /// hands InvalidMessageShow the save button's key. What happens after the user answers is
        /// decided by that method, using that key.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_OpMode_Save_Click(object sender, RoutedEventArgs e)
        {
            if (this._child_Administration_OpMode != null && this._child_Administration_SysManagement != null && this._child_Administration_RestoreDef != null && this._child_Administration_SystemLog != null)
            {
                // FindResource throws if the resource key is missing. The cast assumes the
                // resource is a string.
                InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MSG_Administration_OperationMode_OpMode_Warning_Content"), "bt_PELRAVELRouter_MainPage_Content_Administration_OpMode_Save");
            }
        }

        #region Administration

        #endregion
        #region QoS

        /// <summary>
        /// Shows the AIQoS grid, hides the traditional and bandwidth-limiter grids, and loads the
        /// AIQoS data. The null guard matters because Checked can fire while the control is still
        /// being built, before these fields exist; the handler then does nothing.
        /// </summary>
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Checked(object sender, RoutedEventArgs e)
        {
            if (this._child_Qos_AIQos != null && this.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS != null && this._child_Qos_BandwidthLimiter != null)
            {
                this._child_Qos_AIQos.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS.Visibility = Visibility.Visible;
                this.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS.Visibility = Visibility.Hidden;
                this._child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter.Visibility = Visibility.Hidden;
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS");
            }
        }

        /// <summary>
        /// Same pattern as the AIQoS radio, but only the traditional QoS grid stays visible and the
        /// traditional QoS key is loaded. This grid is a direct field of the control, not a child
        /// panel.
        /// </summary>
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Checked(object sender, RoutedEventArgs e)
        {
            if (this._child_Qos_AIQos != null && this.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS != null && this._child_Qos_BandwidthLimiter != null)
            {
                this._child_Qos_AIQos.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS.Visibility = Visibility.Hidden;
                this.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS.Visibility = Visibility.Visible;
                this._child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter.Visibility = Visibility.Hidden;
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS");
            }

        }

        /// <summary>
        /// Same pattern again, leaving only the bandwidth-limiter grid visible and loading its
        /// data. Hidden keeps the layout space of the other grids, unlike Collapsed.
        /// </summary>
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Checked(object sender, RoutedEventArgs e)
        {
            if (this._child_Qos_AIQos != null && this.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS != null && this._child_Qos_BandwidthLimiter != null)
            {
                this._child_Qos_AIQos.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS.Visibility = Visibility.Hidden;
                this.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS.Visibility = Visibility.Hidden;
                this._child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter.Visibility = Visibility.Visible;
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter");
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Info_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Info_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Info_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Info_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Info_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Info_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Cancel discards unsaved edits by loading the AIQoS data again with the radio button's
        /// key.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (this._child_Qos_AIQos != null && this.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS != null && this._child_Qos_BandwidthLimiter != null)
            {
                // reload data
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS");
            }
        }

        /// <summary>
        /// Saving AIQoS requires the privacy flag bPrivacy to be true. Until it is, the consent
        /// popup is shown instead and nothing is sent.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Save_Click(object sender, RoutedEventArgs e)
        {
            if (this._child_Qos_AIQos != null && this.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS != null && this._child_Qos_BandwidthLimiter != null)
            {
                // check if user agree the privacy
                if (false == this.bPrivacy)
                {
                    // The popup has two agree buttons. Only the AIQoS variant is made visible
                    // here, so the agree action the user takes can be told apart from the general
                    // consent.
                    this._child_PrivacyPopoup.gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Visibility = Visibility.Visible;
                    this._child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree.Visibility = Visibility.Hidden;
                    this._child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree_ForAIQos.Visibility = Visibility.Visible;
                    // The early return means a save made before consent is not queued. The user
                    // has to press Save again after agreeing.
                    return;
                }
                API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Save");
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Cancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Save_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Cancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Save_Click(object sender, RoutedEventArgs e)
        {
        }

        #region AIQoS

        /// <summary>
        /// Shows the AIQoS mode options when AIQoS is switched on. The check is on the mode grid
        /// only; _child_Qos_AIQos itself must already exist, or this line throws.
        /// </summary>
        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_On_Checked(object sender, RoutedEventArgs e)
        {
            if (this._child_Qos_AIQos.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Mode != null)
            {
                this._child_Qos_AIQos.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Mode.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Hides the mode options when AIQoS is switched off. It uses Hidden, so the mode grid's
        /// layout space is kept.
        /// </summary>
        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Off_Checked(object sender, RoutedEventArgs e)
        {
            if (this._child_Qos_AIQos.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Mode != null)
            {
                this._child_Qos_AIQos.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Mode.Visibility = Visibility.Hidden;
            }
        }
        #endregion
        #region Traditional QoS
        private async void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Link_Click(object sender, RoutedEventArgs e)
        {
            return;
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Add_Click(object sender, RoutedEventArgs e)
        {

        }

        public void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Delete_Click(object sender, RoutedEventArgs e)
        {

        }
        #endregion
        #region BandwidthLimiter
        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_On_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Off_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Add_Click(object sender, RoutedEventArgs e)
        {

        }

        public void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Edit_Click_Child(object sender, RoutedEventArgs e)
        {

        }

        public void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Delete_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Edit_Click(object sender, RoutedEventArgs e)
        {

        }

        #endregion

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Priority_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        #region Textbox Only Numeral characters

        /// <summary>
        /// Lets only single digit characters 0 to 9 into the text box. It runs before the text is
        /// inserted, so setting Handled stops the input from being added. Empty input is skipped,
        /// which keeps Char.Parse from getting an empty string.
        /// </summary>
        private void textBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The length test comes first, so Char.Parse only ever sees a one-character string.
            // Char.Parse throws for any other length, and the || stops evaluation before it is
            // reached.
            if (e.Text != "")
            {
                //判斷如果輸入字數大於1 或 不是字串判斷為數字字元
                if (e.Text.Length > 1 || Char.Parse(e.Text) < '0' || Char.Parse(e.Text) > '9')
                {
                    //true為不會被新增
                    e.Handled = true;

                    TextBox tb = sender as TextBox;

                    // Enter arrives as "\r" and is rejected like any non-digit. Instead of being
                    // discarded, it moves keyboard focus to the previous control in tab order.
                    if (e.Text == "\r")
                    {
                        //移動焦點到上一個控制項
                        tb.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    }
                    else
                    {
                        //去除錯誤輸入非數字的字串
                        tb.Text = tb.Text.Replace(e.Text, "");
                    }
                }
            }
        }

        /// <summary>
        /// Pasted text does not raise PreviewTextInput, so it would get past the digit filter
        /// above. Blocking the Paste command here closes that path.
        /// </summary>
        private void textBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
                return;
            }
        }

        private void Tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_UploadBandwidth_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void Tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_DownloadBandwidth_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void Tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_High_percentage_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void Tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Medium_percentage_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void Tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Low_percentage_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
        #endregion

        #endregion

        #region ParentalControl

        /// <summary>
        /// Shows the Filters panel, hides the TimeSchedule panel, and loads the filters data. The
        /// handler does nothing until both child panels exist.
        /// </summary>
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Checked(object sender, RoutedEventArgs e)
        {
            if (this._child_ParentalControl_Filters != null && this._child_ParentalControl_TimeSchedule != null)
            {                
                this._child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters.Visibility = Visibility.Visible;
                this._child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule.Visibility = Visibility.Hidden;

                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters");
            }
        }

        /// <summary>
        /// Shows the TimeSchedule panel instead of Filters and loads the schedule data with the
        /// TimeSchedule key.
        /// </summary>
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Checked(object sender, RoutedEventArgs e)
        {
            if (this._child_ParentalControl_Filters != null && this._child_ParentalControl_TimeSchedule != null)
            {
                this._child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters.Visibility = Visibility.Hidden;
                this._child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule.Visibility = Visibility.Visible;

                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule");
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Info_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Info_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Info_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Info_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        #region Filters
        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_On_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Off_Checked(object sender, RoutedEventArgs e)
        {

        }

        #endregion

        #region Block Time
        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Add_Click(object sender, RoutedEventArgs e)
        {

        }


        #endregion
        #endregion
        #region General

        #endregion

        #region Bp_PELRAVELRouter_MainPage_Content_PC_TimeSchedule

        /// <summary>
        /// Callback that each schedule row receives as removeItem when it is created in the Add
        /// click handler. It removes the given row from the row grid. Removing an element that is
        /// not in the collection has no effect.
        /// </summary>
        private void TimeSchedule_Remove_Child(FENRAVIKRouter_Schedule_Child obj)
        {
            this.gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Remove(obj);
        }

        /// <summary>
        /// Opens the weekly chart and draws one rectangle for each enabled schedule row and each
        /// checked weekday. The chart is created and placed on the first click only. Later clicks
        /// reuse the same instance.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_ActiveSchedule_Click(object sender, RoutedEventArgs e)
        {
            if (_child_TimeScheduleChart == null)
            {
                // The chart receives this control in its constructor. It is added to the main grid
                // spanning columns 0 to 3 and rows 0 to 1, so it covers that area.
                _child_TimeScheduleChart = new FENRAVIKRouter_TimeSchedule_Chart(this);
                this.gr_PELRAVELRouter_MainPage.Children.Add(_child_TimeScheduleChart);
                Grid.SetColumn(_child_TimeScheduleChart, 0);
                Grid.SetRow(_child_TimeScheduleChart, 0);
                Grid.SetColumnSpan(_child_TimeScheduleChart, 4);
                Grid.SetRowSpan(_child_TimeScheduleChart, 2);
            }
            if (_child_TimeScheduleChart != null)
            {
                _child_TimeScheduleChart.Visibility = Visibility.Visible;
                // Focus goes to the chart's close button after it becomes visible. A collapsed or
                // hidden element cannot take focus.
                _child_TimeScheduleChart.bt_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_Close.Focus();
                for (int i = 0; i < gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Count; i++)
                {
                    // The direct cast requires every child of the row grid to be a
                    // FENRAVIKRouter_Schedule_Child. Any other element there throws
                    // InvalidCastException.
                    FENRAVIKRouter_Schedule_Child item = (FENRAVIKRouter_Schedule_Child)gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children[i];
                    if (item.bt_PELRAVELRouter_Schedule_ON.IsChecked.Value)
                    {
                        // Sunday column, Left 180. Every day block uses the same steps, and the
                        // columns are 300 apart. Times must read "HH:MM". Only the start hour sets
                        // the top, as 50 plus 50 per hour. The height is the stop hour minus the
                        // start hour, plus one more hour if the stop minutes are above zero. For
                        // example, 08:30 to 17:15 gives Top 450 and Height 50×10, which is 500.
                        if (item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Sunday.IsChecked.Value)
                        {
                            Rectangle tmp_color = new Rectangle();
                            tmp_color.Style = (Style)this.FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            string[] splitBy = { ":" };
                            int iStartTime = Convert.ToInt32(item.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(splitBy, StringSplitOptions.RemoveEmptyEntries)[0]);
                            tmp_color.Margin = new Thickness() { Left = 180, Top = 50 + 50 * iStartTime };
                            var StopTime = item.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(splitBy, StringSplitOptions.RemoveEmptyEntries);
                            int iStopTime = Convert.ToInt32(StopTime[0]) - iStartTime;
                            if (Convert.ToInt32(StopTime[1]) > 0)
                            {
                                iStopTime = iStopTime + 1;
                            }
                            // A negative span means the stop time is earlier than the start time.
                            // The bar then runs from the start hour to the end of the day. For
                            // example, 22:00 to 06:00 gives 24 − 22, which is 2 hours, or Height
                            // 100. The part after midnight is not drawn. Equal hours with :00 stop
                            // minutes give a span of 0, and the height is 0.
                            tmp_color.Height = 50 * (iStopTime < 0 ? 24 - iStartTime : iStopTime);
                            this._child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(tmp_color);
                        }

                        // Monday column, Left 480. The top and height are computed exactly as in
                        // the Sunday block.
                        if (item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Monday.IsChecked.Value)
                        {
                            Rectangle tmp_color = new Rectangle();
                            tmp_color.Style = (Style)this.FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            string[] splitBy = { ":" };
                            int iStartTime = Convert.ToInt32(item.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(splitBy, StringSplitOptions.RemoveEmptyEntries)[0]);
                            tmp_color.Margin = new Thickness() { Left = 480, Top = 50 + 50 * iStartTime };
                            var StopTime = item.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(splitBy, StringSplitOptions.RemoveEmptyEntries);
                            int iStopTime = Convert.ToInt32(StopTime[0]) - iStartTime;
                            // A stop time without a colon leaves StopTime with one element, so
                            // StopTime[1] throws IndexOutOfRangeException. Non-numeric parts make
                            // Convert.ToInt32 throw FormatException. Neither is caught in this
                            // handler.
                            if (Convert.ToInt32(StopTime[1]) > 0)
                            {
                                iStopTime = iStopTime + 1;
                            }
                            tmp_color.Height = 50 * (iStopTime < 0 ? 24 - iStartTime : iStopTime);
                            this._child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(tmp_color);
                        }

                        // Tuesday column, Left 780. The start and stop texts are parsed again for
                        // each checked day, not once per row.
                        if (item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Tuesday.IsChecked.Value)
                        {
                            Rectangle tmp_color = new Rectangle();
                            tmp_color.Style = (Style)this.FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            string[] splitBy = { ":" };
                            int iStartTime = Convert.ToInt32(item.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(splitBy, StringSplitOptions.RemoveEmptyEntries)[0]);
                            tmp_color.Margin = new Thickness() { Left = 780, Top = 50 + 50 * iStartTime };
                            var StopTime = item.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(splitBy, StringSplitOptions.RemoveEmptyEntries);
                            int iStopTime = Convert.ToInt32(StopTime[0]) - iStartTime;
                            if (Convert.ToInt32(StopTime[1]) > 0)
                            {
                                iStopTime = iStopTime + 1;
                            }
                            tmp_color.Height = 50 * (iStopTime < 0 ? 24 - iStartTime : iStopTime);
                            this._child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(tmp_color);
                        }

                        // Wednesday column, Left 1080. Same arithmetic as the Sunday block.
                        if (item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Wednesday.IsChecked.Value)
                        {
                            Rectangle tmp_color = new Rectangle();
                            tmp_color.Style = (Style)this.FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            string[] splitBy = { ":" };
                            int iStartTime = Convert.ToInt32(item.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(splitBy, StringSplitOptions.RemoveEmptyEntries)[0]);
                            tmp_color.Margin = new Thickness() { Left = 1080, Top = 50 + 50 * iStartTime };
                            var StopTime = item.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(splitBy, StringSplitOptions.RemoveEmptyEntries);
                            int iStopTime = Convert.ToInt32(StopTime[0]) - iStartTime;
                            if (Convert.ToInt32(StopTime[1]) > 0)
                            {
                                iStopTime = iStopTime + 1;
                            }
                            tmp_color.Height = 50 * (iStopTime < 0 ? 24 - iStartTime : iStopTime);
                            this._child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(tmp_color);
                        }

                        // Thursday column, Left 1380. Same arithmetic as the Sunday block.
                        if (item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Thursday.IsChecked.Value)
                        {
                            Rectangle tmp_color = new Rectangle();
                            tmp_color.Style = (Style)this.FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            string[] splitBy = { ":" };
                            int iStartTime = Convert.ToInt32(item.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(splitBy, StringSplitOptions.RemoveEmptyEntries)[0]);
                            tmp_color.Margin = new Thickness() { Left = 1380, Top = 50 + 50 * iStartTime };
                            var StopTime = item.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(splitBy, StringSplitOptions.RemoveEmptyEntries);
                            int iStopTime = Convert.ToInt32(StopTime[0]) - iStartTime;
                            if (Convert.ToInt32(StopTime[1]) > 0)
                            {
                                iStopTime = iStopTime + 1;
                            }
                            tmp_color.Height = 50 * (iStopTime < 0 ? 24 - iStartTime : iStopTime);
                            this._child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(tmp_color);
                        }

                        // Friday column, Left 1680. Same arithmetic as the Sunday block.
                        if (item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Friday.IsChecked.Value)
                        {
                            Rectangle tmp_color = new Rectangle();
                            tmp_color.Style = (Style)this.FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            string[] splitBy = { ":" };
                            int iStartTime = Convert.ToInt32(item.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(splitBy, StringSplitOptions.RemoveEmptyEntries)[0]);
                            tmp_color.Margin = new Thickness() { Left = 1680, Top = 50 + 50 * iStartTime };
                            var StopTime = item.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(splitBy, StringSplitOptions.RemoveEmptyEntries);
                            int iStopTime = Convert.ToInt32(StopTime[0]) - iStartTime;
                            if (Convert.ToInt32(StopTime[1]) > 0)
                            {
                                iStopTime = iStopTime + 1;
                            }
                            tmp_color.Height = 50 * (iStopTime < 0 ? 24 - iStartTime : iStopTime);
                            this._child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(tmp_color);
                        }

                        // Saturday column, Left 1980. This is the last of the seven columns, which
                        // step 300 apart starting at 180.
                        if (item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Saturday.IsChecked.Value)
                        {
                            Rectangle tmp_color = new Rectangle();
                            tmp_color.Style = (Style)this.FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            string[] splitBy = { ":" };
                            int iStartTime = Convert.ToInt32(item.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(splitBy, StringSplitOptions.RemoveEmptyEntries)[0]);
                            tmp_color.Margin = new Thickness() { Left = 1980, Top = 50 + 50 * iStartTime };
                            var StopTime = item.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(splitBy, StringSplitOptions.RemoveEmptyEntries);
                            int iStopTime = Convert.ToInt32(StopTime[0]) - iStartTime;
                            if (Convert.ToInt32(StopTime[1]) > 0)
                            {
                                iStopTime = iStopTime + 1;
                            }
                            tmp_color.Height = 50 * (iStopTime < 0 ? 24 - iStartTime : iStopTime);
                            this._child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(tmp_color);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new schedule row and gives it the removal callback. The test allows an add while
        /// the grid holds up to 15 rows, so the cap is 16. With 15 rows a 16th is added, and at 16
        /// the message is shown instead.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Add_Click(object sender, RoutedEventArgs e)
        {
            if (this.gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Count <= 15)
            {
                FENRAVIKRouter_Schedule_Child item = new FENRAVIKRouter_Schedule_Child();
                // The row is given its removeItem delegate before it is added to the grid, so it
                // can take itself out through TimeSchedule_Remove_Child.
                item.removeItem = this.TimeSchedule_Remove_Child;
                this.gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Add(item);
            }
            else
            {
                // Unlike the operation-mode save, this passes only the message text, not a
                // resource key. No control key is sent along with it.
                InvalidMessageShow("Schedule Count Max");
            }
        }

        #endregion
    }
}
