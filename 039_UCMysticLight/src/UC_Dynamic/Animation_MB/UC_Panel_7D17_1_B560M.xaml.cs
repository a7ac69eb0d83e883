/*
 * WPF code-behind whose constructor loads the XAML layout, then sets bg.Source to one of two
 * images packed in the UC_Mystic Light assembly, chosen from the mkt string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace UC_Dynamic.Animation_MB
{
    /// <summary>
    /// UC_Panel_7D17_1_B560M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7D17_1_B560M : UserControl
    {
        public UC_Panel_7D17_1_B560M(String mkt)
        {
            this.InitializeComponent();
            // Upper-casing makes the substring test case-insensitive, so "b560m wifi" matches; mkt
            // must not be null, since ToUpper is called on it.
            if (mkt.ToUpper().IndexOf("WIFI") > -1)
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-mag_B560m_mortar-wifi.png"));
            }
            else
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-mag_B560m_mortar.png"));
            }
        }
    }
}
