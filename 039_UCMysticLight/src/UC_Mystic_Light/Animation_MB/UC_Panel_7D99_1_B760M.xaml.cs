/*
 * Shows one of three B760M-A board pictures as the panel background, chosen by substrings of the
 * upper-cased model name.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.IO;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7D99_1_B760M : System.Windows.Controls.UserControl
    {
        public UC_Panel_7D99_1_B760M(string mkt)
        {
            InitializeComponent();
            try
            {
                BitmapImage b = new BitmapImage();
                b.BeginInit();
                b.CacheOption = BitmapCacheOption.OnLoad;

                // "B760M-A DDR4 II" is tested first because it contains "B760M-A DDR4". For "PRO
                // B760M-A DDR4 II", reversing the tests would load the non-II picture.
                if (mkt.ToUpper().IndexOf("B760M-A DDR4 II") > -1)
                {
                    b.UriSource = new System.Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_b760m-a_ddr4_ii.png"));
                }
                else if (mkt.ToUpper().IndexOf("B760M-A DDR4") > -1)
                {
                    b.UriSource = new System.Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel_pro_b760M_a_ddr4.png"));
                }
                else
                {
                    // Any name matching neither DDR4 test, such as the Wi-Fi model's name or an
                    // empty string, gets the Wi-Fi picture.
                    b.UriSource = new System.Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_b760m-a_wifi_ddr4.png"));
                }
                b.EndInit();
                // The assignment happens after EndInit, so bg receives a fully loaded bitmap.
                bg.Source = b;
            }
            catch { }
        }
    }
}
