/*
 * Chooses this panel's background picture once, when it is constructed, from two images embedded
 * as application resources, based on the passed text.
 */
namespace UC_Mystic_Light.Animation_MB
{
    using System;
    using System.Windows.Controls;
    public partial class UC_Panel_7D19_1_B560I : UserControl
    {
        public UC_Panel_7D19_1_B560I(string mkt)
        {
            InitializeComponent();
            // The text is uppercased before the search, so "B560I WiFi" matches and selects the
            // first image; text lacking the keyword, including an empty string, selects the
            // second.
            if (mkt.ToUpper().IndexOf("WIFI") > -1)
                bg.Source = new System.Windows.Media.Imaging.BitmapImage(
                        new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-mpg_B560I_gaming_edge_wifi.png")
                   );
            else
            {
                bg.Source = new System.Windows.Media.Imaging.BitmapImage(
                        new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-mpg_B560I_gaming_edge.png")
                   );
            }
        }
    }
}
