/*
 * Returns true when some display enumeration key name contains either of two fixed substrings,
 * compared in lowercase, and the ReleaseId registry value parses to at least 1809; for example,
 * ReleaseId "1903" with one matching key returns true at once.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;

namespace API_Monitor
{
    class HDR
    {
        internal static bool Check_True_Color_AdobeRGB()
        {
            string Win10lVersion = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ReleaseId", "").ToString();
            //判斷是否符合windows10的版本號,除非系統升級否則為只讀
            string subKey = @"SYSTEM\CurrentControlSet\Enum\DISPLAY";
            string[] StrKeyList;
            StrKeyList = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subKey).GetSubKeyNames();
            int length = StrKeyList.Length;
            bool Result = false;

            for (int i = 0; i < length; i++)
            {
                try
                {
                    if (StrKeyList[i].ToLower().Contains("auo42eb") || StrKeyList[i].ToLower().Contains("auo41eb"))
                    {
                        if (!String.IsNullOrWhiteSpace(Win10lVersion))
                        {
                            // A non-numeric ReleaseId makes Double.Parse throw; the empty catch
                            // moves on to the next key, so the method ends up returning false.
                            if (Double.Parse(Win10lVersion) >= 1809)
                            {
                                return true;
                            }
                        }
                    }
                }
                catch { }
            }
            return Result;

        }
    }
}
