using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Windows.Media.Editing;
using Windows.Storage;

namespace UC_DYNAMIC_DASHBOARD
{
    public partial class UC_Panel_OLED3 : UserControl
    {
        private void ckbHWM_MultiPage_Checked(object sender, RoutedEventArgs e)
        {
            // Deferred through the Dispatcher so the count is taken after the current check event
            // has finished.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Multi-page mode and the status view are exclusive, so the status option is
                // cleared and hidden.
                ckbHWM_HMStatus.IsChecked = false;
                ckbHWM_HMStatus.Visibility = Visibility.Collapsed;

                int HMCount = HMlist_GetCount();

                // Multi-page needs at least 2 readings. Below that, the warning shows and Apply is
                // disabled. Above 6, the carousel time setting appears.
                if (HMCount < 2)
                {
                    Panel_CarouselTime.Visibility = Visibility.Collapsed;
                    LCD_HardwareMonitor_MultiWarning.Visibility = Visibility.Visible;
                    Button_LCDApply.IsEnabled = false;
                }
                else
                {
                    LCD_HardwareMonitor_MultiWarning.Visibility = Visibility.Collapsed;
                    Button_LCDApply.IsEnabled = true;

                    if (HMCount > 6)
                    {
                        Panel_CarouselTime.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Panel_CarouselTime.Visibility = Visibility.Collapsed;
                    }
                }
            }));
        }

        /// <summary>
        /// 檢查多重顯示項目數量
        /// </summary>
        private void CheckMultiInfoWarning()
        {
            if (ckbHWM_MultiPage.IsChecked == true)
            {
                int HMCount = HMlist_GetCount();

                if (HMCount < 2)
                {
                    Panel_CarouselTime.Visibility = Visibility.Collapsed;
                    LCD_HardwareMonitor_MultiWarning.Visibility = Visibility.Visible;
                    Button_LCDApply.IsEnabled = false;
                }
                else
                {
                    if (HMCount > 6)
                    {
                        Panel_CarouselTime.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Panel_CarouselTime.Visibility = Visibility.Collapsed;
                    }
                    LCD_HardwareMonitor_MultiWarning.Visibility = Visibility.Collapsed;
                    Button_LCDApply.IsEnabled = true;
                }
            }
            else
            {
                Panel_CarouselTime.Visibility = Visibility.Collapsed;
                LCD_HardwareMonitor_MultiWarning.Visibility = Visibility.Collapsed;
                Button_LCDApply.IsEnabled = true;
            }
        }

        private void CkbSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            ckbTemperature_CPU_CORE.IsChecked = true;
            ckbTemperature_System.IsChecked = true;
            ckbTemperature_MOS.IsChecked = true;
            // Intel boards expose socket and PCH temperatures. Others expose chip A and B instead,
            // so only the matching pair is touched.
            if (bIsIntel)
            {
                ckbTemperature_CPU_Socket.IsChecked = true;
                ckbTemperature_PCH.IsChecked = true;
            }
            else
            {
                ckbTemperature_ChipA.IsChecked = true;
                ckbTemperature_ChipB.IsChecked = true;
            }
            ckbTemperature_TSEN1.IsChecked = true;
            ckbTemperature_TSEN2.IsChecked = true;
            ckbFanSpeed_CPU.IsChecked = true;
            ckbFanSpeed_PUMP1.IsChecked = true;
            ckbFanSpeed_PUMP2.IsChecked = true;
            ckbFanSpeed_System1.IsChecked = true;
            ckbFanSpeed_System2.IsChecked = true;
            ckbFanSpeed_System3.IsChecked = true;
            ckbFanSpeed_System4.IsChecked = true;
            ckbFanSpeed_System5.IsChecked = true;
            ckbFanSpeed_System6.IsChecked = true;
            ckbFanSpeed_System7.IsChecked = true;
            ckbFanSpeed_JAF.IsChecked = true;
            ckbFanSpeed_WFLOW.IsChecked = true;
            ckbVoltage_CPU.IsChecked = true;
            ckbPerformance_CPU.IsChecked = true;
            ckbPerformance_GPU.IsChecked = true;
            ckbPerformance_RAM.IsChecked = true;
            ckbPerformance_FPS.IsChecked = true;
            // Status boxes are changed only when multi-page is off, because multi-page mode hides
            // them.
            if (ckbHWM_MultiPage.IsChecked == false)
            {
                ckbHMStatus_CPU.IsChecked = true;
                ckbHMStatus_DDR.IsChecked = true;
                ckbHMStatus_GPU.IsChecked = true;
            }
            // Re-evaluated after bulk changes, since the selection count may have crossed the 2 or
            // 6 limit.
            CheckMultiInfoWarning();
        }

        private void CkbSelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            ckbTemperature_CPU_CORE.IsChecked = false;
            ckbTemperature_System.IsChecked = false;
            ckbTemperature_MOS.IsChecked = false;
            if (bIsIntel)
            {
                ckbTemperature_CPU_Socket.IsChecked = false;
                ckbTemperature_PCH.IsChecked = false;
            }
            else
            {
                ckbTemperature_ChipA.IsChecked = false;
                ckbTemperature_ChipB.IsChecked = false;
            }
            ckbTemperature_TSEN1.IsChecked = false;
            ckbTemperature_TSEN2.IsChecked = false;
            ckbFanSpeed_CPU.IsChecked = false;
            ckbFanSpeed_PUMP1.IsChecked = false;
            ckbFanSpeed_PUMP2.IsChecked = false;
            ckbFanSpeed_System1.IsChecked = false;
            ckbFanSpeed_System2.IsChecked = false;
            ckbFanSpeed_System3.IsChecked = false;
            ckbFanSpeed_System4.IsChecked = false;
            ckbFanSpeed_System5.IsChecked = false;
            ckbFanSpeed_System6.IsChecked = false;
            ckbFanSpeed_System7.IsChecked = false;
            ckbFanSpeed_JAF.IsChecked = false;
            ckbFanSpeed_WFLOW.IsChecked = false;
            ckbVoltage_CPU.IsChecked = false;
            ckbVoltage_DDR.IsChecked = false;
            ckbPerformance_CPU.IsChecked = false;
            ckbPerformance_GPU.IsChecked = false;
            ckbPerformance_RAM.IsChecked = false;
            ckbPerformance_FPS.IsChecked = false;
            if (ckbHWM_MultiPage.IsChecked == false)
            {
                ckbHMStatus_CPU.IsChecked = false;
                ckbHMStatus_DDR.IsChecked = false;
                ckbHMStatus_GPU.IsChecked = false;
            }
            CheckMultiInfoWarning();
        }

        public void ShowDefaultImage()
        {
            // Stops and releases any video and GIF playback before showing the next source, so
            // only one preview is active at a time.
            LCD_Video.Visibility = Visibility.Collapsed;
            LCD_Video.Stop();
            LCD_Video.Close();
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = Brushes.Transparent;
            LCD_previewV.Source = null;
            // Built-in previews use a 230×495 canvas. User files use 225×470.
            Canvas_CGIFParseV.Width = 230;
            Canvas_CGIFParseV.Height = 495;

            // Indexes 1–4 are animated GIFs and 5–6 are still PNGs. Any other value leaves the
            // preview empty.
            switch (CurrentGifIndex)
            {
                case 1:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Gif\Image", "video_1.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    break;
                case 2:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Gif\Image", "video_2.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    break;
                case 3:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Gif\Image", "gif_1.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    break;
                case 4:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Gif\Image", "gif_2.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    break;
                case 5:
                    UpdateImageSource(LCD_previewV, Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Gif\Image", "Image_1.png"));
                    break;
                case 6:
                    UpdateImageSource(LCD_previewV, Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\DYNAMIC DASHBOARD\Gif\Image", "Image_2.png"));
                    break;
            }
        }

        public void ShowUserImage(string direct, int Index, string FileFormat, string FilePath)
        {
            LCD_Video.Visibility = Visibility.Collapsed;
            LCD_Video.Stop();
            LCD_Video.Close();
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = Brushes.Transparent;
            LCD_previewV.Source = null;
            Canvas_CGIFParseV.Width = 225;
            Canvas_CGIFParseV.Height = 470;

            // Format strings are upper case. Anything that is not AVI, MP4 or GIF is treated as a
            // still image.
            switch (FileFormat)
            {
                case "AVI":
                case "MP4":
                    LCD_Video.Visibility = Visibility.Visible;
                    LCD_Video.Close();
                    LCD_Video.Source = new Uri(FilePath);
                    // Kept so the player can reopen the file after being unloaded and loaded
                    // again.
                    CurVideoFilePath = FilePath;
                    LCD_Video.Play();
                    break;
                case "GIF":
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation_out(FilePath, Canvas_CGIFParseV, false, true);
                    _CGIFParseV.Start();
                    break;
                default:
                    // Reuses the thumbnail's already-loaded image, so Index must be a valid
                    // position in WrapPanelImgV.
                    LCD_previewV.Source = (WrapPanelImgV.Children[Index] as UserControl_ImageVideoV).ImgView.Source;
                    break;
            }
        }

        private void Me_VideoPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Rewinds to zero and plays again, so the preview loops.
            LCD_Video.Position = new System.TimeSpan(0, 0, 0, 0, 0);
            LCD_Video.Play();
        }

        private void Me_VideoPlayer_Unloaded(object sender, RoutedEventArgs e)
        {
            (sender as MediaElement).Stop();
            (sender as MediaElement).Close();
        }

        private void Me_VideoPlayer_loaded(object sender, RoutedEventArgs e)
        {
            // Unloaded closes the media, so the source is set again on load. An empty path means
            // nothing to resume.
            if (CurVideoFilePath != "")
            {
                (sender as MediaElement).Source = new Uri(CurVideoFilePath);
                (sender as MediaElement).Play();
            }
        }

        /// <summary>
        /// 檢查影像檔案數量是否超過
        /// </summary>
        public void CheckImageFiles(string dire)
        {
            // A direction folder holds at most 10 images. At 10 or more, the alarm panel replaces
            // the add menu.
            if (Directory.GetFiles(BasePath + "\\LCD\\Image" + dire + "\\").Length >= 10)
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
        /// Copies a user image or GIF into the LCD folder, starts its conversion to an .mp4 clip,
        /// and appends a selected entry to the Image or Banner list. The type must be "Image" or
        /// "Gif" and the mode "Image" or "Banner". For other values the copy still happens, but no
        /// encoder arguments or list entry are produced.
        /// </summary>
        public void AddImageToUI(string type, string tempfilename, string functionmode)
        {
            // Second-resolution timestamp. A second add within the same second overwrites the
            // earlier copy, because File.Copy is told to overwrite.
            string filename = DateTime.Now.ToString("yyyyMMddHHmmss");
            string Path_GIF = BasePath + @"\LCD\" + functionmode;
            string destFile = "";
            string videofile = "";
            int index = 0;

            var process = new Process();
            var processStartInfo = new ProcessStartInfo();
            processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            processStartInfo.FileName = "\"" + FFmpegPath + "\"";

            // The extension is taken as the last four characters of the source name, so
            // "photo.png" keeps ".png".
            destFile = Path_GIF + "V\\" + filename + tempfilename.Substring(tempfilename.Length - 4);
            File.Copy(tempfilename, destFile, true);

            // The encoder writes a matching .mp4 under the Video subfolder. Any stale file with
            // that name is removed first.
            videofile = Path_GIF + "V\\Video\\" + filename + ".mp4";
            if (File.Exists(videofile))
            {
                File.Delete(videofile);
            }

            switch (type)
            {
                case "Image":
                    // -loop 1 with -t 1 turns a still image into a one-second clip. The output is
                    // scaled to the 400×864 screen and encoded as H.264 baseline level 3 with one
                    // reference frame and no audio or subtitles.
                    processStartInfo.Arguments = "-hide_banner -loop 1 -y -i " + "\"" + destFile + "\"" + " -vf scale=400:864 -an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + videofile + "\"";
                    break;
                case "Gif":
                    switch (functionmode)
                    {                        
                        case "Image":
                            // A single-frame GIF is read with -ignore_loop 0, which follows the
                            // GIF's own loop setting, so -t 1 is needed to bound it to one second.
                            // A multi-frame GIF uses -ignore_loop 1 so it plays once and the
                            // encode ends with the last frame.
                            if (MainData.Panel_OLED3.ImageEditor.bIsFrameOnlyOne.Equals(true))
                            {
                                processStartInfo.Arguments = "-hide_banner -ignore_loop 0 -y -i " + "\"" + destFile + "\"" + " -vf scale=400:864 -an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + videofile + "\"";
                            }
                            else
                            {
                                processStartInfo.Arguments = "-hide_banner -ignore_loop 1 -y -i " + "\"" + destFile + "\"" + " -vf scale=400:864 -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + videofile + "\"";
                            }                                                                  
                            break;

                        case "Banner":
                            if (MainData.Panel_OLED3.ImageEditor.bIsFrameOnlyOne.Equals(true))
                            {
                                processStartInfo.Arguments = "-hide_banner -ignore_loop 0 -y -i " + "\"" + destFile + "\"" + " -vf scale=400:864 -an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + videofile + "\"";
                            }
                            else
                            {
                                processStartInfo.Arguments = "-hide_banner -ignore_loop 1 -y -i " + "\"" + destFile + "\"" + " -vf scale=400:864 -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + videofile + "\"";
                            }
                            break;
                    }

                    break;
            }

            process.StartInfo = processStartInfo;
            // The encoder is started but not waited on. The list entry added below points at the
            // copied source file, not at the .mp4.
            process.Start();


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
                            // When replacing, the entry at position 7 is deleted before the new
                            // one is appended. The flag is cleared at the end of the method, so it
                            // applies to one add only.
                            if (bReplaceOldest)
                            {
                                index = 7;
                                Button_ProfileDelete_Click("Image", "V", index, (WrapPanelImgV.Children[index] as UserControl_ImageVideoV).FilePath);
                            }
                            // The new control's index is the child count before Add, so it equals
                            // its own position in the panel.
                            UserControl_ImageVideoV ImgControl = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "BMP", destFile);
                            WrapPanelImgV.Children.Add(ImgControl);
                            (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                            break;
                              
                        case "Banner":
                            if (bReplaceOldest)
                            {
                                index = 7;
                                Button_ProfileDelete_Click("Banner", "V", index, (WrapPanelBannerV.Children[index] as UserControl_ImageVideoV).FilePath);
                            }
                            ImgControl = new UserControl_ImageVideoV(WrapPanelBannerV.Children.Count, "Banner", false, false, "BMP", destFile);
                            WrapPanelBannerV.Children.Add(ImgControl);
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
                                index = 7;
                                Button_ProfileDelete_Click("Image", "V", index, (WrapPanelImgV.Children[index] as UserControl_ImageVideoV).FilePath);
                            }
                            UserControl_ImageVideoV ImgControl = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "GIF", destFile);
                            WrapPanelImgV.Children.Add(ImgControl);
                            (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                            break;

                        case "Banner":
                            if (bReplaceOldest)
                            {
                                index = 7;
                                Button_ProfileDelete_Click("Banner", "V", index, (WrapPanelBannerV.Children[index] as UserControl_ImageVideoV).FilePath);
                            }
                            ImgControl = new UserControl_ImageVideoV(WrapPanelBannerV.Children.Count, "Banner", false, false, "GIF", destFile);
                            WrapPanelBannerV.Children.Add(ImgControl);
                            (WrapPanelBannerV.Children[WrapPanelBannerV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                            break;
                    }
                    break;
            }

            bReplaceOldest = false;
        }
        // Another version of the video-add job (ffmpeg and a loading window, frmVideoLoading /
        // UC_VideoLoading / Win_ImageEditor, which exist nowhere; it also calls MediaClip members
        // WinRT lacks). The built version is the panel's UC_Panel_VideoEditor_v2 (VideoEditor).
#if FFMPEG_VIDEO_LOADING
        /// <summary>
        /// Builds a cover PNG from the source's first image, chooses a scale and rotation for it,
        /// and starts ffmpeg to overlay it on the goal video in the temp folder. Any exception ends
        /// the method silently.
        /// </summary>
        public async void OpenVideoEditor(StorageFile source, bool bBigger20M)
        {
            try
            {
                LCD_Video.Close();
                // Releases the preview player's media before a new source is opened and converted.
                GC.Collect();

                string fileName = source.Name;
                float filesize = 0;
                // Bytes to megabytes: 1048576 = 1024×1024, so 31457280 bytes becomes 30.0.
                filesize = (float)(await source.GetBasicPropertiesAsync()).Size / 1048576;
                MediaClip clip = await MediaClip.CreateFromFileAsync(source);
                uint frameRate = (uint)clip.OriginalFrameRate;
                float mediaSeconds = (float)clip.OriginalDuration.Value.TotalSeconds;
                String GpsInfo = "";
                System.Drawing.Image picture = System.Drawing.Image.FromFile(source.Path);
                System.Drawing.Imaging.PropertyItem[] propItems = picture.PropertyItems;
                frmVideoLoading FormLoading = new frmVideoLoading();
                List<Task> ListThreadTask = new List<Task>();
                // Temp names are timestamps to the second. Two conversions started within the same
                // second write to the same names.
                String filename = DateTime.Now.ToString("yyyyMMddHHmmss");
                String DirPath = BasePath + @"\LCD\";
                int orientation = -1;
                int DegreeRotation = 0;
                double AutoRatio = 0;
                double TrimmerLength = 0;
                float TrimmerOffsetPercent;
                double TrimmerOffset = 0;
                float CoverWidth = 0;
                float CoverHeight = 0;
                int VideoWidth = 400;
                int VideoHeight = 864;
                Process process = new Process();
                ProcessStartInfo processStartInfo = new ProcessStartInfo("\"" + FFmpegPath + "\"") { WindowStyle = ProcessWindowStyle.Hidden, FileName = "\"" + FFmpegPath + "\"" };

                //--- Clear video temp files. ---
                if (Directory.Exists(DirPath + "VideoTempV"))
                {
                    // Removes leftover .mp4 and .png files from earlier conversions before new
                    // ones with a fresh timestamp are written.
                    DirectoryInfo BaseDir = new DirectoryInfo(DirPath + "VideoTempV");
                    foreach (FileInfo NextFile in BaseDir.GetFiles())
                    {
                        if (NextFile.Extension == ".mp4")
                        {
                            NextFile.Delete();
                        }
                    }
                    foreach (FileInfo NextFile in BaseDir.GetFiles())
                    {
                        if (NextFile.Extension == ".png")
                        {
                            NextFile.Delete();
                        }
                    }
                }

                foreach (System.Drawing.Imaging.PropertyItem propItem in propItems)
                {
                    // 0x0112 is the EXIF Orientation tag. Only the first byte of its value is
                    // read, and the loop stops at the first match. If the tag is absent,
                    // orientation stays -1 and the switch below changes nothing.
                    if (propItem.Id == 0x0112)
                    {
                        orientation = (int)propItem.Value[0];
                        break;
                    }
                }

                // Orientations 2, 3, 4, 5 and 7 are baked into the bitmap with RotateFlip, and
                // DegreeRotation stays 0. Orientations 6 and 8 leave the pixels as they are and
                // only record 90 or 270 degrees, which are passed to the loading panel.
                // Orientation 1 and unknown values need no change.
                switch (orientation)
                {
                    case 1:
                        break;
                    case 2:
                        // horizontal flip
                        picture.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);
                        DegreeRotation = 0;
                        break;
                    case 3:
                        // right-bottom
                        picture.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
                        DegreeRotation = 0;
                        break;
                    case 4:
                        // vertical flip
                        picture.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipY);
                        DegreeRotation = 0;
                        break;
                    case 5:
                        // vertical flip + 90 rotate right
                        picture.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipX);
                        DegreeRotation = 0;
                        break;
                    case 6:
                        // top-right side
                        DegreeRotation = 90;
                        break;
                    case 7:
                        // horizontal flip + 90 rotate right
                        picture.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipX);
                        DegreeRotation = 0;
                        break;
                    case 8:
                        // left-bottom
                        DegreeRotation = 270;
                        break;
                }

                // Picks a scale factor from the picture size. The first two branches shrink large
                // sources toward a 1088 by 1888 box: a 4000×3000 picture has width over 1088 and
                // height over 1888, and width is at least height, so AutoRatio = 1088/4000 =
                // 0.272.
                if (picture.Width > 1088 && picture.Height > 1888)
                {
                    if (picture.Width >= picture.Height)
                    {
                        AutoRatio = 1088 / (double)picture.Width;
                    }
                    else
                    {
                        AutoRatio = 1888 / (double)picture.Height;
                    }
                }
                else if (picture.Width > 1888 && picture.Height > 1088)
                {
                    if (picture.Width >= picture.Height)
                    {
                        AutoRatio = 1888 / (double)picture.Width;
                    }
                    else
                    {
                        AutoRatio = 1088 / (double)picture.Height;
                    }
                }
                else if (picture.Height < 1080 || (picture.Height == 1920 && picture.Height > picture.Width))
                {
                    if (picture.Width / (double)picture.Height >= 400 / 864.0)
                    {
                        //Width larger
                        AutoRatio = 864 / (double)picture.Height;
                    }
                    else
                    {
                        AutoRatio = 400 / (double)picture.Width;
                    }
                }
                else if (picture.Width < 1080 || (picture.Width == 1920 && picture.Width > picture.Height))
                {
                    if (picture.Width / (double)picture.Height >= 400 / 864.0)
                    {
                        //Width larger 
                        AutoRatio = 400 / (double)picture.Width;
                    }
                    else
                    {
                        AutoRatio = 864 / (double)picture.Height;

                    }
                }
                else
                {
                    if (picture.Width >= picture.Height)
                    {
                        AutoRatio = 400 / (double)picture.Width;

                    }
                    else
                    {
                        AutoRatio = 400 / (double)picture.Width;
                    }
                }

                // These capture the size after any RotateFlip above, so a 5 or 7 orientation
                // reports width and height swapped relative to the file.
                UInt32 SourceWidth = (UInt32)picture.Width;
                UInt32 SourceHeight = (UInt32)picture.Height;

                if (picture.PropertyIdList.Contains(0x8825)) // 34853 GpsInfoTag有寫入資料才使用
                {
                    if (DegreeRotation == 0)
                    {
                        picture.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipNone);

                        // Cover size is the scaled picture, truncated to whole pixels. With
                        // 640×480 at 1.8 this gives 1152 by 864.
                        CoverWidth = (int)(picture.Width * AutoRatio);
                        CoverHeight = (int)(picture.Height * AutoRatio);

                        // Whole seconds only. A 12.9 s clip gives a TrimmerLength of 12.
                        TrimmerLength = (int)(clip.OriginalDuration.Value.TotalSeconds);
                        // 34853 is the same tag as the 0x8825 tested above. The offset fraction is
                        // byte 5 divided by byte 6 of its value, and is then multiplied by the
                        // whole-second clip length.
                        TrimmerOffsetPercent = (float)picture.PropertyItems.First(x => x.Id == 34853).Value[6];
                        TrimmerOffsetPercent = (float)(picture.PropertyItems.First(x => x.Id == 34853).Value[5] / TrimmerOffsetPercent);
                        TrimmerOffset = TrimmerOffsetPercent * TrimmerLength;

                        picture.Save(DirPath + @"VideoTempV\" + filename + ".png", System.Drawing.Imaging.ImageFormat.Png);
                        GpsInfo = "-metadata comment=\"Latitude1=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[0].ToString() + ",Latitude2=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[4].ToString() +
                            ",Latitude3=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[8].ToString() + ",Latitude4=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[12].ToString() + ",Latitude5=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[16].ToString() + ",Latitude6=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[20].ToString() +
                            ",Latitude7=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[24].ToString() + ",Latitude8=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[28].ToString() + ",Latitude9=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[32].ToString() + ",Latitude10=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[36].ToString() +
                            ",Latitude11=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[40].ToString() + ",Latitude12=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[44].ToString() + ",Latitude13=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[48].ToString() + ",Latitude14=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[52].ToString() +
                            ",Latitude15=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[56].ToString() + ",Latitude16=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[60].ToString() + ",Latitude17=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[64].ToString() + ",Latitude18=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[68].ToString() +
                            ",Latitude19=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[72].ToString() + ",Latitude20=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[76].ToString() + ",Longitude1=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[0].ToString() + ",Longitude2=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[4].ToString() +
                            ",Longitude3=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[8].ToString() + ",Longitude4=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[12].ToString() + ",Longitude5=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[16].ToString() + ",Longitude6=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[20].ToString() +
                            ",Longitude7=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[24].ToString() + ",Longitude8=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[28].ToString() + ",Longitude9=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[32].ToString() + ",Longitude10=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[36].ToString() +
                            ",Longitude11=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[40].ToString() + ",Longitude12=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[44].ToString() + ",Longitude13=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[48].ToString() + ",Longitude14=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[52].ToString() +
                            ",Longitude15=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[56].ToString() + ",Longitude16=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[60].ToString() + ",Longitude17=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[64].ToString() + ",Longitude18=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[68].ToString() +
                            ",Longitude19=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[72].ToString() + ",Longitude20=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[76].ToString() + ",Time1=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[2].Value[0].ToString() +
                            ",Time2=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[2].Value[4].ToString() + ",Time3=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[2].Value[8].ToString() + ",Duration=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[4].Value[0] + ",Duration=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[78] + "\"" +
                            " -metadata title=\"" + GpsInfo + "\"";
                        picture.Dispose();

                        // Input 0 is the saved PNG, looped for 2 seconds. Input 1 is the first
                        // file in the goal folder whose path matches "mp4". The video is cropped
                        // to a height of 400×1920/1080 ≈ 711 (ffmpeg evaluates the division as a
                        // real number), scaled to 400×864, and then has the PNG overlaid on top of
                        // it.
                        processStartInfo.Arguments = "-hide_banner -y -loop 1 -t 2 -i " +
                        "\"" + DirPath + @"VideoTempV\" + filename + ".png" + "\"" +
                        " -i " + "\"" + DirPath + "OLED_Goal" + "\\" + (new DirectoryInfo(DirPath + "OLED_GOAL")).GetFiles().Where(x => System.Text.RegularExpressions.Regex.IsMatch(x.FullName, ".mp4")).FirstOrDefault().ToString() + "\" " +
                        "-filter_complex \"[1:v]crop=iw:400*(1920/1080),scale=400:864,setsar=1/1[v0];[v0][0:v]overlay\" -an -sn -c:v libx264 " + GpsInfo + " -pix_fmt yuvj420p \"" + DirPath + "VideoTempV\\" + filename + ".mp4\"";
                    }
                    else
                    {
                        picture.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipNone);
                        float TempWidth = VideoWidth;
                        // With a 90 or 270 degree rotation the displayed frame is turned, so width
                        // and height trade places in the cover size.
                        CoverWidth = (int)(picture.Height * AutoRatio);
                        CoverHeight = (int)(picture.Width * AutoRatio);

                        TrimmerLength = (int)(clip.OriginalDuration.Value.TotalSeconds);
                        TrimmerOffsetPercent = (float)picture.PropertyItems.First(x => x.Id == 34853).Value[6];
                        TrimmerOffsetPercent = (float)(picture.PropertyItems.First(x => x.Id == 34853).Value[5] / TrimmerOffsetPercent);
                        TrimmerOffset = TrimmerOffsetPercent * TrimmerLength;

                        picture.Save(DirPath + @"VideoTempV\" + filename + ".png", System.Drawing.Imaging.ImageFormat.Png);
                        GpsInfo = "-metadata comment=\"Latitude1=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[0].ToString() + ",Latitude2=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[4].ToString() +
                            ",Latitude3=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[8].ToString() + ",Latitude4=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[12].ToString() + ",Latitude5=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[16].ToString() + ",Latitude6=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[20].ToString() +
                            ",Latitude7=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[24].ToString() + ",Latitude8=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[28].ToString() + ",Latitude9=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[32].ToString() + ",Latitude10=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[36].ToString() +
                            ",Latitude11=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[40].ToString() + ",Latitude12=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[44].ToString() + ",Latitude13=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[48].ToString() + ",Latitude14=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[52].ToString() +
                            ",Latitude15=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[56].ToString() + ",Latitude16=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[60].ToString() + ",Latitude17=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[64].ToString() + ",Latitude18=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[68].ToString() +
                            ",Latitude19=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[72].ToString() + ",Latitude20=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[76].ToString() + ",Longitude1=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[0].ToString() + ",Longitude2=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[4].ToString() +
                            ",Longitude3=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[8].ToString() + ",Longitude4=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[12].ToString() + ",Longitude5=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[16].ToString() + ",Longitude6=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[20].ToString() +
                            ",Longitude7=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[24].ToString() + ",Longitude8=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[28].ToString() + ",Longitude9=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[32].ToString() + ",Longitude10=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[36].ToString() +
                            ",Longitude11=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[40].ToString() + ",Longitude12=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[44].ToString() + ",Longitude13=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[48].ToString() + ",Longitude14=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[52].ToString() +
                            ",Longitude15=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[56].ToString() + ",Longitude16=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[60].ToString() + ",Longitude17=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[64].ToString() + ",Longitude18=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[68].ToString() +
                            ",Longitude19=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[72].ToString() + ",Longitude20=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[3].Value[76].ToString() + ",Time1=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[2].Value[0].ToString() +
                            ",Time2=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[2].Value[4].ToString() + ",Time3=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[2].Value[8].ToString() + ",Duration=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[4].Value[0] + ",Duration=" + ((System.Drawing.Imaging.PropertyItem[])picture.PropertyItems)[1].Value[78] + "\"" +
                          " -metadata title=\"" + ((System.Drawing.Imaging.PropertyItem[])propItems)[4].Value[0] + "\"";
                        picture.Dispose();

                        processStartInfo.Arguments = "-hide_banner -y -loop 1 -t 2 -i " +
                        "\"" + DirPath + @"VideoTempV\" + filename + ".png" + "\"" +
                        " -i " + "\"" + DirPath + "OLED_Goal" + "\\" + (new DirectoryInfo(DirPath + "OLED_GOAL")).GetFiles().Where(x => System.Text.RegularExpressions.Regex.IsMatch(x.FullName, ".mp4")).FirstOrDefault().ToString() + "\" " +
                         "-filter_complex \"[1:v]crop=iw:"+ TempWidth + "*(1920/1080),scale=400:864,setsar=1/1[v0];[v0][0:v]overlay\" -an -sn -c:v libx264 " + GpsInfo + " -pix_fmt yuvj420p \"" + DirPath + "VideoTempV\\" + filename + ".mp4\"";
                    }
                }
                else
                {
                    //----- 不存在 >>
                    CoverWidth = (int)(picture.Width * AutoRatio);
                    CoverHeight = (int)(picture.Height * AutoRatio);

                    TrimmerLength = (int)(clip.OriginalDuration.Value.TotalSeconds);
                    TrimmerOffsetPercent = 0;
                    TrimmerOffset = TrimmerOffsetPercent * TrimmerLength;

                    picture.Save(DirPath + @"VideoTempV\" + filename + ".png", System.Drawing.Imaging.ImageFormat.Png);
                    picture.Dispose();

                    processStartInfo.Arguments = "-hide_banner -y -loop 1 -t 2 -i " +
                        "\"" + DirPath + @"VideoTempV\" + filename + ".png" + "\"" +
                        " -i " + "\"" + DirPath + "OLED_Goal" + "\\" + (new DirectoryInfo(DirPath + "OLED_GOAL")).GetFiles().Where(x => System.Text.RegularExpressions.Regex.IsMatch(x.FullName, ".mp4")).FirstOrDefault().ToString() + "\" " +
                        "-filter_complex \"[1:v]crop=iw:400*(1920/1080),scale=400:864,setsar=1/1[v0];[v0][0:v]overlay\" -an -sn -c:v libx264 -pix_fmt yuvj420p \"" + DirPath + "VideoTempV\\" + filename + ".mp4\"";
                }

                process.StartInfo = processStartInfo;
                process.Start();

                // Sources under 20 MB go through the interactive loading window, which receives
                // every layout value computed above. Larger ones skip it, and the result is added
                // to the list once the encoder exits.
                if ((!bBigger20M))
                {
                    FormLoading.Show();
                    UC_VideoLoading PanelLoading = FormLoading.PanelFormLoading.Children[0] as UC_VideoLoading;
                    PanelLoading.ckbCompare.IsChecked = true;
                    PanelLoading.ProBar_Conversion.Maximum = mediaSeconds;
                    PanelLoading.ImgCover.Source = new BitmapImage(new Uri(DirPath + @"VideoTempV\" + filename + ".png"));
                    PanelLoading.DegreeRotation = DegreeRotation;
                    PanelLoading.Width = VideoWidth;
                    PanelLoading.Height = VideoHeight;
                    PanelLoading.AutoRatio = AutoRatio;
                    PanelLoading.CoverWidth = CoverWidth;
                    PanelLoading.CoverHeight = CoverHeight;
                    PanelLoading.TrimmerLength = TrimmerLength;
                    PanelLoading.TrimmerOffset = TrimmerOffset;

                    PanelLoading.SourceWidth = SourceWidth;
                    PanelLoading.SourceHeight = SourceHeight;
                    PanelLoading.CountDownTimer();

                    RotateTransform RT = new RotateTransform();
                    RT.CenterX = PanelLoading.ImgCover.ActualWidth / 2;
                    RT.CenterY = PanelLoading.ImgCover.ActualHeight / 2;
                    PanelLoading.ImgCover.RenderTransform = RT;

                    Storyboard story = new Storyboard();
                    // Swings the cover image between -30 and 30 degrees. Each sweep takes 3 s and
                    // auto-reverses, forever, while the loading window is shown.
                    Storyboard.SetTargetProperty(story, new PropertyPath($"(UIElement.RenderTransform).(RotateTransform.Angle)"));
                    DoubleAnimation doubleAnimation = new DoubleAnimation();
                    story.Children.Add(doubleAnimation);
                    doubleAnimation.AutoReverse = true;
                    doubleAnimation.Duration = new Duration(new System.TimeSpan(0, 0, 3));
                    doubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
                    Storyboard.SetTarget(doubleAnimation, PanelLoading.ImgCover);
                    doubleAnimation.From = -30;
                    doubleAnimation.To = 30;

                    ImageBrush myBrush = new ImageBrush();
                    myBrush.ImageSource = (PanelLoading.ImgCover).Source;
                    myBrush.Stretch = Stretch.Uniform;
                    (PanelLoading.ImgA).OpacityMask = myBrush;

                    PanelLoading.BorderA.Visibility = Visibility.Collapsed;
                    PanelLoading.ImgA.Visibility = Visibility.Collapsed;
                    story.Begin();
                }
                else
                {
                    ThreadStart thStart = delegate ()
                    {
                        // Polls on a background thread until ffmpeg exits so the UI thread is not
                        // blocked. The list update is marshalled back through the Dispatcher,
                        // because WPF controls may only be touched on their own thread.
                        while (!process.HasExited)
                        {
                            System.Threading.Thread.SpinWait(5);
                        }

                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            UserControl_ImageVideoV ImgControl = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "", DirPath + "VideoTempV\\" + filename + ".mp4");
                            WrapPanelImgV.Children.Add(ImgControl);
                            (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;

                            // Closes an open ImageEditor window, if there is one, once the
                            // converted entry has been added.
                            if ((Win_ImageEditor)Application.Current.Windows.OfType<Window>().Where(w => w.Title.Equals("ImageEditor")).FirstOrDefault() != null)
                            {
                                ((Win_ImageEditor)Application.Current.Windows.OfType<Window>().Where(w => w.Title.Equals("ImageEditor")).FirstOrDefault()).Close();
                            }

                            if (Directory.Exists(DirPath + @"VideoTempV"))
                            {
                                DirectoryInfo BaseDir = new DirectoryInfo(DirPath + @"VideoTempV");
                                foreach (FileInfo NextFile in BaseDir.GetFiles())
                                {
                                    if (NextFile.Extension == ".mp4" && NextFile.Name != filename + ".mp4")
                                    {
                                        NextFile.Delete();
                                    }
                                }
                            }
                        }));
                    };
                    Thread th = new Thread(thStart);
                    // Background so a still-running poll loop does not keep the application alive
                    // on exit.
                    th.IsBackground = true;
                    th.Start();
                }
            }
            catch (Exception ex)
            {

            }
        }
#endif
        /// <summary>
        /// Only "Video" is handled. Other types just clear bReplaceOldest.
        /// </summary>
        public void AddVideoToUI(string type, string filename)
        {
            int index = 0;

            switch (type)
            {
                case "Video":
                    _CGIFParseV.Stop();
                    Canvas_CGIFParseV.Children.Clear();
                    Canvas_CGIFParseV.Background = Brushes.Transparent;

                    // Same replace rule as for images: entry 7 is removed first, and the flag is
                    // reset below.
                    if (bReplaceOldest)
                    {
                        index = 7;
                        Button_ProfileDelete_Click("Image", "V", index, (WrapPanelImgV.Children[index] as UserControl_ImageVideoV).FilePath);
                    }
                    UserControl_ImageVideoV ImgControl = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "AVI", filename);
                    WrapPanelImgV.Children.Add(ImgControl);
                    (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                    break;

            }

            bReplaceOldest = false;
        }

        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // The rectangle is infinite when the text has no layout yet. The caret is left as it
            // is in that case.
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

            if (double.IsInfinity(Rect_Caret.X) || double.IsInfinity(Rect_Caret.Y))
            {
                return;
            }

            // Focus makes the custom caret visible, but the bounds check below can still hide it.
            if (GetTextBoxFocus == true)
            {
                if (Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
            }

            // Hides the caret when it falls outside the visible text box area, for example when
            // scrolled out of view.
            if (Rect_Caret.X < 0 || Rect_Caret.Y < 0)
            {
                Border_Caret.Visibility = Visibility.Collapsed;
            }
            else if (Rect_Caret.X > tbxBannerText.Width || Rect_Caret.Y > tbxBannerText.Height)
            {
                Border_Caret.Visibility = Visibility.Collapsed;
            }
            else
            {
                Border_Caret.Visibility = Visibility.Visible;
            }

            // The offset is in CanvasMain coordinates because the caret border is positioned on
            // that canvas.
            Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), this.CanvasMain);

            // Trims 4 px at the top and bottom. A 40 px line gives a 32 px caret placed 4 px below
            // the line top.
            Border_Caret.Height = Rect_Caret.Height - 8;
            Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
        }

        private void TbxBannerText_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Handling the release suppresses the default context menu.
            e.Handled = true;
        }

        private void TbxBannerText_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Copy, cut and paste are blocked, so text can only be typed in.
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        private void TbxBannerText_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        private void TbxBannerText_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Collapsed;
        }

        private void TbxBannerText_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        private void TbxBannerText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Skipped during initialisation so the placeholder and counter are not updated before
            // setup completes.
            if (bInitial)
            {
                tbxBannerTypeHere.Visibility = tbxBannerText.Text.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
                // Shows the length against 61, e.g. "12 / 61".
                tbkBannerCount.Text = tbxBannerText.Text.Length.ToString() + " / 61";
            }
        }

        public void BannerTextChangeFontFamily()
        {
            // The second box mirrors the text and font of the editable one.
            tbxBannerText2.Text = tbxBannerText.Text;

            // Font type 0 and 2 choose named fonts, and any other value uses the default family.
            // Size index 0, 1 and 2 give 32, 48 and 64. Other indexes keep the current size.
            switch (CurrentBannerFontType)
            {
                case 0:
                    tbxBannerText2.FontFamily = new FontFamily((new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/")), "./#ONE_CND_Fonts");
                    tbxBannerText.FontFamily = new FontFamily((new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/")), "./#ONE_CND_Fonts");
                    switch (CurrentBannerFontSizeIndex)
                    {
                        case 0:
                            tbxBannerText2.FontSize = 32;
                            tbxBannerText.FontSize = 32;
                            break;
                        case 1:
                            tbxBannerText2.FontSize = 48;
                            tbxBannerText.FontSize = 48;
                            break;
                        case 2:
                            tbxBannerText2.FontSize = 64;
                            tbxBannerText.FontSize = 64;
                            break;
                    }
                    break;
                case 2:
                    tbxBannerText2.FontFamily = new FontFamily((new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/")), "./#Square721 BT");
                    tbxBannerText.FontFamily = new FontFamily((new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/")), "./#Square721 BT");
                    switch (CurrentBannerFontSizeIndex)
                    {
                        case 0:
                            tbxBannerText2.FontSize = 32;
                            tbxBannerText.FontSize = 32;
                            break;
                        case 1:
                            tbxBannerText2.FontSize = 48;
                            tbxBannerText.FontSize = 48;
                            break;
                        case 2:
                            tbxBannerText2.FontSize = 64;
                            tbxBannerText.FontSize = 64;
                            break;
                    }
                    break;
                default:
                    tbxBannerText2.FontFamily = new FontFamily((new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/")), "./#DINPro");
                    tbxBannerText.FontFamily = new FontFamily((new Uri("pack://application:,,,/UC_DYNAMIC DASHBOARD;Component/Font/")), "./#DINPro");
                    switch (CurrentBannerFontSizeIndex)
                    {
                        case 0:
                            tbxBannerText2.FontSize = 32;
                            tbxBannerText.FontSize = 32;
                            break;
                        case 1:
                            tbxBannerText2.FontSize = 48;
                            tbxBannerText.FontSize = 48;
                            break;
                        case 2:
                            tbxBannerText2.FontSize = 64;
                            tbxBannerText.FontSize = 64;
                            break;
                    }
                    break;
            }
        }

        public void BannerTextStopPreview()
        {
            // Clears the run flag before dropping the preview image, so the loop driving it stops.
            bRunTextPreview = false;
            LCD_BannerTextpreviewV.Source = null;
        }
    }
}
