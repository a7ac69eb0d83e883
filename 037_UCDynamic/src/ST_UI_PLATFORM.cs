namespace UC_Dynamic
{
    /// <summary>
    /// Screen layouts that the host's UI_Platform may name (portrait "P_" and landscape "L_" panels
    /// with their resolution); UC_MyDevice sizes its product icon by them. The code gives no
    /// numbers: these start at 200, clear of the UI style numbers (1-22, 100).
    /// </summary>
    public enum ST_UI_PLATFORM
    {
        P_LanguageBox_800x480 = 200,
        L_LanguageBox_1024x768,
        L_1024x768,
        P_LanguageBox_540x960,
        P_Broadway_720x1280,
        P_Chelsea_1080x1920,
        P_WallStreet_1080x1920,
        P_Wrigley_1080x1920
    }
}
