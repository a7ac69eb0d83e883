// Stand-in for the host SDK's Struct_IPlugin_SDK: the central server's record of one SDK plug-in
// (name, IDs, its assembly and instance, MainEntry result).
using System.Reflection;

namespace CS_CommonAPI
{
    public class Struct_IPlugin_SDK
    {
        public string ComponentName;
        public int ID;
        public int Initialized;
        public Assembly _Assembly;
        public IPlugin_SDK _IPlugin;
    }
}
