/*
 * Builds a bitmap from one of five image files in a fixed folder under Program Files (x86), chosen
 * by searching the upper-cased mkt text for a series of substrings, and assigns it to bg.Source.
 * Any exception, such as a null mkt or a file that fails to load, is swallowed by the empty catch,
 * so the constructor never throws from this block.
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
    /// UC_Panel_7D98_2_B760.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7D98_2_B760 : UserControl
    {
        public UC_Panel_7D98_2_B760(string mkt  )
        {
            InitializeComponent();

            try
            {
                #region Style_Button
                BitmapImage uriBK = new BitmapImage();
                // CacheOption and UriSource must be set between BeginInit and EndInit. OnLoad
                // makes EndInit read the whole file into memory at once, so load errors surface
                // inside this try.
                uriBK.BeginInit();
                uriBK.CacheOption = BitmapCacheOption.OnLoad;

                // The checks run from most to least specific because the shorter patterns are
                // substrings of the longer ones. For example, text containing "B760-VC WIFI II"
                // fails the "IV" test and then matches the "II" test before the plain "B760-VC
                // WIFI" test can claim it.
                if (mkt.ToUpper().IndexOf("B760-VC WIFI IV") > -1)
                {
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "pelravel_pro_b760-vc_wifi_iv.png"));

                }
                else if (mkt.ToUpper().IndexOf("B760-VC WIFI II") > -1)
                {
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "pelravel-pro_b760-vc_wifi_ii.png"));

                }
                else if (mkt.ToUpper().IndexOf("B760-VC WIFI") > -1)
                {
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "pelravel-pro_b760-vc_wifi.png"));

                }
                else if (mkt.ToUpper().IndexOf("B760-VC") > -1)
                {
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "pelravel-pro_b760-vc.png"));

                }
                else
                {
                    // Any mkt text that contains none of the four patterns falls back to this
                    // image, and so does an empty string.
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "pelravel-pro_b760-p_wifi.png"));
                }
               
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
