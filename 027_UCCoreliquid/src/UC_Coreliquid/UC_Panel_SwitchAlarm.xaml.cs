/*
 * Hosts a user control whose only code loads its markup-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Coreliquid
{
    public partial class UC_Panel_SwitchAlarm : UserControl
    {
        public UC_Panel_SwitchAlarm()
        {
            InitializeComponent();
        }
    }
}
