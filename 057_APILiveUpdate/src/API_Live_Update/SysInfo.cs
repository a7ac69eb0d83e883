/*
 * Gathers facts about the machine: the product name and serial from WMI, device driver lists from
 * WMI or SetupAPI, installed applications from the registry uninstall keys, a locale-based region
 * code, an OEM image version string, a number taken from a model name, and a working folder with
 * enough free disk space. Three routes build lists of PnPSignedDriver, and most of their paths
 * trim HardWareID to the part before "&REV" or "&SUBSYS" while HardWareID_FullLength keeps the raw
 * value, so callers can match on the short form. The registry routes share
 * QueryRegistryKeyForUninstall and ProcessRegKey, which filter and de-duplicate entries into one
 * list passed along by reference. No member keeps state between calls, and most failures are
 * logged and turned into null, empty or -1 results.
 */
using CommonAPI;
using Microsoft.Win32;
using SetupApiDeviceQuery;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace API_Live_Update
{
    public static class SysInfo
    {
        /// <summary>
        /// Returns {name, identifyingNumber} from the last Win32_ComputerSystemProduct instance
        /// enumerated. It returns null when the query yields nothing or throws ManagementException,
        /// and other exception types propagate to the caller.
        /// </summary>
        internal static string[] GetProductInfo()
        {
            string[] productInfo = null;
            try
            {
                // Define the WMI namespace and query
                string wmiNamespace = @"root\CIMV2";
                string wmiQuery = "SELECT * FROM Win32_ComputerSystemProduct";

                // Create a ManagementObjectSearcher to query WMI
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(wmiNamespace, wmiQuery))
                {
                    // Iterate through the results and display specific properties
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        string name = Convert.ToString(obj["Name"]);
                        string identifyingNumber = Convert.ToString(obj["IdentifyingNumber"]);

                        // Keeps only the text before the first '/', or before the first '\' when
                        // there is no '/', so "ModelA/ModelB" becomes "ModelA". A slash is checked
                        // first even when a backslash appears earlier in the name.
                        if (name.Contains('/'))
                        {
                            name = name.Split('/')[0];
                        }
                        else if (name.Contains('\\'))
                        {
                            name = name.Split('\\')[0];
                        }

                        Helpers.ShowDebug("Marketing Name = " + name + " ; IdentifyingNumber = " + identifyingNumber, false);

                        // The array is replaced on every loop pass, so with several instances only
                        // the last one survives.
                        productInfo = new string[] { name, identifyingNumber };
                    }
                }
            }
            catch (ManagementException ex)
            {
                Helpers.ShowDebug("An error occurred while querying for WMI data: " + ex.Message, false);
            }

            return productInfo;

        }

        /// <summary>
        /// Queries Win32_PnPSignedDriver, optionally filtered by a substring of HardWareID, and
        /// converts the rows to PnPSignedDriver. count tallies every WMI row, while the returned
        /// list holds only the rows kept, and both totals are logged at the end.
        /// </summary>
        internal static List<PnPSignedDriver> GetPnPSignedDriverList(string hardwardID = "")
        {
            List<PnPSignedDriver> pnpSignedDrv_List = new List<PnPSignedDriver>();
            string strQuery = "SELECT * FROM Win32_PnPSignedDriver";
            if (!string.IsNullOrEmpty(hardwardID))
            {
                // WQL string literals treat backslash as an escape, so each '\' is doubled and
                // each single quote escaped before the value goes into the LIKE pattern. For
                // example, PCI\VEN_1 is embedded as '%PCI\\VEN_1%'.
                var tempId2 = hardwardID.Replace(@"\", @"\\").Replace("'", @"\'");
                strQuery += " WHERE HardWareID LIKE '%" + tempId2 + "%'";
            }
            int count = 0;
            string wmiNamespace = @"root\CIMV2";
            EnumerationOptions enumerationOptions = new EnumerationOptions();
            enumerationOptions.Rewindable = false;
            enumerationOptions.ReturnImmediately = true;
            try
            {

                using (var searcher = new ManagementObjectSearcher(wmiNamespace, strQuery))
                {
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        count++;
                        // Convert.ToString turns a missing (null) WMI property into an empty
                        // string, so these fields are not null. DeviceID and HardWareID are each
                        // stored twice so that the short copy can be trimmed below while the
                        // full-length copy keeps the raw text.
                        PnPSignedDriver pnPSignedDriver = new PnPSignedDriver()
                        {

                            CompatID = Convert.ToString(obj["CompatID"]),
                            Description = Convert.ToString(obj["Description"]),
                            DeviceClass = Convert.ToString(obj["DeviceClass"]),
                            DeviceID = Convert.ToString(obj["DeviceID"]),
                            DeviceID_FullLength = Convert.ToString(obj["DeviceID"]),

                            DeviceName = Convert.ToString(obj["DeviceName"]),
                            DriverDate = Convert.ToString(obj["DriverDate"]),
                            DriverProviderName = Convert.ToString(obj["DriverProviderName"]),
                            DriverVersion = Convert.ToString(obj["DriverVersion"]),
                            HardWareID = Convert.ToString(obj["HardWareID"]),
                            HardWareID_FullLength = Convert.ToString(obj["HardWareID"]),

                            InfName = Convert.ToString(obj["InfName"]),
                            InstallDate = Convert.ToString(obj["InstallDate"]),
                            Manufacturer = Convert.ToString(obj["Manufacturer"]),
                        };



                        // This only writes a log line with the driver version for names containing
                        // the checked substring, ignoring case; the device is then handled like
                        // any other.
                        if (!string.IsNullOrEmpty(pnPSignedDriver.DeviceName) && pnPSignedDriver.DeviceName.IgnoreCaseContains("geforce"))
                        {
                            Helpers.Log("found nvidia geforce device. " + pnPSignedDriver.DriverVersion);
                        }

                        // When the entry assembly's file name contains the checked tool name,
                        // every row is kept with HardWareID untrimmed and without the empty-field
                        // filter. Otherwise the trimming and filtering below apply.
                        if (Path.GetFileName(Assembly.GetEntryAssembly().Location).Contains("GUID Tool"))
                        {
                            pnpSignedDrv_List.Add(pnPSignedDriver);
                        }
                        else
                        {
                            // Trims at "&REV" first and then at "&SUBSYS".
                            // "PCI\VEN_1234&DEV_5678&SUBSYS_00001234&REV_01" becomes
                            // "...&SUBSYS_00001234" and then "PCI\VEN_1234&DEV_5678". An index of
                            // 0 is not treated as a match, so the ID is never cut down to empty
                            // here.
                            int revStart = pnPSignedDriver.HardWareID.IgnoreCaseIndexOf("&REV");
                            if (revStart > 0)
                            {
                                pnPSignedDriver.HardWareID = pnPSignedDriver.HardWareID.Substring(0, revStart);
                            }
                            int SubsysStart = pnPSignedDriver.HardWareID.IgnoreCaseIndexOf("&SUBSYS");
                            if (SubsysStart > 0)
                            {
                                pnPSignedDriver.HardWareID = pnPSignedDriver.HardWareID.Substring(0, SubsysStart);
                            }


                            // Rows without a device name or with an empty trimmed hardware ID are
                            // dropped, but count above still includes them.
                            if (!string.IsNullOrEmpty(pnPSignedDriver.DeviceName) && !string.IsNullOrEmpty(pnPSignedDriver.HardWareID))
                            {
                                pnpSignedDrv_List.Add(pnPSignedDriver);
                            }

                        }

                    }
                }
            }
            catch (ManagementException ex)
            {
                // Only ManagementException is caught here; the list built up to the failure is
                // still logged and returned.
                Helpers.ShowDebug("An error occurred while querying for WMI data: " + ex.Message, false);
                Helpers.Log("An error occurred while querying for WMI data: " + ex.Message);
            }

            Helpers.Log(string.Format("Total PnpSignedDriver = {0} ; with Name and HWID = {1}", count, pnpSignedDrv_List.Count));

            return pnpSignedDrv_List;

        }
        /// <summary>
        /// Produces the same shape of list as the WMI route but reads it from
        /// DeviceFastQuery.GetAllDevices, applying the hardware-ID filter in memory after trimming
        /// instead of inside a query. CompatID, Description and DriverDate are left unset on these
        /// objects.
        /// </summary>
        internal static List<PnPSignedDriver> GetPnPSignedDriverList_SetupApi(string hardwardID = "")
        {
            List<PnPSignedDriver> pnpSignedDrv_List = new List<PnPSignedDriver>();

            var driverQueryList = DeviceFastQuery.GetAllDevices();
            foreach (var driverQuery in driverQueryList)
            {
                PnPSignedDriver pnPSignedDriver = new PnPSignedDriver()
                {
                    DeviceClass = driverQuery.DeviceClass,
                    DeviceID = driverQuery.DeviceID,
                    DeviceID_FullLength = driverQuery.DeviceID,
                    DeviceName = driverQuery.DeviceName,

                    DriverProviderName = driverQuery.DriverProviderName,
                    DriverVersion = driverQuery.DriverVersion,
                    HardWareID = driverQuery.HardWareID,
                    HardWareID_FullLength = driverQuery.HardWareID,

                    InfName = driverQuery.InfName,
                    InstallDate = driverQuery.InstallDate?.ToString(),
                    Manufacturer = driverQuery.Manufacturer,
                };

                int revStart = pnPSignedDriver.HardWareID.IgnoreCaseIndexOf("&REV");
                if (revStart > 0)
                {
                    pnPSignedDriver.HardWareID = pnPSignedDriver.HardWareID.Substring(0, revStart);
                }
                int SubsysStart = pnPSignedDriver.HardWareID.IgnoreCaseIndexOf("&SUBSYS");
                if (SubsysStart > 0)
                {
                    pnPSignedDriver.HardWareID = pnPSignedDriver.HardWareID.Substring(0, SubsysStart);
                }


                if (!string.IsNullOrEmpty(pnPSignedDriver.DeviceName) && !string.IsNullOrEmpty(pnPSignedDriver.HardWareID))
                {

                    // With no filter, every device that has a name and a trimmed ID is kept.
                    if (string.IsNullOrEmpty(hardwardID))
                    {
                        pnpSignedDrv_List.Add(pnPSignedDriver);
                    }
                    else
                    {
                        // A filter written with doubled backslashes, as the WMI query needs, is
                        // collapsed to single ones. Because the parameter itself is reassigned,
                        // this happens at the first device that reaches this point, and later
                        // iterations and the log message see the collapsed value.
                        if (hardwardID.Contains("\\\\"))
                        {
                            hardwardID = hardwardID.Replace("\\\\", "\\");
                        }

                        // Matches in either direction, ignoring case. A filter
                        // "PCI\VEN_1234&DEV_5678&SUBSYS_00001234" contains the trimmed ID
                        // "PCI\VEN_1234&DEV_5678", and a filter "VEN_1234" is contained in it, so
                        // both keep the device.
                        if (hardwardID.IgnoreCaseContains(pnPSignedDriver.HardWareID) || pnPSignedDriver.HardWareID.IgnoreCaseContains(hardwardID))
                        {
                            pnpSignedDrv_List.Add(pnPSignedDriver);
                        }

                    }

                }
            }

            // With no filter, the log compares the number of devices the query returned against
            // the number kept. With a filter, it reports only the number of matches.
            if (string.IsNullOrEmpty(hardwardID))
                Helpers.Log(string.Format("Found {0} drivers via SetupApi ; with Name and HWID = {1}", driverQueryList.Count, pnpSignedDrv_List.Count));
            else
            {
                string msg = string.Format("Found {0} drivers contains ", pnpSignedDrv_List.Count);

                // When the filter contains ';', the log writes the word HWID instead of the filter
                // text. Any matched trimmed IDs are then appended, joined by ';'.
                if (hardwardID.Contains(";"))
                {
                    msg += "HWID";
                }
                else
                {
                    msg += hardwardID;
                }

                if (pnpSignedDrv_List.Count > 0)
                    msg += " to search = " + string.Join(";", pnpSignedDrv_List.Select(d => d.HardWareID));

                Helpers.Log(msg);

            }
            return pnpSignedDrv_List;

        }

        /// <summary>
        /// Derives a lower-case region code from the current culture name split on '-'. "en-US"
        /// gives "us", "fr" gives "fr", and a three-part name such as "sr-Latn-RS" gives its second
        /// part, "latn". For "zh", the second part chooses between "tw" (TW, Hant, HK, MO or CHT)
        /// and "cn" (anything else), so "zh-Hant-TW" gives "tw" and "zh-Hans-HK" gives "cn".
        /// </summary>
        internal static string GetCountryCode()
        {
            string[] parts = CultureInfo.CurrentCulture.Name.Split('-');
            if (parts.Length > 1)
            {
                if ("zh" != parts[0])
                {
                    return parts[1].ToLower();
                }
                if (parts[1] == "TW" || parts[1] == "Hant" || parts[1] == "HK" || parts[1] == "MO" || parts[1] == "CHT")
                {
                    return "tw";
                }
                return "cn";
            }
            if (parts.Length != 0)
            {
                return parts[0].ToLower();
            }
            return "global";
        }
        /// <summary>
        /// Collects displayable installed applications from three uninstall keys in a fixed order:
        /// the current user, then the 64-bit view of the local machine, then on 64-bit systems the
        /// Wow6432Node key, whose entries are flagged. The order matters because ProcessRegKey
        /// compares each new entry against those already collected. OpenSubKey returns null for a
        /// missing key, and the helper ignores a null key.
        /// </summary>
        internal static List<Driver> GetInstalledApplicationList()
        {
            List<Driver> DriversListInReg = new List<Driver>();

            //Get Application list in CurrentUser
            //Update DriversListInReg in QueryRegistryKeyForUninstall
            Microsoft.Win32.RegistryKey UninstallRegKey_CurUser = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall");
            QueryRegistryKeyForUninstall(UninstallRegKey_CurUser, ref DriversListInReg, false);

            //Get Application list in Local_machine
            //Update DriversListInReg in QueryRegistryKeyForUninstall
            Microsoft.Win32.RegistryKey UninstallRegKey_LM3264 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            QueryRegistryKeyForUninstall(UninstallRegKey_LM3264.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"), ref DriversListInReg, false);
            if (Environment.Is64BitOperatingSystem)
            {
                QueryRegistryKeyForUninstall(UninstallRegKey_LM3264.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall"), ref DriversListInReg, true);
            }
            return DriversListInReg;
        }
        /// <summary>
        /// Uses the same three sources as the overload above, but opens each one at the given
        /// product's own key. The helper enumerates the subkeys of whatever key it receives, so
        /// entries come from subkeys beneath that product key, not from the product key's own
        /// values.
        /// </summary>
        internal static List<Driver> GetInstalledApplicationList(string productGUID)
        {
            List<Driver> DriversListInReg = new List<Driver>();
            //Get Application list in CurrentUser
            //Update DriversListInReg in QueryRegistryKeyForUninstall
            Microsoft.Win32.RegistryKey UninstallRegKey_CurUser = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + productGUID);
            QueryRegistryKeyForUninstall(UninstallRegKey_CurUser, ref DriversListInReg, false);

            //Get Application list in Local_machine
            //Update DriversListInReg in QueryRegistryKeyForUninstall
            Microsoft.Win32.RegistryKey UninstallRegKey_LM3264 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            QueryRegistryKeyForUninstall(UninstallRegKey_LM3264.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + productGUID), ref DriversListInReg, false);
            if (Environment.Is64BitOperatingSystem)
            {
                QueryRegistryKeyForUninstall(UninstallRegKey_LM3264.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\" + productGUID), ref DriversListInReg, true);
            }
            return DriversListInReg;
        }
        /// <summary>
        /// Walks every subkey name of key and passes each opened subkey to ProcessRegKey. A failure
        /// on one subkey is logged and skipped so the rest still load, while a failure listing the
        /// names is logged and ends the walk. A null key does nothing.
        /// </summary>
        private static void QueryRegistryKeyForUninstall(RegistryKey key, ref List<Driver> DriversListInReg, bool Wow6432Node)
        {
            if (key == null) return;
            try
            {
                foreach (String keyName in key.GetSubKeyNames())
                {
                    try
                    {
                        RegistryKey subkey = key.OpenSubKey(keyName);
                        ProcessRegKey(ref DriversListInReg, Wow6432Node, keyName, subkey);
                    }
                    catch (Exception ex)
                    {
                        Helpers.ShowDebug(ex.Message, false);
                    }
                }
            }
            catch (Exception ex) { Helpers.ShowDebug(ex.Message, false); }
        }
        /// <summary>
        /// Reads the uninstall values of one subkey into a Driver, drops hidden or dependent
        /// entries, and merges the rest into the list. The subkey's own name becomes Guid, and
        /// subkey.Name, the full registry path, is kept in registryPathInLocal.
        /// </summary>
        private static void ProcessRegKey(ref List<Driver> DriversListInReg, bool Wow6432Node, string keyName, RegistryKey subkey)
        {
            Driver drvTemp = new Driver();
            try
            {
                drvTemp.Name = subkey.GetValue("DisplayName") as string;
                drvTemp.DisplayVersion = subkey.GetValue("DisplayVersion") as string;
                drvTemp.Version = subkey.GetValue("Version") as string;
                // The "as int?" casts give null, rather than throwing, when a value is absent or
                // stored as another type such as a string.
                drvTemp.VersionMajor = subkey.GetValue("VersionMajor") as int?;
                drvTemp.VersionMinor = subkey.GetValue("VersionMinor") as int?;
                drvTemp.InstallDate = subkey.GetValue("InstallDate") as string;
                drvTemp.InstallLocation = subkey.GetValue("InstallLocation") as string;
                drvTemp.ReleaseType = subkey.GetValue("ReleaseType") as string;
                drvTemp.ParentDisplayName = subkey.GetValue("ParentDisplayName") as string;
                drvTemp.SystemComponent = subkey.GetValue("SystemComponent") as int?;
                drvTemp.Guid = keyName;
                drvTemp.IsInstalledInWow6432Node = Wow6432Node;
                drvTemp.registryPathInLocal = subkey.Name;
                drvTemp.Publisher = subkey.GetValue("Publisher") as string;
                drvTemp.EstimatedSize = subkey.GetValue("EstimatedSize") as int?;

                drvTemp.packageVersion = subkey.GetValue("DisplayVersion") as string;
            }
            catch (Exception)
            {
            }

            // An entry is skipped when it has no DisplayName, has any ReleaseType or
            // ParentDisplayName, or has a nonzero SystemComponent. If reading failed above, the
            // fields after the failing read stay unset, so an entry whose DisplayName could not be
            // read is dropped here.
            if (string.IsNullOrEmpty(drvTemp.Name) || !string.IsNullOrEmpty(drvTemp.ReleaseType)
                || !string.IsNullOrEmpty(drvTemp.ParentDisplayName)
                || (drvTemp.SystemComponent.HasValue && drvTemp.SystemComponent.Value != 0))
            {
                return;
            }

            // An entry must also have a DisplayVersion to be collected.
            if (!string.IsNullOrEmpty(drvTemp.Name) && !string.IsNullOrEmpty(drvTemp.DisplayVersion))
            {
                // Extract {} content from GUID
                int startIdx = drvTemp.Guid.IndexOf('{');
                // Reduces a key name such as "{guid}.suffix" to the braced part "{guid}". Names
                // without a closing brace after an opening one stay whole, and TryParse below then
                // decides whether an upgrade code is looked up.
                int endIdx = drvTemp.Guid.IndexOf('}');
                if (startIdx >= 0 && endIdx > 1 && endIdx > startIdx)
                {
                    drvTemp.Guid = drvTemp.Guid.Substring(startIdx, endIdx - startIdx + 1);
                }
                // Only key names that parse as GUIDs get an upgrade code looked up; in every other
                // case Upgrade_Guid ends up as an empty string rather than null.
                if (Guid.TryParse(drvTemp.Guid, out Guid gd))
                {
                    drvTemp.Upgrade_Guid = RegistryHelper.GetUpgradeCode(Guid.Parse(drvTemp.Guid)).ToString();
                }
                if (string.IsNullOrEmpty(drvTemp.Upgrade_Guid))
                {
                    drvTemp.Upgrade_Guid = "";
                }

                // Duplicates are detected by DisplayName, ignoring case, and a first occurrence is
                // simply added.
                if (!DriversListInReg.Exists(x => x.Name.IgnoreCaseEquals(drvTemp.Name)))
                {
                    DriversListInReg.Add(drvTemp);
                }
                else
                {
                    // FindAll returns a separate list, so removing from and adding to
                    // DriversListInReg inside this loop does not disturb the iteration. Existing
                    // entries with the same Guid cause no action. Each existing entry with a
                    // different Guid leads to one of the outcomes below, so the new entry can be
                    // added more than once when several existing entries differ.
                    List<Driver> exists = DriversListInReg.FindAll(x => x.Name.IgnoreCaseEquals(drvTemp.Name));

                    if (exists != null)
                    {
                        foreach (var exist in exists)
                        {
                            if (!exist.Guid.IgnoreCaseEquals(drvTemp.Guid))
                            {

                                // For names containing this literal, the new entry replaces an
                                // existing one only when the new entry has an InstallLocation and
                                // the existing one lacks it. Otherwise nothing is added.
                                if (exist.Name.Contains("Management Engine"))
                                {
                                    if (string.IsNullOrEmpty(exist.InstallLocation) && !string.IsNullOrEmpty(drvTemp.InstallLocation))
                                    {
                                        DriversListInReg.Remove(exist);
                                        DriversListInReg.Add(drvTemp);
                                    }
                                }
                                else if (string.IsNullOrEmpty(exist.InstallDate) && !string.IsNullOrEmpty(drvTemp.InstallDate))
                                {
                                    // For other names, a new entry with an InstallDate replaces an
                                    // existing entry that has none. For example, "App" {A} with no
                                    // date followed by "App" {B} dated 20200101 leaves only {B}.
                                    DriversListInReg.Remove(exist);
                                    DriversListInReg.Add(drvTemp);
                                }
                                else
                                {
                                    // Otherwise both entries are kept side by side.
                                    DriversListInReg.Add(drvTemp);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Picks a working folder on the first ready fixed drive with at least five times totalSize
        /// MiB free, creating the folder if needed. It returns an empty string when no drive
        /// qualifies or anything throws. For example, a totalSize of 400 requires 2000 MiB,
        /// compared against AvailableFreeSpace after dividing its bytes by 1024 twice.
        /// </summary>
        public static string GetTempFolderPath(int totalSize)
        {
            const int BUFFER_TIMES = 5;
            int NeedSize = totalSize * BUFFER_TIMES;
            try
            {
                System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
                string tempfolderPath = Environment.ExpandEnvironmentVariables(@"%SystemRoot%\Temp\");
                // For "C:\Windows\Temp\" this yields "C:\", the same form as DriveInfo.Name, so
                // the loop can recognise the system drive. tempfolderPath is reused below as the
                // base folder and is usually replaced.
                string SystemDrive = tempfolderPath != null ? tempfolderPath.Split(':')[0] + ":\\" : string.Empty;


                //Load Temp folder path saved 
                try
                {
                    string tmpFolderPath = Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_CommonApplicationData__, Constants.__FN_DAT_TEMP_FOLDER_PATH__);

                    // A saved path is accepted only when its file holds more than 10 characters.
                    // The CommonApplicationData file is tried first, then the LocalApplicationData
                    // file, then the configured constant; the system temp path remains only when
                    // all three are unavailable.
                    if (File.Exists(tmpFolderPath) && File.ReadAllText(tmpFolderPath).Length > 10)
                    {
                        tempfolderPath = File.ReadAllText(tmpFolderPath);
                        Helpers.Log("Set temp folder path to " + tempfolderPath + " from CommonApplicationData");
                    }
                    else
                    {
                        tmpFolderPath = Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_LocalApplicationData__, Constants.__FN_DAT_TEMP_FOLDER_PATH__);
                        if (File.Exists(tmpFolderPath) && File.ReadAllText(tmpFolderPath).Length > 10)
                        {
                            tempfolderPath = File.ReadAllText(tmpFolderPath);
                            Helpers.Log("Set temp folder path to " + tempfolderPath + " from LocalApplicationData");
                        }
                        else if (!string.IsNullOrEmpty(Constants.__FOLDER_PATH_TEMP_FOLDER__))
                        {
                            tempfolderPath = Constants.__FOLDER_PATH_TEMP_FOLDER__;
                        }
                    }

                }
                catch (Exception ex)
                {
                    Helpers.Log("Failed to get User's Downloads folder. " + ex.Message);
                    // Any failure while reading the saved path clears it, so the Public Downloads
                    // fallback below applies.
                    tempfolderPath = string.Empty;
                }

                //Log history file and folder can be deleted in user download folder, so change user folder to public
                if (string.IsNullOrEmpty(tempfolderPath) || !Directory.Exists(tempfolderPath))
                {
                    tempfolderPath = KnownFolderPaths.KnownFolders.GetPath(KnownFolderPaths.KnownFolder.PublicDownloads);
                }


                // A base path containing a space is replaced with Public Downloads. The
                // replacement is not checked for spaces here, but the candidate check inside the
                // loop handles a space in the final folder.
                if (tempfolderPath.Contains(" "))
                {
                    Helpers.Log("Change temp root from \"" + tempfolderPath + "\" to \"" + KnownFolderPaths.KnownFolders.GetPath(KnownFolderPaths.KnownFolder.PublicDownloads) + "\"");
                    tempfolderPath = KnownFolderPaths.KnownFolders.GetPath(KnownFolderPaths.KnownFolder.PublicDownloads);

                }
                // Holds the candidate built for the last qualifying drive. After the loop it names
                // the folder whose creation failed most recently, or it stays empty when no drive
                // qualified.
                string secondFolder = "";

                // The first ready fixed drive in GetDrives order with enough free space wins. The
                // system drive uses LiveUpdate under the base folder, and other drives use
                // <root>Temp\LiveUpdate. A candidate containing a space moves to
                // PELRAVEL\LiveUpdate at the system drive root.
                for (int i = 0; i < drives.Length; i++)
                {
                    if (drives[i].IsReady && drives[i].DriveType == System.IO.DriveType.Fixed && (int)(drives[i].AvailableFreeSpace / 1024 / 1024) >= NeedSize)
                    {
                        // The drive name is compared with the root derived from %SystemRoot%,
                        // ignoring case; only the system drive builds its candidate from the base
                        // folder chosen above.
                        if (SystemDrive.IgnoreCaseEquals(drives[i].Name))
                        {
                            secondFolder = FileProcess.CombinePath(tempfolderPath, @"LiveUpdate\");
                            if (secondFolder.Contains(" "))
                            {
                                secondFolder = FileProcess.CombinePath(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)), "PELRAVEL", "LiveUpdate\\");
                            }
                            if (CreateTempFolder(secondFolder))
                            {
                                return secondFolder;
                            }
                            else
                                continue;
                        }
                        else
                        {
                            secondFolder = FileProcess.CombinePath(drives[i].Name, "Temp", "LiveUpdate") + "\\";
                            if (secondFolder.Contains(" "))
                            {
                                secondFolder = FileProcess.CombinePath(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)), "PELRAVEL", "LiveUpdate\\");
                            }
                            if (CreateTempFolder(secondFolder))
                            {
                                return secondFolder;
                            }

                        }

                    }
                }
                // Makes one more creation attempt on the last candidate before giving up.
                if (!string.IsNullOrEmpty(secondFolder))
                {
                    if (CreateTempFolder(secondFolder))
                        return secondFolder;
                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                Helpers.Log(ex.Message);
            }

            return string.Empty;

        }
        /// <summary>
        /// Returns true when the folder already exists or was created. Any exception is logged and
        /// gives false, so the caller moves on to the next drive.
        /// </summary>
        private static bool CreateTempFolder(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return true;
            }
            catch (Exception ex)
            {
                Helpers.Log(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Builds an OEM image version string from files under System32\oobe\OEM, and returns
        /// "non-OEM" when the files are absent or reading fails. Registry.GetValue returns null
        /// when the key itself is missing, and the exception from calling ToString on it is caught,
        /// which also gives the default.
        /// </summary>
        internal static string GetHdiVersion()
        {
            string strTmp = "non-OEM";
            try
            {
                string strHddFolder = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\oobe\\OEM";
                // The branch depends on whether ProductName contains the character '7'.
                if (Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "ProductName", "").ToString().Contains("7"))
                {
                    if (Directory.Exists(strHddFolder) && File.Exists(FileProcess.CombinePath(strHddFolder, "Releasenote.txt")))
                    {
                        // Later lines overwrite earlier ones. A "Version:" line replaces the whole
                        // value with the rest of that line, and a "PN:" line adds its part number
                        // in front when a version was already read. "Version:1.2" followed by
                        // "PN:AB" gives "AB 1.2", while the reverse order gives "1.2". Any spaces
                        // after the colon are kept.
                        foreach (string strTxt in File.ReadLines(FileProcess.CombinePath(strHddFolder, "Releasenote.txt")))
                        {
                            if (strTxt.Contains("Version:"))
                            {
                                strTmp = strTxt.Replace("Version:", "");
                            }
                            else if (strTxt.Contains("PN:"))
                            {
                                if (strTmp != "non-OEM")
                                {
                                    strTmp = strTxt.Replace("PN:", "") + " " + strTmp;
                                }
                                else
                                {
                                    strTmp = strTxt.Replace("PN:", "");
                                }
                            }
                        }
                    }
                }
                else
                {
                    // This branch reads the serial file and the version file from the Log
                    // subfolder, and both files must exist.
                    strHddFolder = strHddFolder + "\\Log";
                    if (Directory.Exists(strHddFolder) && File.Exists(FileProcess.CombinePath(strHddFolder, "HddImageSN.txt")) && File.Exists(FileProcess.CombinePath(strHddFolder, "HDIver.txt")))
                    {
                        strTmp = File.ReadAllText(FileProcess.CombinePath(strHddFolder, "HddImageSN.txt")) + " " + File.ReadAllText(FileProcess.CombinePath(strHddFolder, "HDIver.txt"));
                        // Line breaks become spaces so the combined text stays on one line.
                        strTmp = strTmp.Replace("\r\n", " ");
                    }
                }
            }
            catch (Exception ex)
            {
                Helpers.ShowDebug(ex.Message, false);
            }
            return strTmp;
        }
        /// <summary>
        /// Extracts a number from a model name, falling back to the BIOS SystemProductName when
        /// none is given, and splits the name on spaces, hyphens and dots. It returns -1 when no
        /// rule matches or anything throws.
        /// </summary>
        internal static int GetIntelGenByMarketingName(string MktName)
        {
            int unknownGen = -1;
            try
            {

                if (string.IsNullOrEmpty(MktName))
                {
                    try
                    {
                        MktName = Registry.GetValue("HKEY_LOCAL_MACHINE\\HARDWARE\\DESCRIPTION\\System\\BIOS", "SystemProductName", "").ToString();
                    }
                    catch (Exception)
                    {
                        MktName = "";
                    }
                }

                string[] MktNames = MktName.SplitRemoveEmptyEntries(new char[] { ' ', '-', '.' });
                if (MktNames != null && MktNames.Length >= 2)
                {
                    // A first token starting with an uppercase P, M or C, when there are at least
                    // three tokens, returns the leading digits of the third token after dropping
                    // its first character, so "P1 X G12" gives 12. With only two tokens, such
                    // names fall through to the checks below.
                    if (MktNames[0].StartsWith("P") || MktNames[0].StartsWith("M") || MktNames[0].StartsWith("C"))
                    {
                        if (MktNames.Length >= 3)
                        {
                            return RegexMatched_Int(MktNames[2].Remove(0, 1));
                        }

                    }

                    // Two tokens whose second token starts with a digit give those digits, so
                    // "Model 550X" gives 550.
                    if (MktNames.Length == 2 && Regex.IsMatch(MktNames[1], "^\\d+")) //for RT AMD rx550
                    {
                        return RegexMatched_Int(MktNames[1]);
                    }
                    // Three tokens whose third token starts with a digit give those digits when
                    // the first token does not start with P, M or C, so "Box A 1030" gives 1030.
                    if (MktNames.Length == 3 && Regex.IsMatch(MktNames[2], "^\\d+"))//for RT intel GT1030
                    {
                        return RegexMatched_Int(MktNames[2]);
                    }

                    // Two or more tokens that match no rule give -1 here; fewer than two tokens
                    // reach the final return.
                    return unknownGen;
                }

            }
            catch (Exception ex)
            {
                Helpers.ShowDebug(ex.Message, false);
            }
            return unknownGen;
        }
        /// <summary>
        /// Returns the run of digits at the start of input as an int, or -1 when input does not
        /// start with a digit or the digits overflow int. For example, "12abc" gives 12 and
        /// "99999999999" gives -1.
        /// </summary>
        internal static int RegexMatched_Int(string input)
        {
            string pattern = "^\\d+";
            Match strGenMatch = Regex.Match(input, pattern, RegexOptions.IgnoreCase);
            if (strGenMatch.Success)
            {
                if (int.TryParse(strGenMatch.Value, out int result))
                {
                    return result;
                }
            }
            return -1;
        }
        /// <summary>
        /// Uses the same "&amp;REV" then "&amp;SUBSYS" trimming as the driver-list routes, but with
        /// plain IndexOf, which is case-sensitive, so a lower-case "&amp;rev" stays in place.
        /// </summary>
        private static string TrimHwidToTwoPart(string hwid)
        {
            int revStart = hwid.IndexOf("&REV");
            if (revStart > 0) hwid = hwid.Substring(0, revStart);

            int subsysStart = hwid.IndexOf("&SUBSYS");
            if (subsysStart > 0) hwid = hwid.Substring(0, subsysStart);

            return hwid;
        }
        /// <summary>
        /// Enumerates all present devices through the SetupAPI wrapper and maps each one to
        /// PnPSignedDriver, taking driver details from the device's driver registry values where
        /// available. count tallies every device visited, including ones that fail or are dropped,
        /// and is logged with the kept total.
        /// </summary>
        internal static List<PnPSignedDriver> GetDeviceInfoViaSetupApi(bool showErrorMessageInDebugBuild = false)
        {
            List<PnPSignedDriver> driverList = new List<PnPSignedDriver>();
            // With the flag set, " - SetupApi" is appended to every device name built below, so
            // the source shows in the names.
            string ExceptionText = showErrorMessageInDebugBuild ? " - SetupApi" : "";
            int count = 0;
            try
            {
                DeviceEnumeratorInfo enumerator = new DeviceEnumeratorInfo(DEIFlags.DIGCF_AllClasses | DEIFlags.DIGCF_Present, IntPtr.Zero);
                List<DeviceItem> deviceList = enumerator.DeviceList;
                DeviceSelectionHelper.EnumerateDevices(enumerator, null, showErrorMessageInDebugBuild);
                if (deviceList != null && deviceList.Count > 0)
                {
                    for (int i = 0; i < deviceList.Count; i++)
                    {
                        count++;
                        try
                        {
                            DeviceItem device = deviceList[i];
                            var reg = device.DriverRegistryList;
                            var tempDriverClassGuid = device.DeviceInterfaceGuid;
                            PnPSignedDriver curPnPSignedDrv = new PnPSignedDriver
                            {
                                CompatID = tempDriverClassGuid,
                                Description = reg != null && reg.TryGetValue("DriverDesc", out var desc) ? desc?.ToString() : device.DeviceDescription,
                                DeviceClass = device.DeviceInterfaceGuid,
                                DeviceID = device.mDeviceId,
                                DeviceID_FullLength = device.mDeviceId,
                                DeviceName = !string.IsNullOrEmpty(device.mLastDriverName) ? device.mLastDriverName + ExceptionText : "",
                                DriverDate = reg != null && reg.TryGetValue("DriverDate", out var drvDate) ? drvDate?.ToString() : "",
                                DriverProviderName = reg != null && reg.TryGetValue("ProviderName", out var provider) ? provider?.ToString() : "",
                                DriverVersion = device.DriverVersion.Equals("1.0.0.0") ? reg != null && reg.TryGetValue("DriverVersion", out var ver) ? ver?.ToString() : "" : device.DriverVersion,
                                HardWareID = device.mDeviceId ?? "",
                                HardWareID_FullLength = device.mDeviceId ?? "",
                                InfName = reg != null && reg.TryGetValue("InfPath", out var inf) ? inf?.ToString() : "",
                                InstallDate = reg != null && reg.TryGetValue("DriverDate", out var installDate) ? installDate?.ToString() : "",
                                Manufacturer = device.Manufacturer
                            };
                            // The hardware ID is the device instance ID, trimmed here while the
                            // full-length field keeps it whole.
                            curPnPSignedDrv.HardWareID = TrimHwidToTwoPart(curPnPSignedDrv.HardWareID);
                            // The name falls back from the last driver name to the description,
                            // each with the suffix. With neither available, the name is the suffix
                            // alone, which is empty unless the flag is set, so only with the flag
                            // set do nameless devices pass the filter below.
                            if (string.IsNullOrEmpty(curPnPSignedDrv.DeviceName))
                            {
                                if (!string.IsNullOrEmpty(curPnPSignedDrv.Description))
                                {
                                    curPnPSignedDrv.DeviceName = curPnPSignedDrv.Description + ExceptionText;
                                }
                                else
                                {
                                    curPnPSignedDrv.DeviceName = ExceptionText ?? "";
                                }
                            }
                            if (!string.IsNullOrEmpty(curPnPSignedDrv.DeviceName) && !string.IsNullOrEmpty(curPnPSignedDrv.HardWareID))
                            {
                                driverList.Add(curPnPSignedDrv);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure during enumeration is logged, and the devices collected before it are
                // still returned.
                Helpers.Log(ex.Message);
            }

            Helpers.Log($"Total DeviceInfo retrieved via SetupApi = {count} ; with Name and HWID = {driverList.Count}");
            return driverList;
        }
    }
}
