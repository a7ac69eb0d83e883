using System;
using System.Collections.Generic;
using System.Globalization;
using CS_CommonAPI;

namespace GalreLio
{
    /// <summary>
    /// The router API the router pages call. Every command is one JSON object, {"cmd": name,
    /// "token": session token, ...arguments}, posted to the router's CGI at
    /// http://(router IP)/cgi-bin/api.cgi, the way the My Device plug-in (048, API_My_Device.GalreLio)
    /// logs in to the same routers; the reply is the command's result object, whose token replaces
    /// the session token. The routers found on the network (device_list) are the ones 048 keeps in
    /// the registry.
    /// </summary>
    public class GalreLio
    {
        /// <summary>
        /// The reply codes, numbered as 048's return_code (its SUCCESS is NO_ERROR here);
        /// CONFIG_ERROR's number is not in the code and takes the next free one.
        /// </summary>
        public enum return_code : int
        {
            NO_ERROR = 0,
            MALFORMED_REQUEST = 1,
            TOKEN_INVALID = 2,
            TOKEN_EXPIRED = 3,
            CONFIG_ERROR = 4,
            UNKNOWN = 15,
            API_HOST_NOT_FOUND = 241,
            API_ERROR = 255,
        }

        /// <summary>The features of one model from one firmware version on (PELRAVEL RouterData.dat).</summary>
        public class FeaturesFlagSwitch
        {
            public int fw { get; set; }
            public bool phase2 { get; set; }
            public bool psc { get; set; }
            public string[] imda_count { get; set; }
            public bool interonly { get; set; }
            public bool wifichannel { get; set; }
        }

        /// <summary>Feature lists by model name.</summary>
        public static Dictionary<string, List<FeaturesFlagSwitch>> Features_Flag_List = null;

        /// <summary>The plug-in's registry key (last router signed in to, login lock-out).</summary>
        private const string s_Reg_Key = @"Component\PELRAVEL Router";

        public string s_Use_currentSN = "";
        public string s_Host = "";
        public bool bAutoLogin = false;
        private string s_Token = "";
        private string static_username = "";
        private string encrypt_password = "";

        public bool isLogin
        {
            get { return !string.IsNullOrEmpty(s_Token); }
        }

        public static Dictionary<string, API_My_Device.GalreLio.SSDP_Device> device_list
        {
            get { return API_My_Device.GalreLio.device_list; }
        }

        public static void UpdateFromMyDevicePlace()
        {
            API_My_Device.GalreLio.UpdateFromMyDevicePlace();
        }

        /// <summary>Reads the feature lists from the data file's JSON text; text that does not parse leaves them as they are.</summary>
        public static void UpdateFeatureFlagList(string sData)
        {
            Dictionary<string, List<FeaturesFlagSwitch>> list = WebClient.JavaScriptDeserialize<Dictionary<string, List<FeaturesFlagSwitch>>>(sData);
            if (list != null)
            {
                Features_Flag_List = list;
            }
        }

        public GalreLio(string _sSN) : this(_sSN, false)
        {
        }

        /// <summary>
        /// Takes the router of serial _sSN from device_list. With bAutoLoginAllowed (its address is
        /// not shared by another available router) it signs in once with the login saved for it.
        /// </summary>
        public GalreLio(string _sSN, bool bAutoLoginAllowed)
        {
            if (!string.IsNullOrEmpty(_sSN) && device_list.ContainsKey(_sSN))
            {
                s_Use_currentSN = _sSN;
                s_Host = "http://" + device_list[_sSN].ip + "/cgi-bin/api.cgi";
                static_username = device_list[_sSN].u;
                encrypt_password = device_list[_sSN].p;
                if (bAutoLoginAllowed)
                {
                    cmd_login_auto();
                }
            }
        }

        #region Login
        public default_result_obj cmd_login_auto()
        {
            default_result_obj r_obj = new default_result_obj(return_code.API_ERROR);
            if (!string.IsNullOrEmpty(static_username) && !string.IsNullOrEmpty(encrypt_password))
            {
                r_obj = Send<default_result_obj>("login", new Dictionary<string, object> { { "username", static_username }, { "password", encrypt_password } });
                bAutoLogin = r_obj.result == return_code.NO_ERROR;
            }
            return r_obj;
        }

        /// <summary>
        /// Signs in with the form's fields; the password goes RSA-encrypted with the router's public
        /// key. Success records this router as the last one signed in to and clears a lock-out; a
        /// refusal with a countdown records the lock-out's end.
        /// </summary>
        public default_result_obj iapi_login(Dictionary<string, string> login_data)
        {
            Dictionary<string, object> args = new Dictionary<string, object>();
            foreach (KeyValuePair<string, string> item in login_data)
            {
                args[item.Key] = item.Value;
            }
            string s_password = login_data.ContainsKey("password") ? Encrypt_password(login_data["password"]) : "";
            args["password"] = s_password;

            default_result_obj r_obj = Send<default_result_obj>("login", args);
            if (r_obj.result == return_code.NO_ERROR)
            {
                static_username = login_data.ContainsKey("username") ? login_data["username"] : "";
                encrypt_password = s_password;
                C_Registry.SetKeyValue(s_Reg_Key, "LastestLogin", s_Use_currentSN);
                C_Registry.SetKeyValue(s_Reg_Key, "LoginLock", "");
            }
            else if (r_obj.countdown > 0)
            {
                C_Registry.SetKeyValue(s_Reg_Key, "LoginLock", DateTime.Now.AddSeconds(r_obj.countdown).ToString("o", CultureInfo.InvariantCulture));
            }
            return r_obj;
        }

        /// <summary>The end of the current login lock-out, or null when none is recorded.</summary>
        public DateTime? getLoginLockDataReg()
        {
            DateTime lockDate;
            string sDate = C_Registry.GetKeyValue(s_Reg_Key, "LoginLock");
            if (!string.IsNullOrEmpty(sDate) && DateTime.TryParse(sDate, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out lockDate))
            {
                return lockDate;
            }
            return null;
        }

        /// <summary>
        /// True when the login saved for _sSN is no longer the one this session signed in with (it
        /// was changed elsewhere); the saved one is taken over.
        /// </summary>
        public bool updateGalreLio(string _sSN)
        {
            if (string.IsNullOrEmpty(_sSN) || !device_list.ContainsKey(_sSN))
            {
                return false;
            }
            string u = device_list[_sSN].u ?? "";
            string p = device_list[_sSN].p ?? "";
            if (u == (static_username ?? "") && p == (encrypt_password ?? ""))
            {
                return false;
            }
            static_username = u;
            encrypt_password = p;
            return true;
        }

        public default_result_obj cmd_logout(string _sSN)
        {
            default_result_obj r_obj = Send<default_result_obj>("logout", new Dictionary<string, object> { { "sn", _sSN } });
            s_Token = "";
            return r_obj;
        }

        /// <summary>Reports a value to the host as a user action: the name followed by the value.</summary>
        public void SendDataToSDK(string sName, string sValue)
        {
            C_Client.SendActionData(sName + sValue);
        }
        #endregion Login

        #region Status
        public status_result_obj cmd_get_status() => Send<status_result_obj>("get_status");
        public get_opmode_object cmd_get_opmode() => Send<get_opmode_object>("get_opmode");
        public get_devicestatus cmd_get_devicestatus() => Send<get_devicestatus>("get_devicestatus");
        public get_netStatus cmd_get_netstatus() => Send<get_netStatus>("get_netstatus");
        public status_with_scan_result_obj cmd_get_status_with_scan() => Send<status_with_scan_result_obj>("get_status_with_scan");
        public status_result_obj iapi_get_status() => Send<status_result_obj>("get_status");
        public default_result_obj iapi_status_connect() => Send<default_result_obj>("status_connect");
        public default_result_obj iapi_connect() => Send<default_result_obj>("connect");
        public default_result_obj iapi_disconnect() => Send<default_result_obj>("disconnect");
        public default_result_obj iapi_insert_notification_token(string sToken) => Send<default_result_obj>("insert_notification_token", Args("notification_token", sToken));
        public default_result_obj GetAllPELRAVELRoutersInfo() => Send<default_result_obj>("get_all_routers_info");
        public status_with_scan_result_obj getPELRAVELRouterWiFiDeviceList() => Send<status_with_scan_result_obj>("get_status_with_scan");
        public default_result_obj iapi_get_security_setting() => Send<default_result_obj>("get_security_setting");
        public default_result_obj iapi_create_account(create_account_obj account) => Send<default_result_obj>("create_account", Fields(account));
        #endregion Status

        #region Game center
        public default_result_obj iapi_get_autoconfig_info() => Send<default_result_obj>("get_autoconfig_info");
        /// <summary>Sets the traffic mode: 0 none, 1 AI, 2 gaming, 3 streaming, 4 work from home, 5 QoS.</summary>
        public default_result_obj setAutoConfig(int mode) => Send<default_result_obj>("change_mode", Args("mode", mode));
        public default_result_obj setPELRAVELFirst(get_pelravel_first_obj first) => Send<default_result_obj>("set_msifirst", Fields(first));
        public default_result_obj setMultiDevOpmode(int mode, bool enable) => Send<default_result_obj>("set_multidev_opmode", new Dictionary<string, object> { { "mode", mode }, { "enable", enable } });
        public default_result_obj setTrafficOptimization(bool enable, int mode) => Send<default_result_obj>("set_traffic_optimization", new Dictionary<string, object> { { "enable", enable }, { "mode", mode } });
        public get_ml_obj iapi_get_gamelight_info() => Send<get_ml_obj>("get_ml");
        public default_result_obj iapi_set_gamelight_on_off(bool enable) => Send<default_result_obj>("set_ml", Args("enable", enable));
        #endregion Game center

        #region Clients
        public default_result_obj iapi_add_schedule(string mac, string name) => Send<default_result_obj>("add_schedule", new Dictionary<string, object> { { "mac", mac }, { "name", name } });
        public default_result_obj iapi_delete_schedule(string mac) => Send<default_result_obj>("del_schedule", Args("mac", mac));
        public default_result_obj setDeviceRename(StatusScanInfo_EditData data) => Send<default_result_obj>("set_statusinfo_device_edit", Fields(data));
        #endregion Clients

        #region Wi-Fi
        public get_wifi_obj iapi_get_wireless_setting() => Send<get_wifi_obj>("get_wifi");
        public default_result_obj iapi_set_wireless_setting(set_wifi_obj wifi) => Send<default_result_obj>("set_wifi", Fields(wifi));
        public get_multiple_wifi_obj iapi_get_vacation_setting() => Send<get_multiple_wifi_obj>("get_multiple_wifi");
        public default_result_obj iapi_set_vacation_setting(set_multiple_wifi_obj wifi) => Send<default_result_obj>("set_multiple_wifi", Fields(wifi));
        public default_result_obj iapi_set_vacation_setting(set_guest_wifi_obj wifi) => Send<default_result_obj>("set_guest_wifi", Fields(wifi));
        public get_guest_wifi_obj cmd_get_guest_wifi() => Send<get_guest_wifi_obj>("get_guest_wifi");
        public wifischedule_result_obj iapi_add_wireless_schedule(add_wifischedule_obj schedule) => Send<wifischedule_result_obj>("add_wifischedule", Fields(schedule));
        public wifischedule_result_obj iapi_edit_wireless_schedule(edit_wifischedule_obj schedule) => Send<wifischedule_result_obj>("edit_wifischedule", Fields(schedule));
        public wifischedule_result_obj iapi_delete_wireless_schedule(string uuid) => Send<wifischedule_result_obj>("del_wifischedule", Args("uuid", uuid));
        #endregion Wi-Fi

        #region WAN and port forwarding
        public get_wan_obj iapi_get_wan_info() => Send<get_wan_obj>("get_wan");
        public default_result_obj iapi_set_wan_info(set_wan_obj wan) => Send<default_result_obj>("set_wan", Fields(wan));
        public get_port_forwarding_obj iapi_get_portforwarding_rule() => Send<get_port_forwarding_obj>("get_portforwarding");
        public default_result_obj iapi_set_portforwarding_rule_add(port_forwarding_item_obj rule) => Send<default_result_obj>("add_portforwarding", Fields(rule));
        public default_result_obj iapi_set_portforwarding_rule_edit(port_forwarding_item_obj rule) => Send<default_result_obj>("edit_portforwarding", Fields(rule));
        public default_result_obj iapi_set_portforwarding_rule_delete(int id) => Send<default_result_obj>("del_portforwarding", Args("id", id));
        public default_result_obj iapi_set_portforwarding_service(bool enable) => Send<default_result_obj>("enable_portforwarding", Args("enable", enable));
        #endregion WAN and port forwarding

        #region Parental control
        public get_parental_obj iapi_get_parental_devices() => Send<get_parental_obj>("get_parental");
        public default_result_obj iapi_set_parental_switch(bool enable) => Send<default_result_obj>("enable_parental", Args("enable", enable));
        public default_result_obj iapi_set_parental_config_add(parental_item_obj rule) => Send<default_result_obj>("add_parental", Fields(rule));
        public default_result_obj iapi_set_parental_config_edit(parental_item_obj rule) => Send<default_result_obj>("edit_parental", Fields(rule));
        public default_result_obj iapi_set_parental_config_delete(string mac) => Send<default_result_obj>("del_parental", Args("mac", mac));
        public get_timeschedule_obj iapi_get_timeschedule_devices() => Send<get_timeschedule_obj>("get_timeschedule");
        public default_result_obj iapi_set_timeschedule_switch(bool enable) => Send<default_result_obj>("enable_timeschedule", Args("enable", enable));
        public default_result_obj iapi_set_timeschedule_add(add_timeschedule_obj rule) => Send<default_result_obj>("add_timeschedule", Fields(rule));
        public default_result_obj iapi_set_timeschedule_edit(add_timeschedule_obj rule) => Send<default_result_obj>("edit_timeschedule", Fields(rule));
        public default_result_obj iapi_set_timeschedule_delete(string mac) => Send<default_result_obj>("del_timeschedule", Args("mac", mac));
        #endregion Parental control

        #region QoS
        /// <summary>The AI QoS state: its mode, numbered as setAutoConfig's (1 to 4 on, any other off).</summary>
        public status_result_obj iapi_get_ai_qos() => Send<status_result_obj>("get_intelligentqos");
        public default_result_obj iapi_set_ai_qos(int mode) => Send<default_result_obj>("set_intelligentqos", Args("mode", mode));
        public get_traditional_qos_obj iapi_get_traditional_qos() => Send<get_traditional_qos_obj>("get_traditionalqos");
        public default_result_obj iapi_set_traditional_qos(set_traditional_qos_obj qos) => Send<default_result_obj>("set_traditionalqos", Fields(qos));
        public default_result_obj iapi_set_qos_add(qos_obj rule) => Send<default_result_obj>("add_traditionalqos", Fields(rule));
        public default_result_obj iapi_set_qos_update(qos_obj rule) => Send<default_result_obj>("edit_traditionalqos", Fields(rule));
        public default_result_obj iapi_set_qos_delete(string mac) => Send<default_result_obj>("del_traditionalqos", Args("mac", mac));
        public default_result_obj iapi_set_qos_activation() => Send<default_result_obj>("enable_traditionalqos", Args("enable", true));
        public get_bandwidth_limiter_obj iapi_get_bandwidth_limiter() => Send<get_bandwidth_limiter_obj>("get_bandwidthlimiter");
        public default_result_obj iapi_set_bandwidth_limiter(bool enable) => Send<default_result_obj>("enable_bandwidthlimiter", Args("enable", enable));
        public default_result_obj iapi_set_bandwidth_limiter_add(add_bandwidth_limiter_obj rule) => Send<default_result_obj>("add_bandwidthlimiter", Fields(rule));
        public default_result_obj iapi_set_bandwidth_limiter_edit(edit_bandwidth_limiter_obj rule) => Send<default_result_obj>("edit_bandwidthlimiter", Fields(rule));
        public default_result_obj iapi_set_bandwidth_limiter_delete(string mac) => Send<default_result_obj>("del_bandwidthlimiter", Args("mac", mac));
        #endregion QoS

        #region Administration
        public get_opmode_object iapi_get_opmode_setting() => Send<get_opmode_object>("get_opmode");
        public default_result_obj iapi_set_opmode_setting(bool router) => Send<default_result_obj>("set_opmode", Args("router", router));
        public default_result_obj iapi_get_system_management_setting() => Send<default_result_obj>("get_system_management");
        /// <summary>Sets the account, password and device name, given as "acc=...$$pass=...$$name=...";
        /// only a "$$" before the next key splits, so a value may hold "$$".</summary>
        public default_result_obj iapi_set_system_management_setting(string sSetting)
        {
            Dictionary<string, object> args = new Dictionary<string, object>();
            foreach (string item in System.Text.RegularExpressions.Regex.Split(sSetting, @"\$\$(?=(?:pass|name)=)"))
            {
                int i = item.IndexOf('=');
                if (i > 0)
                {
                    args[item.Substring(0, i)] = item.Substring(i + 1);
                }
            }
            return Send<default_result_obj>("set_system_management", args);
        }
        public get_rebootschedule_object iapi_get_restore_default() => Send<get_rebootschedule_object>("get_rebootschedule");
        public default_result_obj iapi_set_restore_default_load_def() => Send<default_result_obj>("set_default");
        public default_result_obj iapi_set_restore_default_reboot() => Send<default_result_obj>("set_reboot");
        public default_result_obj iapi_set_schedule_reboot(get_rebootschedule_object schedule) => Send<default_result_obj>("set_rebootschedule", Fields(schedule));
        public default_result_obj iapi_restore_backup() => Send<default_result_obj>("get_config");
        public default_result_obj iapi_restore_restore(string sPath) => Send<default_result_obj>("set_config", Args("path", sPath));
        public get_syslog_object iapi_get_syslog_setting() => Send<get_syslog_object>("get_syslog");
        public default_result_obj iapi_set_syslog_setting(get_syslog_object syslog) => Send<default_result_obj>("set_syslog", Fields(syslog));

        /// <summary>The router's system log as text.</summary>
        public string cmd_get_syslog_result() => SendText("get_syslog_result", null);
        public default_result_obj iapi_firmware_upgrade_check_new(string sUpdatechoice) => Send<default_result_obj>("chk_ota", Args("choice", sUpdatechoice));
        public default_result_obj iapi_firmware_upgrade_upgrade_process(int sConfirm) => Send<default_result_obj>("upg_ota", Args("confirm", sConfirm));

        /// <summary>Uploads a firmware file to the router as the form's "file" part; the reply's text, or the failure's.</summary>
        public string iapi_firmware_upgrage_upload_local(string sFilepath)
        {
            byte[] data = System.IO.File.ReadAllBytes(sFilepath);
            return WebClient.WebRequestPostFileByte(s_Host + "?cmd=set_firmware&token=" + Uri.EscapeDataString(s_Token ?? ""), data, System.IO.Path.GetFileName(sFilepath));
        }
        #endregion Administration

        #region Network tools
        public get_survey_object iapi_set_networktools_wireless_tools(int band) => Send<get_survey_object>("get_survey", Args("band", band));

        /// <summary>The router's ping reply as text.</summary>
        public string iapi_set_networktools_ping(set_ping_obj ping) => SendText("set_ping", Fields(ping));

        public void iapi_set_networktools_trace_route_action(string ip, bool start, out int result, out int hop)
        {
            traceroute_status_obj r_obj = Send<traceroute_status_obj>("set_traceroute", new Dictionary<string, object> { { "ip", ip }, { "enable", start } });
            result = (int)r_obj.result;
            hop = r_obj.hop;
        }

        public void iapi_set_networktools_trace_route_action_status(out int result)
        {
            result = (int)Send<traceroute_status_obj>("get_traceroute_status").result;
        }

        public void iapi_get_networktools_trace_route_action_status(out int hop)
        {
            hop = Send<traceroute_status_obj>("get_traceroute_status").hop;
        }

        public default_result_obj iapi_set_networktools_stop_trace_action() => Send<default_result_obj>("set_traceroute", Args("enable", false));

        /// <summary>The router's trace route reply as text.</summary>
        public string iapi_get_networktools_trace_route() => SendText("get_traceroute", null);
        public get_nslookup_object iapi_set_networktools_nslookup(string host) => Send<get_nslookup_object>("get_nslookup", Args("host", host));
        public get_netstat_object iapi_set_networktools_netstat() => Send<get_netstat_object>("get_netstat");
        #endregion Network tools

        #region Request
        private static Dictionary<string, object> Args(string name, object value)
        {
            return new Dictionary<string, object> { { name, value } };
        }

        /// <summary>An object's JSON fields as command arguments, without the reply and command fields.</summary>
        private static Dictionary<string, object> Fields(object item)
        {
            Dictionary<string, object> fields = WebClient.JavaScriptDeserialize<Dictionary<string, object>>(WebClient.JavaScriptSerializer(item)) ?? new Dictionary<string, object>();
            fields.Remove("cmd");
            fields.Remove("token");
            fields.Remove("result");
            fields.Remove("countdown");
            return fields;
        }

        private string Request(string cmd, Dictionary<string, object> args)
        {
            Dictionary<string, object> request = new Dictionary<string, object> { { "cmd", cmd } };
            if (!string.IsNullOrEmpty(s_Token))
            {
                request["token"] = s_Token;
            }
            if (args != null)
            {
                foreach (KeyValuePair<string, object> item in args)
                {
                    request[item.Key] = item.Value;
                }
            }
            return WebClient.JavaScriptSerializer(request);
        }

        /// <summary>
        /// Posts the command and reads the reply as T. No router, no reply or one that does not
        /// parse gives API_ERROR; a successful reply's token becomes the session token.
        /// </summary>
        private T Send<T>(string cmd, Dictionary<string, object> args = null) where T : default_result_obj, new()
        {
            T r_obj = null;
            if (!string.IsNullOrEmpty(s_Host))
            {
                string s_response = WebClient.WebRequestPost(s_Host, Request(cmd, args), 30000);
                if (!WebClient.IsException && !string.IsNullOrEmpty(s_response))
                {
                    r_obj = WebClient.JavaScriptDeserialize<T>(s_response);
                }
            }
            if (r_obj == null)
            {
                r_obj = new T();
                r_obj.result = return_code.API_ERROR;
            }
            else if (r_obj.result == return_code.NO_ERROR && !string.IsNullOrEmpty(r_obj.token))
            {
                s_Token = r_obj.token;
            }
            return r_obj;
        }

        /// <summary>Posts the command and returns the reply's text (the failure's message when it fails, "" without a router).</summary>
        private string SendText(string cmd, Dictionary<string, object> args)
        {
            return string.IsNullOrEmpty(s_Host) ? "" : WebClient.WebRequestPost(s_Host, Request(cmd, args), 30000);
        }

        /// <summary>The password encrypted with the router's public key (the PEM text the CGI serves to GET), as 048 signs in.</summary>
        private string Encrypt_password(string s_password)
        {
            string publicKey = WebClient.WebRequestDownloadContent(s_Host, 10000) ?? "";
            publicKey = publicKey.Replace("-----BEGIN PUBLIC KEY-----", "").Replace("-----END PUBLIC KEY-----", "").Replace(" ", "").Replace("\r", "").Replace("\n", "");
            return string.IsNullOrEmpty(publicKey) ? "" : API_My_Device.RSAEncryptBase64.Encrypt(s_password, publicKey);
        }

        #endregion Request
    }
}
