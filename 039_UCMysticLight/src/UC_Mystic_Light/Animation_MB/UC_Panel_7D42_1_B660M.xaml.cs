/*
 * A WPF user control that shows a board picture as its background, swapping in a second picture
 * when the text passed to the constructor contains "WIFI" in any letter case.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
namespace UC_Mystic_Light.Animation_MB {
    public partial class UC_Panel_7D42_1_B660M : UserControl {
		public UC_Panel_7D42_1_B660M(string mkt) {
			
            this.InitializeComponent();

            //Set Screen
            int screenIDX = 0;
            // The test ignores case, so "a-wifi" becomes "A-WIFI" and gives 1; a null mkt throws
            // here.
            if (mkt.ToUpper().IndexOf("WIFI") > -1) { screenIDX = 1; }

            this.bg.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-mag_b660m_mortar_ddr4.png"));
            if(screenIDX == 1) this.bg.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-mag_b660m_mortar_wifi_ddr4.png"));

		}

	}
}
