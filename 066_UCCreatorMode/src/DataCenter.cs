/*
 * Holds the plugin's shared static state: its identity strings, the callbacks the host hands in,
 * platform and theme flags, and fixed 8-byte command arrays. PluginClass fills these fields from
 * its host-facing methods and reads them when it sends commands to other modules or matches
 * incoming data.
 */
using System;
using CS_CommonAPI;

namespace UC_Creator_Mode
{
    internal static class DataCenter
    {
        internal static int ComponentID;
        internal static Struct_PlatformInfo PlatformInfo;

        internal static string ComponentName = "Creator Mode"; //原件名稱

        internal static string[] FeatureName = {"Creator Mode"
        };

        internal static string[] DisplayName = {"Creator Mode"
        }; //顯示在小工具畫面上的標題
        /// <summary>
        /// Both delegates stay null until the host calls PluginClass.Execute_Command or
        /// PluginClass.Transfer_ToUI, and MapToContent invokes Transfer_ToUI without a null check.
        /// </summary>
        internal static EventHandler EventHandler_Command = null;
        internal static CommandHandler Transfer_ToUI = null;

        internal static bool Running = true;
        internal static bool IsDark = true;

        internal static byte[]
            CMD_Change_UIStyle_Dark = new byte[]
                {0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05};
        internal static byte[]
            CMD_Change_UIStyle_Light = new byte[]
                {0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06};

        internal static byte[]
            CMD_Get_Mystic_Highlight_Voice = new byte[]
                {0x03, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x02};

        internal static bool isGaming = false;

        internal static byte[]
            CMD_SetUserMode = new byte[] {0x01, 0x04};

        /// <summary>
        /// Only its 8 bytes are compared, as a prefix, against incoming data in
        /// PluginClass.Transfer_Command.
        /// </summary>
        internal static byte[]
            CMD_Change_UIStyle_Language = new byte[]
                {0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07};

        internal static byte[]
            CMD_SendUWP_Version = new byte[]
                {0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06};

        internal static byte[]
            CMD_Base_Init = new byte[]
                {0x02, 0x00, 0x00, 0x02, 0x00, 0x09, 0x02, 0x08};



        /// <summary>
        /// Sent to the "MainUI" target by MapToContent before it asks the "Base Module" for the
        /// view.
        /// </summary>
        internal static byte[]
            CMD_UPDATE_UI_SHOW = new byte[]
            {
                0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01
            };

        internal static byte[]
            CMD_UPDATE_UI_HIDE = new byte[]
            {
                0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02
            };

    }
}
