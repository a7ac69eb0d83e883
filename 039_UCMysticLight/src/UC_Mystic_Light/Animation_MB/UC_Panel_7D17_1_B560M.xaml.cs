/*
 * Chooses the panel's background at construction: one embedded image when the passed text mentions
 * a keyword, another otherwise.
 */
namespace UC_Mystic_Light.Animation_MB
{
    using System;
    using System.Windows.Controls;
    public partial class UC_Panel_7D17_1_B560M : UserControl
    {
        public UC_Panel_7D17_1_B560M(string mkt)
        {
            InitializeComponent();
            // Uppercasing first lets "wifi", "WiFi" and "WIFI" all match; for example "B560M
            // MORTAR WIFI" selects the first image and "B560M MORTAR" the second.
            if (mkt.ToUpper().IndexOf("WIFI") > -1)
                bg.Source = new System.Windows.Media.Imaging.BitmapImage(
                        new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-mag_B560m_mortar-wifi.png")
                   );
            else
            {
                bg.Source = new System.Windows.Media.Imaging.BitmapImage(
                        new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-mag_B560m_mortar.png")
                   );
            }
        }
    }
}
