// Stand-in for the host SDK's Struct_ModuleInfo: one loaded component as the central server lists
// it in Struct_PlatformInfo.ModuleInfo.
namespace CS_CommonAPI
{
    public class Struct_ModuleInfo
    {
        public string Component;
        public int ID;
        public string DisplayStr;
        public string Description;
        public string Version;
        public int Permission;
        public bool HiddenFeatures;
    }
}
