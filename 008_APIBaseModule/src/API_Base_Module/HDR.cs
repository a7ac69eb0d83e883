/*
 * Decides panel-related capabilities by scanning the subkey names under the display device
 * enumeration key in HKLM. Each method lowercases every name, tests it against fixed identifier
 * substrings and returns true on the first hit. The Adobe RGB check also requires the Windows
 * ReleaseId value to parse as a number of at least 1809. The other two checks decide on the panel
 * match alone. No state is kept between calls.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using System.Management;

namespace API_Base_Module
{
    class HDR
    {
        internal static bool Check_True_Color_AdobeRGB()
        {
            bool isSupport_TrueColorAdobeRGB = false;

            //check win10 version build number >= 1809
            string Win10BuildNumber = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "ReleaseId", "").ToString();

            //check device type
            string DevicesPath = @"SYSTEM\CurrentControlSet\Enum\DISPLAY";
            // Subkey names here are display hardware IDs. Matching is done on their lowercase
            // form, so every identifier tested below must be written in lowercase or it can never
            // match.
            string[] deviceList = Registry.LocalMachine.OpenSubKey(DevicesPath).GetSubKeyNames();

            for (int k = 0; k < deviceList.Length; k++)
            {
                try
                {
                    if (deviceList[k].ToLowerInvariant().Contains("auo42eb") || deviceList[k].ToLowerInvariant().Contains("auo41eb") || deviceList[k].ToLowerInvariant().Contains("sdc415f") ||
                        deviceList[k].ToLowerInvariant().Contains("auo278e") || deviceList[k].ToLowerInvariant().Contains("auodb95"))
                    {
                        // ReleaseId is parsed once for each matching device. "1903" gives 1903 >=
                        // 1809 and returns true, while "1803" fails the test and the scan moves
                        // on. A non-numeric value throws inside the try, the empty catch skips
                        // that device, and the method ends up returning false.
                        if (!String.IsNullOrWhiteSpace(Win10BuildNumber) && double.Parse(Win10BuildNumber) >= 1809)
                        {
                            return true;
                        }
                    }
                }
                catch
                {
                    
                }
            }

            // Still false here, because the flag is never changed. The only true result comes from
            // the early return inside the loop.
            return isSupport_TrueColorAdobeRGB;
        }
        internal static bool Check_MiniLED()
        {
            string Win10BuildNumber = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "ReleaseId", "").ToString();

            //check device type
            string DevicesPath = @"SYSTEM\CurrentControlSet\Enum\DISPLAY";
            string[] deviceList = Registry.LocalMachine.OpenSubKey(DevicesPath).GetSubKeyNames();

            for (int k = 0; k < deviceList.Length; k++)
            {
                try
                {
                    if (deviceList[k].ToLowerInvariant().Contains("auo278e"))
                    {
                        return true;
                    }
                }
                catch
                {

                }
            }

            return false;
        }

        internal static bool Check_AUO41A2()
        {
            string Win10BuildNumber = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "ReleaseId", "").ToString();

            //check device type
            string DevicesPath = @"SYSTEM\CurrentControlSet\Enum\DISPLAY";
            string[] deviceList = Registry.LocalMachine.OpenSubKey(DevicesPath).GetSubKeyNames();

            for (int k = 0; k < deviceList.Length; k++)
            {
                try
                {
                    if (deviceList[k].ToLowerInvariant().Contains("auo41a2"))
                    {
                        return true;
                    }
                }
                catch
                {

                }
            }

            return false;
        }
    }
}
