namespace UC_Mystic_Light
{
    internal static partial class DataCenter
    {
        /// <summary>
        /// UI platform numbers (PlatformInfo.UI_Platform) of the skins that change the gamepad's
        /// and Liberator's pages.
        /// </summary>
        internal enum EnumPlatform : uint
        {
            Stealth = 5,
            Vigor = 18,
            UT1_Pulsa = 19,
            Magician_Lite = 20,
        }

        /// <summary>The gamepad's basic styles by the Uid of their buttons.</summary>
        internal enum EnumProductStyle
        {
            Off = 0,
            Steady = 1,
            Breath = 2,
            ColorCycle = 3,
            Wave = 4,
            Gaming = 6,
        }

        /// <summary>
        /// The direction buttons' Uids (clockwise, counterclockwise) and the direction byte the
        /// device stores for anticlockwise.
        /// </summary>
        internal enum EnumDirection
        {
            clockwise = 0,
            counterclockwise = 1,
            ANTICLOCKWISE = 1,
        }
    }
}
