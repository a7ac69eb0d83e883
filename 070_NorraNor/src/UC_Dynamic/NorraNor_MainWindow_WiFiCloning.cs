/*
 * Reads the router's ml settings for the Wi-Fi clone view and switches their enable flag. A read
 * hands the object to Get_wifiClone_Obj on the UI thread. A set does a read-modify-write: it
 * fetches the current object, replaces only enable with the boolean argument, sends the object
 * back and waits out the countdown. Failures are logged and end in Logout, and the overlay is
 * hidden afterwards.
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
        #region - Get and Set Ml function
        /// <summary>
        /// Shows only the overlay, with no progress percentage.
        /// </summary>
        private void GetMlObj(Object o)
        {
            try
            {
                // Get Ml Data
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));

                GalreLio.get_ml_obj r_obj = galreLio.cmd_get_ml();
                if (r_obj.result == GalreLio.RESULT.Success)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Get_wifiClone_Obj(r_obj);
                    }));
                }
                else
                {
                    throw new Exception("cmd_get_ml failed!");
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(ex.Message + "Error : " + ex.StackTrace, isErrMsg: false);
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
        /// The read-modify-write sends every other field of the ml object back exactly as the
        /// router just reported it.
        /// </summary>
        private void SetMlObj(Object o)
        {
            try
            {
                // Set Ml Data
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Set_loadingEnable();
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));

                GalreLio.get_ml_obj r_obj = galreLio.cmd_get_ml();
                if (r_obj.result == GalreLio.RESULT.Success)
                {
                    // The argument must be a boxed bool, and it is unboxed only after a successful
                    // read. A null argument throws NullReferenceException and another type throws
                    // InvalidCastException; both lead to Logout.
                    r_obj.enable = (bool)o;
                    GalreLio.default_result_obj r_setMl_obj = galreLio.cmd_set_ml(r_obj);

                    if (r_setMl_obj.result == GalreLio.RESULT.Success)
                    {
                        // For example, a countdown of 8 shows progress over 0 to 100 and sleeps
                        // 8000 ms. A countdown of 0 skips the wait.
                        if (r_setMl_obj.countdown != 0)
                        {
                            this.Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_setMl_obj.countdown,0, 100); }));
                            Thread.Sleep(1000 * r_setMl_obj.countdown);
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_set_ml failed!");
                    }
                }
                else
                {
                    throw new Exception("cmd_get_ml failed!");
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(ex.Message + "Error : " + ex.StackTrace, isErrMsg: false);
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
