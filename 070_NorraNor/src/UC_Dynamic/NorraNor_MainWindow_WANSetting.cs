/*
 * Reads and writes the router's WAN configuration from worker threads. A read passes its result to
 * Get_wanSetting_Init on the UI thread. A write first fetches the current WAN settings to carry
 * over the port, then sends the caller's settings and waits out the returned countdown. Failures
 * of either are logged as errors and end in Logout, and the overlay is hidden afterwards.
 */
using System;
using System.Web;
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
        #region - WAN Setting function
        /// <summary>
        /// Only shows and hides the overlay. Unlike SetWanObj, it does not enable or reset the
        /// progress percentage.
        /// </summary>
        private void GetWanObj(Object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));

                GalreLio.get_wan_obj r_obj = galreLio.cmd_get_wan();
                if (r_obj.result == GalreLio.RESULT.Success)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Get_wanSetting_Init(r_obj);
                    }));
                }
                else
                {
                    throw new Exception("cmd_get_wan failed!");
                }

            }
            catch (Exception ex)
            {
                Log.LibLogWriter(ex.Message + "Error : " + ex.StackTrace, isErrMsg: true);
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
                }));
            }
        }
        /// <summary>
        /// The argument must be a set_wan_obj. Its wanport field is overwritten below, so the
        /// caller's wanport is sent only when the preliminary read fails.
        /// </summary>
        private void SetWanObj(Object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Set_loadingEnable();
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));

                GalreLio.get_wan_obj r_obj = galreLio.cmd_get_wan();
                // A failed preliminary read is not an error. The set still goes ahead with
                // whatever wanport the caller supplied.
                if (r_obj.result == GalreLio.RESULT.Success)
                {
                    ((GalreLio.set_wan_obj)o).wanport = r_obj.wanport;
                }

                GalreLio.default_result_obj r_setwan_obj = galreLio.cmd_set_wan((GalreLio.set_wan_obj)o);
                if (r_setwan_obj.result == GalreLio.RESULT.Success)
                {
                    // For example, a countdown of 30 shows progress over 0 to 100 and blocks this
                    // thread for 30000 ms. A countdown of 0 skips the wait.
                    if (r_setwan_obj.countdown != 0)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_setwan_obj.countdown,0, 100); }));
                        Thread.Sleep(1000 * r_setwan_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_set_wan failed!");
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged here, without the stack trace.
                Log.LibLogWriter(ex.Message, isErrMsg: true);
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
