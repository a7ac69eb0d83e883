/*
 * Queries status, WAN and Wi-Fi state from the router for the Internet wizard and hands each
 * result to an init method on the UI thread. The status query gates the rest. A first-time wizard
 * goes straight to the account-creation panel without a WAN check; otherwise the WAN result fills
 * the wizard. The loading overlay is shown while the calls run, but the progress percentage is
 * never set or reset here. Failures are logged and end in Logout, and a failed wizard check also
 * returns the view to the main page.
 */
using System;
using CS_CommonAPI.VariousConversions;
using System.Windows;
using System.Diagnostics;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using UC_Dynamic.PELRAVELRouter.Pages;

namespace UC_Dynamic
{
    public partial class NorraNor_MainWindow : UserControl
    {
        #region - checkWan Function
        /// <summary>
        /// Takes no argument. Only the overlay visibility changes; the progress display is left
        /// alone.
        /// </summary>
        private void checkWan_act()
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));

                var r_obj = galreLio.cmd_check_wan();
                if (r_obj.result == GalreLio.RESULT.Success)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Get_checkWan_Init(r_obj);
                    }));
                }
                else
                {
                    throw new Exception("cmd_check_wan failed !");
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
        #endregion

        #region - getInternetWizardStatus Function
        private void getInternetWizardStatus_act()
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                }));

                // Only the success of the status query is checked; its contents are not passed on.
                if (galreLio.cmd_get_status().result == GalreLio.RESULT.Success)
                {
                    // isFirstWizrad picks the branch here and is read again inside the queued
                    // action when it runs. A change made in between would reach bWizard with the
                    // new value.
                    if (isFirstWizrad)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            _child_InternetWizard.bWizard = isFirstWizrad;
                            _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Create_Account.Visibility = System.Windows.Visibility.Visible;
                            this.gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = System.Windows.Visibility.Collapsed;
                            this.bt_PELRAVELRouter_InternetWizard_Close.Visibility = System.Windows.Visibility.Collapsed;
                        }));
                    }
                    else
                    {
                        var r_obj = galreLio.cmd_check_wan();
                        if (r_obj.result == GalreLio.RESULT.Success)
                        {
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Get_wizardCheckWan_Init(r_obj);
                            }));
                        }
                        else
                        {
                            throw new Exception("cmd_check_wan failed !");
                        }
                    }

                    // The Wi-Fi query runs on both branches. A non-success result here is not
                    // thrown, so no logout happens and the wizard's Wi-Fi panel is simply not
                    // filled.
                    var r_wifi_obj = galreLio.cmd_get_wifi();
                    if (r_wifi_obj.result == GalreLio.RESULT.Success)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Get_wizardWifi_Init(r_wifi_obj);
                        }));
                    }
                }
                else
                {
                    throw new Exception("cmd_get_status failed!");
                }
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(ex.Message + "Error : " + ex.StackTrace, isErrMsg: false);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // On failure the wizard grid is collapsed and the main page shown before
                    // Logout runs. All three steps are in one queued action, so their order is
                    // fixed.
                    this.gr_PELRAVELRouter_InternetWizard.Visibility = System.Windows.Visibility.Collapsed;
                    this.gr_PELRAVELRouter_MainPage.Visibility = System.Windows.Visibility.Visible;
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
        #endregion
    }
}
