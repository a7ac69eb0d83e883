/*
 * Moves guest Wi-Fi, schedule and client-edit data between router result objects and the child
 * panels of the main window. For guest networks, get_guest_wifi_item_obj_data spreads one
 * guest_wifi_item_obj over a FENRAVIKRouter_GuestNetwork panel, and set_guest_wifi_item_obj_data
 * reads a panel back. set_childGuestWifi_ReslutData gathers the 2G, 5G and 6G panels into one
 * request object. Schedule rule names are loaded into the Auto combo boxes in rule order, and a
 * saved schedule_uuid is found by index into wifischedule_rule, so both must list rules in the
 * same order. The schedule builders turn each row of the add/edit panel into weekday flags and
 * start/stop minutes; on input errors they report through InvalidMessageShow and return null. The
 * isphase2Support flag chooses, on both the load and the save side, between schedule-based radio
 * controls and the older on/off combo box with a timed access period.
 */
using CS_CommonAPI;
using GalreLio;
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;

namespace NorraNor
{
    public partial class NorraNor_MainWindow : UserControl
    {
        #region local function
        #region 子層get/set相關函式
        /// <summary>
        /// guest_wifi obj reslut data拆分到子層
        /// </summary>
        /// <param name="oUC_item"></param>
        /// <param name="oGuest_data"></param>
        /// <param name="sGuest_band"></param>
        private void get_guest_wifi_item_obj_data(FENRAVIKRouter_GuestNetwork oUC_item, guest_wifi_item_obj oGuest_data, string sGuest_band = null)
        {
            // bInit is set true before any control is touched and back to false only as the very
            // last step, so every control change made below happens while it is true.
            oUC_item.bInit = true;
            // radio is nullable; only an explicit true goes through the schedule lookup, and false
            // is handled like a missing value.
            if (oGuest_data.radio.HasValue)
            {
                if (oGuest_data.radio.Value == true)
                {
                    if (!string.IsNullOrEmpty(oGuest_data.schedule_uuid))
                    {
                        // FindIndex returns -1 when no rule carries this uuid, which leaves the
                        // combo box with no selection, and the check below then falls back to On
                        // instead of Auto. The index names the right rule only if the combo box
                        // items were added in wifischedule_rule order.
                        oUC_item.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex = wifischedule_rule.FindIndex(x => x.uuid == oGuest_data.schedule_uuid);

                        if (oUC_item.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex >= 0)
                            oUC_item.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.IsChecked = true;
                        else
                            oUC_item.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_On.IsChecked = true;
                    }
                    else
                    {
                        // Radio on with no schedule uuid shows plain On.
                        oUC_item.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_On.IsChecked = true;
                    }

                    //老版兼容 on關閉radio auto
                    oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_RadioOnOff.SelectedIndex = 0;
                }
                else
                {
                    oUC_item.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Off.IsChecked = true;

                    //老版兼容 on關閉radio auto
                    oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_RadioOnOff.SelectedIndex = 1;
                }
            }
            else
            {
                // A missing radio value is treated like radio off: the Off box is checked and the
                // old combo box gets index 1.
                oUC_item.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Off.IsChecked = true;

                //老版兼容 on關閉radio auto
                oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_RadioOnOff.SelectedIndex = 1;
            }

            oUC_item.tbx_PELRAVELRouter_MainPage_GuestNetwork_NameSSID.Text = oGuest_data.ssid;
            // accesstime is in minutes, and -1 marks unlimited access. For unlimited access the
            // Days/Hours/Minutes boxes are still reset to 0 days, 0 hours and 30 minutes, so
            // switching to timed access starts from that value.
            if (oGuest_data.accesstime == -1)
            {
                oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_On.IsChecked = true;
                oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Days.SelectedIndex = 0;
                oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Hours.SelectedIndex = 0;
                oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Minutes.SelectedIndex = 30;
            }
            else
            {
                oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_Off.IsChecked = true;

                // Minutes are split into whole days, leftover hours and leftover minutes, and each
                // part is used directly as a combo box index. This matches the save side, which
                // multiplies the indexes back by 1440 and 60. Example: 1530 gives 1 day; 1530 %
                // 1440 = 90 gives 1 hour; 1530 % 60 = 30 minutes; and 1440 + 60 + 30 = 1530 again.
                int iDays = Convert.ToInt32(Math.Floor((float)(oGuest_data.accesstime / 1440)));
                oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Days.SelectedIndex = iDays;

                int iHours = Convert.ToInt32(Math.Floor((oGuest_data.accesstime % 1440) / 60.0F));
                oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Hours.SelectedIndex = iHours;

                int iMinutes = Convert.ToInt32(Math.Floor((oGuest_data.accesstime % 60) / 1.0F));
                oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Minutes.SelectedIndex = iMinutes;
            }

            // These three values are loaded whether or not their controls end up visible below.
            oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_InternetAccessOnly.IsChecked = oGuest_data.internetonly;
            oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_ClientIsolation.IsChecked = oGuest_data.isolation;
            oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.SelectedIndex = oGuest_data.security;
            // The TKIP warning and the key-hidden toggle are reset first, so when a panel is
            // loaded again the warning appears only through the TKIP branch below.
            oUC_item.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_TKIP_Warning.Visibility = System.Windows.Visibility.Collapsed;
            oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_Pre_Shared_Key_Hidden.IsChecked = false;
            // Security 0 is open. For open mode the interval gets a fallback value and the key
            // stays empty unless the router kept one, so a secured mode needs a key typed.
            if (oGuest_data.security != 0)
            {
                // encryption 0 selects AES; any other value selects TKIP and reveals the warning.
                if (oGuest_data.encryption == 0)
                    oUC_item.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_AES.IsChecked = true;
                else
                {
                    oUC_item.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_TKIP.IsChecked = true;
                    oUC_item.gr_PELRAVELRouter_MainPage_Content_GuestNetwork_TKIP_Warning.Visibility = System.Windows.Visibility.Visible;
                }
                    

                // For a secured mode the key and interval are copied as received, with no
                // fallback.
                oUC_item.tbx_PELRAVELRouter_MainPage_GuestNetwork_Pre_Shared_Key.Text = oGuest_data.key;
                oUC_item.tbx_PELRAVELRouter_MainPage_GuestNetwork_Key_Update_Interval.Text = oGuest_data.keyinterval.ToString();
            }
            else
            {
                if (!string.IsNullOrEmpty(oGuest_data.key))
                    oUC_item.tbx_PELRAVELRouter_MainPage_GuestNetwork_Pre_Shared_Key.Text = oGuest_data.key;
                else
                    oUC_item.tbx_PELRAVELRouter_MainPage_GuestNetwork_Pre_Shared_Key.Text = string.Empty;
                // A zero or negative interval is shown as 86400, the same value the save side
                // sends for open mode.
                if (oGuest_data.keyinterval > 0)
                    oUC_item.tbx_PELRAVELRouter_MainPage_GuestNetwork_Key_Update_Interval.Text = oGuest_data.keyinterval.ToString();
                else
                    oUC_item.tbx_PELRAVELRouter_MainPage_GuestNetwork_Key_Update_Interval.Text = "86400";
            }
            // InitPSKRule runs after the key and interval boxes are filled and before the phase2
            // password-rule flag below is set.
            oUC_item.InitPSKRule();
            //phase2
            if (isphase2Support == true)
            {
                // With phase2 the schedule group replaces the access-time group and the old on/off
                // combo box group. The save side matches this by always sending accesstime -1 and
                // reading the radio from the Off box. bSGPWRule and the password-rule button are
                // on only when isIMDAusingCountry is also true.
                if (isIMDAusingCountry)
                {
                    oUC_item.bSGPWRule = true;
                    oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_PSK_PWRule.Visibility = Visibility.Visible;
                }
                else
                {
                    oUC_item.bSGPWRule = false;
                    oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_PSK_PWRule.Visibility = Visibility.Collapsed;
                }

                oUC_item.gr_PELRAVELRouter_GuestNetwork_Accesstime_spacing.Visibility = Visibility.Collapsed;
                oUC_item.gr_PELRAVELRouter_MainPage_GuestNetwork_Content_Accesstime.Visibility = Visibility.Collapsed;
                oUC_item.gr__PELRAVELRouter_MainPage_Content_GuestNetwork_usingComboBox.Visibility = Visibility.Collapsed;
                oUC_item.gr__PELRAVELRouter_MainPage_Content_GuestNetwork_usingSchedule.Visibility = Visibility.Visible;
            }
            else
            {
                // Without phase2 the password rule is always off, and the timed-access and combo
                // box groups are shown instead of the schedule group.
                oUC_item.bSGPWRule = false;
                oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_PSK_PWRule.Visibility = Visibility.Collapsed;
                oUC_item.gr_PELRAVELRouter_GuestNetwork_Accesstime_spacing.Visibility = Visibility.Visible;
                oUC_item.gr_PELRAVELRouter_MainPage_GuestNetwork_Content_Accesstime.Visibility = Visibility.Visible;
                oUC_item.gr__PELRAVELRouter_MainPage_Content_GuestNetwork_usingComboBox.Visibility = Visibility.Visible;
                oUC_item.gr__PELRAVELRouter_MainPage_Content_GuestNetwork_usingSchedule.Visibility = Visibility.Collapsed;
            }

            // Internet-only visibility is decided on its own, independent of phase2.
            if (isInternetOnlySupport)
            {
                oUC_item.gr_GuestNetwork_IntenetAccessOnly_spacing.Visibility = Visibility.Visible;
                oUC_item.gr_PELRAVELRouter_MainPage_GuestNetwork_Content_IntenetAccessOnly.Visibility = Visibility.Visible;
            }
            else
            {
                oUC_item.gr_GuestNetwork_IntenetAccessOnly_spacing.Visibility = Visibility.Collapsed;
                oUC_item.gr_PELRAVELRouter_MainPage_GuestNetwork_Content_IntenetAccessOnly.Visibility = Visibility.Collapsed;
            }

            // Cleared last, after every control value and visibility change above.
            oUC_item.bInit = false;
        }
        /// <summary>
        /// set_guest_wifi obj data整併
        /// </summary>
        /// <returns></returns>
        private set_guest_wifi_obj set_childGuestWifi_ReslutData()
        {
            // The list always holds three entries in 2G, 5G, 6G order. An entry is null for any
            // panel whose bGuestNetworkUpdate is not true, so each position keeps its band even
            // when that band sends nothing.
            set_guest_wifi_obj obj = new set_guest_wifi_obj();
            obj.wifi = new List<guest_wifi_item_obj>();
            obj.wifi.Add(set_guest_wifi_item_obj_data(_child_GuestNetwork_2G));
            obj.wifi.Add(set_guest_wifi_item_obj_data(_child_GuestNetwork_5G));
            obj.wifi.Add(set_guest_wifi_item_obj_data(_child_GuestNetwork_6G));
            return obj;
        }
        /// <summary>
        /// guest_wifi_item_obj data拆分到子層
        /// </summary>
        /// <param name="oUC_item"></param>
        /// <param name="sGuest_band"></param>
        /// <returns></returns>
        private guest_wifi_item_obj set_guest_wifi_item_obj_data(FENRAVIKRouter_GuestNetwork oUC_item, string sGuest_band = null)
        {
            // Stays null unless the panel has bGuestNetworkUpdate set, so an untouched panel
            // contributes no settings.
            guest_wifi_item_obj rutor = null;
            if (oUC_item.bGuestNetworkUpdate == true)
            {
                rutor = new guest_wifi_item_obj();

                // The SSID is taken as typed. radio is first taken from the old combo box, where
                // index 0 means on, and is overwritten below when phase2 is supported.
                rutor.ssid = oUC_item.tbx_PELRAVELRouter_MainPage_GuestNetwork_NameSSID.Text;
                //老版兼容 on關閉radio auto
                rutor.radio = (oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_RadioOnOff.SelectedIndex == 0) ? true : false;

                //phase2
                if (isphase2Support == true)
                {
                    // In phase2 the radio is on unless the Off box is checked, so both On and Auto
                    // send true. IsChecked.Value throws if a box is ever left in the null state.
                    rutor.radio = !oUC_item.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Off.IsChecked.Value;

                    // A schedule uuid is sent only when Auto is checked and a rule is selected;
                    // otherwise an empty string is sent. Outside phase2, schedule_uuid is not
                    // assigned here at all.
                    if (oUC_item.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.IsChecked.Value &&
                        oUC_item.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex >= 0)
                        rutor.schedule_uuid = wifischedule_rule[oUC_item.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.SelectedIndex].uuid;
                    else
                        rutor.schedule_uuid = "";
                }

                // Isolation and internet-only are saved even when their controls are hidden.
                rutor.isolation = oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_ClientIsolation.IsChecked.Value;
                rutor.internetonly = oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_InternetAccessOnly.IsChecked.Value;
                
                //phase2
                if (isphase2Support == true)
                    rutor.accesstime = -1;
                else if (oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_On.IsChecked.Value == true)
                {
                    // Both phase2 and a checked Unlimited_On toggle send -1. Outside phase2, if
                    // neither toggle is checked, accesstime keeps whatever a new
                    // guest_wifi_item_obj holds.
                    rutor.accesstime = -1;
                }
                else if (oUC_item.bt_PELRAVELRouter_MainPage_GuestNetwork_Unlimited_Off.IsChecked.Value == true)
                {
                    // The indexes are read as counts: the Days index times 1440, plus the Hours
                    // index times 60, plus the Minutes index. Example: indexes 2, 3 and 15 give
                    // 2880 + 180 + 15 = 3075 minutes.
                    int iDays = oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Days.SelectedIndex * 1440;
                    int iHours = oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Hours.SelectedIndex * 60;
                    int iMinutes = oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_Minutes.SelectedIndex;

                    rutor.accesstime = iDays + iHours + iMinutes;
                    // A total of 0 is raised to 1 minute, so a timed period is never sent as 0.
                    if (rutor.accesstime == 0) //加強判斷 解除安裝或安裝中關閉時，設定OFF-0會有問題
                        rutor.accesstime = 1;
                }

                // For the 6G panel, any non-open selection is sent as security 3 whatever index
                // was chosen. Index 0 on 6G, and every index on the other bands, is sent
                // unchanged.
                if (oUC_item == _child_GuestNetwork_6G && oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.SelectedIndex != 0)
                    rutor.security = 3;
                else
                	rutor.security = oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.SelectedIndex;

                // Only a secured mode sends a cipher, key and interval. encryption is 0 when the
                // AES box is checked and 1 otherwise.
                if (oUC_item.cb_PELRAVELRouter_MainPage_Content_GuestNetwork_SecurityMode.SelectedIndex != 0)
                {
                    if (oUC_item.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_AES.IsChecked.Value)
                        rutor.encryption = 0;
                    else if (!oUC_item.ch_PELRAVELRouter_MainPage_GuestNetwork_Wireless_WPA_Cipher_AES.IsChecked.Value)
                        rutor.encryption = 1;

                    // The key comes from the panel's StrPassword, not from the key text box that
                    // the load side fills. int.Parse throws on empty or non-numeric interval text,
                    // and that exception leaves this method to the caller.
                    rutor.key = oUC_item.StrPassword;
                    rutor.keyinterval = int.Parse(oUC_item.tbx_PELRAVELRouter_MainPage_GuestNetwork_Key_Update_Interval.Text);
                }
                else
                {
                    // Open mode sends an empty key and the 86400 interval; encryption is not
                    // assigned.
                    rutor.key = "";
                    rutor.keyinterval = 86400;
                }
            }

            return rutor;
        }
        /// <summary>
        /// wifi_schedule obj设定
        /// </summary>
        private add_wifischedule_obj set_Add_WifiSchedule_ReslutData()
        {
            // Any exception inside, from the name check or from parsing, is shown with
            // InvalidMessageShow and the method returns null, so callers must treat null as
            // nothing to send.
            try
            {
                // rutor.schedule starts empty, so a panel with no rows yields an empty list rather
                // than null.
                add_wifischedule_obj rutor = new add_wifischedule_obj();
                rutor.schedule = new List<schedule_item>();

                // An empty name throws with a message taken from the window's resources, which the
                // catch below displays.
                if (string.IsNullOrEmpty(_child_WiFi_AddSchedule.tbx_PELRAVELRouter_WiFiSetting_AddSchedule_ClientsName.Text))
                {
                    throw new Exception((string)this.FindResource("STR_cr_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_ClientsName"));
                }
                rutor.name = _child_WiFi_AddSchedule.tbx_PELRAVELRouter_WiFiSetting_AddSchedule_ClientsName.Text;

                // Each child of the content grid is one schedule row and is cast to
                // FENRAVIKRouter_Schedule_Child; a child of any other type makes the cast throw
                // and ends in the catch.
                for (int x = 0; x < _child_WiFi_AddSchedule.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Count; x++)
                {
                    schedule_item item = new schedule_item();
                    FENRAVIKRouter_Schedule_Child Child_item = (FENRAVIKRouter_Schedule_Child)_child_WiFi_AddSchedule.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children[x];

                    // weekdays holds seven flags starting at Sunday, so index 0 is Sunday and
                    // index 6 is Saturday.
                    item.weekdays = new List<bool>() {  Child_item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Sunday.IsChecked.Value,
                                                        Child_item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Monday.IsChecked.Value,
                                                        Child_item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Tuesday.IsChecked.Value,
                                                        Child_item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Wednesday.IsChecked.Value,
                                                        Child_item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Thursday.IsChecked.Value,
                                                        Child_item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Friday.IsChecked.Value,
                                                        Child_item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Saturday.IsChecked.Value };

                    // Times are typed as hours:minutes and stored as minutes since midnight.
                    // Example: "07:30" splits into 7 and 30, giving 7 * 60 + 30 = 450. Text
                    // without a colon leaves one part, so reading start_temp[1] throws and the
                    // catch reports it.
                    string[] start_temp = Child_item.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    item.start = (Convert.ToInt32(start_temp[0]) * 60) + Convert.ToInt32(start_temp[1]);

                    string[] stop_temp = Child_item.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    // Stop uses the same conversion, so "23:59" becomes 23 * 60 + 59 = 1439.
                    item.stop = Convert.ToInt32(stop_temp[0]) * 60 + Convert.ToInt32(stop_temp[1]);

                    // enable follows the row's ON toggle.
                    item.enable = Child_item.bt_PELRAVELRouter_Schedule_ON.IsChecked.Value;

                    rutor.schedule.Add(item);
                }

                return rutor;
            }
            catch (Exception EX)
            {
                // The message goes to InvalidMessageShow with the extra arguments 2 and an empty
                // string, while the edit builder below passes only the message.
                InvalidMessageShow(EX.Message, 2, "");
                return null;
            }
        }
        /// <summary>
        /// wifi_schedule obj设定
        /// </summary>
        private edit_wifischedule_obj set_Edit_WifiSchedule_ReslutData()
        {
            // Works like the add builder but for an existing rule: it also needs the uuid in
            // wifischedule_seletItme and copies it into the request.
            try
            {
                edit_wifischedule_obj rutor = new edit_wifischedule_obj();
                rutor.schedule = new List<schedule_item>();

                if (string.IsNullOrEmpty(_child_WiFi_AddSchedule.tbx_PELRAVELRouter_WiFiSetting_AddSchedule_ClientsName.Text))
                {
                    throw new Exception((string)this.FindResource("STR_cr_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_ClientsName"));
                }
                rutor.name = _child_WiFi_AddSchedule.tbx_PELRAVELRouter_WiFiSetting_AddSchedule_ClientsName.Text;

                // An empty uuid throws with a different resource message. If
                // wifischedule_seletItme itself is null, the property access throws too and is
                // reported the same way.
                if (string.IsNullOrEmpty(wifischedule_seletItme.uuid))
                {
                    throw new Exception((string)this.FindResource("STR_cr_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Title"));
                }
                rutor.uuid = wifischedule_seletItme.uuid;

                // Rows are converted exactly as in set_Add_WifiSchedule_ReslutData, so any change
                // to the row format must be made in both places.
                for (int x = 0; x < _child_WiFi_AddSchedule.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Count; x++)
                {
                    schedule_item item = new schedule_item();
                    FENRAVIKRouter_Schedule_Child Child_item = (FENRAVIKRouter_Schedule_Child)_child_WiFi_AddSchedule.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children[x];

                    item.weekdays = new List<bool>() {  Child_item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Sunday.IsChecked.Value,
                                                        Child_item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Monday.IsChecked.Value,
                                                        Child_item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Tuesday.IsChecked.Value,
                                                        Child_item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Wednesday.IsChecked.Value,
                                                        Child_item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Thursday.IsChecked.Value,
                                                        Child_item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Friday.IsChecked.Value,
                                                        Child_item.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Saturday.IsChecked.Value };

                    string[] start_temp = Child_item.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    item.start = (Convert.ToInt32(start_temp[0]) * 60) + Convert.ToInt32(start_temp[1]);

                    string[] stop_temp = Child_item.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    item.stop = Convert.ToInt32(stop_temp[0]) * 60 + Convert.ToInt32(stop_temp[1]);

                    item.enable = Child_item.bt_PELRAVELRouter_Schedule_ON.IsChecked.Value;

                    rutor.schedule.Add(item);
                }

                return rutor;
            }
            catch (Exception EX)
            {
                // Errors are reported through the one-argument InvalidMessageShow, and null is
                // returned.
                InvalidMessageShow(EX.Message);
                return null;
            }
        }
        /// <summary>
        /// 子畫面初始化 於init取得schedul資料時
        /// </summary>
        /// <param name="r_wifischedule_obj"></param>
        private void childWifiSchedule_Init(get_wifischedule_obj r_wifischedule_obj)
        {
            // All Auto combo boxes are emptied first, so they never keep names from an earlier
            // load; the Smart panel is touched only under phase2.
            _child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.Items.Clear();
            _child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.Items.Clear();
            _child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.Items.Clear();
            if (isphase2Support == true)
                _child_Wireless_Smart.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.Items.Clear();

            // With at least one rule, the delete, edit and Auto controls on every band are enabled
            // and each rule name is appended in rule order, so combo box index x is rule x.
            // r_wifischedule_obj.rule must not be null here.
            if (r_wifischedule_obj.rule.Count > 0)
            {
                _child_Wireless_2G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete.IsEnabled = true;
                _child_Wireless_2G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_edit.IsEnabled = true;
                _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = true;
                _child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = true;

                _child_Wireless_5G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete.IsEnabled = true;
                _child_Wireless_5G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_edit.IsEnabled = true;
                _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = true;
                _child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = true;

                _child_Wireless_6G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete.IsEnabled = true;
                _child_Wireless_6G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_edit.IsEnabled = true;
                _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = true;
                _child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = true;

                if (isphase2Support == true)
                {
                    _child_Wireless_Smart.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Radio_delete.IsEnabled = true;
                    _child_Wireless_Smart.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Radio_edit.IsEnabled = true;
                    _child_Wireless_Smart.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Radio_add.IsEnabled = true;
                    _child_Wireless_Smart.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.IsEnabled = true;
                    _child_Wireless_Smart.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.IsEnabled = true;
                }


                for (int x = 0; x < r_wifischedule_obj.rule.Count; x++)
                {
                    _child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.Items.Add(r_wifischedule_obj.rule[x].name);
                    _child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.Items.Add(r_wifischedule_obj.rule[x].name);
                    _child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.Items.Add(r_wifischedule_obj.rule[x].name);

                    if (isphase2Support == true)
                        _child_Wireless_Smart.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.Items.Add(r_wifischedule_obj.rule[x].name);
                }
            }
            else
            {
                // With no rules, any panel that had Auto checked is switched to On before Auto is
                // disabled, so no band is left on a schedule it can no longer pick.
                if (_child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked.Value)
                    _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;

                if (_child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked.Value)
                    _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;

                if (_child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsChecked.Value)
                    _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_On.IsChecked = true;

                _child_Wireless_2G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete.IsEnabled = false;
                _child_Wireless_2G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_edit.IsEnabled = false;
                _child_Wireless_2G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = false;
                _child_Wireless_2G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = false;

                _child_Wireless_5G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete.IsEnabled = false;
                _child_Wireless_5G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_edit.IsEnabled = false;
                _child_Wireless_5G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = false;
                _child_Wireless_5G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = false;

                _child_Wireless_6G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_delete.IsEnabled = false;
                _child_Wireless_6G.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Radio_edit.IsEnabled = false;
                _child_Wireless_6G.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = false;
                _child_Wireless_6G.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Setting_Radio_Auto.IsEnabled = false;

                // The Smart panel gets the same On fallback and disabling, but only under phase2.
                if (isphase2Support == true)
                {
                    if (_child_Wireless_Smart.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.IsChecked.Value)
                        _child_Wireless_Smart.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_On.IsChecked = true;

                    _child_Wireless_Smart.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Radio_delete.IsEnabled = false;
                    _child_Wireless_Smart.bt_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Radio_edit.IsEnabled = false;
                    _child_Wireless_Smart.cb_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.IsEnabled = false;
                    _child_Wireless_Smart.ch_PELRAVELRouter_Content_WiFiSetting_Wireless_Smart_Setting_Radio_Auto.IsEnabled = false;
                }
            }
        }
        /// <summary>
        /// 訪客Radio_schedule初始化 於讀取agent網路設定時, 判斷init要不要允許用schedule
        /// </summary>
        /// <param name="oUC_item"></param>
        /// <param name="r_wifischedule_obj"></param>
        private void get_GuestNetwork_Schedule_init(FENRAVIKRouter_GuestNetwork oUC_item, get_wifischedule_obj r_wifischedule_obj)
        {
            // Does for one guest panel what childWifiSchedule_Init does for the wireless panels.
            // Any exception is logged with its stack trace, and then Logout(false) is called.
            try
            {
                oUC_item.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.Items.Clear();
                // Names are added in rule order so that the combo box index can later be used
                // against wifischedule_rule.
                if (r_wifischedule_obj.rule.Count > 0)
                {
                    oUC_item.bt_PELRAVELRouter_Content_GuestNetwork_Wireless_Radio_delete.IsEnabled = true;
                    oUC_item.bt_PELRAVELRouter_Content_GuestNetwork_Wireless_Radio_edit.IsEnabled = true;
                    oUC_item.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.IsEnabled = true;
                    oUC_item.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.IsEnabled = true;
                    for (int x = 0; x < r_wifischedule_obj.rule.Count; x++)
                    {
                        oUC_item.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.Items.Add(r_wifischedule_obj.rule[x].name);
                    }
                }
                else
                {
                    // When no rules exist, Auto is switched to On before it is disabled.
                    if (oUC_item.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.IsChecked.Value)
                        oUC_item.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_On.IsChecked = true;

                    oUC_item.bt_PELRAVELRouter_Content_GuestNetwork_Wireless_Radio_delete.IsEnabled = false;
                    oUC_item.bt_PELRAVELRouter_Content_GuestNetwork_Wireless_Radio_edit.IsEnabled = false;
                    oUC_item.ch_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.IsEnabled = false;
                    oUC_item.cb_PELRAVELRouter_Content_GuestNetwork_Wireless_Setting_Radio_Auto.IsEnabled = false;
                }
            }
            catch(Exception ex)
            {
                Log.LibLogWriter(ex.Message + ex.StackTrace, false);
                Logout(false);
            }
        }
        /// <summary>
        /// Dashboard/StatusScanInfo/edit set function
        /// </summary>
        /// <returns></returns>
        private StatusScanInfo_EditData set_StatusScanInfo_EditData()
        {
            // The object is created before the try, so if reading a control throws, the fields
            // read so far are kept and the partly filled object is still returned after the stack
            // trace is logged.
            StatusScanInfo_EditData data = new StatusScanInfo_EditData();
            try
            {
                data.ip = _child_StatusScanInfo_Edit.tbx_PELRAVELRouter_StatusScanInfo_Edit_IP.Text;
                data.name = _child_StatusScanInfo_Edit.tbx_PELRAVELRouter_StatusScanInfo_Edit_ComputerName.Text;
                data.mac = _child_StatusScanInfo_Edit.tb_PELRAVELRouter_StatusScanInfo_Edit_Mac.Text;
                // autoip is true exactly when the IP box is empty; the empty IP text is still
                // copied into ip above.
                data.autoip = string.IsNullOrEmpty(_child_StatusScanInfo_Edit.tbx_PELRAVELRouter_StatusScanInfo_Edit_IP.Text);
                // IsChecked.Value throws if the Block box is null, and that case is caught below.
                data.block = _child_StatusScanInfo_Edit.ch_PELRAVELRouter_StatusScanInfo_Block.IsChecked.Value;
            }
            catch (Exception ex)
            {
                Log.LibLogWriter(ex.StackTrace, false);
            }
            return data;
        }
        /// <summary>
        /// 更新頻道表功能
        /// </summary>
        /// <param name="_channelist"></param>
        /// <param name="isPSC"></param>
        public void SetSmartConnectPagePSCChanged(List<string> _channelist, bool isPSC)
        {
            // Nothing happens unless the Smart panel exists and PSC is supported. Otherwise the
            // given list becomes the Band3 channel source, its first entry is selected, and bPSC
            // stores isPSC.
            if (_child_Wireless_Smart != null && isWiFiPSCSupport == true)
            {
                _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band3.ItemsSource = _channelist;
                _child_Wireless_Smart.cb_PELRAVELRouter_MainPage_Content_WiFiSetting_Wireless_FrequencyChannel_Band3.SelectedIndex = 0;
                _child_Wireless_Smart.bPSC = isPSC;
            }
        }
        #endregion
        #endregion
    }
}
