/*
 * Static helpers for reading, writing and deleting values under HKEY_LOCAL_MACHINE, through a
 * single base key opened from the 64-bit view unless SetBase changes it. Most methods prepend a
 * fixed component root under Wow6432Node to the caller's relative path. The Extern methods take a
 * full path from the base key, and the methods with a RegistryKey parameter work under a root the
 * caller supplies. The readers never report a missing key or a wrong value kind as an error:
 * strings come back as "", integers as -1, binary data as an empty array and name lists as empty
 * arrays. The setters first try to open the key for writing and create it when it is missing.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace JalroTo
{
    public static class C_Registry
    {
        /// <summary>
        /// Shared base key for every method except the RegistryKey overloads and
        /// RegistryWriteValue, which open their own roots.
        /// </summary>
        private static RegistryKey Registry_Base = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

        /// <summary>
        /// Replaces the shared base with the same hive in another view. All later calls that use
        /// Registry_Base are affected, including calls from other threads.
        /// </summary>
        public static void SetBase(RegistryView Base)
        {
            Registry_Base = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Base);
        }
        /// <summary>
        /// OpenSubKey returns null for a missing key, so the result is false rather than an
        /// exception. Only the key is tested; no value is checked.
        /// </summary>
        public static bool IsKeyExist(string KeyPath)
        {
            using (RegistryKey myKey = Registry_Base.OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\" + KeyPath))
            {
                if (myKey != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates SubKeyPath under an existing key. If the parent key is missing it returns false
        /// and creates nothing, unlike SetKeyValue, which creates its own path.
        /// </summary>
        public static bool CreateSubKey(string KeyPath, string SubKeyPath)
        {
            using (RegistryKey regkey = Registry_Base.OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\" + KeyPath, true))
            {
                if (regkey != null)
                {
                    if (regkey.CreateSubKey(SubKeyPath) != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a value only when it is stored as String. An ExpandString, MultiString or
        /// numeric value reads as "", the same as a missing value.
        /// </summary>
        public static string GetKeyValue(string KeyPath, string KeyName)
        {
            using (RegistryKey Registry_key = Registry_Base.OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\" + KeyPath))
            {
                if (Registry_key != null)
                {
                    object key_value = Registry_key.GetValue(KeyName);
                    if (key_value != null)
                    {
                        RegistryValueKind kind = Registry_key.GetValueKind(KeyName);
                        if (kind.Equals(RegistryValueKind.String))
                        {
                            // Cuts the text at the first NUL character. For example, "abc\0xyz"
                            // comes back as "abc".
                            if (key_value.ToString().IndexOf('\0') > -1)
                            {
                                string key_value1 = key_value.ToString().Remove(key_value.ToString().IndexOf('\0'));
                                return key_value1;
                            }
                            else
                            {
                                return key_value.ToString();
                            }
                        }
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Reads a DWORD by turning the boxed int into decimal text and parsing it back, so a
        /// stored 42 goes "42" → 42. The result is -1 when the key or value is missing or of
        /// another kind, and a DWORD holding 0xFFFFFFFF also reads as -1, so that result alone does
        /// not show the value is missing.
        /// </summary>
        public static int GetKeyIntValue(string KeyPath, string KeyName)
        {
            using (RegistryKey Registry_key = Registry_Base.OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\" + KeyPath))
            {
                if (Registry_key != null)
                {
                    object key_value = Registry_key.GetValue(KeyName);
                    if (key_value != null)
                    {
                        RegistryValueKind kind = Registry_key.GetValueKind(KeyName);
                        if (kind.Equals(RegistryValueKind.DWord))
                        {
                            if (key_value.ToString().IndexOf('\0') > -1)
                            {
                                string key_value1 = key_value.ToString().Remove(key_value.ToString().IndexOf('\0'));
                                return Convert.ToInt32(key_value1);
                            }
                            else
                            {
                                return Convert.ToInt32(key_value.ToString());
                            }
                        }
                    }
                }
                return -1;
            }
        }
        /// <summary>
        /// Returns the bytes only for a Binary value. Any other kind, or a missing key or value,
        /// gives an empty array.
        /// </summary>
        public static byte[] GetKeyBinraryValue(string KeyPath, string KeyName)
        {
            using (RegistryKey Registry_key = Registry_Base.OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\" + KeyPath))
            {
                if (Registry_key != null)
                {
                    object key_value = Registry_key.GetValue(KeyName);
                    if (key_value != null)
                    {
                        RegistryValueKind kind = Registry_key.GetValueKind(KeyName);
                        if (kind.Equals(RegistryValueKind.Binary))
                        {
                            byte[] outvalue = (byte[])key_value;
                            return outvalue;
                        }
                    }
                }
                return new byte[0];
            }
        }

        /// <summary>
        /// Same String rules and NUL truncation as GetKeyValue, but the path is taken as given from
        /// the base key, with no component prefix.
        /// </summary>
        public static string GetExternKeyValue(string ExternKeyPath, string KeyName)
        {
            using (RegistryKey Registry_key = Registry_Base.OpenSubKey(ExternKeyPath))
            {
                if (Registry_key != null)
                {
                    object key_value = Registry_key.GetValue(KeyName);
                    if (key_value != null)
                    {
                        RegistryValueKind kind = Registry_key.GetValueKind(KeyName);
                        if (kind.Equals(RegistryValueKind.String))
                        {
                            if (key_value.ToString().IndexOf('\0') > -1)
                            {
                                string key_value1 = key_value.ToString().Remove(key_value.ToString().IndexOf('\0'));
                                return key_value1;
                            }
                            else
                            {
                                return key_value.ToString();
                            }
                        }
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Same DWORD parsing and -1 result as GetKeyIntValue, with a full path from the base key.
        /// </summary>
        public static int GetExternKeyIntValue(string ExternKeyPath, string KeyName)
        {
            using (RegistryKey Registry_key = Registry_Base.OpenSubKey(ExternKeyPath))
            {
                if (Registry_key != null)
                {
                    object key_value = Registry_key.GetValue(KeyName);
                    if (key_value != null)
                    {
                        RegistryValueKind kind = Registry_key.GetValueKind(KeyName);
                        if (kind.Equals(RegistryValueKind.DWord))
                        {
                            if (key_value.ToString().IndexOf('\0') > -1)
                            {
                                string key_value1 = key_value.ToString().Remove(key_value.ToString().IndexOf('\0'));
                                return Convert.ToInt32(key_value1);
                            }
                            else
                            {
                                return Convert.ToInt32(key_value.ToString());
                            }
                        }
                    }
                }
                return -1;
            }
        }
        /// <summary>
        /// Writes a value at a full path, creating the key path if needed. It returns false only
        /// when CreateSubKey yields null. Exceptions from opening, creating or SetValue, such as a
        /// refused write, are not caught here.
        /// </summary>
        public static bool SetExternKeyValue(string ExternKeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            using (RegistryKey Registry_key = Registry_Base.OpenSubKey(ExternKeyPath, true))
            {
                if (Registry_key != null)
                {
                    Registry_key.SetValue(KeyName, KeyValue, Kind);
                    // Flush asks the system to write the change to disk now rather than later.
                    Registry_key.Flush();
                    return true;
                }
            }
            // Reached only when the key could not be opened. CreateSubKey builds any missing keys
            // along the path and returns the key writable.
            using (RegistryKey Registry_CreateKey = Registry_Base.CreateSubKey(ExternKeyPath))
            {
                if (Registry_CreateKey != null)
                {
                    Registry_CreateKey.SetValue(KeyName, KeyValue, Kind);
                    Registry_CreateKey.Flush();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same open-then-create order as SetExternKeyValue, under the component root. The value
        /// kind is whatever the caller passes, so the caller must pass a value that fits that kind.
        /// </summary>
        public static bool SetKeyValue(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            using (RegistryKey Registry_key = Registry_Base.OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\" + KeyPath, true))
            {
                if (Registry_key != null)
                {
                    Registry_key.SetValue(KeyName, KeyValue, Kind);
                    Registry_key.Flush();
                    return true;
                }
            }
            using (RegistryKey Registry_CreateKey = Registry_Base.CreateSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\" + KeyPath))
            {
                if (Registry_CreateKey != null)
                {
                    Registry_CreateKey.SetValue(KeyName, KeyValue, Kind);
                    Registry_CreateKey.Flush();
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Deletes the subkey KeyName and everything below it. The existence check first makes a
        /// missing subkey return false instead of letting DeleteSubKeyTree throw.
        /// </summary>
        public static bool DeleteSubKeyTree(string KeyPath, string KeyName)
        {
            if (IsKeyExist(KeyPath + @"\" + KeyName))
            {
                using (RegistryKey Registry_key = Registry_Base.OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\" + KeyPath, true))
                {
                    if (Registry_key != null)
                    {
                        Registry_key.DeleteSubKeyTree(KeyName);
                        Registry_key.Flush();
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Deletes a value, not a key, at a full path. Passing false to DeleteValue means a missing
        /// value is ignored, so the result is true whenever the key opens, whether or not the value
        /// existed.
        /// </summary>
        public static bool DeleteExternKey(string ExternKeyPath, string KeyName)
        {
            using (RegistryKey Registry_key = Registry_Base.OpenSubKey(ExternKeyPath, true))
            {
                if (Registry_key != null)
                {
                    Registry_key.DeleteValue(KeyName, false);
                    Registry_key.Flush();
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Value deletion under the component root, with the same rule: true when the key opens,
        /// even if the value was absent, and false only when the key is missing.
        /// </summary>
        public static bool DeleteKey(string KeyPath, string KeyName)
        {
            using (RegistryKey Registry_key = Registry_Base.OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\" + KeyPath, true))
            {
                if (Registry_key != null)
                {
                    Registry_key.DeleteValue(KeyName, false);
                    Registry_key.Flush();
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns every value under the key as name to raw object, with no filtering by kind. The
        /// dictionary is empty when the key is missing.
        /// </summary>
        public static Dictionary<string, object> GetSubKeyValues(string KeyPath)
        {
            object key_value = null;
            Dictionary<string, object> DV = new Dictionary<string, object>();
            using (RegistryKey Registry_key = Registry_Base.OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\" + KeyPath))
            {
                if (Registry_key != null)
                {
                    // Value names within one key are unique, so Add does not meet a duplicate
                    // name.
                    foreach (string KeyName in Registry_key.GetValueNames())
                    {
                        key_value = Registry_key.GetValue(KeyName);
                        DV.Add(KeyName, key_value);
                    }
                }
            }
            return DV;
        }

        /// <summary>
        /// Names of the direct child keys under the component path, or an empty array when the key
        /// is missing.
        /// </summary>
        public static string[] GetSubKeyNames(string KeyPath)
        {
            using (RegistryKey Registry_key = Registry_Base.OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\" + KeyPath))
            {
                if (Registry_key != null)
                {
                    return Registry_key.GetSubKeyNames();
                }
            }
            return new string[0];
        }
        /// <summary>
        /// The same listing, for a full path from the base key.
        /// </summary>
        public static string[] GetExternKeyNames(string KeyPath)
        {
            using (RegistryKey Registry_key = Registry_Base.OpenSubKey(KeyPath))
            {
                if (Registry_key != null)
                {
                    return Registry_key.GetSubKeyNames();
                }
            }
            return new string[0];
        }

        /// <summary>
        /// Checks a path under a root the caller supplies. Only the opened subkey is disposed here;
        /// KeyRoot stays open and remains the caller's to dispose.
        /// </summary>
        public static bool IsKeyExist(RegistryKey KeyRoot, string KeyPath)
        {
            using (RegistryKey Registry_key = KeyRoot.OpenSubKey(KeyPath))
            {
                if (Registry_key != null)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// String reader under a caller-supplied root, with the same String-only rule and NUL
        /// truncation as GetKeyValue.
        /// </summary>
        public static string GetBaseKeyValue(RegistryKey KeyRoot, string KeyPath, string KeyName)
        {
            using (RegistryKey Registry_key = KeyRoot.OpenSubKey(KeyPath))
            {
                if (Registry_key != null)
                {
                    object key_value = Registry_key.GetValue(KeyName);
                    if (key_value != null)
                    {
                        RegistryValueKind kind = Registry_key.GetValueKind(KeyName);
                        if (kind.Equals(RegistryValueKind.String))
                        {
                            if (key_value.ToString().IndexOf('\0') > -1)
                            {
                                string key_value1 = key_value.ToString().Remove(key_value.ToString().IndexOf('\0'));
                                return key_value1;
                            }
                            else
                            {
                                return key_value.ToString();
                            }
                        }
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// DWORD reader under a caller-supplied root, with the same parsing and -1 result as
        /// GetKeyIntValue.
        /// </summary>
        public static int GetKeyBaseValue(RegistryKey KeyRoot, string KeyPath, string KeyName)
        {
            using (RegistryKey Registry_key = KeyRoot.OpenSubKey(KeyPath))
            {
                if (Registry_key != null)
                {
                    object key_value = Registry_key.GetValue(KeyName);
                    if (key_value != null)
                    {
                        RegistryValueKind kind = Registry_key.GetValueKind(KeyName);
                        if (kind.Equals(RegistryValueKind.DWord))
                        {
                            if (key_value.ToString().IndexOf('\0') > -1)
                            {
                                string key_value1 = key_value.ToString().Remove(key_value.ToString().IndexOf('\0'));
                                return Convert.ToInt32(key_value1);
                            }
                            else
                            {
                                return Convert.ToInt32(key_value.ToString());
                            }
                        }
                    }
                }
                return -1;
            }
        }

        #region WriteValue
        /// <summary>
        /// 写入注册表的值
        /// </summary>
        /// <param name="hKey">注册表的顶级节点</param>
        /// <param name="sRegPath">子节点的路径</param>
        /// <param name="sValueName">记录子节点值的名称</param>
        /// <param name="sResult">记录子节点值</param>
        public static void RegistryWriteValue(RegistryHive hKey, string sRegPath, string sValueName, object sResult, RegistryView hKeyView = RegistryView.Default)
        {
            // Opens its own base key from the given hive and view, so SetBase has no effect here.
            // Every exception is swallowed, so the caller cannot tell a failed write from a
            // successful one.
            try
            {
                //打开指定顶端节点下的子节点
                RegistryKey SubKey = RegistryKey.OpenBaseKey(hKey, hKeyView);
                // CreateSubKey opens the key for writing, or creates it with any missing parents,
                // so an existing key is simply reused.
                SubKey = SubKey.CreateSubKey(sRegPath);
                //将记录值作为对称的名称-值对储存在子节点下
                if (SubKey != null)
                {
                    // With no kind given, SetValue picks one from the object's type; a string is
                    // stored as a String value.
                    SubKey.SetValue(sValueName, sResult);
                }
            }
            catch (Exception) { }

        }
        #endregion
    }
}
