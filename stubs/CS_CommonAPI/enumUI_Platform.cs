// Stand-in for the host SDK's UI platform numbers under these names: the dark and light themes of
// the three older UI generations, then the collaboration styles, as the UI_Platform numbers are.
namespace CS_CommonAPI
{
    public enum enumUI_Platform
    {
        Dark_W8 = 1,
        Light_W10 = 2,
        EVA_Dark = 3,
        EVA_Light = 4,
        Stealth_W8 = 5,
        Dark_W10 = 6,
        HighContrast = 7,
        MysticLight_Light = 9,
        MonsterHunter = 10,
        STALKER2 = 11,
        Disney = 12,
        MysticLight_Dark = 14,
    }
}
