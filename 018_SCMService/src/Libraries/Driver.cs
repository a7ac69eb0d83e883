using System;
using System.Management;
using IniParser;
using Microsoft.Win32;

namespace SCM_Service.Libraries
{
    /// <summary>
    /// A property bag for one installed-program entry. Every field is a string except SizeInt, and
    /// no value is validated.
    /// </summary>
    public class Driver
    {
        private bool _isInstalledInWow6432Node;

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

        /// <summary>
        /// A plain wrapper over the backing field, which defaults to false.
        /// </summary>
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
        /// Starts as true, and registryPathInLocal starts empty; both keep these values unless a
        /// caller sets them.
        /// </summary>
        public bool ExistsInLocalMachine = true;  // write permission of LocalMachine
        public string registryPathInLocal = "";

    }
}
