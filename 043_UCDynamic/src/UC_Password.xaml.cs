/*
 * Shows a placeholder over a password box only while the box is empty, checking the box again on
 * each PasswordChanged event.
 */
using System.Windows.Controls;

namespace UC_Dynamic
{
    public partial class UC_Password : UserControl
    {
        public UC_Password()
        {
            InitializeComponent();
        }

        private void _Tbox_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // The type check keeps the handler from acting if it is attached to a sender other
            // than a PasswordBox.
            if (sender is PasswordBox)
            {
                if ((sender as PasswordBox).Password == string.Empty)
                {
                    _TboxPlaceHolder.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    _TboxPlaceHolder.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }
    }
}
