/*
 * Reads DataCenter.PlatformInfo.MKT once into strMKT and picks one of three images from a fixed
 * folder under Program Files (x86) using ordered substring checks. It then loads the chosen file
 * into a BitmapImage and assigns it to bg.Source. A null MKT or a failed load ends in the empty
 * catch with nothing assigned.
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
    /// UC_Panel_7E28_1_A620.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7E28_1_A620 : UserControl
    {

        public UC_Panel_7E28_1_A620()
        {
            InitializeComponent();

            try
            {
                #region Style_Button

                // MKT is copied once so both checks test the same value. Each test upper-cases it
                // separately.
                string strMKT = DataCenter.PlatformInfo.MKT;
                BitmapImage uriBK = new BitmapImage();
                uriBK.BeginInit();
                uriBK.CacheOption = BitmapCacheOption.OnLoad;

                // Order matters only when both patterns appear. "PRO B650M-E" is tried first, so
                // text containing both gets the first image, while text with only "A620M-E II"
                // reaches the second test.
                if (strMKT.ToUpper().IndexOf("PRO B650M-E") > -1)
                {
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "pelravel-pro_b650m-e.png"));
                }
                else if (strMKT.ToUpper().IndexOf("A620M-E II") > -1)
                {
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "pelravel-pro_a620m-e_ii.png"));
                }
                else
                {
                    // Every other value ends up here, including text containing only "A620M-E", an
                    // empty string, or text in which neither pattern appears.
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "pelravel-pro_a620m-e.png"));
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
