/*
 * Reads and writes registry values through 64-bit views of HKLM, HKCU and HKEY_USERS, which are
 * opened once when the class is first used. HKLM_GetKeyTree fills the shared _Registry list with
 * the subkeys whose names match a known monitor, and Class_Watcher later builds one registry
 * watcher per entry. HKC_GetKeyTree picks a user-account subkey of HKEY_USERS. The typed getters
 * return an empty string or -1 when a key or value is missing or has the wrong kind. The setters
 * create the key path when it does not exist.
 */
using System;
using System.Collections.Generic;
using System.Management;
using Microsoft.Win32;


namespace API_HDR
{
    class Class_Registry
    {
        // 主要資料
        public static  List<string> _Registry = new List<string>();

        /// <summary>
        /// Registry64 makes even a 32-bit process see the native 64-bit registry on a 64-bit
        /// Windows, not the WOW6432Node redirected view.
        /// </summary>
        private static RegistryKey Registry_Base_LM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

        private static RegistryKey Registry_Base_CU = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);

        private static RegistryKey Registry_Base_U = RegistryKey.OpenBaseKey(RegistryHive.Users, RegistryView.Registry64);

        public static string HKC_Auto = string.Empty;

        /// <summary>
        /// Clears _Registry, opens KeyPath under HKLM, and keeps each subkey name that contains the
        /// MonitorID of any entry in Class_variable._DisplayInfo. That list must be assigned first,
        /// or FindAll is called on null. The match is a substring test, so one subkey is added once
        /// even if several monitors match it. The result goes only into _Registry, and the return
        /// value is always empty.
        /// </summary>
        public static string HKLM_GetKeyTree(string KeyPath)
        {
            // Clearing first means that a failed or missing KeyPath leaves the list empty, not
            // stale. As a result, a later UseHDR watcher start creates no watchers.
            _Registry.Clear();

            using (RegistryKey UserKey = Registry_Base_LM.OpenSubKey(KeyPath))
            {
                if (UserKey != null)
                {
                    String[] MonitorList = UserKey.GetSubKeyNames();

                    foreach (string Key in MonitorList)
                    {
                        var searchlist = Class_variable._DisplayInfo.FindAll(x => Key.Contains(x.MonitorID));

                        if ((searchlist != null) && (searchlist.Count != 0))
                        {
                            _Registry.Add(Key);
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// KeyPath is not used. The method scans the top-level subkeys of HKEY_USERS in enumeration
        /// order and returns the first name that starts with S-1-5-21-, the security identifier
        /// prefix of user accounts. The numbered Print calls log how far the scan got.
        /// </summary>
        public static string HKC_GetKeyTree(string KeyPath)
        {
            C_Log.Print("GetKey(1)");

            using (RegistryKey UserKey = Registry_Base_U)
            {
                C_Log.Print("GetKey(2)");

                if (UserKey != null)
                {
                    C_Log.Print("GetKey(3)");

                    String[] MonitorList = UserKey.GetSubKeyNames();
                    foreach (string Key in MonitorList)
                    {
                        C_Log.Print("GetKey(4)");

                        // Each user has a sibling subkey named SID_Classes, which also starts with
                        // the prefix. The Contains test skips it so that only the bare SID is
                        // returned.
                        if (Key.StartsWith("S-1-5-21-") && !Key.Contains("Classes"))
                        {
                            C_Log.Print("GetKey(5)");
                            return Key;
                        }
                    }
                }

                C_Log.Print("GetKey(6)");
            }

            C_Log.Print("GetKey(7)");
            // Reached when no user SID is loaded in HKEY_USERS. Callers get an empty string rather
            // than null.
            return string.Empty;
        }

        //讀取共用
        public static string HKLM_GetKeyValue(string KeyPath, string KeyName)
        {
            // The four string and int getters share one pattern. A missing key, a missing value,
            // or a value of another kind yields the fallback rather than an exception.
            using (RegistryKey proceesKey = Registry_Base_LM.OpenSubKey(KeyPath))
            {
                if (proceesKey != null)
                {
                    Object key_value = proceesKey.GetValue(KeyName);
                    // Only RegistryValueKind.String is accepted. ExpandString and MultiString
                    // values therefore also return empty, even though they hold text.
                    if ((key_value != null) && proceesKey.GetValueKind(KeyName).Equals(RegistryValueKind.String))
                    {
                        // The text is cut at the first NUL character, so a stored "abc\0xyz" is
                        // returned as "abc".
                        if (key_value.ToString().IndexOf('\0') > -1)
                            return key_value.ToString().Remove(key_value.ToString().IndexOf('\0'));
                        else
                            return key_value.ToString();
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Accepts only DWord values and converts them through their decimal text. Because -1 is
        /// also the fallback, a stored DWord of -1 cannot be told apart from a missing value.
        /// </summary>
        public static int HKLM_GetKeyIntValue(string KeyPath, string KeyName)
        {
            using (RegistryKey proceesKey = Registry_Base_LM.OpenSubKey(KeyPath))
            {
                if (proceesKey != null)
                {
                    Object key_value = proceesKey.GetValue(KeyName);
                    if ((key_value != null) && proceesKey.GetValueKind(KeyName).Equals(RegistryValueKind.DWord))
                    {
                        if (key_value.ToString().IndexOf('\0') > -1)
                            return Convert.ToInt32(key_value.ToString().Remove(key_value.ToString().IndexOf('\0')));
                        else
                            return Convert.ToInt32(key_value.ToString());
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Same as HKLM_GetKeyValue, but KeyPath is relative to HKEY_USERS, so it must start with a
        /// SID subkey name.
        /// </summary>
        public static string HKU_GetKeyValue(string KeyPath, string KeyName)
        {
            using (RegistryKey proceesKey = Registry_Base_U.OpenSubKey(KeyPath))
            {
                if (proceesKey != null)
                {
                    Object key_value = proceesKey.GetValue(KeyName);
                    if ((key_value != null) && proceesKey.GetValueKind(KeyName).Equals(RegistryValueKind.String))
                    {
                        if (key_value.ToString().IndexOf('\0') > -1)
                            return key_value.ToString().Remove(key_value.ToString().IndexOf('\0'));
                        else
                            return key_value.ToString();
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// DWord reader for HKEY_USERS, with the same -1 fallback as HKLM_GetKeyIntValue.
        /// </summary>
        public static int HKU_GetKeyIntValue(string KeyPath, string KeyName)
        {
            using (RegistryKey proceesKey = Registry_Base_U.OpenSubKey(KeyPath))
            {
                if (proceesKey != null)
                {
                    Object key_value = proceesKey.GetValue(KeyName);
                    if ((key_value != null) && proceesKey.GetValueKind(KeyName).Equals(RegistryValueKind.DWord))
                    {
                        
                        if (key_value.ToString().IndexOf('\0') > -1)
                            return Convert.ToInt32(key_value.ToString().Remove(key_value.ToString().IndexOf('\0')));
                        else
                            return Convert.ToInt32(key_value.ToString());
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// DWord reader for the current user's hive. It returns -1 when the value is missing or is
        /// not a DWord.
        /// </summary>
        public static int HKCU_GetKeyIntValue(string KeyPath, string KeyName)
        {
            using (RegistryKey proceesKey = Registry_Base_CU.OpenSubKey(KeyPath))
            {
                if (proceesKey != null)
                {
                    Object key_value = proceesKey.GetValue(KeyName);
                    if ((key_value != null) && proceesKey.GetValueKind(KeyName).Equals(RegistryValueKind.DWord))
                    {

                        if (key_value.ToString().IndexOf('\0') > -1)
                            return Convert.ToInt32(key_value.ToString().Remove(key_value.ToString().IndexOf('\0')));
                        else
                            return Convert.ToInt32(key_value.ToString());
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// String reader for the current user's hive, truncated at the first NUL like the HKLM
        /// version.
        /// </summary>
        public static string HKCU_GetKeyValue(string KeyPath, string KeyName)
        {
            using (RegistryKey proceesKey = Registry_Base_CU.OpenSubKey(KeyPath))
            {
                if (proceesKey != null)
                {
                    Object key_value = proceesKey.GetValue(KeyName);
                    if ((key_value != null) && proceesKey.GetValueKind(KeyName).Equals(RegistryValueKind.String))
                    {
                        if (key_value.ToString().IndexOf('\0') > -1)
                            return key_value.ToString().Remove(key_value.ToString().IndexOf('\0'));
                        else
                            return key_value.ToString();
                    }
                }
            }

            return string.Empty;
        }

        //寫入共用
        public static bool HKCU_SetKeyValue(string KeyPath, string KeyName, Object KeyValue, RegistryValueKind Kind)
        {
            // The key is opened writable first, so an existing key is reused. Only when it is
            // absent does CreateSubKey build the whole path, including any missing parent keys.
            // Flush forces the change to disk before returning. Permission errors are not caught
            // here and reach the caller.
            using (RegistryKey proceesKey = Registry_Base_CU.OpenSubKey(KeyPath, true))
            {
                if (proceesKey != null)
                {
                    proceesKey.SetValue(KeyName, KeyValue, Kind);
                    proceesKey.Flush();
                    return true;
                }
            }

            using (RegistryKey newKey = Registry_Base_CU.CreateSubKey(KeyPath))
            {
                if (newKey != null)
                {
                    newKey.SetValue(KeyName, KeyValue, Kind);
                    newKey.Flush();
                    return true;
                }
            }
            
            // False only when CreateSubKey returned null. Every other failure surfaces as an
            // exception.
            return false;
        }

        /// <summary>
        /// Same open-or-create sequence on HKLM. Writing there normally needs administrator rights,
        /// and a denied access throws rather than returning false.
        /// </summary>
        public static bool HKLM_SetKeyValue(string KeyPath, string KeyName, Object KeyValue, RegistryValueKind Kind)
        {
            using (RegistryKey proceesKey = Registry_Base_LM.OpenSubKey(KeyPath, true))
            {
                if (proceesKey != null)
                {
                    proceesKey.SetValue(KeyName, KeyValue, Kind);
                    proceesKey.Flush();
                    return true;
                }
            }

            using (RegistryKey newKey = Registry_Base_LM.CreateSubKey(KeyPath))
            {
                if (newKey != null)
                {
                    newKey.SetValue(KeyName, KeyValue, Kind);
                    newKey.Flush();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same open-or-create sequence on HKEY_USERS, with KeyPath starting at a user SID subkey.
        /// </summary>
        public static bool HKU_SetKeyValue(string KeyPath, string KeyName, Object KeyValue, RegistryValueKind Kind)
        {
            using (RegistryKey proceesKey = Registry_Base_U.OpenSubKey(KeyPath, true))
            {
                if (proceesKey != null)
                {
                    proceesKey.SetValue(KeyName, KeyValue, Kind);
                    proceesKey.Flush();
                    return true;
                }
            }

            using (RegistryKey newKey = Registry_Base_U.CreateSubKey(KeyPath))
            {
                if (newKey != null)
                {
                    newKey.SetValue(KeyName, KeyValue, Kind);
                    newKey.Flush();
                    return true;
                }
            }

            return false;
        }
    }
}
