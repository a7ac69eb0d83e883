// Stand-in for the host SDK's platform types: the processor record of Struct_PlatformInfo.CPUInfo.
namespace CS_CommonAPI
{
    public static class Platform
    {
        public struct CPUInfoStruct
        {
            public string Name;
            public string Processor;
            public bool IsIntel;
            public int Cores;
            public int LogicalProcessors;
        }
    }
}
