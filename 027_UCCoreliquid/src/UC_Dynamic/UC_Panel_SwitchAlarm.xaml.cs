/*
 * Code-behind for a user control whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    public partial class UC_Panel_SwitchAlarm : UserControl
    {
        public UC_Panel_SwitchAlarm()
        {
            InitializeComponent();
        }
    }
}
