/*
 * Code-behind for a XAML user control that loads its markup and then sets bg.Source to one of two
 * bitmap images, depending on whether the mkt argument contains WIFI.
 */
namespace UC_Mystic_Light.Animation_MB
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// UC_Panel_7C94_1_B550.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C94_1_B550 : UserControl
    {
        public UC_Panel_7C94_1_B550(string mkt)
        {
            InitializeComponent();
            // The match is case-sensitive and can occur anywhere in the string. "XYZ WIFI" selects
            // the WIFI image, while "XYZ Wifi" does not. A null mkt throws.
            if (mkt.IndexOf("WIFI") > -1)
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MAG_B550M_MORTAR_WIFI.png"));
            else
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MAG_B550M_MORTAR.png"));

        }
    }
}
