/*
 * Creates a panel control that only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_PCIESSD : UserControl
    {
        public UC_Panel_PCIESSD()
        {
            this.InitializeComponent();
        }
    }
}
