/*
 * Sends new WAN settings to the router while keeping the router's current WAN port. The method
 * runs on the caller's thread and blocks it for any countdown the router returns, touching
 * controls only through Dispatcher.BeginInvoke. The finally block always hides the mask and resets
 * the progress display.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading;

namespace NorraNor
{
    public partial class NorraNor_MainWindow : UserControl
    {
        private void NorraNor_MainWindow_GeneralSetup_SetWan(Object o)
        {
            try
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    Set_loadingEnable();
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                }));

                //keep the current wan port
                GalreLio.set_wan_obj setWanObj = (GalreLio.set_wan_obj)o;
                // If this port read fails, the wanport already in the passed object is sent
                // unchanged.
                GalreLio.get_wan_obj get_wan_obj_0 = galreLio.cmd_get_wan();
                if (get_wan_obj_0.result == GalreLio.result_code.success)
                {
                    setWanObj.wanport = get_wan_obj_0.wanport;
                }

                GalreLio.default_result_obj r_obj = galreLio.cmd_set_wan(setWanObj, false);
                if (r_obj.result == GalreLio.result_code.success)
                {
                    // Set_loadingEnable was queued first, so on the UI thread it runs before
                    // Set_loadingPercent. A countdown of 10 then blocks this thread for 10000 ms.
                    if (r_obj.countdown != 0)
                    {
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            Set_loadingPercent(r_obj.countdown, tag_enable: false);
                        }));
                        //waiting/loading
                        Thread.Sleep(1000 * r_obj.countdown);
                    }
                }
                else
                {
                    throw new Exception("cmd_set_wan failed!");
                }
            }
            catch (Exception ex)
            {
                // Failure logs the message and queues Logout(false); the finally block still runs
                // afterwards.
                Log.LibLogWriter(ex.Message, true);
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    Logout(false);
                }));
            }
            finally
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Hidden;
                    DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Init_loadingPercent();
                }));
            }
        }
    }
}
