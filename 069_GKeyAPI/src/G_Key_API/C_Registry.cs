using System;
using Microsoft.Win32;

namespace G_Key_API
{
    /// <summary>
    /// Registry helpers over HKEY_LOCAL_MACHINE (64-bit view). The plain methods put
    /// PELRAVEL_Reg_Root in front of the path they get ("\Component\..."); the Extern ones take a
    /// full path under the hive. Reads give "" or -1 when the key or value is missing or of
    /// another kind.
    /// </summary>
    public static class C_Registry
    {
        private static readonly RegistryKey Registry_Base = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

        public static string PELRAVEL_Project_Name = "PELRAVEL Center";

        /// <summary>
        /// Chosen by the bitness of the OS: "SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center" on a
        /// 64-bit Windows.
        /// </summary>
        public static string PELRAVEL_Reg_Root
        {
            get
            {
                return Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node\PELRAVEL\" + PELRAVEL_Project_Name : @"SOFTWARE\PELRAVEL\" + PELRAVEL_Project_Name;
            }
        }

        public static bool IsKeyExist(string KeyPath)
        {
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath, false))
            {
                return RegKey != null;
            }
        }

        /// <summary>
        /// The parent KeyPath must exist; an existing subkey counts as created.
        /// </summary>
        public static bool CreateSubKey(string KeyPath, string SubKeyPath)
        {
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath, true))
            {
                return RegKey != null && RegKey.CreateSubKey(SubKeyPath) != null;
            }
        }

        public static string GetKeyValue(string KeyPath, string KeyName)
        {
            return ReadString(PELRAVEL_Reg_Root + KeyPath, KeyName);
        }

        public static int GetKeyIntValue(string KeyPath, string KeyName)
        {
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath, false))
            {
                if (RegKey != null)
                {
                    object Temp = RegKey.GetValue(KeyName);
                    if (Temp != null && RegKey.GetValueKind(KeyName) == RegistryValueKind.DWord)
                    {
                        return Convert.ToInt32(Temp);
                    }
                }
            }
            return -1;
        }

        public static string GetExternKeyValue(string ExternKeyPath, string KeyName)
        {
            return ReadString(ExternKeyPath, KeyName);
        }

        public static bool SetKeyValue(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            return Write(PELRAVEL_Reg_Root + KeyPath, KeyName, KeyValue, Kind);
        }

        public static bool SetExternKeyValue(string ExternKeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            return Write(ExternKeyPath, KeyName, KeyValue, Kind);
        }

        /// <summary>
        /// Only REG_SZ is read; anything from the first NUL on is dropped.
        /// </summary>
        private static string ReadString(string FullPath, string KeyName)
        {
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(FullPath, false))
            {
                if (RegKey != null)
                {
                    object Temp = RegKey.GetValue(KeyName);
                    if (Temp != null && RegKey.GetValueKind(KeyName) == RegistryValueKind.String)
                    {
                        string Text = Temp.ToString();
                        return Text.IndexOf('\0') > -1 ? Text.Remove(Text.IndexOf('\0')) : Text;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Creates the key and its missing parents when needed. A value that does not fit Kind
        /// throws.
        /// </summary>
        private static bool Write(string FullPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            using (RegistryKey RegKey = Registry_Base.CreateSubKey(FullPath))
            {
                if (RegKey == null)
                {
                    return false;
                }
                RegKey.SetValue(KeyName, KeyValue, Kind);
                return true;
            }
        }
    }
}
