/*
 * Builds the router login screen from the discovered devices, checks the sign-in fields, and
 * pushes router status readings into the dashboard and game-boost child controls. InitLoginUI
 * fills the device picker from the static GalreLio.device_list and stores the first listed
 * device's serial in SN. The sign-in handler uses SN to create the galreLio instance once, then
 * starts the login query. Router_Status_Initialize queues each dashboard update onto the
 * dispatcher and queues Router_Mode_Initialize when the reported mode differs from mode_index,
 * which that method then records.
 */
using GalreLio;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Windows.Devices.Geolocation;
using Windows.System;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for NorraNor_MainWindow.xaml
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Rebuilds the device picker. Unavailable entries are skipped, the first added row is
        /// checked and its sn goes into SN, and rows are striped. Two or more rows show the
        /// model-picker panel. Exactly one row shows the single-device panel with the model in its
        /// title. No rows, or any exception, shows the router-not-found message instead.
        /// </summary>
        private void InitLoginUI()
        {
            try
            {
                // Clearing first lets the method run again without duplicating rows.
                sp_PELRAVELRouter_Login_model_Child.Children.Clear();

                // Entries are read by position through ElementAt. Striping and first selection use
                // the count of rows already added, not i, so skipped devices leave no gaps; for
                // example, if entry 0 is unavailable, entry 1 becomes the checked first row.
                for (int i = 0; i < GalreLio.GalreLio.device_list.Count; i++)
                {
                    if (!GalreLio.GalreLio.device_list.ElementAt(i).Value.available)
                    {
                        continue;
                    }

                    // Each row gets a reference to this control.
                    FENRAVIKRouter_Login_Model_Child _child_Login_Model_Child = new FENRAVIKRouter_Login_Model_Child(this);

                    // Content carries the model, Tag the mac and _sn the serial, so a selected row
                    // can be traced back to its device.
                    _child_Login_Model_Child.gr_PELRAVELRouter_Login_Model_Child.Content = GalreLio.GalreLio.device_list.ElementAt(i).Value.model;
                    _child_Login_Model_Child.gr_PELRAVELRouter_Login_Model_Child.Tag = GalreLio.GalreLio.device_list.ElementAt(i).Value.mac;
                    _child_Login_Model_Child._sn = GalreLio.GalreLio.device_list.ElementAt(i).Value.sn;
                    // The icon resource key is built from the model name. A model with no matching
                    // resource makes FindResource throw, which lands in the catch block and shows
                    // the not-found message for the whole list.
                    _child_Login_Model_Child.gr_PELRAVELRouter_Login_Model_Child_Icon.Background = (ImageBrush)FindResource("gr_MainPage_Login_Item_" + GalreLio.GalreLio.device_list.ElementAt(i).Value.model + "_image");

                    // Children.Count is read before the Add below, so a count of 0 means this is
                    // the first row being added.
                    if (sp_PELRAVELRouter_Login_model_Child.Children.Count == 0)
                    {
                        _child_Login_Model_Child.gr_PELRAVELRouter_Login_Model_Child.IsChecked = true;
                        SN = GalreLio.GalreLio.device_list.ElementAt(i).Value.sn;
                    }
                    // Rows added at positions 1, 3, 5 and so on get the alternate background; rows
                    // 0, 2, 4 keep the default.
                    if (sp_PELRAVELRouter_Login_model_Child.Children.Count % 2 == 1)
                    {
                        _child_Login_Model_Child.gr_PELRAVELRouter_Login_Model_Child.Background = (SolidColorBrush)FindResource("rb_PELRAVELRouter_MainPage_Dashboard_Connection_Status_list_bg2");
                    }

                    sp_PELRAVELRouter_Login_model_Child.Children.Add(_child_Login_Model_Child);
                }



                if (sp_PELRAVELRouter_Login_model_Child.Children.Count > 0)
                {
                    // With several devices the user must pick one, so the single-device panel is
                    // hidden.
                    if (sp_PELRAVELRouter_Login_model_Child.Children.Count > 1)
                    {
                        gr_PELRAVELRouter_Login_Left.Visibility = Visibility.Collapsed;
                        gr_PELRAVELRouter_Login_Left_model.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        gr_PELRAVELRouter_Login_Left.Visibility = Visibility.Visible;
                        gr_PELRAVELRouter_Login_Left_model.Visibility = Visibility.Collapsed;

                        // SN was set from the only added row, and device_list is indexed by that
                        // sn to fetch its model.
                        sModel = GalreLio.GalreLio.device_list[SN].model;
                        // The placeholder text "GRAXE66" in the localized title is replaced with
                        // the actual model name.
                        tb_PELRAVELRouter_Login_title.Text = FindResource("STR_tb_PELRAVELRouter_Login_title").ToString().Replace("GRAXE66", sModel);
                    }

                }
                else
                {
                    // The single-device panel is shown even with no devices, so the not-found
                    // message appears over it.
                    gr_PELRAVELRouter_Login_Left.Visibility = Visibility.Visible;
                    gr_PELRAVELRouter_Login_Left_model.Visibility = Visibility.Collapsed;
                    InvalidMessageShow(((string)FindResource("STR_tb_PELRAVELRouter_MSG_RouterNotFound_Content1")), 98,
                                                          ((string)FindResource("STR_tb_PELRAVELRouter_MSG_RouterNotFound_Content2")));
                }


            }
            catch (Exception ex)
            {
                // Only the stack trace is written to the log, not the exception message.
                Log.LibLogWriter(ex.StackTrace, false);

                // The catch block falls back to the same layout and message as the empty-list
                // case.
                gr_PELRAVELRouter_Login_Left.Visibility = Visibility.Visible;
                gr_PELRAVELRouter_Login_Left_model.Visibility = Visibility.Collapsed;
                InvalidMessageShow(((string)FindResource("STR_tb_PELRAVELRouter_MSG_RouterNotFound_Content1")), 98,
                                                      ((string)FindResource("STR_tb_PELRAVELRouter_MSG_RouterNotFound_Content2")));
            }
            finally
            {
                // The finally block hides the loading overlay whether the list was built, was
                // empty or failed.
                gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Checks the username before the password, so at most one missing-field message is shown
        /// per click.
        /// </summary>
        private void Bt_PELRAVELRouter_Login_Signin_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(tbx_PELRAVELRouter_Login_Username.Text))
            {
                InvalidMessageShow((string)this.FindResource("STR_Username"));
                return;
            }
            else if (string.IsNullOrEmpty(pbx_PELRAVELRouter_Login_Password.Password))
            {
                InvalidMessageShow((string)this.FindResource("STR_Password"));
                return;
            }

            // The GalreLio instance is built only while none exists and a device serial is known.
            // Model, host IP and vendor are copied from that device's entry at that moment. Later
            // clicks keep the existing instance.
            if (galreLio == null && !string.IsNullOrEmpty(SN))
            {
                galreLio = new GalreLio.GalreLio(SN, false);
                sModel = GalreLio.GalreLio.device_list[SN].model;
                sHostIpAddress = GalreLio.GalreLio.device_list[SN].ip;
                sVendor = GalreLio.GalreLio.device_list[SN].vender;

            }
            // The login query starts with the button's name as its argument whenever both fields
            // are filled.
            API_Query_Loading("bt_PELRAVELRouter_Login_Signin");

        }

        /// <summary>
        /// Maps the router's mode number onto the dashboard's background, mask and second
        /// background brushes, and onto the mode check boxes of both the dashboard and game-boost
        /// controls. isModeInit is true only while this method is applying those changes.
        /// </summary>
        private void Router_Mode_Initialize(GalreLio.status_result_obj r_status_obj)
        {
            isModeInit = true;

            // The game-boost control is created on first use and added to the content area once;
            // later calls reuse it.
            if (_child_GameBoost == null)
            {
                _child_GameBoost = new FENRAVIKRouter_GameCenter_GameBoost(this);
                gr_PELRAVELRouter_MainPage_Content_area.Children.Add(_child_GameBoost);
            }


            // Mode 0 clears every mode check box on both controls and applies the "_no" brushes.
            // Modes 1 to 5 check only their own box and leave the others as they were.
            if (r_status_obj.mode == 0)
            {
                _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai.IsChecked = false;
                _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming.IsChecked = false;
                _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming.IsChecked = false;
                _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH.IsChecked = false;
                _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS.IsChecked = false;

                _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_ai.IsChecked = false;
                _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_gaming.IsChecked = false;
                _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS.IsChecked = false;

                _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)FindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_no");
                _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_no");
                _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_no");
            }
            else if (r_status_obj.mode == 1)
            {
                // Mode 1 is shown with the "ai" brushes and check boxes on both controls.
                _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)FindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_ai");
                _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_ai");
                _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_ai");
                _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai.IsChecked = true;
                _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_ai.IsChecked = true;
            }
            else if (r_status_obj.mode == 2)
            {
                _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)FindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_gaming");
                _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_gaming");
                _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_gaming");
                _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming.IsChecked = true;
                _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_gaming.IsChecked = true;
            }
            else if (r_status_obj.mode == 3)
            {
                // The game-boost control has no streaming or WFH box, so modes 3 and 4 change only
                // the dashboard.
                _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)FindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_streaming");
                _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_streaming");
                _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_streaming");
                _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming.IsChecked = true;
                
            }
            else if (r_status_obj.mode == 4)
            {
                _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)FindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_WFH");
                _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_WFH");
                _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_WFH");
                _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH.IsChecked = true;
            }
            else if (r_status_obj.mode == 5)
            {
                _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)FindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_QoS");
                _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_QoS");
                _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_QoS");
                _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS.IsChecked = true;
                _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS.IsChecked = true;
            }
            // mode_index is stored even for values outside 0 to 5, which change no visuals.
            // Router_Status_Initialize compares against it to decide whether to call this method
            // again.
            mode_index = r_status_obj.mode;
            isModeInit = false;
        }

        /// <summary>
        /// Turns one status reading into dashboard updates. Each value is checked before use, and
        /// every UI write is queued on the dispatcher. A null reading changes nothing.
        /// </summary>
        private void Router_Status_Initialize(GalreLio.status_result_obj r_status_obj)
        {
            if (r_status_obj != null)
            {
                // Both the internet and the router indicators follow the single internet flag.
                _ = Dispatcher.BeginInvoke(new Action(() => {
                    if (r_status_obj.internet == true)
                    {
                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_nor.Visibility = Visibility.Visible;
                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_error.Visibility = Visibility.Collapsed;

                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Router_Status_nor.Visibility = Visibility.Visible;
                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Router_Status_error.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_nor.Visibility = Visibility.Collapsed;
                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_error.Visibility = Visibility.Visible;

                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Router_Status_nor.Visibility = Visibility.Collapsed;
                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Router_Status_error.Visibility = Visibility.Visible;
                    }
                }));
            }

            // Every step below reads fields of the object, so a null reading stops here.
            if (r_status_obj == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(r_status_obj.devicename))
            {
                _ = Dispatcher.BeginInvoke(new Action(() => {
                    _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Router_Name.Text = r_status_obj.devicename;
                }));
            }

            // The uptime in seconds is split into parts. For example, 90061 becomes "1Days 1Hrs
            // 1Mins 1Sec". The TimeSpan is built before queuing, so the lambda only formats it.
            if (r_status_obj.uptime >= 0)
            {
                TimeSpan t = TimeSpan.FromSeconds(r_status_obj.uptime);
                _ = Dispatcher.BeginInvoke(new Action(() => {
                    _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_PowerOn_Time.Text = t.Days + "Days " + t.Hours + "Hrs " + t.Minutes + "Mins " + t.Seconds + "Sec";
                }));
            }

            // Only the first four CPU values are used. For 10, 20, 30 and 40 the average is 25,
            // the ring value is 3.6 × 25 = 90 and the label is "25". The cast to int truncates, so
            // 25.75 also shows as "25".
            if (r_status_obj.cpu != null && r_status_obj.cpu.Count() >= 4)
            {
                double cpu_avg = (r_status_obj.cpu[0] + r_status_obj.cpu[1] + r_status_obj.cpu[2] + r_status_obj.cpu[3]) / 4d;

                _ = Dispatcher.BeginInvoke(new Action(() => {
                    _child_Dashboard._progress_cpu.Value = (((360d / 100) * cpu_avg));
                    _child_Dashboard._text_value_cpu.Text = ((int)(cpu_avg)).ToString();
                    // Each per-core popup line appends the same unit resource to its raw value,
                    // and the bars below take the raw values directly.
                    _child_Dashboard.tb_Dashboard_popup_cpu1_percent.Text = r_status_obj.cpu[0] + ((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ReserveUnit"));
                    _child_Dashboard.tb_Dashboard_popup_cpu2_percent.Text = r_status_obj.cpu[1] + ((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ReserveUnit"));
                    _child_Dashboard.tb_Dashboard_popup_cpu3_percent.Text = r_status_obj.cpu[2] + ((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ReserveUnit"));
                    _child_Dashboard.tb_Dashboard_popup_cpu4_percent.Text = r_status_obj.cpu[3] + ((string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ReserveUnit"));

                    _child_Dashboard.br_Dashboard_popup_cpu1_percent.Value = r_status_obj.cpu[0];
                    _child_Dashboard.br_Dashboard_popup_cpu2_percent.Value = r_status_obj.cpu[1];
                    _child_Dashboard.br_Dashboard_popup_cpu3_percent.Value = r_status_obj.cpu[2];
                    _child_Dashboard.br_Dashboard_popup_cpu4_percent.Value = r_status_obj.cpu[3];
                }));
            }

            // NPU values outside 0 to 100 are ignored. For example, 50 maps to 360 × 0.5 = 180 on
            // the ring.
            if (r_status_obj.npu >= 0 && (r_status_obj.npu <= 100))
            {
                _ = Dispatcher.BeginInvoke(new Action(() => {
                    _child_Dashboard._progress_npu.Value = (360d * (r_status_obj.npu / 100d));
                    _child_Dashboard._text_value_npu.Text = r_status_obj.npu.ToString();
                }));
            }

            // Used memory is (total − free) / total × 100. For total 1000 and free 250 that is
            // 75%, a ring value of 270 and a label of "75". Readings with free above total or
            // negative fields are skipped.
            if (r_status_obj.mem != null && r_status_obj.mem.total >= 0 && r_status_obj.mem.free >= 0 && r_status_obj.mem.total >= r_status_obj.mem.free)
            {
                double mem_usage = ((double)(r_status_obj.mem.total - r_status_obj.mem.free) / (double)r_status_obj.mem.total) * 100;
                _ = Dispatcher.BeginInvoke(new Action(() => {
                    _child_Dashboard._progress_mem.Value = (((360d / 100) * mem_usage));
                    _child_Dashboard._text_value_mem.Text = ((int)mem_usage).ToString();
                }));
            }


            // Unlike the queued updates, Invoke waits for DrawTrafficGraphicData to finish on the
            // dispatcher thread before this method continues.
            _ = Dispatcher.Invoke(DispatcherPriority.Normal, new DrawTrafficGraphicDataDelegate(DrawTrafficGraphicData), r_status_obj );

            if (!string.IsNullOrEmpty(r_status_obj.wanIP))
            {
                if (r_status_obj.wanIP=="0.0.0.0")
                {
                    r_status_obj.wanIP = "";
                }
                _ = Dispatcher.BeginInvoke(new Action(() => {
                    _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Internet.Text = r_status_obj.wanIP;
                }));
            }
            // bPrivacy is set directly on the calling thread, not through the dispatcher.
            bPrivacy = r_status_obj.privacy;
            // mode_index changes only when the queued Router_Mode_Initialize runs. Until then,
            // further readings with the new mode also pass this test.
            if(r_status_obj.mode != mode_index)
            {
                   _ = Dispatcher.BeginInvoke(new Action(() => {
                       Router_Mode_Initialize(r_status_obj);
                   }));
            }
        }
    }
}
