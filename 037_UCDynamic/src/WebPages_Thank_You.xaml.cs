/*
 * Loads a registration thank-you view defined in XAML; it holds no state and handles no events
 * beyond an empty Loaded handler.
 */
using ixleRex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Registration_Thanks.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Registration_Thanks : System.Windows.Controls.UserControl
    {
        public UC_Registration_Thanks()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }

} 
