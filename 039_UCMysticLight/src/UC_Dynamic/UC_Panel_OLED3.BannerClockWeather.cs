/*
 * Drives the preview area of an OLED panel control, switching its vertical and horizontal previews
 * between built-in banners, user-chosen banner files, default clock faces and a weather animation.
 * Most paths first stop the two GIF players and empty their canvases. They then load either a
 * static bitmap into LCD_previewV/LCD_previewH or a new CGIFParse animation onto
 * Canvas_CGIFParseV/Canvas_CGIFParseH. The methods share CurrentBannerIndex, CurrentClockType,
 * clocktype, bClockEvent and bUpdateWeather, and each event handler returns at once while bInitial
 * is false. Choosing a user banner runs CheckBannerFiles, then OpenBannerFile, then
 * ImageEditor.InputImage, and the folder for each direction is capped by a file count.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UC_Dynamic;

namespace UC_Dynamic

{
    /// <summary>
    /// Interaction logic for UC_Panel_OLED3.xaml
    /// </summary>
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// Resets both previews, then fills both orientations from CurrentBannerIndex. Indexes 1
        /// and 2 load a pair of static PNGs, and 3 to 6 start a pair of looping GIFs. Any other
        /// value, including 0, leaves both previews blank. The GIF numbering is shifted against the
        /// index: 3 loads the _04 files, 4 loads _01, 5 loads _02 and 6 loads _03.
        /// </summary>
        public void ShowDefaultBanner()
        {
            // The running players are stopped and their canvases emptied and made transparent, so
            // no earlier banner, clock or weather animation stays under the new content.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;

            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;
            LCD_previewH.Source = null;
            LCD_previewV.Source = null;

            // The vertical canvas is 282 wide by 470 high and the horizontal one is the same size
            // turned sideways. Both are set again on every call, so a size change made elsewhere
            // does not carry into the next banner.
            Canvas_CGIFParseV.Width = 282;
            Canvas_CGIFParseV.Height = 470;
            Canvas_CGIFParseH.Width = 470;
            Canvas_CGIFParseH.Height = 282;

            switch (CurrentBannerIndex)
            {
                case 1:
                    LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/Gif/Banner/coreliquid_s_bannerimg_v_01.png"));
                    LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/Gif/Banner/coreliquid_s_bannerimg_h_01.png"));
                    break;
                case 2:
                    LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/Gif/Banner/coreliquid_s_bannerimg_v_02.png"));
                    LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/Gif/Banner/coreliquid_s_bannerimg_h_02.png"));
                    break;
                case 3:
                    LCD_previewV.Source = null;
                    // A fresh parser replaces the stopped one. Each animated case loads and starts
                    // both orientations so that either view already shows the banner.
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/Gif/Banner/coreliquid_s_bannervideo_v_04.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/Gif/Banner/coreliquid_s_bannervideo_h_04.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 4:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/Gif/Banner/coreliquid_s_bannervideo_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/Gif/Banner/coreliquid_s_bannervideo_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 5:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/Gif/Banner/coreliquid_s_bannervideo_v_02.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/Gif/Banner/coreliquid_s_bannervideo_h_02.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 6:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/Gif/Banner/coreliquid_s_bannervideo_v_03.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/Gif/Banner/coreliquid_s_bannervideo_h_03.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
            }
        }

        /// <summary>
        /// Shows one user banner in a single orientation: direct must be exactly "V" or "H", and
        /// any other value leaves both previews blank after the reset. The other orientation also
        /// stays blank, because the reset above clears both.
        /// </summary>
        public void ShowUserBanner(string direct, int Index, string FileFormat, string FilePath)
        {
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;

            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;
            LCD_previewH.Source = null;
            LCD_previewV.Source = null;
            Canvas_CGIFParseV.Width = 282;
            Canvas_CGIFParseV.Height = 470;
            Canvas_CGIFParseH.Width = 470;
            Canvas_CGIFParseH.Height = 282;

            // The comparison is case-sensitive, so only "GIF" takes the animation path; every
            // other format, including "gif", falls to the thumbnail branch.
            if (FileFormat == "GIF")
            {
                switch (direct)
                {
                    case "V":
                        _CGIFParseV = new CGIFParse();
                        // GIF banners are read straight from FilePath through SetGIFAnimation_out
                        // rather than the pack-URI loader used for built-in assets.
                        _CGIFParseV.SetGIFAnimation_out(FilePath, Canvas_CGIFParseV, false, true);
                        _CGIFParseV.Start();
                        break;
                    case "H":
                        _CGIFParseH = new CGIFParse();
                        _CGIFParseH.SetGIFAnimation_out(FilePath, Canvas_CGIFParseH, false, true);
                        _CGIFParseH.Start();
                        break;
                }
            }
            else
            {
                switch (direct)
                {
                    case "V":
                        // Static banners reuse the image already shown in the thumbnail at Index,
                        // so FilePath is not read here. Index must point at an existing
                        // UserControl_ImageVideoV child of the wrap panel.
                        LCD_previewV.Source = (WrapPanelBannerV.Children[Index] as UserControl_ImageVideoV).ImgView.Source;
                        break;
                    case "H":
                        // Same as the vertical case, but the thumbnail at Index must be a
                        // UserControl_ImageVideoH in WrapPanelBannerH.
                        LCD_previewH.Source = (WrapPanelBannerH.Children[Index] as UserControl_ImageVideoH).ImgView.Source;
                        break;
                }
            }
        }

        /// <summary>
        /// Every file in BasePath\LCD\Banner{dire}\ is counted, whatever its extension, and that
        /// folder must exist for GetFiles to succeed. For example, with dire "V", 10 files show the
        /// alarm panel, while 9 open the file dialog.
        /// </summary>
        public void CheckBannerFiles(string dire)
        {
            if (Directory.GetFiles(BasePath + "\\LCD\\Banner" + dire + "\\").Length >= 10)
            {
                // The alarm panel is told which kind of file ("Banner") and which direction hit
                // the limit before it is shown.
                Panel_ImageAlarm.SetPara("Banner", dire);
                // Clearing first detaches anything already there, including the alarm panel from
                // an earlier call, because a WPF element can have only one parent and Add would
                // otherwise fail.
                Canvas_Direction.Children.Clear();
                this.Canvas_Direction.Children.Add(Panel_ImageAlarm);
                Panel_ImageAlarm.Visibility = System.Windows.Visibility.Visible;
                Canvas_Direction.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                OpenBannerFile();
            }
        }
        /// <summary>
        /// Lets the user pick a BMP, JPG or GIF and passes it to the image editor. Cancelling the
        /// dialog, which gives false, or closing it, which gives null, does nothing.
        /// </summary>
        public void OpenBannerFile()
        {
            bool? dialogOK;
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = ".bmp";
            dlg.Filter = "Image Files (*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF";

            dialogOK = dlg.ShowDialog();

            if (dialogOK == true)
            {
                // The test looks for ".gif" anywhere in the lowercased full path, so a folder name
                // that contains ".gif" also sends a file through the size check.
                if (dlg.FileName.ToLower().Contains(".gif"))
                {
                    // Integer division drops the fraction, so the size is counted in whole MiB. A
                    // 20.9 MiB file gives 20 and passes, while a 21 MiB file gives 21 and is
                    // rejected.
                    if ((new FileInfo(dlg.FileName).Length / 1024 / 1024) > 20)
                    {
                        System.Windows.MessageBox.Show("The .gif file is bigger than 20 MB");
                        // A rejected GIF hides this whole control, not just the dialog result.
                        this.Visibility = System.Windows.Visibility.Collapsed;
                        return;
                    }
                }

                // The editor gets the "Banner" tag with the file. Its bInputFileSuccess flag, read
                // right after, decides whether the editing grid is shown, so InputImage must
                // finish before the check.
                this.ImageEditor.InputImage(dlg.FileName, "Banner");
                if (ImageEditor.bInputFileSuccess.Equals(false))
                {
                    gridEditImage.Visibility = Visibility.Collapsed;
                    return;
                }
                gridEditImage.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The last character of the radio button's name is taken as the clock number, 1 to 5, and
        /// stored in CurrentClockType. A name that does not end in a digit makes Convert.ToInt32
        /// throw before the switch.
        /// </summary>
        private void RdbDefaultClockV_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false) return;
            System.Windows.Controls.RadioButton rdb = sender as System.Windows.Controls.RadioButton;
            var index = rdb.Name.Substring(rdb.Name.Length - 1);
            CurrentClockType = Convert.ToInt32(index);
            switch (index)
            {
                case ("1"):
                    LCD_previewV.Source = DefaultClockV1.Source;
                    // bClockEvent stops the mirroring from bouncing back and forth. For example,
                    // when the user checks V3, previewV gets DefaultClockV3 and the flag is set.
                    // H3 is then unchecked and checked, which fires the H handler. That handler
                    // sets previewH and CurrentClockType to 3 but skips mirroring because the flag
                    // is set. The flag is then cleared.
                    if (bClockEvent == false)
                    {
                        bClockEvent = true;
                        // Setting false before true raises Checked even when the horizontal button
                        // was already checked, so the horizontal preview is always refreshed.
                        rdbDefaultClockH1.IsChecked = false;
                        rdbDefaultClockH1.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case ("2"):
                    LCD_previewV.Source = DefaultClockV2.Source;
                    if (bClockEvent == false)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH2.IsChecked = false;
                        rdbDefaultClockH2.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case ("3"):
                    LCD_previewV.Source = DefaultClockV3.Source;
                    if (bClockEvent == false)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH3.IsChecked = false;
                        rdbDefaultClockH3.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case ("4"):
                    LCD_previewV.Source = DefaultClockV4.Source;
                    if (bClockEvent == false)
                    {
                        bClockEvent = true;
                        rdbDefaultClockH4.IsChecked = false;
                        rdbDefaultClockH4.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case ("5"):
                    LCD_previewV.Source = DefaultClockV5.Source;
                    if (bClockEvent == false)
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
        /// Mirror of the vertical handler. It sets LCD_previewH from the chosen DefaultClockH
        /// image, then checks the matching vertical button under the same bClockEvent guard, so one
        /// click updates both previews once.
        /// </summary>
        private void RdbDefaultClockH_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false) return;
            System.Windows.Controls.RadioButton rdb = sender as System.Windows.Controls.RadioButton;
            var index = rdb.Name.Substring(rdb.Name.Length - 1);
            CurrentClockType = Convert.ToInt32(index);
            switch (index)
            {
                case ("1"):
                    LCD_previewH.Source = DefaultClockH1.Source;
                    if (bClockEvent == false)
                    {
                        bClockEvent = true;
                        // The false-then-true toggle forces the vertical Checked event, whose
                        // guard sees bClockEvent set and does not toggle this button again.
                        rdbDefaultClockV1.IsChecked = false;
                        rdbDefaultClockV1.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case ("2"):
                    LCD_previewH.Source = DefaultClockH2.Source;
                    if (bClockEvent == false)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV2.IsChecked = false;
                        rdbDefaultClockV2.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case ("3"):
                    LCD_previewH.Source = DefaultClockH3.Source;
                    if (bClockEvent == false)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV3.IsChecked = false;
                        rdbDefaultClockV3.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case ("4"):
                    LCD_previewH.Source = DefaultClockH4.Source;
                    if (bClockEvent == false)
                    {
                        bClockEvent = true;
                        rdbDefaultClockV4.IsChecked = false;
                        rdbDefaultClockV4.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                case ("5"):
                    LCD_previewH.Source = DefaultClockH5.Source;
                    if (bClockEvent == false)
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
        /// An empty clocktype picks the plain clock image names, which have no suffix.
        /// </summary>
        private void CkbClockStyle_Date_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false) return;
            clocktype = "";
            ChangeClockStyle();
        }

        /// <summary>
        /// "DT" is appended to every clock image name, so clock02 in vertical view becomes
        /// img_..._clock02_vDT.png.
        /// </summary>
        private void CkbClockStyle_DateTime_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false) return;
            clocktype = "DT";
            ChangeClockStyle();
        }
        /// <summary>
        /// Rebuilds all ten clock thumbnails, five vertical and five horizontal, from the current
        /// clocktype suffix. It does not touch LCD_previewV or LCD_previewH, which keep their
        /// earlier image until a clock radio handler runs again.
        /// </summary>
        private void ChangeClockStyle()
        {
            DefaultClockV1.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/img_coreliquid_s_clock01_v" + clocktype + ".png"));
            DefaultClockV2.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/img_coreliquid_s_clock02_v" + clocktype + ".png"));
            DefaultClockV3.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/img_coreliquid_s_clock03_v" + clocktype + ".png"));
            DefaultClockV4.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/img_coreliquid_s_clock04_v" + clocktype + ".png"));
            DefaultClockV5.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/img_coreliquid_s_clock05_v" + clocktype + ".png"));

            DefaultClockH1.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/img_coreliquid_s_clock01_h" + clocktype + ".png"));
            DefaultClockH2.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/img_coreliquid_s_clock02_h" + clocktype + ".png"));
            DefaultClockH3.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/img_coreliquid_s_clock03_h" + clocktype + ".png"));
            DefaultClockH4.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/img_coreliquid_s_clock04_h" + clocktype + ".png"));
            DefaultClockH5.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/img_coreliquid_s_clock05_h" + clocktype + ".png"));

        }

        /// <summary>
        /// Turns weather on: it clears the location text, raises bUpdateWeather, resets both GIF
        /// canvases and then animates only the orientation that matches the current direction.
        /// </summary>
        private void CkbWeather_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false) return;
            LCD_Weather_Location.Text = "";
            bUpdateWeather = true;
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;

            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;
            var direction = Panel_DirectionSetting.CurrentDirection;
            // Direction values 1 and 3 count as horizontal, and every other value, including 0,
            // falls to vertical.
            if (direction == 1 || direction == 3)//Horizontal mode
            {
                _CGIFParseH = new CGIFParse();
                // Only the horizontal canvas is animated in this branch; the vertical canvas stays
                // empty after the reset above.
                _CGIFParseH.SetGIFAnimation("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/Weather/coreliquid_s_liveweather_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                _CGIFParseH.Start();
            }
            else//Vertical mode
            {
                _CGIFParseV = new CGIFParse();
                _CGIFParseV.SetGIFAnimation("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/Weather/coreliquid_s_liveweather_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                _CGIFParseV.Start();
            }
            // The location icon and the weather-on controls are shown and the weather-off controls
            // hidden, so the two grids are never visible together after this handler.
            LCD_Weather_imgLocation.Visibility = System.Windows.Visibility.Visible;
            gridWeatherOn.Visibility = Visibility.Visible;

            gridWeatherOff.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Turns weather off: it clears bUpdateWeather, stops and clears both GIF canvases, and
        /// shows a static disabled image for the current direction.
        /// </summary>
        private void CkbWeather_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false) return;
            bUpdateWeather = false;
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;

            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;
            var direction = Panel_DirectionSetting.CurrentDirection;
            if (direction == 1 || direction == 3)//Horizontal mode
            {
                // Only the preview for the current direction gets the disabled image. The other
                // preview keeps whatever Source it already had, because the preview images are not
                // cleared here.
                LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/Weather/coreliquid_s_liveweather_disable_h.png"));
            }
            else//Vertical mode
            {
                LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";component/Images/OLED 3/Weather/coreliquid_s_liveweather_disable_v.png"));
            }
            // The location text is cleared again and the on/off grids are swapped back, undoing
            // the visibility set by CkbWeather_Checked.
            LCD_Weather_Location.Text = "";
            LCD_Weather_imgLocation.Visibility = System.Windows.Visibility.Collapsed;
            gridWeatherOn.Visibility = Visibility.Collapsed;
            gridWeatherOff.Visibility = Visibility.Visible;
        }
    }
}
