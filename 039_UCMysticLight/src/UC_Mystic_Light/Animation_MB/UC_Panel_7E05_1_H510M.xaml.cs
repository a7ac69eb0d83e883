/*
 * Selects one of two image files from a fixed folder under Program Files (x86) by looking for
 * "H510M-PLUS" in the upper-cased mkt. It then loads the file and assigns it to bg.Source,
 * swallowing any exception.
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
    /// UC_Panel_7E05_1_H510M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7E05_1_H510M : UserControl
    {
        public UC_Panel_7E05_1_H510M(string mkt)
        {
            InitializeComponent();

            try
            {
                #region Style_Button
                BitmapImage uriBK = new BitmapImage();
                uriBK.BeginInit();
                // OnLoad lets EndInit read and cache the whole file, so the file is not held open
                // afterwards.
                uriBK.CacheOption = BitmapCacheOption.OnLoad;
                // This is a plain substring test. Text containing "H510M-PLUS" in any case takes
                // this branch, while "H510M PLUS" without the hyphen does not and gets the second
                // image.
                if (mkt.ToUpper().IndexOf("H510M-PLUS") > -1)
                {
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "pelravel-h510m plus v2.png"));
                }
                else
                {
                    // This is the fallback for every other value, including an empty string.
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "pelravel-pro_h510m-e.png"));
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
