// Stand-in for the host SDK's UI platform numbers under these names (as UI_Platform numbers them).
namespace CS_CommonAPI
{
    public enum ChoiceUIPlatform
    {
        DarkMode = 1,
        LightMode = 2,
        EVA_DarkMode = 3,
        EVA_LightMode = 4,
        LightMode_3CProduct = 5,
        DarkMode_3CProduct = 6,
        HighContrast = 7,
        MonsterHunter = 10,
        STALKER2 = 11,
        Disney = 12,
        LightMode_Golden = 13,
        DarkMode_Golden = 14,
        Creator_PopArtMode = 15,
        Creator_DarkMode = 16,
        SE_Dark = 21,
        SE_Light = 22,
    }
}
