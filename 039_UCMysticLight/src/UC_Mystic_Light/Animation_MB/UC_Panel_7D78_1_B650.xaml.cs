/*
 * Code-behind for a user control that builds its XAML content and then sets the bg image from a
 * fixed folder under the 32-bit Program Files directory. The image is chosen by the shared
 * DataCenter.PlatformInfo.MKT string instead of a constructor argument.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7D78_1_B650 : UserControl
    {
        public UC_Panel_7D78_1_B650()
        {
            this.InitializeComponent();

            try
            {
                BitmapImage _bi = new BitmapImage();
                _bi.BeginInit();
                // OnLoad reads the whole file during EndInit, so the file is not held open
                // afterwards.
                _bi.CacheOption = BitmapCacheOption.OnLoad;
                // The match ignores case, but it needs the exact substring "B650-VC WIFI"; for
                // example, plain "B650-VC" falls to the else branch and gets the b650-p wifi
                // image.
                if (DataCenter.PlatformInfo.MKT.ToUpper().IndexOf("B650-VC WIFI") > -1)
                {
                    _bi.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", @"pelravel-pro_b650-vc_wifi.png"));
                }
                else
                {
                    _bi.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", @"pelravel-pro_b650-p_wifi.png"));
                }
                _bi.EndInit();

                // Any exception above, including a null MKT, is swallowed, and bg keeps its
                // XAML-defined source.
                bg.Source = _bi;
            }
            catch { }
        }
    }
}
