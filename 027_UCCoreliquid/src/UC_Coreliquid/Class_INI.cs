using System.Runtime.InteropServices;
using System.Text;

namespace UC_Coreliquid
{
    /// <summary>
    /// Reads values from an INI file (MainData.cIni, "ProfileData.txt") through the Win32 profile
    /// functions; a missing file, section or key gives the default.
    /// </summary>
    internal class Class_INI
    {
        private readonly string path;

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        public Class_INI(string INIPath)
        {
            path = INIPath;
        }

        public string IniReadValue(string Section, string Key, string Default)
        {
            StringBuilder temp = new StringBuilder(1024);
            GetPrivateProfileString(Section, Key, Default, temp, temp.Capacity, path);
            return temp.ToString();
        }
    }
}
