// Stand-in for the host SDK's support result; a plug-in counts a value above 0 as supported.
namespace CS_CommonAPI
{
    public enum Enum_SupportType
    {
        NOT_SUPPORT_COMPONENT_ON_THIS_PID = -1,
        NOT_SUPPORT_RETURN_SUGGEST = 0,
        SUPPORT_COMPONENT_ID = 1,
    }
}
