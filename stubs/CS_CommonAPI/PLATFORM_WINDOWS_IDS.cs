// Stand-in for the host SDK's Windows UI platform IDs, as constants of Struct_PlatformInfo.UI_Platform's
// type. The STALKER 2 style carries its number (11); the code implies none for the others, which are
// numbered from 100.
namespace CS_CommonAPI
{
    public static class PLATFORM_WINDOWS_IDS
    {
        public const uint WIN_UI_STALKER2_PLATFORM_ID = 11;
        public const uint WIN11_UI_STALKER2_PLATFORM_ID = 100;
        public const uint WIN_UI_BUBU_PLATFORM_ID = 101;
        public const uint WIN_UI_KATANA17_PLATFORM_ID = 102;
        public const uint WIN_UI_MSIX_PLATFORM_ID = 103;
    }
}
