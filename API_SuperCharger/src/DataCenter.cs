using CS_CommonAPI;

namespace API_Super_Charger
{
    /// <summary>
    /// Shared state of the plug-in; the host's calls into PluginClass fill these fields.
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID = 0;
        internal static string ComponentName = "Super Charger";
        internal static string[] DisplayName = { "Super Charger" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToAPI = null;

        /// <summary>
        /// What the page (051) reads: ChargerSupport 0 always charging, 1 switchable (missing while
        /// no controller is found); SwitchMode 1 fast charging, 0 USB link only.
        /// </summary>
        internal const string RegPath = @"Component\Super Charger";
        internal const string RegName_ChargerSupport = "ChargerSupport";
        internal const string RegName_SwitchMode = "SwitchMode";
        internal const int NotSupportFastCharge = 0;
        internal const int SupportFastCharge = 1;
        internal const int USB_LINK_ONLY = 0;
        internal const int AUTO_CHARGE = 1;

        // From the page (051).
        internal static byte[] CMD_SuperCharger_On = { 0x01 };
        internal static byte[] CMD_SuperCharger_Off = { 0x02 };
        internal static byte[] CMD_SuperChargerPlus_GetValue = { 0x01, 0x01 };

        internal static byte[] Result_OK = { 0x01 };
        internal static byte[] Result_Fail = { 0x02 };
    }
}
