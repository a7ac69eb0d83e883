namespace API_DYNAMIC_DASHBOARD
{
    /// <summary>
    /// What the DYNAMIC DASHBOARD page (036) reads and which screen it drives; the rest of the
    /// back end (src/PluginClass.cs) is the same as the M-VISION DASHBOARD's.
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID = 0;
        internal static string ComponentName = "DYNAMIC DASHBOARD";
        internal static string[] DisplayName = { "DYNAMIC DASHBOARD" };

        /// <summary>Where the page's GetRegKey reads the values its {02 01} writes: Component\DYNAMIC DASHBOARD\path.</summary>
        internal const string RegRoot = @"Component\DYNAMIC DASHBOARD";

        /// <summary>
        /// The screen (4490) and the values the page reads under RegRoot\LCD: 4490Connected (its
        /// connect mask), 4490Ready, 4490Controllable.
        /// </summary>
        internal static readonly (ushort PID, string Connected, string Ready, string Controllable)[] Devices =
        {
            (0x4490, "4490Connected", "4490Ready", "4490Controllable"),
        };

        /// <summary>The page keeps its mask up until LCD\IsControlDone turns 1 (PluginClass.Watcher_ControlDone_EventArrived).</summary>
        internal const bool SignalControlDone = true;
    }
}
