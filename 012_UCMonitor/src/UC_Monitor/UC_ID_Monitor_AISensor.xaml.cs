/*
 * Code-behind for a user control that only loads its XAML layout, with no logic.
 */
using System.Windows.Controls;

namespace UC_Monitor
{
    /// <summary>
    /// UC_ID_Monitor_AISensor.xaml 的互動邏輯
    /// </summary>
    public partial class UC_ID_Monitor_AISensor : UserControl
    {
        public UC_ID_Monitor_AISensor()
        {
            InitializeComponent();
        }
    }
}
