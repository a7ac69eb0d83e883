/*
 * One of four packaged images is chosen for bg by testing the upper-cased mkt for the substrings
 * Z790 and WIFI, after the XAML is built.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace UC_Dynamic.Animation_MB
{
    /// <summary>
    /// UC_Panel_7D25_1_Z690.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7D25_1_Z690 : UserControl
    {
        public UC_Panel_7D25_1_Z690(String mkt)
        {
            this.InitializeComponent();
            // The case where both substrings appear is tested first; moving the lone WIFI test
            // above it would give "PRO Z790-S WIFI" the Z690 WiFi image.
            if (mkt.ToUpper().IndexOf("WIFI") > -1 && mkt.ToUpper().IndexOf("Z790") > -1)
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-pro-z790-s_wifi_ddr4.png"));
            }
            else if (mkt.ToUpper().IndexOf("Z790") > -1)
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-pro-z790-s_ddr4.png"));
            }
            else if (mkt.ToUpper().IndexOf("WIFI") > -1 )
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-PRO_Z690_A_WIFI_DDR4.png"));
            }
            else
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-PRO_Z690_A_DDR4.png"));
            }
        }
    }
}
