using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

// Also built in the UI plug-in (042, which defines UC_POWER_SUPPLY_UNIT), in its namespace.
#if UC_POWER_SUPPLY_UNIT
namespace UC_Power_Supply_Unit
#else
namespace API_Power_Supply_Unit
#endif
{
    /// <summary>
    /// Win32 private-profile file in the plug-in's Profile folder under the common application
    /// data, where Profile and C_PSU look for Profile.cfg and Profile_CW.cfg, and the UI's
    /// Profile_Load for Profile.cfg.
    /// </summary>
    class INI
    {
        public string path;

        [DllImport("kernel32")]
        private static extern bool WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        private static string DirPath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Supply Unit\Profile\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

        /// <summary>
        /// INIPath is a file name within the Profile folder, which is created here.
        /// </summary>
        public INI(string INIPath)
        {
            if (!Directory.Exists(DirPath))
            {
                Directory.CreateDirectory(DirPath);
            }
            path = DirPath + INIPath;
        }

        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, this.path);
        }

        /// <summary>
        /// A missing key reads as an empty string.
        /// </summary>
        public string IniReadValue(string Section, string Key)
        {
            StringBuilder temp = new StringBuilder(10240);
            GetPrivateProfileString(Section, Key, "", temp, 10240, this.path);
            return temp.ToString();
        }
    }
}
