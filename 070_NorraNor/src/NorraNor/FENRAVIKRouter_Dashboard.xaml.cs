/*
 * Shows a router dashboard panel inside the main window. It caches two network status records:
 * element 0 of the incoming array is treated as IPv4 and element 1 as IPv6. It renders whichever
 * family the IPv4/IPv6 radio buttons select into one shared set of text blocks, fills a device
 * status panel from a device record, and switches which of five panels is visible when a
 * connection-list radio button is clicked. New network data enters through
 * Set_Dashboard_Internet_APIData, which stores the records and then queues the rendering on the UI
 * dispatcher. getAPIconnectData reads the same cached records to report the selected family and
 * whether a connect should be requested. Button, mode, tab and mouse-wheel actions are handed to
 * MainWindow, and every displayed value is also copied into AutomationProperties.Name so
 * automation clients read the same text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Automation;
using System.Net.NetworkInformation;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_Dashboard.xaml 的互動邏輯
    /// </summary>
    /// 
    public partial class FENRAVIKRouter_Dashboard : UserControl
    {
        //主視窗物件
        public NorraNor_MainWindow MainWindow;
        //IPv4 API資料
        GalreLio.netstatus_data _IPv4 = null;
        //IPv6 API資料
        GalreLio.netstatus_data _IPv6 = null;

        //*** PELRAVEL 自訂函式 ***//

        //建構函式
        public FENRAVIKRouter_Dashboard(NorraNor_MainWindow _MainWindow)
        {
            // Stored before InitializeComponent, so MainWindow is already set once the XAML
            // elements and their event handlers exist.
            MainWindow = _MainWindow;
            InitializeComponent();
        }

        //設定網路狀態資料
        public void Set_Dashboard_Internet_APIData(GalreLio.netstatus_data[] _net)
        {
            // Each slot is replaced only when the array is long enough, so a shorter or null array
            // keeps the older cached record. For example, a one-element array updates IPv4 and
            // leaves the previous IPv6 record in place. A null element does clear its slot.
            if (_net != null)
                if (_net.Length > 0)
                    _IPv4 = _net[0];

            // This is a separate length check for the second slot, so a one-element array never
            // indexes past its end.
            if (_net != null)
                if (_net.Length > 1)
                    _IPv6 = _net[1];

            //***** UI thread *****//
            this.Dispatcher.BeginInvoke((Action)delegate ()
            {
                // The text blocks belong to the UI thread, so rendering is queued through the
                // dispatcher rather than run on the caller's thread. BeginInvoke returns at once,
                // so the fields are stored before the panel is redrawn. Null sender and args are
                // passed because the render method never reads them.
                Set_Dashboard_Internet_Status_Data(null, null);
            });
            //***** UI thread *****//
        }
        //取得網路連線
        public int[] getAPIconnectData()
        {
            // Returns a pair. Element 0 is the selected family (1 for IPv4, 2 for IPv6, 0 for
            // none). Element 1 is 1 when a connect should be requested and 0 when that family
            // already reports internet. For example, with IPv6 selected and _IPv6.internet true,
            // the result is {2, 0}.
            int[] _connect_data = new int[2];

            //IPv4
            if (rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_IPv4.IsChecked.Value)
            {
                _connect_data[0] = 1; //網路類型 IPv4
                // A missing record counts as not connected, so the caller is asked to connect
                // rather than treating unknown state as online.
                _connect_data[1] = (_IPv4 == null || !_IPv4.internet) ? 1 : 0; //未連線時要求連線
            }

            //IPv6
            else if (rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_IPv6.IsChecked.Value)
            {
                _connect_data[0] = 2; //網路類型 IPv6
                _connect_data[1] = (_IPv6 == null || !_IPv6.internet) ? 1 : 0; //未連線時要求連線
            }

            //預設
            else
            {
                // With neither family selected, the family code is 0 and the connect flag still
                // defaults to 1.
                _connect_data[0] = 0; //未選擇網路類型
                _connect_data[1] = 1; //預設網路連線
            }

            return _connect_data;
        }

        //設定裝置狀態資料
        public void Set_Dashboard_Device_Status_Data(GalreLio.get_devicestatus _data)
        {
            // Any failure stops filling at that point and is only logged, for example a null
            // _data, a null mac, or fewer than three wifi or channel_array entries. Fields already
            // set above the failing line keep their new values, and the rest keep their old ones.
            try
            {
                //設置名稱到 自動化屬性
                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_DeviceName.Text = _data.name;
                // The automation name receives the raw value, the same one shown as text.
                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_DeviceName.SetValue(AutomationProperties.NameProperty, _data.name);
                // The MAC is shown upper-cased, while the automation name gets the value in its
                // original case.
                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_MAC.Text = _data.mac.ToUpper();
                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_MAC.SetValue(AutomationProperties.NameProperty, _data.mac);
                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_IP.Text = _data.ipv4;
                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_IP.SetValue(AutomationProperties.NameProperty, _data.ipv4);
                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_IPv6.Text = _data.ipv6;
                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_IPv6.SetValue(AutomationProperties.NameProperty, _data.ipv6);

                // Bands 1 to 3 take their SSID from wifi[i] but their channel number from
                // channel_array[i]. Both arrays must therefore have at least three entries.
                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_Wireless_Band_1_SSID.Text = _data.wifi[0].ssid;
                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_Wireless_Band_1_SSID.SetValue(AutomationProperties.NameProperty, _data.wifi[0].ssid);
                // When the band is on automatic channel selection, the text is "(" + the localized
                // resource + ") " + the channel. For example, with a resource of "Auto" and
                // channel 36, it reads "(Auto) 36". If the resource key is not found,
                // TryFindResource returns null, which concatenates as empty and gives "() 36".
                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_Wireless_Band_1_Channel.Text = (_data.wifi[0].isauto) ? "(" + this.TryFindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Channel_Auto") + ") " + _data.channel_array[0].ToString() : _data.channel_array[0].ToString();
                // The automation name is copied from the composed text, so it includes the
                // automatic prefix.
                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_Wireless_Band_1_Channel.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_Wireless_Band_1_Channel.Text);
                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_Wireless_Band_2_SSID.Text = _data.wifi[1].ssid;
                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_Wireless_Band_2_SSID.SetValue(AutomationProperties.NameProperty, _data.wifi[1].ssid);
                // Same composition as band 1, for the second entries of wifi and channel_array.
                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_Wireless_Band_2_Channel.Text = (_data.wifi[1].isauto) ? "(" + this.TryFindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Channel_Auto") + ") " + _data.channel_array[1].ToString() : _data.channel_array[1].ToString();

                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_Wireless_Band_2_Channel.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_Wireless_Band_2_Channel.Text);
                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_Wireless_Band_3_SSID.Text = _data.wifi[2].ssid;
                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_Wireless_Band_3_SSID.SetValue(AutomationProperties.NameProperty, _data.wifi[2].ssid);
                // Same composition for the third band.
                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_Wireless_Band_3_Channel.Text = (_data.wifi[2].isauto) ? "(" + this.TryFindResource("Str_cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Channel_Auto") + ") " + _data.channel_array[2].ToString() : _data.channel_array[2].ToString();
                tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_Wireless_Band_3_Channel.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_Wireless_Band_3_Channel.Text);
                // The third band's label is chosen by an exact, case-sensitive comparison of the
                // model string. Only "GRAXE66" gets the first resource; every other value,
                // including null, gets the second.
                if (MainWindow.sModel == "GRAXE66")
                    tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_Wireless_Band_3_Name.Text = (string)this.TryFindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless6");
                else
                    tb_PELRAVELRouter_MainPage_Dashboard_Device_Status_Wireless_Band_3_Name.Text = (string)this.TryFindResource("STR_tb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Sub_Title_Wireless5_2");
            }
            catch(Exception ex)
            {
                // Only the stack trace is written to the log; nothing is shown to the user and the
                // method returns normally.
                Log.LibLogWriter(ex.StackTrace, false);
            }
        }

        //設定網路狀態資料
        private void Set_Dashboard_Internet_Status_Data(object sender, RoutedEventArgs e)
        {
            //IPv4
            if(_IPv4 != null)
            {
                // Rendering IPv4 needs both a cached record and the IPv4 radio checked. If IPv4 is
                // checked but no record has arrived, control falls through to the IPv6 block,
                // which does nothing unless IPv6 is checked, so the panel keeps its previous
                // contents.
                if (rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_IPv4.IsChecked.Value)
                {
                    try
                    {
                        // IPv4 and IPv6 share the same mask and gateway rows, so their titles are
                        // reset on every render. Otherwise, switching from IPv6 would leave the
                        // prefix-length title above an IPv4 subnet mask.
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Mask_title.Text = (string)this.TryFindResource("STR_tb_PELRAVELRouter_InternetWizard_PPTP_Subnet_Mask");
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Mask_title.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Mask_title.Text);
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Gateway_title.Text = (string)this.TryFindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC_Gateway");
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Gateway_title.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Gateway_title.Text);

                        // Cable and network states use fixed English words, not resources, so they
                        // do not follow the UI language.
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Cable_Status.Text = _IPv4.cable ? "Connect" : "Disconnect";
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Cable_Status.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Cable_Status.Text);
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Network_Status.Text = _IPv4.internet ? "Connect" : "Disconnect";
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Network_Status.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Network_Status.Text);
                        // A null mac throws here, and the catch leaves the remaining IPv4 fields
                        // unchanged.
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_MAC.Text = _IPv4.mac.ToUpper();
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_MAC.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_MAC.Text);
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_IP.Text = _IPv4.ip;
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_IP.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_IP.Text);
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Mask.Text = _IPv4.mask;
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Mask.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Mask.Text);
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Gateway.Text = _IPv4.gateway;
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Gateway.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Gateway.Text);
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_DNS1.Text = _IPv4.dns1;
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_DNS1.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_DNS1.Text);
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_DNS2.Text = _IPv4.dns2;
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_DNS2.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_DNS2.Text);
                        // The button is made visible on every IPv4 render because the IPv6 Local
                        // type collapses it. Without this line, the button would stay hidden after
                        // switching back from IPv6.
                        bt_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connect.Visibility = Visibility.Visible;
                        // The label names the opposite action: a connected family shows the
                        // disconnect text, and a disconnected one shows the connect text.
                        bt_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connect.Content = _IPv4.internet ? (string)this.TryFindResource("STR_bt_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Disconnect") : (string)this.TryFindResource("STR_bt_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connect");
                        bt_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connect.SetValue(AutomationProperties.NameProperty, bt_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connect.Content);
                        // The type codes differ between families. Here 2 means PPPoE, while in the
                        // IPv6 switch 2 means Local and PPPoE is 3.
                        switch (_IPv4.type)
                        {
                            //靜態IP
                            case 0:
                                tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connetction_Type.Text = (string)this.TryFindResource("STR_ch_PELRAVELRouter_InternetWizard_Static_IP");
                                break;
                            //DHCP
                            case 1:
                                tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connetction_Type.Text = (string)this.TryFindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_DHCP");
                                break;
                            //PPPoE
                            case 2:
                                tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connetction_Type.Text = (string)this.TryFindResource("STR_ch_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE");
                                break;
                            //L2TP
                            case 3:
                                tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connetction_Type.Text = (string)this.TryFindResource("STR_ch_PELRAVELRouter_InternetWizard_Connection_Type_L2TP");
                                break;
                            //PPTP
                            case 4:
                                tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connetction_Type.Text = (string)this.TryFindResource("STR_ch_PELRAVELRouter_InternetWizard_Connection_Type_PPTP");
                                break;
                            //Other
                            default:
                                // Codes outside 0 to 4 show this fixed literal instead of a
                                // resource.
                                tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connetction_Type.Text = "Unkown";
                                break;
                        }
                        // The automation name is set after the switch so that it covers every
                        // case, including the default.
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connetction_Type.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connetction_Type.Text);
                    }
                    catch (Exception ex)
                    {
                        Log.LibLogWriter(ex.StackTrace, false);
                    }
                    // Returns even after a caught exception, so the IPv6 block never overwrites an
                    // IPv4 render in the same call.
                    return;
                }
            }
            

            //IPv6
            if (_IPv6 != null)
            {
                // The IPv6 branch is reached only when IPv4 was not rendered. It also needs a
                // cached record and the IPv6 radio checked.
                if (rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_IPv6.IsChecked.Value)
                {
                    try
                    {
                        // Under IPv6 the mask row is relabeled as prefix length, and the gateway
                        // row takes a different resource than under IPv4.
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Mask_title.Text = (string)this.TryFindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Prefix_Length_title");
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Mask_title.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Mask_title.Text);
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Gateway_title.Text = (string)this.TryFindResource("STR_tb_PELRAVELRouter_InternetWizard_PPTP_Gateway");
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Gateway_title.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Gateway_title.Text);


                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Cable_Status.Text = _IPv6.cable ? "Connect" : "Disconnect";
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Cable_Status.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Cable_Status.Text);
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Network_Status.Text = _IPv6.internet ? "Connect" : "Disconnect";
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Network_Status.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Network_Status.Text);
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_MAC.Text = _IPv6.mac.ToUpper();
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_MAC.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_MAC.Text);
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_IP.Text = _IPv6.ip;
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_IP.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_IP.Text);
                        // A prefix of 0 is shown as an empty string rather than "0"; for example,
                        // a prefix of 64 shows "64".
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Mask.Text = (_IPv6.prefix == 0) ? "" : _IPv6.prefix.ToString();
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Mask.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Mask.Text);
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Gateway.Text = _IPv6.gateway;
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Gateway.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Gateway.Text);
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_DNS1.Text = _IPv6.dns1;
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_DNS1.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_DNS1.Text);
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_DNS2.Text = _IPv6.dns2;
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_DNS2.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_DNS2.Text);
                        // The button is made visible before the switch so that only the Local case
                        // below ends with it hidden.
                        bt_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connect.Visibility = Visibility.Visible;
                        bt_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connect.Content = _IPv6.internet ? (string)this.TryFindResource("STR_bt_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Disconnect") : (string)this.TryFindResource("STR_bt_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connect");
                        bt_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connect.SetValue(AutomationProperties.NameProperty, bt_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connect.Content);
                        // IPv6 type codes: 0 static, 1 DHCP, 2 local, 3 PPPoE, 4 6to4. Anything
                        // else shows the fixed literal.
                        switch (_IPv6.type)
                        {
                            //Static
                            case 0:
                                tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connetction_Type.Text = (string)this.TryFindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_WANSetting_STATIC");
                                break;
                            //DHCP
                            case 1:
                                tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connetction_Type.Text = (string)this.TryFindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_IPv6_Connetction_Type_DHCP");
                                break;
                            //Local
                            case 2:
                                tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connetction_Type.Text = (string)this.TryFindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_IPv6_Connetction_Type_Local");
                                // For the Local type the connect button is hidden. This overrides
                                // the visibility set just above for this render only.
                                bt_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connect.Visibility = Visibility.Collapsed;
                                break;
                            //PPPoE
                            case 3:
                                tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connetction_Type.Text = (string)this.TryFindResource("STR_ch_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE");
                                break;
                            //6 to 4 Tunnel
                            case 4:
                                tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connetction_Type.Text = (string)this.TryFindResource("STR_tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_IPv6_Connetction_Type_6to4");
                                break;
                            //Other
                            default:
                                tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connetction_Type.Text = "Unkown";
                                break;
                        }
                        // Covers every branch of the switch, as in the IPv4 block.
                        tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connetction_Type.SetValue(AutomationProperties.NameProperty, tb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connetction_Type.Text);
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged and the remaining IPv6 fields keep their previous
                        // values.
                        Log.LibLogWriter(ex.StackTrace, false);
                    }
                }
            }

        }

        //按下連線按鈕 觸發事件
        private void Rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connect_Click(object sender, RoutedEventArgs e)
        {
            //打開 API loading 視窗
            MainWindow.API_Query_Loading("rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status_Connect_Click");
        }

        //模式、訊息模式確認 觸發事件
        private void Ch_PELRAVELRouter_MainPage_Dashboard_Mode_Click(object sender, RoutedEventArgs e)
        {
            // The original sender and args are passed through, so the main window can tell which
            // mode control was clicked.
            MainWindow.Ch_PELRAVELRouter_MainPage_Dashboard_Mode_Click(sender, e);
        }

        //按下連線列表 觸發事件
        private void Rb_PELRAVELRouter_MainPage_Dashboard_Connection_List_Click(object sender, RoutedEventArgs e)
        {
            // Clicks that arrive while the main window reports it is initializing are ignored, and
            // panel visibility stays as it was.
            if (MainWindow.bInitialize)
            {
                return;
            }
            // The sender is cast to RadioButton, so this handler must only be attached to radio
            // buttons. The branch is chosen by element Name, and a name matching none of the five
            // leaves every panel unchanged.
            string _str = ((RadioButton)sender).Name;

            //有線連線列表
            if (_str == "rb_PELRAVELRouter_MainPage_Dashboard_Wired_Clients")
            {
                // Each branch sets exactly one of the five panels visible and collapses the other
                // four.
                gr_PELRAVELRouter_MainPage_Dashboard_Wired_Clients_list.Visibility = Visibility.Visible;
                gr_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients_list.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Dashboard_USB_Device_list.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Dashboard_Device_Status.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Dashboard_Internet_Status.Visibility = Visibility.Collapsed;
            }
            //無線連線列表
            else if (_str == "rb_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients")
            {
                gr_PELRAVELRouter_MainPage_Dashboard_Wired_Clients_list.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients_list.Visibility = Visibility.Visible;
                gr_PELRAVELRouter_MainPage_Dashboard_USB_Device_list.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Dashboard_Device_Status.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Dashboard_Internet_Status.Visibility = Visibility.Collapsed;
            }
            //USB連線列表
            else if (_str == "rb_PELRAVELRouter_MainPage_Dashboard_USB_Device")
            {
                gr_PELRAVELRouter_MainPage_Dashboard_Wired_Clients_list.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients_list.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Dashboard_USB_Device_list.Visibility = Visibility.Visible;
                gr_PELRAVELRouter_MainPage_Dashboard_Device_Status.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Dashboard_Internet_Status.Visibility = Visibility.Collapsed;
            }
            //設定網路狀態資料
            else if (_str == "rb_PELRAVELRouter_MainPage_Dashboard_Internet_Status")
            {
                gr_PELRAVELRouter_MainPage_Dashboard_Wired_Clients_list.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients_list.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Dashboard_USB_Device_list.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Dashboard_Device_Status.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Dashboard_Internet_Status.Visibility = Visibility.Visible;
                // Redraws from the cached records right away without a new query. Which family is
                // shown still depends on the IPv4/IPv6 radios.
                Set_Dashboard_Internet_Status_Data(null, null);
            }
            //裝置狀態資料
            else if (_str == "rb_PELRAVELRouter_MainPage_Dashboard_Device_Status")
            {
                // The device status panel is shown first and then a query is started through the
                // main window with this string key. Its fields are not filled here.
                gr_PELRAVELRouter_MainPage_Dashboard_Wired_Clients_list.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Dashboard_Wireless_Clients_list.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Dashboard_USB_Device_list.Visibility = Visibility.Collapsed;
                gr_PELRAVELRouter_MainPage_Dashboard_Device_Status.Visibility = Visibility.Visible;
                gr_PELRAVELRouter_MainPage_Dashboard_Internet_Status.Visibility = Visibility.Collapsed;

                //打開 API loading 視窗
                MainWindow.API_Query_Loading("rb_PELRAVELRouter_MainPage_Dashboard_Device_Status");
            }
        }

        //滑鼠移進按鈕上
        private void gr_PELRAVELRouter_MainPage_Dashboard_CPU_mouseenter(object sender, MouseEventArgs e)
        {
            // The CPU popup is shown while the pointer is over the element and hidden again on
            // leave.
            gr_PELRAVELRouter_MainPage_Dashboard_CPU_popup.Visibility = Visibility.Visible;
        }

        //滑鼠移開按鈕
        private void gr_PELRAVELRouter_MainPage_Dashboard_CPU_mouseleave(object sender, MouseEventArgs e)
        {
            // Mirrors the enter handler, so the popup is visible only while the pointer stays over
            // the element.
            gr_PELRAVELRouter_MainPage_Dashboard_CPU_popup.Visibility = Visibility.Collapsed;
        }

        //滑鼠移進模式按鈕上
        private void gr_PELRAVELRouter_MainPage_Dashboard_Mode_mouseenter(object sender, MouseEventArgs e)
        {
            try
            {
                // The five checks are independent, but the names are distinct, so at most one
                // popup is shown. A sender that is not a RadioButton throws InvalidCastException,
                // which is swallowed, so no popup appears.
                string _str = ((RadioButton)sender).Name;

                //偵測AI
                if (_str == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai")
                {
                    // Each mode name maps to its own info popup, which stays visible until the
                    // matching leave event collapses it.
                    gr_PELRAVELRouter_MainPage_Dashboard_AImode_info_popup.Visibility = Visibility.Visible;
                }

                //遊戲模式
                if (_str == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming")
                {
                    gr_PELRAVELRouter_MainPage_Dashboard_Gamemode_info_popup.Visibility = Visibility.Visible;
                }

                //串流模式
                if (_str == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming")
                {
                    gr_PELRAVELRouter_MainPage_Dashboard_Streammode_info_popup.Visibility = Visibility.Visible;
                }

                //遠距上班模式
                if (_str == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH")
                {
                    gr_PELRAVELRouter_MainPage_Dashboard_WFHmode_info_popup.Visibility = Visibility.Visible;
                }

                //QoS模式
                if (_str == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS")
                {
                    gr_PELRAVELRouter_MainPage_Dashboard_Qosmode_info_popup.Visibility = Visibility.Visible;
                }
            }
            catch(Exception)
            {

            }
        }

        //滑鼠移開模式按鈕
        private void gr_PELRAVELRouter_MainPage_Dashboard_Mode_mouseleave(object sender, MouseEventArgs e)
        {
            try
            {
                // Uses the same name-to-popup mapping as the enter handler, so each popup is
                // collapsed by the control that opened it.
                string _str = ((RadioButton)sender).Name;

                //偵測AI
                if (_str == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai")
                {
                    // Collapsing rather than hiding removes the popup from layout, as the other
                    // panels in this control do.
                    gr_PELRAVELRouter_MainPage_Dashboard_AImode_info_popup.Visibility = Visibility.Collapsed;
                }

                //遊戲模式
                if (_str == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming")
                {
                    gr_PELRAVELRouter_MainPage_Dashboard_Gamemode_info_popup.Visibility = Visibility.Collapsed;
                }

                //Stream模式
                if (_str == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming")
                {
                    gr_PELRAVELRouter_MainPage_Dashboard_Streammode_info_popup.Visibility = Visibility.Collapsed;
                }

                //遠距上班模式
                if (_str == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH")
                {
                    gr_PELRAVELRouter_MainPage_Dashboard_WFHmode_info_popup.Visibility = Visibility.Collapsed;
                }

                //QoS模式
                if (_str == "ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS")
                {
                    gr_PELRAVELRouter_MainPage_Dashboard_Qosmode_info_popup.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception)
            {

            }
        }

        //滑鼠滾輪捲動畫面
        private void sv_dashboard_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Wheel scrolling is handed to the main window with the same sender and args, so the
            // main window handles the scroll for this panel.
            MainWindow.SV_Main_PreviewMouseWheel(sender, e);
        }
    }
}
