using CS_CommonAPI;

namespace API_Graphics_Fan_Tool
{
    /// <summary>
    /// Shared state of the plug-in; the host's calls into PluginClass fill these fields.
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID = 0;
        internal static string ComponentName = "Graphics Fan Tool";
        internal static string[] DisplayName = { "Graphics Fan Tool" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToAPI = null;

        /// <summary>
        /// The saved zero-fan choice, as the engine (016) reads it at its start: 1 on, 2 off.
        /// </summary>
        internal const string RegPath = @"Component\Graphics Fan Tool";
        internal const string RegName_ZeroFrozr = "ZeroFrozr";
        internal const int Status_On = 1;
        internal const int Status_Off = 2;

        // From the fan tool page (024) and the user scenario plug-in (034).
        internal static byte[] CMD_SetZeroFrozrOn = { 0x00, 0x01 };
        internal static byte[] CMD_SetZeroFrozrOff = { 0x00, 0x02 };
        internal static byte[] CMD_RestoreZeroFrozr = { 0x00, 0x03 };

        // To the engine, which switches the graphics cards' zero-fan mode.
        internal static byte[] CMD_VGA_Engine_ZeroFrozr_ON = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x03, 0x01 };
        internal static byte[] CMD_VGA_Engine_ZeroFrozr_OFF = { 0x05, 0x03, 0x01, 0x08, 0x02, 0x00, 0x03, 0x02 };

        internal static byte[] Result_Fail = { 0x00 };
    }
}
