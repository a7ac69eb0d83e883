// Stand-in for the host SDK's Enum_AppType: how a package of the package data installs
// (PackageDetailV1.AppType). The terminal server's copy of the same data field numbers a store app
// 2 (None 0, Setup 1, Store 2), so StoreApp is 2. The two utility builds (014 EX_Main.cs and
// EX_Main.WithoutStoreVersion.cs) name the other kinds differently but handle them alike case by case, so each pair
// shares a number: ThroughApp/Install_Dependent (installs the ArrDependentModule modules),
// GPUBox/OnlyDependentModule, GameBar/FixPackage. No caller gives those a number: from 3 on, in
// the order found.
namespace CS_CommonAPI
{
    public enum Enum_AppType
    {
        None = 0, // the linked PackageDetailV1's default, as the terminal server's copy has it
        StoreApp = 2,
        Install_Dependent = 3,
        ThroughApp = 3,
        OnlyDependentModule = 4,
        GPUBox = 4,
        FixPackage = 5,
        GameBar = 5,
        WPF_INSTALLER = 3, // installs and uninstalls module by module, as 3 does
    }
}
