/*
 * Discovers devices on the local network with SSDP and keeps them in a static device_list, shared
 * by all instances and keyed by serial number. ScanSSDP stops and discards earlier queries and
 * clears the list. It then starts one SSDP_Obj query per active, multicast-capable IPv4 adapter,
 * with FindDevice as the callback, and waits three seconds while replies arrive. FindDevice keeps
 * only replies whose Vendor header equals the expected value and whose IP header is a valid IPv4
 * address, adding or refreshing the entry under its serial number. After the wait, the scan writes
 * the models of available devices to the registry, stops the queries, merges saved entries back in
 * and saves the combined list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;

namespace API_My_Device
{
    public partial class GalreLio
    {
        // Saving PELRAVEL device list
        public class SSDP_Device
        {
            /// <summary>
            /// True for devices reported during the latest scan. Entries restored from the registry
            /// by LoadFromMyDevicePlace are set to false.
            /// </summary>
            public Boolean available { get; set; }
            public String vender { get; set; }
            public String mac { get; set; }
            public String sn { get; set; }
            public String model { get; set; }
            public String fw_ver { get; set; }
            public String pt_ver { get; set; }
            public String ip { get; set; }

            /// <summary>
            /// Not filled by discovery: set by a successful cmd_login or copied from the saved
            /// list.
            /// </summary>
            public String u { get; set; }
            public String p { get; set; }
            public String country { get; set; }
            public String httpport { get; set; }
            public String httpsport { get; set; }
        }

        /// <summary>
        /// Empty unless the constructor matched a device, and cmd_login persists credentials only
        /// when it is set.
        /// </summary>
        private string s_currentSN = "";
        /// <summary>
        /// Default address kept when the constructor finds no matching device, and s_Host is built
        /// from s_HostIP in the same form.
        /// </summary>
        String s_HostIP = "192.168.10.1";
        String s_Host = "http://192.168.10.1/cgi-bin/api.cgi";

        /// <summary>
        /// Empty until a login succeeds, and commands that need a token send nothing while it is
        /// empty.
        /// </summary>
        String s_Token = "";

        public string s_Http_port = "";
        public string s_Https_port = "";

        // username
        private String static_username = "";
        private String encrypt_password = "";


        /// <summary>
        /// Active discovery queries keyed by network adapter Id, kept so that the next scan can
        /// stop them.
        /// </summary>
        static Dictionary<String, SSDP_Obj> udp_client_list = new Dictionary<String, SSDP_Obj>();
        /// <summary>
        /// Static, so every instance sees the same devices. FindDevice and the scan's enumeration
        /// both lock on it.
        /// </summary>
        public static Dictionary<String, SSDP_Device> device_list = new Dictionary<String, SSDP_Device>();

        static String s_Root_Path = @"SOFTWARE\PELRAVEL\PELRAVEL Center";

        // Search SSDP Device
        public static void ScanSSDP(string s_Root_Path)
        {
            ixleRex.C_Log.Print("Searching...");

            // The adapter snapshot is taken before the try, outside its error handling.
            NetworkInterface[] arrNetworkInterface = NetworkInterface.GetAllNetworkInterfaces();

            try
            {
                ixleRex.C_Log.Print("Stop Query & Clean");

                // Queries left from the previous scan are stopped and dropped before the device
                // list is cleared.
                if (udp_client_list.Count > 0)
                {
                    for (int i = 0; i < udp_client_list.Count; i++)
                    {
                        udp_client_list.ElementAt(i).Value.stopQuery();
                    }
                    udp_client_list.Clear();
                }
                // Each scan starts from an empty list, and devices not heard from again return
                // only through LoadFromMyDevicePlace, marked unavailable.
                device_list.Clear();

                ixleRex.C_Log.Print("Start new query");

                for (int i = 0; i < arrNetworkInterface.Length; i++)
                {
                    ixleRex.C_Log.Print("Start new query(1)");
                    NetworkInterface adapter = arrNetworkInterface[i];
                    // Only adapters that are up, have IPv4 settings and support multicast get a
                    // query, since SSDP discovery is multicast-based.
                    if (adapter.OperationalStatus == OperationalStatus.Up &&
                        adapter.GetIPProperties().GetIPv4Properties() != null &&
                        adapter.SupportsMulticast == true)
                    {
                        SSDP_Obj ssdp_obj = new SSDP_Obj(adapter);
                        ssdp_obj.eventFindDevice = new EventHandler(FindDevice);
                        ssdp_obj.startQuery();
                        // Keyed by adapter Id, and the list was cleared above, so Ids from earlier
                        // scans cannot collide.
                        udp_client_list.Add(adapter.Id, ssdp_obj);
                    }
                }

                // The model list below reflects only replies handled during this three-second
                // wait.
                Thread.Sleep(3000);
                ixleRex.C_Log.Print("Start new query(2)");

                String s_devlist = "";
                // Locked so FindDevice cannot change the dictionary while it is enumerated.
                lock (device_list)
                foreach (var item in device_list)
                {
                    ixleRex.C_Log.Print("Start new query(3)");
                    // Builds a comma-separated list of models that skips unavailable entries. Two
                    // available devices with models "X1" and "X2" give "X1,X2", and none gives an
                    // empty string.
                    if (item.Value.available == true)
                    {
                        if (s_devlist.Length != 0)
                        {
                            s_devlist += "," + item.Value.model;
                        }
                        else
                        {
                            s_devlist = item.Value.model;
                        }
                    }
                }
                ixleRex.C_Log.Print("Start new query(4)");

                // Records the discovered models under the SDK component key.
                CS_CommonAPI.C_Registry.SetKeyValue(@"Component\SDK", "IsSupport_Router", s_devlist, Microsoft.Win32.RegistryValueKind.String);

                ixleRex.C_Log.Print("Stop all query");
                // The queries are stopped but kept in udp_client_list, and the next scan clears
                // them.
                for (int i = 0; i < udp_client_list.Count; i++)
                {
                    udp_client_list.ElementAt(i).Value.stopQuery();
                }

                // Load must run before save. It merges saved credentials and previously known
                // devices into the fresh list, and the save then writes the merged result back.
                LoadFromMyDevicePlace();
                SaveIntoMyDevicePlace();

                ixleRex.C_Log.Print("QueryDone");

            }
            catch (Exception ex)
            {
                Console.WriteLine("Search error: " + ex);
                ixleRex.C_Log.Print("Search error: " + ex);
            }
        }

        // Search Callback
        static void FindDevice(object sender, EventArgs e)
        {
            // The callback receives the parsed SsdpResponse as the sender, and a null sender is
            // ignored.
            SsdpResponse message = null;
            if (sender == null)
            {
                return;
            }
            message = (SsdpResponse)sender;

            // push to list
            if (message.Headers != null && message.Headers.Count > 0)
            {
                Boolean b_vendor_match = false;

                String s_Vendor = "";
                String s_MAC = "";
                String s_SN = "";
                String s_Model = "";
                String s_FV = "";
                String s_PT = "";
                String s_IP = "";
                String s_Country = "";
                String s_HttpPort = "";
                String s_HttpsPort = "";

                // Header keys are compared exactly and case-sensitively, and if a key repeats, the
                // last value wins.
                for (int i = 0; i < message.Headers.Count; i++)
                {
                    if (message.Headers.ElementAt(i).Key == "Vendor")
                    {
                        // Only this exact Vendor value marks the reply as a known device. Any
                        // other reply is read but never stored.
                        if (message.Headers.ElementAt(i).Value == "PELRAVEL")
                        {
                            s_Vendor = message.Headers.ElementAt(i).Value;
                            b_vendor_match = true;
                        }
                    }

                    if (message.Headers.ElementAt(i).Key == "MAC")
                    {
                        s_MAC = message.Headers.ElementAt(i).Value;
                    }

                    if (message.Headers.ElementAt(i).Key == "SerialNumber")
                    {
                        s_SN = message.Headers.ElementAt(i).Value;
                    }

                    if (message.Headers.ElementAt(i).Key == "Model")
                    {
                        s_Model = message.Headers.ElementAt(i).Value;
                    }

                    if (message.Headers.ElementAt(i).Key == "FirmwareVersion")
                    {
                        s_FV = message.Headers.ElementAt(i).Value;
                    }

                    if (message.Headers.ElementAt(i).Key == "ProtocolVersion")
                    {
                        s_PT = message.Headers.ElementAt(i).Value;
                    }

                    if (message.Headers.ElementAt(i).Key == "IP")
                    {
                        s_IP = message.Headers.ElementAt(i).Value;
                    }

                    if (message.Headers.ElementAt(i).Key == "Country")
                    {
                        s_Country = message.Headers.ElementAt(i).Value;
                    }

                    if (message.Headers.ElementAt(i).Key == "HttpPort")
                    {
                        s_HttpPort = message.Headers.ElementAt(i).Value;
                    }

                    if (message.Headers.ElementAt(i).Key == "HttpsPort")
                    {
                        s_HttpsPort = message.Headers.ElementAt(i).Value;
                    }
                }

                if (b_vendor_match == true)
                {
                    // Uses the same IPv4 pattern as the constructor, so every stored ip can later
                    // be used to build s_Host.
                    if (!String.IsNullOrEmpty(s_IP) && Regex.IsMatch(s_IP, @"^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$"))
                    {
                        // Locking the dictionary keeps additions from overlapping with the scan's
                        // enumeration.
                        lock (device_list)
                        if (!device_list.ContainsKey(s_SN))
                        {
                            SSDP_Device device = new SSDP_Device();
                            device.available = true;
                            device.vender = s_Vendor;
                            device.mac = s_MAC;
                            device.sn = s_SN;
                            device.model = s_Model;
                            device.fw_ver = s_FV;
                            device.pt_ver = s_PT;
                            device.ip = s_IP;
                            device.country = s_Country;
                            device.httpport = s_HttpPort;
                            device.httpsport = s_HttpsPort;

                            device_list.Add(s_SN, device);

                        }
                        else
                        {
                            // Existing entries are updated in place, which keeps their u and p
                            // values and refreshes only the discovery data and availability.
                            device_list[s_SN].available = true;
                            device_list[s_SN].vender = s_Vendor;
                            device_list[s_SN].mac = s_MAC;
                            device_list[s_SN].model = s_Model;
                            device_list[s_SN].fw_ver = s_FV;
                            device_list[s_SN].pt_ver = s_PT;
                            device_list[s_SN].ip = s_IP;
                            device_list[s_SN].country = s_Country;
                            device_list[s_SN].httpport = s_HttpPort;
                            device_list[s_SN].httpsport = s_HttpsPort;
                        }
                    }
                }
            }
        }


    }
}
