/*
 * Shows and applies the router's traditional QoS settings. Init binds the client list and the
 * Enable/Disable button to cached DataCenter data. GetStatus reads the settings and connected
 * clients on a worker thread, while Apply, on the caller's thread, first switches the feature and
 * then sends the settings. Both hold the static TraditionalQosLocker, and any failure is logged
 * and ends in Logout(false).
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
        /// Shared by all window instances; the GetStatus worker and Apply take it for their whole
        /// router exchange.
        /// </summary>
        public static readonly object TraditionalQosLocker = new object();
        private void NorraNor_MainWindow_TraditionalQos_Init()
        {
            lv_TraditionalQos_Clients_List.ItemsSource = DataCenter.g_UCData.gGalreLioData.gTraditionalQosData.clients_list;
            groupsTraditionalQosResult("Name", groupType.name);
            img_TraditionalQos_EditPreview.DataContext = DataCenter.g_UCData.gGalreLioData.gStatusData;
            btn_TraditionalQos_Reset.Visibility = Visibility.Collapsed;

            
            // The Apply button starts disabled; its label is Enable only when the cached enable
            // flag is exactly true.
            btn_TraditionalQos_TraditionalQos_ApplyEnable.IsEnabled = false;
            btn_TraditionalQos_TraditionalQos_ApplyEnable.Content = (DataCenter.g_UCData.gGalreLioData.gTraditionalQosData.enable == true) ?
                LanguagePackage.UI_Language.Common_Enable :
                LanguagePackage.UI_Language.Common_Disable;
        }

        /// <summary>
        /// Starts a worker thread and returns at once. On a successful read, it rescans clients and
        /// then posts a label refresh and a view reset. The finally block hides the overlay and
        /// mask on every path.
        /// </summary>
        private void NorraNor_MainWindow_TraditionalQos_GetStatus()
        {
            new Thread(delegate ()
            {
                lock (TraditionalQosLocker)
                {
                    try
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        }));

                        //get traditional qos data
                        GalreLio.get_traditional_qos_obj r_obj = galreLio.cmd_get_traditional_qos();
                        if (r_obj.result == GalreLio.result_code.success)
                        {
                            GalreLio.status_with_scan_result_obj r_obj_status = galreLio.cmd_get_status_with_scan();
                            if (r_obj_status.result == GalreLio.status_with_scan_result_code.success)
                            {
                                // The list is cleared and refilled wired first, then wireless,
                                // each entry keyed by the count before it is added, so 2 wired and
                                // 2 wireless clients get keys 0 to 3. A failed scan keeps the old
                                // entries and does not stop the UI update.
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


                            Dispatcher.BeginInvoke((Action)(() =>
                        {
                                // The label is recomputed from the cached enable flag before
                                // Traditional_Qos_Apply_Cancel_Or_Add runs; both run on the UI
                                // thread after the scan.
                                btn_TraditionalQos_TraditionalQos_ApplyEnable.Content = (DataCenter.g_UCData.gGalreLioData.gTraditionalQosData.enable == true) ?
                                    LanguagePackage.UI_Language.Common_Enable :
                                    LanguagePackage.UI_Language.Common_Disable;

                            //Reset View control
                            Traditional_Qos_Apply_Cancel_Or_Add();
                        }));
                        }
                        else
                        {
                            throw new Exception("cmd_get_traditional_qos failed!");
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
        /// Runs on the caller's thread, which it blocks for both countdowns. The switch must
        /// succeed before the settings are sent, and the settings are sent only after the switch's
        /// wait. For example, countdowns of 3 and 5 hold TraditionalQosLocker for at least 8
        /// seconds.
        /// </summary>
        private void NorraNor_MainWindow_TraditionalQos_Apply(Object o)
        {
            lock (TraditionalQosLocker)
            {
                try
                {
                    //enable traditional qos
                    GalreLio.set_traditional_qos_obj timeScheduleItemObj = (GalreLio.set_traditional_qos_obj)o;
                    // The cast throws if o is not a set_traditional_qos_obj, and the catch treats
                    // that like a router failure.
                    GalreLio.default_result_obj r_obj = galreLio.cmd_enable_traditional_qos(timeScheduleItemObj.enable);

                    if (r_obj.result == GalreLio.result_code.success)
                    {
                        // Any nonzero countdown is waited out here, while the second step waits
                        // only for a positive one.
                        if (r_obj.countdown != 0)
                        {
                            Dispatcher.BeginInvoke((Action)(() =>
                            {
                                Set_loadingPercent(r_obj.countdown, tag_enable: true);
                            }));
                            //waiting/loading
                            Thread.Sleep(1000 * r_obj.countdown);
                        }

                        //set traditional qos
                        r_obj = galreLio.cmd_set_traditional_qos(timeScheduleItemObj);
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
                    // A failure of either step, or of the cast, is logged and followed by
                    // Logout(false) on the UI thread; no message box is shown.
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke((Action)(() =>
                    {
                        Logout(false);
                    }));
                }
            }
        }
    }

}
