// Stand-in for the host SDK's UI platform IDs, as constants of Struct_PlatformInfo.UI_Platform's
// type. EVA, MLG and MH carry the numbers of those styles (Enum_Platform); the code implies none
// for the others, which are numbered from 100.
namespace CS_CommonAPI
{
    public static class Enum_PlatformId
    {
        public const uint EVA = 3;
        public const uint MLG = 9;
        public const uint MH = 10;
        public const uint Whitley = 100;
        public const uint MTL_Refresh = 101;
        public const uint ADL_S = 102;
        public const uint ADL_N = 103;
        public const uint Raptor_Lake = 104;
    }
}
