// Stand-in for the vendor main program's colour-theme class (ColorTheme, its namespace left out), which sets the
// firmware's colour theme. No firmware is reached through it: setting a theme does nothing.
public static class ColorTheme
{
    public static void SetColorThemeValue(int value)
    {
    }

    /// <summary>The firmware's colour theme; none is read here.</summary>
    public static int GetColorThemeValue()
    {
        return 0;
    }
}
