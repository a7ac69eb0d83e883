/*
 * Reads and changes the router's parental control rules and the time schedule entries shown on the
 * parental control page. The two GetStatus methods start a worker thread that shows the loading
 * mask, reads the rules from the router, rescans the connected clients into dConnectedClientList
 * and then posts a view reset to the UI thread. The Enable, AddNewRule, EditRule and DeleteRule
 * methods run on the caller's thread and block it for any countdown the router returns. Parental
 * rule work is serialized by ParentalControlLocker, and time schedule work by TimeScheduleLocker,
 * which the TimeSchedule page's methods lock as well.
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
        /// Static, so all window instances share it. Every parental rule read or write below holds
        /// it for the whole router exchange, sleeps included.
        /// </summary>
        public static readonly object ParentalControlLocker = new object();
        private void NorraNor_MainWindow_ParentalControl_Init()
        {
            // The list view shows ParentalControlClients rather than data from DataCenter, while
            // the preview image binds to the shared status data.
            lv_ParentalControl_Client_List.ItemsSource = ParentalControlClients;
            img_ParentalControl_EditPreview.DataContext = DataCenter.g_UCData.gGalreLioData.gStatusData;
            btn_ParentalControl_Reset.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Starts a worker thread and returns at once. The router reads and the client scan run
        /// there, so the UI thread is not blocked by them.
        /// </summary>
        private void NorraNor_MainWindow_ParentalControl_GetStatus()
        {
            new Thread(delegate ()
            {
                lock (ParentalControlLocker)
                {
                    try
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        }));


                        GalreLio.get_parental_obj r_obj = galreLio.cmd_get_parental();
                        // A read that does not report success throws, sending control to the catch
                        // block and a logout.
                        if (r_obj.result == GalreLio.port_forwarding_result_code.success)
                        {
                            // The client scan runs only after the rule read succeeded, and a
                            // failed scan is not treated as an error.
                            GalreLio.status_with_scan_result_obj r_obj_status = galreLio.cmd_get_status_with_scan();
                            if (r_obj_status.result == GalreLio.status_with_scan_result_code.success)
                            {
                                // The list is cleared and refilled with wired clients first, then
                                // wireless ones, each keyed by the list's count before the add.
                                // With 1 wired and 2 wireless clients, the keys are 0, then 1 and
                                // 2. When the scan fails, the old entries stay.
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

                            // Runs on the UI thread only after the rule read succeeded, and after
                            // the list above has been refilled.
                            Dispatcher.BeginInvoke((Action)(() =>
                        {
                            //Reset View control
                            Parental_Control_Apply_Cancel_Or_Add();
                        }));
                        }
                        else
                        {
                            throw new Exception("cmd_get_parental failed!");
                        }

                    }
                    catch (Exception ex)
                    {
                        // MessageBox.Show is called here on the worker thread and returns only
                        // once the box is closed. ParentalControlLocker stays held until then, and
                        // Logout(false) is queued only afterwards. The box shows the stack trace,
                        // not the message.
                        MessageBox.Show("Error : " + ex.StackTrace);
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            Logout(false);
                        }));
                    }
                    finally
                    {
                        // Always queued, so the overlay and the mask come down and the progress
                        // display is reset whether the read succeeded or failed.
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                            Init_loadingPercent();
                        }));
                    }
                }
                
            }).Start();
        }

        /// <summary>
        /// Same flow as the parental read, but for time schedule entries and under
        /// TimeScheduleLocker. It therefore waits for any time schedule call in progress on this
        /// page or on the TimeSchedule page.
        /// </summary>
        private void NorraNor_MainWindow_ParentalControl_GetStatus_TimeSchedule()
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
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        }));


                        GalreLio.get_timeschedule_obj r_obj = galreLio.cmd_get_timeschedule();
                        if (r_obj.result == GalreLio.result_code.success)
                        {
                            GalreLio.status_with_scan_result_obj r_obj_status = galreLio.cmd_get_status_with_scan();
                            // A failed scan here also leaves the previous client entries in place
                            // and still lets the view reset run.
                            if (r_obj_status.result == GalreLio.status_with_scan_result_code.success)
                            {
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
                                //Reset View control
                                Time_Schedule_Apply_Cancel_Or_Add();
                            }));
                        }
                        else
                        {
                            throw new Exception("cmd_get_timeschedule failed!");
                        }

                    }
                    catch (Exception ex)
                    {
                        // As above, the modal box keeps this thread and TimeScheduleLocker busy
                        // until it is closed.
                        MessageBox.Show("Error : " + ex.StackTrace);
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            Logout(false);
                        }));
                    }
                    finally
                    {
                        // Unlike the parental read, this finally block does not reset the progress
                        // display.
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
        /// Turns parental control on or off only when the router's current state differs from the
        /// requested one. This avoids a router call and its countdown when nothing would change;
        /// for example, o = false while the router reports false sends nothing. The method runs on
        /// the caller's thread and blocks it during any countdown. o must be a boxed bool, or the
        /// unboxing throws into the catch block.
        /// </summary>
        private void NorraNor_MainWindow_ParentalControl_Enable(Object o)
        {
            lock (ParentalControlLocker)
            {
                try
                {
                    //check enable status is match 
                    GalreLio.get_parental_obj get_parental_obj_0 = galreLio.cmd_get_parental();
                    if (get_parental_obj_0.result == GalreLio.port_forwarding_result_code.success)
                    {
                        if (get_parental_obj_0.enable != (bool)o)
                        {
                            GalreLio.default_result_obj r_obj = galreLio.cmd_enable_parental((bool)o);
                            if (r_obj.result != GalreLio.result_code.success)
                            {
                                // A failed switch throws, so the catch logs it and logs the user
                                // out; a successful one with countdown 4 sleeps 4000 ms.
                                throw new Exception("cmd_enable_parental failed!");
                            }
                            else if (r_obj.countdown > 0)
                            {
                                Thread.Sleep(r_obj.countdown * 1000);
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_get_parental failed!");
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
        /// Sends one new parental rule and waits out any positive countdown. A result other than
        /// success does not throw here, so the method simply returns. Only an exception, such as a
        /// failed cast of o, leads to the log and Logout(false).
        /// </summary>
        private void NorraNor_MainWindow_ParentalControl_AddNewRule(Object o)
        {
            lock (ParentalControlLocker)
            {
                try
                {
                    //Add new parental rule
                    GalreLio.parental_item_obj parentalItemObj = (GalreLio.parental_item_obj)o;
                    GalreLio.default_result_obj r_obj = galreLio.cmd_add_parental(parentalItemObj);

                    if (r_obj.result == GalreLio.result_code.success && r_obj.countdown > 0)
                    {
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
        /// Same pattern as AddNewRule, sending the rule object to cmd_edit_parental; a non-success
        /// result again returns without error.
        /// </summary>
        private void NorraNor_MainWindow_ParentalControl_EditRule(Object o)
        {
            lock (ParentalControlLocker)
            {
                try
                {
                    //Edit parental rule
                    GalreLio.parental_item_obj parentalItemObj = (GalreLio.parental_item_obj)o;                    
                    GalreLio.default_result_obj r_obj = galreLio.cmd_edit_parental(parentalItemObj);

                    if (r_obj.result == GalreLio.result_code.success && r_obj.countdown > 0)
                    {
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
        /// Takes the rule's key as a string, and the cast throws if o is another type. As with add
        /// and edit, a failed result is not reported.
        /// </summary>
        private void NorraNor_MainWindow_ParentalControl_DeleteRule(Object o)
        {
            lock (ParentalControlLocker)
            {
                try
                {
                    //Delete parental rule                    
                    GalreLio.default_result_obj r_obj = galreLio.cmd_delete_parental((string)o);

                    if (r_obj.result == GalreLio.result_code.success && r_obj.countdown > 0)
                    {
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
        /// Time schedule counterpart of the parental Enable method. It reads the schedule state
        /// under TimeScheduleLocker and switches it only when it differs from the boxed bool in o.
        /// </summary>
        private void NorraNor_MainWindow_ParentalControl_TimeSchedule_Enable(Object o)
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
                                // Only reached when the switch succeeded; a countdown of 3 sleeps
                                // 3000 ms with the lock held.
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
                    Log.LibLogWriter(ex.Message, true);
                    Dispatcher.BeginInvoke((Action)(() =>
                    {
                        Logout(false);
                    }));
                }
            }
        }

        /// <summary>
        /// Adds one time schedule entry from an add_timeschedule_obj and waits out a positive
        /// countdown, printing it to the console first. A non-success result returns without error
        /// here, unlike the TimeSchedule page's version, which throws.
        /// </summary>
        private void NorraNor_MainWindow_ParentalControl_TimeSchedule_AddNewRule(Object o)
        {
            lock (TimeScheduleLocker)
            {
                try
                {
                    //Add new timeschedule rule
                    GalreLio.add_timeschedule_obj timeScheduleItemObj = (GalreLio.add_timeschedule_obj)o;
                    GalreLio.default_result_obj r_obj = galreLio.cmd_add_timeschedule_device(timeScheduleItemObj);

                    if (r_obj.result == GalreLio.result_code.success && r_obj.countdown > 0)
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
                        Logout(false);
                    }));
                }
            }
        }

        /// <summary>
        /// Edits an entry using the same object type used for adding; failure handling matches the
        /// AddNewRule method above.
        /// </summary>
        private void NorraNor_MainWindow_ParentalControl_TimeSchedule_EditRule(Object o)
        {
            lock (TimeScheduleLocker)
            {
                try
                {
                    //Edit timeschedule rule
                    GalreLio.add_timeschedule_obj timeScheduleItemObj = (GalreLio.add_timeschedule_obj)o;
                    GalreLio.default_result_obj r_obj = galreLio.cmd_edit_timeschedule_device(timeScheduleItemObj);

                    if (r_obj.result == GalreLio.result_code.success && r_obj.countdown > 0)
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
                        Logout(false);
                    }));
                }
            }
        }

        /// <summary>
        /// Removes the entry identified by the string in o; a countdown of 2 prints it and sleeps
        /// 2000 ms.
        /// </summary>
        private void NorraNor_MainWindow_ParentalControl_TimeSchedule_DeleteRule(Object o)
        {
            lock (TimeScheduleLocker)
            {
                try
                {
                    //Delete timeschedule rule                    
                    GalreLio.default_result_obj r_obj = galreLio.cmd_delete_timeschedule_device((string)o);

                    if (r_obj.result == GalreLio.result_code.success && r_obj.countdown > 0)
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
                        Logout(false);
                    }));
                }
            }
        }
    }

}
