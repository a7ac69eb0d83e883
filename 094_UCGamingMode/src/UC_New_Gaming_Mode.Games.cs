// The rest of the gaming page that the Base Module (058) and this plug-in call: the user's game
// tiles in GameList_SP, adding and deleting a game, the support flags the host sends, language and
// colour refresh, and the launch key. Built in 058 with the rest of the page.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CS_CommonAPI;
using UC_Base_Module;
using C_Localization = UC_Base_Module.C_Localization;

namespace UC_Gaming_Mode
{
    public partial class UC_New_Gaming_Mode
    {
        private bool isSupportObnenex;
        private bool supportMysticLight;
        private bool supportGameHighlight;
        private bool supportVoiceCommand;

        /// <summary>
        /// Whether the display colour theme is set up (the registry's SyncData "Data_True Color").
        /// </summary>
        public bool ExistsTrueColor
        {
            get { return !string.IsNullOrWhiteSpace(C_Registry.GetKeyValue("SyncData\\", "Data_True Color")); }
        }

        public bool IsSupportObnenex
        {
            get { return isSupportObnenex; }
            set
            {
                isSupportObnenex = value;
                ForEachTile(tile => tile.IsSupportObnenex = value);
            }
        }

        public void Support_MysticLight(bool support)
        {
            supportMysticLight = support;
            ForEachTile(tile => tile.IsSupportLight = support);
        }

        public void Support_GameHighlight(bool support)
        {
            supportGameHighlight = support;
            ForEachTile(tile => tile.IsSupportGameSummary = support);
        }

        public void Support_VoiceCommand(bool support)
        {
            supportVoiceCommand = support;
            ForEachTile(tile => tile.IsSupportVoiceCommand = support);
        }

        public void ChangeLanguageGamesItem()
        {
            ForEachTile(tile => C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), tile));
        }

        public void ChagneUI_Color()
        {
            ForEachTile(tile => tile.ChengeUI_Color(UC_Base_Module.DataCenter.IsDark));
        }

        /// <summary>
        /// The launch key opens the suite's gaming mode page.
        /// </summary>
        public void DC_Launch()
        {
            Dispatcher.BeginInvoke(new Action(async () =>
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri("pelravel-mc:gaming-mode"));
            }));
        }

        /// <summary>
        /// One tile for each game of the game data that is in gaming mode (Enabled); its options
        /// in the order GameUI_New.SetDetalValue takes them.
        /// </summary>
        private void LoadGameList()
        {
            GameList_SP.Items.Clear();
            foreach (GameData game in GameDataV2.List_GameData.Where(g => g.Enabled))
            {
                GameList_SP.Items.Add(NewTile(game));
            }
        }

        private GameUI_New NewTile(GameData game)
        {
            GameUI_New tile = new GameUI_New();
            bool[] option = game.Option ?? new bool[0];
            Func<int, bool> at = i => i < option.Length && option[i];
            tile.Name_Game = game.Display;
            tile.FilePath = game.FullPath;
            tile.ICON_Path = game.Icon;
            tile.IsSupportObnenex = isSupportObnenex;
            tile.IsSupportTouchPad = touchPadData != null;
            tile.IsSupportLight = supportMysticLight;
            tile.IsSupportGameSummary = supportGameHighlight;
            tile.IsSupportVoiceCommand = supportVoiceCommand;
            tile.SetDetalValue(at(0), at(1), at(2), at(3), at(4), at(5), at(6), game.Enabled);
            tile.ChengeUI_Color(UC_Base_Module.DataCenter.IsDark);
            tile.OnPropertiesEvenChange += Tile_OnPropertiesEvenChange;
            return tile;
        }

        /// <summary>
        /// A tile reports a changed option with itself, and a delete request with null.
        /// </summary>
        private void Tile_OnPropertiesEvenChange(string sender, GameUI_New GameInfoUI)
        {
            if (GameInfoUI == null)
            {
                GameUI_New tile = delateGame(sender);
                if (tile != null)
                {
                    Dragon_Delate_Win win = new Dragon_Delate_Win(UC_Base_Module.DataCenter.IsDark);
                    win.Tag = tile;
                    win.IsVisibleChanged += (s, e) =>
                    {
                        if (win.Visibility != Visibility.Visible)
                        {
                            smarkAutoDelateGame();
                        }
                    };
                    uxDelateWin.Children.Clear();
                    uxDelateWin.Children.Add(win);
                }
                return;
            }
            GameData game = FindGame(sender);
            if (game != null)
            {
                game.Option = new bool[] { GameInfoUI.System_Opt, GameInfoUI.ColorMode, GameInfoUI.ObnenexMode, GameInfoUI.TouchPad, GameInfoUI.MistyLight, GameInfoUI.Summory, GameInfoUI.Voice };
                SaveGameData();
            }
        }

        private GameData FindGame(string name)
        {
            return GameDataV2?.List_GameData.FirstOrDefault(g => g.Display == name);
        }

        /// <summary>
        /// The tile of the named game, or null when the list has none.
        /// </summary>
        public GameUI_New delateGame(string name)
        {
            return GameList_SP.Items.OfType<GameUI_New>().FirstOrDefault(tile => tile.Name_Game == name);
        }

        /// <summary>
        /// Runs after the delete dialog in uxDelateWin closed: when the user confirmed, the game
        /// (the dialog's Tag) leaves gaming mode and its tile leaves the list.
        /// </summary>
        public void smarkAutoDelateGame()
        {
            Dragon_Delate_Win win = uxDelateWin.Children.Count > 0 ? uxDelateWin.Children[0] as Dragon_Delate_Win : null;
            if (win == null || !win.UserStatus || !(win.Tag is GameUI_New tile))
            {
                return;
            }
            GameList_SP.Items.Remove(tile);
            GameData game = FindGame(tile.Name_Game);
            if (game != null)
            {
                game.Enabled = false;
                SaveGameData();
            }
        }

        /// <summary>
        /// Asks for an application and adds it to gaming mode.
        /// </summary>
        public void addGameFunction()
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Multiselect = false;
            openFileDialog.DereferenceLinks = true;
            openFileDialog.Filter = "Executable Files (*.exe)|*.exe";
            if (openFileDialog.ShowDialog() == true && !string.IsNullOrWhiteSpace(openFileDialog.SafeFileName))
            {
                AddGamingModeItem(openFileDialog.SafeFileName, openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Puts the application in gaming mode: a game already in the data is enabled, another is
        /// added as installed; the data is then saved and the tile shown.
        /// </summary>
        public void AddGamingModeItem(string SafeFileName, string FileName)
        {
            string name = Path.GetFileNameWithoutExtension(SafeFileName);
            GameData game = GameDataV2.List_GameData.FirstOrDefault(g => string.Equals(g.File, SafeFileName, StringComparison.OrdinalIgnoreCase)) ?? FindGame(name);
            if (game == null)
            {
                game = new GameData { Display = name, File = SafeFileName, FullPath = FileName, Icon = FileName, Installed = true, Option = new bool[7] };
                GameDataV2.List_GameData.Add(game);
            }
            else if (game.Enabled)
            {
                return;
            }
            game.Enabled = true;
            SaveGameData();
            GameList_SP.Items.Add(NewTile(game));
        }

        private void SaveGameData()
        {
            byte[] data = Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer<Online_GameData>(GameDataV2));
            byte[] command = new byte[CMD_SetGameData.Length + data.Length];
            Array.Copy(CMD_SetGameData, command, CMD_SetGameData.Length);
            Array.Copy(data, 0, command, CMD_SetGameData.Length, data.Length);
            C_Client.SendData(BaseComponentID, command);
        }

        private void ForEachTile(Action<GameUI_New> action)
        {
            Dispatcher.Invoke(() =>
            {
                foreach (GameUI_New tile in GameList_SP.Items.OfType<GameUI_New>())
                {
                    action(tile);
                }
            });
        }
    }
}
