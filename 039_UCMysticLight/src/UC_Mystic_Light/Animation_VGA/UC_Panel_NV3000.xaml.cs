/*
 * Builds the panel from its XAML, then replaces the bg image according to the series number given
 * to the constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_NV3000.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_NV3000 : UserControl
    {
        public UC_Panel_NV3000(int series)
        {
            InitializeComponent();

            // Only 3080 and 3090 load an image from the application's resources. Any other number
            // keeps bg as set in XAML.
            if (series == 3080)
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_VGA/geforce-rtx-3080.png", UriKind.Absolute));
            }
            else if (series == 3090)
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_VGA/geforce-rtx-3090.png", UriKind.Absolute));
            }
            return;
        }
    }
}
