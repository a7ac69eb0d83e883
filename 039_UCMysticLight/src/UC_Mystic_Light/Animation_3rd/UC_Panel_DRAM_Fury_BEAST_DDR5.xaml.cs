/*
 * Chooses the panel background once, at construction. It shows either an image file named after a
 * value read through MainData.GetRegKey, at a larger layout size, or the built-in DRAM element at
 * a smaller size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Timers;
using System.Management;
using System.IO.Ports;
using System.IO;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_DRAM_Fury_BEAST_DDR5 : UserControl
    {
        public UC_Panel_DRAM_Fury_BEAST_DDR5() {
            InitializeComponent();
            try
            {
                BitmapImage filrRead = new BitmapImage();
                filrRead.BeginInit();
                // OnLoad reads the whole image during EndInit, so the file is not held open
                // afterwards.
                filrRead.CacheOption = BitmapCacheOption.OnLoad;

                // The value becomes the file name, with ".png" appended, inside a fixed folder
                // under the 32-bit Program Files directory.
                string model = MainData.GetRegKey("LED", "App.Kingston.Image");
                string filrPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\MSI\\MSI Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_DRAM\\" + model + ".png";
                if (File.Exists(filrPath))
                {
                    // A found image gets the larger 1392 by 1156 layout and replaces the DRAM
                    // element.
                    LayoutRoot.Width = 1392;
                    LayoutRoot.Height = 1156;
                    filrRead.UriSource = new Uri(filrPath);
                    DRAM.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    LayoutRoot.Width = 913;
                    LayoutRoot.Height = 760;
                    DRAM.Visibility = System.Windows.Visibility.Visible;
                }

                filrRead.EndInit();
                bg.Source = filrRead;
            }
            catch
            {
                // Any exception from the lookup or the image load falls back to the same 913 by
                // 760 layout with DRAM shown, and bg does not receive the new bitmap.
                LayoutRoot.Width = 913;
                LayoutRoot.Height = 760;
                DRAM.Visibility = System.Windows.Visibility.Visible;
            }
        }
    }
}
