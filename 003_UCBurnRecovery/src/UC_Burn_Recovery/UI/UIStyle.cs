namespace UC_Burn_Recovery.UI
{
    /// <summary>
    /// The page layouts, numbered as the views' style numbers: 0 dark, 1 light, 2 nordevex,
    /// 3 contrast, 4 mlg, 5 hunter, 6 stalker2, 13 m2lt, 14 m2dk, 15 m26lt, 16 m26dk.
    /// </summary>
    public enum enumUIStyleList
    {
        Lay1_Pic3_BTN2 = 0,
        Lay2_Pic3_BTN2 = 1,
        Lay3_Pic3_BTN2 = 2,
        Lay4_Pic3_BTN1 = 3,
        Lay5_Pic3_BTN1 = 4,
        Lay6_Pic1_BTN2 = 5,
        Lay7_Pic3_BTN2 = 6,
        Lay13_Pic2_BTN2 = 13,
        Lay14_Recovery = 14,
        Lay15_Pic3_BTN1 = 15,
        Lay16_Pic3_BTN2 = 16
    }

    /// <summary>
    /// The host's UI platform numbers (Struct_PlatformInfo.UI_Platform): 1 and 6 dark, 2 and 5 light,
    /// 7 high contrast, 8 nordevex, 9 mlg, 10 hunter, 11 stalker2, 13 to 16 the MLG S styles, 21 and
    /// 22 the system dark and light.
    /// </summary>
    public enum enumUIPlatform : uint
    {
        UI3_Mark = 1,
        UI4_Foster = 2,
        UI4_Transcend = 5,
        UI3_Pale_bule = 6,
        UI2_Classic = 7,
        UI2_Elite = 8,
        UI5_QCWB = 9,
        UI6_Gworks = 10,
        UI7_Velcro = 11,
        UI13_WinOTA = 13,
        UI14_WinOTA2 = 14,
        UI15_Gviz2 = 15,
        UI16_EliteNeo = 16,
        UI21_IxtelinQuokka = 21,
        UI22_IxtelinDevil = 22
    }

    /// <summary>
    /// Windows language ids of the display languages (Struct_PlatformInfo.DisplayLCID).
    /// </summary>
    public enum LocaleID_Culture : uint
    {
        ZHTW = 1028,
        DE = 1031,
        EnUs = 1033,
        FR = 1036,
        IT = 1040,
        JP = 1041,
        KR = 1042,
        NL = 1043,
        PL = 1045,
        PTBR = 1046,
        RU = 1049,
        TR = 1055,
        ZHCN = 2052,
        ESMX = 2058
    }
}
