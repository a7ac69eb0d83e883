/*
 * Holds one driver, utility or firmware entry as a data contract. It combines fields read from the
 * web, fields read from the local machine, and UI state flags for the update list. Most UI flags
 * raise PropertyChanged through OnPropertyChanged so bound views refresh. The flags behind the
 * grey download button instead recompute IsShowingGreyDownloadButton in their setters. Equals
 * treats two entries as the same driver when their name, versions and Guid match. ConvertHtmlToRtb
 * turns the Description HTML into a read-only RichTextBox, replacing each anchor with a clickable
 * Hyperlink and keeping the text around it as plain runs.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.ComponentModel;
using NB_Support;
using HtmlParser = API_Live_Update.HtmlParser;
using HtmlTag = API_Live_Update.HtmlTag;

namespace UC_Live_Update
{
/// <summary>
/// Serialized under the contract name Define_DriverData. DataContractSerializer writes only members
/// marked DataMember, so ReleaseDate and Description_RichTextBox are never part of the serialized
/// form and must be rebuilt after loading.
/// </summary>
[DataContract(Name = "Define_DriverData")]
public class Driver : INotifyPropertyChanged, IEquatable<Driver>
{
    #region Data member that receive from Web

    /// <summary>
    /// Device type
    /// </summary>
    [DataMember(Name = "Type")]
    public string Type { get; set; }

    /// <summary>
    /// Driver category
    /// </summary>
    [DataMember(Name = "Category")]
    public string Category { get; set; }

    #region DriverTableData
    // split from Driver Class 2020/05/25
    /// <summary>
    /// Name of driver
    /// </summary>
    [DataMember(Name = "Name")]
	public string Name { get; set; }

    /// <summary>
    /// Version of driver
    /// </summary>
    [DataMember(Name = "Version")]
	public string Version { get; set; }

    /// <summary>
    /// Server release date of driver
    /// </summary>
    [DataMember(Name = "Release_date")]
	public string Release_date { get; set; }

    // split from Driver Class 2020/05/25
    /// <summary>
    /// DateTime data type of server release date 
    /// </summary>
    public DateTime ReleaseDate { get; set; }


    /// <summary>
    /// Unique id for each driver 
    /// </summary>
    [DataMember(Name = "Guid")]
	public string Guid { get; set; }

    /// <summary>
    /// Param for silient insall driver
    /// </summary>
    [DataMember(Name = "Siparam")]
	public string Siparam { get; set; }

    /// <summary>
    /// URI to download driver
    /// </summary>
    [DataMember(Name = "Link")]
	public string Link { get; set; }

    /// <summary>
    /// Html id 
    /// </summary>
    [DataMember(Name = "HtmlId")]
	public string HtmlId { get; set; }

    /// <summary>
    /// File name of driver
    /// </summary>
    [DataMember(Name = "File")]
	public string File { get; set; }

    /// <summary>
    /// Driver description
    /// </summary>
    [DataMember(Name = "Description")]
	public string Description { get; set; }

    /// <summary>
    /// Package size
    /// </summary>
    [DataMember(Name = "Size")]
	public string Size { get; set; }

    /// <summary>
    /// If driver is upgrade for another driver, Upgrade ID will be putted here
    /// </summary>
    [DataMember(Name = "Upgrade_Guid")]
	public string Upgrade_Guid { get; set; }

    /// <summary>
    /// crc code
    /// </summary>
    [DataMember(Name = "Crc")]
	public string Crc { get; set; }

    /// <summary>
    /// DeviceID of Driver.
    /// </summary>
    [DataMember(Name = "DeviceID")]
	public string DeviceID { get; set; }

    /// <summary>
    /// Only for MTD driver, which has 2 version to install.
    /// </summary>
    [DataMember(Name = "Other")]
	public string Other { get; set; }

    /// <summary>
    /// Professional Packaging for PM Usage
    /// </summary>
    [DataMember(Name = "packageVersion")]
	public string packageVersion { get; set; }

    /// <summary>
    /// reboot = 1 (Need to reboot after driver installation)
    /// </summary>
    [DataMember(Name = "reboot")]
	public string reboot { get; set; }
    #endregion
    #endregion

    #region Data member that reveive from LocalMachine
    /// <summary>
    /// DisplayVersion in LocalMachine registry
    /// </summary>
    [DataMember(Name = "DisplayVersion")]
    public string DisplayVersion { get; set; }

    /// <summary>
    /// VersionMajor in LocalMachine registry
    /// </summary>
    [DataMember(Name = "VersionMajor")]
    public int? VersionMajor { get; set; }

    /// <summary>
    /// VersionMinor in LocalMachine registry
    /// </summary>
    [DataMember(Name = "VersionMinor")]
    public int? VersionMinor { get; set; }

    /// <summary>
    /// InstallDate in LocalMachine registry
    /// </summary>
    [DataMember(Name = "InstallDate")]
    public string InstallDate { get; set; }

    /// <summary>
    /// InstallStatus in LocalMachine registry
    /// </summary>
    [DataMember(Name = "InstallStatus")]
    public string InstallStatus { get; set; }

    /// <summary>
    /// Backing field for InstalledVersion. Writing it directly changes the value without the
    /// PropertyChanged notification that the property setter raises, so bound views would not
    /// refresh.
    /// </summary>
    public string _installedVersion;
    /// <summary>
    /// InstalledVersion in LocalMachine registry
    /// </summary>
    [DataMember(Name = "InstalledVersion")]
    public string InstalledVersion
    {
        get => _installedVersion;
        set
        {
            _installedVersion = value;
            OnPropertyChanged("InstalledVersion");
        }
    }

    /// <summary>
    /// InstallLocation in LocalMachine registry
    /// </summary>
    [DataMember(Name = "InstallLocation")]
    public string InstallLocation { get; set; }

    /// <summary>
    /// ReleaseType in LocalMachine registry
    /// </summary>
    [DataMember(Name = "ReleaseType")]
    public string ReleaseType { get; set; }

    /// <summary>
    /// ParentDisplayName in LocalMachine registry
    /// </summary>
    [DataMember(Name = "ParentDisplayName")]
    public string ParentDisplayName { get; set; }

    /// <summary>
    /// SystemComponent in LocalMachine registry
    /// </summary>
    [DataMember(Name = "SystemComponent")]
    public int? SystemComponent { get; set; }

    /// <summary>
    /// Integer size kept beside the string Size. Nothing in this class converts one into the other,
    /// so each must be filled by whoever builds the entry.
    /// </summary>
    [DataMember(Name = "SizeInt")]
    public int SizeInt { get; set; }

    /// <summary>
    /// Driver name and Display Version
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Returns the bare name when the Guid is "UWP" (compared in upper case), when there is no
        // DisplayVersion, or when the Guid contains "RECOMMEND". For example, Name "Audio" with
        // DisplayVersion "6.0.1" and an ordinary Guid gives "Audio : 6.0.1".
        if (Guid.ToUpper().Equals("UWP") || string.IsNullOrEmpty(DisplayVersion) || Guid.IgnoreCaseContains("RECOMMEND"))
            return $"{Name}";

        return $"{Name} : {DisplayVersion}";
    }

    /// <summary>
    /// for HTML description sorter
    /// </summary>
    public RichTextBox Description_RichTextBox { get; set; }

    #endregion

    #region Define in LiveUpdate Program

    /// <summary>
    /// Install status
    /// </summary>
    [DataMember(Name = "CurrentStatus")]
    public ProcessStatus CurrentStatus = ProcessStatus.None;

    /// <summary>
    /// Starts true for entries built in code. DataContractSerializer does not run field
    /// initializers, so a deserialized entry that lacks IsVisible in its data ends up false.
    /// </summary>
    private bool _isVisible = true;
    [DataMember(Name = "IsVisible")]
    public bool IsVisible
    {
        get => _isVisible;
        set
        {
            _isVisible = value;
            OnPropertyChanged("IsVisible");
        }
    }

    // Add IsVisibleCheckBox using in NB_Live_Update_UI.xaml
    private bool _isVisibleCheckBox = true;
    [DataMember(Name = "IsVisibleCheckBox")]
    public bool IsVisibleCheckBox
    {
        get => _isVisibleCheckBox;
        set
        {
            _isVisibleCheckBox = value;
            OnPropertyChanged("IsVisibleCheckBox");
        }
    }

    /// <summary>
    /// Public field with no change notification; a bound view will not see later writes to it. It
    /// defaults to true unless the code that scans the machine clears it.
    /// </summary>
    [DataMember(Name = "ExistsInLocalMachine")]
    public bool ExistsInLocalMachine = true;

    private bool _isChecked = false;
    [DataMember(Name = "IsChecked")]
    public bool IsChecked
    {
        get => _isChecked;
        set
        {
            _isChecked = value;
            OnPropertyChanged("IsChecked");
        }
    }

    private bool _isDownloadCompleted = false;
    [DataMember(Name = "IsDownloadCompleted")]
    public bool IsDownloadCompleted
    {
        get => _isDownloadCompleted;
        set
        {
            _isDownloadCompleted = value;
            OnPropertyChanged("IsDownloadCompleted");
        }
    }

    private bool _isDownloading = false;
    [DataMember(Name = "IsDownloading")]
    public bool IsDownloading
    {
        get => _isDownloading;
        set
        {
            _isDownloading = value;
            OnPropertyChanged("IsDownloading");
        }
    }

    [DataMember(Name = "registryPathInLocal")]
    public string registryPathInLocal = "";

    [DataMember(Name = "hardwareIdInLocal")]
    public string hardwareIdInLocal = "";

    [DataMember(Name = "IsInstalledInWow6432Node")]
    public bool IsInstalledInWow6432Node { get => _isInstalledInWow6432Node; set => _isInstalledInWow6432Node = value; }
    private bool _isInstalledInWow6432Node = false;

    [DataMember(Name = "Publisher")]
    public string Publisher { get; set; }

    [DataMember(Name = "EstimatedSize")]
    public int? EstimatedSize { get; set; }

    /// <summary>
    /// Where I found the driver in Local Machine (Registry, HardWareID, Name, Modules)
    /// </summary>
    [DataMember(Name = "FoundIn")] public FoundInLocalBy FoundIn { get; set; }

    [DataMember(Name = "DriverVersion")]
    public string DriverVersion { get; set; }

    [DataMember(Name = "DescriptionLink")]
    public string DescriptionLink { get; set; }

    [DataMember(Name = "TempFolderPath")]
    public string TempFolderPath { get; set; }

    /// <summary>
    /// The setter does not raise PropertyChanged for itself; it only recomputes the derived
    /// grey-button flag.
    /// </summary>
    private bool _serverHasNewerVersion = false;
    [DataMember(Name = "ServerHasNewerVersion")]
    public bool ServerHasNewerVersion
    {
        get => _serverHasNewerVersion;
        set
        {
            _serverHasNewerVersion = value;
            Update_IsShowingGreyDownloadButton_Flag();
        }
    }

    private bool _isHiddingAllButton = false;
    /// <summary>
    /// Driver was updated
    /// </summary>
    [DataMember(Name = "IsHiddingAllButton")]
    public bool IsHiddingAllButton
    {
        get => _isHiddingAllButton;
        set
        {
            _isHiddingAllButton = value;
            Update_IsShowingGreyDownloadButton_Flag();
        }
    }


    /// <summary>
    /// Setting this directly raises no PropertyChanged. Any value set here is overwritten the next
    /// time one of the four flags it is derived from changes.
    /// </summary>
    private bool _isShowingGreyDownloadButton = false;
    /// <summary>
    ///  Result of ( ! ServerHasNewerVersion && !_IsShowingInstallButton && ! _IsShowingProgressBar )
    /// </summary>
    [DataMember(Name = "IsShowingGreyDownloadButton")]
    public bool IsShowingGreyDownloadButton
    {
        get => _isShowingGreyDownloadButton;
        set
        {
            _isShowingGreyDownloadButton = value;
        }
    }

    // 20210512
    // Modify, For new UI.
    private bool _isShowingDownloadButton = true;
    /// <summary>
    /// Download status
    /// </summary>
    [DataMember(Name = "IsShowingDownloadButton")]
    public bool IsShowingDownloadButton
    {
        // Defaults to true. Like the grey flag, it raises no PropertyChanged when set.
        get => _isShowingDownloadButton;
        set
        {
            _isShowingDownloadButton = value;
        }
    }

    private bool _isShowingInstallButton = false;
    /// <summary>
    /// Driver installation status
    /// </summary>
    [DataMember(Name = "IsShowingInstallButton")]
    public bool IsShowingInstallButton
    {
        get => _isShowingInstallButton;
        set
        {
            _isShowingInstallButton = value;
            // update depended flag
            Update_IsShowingGreyDownloadButton_Flag();
        }
    }

    private bool _isShowingProgressBar = false;
    /// <summary>
    /// Progress status of download and installation 
    /// </summary>
    [DataMember(Name = "IsShowingProgressBar")]
    public bool IsShowingProgressBar
    {
        get => _isShowingProgressBar;
        set
        {
            _isShowingProgressBar = value;
            // update depended flag
            Update_IsShowingGreyDownloadButton_Flag();
        }
    }

    /// <summary>
    /// The grey button shows only when no newer server version exists, neither the install button
    /// nor the progress bar is showing, and buttons are not hidden. For example, with all four
    /// false the result is true; once IsShowingProgressBar becomes true it flips to false.
    /// </summary>
    private void Update_IsShowingGreyDownloadButton_Flag()
    {
        IsShowingGreyDownloadButton = !_serverHasNewerVersion && !_isShowingInstallButton && !_isShowingProgressBar && !_isHiddingAllButton;
    }

    private bool _isFirstItemInGroup = false;
    [DataMember(Name = "IsFirstItemInGroup")]
    public bool IsFirstItemInGroup
    {
        get => _isFirstItemInGroup;
        set
        {
            _isFirstItemInGroup = value;
            OnPropertyChanged("IsFirstItemInGroup");
        }
    }

    /// <summary>
    /// number of time of rebooting requirement
    /// </summary>
    [DataMember(Name = "RebootCounter")]
    public int RebootCounter = 0;

    [DataMember(Name = "PathToDownloadedFile")]
    public string PathToDownloadedFile { get; set; }

    private bool _isShowingUwpButton;
    [DataMember(Name = "IsShowingUwpButton")]
    public bool IsShowingUwpButton { get => _isShowingUwpButton; set => _isShowingUwpButton = value; }

    #region method
    /// <summary>
    /// Matches on Name, InstalledVersion, DisplayVersion and Guid, compared with IgnoreCaseEquals;
    /// Version, Link and all other fields are ignored. Generic collections that use
    /// EqualityComparer&lt;Driver&gt;.Default, such as List.Contains, call this method.
    /// </summary>
    public bool Equals(Driver other)
    {
        try 
        { 
            if (other != null)
            {
                // All four comparisons must succeed; a single differing field falls through to
                // return false.
                if(this.Name.IgnoreCaseEquals(other.Name) && this.InstalledVersion.IgnoreCaseEquals(other.InstalledVersion) && this.DisplayVersion.IgnoreCaseEquals(other.DisplayVersion) && this.Guid.IgnoreCaseEquals(other.Guid))
                    return true;
            }
        }
        catch (Exception){
            
        }
        // Reached for a null other, for any mismatch, and for any exception thrown while
        // comparing, which the empty catch swallows.
        return false;
    }

    #endregion

    [DataMember(Name = "OS")]
    public string OS { get; set; }

    [DataMember(Name = "IconBase64")]
    public string IconBase64 { get; set; }

    [DataMember(Name = "CanRollbackDriver")]
    public bool CanRollbackDriver { get; set; }

    #endregion

    #region EVENT
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// The null-conditional call lets this run before any view has subscribed.
    /// </summary>
    protected virtual void OnPropertyChanged(string propertyName) // Event register
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion

    #region ENUM
    public enum CheckingUpdateType
    {
        Driver,
        Hotfix
    }

    public enum DeviceType
    {
        System,
        Display,
        Media,
        MTD,
        Network,
        Bluetooth,
        Mouse,
        HID,
        Utility
    }

    public enum DriverCategory
    {
        Utility,
        Driver,
        BIOS,
        Firmware
    }

    /// <summary>
    /// Each Description attribute holds the display text for its member, for example "USB 3.1" for
    /// USB_3_1 and "LAN &amp; Wireless LAN" for Lan_Wireless_Lan.
    /// </summary>
    public enum DriverType
    {
        [Description("Audio")]
        Audio,
        [Description("Intel Management Engine")]
        Intel_Management_Engine,
        [Description("Card Reader")]
        Card_Reader,
        [Description("Chipset")]
        Chipset,
        [Description("Intel Rapid Storage Technology")]
        Intel_Rapid_Storage_Technology,
        [Description("VGA")]
        VGA,
        [Description("USB 3.1")]
        USB_3_1,
        [Description("LAN & Wireless LAN")]
        Lan_Wireless_Lan,
        [Description("LAN")]
        LAN,
        [Description("Wireless LAN")]
        Wireless_LAN,
        [Description("Bluetooth")]
        Bluetooth,
        [Description("TouchPad")]
        TouchPad,
        [Description("Radio Switch")]
        Radio_Switch,
        [Description("Thunderbolt")]
        Thunderbolt,
        [Description("Hotfix")]
        Hotfix,
        [Description("Utility")]
        Utility,
        [Description("UWP")]
        UWP,
        [Description("Fingerprinter")]
        Fingerprinter,
        [Description("Dynamic Tuning")]
        Dynamic_Tuning,
        [Description("Graphics")]
        Graphics,
        [Description("Camera")]
        Camera
    }

    /// <summary>
    /// NULL is the zero value, so FoundIn reads NULL until a scan sets where the driver was
    /// located.
    /// </summary>
    public enum FoundInLocalBy
    {
        NULL,
        Registry,
        HardWareID,
        Name,
        Modules
    }

    /// <summary>
    /// None is -1, so the following members number from 0: InWaitingList is 0, DownloadCompleted is
    /// 2, InstallCompleted is 6 and InstallFailed is 9.
    /// </summary>
    public enum ProcessStatus
    {
        None = -1,
        InWaitingList,
        Downloading,
        DownloadCompleted,
        Unzipping,
        Unzipped,
        Installing,
        InstallCompleted,
        DownloadFailed,
        UnzipFailed,
        InstallFailed
    }

    public enum ShowImage
    {
        Checkbox,
        Downloading,
        DownloadComplete
    }

    public enum VersionComparsionResult
    {
        LocalIsMissing,
        ServerIsMissing,
        SameVersion,
        LocalIsNewer,
        ServerIsNwer
    }

    #endregion

    /// <summary>
    /// Convert HTML contents to RTB contents
    /// </summary>
    public void ConvertHtmlToRtb()
    {
        // Builds a fresh box on every call, replacing any earlier one. As a WPF control it must be
        // created on the UI thread.
        Description_RichTextBox = new RichTextBox();
        Description_RichTextBox.Background = new SolidColorBrush(Colors.Transparent);
        Description_RichTextBox.BorderThickness = new Thickness(0);
        Description_RichTextBox.Margin = new Thickness(30);
        Description_RichTextBox.FontFamily = new FontFamily("Segoe UI");
        Description_RichTextBox.FontSize = 32;
        Description_RichTextBox.IsDocumentEnabled = true;
        Description_RichTextBox.IsReadOnly = true;
        Paragraph paragraph = new Paragraph();
        paragraph.Margin = new Thickness(0);

        string strHtml = this.Description;
        string strHyperlink = string.Empty;

        #region Sorting the HTML Description

        // With an empty or null Description, no paragraph is added, and the new box keeps its
        // default empty document.
        if (!string.IsNullOrEmpty(strHtml))
        {
            // Line breaks become CRLF text, because the output is plain inline runs rather than
            // HTML.
            strHtml = strHtml.Replace("<br>", "\r\n");
            // Encoded angle brackets are turned back into real tags so the anchor searches below
            // can find them. Everything from the first iframe onward is then dropped; the
            // newline-prefixed form is checked first so that newline is cut as well.
            strHtml = strHtml.Replace("&gt;", ">").Replace("&lt;", "<");
            // Remove the src Object
            if (strHtml.IndexOf("\n<iframe") >= 0)
                strHtml = strHtml.Substring(0, strHtml.IndexOf("\n<iframe"));
            else if (strHtml.IndexOf("<iframe") >= 0)
                strHtml = strHtml.Substring(0, strHtml.IndexOf("<iframe"));

			// Parse Html contents
            HtmlParser htmlParser = new HtmlParser(WebUtility.HtmlDecode(strHtml));

			// Find the link and remove the a decorator
			bool IsAdecoratorExist = false;
			// The parser only controls how many passes run, one for each "a" tag it finds. The
			// actual cutting works on strHtml, always at its first remaining "<a".
			while (htmlParser.ParseNext("a", out HtmlTag currentTag))
			{
                // Anchors without an href are skipped and leave strHtml untouched.
                if (currentTag.Attributes.TryGetValue("href", out string href))
                {
                    IsAdecoratorExist = true;
                    strHyperlink = href;
                    // Hrefs that do not start with "http" are made absolute on the site root. For
                    // example, "/drivers" and "drivers" both become the root followed by
                    // "/drivers".
                    if (!strHyperlink.StartsWith("http", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (strHyperlink.StartsWith("/", StringComparison.InvariantCultureIgnoreCase))
                        {
                            strHyperlink = "https://www.vendor.example" + strHyperlink;
                        }
                        else
                        {
                            strHyperlink = "https://www.vendor.example/" + strHyperlink;
                        }
                    }
                    try
                    {
                        //Remove first decorator
                        int find_a_start = strHtml.IndexOf("<a", StringComparison.InvariantCultureIgnoreCase);
                        // Removes the opening tag from "<a" through its first ">". For example, in
                        // "Get <a href=x>here</a> now", find_a_start is 4 and ">" is at 13, so 10
                        // characters go and "Get here</a> now" remains.
                        int find_lf_start = strHtml.IndexOf(">", find_a_start, StringComparison.InvariantCultureIgnoreCase);
                        strHtml = strHtml.Remove(find_a_start, find_lf_start - find_a_start + 1);


                        // Extract string before the hyperlink string
                        string output = strHtml.Substring(0, find_a_start);
                        // The text before the anchor becomes a plain run and is then cut, so
                        // strHtml now begins with the link text.
                        paragraph.Inlines.Add(output);
                        strHtml = strHtml.Remove(0, find_a_start);

                        int find_span_lf_end = strHtml.IndexOf("</a>", StringComparison.InvariantCultureIgnoreCase);

                        string find_html_contents = "";
                        try
                        {
                            int find_span_start = strHtml.IndexOf("<span", StringComparison.InvariantCultureIgnoreCase);

                            // Strips a span opening tag only when it sits inside this anchor, that
                            // is, before the next "</a>".
                            if (find_span_start >= 0 && find_span_start < find_span_lf_end)
                            {
                                int find_span_end = strHtml.IndexOf(">", find_span_start, StringComparison.InvariantCultureIgnoreCase);
                                strHtml = strHtml.Remove(find_span_start, find_span_end - find_span_start + 1);
                            }
                        }
                        catch (Exception exception)
                        {
                            Helpers.ShowDebug(exception.Message, IsDebugging: false);
                        }
                        // Searched again because removing the span tag shifted the positions.
                        find_span_lf_end = strHtml.IndexOf("</a>", StringComparison.InvariantCultureIgnoreCase);

                        int find_span_end2 = -1;
                        try
                        {
                            find_span_end2 = strHtml.IndexOf("</span>", StringComparison.InvariantCultureIgnoreCase);
                        }
                        catch (Exception exception)
                        {
                            Helpers.ShowDebug(exception.Message, IsDebugging: false);
                        }

                        // When a "</span>" closes before "</a>", the link text ends at the span
                        // and both closing tags are removed. Otherwise the link text runs up to
                        // "</a>".
                        if (find_span_end2 >= 0 && find_span_end2 < find_span_lf_end)
                        {
                            find_html_contents = strHtml.Substring(0, find_span_end2);
                            strHtml = strHtml.Remove(find_span_end2, "</span>".Length);

                            find_span_lf_end = strHtml.IndexOf("</a>", StringComparison.InvariantCultureIgnoreCase);
                            if (find_span_lf_end >= 0)
                            {
                                strHtml = strHtml.Remove(find_span_lf_end, "</a>".Length);
                            }
                        }
                        else
                        {
                            find_html_contents = strHtml.Substring(0, find_span_lf_end);
                            strHtml = strHtml.Remove(find_span_lf_end, "</a>".Length);
                        }

                        // Cuts the link text from the front, leaving strHtml at whatever followed
                        // the anchor.
                        strHtml = strHtml.Remove(0, find_html_contents.Length);

                        // The link is drawn in RGB 235, 44, 67, and its visible text is the
                        // extracted link content.
                        var link = new Hyperlink()
                        {
                            Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67)),
                            IsEnabled = true
                        };
                        link.Inlines.Add(find_html_contents);

                        link.NavigateUri = new Uri(strHyperlink);

                        // Clicking opens the link through the shell only for absolute http or
                        // https addresses; any other scheme does nothing.
                        link.RequestNavigate += (sender, args) =>
                        {
                            if (args.Uri.IsAbsoluteUri &&
                                (args.Uri.Scheme == Uri.UriSchemeHttp || args.Uri.Scheme == Uri.UriSchemeHttps))
                            {
                                System.Diagnostics.Process.Start(args.Uri.ToString());
                            }
                        };
                        paragraph.Inlines.Add(link);

                        find_a_start = strHtml.IndexOf("<a", StringComparison.InvariantCultureIgnoreCase);
                        // After the last anchor, the remaining tail is added as plain text. If
                        // another "<a" remains, the next parser pass handles it.
                        if (find_a_start < 0 && strHtml.Length > 0)
                        {
                            paragraph.Inlines.Add(strHtml);
                        }
                    }
                    catch (Exception exception)
                    {
                        // Any failure while cutting one anchor is logged and the pass ends. Text
                        // already moved into the paragraph stays, and strHtml may be partly cut.
                        Helpers.ShowDebug(exception.Message, IsDebugging: false);
                    }
                }
			}
			// With no href anchors, the whole processed string, including any other markup it
			// still contains, becomes one plain run.
			if (!IsAdecoratorExist)
			{
				paragraph.Inlines.Add(strHtml);
			}
			// Clears the block the new box's document starts with, so the description paragraph
			// ends up as the only block.
			if (Description_RichTextBox.Document.Blocks.Count > 0)
			{
				Description_RichTextBox.Document.Blocks.Clear();
			}
			Description_RichTextBox.Document.Blocks.Add(paragraph);
		}
        #endregion
    }
}
}
