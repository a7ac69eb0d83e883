using System.Collections.Generic;
using CS_CommonAPI;

namespace API_System_Diagnosis
{
    /// <summary>
    /// The plug-in's names, the host's data and the drives of the last scan. The notebook System
    /// Diagnosis page (006) sends its requests as text, each request its own name.
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID;
        internal static string ComponentName = "System Diagnosis";
        internal static string[] DisplayName = { "Battery Master" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToAPI;

        /// <summary>The drives of the last scan; null until SSD_InitDLL and after SSD_ReleaseDLL.</summary>
        internal static List<C_SSD> Drives;

        /// <summary>The battery modes' charge limits in percent: 0 mobility, 1 balanced, 2 battery.</summary>
        internal static readonly int[] ChargeLimit = { 100, 80, 60 };

        internal static byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
    }
}
