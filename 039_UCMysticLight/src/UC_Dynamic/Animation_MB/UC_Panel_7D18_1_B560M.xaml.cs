/*
 * This constructor makes the same two-way choice as the other panels: after InitializeComponent
 * builds the named XAML elements, it picks a packaged background image for bg from the text of
 * mkt.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace UC_Dynamic.Animation_MB
{
    /// <summary>
    /// UC_Panel_7D18_1_B560M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7D18_1_B560M : UserControl
    {
        public UC_Panel_7D18_1_B560M(String mkt)
        {
            // This call must come before the bg assignment, because the generated
            // InitializeComponent is what sets up the named field bg.
            this.InitializeComponent();
            if (mkt.ToUpper().IndexOf("WIFI") > -1)
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-b560m_pro-vdh_wifi.png"));
            }
            else
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-b560m_pro-vdh.png"));
            }
        }
    }
}
