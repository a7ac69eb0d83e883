namespace GameCenter
{
    /// <summary>
    /// The True Color display presets that SetRGB applies, numbered as the stored TrueColorMode and
    /// the helper program's SetRGB (055) number them: 0 cool, 1 sRGB, 2 warm, 3 DCI-P3 (D65),
    /// 4 Adobe RGB, 5 extra-lite.
    /// </summary>
    internal enum eTrueColorMode
    {
        Cool = 0,
        SRGB = 1,
        Warm = 2,
        DCI_DE65 = 3,
        Adobe_1998 = 4,
        XtraLite = 5
    }
}
