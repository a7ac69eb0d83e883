/*
 * Runs router commands through oz.galreLio as synchronous calls and keeps all visual changes on
 * the UI dispatcher by queuing them with oz.Dispatcher.BeginInvoke. Each worker method has the
 * same shape. It queues a start handler that shows the loading grid and the pop-window mask, then
 * sends one or more commands and checks each result against CMD_OK. On success it queues a UI
 * refresh with the returned data; otherwise it throws, so the catch block logs and queues a
 * handler that logs out. A finally block in every worker queues a finish handler that collapses
 * the loading grid, whether the worker succeeds, fails or returns early. Because BeginInvoke calls
 * at the same default priority run in the order they were queued, the start handler runs before
 * any refresh and the finish handler runs after it.
 */
using SoldarioLibS;
using System;
using System.Threading;
using System.Windows;
using NorraNor.HTTP_Module;
using NorraNor.Universal_Modules;
using GalreLio;

namespace NorraNor
{    
    public partial class NorraNor_MainWindow : System.Windows.Controls.UserControl
    {
        private sealed partial class bf
        { 	
            /// <summary>
            /// Applies guest Wi-Fi settings from o, waits out the router's countdown, then re-reads
            /// the guest Wi-Fi state and hands it to Get_childGuest_Wifi_Init on the dispatcher. A
            /// null o skips every command, so only the start and finish handlers run. An o of
            /// another type makes the cast throw, which is caught and leads to logout.
            /// </summary>
            internal void acq(object o)
            {
                try
                {
                    // Queued first, so the loading grid and mask appear before any later queued
                    // update.
                    oz.Dispatcher.BeginInvoke(new Action(acr));
                    GalreLio.set_guest_wifi_obj r_setwifi_obj_index = (GalreLio.set_guest_wifi_obj)o;
                    if (r_setwifi_obj_index != null)
                    {
                        GalreLio.default_result_obj default_result_obj = oz.galreLio.cmd_set_guest_wifi(r_setwifi_obj_index);
                        // Any result other than CMD_OK goes to the else branch and throws, so the
                        // read-back below only happens after a successful write.
                        if (default_result_obj.result == PELRAVELRouterTool.result_code.CMD_OK)
                        {
                            // A countdown of zero skips both the progress display and the wait.
                            // For example, countdown 5 passes 5 to Set_loadingPercent with the
                            // range 0 to 100 and then sleeps 5000 ms.
                            if (default_result_obj.countdown != 0)
                            {
                                oz.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    oz.Set_loadingPercent(Convert.ToInt32(default_result_obj.countdown), 0, 100, false);
                                }));
                                // Blocks the calling thread for countdown seconds; act is only
                                // queued once this returns, so the overlay stays up for the whole
                                // wait.
                                Thread.Sleep((1000 * default_result_obj.countdown));
                            }
                            // Reading back after the wait gives the UI the state the router
                            // returns, not the values that were sent.
                            GalreLio.get_guest_wifi_obj r_obj = oz.galreLio.cmd_get_guest_wifi();
                            if (r_obj.result == PELRAVELRouterTool.result_code.CMD_OK)
                            {
                                oz.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    oz.Get_childGuest_Wifi_Init(r_obj);
                                }));
                                // Returning from inside try still runs the finally block, which
                                // queues act after the refresh.
                                return;
                            }
                            throw new Exception("cmd_get_guest_wifi failed!");
                        }
                        else
                        {
                            throw new Exception("cmd_set_guest_wifi failed!");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only the stack trace is written, not ex.Message, so the text of the
                    // exceptions thrown above does not reach the log.
                    Log.LibLogWriter(("Error : " + ex.StackTrace), false);
                    // Any failure ends in logout, including a failed read-back after a write that
                    // succeeded.
                    oz.Dispatcher.BeginInvoke(new Action(acs));
                }
                finally
                {
                    oz.Dispatcher.BeginInvoke(new Action(act));
                }
            }

            /// <summary>
            /// Start handler for acq. It calls Set_loadingEnable before showing the grid and mask;
            /// every worker that shows a countdown has a start handler of this form.
            /// </summary>
            internal void acr()
            {
                oz.Set_loadingEnable();
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }

            /// <summary>
            /// Failure handler for acq; it is queued from the catch block, so it runs before act.
            /// </summary>
            internal void acs()
            {
                oz.Logout(false);
            }

            /// <summary>
            /// Finish handler for acq. It hides the grid and mask, then calls Init_loadingPercent,
            /// matching the Set_loadingEnable call in acr.
            /// </summary>
            internal void act()
            {
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                oz.Init_loadingPercent();
            }

            /// <summary>
            /// Deletes the Wi-Fi schedule entry whose uuid is in oz.wifischedule_seletItme,
            /// ignoring o, and then reloads the schedule list. The uuid is read when the command is
            /// sent, so the selection must already be set.
            /// </summary>
            internal void acu(object o)
            {
                try
                {
                    this.oz.Dispatcher.BeginInvoke(new Action(acv));
                    // Only a failed delete becomes an exception; a failed reload below is skipped
                    // silently and leaves the shown schedule as it was.
                    if (this.oz.galreLio.cmd_delete_wifischedule(this.oz.wifischedule_seletItme.uuid).result == PELRAVELRouterTool.result_code.CMD_OK)
                    {
                        GalreLio.wifischedule_result_obj r_wifischedule_obj = this.oz.galreLio.cmd_get_wifiSchedule();
                        if (r_wifischedule_obj.result == PELRAVELRouterTool.result_code.CMD_OK)
                        {
                            // The reloaded list goes to whichever page is visible. The wireless
                            // settings page is checked first, and the guest network page is only
                            // refreshed when isphase2Support is true. If neither applies, nothing
                            // is refreshed.
                            if (this.oz.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless.IsVisible)
                            {
                                oz.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    oz.Set_guest_Schedule(r_wifischedule_obj);
                                }));
                            }
                            else if (this.oz.gr_PELRAVELRouter_MainPage_Content_GuestNetwork.IsVisible && NorraNor_MainWindow.isphase2Support)
                            {
                                oz.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    oz.Set_childGuest_Schedule(r_wifischedule_obj);
                                }));
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("cmd_delete_wifischedule failed!");
                    }
                }
                catch (Exception ex)
                {
                    // Like acq, this logs only the stack trace, behind a fixed prefix.
                    Log.LibLogWriter(("bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete Error : " + ex.StackTrace), false);
                    oz.Dispatcher.BeginInvoke(new Action(acw));
                }
                finally
                {
                    this.oz.Dispatcher.BeginInvoke(new Action(acx));
                }
            }

            /// <summary>
            /// Start handler for acu. Unlike acr it does not call Set_loadingEnable, and acu shows
            /// no progress.
            /// </summary>
            internal void acv()
            {
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }

            /// <summary>
            /// Failure handler for acu, queued from its catch block.
            /// </summary>
            internal void acw()
            {
                oz.Logout(false);
            }

            /// <summary>
            /// Finish handler for acu; it does not call Init_loadingPercent, matching acv.
            /// </summary>
            internal void acx()
            {
                this.oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }

            /// <summary>
            /// Adds a Wi-Fi schedule rule built from o and reloads the whole list, routing it to a
            /// page the same way acu does. A null o skips the add, leaving only the start and
            /// finish handlers.
            /// </summary>
            internal void acy(object o)
            {
                try
                {
                    this.oz.Dispatcher.BeginInvoke(new Action(acz));
                    if (o != null)
                    {
                        GalreLio.add_wifischedule_obj obj = (GalreLio.add_wifischedule_obj)o;
                        GalreLio.wifischedule_result_obj r_wifischedule_result_obj = this.oz.galreLio.cmd_add_wifischedule(obj);
                        if (r_wifischedule_result_obj.result == PELRAVELRouterTool.result_code.CMD_OK)
                        {
                            string uuid = r_wifischedule_result_obj.uuid;
                            // The full list is fetched again rather than inserting the new entry
                            // locally, so the page shows exactly what the router returns.
                            GalreLio.wifischedule_result_obj r_wifischedule_obj = this.oz.galreLio.cmd_get_wifiSchedule();
                            if (r_wifischedule_obj.result == PELRAVELRouterTool.result_code.CMD_OK)
                            {
                                if (this.oz.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless.IsVisible)
                                {
                                    oz.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        oz.Set_guest_Schedule(r_wifischedule_obj);
                                    }));
                                }
                                else if (this.oz.gr_PELRAVELRouter_MainPage_Content_GuestNetwork.IsVisible && NorraNor_MainWindow.isphase2Support)
                                {
                                    oz.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        oz.Set_childGuest_Schedule(r_wifischedule_obj);
                                    }));
                                }
                            }
                        }
                        else
                        {
                            // Reached only when the add result is not CMD_OK; a failed reload
                            // above does not throw.
                            throw new Exception("cmd_add_wifischedule failed!");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter((ex.Message + "Error : " + ex.StackTrace), false);
                    this.oz.Dispatcher.BeginInvoke(new Action(ada));
                }
                finally
                {
                    this.oz.Dispatcher.BeginInvoke(new Action(adb));
                }
            }

            /// <summary>
            /// Start handler for acy: shows the loading grid and the mask.
            /// </summary>
            internal void acz()
            {
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }

            /// <summary>
            /// Failure handler for acy.
            /// </summary>
            internal void ada()
            {
                oz.Logout(false);
            }

            /// <summary>
            /// Finish handler for acy: hides the grid and the mask.
            /// </summary>
            internal void adb()
            {
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }
            
            /// <summary>
            /// Edits an existing schedule rule described by o, stores the reloaded rule list in
            /// oz.wifischedule_rule, and refreshes the visible page. Unlike the other workers, a
            /// failure here shows a message box with the stack trace instead of writing the log,
            /// and then logs out.
            /// </summary>
            internal void adc(object o)
            {
                try
                {
                    this.oz.Dispatcher.BeginInvoke(new Action(ade));
                    if (o != null)
                    {
                        GalreLio.edit_wifischedule_obj obj = (GalreLio.edit_wifischedule_obj)o;
                        GalreLio.default_result_obj default_result_obj = this.oz.galreLio.cmd_edit_wifischedule(obj);
                        if (default_result_obj.result == PELRAVELRouterTool.result_code.CMD_OK)
                        {
                            GalreLio.wifischedule_result_obj r_wifischedule_obj = this.oz.galreLio.cmd_get_wifiSchedule();
                            if (r_wifischedule_obj.result == PELRAVELRouterTool.result_code.CMD_OK)
                            {
                                // Stored on this thread before any refresh is queued, so
                                // wifischedule_rule is updated even when neither page is visible.
                                this.oz.wifischedule_rule = r_wifischedule_obj.rule;
                                if (this.oz.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless.IsVisible)
                                {
                                    oz.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        oz.Set_guest_Schedule(r_wifischedule_obj);
                                    }));
                                }
                                else if (this.oz.gr_PELRAVELRouter_MainPage_Content_GuestNetwork.IsVisible && NorraNor_MainWindow.isphase2Support)
                                {
                                    oz.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        oz.Set_childGuest_Schedule(r_wifischedule_obj);
                                    }));
                                }
                            }
                        }
                        else
                        {
                            throw new Exception("cmd_edit_wifischedule failed!");
                        }
                        // Returning here, after a success or after a reload that failed silently,
                        // still runs finally, so adg hides the overlay.
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // MessageBox.Show blocks this thread until the dialog is closed, so adf and
                    // adg are only queued afterwards and the overlay stays up meanwhile.
                    MessageBox.Show("Error : " + ex.StackTrace);
                    this.oz.Dispatcher.BeginInvoke(new Action(adf));
                }
                finally
                {
                    this.oz.Dispatcher.BeginInvoke(new Action(adg));
                }
            }

            /// <summary>
            /// Start handler for adc: shows the loading grid and the mask.
            /// </summary>
            internal void ade()
            {
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }

            /// <summary>
            /// Failure handler for adc; it runs after the message box has been dismissed.
            /// </summary>
            internal void adf()
            {
                oz.Logout(false);
            }

            /// <summary>
            /// Finish handler for adc: hides the grid and the mask.
            /// </summary>
            internal void adg()
            {
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }
            
            /// <summary>
            /// Checks the WAN connection and logs out whether the check succeeds or fails. Success
            /// queues Logout(false) directly; failure throws, and the catch queues adj, which makes
            /// the same call. The contents of the returned wan_obj are not read.
            /// </summary>
            internal void adh()
            {
                try
                {
                    this.oz.Dispatcher.BeginInvoke(new Action(adi));
                    GalreLio.wan_obj r_obj = this.oz.galreLio.cmd_check_wan();
                    if (r_obj.result == PELRAVELRouterTool.result_code.CMD_OK)
                    {
                        this.oz.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.oz.Logout(false);
                        }));
                        return;
                    }
                    throw new Exception("cmd_check_wan failed !");
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter((ex.Message + "Error : " + ex.StackTrace), false);
                    this.oz.Dispatcher.BeginInvoke(new Action(adj));
                }
                finally
                {
                    this.oz.Dispatcher.BeginInvoke(new Action(adk));
                }
            }            

            /// <summary>
            /// Start handler for adh: shows the loading grid and the mask.
            /// </summary>
            internal void adi()
            {
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }

            /// <summary>
            /// Failure handler for adh; it makes the same Logout call as the success path.
            /// </summary>
            internal void adj()
            {
                oz.Logout(false);
            }

            /// <summary>
            /// Finish handler for adh, queued after either logout.
            /// </summary>
            internal void adk()
            {
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }

            /// <summary>
            /// Loads router status, which is only checked for CMD_OK and not otherwise read. When
            /// isFirstWizrad is true, it queues adn to open the account step of the internet
            /// wizard. Otherwise it checks the WAN and may start the internet wizard worker. In
            /// both cases it then loads the Wi-Fi settings.
            /// </summary>
            internal void adl()
            {
                try                {
                    this.oz.Dispatcher.BeginInvoke(new Action(adm));
                    GalreLio.status_result_obj r_obj = this.oz.galreLio.cmd_get_status();
                    if (r_obj.result == PELRAVELRouterTool.result_code.CMD_OK)
                    {
                        if (this.oz.isFirstWizrad)
                        {
                            this.oz.Dispatcher.BeginInvoke(new Action(adn));
                        }
                        else
                        {
                            // A failed WAN check throws before the Wi-Fi settings are read, so
                            // Set_wifi_setting is not called on that path.
                            GalreLio.wan_obj tmp_wan = this.oz.galreLio.cmd_check_wan();
                            if (tmp_wan.result == PELRAVELRouterTool.result_code.CMD_OK)
                            {
                                this.oz.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // && binds tighter than ||, so the right operand also needs
                                    // service to be "offline". The whole test is true exactly when
                                    // service is "offline", and connected alone never starts the
                                    // worker. Example: service "online" with connected "false"
                                    // gives false.
                                    if (tmp_wan.service == "offline" || tmp_wan.connected == "false" && tmp_wan.service == "offline")
                                    {
                                        // RunWorkerAsync throws when the worker is already busy.
                                        // This lambda runs later on the dispatcher, outside this
                                        // method's try, so such an exception is not caught by the
                                        // catch below.
                                        this.oz._bgWorker_InternetWizard.RunWorkerAsync();
                                    }
                                }));
                            }
                            else
                            {
                                throw new Exception("cmd_check_wan failed !");
                            }
                        }

                        // Runs on both branches; a non-OK result is skipped without an exception.
                        GalreLio.wifi_result_obj r_wifi_obj = this.oz.galreLio.cmd_get_wifi();
                        if (r_wifi_obj.result == PELRAVELRouterTool.result_code.CMD_OK)
                        {
                            this.oz.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.oz.Set_wifi_setting(r_wifi_obj);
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
                    Log.LibLogWriter((ex.Message + "Error : " + ex.StackTrace), false);
                    this.oz.Dispatcher.BeginInvoke(new Action(ado));
                }
                finally
                {
                    this.oz.Dispatcher.BeginInvoke(new Action(adp));
                }
            }

            /// <summary>
            /// Start handler for adl: shows the loading grid and the mask.
            /// </summary>
            internal void adm()
            {
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }

            /// <summary>
            /// Prepares the internet wizard for account creation. It copies isFirstWizrad, which is
            /// true on the only path that queues this handler, into the child's bWizard, shows the
            /// create-account grid, and hides the reconnect grid and the close button.
            /// </summary>
            internal void adn()
            {
                oz._child_InternetWizard.bWizard = oz.isFirstWizrad;
                oz._child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Create_Account.Visibility = Visibility.Visible;
                oz.gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Collapsed;
                oz.bt_PELRAVELRouter_InternetWizard_Close.Visibility = Visibility.Collapsed;
            }

            /// <summary>
            /// Failure handler for adl. It hides the internet wizard grid and shows the main page
            /// before logging out.
            /// </summary>
            internal void ado()
            {
                oz.gr_PELRAVELRouter_InternetWizard.Visibility = Visibility.Collapsed;
                oz.gr_PELRAVELRouter_MainPage.Visibility = Visibility.Visible;
                oz.Logout(false);
            }

            /// <summary>
            /// Finish handler for adl. It only collapses the loading grid and sends no
            /// CMD_Hide_PopWindow_Mask, unlike the other finish handlers, so the mask shown by adm
            /// is left as it is.
            /// </summary>
            internal void adp()
            {
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
            }        

            /// <summary>
            /// Blocks the device whose MAC is in oz.selectedMac, ignoring any argument, and waits
            /// out the returned countdown. No device list is reloaded here.
            /// </summary>
            internal void adq()
            {
                try                {
                    this.oz.Dispatcher.BeginInvoke(new Action(adr));
                    GalreLio.default_result_obj r_setblock_obj = this.oz.galreLio.cmd_block_device(this.oz.selectedMac);
                    if (r_setblock_obj.result == PELRAVELRouterTool.result_code.CMD_OK)
                    {
                        if (r_setblock_obj.countdown != 0)
                        {
                            this.oz.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.oz.Set_loadingPercent(Convert.ToInt32(r_setblock_obj.countdown), 0, 100, false);
                            }));
                            // Countdown 3 gives Thread.Sleep(3000); the overlay stays up because
                            // adt is only queued after the wait.
                            Thread.Sleep((1000 * r_setblock_obj.countdown));
                        }
                        return;
                    }
                    // Reached only when the block result is not CMD_OK.
                    throw new Exception("get Block data failed!");
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter((ex.Message + "Error : " + ex.StackTrace), false);
                    this.oz.Dispatcher.BeginInvoke(new Action(ads));
                }
                finally
                {
                    this.oz.Dispatcher.BeginInvoke(new Action(adt));
                }
            }
            

            /// <summary>
            /// Start handler for adq. It enables the progress display that the countdown uses.
            /// </summary>
            internal void adr()
            {
                oz.Set_loadingEnable();
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }

            /// <summary>
            /// Failure handler for adq.
            /// </summary>
            internal void ads()
            {
                oz.Logout(false);
            }

            /// <summary>
            /// Finish handler for adq. It hides the grid and mask, then calls Init_loadingPercent.
            /// </summary>
            internal void adt()
            {
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                oz.Init_loadingPercent();
            }
            

            /// <summary>
            /// Same flow as adq, but sends cmd_unblock_device for oz.selectedMac; its handlers are
            /// adv, adw and adx.
            /// </summary>
            internal void adu()
            {
                try                {
                    this.oz.Dispatcher.BeginInvoke(new Action(adv));
                    GalreLio.default_result_obj r_setblock_obj = this.oz.galreLio.cmd_unblock_device(this.oz.selectedMac);
                    if (r_setblock_obj.result == PELRAVELRouterTool.result_code.CMD_OK)
                    {
                        if (r_setblock_obj.countdown != 0)
                        {
                            this.oz.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.oz.Set_loadingPercent(Convert.ToInt32(r_setblock_obj.countdown), 0, 100, false);
                            }));
                            // Waits countdown seconds on this thread before the finish handler is
                            // queued.
                            Thread.Sleep((1000 * r_setblock_obj.countdown));
                        }
                        return;
                    }
                    throw new Exception("get UnBlock data failed!");
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter((ex.Message + "Error : " + ex.StackTrace), false);
                    this.oz.Dispatcher.BeginInvoke(new Action(adw));
                }
                finally
                {
                    this.oz.Dispatcher.BeginInvoke(new Action(adx));
                }
            }

            /// <summary>
            /// Start handler for adu. It enables the progress display before showing the grid and
            /// mask.
            /// </summary>
            internal void adv()
            {
                oz.Set_loadingEnable();
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }

            /// <summary>
            /// Failure handler for adu.
            /// </summary>
            internal void adw()
            {
                oz.Logout(false);
            }

            /// <summary>
            /// Finish handler for adu. It hides the overlay and calls Init_loadingPercent.
            /// </summary>
            internal void adx()
            {
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                oz.Init_loadingPercent();
            }

            /// <summary>
            /// Reads the ml settings and passes them to Set_ml_setting on the dispatcher; any
            /// non-OK result throws and leads to logout.
            /// </summary>
            internal void ady()
            {
                try
                {
                    this.oz.Dispatcher.BeginInvoke(new Action(adz));
                    GalreLio.get_ml_obj result_Obj = this.oz.galreLio.cmd_get_ml();
                    if (result_Obj.result ==  PELRAVELRouterTool.result_code.CMD_OK)
                    {
                        this.oz.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.oz.Set_ml_setting(result_Obj);
                        }));
                        return;
                    }
                    throw new Exception("cmd_get_ml failed!");
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter((ex.Message + "Error : " + ex.StackTrace), false);
                    this.oz.Dispatcher.BeginInvoke(new Action(aea));
                }
                finally
                {
                    this.oz.Dispatcher.BeginInvoke(new Action(aeb));
                }
            }

            /// <summary>
            /// Start handler for ady. It does not enable the progress display, since ady has no
            /// countdown.
            /// </summary>
            internal void adz()
            {
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible ;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }

            /// <summary>
            /// Failure handler for ady.
            /// </summary>
            internal void aea()
            {
                oz.Logout(false);
            }

            /// <summary>
            /// Finish handler for ady: hides the grid and the mask.
            /// </summary>
            internal void aeb()
            {
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }
            
            /// <summary>
            /// Turns the ml feature on or off. It reads the current ml object, replaces only its
            /// enable flag with the bool in o, and writes the whole object back, so the other
            /// fields keep the values the router returned. A null o fails when it is unboxed and a
            /// non-bool o fails the cast; both are caught and lead to logout.
            /// </summary>
            internal void aec(object o)
            {
                try
                {                    
                    this.oz.Dispatcher.BeginInvoke(new Action(aed));
                    // The read must succeed before any write is attempted; a failed read throws
                    // below without calling cmd_set_ml.
                    GalreLio.get_ml_obj result_Obj = this.oz.galreLio.cmd_get_ml();
                    if (result_Obj.result ==  PELRAVELRouterTool.result_code.CMD_OK)
                    {
                        result_Obj.enable = ((bool)o);
                        GalreLio.default_result_obj set_ml_Obj = this.oz.galreLio.cmd_set_ml(result_Obj);
                        if (set_ml_Obj.result == PELRAVELRouterTool.result_code.CMD_OK)
                        {
                            // A zero countdown returns at once. Otherwise the progress is set up
                            // and the thread sleeps countdown seconds, for example 2000 ms for
                            // countdown 2.
                            if (set_ml_Obj.countdown != 0)
                            {
                                this.oz.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    this.oz.Set_loadingPercent(Convert.ToInt32(set_ml_Obj.countdown), 0, 100, false);
                                }));
                                Thread.Sleep((1000 * set_ml_Obj.countdown));
                            }
                        }
                        else
                        {
                            throw new Exception("cmd_set_ml failed!");
                        }
                        // Reached after a successful set; a failed set has already thrown.
                        return;
                    }
                    throw new Exception("cmd_get_ml failed!");
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter((ex.Message + "Error : " + ex.StackTrace), false);
                    this.oz.Dispatcher.BeginInvoke(new Action(aee));
                }
                finally
                {
                    this.oz.Dispatcher.BeginInvoke(new Action(aef));
                }
            }
            

            /// <summary>
            /// Start handler for aec. It enables the progress display used by the countdown.
            /// </summary>
            internal void aed()
            {
                oz.Set_loadingEnable();
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }

            /// <summary>
            /// Failure handler for aec.
            /// </summary>
            internal void aee()
            {
                oz.Logout(false);
            }

            /// <summary>
            /// Finish handler for aec. It hides the overlay and calls Init_loadingPercent.
            /// </summary>
            internal void aef()
            {
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                oz.Init_loadingPercent();
            }
            

            /// <summary>
            /// Withdraws privacy consent. Then, when oz.seleted_Mode_index is 1 to 4, it switches
            /// the router to that mode. The progress display is split: the withdraw countdown uses
            /// the range 0 to 50 and the mode change uses 51 to 100. Any other index, including 0,
            /// skips the mode change and returns after the first wait.
            /// </summary>
            internal void aeg()
            {
                try
                {
                    this.oz.Dispatcher.BeginInvoke(new Action(aeh));
                    GalreLio.default_result_obj result_Obj = this.oz.galreLio.cmd_withdraw_privacy();
                    if (result_Obj.result == PELRAVELRouterTool.result_code.CMD_OK)
                    {
                        // Set before the mode change, so it stays true even if cmd_change_mode
                        // later fails and the user is logged out.
                        this.oz.bPrivacy = true;
                        // Unlike the other countdowns, this one is shown and waited on without a
                        // zero check; countdown 0 gives a zero-length sleep.
                        this.oz.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.oz.Set_loadingPercent(Convert.ToInt32(result_Obj.countdown), 0, 50, false);
                        }));

                        Thread.Sleep((1000 * Convert.ToInt32(result_Obj.countdown)));

                        // The four branches differ only in the mode number they send and store. On
                        // success, mode_index takes the new mode and seleted_Mode_index goes back
                        // to 0. A failure throws before either field is changed.
                        if (this.oz.seleted_Mode_index == 1)
                        {
                            GalreLio.default_result_obj r_obj = this.oz.galreLio.cmd_change_mode(1);
                            if (r_obj.result == PELRAVELRouterTool.result_code.CMD_OK)
                            {
                                if (r_obj.countdown != 0)
                                {
                                    this.oz.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        // Example: countdown 4 passes 4 with the range 51 to 100,
                                        // and the next line sleeps 4000 ms.
                                        this.oz.Set_loadingPercent(Convert.ToInt32(r_obj.countdown), 51, 100, false);
                                    }));
                                    Thread.Sleep((1000 * r_obj.countdown));
                                }
                            }
                            else
                            {
                                throw new Exception("cmd_change_mode failed!");
                            }
                            this.oz.mode_index = 1;
                            this.oz.seleted_Mode_index = 0;
                        }
                        else if (this.oz.seleted_Mode_index == 2)
                        {
                            // Same steps as the mode 1 branch, for mode 2.
                            GalreLio.default_result_obj r_obj = this.oz.galreLio.cmd_change_mode(2);
                            if (r_obj.result == PELRAVELRouterTool.result_code.CMD_OK)
                            {
                                if (r_obj.countdown != 0)
                                {
                                    this.oz.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        this.oz.Set_loadingPercent(Convert.ToInt32(r_obj.countdown), 51, 100, false);
                                    }));
                                    Thread.Sleep((1000 * r_obj.countdown ));
                                }
                            }
                            else
                            {
                                throw new Exception("cmd_change_mode failed!");
                            }
                            this.oz.mode_index = 2;
                            this.oz.seleted_Mode_index = 0;
                        }
                        else if (this.oz.seleted_Mode_index == 3)
                        {
                            // Same steps as the mode 1 branch, for mode 3.
                            GalreLio.default_result_obj r_obj = this.oz.galreLio.cmd_change_mode(3);
                            if (r_obj.result == PELRAVELRouterTool.result_code.CMD_OK)
                            {
                                if (r_obj.countdown != 0)
                                {
                                    this.oz.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        this.oz.Set_loadingPercent(Convert.ToInt32(r_obj.countdown), 51, 100, false);
                                    }));
                                    Thread.Sleep((1000 * r_obj.countdown));
                                }
                            }
                            else
                            {
                                throw new Exception("cmd_change_mode failed!");
                            }
                            this.oz.mode_index = 3;
                            this.oz.seleted_Mode_index = 0;
                        }
                        else if (this.oz.seleted_Mode_index == 4)
                        {
                            // Same steps as the mode 1 branch, for mode 4.
                            GalreLio.default_result_obj r_obj = this.oz.galreLio.cmd_change_mode(4);
                            if (r_obj.result == PELRAVELRouterTool.result_code.CMD_OK)
                            {
                                if (r_obj.countdown != 0)
                                {
                                    this.oz.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        this.oz.Set_loadingPercent(Convert.ToInt32(r_obj.countdown), 51, 100, false);
                                    }));
                                    Thread.Sleep((1000 * r_obj.countdown));
                                }
                            }
                            else
                            {
                                throw new Exception("cmd_change_mode failed!");
                            }
                            this.oz.mode_index = 4;
                            this.oz.seleted_Mode_index = 0;
                        }
                        return;
                    }
                    // Reached only when the withdraw result is not CMD_OK; no mode change is
                    // attempted.
                    throw new Exception("cmd_withdraw_privacy failed!");
                }
                catch (Exception ex)
                {
                    Log.LibLogWriter((ex.Message + "Error : " + ex.StackTrace), false);
                    this.oz.Dispatcher.BeginInvoke(new Action(aei));
                }
                finally
                {
                    this.oz.Dispatcher.BeginInvoke(new Action(aej));
                }
            }
            
            /// <summary>
            /// Start handler for aeg. It enables the progress display that both countdown stages
            /// use.
            /// </summary>
            internal void aeh()
            {
                oz.Set_loadingEnable();
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }

            /// <summary>
            /// Failure handler for aeg, used for both a failed withdraw and a failed mode change.
            /// </summary>
            internal void aei()
            {
                oz.Logout(false);
            }

            /// <summary>
            /// Finish handler for aeg. It hides the overlay and calls Init_loadingPercent after
            /// both stages.
            /// </summary>
            internal void aej()
            {
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                oz.Init_loadingPercent();
            }
            

            /// <summary>
            /// Reads the WAN settings and hands them to Set_wan_Internet_UI on the dispatcher; a
            /// non-OK result throws and leads to logout.
            /// </summary>
            internal void aek()
            {
                try
                {                    
                    this.oz.Dispatcher.BeginInvoke(new Action(ael));
                    GalreLio.wan_result_obj r_obj = this.oz.galreLio.cmd_get_wan();
                    if (r_obj.result == PELRAVELRouterTool.result_code.CMD_OK)
                    {
                        this.oz.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.oz.Set_wan_Internet_UI(r_obj);
                        }));
                        return;
                    }
                    throw new Exception("cmd_get_wan failed!");
                }
                catch (Exception ex)
                {
                    // This is the only log call in these workers that passes true as the second
                    // argument; the others pass false.
                    Log.LibLogWriter((ex.Message + "Error : " + ex.StackTrace), true);
                    this.oz.Dispatcher.BeginInvoke(new Action(aem));
                }
                finally
                {
                    this.oz.Dispatcher.BeginInvoke(new Action(aen));
                }
            }

            /// <summary>
            /// Start handler for aek: shows the loading grid and the mask.
            /// </summary>
            internal void ael()
            {
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }

            /// <summary>
            /// Failure handler for aek.
            /// </summary>
            internal void aem()
            {
                oz.Logout(false);
            }

            /// <summary>
            /// Finish handler for aek: hides the grid and the mask.
            /// </summary>
            internal void aen()
            {
                oz.gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }
        }
    }
}
