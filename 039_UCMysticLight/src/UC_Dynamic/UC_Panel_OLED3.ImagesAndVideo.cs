/*
 * Manages the OLED panel's previews and its user media library. It opens and saves the
 * hardware-monitor customize overlay, persisting colours under the "LCD" registry key. It keeps
 * the vertical and horizontal hardware-monitor design buttons in step, using bInitial as a
 * re-entrancy guard. ShowDefaultImage and ShowUserImage stop the video player and both GIF parsers
 * before loading one source. AddImageToUI copies a picked file into the LCD folder under a
 * timestamp name, starts FFmpeg to build an mp4 beside it, and appends a thumbnail control;
 * AddVideoToUI appends without copying. Both add methods read and then clear bReplaceOldest.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Panel_OLED3.xaml 的互動邏輯
    /// </summary>
    /// 
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// Builds a fresh customize panel on each click, seeded with the current direction, frame
        /// colour, font colour and font type. Clearing the canvas first means only this one
        /// instance is hosted. Close_HWCustomize hides the canvas again.
        /// </summary>
        private void Button_HWCustomize_Click(object sender, RoutedEventArgs e)
        {
            // A new instance is created on every click, so it always starts from the current field
            // values rather than from the edits of an earlier instance.
            UC_Panel_HWCustomize temp = new UC_Panel_HWCustomize();
            temp.SetPara(Panel_DirectionSetting.CurrentDirection, CurrentHWFrameColorR, CurrentHWFrameColorG, CurrentHWFrameColorB, CurrentHWFontColorR, CurrentHWFontColorG, CurrentHWFontColorB, CurrentHWFontType);
            Canvas_HWCustomize.Children.Clear();
            Canvas_HWCustomize.Children.Add(temp);
            temp.Visibility = Visibility.Visible;
            Canvas_HWCustomize.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Always hides the overlay. Only when bOK is true are the current font type and colour
        /// fields written to the registry and the previews refreshed. On cancel nothing is written,
        /// and the Current* fields are left exactly as they are.
        /// </summary>
        public void Close_HWCustomize(bool bOK)
        {
            Canvas_HWCustomize.Visibility = Visibility.Hidden;

            if (bOK == true)
            {
                // save cusotmer colors
                MainData.SetRegKey("LCD", "CurrentHWFontType", CurrentHWFontType, Microsoft.Win32.RegistryValueKind.String);

                // Each channel is stored as its own value, with RegistryValueKind.String, under
                // the "LCD" key.
                MainData.SetRegKey("LCD", "CurrentHWFrameColorR", CurrentHWFrameColorR, Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LCD", "CurrentHWFrameColorG", CurrentHWFrameColorG, Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LCD", "CurrentHWFrameColorB", CurrentHWFrameColorB, Microsoft.Win32.RegistryValueKind.String);

                MainData.SetRegKey("LCD", "CurrentHWFontColorR", CurrentHWFontColorR, Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LCD", "CurrentHWFontColorG", CurrentHWFontColorG, Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LCD", "CurrentHWFontColorB", CurrentHWFontColorB, Microsoft.Win32.RegistryValueKind.String);

                // update preview version - 4
                rdbDefaultHardwareMonitorV4.IsChecked = false;
                // Setting IsChecked to false and then true makes WPF raise Checked again even if
                // the button was already checked. Any Checked handler therefore reruns and redraws
                // with the saved colours.
                rdbDefaultHardwareMonitorV4.IsChecked = true;

                // The index-4 horizontal button is re-raised the same way. Only the design-4
                // buttons are toggled here, whatever CurrentHWDesignIndex holds.
                rdbDefaultHardwareMonitorH4.IsChecked = false;
                rdbDefaultHardwareMonitorH4.IsChecked = true;

                // The explicit byte casts produce the three 0–255 channels that Color.FromRgb
                // takes. The same frame colour fills both the vertical and the horizontal preview
                // rectangle.
                HardwareMonitor_RectV.Fill = new SolidColorBrush(Color.FromRgb((byte)CurrentHWFrameColorR,
                                                                               (byte)CurrentHWFrameColorG,
                                                                               (byte)CurrentHWFrameColorB));
                HardwareMonitor_RectH.Fill = new SolidColorBrush(Color.FromRgb((byte)CurrentHWFrameColorR,
                                                                               (byte)CurrentHWFrameColorG,
                                                                               (byte)CurrentHWFrameColorB));
            }
        }

        /// <summary>
        /// Handles a vertical design button. It clears every preview layer and reads the design
        /// number from the last character of the sender's name. It then re-checks the horizontal
        /// button with the same number, so both orientations show one design.
        /// </summary>
        private void RdbDefaultHardwareMonitorV_Checked(object sender, RoutedEventArgs e)
        {
            // bInitial is false while the partner button is being toggled below. That makes this
            // handler return at once instead of bouncing back and forth between the two handlers.
            if (bInitial == false)
                return;

            LCD_previewH.Source = null;
            LCD_previewV.Source = null;
            
            HardwareMonitor_Rect.Fill = Brushes.Transparent;
            HardwareMonitor_title.Source = null;
            HardwareMonitor_1.Source = null;
            HardwareMonitor_point.Source = null;
            HardwareMonitor_2.Source = null;
            HardwareMonitor_3.Source = null;
            HardwareMonitor_4.Source = null;
            HardwareMonitor_unit.Source = null;

            RadioButton temp = sender as RadioButton;
            // Only the final character is read. For example, "rdbDefaultHardwareMonitorV3" yields
            // "3" and then 3. A name that does not end in a digit makes Convert.ToInt32 throw
            // FormatException, and a sender that is not a RadioButton gives a null temp.
            string tempIndex = temp.Name.Substring(temp.Name.Length - 1);
            CurrentHWDesignIndex = Convert.ToInt32(tempIndex);

            // Clearing the flag before the toggle is required. Without it, the partner's Checked
            // event would run RdbDefaultHardwareMonitorH_Checked, which would toggle this button
            // again.
            bInitial = false;
            // Indices outside 1–4 match no case, so the partner button is left as it is, but the
            // preview layers above are still cleared.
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
            // Restores the guard so later user clicks are handled again.
            bInitial = true;
        }

        /// <summary>
        /// Mirror of the vertical handler. It clears the same layers, derives the index from the
        /// sender's trailing digit, and re-checks the matching vertical button under the same
        /// bInitial guard.
        /// </summary>
        private void RdbDefaultHardwareMonitorH_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
                return;

            LCD_previewH.Source = null;
            LCD_previewV.Source = null;

            HardwareMonitor_Rect.Fill = Brushes.Transparent;
            HardwareMonitor_title.Source = null;
            HardwareMonitor_1.Source = null;
            HardwareMonitor_point.Source = null;
            HardwareMonitor_2.Source = null;
            HardwareMonitor_3.Source = null;
            HardwareMonitor_4.Source = null;
            HardwareMonitor_unit.Source = null;

            RadioButton temp = sender as RadioButton;
            // As in the vertical handler, a single trailing digit is read; a name such as "…H2"
            // gives index 2.
            string tempIndex = temp.Name.Substring(temp.Name.Length - 1);
            CurrentHWDesignIndex = Convert.ToInt32(tempIndex);

            // Suppresses the vertical handler while its button is toggled, so control does not
            // loop back here.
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
        /// Shows the lucky-mode info popup only while the pointer is over the checkbox; MouseLeave
        /// hides it.
        /// </summary>
        private void CkbLuckyMode_MouseEnter(object sender, MouseEventArgs e)
        {
            Popup_Menu_HardwareMonitorLuckyInfo.Visibility = Visibility.Visible;
        }

        private void CkbLuckyMode_MouseLeave(object sender, MouseEventArgs e)
        {
            Popup_Menu_HardwareMonitorLuckyInfo.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Lucky mode on shows the "On" grid and the mask rectangle and hides the "Off" grid. The
        /// Unchecked handler reverses all three.
        /// </summary>
        private void CkbLuckyMode_Checked(object sender, RoutedEventArgs e)
        {
            gridHardwareMonitor_LuckyOn.Visibility = Visibility.Visible;
            gridHardwareMonitor_LuckyOff.Visibility = Visibility.Hidden;
            rectHardwareMonitor_LuckyMask.Visibility = Visibility.Visible;
        }

        private void CkbLuckyMode_Unchecked(object sender, RoutedEventArgs e)
        {
            gridHardwareMonitor_LuckyOn.Visibility = Visibility.Hidden;
            gridHardwareMonitor_LuckyOff.Visibility = Visibility.Visible;
            rectHardwareMonitor_LuckyMask.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Tears down every active preview source and then loads the built-in sample chosen by
        /// CurrentGifIndex. Values 1–4 start GIF animations for both orientations, and 5–6 set
        /// static PNGs. Any other value leaves both previews empty.
        /// </summary>
        public void ShowDefaultImage()
        {
            this.LCD_Video.Visibility = Visibility.Hidden;
            // Stop and then Close release the media, so an earlier user video no longer plays
            // behind the default image.
            this.LCD_Video.Stop();
            this.LCD_Video.Close();

            // The existing parsers are stopped before their canvases are cleared. Both _CGIFParseV
            // and _CGIFParseH must therefore already be non-null when this runs.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = Brushes.Transparent;
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = Brushes.Transparent;

            LCD_previewH.Source = null;
            LCD_previewV.Source = null;

            // Portrait and landscape canvases use the same 282 and 470 dimensions, swapped. These
            // sizes are reset on every call before any new animation is attached.
            Canvas_CGIFParseV.Width = 282;
            Canvas_CGIFParseV.Height = 470;
            Canvas_CGIFParseH.Width = 470;
            Canvas_CGIFParseH.Height = 282;
            // Case 1 loads the "_02" defaultgif files and case 2 the "_01" files. Cases 3 and 4
            // load defaultvideo 01 and 02, and cases 5 and 6 load defaultimg PNGs 01 and 02.
            switch (CurrentGifIndex)
            {
                case 1:
                    LCD_previewV.Source = null;
                    // A new parser is created for each orientation on every call, replacing the
                    // one stopped above. Each is pointed at a pack URI resource in the application
                    // assembly and started.
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultgif_v_02.gif", Canvas_CGIFParseV, false, true,10);
                    _CGIFParseV.Start();

                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultgif_h_02.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 2:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultgif_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();

                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultgif_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 3:

                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultvideo_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();

                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultvideo_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 4:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultvideo_v_02.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();

                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultvideo_h_02.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 5:
                    // Static cases use no parser. The BitmapImage is built straight from the pack
                    // URI and assigned to the Image controls.
                    LCD_previewV.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultimg_v_01.png"));
                    LCD_previewH.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultimg_h_01.png"));
                    break;
                case 6:
                    LCD_previewV.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultimg_v_02.png"));
                    LCD_previewH.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultimg_h_02.png"));
                    break;
            }
        }

        /// <summary>
        /// Performs the same teardown as ShowDefaultImage, then loads a user item chosen by the
        /// FileFormat string, matched exactly and case-sensitively. "AVI" plays FilePath in the
        /// video element whatever direct is. "GIF" animates only the orientation named by direct.
        /// Any other format copies the thumbnail's already decoded Source. A direct value other
        /// than "H" or "V" leaves the GIF and still-image previews blank.
        /// </summary>
        public void ShowUserImage(string direct, int Index, string FileFormat, string FilePath)
        {
            this.LCD_Video.Visibility = Visibility.Hidden;
            this.LCD_Video.Stop();
            this.LCD_Video.Close();

            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = Brushes.Transparent;
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = Brushes.Transparent;

            LCD_previewH.Source = null;
            LCD_previewV.Source = null;

            Canvas_CGIFParseV.Width = 282;
            Canvas_CGIFParseV.Height = 470;
            Canvas_CGIFParseH.Width = 470;
            Canvas_CGIFParseH.Height = 282;
            switch (FileFormat)
            {
                case "AVI":
                    {
                        this.LCD_Video.Visibility = Visibility.Visible;
                        // Closing again before setting Source drops any previously opened media,
                        // so the new Uri is opened from scratch.
                        this.LCD_Video.Close();
                        // new Uri(FilePath) needs an absolute path. A relative path throws
                        // UriFormatException before Play is reached.
                        this.LCD_Video.Source = new Uri(FilePath);
                        this.LCD_Video.Play();
                    }
                    break;
                case "GIF":
                    {
                        if (direct == "H")
                        {
                            _CGIFParseH = new CGIFParse();
                            // The user's GIF goes through SetGIFAnimation_out with FilePath
                            // instead of a pack URI, and without the trailing numeric argument
                            // that the default GIFs pass.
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
                    break;
                default:
                    {
                        if (direct == "H")
                        {
                            // Reuses the Source already loaded by the thumbnail at Index, so the
                            // file is not read again. Index must be within WrapPanelImgH.Children,
                            // or an ArgumentOutOfRangeException is thrown. A child of another type
                            // makes the as cast null.
                            LCD_previewH.Source = ((WrapPanelImgH.Children[Index] as UserControl_ImageVideoH).ImgView.Source);
                        }
                        else if (direct == "V")
                        {
                            LCD_previewV.Source = ((WrapPanelImgV.Children[Index] as UserControl_ImageVideoV).ImgView.Source);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Rewinding to zero and calling Play on MediaEnded makes the preview video loop endlessly.
        /// </summary>
        private void Me_VideoPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            LCD_Video.Position = new TimeSpan(0, 0, 0, 0, 0);
            LCD_Video.Play();
        }

        /// <summary>
        /// Stops and closes whichever MediaElement raised Unloaded, so its media is released when
        /// it leaves the visual tree.
        /// </summary>
        private void Me_VideoPlayer_Unloaded(object sender, RoutedEventArgs e)
        {
            (sender as MediaElement).Stop();
            (sender as MediaElement).Close();
        }

        // image editor actions
        public void CheckImageFiles(string dire)
        {
            // Counts every file directly inside BasePath\LCD\Image{dire}\, subfolders excluded. At
            // ten or more files the alarm panel is shown instead of the add popup. A missing
            // folder makes Directory.GetFiles throw DirectoryNotFoundException.
            if (Directory.GetFiles(BasePath + "\\LCD\\Image" + dire + "\\").Length >= 10)
            {
                // The same Panel_ImageAlarm instance is reused. The canvas is cleared first so it
                // is hosted only once.
                Panel_ImageAlarm.SetPara("Image", dire);
                Canvas_Direction.Children.Clear();
                Canvas_Direction.Children.Add(Panel_ImageAlarm);
                Panel_ImageAlarm.Visibility = Visibility.Visible;
                Canvas_Direction.Visibility = Visibility.Visible;
            }
            else
            {
                // Below the limit, only the add popup is shown; adding happens later through
                // AddImageToUI.
                Popup_Menu_ImageAdd.Visibility = Visibility.Visible;
            }


        }

        /// <summary>
        /// Copies tempfilename into BasePath\LCD\{functionmode}{H|V}\ under a 14-digit local-time
        /// name and starts FFmpeg to turn it into an mp4 in that folder's Video subfolder. It then
        /// clears the orientation's preview and appends a thumbnail control, which it selects.
        /// Directions 1 and 3 use the H folder and panels; any other value uses V.
        /// </summary>
        public void AddImageToUI(string type, string tempfilename, string functionmode)
        {
            // Second resolution only. Two adds within the same second share a name: the copy
            // overwrites the first file and the first file's mp4 is deleted.
            string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
            string path = BasePath + "\\LCD\\" + functionmode;
            string FilePath = "";
            string VideoPath = "";
            int End = 0;
            // The process is started but never waited on. The mp4 may still be being written when
            // this method returns.
            Process ps = new Process();
            ProcessStartInfo cmd = new ProcessStartInfo();
            cmd.WindowStyle = ProcessWindowStyle.Hidden;
            // FFmpegPath is wrapped in quotes so a path containing spaces stays one file name.
            cmd.FileName = @"""" + FFmpegPath + @"""";  //FFmpeg路徑
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 1:
                case 3:
                    path = path + "H\\";
                    // The last four characters are kept as the extension. "pic.png" gives ".png",
                    // but "pic.jpeg" gives "jpeg" with no dot. A name shorter than four characters
                    // throws ArgumentOutOfRangeException.
                    FilePath = path + timestamp + tempfilename.Substring(tempfilename.Length - 4);
                    System.IO.File.Copy(tempfilename, FilePath, true);

                    // Any earlier mp4 with the same stamp is removed before conversion. The -y
                    // flag in the arguments also lets FFmpeg overwrite.
                    VideoPath = path + "Video\\" + timestamp + ".mp4";
                    if (System.IO.File.Exists(VideoPath))
                        System.IO.File.Delete(VideoPath);
                    //將圖片轉換影片
                    switch (type)
                    {
                        case "Image":
                            // For a still image, -loop 1 repeats the single frame and -t 1 cuts
                            // the clip to one second. The frame is scaled to 480x800, audio and
                            // subtitles are dropped (-an -sn), and it is encoded as H.264 baseline
                            // level 3 with one reference frame at a low target bitrate.
                            cmd.Arguments = "-hide_banner -loop 1 -y -i " + @"""" + FilePath + @"""" + " -vf scale=480:800 -an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + @"""" + VideoPath + @"""";
                            break;
                        case "Gif":
                            switch (functionmode)
                            {
                                case "Image":
                                    // For a single-frame GIF, -ignore_loop 0 lets the GIF's own
                                    // loop flag apply, which can repeat without end, so -t 1
                                    // bounds the clip to one second. A multi-frame GIF uses
                                    // -ignore_loop 1 so its frames are read once and no time cap
                                    // is needed.
                                    if (MainData.Panel_OLED3.ImageEditor.bIsFrameOnlyOne.Equals(true))
                                    {
                                        cmd.Arguments = "-hide_banner -ignore_loop 0 -y -i " + @"""" + FilePath + @"""" + " -vf scale=480:800 -an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + @"""" + VideoPath + @"""";
                                    }
                                    else
                                    {
                                        cmd.Arguments = "-hide_banner -ignore_loop 1 -y -i " + @"""" + FilePath + @"""" + " -vf scale=480:800 -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + @"""" + VideoPath + @"""";
                                    }
                                    break;
                                // Banner GIFs use arguments identical to Image GIFs. Only the
                                // destination folder, which comes from functionmode, differs.
                                case "Banner":
                                    if (MainData.Panel_OLED3.ImageEditor.bIsFrameOnlyOne.Equals(true))
                                    {
                                        cmd.Arguments = "-hide_banner -ignore_loop 0 -y -i " + @"""" + FilePath + @"""" + " -vf scale=480:800 -an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + @"""" + VideoPath + @"""";
                                    }
                                    else
                                    {
                                        cmd.Arguments = "-hide_banner -ignore_loop 1 -y -i " + @"""" + FilePath + @"""" + " -vf scale=480:800 -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + @"""" + VideoPath + @"""";
                                    }
                                    break;
                            }
                            break;
                        default:
                            break;
                    }




                    // Arguments stay empty when type or functionmode matches none of the cases
                    // above, yet the process is still started with them.
                    ps.StartInfo = cmd;
                    ps.Start();
                    // The horizontal preview and its GIF parser are cleared before the new entry
                    // is selected, so no stale animation remains.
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
                                    //add images
                                    if (bReplaceOldest == true)
                                    {
                                        End = 7;
                                        Button_ProfileDelete_Click("Image", "H", End, (WrapPanelImgH.Children[End] as UserControl_ImageVideoH).FilePath);
                                    }
                                    // The new control gets the current Count as its index, which
                                    // is the position it takes after Add; with 3 children it gets
                                    // index 3. The format tag is "BMP" for every still image, PNG
                                    // included.
                                    UserControl_ImageVideoH temp = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "BMP", FilePath);
                                    WrapPanelImgH.Children.Add(temp);
                                    (WrapPanelImgH.Children[WrapPanelImgH.Children.Count - 1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                                    break;
                                case "Banner":
                                    //add images
                                    if (bReplaceOldest == true)
                                    {
                                        End = 7;
                                        Button_ProfileDelete_Click("Banner", "H", End, (WrapPanelBannerH.Children[End] as UserControl_ImageVideoH).FilePath);
                                    }
                                    // temp is the variable declared in the preceding case. All
                                    // sections of one switch share a scope, so it is assigned here
                                    // rather than declared again.
                                    temp = new UserControl_ImageVideoH(WrapPanelBannerH.Children.Count, "Banner", false, false, "BMP", FilePath);
                                    WrapPanelBannerH.Children.Add(temp);
                                    (WrapPanelBannerH.Children[WrapPanelBannerH.Children.Count - 1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                                    break;
                            }
                            break;
                        case "Gif":
                            switch (functionmode)
                            {
                                case "Image":
                                    //add images
                                    if (bReplaceOldest == true)
                                    {
                                        End = 7;
                                        Button_ProfileDelete_Click("Image", "H", End, (WrapPanelImgH.Children[End] as UserControl_ImageVideoH).FilePath);
                                    }
                                    // GIF entries get the "GIF" tag, matching the literal that
                                    // ShowUserImage switches on to choose parser playback over a
                                    // still image.
                                    UserControl_ImageVideoH temp = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "GIF", FilePath);
                                    WrapPanelImgH.Children.Add(temp);
                                    (WrapPanelImgH.Children[WrapPanelImgH.Children.Count - 1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                                    break;
                                case "Banner":
                                    //add images
                                    if (bReplaceOldest == true)
                                    {
                                        End = 7;
                                        Button_ProfileDelete_Click("Banner", "H", End, (WrapPanelBannerH.Children[End] as UserControl_ImageVideoH).FilePath);
                                    }
                                    temp = new UserControl_ImageVideoH(WrapPanelBannerH.Children.Count, "Banner", false, false, "GIF", FilePath);
                                    WrapPanelBannerH.Children.Add(temp);
                                    (WrapPanelBannerH.Children[WrapPanelBannerH.Children.Count - 1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    // Every direction other than 1 or 3 lands here, and the file goes into the V
                    // folder.
                    path = path + "V\\";
                    FilePath = path + timestamp + tempfilename.Substring(tempfilename.Length - 4);
                    System.IO.File.Copy(tempfilename, FilePath, true);

                    VideoPath = path + "Video\\" + timestamp + ".mp4";
                    if (System.IO.File.Exists(VideoPath))
                        System.IO.File.Delete(VideoPath);
                    //將圖片轉換影片
                    switch (type)
                    {
                        case "Image":
                            // Same conversion as the horizontal branch, still scaled to 480:800.
                            // The output only goes into the V folder's Video subfolder.
                            cmd.Arguments = "-hide_banner -loop 1 -y -i " + @"""" + FilePath + @"""" + " -vf scale=480:800 -an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + @"""" + VideoPath + @"""";
                            break;
                        case "Gif":
                            switch (functionmode)
                            {
                                case "Image":
                                    // The single-frame check reads
                                    // MainData.Panel_OLED3.ImageEditor.bIsFrameOnlyOne, not a
                                    // field of this instance.
                                    if (MainData.Panel_OLED3.ImageEditor.bIsFrameOnlyOne.Equals(true))
                                    {
                                        cmd.Arguments = "-hide_banner -ignore_loop 0 -y -i " + @"""" + FilePath + @"""" + " -vf scale=480:800 -an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + @"""" + VideoPath + @"""";
                                    }
                                    else
                                    {
                                        cmd.Arguments = "-hide_banner -ignore_loop 1 -y -i " + @"""" + FilePath + @"""" + " -vf scale=480:800 -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + @"""" + VideoPath + @"""";
                                    }
                                    break;
                                case "Banner":
                                    if (MainData.Panel_OLED3.ImageEditor.bIsFrameOnlyOne.Equals(true))
                                    {
                                        cmd.Arguments = "-hide_banner -ignore_loop 0 -y -i " + @"""" + FilePath + @"""" + " -vf scale=480:800 -an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + @"""" + VideoPath + @"""";
                                    }
                                    else
                                    {
                                        cmd.Arguments = "-hide_banner -ignore_loop 1 -y -i " + @"""" + FilePath + @"""" + " -vf scale=480:800 -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + @"""" + VideoPath + @"""";
                                    }
                                    break;
                            }
                            break;
                        default:
                            break;
                    }




                    ps.StartInfo = cmd;
                    ps.Start();
                    // Clears the vertical preview and GIF canvas; the horizontal ones are left
                    // running.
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
                                    //add images
                                    if (bReplaceOldest == true)
                                    {
                                        // Same replacement rule as the horizontal branch: child 7
                                        // of the vertical panel must exist.
                                        End = 7;
                                        Button_ProfileDelete_Click("Image", "V", End, (WrapPanelImgV.Children[End] as UserControl_ImageVideoV).FilePath);
                                    }
                                    // The vertical control is built the same way, with the current
                                    // Count as its index and the "BMP" tag.
                                    UserControl_ImageVideoV temp = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "BMP", FilePath);
                                    WrapPanelImgV.Children.Add(temp);
                                    (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                    break;
                                case "Banner":
                                    //add images
                                    if (bReplaceOldest == true)
                                    {
                                        End = 7;
                                        Button_ProfileDelete_Click("Banner", "V", End, (WrapPanelBannerV.Children[End] as UserControl_ImageVideoV).FilePath);
                                    }
                                    temp = new UserControl_ImageVideoV(WrapPanelBannerV.Children.Count, "Banner", false, false, "BMP", FilePath);
                                    WrapPanelBannerV.Children.Add(temp);
                                    (WrapPanelBannerV.Children[WrapPanelBannerV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                    break;
                            }
                            break;
                        case "Gif":
                            switch (functionmode)
                            {
                                case "Image":
                                    //add images
                                    if (bReplaceOldest == true)
                                    {
                                        End = 7;
                                        Button_ProfileDelete_Click("Image", "V", End, (WrapPanelImgV.Children[End] as UserControl_ImageVideoV).FilePath);
                                    }
                                    // Tagged "GIF" like the horizontal GIF entries.
                                    UserControl_ImageVideoV temp = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "GIF", FilePath);
                                    WrapPanelImgV.Children.Add(temp);
                                    (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                    break;
                                case "Banner":
                                    //add images
                                    if (bReplaceOldest == true)
                                    {
                                        End = 7;
                                        Button_ProfileDelete_Click("Banner", "V", End, (WrapPanelBannerV.Children[End] as UserControl_ImageVideoV).FilePath);
                                    }
                                    temp = new UserControl_ImageVideoV(WrapPanelBannerV.Children.Count, "Banner", false, false, "GIF", FilePath);
                                    WrapPanelBannerV.Children.Add(temp);
                                    (WrapPanelBannerV.Children[WrapPanelBannerV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
            }
            // The flag is cleared after every call, whichever branch ran, so a replacement applies
            // to only one add.
            bReplaceOldest = false;
        }

        /// <summary>
        /// Adds a video entry without copying or converting it: filename is stored as given and
        /// tagged "AVI". Video entries go into the Image panels, never the Banner ones. Only type
        /// "Video" adds anything, but bReplaceOldest is cleared either way.
        /// </summary>
        public void AddVideoToUI(string type, string filename)
        {
            int End = 0;
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 1:
                case 3:
                    switch (type)
                    {
                        case "Video":
                            // The horizontal GIF preview is stopped and cleared before the new
                            // entry is selected.
                            _CGIFParseH.Stop();
                            Canvas_CGIFParseH.Children.Clear();
                            Canvas_CGIFParseH.Background = Brushes.Transparent;
                            //add dynamic pictures
                            if (bReplaceOldest == true)
                            {
                                End = 7;
                                // As in AddImageToUI, child 7 is deleted first when bReplaceOldest
                                // is set, so at least eight horizontal entries must exist.
                                Button_ProfileDelete_Click("Image", "H", End, (WrapPanelImgH.Children[End] as UserControl_ImageVideoH).FilePath);
                            }
                            // The index is the current child count, so the new entry sits at the
                            // position it will occupy after Add.
                            UserControl_ImageVideoH temp = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "AVI", filename);
                            WrapPanelImgH.Children.Add(temp);
                            (WrapPanelImgH.Children[WrapPanelImgH.Children.Count - 1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                            break;
                    }
                    break;
                default:
                    switch (type)
                    {
                        case "Video":
                            // Every direction other than 1 or 3 uses the vertical parser, canvas
                            // and panel.
                            _CGIFParseV.Stop();
                            Canvas_CGIFParseV.Children.Clear();
                            Canvas_CGIFParseV.Background = Brushes.Transparent;
                            //add dynamic pictures
                            if (bReplaceOldest == true)
                            {
                                End = 7;
                                // The same replacement rule applies to the vertical Image panel.
                                Button_ProfileDelete_Click("Image", "V", End, (WrapPanelImgV.Children[End] as UserControl_ImageVideoV).FilePath);
                            }
                            // The vertical entry is built the same way, with the current Count as
                            // its index and the "AVI" tag.
                            UserControl_ImageVideoV temp = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "AVI", filename);
                            WrapPanelImgV.Children.Add(temp);
                            (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                            break;
                    }
                    break;
            }
            // Cleared after every call, matching AddImageToUI.
            bReplaceOldest = false;
        }
    }
}
