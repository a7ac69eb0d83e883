/*
 * Manages a router from the main window: it logs in, loads the router's state and switches its
 * operating mode through the galreLio command object. Each entry point first queues a loading
 * overlay on the UI dispatcher and then makes its router calls on the calling thread. A finally
 * block queues the overlay's removal, so the overlay is hidden on every path. Failures are logged
 * and followed by a queued Logout. The nested types give each SSID a stable display colour and
 * pair a MAC address with a name. Static lock objects, login counters and mode_index are state
 * shared with the rest of the partial class.
 */
using CS_CommonAPI.ExtensionMethod;
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.Sockets;
using System.Text;
namespace UC_Dynamic
{
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        private static System.Net.Sockets.Socket udpSocket = null;
        #region Variable
        /// <summary>
        /// These lock objects are static, so a lock taken on one of them serialises that work
        /// across every instance of the control, not just one window.
        /// </summary>
        private static object PortForwardingLocker = new object();
        private static object ParentalControlLocker = new object();
        private static object TimeScheduleLocker = new object();
        private static object TraditionalQosLocker = new object();
        private static object BandwidthLimiterLocker = new object();
        private static object locker_networkchange = new object();
        private static object locker_MainEntry = new object();

        static string s_Root_Path = @"SOFTWARE\PELRAVEL\PELRAVEL Center";
        static int _lockFlag = 0;

        #endregion

        #region class

        /// <summary>
        /// Pairs a client's MAC address with its display name. Both fields start as empty strings.
        /// </summary>
        public class ClientInfo
        {
            public string mac = "";
            public string name = "";
            /// <summary>
            /// Stores both values as passed, so a null argument replaces the empty-string default
            /// with null.
            /// </summary>
            public ClientInfo(string _mac, string _name)
            {
                mac = _mac;
                name = _name;
            }
        }

        #endregion

        #region Safe Module
        /// <summary>
        /// Gives each SSID a colour from a fixed palette and remembers it, so the same SSID gets
        /// the same colour on every later call.
        /// </summary>
        public static class BaseSafeColor
        {
            /// <summary>
            /// Looks up the cache first. On a miss it takes the first palette colour not yet given
            /// to any SSID. When all colours are taken, it hands them out in rotation. A null SSID
            /// makes the dictionary lookup throw ArgumentNullException.
            /// </summary>
            public static System.Windows.Media.Color GetBaseColor(string _SSID)
            {
                if (usedColor.ContainsKey(_SSID))
                {
                    return usedColor[_SSID];
                }
                else
                {
                    // Walks the palette in list order, so new SSIDs get red, green, blue and so on
                    // until every colour has an owner.
                    foreach (System.Windows.Media.Color item in BaseColor)
                    {
                        if (!usedColor.ContainsValue(item))
                        {
                            usedColor.Add(_SSID, item);
                            return item;
                        }
                    }

                    // Reached only after all 24 palette colours are assigned. The 25th new SSID
                    // gets BaseColor[0] and index moves to 1, so the 26th gets BaseColor[1]. After
                    // BaseColor[23] the index wraps back to 0, so two SSIDs can share a colour
                    // from here on.
                    System.Windows.Media.Color c = BaseColor[index];
                    index++;
                    if (index >= BaseColor.Count()) { index = 0; }

                    usedColor.Add(_SSID, c);

                    return c;
                }
            }

            /// <summary>
            /// Holds 24 opaque colours. Their order decides which colour new SSIDs receive first,
            /// so reordering changes existing colour choices after a restart.
            /// </summary>
            public static readonly System.Collections.Generic.List<System.Windows.Media.Color> BaseColor = new  System.Collections.Generic.List<System.Windows.Media.Color>()
            {
                System.Windows.Media.Color.FromArgb(255, 255, 0, 0),
                System.Windows.Media.Color.FromArgb(255, 0, 255, 0),
                System.Windows.Media.Color.FromArgb(255, 0, 0, 255),
                System.Windows.Media.Color.FromArgb(255, 255, 255, 0),
                System.Windows.Media.Color.FromArgb(255, 0, 255, 255),
                System.Windows.Media.Color.FromArgb(255, 255, 0, 255),

                System.Windows.Media.Color.FromArgb(255, 255, 102, 0),
                System.Windows.Media.Color.FromArgb(255, 255, 0, 102),
                System.Windows.Media.Color.FromArgb(255, 0, 255, 102),
                System.Windows.Media.Color.FromArgb(255, 102, 255, 0),
                System.Windows.Media.Color.FromArgb(255, 102, 0, 255),
                System.Windows.Media.Color.FromArgb(255, 0, 102, 255),
                System.Windows.Media.Color.FromArgb(255, 255, 255, 102),
                System.Windows.Media.Color.FromArgb(255, 102, 255, 255),
                System.Windows.Media.Color.FromArgb(255, 255, 102, 255),

                System.Windows.Media.Color.FromArgb(255, 255, 204, 0),
                System.Windows.Media.Color.FromArgb(255, 255, 0, 204),
                System.Windows.Media.Color.FromArgb(255, 0, 255, 204),
                System.Windows.Media.Color.FromArgb(255, 204, 255, 0),
                System.Windows.Media.Color.FromArgb(255, 204, 0, 255),
                System.Windows.Media.Color.FromArgb(255, 0, 204, 255),
                System.Windows.Media.Color.FromArgb(255, 255, 255, 204),
                System.Windows.Media.Color.FromArgb(255, 204, 255, 255),
                System.Windows.Media.Color.FromArgb(255, 255, 204, 255),
            };

            /// <summary>
            /// Static cache from SSID to colour. Entries are only ever added, so an SSID keeps its
            /// colour for the life of the process.
            /// </summary>
            static System.Collections.Generic.Dictionary<string, System.Windows.Media.Color> usedColor = new System.Collections.Generic.Dictionary<string, System.Windows.Media.Color>();
            /// <summary>
            /// Rotation cursor into BaseColor, used only once the palette is used up. It always
            /// stays in the range 0 to 23.
            /// </summary>
            static int index = 0;
        }

        public class BaseSafePosition
        {
            /// <summary>
            /// Returns the given point as is; the signal value has no effect on the result.
            /// </summary>
            public System.Windows.Point GetBasePosition(System.Windows.Point _point, uint _uSingal)
            {
                return _point;
            }
            System.Collections.Generic.Dictionary<System.Windows.Point, uint> usedPosition = new System.Collections.Generic.Dictionary<System.Windows.Point, uint>();
        }



        #endregion
    }
}
namespace UC_Dynamic
{
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        #region Enviroment API
        /// <summary>
        /// Expects s_action_name in the form "user$$password". On a successful login it reports the
        /// serial number to the data-centre client and hides the login page. It then fetches status
        /// and operating mode and queues UI work that starts the refresh timers and shows the main
        /// page. Failed logins are counted, and the fifth failure starts a lock countdown. Blocking
        /// router calls run on the calling thread, and all UI changes are queued through
        /// BeginInvoke.
        /// </summary>
        public void EnviromentAPI(string s_action_name)
        {
            try
            {
                // BeginInvoke only queues this, and the finally block queues the collapse later.
                // Actions at the same priority run in order, so the overlay is shown before it is
                // hidden.
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));

                // Throwing here goes through the catch: the error is logged, a Logout is queued
                // and the overlay is still hidden by finally.
                if (sModel == "GRAX66S")
                {
                    throw new System.Exception("Not support model !");
                }

                string sUser = "";
                string sPassword = "";

                // Splits on "$$" and drops empty pieces. For example, "admin$$pw" gives
                // ["admin","pw"]. "$$pw" gives only ["pw"], and a password that itself contains
                // "$$" is cut at that point.
                string[] param = ((string)s_action_name).Split(new string[] { "$$" }, StringSplitOptions.RemoveEmptyEntries);
                // With fewer than two pieces no login is tried and no message is shown; only the
                // overlay appears and disappears.
                if (param.Count() >= 2)
                {
                    sUser = param[0];
                    sPassword = param[1];

                    // A null galreLio is treated the same as a router that cannot be found.
                    if (galreLio != null)
                    {
                        //Login
                        GalreLio.default_result_obj r_login_obj = galreLio.cmd_login(sUser, sPassword);

                        if (r_login_obj.result == GalreLio.GalreLio.return_code.PROCESS_SUCCESS)
                        {
                            // The message is the serial number followed by "$$SendsLoginSN".
                            // Encoding.ASCII turns any non-ASCII character in it into '?'.
                            string bytePipeLine = "";
                            bytePipeLine = SN;
                            bytePipeLine = bytePipeLine + "$$" + "SendsLoginSN";
                            byte[] buffPipeLine = Encoding.ASCII.GetBytes(bytePipeLine);
                            C_Client.SendData(DataCenter.ComponentID, buffPipeLine);

                            this.Dispatcher.BeginInvoke(new System.Action(() =>
                            {
                                // show main page
                                gr_PELRAVELRouter_LoginPage.Visibility = System.Windows.Visibility.Collapsed;
                            }));

                            //Get Status
                            GalreLio.get_status_obj r_status_obj = galreLio.cmd_get_status();
                            // A failed status query after a successful login throws, so the
                            // session is logged out even though the login page was already hidden.
                            if (r_status_obj.result == GalreLio.GalreLio.return_code.PROCESS_SUCCESS)
                            {
                                // The failure count is reset only here, after both login and
                                // status have succeeded. bInitialize stays false until the queued
                                // UI work below completes.
                                LoginFailtime = 0; //inital login fail time
                                bInitialize = false;

                                //Get Mode
                                GalreLio.get_mode_obj r_opmode_obj = galreLio.cmd_get_opmode();
                                // If the mode query fails nothing is thrown, so the timers are not
                                // started and bInitialize stays false.
                                if (r_opmode_obj.result == GalreLio.GalreLio.return_code.PROCESS_SUCCESS)
                                {
                                    // bRoutermode is set here on the calling thread before the
                                    // queued UI work runs.
                                    bRoutermode = r_opmode_obj.router;   //save mode info

                                    // Runs on the UI thread after the earlier queued actions. The
                                    // data loads and the first refresh come before the timers
                                    // start, and bInitialize is set only after SetMainPage.
                                    this.Dispatcher.BeginInvoke((Action)(async () =>
                                    {
                                        // Get Device interface
                                        deviceUpdateStatus();
                                        // Get Port Forward
                                        portForwardRepeater();

                                        // The firmware check runs when the OEM name is missing or
                                        // is anything other than "PELRAVEL".
                                        if (String.IsNullOrEmpty(sOEMName) || (sOEMName != "PELRAVEL"))
                                        {
                                            validateFWversion();
                                        }

                                        if (supportBandwidthlimiter)
                                        {
                                            bandwidthLimiterRepeater();
                                        }

                                        //Update Status_Message
                                        RefreshStatus();

                                        //Start Timer
                                        t_RouterStatus.Start();
                                        // The router status, device connection and firmware update
                                        // timers start only after a successful login chain.
                                        t_DeviceConnectionStatus.Start();
                                        timerFwUpdateRepeater.Start();

                                        RepeaterTimerCheckBlock();

                                        SetMainPage();
                                        // Set last, so bInitialize reads true only once the whole
                                        // start-up sequence has run.
                                        bInitialize = true;
                                    }));
                                }
                            }
                            else
                            {
                                // Caught below: the stack trace is logged and a Logout is queued.
                                throw new System.Exception("cmd_get_status failed!");
                            }
                        }
                        else if (r_login_obj.result == GalreLio.GalreLio.return_code.TOKEN_INVALID)
                        {
                            // Counts consecutive wrong-password results. The counter is not reset
                            // here, so once it reaches 5 every further failure locks again.
                            LoginFailtime++;
                            // Example: failures one to four show only the wrong-password message,
                            // and the fifth sets a 300-second countdown.
                            if (LoginFailtime >= 5)
                            {
                                // The countdown starts at 300 and t_lockTime is started. The same
                                // value is sent to the data-centre client as "300$$SendsLockTime".
                                iLoginCountDown = 300;

                                t_lockTime.Start();

                                string sLockTime = iLoginCountDown.ToString(); ;
                                sLockTime = sLockTime + "$$" + "SendsLockTime";
                                byte[] Isbyte = Encoding.ASCII.GetBytes(sLockTime);
                                C_Client.SendData(DataCenter.ComponentID, Isbyte);

                                this.Dispatcher.BeginInvoke(new System.Action(() =>
                                {
                                    Logout();
                                    // The sign-in button is both disabled and hidden, and the
                                    // locking text is shown in its place.
                                    bt_PELRAVELRouter_Login_Signin.IsEnabled = false;

                                    bt_PELRAVELRouter_Login_Signin.Visibility = System.Windows.Visibility.Collapsed;
                                    tb_PELRAVELRouter_Login_Locking_Content1.Visibility = System.Windows.Visibility.Visible;
                                    InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MSG_Login_Password_Wrong_Content"),
                                                        98,
                                                        (string)this.FindResource("STR_tb_PELRAVELRouter_MSG_Login_Lock_Content")
                                                        );
                                }));
                            }
                            else
                            {
                                // Below the threshold the user is only logged out and told the
                                // password was wrong; the value 0 and an empty second text go to
                                // InvalidMessageShow.
                                this.Dispatcher.BeginInvoke(new System.Action(() =>
                                {
                                    Logout();
                                    InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MSG_Login_Password_Wrong_Content"),
                                                        0,
                                                        ""
                                                        );
                                }));
                            }
                        }
                        else if (!String.IsNullOrEmpty(galreLio.s_Use_currentSN) &&
                                 !String.IsNullOrWhiteSpace(galreLio.s_Use_currentSN) &&
                                 (GalreLio.GalreLio.device_list.ContainsKey(galreLio.s_Use_currentSN)))
                        {
                            // Other login results are checked against the cached device list. A
                            // known but unavailable device is reported as not found.
                            if (GalreLio.GalreLio.device_list[galreLio.s_Use_currentSN].available == false)
                            {
                                this.Dispatcher.BeginInvoke(new System.Action(() =>
                                {
                                    Logout();
                                    InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MSG_RouterNotFound_Content1"),
                                                        98,
                                                        (string)this.FindResource("STR_tb_PELRAVELRouter_MSG_RouterNotFound_Content2")
                                                        );
                                }));
                            }
                            else
                            {
                                // A known, available device that still fails to log in takes the
                                // exception path: the error is logged and a Logout is queued.
                                throw new System.Exception("cmd_login failed!");
                            }
                        }
                        else
                        {
                            // No current serial number, or one missing from the device list, is
                            // reported as router not found.
                            this.Dispatcher.BeginInvoke(new System.Action(() =>
                            {
                                Logout();
                                InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MSG_RouterNotFound_Content1"),
                                                    98,
                                                    (string)this.FindResource("STR_tb_PELRAVELRouter_MSG_RouterNotFound_Content2")
                                                    );
                            }));
                        }
                    }
                    else
                    {
                        this.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            Logout();
                            InvalidMessageShow((string)this.FindResource("STR_tb_PELRAVELRouter_MSG_RouterNotFound_Content1"),
                                                98,
                                                (string)this.FindResource("STR_tb_PELRAVELRouter_MSG_RouterNotFound_Content2")
                                                );
                        }));
                    }
                }

            }
            catch (System.Exception e)
            {
                // Only the stack trace is logged, with a fixed prefix; the exception message is
                // not included.
                Log.LibLogWriter("bt_PELRAVELRouter_Login_Signin" + e.StackTrace);

                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    Logout();
                }));
            }
            finally
            {
                // Queued on every path, including the fewer-than-two-parts case and after
                // exceptions, so the overlay never stays visible.
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                }));
            }
        }
        #endregion

        #region Device State

        #region Switch mode

        /// <summary>
        /// Asks the router to change to mode 1 and, if the router returns a countdown, blocks for
        /// that many seconds before recording mode_index. The parameter is not read. Thread.Sleep
        /// blocks the calling thread, so a call on the UI thread would hold back the queued
        /// progress display until the wait ends.
        /// </summary>
        public void API_SwitchRouter(object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    Set_loadingEnable();
                    gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));

                // A result other than PROCESS_SUCCESS throws, so mode_index is not updated and the
                // session is logged out.
                GalreLio.default_result_obj r_obj = galreLio.cmd_change_mode(1);//Router
                if (r_obj.result == GalreLio.GalreLio.return_code.PROCESS_SUCCESS)
                {
                    // A zero countdown skips both the progress display and the wait.
                    if (r_obj.countdown != 0)
                    {
                        this.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            Set_loadingPercent(r_obj.countdown, 0, 100, false);
                        }));

                        // The countdown is in seconds. For example, countdown 60 gives
                        // Sleep(60000), and the call returns only after that wait.
                        System.Threading.Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new System.Exception("cmd_change_mode failed!");
                }

                // mode_index matches the value passed to cmd_change_mode. It is written only after
                // success and after any wait.
                mode_index = 1;
            }
            catch (System.Exception e)
            {
                // Any failure, including the thrown change-mode error, is logged with its stack
                // trace and followed by a queued Logout.
                Log.LibLogWriter("Error : " + e.StackTrace);
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    Logout();
                }));

            }
            finally
            {
                // Hides the overlay and resets the progress display whether the switch succeeded
                // or not.
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                    Init_loadingPercent();
                }));
            }
        }



        /// <summary>
        /// Same sequence as API_SwitchRouter, but with mode 2. On success after any countdown wait,
        /// mode_index becomes 2.
        /// </summary>
        public void API_SwitchExtender(object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    Set_loadingEnable();
                    gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));

                GalreLio.default_result_obj r_obj = galreLio.cmd_change_mode(2);//Extender

                if (r_obj.result == GalreLio.GalreLio.return_code.PROCESS_SUCCESS)
                {
                    if (r_obj.countdown != 0)
                    {
                        this.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            Set_loadingPercent(r_obj.countdown, 0, 100, false);
                        }));
                            
                        // Blocks for the router's countdown in seconds; for example, countdown 45
                        // waits 45000 ms before mode_index is set.
                        System.Threading.Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new System.Exception("cmd_change_mode failed!");
                }

                mode_index = 2;
            }
            catch (System.Exception e)
            {
                Log.LibLogWriter("Error : " + e.StackTrace);
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                    Init_loadingPercent();
                }));
            }
        }



        /// <summary>
        /// Same sequence as API_SwitchRouter with mode 3. mode_index becomes 3 only after a
        /// successful change and its wait.
        /// </summary>
        public void API_SwitchRepeater(object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    Set_loadingEnable();
                    gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));

                GalreLio.default_result_obj r_obj = galreLio.cmd_change_mode(3); //Repeater

                if (r_obj.result == GalreLio.GalreLio.return_code.PROCESS_SUCCESS)
                {
                    if (r_obj.countdown != 0)
                    {
                        this.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            Set_loadingPercent(r_obj.countdown, 0, 100, false);
                        }));

                        System.Threading.Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new System.Exception("cmd_change_mode failed!");
                }

                mode_index = 3;
            }
            catch (System.Exception e)
            {
                Log.LibLogWriter("Error : " + e.StackTrace);
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                    Init_loadingPercent();
                }));
            }
        }


        /// <summary>
        /// Same sequence as API_SwitchRouter with mode 4. mode_index becomes 4 only after a
        /// successful change and its wait.
        /// </summary>
        public void API_SwitchRestore(object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    Set_loadingEnable();
                    gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));

                GalreLio.default_result_obj r_obj = galreLio.cmd_change_mode(4); //Restore

                if (r_obj.result == GalreLio.GalreLio.return_code.PROCESS_SUCCESS)
                {
                    if (r_obj.countdown != 0)
                    {
                        this.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            Set_loadingPercent(r_obj.countdown, 0, 100, false);
                        }));

                        System.Threading.Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new System.Exception("cmd_change_mode failed!");
                }

                mode_index = 4;
            }
            catch (System.Exception e)
            {
                Log.LibLogWriter("Error : " + e.StackTrace);
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                    Init_loadingPercent();
                }));
            }
        }

        /// <summary>
        /// Reads the traditional QoS settings before switching. If both upload and download are 0,
        /// it hands off to API_Query_Loading instead of switching. Otherwise it switches to mode 5,
        /// but only when called with the dashboard QoS action name. With any other name, or a
        /// failed QoS read, it does nothing beyond showing and hiding the overlay.
        /// </summary>
        public void Api_Switching_GameBoost(object o, string s_action_name)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    Set_loadingEnable();
                    gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));

                // A failed read is not thrown, so it ends silently through finally without a
                // switch or a Logout.
                GalreLio.get_traditional_qos_obj r_worked_once_obj = galreLio.cmd_get_traditional_qos();
                if (r_worked_once_obj.result == GalreLio.GalreLio.return_code.PROCESS_SUCCESS)
                {
                    // Only both values being 0 takes this path; a non-zero upload or download
                    // alone goes on to the switch check.
                    if ((r_worked_once_obj.upload == 0) && (r_worked_once_obj.download == 0))
                    {
                        this.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            //Not worked before
                            gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                        }));

                        // Called after the overlay collapse is queued, with the GameBoost
                        // QoS-check name as the action.
                        API_Query_Loading("ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS_Check");
                    }
                    else
                    {
                        // The mode change runs only for this exact action name.
                        if (s_action_name == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS")
                        {
                            GalreLio.default_result_obj r_obj = galreLio.cmd_change_mode(5);//GameBoost
                            if (r_obj.result == GalreLio.GalreLio.return_code.PROCESS_SUCCESS)
                            {
                                if (r_obj.countdown != 0)
                                {
                                    this.Dispatcher.BeginInvoke(new System.Action(() =>
                                    {
                                        Set_loadingPercent(r_obj.countdown, 0, 100, false);
                                    }));

                                    // Blocks the calling thread for countdown seconds, as in the
                                    // other switch methods.
                                    System.Threading.Thread.Sleep(1000 * r_obj.countdown);
                                }
                            }
                            else
                            {
                                throw new System.Exception("cmd_change_mode failed!");
                            }

                            // mode_index becomes 5 only after the change succeeds and any
                            // countdown has passed.
                            mode_index = 5;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Log.LibLogWriter("Error : " + e.StackTrace);
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    Logout();
                }));
            }
            finally
            {
                // Runs on every path. In the zero-QoS case the overlay is collapsed a second time
                // here, and the progress display is reset.
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                    Init_loadingPercent();
                }));
            }
        }



        #endregion

        #endregion

    }
}
