/*
 * Sets the panel's background once, at construction, to one of two embedded images, chosen by
 * whether the passed text contains a substring.
 */
namespace UC_Mystic_Light.Animation_MB
{
    using System;
    using System.Windows.Controls;
    public partial class UC_Panel_7D14_1_B550M : UserControl
    {
        public UC_Panel_7D14_1_B550M(string mkt)
        {
            InitializeComponent();
            // Unlike the uppercased tests in the neighbouring panels, this match is
            // case-sensitive: "A520M" picks the first image, while "a520m" falls through to the
            // second.
            if (mkt.IndexOf("A520") > -1)
                bg.Source = new System.Windows.Media.Imaging.BitmapImage(
                        new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-A520M_PRO.png")
                   );
            else
            {
                bg.Source = new System.Windows.Media.Imaging.BitmapImage(
                        new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-B550M_PRO.png")
                   );
            }
        }
    }
}
