using System;
using System.Windows;
using CS_CommonAPI;
using Microsoft.Win32;

namespace UC_Dynamic
{
    /// <summary>
    /// The game-overlay plug-in's shared state: what the host hands in, the page, and the commands.
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID;
        /// <summary>The name the host routes by (the utility page asks "GameBar" for the status).</summary>
        internal static string ComponentName = "GameBar";
        internal static string[] FeatureName = { "GameBar" };
        internal static string[] DisplayName = { "PELRAVEL Companion" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToUI = null;

        internal static UC_GameBar _UC_GameBar = null;
        /// <summary>The language dictionary for the title; null until first loaded.</summary>
        internal static ResourceDictionary resGameBarLangDictionary = null;

        /// <summary>Status query, as 014's utility page sends it; the reply is 0x01, 0x02 or 0x03 + version.</summary>
        internal static byte[] CMD_SDKGetStatus = { 0x01, 0x00, 0x00, 0x03 };
        /// <summary>To the overlay's SDK plug-in (API_GameBar): forget the "Version" stored at install.</summary>
        internal static byte[] CMD_DeleteVersion = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x03 };
        internal static byte[] CMD_MainUI_Hide = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x08 };
        internal static byte[] CMD_MainUI_Show = { 0x02, 0x00, 0x00, 0x01, 0xFF, 0xFF, 0xFF, 0x09 };
        internal static byte[] CMD_Change_UIStyle_Dark = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Light = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x06 };
        internal static byte[] CMD_Change_UIStyle_Language = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x07 };

        /// <summary>Stores the display LCID (decimal text) in the component's key for the overlay app.</summary>
        internal static void WriteLCID(string LCID)
        {
            C_Registry.SetKeyValue(@"Component\" + ComponentName, "LCID", LCID, RegistryValueKind.String);
        }
    }
}
