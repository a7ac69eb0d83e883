/*
 * Drives the banner, clock and weather previews of a panel in landscape (H) and portrait (V) form.
 * Two GIF players, _CGIFParseH and _CGIFParseV, draw into matching canvases, while the
 * LCD_previewH and LCD_previewV images show still pictures. ShowUserBanner and the weather
 * handlers stop both players, clear both canvases and resize them, then start one new player or
 * set one image source. CheckBannerFiles either shows an alarm overlay or opens a file dialog that
 * passes the chosen file to ImageEditor, and FreeResource stops and releases both current players.
 * Most handlers do nothing until bInitial is true.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using static UC_Mystic_Light.MainData;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Panel_OLED3.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// v2.0.0.0 顯示使用者自定義Banner
        /// </summary>
        public void ShowUserBanner(string direct, int Index, string FileFormat, string FilePath)
        {
            //參數：H: 橫向 ；V: 直向
            _CGIFParseV.Stop();
            // Both players are stopped and both canvases emptied before anything new is shown, so
            // a banner in one orientation does not leave the previous animation of either
            // orientation drawn underneath.
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = Brushes.Transparent;
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = Brushes.Transparent;

            // Both still previews are cleared too, so a GIF banner leaves the images empty and
            // relies only on its canvas.
            LCD_previewH.Source = null;
            LCD_previewV.Source = null;
            // The canvases go back to the full 480x800 and 800x480 sizes, because the weather
            // handlers shrink them to 282x470 and 470x282.
            Canvas_CGIFParseV.Width = 480; Canvas_CGIFParseV.Height = 800;
            Canvas_CGIFParseH.Width = 800; Canvas_CGIFParseH.Height = 480;

            // The comparison is case-sensitive, so "gif" or null takes the still-image branch,
            // which ignores FilePath and reads the thumbnail at Index instead.
            if (FileFormat == "GIF")
            {
                // A direct value other than "H" or "V" shows nothing beyond the cleared state set
                // above.
                if (direct == "H")
                {
                    // A fresh player replaces the field, so FreeResource later stops and frees
                    // this instance.
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation_out(FilePath, Canvas_CGIFParseH, false, true);
                    _CGIFParseH.Start();
                }
                else if (direct == "V")
                {
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation_out(FilePath, Canvas_CGIFParseV, false, true);
                    _CGIFParseV.Start();
                }
            }
            else
            {
                if (direct == "H")
                {
                    // Index must point at a UserControl_ImageVideoH child of WrapPanelBannerH; an
                    // index out of range or a child of another type makes this line throw.
                    LCD_previewH.Source = ((WrapPanelBannerH.Children[Index] as UserControl_ImageVideoH).ImgView as Image).Source;
                }
                else if (direct == "V")
                {
                    LCD_previewV.Source = ((WrapPanelBannerV.Children[Index] as UserControl_ImageVideoV).ImgView as Image).Source;
                }
            }
        }

        /// <summary>
        /// dire picks the folder, e.g. "V" gives BasePath\LCD\BannerV\. Ten or more top-level files
        /// of any type count as full. A missing folder makes Directory.GetFiles throw
        /// DirectoryNotFoundException.
        /// </summary>
        public void CheckBannerFiles(string dire)
        {
            if(Directory.GetFiles(BasePath + "\\LCD\\Banner" + dire + "\\").Length >= 10)
            {
                //字串(第一個):指定從那個控制項發出要求
                //字串(第二個):指定Banner的直橫向
                Panel_ImageAlarm.SetPara("Banner", dire);
                // Panel_ImageAlarm becomes the only child of Canvas_Direction, so the alarm shows
                // alone on that overlay.
                Canvas_Direction.Children.Clear();
                Canvas_Direction.Children.Add(Panel_ImageAlarm);
                Panel_ImageAlarm.Visibility = Visibility.Visible;
                Canvas_Direction.Visibility = Visibility.Visible;
            }
            else
            {
                // Below ten files the user goes straight to picking a new banner file.
                OpenBannerFile();
            }
        }

        public void OpenBannerFile()
        {
            // The filter limits selection to BMP, JPG and GIF files; cancelling the dialog changes
            // nothing.
            OpenFileDialog openFile = new OpenFileDialog
            {
                DefaultExt = ".bmp",
                Filter = "Image Files (*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF"
            };
            if (openFile.ShowDialog() == true)
            {
                // Integer division floors the size, so only files of 21 MiB or more are refused.
                // For example, 21,500,000 bytes gives 20996 KiB and then 20, which passes. The
                // extension test looks for ".gif" anywhere in the lowercased full path.
                if(openFile.FileName.ToLower().Contains(".gif") == true && (new FileInfo(openFile.FileName).Length / 1024 / 1024) > 20)
                {
                    MessageBox.Show("The .gif file is bigger than 20 MB");
                    // After the message, the edit grid is collapsed rather than the dialog being
                    // reopened.
                    gridEditImage.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // ImageEditor is told the file is for "Banner". Its bInputFileSuccess flag is
                    // read as soon as this call returns to decide whether the edit grid is shown.
                    ImageEditor.InputImage(openFile.FileName, "Banner");
                    if (ImageEditor.bInputFileSuccess.Equals(false))
                    {
                        gridEditImage.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        gridEditImage.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        #region Event

        /// <summary>
        /// Shared handler for the portrait clock buttons. The clock number is the last character of
        /// the button's Name, e.g. rdbDefaultClockV3 gives "3" and CurrentClockType 3. A Name not
        /// ending in a digit makes Convert.ToInt32 throw FormatException.
        /// </summary>
        private void RdbDefaultClockV_Checked(object sender, RoutedEventArgs e)
        {
            // Checked events raised before bInitial is set are ignored.
            if (bInitial == false)
                return;
            RadioButton theclick = sender as RadioButton;
            string SelectIndex = theclick.Name.Substring(theclick.Name.Length - 1);
            CurrentClockType = Convert.ToInt32(SelectIndex);

            // Any number outside 1 to 5 still updates CurrentClockType but leaves the preview
            // unchanged.
            switch (SelectIndex)
            {
                case "1":   // 15432345
                    LCD_previewV.Source = this.DefaultClockV1.Source;

                    // Setting the matching landscape button to false and then true forces its
                    // Checked event even when it was already checked, so the landscape preview
                    // follows. bClockEvent is true while that handler runs, so it does not bounce
                    // back into this one, and the pair cannot recurse endlessly.
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH1.IsChecked = false;
                        rdbDefaultClockH1.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "2":   // 15 : 43
                    LCD_previewV.Source = this.DefaultClockV2.Source;

                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH2.IsChecked = false;
                        rdbDefaultClockH2.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "3":   // Date Time
                    LCD_previewV.Source = this.DefaultClockV3.Source;

                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH3.IsChecked = false;
                        rdbDefaultClockH3.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "4":   // 15:32
                    LCD_previewV.Source = this.DefaultClockV4.Source;

                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH4.IsChecked = false;
                        rdbDefaultClockH4.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "5":   // 15:32:34
                    LCD_previewV.Source = this.DefaultClockV5.Source;

                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH5.IsChecked = false;
                        rdbDefaultClockH5.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
            }            
        }

        /// <summary>
        /// Landscape counterpart of RdbDefaultClockV_Checked, with the same name parsing, range and
        /// initial guard.
        /// </summary>
        private void RdbDefaultClockH_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
                return;
            RadioButton theclick = sender as RadioButton;
            string SelectIndex = theclick.Name.Substring(theclick.Name.Length - 1);
            CurrentClockType = Convert.ToInt32(SelectIndex);

            switch (SelectIndex)
            {
                case "1":   // 15432345
                    LCD_previewH.Source = this.DefaultClockH1.Source;

                    // Same bClockEvent guard as the portrait handler, here syncing the portrait
                    // button with the same number.
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV1.IsChecked = false;
                        rdbDefaultClockV1.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "2":   // 15 : 43
                    LCD_previewH.Source = this.DefaultClockH2.Source;

                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV2.IsChecked = false;
                        rdbDefaultClockV2.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "3":   // Date Time
                    LCD_previewH.Source = this.DefaultClockH3.Source;

                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV3.IsChecked = false;
                        rdbDefaultClockV3.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "4":   // 15:32
                    LCD_previewH.Source = this.DefaultClockH4.Source;

                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV4.IsChecked = false;
                        rdbDefaultClockV4.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case "5":   // 15:32:34
                    LCD_previewH.Source = this.DefaultClockH5.Source;

                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV5.IsChecked = false;
                        rdbDefaultClockV5.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// An empty clocktype selects the plain image names, e.g. clock01_v.png.
        /// </summary>
        private void CkbClockStyle_Date_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
                return;

            clocktype = "";
            this.ChangeClockStyle();
        }

        /// <summary>
        /// The "DT" suffix selects the date-and-time images, e.g. clock03_vDT.png.
        /// </summary>
        private void CkbClockStyle_DateTime_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
                return;

            clocktype = "DT";
            this.ChangeClockStyle();
        }

        /// <summary>
        /// Reloads all ten thumbnails from embedded pack resources using the current clocktype
        /// suffix. LCD_previewH and LCD_previewV still hold the earlier bitmap objects, so the main
        /// preview keeps the old style until a clock button is checked again.
        /// </summary>
        private void ChangeClockStyle()
        {
            DefaultClockV1.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/img_coreliquid_s_clock01_v" + clocktype + ".png"));
            DefaultClockV2.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/img_coreliquid_s_clock02_v" + clocktype + ".png"));
            DefaultClockV3.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/img_coreliquid_s_clock03_v" + clocktype + ".png"));
            DefaultClockV4.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/img_coreliquid_s_clock04_v" + clocktype + ".png"));
            DefaultClockV5.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/img_coreliquid_s_clock05_v" + clocktype + ".png"));

            DefaultClockH1.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/img_coreliquid_s_clock01_h" + clocktype + ".png"));
            DefaultClockH2.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/img_coreliquid_s_clock02_h" + clocktype + ".png"));
            DefaultClockH3.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/img_coreliquid_s_clock03_h" + clocktype + ".png"));
            DefaultClockH4.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/img_coreliquid_s_clock04_h" + clocktype + ".png"));
            DefaultClockH5.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/img_coreliquid_s_clock05_h" + clocktype + ".png"));
        }

        #endregion

        /// <summary>
        /// Turning weather on clears the location text and sets bUpdateWeather. The canvases shrink
        /// to the 282x470 and 470x282 area used for the weather animation.
        /// </summary>
        private void CkbWeather_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == true)
            {
                LCD_Weather_Location.Text = "";
                this.bUpdateWeather = true;
                // 動畫處理
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;
                Canvas_CGIFParseV.Width = 282; Canvas_CGIFParseV.Height = 470;
                Canvas_CGIFParseH.Width = 470; Canvas_CGIFParseH.Height = 282;

                // Directions 1 and 3 use the landscape canvas; every other value, 0 and 2
                // included, uses the portrait one.
                switch (Panel_DirectionSetting.CurrentDirection)
                {
                    case 1:
                    case 3:
                        _CGIFParseH = new CGIFParse();
                        // The path is built by plain concatenation, so Path_ProgramData must
                        // already end with a separator.
                        _CGIFParseH.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + @"MSI Center\Mystic Light\images\MiddleZone\OLED 3\Weather\coreliquid_s_liveweather_h_01.gif", Canvas_CGIFParseH, false, true);
                        _CGIFParseH.Start();
                        break;
                    default:
                        _CGIFParseV = new CGIFParse();
                        _CGIFParseV.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + @"MSI Center\Mystic Light\images\MiddleZone\OLED 3\Weather\coreliquid_s_liveweather_v_01.gif", Canvas_CGIFParseV, false, true);
                        _CGIFParseV.Start();
                        break;
                }

                // The location icon is shown and the on grid replaces the off grid.
                LCD_Weather_imgLocation.Visibility = Visibility.Visible;
                gridWeatherOn.Visibility = Visibility.Visible;
                gridWeatherOff.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Turning weather off clears the flag, canvases and sizes in the same way, then shows a
        /// still disabled picture instead of an animation. Only the preview of the current
        /// direction gets a new source; the other preview keeps whatever it held.
        /// </summary>
        private void CkbWeather_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInitial == true)
            {
                this.bUpdateWeather = false;

                // 動畫處理
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;
                Canvas_CGIFParseV.Width = 282; Canvas_CGIFParseV.Height = 470;
                Canvas_CGIFParseH.Width = 470; Canvas_CGIFParseH.Height = 282;

                switch (Panel_DirectionSetting.CurrentDirection)
                {
                    case 1:
                    case 3:
                        try
                        {
                            BitmapImage bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            // OnLoad reads the whole file during EndInit and then closes it, so
                            // the PNG is not left locked. A missing or unreadable file also fails
                            // here, inside the try.
                            bitmap.CacheOption = BitmapCacheOption.OnLoad;
                            // The folder string already ends in a backslash, so Path.Combine only
                            // appends the file name.
                            bitmap.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"MSI Center\Mystic Light\images\MiddleZone\OLED 3\Weather\", "coreliquid_s_liveweather_disable_h.png"));
                            bitmap.EndInit();
                            LCD_previewH.Source = bitmap;
                        }
                        catch (Exception ex)
                        {
                            // A failure is only logged. The landscape preview keeps its previous
                            // source, and the grids below are still switched.
                            LogMessage.WriteErrLog("Weather Unchecked Ex: " + ex.ToString());
                        }
                        break;
                    default:
                        try
                        {
                            BitmapImage bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            bitmap.CacheOption = BitmapCacheOption.OnLoad;
                            bitmap.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"MSI Center\Mystic Light\images\MiddleZone\OLED 3\Weather\", "coreliquid_s_liveweather_disable_v.png"));
                            bitmap.EndInit();
                            LCD_previewV.Source = bitmap;
                        }
                        catch (Exception ex)
                        {
                            LogMessage.WriteErrLog("Weather Unchecked Ex: " + ex.ToString());
                        }
                        break;
                }

                // The location text and icon are hidden and the off grid replaces the on grid.
                LCD_Weather_Location.Text = "";
                LCD_Weather_imgLocation.Visibility = Visibility.Collapsed;
                gridWeatherOn.Visibility = Visibility.Collapsed;
                gridWeatherOff.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Each current player is checked for null, then stopped before its GIF resources are
        /// freed.
        /// </summary>
        public void FreeResource()
        {
            if (_CGIFParseV != null)
            {
                _CGIFParseV.Stop();
                _CGIFParseV.freeGIFResource();
            }
            if (_CGIFParseH != null)
            {
                _CGIFParseH.Stop();
                _CGIFParseH.freeGIFResource();
            }
        }
    }
}
