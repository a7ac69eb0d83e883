// Stand-in for the host SDK's UI platform numbers under these names (as UI_Platform numbers them).
namespace CS_CommonAPI
{
    public enum Enum_UI_Platform
    {
        Dark = 1,
        Light = 2,
        EVA_Dark = 3,
        EVA_Light = 4,
        PELRAVEL_PC_Light = 5,
        PELRAVEL_PC_Dark = 6,
        PELRAVEL_PC_v2_HighContrast = 7,
        NVIDIA_GPU2211_up_Light = 9,
        GP_MonsterHunter_StainlessSteel_Light = 10,
        GP_STALKER2_Light = 11,
        GP_DisneyDebut_Board221111_Light = 12,
        PELRAVEL_PC_v2_Light = 13,
        PELRAVEL_PC_v2_Dark = 14,
        GP_PACDD22_2235_Dark = 21,
        GP_PACDD22_2235_Light = 22,

        // Display resolutions of the UI platforms; only WQXGA_VR's number (the S.T.A.L.K.E.R. 2
        // style's colours) is implied by the code, the others are numbered from 100.
        WQXGA_VR = 11,
        WQXGA = 100,
        WUXGA_VR = 101,
        WUXGA_HMD = 102,
        WUXGA = 103,
    }
}
