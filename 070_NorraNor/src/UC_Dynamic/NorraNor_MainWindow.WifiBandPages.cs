/*
 * Loads one get_wifi_obj into the four Wi-Fi settings child pages of the main window:
 * _child_Wireless_Smart, _child_Wireless_2G, _child_Wireless_5G and _child_Wireless_6G. The smart
 * flag decides two things: which entries of _data.wifi feed each page, and whether smart-mode
 * overrides apply to radio, broadcast, SSID and channel width. Scheduled radios are matched
 * against the shared wifischedule_rule list, and sModel switches the 6G page between two layouts.
 * Each page sets its mode before its channel-width visibility, because that visibility reads the
 * mode combo back. The update flags on the child pages are cleared only after every control has
 * been set.
 */
using CommonAPI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using static GalreLio;
using static CommonAPI.DecisionIfaceAPI;

namespace UC_Dynamic
{
    /// <summary>
    /// NorraNor_MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        /// <summary>
        /// Copies one settings snapshot into the page controls without returning anything. It runs
        /// as two try blocks: the first only picks which array entries feed each band, and the
        /// second writes them to the UI. A failure in the first block is logged and the second
        /// block still runs with whatever locals were assigned.
        /// </summary>
        private void Get_childWifi_Init(get_wifi_obj _data)
        {
            // Each local starts as a freshly constructed wifi_item_obj. If an index read below
            // throws, the locals not yet assigned keep that initial value, and the UI block uses
            // it anyway.
            wifi_item_obj wifi_24G = new wifi_item_obj();
            wifi_item_obj wifi_5G = new wifi_item_obj();
            wifi_item_obj wifi_5G2 = new wifi_item_obj();
            wifi_item_obj wifi_6G = new wifi_item_obj();
            // Without Smart Connect, element 0 feeds both wifi_24G and wifi_5G, element 1 feeds
            // wifi_5G2 and element 2 feeds wifi_6G. For example, a two-entry array throws at
            // wifi[2] after the first three locals are set, so only wifi_6G stays at its initial
            // value.
            if (!_data.smart)
            {
                try
                {
                    // These two controls are set before any array read, so the Smart Connect Off
                    // state and band index 0 still apply when the reads below throw.
                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_Off.IsChecked = true;
                    this.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Bandselect_Band.SelectedIndex = 0;
                    wifi_24G = _data.wifi[0];
                    wifi_5G = _data.wifi[0];
                    wifi_5G2 = _data.wifi[1];
                    wifi_6G = _data.wifi[2];
                }
                catch (Exception ex)
                {
                    // Only the stack trace is written to the log. Execution then falls through to
                    // the UI block instead of returning.
                    Log.LibLogWriter(ex.StackTrace, true);
                }
            }
            else
            {
                try
                {
                    // With Smart Connect on, all four locals take element 0. The 2G, 5G and 6G
                    // pages therefore show the same radio, mode, key and security values, except
                    // where the smart branches below override them.
                    this.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_SmartConnect_On.IsChecked = true;
                    wifi_24G = _data.wifi[0];
                    wifi_5G = _data.wifi[0];
                    wifi_5G2 = _data.wifi[0];
                    wifi_6G = _data.wifi[0];

                }
                catch (Exception ex)
                {
                    Log.LibLogWriter(ex.StackTrace, true);
                }
            }

            // One exception anywhere in this block skips every later step, including the
            // update-flag resets at the end of the method.
            try
            {
                /* init UI */
                _child_Wireless_Smart.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key_Hidden.IsChecked = false;//密碼是暗碼
                _child_Wireless_2G.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Hidden.IsChecked = false;//密碼是暗碼
                _child_Wireless_5G.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Hidden.IsChecked = false;//密碼是暗碼
                _child_Wireless_6G.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key_Hidden.IsChecked = false;//密碼是暗碼
                // Resets the scroll position so a reload always opens at the top of the settings
                // panel.
                sv_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless.ScrollToTop();
                /* init SSID */
                if (!_data.smart)
                {
                    // The Smart page's SSID rule is the reverse of the band pages. Without smart
                    // mode it shows the value from set_Wifi_defualt_SSID(0, null), and with smart
                    // mode it shows element 0's real ssid.
                    _child_Wireless_Smart.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_NameSSID.Text = set_Wifi_defualt_SSID(0, null);
                }
                else
                {
                    _child_Wireless_Smart.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_NameSSID.Text = wifi_24G.ssid;
                }
                /* init SSID */
                /* init Security Mode */
                _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_SecurityMode.SelectedIndex = wifi_24G.security;
                // Hiding the warning first clears a warning left visible by an earlier load. It
                // becomes visible again only when security is nonzero and encryption is nonzero.
                _child_Wireless_Smart.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_TKIP_Warning.Visibility = System.Windows.Visibility.Hidden;
                // Security index 0 leaves both cipher radio buttons as they were, so the AES or
                // TKIP choice from the previous load stays checked.
                if (wifi_24G.security != 0)
                {
                    if (wifi_24G.encryption == 0)
                    {
                        _child_Wireless_Smart.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_WPA_Cipher_AES.IsChecked = true;//加密方式 AES        
                    }
                    else
                    {
                        _child_Wireless_Smart.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Wireless_WPA_Cipher_TKIP.IsChecked = true;//加密方式 TKIP
                        _child_Wireless_Smart.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_TKIP_Warning.Visibility = System.Windows.Visibility.Visible;
                    }
                }
                /* init Security Mode */
                _child_Wireless_Smart.pbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Smart_Pre_Shared_Key.Password = wifi_24G.key;//金鑰

                /* init 2.4G & 5G setting */
                if (wifi_5G.radio && string.IsNullOrEmpty(wifi_5G.schedule_uuid))
                {
                    // The 2G page reads wifi_5G, not wifi_24G. Radio state comes from four cases:
                    // on with no schedule shows On; on with a schedule shows Auto if the rule is
                    // found and On otherwise; off in smart mode still shows On; off outside smart
                    // mode shows Off.
                    this._child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;
                }
                else if (wifi_5G.radio && !string.IsNullOrEmpty(wifi_5G.schedule_uuid))
                {
                    // The index starts at -1 as the not-found marker. The loop has no break, so if
                    // several rules share the uuid, the last match sets the checked state and the
                    // combo index. The combo index equals the rule's position in
                    // wifischedule_rule.
                    int index = -1;
                    for (int i = 0; i < wifischedule_rule.Count; i++)
                    {
                        if (wifischedule_rule[i].uuid == wifi_5G.schedule_uuid)
                        {
                            index = i;
                            /* 時間自動化 */
                            this._child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked = true;
                            this._child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = index;
                        }
                    }
                    // No rule had the stored uuid, for example a schedule that wifischedule_rule
                    // no longer holds. The page falls back to plain On and clears the schedule
                    // combo selection.
                    if (index == -1)
                    {
                        /* 開啟 */
                        this._child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;//RadioButton 無線電
                        this._child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = -1;
                    }
                }
                else if (!wifi_5G.radio && _data.smart)
                {
                    /* 開啟 */
                    this._child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;//RadioButton 無線電
                }
                else if (!wifi_5G.radio && !_data.smart)
                {
                    /* 關閉 */
                    this._child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.IsChecked = true;//RadioButton 無線電
                }
                // Maps the 2G mode string to a combo index. Any unlisted string, and also null
                // (which a C# string switch sends to default), selects index 3, the same as
                // "b,g,n,ax".
                switch (wifi_5G.mode)//無線電模式
                {
                    case "b,g":
                        this._child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 0;
                        break;
                    case "n":
                        this._child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 1;
                        break;
                    case "b,g,n":
                        this._child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 2;
                        break;
                    case "b,g,n,ax":
                        this._child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 3;
                        break;
                    default:
                        this._child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 3;
                        break;
                }
                // Channel 0 selects the first combo item, labelled Auto. Any other channel selects
                // by string equality with a built label, so channel 6 becomes "CH 6".
                if (wifi_5G.channel == 0)
                {
                    this._child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex = 0;//頻道 Auto
                }
                else
                {
                    string ch = "CH " + wifi_5G.channel.ToString();
                    this._child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem = ch;//頻道
                }
                // Only the values 0, 1 and 2 check a button here. Any other value leaves the width
                // buttons unchanged, and in smart mode the SSID step below checks Auto 20/40
                // anyway.
                if (wifi_5G.bandwidth == 0)
                {
                    this._child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked = true;//頻道寬度 20
                }
                else if (wifi_5G.bandwidth == 1)
                {
                    this._child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.IsChecked = true;//頻道寬度 40
                }
                else if (wifi_5G.bandwidth == 2)
                {
                    this._child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2040.IsChecked = true;//頻道寬度 Auto 20/40
                }
                // Broadcast shows On when the band broadcasts or when smart mode is on. Off is
                // shown only when broadcast is false outside smart mode.
                if (wifi_5G.broadcast_ssid)//顯示網路名稱 SSID
                {
                    this._child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.IsChecked = true;
                }
                else if (!wifi_5G.broadcast_ssid && _data.smart)
                {
                    this._child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.IsChecked = true;
                }
                else
                {
                    this._child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_Off.IsChecked = true;
                }
                /* init Security Mode */
                _child_Wireless_2G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex = wifi_5G.security;
                // The same hide-then-show rule as the Smart page: the TKIP warning ends visible
                // only for nonzero security with nonzero encryption.
                _child_Wireless_2G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_TKIP_Warning.Visibility = System.Windows.Visibility.Hidden;
                if (wifi_5G.security != 0)
                {
                    if (wifi_5G.encryption == 0)
                    {
                        this._child_Wireless_2G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.IsChecked = true;//加密方式 AES 
                    }
                    else
                    {
                        this._child_Wireless_2G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_TKIP.IsChecked = true; //加密方式 TKIP
                        this._child_Wireless_2G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_TKIP_Warning.Visibility = System.Windows.Visibility.Visible;//密碼加密方式警示訊息
                    }
                }
                /* init Security Mode */
                this._child_Wireless_2G.pbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key.Password = wifi_5G.key;//金鑰
                // Any interval below 60 seconds, including 0 and negatives, is shown as "86400".
                // For example, 30 shows "86400" and 3600 shows "3600".
                if (wifi_5G.keyinterval < 60)//密鑰更新時間(秒)
                {
                    string keyinterval = "86400";
                    this._child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text = keyinterval;
                }
                else
                {
                    this._child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text = wifi_5G.keyinterval.ToString();
                }
                /* init SSID */
                if (!_data.smart)
                {
                    this._child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text = wifi_5G.ssid;//網路名稱(SSID)
                }
                else
                {
                    // In smart mode the 2G SSID box shows set_Wifi_defualt_SSID(1, null) instead
                    // of the band's ssid. Auto 20/40 is checked after the bandwidth step, so it
                    // replaces whatever that step chose.
                    this._child_Wireless_2G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text = set_Wifi_defualt_SSID(1, null);
                    this._child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2040.IsChecked = true;//頻道寬度 Auto 20/40
                }
                /* init SSID */
                /* init 2.4G & 5G setting */

                /* init 5G setting */
                if (wifi_5G2.radio && string.IsNullOrEmpty(wifi_5G2.schedule_uuid))
                {
                    // The 5G page follows the same four-case radio rule as the 2G page, but reads
                    // wifi_5G2 and writes _child_Wireless_5G.
                    this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;
                }
                else if (wifi_5G2.radio && !string.IsNullOrEmpty(wifi_5G2.schedule_uuid))
                {
                    // This runs the same last-match search as the 2G page, keyed on
                    // wifi_5G2.schedule_uuid.
                    int index = -1;
                    for (int i = 0; i < wifischedule_rule.Count; i++)
                    {
                        if (wifischedule_rule[i].uuid == wifi_5G2.schedule_uuid)
                        {
                            index = i;
                            /* 時間自動化 */
                            this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked = true;
                            this._child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = index;
                        }
                    }
                    // A missing rule falls back to On with no schedule selected, exactly as on the
                    // 2G page.
                    if (index == -1)
                    {
                        /* 開啟 */
                        this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;//RadioButton 無線電
                        this._child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = -1;
                    }
                }
                else if (!wifi_5G2.radio && _data.smart)
                {
                    /* 開啟 */
                    this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;//RadioButton 無線電
                }
                else if (!wifi_5G2.radio && !_data.smart)
                {
                    /* 關閉 */
                    this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.IsChecked = true;//RadioButton 無線電
                }
                /* init Mode */
                switch (wifi_5G2.mode)//無線電模式
                {
                    // Maps the 5G mode string to combo indices 0 to 4. Unknown or null strings
                    // select 4, the same as "a,n,ac,ax".
                    case "a":
                        this._child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 0;
                        break;
                    case "n":
                        this._child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 1;
                        break;
                    case "a,n":
                        this._child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 2;
                        break;
                    case "a,n,ac":
                        this._child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 3;
                        break;
                    case "a,n,ac,ax":
                        this._child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 4;
                        break;
                    default:
                        this._child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 4;
                        break;
                }
                // The label is built before the zero check, so channel 0 yields "CH 0". That label
                // never equals "CH 165", so Auto always takes the wider-width branches below.
                string str5G = "CH " + wifi_5G2.channel.ToString();
                if (wifi_5G2.channel == 0)
                {
                    this._child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex = 0;
                }
                else
                {
                    this._child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem = str5G;
                }
                // Width visibility reads the mode index just written back from the combo. Index 0
                // skips this whole block, leaving the 40, 80 and Auto 20/80 buttons and the block
                // heights as an earlier load left them.
                if (this._child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex != 0)
                {
                    if (this._child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 1 || this._child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 2)
                    {
                        // Modes 1 and 2 on CH 165 hide every width above 20 and shrink the block
                        // to 105, with the inner grid at 100.
                        if (str5G == "CH 165")
                        {
                            this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = System.Windows.Visibility.Hidden;//40 MHz
                            this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = System.Windows.Visibility.Hidden;//80 MHz
                            this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2080.Visibility = System.Windows.Visibility.Hidden;//Auto 20/80 MHz
                            this._child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;//頻道區塊高度
                            this._child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;//頻道區塊高度 - 扣掉5 
                        }
                        else
                        {
                            // Modes 1 and 2 on any other channel allow 40 and Auto 20/80 but keep
                            // 80 hidden, and use the taller 205/200 block.
                            this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = System.Windows.Visibility.Visible;//40 MHz
                            this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = System.Windows.Visibility.Hidden;//80 MHz
                            this._child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;//頻道區塊高度
                            this._child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;//頻道區塊高度 - 扣掉5 
                            this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2080.Visibility = System.Windows.Visibility.Visible;//Auto 20/80 MHz
                        }
                    }
                    else
                    {
                        // Modes 3 and 4 (and any index above 2) on CH 165 also shrink the block to
                        // 20 MHz only.
                        if (str5G == "CH 165")
                        {
                            this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = System.Windows.Visibility.Hidden;//40 MHz
                            this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = System.Windows.Visibility.Hidden;//80 MHz
                            this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2080.Visibility = System.Windows.Visibility.Hidden;//Auto 20/80 MHz
                            this._child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;//頻道區塊高度
                            this._child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;//頻道區塊高度 - 扣掉5 
                        }
                        else
                        {
                            // Modes 3 and 4 on other channels show all three wider widths. For
                            // example, channel 36 in "a,n,ac,ax" shows 40, 80 and Auto 20/80 at
                            // height 205.
                            this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = System.Windows.Visibility.Visible;//40 MHz
                            this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = System.Windows.Visibility.Visible;//80 MHz
                            this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2080.Visibility = System.Windows.Visibility.Visible;//Auto 20/80 MHz
                            this._child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;//頻道區塊高度
                            this._child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;//頻道區塊高度 - 扣掉5 
                        }
                    }
                }
                // The width button is checked regardless of the visibility set above. With channel
                // 165 and bandwidth 1, for example, the 40 MHz button is checked while hidden.
                if (wifi_5G2.bandwidth == 0)
                {
                    this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked = true;//頻道寬度 20
                }
                else if (wifi_5G2.bandwidth == 1)
                {
                    this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.IsChecked = true;//頻道寬度 40
                }
                else if (wifi_5G2.bandwidth == 2)
                {
                    this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.IsChecked = true;//頻道寬度 80
                }
                else if (wifi_5G2.bandwidth == 3)
                {
                    this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2080.IsChecked = true;//頻道寬度 Auto 20/80
                }
                // Same broadcast rule as the 2G page: On unless broadcast is false outside smart
                // mode.
                if (wifi_5G2.broadcast_ssid)//顯示網路名稱 SSID
                {
                    this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.IsChecked = true;
                }
                else if (!wifi_5G2.broadcast_ssid && _data.smart)
                {
                    this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.IsChecked = true;
                }
                else
                {
                    this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_Off.IsChecked = true;
                }
                /* init Security Mode */
                this._child_Wireless_5G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex = wifi_5G2.security;
                // The TKIP warning for the 5G page is reset to hidden and reshown only for nonzero
                // security with nonzero encryption.
                _child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_TKIP_Warning.Visibility = System.Windows.Visibility.Hidden;
                if (wifi_5G2.security != 0)
                {
                    if (wifi_5G2.encryption == 0)
                    {
                        this._child_Wireless_5G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_AES.IsChecked = true;//加密方式 AES 
                    }
                    else
                    {
                        this._child_Wireless_5G.ch_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_WPA_Cipher_TKIP.IsChecked = true;//加密方式 TKIP
                        this._child_Wireless_5G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_TKIP_Warning.Visibility = System.Windows.Visibility.Visible;//密碼加密方式警示訊息
                    }
                }
                /* init Security Mode */
                this._child_Wireless_5G.pbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key.Password = wifi_5G2.key;//金鑰
                // Intervals under 60 seconds show "86400", as on the 2G page.
                if (wifi_5G2.keyinterval < 60)//密鑰更新時間(秒)
                {
                    string keyinterval = "86400";
                    this._child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text = keyinterval;
                }
                else
                {
                    this._child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text = wifi_5G2.keyinterval.ToString();
                }
                /* init SSID */
                if (!_data.smart)
                {
                    this._child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text = wifi_5G2.ssid;//網路名稱(SSID)
                }
                else
                {
                    // Smart mode shows set_Wifi_defualt_SSID(2, null) and then checks Auto 20/80,
                    // which replaces the bandwidth step above.
                    this._child_Wireless_5G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text = set_Wifi_defualt_SSID(2, null);
                    this._child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto2080.IsChecked = true;//頻道寬度 Auto 20/80
                }
                /* init SSID */
                /* init 5G setting */

                /* init 6G setting */
                if (wifi_6G.radio && string.IsNullOrEmpty(wifi_6G.schedule_uuid))
                {
                    // The 6G page uses the same four-case radio rule, reading wifi_6G.
                    this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;
                }
                else if (wifi_6G.radio && !string.IsNullOrEmpty(wifi_6G.schedule_uuid))
                {
                    /* 時間自動化 */
                    this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked = true;//6G RadioButton 無線電 Auto
                    // Unlike the other pages, Auto is checked before the search. When no rule
                    // matches, the index == -1 branch switches the page back to On.
                    int index = -1;
                    for (int i = 0; i < wifischedule_rule.Count; i++)
                    {
                        if (wifischedule_rule[i].uuid == wifi_6G.schedule_uuid)
                        {
                            index = i;
                            /* 時間自動化 */
                            this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked = true;
                            this._child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = index;
                        }
                    }
                    if (index == -1)
                    {
                        /* 開啟 */
                        this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;//RadioButton 無線電
                        this._child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.SelectedIndex = -1;
                    }
                }
                else if (!wifi_6G.radio && _data.smart)
                {
                    /* 開啟 */
                    this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;//RadioButton 無線電
                }
                else if (!wifi_6G.radio && !_data.smart)
                {
                    /* 關閉 */
                    this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Off.IsChecked = true;//RadioButton 無線電
                }
                // The label is built once and shared by the model-specific width rules and the
                // channel selection further down.
                string str6G = "CH " + wifi_6G.channel.ToString();
                // sModel splits the 6G page into two layouts. "GRAX66" uses the full mode list and
                // copies security unchanged. Every other model uses mode index 0, a PSC toggle and
                // security clamped to 1.
                if (sModel == "GRAX66")
                {
                    this._child_Wireless_6G.gr_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC.Visibility = Visibility.Hidden;//GRAX66 隱藏 PSC 切換
                    switch (wifi_6G.mode)//無線電模式
                    {
                        case "a":
                            this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 0;
                            break;
                        case "n":
                            this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 1;
                            break;
                        case "a,n":
                            this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 2;
                            break;
                        case "a,n,ac":
                            this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 3;
                            break;
                        case "a,n,ac,ax":
                            this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 4;
                            break;
                        default:
                            this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 4;
                            break;
                    }
                    /* init Security Mode */
                    this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex = wifi_6G.security;
                    // This mirrors the 5G width logic with the extra 160 and Auto 20/160 buttons.
                    // Mode index 0 again leaves all width visibility unchanged.
                    if (this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex != 0)
                    {
                        if (this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 1 || this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex == 2)
                        {
                            // Modes 1 and 2 on CH 165 hide every width above 20 and use the
                            // 105/100 heights.
                            if (str6G == "CH 165")
                            {
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = System.Windows.Visibility.Hidden;//40 MHz
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = System.Windows.Visibility.Hidden;//80 MHz
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = System.Windows.Visibility.Hidden;//160 MHz
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto20160.Visibility = System.Windows.Visibility.Hidden;//Auto 20/160 MHz
                                this._child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;//頻道區塊高度
                                this._child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;//頻道區塊高度 - 扣掉5 
                            }
                            else
                            {
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = System.Windows.Visibility.Visible;//40 MHz
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = System.Windows.Visibility.Hidden;//80 MHz
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = System.Windows.Visibility.Hidden;//160 MHz
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto20160.Visibility = System.Windows.Visibility.Visible;//Auto 20/160 MHz
                                this._child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;//頻道區塊高度
                                this._child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;//頻道區塊高度 - 扣掉5 
                            }

                        }
                        else
                        {
                            // For modes 3 and 4 the channel decides the layout: CH 165 shows only
                            // 20, a listed channel group allows up to 80, and anything else shows
                            // every width.
                            if (str6G == "CH 165")
                            {
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = System.Windows.Visibility.Hidden;//40 MHz
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = System.Windows.Visibility.Hidden;//80 MHz
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = System.Windows.Visibility.Hidden;//160 MHz
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto20160.Visibility = System.Windows.Visibility.Hidden;//Auto 20/160 MHz
                                this._child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;//頻道區塊高度
                                this._child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;//頻道區塊高度 - 扣掉5 
                            }
                            else if (str6G == "CH 132" ||
                                    str6G == "CH 136" ||
                                    str6G == "CH 140" ||
                                    str6G == "CH 144" ||
                                    str6G == "CH 149" ||
                                    str6G == "CH 153" ||
                                    str6G == "CH 157" ||
                                    str6G == "CH 161")
                            {
                                // For channels 132 through 161 in this list, 40 and 80 stay
                                // visible while 160 and Auto 20/160 are hidden. The block uses the
                                // short 105/100 heights.
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = System.Windows.Visibility.Visible;//40 MHz
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = System.Windows.Visibility.Visible;//80 MHz
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = System.Windows.Visibility.Hidden;//160 MHz
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto20160.Visibility = System.Windows.Visibility.Hidden;//Auto 20/160 MHz
                                this._child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;//頻道區塊高度
                                this._child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;//頻道區塊高度 - 扣掉5 
                            }
                            else
                            {
                                // Every other channel, including "CH 0" for Auto, shows all four
                                // wider widths at the 205/200 heights.
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = System.Windows.Visibility.Visible;//40 MHz
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = System.Windows.Visibility.Visible;//80 MHz
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = System.Windows.Visibility.Visible;//160 MHz
                                this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto20160.Visibility = System.Windows.Visibility.Visible;//Auto 20/160 MHz
                                this._child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;//頻道區塊高度
                                this._child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;//頻道區塊高度 - 扣掉5 
                            }
                        }
                    }
                }
                else
                {
                    // Outside GRAX66 the mode is fixed at index 0 regardless of wifi_6G.mode, and
                    // the PSC row is shown.
                    this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_WirelessMode.SelectedIndex = 0;//無線電模式 802.11 a/n/ac/ax
                    this._child_Wireless_6G.gr_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC.Visibility = Visibility.Visible;//顯示 PSC 切換
                    // psc is nullable. Null is treated like true: PSC On is checked and the
                    // channel combo is bound to channel6PSC_list.
                    if (wifi_6G.psc == null)
                    {
                        /* 啟用 */
                        this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC_On.IsChecked = true;
                        this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = this._child_Wireless_6G.channel6PSC_list;
                    }
                    else
                    {
                        if (wifi_6G.psc == true)
                        {
                            /* 啟用 */
                            this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC_On.IsChecked = true;
                            this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = this._child_Wireless_6G.channel6PSC_list;
                        }
                        else if (wifi_6G.psc == false && _data.smart)
                        {
                            /* 停用 */
                            this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC_Off.IsChecked = true;
                            // Both psc == false branches do the same thing whatever the smart
                            // value: PSC Off is checked and the full channel6_list is bound.
                            this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = this._child_Wireless_6G.channel6_list;
                        }
                        else
                        {
                            /* 停用 */
                            this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_PSC_Off.IsChecked = true;
                            this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.ItemsSource = this._child_Wireless_6G.channel6_list;
                        }
                    }
                    /* init Security Mode */
                    if (wifi_6G.security > 1)
                    {
                        // Security values above 1 are clamped to index 1. For example, 3 shows as
                        // 1, while 0 and 1 pass through unchanged.
                        this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex = 1;//WPA2-Personal
                    }
                    else
                    {
                        this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_SecurityMode.SelectedIndex = wifi_6G.security;
                    }
                    // CH 225 and CH 229 allow 20 and 40 only, using the short 105/100 block.
                    if (str6G == "CH 225" || str6G == "CH 229")
                    {
                        this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = System.Windows.Visibility.Visible;//40 MHz
                        this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = System.Windows.Visibility.Hidden;//80 MHz
                        this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = System.Windows.Visibility.Hidden;//160 MHz
                        this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto20160.Visibility = System.Windows.Visibility.Hidden;//Auto 20/160 MHz

                        this._child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;//頻道區塊高度
                        this._child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;//頻道區塊高度 - 扣掉5 

                    }
                    else if (str6G == "CH 233")
                    {
                        // CH 233 hides every width above 20. Any other channel, including "CH 0",
                        // shows all widths at 205/200.
                        this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = System.Windows.Visibility.Hidden;//40 MHz
                        this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = System.Windows.Visibility.Hidden;//80 MHz
                        this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = System.Windows.Visibility.Hidden;//160 MHz
                        this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto20160.Visibility = System.Windows.Visibility.Hidden;//Auto 20/160 MHz

                        this._child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 105;//頻道區塊高度
                        this._child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 100;//頻道區塊高度 - 扣掉5 
                    }
                    else
                    {
                        this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.Visibility = System.Windows.Visibility.Visible;//40 MHz
                        this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.Visibility = System.Windows.Visibility.Visible;//80 MHz
                        this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.Visibility = System.Windows.Visibility.Visible;//160 MHz
                        this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto20160.Visibility = System.Windows.Visibility.Visible;//Auto 20/160 MHz

                        this._child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth.Height = 205;//頻道區塊高度
                        this._child_Wireless_6G.gr_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_ChannelWidth_sub.Height = 200;//頻道區塊高度 - 扣掉5 
                    }
                }
                // This runs after the non-GRAX66 branch has swapped ItemsSource, so the "CH n"
                // label is looked up in the newly bound PSC or full list. Channel 0 selects index
                // 0 of that list.
                if (wifi_6G.channel == 0)
                {
                    this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedIndex = 0;//頻道 Auto
                }
                else
                {
                    this._child_Wireless_6G.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel.SelectedItem = str6G;//頻道
                }
                // The values 0 to 4 map to 20, 40, 80, 160 and Auto 20/160. Other values check
                // nothing, and smart mode later forces Auto 20/160.
                if (wifi_6G.bandwidth == 0)
                {
                    this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_20.IsChecked = true;//頻道寬度 20
                }
                else if (wifi_6G.bandwidth == 1)
                {
                    this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_40.IsChecked = true;//頻道寬度 40
                }
                else if (wifi_6G.bandwidth == 2)
                {
                    this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_80.IsChecked = true;//頻道寬度 80
                }
                else if (wifi_6G.bandwidth == 3)
                {
                    this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_160.IsChecked = true;//頻道寬度 160
                }
                else if (wifi_6G.bandwidth == 4)
                {
                    this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto20160.IsChecked = true;//頻道寬度 Auto 20/160
                }
                // Same broadcast rule as the other band pages: On unless broadcast is false
                // outside smart mode.
                if (wifi_6G.broadcast_ssid)//顯示網路名稱 SSID
                {
                    this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.IsChecked = true;
                }
                else if (!wifi_6G.broadcast_ssid && _data.smart)
                {
                    this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_On.IsChecked = true;
                }
                else
                {
                    this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_BroadcastNetworkNameSSID_Off.IsChecked = true;
                }
                this._child_Wireless_6G.pbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Pre_Shared_Key.Password = wifi_6G.key;//金鑰
                // Intervals under 60 seconds show "86400"; for example 59 shows "86400" and 60
                // shows "60".
                if (wifi_6G.keyinterval < 60)//密鑰更新時間(秒)
                {
                    string keyinterval = "86400";
                    this._child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text = keyinterval;
                }
                else
                {
                    this._child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Key_Update_Interval.Text = wifi_6G.keyinterval.ToString();
                }
                /* init SSID */
                if (!_data.smart)
                {
                    this._child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text = wifi_6G.ssid;//網路名稱(SSID)
                }
                else
                {
                    // Smart mode shows set_Wifi_defualt_SSID(3, null) and checks Auto 20/160 after
                    // the bandwidth step, so that choice wins.
                    this._child_Wireless_6G.tbx_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_Wireless_NameSSID.Text = set_Wifi_defualt_SSID(3, null);
                    this._child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_ChannelWidth_Auto20160.IsChecked = true;//頻道寬度 Auto 20/160
                }
                /* init SSID */
                /* init 6G setting */

                //這些要放在最後面給訊號arm init, 其他init不能反應
                this._child_Wireless_2G.bWifitNetworkUpdate = false;
                // These resets share the UI try block, so an exception in any earlier step leaves
                // every flag at its previous value.
                this._child_Wireless_5G.bWifitNetworkUpdate = false;
                this._child_Wireless_6G.bWifitNetworkUpdate = false;
                this._child_Wireless_Smart.bWifiSmartNetworkUpdate = false;
            }
            catch (Exception ex)
            {
                // A failure here logs only the stack trace, and the pages keep whatever controls
                // had been set before the exception.
                Log.LibLogWriter(ex.StackTrace, true);
            }
        }
    }
}
