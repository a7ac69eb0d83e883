/*
 * Defines the data model for one update entry and for one installed signed device driver. Driver
 * holds server metadata, locally found install data and UI state, all marked for Json.NET. A few
 * of its setters raise PropertyChanged, and four display flags recompute the grey download button
 * flag each time one of them is set. GetDescriptionLink turns the HTML in Description into plain
 * text with an absolute link appended. PnPSignedDriver is a plain record of device driver
 * properties with no behavior.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Web.Script.Serialization;
using Newtonsoft.Json;

namespace API_Live_Update
{
    public class Driver : INotifyPropertyChanged
    {
        #region Enums
        /// <summary>
        /// The success path runs 0 through 6 in order, while the failure states are numbered 7 to 9
        /// after it. The numbers therefore rank progress only along the success path.
        /// </summary>
        public enum ProcessStatus
        {
            None = -1,           //For Later Scan Release
            InWaitingList = 0,  //For DownloadProcessing, Ready for Download
            Downloading = 1,    //For DownloadProcessing
            DownloadCompleted = 2, //For DownloadProcessing
            Unzipping = 3,
            Unzipped = 4,
            Installing = 5,     //For Installing
            InstallCompleted = 6, //For Installing

            DownloadFailed = 7, //For Downloading Failed
            UnzipFailed = 8,    //For Unzip Failed
            InstallFailed = 9   // For Installation Failed
        }


        public enum ShowImage
        {

            Checkbox,
            Downloading,
            DownloadComplete
        }


        /// <summary>
        /// Each member carries its display text in a Description attribute, which can differ from
        /// the member name; for example, USB_3_1 is shown as "USB 3.1".
        /// </summary>
        public enum DriverType
        {
            [Description("Audio")]
            Audio = 0,
            [Description("Intel Management Engine")]
            Intel_Management_Engine = 1,
            [Description("Card Reader")]
            Card_Reader = 2,
            [Description("Chipset")]
            Chipset = 3,
            [Description("Intel Rapid Storage Technology")]
            Intel_Rapid_Storage_Technology = 4,
            [Description("VGA")]
            VGA = 5,
            [Description("USB 3.1")]
            USB_3_1 = 6,
            [Description("LAN & Wireless LAN")]
            Lan_Wireless_Lan = 7,
            [Description("LAN")]
            LAN = 8,
            [Description("Wireless LAN")]
            Wireless_LAN = 9,
            [Description("Bluetooth")]
            Bluetooth = 10,
            [Description("TouchPad")]
            TouchPad = 11,
            [Description("Radio Switch")]
            Radio_Switch = 12,
            [Description("Thunderbolt")]
            Thunderbolt = 13,
            [Description("Hotfix")]
            Hotfix = 14,
            [Description("Utility")]
            Utility = 15,
            [Description("UWP")]
            UWP = 16,
            [Description("Fingerprinter")]
            Fingerprinter = 17,
            [Description("Dynamic Tuning")]
            Dynamic_Tuning = 18,
            [Description("Graphics")]
            Graphics = 19,
            [Description("Camera")]
            Camera = 20
        }

        public enum DriverCategory
        {
            Utility = 0,
            Driver = 1,
            BIOS = 2,
            Firmware = 3
        }

        public enum DeviceType
        {
            System = 0,
            Display = 1,
            Media = 2,
            MTD = 3,
            Network = 4,
            Bluetooth = 5,
            Mouse = 6,
            HID = 7,
            Utility = 8
        }

        /// <summary>
        /// Records which local source matched the entry; NULL (0) means no match was recorded.
        /// </summary>
        public enum FoundInLocalBy
        {
            NULL = 0,
            Registry = 1,
            HardWareID = 2,
            Name = 3,
            Modules = 4,
            BIOS = 5
        }

        public enum CheckingUpdateType
        {
            Driver = 0,
            Hotfix = 1
        }

        /// <summary>
        /// Outcome of comparing the locally installed version with the server version.
        /// </summary>
        public enum VersionComparsionResult
        {
            LocalIsMissing = 0,
            ServerIsMissing = 1,
            SameVersion = 2,
            LocalIsNewer = 3,
            ServerIsNwer = 4
        }


        #endregion
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name when a handler is attached and does nothing
        /// otherwise.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        [JsonProperty]
        public string Type { get; set; }

        [JsonProperty]
        public string Category { get; set; }

        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string Version { get; set; }

        /// <summary>
        /// Raw date text from the data source; ReleaseDate is not derived from it anywhere in this
        /// class.
        /// </summary>
        [JsonProperty]
        public string Release_date { get; set; }

        public DateTime ReleaseDate { get; set; }

        [JsonProperty]
        public string Guid { get; set; }
        [JsonProperty]
        public string Siparam { get; set; }

        [JsonProperty]
        public string Link { get; set; }

        [JsonProperty]
        public string HtmlId { get; set; }

        [JsonProperty]
        public string File { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        [JsonProperty]
        public string Size { get; set; }

        [JsonProperty]
        public string Upgrade_Guid { get; set; }

        [JsonProperty]
        public string Crc { get; set; }

        [JsonProperty]
        public string DeviceID { get; set; }

        [JsonProperty]
        public string Other { get; set; }

        [JsonProperty]
        public string packageVersion { get; set; }

        [JsonProperty]
        public string reboot { get; set; }

        [JsonProperty]
        public string DisplayVersion { get; set; }

        [JsonProperty]
        public int? VersionMajor { get; set; }

        [JsonProperty]
        public int? VersionMinor { get; set; }

        [JsonProperty]
        public string InstallDate { get; set; }

        [JsonProperty]
        public string InstallStatus { get; set; }

        private string _installedVersion;
        /// <summary>
        /// Unlike the plain auto-properties, setting this notifies listeners so a bound view can
        /// refresh the shown version.
        /// </summary>
        [JsonProperty]
        public string InstalledVersion
        {
            get
            {
                return _installedVersion;
            }
            set
            {
                _installedVersion = value;
                OnPropertyChanged("InstalledVersion");
            }
        }

        [JsonProperty]
        public string InstallLocation { get; set; }

        [JsonProperty]
        public string ReleaseType { get; set; }

        [JsonProperty]
        public string ParentDisplayName { get; set; }

        [JsonProperty]
        public int? SystemComponent { get; set; }


        /// <summary>
        /// Entries start as None, and ExistsInLocalMachine starts as true until a scan clears it.
        /// </summary>
        [JsonProperty]
        public ProcessStatus CurrentStatus = ProcessStatus.None;
        [JsonProperty]
        public bool ExistsInLocalMachine = true;
        [JsonProperty]
        public string registryPathInLocal = "";
        [JsonProperty]
        public string hardwareIdInLocal = "";
        [JsonProperty]
        public int RebootCounter;
        private bool _isChecked;
        private bool _isDownloadCompleted;
        private bool _isDownloading;
        private bool _isInstalledInWow6432Node;
        [JsonProperty]
        public int SizeInt { get; set; }

        private bool _isVisible = true;
        /// <summary>
        /// Defaults to visible, and every set raises a change notification even when the value is
        /// unchanged.
        /// </summary>
        [JsonProperty]
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                _isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }
        private bool _isVisibleCheckBox = true;
        [JsonProperty]
        public bool IsVisibleCheckBox
        {
            get
            {
                return this._isVisibleCheckBox;
            }
            set
            {
                this._isVisibleCheckBox = value;
                OnPropertyChanged("IsVisibleCheckBox");
            }
        }

        [JsonProperty]
        public bool IsChecked
        {
            get { return this._isChecked; }
            set
            {
                this._isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        [JsonProperty]
        public bool IsDownloadCompleted
        {
            get { return this._isDownloadCompleted; }
            set
            {
                this._isDownloadCompleted = value;
                OnPropertyChanged("IsDownloadCompleted");
            }
        }

        [JsonProperty]
        public bool IsDownloading
        {
            get { return this._isDownloading; }
            set
            {
                this._isDownloading = value;
                OnPropertyChanged("IsDownloading");
            }
        }

        /// <summary>
        /// Unlike its neighbors, this setter raises no change notification.
        /// </summary>
        [JsonProperty]
        public bool IsInstalledInWow6432Node
        {
            get
            {
                return this._isInstalledInWow6432Node;
            }
            set
            {
                this._isInstalledInWow6432Node = value;
            }
        }

        [JsonProperty]
        public string Publisher { get; set; }

        [JsonProperty]
        public int? EstimatedSize { get; set; }

        [JsonProperty]
        public FoundInLocalBy FoundIn { get; set; }

        [JsonProperty]
        public string DriverVersion { get; set; }

        [JsonProperty]
        public string DescriptionLink { get; set; }
        /// <summary>
        /// Walks each anchor tag found in the HTML-decoded Description. A relative href is made
        /// absolute by prefixing the vendor site root, with or without an added slash. The method
        /// then removes "&lt;br&gt;", the first remaining "&lt;a ...&gt;" opening tag and every
        /// "&lt;/a&gt;" from Description and appends the link. For example, "See &lt;a
        /// href=/dl&gt;here&lt;/a&gt;" becomes "See here" plus the site root with "/dl".
        /// DescriptionLink ends as the last href found, or "" when there is none.
        /// </summary>
        public void GetDescriptionLink()
        {
            string strTmp = "";
            if (!string.IsNullOrEmpty(Description))
            {
                var parser = new HtmlParser(WebUtility.HtmlDecode(Description));
                while (parser.ParseNext("a", out var tag))
                {
                    if (tag.Attributes.TryGetValue("href", out var href))
                    {
                        strTmp = href;
                        if (!strTmp.StartsWith("http", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (strTmp.StartsWith("/", StringComparison.InvariantCultureIgnoreCase))
                            {
                                strTmp = "https://www.vendor.example" + strTmp;
                            }
                            else
                            {
                                strTmp = "https://www.vendor.example/" + strTmp;
                            }
                        }

                        // The rewrite works on the raw Description while the parser saw the
                        // decoded copy. If the raw text has no literal "<a", the index lookups
                        // throw; that is caught and only shown as debug output, and the link is
                        // still recorded.
                        try
                        {
                            Description = Description.Replace("<br>", "");
                            int int_idxtag = Description.IndexOf("<a", StringComparison.InvariantCultureIgnoreCase);
                            int int_idxtag_end = Description.IndexOf(">", int_idxtag, StringComparison.InvariantCultureIgnoreCase);
                            Description = Description.Remove(int_idxtag, int_idxtag_end - int_idxtag + 1);
                            Description = Description.Replace("</a>", "");
                            Description += $" {strTmp}";

                        }
                        catch (Exception ex)
                        {
                            Helpers.ShowDebug(ex.Message, false);
                        }
                    }
                }
            }
            DescriptionLink = strTmp;
        }

        private bool _serverHasNewerVersion;

        [JsonProperty]
        public string TempFolderPath { get; set; }

        /// <summary>
        /// This setter and those of IsHiddingAllButton, IsShowingInstallButton and
        /// IsShowingProgressBar all rerun the grey-button rule, so the flag stays consistent
        /// whichever is set last.
        /// </summary>
        [JsonProperty]
        public bool ServerHasNewerVersion
        {
            get { return this._serverHasNewerVersion; }
            set
            {
                this._serverHasNewerVersion = value;
                Update_IsShowingGreyDownloadButton_Flag();
            }
        }

        private bool _isHiddingAllButton;
        [JsonProperty]
        public bool IsHiddingAllButton
        {
            get
            {
                return this._isHiddingAllButton;
            }
            set { this._isHiddingAllButton = value; Update_IsShowingGreyDownloadButton_Flag(); }
        }

        private bool _isShowingGreyDownloadButton;

        [JsonProperty]
        public bool IsShowingGreyDownloadButton
        {
            get { return this._isShowingGreyDownloadButton; }
            set
            {
                this._isShowingGreyDownloadButton = value;
            }
        }

        private bool _isShowingDownloadButton;


        [JsonProperty]
        public bool IsShowingDownloadButton
        {
            get { return this._isShowingDownloadButton; }
            set
            {
                this._isShowingDownloadButton = value;
            }
        }

        private bool _isShowingInstallButton;
        [JsonProperty]
        public bool IsShowingInstallButton
        {
            get
            {
                return this._isShowingInstallButton;
            }
            set
            {
                this._isShowingInstallButton = value;
                Update_IsShowingGreyDownloadButton_Flag();
            }
        }

        private bool _isShowingProgressBar;
        [JsonProperty]
        public bool IsShowingProgressBar
        {
            get
            {
                return this._isShowingProgressBar;
            }
            set
            {
                this._isShowingProgressBar = value;
                Update_IsShowingGreyDownloadButton_Flag();
            }
        }

        /// <summary>
        /// The grey download button shows only when none of the four flags is set. With all four
        /// false it is true; setting IsShowingProgressBar to true makes it false. It raises no
        /// change notification.
        /// </summary>
        private void Update_IsShowingGreyDownloadButton_Flag()
        {
            IsShowingGreyDownloadButton = !this._serverHasNewerVersion && !this._isShowingInstallButton && !this._isShowingProgressBar && !this._isHiddingAllButton;
        }

        private bool _isFirstItemInGroup;


        /// <summary>
        /// Set from outside to mark the first entry of a group, and notifies listeners on every
        /// set.
        /// </summary>
        [JsonProperty]
        public bool IsFirstItemInGroup
        {
            get { return this._isFirstItemInGroup; }
            set
            {
                this._isFirstItemInGroup = value;
                OnPropertyChanged("IsFirstItemInGroup");
            }
        }

        [JsonProperty]
        public string PathToDownloadedFile { get; set; }

        private bool _isShowingUwpButton;
        [JsonProperty]
        public bool IsShowingUwpButton
        {
            get
            {
                return this._isShowingUwpButton;
            }
            set
            {
                this._isShowingUwpButton = value;
            }
        }

        [JsonProperty]
        public string OS { get; set; }
        /// <summary>
        /// Gives "Name : DisplayVersion", for example "Audio : 1.2".
        /// </summary>
        public override string ToString()
        {
            return this.Name + " : " + this.DisplayVersion;
        }
        /// <summary>
        /// These six members carry no Json attribute and match the last six members of
        /// PnPSignedDriver by name and type.
        /// </summary>
        public string DeviceID_FullLength { get; set; }
        public string HardWareID_FullLength { get; set; }
        public bool CanRollbackDriver { get; set; }
        public string InstalledInfName { get; set; }
        public string OriginalInfName { get; set; }
        public string OriginalInfFileNameWithPath { get; set; }
    }

    /// <summary>
    /// A flat record of one signed device driver: string properties plus a rollback flag, with no
    /// notifications or Json attributes.
    /// </summary>
    public class PnPSignedDriver
    {
        public string CompatID { get; set; }
        public string Description { get; set; }
        public string DeviceClass { get; set; }
        public string DeviceID { get; set; }
        public string DeviceName { get; set; }
        public string DriverDate { get; set; }
        public string DriverProviderName { get; set; }
        public string DriverVersion { get; set; }
        public string HardWareID { get; set; }
        public string InfName { get; set; }
        public string InstallDate { get; set; }
        public string Manufacturer { get; set; }
        public string DeviceID_FullLength { get; set; }
        public string HardWareID_FullLength { get; set; }
        public bool CanRollbackDriver { get; set; }
        public string InstalledInfName { get; set; }
        public string OriginalInfName { get; set; }
        public string OriginalInfFileNameWithPath { get; set; }
    }
}
