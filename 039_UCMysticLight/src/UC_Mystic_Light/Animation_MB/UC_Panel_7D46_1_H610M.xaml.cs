/*
 * User control that first sets its background image from the mkt string. It then shows a warning
 * element when the product name from MainData.GetRegKey is on a fixed list. The image is chosen
 * before the lookup, so it stays in place even if the lookup fails.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Media;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7D46_1_H610M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7D46_1_H610M : UserControl
    {
        public UC_Panel_7D46_1_H610M(string mkt)
        {
            InitializeComponent();
            // Checks run in order on the uppercased mkt, so "B660M-E" wins if both names appear.
            // Any other text, including an empty string, falls through to the h610m-g image.
            if (mkt.ToUpper().IndexOf("B660M-E") > -1)
            {
                this.bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-pro_b660m-e_ddr4.png"));
            }
            else if (mkt.ToUpper().IndexOf("H610M-B") > -1) 
            {
                this.bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-pro_h610m-b_ddr4.png"));
            }
            else
            {
                this.bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-pro_h610m-g_ddr4.png"));
            }

            // Any exception from the lookup or the comparisons is swallowed, such as Equals called
            // on a null name. ShowWarning then keeps the visibility its markup gives it.
            try
            {
                string push = MainData.GetRegKey("LED", "App.System_Product");
                // Equals is exact and case-sensitive, so only these full names turn the warning
                // on.
                if (push.Equals("Desktop MAG H610 Infinite S3") || push.Equals("Desktop MPG Z690 Infinite X2") || push.Equals("Desktop MAG H610 Infinite S3 13") || push.Equals("Desktop MAG H610 Infinite S3 13E") || push.Equals("Desktop MPG Z790 Infinite X2") || push.Equals("Desktop MAG H610 Infinite S3 14") || push.Equals("Desktop MAG H610 Codex 6 13") || push.Equals("Desktop MAG H610 Codex 6 14"))
                {
                    this.ShowWarning.Visibility = Visibility.Visible;
                }
            }
            catch (Exception e)
            { }
        }        
    }
}
