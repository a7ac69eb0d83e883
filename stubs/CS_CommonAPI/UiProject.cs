// Stand-in for the host SDK's UI project names of the UI platform numbers (as UI_Platform groups them).
namespace CS_CommonAPI
{
    public enum UiProject
    {
        Yoshi = 1,
        Mario = 2,
        Zeus = 3,
        EVA_Create = 4,
        Create = 5,
        ROG = 6,
        Contrast = 7,
        ZenBook = 9,
        Philba = 10,
        SailingClipper = 11,
        DisneyPixar = 12,
        Gust = 13,
        Yoshi_ROG = 14,
        StrixGodLike = 15,
        Assassin = 16,
    }
}
