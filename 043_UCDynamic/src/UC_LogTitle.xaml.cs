/*
 * User control code-behind that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace UC_Dynamic
{
    public partial class UC_LogTitle : UserControl
    {
        public UC_LogTitle()
        {
            InitializeComponent();
        }
    }
}
