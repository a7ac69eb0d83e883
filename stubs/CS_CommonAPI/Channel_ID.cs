// Stand-in for the host SDK's memory channel names, by channel number.
namespace CS_CommonAPI
{
    public enum Channel_ID
    {
        Channel_A = 0,
        Channel_B = 1,
        Channel_C = 2,
        Channel_D = 3,
    }
}
