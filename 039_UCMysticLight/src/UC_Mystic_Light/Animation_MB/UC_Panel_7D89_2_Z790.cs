/*
 * Chooses a board picture for bg by testing the platform model text from DataCenter against three
 * markers in a fixed order. The first marker that matches decides the file. Text that matches none
 * of them gets a default file. Everything runs in one try with an empty catch, so a null model
 * text or a missing image file leaves bg without a new source.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7D89_2_Z790 : UserControl
    {
        public UC_Panel_7D89_2_Z790()
        {
            this.InitializeComponent();
            try
            {
                // The model text is read once here and upper-cased again for each test. A null
                // value throws at the first ToUpper, before any URI is set.
                string mkt = DataCenter.PlatformInfo.MKT;
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                // The branches form an if-else chain, so only the first match picks the picture,
                // even if the text contains more than one marker.
                if (mkt.ToUpper().IndexOf("CARBON WIFI II") > -1)
                {
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel_mpg_z790_carbon_wifi_ii.png"));
                }
                else if (mkt.ToUpper().IndexOf("CARBON MAX WIFI II") > -1)
                {
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel_mpg_z790_carbon_max_wifi_ii.png"));
                }
                else if (mkt.ToUpper().IndexOf("CARBON MAX WIFI") > -1)
                {
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-mpg_z790_carbon_max_wifi.png"));
                }
                else
                {
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-mpg_z790_carbon_max_wifi.png"));
                }
                bitmapImage.EndInit();
                this.bg.Source = (ImageSource)bitmapImage;
            }
            catch
            {
            }
        }
    }
}
