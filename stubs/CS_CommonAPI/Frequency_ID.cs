// Stand-in for the host SDK's clock IDs: indexes into Struct_CC_Engine's frequency items.
namespace CS_CommonAPI
{
    public enum Frequency_ID
    {
        CPU = 0,
        RingBus = 1,
        IGPV1 = 2,
    }
}
