/*
 * Builds a panel from a model string passed in by the caller. The constructor first loads one of
 * two board pictures into bg, depending on whether the upper-cased text contains a
 * wireless-variant marker. It then reads a product name from the registry and makes ShowWarning
 * visible for a fixed set of product names. The two steps sit in separate try blocks with empty
 * catches, so a failed image load does not stop the warning check.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7D46_2_H610M : UserControl
    {
        public UC_Panel_7D46_2_H610M(string mkt)
        {
            this.InitializeComponent();
            try
            {
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                // Upper-casing first makes the match ignore case, so lowercase model text still
                // finds the marker. A null mkt throws here and leaves bg without a picture.
                if (mkt.ToUpper().IndexOf("H610M-G WIFI") > -1)
                {
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_h610m-g_wifi.png"));
                }
                else
                {
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_h610m-g.png"));
                }
                bitmapImage.EndInit();
                this.bg.Source = (ImageSource)bitmapImage;
            }
            catch
            {
            }
            // This check runs even when the picture failed to load, because it has its own try.
            try
            {
                string regKey = MainData.GetRegKey("LED", "App.System_Product");
                // Each Equals is an exact, case-sensitive comparison against one of eight names. A
                // value with extra spaces or different case does not show the warning. A null
                // regKey throws, the catch swallows it, and ShowWarning's visibility is left
                // unchanged.
                if (regKey.Equals("Desktop MAG H610 Infinite S3") || regKey.Equals("Desktop MPG Z690 Infinite X2") || regKey.Equals("Desktop MAG H610 Infinite S3 13") || regKey.Equals("Desktop MAG H610 Infinite S3 13E") || regKey.Equals("Desktop MPG Z790 Infinite X2") || regKey.Equals("Desktop MAG H610 Infinite S3 14") || regKey.Equals("Desktop MAG H610 Codex 6 13") || regKey.Equals("Desktop MAG H610 Codex 6 14"))
                {
                    this.ShowWarning.Visibility = Visibility.Visible;
                }
            }
            catch
            {
            }
        }
    }
}
