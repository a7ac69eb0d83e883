/*
 * Takes no argument and reads DataCenter.PlatformInfo.MKT instead. It loads one of two images from
 * a fixed folder under Program Files (x86), depending on whether that text, upper-cased, contains
 * "PROJECT ZERO", then assigns the bitmap to bg.Source.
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
    /// UC_Panel_7E09_1_B650.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7E09_1_B650 : UserControl
    {

        public UC_Panel_7E09_1_B650()
        {
            InitializeComponent();

            try
            {
                #region Style_Button
                BitmapImage uriBK = new BitmapImage();
                uriBK.BeginInit();
                uriBK.CacheOption = BitmapCacheOption.OnLoad;
                // The value is read when the constructor runs, so it must already be set by then.
                // If it is null, ToUpper throws and the empty catch leaves the image unassigned.
                if (DataCenter.PlatformInfo.MKT.ToUpper().IndexOf("PROJECT ZERO") > -1)
                {
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "pelravel-b650m_project_zero.png"));
                }
                else
                {
                    // Any value without "PROJECT ZERO", in any letter case, takes this image.
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "pelravel-b650m_ape_wifi.png"));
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
