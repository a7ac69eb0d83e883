/*
 * Holds the plugin's shared static state: the names reported to the host, the component ID and
 * platform info the host pushes in, the host callback, the 8-byte command headers matched or sent
 * by PluginClass and the page, and the single page instance.
 */
using CS_CommonAPI;
using System;

namespace UC_Speed_Up
{
    internal static class DataCenter
    {
        internal static String ComponentName = "Speed Up";//功能必須與log一致
        internal static String[] FeatureName = { "Speed Up" };
        internal static String[] DisplayName = { "Devices Speed Up" };
        internal static int ComponentID;
        internal static CommandHandler Transfer_ToUI = null;
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;

        internal static Byte[]
            CMD_Change_UIStyle_Dark = new Byte[] { 9, 9, 9, 9, 255, 255, 255, 5 },
            CMD_Change_UIStyle_Light = new Byte[] { 9, 9, 9, 9, 255, 255, 255, 6 },
            CMD_Change_UIStyle_Language = new Byte[] { 9, 9, 9, 9, 255, 255, 255, 7 };
        internal static Byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        //向LOG傳送文字:Byte[] CMD_ActionData 每輛板子都一樣
        //命令ID記錄 CmdControlDCv2_ComponentID = 9999
        internal static byte[] CMD_ActionData = new Byte[] { 5, 3, 1, 8, 0, 0, 8, 1 };

        /// <summary>
        /// Created once by MapToContent and reused on every later call.
        /// </summary>
        internal static UC_Speed_Up_Page Speed_Up = null;
    }

}
