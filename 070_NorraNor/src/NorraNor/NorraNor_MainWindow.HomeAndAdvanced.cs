/*
 * Loads router settings through RouterFW_API requests and copies the responses into the main
 * window's controls for the dashboard, simple config, QoS, WAN, port forwarding, DMZ and parental
 * control. Each loader builds a post_ubus_obj holding one ApiObject that names an endpoint, calls
 * ConnectAction synchronously on the calling thread, and then moves the control updates to the UI
 * thread with Dispatcher.Invoke. The DMZ loader is the exception: it sets its controls directly.
 * List pages rebuild their child rows from the response, place each row at a fixed pixel pitch
 * times its position, and grow the parent grid to match. The dashboard part starts a polling
 * worker and a readiness task, and both share component lists with process_homeUI, which places
 * client components into two panels.
 */
using MaterialDesignThemes.Wpf;
using MaterialDesignThemes.Wpf.Transitions;
using MessageBoxDialog;
using GalreLio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Net.Http;
using CS_CommonAPI;
using CS_CommonAPI.Manager;
using CS_CommonAPI.CustomControls;
using NorraNor.Windows;
using NorraNor.Windows.dialog;
using FENRAVIKRouter;

namespace NorraNor
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        //============================================== Curtain ==============================================\\
        #region Curtain

        //============================================== Dashboard ==============================================\\
        #region Dashboard
        Task process_homeUI_task;
        /// <summary>
        /// Loop flag for Process_module_clientlist. Home_UI_update sets it to true before starting
        /// the worker, and the worker leaves its loop only once it reads false.
        /// </summary>
        bool process_homeUI_task_bool = false;
        /// <summary>
        /// All client components, taken from dc.module_clientlist in Home_UI_update. The values in
        /// process_homeUI's line array are indexes into this list, and index 0 is the component
        /// that can go into the router-MAC panel.
        /// </summary>
        List<FENRAVIKRouter_DashBoardClientList_Component> component_buffer_clientlist = new List<FENRAVIKRouter_DashBoardClientList_Component>();
        /// <summary>
        /// Components already placed on the dashboard. process_homeUI checks this list so it never
        /// adds the same component twice, and Process_module_clientlist refreshes every entry in
        /// it. Home_UI_update replaces it with a new empty list each time it runs.
        /// </summary>
        List<FENRAVIKRouter_DashBoardClientList_Component> local_Module_clientlist = new List<FENRAVIKRouter_DashBoardClientList_Component>();

        /// <summary>
        /// Walks positions start through end-1 of line by recursion, one call per position, so the
        /// recursion depth equals end minus start. A position is used only when homewrite contains
        /// it, and the value stored there must be below gdmi_AddrTlb.Count; that value picks a
        /// component from component_buffer_clientlist. Example: homewrite {0, 2}, line {3, 5, 0}.
        /// Position 0 places component 3 in sp_DashBoardClientList, position 1 is skipped, and
        /// position 2 places component 0 in the router-MAC panel if that panel is still empty.
        /// </summary>
        private void process_homeUI(List<int> homewrite, int[] line, int start, int end)
        {
            try
            {
                // Base case: once start reaches end, nothing more happens and the recursion
                // unwinds. A first call with start at or past end does nothing.
                if (start < end)
                {
                    // The check against local_Module_clientlist stops a component that is already
                    // on screen from being added again when a later call brings the same data.
                    if (homewrite.Contains(start) && line[start] < gdmi_AddrTlb.Count && !local_Module_clientlist.Contains(component_buffer_clientlist[line[start]]))
                    {
                        // Panel children can only be changed on the UI thread, so the placement
                        // runs there. Invoke blocks until the placement finishes, so the next
                        // position is handled only after this one is placed.
                        Dispatcher.Invoke(() =>
                        {
                            // With no content on the control, placement is skipped and the
                            // component is not recorded in local_Module_clientlist, so a later
                            // call can still place it.
                            if (base.Content != null)
                            {
                                // Component 0 goes to the router-MAC panel, and only while that
                                // panel has no children, so this method puts at most one component
                                // there.
                                if (line[start] == 0 && this.sp_DashBoardClientList_Routermac.Children.Count == 0)
                                {
                                    local_Module_clientlist.Add(component_buffer_clientlist[line[start]]);
                                    this.sp_DashBoardClientList_Routermac.Children.Add(component_buffer_clientlist[line[start]]);
                                    // This return leaves only the lambda; the outer method still
                                    // goes on to the next position.
                                    return;
                                }
                                // Any other valid index goes to the main client panel. Both
                                // branches record the component in local_Module_clientlist, which
                                // is how the polling worker starts refreshing it.
                                if (line[start] > 0)
                                {
                                    local_Module_clientlist.Add(component_buffer_clientlist[line[start]]);
                                    this.sp_DashBoardClientList.Children.Add(component_buffer_clientlist[line[start]]);
                                }
                            }
                        }, DispatcherPriority.Normal);
                    }
                    // Recurses to the next position whether or not this one was placed.
                    process_homeUI(homewrite, line, start + 1, end);
                }
            }
            catch (Exception ex)
            {
                // Any exception during the walk ends all remaining positions at once. This
                // includes an index that is out of range for component_buffer_clientlist. A modal
                // warning dialog then asks the user to take a screenshot and contact support, and
                // the exception is written to the text log.
                MSG_Warnning_dialog msg = new MSG_Warnning_dialog("發生錯誤，請截圖並聯絡客服");
                msg.ShowDialog();
                DebugInfo.WriteTextLogMessage("process_homeUI" + ex);
            }
        }

        /// <summary>
        /// Fetches the recently-online client list. When the call reports code 0, it passes the
        /// whole line array of the first result to process_homeUI, with homeread as the set of
        /// positions to use. Any other code leaves the dashboard unchanged.
        /// </summary>
        private void process_homeUI_2(List<int> homeread)
        {
            RouterFW_API msg = new RouterFW_API();
            var r_Write_History = msg.ConnectAction<GalreLio.get_client_recentlyonline_obj>(new GalreLio.post_ubus_obj
            {
                apilist = new List<ApiObject>
                {
                    new ApiObject
                    {
                        api = "/v1/network/client_recentlyonline"
                    }
                }
            }, new int?(0));

            if (r_Write_History.code == 0)
            {
                // The range 0 to Length covers every position in line.
                process_homeUI(homeread, r_Write_History.result[0].line, 0, r_Write_History.result[0].line.Length);
            }
        }

        /// <summary>
        /// Worker body that Home_UI_update starts as a Task. While process_homeUI_task_bool stays
        /// true, every 50 ms it asks each placed component to refresh itself through
        /// ProcessModule_client_list on the UI thread.
        /// </summary>
        public void Process_module_clientlist()
        {
            while (process_homeUI_task_bool)
            {
                // The sleep comes first, so the first pass begins 50 ms after the worker starts.
                // When nothing has been placed yet, an iteration costs only this wait.
                Thread.Sleep(50);
                if (local_Module_clientlist.Count > 0)
                {
                    // local_Module_clientlist is also added to by process_homeUI. Both writers run
                    // through the UI thread's Invoke, so the worker enumerates a copy taken there.
                    foreach (FENRAVIKRouter_DashBoardClientList_Component node in Dispatcher.Invoke(() => local_Module_clientlist.ToList()))
                    {
                        // Each component gets its own Invoke, so the UI thread can handle other
                        // work between components instead of being held for the whole list.
                        Dispatcher.Invoke(() =>
                        {
                            node.ProcessModule_client_list();
                            // The router-MAC panel is hidden after every refresh, so once any
                            // component has been placed the panel stays hidden while the loop
                            // keeps running.
                            this.sp_DashBoardClientList_Routermac.Visibility = Visibility.Hidden;
                        }, DispatcherPriority.Normal);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the curtain client toggle to checked. The value written is true on every call.
        /// </summary>
        private void Get_Curtain_button(GalreLio.status_result_obj r_status_obj)
        {
            bool? m_IsChecked;
            m_IsChecked = true;
            this.btn_PELRAVELRouter_MainPage_Content_Curtain_Client.IsChecked = m_IsChecked;
        }

        /// <summary>
        /// Starts the dashboard refresh in a fixed order. First the polling worker starts. Then the
        /// component lists are reset, and a background task clears the panels, waits for the router
        /// API to report ready, chooses a grid layout and builds the dashboard. Get_trafficresource
        /// runs as soon as that task has been started, without waiting for it to finish.
        /// </summary>
        private void Home_UI_update()
        {
            process_homeUI_task_bool = true;
            process_homeUI_task = new Task(Process_module_clientlist);
            process_homeUI_task.Start();
            try
            {
                // The worker reads local_Module_clientlist on every pass, so replacing it here
                // with an empty list also takes effect in the worker started just above.
                component_buffer_clientlist = dc.module_clientlist;
                local_Module_clientlist = new List<FENRAVIKRouter_DashBoardClientList_Component>();
                // Everything in this delegate runs on a thread-pool thread, so the network checks
                // and the one-second waits do not block the UI thread.
                new Task(delegate
                {
                    Dispatcher.Invoke(() =>
                    {
                        // Both panels are cleared and the client count text is reset to zero
                        // before rebuilding, so components from an earlier run do not stay on
                        // screen.
                        this.sp_DashBoardClientList.Children.Clear();
                        this.sp_DashBoardClientList_Routermac.Children.Clear();
                        this.tb_PELRAVELRouter_MainPage_Content_DashBoard_Title_Count.Text = "客戶端數量: 0";
                    }, DispatcherPriority.Normal);
                    RouterFW_API msg = new RouterFW_API();
                    GalreLio.get_loading<string> r_status_obj = msg.ConnectAction<GalreLio.get_loading<string>>(new GalreLio.post_ubus_obj
                    {
                        apilist = new List<ApiObject>
                        {
                            new ApiObject
                            {
                                api = "api_ready_test"
                            }
                        }
                    }, new int?(0));
                    // Ready means three things: the call returned code 0, the first result reports
                    // healthy, and its phase is exactly "done". Any other answer skips this first
                    // build. The work then falls to the loop below, which runs only while
                    // WiFi_count is below 6.
                    if (r_status_obj.code == 0 && r_status_obj.result[0].health && r_status_obj.result[0].phase == "done")
                    {
                        // Fewer than six in dc.WiFi_count selects the mobile grid layout, and six
                        // or more selects the computer layout. For example, 4 gives mobile and 6
                        // gives computer.
                        if (this.dc.WiFi_count < 6)
                        {
                            GridSizeForMobile();
                        }
                        else
                        {
                            GridSizeForComputer();
                        }

                        Dispatcher.Invoke(() =>
                        {
                            this.ProcessModule_dashboard();
                        }, DispatcherPriority.Normal);
                    }
                    // This loop runs whether or not the first check succeeded. So with WiFi_count
                    // below 6 the dashboard can be built once above and once more here. It polls
                    // once a second until the router reports ready, then breaks. With WiFi_count
                    // at 6 or more it never runs, so if the first check failed, this method does
                    // not build the dashboard.
                    while (dc.WiFi_count < 6)
                    {
                        Thread.Sleep(1000);
                        RouterFW_API msg1 = new RouterFW_API();
                        var r_status_obj1 = msg1.ConnectAction<GalreLio.get_loading<string>>(new GalreLio.post_ubus_obj
                        {
                            apilist = new List<ApiObject>
                            {
                                new ApiObject
                                {
                                    api = "api_ready_test"
                                }
                            }
                        }, new int?(1));
                        if (r_status_obj1.code == 0 && r_status_obj1.result[0].health && r_status_obj1.result[0].phase == "done")
                        {
                            // Only the mobile layout is chosen here, which matches the loop
                            // condition of WiFi_count below 6.
                            GridSizeForMobile();
                            Dispatcher.Invoke(() =>
                            {
                                this.ProcessModule_dashboard();
                            }, DispatcherPriority.Normal);
                            break;
                        }
                    }
                }).Start();
            }
            catch (Exception message)
            {
                // Only failures while setting up and starting the task reach this block.
                // Exceptions thrown inside the task delegate are not caught here.
                DebugInfo.WriteTextLogMessage("Home_UI_update\r\n" + message);
            }
            Get_trafficresource();
        }
        #endregion Dashboard
        #endregion

        //============================================== Simple Config ==============================================\\
        #region Simple Config
        private void Get_SimpleConfig_PW(GalreLio.get_wan_obj r_status_obj)
        {
            // Copies a WAN response into the simple-config controls on the UI thread. wantype is
            // used directly as the index of the connection-type combo box, so a value of 2 selects
            // the third entry.
            Dispatcher.Invoke(delegate
            {
                cb_PELRAVELRouter_MainPage_Content_SimpleConfig_WANSetting_Type.SelectedIndex = r_status_obj.wantype;
                // Field values are copied only when wantypes has at least five entries. They are
                // read by position, matching the control names: 0 static, 1 DHCP, 2 PPPoE, 3 L2TP,
                // 4 PPTP. With fewer entries, only the type selection changes and every text box
                // keeps its earlier contents.
                if (r_status_obj.wantypes.Count >= 5)
                {
                    // dns1, dns2 and clonemac are single values in the response and are copied
                    // into the fields of each connection type that has them.
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_STATIC_IP.Text = r_status_obj.wantypes[0].ip;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_STATIC_Mask.Text = r_status_obj.wantypes[0].mask;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_STATIC_Gateway.Text = r_status_obj.wantypes[0].gw;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_STATIC_DNSServer_1.Text = r_status_obj.dns1;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_STATIC_DNSServer_2.Text = r_status_obj.dns2;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_STATIC_MAC.Text = r_status_obj.clonemac;

                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_DHCP_HostName.Text = r_status_obj.wantypes[1].hostname;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_DHCP_DNSServer_1.Text = r_status_obj.dns1;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_DHCP_DNSServer_2.Text = r_status_obj.dns2;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_DHCP_MAC.Text = r_status_obj.clonemac;

                    // The boolean addressmode maps to combo index 1 when true and 0 when false.
                    _child_WanSetting_Simple.cb_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_PPPoE_AddressMode.SelectedIndex = ((r_status_obj.wantypes[2].addressmode != false) ? 1 : 0);
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_PPPoE_IP.Text = r_status_obj.wantypes[2].ip;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_PPPoE_UserName.Text = r_status_obj.wantypes[2].username;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_PPPoE_Password.Text = r_status_obj.wantypes[2].password;
                    // connectiontrigger is used directly as the operation-mode combo index, with
                    // no range check here.
                    _child_WanSetting_Simple.cb_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_PPPoE_OperationMode.SelectedIndex = r_status_obj.wantypes[2].connectiontrigger;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_PPPoE_DNSServer_1.Text = r_status_obj.dns1;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_PPPoE_DNSServer_2.Text = r_status_obj.dns2;
                    
                    // For L2TP, and likewise for PPTP below, the same ip value fills both the
                    // server-IP box and the address box.
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_L2TP_L2TPServerIP.Text = r_status_obj.wantypes[3].ip;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_L2TP_UserName.Text = r_status_obj.wantypes[3].username;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_L2TP_Password.Text = r_status_obj.wantypes[3].password;
                    _child_WanSetting_Simple.cb_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_L2TP_AddressMode.SelectedIndex = ((r_status_obj.wantypes[3].addressmode != false) ? 1 : 0);
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_L2TP_IP.Text = r_status_obj.wantypes[3].ip;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_L2TP_Mask.Text = r_status_obj.wantypes[3].mask;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_L2TP_Gateway.Text = r_status_obj.wantypes[3].gw;
                    _child_WanSetting_Simple.cb_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_L2TP_OperationMode.SelectedIndex = r_status_obj.wantypes[3].connectiontrigger;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_L2TP_DNSServer_1.Text = r_status_obj.dns1;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_L2TP_DNSServer_2.Text = r_status_obj.dns2;
                    
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_PPTP_PPTPServerIP.Text = r_status_obj.wantypes[4].ip;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_PPTP_UserName.Text = r_status_obj.wantypes[4].username;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_PPTP_Password.Text = r_status_obj.wantypes[4].password;
                    _child_WanSetting_Simple.cb_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_PPTP_AddressMode.SelectedIndex = ((r_status_obj.wantypes[4].addressmode != false) ? 1 : 0);
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_PPTP_IP.Text = r_status_obj.wantypes[4].ip;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_PPTP_Mask.Text = r_status_obj.wantypes[4].mask;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_PPTP_Gateway.Text = r_status_obj.wantypes[4].gw;
                    _child_WanSetting_Simple.cb_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_PPTP_OperationMode.SelectedIndex = r_status_obj.wantypes[4].connectiontrigger;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_PPTP_DNSServer_1.Text = r_status_obj.dns1;
                    _child_WanSetting_Simple.tbx_PELRAVELRouter_MainPage_Content_NetworkSetting_WAN_WANSetting_PPTP_DNSServer_2.Text = r_status_obj.dns2;
                }
            });
        }
        #endregion Simple Config

        //============================================== Advanced QOS ==============================================\\
        #region Advanced QOS
        private void Get_Advanced_QOS_button()
        {
            // Fetches the AI QoS setting synchronously on the calling thread, then updates the
            // radio buttons on the UI thread.
            RouterFW_API msg = new RouterFW_API();
            GalreLio.status_result_obj r_status_obj = msg.ConnectAction<GalreLio.status_result_obj>(new GalreLio.post_ubus_obj
            {
                apilist = new List<ApiObject>
                {
                    new ApiObject
                    {
                        api = "/v1/network/ai_qos"
                    }
                }
            }, new int?(1));
            Dispatcher.Invoke(delegate
            {
                // Mode values 1 to 4 turn the feature on and select ai, gaming, streaming or WFH
                // in that order. Any other value, such as 0 or 5, selects Off.
                if (r_status_obj.mode >= 1 && r_status_obj.mode <= 4)
                {
                    this._child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_On.IsChecked = new bool?(true);
                    if (r_status_obj.mode == 1)
                    {
                        this._child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Advenced_QoS_AIQoS_Mode_ai.IsChecked = new bool?(true);
                    }
                    else if (r_status_obj.mode == 2)
                    {
                        this._child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Advenced_QoS_AIQoS_Mode_gaming.IsChecked = new bool?(true);
                    }
                    else if (r_status_obj.mode == 3)
                    {
                        this._child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Advenced_QoS_AIQoS_Mode_streaming.IsChecked = new bool?(true);
                    }
                    else if (r_status_obj.mode == 4)
                    {
                        this._child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Advenced_QoS_AIQoS_Mode_WFH.IsChecked = new bool?(true);
                    }
                }
                else
                {
                    // Only Off is set here; the mode buttons are not touched in this branch.
                    this._child_Qos_AIQos.ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Off.IsChecked = new bool?(true);
                }
            });
        }

        private void Get_Advanced_QOS_Traditional_button()
        {
            // Fetches the traditional QoS limits. Only when the code is 0 are the four upload and
            // download strings, for large and small transfers, copied into their text boxes. Any
            // other code leaves the boxes as they were.
            RouterFW_API msg = new RouterFW_API();
            GalreLio.get_traditional_qos_obj r_status_obj = msg.ConnectAction<GalreLio.get_traditional_qos_obj>(new GalreLio.post_ubus_obj
            {
                apilist = new List<ApiObject>
                {
                    new ApiObject
                    {
                        api = "/v1/network/traditional_qos"
                    }
                }
            }, new int?(0));

            if (r_status_obj.code == 0)
            {
                Dispatcher.Invoke(delegate
                {
                    #region 大小檔案處理
                    // The values are strings in the response and are assigned as text without any
                    // conversion.
                    _child_Qos_Traditional.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_Traditional_Large_Upload.Text = r_status_obj.upload_large;
                    _child_Qos_Traditional.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_Traditional_Large_Download.Text = r_status_obj.download_large;

                    _child_Qos_Traditional.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_Traditional_Small_Upload.Text = r_status_obj.upload_small;
                    _child_Qos_Traditional.tbx_PELRAVELRouter_MainPage_Content_Advenced_QoS_Traditional_Small_Download.Text = r_status_obj.download_small;
                    #endregion
                });
            }
        }
        #endregion Advanced QOS

        //============================================== Advanced Setting ==============================================\\
        #region Advanced Setting
        private void Get_Advanced_Setting_button(GalreLio.get_wan_obj r_status_obj)
        {
            // Fills the advanced WAN page with the same positional layout as the simple-config
            // loader, on the UI thread. It adds MTU and, for PPPoE, L2TP and PPTP, the idle time.
            // Numbers are turned into text with ToString, so an mtu of 1500 shows as "1500".
            Dispatcher.Invoke(delegate
            {
                this.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_Type.SelectedIndex = r_status_obj.wantype;
                // With fewer than five wantypes entries, only the type combo box is updated.
                if (r_status_obj.wantypes.Count >= 5)
                {
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_IP.Text = r_status_obj.wantypes[0].ip;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_Mask.Text = r_status_obj.wantypes[0].mask;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_Gateway.Text = r_status_obj.wantypes[0].gw;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_DNSServer_1.Text = r_status_obj.dns1;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_DNSServer_2.Text = r_status_obj.dns2;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MTUSetting.Text = r_status_obj.wantypes[0].mtu.ToString();
                    // The clone MAC box is left empty when the response holds the all-zero address
                    // text. Otherwise it shows the value as received.
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_MAC.Text = ((r_status_obj.clonemac != "00:00:00:00:00:00") ? r_status_obj.clonemac : "");

                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_HostName.Text = r_status_obj.wantypes[1].hostname;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_DNSServer_1.Text = r_status_obj.dns1;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_DNSServer_2.Text = r_status_obj.dns2;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MTUSetting.Text = r_status_obj.wantypes[1].mtu.ToString();
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MAC.Text = ((r_status_obj.clonemac != "00:00:00:00:00:00") ? r_status_obj.clonemac : "");

                    this._child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_AddressMode.SelectedIndex = ((r_status_obj.wantypes[2].addressmode != false) ? 1 : 0);
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_IP.Text = r_status_obj.wantypes[2].ip;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_UserName.Text = r_status_obj.wantypes[2].username;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_Password.Text = r_status_obj.wantypes[2].password;
                    this._child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OperationMode.SelectedIndex = r_status_obj.wantypes[2].connectiontrigger;
                    // The idletime number is shown as text in the on-demand box.
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_OnDemand.Text = r_status_obj.wantypes[2].idletime.ToString();
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_DNSServer_1.Text = r_status_obj.dns1;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_DNSServer_2.Text = r_status_obj.dns2;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPPoE_MTUSetting.Text = r_status_obj.wantypes[2].mtu.ToString();
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP_MAC.Text = ((r_status_obj.clonemac != "00:00:00:00:00:00") ? r_status_obj.clonemac : "");

                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_L2TPServerIP.Text = r_status_obj.wantypes[3].ip;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_UserName.Text = r_status_obj.wantypes[3].username;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Password.Text = r_status_obj.wantypes[3].password;
                    this._child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_AddressMode.SelectedIndex = ((r_status_obj.wantypes[3].addressmode != false) ? 1 : 0);
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_IP.Text = r_status_obj.wantypes[3].ip;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Mask.Text = r_status_obj.wantypes[3].mask;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_Gateway.Text = r_status_obj.wantypes[3].gw;
                    this._child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OperationMode.SelectedIndex = r_status_obj.wantypes[3].connectiontrigger;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_OnDemand.Text = r_status_obj.wantypes[3].idletime.ToString();
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNSServer_1.Text = r_status_obj.dns1;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_DNSServer_2.Text = r_status_obj.dns2;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MTUSetting.Text = r_status_obj.wantypes[3].mtu.ToString();
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_L2TP_MAC.Text = ((r_status_obj.clonemac != "00:00:00:00:00:00") ? r_status_obj.clonemac : "");

                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_PPTPServerIP.Text = r_status_obj.wantypes[4].ip;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_UserName.Text = r_status_obj.wantypes[4].username;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Password.Text = r_status_obj.wantypes[4].password;
                    this._child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_AddressMode.SelectedIndex = ((r_status_obj.wantypes[4].addressmode != false) ? 1 : 0);
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_IP.Text = r_status_obj.wantypes[4].ip;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Mask.Text = r_status_obj.wantypes[4].mask;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_Gateway.Text = r_status_obj.wantypes[4].gw;
                    this._child_WanSetting.cb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OperationMode.SelectedIndex = r_status_obj.wantypes[4].connectiontrigger;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_OnDemand.Text = r_status_obj.wantypes[4].idletime.ToString();
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNSServer_1.Text = r_status_obj.dns1;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_DNSServer_2.Text = r_status_obj.dns2;
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MTUSetting.Text = r_status_obj.wantypes[4].mtu.ToString();
                    this._child_WanSetting.tbx_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_PPTP_MAC.Text = ((r_status_obj.clonemac != "00:00:00:00:00:00") ? r_status_obj.clonemac : "");
                }
            });
        }
        #endregion Advanced Setting

        //============================================== Advanced PF ==============================================\\
        #region Advanced PF

        #region PortForwarding
        private void Get_Advanced_PortForwarding_button()
        {
            // Fetches the port-forwarding rules, then rebuilds the rule rows on the UI thread.
            RouterFW_API msg = new RouterFW_API();

            GalreLio.get_port_forwarding_obj r_obj = msg.ConnectAction<GalreLio.get_port_forwarding_obj>(new GalreLio.post_ubus_obj
            {
                apilist = new List<ApiObject>
                {
                    new ApiObject
                    {
                        api = "/v1/network/port_forwarding"
                    }
                }
            }, new int?(0));
            Dispatcher.Invoke(delegate
            {
                // A non-empty rule list, with the scroll viewer present, shows the list and hides
                // the empty-list message. Otherwise the else branch clears everything and shows
                // the message.
                if (r_obj.rule.Count > 0 && this.sv_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent != null)
                {
                    this.sv_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Visibility = Visibility.Visible;
                    this.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_MSG.Visibility = Visibility.Hidden;

                    // PortForwarding_Child_Delete_id is emptied in both branches, so entries from
                    // an earlier load never carry over into the rebuilt list.
                    PortForwarding_Child_Delete_id.Clear();

                    // Clearing first makes Children.Count start at 0, and the index and margin
                    // below depend on that.
                    this.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Clear();
                    for (int i = 0; i < r_obj.rule.Count; i++)
                    {
                        FENRAVIKRouter_PortForwarding_Child fenraVikRouter_PortForwarding_Child = new FENRAVIKRouter_PortForwarding_Child(this);
                        // index is the row's position: 0 for the first rule, 1 for the second, and
                        // so on.
                        fenraVikRouter_PortForwarding_Child.index = this.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Count;
                        // Rows are stacked by their top margin at a pitch of 105. The third row,
                        // at position 2, sits at 210.
                        fenraVikRouter_PortForwarding_Child.Margin = new Thickness(0.0, 105 * this.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Count, 0.0, 0.0);
                        fenraVikRouter_PortForwarding_Child.ch_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_OnOff.IsChecked = new bool?(r_obj.rule[i].enable);
                        fenraVikRouter_PortForwarding_Child.id = r_obj.rule[i].id;
                        fenraVikRouter_PortForwarding_Child.tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_RuleName.Text = r_obj.rule[i].name;
                        fenraVikRouter_PortForwarding_Child.tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_IP.Text = r_obj.rule[i].ip;

                        // -1 remains for any target text other than the two matched below.
                        int num_target = -1;
                        if (r_obj.rule[i].target == "ACCEPT")//0:ACCEPT,1:DROP
                        {
                            num_target = 0;
                        }
                        else if (r_obj.rule[i].target == "DROP")
                        {
                            num_target = 1;
                        }
                        // protocol is shifted down by one before being passed, so a protocol value
                        // of 1 becomes 0.
                        fenraVikRouter_PortForwarding_Child.setValue((r_obj.rule[i].protocol - 1), r_obj.rule[i].external_port, r_obj.rule[i].internal_port, num_target);
                        this.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Add(fenraVikRouter_PortForwarding_Child);
                        // After each add, the parent height is set to 105 times the row count.
                        // Three rules give a height of 315, which ends at the bottom of the last
                        // row's 105-pixel slot.
                        this.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Height = 105 * this.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Count;
                    }
                }
                else
                {
                    this.PortForwarding_Child_Delete_id.Clear();
                    this.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Children.Clear();
                    this.sv_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_Parent.Visibility = Visibility.Hidden;
                    this.gr_PELRAVELRouter_MainPage_Content_WAN_PortForwarding_MSG.Visibility = Visibility.Visible;
                }
            });

        }///end of Get_Advanced_PortForwarding_button()
        #endregion PortForwarding

        #region DMZ
        /// <summary>
        /// Fetches the DMZ setting and writes it into the controls directly, without
        /// Dispatcher.Invoke, so this method must be called on the UI thread. The result has three
        /// outcomes: enabled, disabled, or a null response.
        /// </summary>
        private void Get_Advanced_DMZ_button()
        {
            string[] ip;
            RouterFW_API msg = new RouterFW_API();
            GalreLio.get_dmz_obj r_dmz_obj = msg.ConnectAction<GalreLio.get_dmz_obj>(new GalreLio.post_ubus_obj
            {
                apilist = new List<ApiObject>
                {
                    new ApiObject
                    {
                        api = "/v1/network/dmz"
                    }
                }
            }, new int?(0));

            // Enabled: checks the toggle, shows the panel, hides the message and shows the IP
            // address.
            if (r_dmz_obj != null && r_dmz_obj.enable)
            {
                this.cb_PELRAVELRouter_MainPage_Content_WAN_DMZ_OnOff.IsChecked = new bool?(r_dmz_obj.enable);
                this.spl_PELRAVELRouter_MainPage_Content_WAN_DMZ_Panel.Visibility = Visibility.Visible;
                this.grl_PELRAVELRouter_MainPage_Content_WAN_DMZ_MSG.Visibility = Visibility.Hidden;
                this.tbl_PELRAVELRouter_MainPage_Content_Advenced_WAN_DMZ_IP.Text = r_dmz_obj.ip;

                ip = r_dmz_obj.ip.Split('.');
                for (int i = 0; i < this.il_PELRAVELRouter_MainPage_Content_Advanec_WAN_DMZ_IP.Items.Count; i++)
                {
                    if (this.il_PELRAVELRouter_MainPage_Content_Advanec_WAN_DMZ_IP.Items[i].ToString() == ip[3])
                    {
                        // On a match, the full address string is assigned as SelectedItem, not the
                        // list item that matched.
                        il_PELRAVELRouter_MainPage_Content_Advanec_WAN_DMZ_IP.SelectedItem = r_dmz_obj.ip;
                    }
                }

            }
            else if (r_dmz_obj != null && !r_dmz_obj.enable)
            {
                // Disabled: the panel is hidden and the message shown, while the check box and IP
                // text keep their earlier values.
                this.spl_PELRAVELRouter_MainPage_Content_WAN_DMZ_Panel.Visibility = Visibility.Hidden;
                this.grl_PELRAVELRouter_MainPage_Content_WAN_DMZ_MSG.Visibility = Visibility.Visible;
            }
            else
            {
                // A null response also clears the IP text, unlike the disabled case.
                this.spl_PELRAVELRouter_MainPage_Content_WAN_DMZ_Panel.Visibility = Visibility.Hidden;
                this.grl_PELRAVELRouter_MainPage_Content_WAN_DMZ_MSG.Visibility = Visibility.Visible;
                this.tbl_PELRAVELRouter_MainPage_Content_Advenced_WAN_DMZ_IP.Text = "";
            }
        }///end of Get_Advanced_DMZ_button()
        #endregion DMZ

        #endregion Advanced PF

        //============================================== Advanced PC ==============================================\\
        #region Advanced PC
        #region Filters
        private void Get_Advanced_PC_button()
        {
            // Fetches the parental-control filter rules, then rebuilds the filter page on the UI
            // thread.
            RouterFW_API msg = new RouterFW_API();
            GalreLio.get_parental_obj r_obj = msg.ConnectAction<GalreLio.get_parental_obj>(new GalreLio.post_ubus_obj
            {
                apilist = new List<ApiObject>
                {
                    new ApiObject
                    {
                        api = "/v1/paren/control"
                    }
                }
            }, null);

            Dispatcher.Invoke(delegate
            {
                // The client combo box is rebuilt from dConnectedClientList in its enumeration
                // order, with each entry written as "name (mac)".
                this._child_ParentalControl_Filters.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_ClientName.Items.Clear();

                for (int i = 0; i < dConnectedClientList.Count; i++)
                {
                    this._child_ParentalControl_Filters.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_ClientName.Items.Add(dConnectedClientList.ElementAt(i).Value.name + " (" + dConnectedClientList.ElementAt(i).Value.mac + ")");
                }
                // The enable flag chooses between the On and Off buttons; only the chosen one is
                // set to true here.
                if (r_obj.enable)
                {
                    this._child_ParentalControl_Filters.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_On.IsChecked = new bool?(true);
                }
                else
                {
                    this._child_ParentalControl_Filters.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Off.IsChecked = new bool?(true);
                }

                // Null and empty rule lists are handled the same way: the rows are cleared and the
                // parent height set to 0. The content grid is hidden only when filtering is
                // disabled, so an enabled filter with no rules keeps its content visible.
                if (r_obj.rule != null)
                {
                    if (r_obj.rule.Count > 0 && _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Content != null)
                    {
                        _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Content.Visibility = Visibility.Visible;
                        _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Clear();
                        for (int j = 0; j < r_obj.rule.Count; j++)
                        {
                            // Filter rows are 425 pixels apart. Position 1 sits at 425, and two
                            // rules give a parent height of 850.
                            FENRAVIKRouter_ParentControlFilter_Child fenraVikRouter_ParentControlFilter_Child = new FENRAVIKRouter_ParentControlFilter_Child(this._child_ParentalControl_Filters);
                            fenraVikRouter_ParentControlFilter_Child.index = _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Count;
                            fenraVikRouter_ParentControlFilter_Child.Margin = new Thickness(0.0, 425 * this._child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Count, 0.0, 0.0);

                            // setValue receives the rule's mac and name, and the six category
                            // toggles below follow the rule's flags.
                            fenraVikRouter_ParentControlFilter_Child.setValue(r_obj.rule[j].mac, r_obj.rule[j].name);
                            fenraVikRouter_ParentControlFilter_Child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Adult_OnOff.IsChecked = new bool?(r_obj.rule[j].adult);
                            fenraVikRouter_ParentControlFilter_Child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Illegal_OnOff.IsChecked = new bool?(r_obj.rule[j].illegal);
                            fenraVikRouter_ParentControlFilter_Child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Gamble_OnOff.IsChecked = new bool?(r_obj.rule[j].gamble);
                            fenraVikRouter_ParentControlFilter_Child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Malicious_OnOff.IsChecked = new bool?(r_obj.rule[j].malicious);
                            fenraVikRouter_ParentControlFilter_Child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Violence_OnOff.IsChecked = new bool?(r_obj.rule[j].violence);
                            fenraVikRouter_ParentControlFilter_Child.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Game_OnOff.IsChecked = new bool?(r_obj.rule[j].game);
                            _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Add(fenraVikRouter_ParentControlFilter_Child);
                            _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Height = 425 * this._child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Count;
                        }
                    }
                    else
                    {
                        _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Clear();
                        _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Height = 0;
                        if (!r_obj.enable)
                        {
                            _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Content.Visibility = Visibility.Hidden;
                        }
                    }
                }
                else
                {
                    _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Children.Clear();
                    _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_parent.Height = 0;
                    if (!r_obj.enable)
                    {
                        _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Content.Visibility = Visibility.Hidden;
                    }
                }
            });
        }

        /// <summary>
        /// Asks the router to apply the parental-control filter settings by sending method
        /// updateservices to /v1/paren.
        /// </summary>
        private void Get_ParentalControl_Filters_Service_button()
        {
            RouterFW_API msg = new RouterFW_API();
            GalreLio.default_result_obj r_obj = msg.ConnectAction<GalreLio.default_result_obj>(new GalreLio.post_ubus_obj
            {
                apilist = new List<ApiObject>
                {
                    new ApiObject
                    {
                        api = "/v1/paren",
                        method = "updateservices"
                    }
                }
            }, new int?(0));

            // On the UI thread, the shared processing message is hidden first. Code 0 then passes
            // the returned countdown to Set_loadingPercent, and any other code opens a warning
            // dialog showing ex_msg.
            Dispatcher.Invoke(delegate
            {
                NorraNor_MainWindow.msg_Processing_to_MSG.Hide();

                if (r_obj.code == 0)
                {
                    this.Set_loadingPercent(r_obj.countdown, 0, 100, false);
                    return;
                }
                MSG_Warnning_dialog win = new MSG_Warnning_dialog(r_obj.ex_msg);
                win.ShowDialog();
                win.TitlebarContent = r_obj.code_msg;
                win.messages.Text = r_obj.code_msg;

            });
        }
        #endregion Filters
        
        #region Timeschedule
        /// <summary>
        /// Fetches the time-schedule rules and rebuilds that page on the UI thread. The client
        /// combo box and the On/Off buttons are filled the same way as on the filter page.
        /// </summary>
        private void Modify_from_the_setting_value_TimeSchedule()
        {
            RouterFW_API msg = new RouterFW_API();

            GalreLio.get_timeschedule_obj r_obj = msg.ConnectAction<GalreLio.get_timeschedule_obj>(new GalreLio.post_ubus_obj
            {
                apilist = new List<ApiObject>
                {
                    new ApiObject
                    {
                        api = "/v1/paren/timer"
                    }
                }
            }, null);

            Dispatcher.Invoke(delegate
            {
                this._child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.Items.Clear();

                for (int i = 0; i < dConnectedClientList.Count; i++)
                {
                    this._child_ParentalControl_TimeSchedule.cb_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_ClientName.Items.Add(dConnectedClientList.ElementAt(i).Value.name + " (" + dConnectedClientList.ElementAt(i).Value.mac + ")");
                }
                if (r_obj.enable)
                {
                    _child_ParentalControl_TimeSchedule.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_On.IsChecked = new bool?(true);
                }
                else
                {
                    _child_ParentalControl_TimeSchedule.ch_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Off.IsChecked = new bool?(true);
                }

                // Rows are rebuilt only for a non-null, non-empty rule list. Otherwise only the
                // children are cleared, and the parent height and content visibility stay as they
                // were.
                if (r_obj.rule != null && r_obj.rule.Count > 0 && _child_ParentalControl_Filters.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_Filters_Content != null)
                {
                    _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_Content.Visibility = Visibility.Visible;
                    _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Clear();
                    for (int j = 0; j < r_obj.rule.Count; j++)
                    {
                        // Rows use a 105-pixel pitch, as in port forwarding, so position 2 sits at
                        // 210.
                        FENRAVIKRouter_PC_TimeSchedule_Child fenraVikRouter_PC_TimeSchedule_Child = new FENRAVIKRouter_PC_TimeSchedule_Child(this);
                        fenraVikRouter_PC_TimeSchedule_Child.index = _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Count;
                        fenraVikRouter_PC_TimeSchedule_Child.Margin = new Thickness(0.0, 105 * this._child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Count, 0.0, 0.0);

                        fenraVikRouter_PC_TimeSchedule_Child.setValue(r_obj.rule[j].mac, r_obj.rule[j].name);
                        // setBlockTime receives the rule's enable flag, and schedule is stored on
                        // the row exactly as received.
                        fenraVikRouter_PC_TimeSchedule_Child.setBlockTime(r_obj.rule[j].enable);
                        fenraVikRouter_PC_TimeSchedule_Child.schedule = r_obj.rule[j].schedule;
                        _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Add(fenraVikRouter_PC_TimeSchedule_Child);
                        _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Height = 105 * this._child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Count;
                    }
                    return;
                }
                _child_ParentalControl_TimeSchedule.gr_PELRAVELRouter_MainPage_Content_Advenced_ParentalControl_TimeSchedule_parent.Children.Clear();
            });
        }

        /// <summary>
        /// Same flow as Get_ParentalControl_Filters_Service_button, but the updateservices request
        /// goes to /v1/paren/timer.
        /// </summary>
        private void Timeschedule_Service_button()
        {
            RouterFW_API msg = new RouterFW_API();
            GalreLio.default_result_obj r_obj = msg.ConnectAction<GalreLio.default_result_obj>(new GalreLio.post_ubus_obj
            {
                apilist = new List<ApiObject>
                {
                    new ApiObject
                    {
                        api = "/v1/paren/timer",
                        method = "updateservices"
                    }
                }
            }, new int?(0));

            Dispatcher.Invoke(delegate
            {
                NorraNor_MainWindow.msg_Processing_to_MSG.Hide();

                // Code 0 starts the loading display from the returned countdown. Any other code
                // shows the warning dialog built from ex_msg.
                if (r_obj.code == 0)
                {
                    this.Set_loadingPercent(r_obj.countdown, 0, 100, false);
                    return;
                }
                MSG_Warnning_dialog win = new MSG_Warnning_dialog(r_obj.ex_msg);
                win.ShowDialog();
                win.TitlebarContent = r_obj.code_msg;
                win.messages.Text = r_obj.code_msg;

            });
        }
        #endregion Timeschedule
        #endregion Advanced PC
    }
}
