/*
 * Chooses between two image files in a fixed folder under Program Files (x86), depending on
 * whether the upper-cased mkt contains "WIFI". It loads the chosen file fully into memory and
 * assigns it to bg.Source. A null mkt or a load failure is swallowed by the empty catch.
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
    /// UC_Panel_7E01_4_B760M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7E01_4_B760M : UserControl
    {
        public UC_Panel_7E01_4_B760M(string mkt)
        {
            InitializeComponent();

            try
            {
                #region Style_Button
                BitmapImage uriBK = new BitmapImage();
                uriBK.BeginInit();
                uriBK.CacheOption = BitmapCacheOption.OnLoad;
                // Upper-casing makes the test case-insensitive, so "wifi" and "WiFi" both take the
                // first branch. Any other text, an empty string included, takes the second.
                if (mkt.ToUpper().IndexOf("WIFI") > -1)
                {
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "pelravel-mag_b760m_mortar_wifi.png"));
                }
                else
                {
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "pelravel-mag_b760m_mortar.png"));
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
