namespace UC_System_Diagnosis
{
    /// <summary>
    /// The notebook platforms whose battery-mode key cycles the modes, by the platform number the
    /// host hands in (Struct_PlatformInfo.UI_Platform). Their numbers are not known; they follow
    /// DataCenter.Platform's, in order.
    /// </summary>
    public enum EnumUI_Platform
    {
        RedRaven9 = 28,
        RedRaven14,
        PuntaSabbia16,
        PantheraV3_14_Ultra,
        PantheraV3_Alpha_15,
        RedRaven11,
        Typhoon14_V2,
        Stealth16_Skylight,
        RedRaven11_FalconWindow,
        RedRaven15,
        RedRaven15_FalconWindow,
        Typhoon11,
        Typhoon15,
        Typhoon15_FalconWindow
    }
}
