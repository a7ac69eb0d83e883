using CS_CommonAPI;
using System.Threading;
using Microsoft.Win32;
using IXTERIO;

namespace API_AI_Engine
{
    /// <summary>
    /// Shared static state for the plugin; PluginClass fills PlatformInfo, Transfer_ToAPI and
    /// _wmiAcpiLib2 before the watcher handlers use them.
    /// </summary>
    static class DataCenter
    {
        internal static string ComponentName = "Monitor";
        internal static int ComponentID;
        internal static string[] DisplayName = { "Monitor" };
        internal static bool Running = true;
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToAPI = null;

        internal static byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        /// <summary>
        /// The scenario commands differ only in the last byte, which matches the AIMode registry
        /// value that selects them (1 gaming to 6 special).
        /// </summary>
        internal static byte[] CMD_AI_Gaming = new byte[] { 0x02, 0x00, 0x02, 0x03, 0x08, 0x17, 0x00, 0x01 };
        internal static byte[] CMD_AI_Work = new byte[] { 0x02, 0x00, 0x02, 0x03, 0x08, 0x17, 0x00, 0x02 };
        internal static byte[] CMD_AI_Meeting = new byte[] { 0x02, 0x00, 0x02, 0x03, 0x08, 0x17, 0x00, 0x03 };
        internal static byte[] CMD_AI_Enterainment = new byte[] { 0x02, 0x00, 0x02, 0x03, 0x08, 0x17, 0x00, 0x04 };
        internal static byte[] CMD_AI_Non = new byte[] { 0x02, 0x00, 0x02, 0x03, 0x08, 0x17, 0x00, 0x05 };
        internal static byte[] CMD_AI_Special = new byte[] { 0x02, 0x00, 0x02, 0x03, 0x08, 0x17, 0x00, 0x06 };
        internal static WmiAcpiLib2 _wmiAcpiLib2;

        /// <summary>
        /// The desktop page's (041) commands: four bytes, group then item then action; 01 enables
        /// and 02 disables. Its profile of programs per scenario follows CMD_SetAIData as JSON.
        /// </summary>
        internal static byte[] CMD_GetAIData = { 0x01, 0x00, 0x01, 0x01 };
        internal static byte[] CMD_SetAIData = { 0x01, 0x00, 0x01, 0x02 };
        internal static byte[] CMD_GetEffectSupportStatus = { 0x01, 0x00, 0x02, 0x01 };
        internal static byte[] CMD_SetShowOSD = { 0x01, 0x00, 0x03 };
        internal static byte[] CMD_Switch = { 0x01, 0x01 };

        /// <summary>
        /// The switches by the third byte of CMD_Switch: the desktop page's value, and the value
        /// the engine check and the scenario handler act on.
        /// </summary>
        internal static readonly string[][] Switch_Names =
        {
            null,
            new[] { "Switch_Master", "Engine" },
            new[] { "Switch_Light", "Lighting" },
            new[] { "Switch_Audio", "Audio" },
            new[] { "Switch_Visual", "Visual" },
            new[] { "Switch_Performance", "Performance" }
        };
    }
}
