// Stand-in for the host SDK's UI_Platform: names for the UI style numbers the host hands in as
// Struct_PlatformInfo.UI_Platform (the numbers Enum_Platform and ParaData also name). Each plug-in
// names the styles its own way, so one number has several names.
// Numbers from the numbered branches of the same pages: 1, 6, 14, 16, 21 load the dark images and
// 2, 5, 9, 13, 15, 22 the light ones (063, 075), 3/4 EVA dark/light, 7 high contrast, 10 Monster
// Hunter, 11 S.T.A.L.K.E.R. 2, 12 Toy Story/Disney; 13/14 are the MLG S white/black pair and 15/16
// the later one (026, ParaData); the EZ Display title icon sizes follow 3, 4, 9, 10, 13/14 (026).
// Where a plug-in names a whole dark or light group (015, 063), its names take the group's numbers
// in the order written; the plug-ins treat the members of a group alike.
namespace CS_CommonAPI
{
    public enum UI_Platform
    {
        // 1: dark.
        OriginalDark = 1,
        Gaming = 1,
        Lexa = 1,
        GAMING_SERIES = 1,

        // 2: light.
        OriginalLight = 2,
        Prestige_1 = 2,
        Manhattan = 2,
        PRESTIGE_SERIES = 2,

        // 3 and 4: EVA dark and light.
        EVA_UnitAndNERV_Dark = 3,
        Radiant_Silver = 3,
        Eva = 3,
        CUBI_SERIES = 3,
        EzConnect_Gen2_Bind_BarDown = 3,
        EVA_UnitAndNERV_Light = 4,
        Radiant_White = 4,
        Boca = 4,
        CREATION_SERIES = 4,
        EzConnect_Gen2_Bind_BarUp = 4,

        // 5, 6: the second light and dark.
        GeForce_RTX = 5,
        Maverick = 5,
        PELRAVEL = 6,
        Modern = 6,

        HighContrast = 7,

        // 9: light (MLG).
        Radeon_RX = 9,
        CoolBlack = 9,
        UI_Platform_Lilac = 9,
        EzConnect_2_2 = 9,

        MonsterHunter = 10,
        DragonNest2 = 10,
        LiteConnect_2_2 = 10,
        STALKER2 = 11,
        Stalker2 = 11,
        AiGP = 12,
        ToyStory = 12,

        // 13 to 16: the MLG S styles (13/15 light, 14/16 dark).
        ROG = 13,
        CreatorFlow = 13,
        UI_Platform_MLG_S_White = 13,
        EzConnect_7_7 = 13,
        Asrock = 14,
        Anvil = 14,
        UI_Platform_MLG_S_Black = 14,
        EzConnect_8_7 = 14,
        G_Shock = 15,
        Venus_2026 = 15,
        UI_Platform_MLG_S_Light = 15,
        Gigabyte = 16,
        Venus = 16,
        UI_Platform_MLG_S_RGB = 16,

        // 21, 22: the other dark and light.
        BIOSTAR = 21,
        Aegis_2026 = 21,
        UI_Platform_NavyC = 21,
        CustomLight = 22,
        Pulse_2026 = 22,
        UI_Platform_LilacC = 22,

        // 025's names for the same styles; its co-brand style has no number in the code.
        UI_Platform_Dark = 1,
        UI_Platform_Light = 2,
        UI_Platform_EVA_Dark = 3,
        UI_Platform_EVA_Light = 4,
        UI_Platform_Champaign = 5,
        UI_Platform_Navy = 6,
        UI_Platform_HighContrast = 7,
        UI_Platform_MonsterHunter = 10,
        UI_Platform_STALKER2 = 11,
        UI_Platform_ToyStory5 = 12,
        UI_Platform_MD_Simulation_Age_5 = 100
    }
}
