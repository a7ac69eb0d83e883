using System.Windows.Controls;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// The picture panel of this model: its view holds only the layout grid.
    /// </summary>
    public partial class UC_Panel_1080Ti_Gaming_Back2 : UserControl
    {
        public UC_Panel_1080Ti_Gaming_Back2()
        {
            this.InitializeComponent();
        }
    }
}
