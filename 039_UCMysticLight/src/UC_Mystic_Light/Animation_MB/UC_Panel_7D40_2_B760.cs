/*
 * Shows a board picture in the bg image element, picking one of two files from an image folder
 * under the 32-bit Program Files directory. The choice depends on whether the platform model text
 * in DataCenter contains one marker substring. Any exception while building or loading the picture
 * is swallowed, and bg gets no new source.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7D40_2_B760 : UserControl
    {
        public UC_Panel_7D40_2_B760()
        {
            this.InitializeComponent();
            try
            {
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // OnLoad has to be set between BeginInit and EndInit. It makes EndInit read the
                // whole file at once, so a missing file throws inside this try and the file is not
                // kept open afterwards.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                // This match is case-sensitive because the text is not upper-cased. IndexOf gives
                // -1 only when the marker is absent, so a match at position 0 still counts.
                if (DataCenter.PlatformInfo.MKT.IndexOf("B760I EDGE WIFI") > -1)
                {
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-mpg-b760i-edge-wifi.png"));
                }
                else
                {
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel_pro_b760m_p.png"));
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
