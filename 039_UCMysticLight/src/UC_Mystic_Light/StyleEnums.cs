namespace UC_Mystic_Light
{
    /// <summary>
    /// The device style in which a mouse takes its colours from its zones rather than from the
    /// palette (its customize style), one enum a mouse as the palette names them.
    /// </summary>
    public enum GM51_STYLE : byte { SAMPLING = 7 }
    public enum MLG2_STYLE : byte { SAMPLING = 7 }
    public enum VERSA300Elite_STYLE : byte { SAMPLING = 7 }
    public enum VERSA_WIRELESS_MLG_EDITION_STYLE : byte { SAMPLING = 7 }

    /// <summary>The directions a mouse's wave can run in, by the byte it stores.</summary>
    public enum EnumDirection_3rd : byte
    {
        LEFT_TO_RIGHT = 0,
        RIGHT_TO_LEFT = 1,
        TOP_TO_BUTTOM = 2,
        BUTTOM_TO_TOP = 3,
    }

    /// <summary>The direction of a graphics card's running effect.</summary>
    public enum AREA_DIRECTION
    {
        Increase = 0,
        Decrease = 1,
    }

    /// <summary>
    /// The screen directions of the direction picker (Up first, then clockwise) and the host page
    /// a command is addressed to.
    /// </summary>
    public static class Pattern
    {
        public enum CurrentDeviceKind
        {
            Direction_Up = 0,
            Direction_Right = 1,
            Direction_Down = 2,
            Direction_Left = 3,
        }

        public enum Page_Type
        {
            MainUI,
        }
    }

    namespace Animation_VGA
    {
        /// <summary>The graphics cards' styles by their index in the card's style list.</summary>
        public enum enumAnimationStyle
        {
            Off = 0,
            Wave = 1,
            ColorCycle = 2,
            Flowing = 3,
            Lighting = 4,
            FadeIn = 5,
            Breathing = 6,
            Flashing = 7,
            DoubleFlashing = 8,
            NoAnimation = 9,
        }
    }
}
