// Stand-in for the host SDK's knob menu pages (level 1), numbered as the knob's pages are; the
// on-screen-display sub-pages come after them.
namespace CS_CommonAPI
{
    public enum Enum_Menu_Level1_All
    {
        None = 0,
        MysticLight = 1,
        MacroKey = 2,
        HWMonitor = 3,
        Obnenex = 4,
        Volume = 5,
        GameMode = 6,
        Scenario = 7,
        MusicSwitch = 8,
        FreeUpMemory = 9,
        CountDownTimer = 10,
        OSDControl = 11,
        AIEngine = 12,
        OSDControl_ScreenAssistance = 13,
    }
}
