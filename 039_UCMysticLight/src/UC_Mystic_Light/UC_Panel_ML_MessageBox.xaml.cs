/*
 * A message panel whose back button sets the control's own Visibility to Collapsed, hiding it
 * without removing it from its parent.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Panel_ML_MessageBox.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_ML_MessageBox : UserControl
    {
        public UC_Panel_ML_MessageBox()
        {
            InitializeComponent();
        }
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }
    }
}
