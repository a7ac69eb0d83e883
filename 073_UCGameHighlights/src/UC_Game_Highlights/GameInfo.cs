using System.Windows.Controls;

namespace UC_Game_Highlights
{
    /// <summary>
    /// A game the companion can record: its ID in the match list, its name, and its tile on the
    /// settings page once that page has placed one.
    /// </summary>
    public class GameInfo
    {
        public string game_id;
        public string game_name;
        public UserControl game_ui_element;

        public GameInfo(string _game_id, string _game_name)
        {
            game_id = _game_id;
            game_name = _game_name;
        }
    }
}
