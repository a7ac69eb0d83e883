using System.Collections.Generic;
using static GalreLio.GalreLio;

namespace GalreLio
{
    /// <summary>Reply of get_devicestatus: the router's own name, addresses and radios.</summary>
    public class get_devicestatus : default_result_obj
    {
        public get_devicestatus() { }
        public get_devicestatus(return_code _result) { result = _result; }

        public string name { get; set; }
        public string mac { get; set; }
        public string ipv4 { get; set; }
        public string ipv6 { get; set; }
        public List<devicestatus_wifi_obj> wifi { get; set; }
        public List<int> channel_array { get; set; }
    }

    public class devicestatus_wifi_obj
    {
        public string ssid { get; set; }
        public bool isauto { get; set; }
    }

    /// <summary>Reply of get_netstatus: the WAN link, IPv4 first, then IPv6.</summary>
    public class get_netStatus : default_result_obj
    {
        public get_netStatus() { }
        public get_netStatus(return_code _result) { result = _result; }

        public List<netstatus_data> net { get; set; }
    }

    public class netstatus_data
    {
        public int type { get; set; }
        public bool cable { get; set; }
        public bool internet { get; set; }
        public string mac { get; set; }
        public string ip { get; set; }
        public string mask { get; set; }
        public int prefix { get; set; }
        public string gateway { get; set; }
        public string dns1 { get; set; }
        public string dns2 { get; set; }
    }

    /// <summary>Reply of get_survey: the wireless networks the router hears on one band.</summary>
    public class get_survey_object : default_result_obj
    {
        public get_survey_object() { }
        public get_survey_object(return_code _result) { result = _result; }

        public List<survey_obj> survey_result { get; set; }
    }

    public class survey_obj
    {
        public string essid { get; set; }
        public string channel { get; set; }
        public string width { get; set; }
        public string strength { get; set; }
    }

    /// <summary>The netstat listing of get_netstat's reply.</summary>
    public class netstat_obj
    {
    }

    /// <summary>Reply of the trace route commands: how many hops are done.</summary>
    public class traceroute_status_obj : default_result_obj
    {
        public int hop { get; set; }
    }

    /// <summary>A client's new name, address and block state, from the dashboard's edit pop-up.</summary>
    public class StatusScanInfo_EditData
    {
        public string name { get; set; }
        public string mac { get; set; }
        public string ip { get; set; }
        public bool autoip { get; set; }
        public bool block { get; set; }
    }
}
