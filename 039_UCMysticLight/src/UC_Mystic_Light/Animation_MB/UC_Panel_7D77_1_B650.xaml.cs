/*
 * Code-behind for a user control that builds its XAML content and then sets the bg image to one of
 * two PNG files in a fixed folder under the 32-bit Program Files directory. The string passed to
 * the constructor decides which file is used.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7D77_1_B650 : UserControl
    {
        public UC_Panel_7D77_1_B650(String mkt)
        {
            this.InitializeComponent();

            try
            {
                BitmapImage _bi = new BitmapImage();
                _bi.BeginInit();
                // OnLoad reads the whole file during EndInit, so the file is not held open
                // afterwards.
                _bi.CacheOption = BitmapCacheOption.OnLoad;
                // The match ignores case because the text is upper-cased first; for example,
                // "b650m-a wifi" contains WIFI and selects the wifi image. A null mkt throws here
                // and is swallowed by the catch below.
                if (mkt.ToUpper().IndexOf("WIFI") > -1)
                {
                    _bi.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)+ @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", @"pelravel-pro_b650m-a_wifi.png"));
                }
                else
                {
                    _bi.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", @"pelravel-pro_b650m-a.png"));
                }
                _bi.EndInit();

                // If any step above throws, the empty catch skips this assignment, so bg keeps
                // whatever source the XAML gave it.
                bg.Source = _bi;
            }
            catch { }
        }
    }
}
