using System.Windows.Controls;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// The picture panel of this model: its view holds only the layout grid.
    /// </summary>
    public partial class UC_Panel_PCIE : UserControl
    {
        public UC_Panel_PCIE()
        {
            this.InitializeComponent();
        }
    }
}
