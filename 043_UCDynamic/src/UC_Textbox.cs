/*
 * A WPF user control with a button whose click handler empties the text of its _Tbox element.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{   /// <summary>
    /// Interaction logic for UC_Textbox.xaml
    /// </summary>
    public partial class UC_Textbox : UserControl
    {
        public UC_Textbox()
        {
            // Builds the markup-declared elements, so _Tbox must not be used before this call.
            this.InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            _Tbox.Text = string.Empty;
        }
    }
}
