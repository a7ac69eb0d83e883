/*
 * The constructor builds the XAML content, then shows one of two packaged board images in bg,
 * keyed on whether mkt contains PRO rather than WIFI.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace UC_Dynamic.Animation_MB
{
    /// <summary>
    /// UC_Panel_7D18_1_Z590M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7D18_1_Z590M : UserControl
    {
        public UC_Panel_7D18_1_Z590M(String mkt)
        {
            this.InitializeComponent();
            // PRO matches anywhere after upper-casing, so "z590m pro" gives the _pro image; any
            // other text, including an empty string, falls to the _bomber image.
            if (mkt.ToUpper().IndexOf("PRO") > -1)
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-z590m_pro.png"));
            }
            else
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-z590m_bomber.png"));
            }
        }
    }
}
