/*
 * Builds the login screen from the discovered router list and fills the dashboard from router
 * status reports. InitLoginUI lists every available device from the static device_list, checks the
 * first one and stores its serial in SN. The sign-in handler creates the galreLio API object once
 * from that serial, then calls setModelStatus to load the model's feature flags from
 * Features_Flag_List. Status objects go through Router_Status_Initialize, which posts each widget
 * update to the dispatcher. It calls Router_Mode_Initialize only when the reported mode differs
 * from mode_index, which that method updates.
 */
using GalreLio;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;

using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Effects;
using NorraNor;
using Microsoft.Win32;
using System.Windows.Media.Animation;

namespace NorraNor
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        #region Login
        /// <summary>
        /// Rebuilds the device list on the UI thread and picks which login panel to show: the model
        /// list for several devices, the single-device panel otherwise. When byRegistryWatch is
        /// true it sends a show or hide command to the main UI instead of starting discovery with
        /// callSSDP. Dispatcher.Invoke blocks the caller until the whole rebuild has finished.
        /// </summary>
        private void InitLoginUI(bool byRegistryWatch = false)
        {
            this.Dispatcher.Invoke(() =>
            {
                // A call made while the flag is set returns here, before the try block, so its
                // finally never runs and the loading overlay is left as the running call sets it.
                if (bInitLoginUI)
                {
                    return;
                }
                // Cleared in the finally block, so a run that throws does not block later
                // rebuilds.
                bInitLoginUI = true;

                try
                {
                    Log.LibLogWriter("InitLoginUI Start !", false);
                    // The panel is emptied first because every run adds a fresh child for each
                    // available device; without this, devices would be listed twice.
                    sp_PELRAVELRouter_Login_model_Child.Children.Clear();
                    int device_count = 0;
                    // ElementAt walks the dictionary from the start on every call, so devices
                    // appear in its enumeration order, and devices marked unavailable are skipped
                    // without producing a row.
                    for (int i = 0; i < GalreLio.GalreLio.device_list.Count; ++i)
                    {
                        if (GalreLio.GalreLio.device_list.ElementAt(i).Value.available)
                        {
                            device_count++;
                            // The display text and the Tag are per row; the Tag holds the MAC in
                            // upper case, and _sn keeps the serial that keys device_list.
                            FENRAVIKRouter_Login_Model_Child gr = new FENRAVIKRouter_Login_Model_Child(this);
                            //display "GRAX66S" as "GRAX66"
                            if (GalreLio.GalreLio.device_list.ElementAt(i).Value.model == "GRAX66S")
                                gr.gr_PELRAVELRouter_Login_Model_Child.Content = "GRAX66";
                            else
                                gr.gr_PELRAVELRouter_Login_Model_Child.Content = GalreLio.GalreLio.device_list.ElementAt(i).Value.model;
                            gr.gr_PELRAVELRouter_Login_Model_Child.Tag = GalreLio.GalreLio.device_list.ElementAt(i).Value.mac.ToUpper();
                            gr._sn = GalreLio.GalreLio.device_list.ElementAt(i).Value.sn;
                            // The icon key uses the raw model name, so GRAX66S needs its own
                            // resource even though it is shown as GRAX66. A missing key makes
                            // FindResource throw, which lands in the catch below and shows the
                            // router-not-found message.
                            gr.gr_PELRAVELRouter_Login_Model_Child_Icon.Background = (ImageBrush)FindResource("gr_MainPage_Login_Item_" + GalreLio.GalreLio.device_list.ElementAt(i).Value.model + "_image");
                            //if first.
                            if (sp_PELRAVELRouter_Login_model_Child.Children.Count == 0)
                            {
                                // The Children count is still zero only for the first available
                                // device, so that row starts checked and SN holds its serial. If
                                // no device is available, SN keeps whatever value it had before.
                                gr.gr_PELRAVELRouter_Login_Model_Child.IsChecked = true;
                                SN = GalreLio.GalreLio.device_list.ElementAt(i).Value.sn;
                            }
                            // The count is taken before the new row is added, so the 2nd, 4th, 6th
                            // rows get the alternate background. For example, the third device
                            // sees count 2, which is even, and keeps the default background.
                            if ((sp_PELRAVELRouter_Login_model_Child.Children.Count % 2) == 1)
                            {
                                gr.gr_PELRAVELRouter_Login_Model_Child.Background = (SolidColorBrush)FindResource("rb_PELRAVELRouter_MainPage_Dashboard_Connection_Status_list_bg2");
                            }
                            sp_PELRAVELRouter_Login_model_Child.Children.Add(gr);
                        }
                    }
                    if (device_count > 0)
                    {
                        
                        // The title text is only set when there is a single device. With several,
                        // SN is the first device's serial, but the title is left unchanged.
                        if (device_count > 1)
                        {
                            gr_PELRAVELRouter_Login_Left.Visibility = Visibility.Collapsed;
                            gr_PELRAVELRouter_Login_Left_model.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            gr_PELRAVELRouter_Login_Left.Visibility = Visibility.Visible;
                            gr_PELRAVELRouter_Login_Left_model.Visibility = Visibility.Collapsed;
                            // The title resource contains the text GRAXE66, which is replaced by
                            // the model name; GRAX66S again appears as GRAX66.
                            if (!string.IsNullOrEmpty(SN) && GalreLio.GalreLio.device_list.ContainsKey(SN))
                            {
                                sModel = GalreLio.GalreLio.device_list[SN].model;
                                if (sModel == "GRAX66S")
                                {
                                    tb_PELRAVELRouter_Login_title.Text = FindResource("STR_tb_PELRAVELRouter_Login_title").ToString().Replace("GRAXE66", "GRAX66");
                                }
                                else
                                {
                                    tb_PELRAVELRouter_Login_title.Text = FindResource("STR_tb_PELRAVELRouter_Login_title").ToString().Replace("GRAXE66", sModel);
                                }
                            }
                        }

                        // Both branches below resize the shared static command array in place to 8
                        // header bytes plus one payload byte, so later users of
                        // CMD_Show_PELRAVEL_Router see the 9-byte form with the last payload
                        // written.
                        if (byRegistryWatch)
                        {
                            byte[] bDataArray_check = new byte[DataCenter.CMD_Show_PELRAVEL_Router.Length - 1 - 7];
                            Array.Copy(DataCenter.CMD_Show_PELRAVEL_Router, 8, bDataArray_check, 0, bDataArray_check.Length);
                            Log.LibLogWriter("told DCV2 UI Show", false);
                            byte[] _data = new byte[1] { 0x01 };
                            // Array.Resize with ref replaces the DataCenter field with a new array
                            // of length 9, keeping its first 8 bytes; payload 0x01 is then written
                            // at index 8.
                            Array.Resize(ref DataCenter.CMD_Show_PELRAVEL_Router, (8 + _data.Length));
                            Array.Copy(_data, 0, DataCenter.CMD_Show_PELRAVEL_Router, 8, _data.Length);
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PELRAVEL_Router);
                        }
                        else
                        {
                            callSSDP();
                        }
                    }
                    else
                    {
                        // With no available device the single-device panel is shown, and the title
                        // and SN are not touched.
                        gr_PELRAVELRouter_Login_Left.Visibility = Visibility.Visible;
                        gr_PELRAVELRouter_Login_Left_model.Visibility = Visibility.Collapsed;
                        // Same command as in the branch above, but with payload byte 0x02, sent
                        // when no device is available.
                        if (byRegistryWatch)
                        {
                            byte[] bDataArray_check = new byte[DataCenter.CMD_Show_PELRAVEL_Router.Length - 1 - 7];
                            Array.Copy(DataCenter.CMD_Show_PELRAVEL_Router, 8, bDataArray_check, 0, bDataArray_check.Length);
                            Log.LibLogWriter("told DCV2 UI Hide", false);
                            byte[] _data = new byte[1] { 0x02 };
                            Array.Resize(ref DataCenter.CMD_Show_PELRAVEL_Router, (8 + _data.Length));
                            Array.Copy(_data, 0, DataCenter.CMD_Show_PELRAVEL_Router, 8, _data.Length);
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PELRAVEL_Router);
                        }
                        else
                        {
                            callSSDP();
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any failure while building rows, including a missing icon resource, ends
                    // here. The panels fall back to the single-device layout and the not-found
                    // message is shown with code 98.
                    Log.LibLogWriter(e.StackTrace, false);

                    gr_PELRAVELRouter_Login_Left.Visibility = Visibility.Visible;
                    gr_PELRAVELRouter_Login_Left_model.Visibility = Visibility.Collapsed;

                    InvalidMessageShow((string)FindResource("STR_tb_PELRAVELRouter_MSG_RouterNotFound_Content1"), 98, (string)FindResource("STR_tb_PELRAVELRouter_MSG_RouterNotFound_Content2"));
                }
                finally
                {
                    // Runs on success, failure and early exit from the branches alike, so the
                    // loading spinner and the main UI's pop-window mask are always cleared once a
                    // rebuild has started.
                    gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Collapsed;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Log.LibLogWriter("InitLoginUI End !", false);
                    bInitLoginUI = false;
                }
            });
        }

        /// <summary>
        /// Checks that both fields are filled, then signs in through API_Query_Loading. On the
        /// first sign-in with a serial selected it first builds the galreLio API object on a worker
        /// thread.
        /// </summary>
        private void Bt_PELRAVELRouter_Login_Signin_Click(object sender, RoutedEventArgs e)
        {
            // A null sender makes the handler do nothing, so calling it from code with null does
            // not sign in.
            if (sender != null)
            {
                // The username is checked first, so when both fields are empty only the username
                // message (code 2) appears.
                if (String.IsNullOrEmpty(tbx_PELRAVELRouter_Login_Username.Text))
                {
                    InvalidMessageShow((string)FindResource("STR_Username"), 2);
                }
                else if (String.IsNullOrEmpty(tbx_PELRAVELRouter_Login_Password.Text))
                {
                    InvalidMessageShow((string)FindResource("STR_Password"), 2);
                }
                else
                {
                    // The API object is created once, in the background, from the selected serial;
                    // later clicks reuse it. With no SN the else branch still signs in with
                    // whatever galreLio holds.
                    if (galreLio == null && !string.IsNullOrEmpty(SN))
                    {
                        // The worker thread keeps the API constructor and setModelStatus off the
                        // UI thread. The loading overlay is requested through BeginInvoke because
                        // the worker cannot touch controls directly.
                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    gr_PELRAVELRouter_Main_Loading.Visibility = System.Windows.Visibility.Visible;
                                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                                }));
                                // galreLio is assigned before setModelStatus runs. If
                                // setModelStatus then throws, for example because SN is not a key
                                // in device_list, galreLio stays set, later clicks take the else
                                // branch, and the feature flags are never loaded.
                                galreLio = new GalreLio.GalreLio(SN);
                                // Runs on the worker thread and fills the model, IP, firmware and
                                // feature fields used by the rest of the UI.
                                setModelStatus(SN);
                            }
                            catch (Exception ex)
                            {
                                Log.LibLogWriter("create GalreLio Fail:" + ex.StackTrace, false);
                            }
                            finally
                            {
                                Log.LibLogWriter("create API done ! go API signin", false);
                                // Sign-in is queued even when creating the API failed, so
                                // API_Query_Loading must cope with a null galreLio.
                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    API_Query_Loading("bt_PELRAVELRouter_Login_Signin");
                                }));
                            }
                        });
                    }
                    else
                    {
                        Log.LibLogWriter("has API ! go API signin", false);
                        API_Query_Loading("bt_PELRAVELRouter_Login_Signin");
                    }
                }
            }
        }
        #endregion Login

        #region Dashboard
        /// <summary>
        /// Shows the router's current mode on both the dashboard and the GameBoost page, or hides
        /// the mode controls for models without game-booster support. It must run on the UI thread;
        /// Router_Status_Initialize posts it through the dispatcher.
        /// </summary>
        private void Router_Mode_Initialize(GalreLio.status_result_obj r_status_obj)
        {
            // isModeInit is true only while the controls below are set from the router status, and
            // it is cleared at the end.
            isModeInit = true;
            // The GameBoost page is created lazily on the first call and added to the content area
            // once; later calls reuse it.
            if (_child_GameBoost == null)
            {
                _child_GameBoost = new FENRAVIKRouter_GameCenter_GameBoost(this);
                gr_PELRAVELRouter_MainPage_Content_area.Children.Add(_child_GameBoost);
            }

            // isGameBoosterSupport comes from setModelStatus, which sets it false only for
            // GRAX66S.
            if (isGameBoosterSupport)
            {
                _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Visibility = System.Windows.Visibility.Visible;
                // With the mode panel shown, the CPU popup sits at top margin 557; without it, it
                // moves up to 157.
                _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_CPU_popup.Margin = new Thickness(385, 557, 0, 0);
                _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_ai.Visibility = System.Windows.Visibility.Visible;
                _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_gaming.Visibility = System.Windows.Visibility.Visible;

                // Mode 0 unchecks every mode box on both pages. Modes 1 to 5 only check their own
                // box and set their brushes, and any other value changes nothing but mode_index.
                // TryFindResource returns null for a missing key, so a missing brush clears the
                // background instead of throwing.
                if (r_status_obj.mode == 0)
                {
                    _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai.IsChecked = false;
                    _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming.IsChecked = false;
                    _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming.IsChecked = false;
                    _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH.IsChecked = false;
                    _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS.IsChecked = false;
                    _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_ai.IsChecked = false;
                    _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_gaming.IsChecked = false;
                    _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS.IsChecked = false;
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)TryFindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_no");
                    _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)TryFindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_no");
                    _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)TryFindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_no");
                }
                else if (r_status_obj.mode == 1)
                {
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)TryFindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_ai");
                    _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)TryFindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_ai");
                    _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)TryFindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_ai");
                    _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai.IsChecked = true;
                    _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_ai.IsChecked = true;
                }
                else if (r_status_obj.mode == 2)
                {
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)TryFindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_gaming");
                    _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)TryFindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_gaming");
                    _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)TryFindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_gaming");
                    _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming.IsChecked = true;
                    _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_gaming.IsChecked = true;
                }
                else if (r_status_obj.mode == 3)
                {
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)TryFindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_streaming");
                    _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)TryFindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_streaming");
                    _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)TryFindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_streaming");
                    // Streaming (mode 3) and WFH (mode 4) have no GameBoost checkbox, so only the
                    // dashboard box is checked.
                    _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming.IsChecked = true;
                }
                else if (r_status_obj.mode == 4)
                {
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)TryFindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_WFH");
                    _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)TryFindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_WFH");
                    _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)TryFindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_WFH");
                    _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH.IsChecked = true;
                }
                else if (r_status_obj.mode == 5)
                {
                    _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)TryFindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_QoS");
                    _child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)TryFindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_QoS");
                    _child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)TryFindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_QoS");
                    _child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS.IsChecked = true;
                    _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_QoS.IsChecked = true;
                }
                // Recording the mode lets Router_Status_Initialize skip this method until the
                // router reports a different mode.
                mode_index = r_status_obj.mode;
            }
            else
            {
                // Models without game-booster support hide the mode panel and the GameBoost AI and
                // gaming boxes, and move the CPU popup up.
                _child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Visibility = System.Windows.Visibility.Collapsed;
                _child_Dashboard.gr_PELRAVELRouter_MainPage_Dashboard_CPU_popup.Margin = new Thickness(385, 157, 0, 0);
                _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_ai.Visibility = System.Windows.Visibility.Collapsed;
                _child_GameBoost.ch_PELRAVELRouter_MainPage_GameBoost_Mode_gaming.Visibility = System.Windows.Visibility.Collapsed;
                // Only mode 5 is recorded as reported here; every other mode is stored as 0. For
                // example, a router reporting mode 3 leaves mode_index at 0, so each later status
                // report with mode 3 differs again and calls this method once more.
                mode_index = (r_status_obj.mode == 5) ? 5 : 0;
            }
            isModeInit = false;
        }


        /// <summary>
        /// Applies one status report to the dashboard. Most widget updates are queued with
        /// BeginInvoke, but the traffic graph is drawn through a blocking Dispatcher.Invoke, so the
        /// caller waits for it. A null report skips everything except the client-list subtitles at
        /// the end.
        /// </summary>
        private void Router_Status_Initialize(GalreLio.status_result_obj r_status_obj)
        {
            if (r_status_obj != null)
            {
                // Internet
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // Internet reachability and WAN link each switch between a normal and an error
                    // indicator, so exactly one of each pair is visible.
                    if (r_status_obj.internet)
                    {
                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_nor.Visibility = Visibility.Visible;
                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_error.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_nor.Visibility = Visibility.Collapsed;
                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_error.Visibility = Visibility.Visible;
                    }

                    if (r_status_obj.wan_linkup)
                    {
                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Router_Status_nor.Visibility = Visibility.Visible;
                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Router_Status_error.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Router_Status_nor.Visibility = Visibility.Collapsed;
                        _child_Dashboard.rb_PELRAVELRouter_MainPage_Dashboard_Router_Status_error.Visibility = Visibility.Visible;
                    }
                }));

                // MODEL  Name
                if (!String.IsNullOrEmpty(r_status_obj.devicename))
                {
                    // An empty or null device name leaves the previous name on screen.
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Router_Name.Text = r_status_obj.devicename;
                    }));
                }
                // PowerON Time
                if (r_status_obj.uptime >= 0)
                {
                    // Seconds are split into days, hours, minutes and seconds. For example, uptime
                    // 93784 becomes 1 day, 2 h, 3 min and 4 s, shown as "1Days 2Hrs 3Mins 4Sec".
                    TimeSpan t = TimeSpan.FromSeconds(r_status_obj.uptime);
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_PowerOn_Time.Text = t.Days.ToString() + "Days " + t.Hours.ToString() + "Hrs " + t.Minutes.ToString() + "Mins " + t.Seconds.ToString() + "Sec";
                    }));
                }
                // CPU
                if (r_status_obj.cpu != null && r_status_obj.cpu.Count() > 0)
                {
                    // The Count() > 0 test above keeps the average below from dividing by zero.
                    // Every core counts toward the average, but only the first four get a popup
                    // row.
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // Rows for cores missing from this report are not hidden here, so a row
                        // shown by an earlier report stays visible.
                        double sum = 0;
                        for (int i = 0; i < r_status_obj.cpu.Length; i++)
                        {
                            sum = sum + r_status_obj.cpu[i];
                            if (i == 0)
                            {
                                _child_Dashboard.gr_Dashboard_popup_cpu1.Visibility = Visibility.Visible;
                                _child_Dashboard.tb_Dashboard_popup_cpu1_percent.Text = r_status_obj.cpu[i].ToString() + (string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ReserveUnit");
                                _child_Dashboard.br_Dashboard_popup_cpu1_percent.Value = r_status_obj.cpu[i];
                            }
                            else if (i == 1)
                            {
                                _child_Dashboard.gr_Dashboard_popup_cpu2.Visibility = Visibility.Visible;
                                _child_Dashboard.tb_Dashboard_popup_cpu2_percent.Text = r_status_obj.cpu[i].ToString() + (string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ReserveUnit");
                                _child_Dashboard.br_Dashboard_popup_cpu2_percent.Value = r_status_obj.cpu[i];
                            }
                            else if (i == 2)
                            {
                                _child_Dashboard.gr_Dashboard_popup_cpu3.Visibility = Visibility.Visible;
                                _child_Dashboard.tb_Dashboard_popup_cpu3_percent.Text = r_status_obj.cpu[i].ToString() + (string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ReserveUnit");
                                _child_Dashboard.br_Dashboard_popup_cpu3_percent.Value = r_status_obj.cpu[i];
                            }
                            else if (i == 3)
                            {
                                _child_Dashboard.gr_Dashboard_popup_cpu4.Visibility = Visibility.Visible;
                                _child_Dashboard.tb_Dashboard_popup_cpu4_percent.Text = r_status_obj.cpu[i].ToString() + (string)FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS_ReserveUnit");
                                _child_Dashboard.br_Dashboard_popup_cpu4_percent.Value = r_status_obj.cpu[i];
                            }
                        }
                        // The gauge takes degrees, so the average percentage is scaled to 360. For
                        // example, cores at 20 and 40 give an average of 30, a gauge of 108 and
                        // the text "30".
                        sum = sum / r_status_obj.cpu.Length;
                        _child_Dashboard._progress_cpu.Value = 360 * ((double)sum / 100);
                        _child_Dashboard._text_value_cpu.Text = ((int)sum).ToString();
                    }));
                }

                // NPU
                if (r_status_obj.npu >= 0 && r_status_obj.npu <= 100)
                {
                    // Values outside 0 to 100 are ignored, so the gauge keeps its last reading.
                    // The same number is also set as the automation name of the text.
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        _child_Dashboard._progress_npu.Value = 360 * ((double)r_status_obj.npu / 100);
                        _child_Dashboard._text_value_npu.Text = r_status_obj.npu.ToString();

                        _child_Dashboard._text_value_npu.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, r_status_obj.npu.ToString());
                    }));
                }

                // Memory
                if (r_status_obj.mem != null && r_status_obj.mem.total >= 0 && r_status_obj.mem.free >= 0 && r_status_obj.mem.total >= r_status_obj.mem.free)
                {
                    // Usage is the used share of total, as a percentage; the text truncates it.
                    // For example, total 1000 and free 250 give 75, and 74.9 would show as 74.
                    double mem_usage = (double)(r_status_obj.mem.total - r_status_obj.mem.free)/ (double)r_status_obj.mem.total * 100;
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        _child_Dashboard._progress_mem.Value = 360 * ((double)mem_usage / 100);
                        _child_Dashboard._text_value_mem.Text = ((int)mem_usage).ToString();
                        _child_Dashboard._text_value_mem.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, ((int)mem_usage).ToString());
                    }));
                }
                // Traffic Status
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new DrawTrafficGraphicDataDelegate(DrawTrafficGraphicData), r_status_obj);

                // WAN IP
                if (!String.IsNullOrEmpty(r_status_obj.wanIP))
                {
                    if (r_status_obj.wanIP == "0.0.0.0")
                    {
                        r_status_obj.wanIP = "";
                    }
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Internet.Text = r_status_obj.wanIP;
                    }));
                }
                // Privacy
                bPrivacy = r_status_obj.privacy;
                // mode_index is read on the calling thread, but the mode refresh is queued and
                // runs later on the UI thread.
                if (r_status_obj.mode != mode_index)
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        Router_Mode_Initialize(r_status_obj);
                    }));
                }
            }


            // Runs whether or not a report was given. The wired and wireless client subtitles are
            // shown only when bRoutermode is true.
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                if (!bRoutermode)
                {
                    _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Device_Wired_Clients_list_subTitle_Block.Visibility = System.Windows.Visibility.Collapsed; ;
                    _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Device_Wireless_Clients_list_subTitle_Block.Visibility = System.Windows.Visibility.Collapsed; ;
                }
                else
                {
                    _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Device_Wired_Clients_list_subTitle_Block.Visibility = System.Windows.Visibility.Visible;
                    _child_Dashboard.tb_PELRAVELRouter_MainPage_Dashboard_Device_Wireless_Clients_list_subTitle_Block.Visibility = System.Windows.Visibility.Visible;
                }
            }));
        }

        #endregion Dashboard

        #region Header
        #region Model Setting
        /// <summary>
        /// Copies the device's details from device_list into fields and derives the model's feature
        /// flags. It throws KeyNotFoundException when _sn is not a key in device_list.
        /// </summary>
        private void setModelStatus(string _sn)
        {
            //get information by device_list.
            sModel = GalreLio.GalreLio.device_list[_sn].model;
            // The feature choice below uses sModel and sFWver, so these fields must be set first.
            sHostIpAddress = GalreLio.GalreLio.device_list[_sn].ip;
            sVendor = GalreLio.GalreLio.device_list[_sn].vender;
            sCountry = GalreLio.GalreLio.device_list[_sn].country;
            sFWver = GalreLio.GalreLio.device_list[_sn].fw_ver;

            //MODEL FEATURE.
            isGameBoosterSupport = (sModel != "GRAX66S") ;
            // Mystic Light and 6 GHz support are tied only to the GRAXE66 model name, not to
            // Features_Flag_List.
            isMysticLightSupport = (sModel == "GRAXE66");

            is6GBandSupport = (sModel == "GRAXE66");
            List<GalreLio.GalreLio.FeaturesFlagSwitch> features;
            if (GalreLio.GalreLio.Features_Flag_List != null)
            {
               
                // Each model maps to a list of feature sets, one for each firmware threshold.
                if (GalreLio.GalreLio.Features_Flag_List.TryGetValue(sModel, out features))
                {
                    // The shared list is sorted in place by ascending fw, so the scan below can
                    // stop at the first threshold that is not below the device firmware.
                    features.Sort((x, y) => x.fw.CompareTo(y.fw));
                    int index = 0;
                    int fwNum;
                    // Only a version with at least two parts around underscores is cut to its
                    // first part, and that overwrites the sFWver field. A version such as "_123"
                    // splits into one part, stays as it is, fails to parse, and uses the first
                    // feature set.
                    string[] ary = sFWver.Split(new[] { "_" }, StringSplitOptions.RemoveEmptyEntries);
                    if (ary.Length > 1)
                    {
                        sFWver = ary[0];
                    }
                    
                    if(int.TryParse(sFWver, out fwNum))
                    {
                        // Firmware beyond every threshold falls back to the last, highest entry.
                        index = features.Count - 1;
                        for (int i = 0; i < features.Count; ++i)
                        {
                            // The first set whose fw is at or above the device firmware wins. For
                            // thresholds 100, 200 and 300, firmware 150 picks 200, firmware 350
                            // picks 300, and text that does not parse picks 100.
                            if(fwNum <= features[i].fw)
                            {
                                index = i;
                                break;
                            }
                        }
                    }
                    else
                    {
                        index = 0;
                    }

                    //Start Switch.
                    isphase2Support = features[index].phase2;
                    // Reset first so it stays false when no country is known or the set lists no
                    // countries.
                    isIMDAusingCountry = false;
                    isWiFiPSCSupport = features[index].psc;

                    #region Power Save
                    if (!string.IsNullOrEmpty(sCountry))
                    {
                        // The country must match an entry exactly; Array.IndexOf returns -1 when
                        // it is absent, giving false.
                        if (features[index].imda_count != null)
                            isIMDAusingCountry = Array.IndexOf(features[index].imda_count, sCountry) < 0 ? false : true;
                    }
                    #endregion Power Save
                    #region GameBooster

                    isInternetOnlySupport = features[index].interonly;
                    #endregion GameBooster
                    #region Network
                    {
                        isChannelSupport = features[index].wifichannel;
                    }
                    #endregion Network
                }
                else 
                {
                    // An unknown model resets these six flags to false. isInternetOnlySupport and
                    // isChannelSupport are not touched here and keep their earlier values.
                    isphase2Support = false;
                    isIMDAusingCountry = false;
                    isMeshWiFiSupport = false;
                    isWiFiPSCSupport = false;
                    isAdvancedSupport = false;
                    isMutlipleSSIDupport = false;
                }
                
            }
            else
            {
                // With no feature table loaded at all, the same six flags are reset as for an
                // unknown model.
                isphase2Support = false;
                isIMDAusingCountry = false;
                isMeshWiFiSupport = false;
                isWiFiPSCSupport = false;
                isAdvancedSupport = false;
                isMutlipleSSIDupport = false;
            }
        }
        #endregion Model Setting
        #endregion Header
    }
}
