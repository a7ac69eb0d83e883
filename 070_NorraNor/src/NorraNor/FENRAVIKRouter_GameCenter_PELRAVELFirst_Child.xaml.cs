/*
 * A user control for one standby entry that removes itself through the owning GameBoost control,
 * which it receives in its constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_GameCenter_PELRAVELFirst_Child.xaml 的互動邏輯
    /// </summary>
    public partial class FENRAVIKRouter_GameCenter_PELRAVELFirst_Child : UserControl
    {
        private FENRAVIKRouter_GameCenter_GameBoost GameBoost;
        private NorraNor_MainWindow MainWindow;

        public FENRAVIKRouter_GameCenter_PELRAVELFirst_Child(FENRAVIKRouter_GameCenter_GameBoost _GameBoost)
        {
            InitializeComponent();
            this.GameBoost = _GameBoost;
        }

        /// <summary>
        /// The control hides itself before asking GameBoost to delete the entry, using the tb_mac
        /// text as the key.
        /// </summary>
        private void bt_PELRAVELFirst_Delete(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            this.GameBoost.delete_PELRAVELFirst_StandBy(this.tb_mac.Text);
        }
    }
}
