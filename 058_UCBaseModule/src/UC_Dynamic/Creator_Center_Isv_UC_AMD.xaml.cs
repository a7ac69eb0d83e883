/*
 * Code-behind for a small ISV tile: setting Isv_Name writes the name into uxisv_NameTB, and
 * setting ICON_Path uses the given brush as the fill of Game_ICON.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media;
using System.Windows.Media.Animation;
namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for Creator_Center_Isv_UC_AMD.xaml
    /// </summary>
    public partial class Creator_Center_Isv_UC_AMD : UserControl
    {


        public string Isv_Name
        {
            get { return isv_Name; }
            set
            {
                isv_Name = value;
                uxisv_NameTB.Text = isv_Name;
            }
        }

        private ImageBrush iCON_Path;
        private string isv_Name;
        public Creator_Center_Isv_UC_AMD()
        {
            InitializeComponent();
        }


        public ImageBrush ICON_Path
        {
            get { return iCON_Path; }
            set
            {
                iCON_Path = value;
                // The getter returns the stored brush, which is the same object assigned as the
                // fill.
                Game_ICON.Fill = value;
            }
        }

    }
}
