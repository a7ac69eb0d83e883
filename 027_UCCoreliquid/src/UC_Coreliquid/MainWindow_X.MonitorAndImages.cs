/*
 * Drives the preview side of a cooler LCD settings page: choosing hardware-monitor designs,
 * showing default or user images, GIFs and videos in horizontal and vertical previews, importing
 * new media into thumbnail panels, and managing the banner text box. The hardware-monitor radio
 * buttons come in V and H pairs that keep each other in step through the shared bInitial flag. The
 * two GIF players _CGIFParseV and _CGIFParseH, their canvases and LCD_previewH/V are shared by
 * ShowDefaultImage, ShowUserImage and the import methods, each of which stops and clears them
 * before drawing something new. Imports copy the file under BasePath, start a background encode to
 * MP4, and append a selected thumbnail, optionally replacing one entry first when bReplaceOldest
 * is set.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AIO_Lighting_API;
using CS_CommonAPI.ExtensionMethod;

namespace UC_Coreliquid
{
    public partial class MainWindow_X : UserControl
    {
        #region Hardware Monitor

        /// <summary>
        /// Builds a fresh customize panel on every click, seeded with the current direction and
        /// frame/font colours, and makes it the only child of Canvas_HWCustomize before showing it.
        /// </summary>
        private void Button_HWCustomize_Click(object sender, RoutedEventArgs e)
        {
            UC_Panel_HWCustomize _UC = new UC_Panel_HWCustomize();
            _UC.SetPara(Panel_DirectionSetting.CurrentDirection, CurrentHWFrameColorR, CurrentHWFrameColorG, CurrentHWFrameColorB, CurrentHWFontColorR, CurrentHWFontColorG, CurrentHWFontColorB, CurrentHWFontType);
            // Clearing first keeps any earlier customize panel from stacking under the new one.
            Canvas_HWCustomize.Children.Clear();
            Canvas_HWCustomize.Children.Add(_UC);
            _UC.Visibility = Visibility.Visible;
            Canvas_HWCustomize.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Closes the customize overlay; with bOK false nothing is saved and the previews are left
        /// as they are.
        /// </summary>
        public void Close_HWCustomize(bool bOK)
        {
            Canvas_HWCustomize.Visibility = Visibility.Collapsed;
            if (bOK)
            {
                // Persists the Current* fields exactly as they stand when this is called, so they
                // must already hold the edited values.
                MainData.SetRegKey_LCD("CurrentHWFontType", CurrentHWFontType);
                MainData.SetRegKey_LCD("CurrentHWFrameColorR", CurrentHWFrameColorR);
                MainData.SetRegKey_LCD("CurrentHWFrameColorG", CurrentHWFrameColorG);
                MainData.SetRegKey_LCD("CurrentHWFrameColorB", CurrentHWFrameColorB);
                MainData.SetRegKey_LCD("CurrentHWFontColorR", CurrentHWFontColorR);
                MainData.SetRegKey_LCD("CurrentHWFontColorG", CurrentHWFontColorG);
                MainData.SetRegKey_LCD("CurrentHWFontColorB", CurrentHWFontColorB);
                // WPF raises Checked only on a false-to-true change, so each button is unchecked
                // and rechecked to force its Checked handlers to run again even when design 4 was
                // already selected.
                rdbDefaultHardwareMonitorV4.IsChecked = false;
                rdbDefaultHardwareMonitorV4.IsChecked = true;
                rdbDefaultHardwareMonitorH4.IsChecked = false;
                rdbDefaultHardwareMonitorH4.IsChecked = true;
                // The int colour fields are cast to byte, so in the default unchecked context a
                // value outside 0–255 wraps (256 becomes 0) instead of being clamped.
                HardwareMonitor_RectV.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
                HardwareMonitor_RectH.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
            }
        }

        /// <summary>
        /// Handles a vertical design button: clears every preview layer, reads the design number
        /// from the button name, then checks the matching horizontal button so both orientations
        /// show the same design.
        /// </summary>
        private void RdbDefaultHardwareMonitorV_Checked(object sender, RoutedEventArgs e)
        {
            // bInitial doubles as a re-entrancy guard: the partner handler sees it false while
            // this handler toggles its button and returns at once, which stops the V and H
            // handlers from triggering each other in a loop.
            if (!bInitial) return;
            LCD_previewH.Source = null;
            LCD_previewV.Source = null;
            HardwareMonitor_Rect.Fill = Brushes.Transparent;
            HardwareMonitor_title.Source = null;
            HardwareMonitor_1.Source = null;
            HardwareMonitor_2.Source = null;
            HardwareMonitor_3.Source = null;
            HardwareMonitor_4.Source = null;
            HardwareMonitor_unit.Source = null;

            // The sender must be a RadioButton whose name ends in one digit;
            // "rdbDefaultHardwareMonitorV3" gives "3" and design index 3, while a name ending in a
            // non-digit makes Convert.ToInt32 throw.
            RadioButton _bt = sender as RadioButton;
            string strIndex = _bt.Name.Substring(_bt.Name.Length - 1);
            CurrentHWDesignIndex = Convert.ToInt32(strIndex);
            bInitial = false;
            // Only indices 1–4 have a partner; any other value updates CurrentHWDesignIndex but
            // leaves the horizontal buttons untouched.
            switch (CurrentHWDesignIndex)
            {
                case 1:
                    rdbDefaultHardwareMonitorH1.IsChecked = false;
                    rdbDefaultHardwareMonitorH1.IsChecked = true;
                    break;
                case 2:
                    rdbDefaultHardwareMonitorH2.IsChecked = false;
                    rdbDefaultHardwareMonitorH2.IsChecked = true;
                    break;
                case 3:
                    rdbDefaultHardwareMonitorH3.IsChecked = false;
                    rdbDefaultHardwareMonitorH3.IsChecked = true;
                    break;
                case 4:
                    rdbDefaultHardwareMonitorH4.IsChecked = false;
                    rdbDefaultHardwareMonitorH4.IsChecked = true;
                    break;
            }
            // Restored here so that the next user click passes the guard again.
            bInitial = true;
        }

        /// <summary>
        /// Mirror of the vertical handler: clears the previews, takes the design number from the
        /// last character of the name and rechecks the vertical button with the same number.
        /// </summary>
        private void RdbDefaultHardwareMonitorH_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;
            LCD_previewH.Source = null;
            LCD_previewV.Source = null;
            HardwareMonitor_Rect.Fill = Brushes.Transparent;
            HardwareMonitor_title.Source = null;
            HardwareMonitor_1.Source = null;
            HardwareMonitor_2.Source = null;
            HardwareMonitor_3.Source = null;
            HardwareMonitor_4.Source = null;
            HardwareMonitor_unit.Source = null;

            RadioButton _bt = sender as RadioButton;
            string strIndex = _bt.Name.Substring(_bt.Name.Length - 1);
            CurrentHWDesignIndex = Convert.ToInt32(strIndex);
            // Lowered so that RdbDefaultHardwareMonitorV_Checked returns immediately when the
            // vertical button below is toggled.
            bInitial = false;
            switch (CurrentHWDesignIndex)
            {
                case 1:
                    rdbDefaultHardwareMonitorV1.IsChecked = false;
                    rdbDefaultHardwareMonitorV1.IsChecked = true;
                    break;
                case 2:
                    rdbDefaultHardwareMonitorV2.IsChecked = false;
                    rdbDefaultHardwareMonitorV2.IsChecked = true;
                    break;
                case 3:
                    rdbDefaultHardwareMonitorV3.IsChecked = false;
                    rdbDefaultHardwareMonitorV3.IsChecked = true;
                    break;
                case 4:
                    rdbDefaultHardwareMonitorV4.IsChecked = false;
                    rdbDefaultHardwareMonitorV4.IsChecked = true;
                    break;
            }
            bInitial = true;
        }

        /// <summary>
        /// The info popup shows only while the pointer is over the checkbox and is collapsed again
        /// on MouseLeave.
        /// </summary>
        private void CkbLuckyMode_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Popup_Menu_HardwareMonitorLuckyInfo.Visibility = Visibility.Visible;
        }

        private void CkbLuckyMode_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Popup_Menu_HardwareMonitorLuckyInfo.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Checking shows the "on" grid and the mask rectangle and hides the "off" grid; Unchecked
        /// does the reverse, so exactly one grid is visible at a time.
        /// </summary>
        private void CkbLuckyMode_Checked(object sender, RoutedEventArgs e)
        {
            gridHardwareMonitor_LuckyOn.Visibility = Visibility.Visible;
            gridHardwareMonitor_LuckyOff.Visibility = Visibility.Collapsed;
            rectHardwareMonitor_LuckyMask.Visibility = Visibility.Visible;
        }

        private void CkbLuckyMode_Unchecked(object sender, RoutedEventArgs e)
        {
            gridHardwareMonitor_LuckyOn.Visibility = Visibility.Collapsed;
            gridHardwareMonitor_LuckyOff.Visibility = Visibility.Visible;
            rectHardwareMonitor_LuckyMask.Visibility = Visibility.Collapsed;
        }
        #endregion

        /// <summary>
        /// Shows the built-in sample chosen by CurrentGifIndex on both previews at once: indices
        /// 1–4 start animated GIFs on the two canvases, 5 and 6 set static PNGs, and any other
        /// value leaves both previews empty.
        /// </summary>
        public void ShowDefaultImage()
        {
            LCD_Video.Visibility = Visibility.Collapsed;
            // The running players are stopped before their fields are replaced with new instances
            // below, because once overwritten the old players could no longer be reached to stop
            // them.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            LCD_previewH.Source = null;
            LCD_previewV.Source = null;
            // Canvas sizes are reset on each call, with the vertical canvas 186 wide by 248 high
            // and the horizontal one the same dimensions swapped.
            Canvas_CGIFParseV.Width = 186;
            Canvas_CGIFParseV.Height = 248;
            Canvas_CGIFParseH.Width = 248;
            Canvas_CGIFParseH.Height = 186;
            // Index 1 loads the files numbered 02 and index 2 the files numbered 01; indices 3 and
            // 4 follow the same pattern with the defaultvideo files.
            switch (CurrentGifIndex)
            {
                case 1:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    // The resource path inserts MainData.sS_SP between "Images" and "/Gif", so the
                    // chosen image folder depends on that value.
                    _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_v_02.gif",
                                                Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_h_02.gif",
                                                Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 2:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_v_01.gif",
                                                Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_h_01.gif",
                                                Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 3:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultvideo_v_02.gif",
                                                Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultvideo_h_02.gif",
                                                Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 4:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultvideo_v_01.gif",
                                                Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultvideo_h_01.gif",
                                                Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 5:
                    // Static images need no player, so only the Image sources are set and the
                    // canvases stay cleared.
                    LCD_previewV.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultimg_v_01.png"));
                    LCD_previewH.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultimg_h_01.png"));
                    break;
                case 6:
                    LCD_previewV.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultimg_v_02.png"));
                    LCD_previewH.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultimg_h_02.png"));
                    break;
            }
        }

        /// <summary>
        /// Shows one user item: direct selects "H" or "V", FileFormat picks the renderer, and Index
        /// or FilePath identifies the item; the same reset as ShowDefaultImage runs first, so only
        /// the chosen item remains visible.
        /// </summary>
        public void ShowUserImage(string direct, int Index, string FileFormat, string FilePath)
        {
            LCD_Video.Visibility = Visibility.Collapsed;
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            LCD_previewH.Source = null;
            LCD_previewV.Source = null;
            Canvas_CGIFParseV.Width = 186;
            Canvas_CGIFParseV.Height = 248;
            Canvas_CGIFParseH.Width = 248;
            Canvas_CGIFParseH.Height = 186;
            switch (FileFormat)
            {
                // MP4 ignores direct and always plays in the single LCD_Video element; Close
                // releases any earlier media before the new Source is set.
                case "MP4":
                    LCD_Video.Visibility = Visibility.Visible;
                    LCD_Video.Close();
                    LCD_Video.Source = new Uri(FilePath);
                    LCD_Video.Play();
                    break;
                case "GIF":
                    // Any direct value other than "H" or "V" leaves both previews blank, both here
                    // and in the default branch.
                    if (direct == "H")
                    {
                        _CGIFParseH = new CGIFParse();
                        // User GIFs are loaded from a file path through SetGIFAnimation_out rather
                        // than from a pack resource.
                        _CGIFParseH.SetGIFAnimation_out(FilePath, Canvas_CGIFParseH, false, true);
                        _CGIFParseH.Start();
                    }
                    else if (direct == "V")
                    {
                        _CGIFParseV = new CGIFParse();
                        _CGIFParseV.SetGIFAnimation_out(FilePath, Canvas_CGIFParseV, false, true);
                        _CGIFParseV.Start();
                    }
                    break;
                // Any format other than "MP4" or "GIF" is treated as a still image and reuses the
                // source already loaded by the thumbnail at Index, so Index must be a valid child
                // position of the matching wrap panel.
                default:
                    if (direct == "H")
                    {
                        LCD_previewH.Source = (WrapPanelImgH.Children[Index] as UserControl_ImageVideoH).ImgView.Source;
                    }
                    else if (direct == "V")
                    {
                        LCD_previewV.Source = (WrapPanelImgV.Children[Index] as UserControl_ImageVideoV).ImgView.Source;
                    }
                    break;

            }
        }

        /// <summary>
        /// Rewinding to zero and playing again when the media ends makes the preview video loop
        /// without end.
        /// </summary>
        private void Me_VideoPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            LCD_Video.Position = new TimeSpan(0, 0, 0, 0, 0);
            LCD_Video.Play();
        }

        /// <summary>
        /// Stops and closes the player when it is unloaded so its media is released; the sender
        /// must be a MediaElement.
        /// </summary>
        private void Me_VideoPlayer_Unloaded(object sender, RoutedEventArgs e)
        {
            (sender as MediaElement).Stop();
            (sender as MediaElement).Close();
        }

        #region Image Gif Video Banner

        /// <summary>
        /// dire is appended straight to "Image", so "H" gives the folder ...\LCD\ImageH\; that
        /// folder must exist, or Directory.GetFiles throws.
        /// </summary>
        public void CheckImageFiles(string dire)
        {
            // Counts every file in the folder regardless of type; at 10 or more the limit panel is
            // shown in Canvas_Direction instead of the add popup.
            if (Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Image" + dire + "\\").Length >= 10)
            {
                Panel_ImageAlarm.SetPara("Image", dire);
                Canvas_Direction.Children.Clear();
                Canvas_Direction.Children.Add(Panel_ImageAlarm);
                Panel_ImageAlarm.Visibility = Visibility.Visible;
                Canvas_Direction.Visibility = Visibility.Visible;
            }
            else
            {
                Popup_Menu_ImageAdd.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Imports a still image or GIF: copies it under a timestamped name into the folder for
        /// functionmode and direction, starts an MP4 encode of the copy, clears the matching
        /// preview, and appends a selected thumbnail to the Image or Banner panel.
        /// </summary>
        public void AddImageToUI(string type, string tempfilename, string functionmode)
        {
            // The name is a 14-digit timestamp precise to the second, so two imports within the
            // same second produce the same name, and the copy with overwrite set to true replaces
            // the first file.
            string sfilename = DateTime.Now.ToString("yyyyMMddHHmmss");
            string dest = BasePath + "\\LCD\\" + functionmode;
            string dest1 = "";
            string dest_v = "";
            int replaceindex = 0;
            Process mediaProcess = new Process();
            ProcessStartInfo mediaInfo = new ProcessStartInfo();
            mediaInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // The executable path is quoted so that a path containing spaces still reaches the
            // process as one file name.
            mediaInfo.FileName = "\"" + FFmpegPath + "\"";

            // Directions 1 and 3 use the horizontal folders and panels; every other value,
            // including 0 or out-of-range ones, falls to the vertical branch.
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 1:
                case 3:
                    dest = dest + "H\\";
                    // Keeps the last four characters of the source name as the extension, which
                    // assumes a dot plus three letters such as ".png".
                    dest1 = dest + sfilename + tempfilename.Substring(tempfilename.Length - 4);
                    System.IO.File.Copy(tempfilename, dest1, true);
                    dest_v = dest + "Video\\" + sfilename + ".mp4";
                    // Any old MP4 with the same name is deleted first, and -y also lets the
                    // encoder overwrite it.
                    if (System.IO.File.Exists(dest_v))
                    {
                        System.IO.File.Delete(dest_v);
                    }
                    switch (type)
                    {
                        case "Image":
                            // Encodes to H.264 baseline at level 3 with one reference frame, a
                            // 64KB bitrate and yuvj420p pixels, with -an and -sn dropping audio
                            // and subtitle streams.
                            mediaInfo.Arguments = "-hide_banner -y -i \"" + dest1 + "\" -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p \"" + dest_v + "\"";
                            break;
                        case "Gif":
                            mediaInfo.Arguments = "-hide_banner -y -i \"" + dest1 + "\"  -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p \"" + dest_v + "\"";
                            break;
                    }
                    mediaProcess.StartInfo = mediaInfo;
                    // The process is started but not waited on, so the thumbnail below is added
                    // while encoding may still be running and the MP4 may not exist yet.
                    mediaProcess.Start();
                    LCD_previewH.Source = null;
                    _CGIFParseH.Stop();
                    Canvas_CGIFParseH.Children.Clear();
                    Canvas_CGIFParseH.Background = Brushes.Transparent;
                    switch (type)
                    {
                        case "Image":
                            switch (functionmode)
                            {
                                case "Image":
                                    // With bReplaceOldest set, the entry at child index 7 is
                                    // deleted through Button_ProfileDelete_Click before the add,
                                    // so the panel must then hold at least eight children or the
                                    // indexer throws.
                                    if (bReplaceOldest)
                                    {
                                        replaceindex = 7;
                                        Button_ProfileDelete_Click("Image", "H", replaceindex, (WrapPanelImgH.Children[replaceindex] as UserControl_ImageVideoH).FilePath);
                                    }
                                    // The new thumbnail's index is Children.Count taken after any
                                    // deletion, so it is the position the control takes once
                                    // added.
                                    UserControl_ImageVideoH UserControl_ImageVideoH1 = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "BMP", dest1);
                                    WrapPanelImgH.Children.Add(UserControl_ImageVideoH1);
                                    (WrapPanelImgH.Children[WrapPanelImgH.Children.Count - 1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                                    break;
                                case "Banner":
                                    if (bReplaceOldest)
                                    {
                                        replaceindex = 7;
                                        Button_ProfileDelete_Click("Banner", "H", replaceindex, (WrapPanelBannerH.Children[replaceindex] as UserControl_ImageVideoH).FilePath);
                                    }
                                    UserControl_ImageVideoH UserControl_ImageVideoH2 = new UserControl_ImageVideoH(WrapPanelBannerH.Children.Count, "Banner", false, false, "BMP", dest1);
                                    // A left margin is given to every banner except the first of
                                    // each group of six: with counts 0, 6 and 12 there is no
                                    // margin, and with 1–5 there is a margin of 15.
                                    if (WrapPanelBannerH.Children.Count % 6 != 0)
                                    {
                                        UserControl_ImageVideoH2.Margin = new System.Windows.Thickness(15, 0, 0, 0);
                                    }
                                    WrapPanelBannerH.Children.Add(UserControl_ImageVideoH2);
                                    (WrapPanelBannerH.Children[WrapPanelBannerH.Children.Count - 1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                                    break;
                            }
                            break;
                        case "Gif":
                            switch (functionmode)
                            {
                                case "Image":
                                    if (bReplaceOldest)
                                    {
                                        replaceindex = 7;
                                        Button_ProfileDelete_Click("Image", "H", replaceindex, (WrapPanelImgH.Children[replaceindex] as UserControl_ImageVideoH).FilePath);
                                    }
                                    UserControl_ImageVideoH UserControl_ImageVideoH3 = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "GIF", dest1);
                                    WrapPanelImgH.Children.Add(UserControl_ImageVideoH3);
                                    (WrapPanelImgH.Children[WrapPanelImgH.Children.Count - 1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                                    break;
                                case "Banner":
                                    if (bReplaceOldest)
                                    {
                                        replaceindex = 7;
                                        Button_ProfileDelete_Click("Banner", "H", replaceindex, (WrapPanelBannerH.Children[replaceindex] as UserControl_ImageVideoH).FilePath);
                                    }
                                    UserControl_ImageVideoH UserControl_ImageVideoH4 = new UserControl_ImageVideoH(WrapPanelBannerH.Children.Count, "Banner", false, false, "GIF", dest1);
                                    if (WrapPanelBannerH.Children.Count % 6 != 0)
                                    {
                                        UserControl_ImageVideoH4.Margin = new System.Windows.Thickness(15, 0, 0, 0);
                                    }
                                    WrapPanelBannerH.Children.Add(UserControl_ImageVideoH4);
                                    (WrapPanelBannerH.Children[WrapPanelBannerH.Children.Count - 1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                                    break;
                            }
                            break;
                    }
                    break;
                default:
                    dest = dest + "V\\";
                    dest1 = dest + sfilename + tempfilename.Substring(tempfilename.Length - 4);
                    System.IO.File.Copy(tempfilename, dest1, true);
                    dest_v = dest + "Video\\" + sfilename + ".mp4";
                    if (System.IO.File.Exists(dest_v))
                    {
                        System.IO.File.Delete(dest_v);
                    }
                    switch (type)
                    {
                        case "Image":
                            mediaInfo.Arguments = "-hide_banner -y -i \"" + dest1 + "\" -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p \"" + dest_v + "\"";
                            break;
                        case "Gif":
                            mediaInfo.Arguments = "-hide_banner -y -i \"" + dest1 + "\"  -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p \"" + dest_v + "\"";
                            break;
                    }
                    mediaProcess.StartInfo = mediaInfo;
                    mediaProcess.Start();
                    // Vertical counterpart of the branch above: the same copy, encode, preview
                    // reset and thumbnail steps, but writing into the V folder and panels.
                    LCD_previewV.Source = null;
                    _CGIFParseV.Stop();
                    Canvas_CGIFParseV.Children.Clear();
                    Canvas_CGIFParseV.Background = Brushes.Transparent;
                    switch (type)
                    {
                        case "Image":
                            switch (functionmode)
                            {
                                case "Image":
                                    if (bReplaceOldest)
                                    {
                                        replaceindex = 7;
                                        Button_ProfileDelete_Click("Image", "V", replaceindex, (WrapPanelImgV.Children[replaceindex] as UserControl_ImageVideoV).FilePath);
                                    }
                                    UserControl_ImageVideoV UserControl_ImageVideoV1 = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "BMP", dest1);
                                    WrapPanelImgV.Children.Add(UserControl_ImageVideoV1);
                                    (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                    break;
                                case "Banner":
                                    if (bReplaceOldest)
                                    {
                                        replaceindex = 7;
                                        Button_ProfileDelete_Click("Banner", "V", replaceindex, (WrapPanelBannerV.Children[replaceindex] as UserControl_ImageVideoV).FilePath);
                                    }
                                    UserControl_ImageVideoV UserControl_ImageVideoV2 = new UserControl_ImageVideoV(WrapPanelBannerV.Children.Count, "Banner", false, false, "BMP", dest1);
                                    // Vertical banners use the same every-six rule but a 38-unit
                                    // left margin instead of 15.
                                    if (WrapPanelBannerV.Children.Count % 6 != 0)
                                    {
                                        UserControl_ImageVideoV2.Margin = new System.Windows.Thickness(38, 0, 0, 0);
                                    }
                                    WrapPanelBannerV.Children.Add(UserControl_ImageVideoV2);
                                    (WrapPanelBannerV.Children[WrapPanelBannerV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                    break;
                            }
                            break;
                        case "Gif":
                            switch (functionmode)
                            {
                                case "Image":
                                    if (bReplaceOldest)
                                    {
                                        replaceindex = 7;
                                        Button_ProfileDelete_Click("Image", "V", replaceindex, (WrapPanelImgV.Children[replaceindex] as UserControl_ImageVideoV).FilePath);
                                    }
                                    UserControl_ImageVideoV UserControl_ImageVideoV3 = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "GIF", dest1);
                                    WrapPanelImgV.Children.Add(UserControl_ImageVideoV3);
                                    (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                    break;
                                case "Banner":
                                    if (bReplaceOldest)
                                    {
                                        replaceindex = 7;
                                        Button_ProfileDelete_Click("Banner", "V", replaceindex, (WrapPanelBannerV.Children[replaceindex] as UserControl_ImageVideoV).FilePath);
                                    }
                                    UserControl_ImageVideoV UserControl_ImageVideoV4 = new UserControl_ImageVideoV(WrapPanelBannerV.Children.Count, "Banner", false, false, "GIF", dest1);
                                    if (WrapPanelBannerV.Children.Count % 6 != 0)
                                    {
                                        UserControl_ImageVideoV4.Margin = new System.Windows.Thickness(38, 0, 0, 0);
                                    }
                                    WrapPanelBannerV.Children.Add(UserControl_ImageVideoV4);
                                    (WrapPanelBannerV.Children[WrapPanelBannerV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                    break;
                            }
                            break;
                    }
                    break;
            }
            // Cleared after each import so a replacement request applies to one add only,
            // whichever branch ran.
            bReplaceOldest = false;
        }

        /// <summary>
        /// Adds an already-encoded video as an MP4 thumbnail in the Image panel for the current
        /// direction; nothing is copied or converted, and any type other than "Video" adds nothing.
        /// </summary>
        public void AddVideoToUI(string type, string filename)
        {
            int replaceindex = 0;
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 1:
                case 3:
                    if (type == "Video")
                    {
                        // Only the GIF canvas for this direction is stopped and cleared; unlike
                        // AddImageToUI, the LCD_previewH image source is left as it is.
                        _CGIFParseH.Stop();
                        Canvas_CGIFParseH.Children.Clear();
                        Canvas_CGIFParseH.Background = Brushes.Transparent;
                        if (bReplaceOldest)
                        {
                            replaceindex = 7;
                            // As with images, the replace option deletes the child at index 7
                            // first and needs at least eight entries in the panel.
                            Button_ProfileDelete_Click("Image", "H", replaceindex, (WrapPanelImgH.Children[replaceindex] as UserControl_ImageVideoH).FilePath);
                        }
                        UserControl_ImageVideoH UserControl_ImageVideoH1 = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "MP4", filename);
                        WrapPanelImgH.Children.Add(UserControl_ImageVideoH1);
                        (WrapPanelImgH.Children[WrapPanelImgH.Children.Count - 1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                    }
                    break;
                default:
                    if (type == "Video")
                    {
                        _CGIFParseV.Stop();
                        Canvas_CGIFParseV.Children.Clear();
                        Canvas_CGIFParseV.Background = Brushes.Transparent;
                        if (bReplaceOldest)
                        {
                            replaceindex = 7;
                            Button_ProfileDelete_Click("Image", "V", replaceindex, (WrapPanelImgV.Children[replaceindex] as UserControl_ImageVideoV).FilePath);
                        }
                        UserControl_ImageVideoV UserControl_ImageVideoV1 = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "MP4", filename);
                        WrapPanelImgV.Children.Add(UserControl_ImageVideoV1);
                        (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                    }
                    break;
            }
            // Reset on every call, even when type was not "Video" and nothing was added.
            bReplaceOldest = false;
        }

        /// <summary>
        /// Positions Border_Caret, a drawn caret, over the text box: the caret rectangle for
        /// CaretIndex is offset by the box's origin translated into CanvasMain coordinates.
        /// </summary>
        void ChangeCaretPos(System.Windows.Controls.TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // If the caret rectangle has infinite coordinates, nothing is moved, so the border is
            // never given an unusable margin.
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                // The border is made visible only while the box has focus, and LostFocus collapses
                // it again.
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                Point_Caret = TextBoxBuffer.TranslatePoint(new System.Windows.Point(0, 0), CanvasMain);
                // The height is reduced by 8 and the top moved down by 4 to keep it centred: a
                // 24-high caret rectangle gives a 16-high border with 4 units above and 4 below.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        /// <summary>
        /// Marking the right-button release as handled during the preview phase stops the text
        /// box's context menu from opening.
        /// </summary>
        private void TbxBannerText_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Paste, copy and cut are blocked, so banner text can only be typed directly.
        /// </summary>
        private void TbxBannerText_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Sets the flag that ChangeCaretPos checks before showing the drawn caret.
        /// </summary>
        private void TbxBannerText_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        private void TbxBannerText_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Runs on every selection or caret move so the drawn caret follows the real caret index.
        /// </summary>
        private void TbxBannerText_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as System.Windows.Controls.TextBox);
        }

        /// <summary>
        /// Skipped while bInitial is false, so text set during setup leaves the placeholder and
        /// counter untouched.
        /// </summary>
        private void TbxBannerText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (bInitial)
            {
                // The placeholder shows only when the box is empty, and the counter shows the
                // length against 61, so 12 characters read "12 / 61"; no length limit is enforced
                // here.
                tbxBannerTypeHere.Visibility = tbxBannerText.Text.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
                tbkBannerCount.Text = tbxBannerText.Text.Length + " / 61";
            }
        }
        #endregion
    }
}
