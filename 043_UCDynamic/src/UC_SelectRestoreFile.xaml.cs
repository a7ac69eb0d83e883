/*
 * User control code-behind that loads its XAML layout; clicks routed to Button_Click run no code.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    public partial class UC_SelectRestoreFile : UserControl
    {
        public UC_SelectRestoreFile()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
