namespace UC_Cooling_Wizard
{
    /// <summary>
    /// The UI styles the page lays its title out for, numbered as Struct_PlatformInfo.UI_Platform.
    /// The numbers follow the title icon sizes the other plug-ins give the same styles: 3 and 4
    /// 50x50, 9 145x145, 10 200x180, 13 and 14 200x200; Creator is the light style 2.
    /// </summary>
    internal enum EnumUIPlatform : uint
    {
        Creator = 2,
        Raider = 3,
        Raider_V2 = 4,
        Dragon = 9,
        Katana = 10,
        Stealth = 13,
        Trident3 = 14
    }
}
