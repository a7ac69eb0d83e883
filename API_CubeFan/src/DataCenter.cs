using CS_CommonAPI;

namespace API_Cube_Fan
{
    /// <summary>
    /// The plug-in's names, the host's data, the registry values the Cube Fan page (078) reads back,
    /// and the page's two-byte commands (its DataCenter.CMD_*), text after them.
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID;
        internal static string ComponentName = "Cube Fan";
        internal static string[] DisplayName = { "Cube Fan" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToAPI;

        /// <summary>IsConnected: 1 while the fan hub is plugged in, 0 otherwise (the page shows it for 1 to 98).</summary>
        internal const string RegPath = @"Component\Cube Fan";
        internal const string IsConnected = "IsConnected";
        /// <summary>The profile list (JSON) per user, as the page's C_Json reads it.</summary>
        internal const string DataPath = @"Component\Cube Fan\Data";
        /// <summary>How many fans hang on the hub, a string as the lighting page (039) writes it; 078 waits for it.</summary>
        internal const string FanCountPath = @"Component\Mystic Light\LED";
        internal const string FanCount = "CubeFanCount";

        internal const byte CMD_IsConnected = 0x00;
        internal const byte CMD_Fan = 0x01;
        internal const byte GetMonitor = 0x01;
        internal const byte SetMode = 0x02;
        internal const byte SetSmartFanValue = 0x03;
        internal const byte SaveProfile = 0x04;
        internal const byte AllSync = 0x05;
        internal const byte MBControl = 0x06;
        internal const byte FanNumber = 0x07;

        /// <summary>The page's fan modes by the text it sends (its sFanMode).</summary>
        internal static readonly string[] ModeName = { "Balance", "Silent", "GameMode", "Customize" };
    }
}
