/*
 * Chooses one of two PNG board pictures for this panel's background from the platform's market
 * name and loads it from the 32-bit Program Files folder. Any load error is swallowed, so the
 * panel is still built but may show no picture.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7D76_2_B650 : UserControl
    {
        public UC_Panel_7D76_2_B650()
        {
            this.InitializeComponent();
            try
            {
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                // This match is case-sensitive because the name is not upper-cased. WIFI is tested
                // first, so a name holding both WIFI and B650M MORTAR gets the wifi picture. For
                // example, "MAG B650M MORTAR" gets the plain picture, and any other name falls
                // back to the wifi one.
                if (DataCenter.PlatformInfo.MKT.IndexOf("WIFI") > -1)
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\" + "Images\\MiddleZone\\Style_Button_MB", "pelravel-mag_b650m_mortar_wifi.png"));
                else if (DataCenter.PlatformInfo.MKT.IndexOf("B650M MORTAR") > -1)
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\" + "Images\\MiddleZone\\Style_Button_MB", "pelravel-mag_b650m_mortar.png"));
                else
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\" + "Images\\MiddleZone\\Style_Button_MB", "pelravel-mag_b650m_mortar_wifi.png"));
                // The file is read and decoded here because of OnLoad, so a missing file throws
                // now and lands in the empty catch.
                bitmapImage.EndInit();
                this.bg.Source = (ImageSource)bitmapImage;
            }
            catch
            {
            }
        }
    }
}
