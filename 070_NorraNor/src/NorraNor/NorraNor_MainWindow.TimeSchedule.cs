/*
 * Handles the time schedule page: it binds the client list, reads the schedule and connected
 * clients, and switches, adds, edits and deletes schedule entries on the router. GetStatus runs on
 * a new thread, while the other methods run on the caller's thread and block it for any countdown.
 * Every method holds the static TimeScheduleLocker, which the parental control page's time
 * schedule methods also lock, so schedule calls from both pages run one at a time. Failures are
 * logged, reported with the connection error box and followed by Logout().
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
        /// Static, and shared with the ParentalControl page's time schedule methods; it is held
        /// through each router call and its countdown.
        /// </summary>
        public static readonly object TimeScheduleLocker = new object();
        private void NorraNor_MainWindow_TimeSchedule_Init()
        {
            // The list view shows TimeScheduleClients, and the preview image binds to the shared
            // status data.
            lv_Time_Schedule_Client_List.ItemsSource = TimeScheduleClients;
            img_Time_Schedule_EditPreview.DataContext = DataCenter.g_UCData.gGalreLioData.gStatusData;
            btn_Time_Schedule_Reset.Visibility = Visibility.Collapsed;            
        }

        /// <summary>
        /// Reads the schedule and, if that worked, rescans the connected clients, all on a worker
        /// thread that returns nothing to the caller.
        /// </summary>
        private void NorraNor_MainWindow_TimeSchedule_GetStatus()
        {
            new Thread(delegate ()
            {
                lock (TimeScheduleLocker)
                {
                    try
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                            DataCenter.Transfer_ToUI.Invoke(DataCenter.CMD_UCName_MainUI, DataCenter.CMD_Show_PopWindow_Mask);
                        }));


                        GalreLio.get_timeschedule_obj r_obj = galreLio.cmd_get_timeschedule();
                        // A failed schedule read throws nothing here; it only skips the client
                        // scan, and the view reset below still runs.
                        if (r_obj.result == GalreLio.result_code.success)
                        {
                            GalreLio.status_with_scan_result_obj r_obj_status = galreLio.cmd_get_status_with_scan();
                            if (r_obj_status.result == GalreLio.status_with_scan_result_code.success)
                            {
                                // The list is rebuilt with wired clients first, then wireless,
                                // each keyed by the count before the add: 3 wired and 1 wireless
                                // give keys 0 to 2 and then 3. A failed scan leaves the old
                                // entries in place.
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
                        }

                        // Posted on every path that reaches it without an exception, so the view
                        // is reset even after a failed read.
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            //Reset View control
                            Time_Schedule_Apply_Cancel_Or_Add();
                        }));

                    }
                    catch (Exception ex)
                    {
                        // Logs the error, then shows the connection error prompt.
                        Log.LibLogWriter(ex.Message, true);
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            TopCenterMessageBoxResult tcmBoxResult = TopCenterMessageBox.Show(
                                text: LanguagePackage.UI_Language.TopCenterMessageBox_Text_MSIROUTER_CONNECT_ERROR,
                                buttons: TopCenterMessageBoxButtons.OK);
                            Logout();
                        }));
                    }
                    finally
                    {
                        // Hides the overlay and the mask on both paths, but does not reset the
                        // progress display.
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                            DataCenter.Transfer_ToUI.Invoke(DataCenter.CMD_UCName_MainUI, DataCenter.CMD_Hide_PopWindow_Mask);
                        }));
                    }
                }
            }).Start();
        }

        /// <summary>
        /// Switches the schedule on or off only when the router's current state differs from the
        /// boxed bool in o. For example, o = true while the router reports true sends nothing and
        /// waits for nothing.
        /// </summary>
        private void NorraNor_MainWindow_TimeSchedule_Enable(Object o)
        {
            lock (TimeScheduleLocker)
            {
                try
                {
                    //check enable status is match 
                    GalreLio.get_timeschedule_obj get_timeschedule_obj_0 = galreLio.cmd_get_timeschedule();
                    if (get_timeschedule_obj_0.result == GalreLio.result_code.success)
                    {
                        if (get_timeschedule_obj_0.enable != (bool)o)
                        {
                            GalreLio.default_result_obj r_obj = galreLio.cmd_enable_timeschedule((bool)o);
                            if (r_obj.result != GalreLio.result_code.success)
                            {
                                throw new Exception("cmd_enable_timeschedule failed!");
                            }
                            else if (r_obj.countdown > 0)
                            {
                                //waiting/loading
                                Thread.Sleep(r_obj.countdown * 1000);
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_get_timeschedule failed!");
                    }

                }
                catch (Exception ex)
                {
                    // Every failure in this method, including a failed read or switch, is shown
                    // with the connection error box before Logout() runs on the UI thread.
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
        }

        /// <summary>
        /// Adds one entry and throws when the router does not report success, so a rejected entry
        /// also leads to the error box and a logout. The ParentalControl page's version differs
        /// here: it returns quietly.
        /// </summary>
        private void NorraNor_MainWindow_TimeSchedule_AddNewRule(Object o)
        {
            lock (TimeScheduleLocker)
            {
                try
                {
                    //Add new timeschedule rule
                    GalreLio.add_timeschedule_obj timeScheduleItemObj = (GalreLio.add_timeschedule_obj)o;
                    GalreLio.default_result_obj r_obj = galreLio.cmd_add_timeschedule_device(timeScheduleItemObj);

                    if (r_obj.result != GalreLio.result_code.success)
                    {
                        throw new Exception("cmd_add_timeschedule_device failed!");
                    }
                    else if (r_obj.countdown > 0)
                    {
                        // Prints the countdown before waiting; a countdown of 5 sleeps 5000 ms
                        // with TimeScheduleLocker held.
                        Console.WriteLine("r_obj.countdown:" + r_obj.countdown);

                        //waiting/loading
                        Thread.Sleep(r_obj.countdown * 1000);
                    }

                }
                catch (Exception ex)
                {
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
        }

        /// <summary>
        /// Same flow as AddNewRule, sending the edited entry through cmd_edit_timeschedule_device
        /// with the same object type.
        /// </summary>
        private void NorraNor_MainWindow_TimeSchedule_EditRule(Object o)
        {
            lock (TimeScheduleLocker)
            {
                try
                {
                    //Edit timeschedule rule
                    GalreLio.add_timeschedule_obj timeScheduleItemObj = (GalreLio.add_timeschedule_obj)o;
                    GalreLio.default_result_obj r_obj = galreLio.cmd_edit_timeschedule_device(timeScheduleItemObj);

                    if (r_obj.result != GalreLio.result_code.success)
                    {
                        throw new Exception("cmd_edit_timeschedule_device failed!");
                    }
                    else if (r_obj.countdown > 0)
                    {
                        Console.WriteLine("r_obj.countdown:" + r_obj.countdown);

                        //waiting/loading
                        Thread.Sleep(r_obj.countdown * 1000);
                    }

                }
                catch (Exception ex)
                {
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
        }

        /// <summary>
        /// Deletes the entry named by the string in o. A non-string o makes the cast throw into the
        /// catch, and a rejected delete throws as well.
        /// </summary>
        private void NorraNor_MainWindow_TimeSchedule_DeleteRule(Object o)
        {
            lock (TimeScheduleLocker)
            {
                try
                {
                    //Delete timeschedule rule                    
                    GalreLio.default_result_obj r_obj = galreLio.cmd_delete_timeschedule_device((string)o);

                    if (r_obj.result != GalreLio.result_code.success)
                    {
                        throw new Exception("cmd_delete_timeschedule_device failed!");
                    }
                    else if (r_obj.countdown > 0)
                    {
                        Console.WriteLine("r_obj.countdown:" + r_obj.countdown);

                        //waiting/loading
                        Thread.Sleep(r_obj.countdown * 1000);
                    }

                }
                catch (Exception ex)
                {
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
        }
    }

}
