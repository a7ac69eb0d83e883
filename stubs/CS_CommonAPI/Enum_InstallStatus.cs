// Stand-in for the host SDK's Enum_InstallStatus: a package's install state. The terminal server
// (017) uses not supported 1, latest 2, can update 3, can install 4; the plug-ins' names for those
// states carry them, the others are numbered from 100 in the order found.
namespace CS_CommonAPI
{
    public enum Enum_InstallStatus
    {
        None = 0,
        NotSupport = 1,
        NotSupportSystem = 1,
        Installed = 2,
        INSTALLED = 2,
        Installed_LatestVersion = 2,
        WaitUpdate = 3,
        OUTDATE = 3,
        NotInstalled_HaveUpdate = 3,
        NotFound = 3,
        WaitInstall = 4,
        NOT_INSTALLED = 4,
        NotInstalled_HaveNewFeature = 4,
        NotInstall = 4,
        Update = 100,
        Install = 101,
        TypeD = 102,
        TypeC = 103,
        TypeA = 104,
        TypeB = 105,
        WaitStopAndUpdate = 106,
        NoUtility = 107,
        WaitDownload = 108,
        Default = 109,
        Outdated = 110,
        NoInstalled = 111,
        Open = 112,
        UnInstall = 113,
        NonInstalled_NotIntendedForModel = 114,
    }
}
