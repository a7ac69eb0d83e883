/*
 * Code-behind for a XAML user control that loads its markup and then sets bg.Source to one of two
 * bitmap images, depending on whether the mkt argument contains DASH.
 */
namespace UC_Mystic_Light.Animation_MB
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// UC_Panel_7C95_1_B550M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C95_1_B550M : UserControl
    {
        public UC_Panel_7C95_1_B550M(string mkt)
        {
            InitializeComponent();
            // The match is case-sensitive and can occur anywhere in the string. "PRO DASH" selects
            // the first image, while any mkt without uppercase DASH, including "dash", gets the
            // second. A null mkt throws.
            if (mkt.IndexOf("DASH") > -1)
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-b550m_pro-dash.png"));
            else
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-b550m_pro-vdh_wifi.png"));
        }
    }
}
