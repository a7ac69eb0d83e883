// The system-information set of the "System Info" plug-in: what the page shows and the report
// holds. Filled from the BIOS registry key, WMI and the OEM image files when it is created;
// a value that cannot be read stays "".
using System;
using System.IO;
using Microsoft.Win32;
using CS_CommonAPI;

namespace API_NB_System_Info
{
    public class DataSet
    {
        private const string reg_path_BIOS = "HKEY_LOCAL_MACHINE\\HARDWARE\\DESCRIPTION\\System\\BIOS";

        public string MarketingName { get; set; } = "";
        public string OsVersionCaptionAndArchitecture { get; set; } = "";
        public string BiosVersion { get; set; } = "";
        public string BiosReleaseDate { get; set; } = "";
        public string EcVersion { get; set; } = "";
        public string ProductSerialNumber { get; set; } = "";
        public string OsSerialNumber { get; set; } = "";
        public string HdiVersion { get; set; } = "";
        public string NB_SDK { get; set; } = "";
        public string Common_SDK { get; set; } = "";

        public DataSet()
        {
            MarketingName = ReadRegistry(reg_path_BIOS, "SystemProductName");
            BiosVersion = ReadRegistry(reg_path_BIOS, "BIOSVersion");
            BiosReleaseDate = ReadRegistry(reg_path_BIOS, "BIOSReleaseDate");

            string strECMajor = ReadRegistry(reg_path_BIOS, "ECFirmwareMajorRelease");
            string strECMinor = ReadRegistry(reg_path_BIOS, "ECFirmwareMinorRelease");
            if (strECMajor != "" && strECMinor != "")
            {
                EcVersion = strECMajor + "." + strECMinor;
            }

            string strCaption = QueryWMI("SELECT Caption FROM Win32_OperatingSystem", "Caption");
            string strArchitecture = QueryWMI("SELECT OSArchitecture FROM Win32_OperatingSystem", "OSArchitecture");
            OsVersionCaptionAndArchitecture = (strCaption + " " + strArchitecture).Trim();

            OsSerialNumber = QueryWMI("SELECT OA3xOriginalProductKey FROM SoftwareLicensingService", "OA3xOriginalProductKey");
            HdiVersion = GetHdiVersion();
            NB_SDK = ReadRegistry(Cfunction.reg_path_FoundationService, "Version");

            try
            {
                Common_SDK = C_Registry.GetKeyValue("Component\\SDK", "Version");
            }
            catch (Exception ex)
            {
                Cfunction.WriteLog("Common SDK version: " + ex.Message);
            }

            RefreshProductSerialNumber();
        }

        /// <summary>
        /// Reads the product serial number again (the BIOS serial number).
        /// </summary>
        public void RefreshProductSerialNumber()
        {
            ProductSerialNumber = QueryWMI("SELECT SerialNumber FROM Win32_BIOS", "SerialNumber");
        }

        /// <summary>
        /// The OEM image version: "<HddImageSN.txt> <HDIver.txt>" from System32\oobe\OEM\Log, or
        /// "non-OEM" when those files are absent.
        /// </summary>
        private static string GetHdiVersion()
        {
            string strHdiVersion = "non-OEM";
            try
            {
                string strLogFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "oobe", "OEM", "Log");
                string strImageSN = Path.Combine(strLogFolder, "HddImageSN.txt");
                string strHDIver = Path.Combine(strLogFolder, "HDIver.txt");
                if (File.Exists(strImageSN) && File.Exists(strHDIver))
                {
                    strHdiVersion = (File.ReadAllText(strImageSN) + " " + File.ReadAllText(strHDIver)).Replace("\r\n", " ").Trim();
                }
            }
            catch (Exception ex)
            {
                Cfunction.WriteLog("GetHdiVersion: " + ex.Message);
            }
            return strHdiVersion;
        }

        private static string ReadRegistry(string strKeyPath, string strValueName)
        {
            try
            {
                object value = Registry.GetValue(strKeyPath, strValueName, null);
                return value == null ? "" : value.ToString().Trim();
            }
            catch (Exception ex)
            {
                Cfunction.WriteLog("Registry " + strValueName + ": " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// The first non-empty value of the property in the query's rows (root\cimv2), or "".
        /// </summary>
        private static string QueryWMI(string strQuery, string strProperty)
        {
            foreach (Struct_WMIData data in EX_WMI.QueryCIMV2(strQuery))
            {
                if (data.DictData.TryGetValue(strProperty, out object value) && value != null && value.ToString().Trim() != "")
                {
                    return value.ToString().Trim();
                }
            }
            return "";
        }
    }
}
