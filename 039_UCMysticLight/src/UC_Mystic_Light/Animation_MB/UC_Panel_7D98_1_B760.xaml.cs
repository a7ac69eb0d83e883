/*
 * Shows one of three B760 board pictures as the panel background, chosen from the upper-cased
 * model name.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.IO;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7D98_1_B760 : System.Windows.Controls.UserControl
    {
        public UC_Panel_7D98_1_B760(string mkt)
        {
            InitializeComponent();
            try
            {
                BitmapImage b = new BitmapImage();
                b.BeginInit();
                b.CacheOption = BitmapCacheOption.OnLoad;
                // A "B760-VC" name gets the Wi-Fi VC picture. Otherwise, a name containing "B760-P
                // DDR4" gets the plain P picture. Every other name, including an empty one, falls
                // through to the P Wi-Fi picture.
                if (mkt.ToUpper().IndexOf("B760-VC") > -1)
                {
                    b.UriSource = new System.Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_b760-vc_wifi_ddr4.png"));
                }
                else if (mkt.ToUpper().IndexOf("B760-P DDR4") > -1)
                {
                    b.UriSource = new System.Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_b760-p_ddr4.png"));
                }
                else
                {
                    b.UriSource = new System.Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_b760-p_wifi_ddr4.png"));
                }
                b.EndInit();
                // This runs only when loading succeeded. Any earlier exception skips it and leaves
                // bg's Source unchanged.
                bg.Source = b;
            }
            catch { }
        }
    }
}
