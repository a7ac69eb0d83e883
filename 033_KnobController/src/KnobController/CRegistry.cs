/*
 * Reads and writes the knob controller's settings under HKEY_LOCAL_MACHINE, building every key
 * path from one project root that goes under WOW6432Node on 64-bit Windows. Each helper opens its
 * key fresh, does one operation and disposes the key. A missing key or value comes back as a
 * fallback result ("", -1, an empty array, null or false), so callers check the result rather than
 * catch. The class also holds the JSON helpers and the DemoSync shape they serialize.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Management;
using System.Web.Script.Serialization;

namespace KnobController
{
    public static class CRegistry
    {
        /// <summary>
        /// Every path in this class is relative to HKLM, so writes need rights to that hive.
        /// </summary>
        private static RegistryKey Registry_Base = Registry.LocalMachine;
        /// <summary>
        /// Rebuilt on each read; on 64-bit Windows it yields
        /// "SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center".
        /// </summary>
        public static string PELRAVEL_Project_Path {
            get {
                if (Environment.Is64BitOperatingSystem)
                {
                    return "SOFTWARE\\WOW6432Node\\PELRAVEL\\" + CRegistry.PELRAVEL_Project_Name;
                }
                else
                {
                    return "SOFTWARE\\PELRAVEL\\" + CRegistry.PELRAVEL_Project_Name;
                }
            }
        }
                
        public static string Project_Name = "KnobController";

        public static string MasterProject_Name = "Gaming Gear";
        public static string PELRAVEL_Project_Name = "PELRAVEL Center";
        /// <summary>
        /// Static fields set up in textual order, so PELRAVEL_Project_Name and MasterProject_Name
        /// must stay above this line; moved below, they would still be null here and drop out of
        /// the path.
        /// </summary>
        public static string KnobController_Path = PELRAVEL_Project_Path + "\\Component\\" + MasterProject_Name + "\\" + Project_Name;
        /// <summary>
        /// Set once at type initialization, e.g. "SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL
        /// Center\Component\Gaming Gear\KnobController\KC013"; changing Project_Name later does not
        /// update these paths.
        /// </summary>
        public static string KC013_Path = KnobController_Path + "\\KC013";
        public static string ActionData_Path = KnobController_Path + "\\ActionData";
        public static string MysticLightSync_Path = KnobController_Path + "\\MysticLightSync";
        /// <summary>
        /// Sits beside the Gaming Gear tree under Component, not under KnobController.
        /// </summary>
        public static string MysticLightData_Path = PELRAVEL_Project_Path + "\\Component\\Mystic Light\\LED";

        /// <summary>
        /// Always targets WOW6432Node whatever the OS, and does nothing when that key cannot be
        /// opened. It creates the KnobController and KC013 keys only when a read-only open finds
        /// them missing; CreateSubKey also creates any missing intermediate keys.
        /// </summary>
        public static void CreateRootKey()
        {
            using (RegistryKey RegResult = CRegistry.Registry_Base.OpenSubKey("SOFTWARE\\Wow6432Node\\", true))
            {
                if (RegResult != null)
                {
                    using (RegistryKey KnobControllerkey = CRegistry.Registry_Base.OpenSubKey("SOFTWARE\\Wow6432Node\\PELRAVEL\\" + CRegistry.PELRAVEL_Project_Name + "\\Component\\" + CRegistry.MasterProject_Name + "\\KnobController\\"))
                    {
                        if (KnobControllerkey == null)
                        {
                            RegResult.CreateSubKey("PELRAVEL\\" + CRegistry.PELRAVEL_Project_Name + "\\Component\\" + CRegistry.MasterProject_Name + "\\KnobController\\");
                        }
                    }

                    using (RegistryKey KC013key = CRegistry.Registry_Base.OpenSubKey("SOFTWARE\\Wow6432Node\\PELRAVEL\\" + CRegistry.PELRAVEL_Project_Name + "\\Component\\" + CRegistry.MasterProject_Name + "\\KnobController\\KC013\\"))
                    {
                        if (KC013key == null)
                        {
                            RegResult.CreateSubKey("PELRAVEL\\" + CRegistry.PELRAVEL_Project_Name + "\\Component\\" + CRegistry.MasterProject_Name + "\\KnobController\\KC013\\");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True for a key that exists even when it holds no values.
        /// </summary>
        public static bool IsKeyExist(string KeyPath)
        {
            using (RegistryKey RegResult = CRegistry.Registry_Base.OpenSubKey(KeyPath))
            {
                if (RegResult != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// False both when the key is missing and when the value is; a value of any kind counts as
        /// present.
        /// </summary>
        public static bool IsKeyNameExist(string KeyPath, string KeyName)
        {
            using (RegistryKey RegResult = CRegistry.Registry_Base.OpenSubKey(KeyPath))
            {
                if (RegResult != null)
                {
                    if (RegResult.GetValue(KeyName) != null)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// SubKeyPath is relative to KeyPath, and KeyPath must already exist. CreateSubKey also
        /// opens a subkey that already exists, so this returns true in that case too.
        /// </summary>
        public static bool CreateSubKey(string KeyPath, string SubKeyPath)
        {
            using (RegistryKey RegResult = CRegistry.Registry_Base.OpenSubKey(KeyPath, true))
            {
                if (RegResult != null)
                {
                    if (RegResult.CreateSubKey(SubKeyPath) != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns only REG_SZ data; an expandable or multi-string value gives "", as does a
        /// missing key or value.
        /// </summary>
        public static string GetKeyValue(string KeyPath, string KeyName)
        {
            using (RegistryKey RegResult = CRegistry.Registry_Base.OpenSubKey(KeyPath))
            {
                if (RegResult != null)
                {
                    var value = RegResult.GetValue(KeyName);
                    if (value != null)
                    {
                        if (RegResult.GetValueKind(KeyName).Equals(RegistryValueKind.String))
                        {
                            // Cuts at the first NUL, so stored "abc\0xyz" is returned as "abc".
                            if (value.ToString().IndexOf('\0') > -1)
                                return value.ToString().Remove(value.ToString().IndexOf('\0'));
                            else
                                return value.ToString();
                        }
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Only DWORD values are read; -1 marks a missing key, value or wrong kind, so a stored -1
        /// cannot be told apart from those.
        /// </summary>
        public static int GetKeyIntValue(string KeyPath, string KeyName)
        {
            using (RegistryKey RegResult = CRegistry.Registry_Base.OpenSubKey(KeyPath))
            {
                if (RegResult != null)
                {
                    var value = RegResult.GetValue(KeyName);
                    if (value != null)
                    {
                        if (RegResult.GetValueKind(KeyName).Equals(RegistryValueKind.DWord))
                        {
                            if (value.ToString().IndexOf('\0') > -1)
                                return Convert.ToInt32(value.ToString().Remove(value.ToString().IndexOf('\0')));
                            else
                                return Convert.ToInt32(value.ToString());
                        }
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Binary values only; the missing or wrong-kind case yields a zero-length array, never
        /// null.
        /// </summary>
        public static byte[] GetKeyBinraryValue(string KeyPath, string KeyName)
        {
            using (RegistryKey RegResult = CRegistry.Registry_Base.OpenSubKey(KeyPath))
            {
                if (RegResult != null)
                {
                    var value = RegResult.GetValue(KeyName);
                    if (value != null)
                    {
                        if (RegResult.GetValueKind(KeyName).Equals(RegistryValueKind.Binary))
                        {
                            return (byte[])value;
                        }
                    }
                }
            }

            return new byte[0];
        }

        /// <summary>
        /// Opens KeyPath for writing first; when that fails, the second block creates the whole
        /// path and writes there. Kind must suit KeyValue's type, or SetValue throws.
        /// </summary>
        public static bool SetKeyValue(string KeyPath, string KeyName, object KeyValue, RegistryValueKind Kind)
        {
            using (RegistryKey RegResult = CRegistry.Registry_Base.OpenSubKey(KeyPath, true))
            {
                if (RegResult != null)
                {
                    RegResult.SetValue(KeyName, KeyValue, Kind);
                    return true;
                }
            }

            using (RegistryKey KC013Key = CRegistry.Registry_Base.CreateSubKey(KeyPath))
            {
                if (KC013Key != null)
                {
                    KC013Key.SetValue(KeyName, KeyValue, Kind);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes a value, not a key. With false, a missing value is not an error, so this returns
        /// true whenever the key opens and false only when it does not.
        /// </summary>
        public static bool DeleteKey(string KeyPath, string KeyName)
        {
            using (RegistryKey RegResult = CRegistry.Registry_Base.OpenSubKey(KeyPath, true))
            {
                if (RegResult != null)
                {
                    RegResult.DeleteValue(KeyName, false);
                    return true;
                }
            }
            return false;
        }

        internal static string[] GetSubKeyNames(string KeyPath)
        {            
            // KeyPath is a full path under HKLM, as for the other methods. Returns null, not an
            // empty array, when the key is missing.
            using (RegistryKey RegResult = CRegistry.Registry_Base.OpenSubKey(KeyPath))
            {
                if (RegResult != null)
                {
                    string[] subkey = RegResult.GetSubKeyNames();
                    return subkey;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Maps JSON properties onto T's public properties by name.
        /// </summary>
        internal static T JavaScriptDeserialize<T>(string jsonString)
        {
            JavaScriptSerializer jss = new JavaScriptSerializer();
            return jss.Deserialize<T>(jsonString);
        }

        /// <summary>
        /// Produces a JSON object holding DemoSync's seven public properties.
        /// </summary>
        internal static string JavaScriptSerialize(DemoSync json)
        {
            JavaScriptSerializer jss = new JavaScriptSerializer();
            return jss.Serialize(json);

        }


        /// <summary>
        /// Rainbow is 0, and the rest count up to Off at 4.
        /// </summary>
        public enum Enum_Styles { Rainbow = 0, Breathing, Flashing, Static, Off };

        /// <summary>
        /// Style holds a plain int, so values outside Enum_Styles are not rejected.
        /// </summary>
        public class DemoSync
        {
            public int Style { get; set; }
            public int DeviceNumber { get; set; }
            public byte R { get; set; }
            public byte G { get; set; }
            public byte B { get; set; }
            public int Para1 { get; set; }
            public int Para2 { get; set; }

            /// <summary>
            /// With both constructors, "new DemoSync()" binds to this parameterless one, which
            /// JavaScriptSerializer also needs to build instances.
            /// </summary>
            public DemoSync() {}
            public DemoSync(int _Style = 0, int _DeviceNumber = 0, byte _R = 0, byte _G = 0, byte _B = 0, int _Para1 = 0, int _Para2 = 0)
            {
                this.Style = _Style;
                this.DeviceNumber = _DeviceNumber;
                this.R = _R;
                this.G = _G;
                this.B = _B;
                this.Para1 = _Para1;
                this.Para2 = _Para2;
            }
        }
    }
}
