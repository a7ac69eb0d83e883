/*
 * Reads and writes values in the local-machine registry, under a fixed root path or under full
 * paths given by the caller. Every method opens its key from one shared 64-bit base handle and
 * closes it with a using block. When a key or value is missing or has the wrong kind, the methods
 * return a fallback: "", -1, false or an empty array. SetKeyValue is the only method that can
 * create a missing key path along with the value.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
 
namespace QuavaZa
{
    public static class C_Registry
    {
        /// <summary>
        /// KeyPath arguments are appended directly to this root, so they must not begin with a
        /// backslash. Because the 64-bit view is used, the Wow6432Node segment addresses the 32-bit
        /// area explicitly.
        /// </summary>
        public static string PELRAVEL_Reg_Root = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\";

        /// <summary>
        /// Opened once, when the class is first used, and shared by all methods without being
        /// disposed. The relative paths of the Extern methods resolve against this same handle.
        /// </summary>
        private static RegistryKey Registry_Base = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
        /// <summary>
        /// Try to Create a KeyName Under the KeyPath
        /// </summary>
        /// <param name="KeyPath">Root Key PathName</param>
        /// <param name="KeyName">KeyName that you want Create</param>
        /// <returns></returns>
        public static string CreateSubKey(string KeyPath, string KeyName)
        {
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath, true))
            {
                // When the parent key is missing, nothing is created and no error is reported.
                if (RegKey != null)
                {
                    RegKey.CreateSubKey(KeyName);
                }
            }
            // Returns "" whether or not the key was created.
            return "";
        }

        /// <summary>
        /// Get Key Value With RegistryValueKind.String
        /// </summary>
        /// <param name="KeyPath"></param>
        /// <param name="KeyName"></param>
        /// <returns></returns>
        public static string GetKeyValue(string KeyPath, string KeyName)
        {
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath))
            {
                if (RegKey != null)
                {
                    // A value absent from an existing key comes back as null, which falls through
                    // to "".
                    object Value = RegKey.GetValue(KeyName);

                    if (Value != null)
                    {
                        // Values of kinds other than String, such as ExpandString or MultiString,
                        // are treated as absent.
                        if (RegKey.GetValueKind(KeyName).Equals(RegistryValueKind.String))
                        {
                            // Cuts the text at the first NUL, so a stored "abc\0def" returns
                            // "abc".
                            if (Value.ToString().IndexOf('\0') > -1)
                            {
                                return Value.ToString().Remove(Value.ToString().IndexOf('\0'));
                            }
                            return Value.ToString();
                        }
                    }
                }
            }
            // Callers cannot tell a missing value from a stored empty string.
            return "";
        }

        /// <summary>
        /// Get Key Value With RegistryValueKind.DWord
        /// </summary>
        /// <param name="KeyPath"></param>
        /// <param name="KeyName"></param>
        /// <returns></returns>
        public static int GetKeyIntValue(string KeyPath, string KeyName)
        {
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath))
            {
                if (RegKey != null)
                {
                    object Value = RegKey.GetValue(KeyName);

                    if (Value != null)
                    {
                        // Only DWord values are read; a QWord or a string such as "5" returns -1.
                        if (RegKey.GetValueKind(KeyName).Equals(RegistryValueKind.DWord))
                        {
                            if (Value.ToString().IndexOf('\0') > -1)
                            {
                                return Convert.ToInt32(Value.ToString().Remove(Value.ToString().IndexOf('\0')));
                            }

                            // A DWord value of 5 converts to 5 here.
                            return Convert.ToInt32(Value.ToString());
                        }
                    }
                }
            }
            // A stored DWord of -1 cannot be told apart from this not-found result.
            return -1;
        }

        /// <summary>
        /// Set Key Value
        /// </summary>
        /// <param name="KeyPath"></param>
        /// <param name="KeyName"></param>
        /// <param name="KeyValue"></param>
        /// <param name="Kind"></param>
        /// <returns></returns>
        public static bool SetKeyValue(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            // Opens the key writable first, so that an existing key is reused.
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath, true))
            {
                if (RegKey != null)
                {
                    RegKey.SetValue(KeyName, KeyValue, Kind);
                    // Flush forces the change to be written before the method returns.
                    RegKey.Flush();
                    return true;
                }
            }

            // Reached only when the key does not exist yet. CreateSubKey also creates every
            // missing intermediate key of the root plus KeyPath.
            using (RegistryKey RegKey = Registry_Base.CreateSubKey(PELRAVEL_Reg_Root + KeyPath))
            {
                if (RegKey != null)
                {
                    RegKey.SetValue(KeyName, KeyValue, Kind);
                    RegKey.Flush();
                    return true;
                }
            }
            // Reached only if creating the key returned null.
            return false;
        }

        /// <summary>
        /// Get Extern Key Value
        /// </summary>
        /// <param name="ExternKeyPath">Extern Full Key Path</param>
        /// <param name="KeyName"></param>
        /// <returns></returns>
        public static string GetExternKeyValue(string ExternKeyPath, string KeyName)
        {
            // ExternKeyPath is not joined to the root. It is a complete path under HKLM in the
            // 64-bit view.
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(ExternKeyPath))
            {
                if (RegKey != null)
                {
                    object Value = RegKey.GetValue(KeyName);

                    if (Value != null)
                    {
                        if (RegKey.GetValueKind(KeyName).Equals(RegistryValueKind.String))
                        {
                            if (Value.ToString().IndexOf('\0') > -1)
                            {
                                return Value.ToString().Remove(Value.ToString().IndexOf('\0'));
                            }
                            return Value.ToString();
                        }
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Get Extern Key Names
        /// </summary>
        /// <param name="KeyPath">Extern Full Key Path</param>
        /// <returns></returns>
        public static string[] GetExternKeyNames(string KeyPath)
        {
            // Lists only the direct subkey names, not their values or deeper keys.
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(KeyPath))
            {
                if (RegKey != null)
                {
                    return RegKey.GetSubKeyNames();
                }
            }
            // A missing key yields an empty array rather than null, so callers can loop over the
            // result without a null check.
            return new string[] { };
        }
    }
}
