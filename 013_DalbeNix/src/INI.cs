/*
 * Wraps the Win32 profile functions to read and write key values in an INI file kept in a fixed
 * folder under the common application data directory. The constructor creates that folder if
 * needed and joins it with the given file name, and every read and write then uses that path.
 */
using System.Runtime.InteropServices;
using System.Text;
using System;
using System.IO;

namespace DalbeNix
{
    class INI
    {
        public string path;

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32.dll")]
        private static extern bool ReleaseMutex(IntPtr hMutex);

        /// <summary>
        /// sFileName is appended as given, because DirPath already ends with a backslash.
        /// </summary>
        public INI(string sFileName)
        {
            if (!Directory.Exists(DirPath))
            {
                Directory.CreateDirectory(DirPath);
            }

            path = DirPath + sFileName;
        }

        //NOTE: Save Value to Ini(Section/Key)
        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, path);
        }

        //NOTE: Read Value from Ini(Section/Key)
        public string IniReadValue(string Section, string Key)
        {
            // The buffer holds up to 10240 characters. A missing key yields an empty string, since
            // "" is passed as the default.
            StringBuilder temp = new StringBuilder(1024 * 10);   
            GetPrivateProfileString(Section, Key, "", temp, 1024 * 10, path);
            return temp.ToString();
        }

        public string IniReadValue(string Section, string Key, string DefaultValue)
        {
            StringBuilder temp = null;
            try
            {
                temp = new StringBuilder(1024 * 10);   
                GetPrivateProfileString(Section, Key, "", temp, 1024 * 10, path);
                // An empty result, whether from a missing key or a key with an empty value,
                // returns DefaultValue. An exception returns string.Empty, not the default.
                return temp.Length > 0 ? temp.ToString() : DefaultValue;
            }
            catch
            {
                return string.Empty;
            }
        }

        private static string DirPath = String.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Case\\Profile\\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

    }
}
