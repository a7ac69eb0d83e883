// Stand-in for the host SDK's Enum_Fan_Name: fan names by fan code (as Fan_ID); callers take
// fan IDs from System_Fan1 on as system fans.
namespace CS_CommonAPI
{
    public enum Enum_Fan_Name
    {
        System_Fan1 = 4
    }
}
