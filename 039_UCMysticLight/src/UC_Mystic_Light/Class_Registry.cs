using System;
using Microsoft.Win32;

namespace UC_Mystic_Light
{
    /// <summary>
    /// Registry values under a full key path (DataCenter.Path_Reg_*): in HKEY_LOCAL_MACHINE, and in
    /// HKEY_CURRENT_USER for the GetCurrentUser* reads. A missing key or value reads as "" or 0.
    /// </summary>
    public static class Class_Registry
    {
        public static string GetKeyValue(string KeyPath, string KeyName)
        {
            return Read(Registry.LocalMachine, KeyPath, KeyName)?.ToString() ?? "";
        }

        public static int GetKeyIntValue(string KeyPath, string KeyName)
        {
            return ToInt(Read(Registry.LocalMachine, KeyPath, KeyName));
        }

        public static int GetCurrentUserKeyIntValue(string KeyPath, string KeyName)
        {
            return ToInt(Read(Registry.CurrentUser, KeyPath, KeyName));
        }

        public static bool IsKeyNameExist(string KeyPath, string KeyName)
        {
            return Read(Registry.LocalMachine, KeyPath, KeyName) != null;
        }

        /// <summary>Writes the value (string by default), creating the key; false when that fails.</summary>
        public static bool SetKeyValue(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind = RegistryValueKind.String)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyPath))
                {
                    key.SetValue(KeyName, KeyValue, Kind);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static object Read(RegistryKey Root, string KeyPath, string KeyName)
        {
            try
            {
                using (RegistryKey key = Root.OpenSubKey(KeyPath))
                {
                    return key?.GetValue(KeyName);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static int ToInt(object Value)
        {
            int result;
            return Value != null && int.TryParse(Value.ToString(), out result) ? result : 0;
        }
    }
}
