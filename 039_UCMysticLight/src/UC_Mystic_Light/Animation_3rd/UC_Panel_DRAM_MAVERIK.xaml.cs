/*
 * Code-behind for a DRAM panel that only loads its XAML in the constructor; it holds no state and
 * defines no effect-switching method here.
 */
using CommonAPI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// Interaction logic for UC_Panel_DRAM_MAVERIK.xaml
    /// </summary>
    public partial class UC_Panel_DRAM_MAVERIK : System.Windows.Controls.UserControl
    {

        public UC_Panel_DRAM_MAVERIK()
        {
            InitializeComponent();
        }


    }
}
