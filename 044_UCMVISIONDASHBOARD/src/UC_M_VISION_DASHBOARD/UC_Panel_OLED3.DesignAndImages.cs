/*
 * Lets the user pick among the built-in hardware-monitor designs, customize their frame and font
 * colors, and show either a default or a user-supplied image, GIF or video in the horizontal and
 * vertical LCD previews. It also imports new pictures into the Image or Banner lists, and starts
 * FFmpeg to encode each into an MP4 beside the copied file. The vertical and horizontal design
 * radio buttons keep each other in step through the shared bInitial flag, which stops the two
 * handlers from re-entering each other. The preview methods share one MediaElement (LCD_Video) and
 * two GIF parsers, one per direction, and always stop and clear them before loading new content.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_M_VISION_DASHBOARD
{
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// Builds a fresh customize panel each time, so no state carries over from an earlier
        /// opening, and hosts it in Canvas_HWCustomize. Close_HWCustomize hides it again.
        /// </summary>
        private void Button_HWCustomize_Click(object sender, RoutedEventArgs e)
        {
            MainData.Panel_HWCustomize = new UC_Panel_HWCustomize();
            // Seeds the panel with the current direction, the frame RGB, the font RGB and the font
            // type, so editing starts from the values now in effect.
            MainData.Panel_HWCustomize.SetPara(Panel_DirectionSetting.CurrentDirection, CurrentHWFrameColorR, CurrentHWFrameColorG, CurrentHWFrameColorB, CurrentHWFontColorR, CurrentHWFontColorG, CurrentHWFontColorB, CurrentHWFontType);
            // Clearing first keeps only one customize panel in the canvas, even after repeated
            // clicks.
            Canvas_HWCustomize.Children.Clear();
            Canvas_HWCustomize.Children.Add(MainData.Panel_HWCustomize);
            MainData.Panel_HWCustomize.Visibility = Visibility.Visible;
            Canvas_HWCustomize.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides the customize overlay. When bOK is true it writes the current font type and the
        /// frame and font colors under the "LCD" registry key and re-applies design 4 in both
        /// orientations. When bOK is false nothing is written or redrawn.
        /// </summary>
        public void Close_HWCustomize(bool bOK)
        {
            Canvas_HWCustomize.Visibility = Visibility.Hidden;
            if (bOK == true)
            {
                // Each value is stored with RegistryValueKind.String, so code that reads these
                // keys back must parse them.
                MainData.SetRegKey("LCD", "CurrentHWFontType", CurrentHWFontType, Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LCD", "CurrentHWFrameColorR", CurrentHWFrameColorR, Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LCD", "CurrentHWFrameColorG", CurrentHWFrameColorG, Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LCD", "CurrentHWFrameColorB", CurrentHWFrameColorB, Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LCD", "CurrentHWFontColorR", CurrentHWFontColorR, Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LCD", "CurrentHWFontColorG", CurrentHWFontColorG, Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LCD", "CurrentHWFontColorB", CurrentHWFontColorB, Microsoft.Win32.RegistryValueKind.String);

                //依照顏色回覆原GIF
                rdbDefaultHardwareMonitorV4.IsChecked = false;
                // Unchecking and then checking the button makes WPF raise Checked again even if it
                // was already checked, so whatever Checked handler is attached re-runs with the
                // saved colors. The H4 pair below does the same for the horizontal layout.
                rdbDefaultHardwareMonitorV4.IsChecked = true;
                rdbDefaultHardwareMonitorH4.IsChecked = false;
                rdbDefaultHardwareMonitorH4.IsChecked = true;
                // Color.FromRgb takes byte channels, hence the casts. Both the vertical and
                // horizontal frame rectangles get the same frame color.
                HardwareMonitor_RectV.Fill = new SolidColorBrush(Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
                HardwareMonitor_RectH.Fill = new SolidColorBrush(Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
            }
        }

        /// <summary>
        /// Runs when a vertical design radio button is checked. It clears every preview and
        /// hardware-monitor layer, reads the design number from the button name, then checks the
        /// horizontal button with the same number, so both orientations show the same design.
        /// </summary>
        private void RdbDefaultHardwareMonitorV_Checked(object sender, RoutedEventArgs e)
        {

            // bInitial is false while either design handler is mirroring its partner. Returning
            // here is what stops the V and H handlers from calling each other forever.
            if (bInitial == false)
            {
                return;
            }
            // Empties both previews and all the monitor image layers so nothing from the previous
            // design stays on screen. The frame rectangle becomes transparent.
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
            RadioButton t = (RadioButton)sender;
            // The design number is the last character of the sender's name, for example
            // "rdbDefaultHardwareMonitorV3" gives "3" and so 3. A name that does not end in a
            // digit makes Convert.ToInt32 throw.
            string strIndex = t.Name.Substring(t.Name.Length - 1);
            CurrentHWDesignIndex = Convert.ToInt32(strIndex);


            // Cleared before toggling the partner button so that its Checked handler returns at
            // once. It is restored afterwards.
            bInitial = false;
            // Indices 1 to 4 each mirror to the matching horizontal button. Any other value
            // mirrors nothing but still leaves the layers cleared.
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
            bInitial = true;
        }

        /// <summary>
        /// The mirror image of RdbDefaultHardwareMonitorV_Checked: a horizontal button selects the
        /// design and then re-checks the vertical button with the same number, under the same
        /// bInitial guard.
        /// </summary>
        private void RdbDefaultHardwareMonitorH_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
            {
                return;
            }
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
            RadioButton t = (RadioButton)sender;
            string strIndex = t.Name.Substring(t.Name.Length - 1);
            CurrentHWDesignIndex = Convert.ToInt32(strIndex);


            // Clearing bInitial makes the vertical handler, fired by the toggle below, return
            // before it clears the layers or toggles back.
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
        /// Shows the information popup only while the pointer is over the checkbox. MouseLeave
        /// hides it again.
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
        /// Checking swaps the "off" grid for the "on" grid and shows the mask rectangle. Unchecking
        /// reverses all three, so exactly one of the two grids is visible.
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
        /// Stops any video and both GIF parsers, clears both canvases and previews, then loads the
        /// default content chosen by CurrentGifIndex. Values 1 to 4 start an animated GIF in each
        /// orientation, 5 and 6 set a still picture in each preview, and any other value leaves
        /// everything empty.
        /// </summary>
        public void ShowDefaultImage()
        {
            // The video is hidden, stopped and closed before the GIF parsers stop, so no earlier
            // media keeps playing behind the new default.
            LCD_Video.Visibility = Visibility.Hidden;
            LCD_Video.Stop();
            LCD_Video.Close();
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;
            LCD_previewH.Source = null;
            LCD_previewV.Source = null;
            // Resets the canvas sizes that other code may have changed. The vertical canvas is 282
            // wide by 470 high, and the horizontal canvas uses the same two numbers swapped.
            Canvas_CGIFParseV.Width = 282;
            Canvas_CGIFParseV.Height = 470;
            Canvas_CGIFParseH.Width = 470;
            Canvas_CGIFParseH.Height = 282;
            switch (CurrentGifIndex)
            {
                // The file suffix does not follow the index: case 1 loads the "_02" GIF pair and
                // case 2 loads the "_01" pair. Each case builds new parser objects for both
                // directions and starts them straight away.
                case 1:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\PELRAVEL\PELRAVEL Center\M-VISION DASHBOARD\Images\Gif\Image", "coreliquid_s_defaultgif_v_02.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\PELRAVEL\PELRAVEL Center\M-VISION DASHBOARD\Images\Gif\Image", "coreliquid_s_defaultgif_h_02.gif"), Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 2:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\PELRAVEL\PELRAVEL Center\M-VISION DASHBOARD\Images\Gif\Image", "coreliquid_s_defaultgif_v_01.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\PELRAVEL\PELRAVEL Center\M-VISION DASHBOARD\Images\Gif\Image", "coreliquid_s_defaultgif_h_01.gif"), Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                // Cases 3 and 4 also go through CGIFParse, but they load files whose names contain
                // "video" and still end in .gif.
                case 3:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\PELRAVEL\PELRAVEL Center\M-VISION DASHBOARD\Images\Gif\Image", "coreliquid_s_defaultvideo_v_01.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\PELRAVEL\PELRAVEL Center\M-VISION DASHBOARD\Images\Gif\Image", "coreliquid_s_defaultvideo_h_01.gif"), Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 4:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\PELRAVEL\PELRAVEL Center\M-VISION DASHBOARD\Images\Gif\Image", "coreliquid_s_defaultvideo_v_02.gif"), Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\PELRAVEL\PELRAVEL Center\M-VISION DASHBOARD\Images\Gif\Image", "coreliquid_s_defaultvideo_h_02.gif"), Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                // Cases 5 and 6 set still PNGs through UpdateImageSource instead of a parser. The
                // parsers stay stopped and their canvases stay empty.
                case 5:
                    UpdateImageSource(LCD_previewV, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\PELRAVEL\PELRAVEL Center\M-VISION DASHBOARD\Images\Gif\Image", "coreliquid_s_defaultimg_v_01.png"));
                    UpdateImageSource(LCD_previewH, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\PELRAVEL\PELRAVEL Center\M-VISION DASHBOARD\Images\Gif\Image", "coreliquid_s_defaultimg_h_01.png"));
                    break;
                case 6:
                    UpdateImageSource(LCD_previewV, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\PELRAVEL\PELRAVEL Center\M-VISION DASHBOARD\Images\Gif\Image", "coreliquid_s_defaultimg_v_02.png"));
                    UpdateImageSource(LCD_previewH, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\PELRAVEL\PELRAVEL Center\M-VISION DASHBOARD\Images\Gif\Image", "coreliquid_s_defaultimg_h_02.png"));
                    break;
            }
        }

        /// <summary>
        /// Shows one item from the user's lists in the preview after resetting all media as
        /// ShowDefaultImage does. FileFormat picks the path: "AVI" plays FilePath as video, "GIF"
        /// animates FilePath in the canvas of the given direction, and anything else reuses the
        /// thumbnail's already loaded image. direct must be "H" or "V" for the GIF and image paths,
        /// or nothing is shown.
        /// </summary>
        public void ShowUserImage(string direct, int Index, string FileFormat, string FilePath)
        {
            LCD_Video.Visibility = Visibility.Hidden;
            LCD_Video.Stop();
            LCD_Video.Close();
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
            switch (FileFormat)
            {
                // The video path ignores direct and plays in the single shared LCD_Video. Looping
                // comes from Me_VideoPlayer_MediaEnded. FilePath must be an absolute path, or the
                // Uri constructor throws.
                case "AVI":
                    LCD_Video.Visibility = Visibility.Visible;
                    LCD_Video.Close();
                    LCD_Video.Source = new Uri(FilePath);
                    LCD_Video.Play();
                    break;
                // Only the parser for the requested direction is replaced and started. The other
                // direction stays cleared from the reset above.
                case "GIF":
                    if (direct == "H")
                    {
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
                    break;
                // No file is read here. The preview takes the Source of the thumbnail at Index, so
                // Index must be a valid position in WrapPanelImgH or WrapPanelImgV, or the indexer
                // throws.
                default:
                    if (direct == "H")
                    {
                        LCD_previewH.Source = ((UserControl_ImageVideoH)WrapPanelImgH.Children[Index]).ImgView.Source;
                    }
                    else if (direct == "V")
                    {
                        LCD_previewV.Source = ((UserControl_ImageVideoV)WrapPanelImgV.Children[Index]).ImgView.Source;
                    }
                    break;
            }
        }


        /// <summary>
        /// Rewinds to zero and plays again when the clip ends, which makes every AVI preview loop
        /// without end.
        /// </summary>
        private void Me_VideoPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            LCD_Video.Position = new TimeSpan(0, 0, 0, 0, 0);
            LCD_Video.Play();
        }

        /// <summary>
        /// Stopping and closing on unload releases the media source held by the element that raised
        /// the event.
        /// </summary>
        private void Me_VideoPlayer_Unloaded(object sender, RoutedEventArgs e)
        {
            ((MediaElement)sender).Stop();

            ((MediaElement)sender).Close();
        }

        /// <summary>
        /// Counts the files directly inside BasePath\LCD\Image plus dire, for example
        /// "...\LCD\ImageH\" when dire is "H". Files in subfolders such as the Video folder are not
        /// counted. If the folder does not exist, GetFiles throws.
        /// </summary>
        public void CheckImageFiles(string dire)
        {
            // At 10 or more files the alarm panel is shown in Canvas_Direction instead of the add
            // popup, so the user is told about the limit rather than offered another import.
            if (Directory.GetFiles(BasePath + @"\LCD\Image" + dire + "\\").Length >= 10)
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
        /// Imports one picture. It copies the file into the Image or Banner folder for the current
        /// orientation under a timestamp name, starts FFmpeg to encode it into that folder's Video
        /// subfolder as MP4, then adds a thumbnail control to the matching list and selects it. The
        /// encoder is started but not waited on, so the MP4 can still be unfinished when this
        /// method returns.
        /// </summary>
        public void AddImageToUI(string type, string tempfilename, string functionmode)
        {
            // A 14-digit timestamp to the second. Two imports in the same second get the same
            // name, and the copy with overwrite set to true then replaces the first file.
            string FileName = DateTime.Now.ToString("yyyyMMddHHmmss");
            string TempFilePath = "";
            // functionmode is "Image" or "Banner" and becomes part of the folder name, for example
            // "\LCD\ImageH\", which is the same folder CheckImageFiles counts.
            string FilePath = BasePath + @"\LCD\" + functionmode;
            string vidpath = "";
            int OldestIndex = 0;

            // The encoder runs as a hidden external process. Its path is quoted so that spaces in
            // FFmpegPath survive.
            Process myProcess = new Process();
            ProcessStartInfo myProcessStartInfo = new ProcessStartInfo();
            myProcessStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            myProcessStartInfo.FileName = "\"" + FFmpegPath + "\"";
            // Directions 1 and 3 use the horizontal folder and lists. Every other value falls to
            // the default branch and is treated as vertical.
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 1:
                case 3:
                    FilePath += @"H\";
                    // The last four characters of the source name become the extension, so
                    // "pic.png" gives ".png". A longer extension such as "a.jpeg" gives "jpeg"
                    // without the dot.
                    TempFilePath = FilePath + FileName + tempfilename.Substring(tempfilename.Length - 4);
                    File.Copy(tempfilename, TempFilePath, true);
                    vidpath = FilePath + @"Video\" + FileName + ".mp4";
                    // The existing MP4 is deleted up front, even though the -y option also lets
                    // FFmpeg overwrite it.
                    if (File.Exists(vidpath) == true)
                    {
                        File.Delete(vidpath);
                    }
                    switch (type)
                    {
                        case "Image":
                            // "-loop 1" repeats the single still image as input and "-t 1" cuts
                            // the output to one second. The result is scaled to 480x800 and
                            // encoded as baseline H.264 with no audio or subtitles.
                            myProcessStartInfo.Arguments = "-hide_banner -loop 1 -y -i \"" + TempFilePath + "\" -vf scale=480:800 " + @"-an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + vidpath + "\"";
                            break;

                        // For GIFs the argument set depends on the editor's bIsFrameOnlyOne. If
                        // type matches neither case, or functionmode is neither mode, Arguments
                        // stays empty and FFmpeg starts with no input.
                        case "Gif":
                            if (functionmode == "Image")
                            {
                                // A single-frame GIF uses "-ignore_loop 0" together with "-t 1",
                                // giving a one-second clip like a still image.
                                if (MainData.Panel_OLED3.ImageEditor.bIsFrameOnlyOne == true)
                                {
                                    myProcessStartInfo.Arguments = "-hide_banner -ignore_loop 0 -y -i \"" + TempFilePath + "\" -vf scale=480:800 " + @"-an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + vidpath + "\"";
                                }
                                else
                                {
                                    // A multi-frame GIF drops "-t", so the whole animation is
                                    // encoded as it plays through once with "-ignore_loop 1".
                                    myProcessStartInfo.Arguments = "-hide_banner -ignore_loop 1 -y -i \"" + TempFilePath + "\" -vf scale=480:800 " + @"-an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + vidpath + "\"";
                                }

                            }
                            else if (functionmode == "Banner")
                            {
                                if (MainData.Panel_OLED3.ImageEditor.bIsFrameOnlyOne == true)
                                {
                                    myProcessStartInfo.Arguments = "-hide_banner -ignore_loop 0 -y -i \"" + TempFilePath + "\" -vf scale=480:800 " + @"-an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + vidpath + "\"";
                                }
                                else
                                {
                                    myProcessStartInfo.Arguments = "-hide_banner -ignore_loop 1 -y -i \"" + TempFilePath + "\" -vf scale=480:800 " + @"-an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + vidpath + "\"";
                                }
                            }

                            break;
                    }

                    myProcess.StartInfo = myProcessStartInfo;
                    myProcess.Start();
                    // Clears the horizontal preview and stops its GIF parser so the previous item
                    // no longer shows while the new thumbnail is added.
                    LCD_previewH.Source = null;

                    _CGIFParseH.Stop();
                    Canvas_CGIFParseH.Children.Clear();
                    Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;
                    switch (type)
                    {
                        case "Image":
                            if (functionmode == "Image")
                            {
                                // bReplaceOldest makes this import first delete the list entry at
                                // index 7 through Button_ProfileDelete_Click. That list must then
                                // hold at least eight controls, or the indexer throws.
                                if (bReplaceOldest == true)
                                {
                                    OldestIndex = 7;
                                    Button_ProfileDelete_Click("Image", "H", OldestIndex, ((UserControl_ImageVideoH)WrapPanelImgH.Children[OldestIndex]).FilePath);
                                }
                                // The new control's index is the child count before it is added,
                                // which is the position it takes. "BMP" is passed as the format
                                // for every still image, whatever its real extension.
                                UserControl_ImageVideoH tempUserControl = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "BMP", TempFilePath);
                                WrapPanelImgH.Children.Add(tempUserControl);

                                ((UserControl_ImageVideoH)WrapPanelImgH.Children[WrapPanelImgH.Children.Count - 1]).rdbFrame.IsChecked = true;
                            }
                            else if (functionmode == "Banner")
                            {
                                if (bReplaceOldest == true)
                                {
                                    OldestIndex = 7;
                                    Button_ProfileDelete_Click("Banner", "H", OldestIndex, ((UserControl_ImageVideoH)WrapPanelBannerH.Children[OldestIndex]).FilePath);
                                }
                                UserControl_ImageVideoH tempUserControl = new UserControl_ImageVideoH(WrapPanelBannerH.Children.Count, "Banner", false, false, "BMP", TempFilePath);
                                WrapPanelBannerH.Children.Add(tempUserControl);
                                ((UserControl_ImageVideoH)WrapPanelBannerH.Children[WrapPanelBannerH.Children.Count - 1]).rdbFrame.IsChecked = true;
                            }
                            break;
                        case "Gif":
                            if (functionmode == "Image")
                            {
                                if (bReplaceOldest == true)
                                {
                                    OldestIndex = 7;
                                    Button_ProfileDelete_Click("Image", "H", OldestIndex, ((UserControl_ImageVideoH)WrapPanelImgH.Children[OldestIndex]).FilePath);
                                }
                                UserControl_ImageVideoH tempUserControl = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "GIF", TempFilePath);
                                WrapPanelImgH.Children.Add(tempUserControl);
                                ((UserControl_ImageVideoH)WrapPanelImgH.Children[WrapPanelImgH.Children.Count - 1]).rdbFrame.IsChecked = true;
                            }
                            else if (functionmode == "Banner")
                            {
                                if (bReplaceOldest == true)
                                {
                                    OldestIndex = 7;
                                    Button_ProfileDelete_Click("Banner", "H", OldestIndex, ((UserControl_ImageVideoH)WrapPanelBannerH.Children[OldestIndex]).FilePath);
                                }
                                UserControl_ImageVideoH tempUserControl = new UserControl_ImageVideoH(WrapPanelBannerH.Children.Count, "Banner", false, false, "GIF", TempFilePath);
                                WrapPanelBannerH.Children.Add(tempUserControl);
                                ((UserControl_ImageVideoH)WrapPanelBannerH.Children[WrapPanelBannerH.Children.Count - 1]).rdbFrame.IsChecked = true;
                            }
                            break;
                    }
                    break;
                // The vertical branch repeats the horizontal steps using the V folder, the
                // WrapPanelImgV and WrapPanelBannerV lists, UserControl_ImageVideoV, and the
                // vertical preview and parser.
                default:
                    FilePath += @"V\";
                    // The same four-character extension rule applies here as in the horizontal
                    // branch.
                    TempFilePath = FilePath + FileName + tempfilename.Substring(tempfilename.Length - 4);
                    File.Copy(tempfilename, TempFilePath, true);
                    vidpath = FilePath + @"Video\" + FileName + ".mp4";
                    if (File.Exists(vidpath) == true)
                    {
                        File.Delete(vidpath);
                    }
                    switch (type)
                    {
                        case "Image":
                            // These encoder arguments are identical to the horizontal ones,
                            // including the 480x800 scale.
                            myProcessStartInfo.Arguments = "-hide_banner -loop 1 -y -i \"" + TempFilePath + "\" -vf scale=480:800 " + @"-an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + vidpath + "\"";
                            break;

                        case "Gif":
                            if (functionmode == "Image")
                            {
                                if (MainData.Panel_OLED3.ImageEditor.bIsFrameOnlyOne == true)
                                {
                                    myProcessStartInfo.Arguments = "-hide_banner -ignore_loop 0 -y -i \"" + TempFilePath + "\" -vf scale=480:800 " + @"-an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + vidpath + "\"";
                                }
                                else
                                {
                                    myProcessStartInfo.Arguments = "-hide_banner -ignore_loop 1 -y -i \"" + TempFilePath + "\" -vf scale=480:800 " + @"-an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + vidpath + "\"";
                                }

                            }
                            else if (functionmode == "Banner")
                            {
                                if (MainData.Panel_OLED3.ImageEditor.bIsFrameOnlyOne == true)
                                {
                                    myProcessStartInfo.Arguments = "-hide_banner -ignore_loop 0 -y -i \"" + TempFilePath + "\" -vf scale=480:800 " + @"-an -sn -c:v libx264 -t 1 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + vidpath + "\"";
                                }
                                else
                                {
                                    myProcessStartInfo.Arguments = "-hide_banner -ignore_loop 1 -y -i \"" + TempFilePath + "\" -vf scale=480:800 " + @"-an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p " + "\"" + vidpath + "\"";
                                }
                            }

                            break;
                    }

                    // As above, the process is started without waiting, so the thumbnail appears
                    // before the MP4 exists.
                    myProcess.StartInfo = myProcessStartInfo;
                    myProcess.Start();
                    LCD_previewV.Source = null;

                    _CGIFParseV.Stop();
                    Canvas_CGIFParseV.Children.Clear();
                    Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;
                    switch (type)
                    {
                        case "Image":
                            if (functionmode == "Image")
                            {
                                // The same replace-at-index-7 rule as the horizontal lists,
                                // applied to the vertical Image or Banner list.
                                if (bReplaceOldest == true)
                                {
                                    OldestIndex = 7;
                                    Button_ProfileDelete_Click("Image", "V", OldestIndex, ((UserControl_ImageVideoV)WrapPanelImgV.Children[OldestIndex]).FilePath);
                                }
                                UserControl_ImageVideoV tempUserControl = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "BMP", TempFilePath);
                                WrapPanelImgV.Children.Add(tempUserControl);
                                ((UserControl_ImageVideoV)WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1]).rdbFrame.IsChecked = true;
                            }
                            else if (functionmode == "Banner")
                            {
                                if (bReplaceOldest == true)
                                {
                                    OldestIndex = 7;
                                    Button_ProfileDelete_Click("Banner", "V", OldestIndex, ((UserControl_ImageVideoV)WrapPanelBannerV.Children[OldestIndex]).FilePath);
                                }
                                UserControl_ImageVideoV tempUserControl = new UserControl_ImageVideoV(WrapPanelBannerV.Children.Count, "Banner", false, false, "BMP", TempFilePath);
                                WrapPanelBannerV.Children.Add(tempUserControl);
                                ((UserControl_ImageVideoV)WrapPanelBannerV.Children[WrapPanelBannerV.Children.Count - 1]).rdbFrame.IsChecked = true;
                            }
                            break;
                        case "Gif":
                            if (functionmode == "Image")
                            {
                                if (bReplaceOldest == true)
                                {
                                    OldestIndex = 7;
                                    Button_ProfileDelete_Click("Image", "V", OldestIndex, ((UserControl_ImageVideoV)WrapPanelImgV.Children[OldestIndex]).FilePath);
                                }
                                UserControl_ImageVideoV tempUserControl = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "GIF", TempFilePath);

                                WrapPanelImgV.Children.Add(tempUserControl);
                                ((UserControl_ImageVideoV)WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1]).rdbFrame.IsChecked = true;
                            }
                            else if (functionmode == "Banner")
                            {
                                if (bReplaceOldest == true)
                                {
                                    OldestIndex = 7;
                                    Button_ProfileDelete_Click("Banner", "V", OldestIndex, ((UserControl_ImageVideoV)WrapPanelBannerV.Children[OldestIndex]).FilePath);
                                }
                                UserControl_ImageVideoV tempUserControl = new UserControl_ImageVideoV(WrapPanelBannerV.Children.Count, "Banner", false, false, "GIF", TempFilePath);
                                WrapPanelBannerV.Children.Add(tempUserControl);
                                ((UserControl_ImageVideoV)WrapPanelBannerV.Children[WrapPanelBannerV.Children.Count - 1]).rdbFrame.IsChecked = true;
                            }
                            break;
                    }

                    break;
            }
            // The replace request is consumed by a single import, so the next import only appends
            // unless bReplaceOldest is set to true again.
            bReplaceOldest = false;
        }
    }
}
