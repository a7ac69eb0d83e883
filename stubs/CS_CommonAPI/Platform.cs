// Stand-in for the host SDK's platform types: the processor record of Struct_PlatformInfo.CPUInfo,
// and the co-branded UI styles' numbers (EVA 3/4, MLG 9, Monster Hunter 10, the MLG S styles 13-16).
namespace CS_CommonAPI
{
    public static class Platform
    {
        public const int EVA_SERIES = 3;
        public const int EVAG_SERIES = 4;
        public const int MLGEM_Series = 9;
        public const int MH_Series = 10;
        public const int GPROC_Series = 13;
        public const int TSC_Series = 14;
        public const int TSE_Series = 15;
        public const int TSD_Series = 16;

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
