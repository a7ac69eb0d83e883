/*
 * Holds process-wide settings for the Case component in static fields: its numeric ID, names, the
 * main window and UI command handler references, platform info, fixed command codes, the language
 * resource dictionary and the SDK version. Other code reads and assigns these fields directly, so
 * each value is shared by every caller.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;
using System.Management;
using System.Web.Script.Serialization;
using System.Windows.Threading;
using CS_CommonAPI;

namespace UC_Dynamic
{
    internal static class DataCenter
    {
        internal static int ComponentID;                    // Component ID
        internal static string ComponentName = "Case";      // Component Name
        internal static string UC_ComponentName = "UC_Case";// UC Name
        /// <summary>
        /// FeatureName and DisplayName are one-element arrays, each holding "Case".
        /// </summary>
        internal static string[] FeatureName = new string[1] { "Case" };
        internal static string[] DisplayName = new string[1] { "Case" };
        internal static UC_CaseMainWindow _CaseMainWindow = null;
        internal static CS_CommonAPI.CommandHandler Transfer_ToUI = null;

        internal static Struct_PlatformInfo PlatformInfo;

        /// <summary>
        /// Each command code is exactly 8 bytes; the three UI style codes differ only in their last
        /// byte.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Dark = { 9, 9, 9, 9, 0xff, 0xff, 0xff, 5 };
        internal static byte[] CMD_Change_UIStyle_Light = { 9, 9, 9, 9, 0xff, 0xff, 0xff, 6 };
        internal static byte[] CMD_Change_UIStyle_Language = { 9, 9, 9, 9, 0xff, 0xff, 0xff, 7 };
        internal static byte[] CMD_SendUWP_Version = { 5, 3, 1, 8, 0x07, 0x00, 0x00, 6 };
        internal static byte[] CMD_ActionData = { 5, 3, 1, 8, 0x00, 0x00, 0x08, 1 };
        internal static byte[] CMD_WndProc_S3S4 = { 2, 0, 0, 1, 0xff, 0xff, 0xff, 11 };

        internal static ResourceDictionary res_CaseLangDictionary = null;
        internal static Version sSDK_Version = null;
    }
}
