/*
 * Assigns this panel's background image once, in the constructor, choosing between two embedded
 * pictures by a substring in the passed text.
 */
namespace UC_Mystic_Light.Animation_MB
{
    using System;
    using System.Windows.Controls;
    public partial class UC_Panel_7D18_1_B560M : UserControl
    {
        public UC_Panel_7D18_1_B560M(string mkt)
        {
            InitializeComponent();
            // The match is case-insensitive because the text is uppercased, and the substring may
            // appear anywhere; a null argument throws, while an empty string simply yields the
            // second image.
            if (mkt.ToUpper().IndexOf("WIFI") > -1)
                bg.Source = new System.Windows.Media.Imaging.BitmapImage(
                        new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-b560m_pro-vdh_wifi.png")
                   );
            else
            {
                bg.Source = new System.Windows.Media.Imaging.BitmapImage(
                        new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-b560m_pro-vdh.png")
                   );
            }
        }
    }
}
