using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace API_Live_Update
{
    /// <summary>
    /// The update engine's data: what this notebook has installed (applications from the registry,
    /// drivers of the PnP devices), the items the server offers that are newer or missing, the
    /// install history and the list being installed. The lists are kept as JSON files in the
    /// settings folders that the Live Update page reads.
    /// </summary>
    public class DataSet
    {
        internal const string NotInstalled = "Not installed";
        internal const string GearDeviceGuid = "GEAR_DEVICE";

        public List<Driver> DrvLst_NeedToBeUpdated { get; set; } = new List<Driver>();
        public List<Driver> DrvLst_InHistory { get; set; } = new List<Driver>();
        public List<Driver> DrvLst_InRegistry { get; set; } = new List<Driver>();
        public List<PnPSignedDriver> DrvLst_InPnPSignedDriver { get; set; } = new List<PnPSignedDriver>();

        public string MarketingName { get; set; } = "";
        public string UiLanguage { get; set; } = "";
        public bool IsDebugging { get; set; }
        public bool DeviceFW_LU_Initialized { get; set; }

        /// <summary>
        /// The list of new updates as the page takes it ("GetScanResult").
        /// </summary>
        public string DrvListInJsonString
        {
            get { return JsonConvert.SerializeObject(DrvLst_NeedToBeUpdated); }
        }

        public DataSet()
        {
            UiLanguage = SysInfo.GetCountryCode();
            IsDebugging = File.Exists(Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_CommonApplicationData__, Constants.__FN_LIVEUPDATE_TEST_FLAG__));
            try
            {
                string[] productInfo = SysInfo.GetProductInfo();
                if (productInfo != null && !string.IsNullOrEmpty(productInfo[0]))
                    MarketingName = productInfo[0];
            }
            catch (Exception ex)
            {
                Helpers.Log("Failed to read the product name. " + ex.Message);
            }
            if (string.IsNullOrEmpty(MarketingName) && DataCenter.PlatformInfo != null)
                MarketingName = DataCenter.PlatformInfo.MKT ?? "";

            DrvLst_InHistory = LoadListFromFile(SettingsFile(Constants.__FN_DAT_UPDATE_HISTORY_LIST__));
        }

        #region Local inventory

        /// <summary>
        /// Reads again the installed applications and the drivers of the present devices.
        /// </summary>
        public void RefreshApAndDrvList()
        {
            try
            {
                DrvLst_InRegistry = SysInfo.GetInstalledApplicationList();
            }
            catch (Exception ex)
            {
                Helpers.Log("Failed to read the installed applications. " + ex.Message);
            }
            try
            {
                DrvLst_InPnPSignedDriver = SysInfo.GetPnPSignedDriverList();
            }
            catch (Exception ex)
            {
                Helpers.Log("Failed to read the device drivers. " + ex.Message);
            }
            Helpers.Log($"Installed applications = {DrvLst_InRegistry.Count} ; device drivers = {DrvLst_InPnPSignedDriver.Count}");
        }

        /// <summary>
        /// Compares two dotted version numbers part by part; a missing part counts as 0 and a
        /// part that is not a number is compared as text.
        /// </summary>
        internal static Driver.VersionComparsionResult CompareVersion(string localVersion, string serverVersion)
        {
            if (string.IsNullOrWhiteSpace(serverVersion))
                return Driver.VersionComparsionResult.ServerIsMissing;
            if (string.IsNullOrWhiteSpace(localVersion) || localVersion == NotInstalled)
                return Driver.VersionComparsionResult.LocalIsMissing;

            string[] local = localVersion.Trim().SplitRemoveEmptyEntries('.', ',', ' ');
            string[] server = serverVersion.Trim().SplitRemoveEmptyEntries('.', ',', ' ');
            for (int i = 0; i < Math.Max(local.Length, server.Length); i++)
            {
                string l = i < local.Length ? local[i] : "0";
                string s = i < server.Length ? server[i] : "0";
                int diff;
                if (long.TryParse(l, out long lNum) && long.TryParse(s, out long sNum))
                    diff = lNum.CompareTo(sNum);
                else
                    diff = string.Compare(l, s, StringComparison.OrdinalIgnoreCase);

                if (diff < 0)
                    return Driver.VersionComparsionResult.ServerIsNwer;
                if (diff > 0)
                    return Driver.VersionComparsionResult.LocalIsNewer;
            }
            return Driver.VersionComparsionResult.SameVersion;
        }

        /// <summary>
        /// The hardware IDs an item names in DeviceID, separated by ';'.
        /// </summary>
        private static string[] HardwareIdsOf(Driver drv)
        {
            return (drv.DeviceID ?? "").SplitRemoveEmptyEntries(';');
        }

        /// <summary>
        /// Finds the item on this machine: a device whose hardware ID it names, else an installed
        /// application with its GUID, upgrade code or name. Sets where it was found and the
        /// installed version ("Not installed" when it is nowhere).
        /// </summary>
        private void FindInLocal(Driver drv)
        {
            foreach (string hwid in HardwareIdsOf(drv))
            {
                PnPSignedDriver pnp = DrvLst_InPnPSignedDriver.FirstOrDefault(p => p.HardWareID.IgnoreCaseContains(hwid) || hwid.IgnoreCaseContains(p.HardWareID));
                if (pnp != null)
                {
                    drv.FoundIn = Driver.FoundInLocalBy.HardWareID;
                    drv.InstalledVersion = pnp.DriverVersion;
                    drv.DriverVersion = pnp.DriverVersion;
                    drv.hardwareIdInLocal = pnp.HardWareID;
                    drv.HardWareID_FullLength = pnp.HardWareID_FullLength;
                    drv.DeviceID_FullLength = pnp.DeviceID_FullLength;
                    drv.InstalledInfName = pnp.InfName;
                    drv.ExistsInLocalMachine = true;
                    return;
                }
            }

            Driver app = null;
            if (!string.IsNullOrEmpty(drv.Guid))
                app = DrvLst_InRegistry.FirstOrDefault(a => a.Guid.IgnoreCaseEquals(drv.Guid) || (!string.IsNullOrEmpty(a.Upgrade_Guid) && a.Upgrade_Guid.IgnoreCaseEquals(drv.Guid)));
            if (app == null && !string.IsNullOrEmpty(drv.Upgrade_Guid))
                app = DrvLst_InRegistry.FirstOrDefault(a => a.Upgrade_Guid.IgnoreCaseEquals(drv.Upgrade_Guid));
            if (app != null)
            {
                drv.FoundIn = Driver.FoundInLocalBy.Registry;
            }
            else if (!string.IsNullOrEmpty(drv.Name))
            {
                app = DrvLst_InRegistry.FirstOrDefault(a => a.Name.IgnoreCaseEquals(drv.Name));
                if (app != null)
                    drv.FoundIn = Driver.FoundInLocalBy.Name;
            }

            if (app != null)
            {
                drv.InstalledVersion = app.DisplayVersion;
                drv.registryPathInLocal = app.registryPathInLocal;
                drv.IsInstalledInWow6432Node = app.IsInstalledInWow6432Node;
                drv.InstallLocation = app.InstallLocation;
                drv.ExistsInLocalMachine = true;
            }
            else
            {
                drv.FoundIn = Driver.FoundInLocalBy.NULL;
                drv.InstalledVersion = NotInstalled;
                drv.ExistsInLocalMachine = false;
            }
        }

        #endregion

        #region Server list

        /// <summary>
        /// Reads the server's reply (a JSON list of update items), finds each item on this machine
        /// and adds those whose server version is newer, or that are not installed, to
        /// DrvLst_NeedToBeUpdated. The reply and the items kept are saved beside the settings.
        /// </summary>
        public void CheckForDriverAndAppUpdates(string json, Driver.DriverCategory category, string os)
        {
            List<Driver> serverList = JsonConvert.DeserializeObject<List<Driver>>(json) ?? new List<Driver>();
            List<Driver> newItems = new List<Driver>();
            foreach (Driver drv in serverList)
            {
                if (drv == null || string.IsNullOrEmpty(drv.Name))
                    continue;
                if (string.IsNullOrEmpty(drv.Category))
                    drv.Category = category.ToString();
                if (string.IsNullOrEmpty(drv.DisplayVersion))
                    drv.DisplayVersion = drv.Version;
                if (string.IsNullOrEmpty(drv.OS))
                    drv.OS = os;
                if (drv.ReleaseDate == default(DateTime) && DateTime.TryParse(drv.Release_date, out DateTime releaseDate))
                    drv.ReleaseDate = releaseDate;
                drv.GetDescriptionLink();

                FindInLocal(drv);
                Driver.VersionComparsionResult result = CompareVersion(drv.InstalledVersion, drv.DisplayVersion);
                if (result == Driver.VersionComparsionResult.ServerIsNwer || result == Driver.VersionComparsionResult.LocalIsMissing)
                {
                    drv.ServerHasNewerVersion = true;
                    drv.IsShowingDownloadButton = true;
                    drv.CurrentStatus = Driver.ProcessStatus.InWaitingList;
                    if (!DrvLst_NeedToBeUpdated.Any(d => d.Name.IgnoreCaseEquals(drv.Name) && d.Guid.IgnoreCaseEquals(drv.Guid) && d.OS.IgnoreCaseEquals(drv.OS)))
                    {
                        DrvLst_NeedToBeUpdated.Add(drv);
                        newItems.Add(drv);
                    }
                }
                Helpers.Log($"{category} \"{drv.Name}\": local={drv.InstalledVersion} ({drv.FoundIn}) ; server={drv.DisplayVersion} ; {result}");
            }

            bool isUtility = category == Driver.DriverCategory.Utility;
            SaveTextToFile(isUtility ? Constants.__FN_DAT_UPDATE_SERVER_LIST_UTILITY_1__ : Constants.__FN_DAT_UPDATE_SERVER_LIST_DRIVER_1__, json);
            SaveListToFile(isUtility ? Constants.__FN_DAT_UPDATE_SERVER_LIST_UTILITY_2__ : Constants.__FN_DAT_UPDATE_SERVER_LIST_DRIVER_2__, newItems);
        }

        /// <summary>
        /// Firmware updates of the attached gaming devices, from the device update library
        /// (Support\API_LiveUpdate.dll). Gives an empty list when the library is missing or finds
        /// nothing.
        /// </summary>
        public List<Driver> CheckGearDeviceUpdate(string os)
        {
            List<Driver> gearList = new List<Driver>();
            try
            {
                if (!DeviceFW_LU_Initialized && Define_Dll.LU_Initialize(0) > 0)
                    DeviceFW_LU_Initialized = true;
                if (!DeviceFW_LU_Initialized)
                    return gearList;

                Define_Dll.LU_Scan(0, out st_SupportList supportList);
                for (int i = 0; i < supportList.Counts; i++)
                {
                    st_SupportItem item = supportList.info[i];
                    if (item.Installed != (int)eInstallStatus.Updatable && item.Installed != (int)eInstallStatus.Not_Install)
                        continue;

                    gearList.Add(new Driver
                    {
                        Name = item.Name,
                        Category = Driver.DriverCategory.Firmware.ToString(),
                        Type = item.Type.ToString(),
                        Version = item.OnlineVersion,
                        DisplayVersion = item.OnlineVersion,
                        InstalledVersion = string.IsNullOrEmpty(item.LocalVersion) ? NotInstalled : item.LocalVersion,
                        Size = item.Size,
                        Description = item.Description,
                        DeviceID = item.HardwareId,
                        Link = item.URL_FilePath + item.URL_FileName,
                        File = item.URL_FileName,
                        Siparam = item.SetupParm,
                        reboot = (item.InstallReboot != 0).ToString(),
                        InstallStatus = item.Installed.ToString(),
                        Guid = GearDeviceGuid,
                        Other = DataCenter.ModuleString,
                        FoundIn = Driver.FoundInLocalBy.Modules,
                        OS = os,
                        ServerHasNewerVersion = true,
                        IsShowingDownloadButton = true,
                        CurrentStatus = Driver.ProcessStatus.InWaitingList
                    });
                }
            }
            catch (Exception ex)
            {
                Helpers.Log("No device FW update: " + ex.Message);
            }
            return gearList;
        }

        /// <summary>
        /// After its setup ran: whether the place the item was found in (registry or device, both
        /// when it was found in neither) now holds the server's version or a newer one.
        /// </summary>
        public bool IsSuccessfullyInstalled(Driver drv)
        {
            if (drv == null)
                return false;
            try
            {
                if (drv.FoundIn == Driver.FoundInLocalBy.HardWareID || drv.FoundIn == Driver.FoundInLocalBy.NULL)
                {
                    foreach (string hwid in string.IsNullOrEmpty(drv.hardwareIdInLocal) ? HardwareIdsOf(drv) : new[] { drv.hardwareIdInLocal })
                    {
                        if (SysInfo.GetPnPSignedDriverList(hwid).Any(p => IsUpToDate(p.DriverVersion, drv.DisplayVersion)))
                        {
                            drv.FoundIn = Driver.FoundInLocalBy.HardWareID;
                            return true;
                        }
                    }
                }
                if (drv.FoundIn != Driver.FoundInLocalBy.HardWareID && !string.IsNullOrEmpty(drv.Guid))
                {
                    if (SysInfo.GetInstalledApplicationList(drv.Guid).Any(a => IsUpToDate(a.DisplayVersion, drv.DisplayVersion)))
                    {
                        drv.FoundIn = Driver.FoundInLocalBy.Registry;
                        return true;
                    }
                }
                if (drv.FoundIn == Driver.FoundInLocalBy.Name)
                {
                    return SysInfo.GetInstalledApplicationList().Any(a => a.Name.IgnoreCaseEquals(drv.Name) && IsUpToDate(a.DisplayVersion, drv.DisplayVersion));
                }
            }
            catch (Exception ex)
            {
                Helpers.Log("Failed to check the installed version. " + ex.Message);
            }
            return false;
        }

        private static bool IsUpToDate(string localVersion, string serverVersion)
        {
            Driver.VersionComparsionResult result = CompareVersion(localVersion, serverVersion);
            return result == Driver.VersionComparsionResult.SameVersion || result == Driver.VersionComparsionResult.LocalIsNewer;
        }

        #endregion

        #region Files

        private static string SettingsFile(string filename)
        {
            return Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_CommonApplicationData__, filename);
        }

        private static void SaveTextToFile(string filename, string text)
        {
            try
            {
                Directory.CreateDirectory(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_CommonApplicationData__);
                File.WriteAllText(SettingsFile(filename), text ?? "");
            }
            catch (Exception ex)
            {
                Helpers.Log($"Failed to save {filename}. " + ex.Message);
            }
        }

        private static void SaveListToFile(string filename, List<Driver> drvList)
        {
            SaveTextToFile(filename, JsonConvert.SerializeObject(drvList ?? new List<Driver>()));
        }

        private static List<Driver> LoadListFromFile(string fullPath)
        {
            try
            {
                if (File.Exists(fullPath))
                    return JsonConvert.DeserializeObject<List<Driver>>(File.ReadAllText(fullPath)) ?? new List<Driver>();
            }
            catch (Exception ex)
            {
                Helpers.Log($"Failed to load {fullPath}. " + ex.Message);
            }
            return new List<Driver>();
        }

        public void SaveStoredUpdatesToFile(List<Driver> drvList)
        {
            SaveListToFile(Constants.__FN_DAT_STORED_UPDATE_LIST__, drvList);
        }

        public List<Driver> LoadStoredUpdatesFromFile()
        {
            return LoadListFromFile(SettingsFile(Constants.__FN_DAT_STORED_UPDATE_LIST__));
        }

        public void SaveUpdateHistoryToFile(List<Driver> drvList)
        {
            SaveListToFile(Constants.__FN_DAT_UPDATE_HISTORY_LIST__, drvList);
        }

        /// <summary>
        /// The items the page chose to install: it writes them to UpdateProgress.dat in the common
        /// settings folder and in the user's folder it sends with "SetPathToLocalAppData".
        /// </summary>
        public List<Driver> LoadUpdateProgressFromFile()
        {
            List<Driver> drvList = LoadListFromFile(SettingsFile(Constants.__FN_DAT_UPDATE_PROGRESS__));
            if (drvList.Count == 0)
                drvList = LoadListFromFile(Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_LocalApplicationData__, Constants.__FN_DAT_UPDATE_PROGRESS__));
            return drvList;
        }

        /// <summary>
        /// Writes the install list with each item's status to both places the page reads it from.
        /// </summary>
        public void SaveUpdateProgressToFile(List<Driver> drvList)
        {
            string json = JsonConvert.SerializeObject(drvList ?? new List<Driver>());
            SaveTextToFile(Constants.__FN_DAT_UPDATE_PROGRESS__, json);
            try
            {
                if (Directory.Exists(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_LocalApplicationData__))
                    File.WriteAllText(Path.Combine(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS_LocalApplicationData__, Constants.__FN_DAT_UPDATE_PROGRESS__), json);
            }
            catch (Exception ex)
            {
                Helpers.Log($"Failed to save {Constants.__FN_DAT_UPDATE_PROGRESS__} for the user. " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Starts the driver roll-back helper (DriverRollbacker.exe, beside this plug-in), which
        /// serves one request on the pipe "RollbackPipe1". Runs with this process's rights, which
        /// the roll-back needs.
        /// </summary>
        public void ExecuteRollbackProgram()
        {
            string exePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "DriverRollbacker.exe");
            Helpers.Log("Start " + exePath);
            Process.Start(new ProcessStartInfo(exePath) { UseShellExecute = false, CreateNoWindow = true });
        }
    }
}
