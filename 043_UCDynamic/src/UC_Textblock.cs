/*
 * A WPF user control with a button whose click handler empties the text of its _Tb element.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{   /// <summary>
    /// Interaction logic for UC_Textblock.xaml
    /// </summary>
    public partial class UC_Textblock : UserControl
    {
        public UC_Textblock()
        {
            // Builds the markup-declared elements, so _Tb must not be used before this call.
            this.InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            _Tb.Text = string.Empty;
        }
    }

}
