using System.Collections.Generic;
using CS_CommonAPI;

namespace API_Game_Highlights
{
    /// <summary>
    /// Shared state of the plug-in; the host's calls into PluginClass fill these fields.
    /// </summary>
    internal static class DataCenter
    {
        internal static int ComponentID = 0;
        internal static string ComponentName = "Game Highlights";
        internal static string[] DisplayName = { "Game Highlights" };
        internal static Struct_PlatformInfo PlatformInfo;
        internal static CommandHandler Transfer_ToAPI = null;

        /// <summary>
        /// What the page (073) reads: IsRunning (its tab shows only above 0), Output (watched; tells
        /// it what to read again: "update-games", "update-storage", "update-video_&lt;game&gt;[_&lt;match&gt;]"),
        /// MatchList (the file of games, matches and clips, read by the companion library).
        /// </summary>
        internal const string RegPath_Service = @"Component\Game Highlights\Service";
        internal const string RegPath_Games = @"Component\Game Highlights\Settings\Games";
        internal const string RegPath_Storage = @"Component\Game Highlights\Settings\Storage";

        // From the base module (008) once its game data is in, and from the settings page (073):
        // a game ID in ASCII follows the enable/disable commands, the size in GB is byte 3 of the
        // automatic storage command.
        internal static byte[] CMD_Init = { 0x00, 0x01 };
        internal static byte[] CMD_SetGamesEnable = { 0x01, 0x01 };
        internal static byte[] CMD_SetGamesDisable = { 0x01, 0x02 };
        internal static byte[] CMD_OpenHotkeySettings = { 0x02 };
        internal static byte[] CMD_SetStorageAutoManageMode = { 0x03, 0x01 };
        internal static byte[] CMD_SetStorageManualManageMode = { 0x03, 0x02 };
        internal static byte[] CMD_GetStorageCurrentFolderSize = { 0x03, 0x03 };

        internal static byte[] Result_OK = { 0x01 };
        internal static byte[] Result_Fail = { 0x02 };

        /// <summary>
        /// The games the page offers: its settings key (under RegPath_Games) to the game's ID in
        /// the match list, as the page lists them.
        /// </summary>
        internal static readonly Dictionary<string, string> SupportGames = new Dictionary<string, string>
        {
            { "95324862-6f3f-47ab-a988-a97cae784162", "21216" },
            { "95324862-6f3f-47ab-a988-a97cae784163", "21566" },
            { "95324862-6f3f-47ab-a988-a97cae784164", "5426" },
            { "95324862-6f3f-47ab-a988-a97cae784166", "21640" },
            { "95324862-6f3f-47ab-a988-a97cae784167", "10906" },
            { "95324862-6f3f-47ab-a988-a97cae784169", "10844" },
            { "95324862-6f3f-47ab-a988-a97cae78416a", "10624" },
            { "95324862-6f3f-47ab-a988-a97cae78416b", "10826" },
            { "95324862-6f3f-47ab-a988-a97cae78416c", "7314" }
        };
    }
}
