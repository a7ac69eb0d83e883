/*
 * Code-behind for a user control whose constructor only loads its XAML layout; it holds no state
 * or logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using UC_Gaming_Gear.Properties;

namespace UC_Gaming_Gear
{
    public partial class UC_Mouse_ProZero : UserControl
    {
        public UC_Mouse_ProZero()
        {
            InitializeComponent();
        }
    }
}
