/*
 * Holds the static state that the component's classes share: its names and ID, the UI and module
 * handlers, platform info, the selected profile index, the SDK version, fixed command byte headers
 * and two lists of device hardware ID strings. Nothing here runs code beyond field initializers,
 * so each value is set once when the type loads and changes only where other code assigns these
 * fields.
 */
using System;
using System.Collections.Generic;

namespace UC_Case
{
    internal static class DataCenter
    {
        internal static string ComponentName = "Case";
        internal static string UC_ComponentName = "UC_Case";
        internal static string[] FeatureName = new string[] { "Case" };
        internal static string[] DisplayName = new string[] { "Case" };
        /// <summary>
        /// MainData uses this as the target ID for C_Client.SendData, and it stays 0 until
        /// something assigns it.
        /// </summary>
        internal static int ComponentID;
        internal static CS_CommonAPI.CommandHandler Transfer_ToUI = null;
        internal static CS_CommonAPI.CoolingWizardHandler Transfer_ToModule = null;
        internal static CS_CommonAPI.Struct_PlatformInfo PlatformInfo;
        internal static string ProfileData = "";

        /// <summary>
        /// SyncCurrentSettingToProfie passes this to ElementAt on the profile dictionary, so it
        /// must be below that dictionary's count.
        /// </summary>
        internal static int iCurIndex = 0;

        internal static UC_CoolingWizard _UC_CoolingWizard = null;
        internal static byte[] CMD_Change_UIStyle_Dark = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Light = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };
        internal static byte[] CMD_Change_UIStyle_Language = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };
        internal static byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        internal static byte[] CMD_ActionData = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };
        internal static byte[] CMD_WndProc_S3S4 = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x0B };
        internal static byte[] CMD_IsShowVGA = { 0x08, 0x00, 0x00, 0x01 };
        internal static bool bSupportPlatform = false;
        internal static System.Windows.ResourceDictionary res_CaseLangDictionary = null;

        /// <summary>
        /// MainData's registry setters compare its Minor and Build to choose a message format, and
        /// SetRegKey_LCD returns without sending while it is null.
        /// </summary>
        internal static Version sSDK_Version = null;
        internal static List<string> list_CurrentDevice = null;
        internal static byte[] CMD_Show_PopWindow_Mask = { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_Hide_PopWindow_Mask = { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };
        /// <summary>
        /// Entries use the Windows hardware ID form of vendor and product ID,
        /// VID_xxxx&amp;PID_xxxx.
        /// </summary>
        internal static List<string> list_CoreliquidDevice = new List<string> { "VID_0DB0&PID_B130", "VID_0DB0&PID_6A04", "VID_0DB0&PID_6A05", "VID_0DB0&PID_6A10", "VID_0DB0&PID_6A11", "VID_0DB0&PID_EDFC", "VID_0DB0&PID_3474" };
        internal static List<string> list_PSUDevice = new List<string> { "VID_0DB0&PID_E749", "VID_0DB0&PID_56D4", "VID_0DB0&PID_C9EB" };

        internal static Version SDKVersion = null;

        /// <summary>
        /// The main app's protocol name; UC_Pop_MessageBox opens its pages as "&lt;name&gt;:page".
        /// </summary>
        internal static string pelravel_modern_protocol_path = "pelravel-mc";
    }
}
