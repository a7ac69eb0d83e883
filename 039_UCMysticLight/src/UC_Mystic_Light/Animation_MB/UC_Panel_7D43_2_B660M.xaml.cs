/*
 * A WPF user control that loads a default board image into bg, then replaces it with a second
 * image when the constructor's text holds "WIFI" in any case.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
namespace UC_Mystic_Light.Animation_MB {
    public partial class UC_Panel_7D43_2_B660M : UserControl {
		public UC_Panel_7D43_2_B660M(string mkt) {
			
            // This must run first, because it builds the XAML element bg that the lines below set.
            this.InitializeComponent();

            //Set Screen
            int screenIDX = 0;
            if (mkt.ToUpper().IndexOf("WIFI") > -1) { screenIDX = 1; }

            this.bg.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-pro_b660m-a.png"));
            if (screenIDX == 1) this.bg.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-pro_b660m-a_wifi.png"));
		
        }

	}
}
