/*
 * Loads one of two PNG board pictures from the 32-bit Program Files folder as this panel's
 * background, chosen by the platform's market name. Errors are swallowed, so construction always
 * completes.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7D99_2_B760M : UserControl
    {
        public UC_Panel_7D99_2_B760M()
        {
            this.InitializeComponent();
            try
            {
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                // Upper-casing first lets "pro b760m-a wifi" match as well. Any name without
                // B760M-A WIFI gets the plain B760M-A picture.
                if (DataCenter.PlatformInfo.MKT.ToUpper().IndexOf("B760M-A WIFI") > -1)
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\" + "Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_b760m-a_wifi.png"));
                else
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\" + "Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_b760m-a.png"));
                bitmapImage.EndInit();
                // This is reached only if the URI was built and the file decoded without throwing.
                // Otherwise bg keeps its earlier source.
                this.bg.Source = (ImageSource)bitmapImage;
            }
            catch
            {
            }
        }
    }
}
