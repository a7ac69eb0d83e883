// Stand-in for the host SDK's profile kinds, one entry each from Cur_Type to Manual_Type (five).
namespace CS_CommonAPI
{
    public enum Enum_FanMode
    {
        Cur_Type = 0,
        Manual_Type = 4,
    }
}
