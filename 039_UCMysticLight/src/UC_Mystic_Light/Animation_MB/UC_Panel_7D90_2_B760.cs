/*
 * Picks one of five board pictures for bg from a model string passed in by the caller. It tests
 * the upper-cased text against four markers in order and uses a fallback picture when none of them
 * match. As in the sibling panels, OnLoad caching makes the file read happen at EndInit. The empty
 * catch hides a missing file or a null mkt, and bg then gets no source.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7D90_2_B760 : UserControl
    {
        public UC_Panel_7D90_2_B760(string mkt)
        {
            this.InitializeComponent();
            try
            {
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                // ToUpper is applied before each test, so matching ignores case. The chain stops
                // at the first hit, so text containing this marker gets this picture even if it
                // also contains a later marker.
                if (mkt.ToUpper().IndexOf("B760M-G") > -1)
                {
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_b760m-g.png"));
                }
                else if (mkt.ToUpper().IndexOf("B760M BOMBER WIFI") > -1)
                {
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-b760m_bomber_wifi.png"));
                }
                else if (mkt.ToUpper().IndexOf("B760M-X") > -1)
                {
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-b760m-x.png"));
                }
                else if (mkt.ToUpper().IndexOf("B760M-B") > -1)
                {
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_b760m-b.png"));
                }
                else
                {
                    bitmapImage.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-b760m_bomber.png"));
                }
                // With OnLoad set, the file is decoded here. A missing image or unreadable path
                // throws at this point, and the assignment to bg.Source is skipped.
                bitmapImage.EndInit();
                this.bg.Source = (ImageSource)bitmapImage;
            }
            catch
            {
            }
        }
    }
}
