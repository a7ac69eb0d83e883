// Stand-in for the host SDK's boost item IDs; the code implies no numbers.
namespace CS_CommonAPI
{
    public enum AIOT_OFF_ID
    {
        GameBoost = 0,
        OC_GENIE = 1,
        CREATOR_GENIE = 2,
        PELRAVEL_Boost = 3,
    }
}
