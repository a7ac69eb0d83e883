/*
 * Loads this panel's XAML layout and adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_Duke_Front.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_Duke_Front : UserControl
    {
        public UC_Panel_Duke_Front()
        {
            InitializeComponent();
        }
    }
}
