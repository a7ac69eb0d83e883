using System.Reflection;
using CS_CommonAPI;

namespace PELRAVEL.CentralServer
{
    /// <summary>
    /// The central server's record of one SDK plug-in (C_DynLoad_SDK.List_IPlugin_SDK): its name,
    /// IDs, definition type, assembly and instance, and its MainEntry result.
    /// </summary>
    public class Struct_IPlugin_SDK
    {
        public string ComponentName;
        public int ID;
        public API_Support.Enum_DefineTypeID TypeID;
        public int Initialized;
        public Assembly _Assembly;
        public IPlugin_SDK _IPlugin;
    }
}
