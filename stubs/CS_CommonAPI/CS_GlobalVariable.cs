// Stand-in for the host SDK's global constants: UI style numbers under these names (the numbers
// UI_Platform gives the dark, light and collaboration styles; HighContrast_b has none in the code).
namespace CS_CommonAPI
{
    public static class CS_GlobalVariable
    {
        public static class C_UI_PLATFORM
        {
            public const uint NORMAL_BLACK = 1;
            public const uint NORMAL_WHITE = 2;
            public const uint GAMING_BLACK = 3;
            public const uint EVA_WHITE = 4;
            public const uint GAMING_WHITE = 5;
            public const uint EVA_BLACK = 6;
            public const uint HighContrast_w = 7;
            public const uint NEW_UI_WHITE = 9;
            public const uint MONSTER_HUNTER = 10;
            public const uint STALKER = 11;
            public const uint TOYSTORY = 12;
            public const uint NEW_EVA_WHITE = 13;
            public const uint NEW_EVA_BLACK = 14;
            public const uint NEW_UI_BLACK = 21;
            public const uint NEW_GAMING_WHITE = 22;
            public const uint HighContrast_b = 100;
        }
    }
}
