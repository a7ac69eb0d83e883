/*
 * Reads and writes INI keys through the Windows private-profile functions in kernel32, on a file
 * in the Profile folder under the root of the Windows drive. Each call runs inside a lock that
 * belongs to this instance only, so other INI objects on the same file do not share it.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace API_Power_Meter
{
    class INI
    {
        public string path;
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        [DllImport("kernel32.dll")]
        static extern bool ReleaseMutex(IntPtr hMutex);

        private static string DirPath = string.Format(@"{0}\MSI\PELRAVEL Center\Power Meter\Profile\", Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Windows)));

        // 添加線程安全鎖
        private object lockObject = new object();

        /// <summary>
        /// Creates the Profile folder if needed and joins INIPath, a bare file name, directly onto
        /// that folder path.
        /// </summary>
        public INI(string INIPath)
        {
            // 確保目錄存在
            if (!Directory.Exists(DirPath))
            {
                Directory.CreateDirectory(DirPath);
            }
            path = DirPath + INIPath;
        }

        public void IniWriteValue(string Section, string Key, string Value)
        {
            // 加鎖確保寫入操作的原子性
            lock (lockObject)
            {
                WritePrivateProfileString(Section, Key, Value, this.path);
            }
        }



        public string IniReadValue(string Section, string Key)
        {
            StringBuilder temp = new StringBuilder(10240);

            // 加鎖確保讀取操作的原子性
            lock (lockObject)
            {
                // An absent key yields an empty string, since "" is passed as the default; values
                // longer than the 10240-character buffer come back cut short.
                GetPrivateProfileString(Section, Key, "", temp, 10240, this.path);
            }

            return temp.ToString();
        }

        public string IniReadValue(string Section, string Key, string DefaultValue)
        {
            StringBuilder temp = null;
            // An empty result, from an absent or an empty key, returns DefaultValue; an exception
            // returns an empty string instead.
            try
            {
                lock (lockObject)
                {
                    temp = new StringBuilder(10240);
                    GetPrivateProfileString(Section, Key, "", temp, 10240, this.path);
                }
                return temp.Length > 0 ? temp.ToString() : DefaultValue;
            }
            catch { return string.Empty; }
        }
    }
}
