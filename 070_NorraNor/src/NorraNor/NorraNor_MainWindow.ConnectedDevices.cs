/*
 * Fills the dashboard's device lists from one status scan result and handles the actions raised
 * from those lists. Device_Connection_Status_Initialize makes no control change directly: each
 * change is queued with Dispatcher.BeginInvoke and runs later on the control's dispatcher thread,
 * in one queued action for each device kind (wired, wireless and USB). Wired and wireless rows are
 * reused: the panel is grown or trimmed to match the device count and then every row is rewritten,
 * while USB rows are rebuilt from scratch. The block, unblock and edit handlers store the chosen
 * MAC in selectedMac before they start a query or open the edit panel. A separate builder packs
 * the GameBoost first-rule settings into a request object.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Management;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Metadata;
using System.Runtime.Remoting.Services;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Security.Cryptography;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Runtime.Serialization.Json;
using System.Windows.Media.Animation;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Windows.UI.Popups;
using System.Globalization;

namespace NorraNor
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        //---Others Binding---
        private void Device_Connection_Status_Initialize(GalreLio.status_with_scan_result_obj r_status_with_scan_obj)
        {
            // A null or empty wired list takes the else branch, which disables the wired tab and
            // clears its rows. The checks run now, but the queued lambdas read
            // r_status_with_scan_obj only when the dispatcher runs them, so they see any change
            // made to that object in between.
            if (r_status_with_scan_obj.wired != null && r_status_with_scan_obj.wired.Count > 0)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Tag first holds the total wired count, e.g. "4". When isphase2Support is
                    // set, it is overwritten after the loop with the count of available devices
                    // only.
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients.Tag = r_status_with_scan_obj.wired.Count.ToString();
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients.IsEnabled = true;
                    // Counts available devices, but only inside the isphase2Support branch. It
                    // stays 0 when the row rebuild below is skipped.
                    int avaliable_count = 0;

                    // bscan_wried_obj_init guards the row rebuild. It is set before the work and
                    // cleared in finally, so an exception still releases it. While it is set, the
                    // rows are left unchanged, but the tag lines above and below still run.
                    if (bscan_wried_obj_init != true)
                    {
                        bscan_wried_obj_init = true;

                        try
                        {
                            // Rows are reused, not recreated. With 3 devices and 1 existing row,
                            // add_count is 2 and two new rows are appended; with 3 devices and 5
                            // rows, the next block removes the extra 2.
                            if (r_status_with_scan_obj.wired.Count > _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wired_Clients_Child.Children.Count)
                            {
                                //add 
                                int add_count = r_status_with_scan_obj.wired.Count - _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wired_Clients_Child.Children.Count;
                                for (int i = 0; i < add_count; i++)
                                {
                                    FENRAVIKRouter_Wired_Clients_Child newItem = new FENRAVIKRouter_Wired_Clients_Child(this);
                                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wired_Clients_Child.Children.Add(newItem);
                                }
                            }
                            if (r_status_with_scan_obj.wired.Count < _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wired_Clients_Child.Children.Count)
                            {
                                //Remove 
                                int remove_count = _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wired_Clients_Child.Children.Count - r_status_with_scan_obj.wired.Count;
                                // For 3 devices and 5 rows this is RemoveRange(3, 2), which drops
                                // the rows at index 3 and 4. The first rows are kept, so row i
                                // still lines up with device i.
                                _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wired_Clients_Child.Children.RemoveRange(r_status_with_scan_obj.wired.Count, remove_count);
                            }

                            // At this point rows 0 to Count-1 all exist, so device i rewrites row
                            // i. Any field not set here keeps the value it had for that row's
                            // earlier device.
                            for (int i = 0; i < r_status_with_scan_obj.wired.Count; i++)
                            {
                                
                                // This cast relies on the grid holding only
                                // FENRAVIKRouter_Wired_Clients_Child items, which the add step
                                // above guarantees for rows it created.
                                FENRAVIKRouter_Wired_Clients_Child child = (FENRAVIKRouter_Wired_Clients_Child)_child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wired_Clients_Child.Children[i];

                                // The shown ID is the device's 1-based position in the list, not a
                                // value taken from the device.
                                child.tb_id.Text = (i + 1).ToString();
                                child.tb_name.Text = r_status_with_scan_obj.wired[i].name;
                                child.tb_ip.Text = r_status_with_scan_obj.wired[i].ip;
                                // The MAC is upper-cased for display. A null mac throws here,
                                // which ends the loop through the catch below.
                                child.tb_mac.Text = r_status_with_scan_obj.wired[i].mac.ToUpper();
                                child.bBlock = r_status_with_scan_obj.wired[i].blocked;
                                // bAutoIp is written twice, and only the second write, the
                                // device's autoip, remains. Any setter logic on the row runs for
                                // both writes.
                                child.bAutoIp = true;
                                child.bAutoIp = r_status_with_scan_obj.wired[i].autoip;

                                // Rows alternate between two background brushes by index: rows 0,
                                // 2 and 4 get list_bg, rows 1, 3 and 5 get list_bg2. FindResource
                                // throws when a key is missing; the catch below logs that, and the
                                // remaining rows are left unfilled.
                                if (i % 2 == 0)
                                    child.Background = (SolidColorBrush)this.FindResource("rb_PELRAVELRouter_MainPage_Dashboard_Connection_Status_list_bg");
                                else
                                    child.Background = (SolidColorBrush)this.FindResource("rb_PELRAVELRouter_MainPage_Dashboard_Connection_Status_list_bg2");

                                // In router mode exactly one of block and unblock is shown, chosen
                                // by the device's blocked flag. Outside router mode both are
                                // hidden.
                                if (bRoutermode)
                                {
                                    if (r_status_with_scan_obj.wired[i].blocked)
                                    {
                                        child.bt_block.Visibility = System.Windows.Visibility.Collapsed;
                                        child.bt_unblock.Visibility = System.Windows.Visibility.Visible;
                                    }
                                    else
                                    {
                                        child.bt_block.Visibility = System.Windows.Visibility.Visible;
                                        child.bt_unblock.Visibility = System.Windows.Visibility.Collapsed;
                                    }
                                }
                                else
                                {
                                    child.bt_block.Visibility = System.Windows.Visibility.Collapsed;
                                    child.bt_unblock.Visibility = System.Windows.Visibility.Collapsed;
                                }

                                // The phase-2 layout runs after the router-mode step and overrides
                                // it. Block is always hidden; a blocked device shows unblock and
                                // any other device shows edit. This applies outside router mode
                                // too, so unblock can be visible there.
                                if (isphase2Support)
                                {
                                    child.bt_block.Visibility = System.Windows.Visibility.Collapsed;
                                    if (r_status_with_scan_obj.wired[i].blocked)
                                    {
                                        child.bt_edit.Visibility = System.Windows.Visibility.Collapsed;
                                        child.bt_unblock.Visibility = System.Windows.Visibility.Visible;
                                    }
                                    else
                                    {
                                        child.bt_edit.Visibility = System.Windows.Visibility.Visible;
                                        child.bt_unblock.Visibility = System.Windows.Visibility.Collapsed;
                                    }

                                    // Available devices get the main foreground and add to
                                    // avaliable_count; the rest get the disabled foreground.
                                    // TryFindResource returns null for a missing key instead of
                                    // throwing.
                                    if (r_status_with_scan_obj.wired[i].available)
                                    {                                      
                                        child.tb_id.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Main_content_Foreground");
                                        child.tb_name.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Main_content_Foreground");
                                        child.tb_ip.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Main_content_Foreground");
                                        child.tb_mac.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Main_content_Foreground");
                                        avaliable_count++;
                                    }
                                    else
                                    {
                                        child.tb_id.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Sub_content_disable_Foreground");
                                        child.tb_name.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Sub_content_disable_Foreground");
                                        child.tb_ip.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Sub_content_disable_Foreground");
                                        child.tb_mac.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Sub_content_disable_Foreground");
                                    }
                                }
                                else
                                {
                                    // Without phase 2, edit is always hidden, and block and
                                    // unblock keep the result of the router-mode step.
                                    child.bt_edit.Visibility = System.Windows.Visibility.Collapsed;
                                }
                                // Rates are shown as received, download first; 120 and 30 give
                                // "120 / 30".
                                child.tb_dlul.Text = r_status_with_scan_obj.wired[i].dlrate.ToString() + " / " + r_status_with_scan_obj.wired[i].ulrate.ToString();
                            }


                        }
                        catch (Exception exc)
                        {
                            // Only the stack trace is logged. Rows already written keep their new
                            // values, and the rows after the failure keep their old ones.
                            Log.LibLogWriter(exc.StackTrace);
                        }
                        finally
                        {
                            bscan_wried_obj_init = false;
                        }
                        // Each row takes 100 units of height, so 3 devices make the panel 300
                        // high. This runs only when the guard allowed the rebuild.
                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wired_Clients_Child.Height = 100 * r_status_with_scan_obj.wired.Count;
                    }

                    // Replaces the total set above with the available count; 4 devices with 3
                    // available leave "3".
                    if (isphase2Support)
                    {
                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients.Tag = avaliable_count.ToString();
                    }
                }));
            }
            else
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // With no wired devices the tab shows "0" and is disabled, and every row is
                    // removed. The next scan then rebuilds from an empty panel.
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients.Tag = "0";
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients.IsEnabled = false;
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wired_Clients_Child.Children.Clear();
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wired_Clients_Child.Height = 0;
                }));
            }

            // The wireless branch follows the wired one, adding identity, uptime and band columns.
            // In phase 2 it recolors all eight text fields instead of four.
            if (r_status_with_scan_obj.wireless != null && r_status_with_scan_obj.wireless.Count > 0)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients.Tag = r_status_with_scan_obj.wireless.Count.ToString();
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients.IsEnabled = true;
                    int avaliable_count = 0;

                    // bscan_wrieless_obj_init guards this rebuild the same way the wired flag
                    // does. Unlike the wired branch, the panel height at the end of this action is
                    // set even when the rebuild is skipped.
                    if (bscan_wrieless_obj_init != true)
                    {
                        bscan_wrieless_obj_init = true;

                        try
                        {
                            // Grows or trims the wireless panel to the device count, as for wired
                            // rows, so that row i matches device i.
                            if (r_status_with_scan_obj.wireless.Count > _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wireless_Clients_Child.Children.Count)
                            {
                                //add 
                                int add_count = r_status_with_scan_obj.wireless.Count - _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wireless_Clients_Child.Children.Count;
                                for (int i = 0; i < add_count; i++)
                                {
                                    FENRAVIKRouter_Wireless_Clients_Child newItem = new FENRAVIKRouter_Wireless_Clients_Child(this);
                                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wireless_Clients_Child.Children.Add(newItem);
                                }
                            }
                            if (r_status_with_scan_obj.wireless.Count < _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wireless_Clients_Child.Children.Count)
                            {
                                //Remove 
                                int remove_count = _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wireless_Clients_Child.Children.Count - r_status_with_scan_obj.wireless.Count;
                                _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wireless_Clients_Child.Children.RemoveRange(r_status_with_scan_obj.wireless.Count, remove_count);
                            }

                            for (int i = 0; i < r_status_with_scan_obj.wireless.Count; i++)
                            {
                                // The cast expects every child of this panel to be a
                                // FENRAVIKRouter_Wireless_Clients_Child. Any other child type
                                // throws, and the catch below logs it.
                                FENRAVIKRouter_Wireless_Clients_Child child = (FENRAVIKRouter_Wireless_Clients_Child)_child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wireless_Clients_Child.Children[i];

                                child.tb_id.Text = (i + 1).ToString();
                                child.tb_name.Text = r_status_with_scan_obj.wireless[i].name;
                                child.tb_ip.Text = r_status_with_scan_obj.wireless[i].ip;
                                child.tb_mac.Text = r_status_with_scan_obj.wireless[i].mac.ToUpper();
                                // host is a nullable flag: null clears the identity text, true
                                // shows "Host" and false shows "Guest".
                                switch (r_status_with_scan_obj.wireless[i].host)
                                {
                                    case null:
                                        child.tb_identity.Text = "";
                                        break;
                                    case true:
                                        child.tb_identity.Text = "Host";
                                        break;
                                    case false:
                                        child.tb_identity.Text = "Guest";
                                        break;
                                }
                                child.tb_dlul.Text = r_status_with_scan_obj.wireless[i].dlrate.ToString() + " / " + r_status_with_scan_obj.wireless[i].ulrate.ToString();
                                // When uptime is null, the uptime text is left untouched, so a
                                // reused row can keep the value from an earlier device. The value
                                // is seconds; 3725 is shown as "01:02:05". The hours count the
                                // whole time, so 90000 is shown as "25:00:00".
                                if (r_status_with_scan_obj.wireless[i].uptime != null)
                                {
                                    TimeSpan uptimeSpan = TimeSpan.FromSeconds(r_status_with_scan_obj.wireless[i].uptime ?? 0);
                                    child.tb_uptime.Text = ((long)uptimeSpan.TotalHours).ToString("00", new CultureInfo("en-US")) + uptimeSpan.ToString(@"\:mm\:ss", new CultureInfo("en-US"));
                                }

                                // As for wired rows, bAutoIp is set to true first and ends as the
                                // device's autoip.
                                child.bBlock = r_status_with_scan_obj.wireless[i].blocked;
                                child.bAutoIp = true;
                                child.bAutoIp = r_status_with_scan_obj.wireless[i].autoip;

                                if (i % 2 == 0)
                                    child.Background = (SolidColorBrush)this.FindResource("rb_PELRAVELRouter_MainPage_Dashboard_Connection_Status_list_bg");
                                else
                                    child.Background = (SolidColorBrush)this.FindResource("rb_PELRAVELRouter_MainPage_Dashboard_Connection_Status_list_bg2");

                                if (bRoutermode)
                                {
                                    if (r_status_with_scan_obj.wireless[i].blocked)
                                    {
                                        child.bt_block.Visibility = System.Windows.Visibility.Collapsed;
                                        child.bt_unblock.Visibility = System.Windows.Visibility.Visible;
                                    }
                                    else
                                    {
                                        child.bt_block.Visibility = System.Windows.Visibility.Visible;
                                        child.bt_unblock.Visibility = System.Windows.Visibility.Collapsed;
                                    }
                                }
                                else
                                {
                                    child.bt_block.Visibility = System.Windows.Visibility.Collapsed;
                                    child.bt_unblock.Visibility = System.Windows.Visibility.Collapsed;
                                }

                                // band is a nullable number. 2 shows "2.4GHz". 6 shows "6GHz" when
                                // is6GBandSupport is set and "5GHz-2" otherwise. Any other value,
                                // such as 5, shows "5GHz". Null clears the text.
                                switch (r_status_with_scan_obj.wireless[i].band)
                                {
                                    case null:
                                        child.tb_interface.Text = "";
                                        break;
                                    case 2:
                                        child.tb_interface.Text = "2.4GHz";
                                        break;
                                    case 6:
                                        if (is6GBandSupport)
                                            child.tb_interface.Text = r_status_with_scan_obj.wireless[i].band.ToString() + "GHz";
                                        else
                                            child.tb_interface.Text = "5GHz-2";
                                        break;
                                    default:
                                        child.tb_interface.Text = r_status_with_scan_obj.wireless[i].band.ToString() + "GHz";
                                        break;
                                }

                                // Applies the same phase-2 override as for wired rows, but the
                                // disabled color also covers identity, rates, uptime and
                                // interface.
                                if (isphase2Support)
                                {
                                    child.bt_block.Visibility = System.Windows.Visibility.Collapsed;
                                    if (r_status_with_scan_obj.wireless[i].blocked)
                                    {
                                        child.bt_edit.Visibility = System.Windows.Visibility.Collapsed;
                                        child.bt_unblock.Visibility = System.Windows.Visibility.Visible;
                                    }
                                    else
                                    {
                                        child.bt_edit.Visibility = System.Windows.Visibility.Visible;
                                        child.bt_unblock.Visibility = System.Windows.Visibility.Collapsed;
                                    }

                                    if (r_status_with_scan_obj.wireless[i].available)
                                    {
                                        child.tb_id.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Main_content_Foreground");
                                        child.tb_name.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Main_content_Foreground");
                                        child.tb_ip.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Main_content_Foreground");
                                        child.tb_mac.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Main_content_Foreground");
                                        child.tb_identity.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Main_content_Foreground");
                                        child.tb_dlul.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Main_content_Foreground");
                                        child.tb_uptime.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Main_content_Foreground");
                                        child.tb_interface.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Main_content_Foreground");
                                        avaliable_count++;
                                    }
                                    else
                                    {
                                        child.tb_id.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Sub_content_disable_Foreground");
                                        child.tb_name.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Sub_content_disable_Foreground");
                                        child.tb_ip.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Sub_content_disable_Foreground");
                                        child.tb_mac.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Sub_content_disable_Foreground");
                                        child.tb_identity.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Sub_content_disable_Foreground");
                                        child.tb_dlul.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Sub_content_disable_Foreground");
                                        child.tb_uptime.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Sub_content_disable_Foreground");
                                        child.tb_interface.Foreground = (System.Windows.Media.Brush)TryFindResource("tb_PELRAVELRouter_Sub_content_disable_Foreground");
                                    }
                                }
                                else
                                {
                                    child.bt_edit.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            // As in the wired branch, a failure stops the row loop and only the
                            // stack trace is logged; finally then clears the guard flag.
                            Log.LibLogWriter(exc.StackTrace);
                        }
                        finally
                        {
                            bscan_wrieless_obj_init = false;
                        }
                    }

                    // When the rebuild was skipped, avaliable_count is still 0, so in phase 2 the
                    // tag then shows "0".
                    if (isphase2Support)
                    {
                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients.Tag = avaliable_count.ToString();
                    }
                    // Height is 100 per device, so 5 devices give 500.
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wireless_Clients_Child.Height = 100 * r_status_with_scan_obj.wireless.Count;
                }));
            }
            else
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Without phase 2, if the wireless tab was selected, the selection moves to
                    // the wired tab and its click handler is called with null event args, so the
                    // shown list follows a tab that stays enabled. IsChecked.Value requires the
                    // button to have a non-null check state.
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients.Tag = "0";
                    if (isphase2Support == false)
                    {
                        if (_child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients.IsChecked.Value == true)
                        {
                            _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients.IsChecked = true;
                            Rb_PELRAVELRouter_MainPage_Dashboard_Connection_List_Click(_child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients, null);
                        }
                    }
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients.IsEnabled = false;
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wireless_Clients_Child.Children.Clear();
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Wireless_Clients_Child.Height = 0;
                }));
            }


            // USB rows are not reused: the panel is cleared and one new row is built for each
            // device, and each row is given its index i.
            if (r_status_with_scan_obj.usb != null && r_status_with_scan_obj.usb.Count > 0)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_USB_Device_Child.Children.Clear();
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_USB_Device.Tag = r_status_with_scan_obj.usb.Count.ToString();
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_USB_Device.IsEnabled = true;
                    for (int i = 0; i < r_status_with_scan_obj.usb.Count; i++)
                    {

                        FENRAVIKRouter_USB_Device_Child _child = new FENRAVIKRouter_USB_Device_Child(this, i);
                        _child.tb_device_desc.Text = r_status_with_scan_obj.usb[i].description;
                        // Sizes are divided by 1024 twice and shown with two decimals in the
                        // current culture; 5242880 becomes "5.00 GB" where the decimal mark is a
                        // period.
                        _child.tb_total_space.Text = (r_status_with_scan_obj.usb[i].total / 1024.0 / 1024.0).ToString("N2") + " GB";
                        _child.tb_free_space.Text = (r_status_with_scan_obj.usb[i].free / 1024.0 / 1024.0).ToString("N2") + " GB";

                        if (i % 2 == 0)
                            _child.Background = (SolidColorBrush)this.FindResource("rb_PELRAVELRouter_MainPage_Dashboard_Connection_Status_list_bg");
                        else
                            _child.Background = (SolidColorBrush)this.FindResource("rb_PELRAVELRouter_MainPage_Dashboard_Connection_Status_list_bg2");

                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_USB_Device_Child.Children.Add(_child);
                    }
                    // As in the other lists, each USB row takes 100 units of height.
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Connection_USB_Device_Child.Height = 100 * r_status_with_scan_obj.usb.Count;
                }));
            }
            else
            {
                // For an empty USB list, the tag becomes "0" and the tab is disabled, with the
                // same move to the wired tab as in the wireless case when phase 2 is off. Unlike
                // the other empty branches, the USB rows and panel height are left as they were.
                this.Dispatcher.BeginInvoke(new Action(() => 
                {
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_USB_Device.Tag = "0";
                    if (isphase2Support == false)
                    {
                        if (_child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_USB_Device.IsChecked.Value == true)
                        {
                            _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients.IsChecked = true;
                            Rb_PELRAVELRouter_MainPage_Dashboard_Connection_List_Click(_child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients, null);
                        }
                    }   
                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_USB_Device.IsEnabled = false;
                }));
            }
        }

        /// <summary>
        /// sender is read with an as cast to string and stored in selectedMac, so a non-string
        /// sender stores null. A null sender does nothing at all. selectedMac is set before the
        /// block query named here is started.
        /// </summary>
        public void setWired_Child_Block(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                string tag = sender as string;
                selectedMac = tag;
                API_Query_Loading("Bt_PELRAVELRouter_Dashboard_Wired_Block");
            }
        }

        /// <summary>
        /// Works like setWired_Child_Block but starts the unblock query.
        /// </summary>
        public void setWired_Child_UnBlock(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                string tag = sender as string;
                selectedMac = tag;
                API_Query_Loading("Bt_PELRAVELRouter_Dashboard_Wired_UnBlock");
            }
        }

        /// <summary>
        /// selectedMac is set to the given MAC before the edit panel is shown or filled.
        /// </summary>
        public void setDevice_Child_Edit(String tb_mac, String tb_name, String tb_ip, bool bAutoIp, bool bBlock)
        {
            selectedMac = tb_mac;
            // The edit panel is created once, on first use, and added to the main grid at row 0,
            // column 0, spanning 4 columns and 2 rows. Later calls only make it visible again and
            // refill it.
            if (_child_StatusScanInfo_Edit == null)
            {
                _child_StatusScanInfo_Edit = new FENRAVIKRouter_Dashboard_StatusScanInfo_Edit(this);
                gr_PELRAVELRouter_MainPage.Children.Add(_child_StatusScanInfo_Edit);
                Grid.SetColumn(_child_StatusScanInfo_Edit, 0);
                Grid.SetRow(_child_StatusScanInfo_Edit, 0);
                Grid.SetColumnSpan(_child_StatusScanInfo_Edit, 4);
                Grid.SetRowSpan(_child_StatusScanInfo_Edit, 2);
            }
            _child_StatusScanInfo_Edit.Visibility = System.Windows.Visibility.Visible;


            _child_StatusScanInfo_Edit.tbx_PELRAVELRouter_StatusScanInfo_Edit_ComputerName.Text = tb_name;
            // defaultname and defaultIP keep the starting values next to the editable text boxes,
            // so the panel holds both the original and the edited values.
            _child_StatusScanInfo_Edit.defaultname = tb_name;
            _child_StatusScanInfo_Edit.tbx_PELRAVELRouter_StatusScanInfo_Edit_IP.Text = tb_ip;
            _child_StatusScanInfo_Edit.defaultIP = tb_ip;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            _child_StatusScanInfo_Edit.tb_PELRAVELRouter_StatusScanInfo_Edit_Mac.Text = tb_mac;
            // Only the control that matches bBlock is checked here; this code does not clear the
            // other one.
            if (bBlock) _child_StatusScanInfo_Edit.ch_PELRAVELRouter_StatusScanInfo_Block.IsChecked = true;
            else _child_StatusScanInfo_Edit.ch_PELRAVELRouter_StatusScanInfo_Unblock.IsChecked = true;
        }

        /// <summary>
        /// Builds the request from the GameBoost page: enable comes from the GameFirst on toggle
        /// and rule from DeleteFirstList. Both branches of the if leave rule equal to
        /// DeleteFirstList, including when it is null.
        /// </summary>
        private GalreLio.get_pelravel_first_obj set_PELRAVELFirst_ReslutData()
        {
            try
            {
              
                GalreLio.get_pelravel_first_obj _get_pelravel_first_obj = new GalreLio.get_pelravel_first_obj();
                // IsChecked.Value throws if the toggle has no check state; that exception goes to
                // the catch below.
                _get_pelravel_first_obj.enable = _child_GameBoost.ch_PELRAVELRouter_MainPage_Content_GameBoost_GameFirst_On.IsChecked.Value;
                if (_child_GameBoost.DeleteFirstList != null)
                    _get_pelravel_first_obj.rule = _child_GameBoost.DeleteFirstList;
                else
                    _get_pelravel_first_obj.rule = null;
              
                return _get_pelravel_first_obj;
            }
            catch (Exception e)
            {
                // On any exception the stack trace is logged and null is returned, so callers must
                // handle a null result.
                Log.LibLogWriter(e.StackTrace,true);
                return null;
            }
        }

    }
}
