/*
 * Picks one of two embedded background images for this panel when it is built, by looking for a
 * substring in the passed text.
 */
namespace UC_Mystic_Light.Animation_MB
{
    using System;
    using System.Windows.Controls;
    public partial class UC_Panel_7D14_2_B550M : UserControl
    {
        public UC_Panel_7D14_2_B550M(string mkt)
        {
            InitializeComponent();
            // Case-sensitive substring test that runs after InitializeComponent, which creates the
            // bg element from the XAML; any text without "A520" gets the second image.
            if (mkt.IndexOf("A520") > -1)
                bg.Source = new System.Windows.Media.Imaging.BitmapImage(
                        new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MAG_A520M_VECTOR_WIFI.png")
                   );
            else
            {
                bg.Source = new System.Windows.Media.Imaging.BitmapImage(
                        new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MAG_B550M_VECTOR_WIFI.png")
                   );
            }
        }
    }
}
