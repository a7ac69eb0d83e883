/*
 * Sets this panel's background to a board picture. The picture is chosen from the market name the
 * caller passes in, not read from the platform data, and loaded from the 32-bit Program Files
 * folder with errors swallowed.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7E01_2_B760 : UserControl
    {
        public UC_Panel_7E01_2_B760(string mkt)
        {
            this.InitializeComponent();
            try
            {
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                // The match ignores case, so any name containing WIFI, such as "b760m mortar wifi
                // ddr4", gets the wifi picture. A null mkt throws here, and the empty catch leaves
                // bg without a new source.
                if (mkt.ToUpper().IndexOf("WIFI") > -1)
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\" + "Images\\MiddleZone\\Style_Button_MB", "pelravel-mag_b760m_mortar_wifi_ddr4.png"));
                else
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\" + "Images\\MiddleZone\\Style_Button_MB", "pelravel-mag_b760m_mortar_ddr4.png"));
                bitmapImage.EndInit();
                this.bg.Source = (ImageSource)bitmapImage;
            }
            catch
            {
            }
        }
    }
}
