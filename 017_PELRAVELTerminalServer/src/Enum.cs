namespace PELRAVEL.TerminalServer
{
    public enum Enum_AppType // Package install type
    {
        None = 0,
        Setup = 1,
        Store = 2,
        EnableWithDependent = 3, // installs the modules listed in ArrDependentModule
        Disable = 4, // removes the modules listed in ArrDependentModule
    }

    /// <summary>
    /// Drives what the UI offers for a package. None means no status has been worked out yet.
    /// </summary>
    public enum Enum_InstallStatus // UI Control
    {
        None = 0,

        NotSupport = 1, //NotSupport
        Latest = 2, //Latest
        CanUpdate = 3, //CanUpdate

        CanInstall = 4, //CanInstall
        Installing = 5, //Install
        WaitReboot = 6, //WaitReboot
    }

    /// <summary>
    /// Values are grouped by phase: 1x download, 2x install, 3x uninstall. Within each phase, Wait
    /// comes first, then the active state, then failures, then completion.
    /// </summary>
    public enum Enum_ProgressStatus // Process status record
    {
        None = 0,
        Canceling = 1,

        WaitDownload = 11,
        Downloading = 12, //Downloading
        DownloadDataFail = 13, //DownloadDataFail
        DownloadURLFail = 14, //DownloadURLFail
        DownloadCRCFail = 15, //DownloadCRCFail
        DownloadComplete = 16, //DownloadComplete

        WaitInstall = 21,
        Installing = 22,  //Installing
        InstallFail = 23, //InstallFail
        InstallComplete = 24, //InstallComplete

        WaitUninstall = 31,
        Uninstalling = 32,  //Uninstalling
        UninstallFail = 33, //UninstallFail
        UninstallComplete = 34, //UninstallComplete
    }
}
