// Stand-in for the host SDK's registry helper. Key paths are relative to the suite's root key
// (HKLM\<RootPath>, the path the host hands in as Struct_PlatformInfo.Path_Reg_Root); the Extern
// members take paths relative to HKLM, the Base members a key of the caller's. Reads of a missing
// value give "" (text), -1 (numbers) or null (lists).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace CS_CommonAPI
{
    public static class C_Registry
    {
        public static RegistryKey RootKey = Registry.LocalMachine;
        public static string RootPath = @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center";

        private static string Full(string KeyPath)
        {
            return string.IsNullOrEmpty(KeyPath) ? RootPath : RootPath + "\\" + KeyPath.Trim('\\');
        }

        private static object Read(RegistryKey Base, string KeyPath, string KeyName)
        {
            try
            {
                using (RegistryKey key = Base.OpenSubKey(KeyPath ?? ""))
                {
                    return key?.GetValue(KeyName);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static bool Write(RegistryKey Base, string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            try
            {
                using (RegistryKey key = Base.CreateSubKey(KeyPath))
                {
                    if (Kind == RegistryValueKind.DWord && !(KeyValue is int))
                        KeyValue = unchecked((int)Convert.ToInt64(KeyValue));
                    else if (Kind == RegistryValueKind.QWord && !(KeyValue is long))
                        KeyValue = Convert.ToInt64(KeyValue);
                    else if (Kind == RegistryValueKind.String || Kind == RegistryValueKind.ExpandString)
                        KeyValue = Convert.ToString(KeyValue);
                    key.SetValue(KeyName, KeyValue, Kind);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string Text(object Value)
        {
            return Value is string[] lines ? string.Join("\n", lines) : Value == null ? "" : Convert.ToString(Value);
        }

        private static long Number(object Value)
        {
            long number;
            return Value is int || Value is long ? Convert.ToInt64(Value) : long.TryParse(Text(Value), out number) ? number : -1;
        }

        private static string[] Names(RegistryKey Base, string KeyPath)
        {
            try
            {
                using (RegistryKey key = Base.OpenSubKey(KeyPath ?? ""))
                {
                    return key?.GetSubKeyNames() ?? new string[0];
                }
            }
            catch (Exception)
            {
                return new string[0];
            }
        }

        public static string GetKeyValue(string KeyPath, string KeyName) => Text(Read(RootKey, Full(KeyPath), KeyName));

        public static int GetKeyIntValue(string KeyPath, string KeyName) => (int)Number(Read(RootKey, Full(KeyPath), KeyName));

        public static long GetKeyLongValue(string KeyPath, string KeyName) => Number(Read(RootKey, Full(KeyPath), KeyName));

        public static string[] GetKeyMultiValue(string KeyPath, string KeyName) => Read(RootKey, Full(KeyPath), KeyName) as string[];

        public static bool SetKeyValue(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind) => Write(RootKey, Full(KeyPath), KeyName, KeyValue, Kind);

        public static bool SetKeyValue(string KeyPath, string KeyName, object KeyValue) => SetKeyValue(KeyPath, KeyName, KeyValue, RegistryValueKind.String);

        public static bool IsKeyExist(string KeyPath) => IsKeyExist(RootKey, Full(KeyPath));

        public static bool IsKeyExist(RegistryKey Base, string KeyPath)
        {
            try
            {
                using (RegistryKey key = Base.OpenSubKey(KeyPath))
                {
                    return key != null;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsKeyNameExist(string KeyPath, string KeyName) => Read(RootKey, Full(KeyPath), KeyName) != null;

        /// <summary>Deletes the value KeyName under KeyPath.</summary>
        public static void DeleteKey(string KeyPath, string KeyName)
        {
            try
            {
                using (RegistryKey key = RootKey.OpenSubKey(Full(KeyPath), true))
                {
                    key?.DeleteValue(KeyName, false);
                }
            }
            catch (Exception)
            {
            }
        }

        public static void CreateSubKey(string KeyPath, string SubKey)
        {
            try
            {
                RootKey.CreateSubKey(Full(KeyPath) + "\\" + SubKey)?.Dispose();
            }
            catch (Exception)
            {
            }
        }

        public static void DeleteSubKeyTree(string KeyPath, string SubKey)
        {
            try
            {
                RootKey.DeleteSubKeyTree(Full(KeyPath) + "\\" + SubKey, false);
            }
            catch (Exception)
            {
            }
        }

        public static string[] GetSubKeyNames(string KeyPath) => Names(RootKey, Full(KeyPath));

        public static Dictionary<string, object> GetSubKeyValues(string KeyPath)
        {
            var values = new Dictionary<string, object>();
            try
            {
                using (RegistryKey key = RootKey.OpenSubKey(Full(KeyPath)))
                {
                    if (key != null)
                        foreach (string name in key.GetValueNames())
                            values[name] = key.GetValue(name);
                }
            }
            catch (Exception)
            {
            }
            return values;
        }

        public static string GetExternKeyValue(string KeyPath, string KeyName) => Text(Read(Registry.LocalMachine, KeyPath, KeyName));

        public static int GetExternKeyIntValue(string KeyPath, string KeyName) => (int)Number(Read(Registry.LocalMachine, KeyPath, KeyName));

        public static string[] GetExternKeyMultiValue(string KeyPath, string KeyName) => Read(Registry.LocalMachine, KeyPath, KeyName) as string[];

        public static string[] GetExternKeyNames(string KeyPath) => Names(Registry.LocalMachine, KeyPath);

        public static bool SetExternKeyValue(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind) => Write(Registry.LocalMachine, KeyPath, KeyName, KeyValue, Kind);

        public static bool SetExternKeyValue(string KeyPath, string KeyName, object KeyValue) => SetExternKeyValue(KeyPath, KeyName, KeyValue, RegistryValueKind.String);

        public static string[] GetBaseKeyNames(RegistryKey Base, string KeyPath) => Names(Base, KeyPath);

        public static string[] GetKeyBaseNames(RegistryKey Base, string KeyPath) => Names(Base, KeyPath);

        public static string GetBaseKeyValue(RegistryKey Base, string KeyPath, string KeyName) => Text(Read(Base, KeyPath, KeyName));

        public static int GetKeyBaseValue(RegistryKey Base, string KeyPath, string KeyName) => (int)Number(Read(Base, KeyPath, KeyName));
    }
}
