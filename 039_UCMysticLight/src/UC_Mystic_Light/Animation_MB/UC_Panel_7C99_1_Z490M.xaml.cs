/*
 * Code-behind for a XAML user control that loads its markup and then reads
 * DataCenter.PlatformInfo.MKT once in the constructor, choosing among three bitmap images for
 * bg.Source. Later changes to MKT do not affect an existing instance.
 */
namespace UC_Mystic_Light.Animation_MB
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// UC_Panel_7C99_1_Z490M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C99_1_Z490M : UserControl
    {
        public UC_Panel_7C99_1_Z490M()
        {
            InitializeComponent();
            // Matching is exact and case-sensitive on the whole value. "Z490M PLUS WIFI" takes the
            // second case, and "Z490M PLUS" takes the first. "z490m plus" or a null value does not
            // match either case.
            switch(DataCenter.PlatformInfo.MKT)
            {
                case "Z490M PLUS":
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-z490m_plus.png"));
                    break;
                case "Z490M PLUS WIFI":
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-z490m_plus_wifi.png"));
                    break;
                // This is the fallback for any other MKT value, including null or a different
                // letter case of the listed strings.
                default:
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-z490m-s01.png"));
                    break;

            }
        }
    }
}
