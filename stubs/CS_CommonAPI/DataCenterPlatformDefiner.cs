// Stand-in for the host SDK's UI platform numbers under the names UI_P<number>.
namespace CS_CommonAPI
{
    public enum DataCenterPlatformDefiner
    {
        UI_P1 = 1,
        UI_P3 = 3,
        UI_P4 = 4,
        UI_P5 = 5,
        UI_P6 = 6,
        UI_P7 = 7,
        UI_P9 = 9,
        UI_P10 = 10,
        UI_P11 = 11,
        UI_P12 = 12,
        UI_P13 = 13,
        UI_P14 = 14,
        UI_P21 = 21,
    }
}
