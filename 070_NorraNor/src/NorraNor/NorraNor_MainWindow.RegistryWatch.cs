/*
 * Handles one firing of a System.Timers buffer timer, so it runs on a thread-pool thread and
 * reaches WPF controls only through Dispatcher. If a session object (galreLio) already exists, the
 * handler checks that its serial is still present and available in the static device list, then
 * either refreshes the model status and re-sends the router "show" command or logs out. If no
 * session exists, it picks the first available device that has both credential fields set and
 * builds a new session in a background task under locker_MainEntry. When auto-login is enabled,
 * that task calls get_status, then get_opmode and, if supported, get_devicestatus, and queues the
 * matching menu and dashboard updates to the UI thread. The fields galreLio, SN and bInitLoginUI
 * are shared with the rest of the window. Every run ends by stopping
 * t_EventRegistryDataWatcherBuffer, so the handler waits for the next Start before it runs again.
 */
#pragma warning disable IDE0044  // "can be readonly" -
#pragma warning disable 0618
#pragma warning disable 0612

using System;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using System.Timers;
using System.Web.UI.WebControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Windows.Storage.Streams;

namespace NorraNor
{
    /// <summary>
    /// Interaction logic for NorraNor_MainWindow.xaml
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Runs once per timer tick and returns only after the synchronous parts are done. Errors
        /// on this thread go to the outer catch; the auto-login task's errors are handled inside
        /// the task itself.
        /// </summary>
        private void T_RegistryWatchBuffer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Called at the start of every tick, before any read of GalreLio.device_list
                // below.
                GalreLio.GalreLio.UpdateFromMyDevicePlace();

                // A non-null galreLio means a session already exists and only needs checking. Null
                // means no session, so the else branch tries to create one and auto-login.
                if (galreLio != null)
                {
                    // All three must hold for the session to be kept: the current serial is not
                    // blank, it is a key in device_list, and that entry is still available. If any
                    // one fails, the else branch logs out.
                    if (!string.IsNullOrEmpty(galreLio.s_Use_currentSN) && !string.IsNullOrWhiteSpace(galreLio.s_Use_currentSN) &&
                        (GalreLio.GalreLio.device_list.ContainsKey(galreLio.s_Use_currentSN) && GalreLio.GalreLio.device_list[galreLio.s_Use_currentSN].available))
                    {
                        // A true result from updateGalreLio for the same serial ends in a
                        // forced logout rather than a UI refresh.
                        if (galreLio.updateGalreLio(galreLio.s_Use_currentSN))
                        {
                            Log.LibLogWriter("T_RegistryWatchBuffer_Elapsed : same galreLio token update!");
                            // Invoke is synchronous, so the timer thread waits while Logout(true)
                            // runs on the UI thread.
                            Dispatcher.Invoke(() =>
                            {
                                Logout(true);
                            });
                        }
                        else
                        {
                            // Reached when the serial is still valid and updateGalreLio returned
                            // false, so the model status is refreshed for that same serial.
                            setModelStatus(galreLio.s_Use_currentSN);

                            //Reset MainUI
                            Byte[] arr_temp;
                            arr_temp = new byte[DataCenter.CMD_Show_PELRAVEL_Router.Length - 8];
                            Array.Copy(DataCenter.CMD_Show_PELRAVEL_Router, 8, arr_temp, 0, arr_temp.Length);
                            Log.LibLogWriter("told DCV2 UI Show");
                            Byte[] arr_temp_1 = new byte[] { 1 };
                            // Array.Resize keeps the first 8 bytes of the command and truncates or
                            // pads the array to 9. The next line then writes 1 at index 8. For
                            // example, a 12-byte command becomes 9 bytes: indexes 0–7 are
                            // unchanged and index 8 holds 1.
                            Array.Resize<byte>(ref DataCenter.CMD_Show_PELRAVEL_Router, 8 + arr_temp_1.Length);
                            Array.Copy(arr_temp_1, 0, DataCenter.CMD_Show_PELRAVEL_Router, 8, arr_temp_1.Length);
                            // The static CMD_Show_PELRAVEL_Router array is changed in place before
                            // it is sent, so any other code that sends it afterwards also gets the
                            // 9-byte form.
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PELRAVEL_Router);
                        }
                    }
                    else
                    {
                        // Reached when the serial is blank, missing from device_list, or marked
                        // unavailable.
                        Log.LibLogWriter("T_RegistryWatchBuffer_Elapsed : different galreLio token update!");
                        Dispatcher.Invoke(() =>
                        {
                            Logout(true);
                        });
                    }

                }
                else
                {
                    
                    // Shows the loading grid and the pop-window mask before the device scan. The
                    // outer finally may hide them again before the background task re-shows them.
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    }));
                    // Stays empty if no device qualifies, which leads to the login-UI branch
                    // further down.
                    string _sSN = "";

                    // Walks device_list in its enumeration order and stops at the first entry that
                    // is available and has non-empty u and p. Only that entry's sn is taken; later
                    // matches are ignored.
                    for (int i = 0; i < GalreLio.GalreLio.device_list.Count; i++)
                    {
                        if (GalreLio.GalreLio.device_list.ElementAt(i).Value.available)
                        {
                            if (!string.IsNullOrEmpty(GalreLio.GalreLio.device_list.ElementAt(i).Value.u))
                            {
                                if (!string.IsNullOrEmpty(GalreLio.GalreLio.device_list.ElementAt(i).Value.p))
                                {
                                    _sSN = GalreLio.GalreLio.device_list.ElementAt(i).Value.sn;
                                    break;
                                }
                            }
                        }
                    }

                    // The sn value read from the entry must also be a key of device_list, because
                    // every later lookup goes through device_list[_sSN].
                    if ((!string.IsNullOrEmpty(_sSN)) && GalreLio.GalreLio.device_list.ContainsKey(_sSN))
                    {
                        // Counts available entries whose ip equals the chosen device's ip, and the
                        // chosen device counts itself. For example, if one other available entry
                        // shares its ip, the count is 2: the constructor then gets false and a log
                        // line is written.
                        int DGatewayError = 0;
                        string IP = GalreLio.GalreLio.device_list[_sSN].ip;
                        for (int i = 0; i < GalreLio.GalreLio.device_list.Count; i++)
                        {
                            if (GalreLio.GalreLio.device_list.ElementAt(i).Value.ip == IP &&
                                        GalreLio.GalreLio.device_list.ElementAt(i).Value.available)
                            {
                                DGatewayError++;
                            }
                        }
                        // The task below reads the SN field when it runs, not a captured copy of
                        // _sSN, so it uses whatever SN holds at that moment.
                        SN = _sSN;

                        // Network calls and session setup run off the timer thread. The timer
                        // thread goes straight on to the outer finally without waiting for this
                        // task.
                        Task.Factory.StartNew(() =>
                        {
                            // Holds locker_MainEntry for the whole setup, including the device
                            // commands, so other code that takes the same lock cannot run
                            // alongside it. UI work inside is queued with BeginInvoke, which does
                            // not wait for the UI thread.
                            lock (locker_MainEntry)
                            {
                                bInitLoginUI = false;
                                // The constructor's second argument is true only when exactly one
                                // available entry uses this ip (DGatewayError == 1).
                                galreLio = new GalreLio.GalreLio(SN, DGatewayError == 1);
                                setModelStatus(galreLio.s_Use_currentSN);

                                // Having two or more available entries on the same ip only logs a
                                // message; setup still continues with the selected serial.
                                if (DGatewayError >= 2)
                                {
                                    Log.LibLogWriter("GalreLio.device_list has more than 2 datas use same IP and still available");
                                }


                                // When auto-login is off, galreLio is set back to null and the
                                // login page is shown, so the next tick sees no session and scans
                                // the devices again.
                                if ((galreLio != null) && galreLio.bAutoLogin)
                                {
                                    try
                                    {
                                        // Hides the login page and shows the loading overlay. This
                                        // is queued only, so it can run on the UI thread while the
                                        // worker is already sending get_status.
                                        this.Dispatcher.BeginInvoke(new System.Action(() =>
                                        {

                                            gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                                            gr_PELRAVELRouter_LoginPage.Visibility = Visibility.Hidden;

                                        }));

                                        GalreLio.status_result_obj r_status_obj;
                                        // get_status must return NO_ERROR, otherwise the trailing
                                        // throw sends control to the catch, which logs out. Its
                                        // result feeds the SDK message, the router initialisers
                                        // and the wizard check.
                                        r_status_obj = galreLio.cmd_get_status();
                                        if (r_status_obj.result == GalreLio.GalreLio.return_code.NO_ERROR)
                                        {
                                            GalreLio.get_opmode_object r_opmode_obj;
                                            r_opmode_obj = galreLio.cmd_get_opmode();
                                            // If get_status succeeds but get_opmode fails, it
                                            // throws as well, so the catch logs it and logs out.
                                            if (r_opmode_obj.result == GalreLio.GalreLio.return_code.NO_ERROR)
                                            {
                                                // Sends the WAN type from the status reply under the
                                                // "PELRAVEL Router_IPV4_" key.
                                                galreLio.SendDataToSDK("PELRAVEL Router_IPV4_", r_status_obj.wanType.ToString());
                                                Log.LibLogWriter("Login Success! Device:" + sModel + ", FW:" + sFWver + ",, Country:" + sCountry + ", Https" + galreLio.s_Host + " ");
                                                // A successful login resets the failure counter,
                                                // clears bInitialize and stores the router flag from
                                                // get_opmode.
                                                LoginFailtime = 0;
                                                bInitialize = false;
                                                bRoutermode = r_opmode_obj.router;
                                                this.Dispatcher.BeginInvoke(new System.Action(() =>
                                                {

                                                    gr_PELRAVELRouter_MainPage_Menu.Visibility = Visibility.Visible;
                                                  
                                                    gr_PELRAVELRouter_MainPage_Content_area.Visibility = Visibility.Visible;


                                                    // These checks only act when sModel is non-empty;
                                                    // when it is empty, the Game Light item and the Game
                                                    // Center height keep their earlier values. The
                                                    // height with Game Light shown (223) is twice the
                                                    // height without it (111.5).
                                                    if ((!string.IsNullOrEmpty(sModel)) && !isMysticLightSupport)
                                                    {
                                                        ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight.Visibility = Visibility.Hidden;
                                                        gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter.Height = 111.5;
                                                    }
                                                    else if ((!string.IsNullOrEmpty(sModel)) && isMysticLightSupport)
                                                    {
                                                        ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight.Visibility = Visibility.Visible;
                                                        gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter.Height = 223;
                                                    }
                                                    // Same rule for the Advanced menu: it is shown or
                                                    // hidden by isAdvancedSupport only when sModel is
                                                    // non-empty.
                                                    if ((!string.IsNullOrEmpty(sModel)) && !isAdvancedSupport)
                                                    {
                                                        ch_PELRAVELRouter_MainPage_Menu_Advenced.Visibility = Visibility.Hidden;
                                                    }
                                                    else if ((!string.IsNullOrEmpty(sModel)) && isAdvancedSupport)
                                                    {
                                                        ch_PELRAVELRouter_MainPage_Menu_Advenced.Visibility = Visibility.Visible;
                                                    }

                                                    // In router opmode the WAN, Parental Control and QoS
                                                    // sub-menus are shown; in any other mode all three
                                                    // are hidden.
                                                    if (r_opmode_obj.router)
                                                    {
                                                        ch_PELRAVELRouter_MainPage_Sub_Menu_WAN.Visibility = Visibility.Visible;
                                                        ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl.Visibility = Visibility.Visible;
                                                        ch_PELRAVELRouter_MainPage_Sub_Menu_QoS.Visibility = Visibility.Visible;
                                                    }
                                                    else
                                                    {
                                                        ch_PELRAVELRouter_MainPage_Sub_Menu_WAN.Visibility = Visibility.Hidden;
                                                        ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl.Visibility = Visibility.Hidden;
                                                        ch_PELRAVELRouter_MainPage_Sub_Menu_QoS.Visibility = Visibility.Hidden;
                                                    }

                                                    // The dashboard is scrolled up and initialised from
                                                    // the status reply only when it is currently
                                                    // visible; otherwise the dashboard and the timers
                                                    // below are left alone.
                                                    if (sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.Visibility == Visibility.Visible)
                                                    {
                                                        sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.ScrollToTop();
                                                        Router_Mode_Initialize(r_status_obj);
                                                        Router_Status_Initialize(r_status_obj);

                                                        // When bRouterFouse is set, polling starts with the
                                                        // two status timers. Otherwise the same 9-byte show
                                                        // command built in the existing-session path is sent
                                                        // to MainUI.
                                                        if (bRouterFouse)
                                                        {
                                                            t_RouterStatus.Start();
                                                            t_DeviceConnectionStatus.Start();
                                                        }
                                                        else
                                                        {
                                                            Byte[] arr_temp;
                                                            arr_temp = new byte[DataCenter.CMD_Show_PELRAVEL_Router.Length - 8];
                                                            Array.Copy(DataCenter.CMD_Show_PELRAVEL_Router, 8, arr_temp, 0, arr_temp.Length);
                                                            Log.LibLogWriter("told DCV2 UI Show");
                                                            Byte[] arr_temp_1 = new byte[] { 1 };
                                                            Array.Resize<byte>(ref DataCenter.CMD_Show_PELRAVEL_Router, 8 + arr_temp_1.Length);
                                                            Array.Copy(arr_temp_1, 0, DataCenter.CMD_Show_PELRAVEL_Router, 8, arr_temp_1.Length);
                                                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PELRAVEL_Router);
                                                        }

                                                        Log.LibLogWriter("NorraNor_MainWindow AutoLogin t_RouterStatus.Start");

                                                    }

                                                    // A status reply with wizard == false marks this as
                                                    // a first run and calls the Internet wizard click
                                                    // handler directly, with a null event argument.
                                                    if (r_status_obj.wizard == false)
                                                    {
                                                        isFirstWizrad = true;
                                                        Bt_PELRAVELRouter_MainPage_Internet_Wizard_Click(this, null);
                                                    }

                                                    Log.LibLogWriter("Dispatcher check status UI end");
                                                }));
                                            }
                                            else throw new Exception("cmd_get_opmode failed!");

                                            // This step runs on the worker thread after the
                                            // main-menu update has been queued. The UI actions
                                            // queued next are dispatched after that update.
                                            if (isphase2Support)
                                            {
                                                GalreLio.get_devicestatus r_dobj;
                                                // A failed device-status call only writes a log
                                                // line: the dashboard panels stay as they were, but
                                                // the subtitle texts below are still set to the Edit
                                                // resource.
                                                r_dobj = galreLio.cmd_get_devicestatus();
                                                if (r_dobj.result == GalreLio.GalreLio.return_code.NO_ERROR)
                                                {
                                                    // Shows only the Device Status panel, hides the
                                                    // client lists, USB list and Internet Status panel,
                                                    // enables both radio buttons and checks Device
                                                    // Status. The reply data is then passed to the
                                                    // dashboard.
                                                    this.Dispatcher.BeginInvoke(new System.Action(() =>
                                                    {
                                                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wired_Clients_list.Visibility =
                                                                        Visibility.Hidden;
                                                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients_list.Visibility =
                                                                        Visibility.Hidden;
                                                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_USB_Device_list.Visibility =
                                                                        Visibility.Hidden;

                                                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Status.Visibility =
                                                                        Visibility.Visible;
                                                        _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Internet_Status.Visibility =
                                                                        Visibility.Hidden;

                                                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status.IsEnabled =
                                                                        true;
                                                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Device_Status.IsEnabled =
                                                                        true;
                                                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Device_Status.IsChecked =
                                                                        true;

                                                        _child_Dashboard.Set_Dashboard_Device_Status_Data(r_dobj);
                                                    }));


                                                }
                                                else
                                                    Log.LibLogWriter("cmd_get_devicestatus result Fail!");

                                                // Whenever phase 2 is supported, both client-list
                                                // subtitles get the Edit string, whether or not
                                                // get_devicestatus succeeded.
                                                this.Dispatcher.BeginInvoke(new System.Action(() =>
                                                {
                                                    _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Device_Wired_Clients_list_subTitle_Block.Text =
                                                                        (string)TryFindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Edit");
                                                    _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Device_Wireless_Clients_list_subTitle_Block.Text =
                                                                        (string)TryFindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Edit");
                                                }));
                                            }
                                            else
                                            {
                                                // Without phase-2 support, both status panels are
                                                // hidden, both radio buttons are disabled and
                                                // unchecked, and the subtitles use the Block string.
                                                this.Dispatcher.BeginInvoke(new System.Action(() =>
                                                {
                                                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Device_Status.Visibility =
                                                                       Visibility.Hidden;
                                                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_Internet_Status.Visibility =
                                                                       Visibility.Hidden;

                                                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status.IsEnabled =
                                                                       false;
                                                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Device_Status.IsEnabled =
                                                                       false;
                                                    _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Device_Status.IsChecked =
                                                                       false;

                                                    _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Device_Wired_Clients_list_subTitle_Block.Text =
                                                                       (string)TryFindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Block");
                                                    _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Device_Wireless_Clients_list_subTitle_Block.Text =
                                                                       (string)TryFindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Device_Connection_Block");
                                                }));

                                            }
                                        }
                                        else throw new Exception("cmd_get_status failed!");
                                    }
                                    catch (Exception e1)
                                    {
                                        // Catches a failed get_status or get_opmode and any other
                                        // exception thrown on the worker; only the stack trace is
                                        // logged. Logout(false) is queued, not waited for.
                                        Log.LibLogWriter("NorraNor_MainWindow" + e1.StackTrace);
                                        this.Dispatcher.BeginInvoke(new System.Action(() => Logout(false)));
                                    }
                                    finally
                                    {
                                        // Runs after the auto-login attempt whatever its outcome,
                                        // so the loading overlay and mask are removed and
                                        // bInitLoginUI is cleared on success and on failure alike.
                                        this.Dispatcher.BeginInvoke(new System.Action(() =>
                                        {
                                            bInitLoginUI = false;
                                            gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                                        }));
                                    }
                                }
                                else
                                {
                                    // Clears the session created just above, so the next tick
                                    // takes the no-session path again.
                                    galreLio = null;
                                    this.Dispatcher.BeginInvoke(new System.Action(() =>
                                    {
                                        Log.LibLogWriter("InitLoginUI !");
                                        InitLoginUI(true);
                                    }));
                                }
                            }
                        });

                    }
                    else
                    {
                        // Reached when no entry is available with both credential fields set, or
                        // when the serial found is not a key of device_list; the login page is
                        // shown instead.
                        this.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            Log.LibLogWriter("API = null,SN =" + _sSN + ",mybe is null or cant find SN in DeviceList");
                            InitLoginUI(true);
                        }));

                    }
                }
            }
            catch (Exception er)
            {
                // Catches exceptions from this thread only; the second argument true is passed to
                // the logger along with the stack trace.
                Log.LibLogWriter("T_RegistryWatchBuffer_Elapsed : Exception!" + er.StackTrace, true);
            }
            finally
            {
                // Synchronous, so the overlay check runs on the UI thread before the timer is
                // stopped. The mask is hidden only if the loading grid is still visible, which
                // prevents a hide command being sent without a matching show.
                Dispatcher.Invoke(() =>
                {
                    if (gr_PELRAVELRouter_Main_Loading.Visibility == Visibility.Visible)
                    {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }
                });

                // Sits in finally, so the timer is stopped even after an exception; the handler
                // runs again only once something restarts t_EventRegistryDataWatcherBuffer.
                t_EventRegistryDataWatcherBuffer.Stop();
            }
        }

        private void T_loadingHiding_Elapsed(object sender, ElapsedEventArgs e)
        {
        }
    }
}
