// Stand-in for the host SDK's Enum_InstallStatus: what the utility list offers for a package
// (installed, outdated, waiting, ...). Callers name no numbers; None is 0 (the default that
// callers test before setting a status), the rest follow in the order found.
namespace CS_CommonAPI
{
    public enum Enum_InstallStatus
    {
        None = 0,
        Update,
        Install,
        Installed,
        TypeD,
        TypeC,
        TypeA,
        TypeB,
        WaitStopAndUpdate,
        WaitInstall,
        WaitUpdate,
        NoUtility,
        WaitDownload,
        Default,
        Outdated,
        NoInstalled,
        NotFound,
        NotInstall,
        Open,
        NotSupport,
        UnInstall,
        NotInstalled_HaveUpdate,
        NotInstalled_HaveNewFeature,
        Installed_LatestVersion,
        NotSupportSystem,
        NonInstalled_NotIntendedForModel,
        INSTALLED,
        OUTDATE,
        NOT_INSTALLED
    }
}
