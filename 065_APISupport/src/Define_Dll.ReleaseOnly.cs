/*
 * Release hook that PluginClass.Release calls; in this build the method body is empty.
 */
using CS_CommonAPI;

namespace API_Support
{
    internal static class Define_Dll
    {
        internal static void LU_ReleaseDLL()
        {
        }
    }
}
