namespace UC_M_VISION_DASHBOARD
{
    /// <summary>
    /// The hardware-monitor design numbers (CurrentHWDesignIndex, design buttons 1 to 4): three
    /// preset designs and the customised one.
    /// </summary>
    public static class HWSetting
    {
        public static class UC_Panel_hw_S_hwmonitor
        {
            public static class HW_DesignIndex
            {
                public const int rainbow = 1;
                public const int other01 = 2;
                public const int other02 = 3;
                public const int customize = 4;
            }
        }
    }

    /// <summary>
    /// The screen directions (UC_Panel_sDirectionSetting.CurrentDirection): 0 up and 1 left, as the
    /// direction dialog sets them; 1 and 3 are the landscape ones.
    /// </summary>
    public static class Panel_Setting
    {
        public static class UC_Panel_direction
        {
            public static class direction
            {
                public const int Up = 0;
                public const int Left = 1;
                public const int Down = 2;
                public const int Right = 3;
            }
        }
    }
}
