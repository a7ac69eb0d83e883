/*
 * Sets the panel's background to one of two embedded images, chosen from the model string passed
 * to the constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7E13_1_B760.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7E13_1_B760 : UserControl
    {
        public UC_Panel_7E13_1_B760(string mkt)
        {
            InitializeComponent();

            // Matching is a case-insensitive substring test through ToUpper. A null mkt throws
            // here. An empty or unmatched string gets the MORTAR II image.
            if (mkt.ToUpper().IndexOf("MORTAR WIFI II") > -1)
            {
                bg.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-mag-b760m_mortar_wifi_II.png"));
            }
            else if(mkt.ToUpper().IndexOf("MORTAR II") > -1)
            {
                bg.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-mag-b760m_mortar_II.png"));
            }
            else
            {
                bg.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-mag-b760m_mortar_II.png"));
            }
        }
    }
}
