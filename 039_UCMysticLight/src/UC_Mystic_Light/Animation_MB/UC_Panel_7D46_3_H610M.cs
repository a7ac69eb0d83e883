/*
 * Builds a panel that always shows the wireless-variant board picture in bg, whatever the mkt
 * argument holds. It then looks up a product name in the registry and reveals ShowWarning for any
 * of eight exact names. Each step has its own silent catch, so a failure in one step does not stop
 * the other.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7D46_3_H610M : UserControl
    {
        public UC_Panel_7D46_3_H610M(string mkt)
        {
            this.InitializeComponent();
            try
            {
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                // The image folder is the Program Files (x86) path joined to a fixed subfolder.
                // Path.Combine then adds the file name with a separator.
                bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_h610m-g_wifi.png"));
                bitmapImage.EndInit();
                this.bg.Source = (ImageSource)bitmapImage;
            }
            catch
            {
            }
            try
            {
                // If GetRegKey returns null, the Equals call below throws and the catch swallows
                // it. In that case ShowWarning keeps whatever visibility it already had.
                string regKey = MainData.GetRegKey("LED", "App.System_Product");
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
