namespace UC_Mystic_Light
{
    /// <summary>
    /// The device objects and per-device settings that the other parts of Multimedia and the pages
    /// use and that no other part declares. Each device object is created with the class, as the
    /// pages call it without a check.
    /// </summary>
    public static partial class Multimedia
    {
        public static Class_Liberator Device_Liberator = new Class_Liberator();
        public static Class_M99Pro Device_M99Pro = new Class_M99Pro();
        public static Class_4Zone Device_4Zone = new Class_4Zone();
        public static Class_24Zone Device_24Zone = new Class_24Zone();
        public static Class_25Zone Device_25Zone = new Class_25Zone();
        public static Class_26Zone Device_26Zone = new Class_26Zone();
        public static Class_Monitor Device_Monitor = new Class_Monitor();
        public static Class_PerKey Device_PerKey = new Class_PerKey();
        public static Class_GK41 Device_GK41 = new Class_GK41();
        public static Class_GK60 Device_GK60 = new Class_GK60();
        public static Class_GK71 Device_GK71 = new Class_GK71();
        public static Class_STRIKE600 Device_STRIKE600 = new Class_STRIKE600();
        public static Class_GK_Strike Device_GK_Strike = new Class_GK_Strike();
        public static Class_GM31W Device_GM31W = new Class_GM31W();
        public static Class_GM41 Device_GM41 = new Class_GM41();
        public static Class_GM41W Device_GM41W = new Class_GM41W();
        public static Class_GM50 Device_GM50 = new Class_GM50();

        /// <summary>
        /// Fade-out and direction of the keyboards' and mice's current effect, as the profile
        /// readers store them for the panels (same meaning as the other devices' _Fadeout and
        /// _Direction fields).
        /// </summary>
        public static int GK41_Fadeout = 0;
        public static int GK41_Direction = 0;
        public static int GK71_Fadeout = 0;
        public static int GK71_Direction = 0;
        public static int STRIKE600_Fadeout = 0;
        public static int STRIKE600_Direction = 0;
        public static int GK_Strike_Direction = 0;
        public static int GM50_Fadeout = 0;
        public static int GM50_Direction = 0;
        /// <summary>Wave length of the M99 Pro's wave effect (the advanced slider's value).</summary>
        public static int M99Pro_WaveLength = 0;
        /// <summary>The GK30's dot colour: the index of the dot colour combo box.</summary>
        public static int GK30_ColorDot = 0;
        /// <summary>Part names (ShowName) of the GK41's top and side lighting.</summary>
        public static string GK41_ShowName_Top = "GK41 Top";
        public static string GK41_ShowName_Side = "GK41 Side";

        /// <summary>Feature report buffers of the GK40 (8 bytes) and the GK50 (1032 bytes).</summary>
        public static byte[] GK40_FeatureData = new byte[8];
        public static byte[] GK50_profile_data = new byte[1032];
        public static byte[] GK50_led_rgb_table = new byte[1032];
    }

    /// <summary>
    /// The GM20 mouse's profile read: the 256-byte header and lighting feature reports, the active
    /// profile number and the address of its 8-byte lighting slot.
    /// </summary>
    public static class GM20_ProfileData
    {
        public static byte[] GK50_profile_data = new byte[256];
        public static byte[] LED_Data = new byte[256];
        public static int ProfileIndex;
        public static int LED_StartIndex;
        public static byte LEDData_StartIndex_Low;
        public static byte LEDData_StartIndex_High;
    }

    /// <summary>
    /// The GM20 mouse's styles, in the order of its style list (Off first), and its five speeds.
    /// </summary>
    public enum Dev_GM20_ALL
    {
        Gaming_Off = 0,
        Gaming_Static,
        Gaming_Breathing,
        Gaming_Flashing,
        Gaming_Double,
        Gaming_Meteor,
        Gaming_ColorCycle,
        Gaming_Music,
        Gaming_Smart,
        Speed_LOW = 1,
        Speed_MID,
        Speed_HIGH,
        Speed_MHIGH,
        Speed_UHIGH,
    }
}
