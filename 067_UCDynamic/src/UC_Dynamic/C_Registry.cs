/*
 * Reads and writes values in the local machine registry beneath one fixed application root. Two
 * extra helpers take full paths under the same hive. Every call opens its key from the shared
 * 64-bit base handle and disposes it before returning, so no key stays open between calls. Readers
 * return a default instead of throwing for a missing key or value: strings come back as "",
 * integers as -1 and name lists as an empty array. The writer creates the whole path when it is
 * absent.
 */
using Microsoft.Win32;
using System;
using UC_Dynamic;

namespace UC_Dynamic
{
    /// <summary>
    /// 用來存返 Registry 的 Class
    /// </summary>
    public static class C_Registry
    {
        /// <summary>
        /// Opened once for the type's lifetime and shared by every method. The 64-bit view stops a
        /// 32-bit process from being redirected, so paths are taken literally.
        /// </summary>
        private static RegistryKey Registry_Base = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

        /// <summary>
        /// The root names Wow6432Node itself, so through the 64-bit view these calls reach the
        /// branch that 32-bit programs see under SOFTWARE. KeyPath arguments are appended straight
        /// after its trailing backslash.
        /// </summary>
        public static string PELRAVEL_Reg_Root = "SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\";

        /// <summary>
        /// 如果該路徑存在，則於其下建立子 Key
        /// </summary>
        /// <param name="KeyPath">Key 隸屬的路徑。</param>
        /// <param name="KeyName">子 Key 的名稱。</param>
        /// <returns></returns>
        public static string CreateSubKey(string KeyPath, string KeyName)
        {
            // Opened writable. If the parent path does not exist nothing is created, and the
            // method returns "" either way.
            using (RegistryKey rkRegistry = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath, true))
            {
                if (rkRegistry != null)
                {
                    rkRegistry.CreateSubKey(KeyName);
                }
            }
            return "";
        }

        /// <summary>
        /// 如果該路徑中包含該 Key，則回傳該 Key的值
        /// </summary>
        /// <param name="KeyPath">Key 隸屬的路徑。</param>
        /// <param name="KeyName">值的名稱。</param>
        /// <returns></returns>
        public static string GetKeyValue(string KeyPath, string KeyName)
        {
            using (RegistryKey rkRegistry = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath))
            {
                if (rkRegistry != null)
                {
                    // GetValue returns null when the value name is absent, and that is checked
                    // before GetValueKind is asked about it.
                    object obj = rkRegistry.GetValue(KeyName);
                    // Only plain string values count; expandable, multi-string or numeric values
                    // fall through to "".
                    if (obj != null && rkRegistry.GetValueKind(KeyName).Equals(RegistryValueKind.String))
                    {
                        // Cuts the text at the first NUL, so a stored "1.2\0xx" comes back as
                        // "1.2".
                        if (obj.ToString().IndexOf('\0') > -1)
                            return obj.ToString().Remove(obj.ToString().IndexOf('\0'));
                        else
                            return obj.ToString();
                    }
                }
            }
            return "";
        }


        /// <summary>
        /// 如果該路徑中包含該 Key，則回傳該 Key的值
        /// </summary>
        /// <param name="KeyPath">Key 隸屬的路徑。</param>
        /// <param name="KeyName">值的名稱。</param>
        /// <returns></returns>
        public static int GetKeyIntValue(string KeyPath, string KeyName)
        {
            using (RegistryKey rkRegistry = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath))
            {
                if (rkRegistry != null)
                {
                    object obj = rkRegistry.GetValue(KeyName);
                    // Only DWORD values are read. GetValue hands them back as an int, and the text
                    // round trip through Convert.ToInt32 gives the same number.
                    if (obj != null && rkRegistry.GetValueKind(KeyName).Equals(RegistryValueKind.DWord))
                    {
                        if (obj.ToString().IndexOf('\0') > -1)
                            return Convert.ToInt32(obj.ToString().Remove(obj.ToString().IndexOf('\0')));
                        else
                            return Convert.ToInt32(obj.ToString());
                    }
                }
            }
            // -1 is returned for a missing key, a missing value or the wrong kind, so a stored
            // DWORD of -1 looks the same as no value.
            return -1;
        }

        /// <summary>
        /// 如果該路徑中包含該 Key，則回傳此次寫入或修改成功與否
        /// </summary>
        /// <param name="KeyPath">Key 隸屬的路徑。</param>
        /// <param name="KeyName">值的名稱。</param>
        /// <param name="KeyValue">要給予的數值。</param>
        /// <param name="Kind">數值的類型。</param>
        /// <returns></returns>
        public static bool SetKeyValue(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            // The writable open is tried first. Only when it yields null does CreateSubKey build
            // the full path, intermediate keys included.
            using (RegistryKey rkRegistry = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath, true))
            {
                if (rkRegistry != null)
                {
                    rkRegistry.SetValue(KeyName, KeyValue, Kind);
                    // Flush asks for the change to be written to disk now rather than when the key
                    // is closed.
                    rkRegistry.Flush();
                    return true;
                }
                else
                {
                    using (RegistryKey rkRegistry2 = Registry_Base.CreateSubKey(PELRAVEL_Reg_Root + KeyPath))
                    {
                        if (rkRegistry2 != null)
                        {
                            rkRegistry2.SetValue(KeyName, KeyValue, Kind);
                            rkRegistry2.Flush();
                            return true;
                        }
                    }
                    // Reached only when CreateSubKey itself gives back null.
                    return false;
                }
            }
        }
        /// <summary>
        /// 讀取指定完整路徑下的字串值
        /// </summary>
        public static string GetExternKeyValue(string ExternKeyPath, string KeyName)
        {
            // ExternKeyPath is a full path under HKLM, not relative to the application root;
            // otherwise the same rules as GetKeyValue apply.
            using (RegistryKey rkRegistry = Registry_Base.OpenSubKey(ExternKeyPath))
            {
                if (rkRegistry != null)
                {
                    object obj = rkRegistry.GetValue(KeyName);
                    if (obj != null && rkRegistry.GetValueKind(KeyName).Equals(RegistryValueKind.String))
                    {
                        if (obj.ToString().IndexOf('\0') > -1)
                            return obj.ToString().Remove(obj.ToString().IndexOf('\0'));
                        else
                            return obj.ToString();
                    }
                }
            }
            return "";
        }
        /// <summary>
        /// 讀取特定路徑的子路徑Token名稱陣列
        /// </summary>
        public static string[] GetExternKeyNames(string KeyPath)
        {
            using (RegistryKey rkRegistry = Registry_Base.OpenSubKey(KeyPath))
            {
                if (rkRegistry != null)
                {
                    return rkRegistry.GetSubKeyNames();
                }
            }
            // Returns an empty array, not null, when the key is missing, so callers can loop
            // without a null check.
            return new string[] { };
        }
    }
}
