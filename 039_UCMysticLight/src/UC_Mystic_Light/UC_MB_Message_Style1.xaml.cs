/*
 * A message popup with an empty Loaded handler. Its OK button hides grid_Message_Style1 on the
 * main window and tells the main UI to hide the popup mask.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_MB_Message_Style1.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MB_Message_Style1 : UserControl
    {
        public UC_MB_Message_Style1()
        {
            InitializeComponent();
        }

        private void Btn_OK_Click(object sender, RoutedEventArgs e)
        {
            MainData.main_window.grid_Message_Style1.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
