// Registry helper of the plug-in: values under HKEY_LOCAL_MACHINE, key paths given in full from
// there (e.g. SOFTWARE\Wow6432Node\...).
using System;
using Microsoft.Win32;

namespace API_Dynamic.Class_API
{
    internal static class Class_Registry
    {
        /// <summary>
        /// The value as an int; -1 when the key or value is missing or is not a number.
        /// </summary>
        internal static int GetKeyIntValue(string KeyPath, string KeyName)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(KeyPath))
                {
                    object value = key?.GetValue(KeyName);
                    return value == null ? -1 : Convert.ToInt32(value);
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Writes the value, creating the key when missing; false when the write fails.
        /// </summary>
        internal static bool SetKeyValue(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyPath))
                {
                    if (Kind == RegistryValueKind.DWord)
                    {
                        KeyValue = Convert.ToInt32(KeyValue);
                    }
                    key.SetValue(KeyName, KeyValue, Kind);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
