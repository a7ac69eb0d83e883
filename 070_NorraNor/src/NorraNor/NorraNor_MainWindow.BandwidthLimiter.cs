/*
 * Shows and changes the router's bandwidth limiter settings. Init binds the client list and the
 * Enable/Disable button to shared DataCenter data. GetStatus and Apply each start a worker thread
 * that takes the static BandwidthLimiterLocker, so two of these calls never overlap. Router calls
 * go through galreLio on that worker thread, and every control change is posted back with
 * Dispatcher.BeginInvoke. Any failure is logged and ends in a logout.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Management;
using System.Threading;

namespace NorraNor
{
    /// <summary>
    /// Interaction logic for NorraNor_MainWindow.xaml
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Static, so all window instances share it; GetStatus and Apply hold it for their whole
        /// router exchange, countdown sleeps included.
        /// </summary>
        public static readonly object BandwidthLimiterLocker = new object();
        private void NorraNor_MainWindow_BandwidthLimiter_Init()
        {
            lv_BandwidthLimiter_Clients_List.ItemsSource = DataCenter.g_UCData.gGalreLioData.gBandwidthLimiterData.clients_list;
            groupsBandwidthLimiterResult("Name", groupType.name);
            img_BandwidthLimiter_EditPreview.DataContext = DataCenter.g_UCData.gGalreLioData.gStatusData;
            btn_BandwidthLimiter_Reset.Visibility = Visibility.Collapsed;


            // The Apply button starts disabled. Its label is Enable only when the cached enable
            // flag is exactly true, and any other value selects Disable.
            btn_BandwidthLimiter_BandwidthLimiter_ApplyEnable.IsEnabled = false;
            btn_BandwidthLimiter_BandwidthLimiter_ApplyEnable.Content = (DataCenter.g_UCData.gGalreLioData.gBandwidthLimiterData.enable == true) ?
                LanguagePackage.UI_Language.Common_Enable :
                LanguagePackage.UI_Language.Common_Disable;
        }

        /// <summary>
        /// Reads the limiter settings and the connected clients on a new thread and returns at
        /// once, so the blocking router calls never run on the UI thread.
        /// </summary>
        private void NorraNor_MainWindow_BandwidthLimiter_GetStatus()
        {
            new Thread(delegate ()
            {
                lock (BandwidthLimiterLocker)
                {
                    try
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        }));

                        //get bandwidth limiter data
                        GalreLio.get_trafficmonitor_obj r_obj = galreLio.cmd_get_bandwidth_limiter();
                        // Only the result code is checked here; a failed read throws, so the catch
                        // logs it and logs the user out.
                        if (r_obj.result == GalreLio.result_code.success)
                        {
                            GalreLio.status_with_scan_result_obj r_obj_status = galreLio.cmd_get_status_with_scan();
                            if (r_obj_status.result == GalreLio.status_with_scan_result_code.success)
                            {
                                // The list is rebuilt from scratch on each successful scan, wired
                                // clients first, then wireless. Each entry is keyed by the count
                                // before the add, so 2 wired and 1 wireless client give keys 0, 1
                                // and 2. A failed scan keeps the old entries, and the UI update
                                // below still runs.
                                dConnectedClientList.Clear();

                                for (int i = 0; i < r_obj_status.wired.Count; i++)
                                {
                                    dConnectedClientList.Add(dConnectedClientList.Count, new ClientInfo(
                                        r_obj_status.wired[i].mac,
                                        r_obj_status.wired[i].name));
                                }
                                for (int i = 0; i < r_obj_status.wireless.Count; i++)
                                {
                                    dConnectedClientList.Add(dConnectedClientList.Count, new ClientInfo(
                                        r_obj_status.wireless[i].mac,
                                        r_obj_status.wireless[i].name));
                                }
                            }


                            // This is queued before the finally block's hide, so on the UI thread
                            // the label refresh and view reset run first. The mask is hidden here
                            // and again by finally.
                            Dispatcher.BeginInvoke((Action)(() =>
                            {
                                btn_BandwidthLimiter_BandwidthLimiter_ApplyEnable.Content = (DataCenter.g_UCData.gGalreLioData.gBandwidthLimiterData.enable == true) ?
                                        LanguagePackage.UI_Language.Common_Enable :
                                        LanguagePackage.UI_Language.Common_Disable;

                                //Reset View control
                                Bandwidth_Limiter_Apply_Cancel_Or_Add();

                                gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                            }));
                        }
                        else
                        {
                            throw new Exception("cmd_get_bandwidth_limiter failed!");
                        }

                    }
                    catch (Exception ex)
                    {
                        Log.LibLogWriter(ex.Message, true);
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            Logout(false);
                        }));
                    }
                    finally
                    {
                        // Runs on success and failure alike, so the overlay and the mask always
                        // come down.
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        }));
                    }
                }
            }).Start();
        }

        /// <summary>
        /// Sends the new settings in two steps on a new thread: first the on/off switch, then the
        /// settings object. Each step may return a countdown in seconds, which starts the progress
        /// display and makes the worker sleep that long, so the settings are sent only after the
        /// switch's wait. Both waits happen with BandwidthLimiterLocker held, which holds back a
        /// GetStatus started meanwhile.
        /// </summary>
        private void NorraNor_MainWindow_BandwidthLimiter_Apply(Object o)
        {
            new Thread(delegate ()
            {
                lock (BandwidthLimiterLocker)
                {
                    try
                    {
                        //enable bandwidth limiter
                        GalreLio.set_BandwidthLimiter_Obj bandwidthLimiterItemObj = (GalreLio.set_BandwidthLimiter_Obj)o;
                        // If o is not a set_BandwidthLimiter_Obj, the cast throws before anything
                        // is sent, and the catch treats it like a router failure.
                        GalreLio.default_result_obj r_obj = galreLio.cmd_enable_traditional_qos(bandwidthLimiterItemObj.enable);

                        if (r_obj.result == GalreLio.result_code.success)
                        {
                            // A countdown of 3, for example, starts the progress display and
                            // blocks this worker for 1000 * 3 = 3000 ms. The settings step below
                            // waits only for a positive countdown.
                            if (r_obj.countdown != 0)
                            {
                                Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    Set_loadingPercent(r_obj.countdown, tag_enable: true);
                                }));
                                //waiting/loading
                                Thread.Sleep(1000 * r_obj.countdown);
                            }

                            //set bandwidth limiter
                            r_obj = galreLio.cmd_set_bandwidth_limiter(bandwidthLimiterItemObj);
                            if (r_obj.result == GalreLio.result_code.success)
                            {
                                if (r_obj.countdown > 0)
                                {
                                    Dispatcher.BeginInvoke((Action)(() =>
                                    {
                                        Set_loadingPercent(r_obj.countdown, tag_enable: true);
                                    }));
                                    //waiting/loading
                                    Thread.Sleep(1000 * r_obj.countdown);
                                }
                            }
                            else
                            {
                                throw new Exception("cmd_set_traditional_qos failed!");
                            }
                        }
                        else
                        {
                            throw new Exception("cmd_enable_traditional_qos failed!");
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any failure, whether a bad result code, a cast error or an exception
                        // from galreLio, is logged; then the connection error box is shown and
                        // Logout() runs on the UI thread.
                        Log.LibLogWriter(ex.Message, true);
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TopCenterMessageBoxResult tcmBoxResult = TopCenterMessageBox.Show(
                               text: LanguagePackage.UI_Language.TopCenterMessageBox_Text_MSIROUTER_CONNECT_ERROR,
                               buttons: TopCenterMessageBoxButtons.OK);
                            Logout();
                        }));
                    }
                }
            }).Start();
        }
    }

}
