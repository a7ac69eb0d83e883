/*
 * Only loads its XAML layout in the constructor; the control has no state, methods or effect logic
 * of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_Mouse.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_Mouse : UserControl
    {
        public UC_Panel_Mouse()
        {
            InitializeComponent();
        }
    }
}
