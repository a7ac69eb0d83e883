/*
 * Runs router queries and settings changes through galreLio and applies the results to the main
 * window's menus, dashboard and Wi-Fi channel pickers. Each t_ routine follows the same pattern:
 * it queues the loading overlay and popup mask onto the UI thread, makes one blocking galreLio
 * call on the calling thread, and treats any result other than 0 as failure. A failure throws into
 * its own catch block, which logs and queues Logout(false). Its finally block queues the overlay
 * teardown and Init_loadingPercent, so cleanup runs on success and on failure. The non-t_ helpers
 * touch controls directly and so must run on the UI thread.
 */
using CommonAPI.Lib;
using CommonAPI.Setting;
using GalreLio;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Web.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using Windows.Storage.Streams;
using Windows.UI.Notifications;
using Windows.UI.ViewManagement;
using Win32 = CommonAPI.Win32;
using static System.Net.WebRequestMethods;
using CommonAPI.Pages;
using Windows.ApplicationModel.Activation;

namespace NorraNor
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        private void t_Get_Traditional_Qos()
        {
            // Locks a static object, so two QoS fetches cannot overlap, even from different window
            // instances; a second caller blocks until the first finishes, including its galreLio
            // round trips.
            lock (NorraNor_MainWindow.TraditionalQosLocker)
            {
                try
                {
                    // Controls belong to the dispatcher thread, so every UI change from this
                    // worker is queued with BeginInvoke rather than set directly; the call returns
                    // at once and the galreLio request below starts without waiting for the
                    // overlay to appear.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }));

                    var r_status_obj = this.galreLio.cmd_get_traditional_qos();
                    if (r_status_obj.result == 0)
                    {
                        // The client scan only runs after the QoS query succeeds. A failed scan
                        // throws nothing here: the QoS status is still applied, and the previous
                        // client list is kept because Clear is only reached on success.
                        GalreLio.status_with_scan_result_obj r_scan_obj = this.galreLio.cmd_get_status_with_scan();
                        if (r_scan_obj.result == 0)
                        {
                            // Keys are taken from the running Count, so after Clear they are dense
                            // and unique: wired clients come first, then wireless. For example, 2
                            // wired and 3 wireless clients give keys 0 and 1 for wired and 2, 3
                            // and 4 for wireless.
                            this.dConnectedClientList.Clear();
                            for (int i = 0; i < r_scan_obj.wired.Count; i++)
                            {
                                this.dConnectedClientList.Add(this.dConnectedClientList.Count, new ClientInfo(r_scan_obj.wired[i].mac, r_scan_obj.wired[i].name));
                            }
                            for (int i = 0; i < r_scan_obj.wireless.Count; i++)
                            {
                                this.dConnectedClientList.Add(this.dConnectedClientList.Count, new ClientInfo(r_scan_obj.wireless[i].mac, r_scan_obj.wireless[i].name));
                            }
                        }
                        // r_status_obj is captured by the lambda and read later on the UI thread;
                        // this method does not touch it again after queuing.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.Set_Traditional_Qos_Status(r_status_obj);
                        }));
                    }
                    else
                    {
                        throw new Exception("cmd_get_traditional_qos failed!");
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the block lands here, including the one thrown for a
                    // non-zero QoS result, and ends in a logout.
                    Log.LibLogWriter(ex.Message, true);
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.Logout(false);
                    }));
                }
                finally
                {
                    // Dispatcher operations queued at the same priority run in order, so the
                    // overlay is hidden only after the status update or logout queued above has
                    // run. Unlike the other routines, this teardown does not send the hide-mask
                    // command.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                        this.Init_loadingPercent();
                    }));
                }
            }
        }

        private void t_Set_StatusInfo_Device_Edit(object paramObj)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Set_loadingEnable();
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                // paramObj must be a StatusScanInfo_EditData; any other type throws
                // InvalidCastException, which the catch turns into a logout.
                GalreLio.StatusScanInfo_EditData editData = (GalreLio.StatusScanInfo_EditData)paramObj;
                GalreLio.default_result_obj r_obj = this.galreLio.cmd_set_statusinfo_device_edit(editData);
                if (r_obj.result == 0)
                {
                    // A positive countdown is the wait the router asks for after the edit. The
                    // countdown goes to Set_loadingPercent, and this worker then sleeps countdown
                    // seconds; for example, 5 gives Thread.Sleep(5000). Only this thread blocks,
                    // not the UI.
                    if (r_obj.countdown > 0)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.Set_loadingPercent(r_obj.countdown, 0, 100, true);
                        }));
                        Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    // A non-zero result from the edit call reaches the catch through this throw.
                    throw new Exception("cmd_enable_pelravel_first failed!");
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Logout(false);
                }));
            }
            finally
            {
                // Closes the edit panel whether or not the change succeeded, then removes the
                // overlay and mask and resets the loading state.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this._child_StatusScanInfo_Edit.Visibility = Visibility.Collapsed;
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    this.Init_loadingPercent();
                }));
            }
        }

        private void t_Get_NetStatus()
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Set_loadingEnable();
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                // Fetches the network status; a non-zero result throws into the catch, which logs
                // out.
                GalreLio.get_netStatus r_netstatus_obj = this.galreLio.cmd_get_netstatus();
                if (r_netstatus_obj.result == 0)
                {
                    _ = r_netstatus_obj.net[0];
                    _ = r_netstatus_obj.net[1];
                }
                else
                {
                    throw new Exception("cmd_get_netstatus failed!");
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Logout(false);
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    this.Init_loadingPercent();
                }));
            }
        }

        private void t_Set_DeviceStatus_Connected(object paramObj)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Set_loadingEnable();
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                // paramObj must be an int array of at least two items: item 0 goes to the call as
                // is, and item 1 becomes the flag, true only when it equals 1. A shorter array or
                // another type throws and leads to a logout.
                int[] vs = (int[])paramObj;
                GalreLio.default_result_obj r_obj = this.galreLio.cmd_set_devicestatus_connected(vs[0], vs[1] == 1);
                if (r_obj.result == 0)
                {
                    // Any non-zero countdown triggers the wait, sleeping one second per unit on
                    // this worker; for example, 3 gives 3000 ms before the status objects restart.
                    if (r_obj.countdown != 0)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.Set_loadingPercent(r_obj.countdown, 0, 100, false);
                        }));
                        Thread.Sleep(1000 * r_obj.countdown);
                    }
                    // t_RouterStatus and t_DeviceConnectionStatus are started only after a
                    // successful call and after the countdown wait. These Start calls run on this
                    // worker thread, not through the dispatcher.
                    this.t_RouterStatus.Start();
                    this.t_DeviceConnectionStatus.Start();
                }
                else
                {
                    throw new Exception("cmd_get_netstatus failed!");
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Logout(false);
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    this.Init_loadingPercent();
                }));
            }
        }

        private void t_Get_DeviceStatus()
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Set_loadingEnable();
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                // On success, the device status object is captured and handed to the dashboard
                // child on the UI thread; on failure, the routine logs out.
                GalreLio.get_devicestatus r_obj = this.galreLio.cmd_get_devicestatus();
                if (r_obj.result == 0)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this._child_Dashboard.Set_Dashboard_Device_Status_Data(r_obj);
                    }));
                }
                else
                {
                    throw new Exception("cmd_get_devicestatus failed!");
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace, false);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Logout(false);
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    this.Init_loadingPercent();
                }));
            }
        }

        /// <summary>
        /// Shows the menu and content area and then adjusts entries from the model capabilities and
        /// the operating mode. It runs the dashboard set-up only when the dashboard view is
        /// visible.
        /// </summary>
        private void Set_MainPage_Menu_Status(GalreLio.status_result_obj r_status_obj, GalreLio.get_opmode_object r_opmode_obj)
        {
            this.gr_PELRAVELRouter_MainPage_Menu.Visibility = Visibility.Visible;
            this.gr_PELRAVELRouter_MainPage_Content_area.Visibility = Visibility.Visible;

            //Mystic light control
            if (!String.IsNullOrEmpty(this.sModel) && !isMysticLightSupport)
            {
                this.ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight.Visibility = Visibility.Collapsed;
                this.gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter.Height = 111.5;
            }
            else if (!String.IsNullOrEmpty(this.sModel) && isMysticLightSupport)
            {
                this.ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight.Visibility = Visibility.Visible;
                this.gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter.Height = 111.5 * 2;
            }

            //Advanced control
            if (!String.IsNullOrEmpty(this.sModel) && !isAdvancedSupport)
            {
                this.ch_PELRAVELRouter_MainPage_Menu_Advenced.Visibility = Visibility.Collapsed;
            }
            else if (!String.IsNullOrEmpty(this.sModel) && isAdvancedSupport)
            {
                this.ch_PELRAVELRouter_MainPage_Menu_Advenced.Visibility = Visibility.Visible;
            }

            // In router mode, the WAN, parental control and QoS entries appear and the Advanced
            // submenu grows to 600. Otherwise those three are collapsed and the submenu height
            // drops to 350.
            if (r_opmode_obj.router)
            {
                //Internet control
                this.ch_PELRAVELRouter_MainPage_Sub_Menu_WAN.Visibility = Visibility.Visible;
                //Parental Control control
                this.ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl.Visibility = Visibility.Visible;
                //QOS control
                this.ch_PELRAVELRouter_MainPage_Sub_Menu_QoS.Visibility = Visibility.Visible;

                //advance submenu height control
                this.gr_PELRAVELRouter_MainPage_Sub_Menu_Advenced.Height = 600;
            }
            else
            {
                //Internet control
                this.ch_PELRAVELRouter_MainPage_Sub_Menu_WAN.Visibility = Visibility.Collapsed;
                //Parental Control control
                this.ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl.Visibility = Visibility.Collapsed;
                //QOS control
                this.ch_PELRAVELRouter_MainPage_Sub_Menu_QoS.Visibility = Visibility.Collapsed;

                //advance submenu height control
                this.gr_PELRAVELRouter_MainPage_Sub_Menu_Advenced.Height = 350;
            }

            // Scrolls back to the top and initialises mode and status from the same status object.
            if (this.sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.Visibility == Visibility.Visible)
            {
                this.sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.ScrollToTop();
                Router_Mode_Initialize(r_status_obj);
                Router_Status_Initialize(r_status_obj);

                //Wizard
                if (!r_status_obj.wizard)
                {
                    this.isFirstWizrad = true;
                    this.Bt_PELRAVELRouter_MainPage_Internet_Wizard_Click(this, null);
                }
                else
                {
                    this.t_RouterStatus.Start();
                    this.t_DeviceConnectionStatus.Start();
                }
            }
        }

        /// <summary>
        /// Switches the dashboard to the device-status view: it collapses the client and USB lists
        /// and the internet panel, enables both view radio buttons, and checks the device one. It
        /// fills the data last, after the target panel is visible.
        /// </summary>
        private void Show_Dashboard_Device_Status(GalreLio.get_devicestatus r_dobj)
        {
            this._child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wired_Clients_list.Visibility = Visibility.Collapsed;
            this._child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients_list.Visibility = Visibility.Collapsed;
            this._child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_USB_Device_list.Visibility = Visibility.Collapsed;
            this._child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Status.Visibility = Visibility.Visible;
            this._child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Internet_Status.Visibility = Visibility.Collapsed;
            this._child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status.IsEnabled = true;
            this._child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Device_Status.IsEnabled = true;
            this._child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Device_Status.IsChecked = true;
            this._child_Dashboard.Set_Dashboard_Device_Status_Data(r_dobj);
        }

        /// <summary>
        /// Builds one list of display strings per band, each starting with the localized Auto
        /// entry, and assigns them to the 2.4, 5 and 6 GHz wireless children.
        /// </summary>
        private void Set_Wireless_Channel_List(GalreLio.status_result_obj r_status_obj)
        {
            try
            {
                // FindResource throws if the key is missing, which sends the method to the catch
                // before any child is updated.
                List<string> channel24_list = new List<string>() { (string)this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Channel_Auto") };
                // A null channel list leaves only the Auto entry; each channel number is shown as
                // "CH " plus its value, so channel 36 becomes "CH 36".
                if (r_status_obj.channel_list_2 != null)
                {
                    for (int i = 0; i < r_status_obj.channel_list_2.Count; i++)
                    {
                        channel24_list.Add("CH " + r_status_obj.channel_list_2[i].ToString());
                    }
                }

                List<string> channel5_list = new List<string>() { (string)this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Channel_Auto") };
                if (r_status_obj.channel_list_5 != null)
                {
                    for (int i = 0; i < r_status_obj.channel_list_5.Count; i++)
                    {
                        channel5_list.Add("CH " + r_status_obj.channel_list_5[i].ToString());
                    }
                }

                List<string> channel6_list = new List<string>() { (string)this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Channel_Auto") };
                if (r_status_obj.channel_list_6 != null)
                {
                    for (int i = 0; i < r_status_obj.channel_list_6.Count; i++)
                    {
                        channel6_list.Add("CH " + r_status_obj.channel_list_6[i].ToString());
                    }
                }

                // The PSC list is built like the others but goes only to the 6 GHz child's
                // channel6PSC_list, not to its combo box.
                List<string> channel6_psc_list = new List<string>() { (string)this.FindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Channel_Auto") };
                if (r_status_obj.Channel_list_6_psc != null)
                {
                    for (int i = 0; i < r_status_obj.Channel_list_6_psc.Count; i++)
                    {
                        channel6_psc_list.Add("CH " + r_status_obj.Channel_list_6_psc[i].ToString());
                    }
                }

                // Each child gets the same list instance as its combo ItemsSource and in its
                // channel6_list field, whatever the band. All assignments happen after every list
                // is built, so a failure above leaves all three children unchanged.
                this._child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = channel24_list;
                this._child_Wireless_2G.channel6_list = channel24_list;
                this._child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = channel5_list;
                this._child_Wireless_5G.channel6_list = channel5_list;
                this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = channel6_list;
                this._child_Wireless_6G.channel6_list = channel6_list;
                this._child_Wireless_6G.channel6PSC_list = channel6_psc_list;
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.Message + ex.StackTrace, false);
                // Channel_List_Failed is queued instead of called directly, so it runs after the
                // current dispatcher work finishes, even though this method already runs on the UI
                // thread.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Channel_List_Failed();
                }));
            }
        }
    }
}
