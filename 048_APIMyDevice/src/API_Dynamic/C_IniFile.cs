/*
 * Reads and writes values in one INI file through the Win32 WritePrivateProfileString and
 * GetPrivateProfileString calls, with the file path fixed at construction.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace API_Dynamic
{
    class C_IniFile
    {
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        //區段(Section)、索引(key)、key值、路径  
        //写INI文件  
        public string path;
        public C_IniFile(string INIPath)
        {
            path = INIPath;
        }

        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, this.path);
        }

        //讀INI文件  
        public string IniReadValue(string Section, string Key)
        {
            // At most 254 characters plus the terminator fit in the buffer, so longer values come
            // back cut short; a missing section or key yields "".
            StringBuilder temp = new StringBuilder(255);
            int i = GetPrivateProfileString(Section, Key, "", temp, 255, this.path);
            return temp.ToString();

        }
    }


}
