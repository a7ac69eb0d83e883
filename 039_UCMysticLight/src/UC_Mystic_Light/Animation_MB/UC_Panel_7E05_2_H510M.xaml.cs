/*
 * Loads one of two images from a fixed folder under Program Files (x86) and assigns the result to
 * bg.Source. One image is used if the upper-cased mkt contains "H510M-PLUS", otherwise the other.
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
    /// UC_Panel_7E05_2_H510M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7E05_2_H510M : UserControl
    {
        public UC_Panel_7E05_2_H510M(string mkt)
        {
            InitializeComponent();

            // A null mkt throws at ToUpper, and a missing or unreadable file throws at EndInit.
            // Both land in the empty catch, so the control still constructs.
            try
            {
                #region Style_Button
                BitmapImage uriBK = new BitmapImage();
                uriBK.BeginInit();
                uriBK.CacheOption = BitmapCacheOption.OnLoad;

                if (mkt.ToUpper().IndexOf("H510M-PLUS") > -1)
                {
                    // Path.Combine joins the concatenated folder path and the file name with a
                    // separator. This file name contains a space, which Uri accepts as part of a
                    // local path.
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB" , "pelravel-h510m-plus v3.png"));
                }
                else
                {
                    uriBK.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                                                               + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_MB", "pelravel-pro_h510m-b.png"));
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
