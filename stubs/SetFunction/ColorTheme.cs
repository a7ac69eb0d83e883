// Stand-in for the vendor main program's colour-theme class (ColorTheme, its namespace left out), which sets the
// firmware's colour theme. No firmware is reached through it: it keeps the theme last set, 0 before any.
public static class ColorTheme
{
    private static int iColorTheme = 0;

    public static void SetColorThemeValue(int value)
    {
        iColorTheme = value;
    }

    /// <summary>The colour theme last set.</summary>
    public static int GetColorThemeValue()
    {
        return iColorTheme;
    }
}
