/*
 * Sends the withdraw-privacy command to the router and then, if a mode was chosen beforehand,
 * applies that mode change as a second step. Progress is split across the steps: the withdrawal
 * uses 0 to 50 and the mode change uses 51 to 100. Each countdown is waited out with Thread.Sleep
 * on the calling thread. The shared fields bPrivacy, seleted_Mode_index and mode_index are updated
 * as the steps succeed. Any failed step throws, is logged and ends in Logout, and the overlay is
 * hidden and progress reset in every case.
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
        #region - Privacy withdrawal
        /// <summary>
        /// Public, while the other router handlers in these files are private. It takes an Object
        /// so it has the shape of a thread callback.
        /// </summary>
        public void Withdraw_Privacy(object o)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Set_loadingEnable();
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));

                GalreLio.default_result_obj result_Obj;

                result_Obj = galreLio.cmd_withdraw_privacy();
                if (result_Obj.result == GalreLio.RESULT.Success)
                {
                    // bPrivacy is set as soon as the withdrawal succeeds, before any mode change,
                    // so it stays true even if the mode change below fails.
                    bPrivacy = true;
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Set_loadingPercent(result_Obj.countdown,0,50);
                    }));
                    // This wait has no zero check, unlike the mode-change waits; a countdown of 0
                    // just sleeps 0 ms. For example, a countdown of 10 blocks for 10000 ms before
                    // the mode step starts.
                    Thread.Sleep(1000 * result_Obj.countdown);

                    // seleted_Mode_index holds a pending mode. Values 1 to 4 each send
                    // cmd_change_mode with the same number, and any other value, such as 0, skips
                    // the mode change entirely.
                    if (seleted_Mode_index == 1)
                    {
                        GalreLio.default_result_obj r_obj = galreLio.cmd_change_mode(1);
                        if (r_obj.result == GalreLio.RESULT.Success)
                        {
                            if (r_obj.countdown != 0)
                            {
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    Set_loadingPercent(r_obj.countdown,51, 100);
                                }));
                                Thread.Sleep(1000 * r_obj.countdown);
                            }
                        }
                        else
                        {
                            throw new Exception("cmd_change_mode failed!");
                        }
                        // mode_index and the pending selection change only after a successful
                        // change. A failure throws above and leaves seleted_Mode_index as it was.
                        mode_index = 1;
                        seleted_Mode_index = 0;
                    }
                    else if (seleted_Mode_index == 2)
                    {
                        GalreLio.default_result_obj r_obj = galreLio.cmd_change_mode(2);
                        if (r_obj.result == GalreLio.RESULT.Success)
                        {
                            if (r_obj.countdown != 0)
                            {
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    Set_loadingPercent(r_obj.countdown,51, 100);
                                }));
                                Thread.Sleep(1000 * r_obj.countdown);
                            }
                        }
                        else
                        {
                            throw new Exception("cmd_change_mode failed!");
                        }
                        mode_index = 2;
                        seleted_Mode_index = 0;
                    }
                    else if (seleted_Mode_index == 3)
                    {
                        GalreLio.default_result_obj r_obj = galreLio.cmd_change_mode(3);
                        if (r_obj.result == GalreLio.RESULT.Success)
                        {
                            if (r_obj.countdown != 0)
                            {
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    Set_loadingPercent(r_obj.countdown,51, 100);
                                }));
                                Thread.Sleep(1000 * r_obj.countdown);
                            }
                        }
                        else
                        {
                            throw new Exception("cmd_change_mode failed!");
                        }
                        mode_index = 3;
                        seleted_Mode_index = 0;
                    }
                    else if (seleted_Mode_index == 4)
                    {
                        GalreLio.default_result_obj r_obj = galreLio.cmd_change_mode(4);
                        if (r_obj.result == GalreLio.RESULT.Success)
                        {
                            if (r_obj.countdown != 0)
                            {
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    Set_loadingPercent(r_obj.countdown,51, 100);
                                }));
                                Thread.Sleep(1000 * r_obj.countdown);
                            }
                        }
                        else
                        {
                            throw new Exception("cmd_change_mode failed!");
                        }
                        mode_index = 4;
                        seleted_Mode_index = 0;
                    }
                    
                }
                else
                {
                    // A failed withdrawal leaves bPrivacy and the pending mode untouched.
                    throw new Exception("cmd_withdraw_privacy failed!");
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(ex.Message + "Error : " + ex.StackTrace, isErrMsg: false);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Failures from either step land here. A failed mode change after a successful
                    // withdrawal therefore also logs out, with bPrivacy already true.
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
