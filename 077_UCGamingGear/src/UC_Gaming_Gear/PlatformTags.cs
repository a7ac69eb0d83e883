namespace UC_Gaming_Gear
{
    // UI platforms of other products that some mouse pages test for. The host sends none of them:
    // distinct numbers from 1200 on, above the host's own (see DataCenter.Platform).

    /// <summary>Platforms the VERSA 300 Elite MLG page styles for.</summary>
    public enum em_PlatformStyle : uint
    {
        CM310 = 1200,
        CM310_Wireless,
        Mars,
        BigBang,
        Leica
    }

    /// <summary>Platforms the VERSA 300 8K button page styles for.</summary>
    public enum DeviceUIPlatform : uint
    {
        RK = 1300,
        SAN,
        NARAKA,
        HANA,
        RESERVE
    }

    /// <summary>Themes the VERSA 300 Elite mouse settings style for.</summary>
    public enum UI_ThemeType : uint
    {
        SelviTec_Original = 1400,
        Ixtelin_Original,
        PELRAVEL_MysticOrange,
        PELRAVEL_SpaceRedUI,
        PELRAVEL_SpaceCrimson
    }
}
