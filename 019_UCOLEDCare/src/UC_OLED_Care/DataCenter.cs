/*
 * Process-wide shared state and command tables for the component: identity strings, result codes,
 * references to UI and worker objects, and fixed byte sequences and string commands. Everything is
 * static and mutable, and the object references stay null until other code assigns them. The byte
 * arrays are shared instances, so writing into one changes that command for every user.
 */
using System;
using System.Security.Policy;
using System.Threading;
using CS_CommonAPI;
using UC_OLED_Care;
using static UC_OLED_Care.UC_NB_OledGuard;
using System.Windows;
using Microsoft.Win32;

namespace UC_OLED_Care
{
    internal static class DataCenter
    {
        #region - Public Define -
        internal static string ComponentName = "OLED Care";
        internal static string[] FeatureName = {
            "OLED Care" };

        /// <summary>
        /// FeatureName and DisplayName are parallel one-entry arrays, both holding the component
        /// name.
        /// </summary>
        internal static string[] DisplayName =
        {
            "OLED Care"
        };

        internal static int ComponentID = 0;

        /// <summary>
        /// This is a struct, so until it is assigned it holds default field values rather than
        /// null.
        /// </summary>
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;

        #region - OLED Module -
        internal const string ResultCode_Succeed = "Succeed";
        internal const string ResultCode_Failed = "Failed";
        internal const string ModuleString = "Mods";
        internal const string __NOT_INSTALLED__ = "Not installed";

        internal const string __GUID_AvailableModule__ = "AvailableModule";

        internal const string Pelravel_Recommend_String = "PELRAVEL Recommend";

        /// <summary>
        /// Null until another part of the program sets it.
        /// </summary>
        internal static System.Version UWP_Version;
        #endregion
        #endregion

        #region - external variable declaration -
        // for UI
        internal static CS_CommonAPI.CommandHandler Transfer_ToUI = null;
        internal static EventHandler EventHandler_Command = null;
        /// <summary>
        /// Readable from outside the assembly but settable only inside it.
        /// </summary>
        public static Thread Thread_ParseFlow { get; internal set; }
        internal static UC_NB_OledGuard _oledGuard = null;
        internal static bool Running = true;

        // Kraken-UWP Notify
        internal static byte[] CMD_Change_UIStyle_Dark = { 9, 9, 9, 9, 0xFF, 0xFF, 0xFF, 5 };
        /// <summary>
        /// The dark, light and language entries share their first seven bytes and differ only in
        /// the last one (5, 6, 7).
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Light = { 9, 9, 9, 9, 0xFF, 0xFF, 0xFF, 6 };
        internal static byte[] CMD_Change_UIStyle_Language = { 9, 9, 9, 9 , 0xFF, 0xFF, 0xFF, 7 }; 
        internal static byte[] CMD_SendUWP_Version = { 5, 3, 1, 8, 7, 0, 0, 6 };

        internal static bool IsLightTheme = false;

        // for Monitor
        internal const string Set_Tobii = "Set_Tobii";
        /// <summary>
        /// Each Set_ constant's value equals its own name, so renaming a field does not change the
        /// string it carries.
        /// </summary>
        internal const string Set_BrightnessDown = "Set_BrightnessDown";
        internal const string Set_ScreenOff = "Set_ScreenOff";
        internal const string Set_PixelShift = "Set_PixelShift";
        internal const string Set_HideTaskbar = "Set_HideTaskbar";
        internal const string Set_DarkMode = "Set_DarkMode";
        internal const string Set_AutoUpdate = "Set_AutoUpdate";

        internal const string Get_All = "Get_All";

        /// <summary>
        /// The single-byte monitor commands run from 0x01 to 0x11. PanelProtect and
        /// PanelProtect_Short hold the same value 0x10 in separate arrays.
        /// </summary>
        internal static byte[] CMD_GetMonitor_MondelIndex = { 0x01 };
        internal static byte[] CMD_CloseDevice = { 0x02 };
        internal static byte[] CMD_Get_MNT_PixelShift = { 0x03 };
        internal static byte[] CMD_Get_MNT_StaticScreenDetectopn = { 0x04 };

        internal static byte[] CMD_Set_MNT_PixelShift_Slow = { 0x05 };
        internal static byte[] CMD_Set_MNT_PixelShift_Normal = { 0x06 };
        internal static byte[] CMD_Set_MNT_PixelShift_Fast = { 0x07 };

        internal static byte[] CMD_Set_MNT_StaticScreenDetection_On = { 0x08 };
        internal static byte[] CMD_Set_MNT_StaticScreenDetection_Off = { 0x09 };

        internal static byte[] CMD_Set_MNT_PanelProtect = { 0x10 };
        internal static byte[] CMD_Set_MNT_PanelProtect_Short = { 0x10 };
        internal static byte[] CMD_Set_MNT_PanelProtect_Long = { 0x11 };

        // for Recommand and Change UWP to front
        internal static byte[] CMD_USB_CreationEvent = { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x01 };
        /// <summary>
        /// The creation and deletion events differ only in their last byte (1 and 2).
        /// </summary>
        internal static byte[] CMD_USB_DeletionEvent = { 0x05, 0x03, 0x01, 0x08, 0x09, 0x09, 0x00, 0x02 };
        internal static byte[] CMD_USB_DeviceChange = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x08 };

        internal static byte[] CMD_Show_OLED_Module = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x22 };

        internal static CS_CommonAPI.EX_Support _Support = null;
        /// <summary>
        /// Null until assigned elsewhere, so code that reads it must check first.
        /// </summary>
        internal static UC_PlayPixelCare _UC_PlayPixelCare = null;

        internal static byte[] CMD_ActionData = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };
        internal static byte[] CMD_Show_PopWindow_Mask = { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 };
        /// <summary>
        /// The show and hide mask commands differ only in their final byte (1 and 2).
        /// </summary>
        internal static byte[] CMD_Hide_PopWindow_Mask = { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };
        #endregion
    }
}
