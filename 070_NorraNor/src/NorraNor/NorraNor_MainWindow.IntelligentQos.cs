/*
 * Sets up and applies the router's intelligent QoS page. Apply runs on a new thread and compares
 * the requested on/off state with the cached status flag. When they differ, it switches the
 * feature first and then sends the settings; otherwise it sends only the settings. Each router
 * step may return a countdown that shows the progress display and makes the worker sleep that many
 * seconds. The work holds WifiSsidLocker, so it never overlaps other code that locks the same
 * object.
 */
using System;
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
        private void NorraNor_MainWindow_IntelligentQos_Init()
        {
            img_IntelligentQos_EditPreview.DataContext = DataCenter.g_UCData.gGalreLioData.gStatusData;
            btn_IntelligentQos_Reset.Visibility = Visibility.Collapsed;
        }

        private void NorraNor_MainWindow_IntelligentQos_Apply(Object o)
        {
            new Thread(delegate ()
            {
                lock (WifiSsidLocker)
                {
                    try
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                            DataCenter.Transfer_ToUI.Invoke(DataCenter.CMD_UCName_MainUI, DataCenter.CMD_Show_PopWindow_Mask);
                        }));

                        GalreLio.set_IntelligentQos_Obj set_intelligent_Obj = (GalreLio.set_IntelligentQos_Obj)o;
                        // The cached intelligentqos value is cast to bool, and if it holds
                        // anything else the cast throws and the catch path runs. For example,
                        // requesting true while the cache says true skips
                        // cmd_enable_intelligent_qos and goes straight to the else branch.
                        if (set_intelligent_Obj.enable != (bool)DataCenter.g_UCData.gGalreLioData.gStatusData.intelligentqos)
                        {
                            GalreLio.default_result_obj r_obj = galreLio.cmd_enable_intelligent_qos(set_intelligent_Obj.enable);
                            if (r_obj.result == GalreLio.result_code.success)
                            {
                                // Here a nonzero countdown is enough to wait, while the settings
                                // step below waits only for a positive one.
                                if (r_obj.countdown != 0)
                                {
                                    Dispatcher.BeginInvoke((Action)(() =>
                                    {
                                        Set_loadingPercent(r_obj.countdown, tag_enable: true);
                                    }));
                                    //waiting/loading
                                    Thread.Sleep(1000 * r_obj.countdown);
                                }
                                
                                //set
                                r_obj = galreLio.cmd_set_intelligent_qos(set_intelligent_Obj);
                                // The settings step is attempted only after the switch succeeded
                                // and its wait has finished.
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
                                    throw new Exception("cmd_set_intelligent_qos failed!");
                                }
                            }
                            else
                            {
                                throw new Exception("cmd_enable_intelligent_qos failed!");
                            }
                        }
                        else
                        {
                            // This is the same settings step as in the first branch, without the
                            // on/off switch before it.
                            GalreLio.default_result_obj r_obj = galreLio.cmd_set_intelligent_qos(set_intelligent_Obj);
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
                                throw new Exception("cmd_set_intelligent_qos failed!");
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any failure in either branch is logged; then the connection error box is
                        // shown and Logout() is called on the UI thread.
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
