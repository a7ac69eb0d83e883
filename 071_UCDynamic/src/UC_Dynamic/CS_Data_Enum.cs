/*
 * Declares two int-backed enums, each starting at None = 0: one naming the kinds of software or
 * firmware an update can target, the other the update states.
 */
namespace UC_Dynamic
{
    public enum Enum_UpdateType
    {
        None = 0,
        Utility = 1,
        Utility_Optional = 2,
        Driver = 3,
        VGA_BIOS = 4,
        MB_BIOS = 5,
        LED_FW = 6,
        eSIO_FW = 7
    }

    public enum Enum_UpdateStatus
    {
        None = 0,
        NotNeed = 1,
        CanUpdate = 2,
        CanInstall = 3,
        Install = 4,
        DependentInstall = 5,
        ForceInstall = 6
    }
}
