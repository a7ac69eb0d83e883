// Stand-in for the host SDK's fan-curve table count (one a fan slot).
namespace CS_CommonAPI
{
    public enum Enum_Table
    {
        Tot_FanAdjust = 15,
    }
}
