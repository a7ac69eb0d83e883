/*
 * Decides whether this machine should be offered one recommended app described in
 * RecommendData.dat. Parse reads the file, deserializes the JSON into the DataContract classes and
 * picks the entry with a fixed title. It then tests that entry's requirements against
 * PlatformInfo: platform type, normalized graphics device IDs, market-name series keywords, or
 * hardware ID substrings. One satisfied requirement is enough, unless the OS or display language
 * is in the entry's blocked LCID list. The parsed list is kept in a static field.
 */
namespace PELRAVEL.CentralServer
{
    using CS_CommonAPI;
    using static DataCenter;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization.Json;
    using System.Text.RegularExpressions;

    /// <summary>
    /// A static holder whose only state is List_RecommendApp.
    /// </summary>
    internal static class EX_RecommandData
    {
        /// <summary>
        /// Replaced each time Parse finds a non-blank file, and kept even when the result is false.
        /// If the file is missing or blank, the previous value stays.
        /// </summary>
        internal static List<Define_RecommendApp> List_RecommendApp;
        /// <summary>
        /// Expects a root object with a "RecommendedApp" array. The string is encoded as UTF-8
        /// bytes for DataContractJsonSerializer, and the result is null when that key is absent.
        /// </summary>
        internal static List<Define_RecommendApp> DeserializeJson(string json)
        {
            using (var ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(json)))
            {
                var serializer = new DataContractJsonSerializer(typeof(RecommendAppWrapper));
                var jobj = (RecommendAppWrapper)serializer.ReadObject(ms);
                return jobj.RecommendedApp;
            }
        }

        /// <summary>
        /// Turns a PCI-style hardware ID into an upper-case VEN/DEV or
        /// VEN/DEV/SUBSYS-high/SUBSYS-low string. For example,
        /// "PCI\VEN_abcd&amp;DEV_0123&amp;SUBSYS_45678def" gives "ABCD/0123/4567/8DEF". Without
        /// SUBSYS it gives "ABCD/0123", and with VEN or DEV missing it gives an empty string.
        /// </summary>
        internal static string NormalizeVGADeviceID(string HardwareID)
        {
            // A failed Regex.Match yields an empty group value, so each part is either its fixed
            // length or empty. The patterns are unanchored, so the first occurrence anywhere in
            // the string is used, and a longer hex run after SUBSYS_ contributes only its first
            // eight digits.
            string VEN = Regex.Match(HardwareID, @"VEN_([0-9A-Fa-f]{4})").Groups[1].Value;
            string DEV = Regex.Match(HardwareID, @"DEV_([0-9A-Fa-f]{4})").Groups[1].Value;
            string SUBSYS = Regex.Match(HardwareID, @"SUBSYS_([0-9A-Fa-f]{8})").Groups[1].Value;

            if (!string.IsNullOrEmpty(VEN) && !string.IsNullOrEmpty(DEV))
            {
                // SUBSYS is either eight characters or empty here, which is why a length test
                // alone decides between the four-part and two-part forms.
                if (SUBSYS.Length == 8)
                    return VEN.ToUpper() + "/" + DEV.ToUpper() + "/" + SUBSYS.Substring(0, 4).ToUpper() + "/" + SUBSYS.Substring(4, 4).ToUpper();
                else
                    return VEN.ToUpper() + "/" + DEV.ToUpper();
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Returns true only when the selected entry has a requirement this machine meets and no
        /// blocked language matches. The file comes from PlatformInfo.Path_Data. A blank file, or a
        /// list that is null or empty, returns false with no further checks.
        /// </summary>
        internal static bool Parse()
        {
            C_Log.Print("Parse recommend data - Start.");
            bool IsSupportApp = false;

            string RecommendContent = C_File.GetFileContent(PlatformInfo.Path_Data + "RecommendData.dat");
            if (string.IsNullOrWhiteSpace(RecommendContent))
            {
                C_Log.Print("Parse recommend data: file not found.");
                return IsSupportApp;
            }

            List_RecommendApp = DeserializeJson(RecommendContent);
            if (List_RecommendApp == null || List_RecommendApp.Count == 0)
            {
                C_Log.Print("Parse recommend data: an error occurred while parsing the file.");
                return IsSupportApp;
            }

            C_Log.Print("Parse recommend data.");

            // Only the first entry whose Title equals the fixed title is examined. The loop breaks
            // after it whether it qualifies or not, and also breaks early when its Requirements
            // are null or empty.
            for (int i = 0; i < List_RecommendApp.Count; i++)
            {
                if (!List_RecommendApp[i].Title.Equals("Google Play Games")) continue;

                C_Log.Print(string.Format("[{0}] : '{1}'", i, List_RecommendApp[i].Title));
                List<Requirement> Requirements = List_RecommendApp[i].Requirements;
                if (Requirements == null || Requirements.Count == 0)
                    break;

                // Requirements are ORed. Each case can only set IsSupportApp to true, never back,
                // and every path moves on to the next requirement. Platform values with no case
                // are ignored.
                foreach (Requirement data in Requirements)
                {
                    switch (data.Platform)
                    {
                        // An "MB" requirement needs no data beyond the platform type.
                        case "MB":
                            if (PlatformInfo.PlatformType == Enum_Platform.MB)
                            {
                                C_Log.Print("\tPlatform type support MB devices.");
                                IsSupportApp = true;
                                continue;
                            }
                            else
                                break;
                        // Both sides are compared in the normalized form, ignoring case, so list
                        // entries must be written as VEN/DEV or VEN/DEV/SUBSYS-high/SUBSYS-low. A
                        // card whose ID has a SUBSYS normalizes to the four-part form and will not
                        // match a two-part entry. The check is skipped when either list is null or
                        // empty.
                        case "VGA":
                            if (PlatformInfo.VGAInfo != null && PlatformInfo.VGAInfo.Count > 0 && data.DeviceID != null && data.DeviceID.Count > 0)
                            {
                                // create a hash for fast lookup of the DeviceID target.
                                HashSet<string> DeviceIDSet = new HashSet<string>(data.DeviceID, StringComparer.OrdinalIgnoreCase);

                                // compare for DeviceID target.
                                foreach (var vga in PlatformInfo.VGAInfo)
                                {
                                    // obtain the 'VEN/DEV/SUBSYS-high/SUBSYS-low' format from the HardwareID.
                                    string HardwareID = NormalizeVGADeviceID(vga.HardwareID);
                                    if (DeviceIDSet.Contains(HardwareID))
                                    {
                                        C_Log.Print(string.Concat("\tFound the '", vga.HardwareID, "' support VGA devices."));
                                        IsSupportApp = true;
                                        break;
                                    }
                                }
                            }
                            continue;
                        // "SPB" and "MIA" requirements share one test and accept either platform
                        // type. Each Series keyword is searched as a case-insensitive substring of
                        // PlatformInfo.MKT, so the keyword "abc" matches an MKT of "XABCY".
                        case "SPB":
                        case "MIA":
                            if (PlatformInfo.PlatformType == Enum_Platform.SPB || PlatformInfo.PlatformType == Enum_Platform.MIA)
                            {
                                HashSet<string> SeriesSet = new HashSet<string>(data.Series, StringComparer.OrdinalIgnoreCase);
                                if (SeriesSet.Any(keyword => PlatformInfo.MKT.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0))
                                {
                                    C_Log.Print(string.Concat("\tFound the '", PlatformInfo.MKT, "' support DT devices."));
                                    IsSupportApp = true;
                                    continue;
                                }
                            }
                            continue;
                        // Unlike the VGA case, the IDs are not normalized here. Each DeviceID is a
                        // raw case-insensitive substring searched anywhere in each HID hardware
                        // ID.
                        case "PLC":
                            if (PlatformInfo.HIDInfo != null && PlatformInfo.HIDInfo.Count > 0 && data.DeviceID != null && data.DeviceID.Count > 0)
                            {
                                // compare for DeviceID target.
                                foreach (var hid in PlatformInfo.HIDInfo)
                                {
                                    if (data.DeviceID.Any(id => hid.HardwareID.IndexOf(id, StringComparison.OrdinalIgnoreCase) >= 0))
                                    {
                                        C_Log.Print(string.Concat("\tFound the '", hid.HardwareID, "' support PLC devices."));
                                        IsSupportApp = true;
                                        break;
                                    }
                                }
                            }
                            continue;
                        default:
                            continue;
                    }
                }

                // The language block runs only after support is found. BlockedInLCID holds strings
                // compared with the ToString form of the OS and display LCIDs, and a match on
                // either turns the result back to false.
                if (IsSupportApp)
                {
                    List<string> LCIDs = List_RecommendApp[i].BlockedInLCID;
                    if (LCIDs != null && LCIDs.Count > 0)
                    {
                        if (LCIDs.Contains(PlatformInfo.OS_LCID.ToString()))
                        {
                            IsSupportApp = false;
                            C_Log.Print(string.Format("\tFound the blocked languages \u200B\u200Bmatch the current os language '{0}'.", PlatformInfo.OS_LCID));
                        }
                        if (LCIDs.Contains(PlatformInfo.DisplayLCID.ToString()))
                        {
                            IsSupportApp = false;
                            C_Log.Print(string.Format("\tFound the blocked languages \u200B\u200Bmatch the current display language '{0}'.", PlatformInfo.DisplayLCID));
                        }
                    }
                }
                break;
            }

            C_Log.Print(string.Concat("Parse recommend data: ", IsSupportApp ? "is support." : "is not support.", "."));
            return IsSupportApp;
        }

        #region DataContract
        /// <summary>
        /// Define for RecommandData json.
        /// </summary>
        [System.Runtime.Serialization.DataContract()]
        public class RecommendAppWrapper
        {
            [System.Runtime.Serialization.DataMember(Name = "RecommendedApp")]
            public List<Define_RecommendApp> RecommendedApp { get; set; }
        }

        /// <summary>
        /// One app entry from the JSON. Parse reads only Title, Requirements and BlockedInLCID.
        /// </summary>
        [System.Runtime.Serialization.DataContract()]
        public class Define_RecommendApp
        {
            [System.Runtime.Serialization.DataMember(Name = "LastUpdated")]
            public string LastUpdated { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "Title")]
            public string Title { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "Description")]
            public List<MultiLanguage> Description { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "WebsiteURL")]
            public string WebsiteURL { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "BannerImage")]
            public string BannerImage { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "MinimumComponentVersion")]
            public string MinimumComponentVersion { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "BlockedInLCID")]
            public List<string> BlockedInLCID { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "Requirements")]
            public List<Requirement> Requirements { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "Installation")]
            public Installation InstallationMethod { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "Execution")]
            public Execution ExecutionMethod { get; set; }
        }

        /// <summary>
        /// Description text for one LCID.
        /// </summary>
        [System.Runtime.Serialization.DataContract()]
        public class MultiLanguage
        {
            [System.Runtime.Serialization.DataMember(Name = "LCID")]
            public string LCID { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "Content")]
            public string Content { get; set; }
        }

        /// <summary>
        /// Platform selects the test to run. DeviceID is read by the VGA and PLC cases, and Series
        /// by the SPB and MIA cases.
        /// </summary>
        [System.Runtime.Serialization.DataContract()]
        public class Requirement
        {
            [System.Runtime.Serialization.DataMember(Name = "Platform")]
            public string Platform { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "DeviceID")]
            public List<string> DeviceID { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "Series")]
            public List<string> Series { get; set; }
        }

        /// <summary>
        /// Installation details, deserialized along with each entry.
        /// </summary>
        [System.Runtime.Serialization.DataContract()]
        public class Installation
        {
            [System.Runtime.Serialization.DataMember(Name = "AppxPackage")]
            public string AppxPackage { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "RegistryKey")]
            public string RegistryKey { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "RegistryValue")]
            public string RegistryValue { get; set; }
        }

        [System.Runtime.Serialization.DataContract()]
        public class Execution
        {
            [System.Runtime.Serialization.DataMember(Name = "Arguments")]
            public string Arguments { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "CommandLine")]
            public string CommandLine { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "FilePath")]
            public string FilePath { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "FileName")]
            public string FileName { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "RegistryKey")]
            public string RegistryKey { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "RegistryValue")]
            public string RegistryValue { get; set; }
        }
        #endregion
    }
}
