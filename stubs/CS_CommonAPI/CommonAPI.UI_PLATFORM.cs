// Stand-in for the host SDK's UI platform names under its older namespace (CommonAPI), as 007
// uses them: the dark and light styles and the collaboration styles by their UI_Platform numbers
// (Camaro and Pachi have none in the code and are numbered from 100).
namespace CommonAPI
{
    public enum UI_PLATFORM
    {
        PF_Candy = 1,
        PF_Pavilion = 2,
        PF_Envy = 5,
        PF_Bee3 = 6,
        PF_HiddenBee = 7,
        PF_NORDEVEX = 8,
        PF_MonsterHunter = 10,
        PF_Stalker2 = 11,
        PF_Omen = 21,
        PF_Blackbird = 22,
        PF_Camaro = 100,
        PF_Pachi = 101,
    }
}
