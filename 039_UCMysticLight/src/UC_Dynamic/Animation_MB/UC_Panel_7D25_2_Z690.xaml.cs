/*
 * The constructor builds the XAML, then sets bg.Source to the WIFI or the plain PRO_Z690_A image
 * from the pack resources, depending on whether mkt contains WIFI in any letter case.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace UC_Dynamic.Animation_MB
{
    /// <summary>
    /// UC_Panel_7D25_2_Z690.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7D25_2_Z690 : UserControl
    {
        public UC_Panel_7D25_2_Z690(String mkt)
        {
            this.InitializeComponent();
            // Only WIFI is checked here, so "pro z690-a wifi ddr4" still takes the WIFI image,
            // whatever else the text holds.
            if (mkt.ToUpper().IndexOf("WIFI") > -1)
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-PRO_Z690_A_WIFI.png"));
            }
            else
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-PRO_Z690_A.png"));
            }
        }
    }
}
