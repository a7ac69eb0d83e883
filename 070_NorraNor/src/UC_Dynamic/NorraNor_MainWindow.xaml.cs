/*
 * Drives the timer-based status displays of a WPF user control: a loading percentage counter, a
 * waiting countdown, a login lockout countdown and a periodic check of the selected device. The
 * timer callbacks run on worker threads, so they change UI elements only through the Dispatcher.
 * The counters they share, such as i_loadingBegin, i_loadingEnd, t_countdown and iLoginCountDown,
 * are read and changed both from those callbacks and from the UI thread. For loading,
 * Set_loadingPercent sets the range and starts a timer, each tick moves i_loadingBegin one step
 * toward i_loadingEnd, and Init_loadingPercent stops the timer and pins both values at 100.
 */
using GalreLio;
using System;
using System.Diagnostics;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.Security.Principal;
using System.Threading;
using System.Timers;
using System.Web;
using System.Web.Http;
using System.Web.Http.Results;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using static GalreLio.GalreLio;
using System.Windows.Media;
using System.Windows.Forms.DataVisualization.Charting;
using Color = System.Windows.Media.Color;
using Brush = System.Windows.Media.Brush;
using Rectangle = System.Windows.Shapes.Rectangle;
using Application = System.Windows.Application;
using UserControl = System.Windows.Controls.UserControl;
using MessageBox = System.Windows.MessageBox;
using System.Windows.Forms;
using MessageBoxButton = System.Windows.MessageBoxButton;
using Newtonsoft.Json;
using Microsoft.Win32;
using UC_Dynamic;
using Windows.Devices.Radios;
using Windows.Devices.WiFi;
using System.Windows.Media.Animation;

namespace UC_Dynamic {
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl {
        // ---------- Loading  ----------
        private void Set_loadingPercent(float countdown, int beginValue = 0, int endValue = 100, bool isAuto = false) {
            // Any countdown of 2 or less becomes 2.5, so the (countdown - 2) spread below stays
            // positive; a countdown of 1 gives 0.5 seconds to spread over the range.
            if (countdown <= 2) {
                countdown = 2.5F;
            }
            float fl_get_loadingMiliseconds = 0;
            if (isAuto) {
                // The first auto round (begin 0) keeps the end value set by
                // Set_loadingPercentAutoEnable, and each later round raises the end by one round's
                // share, capped at 100; with 4 rounds the end goes 25, 50, 75, 100.
                if (i_loadingBegin != 0) {
                    i_loadingEnd += (100 / i_loadingRoundTime);
                    if (i_loadingEnd > 100) {
                        i_loadingEnd = 100;
                    }
                }
                // This is the milliseconds per one-percent step: a countdown of 12 with begin 0
                // and end 25 gives (12 - 2) / 25 * 1000 = 400 ms.
                fl_get_loadingMiliseconds = (countdown - 2) / (i_loadingEnd - i_loadingBegin) * 1000;
            } else {
                i_loadingBegin = beginValue;
                i_loadingEnd = endValue;
                // For example, a countdown of 7 over 0 to 50 gives 5 / 50 * 1000 = 100 ms per
                // percent.
                fl_get_loadingMiliseconds = (countdown - 2) / (endValue - beginValue) * 1000;
            }
            //--------------------------

            t_LoadingPercentStatus = new System.Timers.Timer(fl_get_loadingMiliseconds);
            // Set whether Timer raises Elapsed event only once 
            t_LoadingPercentStatus.AutoReset = true;
            // Add function T_LoadingPercent_Elapsed to Timer 
            t_LoadingPercentStatus.Elapsed += new System.Timers.ElapsedEventHandler(T_LoadingPercent_Elapsed);
            // Start the timer
            t_LoadingPercentStatus.Start();
            tb_PELRAVELRouter_Main_Loading_content_Percent.Visibility = Visibility.Visible;
        }
        private void Init_loadingPercent() {
            tb_PELRAVELRouter_Main_Loading_content_Percent.Text = "100 %";
            if (t_LoadingPercentStatus != null) {
                t_LoadingPercentStatus.Stop();
            }
            // With begin and end equal, any tick that is still pending sees begin >= end and stops
            // the timer instead of counting on.
            i_loadingBegin = 100;
            i_loadingEnd = 100;

            tb_PELRAVELRouter_Main_Loading_content_Percent.Visibility = Visibility.Hidden;
            tb_PELRAVELRouter_Main_Loading_content_Percent.Text = "";
        }
        private void T_LoadingPercent_Elapsed(object sender, ElapsedEventArgs e) {
            // The display is only queued here, so the value shown is the one read when the UI
            // thread runs it, which may already include this tick's increment.
            this.Dispatcher.BeginInvoke(new Action(() => {
                if (tb_PELRAVELRouter_Main_Loading_content_Percent.Visibility == Visibility.Collapsed) {
                    tb_PELRAVELRouter_Main_Loading_content_Percent.Visibility = Visibility.Visible;
                }
                tb_PELRAVELRouter_Main_Loading_content_Percent.Text = i_loadingBegin.ToString() + " %";
            }));

            // The increment runs after the display is queued, so the tick where begin equals end
            // still shows the end value before the timer stops.
            if (i_loadingBegin >= i_loadingEnd) {
                t_LoadingPercentStatus.Stop();
            } else {
                i_loadingBegin += 1;
            }
        }
        private void Set_loadingPercentAutoEnable(int _iRound) {
            i_loadingRoundTime = _iRound;
            i_loadingBegin = 0;
            // The first auto round covers 0 to 100 / rounds, for example 0 to 25 with 4 rounds.
            i_loadingEnd = 100 / i_loadingRoundTime;
        }
        private void Set_LoadingPercentAuto() {
        }
        private void T_LoadingWait_Elapsed(object sender, ElapsedEventArgs e) {
            // t_countdown is decremented inside the queued UI action, not on the timer thread, so
            // a tick can still see the old value if the previous action has not run yet.
            if (t_countdown == 0) {
                t_LoadingWaitStatus.Stop();
                this.Dispatcher.BeginInvoke(new Action(() => {
                    tb_PELRAVELRouter_Main_Loading_content.Visibility = Visibility.Hidden;
                    tb_PELRAVELRouter_Main_Loading_content.Text = "";
                }));
            } else {
                this.Dispatcher.BeginInvoke(new Action(() => {
                    tb_PELRAVELRouter_Main_Loading_content.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MSG_Waiting_XXX") + t_countdown.ToString();
                    t_countdown -= 1;
                }));
            }
        }
        // ---------- Login Lock part  ----------
        private void T_LockCountDown_Elapsed(object sender, ElapsedEventArgs e) {
            string str_tb_PELRAVELRouter_Login_Locking_content2 = (string)this.FindResource("STR_tb_PELRAVELRouter_Login_Locking_content2");  //字串模板
            try {
                // The remaining seconds are split for display, for example 125 gives 2 minutes and
                // 5 seconds.
                int i_Count_Min = iLoginCountDown / 60;
                int i_Count_Sec = iLoginCountDown % 60;
                // The template needs at least three parts separated by "##"; with fewer, indexing
                // throws, the catch skips the text update for this tick, and the countdown below
                // still advances.
                string[] s = str_tb_PELRAVELRouter_Login_Locking_content2.Split(new string[] { "##" }, StringSplitOptions.RemoveEmptyEntries);
                str_tb_PELRAVELRouter_Login_Locking_content2 = s[0] + " " + i_Count_Min + " " + s[1] + " " + i_Count_Sec + " " + s[2];  //組合 鎖定時間剩餘時間
                this.Dispatcher.BeginInvoke(new Action(() => {
                    if (tb_PELRAVELRouter_Login_Locking_Content2 != null)
                        tb_PELRAVELRouter_Login_Locking_Content2.Text = str_tb_PELRAVELRouter_Login_Locking_content2; //顯示剩餘的鎖定時間

                }));
            } catch (Exception) {
            }

            // When the lock time runs out, the timer stops, the failure count resets and the
            // sign-in button is enabled and shown again.
            if (iLoginCountDown <= 0) {
                t_lockTime.Stop();
                LoginFailtime = 0;
                //此段  timer無Ui     Timer裡面的THREAD是背後跑的thread 
                this.Dispatcher.BeginInvoke(new Action(() => {
                    tb_PELRAVELRouter_Login_Locking_Content1.Visibility = Visibility.Hidden;
                    tb_PELRAVELRouter_Login_Locking_Content2.Text = "";
                    bt_PELRAVELRouter_Login_Signin.IsEnabled = true;
                    bt_PELRAVELRouter_Login_Signin.Visibility = Visibility.Visible;
                }));
            } else {
                iLoginCountDown -= 1;
            }
        }
        private void getLoginLockDataReg() {
            DateTime dt = DateTime.Now;
            dt.AddMinutes(5);
            dt = new DateTime();
            TimeSpan result = dt - DateTime.Now;


            var currentTotalSeconds = result.TotalSeconds;
        }
        // ---------- Wireless action timer  ----------
        private void T_RegistryWatchBuffer_Elapsed(object sender, ElapsedEventArgs e) {
            try {
                // The device list is refreshed first, so the checks below read current data.
                GalreLio.GalreLio.UpdateFromMyDevicePlace();
                if (galreLio != null) {
                    // The session stays valid only while the selected serial number is non-blank,
                    // still present in the device list and marked available.
                    if (!string.IsNullOrEmpty(galreLio.s_Use_currentSN) && !string.IsNullOrWhiteSpace(galreLio.s_Use_currentSN) && GalreLio.GalreLio.device_list.ContainsKey(galreLio.s_Use_currentSN)
                        && GalreLio.GalreLio.device_list[galreLio.s_Use_currentSN].available == true) {
                        // When updateGalreLio reports true, the user is logged out synchronously
                        // on the UI thread.
                        if (galreLio.updateGalreLio(galreLio.s_Use_currentSN) == true) {
                            Log.LibLogWriter("T_RegistryWatchBuffer_Elapsed : same galreLio token update!", false);
                            this.Dispatcher.Invoke(new Action(() => {
                                Logout();
                            }));
                        } else {
                            // Otherwise the cached host IP, vendor and model are refreshed from
                            // the device list entry.
                            sHostIpAddress = GalreLio.GalreLio.device_list[galreLio.s_Use_currentSN].ip;
                            sVendor = GalreLio.GalreLio.device_list[galreLio.s_Use_currentSN].vender;
                            sModel = GalreLio.GalreLio.device_list[galreLio.s_Use_currentSN].model;
                        }
                    } else {
                        Log.LibLogWriter("T_RegistryWatchBuffer_Elapsed : different galreLio token update!", false);
                        this.Dispatcher.Invoke(new Action(() => {
                            Logout();
                        }));
                    }
                } else {
                    // With no galreLio object, the loading overlay is shown synchronously, so it
                    // is visible during the one-second pause before the login UI is rebuilt.
                    Log.LibLogWriter("T_RegistryWatchBuffer_Elapsed :   galreLio clear!", false);
                    this.Dispatcher.Invoke(new Action(() => {
                        gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    }));
                    Thread.Sleep(1000);
                    this.Dispatcher.Invoke(new Action(() => {
                        InitLoginUI();
                    }));
                }
            } catch (Exception ex) {
                Log.LibLogWriter("T_RegistryWatchBuffer_Elapsed : Exception!" + ex.StackTrace, true);
            } finally {
                // The timer is stopped in finally on every path, including exceptions, so each
                // Start produces at most one check.
                t_EventRegistryDataWatcherBuffer.Stop();
            }
        }
    }

}
