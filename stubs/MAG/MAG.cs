// Stand-in for the monitors' lighting library (namespace MAG), which is not in the repo: only the
// style numbers (MAG.Base.Enum_LED_STYLE) that the gamepad panel of 039 takes from it. Compiled into 039.
namespace MAG
{
    public static class Base
    {
        public enum Enum_LED_STYLE
        {
            NoAnimation = 1,
            STEADY = 1,
            BREATHING = 2,
            COLOR_CYCLE = 3,
            WAVE = 4,
            Off = 5,
        }
    }
}
