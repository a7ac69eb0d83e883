/*
 * Reads and writes registry values through one shared base key. That key is opened at type load
 * with the 64-bit view, and SetBase can swap it, which affects every later call that takes no
 * RegistryKey. Paths are joined as plain strings: PELRAVEL_Reg_Root plus a fragment that begins
 * with a backslash, such as B922_Path. Each call opens its own subkey handle in a using block and
 * releases it before it returns. Writes try the key opened for writing first and fall back to
 * creating it.
 */
namespace C_API
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Win32;

    /// <summary>
    /// Static helpers over HKEY_LOCAL_MACHINE. Most methods put PELRAVEL_Reg_Root in front of the
    /// path they are given. The Extern methods take a full path under the hive. The overloads that
    /// take a RegistryKey work from that root instead. Reads return "", -1 or an empty array,
    /// rather than throwing, when the key or value is missing or has a different kind.
    /// </summary>
    public static class C_Registry
    {
        //=========================
        //Private
        private static RegistryKey Registry_Base = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

        //=========================
        //Public
        public static string MasterProject_Name = "Gaming Gear";
        /// <summary>
        /// PELRAVEL_Reg_Root reads this name on every access, so a change takes effect at once,
        /// unlike the stored paths below.
        /// </summary>
        public static string PELRAVEL_Project_Name = "PELRAVEL Center";

        /// <summary>
        /// These form the last two segments of B922_Path. C_Watcher.StartWatcher creates the same
        /// segments from literal strings, so changing the constants here does not change what it
        /// creates.
        /// </summary>
        public const string Project_Name = "MEG_HMI";
        public const string DeviceName = "MEG Trident X2 HMI";

        /// <summary>
        /// These paths begin with a backslash because they are appended straight to
        /// PELRAVEL_Reg_Root, which has none at its end. For example, MEG_HMI_Path is
        /// "\Component\Gaming Gear\MEG_HMI". They are built once at type load, so a later change to
        /// MasterProject_Name does not reach them. string.Format gets an already joined string, so
        /// a name containing a brace would make it throw.
        /// </summary>
        public static string MEG_HMI_Path = string.Format("\\Component\\" + MasterProject_Name + "\\" + Project_Name);
        /// <summary>
        /// This gives "\Component\Gaming Gear\MEG_HMI\MEG Trident X2 HMI". It relies on
        /// MEG_HMI_Path being set first, which the textual order of static field initializers
        /// ensures.
        /// </summary>
        public static string B922_Path = string.Format(MEG_HMI_Path + "\\" + DeviceName);
        /// <summary>
        /// This spells out the MEG_HMI segments again rather than reading MEG_HMI_Path, so the two
        /// must be kept in step by hand.
        /// </summary>
        public static string MysticLight_Path = string.Format("\\Component\\" + MasterProject_Name + "\\" + Project_Name + "\\MysticLightSync");
        /// <summary>
        /// This path does not use MasterProject_Name. It is "\Component\Mystic Light\LED" under the
        /// root.
        /// </summary>
        public static string MysticLight = string.Format("\\Component\\Mystic Light\\LED");

        /// <summary>
        /// The choice depends on the bitness of the OS, not of the process. On 64-bit Windows the
        /// root is "SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center".
        /// </summary>
        public static string PELRAVEL_Reg_Root
        {
            get
            {
                // On 32-bit Windows the root is "SOFTWARE\PELRAVEL\PELRAVEL Center". With the
                // default 64-bit view, the Wow6432Node branch is reached by naming it in the path.
                return Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node\PELRAVEL\" + PELRAVEL_Project_Name : @"SOFTWARE\PELRAVEL\" + PELRAVEL_Project_Name;
            }
        }

        /// <summary>
        /// This swaps the base key for every later call. PELRAVEL_Reg_Root does not change with the
        /// view.
        /// </summary>
        public static void SetBase(RegistryView Base)
        {
            Registry_Base = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Base);
        }

        public static bool IsKeyExist(string KeyPath)
        {
            // The key is opened read-only, and only its presence matters. It is closed again at
            // once.
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath, false))
            {
                if (RegKey != null)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsKeyNameExist(string KeyPath, string KeyName)
        {
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath, false))
            {
                // GetValue returns null for an absent name, so a value of any kind counts,
                // including an empty string.
                if ((RegKey != null) && (RegKey.GetValue(KeyName) != null))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool CreateSubKey(string KeyPath, string SubKeyPath)
        {
            // The parent key under the root must already exist and be writable. Otherwise the
            // result is false and nothing is created. Creating a subkey that already exists just
            // opens it, and the result is still true.
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath, true))
            {
                if ((RegKey != null) && (RegKey.CreateSubKey(SubKeyPath) != null))
                {
                    return true;
                }
            }

            return false;
        }

        public static string GetKeyValue(string KeyPath, string KeyName)
        {
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath, false))
            {
                if (RegKey != null)
                {
                    object Temp = RegKey.GetValue(KeyName);

                    // Only REG_SZ values are accepted. REG_EXPAND_SZ, REG_MULTI_SZ and every other
                    // kind give "".
                    if ((Temp != null) && (RegKey.GetValueKind(KeyName).Equals(RegistryValueKind.String)))
                    {
                        if (Temp.ToString().IndexOf('\0') > -1)
                        {
                            // Text is cut at the first NUL, so a stored "abc\0xyz" reads as "abc".
                            return Temp.ToString().Remove(Temp.ToString().IndexOf('\0'));
                        }
                        else
                        {
                            return Temp.ToString();
                        }
                    }
                }
            }

            return "";
        }

        public static int GetKeyIntValue(string KeyPath, string KeyName)
        {
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath, false))
            {
                if (RegKey != null)
                {
                    object Temp = RegKey.GetValue(KeyName);

                    // A DWORD comes back as a boxed signed int, which ToString and Convert.ToInt32
                    // turn back into the same number. A stored 0xFFFFFFFF therefore reads as -1,
                    // the same result as a missing value.
                    if ((Temp != null) && (RegKey.GetValueKind(KeyName).Equals(RegistryValueKind.DWord)))
                    {
                        if (Temp.ToString().IndexOf('\0') > -1)
                        {
                            return Convert.ToInt32(Temp.ToString().Remove(Temp.ToString().IndexOf('\0')));
                        }
                        else
                        {
                            return Convert.ToInt32(Temp.ToString());
                        }
                    }
                }
            }

            return -1;
        }

        public static byte[] GetKeyBinraryValue(string KeyPath, string KeyName)
        {
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath, false))
            {
                if (RegKey != null)
                {
                    object Temp = RegKey.GetValue(KeyName);

                    // Only REG_BINARY is accepted, so a QWORD or string gives the empty array. A
                    // stored empty binary value cannot be told apart from a missing one.
                    if ((Temp != null) && (RegKey.GetValueKind(KeyName).Equals(RegistryValueKind.Binary)))
                    {
                        return (byte[])Temp;
                    }
                }
            }

            return (new byte[0]);
        }

        /// <summary>
        /// The path is used as given, relative to the hive, with no PELRAVEL_Reg_Root in front.
        /// </summary>
        public static string GetExternKeyValue(string ExternKeyPath, string KeyName)
        {
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(ExternKeyPath, false))
            {
                if (RegKey != null)
                {
                    object Temp = RegKey.GetValue(KeyName);

                    // The same rules as GetKeyValue apply: REG_SZ only, and the text is cut at the
                    // first NUL.
                    if ((Temp != null) && (RegKey.GetValueKind(KeyName).Equals(RegistryValueKind.String)))
                    {
                        if (Temp.ToString().IndexOf('\0') > -1)
                        {
                            return Temp.ToString().Remove(Temp.ToString().IndexOf('\0'));
                        }
                        else
                        {
                            return Temp.ToString();
                        }
                    }
                }
            }

            return "";
        }

        public static int GetExternKeyIntValue(string ExternKeyPath, string KeyName)
        {
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(ExternKeyPath, false))
            {
                if (RegKey != null)
                {
                    object Temp = RegKey.GetValue(KeyName);

                    // The same DWORD handling as GetKeyIntValue applies, including -1 for missing
                    // and for a stored 0xFFFFFFFF.
                    if ((Temp != null) && (RegKey.GetValueKind(KeyName).Equals(RegistryValueKind.DWord)))
                    {
                        if (Temp.ToString().IndexOf('\0') > -1)
                        {
                            return Convert.ToInt32(Temp.ToString().Remove(Temp.ToString().IndexOf('\0')));
                        }
                        else
                        {
                            return Convert.ToInt32(Temp.ToString());
                        }
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// True means the value was written, either to an existing key or to one created below.
        /// SetValue throws when the object does not fit the given kind, for example a string with
        /// DWord.
        /// </summary>
        public static bool SetExternKeyValue(string ExternKeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(ExternKeyPath, true))
            {
                if (RegKey != null)
                {
                    RegKey.SetValue(KeyName, KeyValue, Kind);
                    return true;
                }
            }

            // The key opened for writing was not found, so CreateSubKey builds every missing level
            // of the path and returns the new key ready for writing.
            using (RegistryKey RegKey = Registry_Base.CreateSubKey(ExternKeyPath))
            {
                if (RegKey != null)
                {
                    RegKey.SetValue(KeyName, KeyValue, Kind);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same open-then-create order, under PELRAVEL_Reg_Root.
        /// </summary>
        public static bool SetKeyValue(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath, true))
            {
                if (RegKey != null)
                {
                    RegKey.SetValue(KeyName, KeyValue, Kind);
                    return true;
                }
            }

            using (RegistryKey RegKey = Registry_Base.CreateSubKey(PELRAVEL_Reg_Root + KeyPath))
            {
                if (RegKey != null)
                {
                    RegKey.SetValue(KeyName, KeyValue, Kind);
                    return true;
                }
            }

            return false;
        }

        public static bool DeleteSubKeyTree(string KeyPath, string KeyName)
        {
            // Presence is checked first because RegistryKey.DeleteSubKeyTree throws for a missing
            // subkey. Here a missing subkey gives false. KeyName names a subkey, and the whole
            // tree under it is removed.
            if (IsKeyExist(KeyPath + "\\" + KeyName))
            {
                using (RegistryKey RegKey = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath, true))
                {
                    if (RegKey != null)
                    {
                        RegKey.DeleteSubKeyTree(KeyName);
                        return true;
                    }
                }
            }

            return false;
        }

        public static bool DeleteExternKey(string ExternKeyPath, string KeyName)
        {
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(ExternKeyPath, true))
            {
                if (RegKey != null)
                {
                    // DeleteValue is told not to throw on a missing name, so true only means the
                    // key could be opened for writing, not that a value was removed.
                    RegKey.DeleteValue(KeyName, false);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same value deletion under PELRAVEL_Reg_Root, with the same true on an absent value.
        /// </summary>
        public static bool DeleteKey(string KeyPath, string KeyName)
        {
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath, true))
            {
                if (RegKey != null)
                {
                    RegKey.DeleteValue(KeyName, false);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This collects the key's values, not its subkeys, mapping each value name to the raw
        /// object: a string, int, long, byte[] or string[]. By default GetValue expands environment
        /// variables in REG_EXPAND_SZ text. A missing key gives an empty dictionary.
        /// </summary>
        public static Dictionary<string, object> GetSubKeyValues(string KeyPath)
        {
            object Temp = null;
            Dictionary<string, object> DictData = new Dictionary<string, object>();

            using (RegistryKey RegKey = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath))
            {
                if (RegKey != null)
                {
                    foreach (string SubKeyName in RegKey.GetValueNames())
                    {
                        Temp = RegKey.GetValue(SubKeyName);
                        DictData.Add(SubKeyName, Temp);
                    }
                }
            }

            return DictData;
        }

        public static string[] GetSubKeyNames(string KeyPath)
        {
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(PELRAVEL_Reg_Root + KeyPath))
            {
                if (RegKey != null)
                {
                    // Only the immediate child key names are listed. Values are not included.
                    return RegKey.GetSubKeyNames();
                }
            }

            return (new string[0]);
        }

        /// <summary>
        /// The path is taken as given, without PELRAVEL_Reg_Root.
        /// </summary>
        public static string[] GetExternKeyNames(string KeyPath)
        {
            using (RegistryKey RegKey = Registry_Base.OpenSubKey(KeyPath))
            {
                if (RegKey != null)
                {
                    return RegKey.GetSubKeyNames();
                }
            }

            return (new string[0]);
        }

        /// <summary>
        /// This overload works from the caller's root, which stays owned by the caller. Only the
        /// opened subkey is disposed here.
        /// </summary>
        public static bool IsKeyExist(RegistryKey KeyRoot, string KeyPath)
        {
            using (RegistryKey RegKey = KeyRoot.OpenSubKey(KeyPath))
            {
                if (RegKey != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The same as GetExternKeyValue, but from the caller's root: REG_SZ only, cut at the first
        /// NUL, and "" otherwise.
        /// </summary>
        public static string GetBaseKeyValue(RegistryKey KeyRoot, string KeyPath, string KeyName)
        {
            using (RegistryKey RegKey = KeyRoot.OpenSubKey(KeyPath, false))
            {
                if (RegKey != null)
                {
                    object Temp = RegKey.GetValue(KeyName);

                    if ((Temp != null) && (RegKey.GetValueKind(KeyName).Equals(RegistryValueKind.String)))
                    {
                        if (Temp.ToString().IndexOf('\0') > -1)
                        {
                            return Temp.ToString().Remove(Temp.ToString().IndexOf('\0'));
                        }
                        else
                        {
                            return Temp.ToString();
                        }
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// The same DWORD read as GetExternKeyIntValue, from the caller's root, with -1 for a
        /// missing value or a different kind.
        /// </summary>
        public static int GetKeyBaseValue(RegistryKey KeyRoot, string KeyPath, string KeyName)
        {
            using (RegistryKey RegKey = KeyRoot.OpenSubKey(KeyPath, false))
            {
                if (RegKey != null)
                {
                    object Temp = RegKey.GetValue(KeyName);

                    if ((Temp != null) && (RegKey.GetValueKind(KeyName).Equals(RegistryValueKind.DWord)))
                    {
                        if (Temp.ToString().IndexOf('\0') > -1)
                        {
                            return Convert.ToInt32(Temp.ToString().Remove(Temp.ToString().IndexOf('\0')));
                        }
                        else
                        {
                            return Convert.ToInt32(Temp.ToString());
                        }
                    }
                }
            }

            return -1;
        }
    }
}
