/*
 * Reads DataCenter.PlatformInfo.MKT at construction and loads one of two images from a fixed
 * folder under Program Files (x86), depending on whether it contains "B650-S WIFI". It then
 * assigns the bitmap to bg.Source, and exceptions are swallowed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.IO;
using Path = System.IO.Path;


namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7E26_1_B650.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7E26_1_B650 : UserControl
    {
        public UC_Panel_7E26_1_B650()
        {
            InitializeComponent();

            try
            {
                #region Style_Button
                BitmapImage uriBK = new BitmapImage();
                uriBK.BeginInit();
                uriBK.CacheOption = BitmapCacheOption.OnLoad;

                // MKT is searched as given, without ToUpper, so only the exact upper-case "B650-S
                // WIFI" matches. Text containing "b650-s wifi" takes the second branch.
                if (DataCenter.PlatformInfo.MKT.IndexOf("B650-S WIFI") > -1)
                {
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "pelravel-pro_b650-s_wifi.png"));
                }
                else
                {
                    // This is the fallback for every other MKT value, including an empty string.
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "pelravel-b650_gaming_plus_wifi.png"));
                }
                // With OnLoad, EndInit loads the file now, and a failure jumps to the catch.
                uriBK.EndInit();

                
                bg.Source = uriBK;

                #endregion
            }
            catch
            {
            }

        }

    }
}
