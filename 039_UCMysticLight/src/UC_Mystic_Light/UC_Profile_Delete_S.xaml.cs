using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    /// <summary>
    /// The delete button in the pop-up of a saved image or banner tile of the screen panel
    /// (UC_Panel_OLED3). SetPara tells it which tile it belongs to; a click deletes that entry
    /// through the panel. UnHook detaches it from the tile, so a tile that has left the panel can
    /// no longer delete an entry by a stale index.
    /// </summary>
    public partial class UC_Profile_Delete_S : UserControl
    {
        private string functionmode;
        private string direction;
        private int listindex = -1;
        private string filename;

        public UC_Profile_Delete_S()
        {
            InitializeComponent();
        }

        public void SetPara(string _functionmode, string _direction, int _listindex, string _filename)
        {
            functionmode = _functionmode;
            direction = _direction;
            listindex = _listindex;
            filename = _filename;
        }

        public void UnHook()
        {
            functionmode = null;
            listindex = -1;
        }

        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.Panel_OLED3 == null || functionmode == null || listindex < 0)
                return;
            MainData.Panel_OLED3.Button_ProfileDelete_Click(functionmode, direction, listindex, filename);
        }
    }
}
