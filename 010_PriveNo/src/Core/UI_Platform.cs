namespace Core
{
    /// <summary>
    /// The notebook UI styles that the host hands in as Struct_PlatformInfo.UI_Platform. The numbers
    /// are those the notebook base module (058, C_Localization.ChangeUI_Color) gives the same
    /// styles: 1 dark, 2 light, 21/22 the RGB-controlled dark and light, 5 white, 6 black, 7 high
    /// contrast, 8 NORDEVEX, 10 Hunter, 13 to 16 the MLG skins.
    /// </summary>
    public enum UI_Platform : uint
    {
        Dark = 1,
        Light = 2,
        OEM_White = 5,
        OEM_Black = 6,
        OEM_HighContrast = 7,
        OEM_NORDEVEX = 8,
        OEM_Hunter = 10,
        OEM_MLG = 13,
        OEM_MLG_DARK = 14,
        OEM_MLG_lite = 15,
        OEM_MLG_lite_DARK = 16,
        Dark_Special = 21,
        Light_Special = 22,

        // No number in the callers: kept clear of the numbered styles.
        Hunter_Special = 100
    }
}
