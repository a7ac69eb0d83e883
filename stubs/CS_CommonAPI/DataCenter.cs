// Stand-in for the host SDK's shared state: the platform information the host fills at start,
// and values plug-ins share through it.
namespace CS_CommonAPI
{
    public static class DataCenter
    {
        public static Struct_PlatformInfo PlatformInfo;
        public static int ComponentID;
        public static bool Running;

        /// <summary>The vendor's web site; none is reached from here.</summary>
        public static string WebSiteTargetUrl = "";

        /// <summary>The suite's registry root under HKLM, ending in "\".</summary>
        public static string PELRAVEL_Reg_Root => C_Registry.RootPath + "\\";
    }
}
