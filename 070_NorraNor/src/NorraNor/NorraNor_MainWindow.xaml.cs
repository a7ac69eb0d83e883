/*
 * Drives a WPF user control that manages a router through the GalreLio library.
 * MapToConect_AutoLogin reconnects to the last-used device on a background task by querying status
 * and operating mode, then posts menu and dashboard set-up to the UI thread. StartContent,
 * StopContent and Release control the two polling timers whose handlers refresh router and
 * device-connection data. A group of message-box methods fills and shows a one-button or
 * two-button prompt, and ApiName and PortForwardingItem carry the pending action to the confirm
 * handlers. Further timers drive a seconds countdown, a percent progress display and the sign-in
 * lock countdown, sharing counters such as t_countdown, i_loadingBegin and i_loadingEnd with the
 * methods that arm them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Markup;
using System.Timers;
using GalreLio;
using System.Windows.Media.Effects;


namespace NorraNor
{
    /// <summary>
    /// Interaction logic for NorraNor_MainWindow.xaml
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {


        /// <summary>
        /// Returns the MAC address of a local adapter that lists sHostIpAddress among its DNS
        /// server addresses, as colon-separated two-digit uppercase hex (bytes 0x00, 0x1A, 0x2B
        /// give "00:1A:2B"). A wired Ethernet match is preferred, a wireless match is used only
        /// when no wired one exists, and an empty string comes back when nothing matches.
        /// </summary>
        public string GetMACAddressByHostIp()
        {
            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            string sHostIpAddress_MAC = "";
            var _List_Wireless80211 = new List<string>();
            String address = "";
            for (int i = 0; i < networkInterfaces.Count(); i++)
            {
                // An Ethernet adapter whose description contains "Virtual Adapter" falls to the
                // else branch, and since it is not Wireless80211 either, it is skipped entirely.
                // The text test is case-sensitive.
                if (networkInterfaces[i].NetworkInterfaceType == NetworkInterfaceType.Ethernet && networkInterfaces[i].Description.IndexOf("Virtual Adapter") < 0)
                {
                    foreach (IPAddress dnsServerIpAddress in networkInterfaces[i].GetIPProperties().DnsAddresses)
                    {
                        if (dnsServerIpAddress.ToString() == sHostIpAddress)
                        {
                            PhysicalAddress physicalAddress = networkInterfaces[i].GetPhysicalAddress();
                            address = string.Join(":", physicalAddress.GetAddressBytes().Select(z => z.ToString("X2")).ToArray());
                            // Each later matching wired adapter overwrites this, so the last one
                            // in enumeration order wins.
                            sHostIpAddress_MAC = string.Join(":", physicalAddress.GetAddressBytes().Select(z => z.ToString("X2")).ToArray());
                        }
                    }

                }
                else
                {
                    if (networkInterfaces[i].NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                    {
                        foreach (IPAddress dnsServerIpAddress in networkInterfaces[i].GetIPProperties().DnsAddresses)
                        {
                            if (dnsServerIpAddress.ToString() == sHostIpAddress)
                            {
                                PhysicalAddress physicalAddress = networkInterfaces[i].GetPhysicalAddress();
                                address = string.Join(":", physicalAddress.GetAddressBytes().Select(z => z.ToString("X2")).ToArray());

                                // Wireless matches are kept in enumeration order, and only the
                                // first is ever returned.
                                _List_Wireless80211.Add(address);
                            }
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(sHostIpAddress_MAC))
            {
                // address may have been overwritten by a wireless match later in the loop, so the
                // wired result is copied back here to keep its priority.
                address = sHostIpAddress_MAC;
            }
            else
            {
                if (string.IsNullOrEmpty(sHostIpAddress_MAC) && _List_Wireless80211.Count > 0)
                {
                    address = _List_Wireless80211[0];
                }

            }
            // With neither a wired nor a wireless match, address was never assigned and is still
            // the empty string.
            return address;

        }

        /// <summary>
        /// Tries to reconnect to the last-used router without user input, and does nothing unless
        /// the login page is showing. All work runs on a background task, and every control change
        /// is posted through Dispatcher.BeginInvoke, so UI updates happen later on the UI thread,
        /// in posting order.
        /// </summary>
        public void MapToConect_AutoLogin()
        {

            if (gr_PELRAVELRouter_LoginPage.Visibility == Visibility.Visible)
            {
                Task.Factory.StartNew(() =>
                {
                    try
                    {

                        Dispatcher.BeginInvoke(() =>
                        {
                            gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                            // The mask is raised through DataCenter.Transfer_ToUI with the
                            // "MainUI" target; the finally block and the else branch below send
                            // the matching hide command.
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                        }
                        );

                        // The serial must be a key in GalreLio.device_list and marked available.
                        // Otherwise no new GalreLio instance is built, and control falls through
                        // to the auto-login check with whatever galreLio already holds.
                        string lastestLoginSN = getLastestLoginDataReg();

                        if (!string.IsNullOrEmpty(lastestLoginSN) && GalreLio.GalreLio.device_list.ContainsKey(lastestLoginSN) && GalreLio.GalreLio.device_list[lastestLoginSN].available)
                        {
                            int iCountDevice = 0;
                            string lastestLoginSN_IP = GalreLio.GalreLio.device_list[lastestLoginSN].ip;
                            // Counts the available entries that share the last-used device's IP,
                            // the device itself included. If two available entries report the same
                            // IP, iCountDevice is 2, the constructor receives false, and the
                            // warning below is logged.
                            for (int i = 0; i < GalreLio.GalreLio.device_list.Count; i++)
                            {
                                if (GalreLio.GalreLio.device_list.ElementAt(i).Value.ip == lastestLoginSN_IP)
                                {
                                    if (GalreLio.GalreLio.device_list.ElementAt(i).Value.available)
                                    {
                                        iCountDevice++;
                                    }

                                }
                            }

                            // SN is assigned before the instance is built, so the field and the
                            // new GalreLio instance refer to the same serial.
                            SN = lastestLoginSN;
                            galreLio = new GalreLio.GalreLio(SN, iCountDevice == 1);
                            setModelStatus(SN);


                            if (iCountDevice >= 2)
                            {
                                Log.LibLogWriter("GalreLio.device_list has more than 2 datas use same IP and still available", false);
                            }


                        }

                    }
                    catch (Exception ex)
                    {
                        // A failure in the lookup or construction is only logged. Execution still
                        // continues to the auto-login check below.
                        Log.LibLogWriter(ex.Message + "\n" + ex.StackTrace, false);
                    }

                    // Auto-login proceeds only when the instance reports bAutoLogin. Otherwise the
                    // else branch clears galreLio and returns to the login form.
                    if (galreLio != null && galreLio.bAutoLogin)
                    {
                        try
                        {
                            Dispatcher.BeginInvoke(() =>
                            {
                                gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Visible;
                                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                gr_PELRAVELRouter_LoginPage.Visibility = Visibility.Collapsed;
                            });

                            GalreLio.status_result_obj r_status_obj = galreLio.cmd_get_status();
                            // A failed status or opmode call is turned into an exception so the
                            // catch below logs it and logs out.
                            if (r_status_obj.result == GalreLio.GalreLio.return_code.NO_ERROR)
                            {
                                GalreLio.get_opmode_object r_opmode_obj = galreLio.cmd_get_opmode();

                                if (r_opmode_obj.result == GalreLio.GalreLio.return_code.NO_ERROR)
                                {
                                    // The WAN type from the status reply is sent through
                                    // SendDataToSDK under the "PELRAVEL Router_IPV4_" key.
                                    galreLio.SendDataToSDK("PELRAVEL Router_IPV4_", r_status_obj.wanType.ToString());

                                    Log.LibLogWriter("Login Success! Device:" + sModel + ", FW:" + sFWver + ",, Country:" + sCountry + ", Https" + galreLio.s_Host + " ", false);

                                    // The session counts as logged in only after both the status
                                    // and opmode calls succeed. At that point the failure counter
                                    // is reset, bInitialize is cleared and bRoutermode takes the
                                    // opmode router flag.
                                    LoginFailtime = 0;
                                    bInitialize = false;
                                    bRoutermode = r_opmode_obj.router;



                                    // The lambda captures r_status_obj and r_opmode_obj, so the UI
                                    // is built from the replies read on the background thread.
                                    Dispatcher.BeginInvoke(() =>
                                    {
                                        gr_PELRAVELRouter_MainPage_Menu.Visibility = Visibility.Visible;
                                        gr_PELRAVELRouter_MainPage_Content_area.Visibility = Visibility.Visible;

                                        // With an empty sModel neither branch runs, so the Game
                                        // Light entry keeps its current visibility and the Game
                                        // Center panel keeps its current height.
                                        if (!string.IsNullOrEmpty(sModel) && !isMysticLightSupport)
                                        {
                                            ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight.Visibility = Visibility.Collapsed;
                                            gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter.Height = 111.5;
                                        }
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(sModel) && isMysticLightSupport)
                                            {
                                                ch_PELRAVELRouter_MainPage_Sub_Menu_GameLight.Visibility = Visibility.Visible;
                                                gr_PELRAVELRouter_MainPage_Sub_Menu_GameCenter.Height = 223;
                                            }
                                        }
                                        // Same rule for the Advanced menu: with an empty sModel
                                        // its visibility is left unchanged.
                                        if (!string.IsNullOrEmpty(sModel) && !isAdvancedSupport)
                                        {
                                            ch_PELRAVELRouter_MainPage_Menu_Advenced.Visibility = Visibility.Collapsed;
                                        }
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(sModel) && isAdvancedSupport)
                                            {
                                                ch_PELRAVELRouter_MainPage_Menu_Advenced.Visibility = Visibility.Visible;
                                            }
                                        }


                                        // WAN, Parental Control and QoS are shown only when opmode
                                        // reports router mode. In any other mode they are
                                        // collapsed.
                                        if (r_opmode_obj.router)
                                        {
                                            ch_PELRAVELRouter_MainPage_Sub_Menu_WAN.Visibility = Visibility.Visible;
                                            ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl.Visibility = Visibility.Visible;
                                            ch_PELRAVELRouter_MainPage_Sub_Menu_QoS.Visibility = Visibility.Visible;
                                        }
                                        else
                                        {
                                            ch_PELRAVELRouter_MainPage_Sub_Menu_WAN.Visibility = Visibility.Collapsed;
                                            ch_PELRAVELRouter_MainPage_Sub_Menu_ParentalControl.Visibility = Visibility.Collapsed;
                                            ch_PELRAVELRouter_MainPage_Sub_Menu_QoS.Visibility = Visibility.Collapsed;
                                        }

                                        // The dashboard is filled only if it is the visible page.
                                        // It scrolls to the top first, so the refreshed data is
                                        // seen from the start.
                                        if (sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.Visibility == Visibility.Visible)
                                        {

                                            sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.ScrollToTop();

                                            Router_Mode_Initialize(r_status_obj);
                                            Router_Status_Initialize(r_status_obj);

                                            // bRouterFouse is true between StartContent and
                                            // StopContent, so polling starts here only while the
                                            // control is active. Otherwise a later StartContent
                                            // call starts it, provided the login page is collapsed
                                            // and the dashboard is visible.
                                            if (bRouterFouse)
                                            {
                                                t_RouterStatus.Start();
                                                t_DeviceConnectionStatus.Start();
                                            }

                                            Log.LibLogWriter("NorraNor_MainWindow AutoLogin t_RouterStatus.Start", false);
                                        }

                                        // A router reporting wizard as false gets the Internet
                                        // wizard opened at once. isFirstWizrad is set to true
                                        // before the click handler is called directly with a null
                                        // event argument.
                                        if (r_status_obj.wizard == false)
                                        {
                                            isFirstWizrad = true;
                                            Bt_PELRAVELRouter_MainPage_Internet_Wizard_Click(this, null);
                                        }

                                    });
                                }
                                else
                                {
                                    throw new Exception("cmd_get_opmode failed!");
                                }
                            }
                            else
                            {
                                // login failed
                                throw new Exception("cmd_get_status failed!");
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.LibLogWriter("NorraNor_MainWindow" + ex.StackTrace, false);
                            // Logout touches controls, so it is posted to the UI thread rather
                            // than called from the task.
                            Dispatcher.BeginInvoke(() =>
                            {
                                Logout(false);
                            });

                        }
                        finally
                        {
                            // The mask is hidden on success and failure alike. Because this is
                            // posted after the menu set-up or the Logout call, those run first.
                            Dispatcher.BeginInvoke(() =>
                            {
                                gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                            }
                           );
                        }
                    }
                    else
                    {
                        // Without auto-login the instance is dropped, and the login form is reset
                        // with InitLoginUI(false) once the mask is hidden.
                        galreLio = null;
                        Dispatcher.BeginInvoke(() =>
                        {
                            gr_PELRAVELRouter_Main_Loading.Visibility = Visibility.Collapsed;
                            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                            InitLoginUI(false);
                        }
                        );
                    }
                });
            }
        }


        /// <summary>
        /// Shows the one-button box with sMSG followed by the localized "invalid" text. A call with
        /// a single string binds to this overload rather than the one with optional parameters,
        /// because C# prefers the candidate that needs no default arguments. Here the resource text
        /// keeps any "XXX" placeholder, which the next overload removes.
        /// </summary>
        public void InvalidMessageShow(string sMSG)
        {

            gr_PELRAVELRouter_MainPage_Content_MessageBox_Confirm.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = sMSG + " " + (string)this.FindResource("STR_tb_PELRAVELRouter_MSG_XXX_Invalid");
            // The automation name mirrors the text so screen readers announce the message, and
            // focus then moves to it.
            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text);
            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Focus();
        }

        /// <summary>
        /// _status chooses how the message is built, with 0 showing sMSG alone and 3 appending the
        /// "must be over" text followed by sMsg_Other. Any value not listed leaves whatever text
        /// the block already holds.
        /// </summary>
        public void InvalidMessageShow(string sMSG, int _status = 1, string sMsg_Other = "")
        {
            if (gr_PELRAVELRouter_MainPage_Content_MessageBox_Confirm != null)
            {
                gr_PELRAVELRouter_MainPage_Content_MessageBox_Confirm.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                switch (_status)
                {
                    case 0:
                        tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = sMSG;
                        break;

                    case 1: // sMsg + "is Invalid"
                        tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = sMSG + " " + (string)this.FindResource("STR_tb_PELRAVELRouter_MSG_XXX_Invalid");
                        break;
                    case 2: // sMsg + "can not be leave blank"
                        tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = sMSG + " " + (string)this.FindResource("STR_tb_PELRAVELRouter_MSG_XXX_CanNotBeBlank");
                        break;

                    case 3:
                        // For example, sMSG "MTU" with sMsg_Other "576" gives "MTU", the resource
                        // text and "576" separated by spaces. Any "XXX" inside the resource text
                        // is removed below.
                        tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = sMSG + " " + (string)this.FindResource("STR_tb_PELRAVELRouter_MSG_XXX_ValueMustOver_XXX") + " " + sMsg_Other;

                        break;

                    case 4:
                        tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = sMSG + " " + (string)this.FindResource("STR_tb_PELRAVELRouter_MSG_XXX_ CountMax");

                        break;
                    case 98:
                        tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = sMSG;
                        // Case 98 is the only one that writes the second text block; the confirm
                        // handler clears both blocks.
                        tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content2.Text = sMsg_Other;
                        break;
                    case 99: // sMsg + " " +  sMsg_Other;
                        tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = sMSG + " " + sMsg_Other;
                        break;
                }

                // Removes every "XXX" left by the resource strings, whichever case built the text.
                // A literal "XXX" typed into sMSG or sMsg_Other is removed as well.
                tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text.Replace("XXX", "");
                tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text);
                tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Focus();
            }

        }

        /// <summary>
        /// Shows the two-button box and remembers API_Name. If the user confirms, the confirm
        /// handler passes it to API_Query_Loading; cancel discards it.
        /// </summary>
        public void InvalidMessageShow(string sMSG, string API_Name)
        {
            gr_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.Text = sMSG;
            tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.Text);
            tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.Focus();
            ApiName = API_Name;
        }

        public void ProductLockMessageShow()
        {
        }

        /// <summary>
        /// Reuses the two-button box to delete a port-forwarding entry: a dedicated confirm button
        /// is swapped in and Obj is kept in PortForwardingItem. Both the dedicated confirm handler
        /// and the cancel handler swap the normal confirm button back.
        /// </summary>
        public void InvalidMessageShow_For_DelePortForwarding(string sMSG, object Obj)
        {
            gr_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

            bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_For_DelePortForwarding_confirm.Visibility = Visibility.Visible;
            bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_confirm.Visibility = Visibility.Collapsed;

            tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.Text = sMSG;
            tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.Text);
            tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.Focus();
            PortForwardingItem = Obj;
        }

        /// <summary>
        /// Clearing both blocks keeps a later message that sets only the first block from showing
        /// leftover text in the second.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_confirm_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_MainPage_Content_MessageBox_Confirm.Visibility = Visibility.Collapsed;
            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content.Text = "";
            tb_PELRAVELRouter_MainPage_Content_MessageBox_Confirm_content2.Text = "";
        }

        private void bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_confirm_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton.Visibility = Visibility.Collapsed;
            tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.Text = "";
            // The answer that the restore-defaults and reboot actions read.
            _child_Popup_ConfirmYesNo = MessageBoxResult.Yes;
            // ApiName is cleared after the query starts, so a later confirmation without a new API
            // name only closes the box.
            if (!string.IsNullOrEmpty(ApiName) && !string.IsNullOrWhiteSpace(ApiName))
            {
                API_Query_Loading(ApiName);
                ApiName = "";
            }
        }

        private void bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_For_DelePortForwarding_confirm_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton.Visibility = Visibility.Collapsed;

            bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_For_DelePortForwarding_confirm.Visibility = Visibility.Collapsed;
            bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_confirm.Visibility = Visibility.Visible;

            tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.Text = "";
            if (PortForwardingItem != null)
            {
                // The stored item is passed as the sender, so the delete handler receives the
                // entry itself rather than the button. It is cleared afterward so the same entry
                // is not deleted a second time.
                Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Delete_Click(PortForwardingItem, null);
                PortForwardingItem = null;
            }
        }

        private void bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_cancel_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton.Visibility = Visibility.Collapsed;

            bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_For_DelePortForwarding_confirm.Visibility = Visibility.Collapsed;
            bt_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_confirm.Visibility = Visibility.Visible;

            tb_PELRAVELRouter_MainPage_Content_MessageBox_TwoButton_content.Text = "";
            ApiName = "";
            // PortForwardingItem is not cleared here; it stays until the next delete prompt
            // replaces it.
            _child_Popup_ConfirmYesNo = MessageBoxResult.No;
        }

        private void bt_PELRAVELRouter_MainPage_Content_MessageBox_ProductLock_confirm_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_MainPage_Content_MessageBox_ProductLock.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// StartContent runs first so polling can resume when the control is loaded again. Then, if
        /// the dashboard is visible and already built, bUpdateUI tells the next router-status tick
        /// to rerun Router_Mode_Initialize.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            StartContent();

            //20201218 for While user exchange wifi device or relog in, need to wait response then set dashboard visibility
            if (sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.Visibility == Visibility.Visible && _child_Dashboard != null)
            {
                bUpdateUI = true;
            }

            if (img_PELRAVELRouter_MainPage_TitleIcon != null)
            {
                // Title icon size, margin and alignment depend on the platform, but every listed
                // platform uses the same PNG_DCv2_title_icon resource, and any other platform
                // hides the icon. TryFindResource returns null for a missing key, which leaves the
                // image empty instead of throwing.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case (int)UCPlatformType.DC_MAIN_AUTO:
                    case (int)UCPlatformType.DC_MAIN_SIGN_STATIC:
                        img_PELRAVELRouter_MainPage_TitleIcon.Height = 50;
                        img_PELRAVELRouter_MainPage_TitleIcon.Width = 50;
                        img_PELRAVELRouter_MainPage_TitleIcon.Source = TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        img_PELRAVELRouter_MainPage_TitleIcon.Margin = new Thickness(0, 57, 13, 0);
                        img_PELRAVELRouter_MainPage_TitleIcon.Visibility = Visibility.Visible;

                        break;
                    case (int)UCPlatformType.DC_Big_Mothership:
                        img_PELRAVELRouter_MainPage_TitleIcon.Height = 145;
                        img_PELRAVELRouter_MainPage_TitleIcon.Width = 145;
                        img_PELRAVELRouter_MainPage_TitleIcon.Source = TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        img_PELRAVELRouter_MainPage_TitleIcon.Visibility = Visibility.Visible;
                        img_PELRAVELRouter_MainPage_TitleIcon.Margin = new Thickness(0, 52, 13, 0);
                        img_PELRAVELRouter_MainPage_TitleIcon.VerticalAlignment = VerticalAlignment.Top;


                        break;
                    case (int)UCPlatformType.DC_MEG_Z890_ACE_LNL:
                        img_PELRAVELRouter_MainPage_TitleIcon.Height = 180;
                        img_PELRAVELRouter_MainPage_TitleIcon.Width = 200;
                        img_PELRAVELRouter_MainPage_TitleIcon.Source = TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        img_PELRAVELRouter_MainPage_TitleIcon.Visibility = Visibility.Visible;
                        img_PELRAVELRouter_MainPage_TitleIcon.Margin = new Thickness(0, 43, 13, 0);
                        img_PELRAVELRouter_MainPage_TitleIcon.VerticalAlignment = VerticalAlignment.Top;

                        break;

                    case (int)UCPlatformType.DC_MEG_Z790_ACE_AURA_Gen3:
                    case (int)UCPlatformType.DC_MEG_Z690_ACE_AURA_Gen3:
                    case (int)UCPlatformType.DC_MEG_Z890_ACE_AURA_Gen3:
                    case (int)UCPlatformType.DC_MEG_Z890_Unify_X_AURA_Gen3:
                        img_PELRAVELRouter_MainPage_TitleIcon.Height = 200;
                        img_PELRAVELRouter_MainPage_TitleIcon.Width = 200;
                        img_PELRAVELRouter_MainPage_TitleIcon.Source = TryFindResource("PNG_DCv2_title_icon") as ImageSource;
                        img_PELRAVELRouter_MainPage_TitleIcon.Visibility = Visibility.Visible;
                        img_PELRAVELRouter_MainPage_TitleIcon.Margin = new Thickness(-50, 6, 13, 0);
                        img_PELRAVELRouter_MainPage_TitleIcon.VerticalAlignment = VerticalAlignment.Top;

                        break;
                    default:
                        img_PELRAVELRouter_MainPage_TitleIcon.Visibility = Visibility.Collapsed;
                        break;

                }
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            StopContent();
        }

        /// <summary>
        /// bRouterFouse marks the control as active, and MapToConect_AutoLogin checks it before
        /// starting polling. Here both polling timers start only when logged in (login page
        /// collapsed), the dashboard is the visible page and the Internet wizard is not showing.
        /// </summary>
        public void StartContent()
        {
            bRouterFouse = true;

            if (gr_PELRAVELRouter_LoginPage.Visibility == Visibility.Collapsed)
            {
                if (sv_PELRAVELRouter_MainPage_Content_Dashboard_Parent.Visibility == Visibility.Visible && gr_PELRAVELRouter_InternetWizard.Visibility != Visibility.Visible)
                {
                    t_RouterStatus.Start();
                    t_DeviceConnectionStatus.Start();
                }
            }
        }

        /// <summary>
        /// Clearing bRouterFouse along with stopping the timers means an auto-login that finishes
        /// while the control is unloaded leaves polling off.
        /// </summary>
        public void StopContent()
        {
            bRouterFouse = false;

            t_RouterStatus.Stop();
            t_DeviceConnectionStatus.Stop();
        }

        /// <summary>
        /// Stops and disposes all seven timers. Of these, only t_LoadingPercentStatus is rebuilt in
        /// this code, by Set_loadingPercent, so Release belongs at the end of the control's life.
        /// </summary>
        public void Release()
        {
            t_RouterStatus.Stop();
            t_RouterStatus.Dispose();

            t_DeviceConnectionStatus.Stop();
            t_DeviceConnectionStatus.Dispose();

            t_LoadingWaitStatus.Stop();
            t_LoadingWaitStatus.Dispose();

            t_SystemTime.Stop();
            t_SystemTime.Dispose();

            t_lockTime.Stop();
            t_lockTime.Dispose();

            t_LoadingPercentStatus.Stop();
            t_LoadingPercentStatus.Dispose();

            t_EventRegistryDataWatcherBuffer.Stop();
            t_EventRegistryDataWatcherBuffer.Dispose();
        }

        /// <summary>
        /// Periodic poll for the connected-device view. An error result is ignored, and the view
        /// keeps its last data until a later tick succeeds.
        /// </summary>
        private void T_DeviceConnectionStatus_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            status_with_scan_result_obj r_status_obj = galreLio.cmd_get_status_with_scan();

            if (r_status_obj.result == GalreLio.GalreLio.return_code.NO_ERROR)
            {
                Device_Connection_Status_Initialize(r_status_obj);
            }
        }

        /// <summary>
        /// Periodic router poll. Router_Status_Initialize is called straight from the timer
        /// callback, while Router_Mode_Initialize is posted to the UI thread and runs only once per
        /// bUpdateUI request.
        /// </summary>
        private void T_RouterStatus_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            GalreLio.status_result_obj r_status_obj = galreLio.cmd_get_status();

            if (r_status_obj.result == GalreLio.GalreLio.return_code.NO_ERROR)
            {
                Router_Status_Initialize(r_status_obj);
                if (bUpdateUI)
                {
                    try
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            Router_Mode_Initialize(r_status_obj);
                        });
                    }
                    catch (Exception ex)
                    {

                    }

                    // Cleared right after posting, so the mode refresh happens once even though
                    // the posted call may run later.
                    bUpdateUI = false;
                }

                if (galreLio != null)
                {
                    // Net status is read only after a successful status call, then handed to the
                    // dashboard as an array. If no dashboard is built, the reply is dropped.
                    GalreLio.get_netStatus r_netStatus_obj = galreLio.cmd_get_netstatus();
                    if (r_netStatus_obj.result == GalreLio.GalreLio.return_code.NO_ERROR)
                    {
                        if (_child_Dashboard != null)
                        {
                            _child_Dashboard.Set_Dashboard_Internet_APIData(r_netStatus_obj.net.ToArray());
                        }
                    }
                }
            }
        }


        /// <summary>
        /// countdown
        /// </summary>
        private void Set_loadingTime(int countdown, int buffer = 5)
        {
            // t_countdown is the number of seconds shown: countdown 30 with the default buffer of
            // 5 gives 35, which T_LoadingWait_Elapsed counts down to 0. The text block is set
            // directly, so this must run on the UI thread.
            t_countdown = countdown + buffer;

            tb_PELRAVELRouter_Main_Loading_content.Visibility = Visibility.Visible;
            // Starting the wait timer is posted to the dispatcher, so it begins after any UI work
            // already queued.
            Dispatcher.BeginInvoke(() =>
            {
                t_LoadingWaitStatus.Start();

            }
           );
        }

        /// <summary>
        /// enable loading progressbar
        /// </summary>
        private void Set_loadingEnable()
        {
            // Resets the range to 0–100 and shows "0 %" without starting a timer;
            // Set_loadingPercent starts the counting.
            tb_PELRAVELRouter_Main_Loading_content_Percent.Visibility = Visibility.Visible;
            tb_PELRAVELRouter_Main_Loading_content_Percent.Text = "0 %";
            i_loadingBegin = 0;
            i_loadingEnd = 100;
        }

        /// <summary>
        /// countdown to show %
        /// </summary>
        private void Set_loadingPercent(float countdown, int beginValue = 0, int endValue = 100, bool isAuto = false)
        {
            // Sets the tick interval so that counting from i_loadingBegin to i_loadingEnd takes
            // about countdown minus 2 seconds. Countdown 12 over 0–100 gives (10 / 100) * 1000 =
            // 100 ms per percent. A countdown of 2 or less becomes 2.5, which gives 5 ms per
            // percent over 0–100.
            if (countdown <= 2f)
            {
                countdown = 2.5f;
            }
            float timer = 0;
            if (isAuto)
            {
                // After counting has begun, each auto call extends the end by one round's share,
                // capped at 100. With 4 rounds the end moves 25, 50, 75, 100. Since 100 /
                // i_loadingRoundTime is integer division, 3 rounds give 33, 66, 99, and the cap
                // turns the next step into 100.
                if (i_loadingBegin != 0)
                {
                    i_loadingEnd += (100 / i_loadingRoundTime);
                    if (i_loadingEnd > 100)
                    {
                        i_loadingEnd = 100;
                    }
                }
                timer = (((countdown - 2f) / (i_loadingEnd - i_loadingBegin)) * 1000);

            }
            else
            {
                i_loadingBegin = beginValue;
                i_loadingEnd = endValue;
                timer = (((countdown - 2f) / (endValue - beginValue)) * 1000);
            }

            // A new timer object is created on each call and this handler attached to it.
            // Init_loadingPercent stops whichever one the field holds at that moment.
            t_LoadingPercentStatus = new System.Timers.Timer(timer);
            t_LoadingPercentStatus.AutoReset = true;

            t_LoadingPercentStatus.Elapsed += new System.Timers.ElapsedEventHandler(T_LoadingPercent_Elapsed);
            t_LoadingPercentStatus.Start();

            tb_PELRAVELRouter_Main_Loading_content_Percent.Visibility = Visibility.Visible;
        }

        private void Init_loadingPercent()
        {
            // Shows "100 %", stops the timer and pins both ends at 100, so a tick already pending
            // stops at once, then hides and clears the text.
            tb_PELRAVELRouter_Main_Loading_content_Percent.Text = "100 %";
            if (t_LoadingPercentStatus != null)
            {
                t_LoadingPercentStatus.Stop();
            }
            i_loadingBegin = 100;
            i_loadingEnd = 100;
            tb_PELRAVELRouter_Main_Loading_content_Percent.Visibility = Visibility.Collapsed;
            tb_PELRAVELRouter_Main_Loading_content_Percent.Text = "";
        }


        /// <summary>
        /// Each tick posts the current percent to the UI thread, then either stops once
        /// i_loadingBegin has reached i_loadingEnd or advances it by one. Over 0–25 the text climbs
        /// one step per tick, and the timer stops on the tick that finds i_loadingBegin at 25.
        /// </summary>
        private void T_LoadingPercent_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Dispatcher.BeginInvoke(() =>
            {
                if (tb_PELRAVELRouter_Main_Loading_content_Percent.Visibility == Visibility.Collapsed)
                {
                    tb_PELRAVELRouter_Main_Loading_content_Percent.Visibility = Visibility.Visible;
                }
                tb_PELRAVELRouter_Main_Loading_content_Percent.Text = i_loadingBegin.ToString() + " %";
            }
           );

            if (i_loadingBegin >= i_loadingEnd)
            {
                t_LoadingPercentStatus.Stop();
                return;
            }
            i_loadingBegin++;
        }

        /// <summary>
        /// Prepares auto mode: i_loadingRoundTime rounds split 0–100, and the first round ends at
        /// 100 / i_loadingRoundTime, so 4 rounds give 25.
        /// </summary>
        private void Set_loadingPercentAutoEnable(int _iRound)
        {
            i_loadingRoundTime = _iRound;
            i_loadingBegin = 0;
            i_loadingEnd = 100 / i_loadingRoundTime;
        }

        /// <summary>
        /// Each tick shows the localized waiting text followed by t_countdown, then decrements it
        /// on the UI thread. When a tick finds 0, the timer stops and the text is hidden and
        /// cleared, so 35 is shown as 35, 34 … 1 before the text disappears.
        /// </summary>
        private void T_LoadingWait_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (t_countdown == 0)
            {
                t_LoadingWaitStatus.Stop();
                Dispatcher.BeginInvoke(() =>
                {
                    tb_PELRAVELRouter_Main_Loading_content.Visibility = Visibility.Collapsed;
                    tb_PELRAVELRouter_Main_Loading_content.Text = "";

                }
               );

                return;
            }

            Dispatcher.BeginInvoke(() =>
            {
                tb_PELRAVELRouter_Main_Loading_content.Text = (string)this.FindResource("STR_tb_PELRAVELRouter_MSG_Waiting_XXX") + t_countdown.ToString();
                t_countdown--;

            }
           );
        }

        /// <summary>
        /// Runs on each t_lockTime tick while sign-in is locked, with iLoginCountDown holding the
        /// remaining seconds. The localized template is split on "##", and minutes and seconds go
        /// into the gaps. For 125 seconds that gives 2 and 5, so a two-part template becomes "2
        /// part1 5 part2" and a three-part one "part1 2 part2 5 part3". Any other part count leaves
        /// the template unchanged.
        /// </summary>
        private void T_LockCountDown_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            string str = (string)this.FindResource("STR_tb_PELRAVELRouter_Login_Locking_content2");

            try
            {
                int m = iLoginCountDown / 60;
                int s = iLoginCountDown % 60;      // get minute & second value
                string[] sArray = str.Split(new string[] { "##" }, StringSplitOptions.RemoveEmptyEntries);

                if (sArray.Length == 2)
                {
                    str = m.ToString() + " " + sArray[0] + " " + s.ToString() + " " + sArray[1];
                }
                else if (sArray.Length == 3)
                {
                    str = sArray[0] + " " + m.ToString() + " " + sArray[1] + " " + s.ToString() + " " + sArray[2];
                }

                Dispatcher.BeginInvoke(() =>
                {
                    if (tb_PELRAVELRouter_Login_Locking_Content2 != null)
                    {
                        tb_PELRAVELRouter_Login_Locking_Content2.Text = str;
                        tb_PELRAVELRouter_Login_Locking_Content2.SetValue(AutomationProperties.NameProperty, str);
                    }
                }
               );
            }
            catch (Exception ex)
            {
            }

            // The tick that finds the count at 0 or below ends the lock: the timer stops,
            // LoginFailtime is reset, and sign-in is enabled and shown again. By then that tick
            // has already posted the 0-minute, 0-second text.
            if (iLoginCountDown <= 0)
            {
                t_lockTime.Stop();
                LoginFailtime = 0;

                Dispatcher.BeginInvoke(() =>
                {
                    tb_PELRAVELRouter_Login_Locking_Content1.Visibility = Visibility.Collapsed;
                    tb_PELRAVELRouter_Login_Locking_Content2.Visibility = Visibility.Collapsed;
                    tb_PELRAVELRouter_Login_Locking_Content2.Text = "";

                    bt_PELRAVELRouter_Login_Signin.IsEnabled = true;
                    bt_PELRAVELRouter_Login_Signin.Visibility = Visibility.Visible;

                }
               );
            }
            else
            {
                iLoginCountDown--;
            }

        }

    }
}
