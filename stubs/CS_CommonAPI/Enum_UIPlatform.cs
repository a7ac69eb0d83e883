// Stand-in for the host SDK's enum of UI skins (Enum_UIPlatform); values after the lighting page's use.
namespace CS_CommonAPI
{
    /// <summary>
    /// The host's UI skins by their platform number (Struct_PlatformInfo.UI_Platform), as the
    /// lighting page picks its theme dictionary from them.
    /// </summary>
    public enum Enum_UIPlatform
    {
        GamingUI = 1,
        CreatorCenterUI = 2,
        EVADarkUI = 3,
        EVALightUI = 4,
        StealthUI = 5,
        AfterburnerUI = 6,
        HighContrastUI = 7,
        C12550Level = 8,
        MLGUI = 9,
        MonsterHunterUI = 10,
        StalkerUI = 11,
        ToyStoryUI = 12,
        MLG_S_LIGHT = 13,
        MLG_S_DARK = 14,
        MLG_M_LIGHT = 15,
        MLG_M_DARK = 16,
        AORUSUI = 17,
    }
}
