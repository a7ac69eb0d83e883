/*
 * Holds the plugin's shared static state: the component ID and names reported to the host, the
 * platform info the host pushes in, the single WiFi window instance, the host's feedback callback,
 * and the eight-byte command signatures that Transfer_Command matches against.
 */
using CS_CommonAPI;
using System;
using System.Windows;
using System.Collections.Generic;

namespace UC_Dynamic
{
    internal static class DataCenter
    {
        #region Main Content
        internal static int ComponentID;

        /// <summary>
        /// Part of every pack URI that PluginClass builds, so it must match the name of the
        /// assembly that holds those resources.
        /// </summary>
        internal static string ComponentName = "UC_WiFi Analysis";
        internal static string[] FeatureName = new string[] { "WiFi Analysis" };
        internal static string[] DisplayName = new string[] { "WiFi Analysis" };

        internal static Struct_PlatformInfo PlatformInfo;
        internal static UC_WiFiMainWindow _WiFiAnalysis = null;
        #endregion

        #region TransferCommand

        #region Callback
        internal static CommandHandler Transfer_ToUI = null;
        #endregion
        #region Default

        internal static byte[] CMD_Change_UIStyle_Dark = new byte[] { 9, 9, 9, 9, 255, 255, 255, 05 }; //UI Style Command
        internal static byte[] CMD_Change_UIStyle_Light = new byte[] { 9, 9, 9, 9, 255, 255, 255, 06 }; //UI Style Command
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 9, 9, 9, 9, 255, 255, 255, 07 }; //Language Style Command
        internal static byte[] CMD_SendUWP_Version = new byte[] { 05, 03, 01, 08, 07, 00, 00, 06 }; // Transfer UWP Version Command

        /// <summary>
        /// Starts null and is filled by Title_Content_MultiLang; a language-change command sets it
        /// back to null so that the next call reloads it.
        /// </summary>
        internal static ResourceDictionary res_WIFILangDictionary = null; // Multiple Language Resource Dictionary
        #endregion
        #endregion
    }
}
