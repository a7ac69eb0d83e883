using CS_CommonAPI;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using UC_Base_Module;

namespace API_Base_Module
{
    /// <summary>
    /// The older gaming mode (the module takes it when PluginClass.isNewCreator is off): the game
    /// list as the older UI sends it (GameDataList), kept as JSON under
    /// Component\Base Module\GameData, and the running-game flag User Scenario\RunGameApp, 1 while
    /// a listed game with its setting applied runs.
    /// </summary>
    internal static class C_GamingMode
    {
        private const string RegPath = @"Component\Base Module\GameData";

        internal static GameDataList GameList = new GameDataList { List_GameData = new List<GameDataList.SupportGameList>() };

        /// <summary>
        /// Reads the stored list: 1 when there is one, -1 when not.
        /// </summary>
        internal static int Parse()
        {
            GameDataList stored = EX_JSON.JSONDeSerializer<GameDataList>(C_Registry.GetKeyValue(RegPath, "GameList"));
            if (stored == null || stored.List_GameData == null)
            {
                return -1;
            }
            GameList = stored;
            return 1;
        }

        internal static void SetData(string Data)
        {
            GameDataList data = EX_JSON.JSONDeSerializer<GameDataList>(Data);
            if (data == null || data.List_GameData == null)
            {
                return;
            }
            GameList = data;
            C_Registry.SetKeyValue(RegPath, "GameList", EX_JSON.JSONSerializer<GameDataList>(GameList), RegistryValueKind.String);
        }

        /// <summary>
        /// Called with each started or stopped process: RunGameApp follows whether a listed game
        /// that is switched on (the list's Enabled 1, the game's IsApplied) is among the running
        /// processes.
        /// </summary>
        internal static void checkProcess(string Process_Name)
        {
            int running = 0;
            if (GameList.Enabled == 1)
            {
                foreach (GameDataList.SupportGameList game in GameList.List_GameData.Where(g => g.IsApplied && !string.IsNullOrEmpty(g.ProcessName)))
                {
                    if (System.Diagnostics.Process.GetProcessesByName(System.IO.Path.GetFileNameWithoutExtension(game.ProcessName)).Length > 0)
                    {
                        running = 1;
                        break;
                    }
                }
            }
            C_Registry.SetKeyValue(@"Component\Base Module\User Scenario\", "RunGameApp", running, RegistryValueKind.DWord);
        }
    }
}
