/*
 * Holds the session side of the device client: result codes, a constructor that binds an instance
 * to a discovered device by serial number, login with a fresh or stored encrypted password, a
 * status query, and persistence of the shared device list. A successful login saves the returned
 * token for later commands and caches the username and RSA-encrypted password on the instance.
 * cmd_login also copies them into the device_list entry for the current serial number. That list
 * is serialized to JSON, encrypted with s_DeviceList_Key and kept in the registry, so saved
 * entries can be merged back after a scan or reloaded wholesale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using WebClient = GalreLio.WebClient;
using StringEncryptDecrypt = ALRODEX_Manager.StringEncryptDecrypt;

namespace API_My_Device
{
    public partial class GalreLio
    {
        /// <summary>
        /// API_ERROR is the value each command presets and returns when it sends nothing or gets no
        /// usable response. The other values arrive in the result field of deserialized replies.
        /// </summary>
        public enum return_code : int
        {
            API_HOST_NOT_FOUND = 241,
            API_ERROR = 255,
            SUCCESS = 0,
            MALFORMED_REQUEST = 1,
            TOKEN_INVALID = 2,
            TOKEN_EXPIRED = 3,
            UNKNOWN = 15,

            // = extend =
            EXTEND_UNKNOWN = 64,
            EXTEND_DEVICE_EXIST = 65,
            EXTEND_DEVICE_NO_EXIST = 66,
            EXTEND_IP_EXIST = 67,
            EXTEND_IP_NO_EXIST = 68,
        }

        /// <summary>
        /// Set only by a successful cmd_login_auto, while a manual cmd_login leaves it unchanged.
        /// </summary>
        public bool bAutoLogin = false;
        /// <summary>
        /// Assigned only inside the success branches of the commands.
        /// </summary>
        public return_code s_result;

        // Key for the stored device list
        static String s_DeviceList_Key = "<DEVICE_LIST_KEY>";

        /// <summary>
        /// The instance targets a device only when the serial number is already in device_list,
        /// filled by ScanSSDP or UpdateFromMyDevicePlace, and the entry's ip passes the IPv4 check.
        /// Otherwise s_Host keeps its default and no login is tried. A matched device gets one
        /// auto-login attempt, and if that fails s_Token stays empty until cmd_login succeeds.
        /// </summary>
        public GalreLio(String _sSN)
        {
            // load from device_list if SN is matched
            if (!String.IsNullOrEmpty(_sSN))
            {
                if (device_list.ContainsKey(_sSN) && Regex.IsMatch(device_list[_sSN].ip, @"^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$"))
                {
                    s_currentSN = _sSN;
                    s_HostIP = device_list[_sSN].ip;
                    // Every command posts to this single CGI endpoint on the device's address.
                    s_Host = "http://" + s_HostIP + "/cgi-bin/api.cgi";
                    if (device_list.Count >0 && device_list.ContainsKey(s_currentSN))
                    {
                        // Loads the stored username and already-encrypted password, so
                        // cmd_login_auto can log in without the plain password.
                        static_username = device_list[s_currentSN].u;
                        encrypt_password = device_list[s_currentSN].p;
                    }
                    // try auto login once
                    cmd_login_auto();

                }
            }
        }

        /// <summary>
        /// Resends the cached encrypted password as it is, with no key download. If either cached
        /// value is empty, no request is made and API_ERROR is returned.
        /// </summary>
        public default_result_obj cmd_login_auto()
        {
            default_result_obj retval = new default_result_obj(return_code.API_ERROR);

            String s_input_json = "";

            if(!String.IsNullOrEmpty(static_username) && !String.IsNullOrEmpty(encrypt_password))
            {
                
                s_input_json += "{";
                s_input_json += "\"cmd\":\"login\",";
                s_input_json += "\"username\":\"" + static_username + "\",";
                s_input_json += "\"password\":\"" + encrypt_password + "\"";
                s_input_json += "}";

                String s_response = WebClient.WebRequestPost(s_Host, s_input_json, 30000);
                if (!String.IsNullOrEmpty(s_response) && WebClient.IsException == false)
                {
                    retval = WebClient.JavaScriptDeserialize<default_result_obj>(s_response);

                    if (retval.result == return_code.SUCCESS)
                    {
                        // Save token
                        s_Token = retval.token;
                        s_result = retval.result;
                        bAutoLogin = true;
                    }
                }
            }
            
            return retval;
        }


        // =====
        public default_result_obj cmd_login(String s_user="", String s_password="")
        {
            default_result_obj retval = new default_result_obj(return_code.API_ERROR);

            String s_input_json = "";

            // An empty user or password skips the request and returns API_ERROR.
            if (!String.IsNullOrEmpty(s_user) && !String.IsNullOrEmpty(s_password))
            {
                // Calculate RSA
                String s_encrypt_password = Encrypt_password(s_password);

                // The password was encrypted by Encrypt_password, which downloads the public key
                // from s_Host on every login with a 10-second timeout.
                s_input_json += "{";
                s_input_json += "\"cmd\":\"login\",";
                s_input_json += "\"username\":\"" + s_user + "\",";
                s_input_json += "\"password\":\"" + s_encrypt_password + "\"";
                s_input_json += "}";

                ixleRex.C_Log.Print("Request [login]");
                String s_response = WebClient.WebRequestPost(s_Host, s_input_json, 30000);
                if (!String.IsNullOrEmpty(s_response) && WebClient.IsException == false)
                {
                    retval = WebClient.JavaScriptDeserialize<default_result_obj>(s_response);

                    if (retval.result == return_code.SUCCESS)
                    {
                        // Save token
                        s_Token = retval.token;
                        s_result = retval.result;

                        // The encrypted form, not the plain password, is cached, and this is what
                        // cmd_login_auto later resends.
                        static_username = s_user;
                        encrypt_password = s_encrypt_password;

                        // s_currentSN is set only when the constructor matched a device. For an
                        // unmatched instance the credentials stay in memory and nothing is written
                        // to the registry.
                        if (device_list.ContainsKey(s_currentSN))
                        {
                            device_list[s_currentSN].u = static_username;
                            device_list[s_currentSN].p = encrypt_password;
                            SaveIntoMyDevicePlace();
                        }
                    }
                }
                ixleRex.C_Log.Print("Response [login]");
            }
            
            return retval;
        }

        // get_sn_chk
        public status_result_obj cmd_get_sn_chk()
        {
            // Sends the get_status command and reads the reply as a status_result_obj, which adds
            // sn and chk to result and token.
            status_result_obj retval = new status_result_obj(return_code.API_ERROR);

            String s_response = "";
            if (!String.IsNullOrEmpty(s_Token))
            {
                String s_input_json = "";
                s_input_json += "{";
                s_input_json += "\"cmd\":\"get_status\",";
                s_input_json += "\"token\":\"" + s_Token + "\"";
                s_input_json += "}";

                ixleRex.C_Log.Print("Request [get_sn_chk]");
                s_response = WebClient.WebRequestPost(s_Host, s_input_json, 30000);
                if (!String.IsNullOrEmpty(s_response) && WebClient.IsException == false)
                {
                    retval = WebClient.JavaScriptDeserialize<status_result_obj>(s_response);

                    if (retval.result == return_code.SUCCESS)
                    {
                        // Save token
                        s_Token = retval.token;
                        s_result = retval.result;
                    }
                }
            }
            
            return retval;
        }



        // Save and Load from local site
        private static void SaveIntoMyDevicePlace()
        {
            // The numbered log markers show how far the save got before any exception.
            ixleRex.C_Log.Print("SaveIntoMyDevicePlace(1)");
            // Nothing is written when the root path is empty or the list is null.
            if (!String.IsNullOrEmpty(s_Root_Path) && device_list != null)
            {
                try
                {
                    ixleRex.C_Log.Print("SaveIntoMyDevicePlace(2)");
                    // This local s_result shadows the instance field of the same name. It holds
                    // the encrypted JSON text of the whole device list, not a return code.
                    String s_result = StringEncryptDecrypt.Encrypt(WebClient.JavaScriptSerializer(device_list), s_DeviceList_Key);
                    ixleRex.C_Log.Print("SaveIntoMyDevicePlace(3)");
                    // Writes to a fixed path in the 32-bit view of HKLM, which is the same
                    // location LoadFromMyDevicePlace reads while s_Root_Path keeps its default
                    // value.
                    JalroTo.C_Registry.RegistryWriteValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\PELRAVEL Center\Component\My Device\", "device_list", s_result, RegistryView.Registry32);

                }
                catch (Exception ex)
                {
                    // Any failure in serializing, encrypting or writing is logged and swallowed,
                    // so callers cannot tell whether the save succeeded.
                    Console.WriteLine(ex.Message);
                    ixleRex.C_Log.Print("SaveMyDevice EX:" + ex.ToString());
                }
            }
        }

        private static void LoadFromMyDevicePlace()
        {
            // Merges the saved list into the list just built by a scan, rather than replacing it.
            ixleRex.C_Log.Print("Load from MyDevice");
            if (!String.IsNullOrEmpty(s_Root_Path))
            {
                try
                {
                    Object obj_return_value = RegistryReadValue(RegistryHive.LocalMachine, s_Root_Path + @"\Component\My Device\", "device_list", RegistryView.Registry32);

                    if (obj_return_value != null)
                    {
                        // expected to be json string if it is value 
                        Dictionary<String, SSDP_Device> tmp_device_list = WebClient.JavaScriptDeserialize<Dictionary<String, SSDP_Device>>(StringEncryptDecrypt.Decrypt((String)obj_return_value, s_DeviceList_Key));

                        // First pass: each device found in the current scan that also has a saved
                        // entry gets the saved u and p copied onto it, keeping its freshly
                        // discovered ip, model and availability.
                        for (int i=0; i<device_list.Count; i++)
                        {
                            if (tmp_device_list.ContainsKey(device_list.ElementAt(i).Key))
                            {
                                device_list.ElementAt(i).Value.u = tmp_device_list[device_list.ElementAt(i).Key].u;
                                device_list.ElementAt(i).Value.p = tmp_device_list[device_list.ElementAt(i).Key].p;
                            }
                        }
                        
                        // restore the devices not found in this search as unavailable
                        ixleRex.C_Log.Print("restore");
                        // Second pass: saved devices not seen in this scan are added back and
                        // marked unavailable. For example, if the scan finds A and the registry
                        // holds A and B, A keeps its new ip and gains the saved u and p, while B
                        // is added with available=false.
                        for (int i = 0; i<tmp_device_list.Count; i++)
                        {
                            if(!device_list.ContainsKey(tmp_device_list.ElementAt(i).Key))
                            {
                                device_list.Add(tmp_device_list.ElementAt(i).Key, tmp_device_list.ElementAt(i).Value);
                                device_list[tmp_device_list.ElementAt(i).Key].available = false;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception during decryption, parsing or merging is logged and swallowed,
                    // and entries already merged stay in device_list.
                    ixleRex.C_Log.Print("LoadformMyDevice EX: "+ex.ToString());
                }
            }
        }

        //Combine List from Router Connected
        public static void UpdateFromMyDevicePlace()
        {
            // Unlike the load after a scan, this replaces device_list entirely with the saved
            // list, including each entry's saved available flag, without scanning. A null parse
            // result leaves the current list untouched.
            if (!String.IsNullOrEmpty(s_Root_Path))
            {
                try
                {
                    Object obj_return_value = RegistryReadValue(RegistryHive.LocalMachine, s_Root_Path + @"\Component\My Device\", "device_list", RegistryView.Registry32);

                    if (obj_return_value != null)
                    {
                        // expected to be json string if it is value 
                        Dictionary<String, SSDP_Device> tmp_device_list = WebClient.JavaScriptDeserialize<Dictionary<String, SSDP_Device>>(StringEncryptDecrypt.Decrypt((String)obj_return_value, s_DeviceList_Key));
                        
                        if (tmp_device_list != null)
                        {
                            // Because device_list is static, every instance sees the new
                            // dictionary, while references taken earlier still point to the old
                            // one.
                            device_list = tmp_device_list;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ixleRex.C_Log.Print("UpdateMyDevice EX:"+ex.ToString());
                }
            }
        }

    }
}
