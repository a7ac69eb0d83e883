/*
 * Code-behind for a user control that only builds its XAML-defined content when constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7C75_1_Z490 : UserControl
    {
        public UC_Panel_7C75_1_Z490()
        {
            this.InitializeComponent();
        }
    }
}
