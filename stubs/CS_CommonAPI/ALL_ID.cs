// Stand-in for the host SDK's component ID list; the code implies no numbers (the host hands each
// plug-in its real ID through ComponentID).
namespace CS_CommonAPI
{
    public enum ALL_ID
    {
        ID_Coreliquid = 0,
    }
}
