/*
 * Shows a B760 board picture as the panel background, picked from five fixed files by testing the
 * upper-cased model name for substrings. The tests run in order and the first match wins. Any
 * unmatched name gets the bomber picture.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.IO;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7D90_1_B760 : System.Windows.Controls.UserControl
    {
        public UC_Panel_7D90_1_B760(string mkt)
        {
            InitializeComponent();
            try
            {
                BitmapImage b = new BitmapImage();
                b.BeginInit();
                // BitmapImage takes its settings between BeginInit and EndInit, so CacheOption and
                // UriSource are both set before EndInit.
                b.CacheOption = BitmapCacheOption.OnLoad;
                // This test comes before "B760M-G" because that shorter string is also contained
                // in this one. The literal has an underscore, so only names containing exactly
                // "B760M-G_WIFI" reach this branch. A name written "B760M-G WIFI" with a space
                // falls to the next branch.
                if (mkt.ToUpper().IndexOf("B760M-G_WIFI") > -1)
                {
                    b.UriSource = new System.Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_b760m-g_wifi_ddr4.png"));
                }
                else if (mkt.ToUpper().IndexOf("B760M-G") > -1)
                {
                    b.UriSource = new System.Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_b760m-g_ddr4.png"));
                }
                else if (mkt.ToUpper().IndexOf("B760M-B") > -1)
                {
                    b.UriSource = new System.Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-b760m-b_ddr4.png"));
                }
                else if (mkt.ToUpper().IndexOf("B760M-X") > -1)
                {
                    b.UriSource = new System.Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-b760m-x_ddr4.png"));
                }
                else
                {
                    b.UriSource = new System.Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-b760m_bomber_ddr4.png"));
                }
                // EndInit loads the file. If the file is missing, it throws here and the catch
                // leaves bg without a new picture.
                b.EndInit();
                bg.Source = b;
            }
            catch { }
        }
    }
}
