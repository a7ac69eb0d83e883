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
    /// UC_Panel_7C98_1_Z490.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C98_1_Z490 : UserControl
    {
        public UC_Panel_7C98_1_Z490()
        {
            InitializeComponent();
            // The string switch needs an exact, case-sensitive whole-value match. "Z490 PLUS WIFI"
            // goes to the second case rather than the first, while "Z490 PLUS " with a trailing
            // space, or null, goes to default.
            switch(DataCenter.PlatformInfo.MKT)
            {
                case "Z490 PLUS":
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-Z490_PLUS.png"));
                    break;
                case "Z490 PLUS WIFI":
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-Z490_plus_wifi.png"));
                    break;
                // Every MKT value not listed above lands here, so a new variant string silently
                // gets this image until a case is added.
                default:
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-Z490-S01.png"));
                    break;

            }
        }
    }
}
