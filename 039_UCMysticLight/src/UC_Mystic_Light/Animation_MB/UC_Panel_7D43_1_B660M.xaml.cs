/*
 * User control that picks its board background from the mkt string passed to its constructor. It
 * chooses between two PNG images that are packed into the application as resources.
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
    /// UC_Panel_7D43_1_B660M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7D43_1_B660M : UserControl
    {
        public UC_Panel_7D43_1_B660M(string mkt)
        {
            InitializeComponent();
            // mkt is uppercased first, so the match ignores case. "WIFI" anywhere in the string,
            // as in "b660m-a wifi", selects the wifi image. Anything else gets the plain image. A
            // null mkt throws before either image is set.
            if (mkt.ToUpper().IndexOf("WIFI") > -1)
            {
                this.bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-pro_b660m-a_wifi_ddr4.png"));
            }
            else
            {
                this.bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-pro_b660m-a_ddr4.png"));
            }
        }        
    }
}
