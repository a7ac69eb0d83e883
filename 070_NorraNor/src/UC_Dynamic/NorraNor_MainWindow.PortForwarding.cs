/*
 * Reads the router's port forwarding list on a worker thread and hands the result to
 * Get_PortForwardingObj on the UI thread. A failed read is logged as an error and leads to Logout.
 * The overlay is hidden and the progress display reset in every case.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
        {
        #region - Get and Set Port forwarding functions
        private void GetPortForwarding(Object o)
        {
            // PortForwardingLocker serialises concurrent reads, but only the router call is inside
            // the lock. The queued UI updates run later on the UI thread, after the lock is
            // released.
            lock (PortForwardingLocker)
            {
                try
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                    }));

                    GalreLio.get_port_forwarding_obj r_obj = galreLio.cmd_get_port_forwarding();
                    if (r_obj.result == GalreLio.RESULT.Success)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Get_PortForwardingObj(r_obj);
                        }));
                    }
                    else
                    {
                        throw new Exception("cmd_get_port_forwarding failed!");
                    }
                }
                catch (Exception ex)
                {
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
                        Init_loadingPercent();
                        this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                    }));
                }
            }
        }
        #endregion
    }
}
