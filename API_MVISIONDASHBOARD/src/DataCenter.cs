namespace API_M_VISION_DASHBOARD
{
    /// <summary>
    /// What the M-VISION DASHBOARD page (044) reads and which screen it drives; the rest of the
    /// back end is 036's (API_DYNAMICDASHBOARD/src/PluginClass.cs, compiled here).
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID = 0;
        internal static string ComponentName = "M-VISION DASHBOARD";
        internal static string[] DisplayName = { "M-VISION DASHBOARD" };

        /// <summary>
        /// The page's GetRegKey reads its settings under the lighting component's key, beside the
        /// 4483 values its device watcher reads there (Component\Mystic Light\LCD).
        /// </summary>
        internal const string RegRoot = @"Component\Mystic Light";

        /// <summary>
        /// The screen (4483) with 4483Connected, 4483Ready and 4483Controllable, and the board's
        /// lighting controller (7D26) with 7D26Connected, which the page waits for after an install.
        /// </summary>
        internal static readonly (ushort PID, string Connected, string Ready, string Controllable)[] Devices =
        {
            (0x4483, "4483Connected", "4483Ready", "4483Controllable"),
            (0x7D26, "7D26Connected", null, null),
        };

        /// <summary>This page takes its mask down itself once a command is answered.</summary>
        internal const bool SignalControlDone = false;
    }
}
