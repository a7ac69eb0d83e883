/*
 * Code-behind for a WPF user control with the same Isv_Name behaviour as InfoItem, except that its
 * constructor collapses no element.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Base_Module
{
    /// <summary>
    /// Interaction logic for InfoItem_AMD.xaml
    /// </summary>
    public partial class InfoItem_AMD : UserControl
    {
        private string isv_Name;
        public string Isv_Name
        {
            get { return isv_Name; }
            set
            {
                isv_Name = value;
                // Whitespace-only counts as blank, but the raw value is still stored and returned
                // unchanged by the getter.
                if (string.IsNullOrWhiteSpace(value))
                {
                    uxNameTB.Visibility = Visibility.Collapsed;
                    uxTitleTB.Visibility = Visibility.Collapsed;
                }
                else
                {
                    uxNameTB.Text = value;
                }

            }
        }


        public InfoItem_AMD()
        {
            // This loads the XAML and assigns uxNameTB and uxTitleTB, which the setter needs.
            InitializeComponent();
        }
    }
}
