/*
 * Declares the functions an `MKeysFunction` setting can take and the modes a `GamepadMode` value
 * can name.
 */
namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.CommandModels
{
    public enum MKeysFunction
    {
        Macro,
        Combination,
        Disabled,
    }

    public enum GamepadMode
    {
        Offline,
        XInput,
        DInput,
        PELRAVEL,
        Desktop,
        BIOS,
        TESTING
    }
}
