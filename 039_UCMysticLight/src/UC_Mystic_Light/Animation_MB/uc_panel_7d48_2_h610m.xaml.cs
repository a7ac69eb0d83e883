/*
 * Shows a board picture as this panel's background. It picks one of two PNG files in a fixed
 * folder under the 32-bit Program Files folder, based on the platform's market name.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7D48_2_H610M : UserControl
    {
        public UC_Panel_7D48_2_H610M()
        {
            // This must run first because it creates the bg element that the loaded image is
            // assigned to below.
            this.InitializeComponent();
            try
            {
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // OnLoad decodes the whole file at EndInit, so the file is not kept open
                // afterwards.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                // The name is upper-cased, so the match ignores case. Any name without H610M-E
                // DDR4 gets the other picture.
                if (DataCenter.PlatformInfo.MKT.ToUpper().IndexOf("H610M-E DDR4") > -1)
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\" + "Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_h610m-e_ddr4.png"));
                else
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\" + "Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_b760m-e_ddr4.png"));
                bitmapImage.EndInit();
                // If any step above throws, for example on a missing file or a null market name,
                // the empty catch skips this line and bg gets no new source.
                this.bg.Source = (ImageSource)bitmapImage;
            }
            catch
            {
            }
        }
    }
}
