using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace UC_Power_Meter
{
    /// <summary>
    /// 修改路徑: 關鍵字 private static string DirPath
    /// </summary>
    internal class INI_UI
    {
        #region ini 讀寫
        //Windows API寫入ini
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        static extern Int64 WritePrivateProfileString(string section, string key, string val, string filePath);

        //Windows API讀取ini
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Full INI file path: the fixed profile folder with the constructor's file name appended.
        /// </summary>
        public string path;
        private static string DirPath = string.Format(@"{0}\MSI\PELRAVEL Center\Meter\Profile\", Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Windows)));

        //Mutex Handle
        [DllImport("kernel32.dll", EntryPoint = "ReleaseMutex")]
        private static extern bool ReleaseMutex(IntPtr hMutex);

        private object lockObject = new object();
        #endregion

        public INI_UI(string INIPath)
        {
            path = DirPath + INIPath;
        }
        /// <summary>
        /// 確認檔案是否存在
        /// </summary>
        /// <returns>true: ini檔存在</returns>
        public bool Init()
        {
            return File.Exists(path);
        }
        /// <summary>
        /// ini檔寫入
        /// </summary> 
        /// <param name="Section">Section of Ini</param>
        /// <param name="Key">Key of Ini</param>
        /// <param name="Value">Value of Ini</param>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            // The lock only serialises calls on this instance; other instances or processes
            // writing the same file are not covered.
            lock (lockObject)
            {
                WritePrivateProfileString(Section, Key, Value, this.path);
            }
        }

        /// <summary>
        /// ini檔案讀取
        /// </summary> 
        /// <param name="Section">Section of Ini</param>
        /// <param name="Key">Key of Ini</param>
        /// <returns>Result of IniReadValue</returns>
        public string IniReadValue(string Section, string Key)
        {
            // Values longer than the 10240-character buffer come back cut off.
            StringBuilder temp = new StringBuilder(10240);

            lock (lockObject)
            {
                GetPrivateProfileString(Section, Key, "", temp, 10240, this.path);
            }
            return temp.ToString();
        }

        /// <summary>
        /// ini檔案讀取
        /// </summary> 
        /// <param name="Section">Section of Ini</param>
        /// <param name="Key">Key of Ini</param>
        /// <param name="DefaultValue">Value returned when the key is empty</param>
        /// <returns>Result of IniReadValue</returns>
        public string IniReadValue(string Section, string Key, string DefaultValue)
        {
            StringBuilder temp = null;
            try
            {
                lock (lockObject)
                {
                    temp = new StringBuilder(10240);
                    GetPrivateProfileString(Section, Key, "", temp, 10240, this.path);
                }
                // An empty stored value is treated like a missing key and yields DefaultValue; a
                // thrown exception returns an empty string instead.
                return temp.Length > 0 ? temp.ToString() : DefaultValue;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
