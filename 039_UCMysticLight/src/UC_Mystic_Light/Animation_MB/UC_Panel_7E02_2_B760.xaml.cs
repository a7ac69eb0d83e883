/*
 * Loads one of two images from a fixed folder under Program Files (x86) into a BitmapImage and
 * assigns it to bg.Source. The choice depends on whether mkt contains "WIFI" in any letter case.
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
    /// UC_Panel_7E02_2_B760.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7E02_2_B760 : UserControl
    {
        public UC_Panel_7E02_2_B760(string mkt)
        {
            InitializeComponent();

            try
            {
                #region Style_Button

                // The bitmap is created and set inside the try for two reasons. A null mkt throws
                // at ToUpper, and a file that fails to load throws at EndInit under OnLoad
                // caching. Both end in the empty catch instead of escaping the constructor.
                BitmapImage uriBK = new BitmapImage();
                uriBK.BeginInit();
                uriBK.CacheOption = BitmapCacheOption.OnLoad;

                if (mkt.ToUpper().IndexOf("WIFI") > -1)
                {
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "pelravel_mpg_b760i_edge_wifi.png"));
                }
                else
                {
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "pelravel-pro_b760m-p.png"));
                }
                // Because of OnLoad, EndInit reads the file immediately.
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
