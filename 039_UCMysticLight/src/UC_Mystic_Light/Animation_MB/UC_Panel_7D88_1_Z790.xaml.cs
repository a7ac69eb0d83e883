/*
 * Shows one of two Z790 board pictures as the panel background, chosen by whether the given model
 * name contains "WIFI" in any letter case.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.IO;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7D88_1_Z790 : System.Windows.Controls.UserControl
    {
        public UC_Panel_7D88_1_Z790(string mkt)
        {
            InitializeComponent();
            try
            {
                BitmapImage b = new BitmapImage();
                b.BeginInit();
                b.CacheOption = BitmapCacheOption.OnLoad;
                // Upper-casing first makes the test case-insensitive, so "wifi" or "WiFi" also
                // match. A null name throws here, and the catch leaves bg without a picture.
                if (mkt.ToUpper().IndexOf("WIFI") > -1)
                {
                    b.UriSource = new System.Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-pro_z790-s_wifi.png"));
                }
                else
                {
                    b.UriSource = new System.Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_MB", "pelravel-z790-s01.png"));
                }
                b.EndInit();
                bg.Source = b;
            } catch { }
        }
    }
}
