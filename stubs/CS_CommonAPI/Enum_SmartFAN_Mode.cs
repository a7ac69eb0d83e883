// Stand-in for the host SDK's Enum_SmartFAN_Mode: the fan mode kept as an int
// (015: CurrentMode 0, 1 and 2 are Performance, Silent and Customize/Manual).
namespace CS_CommonAPI
{
    public enum Enum_SmartFAN_Mode
    {
        Performance = 0,
        Silent = 1,
        Manual = 2
    }
}
