/*
 * Applies the guest Wi-Fi settings passed in as the thread argument and waits out the router's
 * countdown. It then reads the settings back and passes them to Get_childGuest_Wifi_Init on the UI
 * thread. A failure in either call is logged and followed by Logout, and the overlay and progress
 * display are reset in every case.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading;

namespace UC_Dynamic
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        #region - Set Guest WiFi function
        private void SetGuestWifiObj(Object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Set_loadingEnable();
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));

                // The argument must be a set_guest_wifi_obj. A null argument skips both router
                // calls, so only the overlay is shown and hidden. Any other type throws on the
                // cast and takes the logout path.
                GalreLio.set_guest_wifi_obj set_guest_obj = (GalreLio.set_guest_wifi_obj)o;
                if (set_guest_obj != null)
                {
                    GalreLio.default_result_obj r_setwifi_obj = galreLio.cmd_set_guest_wifi(set_guest_obj);
                    if (r_setwifi_obj.result == GalreLio.RESULT.Success)
                    {
                        if (r_setwifi_obj.countdown != 0)
                        {
                            this.Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_setwifi_obj.countdown, 0, 100); }));
                            Thread.Sleep(1000 * r_setwifi_obj.countdown);
                        }

                        // The read-back happens only after the countdown has elapsed. The
                        // displayed values therefore come from the router after the change, not
                        // from the argument.
                        GalreLio.get_guest_wifi_obj r_obj = galreLio.cmd_get_guest_wifi();
                        if (r_obj.result == GalreLio.RESULT.Success)
                        {
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Get_childGuest_Wifi_Init(r_obj);
                            }));
                        }
                        else
                        {
                            throw new Exception("cmd_get_guest_wifi failed!");
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_set_guest_wifi failed!");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter("Error : " + ex.StackTrace, isErrMsg: false);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Logout();
                }));
            }
            finally
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                    Init_loadingPercent();
                }));
            }
        }
        #endregion
    }
}
