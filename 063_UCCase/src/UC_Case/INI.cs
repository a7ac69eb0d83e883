/*
 * Reads and writes keys of an INI file through the Windows private profile string calls. The file
 * sits in a fixed Profile folder under the common application data folder. The constructor creates
 * that folder if it is missing and joins it with the given file name, so every later read and
 * write on the instance goes to that one file.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;

namespace UC_Case
{
    class INI
    {
        static string DirPath = string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Case\\Profile\\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
        public string path;
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        [DllImport("kernel32.dll")]
        private static extern bool ReleaseMutex(IntPtr hMutex);

        public INI(string INIPath)
        {
            if (!Directory.Exists(DirPath))
            {
                Directory.CreateDirectory(DirPath);
            }
            // DirPath already ends with a backslash, so INIPath is appended directly, and "a.ini"
            // becomes ...\Profile\a.ini.
            path = DirPath + INIPath;
        }

        /// <summary>
        /// 寫入INI檔
        /// </summary>
        /// <param name="Section">母鍵</param>
        /// <param name="Key">子鍵</param>
        /// <param name="Value">值</param>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, this.path);
        }

        /// <summary>
        /// 讀取INI檔
        /// </summary>
        /// <param name="Section">母鍵</param>
        /// <param name="Key">子鍵</param>
        public string IniReadValue(string Section, string Key)
        {
            StringBuilder temp = new StringBuilder(1024 * 10);
            // Reads up to 10240 characters, and a missing key or file leaves the buffer empty
            // because the default passed in is an empty string.
            GetPrivateProfileString(Section, Key, "", temp, 1024 * 10, path);
            return temp.ToString();
        }

        public string IniReadValue(string Section, string Key, string DefaultValue)
        {
            StringBuilder sb = null;
            try
            {
                sb = new StringBuilder(1024 * 10);
                INI.GetPrivateProfileString(Section, Key, "", sb, 1024 * 10, this.path);
                // An empty result, whether from a missing key or a key with an empty value,
                // returns DefaultValue, while an exception returns an empty string instead of
                // DefaultValue.
                return (sb.Length > 0) ? sb.ToString() : DefaultValue;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
