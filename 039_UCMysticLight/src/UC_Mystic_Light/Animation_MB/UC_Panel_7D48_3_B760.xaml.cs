/*
 * Picks a board picture for a motherboard model name and shows it as the panel's background when
 * the control is built. The constructor upper-cases the name and tests it against fixed model
 * substrings in order. It then points a bitmap at the matching file in a fixed folder under
 * Program Files (x86) and assigns the loaded bitmap to bg.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.IO;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7D48_3_B760 : System.Windows.Controls.UserControl
    {
        public UC_Panel_7D48_3_B760(string mkt)
        {
            InitializeComponent();
            InitializeComponent();
            try
            {
                BitmapImage b = new BitmapImage();
                b.BeginInit();
                // OnLoad reads the whole file during EndInit, so the file is not held open
                // afterwards.
                b.CacheOption = BitmapCacheOption.OnLoad;
                // This test comes before the plain "B760M-E" test because that string is contained
                // in this one. Otherwise "PRO B760M-E DDR4" would get the non-DDR4 picture.
                if (mkt.ToUpper().IndexOf("B760M-E DDR4") > -1)
                {
                    b.UriSource = new System.Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_b760m-e_ddr4.png"));
                }
                else if (mkt.ToUpper().IndexOf("B760M-E") > -1)
                {
                    b.UriSource = new System.Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_b760m-e.png"));
                }
                else if (mkt.ToUpper().IndexOf("H610M-E") > -1)
                {
                    b.UriSource = new System.Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_h610m-e.png"));
                }
                else
                {
                    b.UriSource = new System.Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_b760m-e_ddr4.png"));
                }
                b.EndInit();
                bg.Source = b;
            }
            catch { }
        }
    }
}
