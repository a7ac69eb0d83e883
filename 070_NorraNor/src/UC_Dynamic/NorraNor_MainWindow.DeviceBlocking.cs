/*
 * Blocks or unblocks one client device on the router while a loading overlay covers the page. The
 * device is the one whose MAC is in the shared selectedMac field. Both methods run the same
 * sequence: show the overlay through the Dispatcher, send the router command, wait out the
 * countdown the router returns, and finally hide the overlay and reset the progress display. A
 * failure, including a non-success result, is logged and ends in Logout. The wait uses
 * Thread.Sleep, and every control access goes through Dispatcher.BeginInvoke, so the methods are
 * written to run off the UI thread.
 */
using System;
using System.Timers;
using System.Net.Sockets;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using System.Diagnostics;
using Microsoft.Win32.SafeHandles;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using UC_Dynamic.PELRAVELRouter.Pages;

namespace UC_Dynamic
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        #region - Set Block and Unblock
        /// <summary>
        /// Takes an Object so it has the shape of a thread or thread-pool callback. The device
        /// comes from selectedMac, not from the argument.
        /// </summary>
        private void SetBlockDevice(Object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Set_loadingEnable();
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));

                // selectedMac is read once here, so a selection change after this point does not
                // affect the request.
                GalreLio.default_result_obj r_setblock_obj = galreLio.cmd_block_device(selectedMac);
                if (r_setblock_obj.result == GalreLio.RESULT.Success)
                {
                    // A countdown of 0 skips both the progress update and the wait. For example, a
                    // countdown of 5 shows progress over 0 to 100 and sleeps 5000 ms before the
                    // finally block hides the overlay.
                    if (r_setblock_obj.countdown != 0)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_setblock_obj.countdown, 0, 100); }));
                        Thread.Sleep(1000 * r_setblock_obj.countdown);
                    }
                }
                else
                {
                    // A non-success result is turned into an exception so it takes the same
                    // log-and-logout path as a thrown failure.
                    throw new Exception("get Block data failed!");
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(ex.Message + "Error : " + ex.StackTrace, isErrMsg: false);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Logout is queued before the finally block's update, and Dispatcher
                    // operations at the same priority run in order, so logout runs before the
                    // overlay is hidden.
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
        /// <summary>
        /// Same sequence as SetBlockDevice but sends the unblock command for selectedMac. The
        /// overlay, countdown wait and error handling behave the same way.
        /// </summary>
        private void SetUnBlockDevice(Object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Set_loadingEnable();
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));

                GalreLio.default_result_obj r_setblock_obj = galreLio.cmd_unblock_device(selectedMac);
                if (r_setblock_obj.result == GalreLio.RESULT.Success)
                {
                    if (r_setblock_obj.countdown != 0)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() => { Set_loadingPercent(r_setblock_obj.countdown, 0, 100); }));
                        Thread.Sleep(1000 * r_setblock_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("get UnBlock data failed!");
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
