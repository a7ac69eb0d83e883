/*
 * A message popup with no logic: the constructor only loads the XAML and the Loaded handler does
 * nothing.
 */
using System.Windows;
using System.Windows.Controls;


namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_MB_Message_Style3.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MB_Message_Style3 : UserControl
    {
        public UC_MB_Message_Style3()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
