using System.Collections.Generic;
using CS_CommonAPI;

namespace API_EZ_Display
{
    /// <summary>
    /// Shared state of the plug-in; the host's calls into PluginClass fill these fields.
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID = 0;
        internal static string ComponentName = "EZ Display";
        internal static string[] DisplayName = { "EZ Display" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToAPI = null;

        /// <summary>The displays found by the last scan.</summary>
        internal static List<C_DeviceInfo> Devices = new List<C_DeviceInfo>();

        /// <summary>
        /// What the page reads: the board's support and the device count here (it watches
        /// Now_DeviceCount), the side screen's values under ViewXPander and the cooler LCD's under
        /// P_System.
        /// </summary>
        internal const string RegPath = @"Component\EZ Display";
        internal const string RegPath_ViewXPander = @"Component\EZ Display\ViewXPander";
        internal const string RegPath_P_System = @"Component\EZ Display\P_System";

        // From the page (026): the first byte (two for 0x0C and 0x0D) picks the command, UTF-8 text follows.
        internal const byte CMD_GetAllDeviceInfo = 0x01;
        internal const byte CMD_SetBrightness = 0x02;
        internal const byte CMD_SetDirection = 0x03;
        internal const byte CMD_SetReg_Str = 0x04;
        internal const byte CMD_Download_ViewXPander = 0x07;
        internal const byte CMD_SetBrightness_P13 = 0x08;
        internal const byte CMD_SetDirection_P13 = 0x09;
        internal const byte CMD_P_ = 0x0C;
        internal const byte CMD_P_SetWMonitor = 0x00;
        internal const byte CMD_P_SetClock = 0x01;
        internal const byte CMD_P_SetToReg_String = 0x02;
        internal const byte CMD_P_SetToReg_Int = 0x03;
        internal const byte CMD_P_SupportFan = 0x04;
        internal const byte CMD_ViewXPander_ = 0x0D;
        internal const byte CMD_ViewXPander_SetToReg_Int = 0x01;

        // From the support plug-in (065) around a driver update.
        internal static byte[] CMD_EZ_Display_Enable = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x04, 0x03 };
        internal static byte[] CMD_EZ_Display_Disable = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x04, 0x04 };

        // To the engine (016): the board's current data, with its fans.
        internal static byte[] CMD_CC_Engine_Data_Cur = { 0x05, 0x03, 0x01, 0x08, 0x01, 0x00, 0x00, 0x01 };

        /// <summary>The board support values the engine keeps (Component\SDK IsSupport_MB) that mean supported.</summary>
        internal static readonly int[] MB_Support_Enabled = { 3, 5, 6 };

        /// <summary>The cooler LCD's display modes (P_System Current_Style).</summary>
        internal const int Style_HardwareMonitor = 1;
        internal const int Style_Clock = 2;

        internal static byte[] Result_OK = { 0x01 };
        internal static byte[] Result_Fail = { 0x02 };
    }
}
