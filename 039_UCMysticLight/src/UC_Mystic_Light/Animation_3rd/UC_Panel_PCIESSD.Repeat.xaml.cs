/*
 * Holds only the constructor, which loads the panel's XAML layout.
 */
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_PCIESSD
    {
        public UC_Panel_PCIESSD()
        {
            InitializeComponent();
        }
    }
}
