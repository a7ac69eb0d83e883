// Stand-in for the host SDK's class CommonAPI, which the plug-ins name (with "using static") and call nothing of.
namespace CS_CommonAPI
{
    public static class CommonAPI
    {
    }
}
