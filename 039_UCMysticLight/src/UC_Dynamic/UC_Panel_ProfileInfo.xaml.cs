/*
 * Backs a profile info panel whose constructor loads the XAML layout and whose back button calls
 * Info_Close on the panel held in MainData.Panel_VGA_OLED.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Panel_ProfileInfo.xaml 的互動邏輯
    /// </summary>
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
