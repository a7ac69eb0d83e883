/*
 * Code-behind for a user control that only loads its XAML layout and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace RENNEZO_Cooling
{
    /// <summary>
    /// UC_Small_FanSpeed.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Small_FanSpeed : UserControl
    {
        public UC_Small_FanSpeed()
        {
            InitializeComponent();
        }
    }
}
