/*
 * Holds process-wide static state for the monitoring component: its identity and display name,
 * platform info, the shared C_Monitor, a command handler, a fixed command byte sequence and the
 * NPU switch that C_Monitor.Process_Main sets from the registry.
 */
using System.Resources;
using System.Windows.Forms;
using CS_CommonAPI;

namespace API_Monitor
{
    static class DataCenter
    {
        #region << General >>
        internal static int ComponentID;
        internal static string ComponentName = "Monitor";
        internal static string[] DisplayName = { "Hardware Monitoring" };
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;
        #endregion

        #region << Hardware + Software Monitor
        internal static C_Monitor _monitor = null;
        #endregion

        internal static bool Running = true;
        internal static CS_CommonAPI.CommandHandler Transfer_ToAPI = null;
        internal static byte[] CMD_SendUWP_Version = new byte[8] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };

        internal static bool NPU_on = true;
    }
}
