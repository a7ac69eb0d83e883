/*
 * Holds the plugin's shared static state: the host-given ID, its name and display names, platform
 * info, and the support and entry objects.
 */
namespace API_General_Settings
{
    internal static class DataCenter
    {
        //common
        internal static int ComponentID;
        internal static string ComponentName = "General Settings";
        internal static string[] DisplayName = { "General Settings" };
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;
        internal static CS_CommonAPI.EX_Support _Support;
        internal static MainEntry _MainEntry = null;
    }
}
