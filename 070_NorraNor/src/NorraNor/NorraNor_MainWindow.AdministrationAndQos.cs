/*
 * Handles the Administration, QoS and Parental Control sections of the main window's Advanced page
 * as one part of the partial NorraNor_MainWindow class. Radio-button handlers show one sub-panel,
 * collapse its siblings, and pass a control name to API_Query_Loading. Cancel and Save buttons
 * send the same kind of name, or first show a warning or consent popup. The system-log export goes
 * from a background task back to the UI thread, guarded by the shared _lockFlag, to pick a folder
 * and write the log text. Schedule rows are added to a container, and on request each active row
 * is drawn as rectangles on a weekly chart that is created once and reused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls; 
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;
 
using System.Security.Principal;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Runtime.Remoting.Lifetime;


namespace NorraNor
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Weekly chart overlay, created on the first ActiveSchedule click, placed on
        /// gr_PELRAVELRouter_MainPage, and kept for later clicks, which only make it visible again.
        /// </summary>
        private FENRAVIKRouter_TimeSchedule_Chart _child_TimeScheduleChart = null;

        #region Advenced
        #region Administration
        /// <summary>
        /// Disables the export button and this control first, so no further clicks arrive while the
        /// dialog is pending. A pool task then claims _lockFlag and runs the folder dialog on the
        /// UI thread. Both controls are enabled again only in the finally block of
        /// OpenExportSystemLogFileDialog.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Export_Click(object sender, RoutedEventArgs e)
        {
            _child_Administration_SystemLog.bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Export.IsEnabled = false;
            this.IsEnabled = false;
            Task.Factory.StartNew(() =>
            {
                // CompareExchange sets the flag from 0 to 1 only when it was 0. If another holder
                // of _lockFlag already has it, this task does nothing.
                if (Interlocked.CompareExchange(ref _lockFlag, 1, 0) == 0)
                {
                    // Invoke is synchronous, so the task waits here until the dialog method has
                    // returned. The WinForms dialog and the WPF controls it touches are used only
                    // from the UI thread.
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(OpenExportSystemLogFileDialog));
                    // Brings the flag back from 1 to 0. This runs only after the dialog has
                    // closed, because the Invoke above blocks until then.
                    Interlocked.Decrement(ref _lockFlag);
                }
            });
        }

        /// <summary>
        /// Runs on the UI thread. It shows a folder picker and, on OK with a non-blank folder,
        /// queues the log write. Cancel, a blank path, or any exception while showing the dialog
        /// all end silently in the finally block.
        /// </summary>
        private void OpenExportSystemLogFileDialog()
        {
            // Local string captured by the queued write lambda. Within this method it hides the
            // System.IO.Path class name.
            string Path = null;
            try
            {
                System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
                System.Windows.Forms.DialogResult result = folderBrowserDialog.ShowDialog();
                // A cancelled dialog or a whitespace-only path skips the write and shows no
                // message.
                if (result == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(folderBrowserDialog.SelectedPath))
                {
                    Path = folderBrowserDialog.SelectedPath;
                    // The file is named from sModel with a ".log" extension and replaces any file
                    // of that name already in the folder. The write is queued on the UI thread, so
                    // it runs after the finally block has re-enabled the control, and any
                    // exception it throws is caught inside the queued action.
                    this.Dispatcher.BeginInvoke(new Action(() => { try { File.WriteAllText(Path + "\\" + sModel + ".log", _child_Administration_SystemLog.tb_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_result.Text); } catch (Exception) { } }));
                }


            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Runs on OK, on cancel and on an exception alike. It undoes both disables made in
                // the export click handler.
                _child_Administration_SystemLog.bt_PELRAVELRouter_MainPage_Content_Advenced_Administration_SystemLog_Export.IsEnabled = true;
                this.IsEnabled = true;
            }
        }
        #endregion

            #region OperationMode
            /// <summary>
            /// Acts only once all four administration child controls exist. It then passes the
            /// literal operation-mode radio-button name to API_Query_Loading.
            /// </summary>
            private void Bt_PELRAVELRouter_MainPage_Content_Administration_OpMode_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if(_child_Administration_OpMode != null && _child_Administration_SysManagement != null  && _child_Administration_RestoreDef != null  && _child_Administration_SystemLog != null)
            {
                API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_Administration_OpMode");
            }
        }

        /// <summary>
        /// Saving does not send a request here. With all four child controls present, it only shows
        /// a localized warning, tagged with the save button's name. FindResource throws if the
        /// resource key is missing.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Administration_OpMode_Save_Click(object sender, RoutedEventArgs e)
        {
            if (_child_Administration_OpMode != null && _child_Administration_SysManagement != null && _child_Administration_RestoreDef != null && _child_Administration_SystemLog != null)
            {
                InvalidMessageShow((String)FindResource("STR_tb_PELRAVELRouter_MSG_Administration_OperationMode_OpMode_Warning_Content"), "bt_PELRAVELRouter_MainPage_Content_Administration_OpMode_Save");
            }
        }
        #endregion
        #endregion
        #region QoS
        /// <summary>
        /// This handler and the two below it act as one three-way switch: the chosen panel is made
        /// visible, the other two are collapsed, then the radio button's Name goes to
        /// API_Query_Loading. The null guard skips everything while any of the three panels is
        /// still unset, for example if Checked fires before they are created.
        /// </summary>
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Checked(object sender, RoutedEventArgs e)
        {
            if (_child_Qos_AIQos != null && gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS != null && _child_Qos_BandwidthLimiter != null)
            {
                _child_Qos_AIQos.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS.Visibility = Visibility.Visible;
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS.Visibility = Visibility.Collapsed;
                _child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter.Visibility = Visibility.Collapsed;
                API_Query_Loading(rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS.Name);
            }
               
                
        }

        /// <summary>
        /// Same switch as the AI QoS handler, with only the traditional QoS grid left visible.
        /// </summary>
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Checked(object sender, RoutedEventArgs e)
        {
            if (_child_Qos_AIQos != null && gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS != null && _child_Qos_BandwidthLimiter != null)
            {
                _child_Qos_AIQos.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS.Visibility = Visibility.Visible;
                _child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter.Visibility = Visibility.Collapsed;
                API_Query_Loading(rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS.Name);
            }
        }

        /// <summary>
        /// Same switch, with only the bandwidth-limiter panel left visible.
        /// </summary>
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Checked(object sender, RoutedEventArgs e)
        {
            if (_child_Qos_AIQos != null && gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS != null && _child_Qos_BandwidthLimiter != null)
            {
                _child_Qos_AIQos.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS.Visibility = Visibility.Collapsed;
                _child_Qos_BandwidthLimiter.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter.Visibility = Visibility.Visible;
                API_Query_Loading(rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter.Name);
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

        #region AIQoS
        /// <summary>
        /// Sends the same name as selecting the AI QoS radio button, so Cancel issues the same
        /// query as switching to that tab.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (_child_Qos_AIQos != null && gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS != null && _child_Qos_BandwidthLimiter != null)
            {
                    API_Query_Loading(rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS.Name);
            }
        }

        /// <summary>
        /// Saves only when bPrivacy is true. Otherwise it opens the privacy consent popup and a
        /// window mask instead, and no save request is made by this call.
        /// </summary>
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Save_Click(object sender, RoutedEventArgs e)
        {
            if (_child_Qos_AIQos != null && gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS != null && _child_Qos_BandwidthLimiter != null)
            {    
                    if (!bPrivacy)
                    {
                        _child_PrivacyPopoup.gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Visibility = Visibility.Visible;
                        // Asks the UI side named "MainUI" to show the popup mask through
                        // DataCenter.Transfer_ToUI.
                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        // The consent popup has two agree buttons. This path shows the plain one
                        // and collapses the _ForAIQos one.
                        _child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree.Visibility = Visibility.Visible;
                        _child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree_ForAIQos.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Save");
                    }               
            }
        }
        #endregion

        #region TraditionalQoS
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Cancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Save_Click(object sender, RoutedEventArgs e)
        {
        }
        
        #endregion

        #region BandwidthLimiter
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Cancel_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Save_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion
         
        /// <summary>
        /// Requires _child_Qos_AIQos to be already set; only its inner mode grid is null-checked.
        /// Turning AI QoS on shows the mode grid.
        /// </summary>
        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_On_Checked(object sender, RoutedEventArgs e)
        {
            if (_child_Qos_AIQos.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Mode != null)
                _child_Qos_AIQos.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Mode.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Same requirement as the On handler. Turning AI QoS off collapses the mode grid.
        /// </summary>
        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Off_Checked(object sender, RoutedEventArgs e)
        {
            if (_child_Qos_AIQos.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Mode != null)
                _child_Qos_AIQos.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Mode.Visibility = Visibility.Collapsed;
        }

        private async void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Link_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Add_Click(object sender, RoutedEventArgs e)
        {
        }

        public void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_Delete_Click(object sender, RoutedEventArgs e)
        {
        }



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

        /// <summary>
        /// prevent the use of other character
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // An empty composition text is let through unchanged.
            if (e.Text == "")
                return;
            // Lets a keystroke through only when it is exactly one character from '0' to '9'. The
            // length test short-circuits first, so char.Parse never sees a multi-character string.
            // Example: "7" passes, "a" is blocked, and a two-character "12" composition is blocked
            // even though it is all digits.
            if (!(e.Text.Length == 1 && char.Parse(e.Text) >= '0' && char.Parse(e.Text) <= '9'))
            {
                // Marking the event handled stops the rejected text from being inserted.
                e.Handled = true;
                // The handler is meant only for TextBox senders. With any other sender, tb is
                // null.
                System.Windows.Controls.TextBox tb = sender as System.Windows.Controls.TextBox;
                if (e.Text == "\r")
                {
                    // Enter is not inserted; keyboard focus moves to the previous element, not the
                    // next one.
                    tb.MoveFocus(new System.Windows.Input.TraversalRequest((System.Windows.Input.FocusNavigationDirection.Previous)));
                }
                else
                {
                    // Also removes copies of the rejected text already in the box. Example: text
                    // "12-3" with "-" typed becomes "123".
                    tb.Text = tb.Text.Replace(e.Text, "");
                }
            }

        }

        /// <summary>
        /// Blocks only the Paste command; copy and cut still work. Without this, pasted text would
        /// bypass the digit filter, because pasting does not go through PreviewTextInput.
        /// </summary>
        private void textBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {  //prevent pasting
            if (e.Command == ApplicationCommands.Paste)
                e.Handled = true;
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

        #region ParentalControl

        /// <summary>
        /// Two-way switch between the Filters and Time Schedule panels, guarded until both child
        /// controls exist. The chosen radio button's Name goes to API_Query_Loading.
        /// </summary>
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Checked(object sender, RoutedEventArgs e)
        {
            if (_child_ParentalControl_Filters != null && _child_ParentalControl_TimeSchedule != null)
            {
                _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters.Visibility = Visibility.Visible;
                _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule.Visibility = Visibility.Collapsed;

                API_Query_Loading(rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters.Name);
            }
        }

        /// <summary>
        /// Mirror of the Filters handler, with only the Time Schedule panel left visible.
        /// </summary>
        private void Rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Checked(object sender, RoutedEventArgs e)
        {
            if (_child_ParentalControl_Filters != null && _child_ParentalControl_TimeSchedule != null)
            {
                _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters.Visibility = Visibility.Collapsed;
                _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule.Visibility = Visibility.Visible;

                API_Query_Loading(rb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule.Name);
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

        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_On_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Off_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void Cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_BlockTime_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Add_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Handed to each new schedule row as its removeItem delegate in the Add click, so a row
        /// can be taken out of the container through it.
        /// </summary>
        private void TimeSchedule_Remove_Child(FENRAVIKRouter_Schedule_Child obj)
        {
            gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Remove(obj);
        }

        /// <summary>
        /// Shows the chart and draws one rectangle for each checked weekday of each row whose ON
        /// toggle is checked. Rectangles are added to the chart's parent grid on every click, and
        /// this method does not remove any of them.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_ActiveSchedule_Click(object sender, RoutedEventArgs e)
        {
            if (_child_TimeScheduleChart == null)
            {
                _child_TimeScheduleChart = new FENRAVIKRouter_TimeSchedule_Chart(this);
                gr_PELRAVELRouter_MainPage.Children.Add(_child_TimeScheduleChart);
                // Places the chart at row 0, column 0 of the main grid, spanning three columns and
                // one row.
                Grid.SetColumn(_child_TimeScheduleChart, 0);
                Grid.SetRow(_child_TimeScheduleChart, 0);
                Grid.SetColumnSpan(_child_TimeScheduleChart, 3);
                Grid.SetRowSpan(_child_TimeScheduleChart, 1);
            }           
            if (_child_TimeScheduleChart != null)
            {
                _child_TimeScheduleChart.Visibility = Visibility.Visible;
                // Moves keyboard focus to the chart's close button once the chart is shown.
                _child_TimeScheduleChart.bt_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_Close.Focus();

                // Every child of the schedule container is cast to
                // FENRAVIKRouter_Schedule_Child, so only schedule rows may be added to it; any
                // other element type throws InvalidCastException here.
                for (int i=0;i< gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Count;i++)
                {
                    // Each row's IsChecked.Value calls below need a non-null value. An
                    // indeterminate checkbox would throw InvalidOperationException.
                    FENRAVIKRouter_Schedule_Child fooScheduleChindControl = (FENRAVIKRouter_Schedule_Child)gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children[i];
                    // Rows whose ON toggle is unchecked are skipped entirely, whatever days they
                    // have checked.
                    if (fooScheduleChindControl.bt_PELRAVELRouter_Schedule_ON.IsChecked.Value)
                    {
                        // Sunday column, at left margin 180. Each weekday block below repeats the
                        // same steps with the left margin 300 units further along: Monday 480
                        // through Saturday 1980.
                        if (fooScheduleChindControl.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Sunday.IsChecked.Value) 
                        {
                            Rectangle doRectangle = new Rectangle();                         
                            doRectangle.Style = (Style)this.FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            // Takes the hour from the text before the first ":". An empty start
                            // time leaves no parts, so indexing [0] throws. A non-numeric hour
                            // makes Convert.ToInt32 throw FormatException.
                            int hours = Convert.ToInt32(fooScheduleChindControl.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0]);
                            // Each hour is a 50-unit row below a 50-unit header. Example: start
                            // "07:30" gives hours 7 and top 50 + 350 = 400.
                            doRectangle.Margin = new Thickness() { Left = 180, Top = 50 + 50 * hours };
                            // The height counts whole hours from the start hour to the stop hour,
                            // and any stop minutes round it up by one more hour. Example: 07:30 to
                            // 18:15 gives 18 - 7 = 11, plus 1 for the 15 minutes, so 12 rows, or
                            // 600 units. A schedule running past midnight is drawn only to the end
                            // of the day.
                            doRectangle.Height = 50 * ScheduleChartRows(hours, fooScheduleChindControl.tbx_PELRAVELRouter_Schedule_StopTime.Text);
                                _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(doRectangle);
                        }
                        // Monday column, at left margin 480.
                        if (fooScheduleChindControl.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Monday.IsChecked.Value)
                        {
                            Rectangle doRectangle = new Rectangle();
                            doRectangle.Style = (Style)this.FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            int hours = Convert.ToInt32(fooScheduleChindControl.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0]);
                            doRectangle.Margin = new Thickness() { Left = 480, Top = 50 + 50 * hours };
                            doRectangle.Height = 50 * ScheduleChartRows(hours, fooScheduleChindControl.tbx_PELRAVELRouter_Schedule_StopTime.Text);
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(doRectangle);
                        }
                        // Tuesday column, at left margin 780.
                        if (fooScheduleChindControl.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Tuesday.IsChecked.Value)
                        {
                            Rectangle doRectangle = new Rectangle();
                            doRectangle.Style = (Style)this.FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            int hours = Convert.ToInt32(fooScheduleChindControl.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0]);
                            doRectangle.Margin = new Thickness() { Left = 780, Top = 50 + 50 * hours };
                            doRectangle.Height = 50 * ScheduleChartRows(hours, fooScheduleChindControl.tbx_PELRAVELRouter_Schedule_StopTime.Text);
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(doRectangle);
                        }
                        // Wednesday column, at left margin 1080.
                        if (fooScheduleChindControl.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Wednesday.IsChecked.Value)
                        {
                            Rectangle doRectangle = new Rectangle();
                            doRectangle.Style = (Style)this.FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            int hours = Convert.ToInt32(fooScheduleChindControl.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0]);
                            doRectangle.Margin = new Thickness() { Left = 1080, Top = 50 + 50 * hours };
                            doRectangle.Height = 50 * ScheduleChartRows(hours, fooScheduleChindControl.tbx_PELRAVELRouter_Schedule_StopTime.Text);
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(doRectangle);
                        }
                        // Thursday column, at left margin 1380.
                        if (fooScheduleChindControl.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Thursday.IsChecked.Value)
                        {
                            Rectangle doRectangle = new Rectangle();
                            doRectangle.Style = (Style)this.FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            int hours = Convert.ToInt32(fooScheduleChindControl.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0]);
                            doRectangle.Margin = new Thickness() { Left = 1380, Top = 50 + 50 * hours };
                            doRectangle.Height = 50 * ScheduleChartRows(hours, fooScheduleChindControl.tbx_PELRAVELRouter_Schedule_StopTime.Text);
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(doRectangle);
                        }
                        // Friday column, at left margin 1680.
                        if (fooScheduleChindControl.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Friday.IsChecked.Value)
                        {
                            Rectangle doRectangle = new Rectangle();
                            doRectangle.Style = (Style)this.FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            int hours = Convert.ToInt32(fooScheduleChindControl.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0]);
                            doRectangle.Margin = new Thickness() { Left = 1680, Top = 50 + 50 * hours };
                            doRectangle.Height = 50 * ScheduleChartRows(hours, fooScheduleChindControl.tbx_PELRAVELRouter_Schedule_StopTime.Text);
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(doRectangle);
                        }
                        // Saturday column, at left margin 1980.
                        if (fooScheduleChindControl.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Saturday.IsChecked.Value)
                        {
                            Rectangle doRectangle = new Rectangle();
                            doRectangle.Style = (Style)this.FindResource("gr_PELRAVELRouter_WiFiSetting_AddSchedule_Rectangle");
                            int hours = Convert.ToInt32(fooScheduleChindControl.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0]);
                            doRectangle.Margin = new Thickness() { Left = 1980, Top = 50 + 50 * hours };
                            doRectangle.Height = 50 * ScheduleChartRows(hours, fooScheduleChindControl.tbx_PELRAVELRouter_Schedule_StopTime.Text);
                            _child_TimeScheduleChart.gr_PELRAVELRouter_MainPage_Content_Active_TimeSchedule_Chart_parent.Children.Add(doRectangle);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new schedule row and gives it TimeSchedule_Remove_Child as its removeItem
        /// delegate before it joins the container.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_PC_AddSchedule_Add_Click(object sender, RoutedEventArgs e)
        {

            // The test is "<= 15", so adding is allowed with up to 15 existing rows. Example: at
            // 15 rows a 16th is added; at 16 rows the message is shown instead.
            if (gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Count <= 15)
            {
                FENRAVIKRouter_Schedule_Child fooScheduleChindControl = new FENRAVIKRouter_Schedule_Child();
                fooScheduleChindControl.removeItem = new FENRAVIKRouter_Schedule_Child.SetObj(TimeSchedule_Remove_Child);
                gr_PELRAVELRouter_PC_Connection_AddSchedule_Child_Content.Children.Add(fooScheduleChindControl);
            }
            else
            {
                // Unlike the other messages in this class, this text is a literal rather than a
                // localized resource.
                InvalidMessageShow("Schedule Count Max");
            }
        }

        #endregion
    }
}
