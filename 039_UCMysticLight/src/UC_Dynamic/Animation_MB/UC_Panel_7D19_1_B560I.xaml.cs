/*
 * The background for bg is picked at construction: the _wifi image when mkt holds WIFI in any
 * letter case, otherwise the plain one, both loaded by pack URI from the UC_Mystic Light assembly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace UC_Dynamic.Animation_MB
{
    /// <summary>
    /// UC_Panel_7D19_1_B560I.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7D19_1_B560I : UserControl
    {
        public UC_Panel_7D19_1_B560I(String mkt)
        {
            this.InitializeComponent();
            // ToUpper throws on a null mkt, so callers must pass a string.
            if (mkt.ToUpper().IndexOf("WIFI") > -1)
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-mpg_B560I_gaming_edge_wifi.png"));
            }
            else
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-mpg_B560I_gaming_edge.png"));
            }
        }
    }
}
