/*
 * Closes a pop-up message on OK: it hides the PopMessage host on whichever main window exists,
 * then collapses the control itself.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    public partial class UC_Pop_MessageBox : UserControl
    {
        public UC_Pop_MessageBox()
        {
            InitializeComponent();
        }
        private void Bt_OK_Click(object sender, RoutedEventArgs e)
        {
            // Only the first non-null window, in the order main_window, main_window_s,
            // main_window_x, is touched; if all three are null only this control collapses.
            if (MainData.main_window != null)
            {
                MainData.main_window.PopMessage.Visibility = Visibility.Hidden;
            }
            else if (MainData.main_window_s != null)
            {
                MainData.main_window_s.PopMessage.Visibility = Visibility.Hidden;
            }
            else if (MainData.main_window_x != null)
            {
                MainData.main_window_x.PopMessage.Visibility = Visibility.Hidden;
            }
            this.Visibility = Visibility.Collapsed;
        }
    }
}
