using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// The add-game card that RefreshData puts after the game cards: its button opens the page's
    /// add-game dialog.
    /// </summary>
    public partial class UC_AddGame : UserControl
    {
        private bool _EditorEnabled;

        public UC_AddGame()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The game cards' lock rule: true disables the card and dims it to half opacity.
        /// </summary>
        public bool EditorEnabled
        {
            get { return _EditorEnabled; }
            set
            {
                _EditorEnabled = value;
                this.IsEnabled = !value;
                this.Opacity = value ? 0.5 : 1;
            }
        }

        private void Btn_AddGame_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Gaming_Mode_V2.Btn_AddGame_Click(sender, e);
        }
    }
}
