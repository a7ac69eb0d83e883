/*
 * Shared static state for the plug-in. PluginClass writes the component ID, the platform info and
 * the host callbacks into these fields and reads them back later. The single UC_NB_Update control
 * is also kept here, so every interface call works on the same instance.
 */
using System;
using CS_CommonAPI;

namespace UC_Live_Update
{
    internal static class DataCenter
    {
        internal static  int                ComponentID;
        internal static  Struct_PlatformInfo    PlatformInfo;
        
        internal static string              ComponentName = "Live Update";
        /// <summary>
        /// PluginClass.DisplayName replaces this array on each call, based on the current display
        /// LCID.
        /// </summary>
        internal static string[]            FeatureName = { "Live Update" };
        internal static string[]            DisplayName = { "Live Update" };
        
        internal static CommandHandler      Transfer_ToUI = null;
        internal static EventHandler        EventHandler_Command = null;
        
        /// <summary>
        /// Stays null until ChangeToSelectedLayout first creates the control. MapToContent and
        /// Transfer_MultiLang both read it.
        /// </summary>
        internal static UC_NB_Update        _update = null;
        
        internal const string               ResultCode_Succeed = "Succeed";
        internal const string               ResultCode_Failed = "Failed";
        
        internal static bool                Running = true;
        
        /// <summary>
        /// Transfer_Command compares only the first eight bytes of incoming data against these
        /// headers. For the language command, the LCID follows as four more bytes.
        /// </summary>
        internal static byte[]              CMD_Change_UIStyle_Dark = new byte[] { 9, 9, 9, 9, 255, 255, 255, 5 };
        internal static byte[]              CMD_Change_UIStyle_Light = new byte[] { 9, 9, 9, 9, 255, 255, 255, 6 };
        internal static byte[]              CMD_Change_UIStyle_Language = new byte[] { 9, 9, 9, 9, 255, 255, 255, 7 };

        internal static byte[]              CMD_SendUWP_Version = { 5, 3, 1, 8, 7, 0, 0, 6 };
        internal static byte[]              CMD_USB_DeviceChange = { 5, 3, 1, 8, 7, 0, 0, 8 };
        internal static byte[]              CMD_Show_PopWindow_Mask = { 7, 1, 1, 1, 1, 0, 0, 1 };
        internal static byte[]              CMD_Hide_PopWindow_Mask = { 7, 1, 1, 1, 1, 0, 0, 2 };

        internal const string               ModuleString = "Mods";
        internal const string               __NOT_INSTALLED__ = "Not installed";
        internal const string               __GUID_AvailableModule__ = "AvailableModule";
        internal const string               Pelravel_Recommend_String = "PELRAVEL Recommend";
    }
}
