using System.Windows.Controls;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// The picture panel of this model: its view holds only the layout grid.
    /// </summary>
    public partial class UC_Panel_7B48_1S : UserControl
    {
        public UC_Panel_7B48_1S()
        {
            this.InitializeComponent();
        }
    }
}
