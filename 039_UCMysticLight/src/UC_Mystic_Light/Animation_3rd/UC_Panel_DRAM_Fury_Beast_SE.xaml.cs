/*
 * Shows a picture of a DRAM module chosen by a model name. The constructor builds the control,
 * then loads one of three PNG files from a fixed folder under the 32-bit Program Files directory
 * into bg. If any step throws, no picture is set.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Imaging;
using System.IO;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_DRAM_Fury_BEAST_SE.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_DRAM_Fury_BEAST_SE : UserControl
    {
        /// <summary>
        /// mkt is matched by exact, case-sensitive equality. A null mkt throws inside the try block
        /// and is swallowed.
        /// </summary>
        public UC_Panel_DRAM_Fury_BEAST_SE(string mkt)
        {
            InitializeComponent();

            try
            {
                BitmapImage img = new BitmapImage();
                img.BeginInit();
                // OnLoad reads the whole file during EndInit, so the PNG is not kept open
                // afterwards.
                img.CacheOption = BitmapCacheOption.OnLoad;
                // Any unmatched name falls back to the SE picture.
                if (mkt.Equals("Kingston Fury Beast SE DDR4"))
                { img.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\Fabrikam\Fabrikam Center\Mystic Light\Images\MiddleZone\Style_Button_DRAM", "FURY_Beast_SE.png")); }
                else if (mkt.Equals("Kingston Fury Beast Refresh DDR4"))
                { img.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\Fabrikam\Fabrikam Center\Mystic Light\Images\MiddleZone\Style_Button_DRAM", "Kingston Fury Beast Refresh DDR4.png")); }
                else if (mkt.Equals("Kingston Fury Renegade Refresh DDR4"))
                { img.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\Fabrikam\Fabrikam Center\Mystic Light\Images\MiddleZone\Style_Button_DRAM", "Kingston Fury Renegade Refresh DDR4.png")); }
                else
                { img.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\Fabrikam\Fabrikam Center\Mystic Light\Images\MiddleZone\Style_Button_DRAM", "FURY_Beast_SE.png")); }
                // A missing file throws here, so bg is left unset.
                img.EndInit();
                bg.Source = img;
            }
            catch
            {

            }
        }
    }
}
