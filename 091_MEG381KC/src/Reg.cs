/*
 * Builds the registry paths the app uses under HKEY_LOCAL_MACHINE and wraps common key reads and
 * writes. The paths depend on the OS bitness. The shared MLSync and ML keys are set by MysticLight
 * and stay open. Each helper opens its own key in a using block, and a missing key gives false,
 * null or -1.
 */
using Microsoft.Win32;
using System;
using System.Security.Principal;
using System.Windows.Forms;

namespace MEG381_KC
{
    internal static class Reg
    {
        public static RegistryKey Setting;
        public static RegistryKey MLSync;
        public static RegistryKey ML;

        static readonly string Center = @"PELRAVEL Center\";
        static readonly string Module = @"Gaming Gear\";
        static readonly string Device = @"MEG381CQR_Knob\";

        /// <summary>
        /// A property, not a field, so it is computed on each access and is available to the field
        /// initializers below. On a 64-bit OS the path goes through Wow6432Node, the 32-bit
        /// registry view.
        /// </summary>
        static string Center_Path
        {
            get
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    return @"SOFTWARE\Wow6432Node\PELRAVEL\" + Center;
                }
                else
                {
                    return @"SOFTWARE\PELRAVEL\" + Center;
                }
            }
        }
        /// <summary>
        /// Static initializers run in text order, so Module_Path must stay above Device_Path, the
        /// paths built from it, and GearFolder. Example on 64-bit: MEG381Setting_Path is
        /// SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming
        /// Gear\MEG381CQR_Knob\Setting\
        /// </summary>
        static readonly string Module_Path = Center_Path + "Component\\" + Module;

        static readonly string Device_Path = Module_Path + Device;

        public static readonly string MEG381Setting_Path = Device_Path + "Setting\\";
        public static readonly string MEG381ML_Path = Device_Path + "MysticLightSync\\";
        /// <summary>
        /// Unlike the other paths, this one has no trailing backslash.
        /// </summary>
        public static readonly string ML_Path = Center_Path + "Component\\Mystic Light" + "\\" + "LED";


        /// <summary>
        /// All helpers use this root, so writing needs access rights to HKEY_LOCAL_MACHINE.
        /// </summary>
        public static RegistryKey Root = Registry.LocalMachine;

        public static RegistryValueKind kInt = RegistryValueKind.DWord;
        public static RegistryValueKind kStr = RegistryValueKind.String;

        /// <summary>
        /// Read once, when the class is first initialized, from the WorkDir value under
        /// Module_Path. File paths elsewhere are built by appending to it.
        /// </summary>
        public static readonly string GearFolder = CS_CommonAPI.C_Registry.GetExternKeyValue(Module_Path, "WorkDir") + "\\";

        #region Public Function
        public static bool IsKeyExist(string KeyPath)
        {
            using (RegistryKey Key = Root.OpenSubKey(KeyPath))
            {
                if (Key != null)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsKeyValueExist(string KeyPath, string ValueName)
        {
            using (RegistryKey Key = Root.OpenSubKey(KeyPath))
            {
                if (Key != null)
                {
                    if (Key.GetValue(ValueName) != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The parent is opened writable. If the parent does not exist, nothing is created and the
        /// method returns false.
        /// </summary>
        public static bool CreateSubKey(string KeyPath, string SubKeyName)
        {
            using (RegistryKey Key = Root.OpenSubKey(KeyPath, true))
            {
                if (Key != null)
                {
                    if (Key.CreateSubKey(SubKeyName) != null)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public static object GetKeyValue(string KeyPath, string ValueName)
        {
            using (RegistryKey Key = Root.OpenSubKey(KeyPath))
            {
                if (Key != null)
                {
                    object Value = Key.GetValue(ValueName);
                    if (Value != null)
                    {
                        return Value;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns -1 when the key or the value is missing or the value is not a DWORD. A stored -1
        /// therefore cannot be told apart from these cases.
        /// </summary>
        public static int GetKeyIntValue(string KeyPath, string ValueName)
        {
            using (RegistryKey Key = Root.OpenSubKey(KeyPath))
            {
                if (Key != null)
                {
                    object Value = Key.GetValue(ValueName);
                    if (Value != null)
                    {
                        if (Key.GetValueKind(ValueName).Equals(kInt))
                        {
                            return Convert.ToInt32(Value);
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Unlike the other helpers, this one creates KeyPath and any missing parents before
        /// writing. It returns false only if CreateSubKey gives null.
        /// </summary>
        public static bool SetKeyValue(string KeyPath, string ValueName, object Value, RegistryValueKind Kind)
        {
            using (RegistryKey Key = Root.CreateSubKey(KeyPath))
            {
                if (Key != null)
                {
                    Key.SetValue(ValueName, Value, Kind);
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
