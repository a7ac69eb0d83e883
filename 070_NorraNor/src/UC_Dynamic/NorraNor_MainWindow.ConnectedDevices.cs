/*
 * Fills the dashboard's connected-device lists from a status scan result and handles the
 * per-client block, unblock and edit actions. Device_Connection_Status_Initialize queues one
 * UI-thread update for each of the wired, wireless and USB sections. Each update rebuilds that
 * section's grid of rows, stores the count in the tab button's Tag and enables the tab, or
 * disables it when the list is null or empty. The block, unblock and edit handlers take a MAC
 * string in sender and store it in selectedMac, then either start an API query by key or show an
 * edit overlay that is created on first use. set_PELRAVELFirst_ReslutData builds a request object
 * from the game boost panel's state and returns null if anything throws.
 */
using GalreLio;
using System;
using WindowsApplication1.UC_Dynamic;
using CS_WPF_UC_Service;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using CS_WPF_UI_Lib;
using CS_ItemListContentsViewer;
using CS_Common_Library;
using static CS_Common_Library.CS_WPF_NETComms;
using System.Diagnostics;
using CS_WPF_Design_Ctrl;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Windows.Media;
using System.Globalization;
using WindowsApplication1.UI;
using static System.Net.Mime.MediaTypeNames;
using Accessibility;
using CS_WPF_GlobalUICtrl_Lib;
using CS_WPF_BasicControl_Lib;

namespace UC_Dynamic
{
    public partial class NorraNor_MainWindow : UserControl, IComponentConnector
    {
        /// <summary>
        /// Every control change is queued through Dispatcher.BeginInvoke, so the method returns
        /// before any list is rebuilt, and the lambdas read r_status_with_scan_obj only when they
        /// run. The three sections are queued in the order wired, wireless, USB. A null list is
        /// handled the same way as an empty one.
        /// </summary>
        private void Device_Connection_Status_Initialize(status_with_scan_result_obj r_status_with_scan_obj)
        {
            #region Wired
            if ((r_status_with_scan_obj.wired != null) && (r_status_with_scan_obj.wired.Count > 0))
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // Clearing first makes each scan replace the old rows rather than add to them.
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wired_Clients_Child.Children.Clear();
                    // The Tag holds the row count as a string, e.g. "3" for three clients, and the
                    // empty branch sets "0".
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients.Tag = r_status_with_scan_obj.wired.Count.ToString();
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients.IsEnabled = true;
                    for (int i = 0; i < r_status_with_scan_obj.wired.Count; i++)
                    {
                        // Each row is given this window and its index in the list.
                        FENRAVIKRouter_Wired_Clients_Child clientRow = new FENRAVIKRouter_Wired_Clients_Child(this, i);

                        clientRow.tb_name.Text = r_status_with_scan_obj.wired[i].name;
                        clientRow.tb_ip.Text = r_status_with_scan_obj.wired[i].ip;
                        clientRow.tb_mac.Text = r_status_with_scan_obj.wired[i].mac;
                        clientRow.bBlock = r_status_with_scan_obj.wired[i].blocked;


                        // Even indexes use the first brush and odd indexes the second, so rows 0
                        // and 2 share a colour and row 1 differs. FindResource throws if a key is
                        // not found.
                        if (i % 2 == 0)
                            clientRow.Background = (SolidColorBrush)FindResource("rb_PELRAVELRouter_MainPage_Dashboard_Connection_Status_list_bg");
                        else
                            clientRow.Background = (SolidColorBrush)FindResource("rb_PELRAVELRouter_MainPage_Dashboard_Connection_Status_list_bg2");


                        // Only one of the two buttons is visible at a time: a blocked client shows
                        // unblock, and an unblocked client shows block.
                        if (r_status_with_scan_obj.wired[i].blocked)
                        {
                            clientRow.bt_block.Visibility = Visibility.Collapsed; clientRow.bt_unblock.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            clientRow.bt_block.Visibility = Visibility.Visible; clientRow.bt_unblock.Visibility = Visibility.Collapsed;
                        }

                        // Download comes first and upload second with no unit added, e.g. dlrate
                        // 120 and ulrate 30 give "120 / 30".
                        clientRow.tb_dlul.Text = r_status_with_scan_obj.wired[i].dlrate.ToString() + " / " + r_status_with_scan_obj.wired[i].ulrate.ToString();

                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wired_Clients_Child.Children.Add(clientRow);
                    }
                    // The grid height is fixed at 100 per row, so three clients give 300.
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wired_Clients_Child.Height = 100 * r_status_with_scan_obj.wired.Count;
                }));
            }
            else
            {
                // With no wired clients, the old rows are cleared and the tab is disabled.
                // Unlike the other two sections, the selection is not moved.
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wired_Clients_Child.Children.Clear();
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients.Tag = "0";
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients.IsEnabled = false;
                }));
            }
            #endregion

            #region Wireless
            if ((r_status_with_scan_obj.wireless != null) && (r_status_with_scan_obj.wireless.Count > 0))
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wireless_Clients_Child.Children.Clear();
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients.Tag = r_status_with_scan_obj.wireless.Count.ToString();
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients.IsEnabled = true;
                    for (int i = 0; i < r_status_with_scan_obj.wireless.Count; i++)
                    {
                        FENRAVIKRouter_Wireless_Clients_Child clientRow = new FENRAVIKRouter_Wireless_Clients_Child(this, i);

                        clientRow.tb_name.Text = r_status_with_scan_obj.wireless[i].name;
                        clientRow.tb_ip.Text = r_status_with_scan_obj.wireless[i].ip;
                        clientRow.tb_mac.Text = r_status_with_scan_obj.wireless[i].mac;
                        // A true host flag shows "Host", and anything else shows "Guest".
                        clientRow.tb_identity.Text = (r_status_with_scan_obj.wireless[i].host)? "Host" : "Guest";

                        clientRow.tb_dlul.Text = r_status_with_scan_obj.wireless[i].dlrate.ToString() + " / " + r_status_with_scan_obj.wireless[i].ulrate.ToString();

                        // uptime is taken as a count of seconds.
                        TimeSpan uptimeSpan = TimeSpan.FromSeconds((double)r_status_with_scan_obj.wireless[i].uptime);
                        // Hours are built from TotalHours so that they do not wrap at a day, and
                        // minutes and seconds come from the span. For example, 90061 seconds gives
                        // "25:01:01" and 3661 gives "01:01:01". The "00" format pads to at least
                        // two digits, so 100 hours or more shows three.
                        clientRow.tb_uptime.Text = ((long)uptimeSpan.TotalHours).ToString("00", new CultureInfo("en-US")) + uptimeSpan.ToString(@"\:mm\:ss", new CultureInfo("en-US"));
                        clientRow.bBlock = r_status_with_scan_obj.wireless[i].blocked;

                        if (i % 2 == 0)
                            clientRow.Background = (SolidColorBrush)FindResource("rb_PELRAVELRouter_MainPage_Dashboard_Connection_Status_list_bg");
                        else
                            clientRow.Background = (SolidColorBrush)FindResource("rb_PELRAVELRouter_MainPage_Dashboard_Connection_Status_list_bg2");


                        if (r_status_with_scan_obj.wireless[i].blocked)
                        {
                            clientRow.bt_block.Visibility = Visibility.Collapsed; clientRow.bt_unblock.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            clientRow.bt_block.Visibility = Visibility.Visible; clientRow.bt_unblock.Visibility = Visibility.Collapsed;
                        }


                        // A band value of 2 is shown as "2.4GHz", and any other value is printed
                        // as it is, e.g. 5 gives "5GHz".
                        if (r_status_with_scan_obj.wireless[i].band == 2)
                            clientRow.tb_interface.Text = "2.4GHz";
                        else
                            clientRow.tb_interface.Text = r_status_with_scan_obj.wireless[i].band.ToString() + "GHz";

                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wireless_Clients_Child.Children.Add(clientRow);
                    }
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wireless_Clients_Child.Height = 100 * r_status_with_scan_obj.wireless.Count;
                }));
            }
            else
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients.Tag = "0";
                    // If the tab being disabled is the selected one, the selection moves to the
                    // wired tab and the list click handler is called directly, with null event
                    // args, so the shown list follows it. IsChecked.Value throws if IsChecked is
                    // null.
                    if (_child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients.IsChecked.Value)
                    {
                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients.IsChecked = true;
                        Rb_PELRAVELRouter_MainPage_Dashboard_Connection_List_Click(_child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients, null);
                    }

                    // The tab is disabled only after any change of selection.
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients.IsEnabled = false;
                }));
            }
            #endregion

            #region USB
            if ((r_status_with_scan_obj.usb != null) && (r_status_with_scan_obj.usb.Count > 0))
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_USB_Device_Child.Children.Clear();
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_USB_Device.Tag = r_status_with_scan_obj.usb.Count.ToString();
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_USB_Device.IsEnabled = true;
                    for (int i = 0; i < r_status_with_scan_obj.usb.Count; i++)
                    {
                        FENRAVIKRouter_USB_Device_Child deviceRow = new FENRAVIKRouter_USB_Device_Child(this, i);

                        deviceRow.tb_device_desc.Text = r_status_with_scan_obj.usb[i].description;
                        // total and free are divided by 1024 twice before the GB label is added.
                        // "N2" gives two decimals with the current culture's separators, e.g.
                        // 16777216 shows as "16.00 GB" in en-US.
                        deviceRow.tb_total_space.Text = ((double)r_status_with_scan_obj.usb[i].total / 1024.0 / 1024.0).ToString("N2") + " GB";
                        deviceRow.tb_free_space.Text = ((double)r_status_with_scan_obj.usb[i].free / 1024.0 / 1024.0).ToString("N2") + " GB";

                        if (i % 2 == 0)
                            deviceRow.Background = (SolidColorBrush)FindResource("rb_PELRAVELRouter_MainPage_Dashboard_Connection_Status_list_bg");
                        else
                            deviceRow.Background = (SolidColorBrush)FindResource("rb_PELRAVELRouter_MainPage_Dashboard_Connection_Status_list_bg2");

                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_USB_Device_Child.Children.Add(deviceRow);
                    }
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_USB_Device_Child.Height = 100 * r_status_with_scan_obj.usb.Count;
                }));
            }
            else
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_USB_Device.Tag = "0";
                    // Follows the same selection fallback to the wired tab as the wireless
                    // section.
                    if (_child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_USB_Device.IsChecked.Value)
                    {
                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients.IsChecked = true;
                        Rb_PELRAVELRouter_MainPage_Dashboard_Connection_List_Click(_child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients, null);
                    }
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_USB_Device.IsEnabled = false;
                }));
            }
            #endregion
        }

        /// <summary>
        /// sender carries the MAC string, not the clicked control. It is stored in selectedMac
        /// before the query with the block key is started.
        /// </summary>
        public void setWired_Child_Block(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                // A non-null sender that is not a string makes selectedMac null.
                string selectMAC = sender as string;
                selectedMac = selectMAC;
                API_Query_Loading("Bt_PELRAVELRouter_Dashboard_Wired_Block");
            }
        }

        /// <summary>
        /// Works the same way as the block handler but passes the unblock query key.
        /// </summary>
        public void setWired_Child_UnBlock(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                string selectMAC = sender as string;
                selectedMac = selectMAC;
                API_Query_Loading("Bt_PELRAVELRouter_Dashboard_Wired_UnBlock");
            }
        }

        /// <summary>
        /// Stores the MAC from sender in selectedMac, then shows the edit overlay. The overlay is
        /// created and added to the main grid only on the first call, and later calls make the same
        /// instance visible again.
        /// </summary>
        public void setWired_Child_Edit(object sender)
        {
            if (sender != null)
            {
                string selectMAC = sender as string;
                selectedMac = selectMAC;

                if (_child_StatusScanInfo_Edit == null)
                {
                    _child_StatusScanInfo_Edit = new FENRAVIKRouter_Dashboard_StatusScanInfo_Edit(this);
                    gr_PELRAVELRouter_MainPage.Children.Add(_child_StatusScanInfo_Edit);
                    // The overlay covers columns 0 to 3 and rows 0 to 1 of the main grid.
                    Grid.SetColumn(_child_StatusScanInfo_Edit, 0);
                    Grid.SetRow(_child_StatusScanInfo_Edit, 0);
                    Grid.SetColumnSpan(_child_StatusScanInfo_Edit, 4);
                    Grid.SetRowSpan(_child_StatusScanInfo_Edit, 2);
                }
                _child_StatusScanInfo_Edit.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Reads the game boost panel into a new request object: enable comes from the on checkbox
        /// and rule from DeleteFirstList. Any exception is logged and null is returned, so callers
        /// must handle a null result.
        /// </summary>
        private get_pelravel_first_obj set_PELRAVELFirst_ReslutData()
        {
            try
            {
                get_pelravel_first_obj set_first_data = new get_pelravel_first_obj();
                // IsChecked.Value throws if the checkbox state is null, and that exception lands
                // in the catch below.
                set_first_data.enable = _child_GameBoost.ch_PELRAVELRouter_MainPage_Content_GameBoost_GameFirst_On.IsChecked.Value;
                if (_child_GameBoost.DeleteFirstList != null)
                {
                    set_first_data.rule = _child_GameBoost.DeleteFirstList;
                }
                else
                {
                    set_first_data.rule = null;
                }
                return set_first_data;
            }
            catch (Exception err)
            {
                // Only the stack trace is written to the log, not the exception message.
                Log.LibLogWriter(err.StackTrace, true);
                return null;
            }
        }
    }
}
