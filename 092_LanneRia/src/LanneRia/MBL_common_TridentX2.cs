namespace LanneRia
{
    /// <summary>
    /// The lighting styles of the desktop's LED, as the index the lighting page reads from
    /// MysticLightSync\LedStyle_TridentX2 into its style list (in the order the panel lists them).
    /// </summary>
    internal static class MBL_common_TridentX2
    {
        internal enum LedStyle_TridentX2
        {
            Off,
            Default,
            Steady,
            Breathing,
            Flash,
            DoubleFlash,
            Visor,
            Stack,
            Marquee,
            CPUTemp,
            Meteor,
            Lighting,
            Rainbow,
            ColorRing,
            ColorPulse,
            Random,
            SpecialEffect_Hub_POP,
            SpecialEffect_Hub_RAP,
            SpecialEffect_Hub_JAZZ,
            SpecialEffect_Hub_Play,
            SpecialEffect_Hub_Movie,
        }
    }
}
