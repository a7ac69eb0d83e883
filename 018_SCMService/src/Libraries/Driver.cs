/*
 * Describes one installed program read from the registry Uninstall keys.
 * GetInstalledApplicationList fills only the key name, display name and version, publisher,
 * install date and location, uninstall string, WOW flag and registry path; the other string
 * properties stay null.
 */
using System;
using System.Collections.Generic;
using System.Management;
using IniParser;
using Microsoft.Win32;

namespace SCM_Service.Libraries
{
    public class Driver
    {
        private bool _isInstalledInWow6432Node;

        /// <summary>
        /// Holds the Uninstall subkey name exactly as found, whatever its form.
        /// </summary>
        public string GUID { get; set; }
        public string DisplayName { get; set; }
        public string DriverVersion { get; set; }
        public string Publisher { get; set; }
        public string VersionMinor { get; set; }
        public string VersionMajor { get; set; }       
        public string Version { get; set; }        
        public string HelpLink { get; set; }
        public string HelpTelephone { get; set; }
        public string InstallDate { get; set; }
        public string InstallLocation { get; set; }
        public string InstallSource { get; set; }        
        public string URLInfoAbout { get; set; }
        public string URLUpdateInfo { get; set; }        
        public string AuthorizedCDFPrefix { get; set; }
        public string Comments { get; set; }
        public string Contact { get; set; }
        public string EstimatedSize { get; set; }        
        public string Language { get; set; }
        public string ModifyPath { get; set; }
        public string Readme { get; set; }
        public string UninstallString { get; set; }
        public string SettingsIdentifier { get; set; }        
        public string Size { get; set; }
        public string Upgrade_Guid { get; set; }        
        public string DeviceID { get; set; }
        public string packageVersion { get; set; }
        public string DisplayVersion { get; set; }        
        public string InstallStatus { get; set; }
        public string InstalledVersion { get; set; }
        public int SizeInt { get; set; }        

        public bool IsInstalledInWow6432Node
        {
            get
            {
                return _isInstalledInWow6432Node;
            }
            set
            {
                _isInstalledInWow6432Node = value;
            }
        }

        /// <summary>
        /// Defaults to true; GetInstalledApplicationList never sets it.
        /// </summary>
        public bool ExistsInLocalMachine = true;  // write permission of LocalMachine
        /// <summary>
        /// Path relative to HKEY_LOCAL_MACHINE. It reads the same in both registry views, so
        /// IsInstalledInWow6432Node tells which view it refers to.
        /// </summary>
        public string registryPathInLocal = "";

        /// <summary>
        /// The programs listed under the machine's Uninstall keys, 64-bit view first, then the
        /// 32-bit (WOW6432Node) one; entries without a DisplayName are skipped.
        /// </summary>
        public static List<Driver> GetInstalledApplicationList()
        {
            List<Driver> list = new List<Driver>();
            string uninstallPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            // The 64-bit view comes first, so on a 64-bit Windows native entries precede 32-bit
            // ones. A program registered in both views appears twice.
            foreach (RegistryView view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
            {
                try
                {
                    // Each view has its own try: an error stops only that view's scan, keeps
                    // entries already added, and still lets the other view be read.
                    using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                    using (RegistryKey uninstall = baseKey.OpenSubKey(uninstallPath))
                    {
                        if (uninstall == null)
                            continue;
                        foreach (string name in uninstall.GetSubKeyNames())
                        {
                            using (RegistryKey entry = uninstall.OpenSubKey(name))
                            {
                                // entry is null when the subkey cannot be opened; the ?. then
                                // makes displayName null, and the entry is skipped.
                                string displayName = entry?.GetValue("DisplayName") as string;
                                if (string.IsNullOrEmpty(displayName))
                                    continue;

                                Driver driver = new Driver();
                                driver.GUID = name;
                                driver.DisplayName = displayName;
                                // Convert.ToString turns a missing value (null) into an empty
                                // string, so these fields are never null.
                                driver.DisplayVersion = Convert.ToString(entry.GetValue("DisplayVersion"));
                                driver.Publisher = Convert.ToString(entry.GetValue("Publisher"));
                                driver.InstallDate = Convert.ToString(entry.GetValue("InstallDate"));
                                driver.InstallLocation = Convert.ToString(entry.GetValue("InstallLocation"));
                                driver.UninstallString = Convert.ToString(entry.GetValue("UninstallString"));
                                // True only for entries from the 32-bit view on a 64-bit OS.
                                driver.IsInstalledInWow6432Node = view == RegistryView.Registry32 && Environment.Is64BitOperatingSystem;
                                driver.registryPathInLocal = uninstallPath + "\\" + name;
                                list.Add(driver);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                // A 32-bit Windows has one view only.
                if (!Environment.Is64BitOperatingSystem)
                    break;
            }
            return list;
        }
    }
}
