/*
 * Code-behind for a panel with one click handler, which calls Info_Close on the shared
 * MainData.Panel_VGA_OLED object.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    public partial class UC_Panel_ProfileInfo : UserControl
    {
        public UC_Panel_ProfileInfo()
        {
            InitializeComponent();
        }

        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            MainData.Panel_VGA_OLED.Info_Close();
        }
    }
}
