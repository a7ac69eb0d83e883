// Stand-in for the host SDK's feature IDs: indexes into Struct_CC_Engine.OtherStatus.
namespace CS_CommonAPI
{
    public enum Feature_ID
    {
        Water_Mater = 0,
    }
}
