// Stand-in for the devices the OLED Care back end talks to, whose protocols are not known: the
// eye tracker that dims the panel when the user looks away, the notebook panel's pixel shift, and
// the external OLED monitors' on-screen controls (model index, pixel-shift speed, static-screen
// detection, panel protection). It finds none of them: queries answer nothing and settings are
// not taken.
// Compiled into API_OLEDCare, in its namespace.
namespace API_OLED_Care
{
    internal static class C_EyeTracker
    {
        /// <summary>True when an eye tracker is attached; the stand-in finds none.</summary>
        internal static bool IsPresent => false;

        /// <summary>Dimming on the user's presence on or off; true when the tracker took it.</summary>
        internal static bool SetPresenceDimming(bool On) => false;
    }

    internal static class C_OledPanel
    {
        /// <summary>Shifts the panel's picture after so many idle minutes; true when the panel took it.</summary>
        internal static bool SetPixelShift(bool On, int IdleMinutes) => false;
    }

    internal static class C_OledMonitor
    {
        /// <summary>The attached monitors' model indexes, comma separated; "" while none answers.</summary>
        internal static string ModelIndexes() => "";

        /// <summary>The named monitor's pixel-shift speed (0 slow, 1 normal, 2 fast); "" while none answers.</summary>
        internal static string GetPixelShift(string DeviceName) => "";

        internal static bool SetPixelShift(string DeviceName, int Speed) => false;

        /// <summary>The named monitor's static-screen detection (1 on, 0 off); "" while none answers.</summary>
        internal static string GetStaticScreenDetection(string DeviceName) => "";

        internal static bool SetStaticScreenDetection(string DeviceName, bool On) => false;

        /// <summary>Starts the monitor's short or long panel-protection run.</summary>
        internal static bool PanelProtect(string DeviceName, bool Long) => false;
    }
}
