/*
 * Collects hardware, OS, network, storage, memory and installed-program details, per-day action
 * counts and recent application-crash records from the local machine, serializes each set to JSON
 * and posts it over HTTPS to a cloud function. SyncAccount is the entry point: when collection is
 * switched on it stores a user id and, only while IsSynced is false, starts a background task that
 * runs ParseCloudData and then Post_ActionData. ParseCloudData fills Cloud_URL and Cloud_ID from
 * the configured CloudSetting, applies language and schedule gates, and then lets ParseLocalData
 * build and post the user record. CollectAction keeps counts in the cached ActionData_Now and an
 * encrypted ActionData.dat under balanceLock; Post_ActionData later uploads the finished days and
 * trims the file. ParseCrashData, Post_UninstallData and PostData send their own records to the
 * same Cloud_URL, so ParseCloudURL or ParseCloudData must run before them.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace PELRAVEL.CentralServer
{
    /// <summary>
    /// All members are static, so Cloud_URL, Cloud_ID, UserID and the action cache are shared by
    /// every caller in the process, including the background task started by SyncAccount.
    /// </summary>
    static class EX_DataEngine
    {
        /// <summary>
        /// SyncAccount sets this before it starts the background sync, so later calls do not start
        /// a second one; nothing in this class clears it again.
        /// </summary>
        internal static bool IsSynced = false;
        /// <summary>
        /// Two methods overwrite this: SyncAccount stores the first comma-separated field of its
        /// input, and PostData stores each registration record's email, so the last call wins.
        /// </summary>
        internal static String UserID = "";
        internal static string Cloud_URL = "";
        /// <summary>
        /// Holds the configured id after StrToKey(2, ...) with "==" appended; it is sent as the
        /// x-functions-key header on every request to Cloud_URL.
        /// </summary>
        internal static string Cloud_ID = "";

        /// <summary>
        /// For KeyType 2 the characters are reordered: the first half fills every second slot going
        /// back from the last index, and the second half fills the remaining slots going back from
        /// the second-to-last index. For example, "ABCD" gives iX 2: A goes to slot 3, B to slot 1,
        /// C to slot 2 and D to slot 0, so the result is "DBCA". Any other KeyType leaves every
        /// slot null, and String.Join renders those as an empty result.
        /// </summary>
        internal static string StrToKey(Int32 KeyType, string InStr)
        {
            // There is one slot per input character. A slot that is never assigned stays null and
            // is joined as nothing.
            String[] sOut = new String[InStr.Length];
            Int32 iDir = 0; Int32 iDir2 = 0;

            switch (KeyType)
            {
                case 1:
                    break;

                case 2:
                    // iX is half the length rounded down. Both write positions step back by 2 so
                    // that the two halves interleave rather than overwrite each other.
                    Int32 iX = InStr.Length / 2;
                    iDir = InStr.Length - 1; iDir2 = InStr.Length - 2;
                    for (int i = 0; i < iX; i++)
                    {
                        sOut[iDir] = InStr.Substring(i, 1);
                        iDir -= 2;
                    }
                    // The second half starts at index iX, so when the length is even each half
                    // fills exactly the alternate slots that the first loop skipped.
                    for (int i = iX; i < InStr.Length; i++)
                    {
                        sOut[iDir2] = InStr.Substring(i, 1);
                        iDir2 -= 2;
                    }
                    break;
            }

            return String.Join("", sOut);
        }

        /// <summary>
        /// The method does nothing while DataCenter.SwitchCollectData is off or Data is blank.
        /// Otherwise it refreshes UserID on every call, but it starts the cloud sync only once.
        /// </summary>
        internal static void SyncAccount(string Data)
        {
            if (!DataCenter.SwitchCollectData) return;
            if (String.IsNullOrWhiteSpace(Data)) return;

            // Split always returns at least one element, so strDatas[0] is the text before the
            // first comma, or all of Data when it has no comma.
            String[] strDatas = Data.Split(new char[] { ',' });
            if (strDatas.Length != 0)
                EX_DataEngine.UserID = strDatas[0];

            if (!EX_DataEngine.IsSynced)
            {
                // The flag is set before Task.Run so that a call arriving while the sync is still
                // running does not queue a second sync.
                EX_DataEngine.IsSynced = true;

                // The caller does not wait. ParseCloudData sets Cloud_URL and Cloud_ID before any
                // of its gates, so Post_ActionData still uploads action data even when a language
                // or schedule gate stops the user-data upload.
                Task.Run(() =>
                {
                    EX_DataEngine.ParseCloudData();
                    EX_DataEngine.Post_ActionData();
                });
            }
        }

        /// <summary>
        /// This performs the same endpoint setup as ParseCloudData but has no gates and sends
        /// nothing. It returns false and leaves both fields unchanged when CloudSetting is missing
        /// or either configured value is blank.
        /// </summary>
        internal static bool ParseCloudURL()
        {
            if (DataCenter._BaseData._DefineData.CloudSetting == null ||
                String.IsNullOrWhiteSpace(DataCenter._BaseData._DefineData.CloudSetting.Cloud_ID) ||
                String.IsNullOrWhiteSpace(DataCenter._BaseData._DefineData.CloudSetting.Cloud_URL))
            {
                return false;
            }

            // The configured id is first reordered by StrToKey and then padded with "==". The
            // resulting string is used unchanged as the request key header.
            EX_DataEngine.Cloud_ID = EX_DataEngine.StrToKey(2, DataCenter._BaseData._DefineData.CloudSetting.Cloud_ID) + "==";
            EX_DataEngine.Cloud_URL = "https://" + DataCenter._BaseData._DefineData.CloudSetting.Cloud_URL;

            return true;
        }

        /// <summary>
        /// The method runs a chain of early returns, in this order: missing settings, the allow
        /// list, the deny list, then SyncMode. Only when every check passes does it call
        /// ParseLocalData to build and post the user record.
        /// </summary>
        internal static void ParseCloudData()
        {
            if (DataCenter._BaseData._DefineData.CloudSetting == null ||
                String.IsNullOrWhiteSpace(DataCenter._BaseData._DefineData.CloudSetting.Cloud_ID) ||
                String.IsNullOrWhiteSpace(DataCenter._BaseData._DefineData.CloudSetting.Cloud_URL))
            {
                return;
            }

            Cloud_ID = EX_DataEngine.StrToKey(2, DataCenter._BaseData._DefineData.CloudSetting.Cloud_ID) + "==";
            Cloud_URL = "https://" + DataCenter._BaseData._DefineData.CloudSetting.Cloud_URL;

            // Lang ID - Allow
            if (DataCenter._BaseData._DefineData.CloudSetting.List_AllowLangID != null &&
                DataCenter._BaseData._DefineData.CloudSetting.List_AllowLangID.Count > 0)
            {
                // A null or empty allow list lets every language through. Otherwise the machine's
                // OS_LCID must appear in the list.
                if (!DataCenter._BaseData._DefineData.CloudSetting.List_AllowLangID.Contains(DataCenter.PlatformInfo.OS_LCID))
                    return;
            }

            // Lang ID - Deny
            if (DataCenter._BaseData._DefineData.CloudSetting.List_DenyLangID != null &&
                DataCenter._BaseData._DefineData.CloudSetting.List_DenyLangID.Count > 0)
            {
                // The deny list is checked after the allow list, so an LCID that appears in both
                // lists is still rejected.
                if (DataCenter._BaseData._DefineData.CloudSetting.List_DenyLangID.Contains(DataCenter.PlatformInfo.OS_LCID))
                    return;
            }

            // A SyncMode value outside 0 to 3 matches no case, falls out of the switch and uploads
            // every time, just as mode 2 does.
            switch (DataCenter._BaseData._DefineData.CloudSetting.SyncMode)
            {
                case 0:     // Disable
                    return;

                case 1:     // Day 1
                    // Mode 1 uploads only while the registry value CloudStatus is 1000 or more.
                    // The two-argument Post_AzureData deletes that value after a successful post,
                    // so this mode does not upload again until something else sets the value once
                    // more.
                    Int32 Status = C_Registry.GetKeyIntValue("Component\\SDK", "CloudStatus");
                    if (Status < 1000) return;

                    break;

                case 2:     // Always
                    break;

                case 3:     // Day N                    
                    // SyncCycle is a number of days; zero or a negative value turns this mode off.
                    if (DataCenter._BaseData._DefineData.CloudSetting.SyncCycle <= 0) return;

                    DateTimeOffset dtOffset = DateTimeOffset.Now;
                    // Now is compared in Unix seconds with the stored CloudNextSync value. For
                    // example, with SyncCycle 7 and a current time of 1,000,000, the code stores
                    // 1,604,800 (7 × 86,400 seconds later). The new time is written before the
                    // upload, so a failed upload still waits the full cycle.
                    if (dtOffset.ToUnixTimeSeconds() > C_Registry.GetKeyLongValue("Component\\SDK", "CloudNextSync"))
                    {
                        dtOffset = DateTimeOffset.Now;
                        dtOffset = dtOffset.AddDays((Double)DataCenter._BaseData._DefineData.CloudSetting.SyncCycle);

                        Int64 lSync = dtOffset.ToUnixTimeSeconds();
                        C_Registry.SetKeyValue("Component\\SDK", "CloudNextSync", lSync, RegistryValueKind.QWord);
                    }
                    else
                        return;

                    break;
            }

            // The code reaches this point only when every gate above has let it through.
            ParseLocalData();
        }

        /// <summary>
        /// The method walks both the native and the WOW6432Node Uninstall keys. It returns the
        /// DisplayName of each entry that has a non-blank name, whose name matches no FilterDisplay
        /// pattern and whose publisher matches no FilterPublisher pattern. A null filter list is
        /// treated as empty and excludes nothing. A program registered under both keys appears
        /// twice. Any exception, including an invalid pattern, ends the walk, but the names already
        /// collected are still returned.
        /// </summary>
        internal static string[] ParsePrograms(List<String> FilterDisplay = null, List<String> FilterPublisher = null)
        {
            List<string> InstalledSW = new List<string>();

            if (FilterDisplay == null)
            {
                FilterDisplay = new List<string>();
            }

            if (FilterPublisher == null)
            {
                FilterPublisher = new List<string>();
            }

            try
            {
                string[] UninstallKeys = new string[] { @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall" };
                foreach (string key in UninstallKeys)
                {
                    foreach (string keyname in C_Registry.GetExternKeyNames(key))
                    {
                        bool bFilter = false;

                        string keyfull = key + "\\" + keyname;
                        string DisplayName = C_Registry.GetExternKeyValue(keyfull, "DisplayName");
                        string Publisher = C_Registry.GetExternKeyValue(keyfull, "Publisher");

                        if (String.IsNullOrWhiteSpace(DisplayName))
                        {
                            continue;
                        }

                        foreach (string strRegex in FilterDisplay)
                        {
                            // Match is unanchored and ignores case, so a pattern such as "runtime"
                            // excludes "Foo Runtime 2". The first matching pattern ends the check.
                            Regex regex1 = new Regex(strRegex, RegexOptions.IgnoreCase | RegexOptions.Compiled);
                            Match match1 = regex1.Match(DisplayName);
                            if (match1.Success)
                            {
                                bFilter = true;
                                break;
                            }
                        }

                        if (bFilter)
                        {
                            continue;
                        }

                        // Publisher filters apply only when a publisher is present, so an entry
                        // without a Publisher value is never excluded by FilterPublisher.
                        if (!String.IsNullOrWhiteSpace(Publisher))
                        {
                            foreach (string strRegex in FilterPublisher)
                            {
                                Regex regex2 = new Regex(strRegex, RegexOptions.IgnoreCase | RegexOptions.Compiled);
                                Match match2 = regex2.Match(Publisher);
                                if (match2.Success)
                                {
                                    bFilter = true;
                                    break;
                                }
                            }
                        }

                        if (bFilter)
                        {
                            continue;
                        }

                        // Remove Character : ','
                        DisplayName = DisplayName.Replace(@"\", @" ");
                        // Together with the backslash replacement above, this turns commas into
                        // spaces, so "Tools, Inc\Suite" becomes "Tools  Inc Suite". No name can
                        // then add extra fields when the list is later read as comma-separated
                        // text.
                        DisplayName = DisplayName.Replace(@",", @" ");
                        InstalledSW.Add(DisplayName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here go to the console, not to C_Log like the other methods.
                Console.WriteLine(ex.Message);
            }

            return InstalledSW.ToArray();
        }

        /// <summary>
        /// The method builds one Azure_UserData record from PlatformInfo, WMI, the live network
        /// interfaces, the Storage WMI namespace, the registry DRAM entries and the
        /// installed-program list. It then posts the record as "User Data". The OS, disk and DRAM
        /// sections each catch their own failures, so a failing section leaves its fields unset
        /// while the rest is still sent.
        /// </summary>
        internal static void ParseLocalData()
        {
            EX_DataEngine.Azure_UserData PostData = new Azure_UserData();
            PostData.DataType = "User Data";
            // The platform type and the graphics flag are joined by a colon, so a type value T on
            // a machine that supports graphics becomes "T:1".
            PostData.PlatformType = $"{Convert.ToString(DataCenter.PlatformInfo.PlatformType)}:{(DataCenter.PlatformInfo.IsSupportGraphics ? 1 : 0)}";
            PostData.MKT = DataCenter.PlatformInfo.MKT;
            PostData.Model = DataCenter.PlatformInfo.Model;
            PostData.PCB = DataCenter.PlatformInfo.PCB_Ver;
            PostData.Platform_SN = DataCenter.PlatformInfo.SN;
            PostData.ProcessorName = DataCenter.PlatformInfo.CPUInfo.Name.Trim();

            // The three arrays share one index per adapter, so entry i of each array describes the
            // same adapter.
            PostData.VGA_Device = new String[DataCenter.PlatformInfo.VGAInfo.Count];
            PostData.VGA_Name = new String[DataCenter.PlatformInfo.VGAInfo.Count];
            PostData.VGA_SN = new String[DataCenter.PlatformInfo.VGAInfo.Count];
            for (Int32 VGALoop = 0; VGALoop < DataCenter.PlatformInfo.VGAInfo.Count; VGALoop++)
            {
                PostData.VGA_Device[VGALoop] = DataCenter.PlatformInfo.VGAInfo[VGALoop].HardwareID;
                PostData.VGA_Name[VGALoop] = DataCenter.PlatformInfo.VGAInfo[VGALoop].Chipset;
                // VGA_SN is filled only when Manufacturer starts with "*", and the star is
                // stripped, so "*AB12" gives "AB12". Entries for other adapters stay null.
                if (DataCenter.PlatformInfo.VGAInfo[VGALoop].Manufacturer.StartsWith("*"))
                    PostData.VGA_SN[VGALoop] = DataCenter.PlatformInfo.VGAInfo[VGALoop].Manufacturer.Remove(0, 1);
            }

            PostData.Monitor_DeviceID = new String[DataCenter.PlatformInfo.MonitorInfo.Count];
            for (Int32 MonitorLoop = 0; MonitorLoop < DataCenter.PlatformInfo.MonitorInfo.Count; MonitorLoop++)
            {
                PostData.Monitor_DeviceID[MonitorLoop] = DataCenter.PlatformInfo.MonitorInfo[MonitorLoop].DeviceID;
            }

            PostData.USB_Device = new String[DataCenter.PlatformInfo.HIDInfo.Count];
            for (Int32 HIDLoop = 0; HIDLoop < DataCenter.PlatformInfo.HIDInfo.Count; HIDLoop++)
            {
                PostData.USB_Device[HIDLoop] = DataCenter.PlatformInfo.HIDInfo[HIDLoop].HardwareID;
            }

            List<Struct_WMIData> List_WMI = null;
            Object oValue;

            try
            {
                // Only the first returned row is read. With no rows, OS_Ver, LCID, OS_InstallDate
                // and LangID all keep their defaults.
                List_WMI = EX_WMI.QueryCIMV2(@"SELECT OSLanguage, Version, InstallDate FROM Win32_OperatingSystem");
                if (List_WMI.Count > 0)
                {
                    // The WMI version is joined with the registry UBR and ReleaseId values, so
                    // Version 10.0.19045, UBR 1234 and ReleaseId 2009 give "10.0.19045.1234
                    // (2009)".
                    if (List_WMI[0].DictData.TryGetValue("Version", out oValue))
                        PostData.OS_Ver = String.Format("{0}.{1} ({2})", Convert.ToString(oValue), C_Registry.GetExternKeyIntValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "UBR"), C_Registry.GetExternKeyValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ReleaseId"));

                    if (List_WMI[0].DictData.TryGetValue("OSLanguage", out oValue))
                        PostData.LCID = Convert.ToUInt32(oValue);

                    // The WMI value is a CIM datetime. Keeping only the text before the first dot
                    // drops the fractional seconds and the time-zone offset.
                    if (List_WMI[0].DictData.TryGetValue("InstallDate", out oValue))
                        PostData.OS_InstallDate = Convert.ToString(oValue).Split(new char[] { '.' })[0];

                    // LCID comes from WMI's OSLanguage, while LangID is copied from PlatformInfo;
                    // LangID is set only when the query returned a row.
                    PostData.LangID = DataCenter.PlatformInfo.OS_LCID;
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Parse operating system information crash.");
                C_Log.Print(ex.Message);
            }

            List<String> List_MAC = new List<string>();
            List<String> List_NetDevice = new List<string>();
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
            // Only interfaces that are Up and report a non-empty physical address are kept.
            // Network_Device is filled in step with Network_MAC, so the two arrays stay
            // index-aligned.
            foreach (NetworkInterface networkInterface in interfaces)
            {
                if (networkInterface.OperationalStatus == OperationalStatus.Up)
                {
                    Byte[] bMAC = networkInterface.GetPhysicalAddress().GetAddressBytes();
                    if (bMAC.Length != 0)
                    {
                        // BitConverter produces uppercase hex pairs separated by dashes; removing
                        // the dashes turns the bytes 0A 1B into "0A1B".
                        List_MAC.Add(BitConverter.ToString(bMAC).Replace(@"-", ""));
                        List_NetDevice.Add(networkInterface.Description);
                    }
                }
            }
            PostData.Network_MAC = List_MAC.ToArray();
            PostData.Network_Device = List_NetDevice.ToArray();

            try
            {
                // The query reads MSFT_PhysicalDisk from the Storage WMI namespace. One array slot
                // is made per disk, and a slot stays null when its property is absent.
                List_WMI = EX_WMI.QueryExternal(@"Microsoft\Windows\Storage", @"SELECT Model, MediaType FROM MSFT_PhysicalDisk");
                Int32 DiskCounts = List_WMI.Count;
                PostData.Storage_Device = new String[DiskCounts];
                PostData.Storage_Type = new String[DiskCounts];

                // strModel is kept across loop iterations. The default branch therefore uses this
                // disk's Model when one was read, and otherwise the last model read before it.
                String strModel = "";
                UInt32 MediaType = 0;
                for (Int32 DiskLoop = 0; DiskLoop < DiskCounts; DiskLoop++)
                {
                    if (List_WMI[DiskLoop].DictData.TryGetValue("Model", out oValue))
                    {
                        strModel = Convert.ToString(oValue);
                        PostData.Storage_Device[DiskLoop] = strModel;
                    }

                    if (List_WMI[DiskLoop].DictData.TryGetValue("MediaType", out oValue))
                    {
                        // MediaType 3, 4 and 5 map to "HDD", "SSD" and "SCM". Any other value,
                        // such as 0, puts the model name into Storage_Type instead.
                        MediaType = Convert.ToUInt16(oValue);
                        switch (MediaType)
                        {
                            case 3:
                                PostData.Storage_Type[DiskLoop] = "HDD";
                                break;

                            case 4:
                                PostData.Storage_Type[DiskLoop] = "SSD";
                                break;

                            case 5:
                                PostData.Storage_Type[DiskLoop] = "SCM";
                                break;

                            default:
                                PostData.Storage_Type[DiskLoop] = strModel;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Parse physical disk information crash.");
                C_Log.Print(ex.Message);
            }

            try
            {
                // The count and the per-slot values come from the registry under "MB". A count of
                // 2 reads DRAM_Manufacturer_0/1 and DRAM_Model_0/1. A count of 0 or a negative
                // count yields empty arrays.
                Int32 DRAMCounts = C_Registry.GetKeyIntValue("MB", "DRAM_Counts");
                if (DRAMCounts > -1)
                {
                    PostData.DRAM_Manufacturer = new String[DRAMCounts];
                    PostData.DRAM_Model = new String[DRAMCounts];
                    for (Int32 DRAMLoop = 0; DRAMLoop < DRAMCounts; DRAMLoop++)
                    {
                        PostData.DRAM_Manufacturer[DRAMLoop] = C_Registry.GetKeyValue("MB", "DRAM_Manufacturer_" + DRAMLoop.ToString()).Trim();
                        PostData.DRAM_Model[DRAMLoop] = C_Registry.GetKeyValue("MB", "DRAM_Model_" + DRAMLoop.ToString()).Trim();
                    }
                }
                else
                {
                    PostData.DRAM_Manufacturer = new String[0];
                    PostData.DRAM_Model = new String[0];
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Parse DRAM information crash.");
                C_Log.Print(ex.Message);
                // On failure both arrays are reset to empty, so a half-filled pair is never
                // posted.
                PostData.DRAM_Manufacturer = new String[0];
                PostData.DRAM_Model = new String[0];
            }

            // This dereferences CloudSetting without a null check and relies on ParseCloudData
            // having verified it before calling this method.
            PostData.SW_Install = ParsePrograms(DataCenter._BaseData._DefineData.CloudSetting.List_FilterFormat1, DataCenter._BaseData._DefineData.CloudSetting.List_FilterFormat2);

            // The record is posted through the two-argument overload. Because the type is "User
            // Data", a successful post also deletes CloudStatus.
            Post_AzureData(PostData.DataType, EX_JSON.JSONSerializer<Azure_UserData>(PostData));
        }

        /// <summary>
        /// This is the JSON shape of the user record. Each DataMember Name sets the JSON key, and
        /// array fields that were never assigned are left null.
        /// </summary>
        [DataContract]
        public class Azure_UserData
        {
            [DataMember(Name = "DataType")]
            public string DataType { get; set; }
            [DataMember(Name = "PlatformType")]
            public string PlatformType { get; set; }
            [DataMember(Name = "MKT")]
            public string MKT { get; set; }
            [DataMember(Name = "Model")]
            public string Model { get; set; }
            [DataMember(Name = "PCB")]
            public string PCB { get; set; }
            [DataMember(Name = "Platform_SN")]
            public string Platform_SN { get; set; }
            [DataMember(Name = "ProcessorName")]
            public string ProcessorName { get; set; }
            [DataMember(Name = "OS_Ver")]
            public string OS_Ver { get; set; }
            [DataMember(Name = "OS_InstallDate")]
            public string OS_InstallDate { get; set; }
            /// <summary>
            /// LCID holds WMI's OSLanguage value, and LangID holds PlatformInfo.OS_LCID; the two
            /// are filled from different sources.
            /// </summary>
            [DataMember(Name = "LCID")]
            public UInt32 LCID { get; set; }
            [DataMember(Name = "LangID")]
            public uint LangID { get; set; }
            [DataMember(Name = "DRAM_Manufacturer")]
            public string[] DRAM_Manufacturer { get; set; }
            [DataMember(Name = "DRAM_Model")]
            public string[] DRAM_Model { get; set; }
            [DataMember(Name = "VGA_Device")]
            public string[] VGA_Device { get; set; }
            [DataMember(Name = "VGA_Name")]
            public string[] VGA_Name { get; set; }
            [DataMember(Name = "VGA_SN")]
            public string[] VGA_SN { get; set; }
            /// <summary>
            /// The property is written under the key "Monitor_Device", not under its own name.
            /// </summary>
            [DataMember(Name = "Monitor_Device")]
            public string[] Monitor_DeviceID { get; set; }
            [DataMember(Name = "Network_Device")]
            public string[] Network_Device { get; set; }
            [DataMember(Name = "Network_MAC")]
            public string[] Network_MAC { get; set; }
            [DataMember(Name = "Storage_Device")]
            public string[] Storage_Device { get; set; }
            [DataMember(Name = "Storage_Type")]
            public string[] Storage_Type { get; set; }
            [DataMember(Name = "USB_Device")]
            public string[] USB_Device { get; set; }
            [DataMember(Name = "SW_Install")]
            public string[] SW_Install { get; set; }
        }

        /// <summary>
        /// This overload posts to its own fixed endpoint and key rather than to Cloud_URL and
        /// Cloud_ID. It does not touch CloudStatus and logs only on failure.
        /// HttpWebRequest.GetResponse throws for non-success status codes, so those status codes
        /// end up returning false.
        /// </summary>
        internal static bool Post_AzureData(string PostData)
        {
            try
            {
                String URL = "https://telemetry-func.example/api/Func-Center_DB";
                String HostKey = "<FUNCTIONS_HOST_KEY>";

                HttpWebRequest POST = WebRequest.Create(URL) as HttpWebRequest;
                POST.Method = "POST";
                POST.Headers.Set("ContentType", "application/json");
                POST.Headers.Set("x-functions-key", HostKey);

                Byte[] PostArray = Encoding.UTF8.GetBytes(PostData);
                // The whole body must be written and its stream closed before GetResponse sends
                // the request.
                using (Stream stream = POST.GetRequestStream())
                {
                    stream.Write(PostArray, 0, PostArray.Length);
                }

                // The response is never read. Disposing it at once releases the connection, and
                // only the absence of an exception counts as success.
                using (HttpWebResponse response = POST.GetResponse() as HttpWebResponse)
                {

                }

                return true;
            }
            catch (Exception ex)
            {
                C_Log.Print(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// This overload posts to Cloud_URL with Cloud_ID as its key. After a success it waits 30
        /// ms and then deletes CloudStatus, unless DataType is exactly "Code Data" (an ordinal,
        /// case-sensitive comparison). It logs OK or Fail together with DataType.
        /// </summary>
        internal static bool Post_AzureData(string DataType, string PostData)
        {
            try
            {
                HttpWebRequest POST = WebRequest.Create(Cloud_URL) as HttpWebRequest;
                POST.Method = "POST";
                POST.Headers.Set("ContentType", "application/json");
                POST.Headers.Set("x-functions-key", Cloud_ID);

                Byte[] PostArray = Encoding.UTF8.GetBytes(PostData);
                using (Stream stream = POST.GetRequestStream())
                {
                    stream.Write(PostArray, 0, PostArray.Length);
                }

                using (HttpWebResponse response = POST.GetResponse() as HttpWebResponse)
                {

                }

                Thread.Sleep(30);
                // Deleting CloudStatus closes the SyncMode 1 gate in ParseCloudData until the
                // value is set again.
                if (!DataType.Equals("Code Data")) C_Registry.DeleteKey("Component\\SDK", "CloudStatus");

                C_Log.Print("Sync Cloud " + DataType + " OK.");
                return true;
            }
            catch (Exception ex)
            {
                C_Log.Print("Sync Cloud " + DataType + " Fail.");
                C_Log.Print(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Each record is posted in its own request, so one failure is logged and the loop goes on.
        /// Before sending, the code sets DataType to "Registration" on the caller's own objects and
        /// stores each email in UserID. A null list sends nothing.
        /// </summary>
        internal static void PostData(List<registration_product> List_registrationData)
        {
            if (List_registrationData != null)
            {
                foreach (registration_product Data in List_registrationData)
                {
                    Data.DataType = "Registration";
                    EX_DataEngine.UserID = Data.email;

                    try
                    {
                        // ServicePointManager.SecurityProtocol is process-wide, so this setting
                        // also governs every later request in the process, including those made by
                        // Post_AzureData.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                        HttpWebRequest POST = WebRequest.Create(Cloud_URL) as HttpWebRequest;

                        POST.Method = "POST";
                        POST.Headers.Set("ContentType", "application/json");
                        POST.Headers.Set("x-functions-key", Cloud_ID);

                        // Serialization happens after DataType is set, so the payload carries
                        // "Registration".
                        string PostData = EX_JSON.JSONSerializer<registration_product>(Data);
                        Byte[] PostArray = Encoding.UTF8.GetBytes(PostData);

                        using (Stream stream = POST.GetRequestStream())
                        {
                            stream.Write(PostArray, 0, PostArray.Length);
                        }

                        HttpWebResponse response;
                        using (response = POST.GetResponse() as HttpWebResponse)
                        {
                            // Non-success status codes have already thrown inside GetResponse, so
                            // this line normally prints a success code.
                            Console.WriteLine(response.StatusCode);
                        }
                        C_Log.Print("Sync Cloud Registration Data OK.");
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("Sync Cloud Data Fail.");
                        C_Log.Print(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// This is an in-memory copy of ActionData.dat. CollectAction loads it on first use, and
        /// Post_ActionData sets it to null after trimming the file so that the next CollectAction
        /// reloads the trimmed data.
        /// </summary>
        private static EX_DataEngine.Azure_ActionData ActionData_Now = null;
        /// <summary>
        /// Guards ActionData_Now and the writes to ActionData.dat in both CollectAction and
        /// Post_ActionData.
        /// </summary>
        private static readonly object balanceLock = new object();

        /// <summary>
        /// This is one record per machine, with one ActionData entry per local day keyed by
        /// "yyyyMMdd". Actions and Datas are parallel lists: Datas[i] counts Actions[i]. For
        /// example, "Open" twice and "Close" once on one day give Actions ["Open","Close"] and
        /// Datas [2,1].
        /// </summary>
        [DataContract]
        public class Azure_ActionData
        {
            [DataMember(Name = "DataType")]
            public string DataType { get; set; }
            [DataMember(Name = "PlatformType")]
            public string PlatformType { get; set; }
            [DataMember(Name = "MKT")]
            public string MKT { get; set; }
            [DataMember(Name = "Model")]
            public string Model { get; set; }
            [DataMember(Name = "PCB")]
            public string PCB { get; set; }
            [DataMember(Name = "VGA_ID")]
            public string VGA_ID { get; set; }
            [DataMember(Name = "Monitor_ID")]
            public string Monitor_ID { get; set; }
            [DataMember(Name = "USB_ID")]
            public string USB_ID { get; set; }
            [DataMember(Name = "Router_ID")]
            public string Router_ID { get; set; }
            [DataMember(Name = "Network_MAC")]
            public string[] Network_MAC { get; set; }

            [DataMember(Name = "ActionDatas")]
            public List<ActionData> ActionDatas { get; set; }

            [DataContract]
            public class ActionData
            {
                [DataMember(Name = "Date")]
                public string Date { get; set; }
                /// <summary>
                /// Ticks holds the creation time of the day entry. CollectAction drops entries
                /// whose Ticks fall more than a month in the past.
                /// </summary>
                [DataMember(Name = "Ticks")]
                public long Ticks { get; set; }
                [DataMember(Name = "Actions")]
                public List<string> Actions { get; set; }
                [DataMember(Name = "Datas")]
                public List<Int32> Datas { get; set; }
            }
        }

        /// <summary>
        /// Today's entry is still accumulating, so it is removed from the copy, and only earlier
        /// days are uploaded; nothing is posted when no earlier day remains. After a successful
        /// post, the file is reloaded under the lock and trimmed to today's entry alone. Counts
        /// that CollectAction added today during the upload are therefore kept, while the uploaded
        /// days are removed.
        /// </summary>
        internal static void Post_ActionData()
        {
            try
            {
                EX_DataEngine.Azure_ActionData PostData = null;
                // The read happens outside the lock, so CollectAction may rewrite the file while
                // this method builds and sends its copy.
                String JsonData_Old = C_Encrypt.DecryptBase64(C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + @"ActionData.dat"), DataCenter.CryptoKey);
                if (!String.IsNullOrWhiteSpace(JsonData_Old))
                {
                    PostData = EX_JSON.JSONDeSerializer<Azure_ActionData>(JsonData_Old);
                    if (PostData.ActionDatas != null)
                    {
                        // Date is the current local day. For example, a file holding entries for
                        // three days, including today, uploads the two earlier days.
                        String Date = DateTime.Now.ToString("yyyyMMdd");
                        PostData.ActionDatas.RemoveAll(x => x.Date.Equals(Date));

                        if (PostData.ActionDatas.Count > 0)
                        {
                            PostData.DataType = "Action Data";
                            // The identity fields are refreshed from the current PlatformInfo and
                            // replace whatever the stored record held.
                            PostData.PlatformType = $"{Convert.ToString(DataCenter.PlatformInfo.PlatformType)}:{(DataCenter.PlatformInfo.IsSupportGraphics ? 1 : 0)}";
                            PostData.MKT = DataCenter.PlatformInfo.MKT;
                            PostData.Model = DataCenter.PlatformInfo.Model;
                            PostData.PCB = DataCenter.PlatformInfo.PCB_Ver;

                            try
                            {
                                PostData.Monitor_ID = "";
                                for (Int32 MonitorLoop = 0; MonitorLoop < DataCenter.PlatformInfo.MonitorInfo.Count; MonitorLoop++)
                                {
                                    // Each monitor adds "Model:DeviceID;", so two monitors give
                                    // "M1:D1;M2:D2;". If any of the three loops fails, all three
                                    // ID strings are reset to empty.
                                    PostData.Monitor_ID += DataCenter.PlatformInfo.MonitorInfo[MonitorLoop].Model + ":" + DataCenter.PlatformInfo.MonitorInfo[MonitorLoop].DeviceID + ";";
                                }

                                PostData.VGA_ID = "";
                                for (Int32 VGALoop = 0; VGALoop < DataCenter.PlatformInfo.VGAInfo.Count; VGALoop++)
                                {
                                    PostData.VGA_ID += DataCenter.PlatformInfo.VGAInfo[VGALoop].HardwareID + ";";
                                }

                                PostData.USB_ID = "";
                                for (Int32 HIDLoop = 0; HIDLoop < DataCenter.PlatformInfo.HIDInfo.Count; HIDLoop++)
                                {
                                    PostData.USB_ID += DataCenter.PlatformInfo.HIDInfo[HIDLoop].HardwareID + ";";
                                }
                            }
                            catch (Exception ex)
                            {
                                PostData.Monitor_ID = "";
                                PostData.VGA_ID = "";
                                PostData.USB_ID = "";
                                C_Log.Print("Post Action Data [Monitor / VGA]: " + ex.Message);
                            }

                            // JsonData_Old is reused to hold the outgoing JSON.
                            JsonData_Old = EX_JSON.JSONSerializer<Azure_ActionData>(PostData);
                            if (Post_AzureData(PostData.DataType, JsonData_Old))
                            {
                                lock (balanceLock)
                                {
                                    // The file is read again instead of reusing PostData, so the
                                    // rewrite starts from the latest counts that CollectAction
                                    // wrote.
                                    PostData = EX_JSON.JSONDeSerializer<Azure_ActionData>(C_Encrypt.DecryptBase64(C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + @"ActionData.dat"), DataCenter.CryptoKey));
                                    // Only the entry whose Date equals the day computed before the
                                    // upload is kept.
                                    PostData.ActionDatas.RemoveAll(x => !x.Date.Equals(Date));

                                    JsonData_Old = EX_JSON.JSONSerializer<Azure_ActionData>(PostData);
                                    C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_Data, "ActionData.dat", C_Encrypt.EncryptBase64(JsonData_Old, DataCenter.CryptoKey));
                                    // Without this reset, CollectAction would write its cached
                                    // copy, which still holds the uploaded days, back over the
                                    // trimmed file.
                                    ActionData_Now = null;
                                }
                            }

                            Thread.Sleep(10);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Post Action Data : " + ex.Message);
            }
        }

        /// <summary>
        /// This is a per-process call counter. It is incremented on every call, so repeated calls
        /// in one run give distinct action names, and it starts again at 0 in a new process.
        /// </summary>
        private static Int32 UninstallCounts = 0;
        /// <summary>
        /// The method sends a one-off action record containing a single action for today with count
        /// 1. It posts directly and never reads or writes ActionData.dat.
        /// </summary>
        internal static void Post_UninstallData()
        {
            UninstallCounts++;
            try
            {
                EX_DataEngine.Azure_ActionData PostData = new Azure_ActionData();
                PostData.DataType = "Action Data";
                PostData.PlatformType = $"{Convert.ToString(DataCenter.PlatformInfo.PlatformType)}:{(DataCenter.PlatformInfo.IsSupportGraphics ? 1 : 0)}";
                PostData.MKT = DataCenter.PlatformInfo.MKT;
                PostData.Model = DataCenter.PlatformInfo.Model;
                PostData.PCB = DataCenter.PlatformInfo.PCB_Ver;

                List<String> List_MAC = new List<string>();
                NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface networkInterface in interfaces)
                {
                    // Every Ethernet interface is included whatever its status, unlike the Up-only
                    // filter in ParseLocalData. An interface with no physical address adds an
                    // empty string.
                    if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    {
                        Byte[] bMAC = networkInterface.GetPhysicalAddress().GetAddressBytes();
                        List_MAC.Add(BitConverter.ToString(bMAC).Replace(@"-", ""));
                    }
                }
                PostData.Network_MAC = List_MAC.ToArray();

                try
                {
                    for (Int32 MonitorLoop = 0; MonitorLoop < DataCenter.PlatformInfo.MonitorInfo.Count; MonitorLoop++)
                    {
                        // Monitor_ID and VGA_ID start as null. Appending to a null string treats
                        // it as empty, so the first monitor gives "M:D;". USB_ID is never set
                        // here.
                        PostData.Monitor_ID += DataCenter.PlatformInfo.MonitorInfo[MonitorLoop].Model + ":" + DataCenter.PlatformInfo.MonitorInfo[MonitorLoop].DeviceID + ";";
                    }

                    for (Int32 VGALoop = 0; VGALoop < DataCenter.PlatformInfo.VGAInfo.Count; VGALoop++)
                    {
                        PostData.VGA_ID += DataCenter.PlatformInfo.VGAInfo[VGALoop].HardwareID + ";";
                    }
                }
                catch (Exception ex)
                {
                    PostData.Monitor_ID = "";
                    PostData.VGA_ID = "";
                    C_Log.Print("Post Action Data [Monitor / VGA]: " + ex.Message);
                }

                DateTime DateNow = DateTime.Now;
                String Version = "";
                Version = C_Registry.GetKeyValue("Component\\SDK", "Version");

                // The list holds exactly one entry, dated today with the current Ticks, whose only
                // count is 1.
                PostData.ActionDatas = new List<Azure_ActionData.ActionData>();
                // The action name has the form "PELRAVEL Center SDK_Uninstall_<Version>_<count>".
                // For example, Version 1.2 on the first call gives "..._1.2_1".
                PostData.ActionDatas.Add(new Azure_ActionData.ActionData { Date = DateNow.ToString("yyyyMMdd"), Ticks = DateNow.Ticks, Actions = new List<String> { String.Format($"PELRAVEL Center SDK_Uninstall_{Version}_{UninstallCounts}") }, Datas = new List<Int32> { 1 } });

                String PostJsonData = EX_JSON.JSONSerializer<Azure_ActionData>(PostData);
                // The result is ignored. Because the type is "Action Data", a successful post also
                // deletes CloudStatus.
                Post_AzureData(PostData.DataType, PostJsonData);
            }
            catch (Exception ex)
            {
                C_Log.Print("Post Uninstall Data : " + ex.Message);
            }
        }

        /// <summary>
        /// Each call increments today's count for ActionStr in the cached record, then
        /// re-serializes and encrypts the whole record and rewrites it to ActionData.dat.
        /// Everything happens under balanceLock. Blank action strings are ignored.
        /// </summary>
        internal static void CollectAction(string ActionStr)
        {
            if (String.IsNullOrWhiteSpace(ActionStr)) return;

            try
            {
                lock (balanceLock)
                {
                    string JsonData = "";
                    DateTime DateNow = DateTime.Now;

                    #region Load ActionData from Local

                    // The file is read only when nothing is cached. A null deserialization result
                    // falls through to a fresh record below.
                    if (ActionData_Now == null)
                    {
                        JsonData = C_Encrypt.DecryptBase64(C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + @"ActionData.dat"), DataCenter.CryptoKey);
                        ActionData_Now = EX_JSON.JSONDeSerializer<Azure_ActionData>(JsonData);
                    }

                    if (ActionData_Now == null)
                    {
                        ActionData_Now = new Azure_ActionData();
                        ActionData_Now.DataType = "Action Data";
                    }

                    {
                        // Router_ID is replaced only by a non-blank registry value; otherwise the
                        // previous value is kept.
                        String strRouterID = C_Registry.GetKeyValue("Component\\SDK", "IsSupport_Router").Trim();
                        if (!String.IsNullOrWhiteSpace(strRouterID)) ActionData_Now.Router_ID = strRouterID;
                    }

                    if (ActionData_Now.ActionDatas == null)
                    {
                        ActionData_Now.ActionDatas = new List<Azure_ActionData.ActionData>();
                    }

                    // Day entries whose Ticks are more than one month old are dropped on every
                    // call. An entry created 40 days ago is removed, while one created 20 days ago
                    // stays.
                    DateTime DateOut = DateNow.AddMonths(-1);
                    ActionData_Now.ActionDatas.RemoveAll(x => x.Ticks < DateOut.Ticks);

                    String Date = DateNow.ToString("yyyyMMdd");

                    // The Ethernet MAC list is rebuilt on every call and replaces the stored one.
                    List<String> List_MAC = new List<string>();
                    NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
                    foreach (NetworkInterface networkInterface in interfaces)
                    {
                        if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                        {
                            Byte[] bMAC = networkInterface.GetPhysicalAddress().GetAddressBytes();
                            List_MAC.Add(BitConverter.ToString(bMAC).Replace(@"-", ""));
                        }
                    }
                    ActionData_Now.Network_MAC = List_MAC.ToArray();

                    // A day without an entry gets a new one holding this action with count 1.
                    // Otherwise the action is looked up by exact, case-sensitive match: a new
                    // action is appended to both lists to keep them aligned, and a known action
                    // has its count incremented. For example, "A", "A", "B" gives Actions [A,B]
                    // and Datas [2,1].
                    Int32 DateIndex = ActionData_Now.ActionDatas.FindIndex(x => x.Date.Equals(Date));
                    if (DateIndex == -1)
                    {
                        Azure_ActionData.ActionData ACData = new Azure_ActionData.ActionData();
                        ACData.Actions = new List<String>();
                        ACData.Datas = new List<int>();
                        ACData.Date = Date;
                        ACData.Ticks = DateNow.Ticks;

                        ACData.Actions.Add(ActionStr);
                        ACData.Datas.Add(1);

                        ActionData_Now.ActionDatas.Add(ACData);
                    }
                    else
                    {
                        Int32 ActionIndex = ActionData_Now.ActionDatas[DateIndex].Actions.FindIndex(x => x.Equals(ActionStr));
                        if (ActionIndex == -1)
                        {
                            ActionData_Now.ActionDatas[DateIndex].Actions.Add(ActionStr);
                            ActionData_Now.ActionDatas[DateIndex].Datas.Add(1);
                        }
                        else
                        {
                            ActionData_Now.ActionDatas[DateIndex].Datas[ActionIndex]++;
                        }
                    }

                    #endregion

                    #region Write ActionData

                    // The cache is already updated at this point, so if the write fails, the
                    // change stays in memory and is saved by the next successful write.
                    JsonData = EX_JSON.JSONSerializer<Azure_ActionData>(ActionData_Now);
                    C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_Data, "ActionData.dat", C_Encrypt.EncryptBase64(JsonData, DataCenter.CryptoKey));

                    #endregion
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Collect Action Data : " + ex.Message);
            }
        }

        /// <summary>
        /// This is the crash payload. CrashDatas holds one entry per newly found crash, each
        /// containing the filtered lines of its log message.
        /// </summary>
        [DataContract]
        public class Azure_CrashData
        {
            [DataMember(Name = "DataType")]
            public string DataType { get; set; }
            [DataMember(Name = "PlatformType")]
            public string PlatformType { get; set; }
            [DataMember(Name = "MKT")]
            public string MKT { get; set; }
            [DataMember(Name = "Model")]
            public string Model { get; set; }
            [DataMember(Name = "PCB")]
            public string PCB { get; set; }
            [DataMember(Name = "VGA_ID")]
            public string VGA_ID { get; set; }
            [DataMember(Name = "Monitor_ID")]
            public string Monitor_ID { get; set; }
            [DataMember(Name = "Network_MAC")]
            public string[] Network_MAC { get; set; }
            [DataMember(Name = "Ver_SDK")]
            public string Ver_SDK { get; set; }
            [DataMember(Name = "LCID_OS")]
            public UInt32 LCID_OS { get; set; }
            [DataMember(Name = "LCID_Display")]
            public UInt32 LCID_Display { get; set; }
            [DataMember(Name = "CrashDatas")]
            public CrashData[] CrashDatas { get; set; }
        }

        /// <summary>
        /// Data holds the lines of one event message that survive the filter in ParseCrashData.
        /// </summary>
        [DataContract]
        public class CrashData
        {
            [DataMember(Name = "Data")]
            public string[] Data { get; set; }
        }

        /// <summary>
        /// The method scans the Application event log from the newest entry backward and stops at
        /// the first entry older than 14 days. It picks Error entries with InstanceId 1000 whose
        /// replacement strings contain the text matched below, and only when the preceding entry
        /// has InstanceId 1026. Each crash's tick is saved to CrashData.dat so it is not reported
        /// twice, and the payload is posted unless SDK_Version contains "(Debug)".
        /// </summary>
        internal static void ParseCrashData(string SDK_Version)
        {
            try
            {
                Azure_CrashData PostData = new Azure_CrashData();
                List<Int64> List_CrashData = null;
                List<CrashData> List_Result = new List<CrashData>();

                DateTime Day14 = DateTime.Now.AddDays(-14);
                Int64 LogticksOut = Day14.Ticks;

                String strCrashFile = C_Encrypt.DecryptBase64(C_File.GetFileContent(DataCenter.PlatformInfo.Path_Data + @"\CrashData.dat"), DataCenter.CryptoKey);
                List_CrashData = EX_JSON.JSONDeSerializer<List<Int64>>(strCrashFile);
                if (List_CrashData == null)
                {
                    List_CrashData = new List<Int64>();
                }

                EventLog ParseEventLog = new EventLog();
                ParseEventLog.Log = "Application";
                ParseEventLog.Source = "Application Error";

                // The loop stops at index 1 so that Entries[i - 1] below stays in range; entry 0
                // is never examined.
                for (int i = ParseEventLog.Entries.Count - 1; i > 0; i--)
                {
                    // The scan assumes that log order is chronological, so the first entry older
                    // than the cutoff ends it.
                    if (ParseEventLog.Entries[i].TimeGenerated.Ticks < LogticksOut)
                    {
                        break;
                    }

                    if (ParseEventLog.Entries[i].EntryType == EventLogEntryType.Error)
                    {
                        if (ParseEventLog.Entries[i].InstanceId == 1000)
                        {
                            // A crash whose TimeGenerated tick is already stored was reported
                            // before and is skipped.
                            if (List_CrashData.Any(x => x.Equals(ParseEventLog.Entries[i].TimeGenerated.Ticks)))
                            {
                                continue;
                            }

                            String strPELRAVELCenter = ParseEventLog.Entries[i].ReplacementStrings.FirstOrDefault(x => x.IndexOf("pelravel center", StringComparison.OrdinalIgnoreCase) > -1);

                            if (!String.IsNullOrWhiteSpace(strPELRAVELCenter))
                            {
                                if (ParseEventLog.Entries[i - 1].InstanceId == 1026)
                                {
                                    // The tick is recorded even when the message turns out too
                                    // short to send. A crash recorded this way is never picked up
                                    // again.
                                    List_CrashData.Add(ParseEventLog.Entries[i].TimeGenerated.Ticks);

                                    String strLogData = ParseEventLog.Entries[i - 1].Message;
                                    List<String> List_Logs = strLogData.Split(new[] { '\r', '\n' }).ToList();
                                    if (List_Logs.Count > 4)
                                    {
                                        // A line is removed when it has no colon and is blank,
                                        // contains " System." or contains " MS."; any line with a
                                        // colon is kept. For example, "   at System.X()" is
                                        // removed, while "   at App.Main()" and "Exception Info:
                                        // ..." stay.
                                        List_Logs.RemoveAll(x => x.IndexOf(":") == -1 && (!(!String.IsNullOrWhiteSpace(x) && x.IndexOf(" System.") <= -1) || x.IndexOf(" MS.") > -1));

                                        CrashData RelsultData = new CrashData();
                                        RelsultData.Data = List_Logs.ToArray();
                                        List_Result.Add(RelsultData);
                                    }

                                    // This extra step skips the 1026 entry that the crash entry
                                    // just used.
                                    i--;
                                }
                            }
                        }
                    }
                }

                // Ticks are only ever appended, never pruned here, and the file is saved before
                // the upload. A failed upload or a debug build therefore still marks these crashes
                // as handled.
                if (List_Result.Count > 0)
                {
                    strCrashFile = EX_JSON.JSONSerializer<List<Int64>>(List_CrashData);
                    C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_Data, "CrashData.dat", C_Encrypt.EncryptBase64(strCrashFile, DataCenter.CryptoKey));

                    PostData.DataType = "Crash Data";
                    PostData.PlatformType = $"{Convert.ToString(DataCenter.PlatformInfo.PlatformType)}:{(DataCenter.PlatformInfo.IsSupportGraphics ? 1 : 0)}";
                    PostData.MKT = DataCenter.PlatformInfo.MKT;
                    PostData.Model = DataCenter.PlatformInfo.Model;
                    PostData.PCB = DataCenter.PlatformInfo.PCB_Ver;

                    try
                    {
                        for (Int32 MonitorLoop = 0; MonitorLoop < DataCenter.PlatformInfo.MonitorInfo.Count; MonitorLoop++)
                        {
                            PostData.Monitor_ID += DataCenter.PlatformInfo.MonitorInfo[MonitorLoop].Model + ":" + DataCenter.PlatformInfo.MonitorInfo[MonitorLoop].DeviceID + ";";
                        }

                        for (Int32 VGALoop = 0; VGALoop < DataCenter.PlatformInfo.VGAInfo.Count; VGALoop++)
                        {
                            PostData.VGA_ID += DataCenter.PlatformInfo.VGAInfo[VGALoop].HardwareID + ";";
                        }
                    }
                    catch (Exception ex)
                    {
                        PostData.Monitor_ID = "";
                        PostData.VGA_ID = "";
                        C_Log.Print("Post Crash Data [Monitor / VGA]: " + ex.Message);
                    }

                    try
                    {
                        List<Struct_WMIData> List_Net = EX_WMI.QueryCIMV2($@"SELECT PNPDeviceID, MACAddress, PhysicalAdapter FROM Win32_NetworkAdapter");
                        // Adapters that are not physical, and the one whose PNPDeviceID is
                        // ROOT\NET\0000, are removed first. Each remaining MAC has its colons
                        // stripped, so "0A:1B" becomes "0A1B". Any failure here, including a
                        // missing key, leaves Network_MAC unset or partly filled, without logging.
                        List_Net.RemoveAll(x => Convert.ToBoolean(x.DictData["PhysicalAdapter"]) == false);
                        List_Net.RemoveAll(x => Convert.ToString(x.DictData["PNPDeviceID"]).Equals(@"ROOT\NET\0000"));
                        
                        PostData.Network_MAC = new String[List_Net.Count];
                        for (Int32 iLoop = 0; iLoop < List_Net.Count; iLoop++)
                        {
                            if (List_Net[iLoop].DictData.TryGetValue("MACAddress", out Object oMAC))
                                PostData.Network_MAC[iLoop] = Convert.ToString(oMAC).Replace(":", "");
                        }
                    }
                    catch
                    {

                    }

                    PostData.Ver_SDK = SDK_Version;
                    PostData.LCID_OS = DataCenter.PlatformInfo.OS_LCID;
                    PostData.LCID_Display = DataCenter.PlatformInfo.DisplayLCID;
                    PostData.CrashDatas = List_Result.ToArray();

                    // SDK_Version is used both as the payload value and as the gate that blocks
                    // uploads from builds marked "(Debug)".
                    if (!SDK_Version.Contains("(Debug)"))
                    {
                        strCrashFile = EX_JSON.JSONSerializer<Azure_CrashData>(PostData);
                        if (Post_AzureData(PostData.DataType, strCrashFile))
                            C_Log.Print("Upload Crash Data : OK.");
                        else
                            C_Log.Print("Upload Crash Data : Fail.");
                    }
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Parse Crash Data : " + ex.Message);
            }
        }
    }
}
