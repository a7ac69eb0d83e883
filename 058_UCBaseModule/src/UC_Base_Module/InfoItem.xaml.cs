/*
 * Code-behind for a WPF user control whose Isv_Name setter writes the name into uxNameTB or, when
 * blank, collapses uxNameTB and uxTitleTB.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Base_Module
{
    /// <summary>
    /// Interaction logic for InfoItem.xaml
    /// </summary>
    public partial class InfoItem : UserControl
    {
        private string isv_Name;

        public string Isv_Name
        {
            get { return isv_Name; }
            set
            {
                isv_Name = value;
                // Null, empty or whitespace values collapse both blocks, and a later non-blank
                // value only sets the text, so they stay collapsed.
                if (string.IsNullOrWhiteSpace(value))
                {
                    uxNameTB.Visibility = Visibility.Collapsed;
                    uxTitleTB.Visibility = Visibility.Collapsed;
                }
                else {
                    uxNameTB.Text = value;
                }

            }
        }


        public InfoItem()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which assigns the XAML element fields such as
            // Ux_P_SP.
            Ux_P_SP.Visibility = Visibility.Collapsed;
        }
    }
}
