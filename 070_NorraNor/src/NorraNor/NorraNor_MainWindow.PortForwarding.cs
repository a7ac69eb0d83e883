/*
 * Reads and changes the router's port forwarding rules. GetStatus runs on its own worker thread
 * and refreshes the view only after a successful read. AddNewRule, EditRule, DeleteRule and Enable
 * run on the caller's thread and block it for any countdown the router returns. All of them hold
 * the static PortForwardingLocker, so rule reads and writes on this page never overlap. Every
 * failure ends in Logout(false) posted to the UI thread.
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
        /// <summary>
        /// Shared by all window instances and held across each router call and its countdown sleep.
        /// </summary>
        public static readonly object PortForwardingLocker = new object();
        private void NorraNor_MainWindow_PortForwarding_Init()
        {
            // Binds the list view to the shared rule list and groups it by Name. The Apply button
            // starts disabled and shows Enable only when the cached enable flag is exactly true.
            lv_PortForwarding_PortForwarding_List.ItemsSource = DataCenter.g_UCData.gGalreLioData.gPortForwardingData.rule;
            groupsPortForwardingResult("Name", groupType.name);
            img_PortForwarding_EditPreview.DataContext = DataCenter.g_UCData.gGalreLioData.gStatusData;
            btn_PortForwarding_Reset.Visibility = Visibility.Collapsed;

            btn_PortForwarding_PortForwarding_ApplyEnable.IsEnabled = false;
            btn_PortForwarding_PortForwarding_ApplyEnable.Content = (DataCenter.g_UCData.gGalreLioData.gPortForwardingData.enable == true) ?
                LanguagePackage.UI_Language.Common_Enable :
                LanguagePackage.UI_Language.Common_Disable;
        }

        /// <summary>
        /// Unlike the other pages' reads, this one does not rescan connected clients; it only reads
        /// the rules and then asks the UI thread to reset the view.
        /// </summary>
        private void NorraNor_MainWindow_PortForwarding_GetStatus()
        {
            new Thread(delegate ()
            {
                lock (PortForwardingLocker)
                {
                    try
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        }));

                        //get port forwarding data
                        GalreLio.port_forwarding_obj r_obj = galreLio.cmd_get_port_forwarding();
                        // Any result other than success throws, so the catch logs it and logs the
                        // user out.
                        if (r_obj.result == GalreLio.port_forwarding_result_code.success)
                        {
                            Dispatcher.BeginInvoke((Action)(() =>
                        {
                            //Reset View control
                            Port_Forwarding_Apply_Cancel_Or_Add();
                        }));
                        }
                        else
                        {
                            throw new Exception("cmd_get_port_forwarding failed!");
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
                        // Resets the progress display before hiding the overlay and mask, and runs
                        // on both the success and the failure path.
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            Init_loadingPercent();
                            gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        }));
                    }
                }
            }).Start();
        }

        /// <summary>
        /// Sends one new rule. When the router returns a positive countdown, such as 6, the
        /// progress display is started on the UI thread and this thread sleeps 6000 ms while still
        /// holding the lock. A non-success result is not turned into an exception, so the method
        /// just returns.
        /// </summary>
        private void NorraNor_MainWindow_PortForwarding_AddNewRule(Object o)
        {
            lock (PortForwardingLocker)
            {
                try
                {
                    //Add new port forwarding rule
                    GalreLio.port_forwarding_item_obj portForwardingItemObj = (GalreLio.port_forwarding_item_obj)o;
                    // If o is not a port_forwarding_item_obj, the cast throws before anything is
                    // sent, and the catch path runs.
                    GalreLio.default_result_obj r_obj = galreLio.cmd_add_port_forwarding(portForwardingItemObj);

                    if (r_obj.result == GalreLio.result_code.success && r_obj.countdown > 0)
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            Set_loadingPercent(r_obj.countdown, tag_enable: true);
                        }));
                        //waiting/loading
                        Thread.Sleep(r_obj.countdown * 1000);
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
            }
        }

        /// <summary>
        /// Same flow as AddNewRule, sending the edited rule object to cmd_edit_port_forwarding.
        /// </summary>
        private void NorraNor_MainWindow_PortForwarding_EditRule(Object o)
        {
            lock (PortForwardingLocker)
            {
                try
                {
                    //Edit port forwarding rule
                    GalreLio.port_forwarding_item_obj portForwardingItemObj = (GalreLio.port_forwarding_item_obj)o;

                    GalreLio.default_result_obj r_obj = galreLio.cmd_edit_port_forwarding(portForwardingItemObj);

                    if (r_obj.result == GalreLio.result_code.success && r_obj.countdown > 0)
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            Set_loadingPercent(r_obj.countdown, tag_enable: true);
                        }));
                        //waiting/loading
                        Thread.Sleep(r_obj.countdown * 1000);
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
            }
        }

        /// <summary>
        /// Takes the rule's identifier as a boxed int; a different type makes the unboxing throw
        /// into the catch.
        /// </summary>
        private void NorraNor_MainWindow_PortForwarding_DeleteRule(Object o)
        {
            lock (PortForwardingLocker)
            {
                try
                {
                    //Delete port forwarding rule
                    GalreLio.default_result_obj r_obj = galreLio.cmd_delete_port_forwarding((int)o);

                    if (r_obj.result == GalreLio.result_code.success && r_obj.countdown > 0)
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            Set_loadingPercent(r_obj.countdown, tag_enable: true);
                        }));
                        //waiting/loading
                        Thread.Sleep(r_obj.countdown * 1000);
                    }

                }
                catch (Exception ex)
                {
                    // MessageBox.Show blocks this thread until the box is closed, so the lock
                    // stays held and Logout(false) is queued only after that. The box shows the
                    // stack trace.
                    MessageBox.Show("Error : " + ex.StackTrace);
                    Dispatcher.BeginInvoke((Action)(() =>
                    {
                        Logout(false);
                    }));
                }
            }
        }

        /// <summary>
        /// Sends the requested on/off state directly, without first reading the router's current
        /// state, so the call and any countdown happen even when nothing changes.
        /// </summary>
        private void NorraNor_MainWindow_PortForwarding_Enable(Object o)
        {
            lock (PortForwardingLocker)
            {
                try
                {
                    //Enable port forwarding rule
                    GalreLio.default_result_obj r_obj = galreLio.cmd_enable_port_forwarding((bool)o);

                    if (r_obj.result == GalreLio.result_code.success && r_obj.countdown > 0)
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            Set_loadingPercent(r_obj.countdown, tag_enable: true);
                        }));
                        //waiting/loading
                        Thread.Sleep(r_obj.countdown * 1000);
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
            }
        }
    }

}
