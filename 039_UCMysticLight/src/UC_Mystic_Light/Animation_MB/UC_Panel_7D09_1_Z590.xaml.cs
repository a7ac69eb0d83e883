/*
 * Code-behind for a XAML user control that loads its markup and then sets bg.Source to one of two
 * bitmap images, depending on whether the mkt argument mentions WIFI in any letter case.
 */
namespace UC_Mystic_Light.Animation_MB
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// UC_Panel_7D09_1_Z590.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7D09_1_Z590 : UserControl
    {
        public UC_Panel_7D09_1_Z590(string mkt)
        {
            InitializeComponent();
            // ToUpper makes the test case-insensitive, so "Z590 Pro WiFi" becomes "Z590 PRO WIFI"
            // and matches. A null mkt throws before the comparison.
            if (mkt.ToUpper().IndexOf("WIFI")>-1)
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-z590_pro_wifi.png"));
            else
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-z590-a_pro.png"));
        }
    }
}
