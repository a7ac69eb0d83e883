using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace API_Base_Module
{
    /// <summary>
    /// Gaming mode: the game list the UI shows and edits, and the running-game flag. The list is
    /// the online game list (Data\GameData.dat under the suite folder, GameDataV4), each game
    /// marked installed when one of its entries' uninstall key leads to its file; the user's
    /// choices are kept as JSON under Component\Base Module\GameData. While a listed, enabled and
    /// installed game runs, User Scenario\RunGameApp is 1; the module's registry watcher turns it
    /// into the scenario switch.
    /// </summary>
    internal class C_Gaming_Mode
    {
        private const string RegPath = @"Component\Base Module\GameData";

        internal bool existsGameingMode = false;
        internal bool isSupportTouchPad = false;
        internal bool existsObnenex = false;
        internal bool FisrLoad = false;

        internal Online_GameData GameData = new Online_GameData { List_DefaultIcon = new List<string>(), List_Option = new List<CommonDefine>(), List_GameData = new List<GameData>() };
        internal TouchPad touchPad = new TouchPad { List_TouchValue = new List<TouchValue>() };

        private GameDataV4 OnlineData;

        /// <summary>
        /// Reads the online game list and builds the shown list from it: 1 when read, -1 when the
        /// file is missing or is not a game list.
        /// </summary>
        internal int Parse_GameData()
        {
            OnlineData = EX_JSON.JSONDeSerializer<GameDataV4>(C_File.GetFileContent(DataCenter.PlatformInfo.Path_Root + @"Data\GameData.dat"));
            if (OnlineData == null || OnlineData.List_GameData == null)
            {
                return -1;
            }
            Parse_GameDataValue();
            return 1;
        }

        /// <summary>
        /// One shown game for each online game, with the first of its entries; the user's own games
        /// (those with a full path and no online entry) are kept.
        /// </summary>
        internal void Parse_GameDataValue()
        {
            if (OnlineData == null)
            {
                return;
            }
            List<GameData> userGames = GameData.List_GameData.Where(g => string.IsNullOrEmpty(g.GUID)).ToList();
            GameData.List_DefaultIcon = OnlineData.List_DefaultIcon ?? new List<string>();
            GameData.List_Option = OnlineData.List_Option ?? new List<CommonDefine>();
            GameData.List_GameData = new List<GameData>();
            foreach (GameDataV4.GameData_Main main in OnlineData.List_GameData)
            {
                GameDataV4.GameData_Main.GameData_Sub sub = main.List_GameData_Sub?.FirstOrDefault() ?? new GameDataV4.GameData_Main.GameData_Sub();
                GameData.List_GameData.Add(new GameData
                {
                    GUID = main.GUID,
                    Display = main.Display,
                    Type = main.Type,
                    Description = main.Description,
                    SupportOption = main.SupportOption,
                    File = sub.File,
                    RegName = sub.RegName,
                    Platform = sub.Platform,
                    FullPath = "",
                    Icon = "",
                    Enabled = true,
                    Option = new bool[GameData.List_Option.Count]
                });
            }
            GameData.List_GameData.AddRange(userGames);
        }

        /// <summary>
        /// A game is installed when the InstallLocation of one of its entries' uninstall keys holds
        /// that entry's file; a user's game when its file exists. The file is also its icon.
        /// </summary>
        internal void Parse_Installed()
        {
            foreach (GameData game in GameData.List_GameData)
            {
                if (string.IsNullOrEmpty(game.GUID))
                {
                    game.Installed = File.Exists(game.FullPath);
                    game.Icon = game.FullPath;
                    continue;
                }
                GameDataV4.GameData_Main main = OnlineData?.List_GameData.FirstOrDefault(m => m.GUID == game.GUID);
                GameDataV4.GameData_Main.GameData_Sub sub = C_InstalledGame.FirstInstalled(main?.List_GameData_Sub, e => e.RegName, e => e.File, out string fullPath);
                game.Installed = sub != null;
                if (sub != null)
                {
                    game.File = sub.File;
                    game.RegName = sub.RegName;
                    game.Platform = sub.Platform;
                    game.FullPath = fullPath;
                    game.Icon = game.FullPath;
                }
            }
        }

        /// <summary>
        /// Takes the stored choices: the list's switch, each game's switch and options (by GUID, or
        /// by full path for a user's game), the user's own games, and the touchpad choices.
        /// </summary>
        internal void Parse_Reg()
        {
            Online_GameData stored = EX_JSON.JSONDeSerializer<Online_GameData>(C_Registry.GetKeyValue(RegPath, "GameData"));
            if (stored != null && stored.List_GameData != null)
            {
                GameData.Enabled = stored.Enabled;
                foreach (GameData saved in stored.List_GameData)
                {
                    GameData game = GameData.List_GameData.FirstOrDefault(g => string.IsNullOrEmpty(saved.GUID) ? g.FullPath == saved.FullPath : g.GUID == saved.GUID);
                    if (game == null && string.IsNullOrEmpty(saved.GUID))
                    {
                        GameData.List_GameData.Add(saved);
                    }
                    else if (game != null)
                    {
                        game.Enabled = saved.Enabled;
                        game.Option = saved.Option ?? game.Option;
                    }
                }
            }

            TouchPad storedTouch = EX_JSON.JSONDeSerializer<TouchPad>(C_Registry.GetKeyValue(RegPath, "TouchPad"));
            touchPad.List_TouchValue = GameData.List_GameData.Where(g => g.Installed).Select(g => new TouchValue
            {
                GameName = g.Display,
                Enabled = storedTouch?.List_TouchValue?.FirstOrDefault(t => t.GameName == g.Display)?.Enabled ?? false
            }).ToList();
        }

        /// <summary>
        /// Lists the games to watch (enabled and installed, while the list is switched on) and
        /// counts those already running.
        /// </summary>
        internal void Parse_Status()
        {
            DataCenter.List_Monitor_Process_ForGamingMode = GameData.Enabled
                ? GameData.List_GameData.Where(g => g.Enabled && g.Installed && !string.IsNullOrEmpty(g.File)).Select(g => Path.GetFileName(g.File).ToLowerInvariant()).Distinct().ToList()
                : new List<string>();
            DataCenter.Dictionary_Trigger_Process_ForGamingMode.Clear();
            foreach (string name in DataCenter.List_Monitor_Process_ForGamingMode)
            {
                foreach (Process process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(name)))
                {
                    DataCenter.Dictionary_Trigger_Process_ForGamingMode[process.Id] = name;
                }
            }
            SetRunGameApp();
        }

        /// <summary>
        /// The UI's edited list: checked for installed games, stored and watched.
        /// </summary>
        internal void SetData(string Data)
        {
            Online_GameData data = EX_JSON.JSONDeSerializer<Online_GameData>(Data);
            if (data == null || data.List_GameData == null)
            {
                return;
            }
            GameData = data;
            Parse_Installed();
            C_Registry.SetKeyValue(RegPath, "GameData", EX_JSON.JSONSerializer<Online_GameData>(GameData), RegistryValueKind.String);
            Parse_Status();
        }

        /// <summary>
        /// A game the user adds ("Add") or removes (any other action) by its program path.
        /// </summary>
        internal void SetUserData(string Data)
        {
            UserDefine user = EX_JSON.JSONDeSerializer<UserDefine>(Data);
            if (user == null || string.IsNullOrEmpty(user.Path))
            {
                return;
            }
            GameData.List_GameData.RemoveAll(g => string.IsNullOrEmpty(g.GUID) && string.Equals(g.FullPath, user.Path, StringComparison.OrdinalIgnoreCase));
            if (user.Atcion == "Add")
            {
                GameData.List_GameData.Add(C_UserGame.Create(user.Path, GameData.List_Option.Count));
            }
            C_Registry.SetKeyValue(RegPath, "GameData", EX_JSON.JSONSerializer<Online_GameData>(GameData), RegistryValueKind.String);
            Parse_Status();
        }

        /// <summary>
        /// The touchpad choice per game, stored as given.
        /// </summary>
        internal void SetTouchData(string Data)
        {
            TouchPad data = EX_JSON.JSONDeSerializer<TouchPad>(Data);
            if (data == null || data.List_TouchValue == null)
            {
                return;
            }
            touchPad = data;
            C_Registry.SetKeyValue(RegPath, "TouchPad", EX_JSON.JSONSerializer<TouchPad>(touchPad), RegistryValueKind.String);
        }

        /// <summary>
        /// A watched game starting or stopping ("START"/"STOP", the name as the process start
        /// trace gives it, e.g. "game.exe").
        /// </summary>
        internal void ProcessChange(string Type, string Process_Name, int Process_ID)
        {
            string name = (Process_Name ?? "").ToLowerInvariant();
            if (Type == "START")
            {
                if (DataCenter.List_Monitor_Process_ForGamingMode.Contains(name))
                {
                    DataCenter.Dictionary_Trigger_Process_ForGamingMode[Process_ID] = name;
                    SetRunGameApp();
                }
            }
            else if (DataCenter.Dictionary_Trigger_Process_ForGamingMode.Remove(Process_ID))
            {
                SetRunGameApp();
            }
        }

        private static void SetRunGameApp()
        {
            int running = DataCenter.Dictionary_Trigger_Process_ForGamingMode.Count > 0 ? 1 : 0;
            if (C_Registry.GetKeyIntValue(@"Component\Base Module\User Scenario\", "RunGameApp") != running)
            {
                C_Registry.SetKeyValue(@"Component\Base Module\User Scenario\", "RunGameApp", running, RegistryValueKind.DWord);
            }
        }
    }
}
